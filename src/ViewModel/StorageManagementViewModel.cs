using System.Data;
using PartsBin.Configuration;
using PartsBin.Repository;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the storage location list, used by StorageManagementWindow and, through
    /// OptionLocationManagementControlViewModel, by the options window. Deleting a location moves
    /// its parts to the default location.
    /// </summary>
    public class StorageManagementViewModel : ListManagementViewModel
    {
        #region Constructor

        public StorageManagementViewModel()
            : base(MasterRepository._StorageLocation.GetAllAsView())
        {
        }

        #endregion Constructor

        #region Methods

        protected override void ShowInput(DataRowView row)
        {
            ShowInput(row?["StorageLocationId"].ToString());
        }

        /// <summary>
        /// Opens the location dialog for the id, or for a new location when it is null.
        /// </summary>
        protected virtual void ShowInput(string id)
        {
            new StorageManagementInputWindow(id).ShowDialog();
        }

        /// <summary>
        /// Delete refuses the default location and moves the parts of any other one to the default.
        /// </summary>
        protected override void Delete(DataRowView row)
        {
            MasterRepository._StorageLocation.Delete(row["StorageLocationId"].ToString());
        }

        #endregion Methods

        #region Properties

        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Storage Locations";

        protected override string DeleteObjectName => "Storage Location";

        #endregion Properties
    }
}
