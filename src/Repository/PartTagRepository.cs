/*
 * Keeps a part's cached PartTag links and the database table in step, using parameterized SQL
 * through MasterRepository. GetAllTagByPartId loads a part's links joined with the tag text.
 * SaveTag inserts one link and adds it to the cache, and DeleteTags removes all links of a part.
 */
using log4net;
using PartsBin.Helpers;
using System;
using System.Data;
using System.Data.SQLite;
using System.Reflection;
using static PartsBin.Helpers.MessageHelper;
namespace PartsBin.Repository
{
    /**
     * This is a Mapping table to conform to the proper database relational design,
     * linking Part records to Tag records by their ids
     * */
    public class PartTagRepository : RepositoryBase
    {
        #region Declaration section
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        #region Constructor section
        public PartTagRepository(String tablename, bool lazyload) : base(tablename, lazyload)
        {
        }
        #endregion
        #region Utility methods
        /// <summary>
        /// The view is taken before the query runs and reads its table live, so it shows the rows
        /// the query leaves, each carrying the tag's Content.
        /// </summary>
        public DataView GetAllTagByPartId(String id)
        {
            string query;
            DataView dv = base.GetView();
            query = "select pt.PartId, pt.PartTagId, pt.TagId, t.Content from PartTag as pt " +
                                    "join tag as t on pt.TagId = t.TagId where PartId=@PartId";
            MasterRepository.ExecuteQuery(EntityDataTable, query, new SQLiteParameter("@PartId", id));
            return dv;
        }
        public long SaveTag(String tid, String pid, String content)
        {
            
            // Returns the value ExecuteNonQuery gives as the new PartTagId, or 0 when the insert
            // fails before returning.
            long newId = 0;
            try
            {
                string strCmd = "INSERT INTO " +
                        EntityDataTable.TableName +
                        " (PartId, TagId) " +
                        "VALUES (@PartId, @TagId)";
                newId = MasterRepository.ExecuteNonQuery(EntityDataTable, strCmd,
                        new SQLiteParameter("@PartId", pid),
                        new SQLiteParameter("@TagId", tid));
                //Add row to our EntityDataTable
                DataRow row = EntityDataTable.NewRow();
                row["PartTagId"] = newId;
                row["PartId"] = pid;
                row["TagId"] = tid;
                // The cached row gets the tag text from the caller, matching the Content column
                // that the join in GetAllTagByPartId supplies.
                row["Content"] = content;
                EntityDataTable.Rows.Add(row);
                EntityDataTable.AcceptChanges();
            }
            catch (Exception e)
            {
                MessageHelper.LogError(LogLevel.Error, "Add failed for Part Tag " + e.Message, "SaveTag");
                MessageHelper.Error("AddFailed", new string[] { "Part Tag" });
            }
            return newId;
        }
        public void DeleteTags(String id)
        {
            try
            {
                string sqlStr = "delete from " + EntityDataTable.TableName +
                                        " where PartId = @PartId";
                MasterRepository.ExecuteNonQuery(EntityDataTable, sqlStr, new SQLiteParameter("@PartId", id));
                // Clear empties the whole cached table, not only the rows of this part.
                EntityDataTable.Clear();
            }
            catch (Exception e)
            {
                MessageHelper.LogError(LogLevel.Error, "Delete failed for Part Tag " + e.Message, "DeleteTags");
                MessageHelper.Error("DeleteFailed", new String[] { "Part Tag", id });

            }
        }
        #endregion
    }
}
