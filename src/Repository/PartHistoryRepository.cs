/*
 * Records part history entries. GetAllPartHistoryForPartById refills the cache with one part's
 * history. Add inserts an entry and appends a matching cached row keyed by the new rowid, and
 * Delete removes an entry from both the database and the cache.
 */
using PartsBin.Helpers;
using PartsBin.Model;
using System;
using System.Data;
using System.Data.SQLite;

namespace PartsBin.Repository
{
  public class PartHistoryRepository : RepositoryBase
  {
    public PartHistoryRepository(string tablename, bool lazyload) : base(tablename, lazyload)
    {
    }

    public DataView GetAllPartHistoryForPartById(string id)
    {
      DataView retval = GetView();

      string strSql = "select * from " + EntityDataTable.TableName + " where PartId = @PartId";
      // Replaces the whole cached table with this part's history rows.
      MasterRepository.ExecuteQuery(EntityDataTable, strSql, new SQLiteParameter("@PartId", id));

      return retval;
    }

    public void Add(string pid, ReasonCode reason, string comment)
    {
      // The trimmed text is stored both in the database and in the cached row so the two match.
      string normalizedComment = (comment ?? string.Empty).Trim();
      // Because the statement contains INSERT, ExecuteNonQuery returns the new rowid, which
      // becomes PartHistoryId in the cached row.
      string strSql = "INSERT INTO " + EntityDataTable.TableName + " (PartId, Reason, Comment) VALUES (@PartId, @Reason, @Comment)";
      long retval = MasterRepository.ExecuteNonQuery(EntityDataTable, strSql,
        new SQLiteParameter("@PartId", pid),
        new SQLiteParameter("@Reason", reason.ToString()),
        new SQLiteParameter("@Comment", normalizedComment));
      DataRow row = EntityDataTable.NewRow();
      row["PartHistoryId"] = retval;
      row["PartId"] = pid;
      // ActionDate is not part of the INSERT; the cached value is today's local date, formatted
      // year-month-day.
      row["ActionDate"] = DateTime.Now.ToString("yyyy-MM-dd");
      row["Reason"] = reason.ToString();
      row["Comment"] = normalizedComment;
      row["IsSelected"] = false;
      EntityDataTable.Rows.Add(row);
      EntityDataTable.AcceptChanges();
    }

    public void Delete(string id)
    {
      // The row must already be cached. An id that is not cached reports ObjectNotFound and leaves
      // the database untouched.
      DataRow row = GetById(id);

      if (row != null)
      {
        string strSql = "DELETE FROM PartHistory WHERE PartHistoryId=@Id";
        // ExecuteScalar is used only to run the DELETE; its return value is ignored.
        MasterRepository.ExecuteScalar(EntityDataTable, strSql, new SQLiteParameter("@Id", id));

        EntityDataTable.Rows.Remove(row);
        EntityDataTable.AcceptChanges();
      }
      else
      {
        MessageHelper.LogError(MessageHelper.LogLevel.Error, "id <" + id + "> not found");
        MessageHelper.Error("ObjectNotFound", "Part History");
      }
    }
  }
}
