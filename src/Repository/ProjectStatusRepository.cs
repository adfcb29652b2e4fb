/*
 * Finds a project status row by name by filtering the default view of the status table.
 */
using System;
using System.Data;
using log4net;
using System.Reflection;
using PartsBin.Helpers;

namespace PartsBin.Repository
{
    public class ProjectStatusRepository : RepositoryBase
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public ProjectStatusRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        public DataRowView GetStatusByName(string name)
        {
            // DefaultView is a single view owned by the table, so the filter set here remains in
            // place for any later reader of that view.
            DataView dv = EntityDataTable.DefaultView;
            try
            {
                // Quotes are doubled, so a name containing ' stays one string literal in the
                // filter expression.
                dv.RowFilter = "Name = '" + (name ?? "").Replace("'", "''") + "'";
            }
            catch(Exception e)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, e.Message);
                MessageHelper.Error("ErrorMsg", e.Message);
            }

            if(dv.Count > 0)
            {
                return dv[0];
            }
            else
            {
                return null;
            }
        }
    }
}
