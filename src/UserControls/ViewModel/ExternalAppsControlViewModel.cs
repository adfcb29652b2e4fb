using System.Data;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// View model for the list of launchable apps: new and edit go through
    /// ExternalWidgetInputWindow, delete needs a confirmation.
    /// </summary>
    public class ExternalAppsControlViewModel : ViewModelBase
    {
        #region Fields

        private DataView _widgetView;
        private DataRowView _selectedWidget;

        #endregion Fields

        #region Constructor

        public ExternalAppsControlViewModel()
        {
            this.WidgetView = MasterRepository._ExternalWidget.GetAllAsView();

            this.WidgetToolbarClickCommand = new RelayCommand(p => this.ExecuteWidgetToolbarClickCommand(p), p => true);
            this.WidgetListDoubleClickCommand = new RelayCommand(p => this.Edit(), p => true);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The toolbar passes "new", "edit" or "delete"; other values do nothing.
        /// </summary>
        private void ExecuteWidgetToolbarClickCommand(object param)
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
                    if (this.SelectedWidget == null)
                    {
                        MessageHelper.Information("NoSelectionErrorMsg");
                        return;
                    }
                    if (MessageHelper.ValidateDelete("External Application"))
                        MasterRepository._ExternalWidget.Delete(this.SelectedWidget["ExternalWidgetId"].ToString());
                    break;
            }
        }

        private void Edit()
        {
            if (this.SelectedWidget == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }
            ShowInput(this.SelectedWidget);
        }

        /// <summary>
        /// The dialog edits the row in place, so edits it did not save are undone.
        /// </summary>
        private void ShowInput(DataRowView row)
        {
            if (new ExternalWidgetInputWindow(row).ShowDialog() != true)
                MasterRepository._ExternalWidget.EntityDataTable.RejectChanges();
        }

        #endregion Methods

        #region Properties

        public DataView WidgetView { get => _widgetView; set => SetProperty(ref _widgetView, value); }

        public DataRowView SelectedWidget { get => _selectedWidget; set => SetProperty(ref _selectedWidget, value); }

        public RelayCommand WidgetToolbarClickCommand { get; set; }

        public RelayCommand WidgetListDoubleClickCommand { get; set; }

        #endregion Properties
    }
}
