using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// New project dialog: a title is required; the project is stored with the first status and
    /// added to the project list.
    /// </summary>
    public class ProjectInputWindowViewModel : ViewModelBase
    {
        private string _projectTitle;
        private string _description;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - New Project"; } }

        public ProjectInputWindow ParentWindow { get; set; }

        public string ProjectTitle
        {
            get { return _projectTitle; }
            set { SetProperty(ref _projectTitle, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public RelayCommand ProjectInputButtonClickCommand { get; set; }

        public ProjectInputWindowViewModel(ProjectInputWindow win)
        {
            ParentWindow = win;
            ProjectInputButtonClickCommand = new RelayCommand(p => ExecuteProjectInputButtonClickCommand(p), p => true);
        }

        private void ExecuteProjectInputButtonClickCommand(object param)
        {
            if (param.ToString() == "accept")
            {
                // The window stays open so a missing title can be entered.
                if (!SaveProject())
                    return;
                ParentWindow.DialogResult = true;
            }
            else
            {
                ParentWindow.DialogResult = false;
            }
            ParentWindow.Close();
        }

        /// <summary>
        /// Refuses an empty title. Status 1 is the first status, the one ProjectViewRepository.Add
        /// shows for a new project.
        /// </summary>
        public bool SaveProject()
        {
            if (string.IsNullOrEmpty(ProjectTitle))
            {
                MessageHelper.Information("AdditionalData", "Title");
                return false;
            }

            long id = MasterRepository._ProjectRepository.Add(ProjectTitle, Description, "1");
            if (id != 0)
            {
                MasterRepository._ProjectViewRepository.Add(id.ToString(), MasterRepository._ProjectRepository.GetByIdAsDataRowView(id.ToString()));
            }
            return true;
        }
    }
}
