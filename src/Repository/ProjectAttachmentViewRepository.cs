using System.Data;
using System.Data.SQLite;

namespace PartsBin.Repository
{
    /// <summary>
    /// Read model for a project's attachments (database view ProjectAttachmentView).
    /// </summary>
    public class ProjectAttachmentViewRepository : RepositoryBase
    {
        public ProjectAttachmentViewRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        /// <summary>
        /// ProjectId = 0 loads no project's rows up front; GetAllAttachmentForProjectById fills the
        /// table for one project on demand.
        /// </summary>
        public override string GetLazyLoadQueryString()
        {
            return "select * from " + EntityDataTable.TableName + " where ProjectId = 0";
        }

        public DataView GetAllAttachmentForProjectById(string id)
        {
            DataView retval = GetView();

            string strSql = "Select * from " + EntityDataTable.TableName + " where ProjectId = @ProjectId";
            MasterRepository.ExecuteQuery(EntityDataTable, strSql, new SQLiteParameter("@ProjectId", id));

            return retval;
        }
    }
}
