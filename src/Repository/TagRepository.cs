/*
 * Keeps tags in the database and in the cached Tag table. Reads show an empty Content as -No Tag.
 * GetTagByContent finds a tag in the cache by its text, SaveTag inserts one tag and adds it to the
 * cache, and Delete removes a cached tag from both.
 */
using log4net;
using PartsBin.Helpers;
using System;
using System.Data;
using System.Reflection;
using static PartsBin.Helpers.MessageHelper;
namespace PartsBin.Repository
{
    public class TagRepository : RepositoryBase
    {
        #region Declaration section
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
        #region Constructor section
        public TagRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }
        #endregion
        #region Override section

        public override string GetQueryString()
        {
            // Empty tags are loaded under the text -No Tag, and the rows come sorted by Content.
            return "SELECT TagId, (case when Content='' then '-No Tag' else Content end) as Content from Tag order by Content";
        }
        #endregion
        #region Public method section
        /// <summary>
        /// Will return the Tag row matching the content within our table
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public DataRowView GetTagByContent(String content)
        {
            try
            {
                DataView dv = null;
                // A view of its own, so no grid bound to DefaultView is filtered.
                dv = new DataView(EntityDataTable);
                // No wildcards are added, so the text must match a whole Content. A * or % in the
                // text still acts as a DataView wildcard, and the first match is returned.
                dv.RowFilter = "Content like '" + SqlText(content) + "'";
                if (dv.Count > 0)
                    return dv[0];
            }
            catch (Exception e)
            {
                MessageHelper.LogError(LogLevel.Error, e.Message, "GetTagByContent");
                MessageHelper.Error(e.Message, new string[] { });
            }
            // Null when nothing matches or when the filter fails.
            return null;
        }
        public long SaveTag(String content)
        {
            // Returns the value ExecuteNonQuery gives as the new TagId, or 0 when the insert fails
            // before returning.
            long newId = 0;
            try
            {
                string normcontent = NormalizeText.Normalize(content);
                string strCmd = "INSERT INTO " + EntityDataTable.TableName +
                            " (Content) " +
                            "VALUES ('" + normcontent + "')"; //Medium trust issue
                newId = MasterRepository.ExecuteNonQuery(EntityDataTable, strCmd);
                //Add row to our Tag DataTable 
                DataRow row = CreateNewRow();
                row["TagId"] = newId;
                // The cache keeps the raw text, while the database gets the normalized text.
                row["Content"] = content;
                EntityDataTable.Rows.Add(row);
                EntityDataTable.AcceptChanges();
            }
            catch (Exception e)
            {
                MessageHelper.LogError(LogLevel.Error, e.Message, "SaveTag");
                MessageHelper.Error("AddFailed", new string[] { "Tag" });
            }
            return newId;
        }
        internal void Delete(String id)
        {
            try
            {
                // Only a cached tag is deleted. An unknown id writes nothing and shows
                // DeleteFailed.
                DataRow row = GetById(id);
                if (row != null)
                {
                    string sqlStr = "delete from " + EntityDataTable.TableName +
                                           " where TagId = " + id;
                    MasterRepository.ExecuteNonQuery(EntityDataTable, sqlStr);   //Medium trust issue
                    // Delete followed by AcceptChanges removes the row from the table.
                    row.Delete();
                    EntityDataTable.AcceptChanges();
                }
                else
                {
                    MessageHelper.LogError(LogLevel.Error, "Tag with id " + id +
                                " not found", "Delete");
                    MessageHelper.Error("DeleteFailed", new string[] { "Tag", id });
                }
            }
            catch (Exception e)
            {
                MessageHelper.LogError(LogLevel.Error, "Problem deleting Tag: " +
                                e.Message, "Delete");
                MessageHelper.Error("DeleteFailed", new string[] { "Tag", id });
            }
        }
        #endregion
    }
}
