using System.Data;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.Views;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// View model for the list of launchable apps: new and edit go through
    /// ExternalWidgetInputWindow, delete needs a confirmation.
    /// </summary>
    public class ExternalAppsControlViewModel : ListManagementViewModel
    {
        #region Constructor

        public ExternalAppsControlViewModel()
            : base(MasterRepository._ExternalWidget.GetAllAsView())
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The dialog edits the row in place, so edits it did not save are undone.
        /// </summary>
        protected override void ShowInput(DataRowView row)
        {
            if (new ExternalWidgetInputWindow(row).ShowDialog() != true)
                MasterRepository._ExternalWidget.EntityDataTable.RejectChanges();
        }

        protected override void Delete(DataRowView row)
        {
            MasterRepository._ExternalWidget.Delete(row["ExternalWidgetId"].ToString());
        }

        #endregion Methods

        #region Properties

        protected override string DeleteObjectName => "External Application";

        #endregion Properties
    }
}
