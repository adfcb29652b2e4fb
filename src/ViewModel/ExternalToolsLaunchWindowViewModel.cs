using System.Data;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the launcher: lists the launchable apps and starts the selected one. An
    /// IMAGE widget is shown in ExternalToolsImageWindow; any other one is run.
    /// </summary>
    public class ExternalToolsLaunchWindowViewModel : ViewModelBase
    {
        private DataRowView _selectedWidget;

        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - External Tools";

        public DataView WidgetView { get; set; }

        public DataRowView SelectedWidget { get => _selectedWidget; set => SetProperty(ref _selectedWidget, value); }

        public RelayCommand LaunchCommand { get; set; }

        public ExternalToolsLaunchWindowViewModel(ExternalToolsLaunchWindow win)
        {
            WidgetView = MasterRepository._ExternalWidget.GetAllAsView();
            LaunchCommand = new RelayCommand(p => Launch(), p => true);
        }

        private void Launch()
        {
            // RunExternalTool itself reports an empty selection.
            if (SelectedWidget != null && SelectedWidget["WidgetType"].ToString() == "IMAGE")
                new ExternalToolsImageWindow(SelectedWidget).ShowDialog();
            else
                ExternalTools.RunExternalTool(SelectedWidget);
        }
    }
}
