using PartsBin.Helpers;
using PartsBin.Model;
using System;
using System.Data;
using System.Data.SQLite;

namespace PartsBin.Repository
{
    /// <summary>
    /// The Project table; the database row is written first and the cached row is then brought
    /// in line.
    /// </summary>
    public class ProjectRepository : RepositoryBase
    {
        public ProjectRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        /// <summary>
        /// Loads the lazy table on first use, so projects saved in an earlier session are found.
        /// </summary>
        public override DataRow GetById(string id)
        {
            if (!IsTableLoaded)
                MasterRepository.LoadTable(this);
            return base.GetById(id);
        }

        /// <summary>
        /// Returns the new ProjectId, or 0 when the insert fails.
        /// </summary>
        public long Add(string title, string description, string statusId)
        {
            long newId = 0;
            try
            {
                string strSql = "INSERT INTO " + EntityDataTable.TableName + " (ProjectStatusId, Title, Description) VALUES (@StatusId, @Title, @Description)";
                newId = MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                    new SQLiteParameter("@StatusId", statusId),
                    new SQLiteParameter("@Title", title),
                    new SQLiteParameter("@Description", description));

                DataRow row = CreateNewRow();
                row["ProjectId"] = newId;
                row["ProjectStatusId"] = statusId;
                row["Title"] = title;
                row["Description"] = description;
                row["CreateDate"] = DateTime.Now;
                row["CompleteDate"] = DateTime.Now;
                row["IsProcessed"] = false;
                EntityDataTable.Rows.Add(row);
                EntityDataTable.AcceptChanges();

                MasterRepository._ProjectHistoryRepository.Add(newId.ToString(), ReasonCode.Added, "The Project [" + title + "] has been created");
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Project Add failed " + ex.Message);
                MessageHelper.Error("AddFailed", "Project");
            }
            return newId;
        }

        /// <summary>
        /// Saves title and description; the cached row already holds the edited values.
        /// </summary>
        public void Update(string id, string title, string description)
        {
            string strSql = "UPDATE " + EntityDataTable.TableName + " SET Title=@Title, Description=@Description WHERE ProjectId=@Id";
            MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                new SQLiteParameter("@Title", title),
                new SQLiteParameter("@Description", description),
                new SQLiteParameter("@Id", id));

            DataRow row = GetById(id);
            if (row != null)
            {
                row["Title"] = title;
                row["Description"] = description;
                row.AcceptChanges();
            }
        }

        public void UpdateStatus(string projectId, string statusId)
        {
            string strSql = "UPDATE " + EntityDataTable.TableName + " SET ProjectStatusId=@StatusId WHERE ProjectId=@Id";
            MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                new SQLiteParameter("@StatusId", statusId),
                new SQLiteParameter("@Id", projectId));

            DataRow row = GetById(projectId);
            if (row != null)
            {
                row["ProjectStatusId"] = statusId;
                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Drops edits made through bindings that were never saved.
        /// </summary>
        public void CancelUpdate()
        {
            EntityDataTable.RejectChanges();
        }
    }
}
