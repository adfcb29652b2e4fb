/*
 * Inserts and deletes the link rows between projects and attachments with parameterized SQL
 * through MasterRepository. Add also mirrors the insert into the cached EntityDataTable, while
 * Delete runs only the database statement. Failures are logged and shown in a message box, not
 * thrown.
 */
using PartsBin.Helpers;
using System;
using System.Data;
using System.Data.SQLite;

namespace PartsBin.Repository
{
    /// <summary>
    /// Link rows between projects and attachments; the database row is written first and the
    /// cached row is then added with the new key.
    /// </summary>
    public class ProjectAttachmentRepository : RepositoryBase
    {
        public ProjectAttachmentRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        public long Add(string projectId, long attId)
        {
            // Returned unchanged when ExecuteNonQuery throws, so 0 then tells the caller the
            // insert failed.
            long retval = 0;
            try
            {
                string strSql = "INSERT INTO " + EntityDataTable.TableName + " (ProjectId, AttachmentId) VALUES (@ProjectId, @AttachmentId)";
                retval = MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                    new SQLiteParameter("@ProjectId", projectId),
                    new SQLiteParameter("@AttachmentId", attId));

                // The cached row takes the key ExecuteNonQuery returned, plus the same two ids the
                // insert used.
                DataRow row = EntityDataTable.NewRow();
                row["ProjectAttachmentId"] = retval;
                row["ProjectId"] = projectId;
                row["AttachmentId"] = attId;

                EntityDataTable.Rows.Add(row);
                // AcceptChanges marks the new row as unchanged, so a later RejectChanges on the
                // table keeps it.
                EntityDataTable.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Logs with caller details, then shows the AddFailed text with "Project
                // Attachment" in its placeholder.
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Project Attachment Add failed for id: " + projectId + ex.Message);
                MessageHelper.Error("AddFailed", "Project Attachment");
            }

            return retval;
        }

        public void Delete(string id)
        {
            string sql = "DELETE FROM " + EntityDataTable.TableName + " WHERE ProjectAttachmentId = @Id";
            try
            {
                MasterRepository.ExecuteNonQuery(EntityDataTable, sql, new SQLiteParameter("@Id", id));
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Project Attachment Delete failed for id: " + id + ex.Message);
                MessageHelper.Error("DeleteFailed", "Project Attachment", id);
            }
        }
    }
}
