using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Lists every project with its status name and opens the project windows for the selected
    /// one.
    /// </summary>
    public class ProjectWindowViewModel : ViewModelBase
    {
        private DataView _projectView;
        private DataRowView _selectedProject;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Projects"; } }

        public DataView ProjectView
        {
            get { return _projectView; }
            set { SetProperty(ref _projectView, value); }
        }

        public DataRowView SelectedProject
        {
            get { return _selectedProject; }
            set { SetProperty(ref _selectedProject, value); }
        }

        public RelayCommand ProjectToolbarClickCommand { get; set; }

        public ProjectWindowViewModel()
        {
            // The full query brings the ProjectStatusName column, which ProjectViewRepository.Add
            // fills for a new project.
            ProjectView = MasterRepository._ProjectViewRepository.GetAllAsView();
            ProjectToolbarClickCommand = new RelayCommand(p => ExecuteProjectToolbarClickCommand(p), p => true);
        }

        private void ExecuteProjectToolbarClickCommand(object param)
        {
            // A new project is added to the list by the input window itself.
            if (param.ToString() == "new")
            {
                ProjectInputWindow input = new ProjectInputWindow();
                input.ShowDialog();
                return;
            }

            if (SelectedProject == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            switch (param.ToString())
            {
                case "open":
                    ProjectManager.SetProject(SelectedProject["ProjectId"].ToString());
                    ProjectManagementWindow wnd = new ProjectManagementWindow();
                    wnd.ShowDialog();
                    // Title and status may have changed there, so the list is read again.
                    ProjectView = MasterRepository._ProjectViewRepository.GetAllAsView();
                    break;

                case "preview":
                    ProjectManager.SetProject(SelectedProject["ProjectId"].ToString());
                    ProjectPreviewWindow preview = new ProjectPreviewWindow();
                    preview.ShowDialog();
                    break;

                case "process":
                    ProjectProcessPreviewWindow process = new ProjectProcessPreviewWindow(SelectedProject);
                    process.ShowDialog();
                    break;
            }
        }
    }
}
