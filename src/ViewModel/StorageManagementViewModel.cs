using System.Data;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the storage location list, used by StorageManagementWindow and, through
    /// OptionLocationManagementControlViewModel, by the options window. Deleting a location moves
    /// its parts to the default location.
    /// </summary>
    public class StorageManagementViewModel : ViewModelBase
    {
        #region Fields

        private DataView _locationView;
        private DataRowView _selectedLocation;

        #endregion Fields

        #region Constructor

        public StorageManagementViewModel()
        {
            this.LocationView = MasterRepository._StorageLocation.GetAllAsView();

            this.LocationToolbarClickCommand = new RelayCommand(p => this.ExecuteLocationToolbarClickCommand(p), p => true);
            this.LocationListDoubleClickCommand = new RelayCommand(p => this.Edit(), p => true);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The toolbar passes "new", "edit" or "delete"; other values do nothing.
        /// </summary>
        private void ExecuteLocationToolbarClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "new":
                    ShowInput(null);
                    break;

                case "edit":
                    Edit();
                    break;

                case "delete":
                    if (this.SelectedLocation == null)
                    {
                        MessageHelper.Information("NoSelectionErrorMsg");
                        return;
                    }
                    // Delete refuses the default location and moves the parts of any other one
                    // to the default.
                    if (MessageHelper.ValidateDelete("Storage Location"))
                        MasterRepository._StorageLocation.Delete(this.SelectedLocation["StorageLocationId"].ToString());
                    break;
            }
        }

        private void Edit()
        {
            if (this.SelectedLocation == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }
            ShowInput(this.SelectedLocation["StorageLocationId"].ToString());
        }

        /// <summary>
        /// Opens the location dialog for the id, or for a new location when it is null.
        /// </summary>
        protected virtual void ShowInput(string id)
        {
            new StorageManagementInputWindow(id).ShowDialog();
        }

        #endregion Methods

        #region Properties

        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Storage Locations";

        public DataView LocationView { get => _locationView; set => SetProperty(ref _locationView, value); }

        public DataRowView SelectedLocation { get => _selectedLocation; set => SetProperty(ref _selectedLocation, value); }

        public RelayCommand LocationToolbarClickCommand { get; set; }

        public RelayCommand LocationListDoubleClickCommand { get; set; }

        #endregion Properties
    }
}
