/*
 * Keeps the ExternalTool table in the database and the cached EntityDataTable inherited from
 * RepositoryBase in step. Each write builds an SQL string, runs it through MasterRepository, then
 * changes the cached rows and calls AcceptChanges so no edits are left pending. Text values pass
 * through NormalizeText.Normalize before they are joined into the INSERT and UPDATE strings.
 * Errors in Add and Update are logged and shown through MessageHelper rather than rethrown.
 */
using PartsBin.Helpers;
using System;
using System.Data;
using System.Reflection;

namespace PartsBin.Repository
{
    public class ExternalToolRepository : RepositoryBase
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public ExternalToolRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
                   
        }

        /// <summary>
        /// Fills EntityDataTable with the rows whose FileExtension matches ext, then returns the
        /// table's own row collection, or null when the table is empty afterwards. Single quotes
        /// are doubled, so O'Brien is sent as 'O''Brien'. A null ext becomes the empty literal ''.
        /// </summary>
        public DataRowCollection GetByExtension(string ext)
        {

            string query = $"select * from ExternalTool where FileExtension='{ext?.Replace("'", "''")}'";
            MasterRepository.ExecuteQuery(this.EntityDataTable, query);
            if(this.EntityDataTable.Rows.Count > 0)
                return this.EntityDataTable.Rows;           
            return null;
        }        

        /// <summary>
        /// Inserts Title, FileExtension, Command and Parameters, writes the value returned by
        /// ExecuteNonQuery into ExternalToolId, and adds dt.Row to the cached table. Returns 0 for
        /// a null dt. On an exception the error is reported and newid keeps whatever was assigned
        /// before it.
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
                    string ext = Helpers.NormalizeText.Normalize(dt["FileExtension"].ToString());
                    string query = "INSERT INTO " + EntityDataTable.TableName +
                        " (Title, FileExtension, Command, Parameters) VALUES ('" +
                        ttl + "', '" + ext + "', '" + cmd + "', '" + prm + "')";

                    newid = MasterRepository.ExecuteNonQuery(EntityDataTable, query);
                    dt["ExternalToolId"] = newid;

                    // The cached row keeps dt's values as they were, not the normalized strings
                    // sent to the database.
                    EntityDataTable.Rows.Add(dt.Row);
                    EntityDataTable.AcceptChanges();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not add External Tool" + ex.Message);
                MessageHelper.Error("AddFailed", new string[] { "External Tool" });
            }
            return newid;
        }

        /// <summary>
        /// Writes all four editable columns for the row's ExternalToolId. The edits are already in
        /// the row, so only AcceptChanges is needed locally. A failing query skips AcceptChanges
        /// and shows UpdateFailed, and so does a null row.
        /// </summary>
        public void Update(DataRowView row)
        {
            if (row != null)
            {
                try 
                {

                    string ext = Helpers.NormalizeText.Normalize(row["FileExtension"].ToString());
                    string ttl = Helpers.NormalizeText.Normalize(row["Title"].ToString());
                    string cmd = Helpers.NormalizeText.Normalize(row["Command"].ToString());
                    string prm = Helpers.NormalizeText.Normalize(row["Parameters"].ToString());
                    string query = "UPDATE " + EntityDataTable.TableName + " SET FileExtension = '" + ext +
                        "', Title = '" + ttl + "', Command = '" + cmd + "', Parameters = '" + prm +
                        "' where ExternalToolId = " + row["ExternalToolId"].ToString();

                    MasterRepository.ExecuteNonQuery(EntityDataTable, query);
                    EntityDataTable.AcceptChanges();
                }
                catch (Exception ex)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "Update failed", ex.Message);
                    MessageHelper.Error("UpdateFailed", new string[] { "External Tool" });
                }

            }
            else
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Update failed for External Tool");
                MessageHelper.Error("UpdateFailed", new string[] { "External Tool" });
            }
        }

        /// <summary>
        /// Deletes in the database first, then removes the matching cached row. When no cached row
        /// has that id, the database delete has still run and the case is only logged, with no
        /// message shown.
        /// </summary>
        public void Delete(string id)
        {
            string query = "delete from ExternalTool where ExternalToolId = " + id;
            MasterRepository.ExecuteScalar(this.EntityDataTable, query);

            DataRow row = GetById(id);
            if (row == null)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Delete - ExternalTool not found, id = " + id);
                return;
            }
            
            this.EntityDataTable.Rows.Remove(row);
            EntityDataTable.AcceptChanges();
        }
    }
}
