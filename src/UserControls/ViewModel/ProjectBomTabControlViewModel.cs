using PartsBin.Events;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// Backs the bill of materials tab of the current project: the lines, and adding, editing and
    /// deleting them through ProjectManager.
    /// </summary>
    public class ProjectBomTabControlViewModel : ViewModelBase
    {
        private DataView _bomView;
        private DataRowView _selectedBom;

        public DataView BomView
        {
            get { return _bomView; }
            set { SetProperty(ref _bomView, value); }
        }

        public DataRowView SelectedBom
        {
            get { return _selectedBom; }
            set { SetProperty(ref _selectedBom, value); }
        }

        public RelayCommand ProjectBomTabToolbarClickCommand { get; set; }

        public ProjectBomTabControlViewModel()
        {
            BomView = MasterRepository._ProjectBomView.GetAllByProjectId(ProjectManager.CurrentProjectId);
            ProjectBomTabToolbarClickCommand = new RelayCommand(p => this.ExecuteProjectBomTabToolbarClickCommand(p), p => true);
            App.g_eventAggregator.GetEvent<ProjectUpdateEvent>().Subscribe(OnProjectUpdate);
        }

        /// <summary>
        /// Processing filters the window's shared ProjectBomView view to the checked and then the
        /// unprocessed lines, so the project's filter is set again.
        /// </summary>
        private void OnProjectUpdate(ProjectUpdateMessage msg)
        {
            BomView = MasterRepository._ProjectBomView.GetAllByProjectId(ProjectManager.CurrentProjectId);
        }

        #region bom tab toolbar clicking
        void ExecuteProjectBomTabToolbarClickCommand(object param)
        {
            if (param.ToString() == "new")
            {
                ProjectManager.CurrentBomId = null;
                ProjectBomInputWindow wnd = new ProjectBomInputWindow();
                wnd.ShowDialog();
                return;
            }

            if (SelectedBom == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            switch (param.ToString())
            {
                case "edit":
                    ProjectManager.CurrentBomId = SelectedBom["ProjectBomId"].ToString();
                    ProjectBomInputWindow wnd = new ProjectBomInputWindow();
                    wnd.ShowDialog();
                    break;

                case "delete":
                    if (MessageHelper.ValidateDelete("Project Part"))
                    {
                        ProjectManager.DeleteProjectBomItem(SelectedBom["ProjectBomId"].ToString());
                        // The delete finds the line through this same shared view, which clears
                        // its filter, so the project's filter is set again.
                        OnProjectUpdate(null);
                    }
                    break;
            }
        }
        #endregion
    }
}
