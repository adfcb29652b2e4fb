/*
 * Holds projects joined with their status name. Data is loaded from the database by query, but
 * rows are changed only in memory. GetAllByProjectId refills the table for one project, and
 * GetByProjectId searches the rows already loaded. Add and Delete edit the loaded rows and accept
 * the changes at once, without sending any SQL.
 */
using log4net;
using PartsBin.Helpers;
using System;
using System.Data;
using System.Reflection;
using System.Windows;

namespace PartsBin.Repository
{
    public class ProjectViewRepository : RepositoryBase
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ProjectViewRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        /// <summary>
        /// Lazy loading reads only the Project rows with ProjectId 0, not the full joined query.
        /// </summary>
        public override string GetLazyLoadQueryString()
        {
            return "select * from Project where ProjectId = 0";
        }

        public override string GetQueryString()
        {
            // Because this is an inner join, projects whose ProjectStatusId has no matching
            // ProjectStatus row are left out.
            return
                "SELECT " +
                    "[po].*, " +
                    "[ps].[Name] AS [ProjectStatusName] " +
                "FROM [Project] AS [po] " +
                "JOIN [ProjectStatus] AS [ps] ON [po].[ProjectStatusId] = [ps].[ProjectStatusId]";
        }

        public DataRow GetByProjectId(string id)
        {
            // id is placed into the filter as given, so "12" becomes ProjectId = 12.
            DataRow[] rows = EntityDataTable.Select("ProjectId = " + id);
            if(rows.Length > 0)
            {
                return rows[0];
            }
            return null;
        }

        public DataView GetAllByProjectId(string id)
        {
            DataView dv = GetView();
            try
            {
                long projectId;
                // A non-numeric id leaves projectId at 0, so the query filters on ProjectId = 0.
                long.TryParse(id, out projectId);
                string qs =
                  "SELECT " +
                        "[po].*, " +
                        "[ps].[Name] AS[ProjectStatusName] " +
                  "FROM[Project] AS[po] " +
                      "JOIN[ProjectStatus] AS[ps] ON[po].[ProjectStatusId] = [ps].[ProjectStatusId] " +
                  "where ProjectId = " + projectId;
                MasterRepository.ExecuteQuery(EntityDataTable, qs);
            }
            catch (Exception e) {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, e.Message);
                MessageHelper.Error("OperationFailed", e.Message);
            }

            // The view is returned even when the query failed, after the error has been logged and
            // shown.
            return dv;
        }

        public void Add(string id, DataRowView drv)
        {
            DataRow drAdd = CreateNewRow();
            drAdd["ProjectId"] = id;
            // Status id 1 and its name are set together, because this row never goes through the
            // join that would supply ProjectStatusName.
            drAdd["ProjectStatusId"] = 1;
            drAdd["ProjectStatusName"] = "Researching";
            drAdd["Title"] = drv["Title"];
            drAdd["Description"] = drv["Description"];
            // Both dates are stored as today's date in yyyy-MM-dd text form.
            drAdd["CreateDate"] = DateTime.Now.ToString("yyyy-MM-dd");
            drAdd["CompleteDate"] = DateTime.Now.ToString("yyyy-MM-dd");
            drAdd["IsProcessed"] = false;

            EntityDataTable.Rows.Add(drAdd);
            EntityDataTable.AcceptChanges();
        }

        public void Delete(string id)
        {
            DataRow drDel = GetByProjectId(id);
            if(drDel == null)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error,  "Project not found, id = " + id);
            }
            else
            {
                // Rows.Remove detaches the row entirely, so the table keeps no Deleted row
                // recording the removal.
                EntityDataTable.Rows.Remove(drDel);
                EntityDataTable.AcceptChanges();
            }
        }


    }
}
