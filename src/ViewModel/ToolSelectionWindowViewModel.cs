using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for choosing among the tools configured for one file type. The caller reads
    /// SelectedTool after DialogResult true.
    /// </summary>
    public class ToolSelectionWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Tool Select"; } }

        public ToolSelectionWindow ParentWindow { get; set; }

        public DataRowCollection ToolList { get; set; }

        public DataRow SelectedTool { get; set; }

        public RelayCommand ToolSelectButtonClickCommand { get; set; }

        public ToolSelectionWindowViewModel(ToolSelectionWindow win, DataRowCollection rows)
        {
            ParentWindow = win;
            ToolList = rows;
            ToolSelectButtonClickCommand = new RelayCommand(p => this.ExecuteClickCommand(p), p => true);
        }

        /// <summary>
        /// "cancel" closes with DialogResult false; anything else needs a selection, and without
        /// one the window stays open.
        /// </summary>
        private void ExecuteClickCommand(object param)
        {
            if (param.ToString() == "cancel")
            {
                ParentWindow.DialogResult = false;
                ParentWindow.Close();
                return;
            }

            if (SelectedTool == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            ParentWindow.DialogResult = true;
            ParentWindow.Close();
        }
    }
}
