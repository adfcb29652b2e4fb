using System.Data;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// View model for the list of tools that open files by extension: new and edit go through
    /// ExternalToolInputWindow, delete needs a confirmation.
    /// </summary>
    public class ExternalToolsControlViewModel : ViewModelBase
    {
        #region Fields

        private DataView _toolView;
        private DataRowView _selectedTool;

        #endregion Fields

        #region Constructor

        public ExternalToolsControlViewModel()
        {
            this.ToolView = MasterRepository._ExternalTool.GetAllAsView();

            this.ToolToolbarClickCommand = new RelayCommand(p => this.ExecuteToolToolbarClickCommand(p), p => true);
            this.ToolListDoubleClickCommand = new RelayCommand(p => this.Edit(), p => true);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The toolbar passes "new", "edit" or "delete"; other values do nothing.
        /// </summary>
        private void ExecuteToolToolbarClickCommand(object param)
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
                    if (this.SelectedTool == null)
                    {
                        MessageHelper.Information("NoSelectionErrorMsg");
                        return;
                    }
                    if (MessageHelper.ValidateDelete("External Tool"))
                        MasterRepository._ExternalTool.Delete(this.SelectedTool["ExternalToolId"].ToString());
                    break;
            }
        }

        private void Edit()
        {
            if (this.SelectedTool == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }
            ShowInput(this.SelectedTool["ExternalToolId"].ToString());
        }

        /// <summary>
        /// The dialog edits the cached row in place, so edits it did not save are undone.
        /// </summary>
        private void ShowInput(string id)
        {
            if (new ExternalToolInputWindow(id).ShowDialog() != true)
                MasterRepository._ExternalTool.EntityDataTable.RejectChanges();
        }

        #endregion Methods

        #region Properties

        public DataView ToolView { get => _toolView; set => SetProperty(ref _toolView, value); }

        public DataRowView SelectedTool { get => _selectedTool; set => SetProperty(ref _selectedTool, value); }

        public RelayCommand ToolToolbarClickCommand { get; set; }

        public RelayCommand ToolListDoubleClickCommand { get; set; }

        #endregion Properties
    }
}
