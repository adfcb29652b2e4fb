using System.Data;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.Views;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// View model for the list of tools that open files by extension: new and edit go through
    /// ExternalToolInputWindow, delete needs a confirmation.
    /// </summary>
    public class ExternalToolsControlViewModel : ListManagementViewModel
    {
        #region Constructor

        public ExternalToolsControlViewModel()
            : base(MasterRepository._ExternalTool.GetAllAsView())
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The dialog edits the cached row in place, so edits it did not save are undone.
        /// </summary>
        protected override void ShowInput(DataRowView row)
        {
            if (new ExternalToolInputWindow(row?["ExternalToolId"].ToString()).ShowDialog() != true)
                MasterRepository._ExternalTool.EntityDataTable.RejectChanges();
        }

        protected override void Delete(DataRowView row)
        {
            MasterRepository._ExternalTool.Delete(row["ExternalToolId"].ToString());
        }

        #endregion Methods

        #region Properties

        protected override string DeleteObjectName => "External Tool";

        #endregion Properties
    }
}
