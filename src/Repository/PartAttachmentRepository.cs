/*
 * Writes part-to-attachment links to the database. Add inserts a PartId/AttachmentId pair and
 * mirrors it as a cached row keyed by the new rowid, and Delete removes a link by its
 * PartAttachmentId.
 */
using PartsBin.Helpers;
using System;
using System.Data;
using System.Data.SQLite;

namespace PartsBin.Repository
{
  public class PartAttachmentRepository : RepositoryBase
  {
    private static readonly log4net.ILog log =
      log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    public PartAttachmentRepository(string tablename, bool lazyload)
      : base(tablename, lazyload)
    {
    }

    public long Add(string partId, long attId)
    {
      long retval = 0;
      try
      {
        // attId is a long, so only digits are concatenated. For partId "12" and attId 7 this
        // inserts (12, 7), and ExecuteNonQuery returns the new rowid, say 31, which becomes
        // PartAttachmentId below.
        string strSql = "INSERT INTO " + EntityDataTable.TableName + " (PartId, AttachmentId) VALUES (@PartId, " + attId + ")";
        retval = MasterRepository.ExecuteNonQuery(EntityDataTable, strSql, new SQLiteParameter("@PartId", partId));

        // If the insert failed, retval is 0 and no cached row is added.
        if (retval == 0)
          return retval;
        DataRow row = EntityDataTable.NewRow();
        row["PartAttachmentId"] = retval;
        row["PartId"] = partId;
        row["AttachmentId"] = attId;

        EntityDataTable.Rows.Add(row);
        EntityDataTable.AcceptChanges();
      }
      catch (Exception ex)
      {
        // ExecuteNonQuery logs and absorbs its own SQL failures, so this catch mainly sees errors
        // raised while building the cached row.
        MessageHelper.LogError(MessageHelper.LogLevel.Error, "Part Attachment Add failed for id: " + partId + ex.Message);
        MessageHelper.Error("LoadFailed", "Part Attachment", partId.ToString());
      }

      return retval;
    }

    public void Delete(string id)
    {
      // Only the database row is removed; any matching row in EntityDataTable stays as it was.
      string sql = "DELETE FROM " + EntityDataTable.TableName + " WHERE PartAttachmentId = @Id";
      try
      {
        MasterRepository.ExecuteNonQuery(EntityDataTable, sql, new SQLiteParameter("@Id", id));
      }
      catch (Exception ex)
      {
        MessageHelper.LogError(MessageHelper.LogLevel.Error, "Part Attachment Delete failed for id: " + id + ex.Message);
        MessageHelper.Error("DeleteFailed", "Part Attachment", id);
      }
    }
  }
}
