/*
 * Loads the project named by ProjectManager.CurrentProjectId, its status name and its BOM lines
 * when it is built. The window argument is unused, and nothing is written back.
 */
using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Read-only view of the project ProjectManager.CurrentProjectId names: its fields, status and
    /// BOM lines.
    /// </summary>
    public class ProjectPreviewWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Project Preview"; } }

        public DataRowView Project { get; set; }

        public string StatusName { get; set; }

        public DataView BomView { get; set; }

        public ProjectPreviewWindowViewModel(ProjectPreviewWindow win)
        {
            Project = MasterRepository._ProjectRepository.GetByIdAsDataRowView(ProjectManager.CurrentProjectId);
            // The project's ProjectStatusId is looked up in the status repository, so the window
            // shows the status name rather than the id.
            StatusName = MasterRepository._ProjectStatusRepository.GetByIdAsDataRowView(Project["ProjectStatusId"].ToString())["Name"].ToString();
            BomView = MasterRepository._ProjectBomView.GetAllByProjectId(ProjectManager.CurrentProjectId);
        }
    }
}
