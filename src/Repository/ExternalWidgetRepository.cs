/*
 * Keeps the ExternalWidget table and its cached EntityDataTable in step. Each write runs an SQL
 * string through MasterRepository, then updates the cached rows and calls AcceptChanges. Text
 * fields go through NormalizeText.Normalize before they are placed in the INSERT and UPDATE
 * strings. Errors are logged and shown through MessageHelper rather than rethrown, including a
 * null row in Update and a missing cached row in Delete.
 */
using PartsBin.Helpers;
using System;
using System.Data;
using System.Reflection;

namespace PartsBin.Repository
{
    public class ExternalWidgetRepository : RepositoryBase
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ExternalWidgetRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
                   
        }

        /// <summary>
        /// Runs a query for rows with the given WidgetType into the cached table. Returns that
        /// table's row collection, or null if the table is empty afterwards. Quotes are doubled, so
        /// A'B is sent as 'A''B'. A null typ matches WidgetType=''.
        /// </summary>
        public DataRowCollection GetByType(string typ)
        {

            string query = $"select * from ExternalWidget where WidgetType='{typ?.Replace("'", "''")}'";
            MasterRepository.ExecuteQuery(this.EntityDataTable, query);
            if(this.EntityDataTable.Rows.Count > 0)
                return this.EntityDataTable.Rows;           
            return null;
        }        

        /// <summary>
        /// Inserts Title, WidgetType, Command and Parameters, stores ExecuteNonQuery's result as
        /// ExternalWidgetId in dt, and adds dt.Row to the cached table. Returns 0 for a null dt. An
        /// exception is reported, and newid keeps any value assigned before it.
        /// </summary>
        public long Add(DataRowView dt)
        {
            long newid = 0;

            try
            {
                if (dt != null)
                {

                    string ttl = Helpers.NormalizeText.Normalize(dt["Title"].ToString());
                    string cmd = Helpers.NormalizeText.Normalize(dt["Command"].ToString());
                    string prm = Helpers.NormalizeText.Normalize(dt["Parameters"].ToString());
                    string typ = Helpers.NormalizeText.Normalize(dt["WidgetType"].ToString());
                    string query = "INSERT INTO " + EntityDataTable.TableName +
                        " (Title, WidgetType, Command, Parameters) VALUES ('" +
                        ttl + "', '" + typ + "', '" + cmd + "', '" + prm + "')";

                    newid = MasterRepository.ExecuteNonQuery(EntityDataTable, query);
                    dt["ExternalWidgetId"] = newid;

                    // The cached row holds dt's original values, not the normalized text written
                    // to the database.
                    EntityDataTable.Rows.Add(dt.Row);
                    EntityDataTable.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Error creating External Widget " + ex.Message);
                MessageHelper.Error("AddFailed", new string[] { "External Widget" });
            }
            return newid;
        }

        /// <summary>
        /// The new values are already in the row, so after the UPDATE only AcceptChanges is needed.
        /// A null row shows NullReference. A failing query shows UpdateFailed and leaves the
        /// changes unaccepted.
        /// </summary>
        public void Update(DataRowView row)
        {
            if (row != null)
            {
                try 
                {

                    string typ = Helpers.NormalizeText.Normalize(row["WidgetType"].ToString());
                    string ttl = Helpers.NormalizeText.Normalize(row["Title"].ToString());
                    string cmd = Helpers.NormalizeText.Normalize(row["Command"].ToString());
                    string prm = Helpers.NormalizeText.Normalize(row["Parameters"].ToString());
                    string query = "UPDATE " + EntityDataTable.TableName + " SET WidgetType = '" + typ +
                        "', Title = '" + ttl + "', Command = '" + cmd + "', Parameters = '" + prm +
                        "' where ExternalWidgetId = " + row["ExternalWidgetId"].ToString();

                    MasterRepository.ExecuteNonQuery(EntityDataTable, query);
                    EntityDataTable.AcceptChanges();
                }
                catch (Exception ex)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message);
                    MessageHelper.Error("UpdateFailed", new string[] { "External Widget" });
                }

            }
            else
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, " Row Null Reference");
                MessageHelper.Error("NullReference", new string[] { "External Widget" });
            }
        }

        /// <summary>
        /// The DELETE is sent before the cache lookup. For an id missing from the cache, the
        /// database delete has therefore already been issued when DeleteFailed is shown.
        /// </summary>
        public void Delete(string id)
        {
            string query = "delete from ExternalWidget where ExternalWidgetId = " + id;
            MasterRepository.ExecuteScalar(this.EntityDataTable, query);

            DataRow row = GetById(id);
            if (row == null)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Delete failed for External Widget, NUll Reference Id: " + id);
                MessageHelper.Error("DeleteFailed", new string[] { "External Widget", id });
                return;
            }
            
            this.EntityDataTable.Rows.Remove(row);
            EntityDataTable.AcceptChanges();
        }
    }
}
