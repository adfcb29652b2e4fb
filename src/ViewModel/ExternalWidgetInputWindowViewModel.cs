using System.Data;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the launchable app dialog. A null row gives a new, Detached row that Add
    /// stores; a given row is edited in place and Update stores it.
    /// </summary>
    public class ExternalWidgetInputWindowViewModel : ViewModelBase
    {
        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - External Application";

        public ExternalWidgetInputWindow ParentWindow { get; set; }

        public DataRowView CurrentWidget { get; set; }

        public RelayCommand WidgetInputButtonClickCommand { get; set; }

        public ExternalWidgetInputWindowViewModel(ExternalWidgetInputWindow win, DataRowView row)
        {
            ParentWindow = win;
            // The new row comes from a view of this window's pool, which is disposed with it.
            CurrentWidget = row ?? App.GetView(MasterRepository._ExternalWidget.EntityDataTable).AddNew();

            WidgetInputButtonClickCommand = new RelayCommand(p => ExecuteClickCommand(p), p => true);
        }

        /// <summary>
        /// "accept" stores the widget and closes with true, "browse" picks the command file, any
        /// other value closes with false.
        /// </summary>
        private void ExecuteClickCommand(object p)
        {
            switch (p.ToString())
            {
                case "accept":
                    if (CurrentWidget["Command"].ToString() == string.Empty)
                    {
                        MessageHelper.Error("AdditionalData", "Command");
                        return;
                    }
                    if (CurrentWidget.Row.RowState == DataRowState.Detached)
                        MasterRepository._ExternalWidget.Add(CurrentWidget);
                    else
                        MasterRepository._ExternalWidget.Update(CurrentWidget);
                    ParentWindow.DialogResult = true;
                    break;

                case "browse":
                    OpenFileInfo info = FileHelper.OpenFileHelper("Application selection", "All files(*.*)|*.*");
                    if (info.filename != string.Empty)
                    {
                        CurrentWidget["Command"] = info.filename;
                        // A new, Detached row raises no change of its own, so the field is told here.
                        RaisePropertyChanged(nameof(CurrentWidget));
                    }
                    return;

                default:
                    ParentWindow.DialogResult = false;
                    break;
            }
            ParentWindow.Close();
        }
    }
}
