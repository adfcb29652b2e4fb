using System.Data;
using PartsBin.Configuration;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands.ExternalToolVM;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the file-type tool dialog; ExternalAppsButtonClickCommand does the accept,
    /// browse and cancel work. A null id gives a new, Detached row, which the command adds.
    /// </summary>
    public class ExternalToolInputWindowViewModel : ViewModelBase
    {
        private string _command;

        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - External Tool";

        public ExternalToolInputWindow ParentWindow { get; set; }

        public DataRowView CurrentTool { get; set; }

        public long ExternalToolId { get; set; }

        /// <summary>
        /// Edited apart from the row, so browse can fill it; the command copies it into the row.
        /// </summary>
        public string Command { get => _command; set => SetProperty(ref _command, value); }

        public ExternalAppsButtonClickCommand ExternalAppsButtonClickCommand { get; set; }

        public ExternalToolInputWindowViewModel(ExternalToolInputWindow win, string id)
        {
            ParentWindow = win;
            // The new row comes from a view of this window's pool, which is disposed with it.
            CurrentTool = (id == null) ? App.GetView(MasterRepository._ExternalTool.EntityDataTable).AddNew()
                                       : MasterRepository._ExternalTool.GetByIdAsDataRowView(id);
            Command = CurrentTool["Command"].ToString();

            ExternalAppsButtonClickCommand = new ExternalAppsButtonClickCommand(this);
        }
    }
}
