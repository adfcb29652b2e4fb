using PartsBin.Configuration;
using PartsBin.Repository;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Read-only view of what processing the given project (a ProjectView row) would take from
    /// stock: its unprocessed BOM lines with their count and the part's stock.
    /// </summary>
    public class ProjectProcessPreviewWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Process Preview"; } }

        public DataRowView Project { get; set; }

        public DataView BomView { get; set; }

        public ProjectProcessPreviewWindowViewModel(ProjectProcessPreviewWindow win, DataRowView row)
        {
            Project = row;
            BomView = MasterRepository._ProjectBomView.GetAllUnprocessedByProjectId(row["ProjectId"].ToString());
        }
    }
}
