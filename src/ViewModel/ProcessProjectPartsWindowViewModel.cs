using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Lists the unprocessed BOM lines of the current project for checking; OK closes with
    /// DialogResult true and the caller runs ProjectManager.ProcessBomItems on the checked lines.
    /// </summary>
    public class ProcessProjectPartsWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Process Project Parts"; } }

        public ProcessProjectPartsWindow ParentWindow { get; set; }

        public DataView BomView { get; set; }

        public RelayCommand ProcessProjectPartsButtonClickCommand { get; set; }

        public ProcessProjectPartsWindowViewModel(ProcessProjectPartsWindow win)
        {
            ParentWindow = win;
            BomView = MasterRepository._ProjectBomView.GetAllUnprocessedByProjectId(ProjectManager.CurrentProjectId);
            ProcessProjectPartsButtonClickCommand = new RelayCommand(p => ExecuteProcessProjectPartsButtonClickCommand(p), p => true);
        }

        private void ExecuteProcessProjectPartsButtonClickCommand(object param)
        {
            if (param.ToString() == "ok")
            {
                // ProcessBomItems marks processed the lines checked in the database, so the checks
                // made here are stored first.
                foreach (DataRowView line in BomView)
                {
                    MasterRepository._ProjectBomRepository.UpdateIsCheckedStatus(line["ProjectBomId"].ToString(), (bool)line["IsChecked"]);
                }
                ParentWindow.DialogResult = true;
            }
            else
            {
                ParentWindow.DialogResult = false;
            }
            ParentWindow.Close();
        }
    }
}
