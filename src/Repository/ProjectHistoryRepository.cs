/*
 * Reads and writes project history rows. A per-project query loads that project's rows into the
 * cached table. Add inserts a row with its ReasonCode stored by name and mirrors it in the cache.
 * Delete removes a row from both the database and the cache, but only when GetById finds it.
 */
using PartsBin.Helpers;
using PartsBin.Model;
using System;
using System.Data;
using System.Data.SQLite;

namespace PartsBin.Repository
{
    /// <summary>
    /// History rows for projects; the cache holds only the project last queried by
    /// GetAllProjectHistoryForProjectById.
    /// </summary>
    public class ProjectHistoryRepository : RepositoryBase
    {
        public ProjectHistoryRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        public DataView GetAllProjectHistoryForProjectById(string id)
        {
            // A DataView tracks its table, so the rows ExecuteQuery loads next show up in the
            // returned view.
            DataView retval = GetView();

            string strSql = "select * from " + EntityDataTable.TableName + " where ProjectId = @ProjectId";
            MasterRepository.ExecuteQuery(EntityDataTable, strSql, new SQLiteParameter("@ProjectId", id));

            return retval;
        }

        public void Add(string pid, ReasonCode reason, string comment)
        {
            string strSql = "INSERT INTO " + EntityDataTable.TableName + " (ProjectId, Reason, Comment) VALUES (@ProjectId, @Reason, @Comment)";
            // There is no try block, so a failing insert throws to the caller;
            // ProjectRepository.Add makes this call inside its own try.
            long retval = MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                new SQLiteParameter("@ProjectId", pid),
                new SQLiteParameter("@Reason", reason.ToString()),
                new SQLiteParameter("@Comment", comment));
            DataRow row = EntityDataTable.NewRow();
            row["ProjectHistoryId"] = retval;
            row["ProjectId"] = pid;
            // The database sets ActionDate itself; the cached row approximates it.
            row["ActionDate"] = DateTime.Now;
            // reason.ToString() gives the enum name, e.g. ReasonCode.Added becomes "Added", the
            // same text stored in the database.
            row["Reason"] = reason.ToString();
            row["Comment"] = comment;
            // New cached rows start unselected.
            row["IsSelected"] = false;
            EntityDataTable.Rows.Add(row);
            EntityDataTable.AcceptChanges();
        }

        public void Delete(string id)
        {
            // Only a row GetById finds leads to the delete; otherwise ObjectNotFound is shown and
            // the database is left as it is.
            DataRow row = GetById(id);

            if (row != null)
            {
                string strSql = "DELETE FROM " + EntityDataTable.TableName + " WHERE ProjectHistoryId=@Id";
                MasterRepository.ExecuteNonQuery(EntityDataTable, strSql, new SQLiteParameter("@Id", id));

                EntityDataTable.Rows.Remove(row);
                EntityDataTable.AcceptChanges();
            }
            else
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "id <" + id + "> not found");
                MessageHelper.Error("ObjectNotFound", "Project History");
            }
        }
    }
}
