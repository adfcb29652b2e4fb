using PartsBin.Configuration;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// The window only hosts the project tabs; each tab reads ProjectManager.CurrentProjectId,
    /// which the caller sets before opening it.
    /// </summary>
    public class ProjectManagementWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Project Management"; } }

        public ProjectManagementWindowViewModel(ProjectManagementWindow win)
        {
        }
    }
}
