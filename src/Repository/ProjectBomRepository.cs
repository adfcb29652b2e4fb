/*
 * Keeps a project's parts list in step between the ProjectBom table and the cached
 * EntityDataTable. Each change first runs a parameterized statement through MasterRepository, then
 * edits the cached rows and accepts them so they look unchanged. GetById loads the lazily loaded
 * table before looking up, so Update and Delete find rows saved in earlier sessions. The checked
 * and processed flags are set in bulk through SetCachedFlag, whose DataTable.Select filters must
 * pick the same rows as the SQL WHERE clauses.
 */
using PartsBin.Helpers;
using System;
using System.Data;
using System.Data.SQLite;

namespace PartsBin.Repository
{
    /// <summary>
    /// The parts list (bill of materials) of a project; ProjectBomViewRepository keeps the joined
    /// rows the screens show, with the same ProjectBomId.
    /// </summary>
    public class ProjectBomRepository : RepositoryBase
    {
        public ProjectBomRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        /// <summary>
        /// Loads the lazy table on first use, so rows saved in an earlier session are found.
        /// </summary>
        public override DataRow GetById(string id)
        {
            // LoadTable runs only while IsTableLoaded is false, so later lookups go straight to
            // the cache.
            if (!IsTableLoaded)
                MasterRepository.LoadTable(this);
            return base.GetById(id);
        }

        public long Add(string projectId, string partId, int count, decimal cost, string comment)
        {
            // Stays 0 if the insert throws, which callers can read as failure.
            long newid = 0;
            try
            {
                string strSql = "INSERT INTO " + EntityDataTable.TableName +
                    " (ProjectId, PartId, Count, Cost, Comment) VALUES (@ProjectId, @PartId, @Count, @Cost, @Comment)";
                newid = MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                    new SQLiteParameter("@ProjectId", projectId),
                    new SQLiteParameter("@PartId", partId),
                    new SQLiteParameter("@Count", count),
                    new SQLiteParameter("@Cost", cost),
                    new SQLiteParameter("@Comment", comment));

                // The cached row repeats the inserted values, and a new item starts with
                // IsProcessed and IsChecked both false.
                DataRow row = CreateNewRow();
                row["ProjectBomId"] = newid;
                row["ProjectId"] = projectId;
                row["PartId"] = partId;
                row["Count"] = count;
                row["Cost"] = cost;
                row["Comment"] = comment;
                row["IsProcessed"] = false;
                row["IsChecked"] = false;
                EntityDataTable.Rows.Add(row);
                EntityDataTable.AcceptChanges();
            }
            catch (Exception ex)
            {
                // Add catches and reports its errors; Update and Delete let database errors reach
                // the caller.
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not add Project Bom: " + ex.Message);
                MessageHelper.Error("AddFailed", "Project Part");
            }
            return newid;
        }

        public void Update(string bomId, string projectId, string partId, int count, decimal cost, string comment)
        {
            string strSql = "UPDATE " + EntityDataTable.TableName +
                " SET ProjectId=@ProjectId, PartId=@PartId, Count=@Count, Cost=@Cost, Comment=@Comment WHERE ProjectBomId=@Id";
            MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                new SQLiteParameter("@ProjectId", projectId),
                new SQLiteParameter("@PartId", partId),
                new SQLiteParameter("@Count", count),
                new SQLiteParameter("@Cost", cost),
                new SQLiteParameter("@Comment", comment),
                new SQLiteParameter("@Id", bomId));

            // The SQL has already run, so a row missing from the cache only skips the cache
            // update.
            DataRow row = GetById(bomId);
            if (row != null)
            {
                row["ProjectId"] = projectId;
                row["PartId"] = partId;
                row["Count"] = count;
                row["Cost"] = cost;
                row["Comment"] = comment;
                // Accepts just this row, leaving other pending edits in the table for a later
                // RejectChanges.
                row.AcceptChanges();
            }
        }

        public void Delete(string id)
        {
            // The row must be found before anything is deleted; if it is not, the database is left
            // as it is and ObjectNotFound is shown.
            DataRow row = GetById(id);
            if (row != null)
            {
                string strSql = "DELETE FROM " + EntityDataTable.TableName + " WHERE ProjectBomId=@Id";
                MasterRepository.ExecuteNonQuery(EntityDataTable, strSql, new SQLiteParameter("@Id", id));
                // Rows.Remove detaches the row at once instead of marking it deleted, so
                // AcceptChanges has nothing left to commit for it.
                EntityDataTable.Rows.Remove(row);
                EntityDataTable.AcceptChanges();
            }
            else
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "id <" + id + "> not found");
                MessageHelper.Error("ObjectNotFound", "Project Part");
            }
        }

        public void UpdateIsCheckedStatus(string bomId, bool isChecked)
        {
            string strSql = "UPDATE " + EntityDataTable.TableName + " SET IsChecked=@IsChecked WHERE ProjectBomId=@Id";
            MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                new SQLiteParameter("@IsChecked", isChecked),
                new SQLiteParameter("@Id", bomId));
            // long.Parse turns the id into a number for the Select filter, e.g. "12" gives
            // "ProjectBomId = 12". A non-numeric id makes it throw after the database was already
            // updated.
            SetCachedFlag("ProjectBomId = " + long.Parse(bomId), "IsChecked", isChecked);
        }

        /// <summary>
        /// Sets IsProcessed on the project's checked items only, so an item whose stock change
        /// failed (and was unchecked) stays unprocessed, as in ProjectBomView.
        /// </summary>
        public void UpdateIsProcessedStatus(string projectId, bool isProcessed)
        {
            // The bare IsChecked test is true for nonzero values in SQLite, so unchecked items
            // keep their IsProcessed value.
            string strSql = "UPDATE " + EntityDataTable.TableName + " SET IsProcessed=@IsProcessed WHERE ProjectId=@ProjectId AND IsChecked";
            MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
                new SQLiteParameter("@IsProcessed", isProcessed),
                new SQLiteParameter("@ProjectId", projectId));
            // Example: projectId "7" gives "ProjectId = 7 and IsChecked", the cache-side match of
            // the SQL WHERE clause.
            SetCachedFlag("ProjectId = " + long.Parse(projectId) + " and IsChecked", "IsProcessed", isProcessed);
        }

        public void ResetIsCheckedStatus(string projectId)
        {
            // Unchecks every item of the project, whatever its IsProcessed value.
            string strSql = "UPDATE " + EntityDataTable.TableName + " SET IsChecked=0 WHERE ProjectId=@ProjectId";
            MasterRepository.ExecuteNonQuery(EntityDataTable, strSql, new SQLiteParameter("@ProjectId", projectId));
            SetCachedFlag("ProjectId = " + long.Parse(projectId), "IsChecked", false);
        }

        /// <summary>
        /// Sets one boolean column on each cached row that matches the filter. Rows not in the
        /// cache are untouched. AcceptChanges covers the whole table, so it also commits any other
        /// pending edits, even when nothing matched.
        /// </summary>
        private void SetCachedFlag(string filter, string column, bool value)
        {
            foreach (DataRow row in EntityDataTable.Select(filter))
            {
                row[column] = value;
            }
            EntityDataTable.AcceptChanges();
        }
    }
}
