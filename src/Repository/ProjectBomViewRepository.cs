/*
 * Holds cached rows of the ProjectBomView database view and hands out filtered DataViews of them
 * for display. The database is written elsewhere; callers keep this cache in step by calling Add,
 * Update and Delete with the same ProjectBomId. The lazy query loads no rows. GetFiltered loads
 * the full view the first time a filtered list is asked for, then sets the filter on the view
 * GetView returns.
 */
using PartsBin.Helpers;
using System;
using System.Data;

namespace PartsBin.Repository
{
    /// <summary>
    /// Read model for project parts (database view ProjectBomView); Add, Update and Delete only
    /// change the cached rows, ProjectBomRepository writes the database.
    /// </summary>
    public class ProjectBomViewRepository : RepositoryBase
    {
        public ProjectBomViewRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        public override string GetLazyLoadQueryString()
        {
            // Gives the table its columns without loading any project's rows at start.
            return "select * from " + EntityDataTable.TableName + " where ProjectId = 0";
        }

        public override string GetTableNameString()
        {
            // Returns the ProjectBom table's name rather than the view's.
            return "ProjectBom";
        }

        public DataView GetAllByProjectId(string id)
        {
            // The id goes into the RowFilter unquoted, so it must be numeric text; e.g. "7" gives
            // "ProjectId = 7".
            return GetFiltered("ProjectId = " + id);
        }

        public DataView GetAllByPartId(string id)
        {
            return GetFiltered("PartId = " + id);
        }

        public DataView GetAllCheckedByProjectId(string id)
        {
            // IsChecked and IsProcessed are boolean columns tested directly in the filter
            // expression.
            return GetFiltered("ProjectId = " + id + " and IsChecked");
        }

        public DataView GetAllUnprocessedByProjectId(string id)
        {
            return GetFiltered("ProjectId = " + id + " and not IsProcessed");
        }

        public void Add(string bomId, string projectId, string partId, string currentStock, int count, decimal cost,
                        string name, string location, string comment, string title, string statusName)
        {
            // The caller passes the key that ProjectBomRepository.Add returned, so both caches
            // share one ProjectBomId. New items start unchecked and unprocessed, matching that
            // Add.
            DataRow row = CreateNewRow();
            row["ProjectBomId"] = bomId;
            row["ProjectId"] = projectId;
            row["PartId"] = partId;
            row["CurrentStock"] = currentStock;
            row["Count"] = count;
            row["Cost"] = cost;
            row["Name"] = name;
            row["Location"] = location;
            row["Comment"] = comment;
            row["Title"] = title;
            row["ProjectStatusName"] = statusName;
            row["IsProcessed"] = false;
            row["IsChecked"] = false;
            EntityDataTable.Rows.Add(row);
            EntityDataTable.AcceptChanges();
        }

        public void Update(string bomId, string projectId, string partId, string currentStock, int count, decimal cost,
                           string name, string comment, string statusName)
        {
            DataRow row = GetById(bomId);
            // A missing row is only logged, with no message box, and the cache stays as it was.
            if (row == null)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Project Part not found, id = " + bomId);
                return;
            }
            // Location and Title are not touched by Update; they keep the values set by Add or the
            // load.
            row["ProjectId"] = projectId;
            row["PartId"] = partId;
            row["CurrentStock"] = currentStock;
            row["Count"] = count;
            row["Cost"] = cost;
            row["Name"] = name;
            row["Comment"] = comment;
            row["ProjectStatusName"] = statusName;
            EntityDataTable.AcceptChanges();
        }

        public void Delete(string bomId)
        {
            DataRow row = GetById(bomId);
            if (row == null)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Project Part not found, id = " + bomId);
                return;
            }
            // Removing the row rather than deleting it means AcceptChanges leaves no deleted row
            // behind.
            EntityDataTable.Rows.Remove(row);
            EntityDataTable.AcceptChanges();
        }

        /// <summary>
        /// Loads the whole view on first use, then filters the shared view.
        /// </summary>
        private DataView GetFiltered(string filter)
        {
            DataView v = GetView();
            try
            {
                // The load sits inside the try, so a failing load, or a filter made invalid by a
                // non-numeric id, is reported instead of thrown. The view comes back without the
                // new filter.
                if (!this.IsTableLoaded)
                    MasterRepository.LoadTable(this);

                v.RowFilter = filter;
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message);
                // Shows the exception text through the ErrorMsg resource text.
                MessageHelper.Error("ErrorMsg", ex.Message);
            }
            return v;
        }
    }
}
