/*
 * Keeps an in-memory copy of the part-attachment view. GetAllAttachmentForPartById refills that
 * cache with one part's rows, and the lookups below search only those cached rows. Add, Update and
 * Delete change EntityDataTable and accept the changes at once without writing to the database, so
 * the database itself has to be changed through other code.
 */
using PartsBin.Helpers;
using PartsBin.Model;
using System.Data;
using System.Data.SQLite;

namespace PartsBin.Repository
{
  public class PartAttachmentViewRepository : RepositoryBase
  {
    private static readonly log4net.ILog log =
      log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    public PartAttachmentViewRepository(string tablename, bool lazyload) : base(tablename, lazyload)
    {
    }

    public override string GetLazyLoadQueryString()
    {
      // The lazy query filters on PartId 0, so a reload keeps only rows with that PartId until one
      // part's rows are requested.
      return "select * from " + EntityDataTable.TableName + " where PartId = 0";
    }

    public PartAttachmentView GetById(string id)
    {
      // The id is pasted into a DataTable filter expression, so it must be a numeric string. When
      // several cached rows share the AttachmentId, the first match is returned.
      DataRow[] rows = EntityDataTable.Select("AttachmentId = " + id);
      if (rows.Length > 0)
      {
        return new PartAttachmentView(rows[0], false);
      }
      else
      {
        return null;
      }
    }

    public DataRow GetByAttachmentId(string id)
    {
      DataRow[] rows = EntityDataTable.Select("AttachmentId = " + id);
      if (rows.Length > 0)
      {
        return rows[0];
      }
      else
      {
        return null;
      }
    }

    public DataRow GetByPartAttachmentId(string id)
    {
      DataRow[] rows = EntityDataTable.Select("PartAttachmentId = " + id);
      if (rows.Length > 0)
      {
        return rows[0];
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// The view is taken first. ExecuteQuery then clears EntityDataTable and refills it with only
    /// this part's rows, so rows for other parts drop out of the cache.
    /// </summary>
    public DataView GetAllAttachmentForPartById(string id)
    {
      DataView retval = GetView();

      // The view name is written out here rather than read from EntityDataTable.TableName.
      string strSql = "Select * from PartAttachmentView where PartId = @PartId";
      MasterRepository.ExecuteQuery(EntityDataTable, strSql, new SQLiteParameter("@PartId", id));

      return retval;
    }

    public void Add(string pid, long aId, string fn, string desc, string type)
    {
      DataRow row = CreateNewRow();
      row["PartId"] = pid;
      row["AttachmentId"] = aId;
      row["Filename"] = fn;
      row["Description"] = desc;
      row["AttachmentType"] = type;
      EntityDataTable.Rows.Add(row);
      EntityDataTable.AcceptChanges();
    }

    public void Update(string id, string fname, string type, string descrip)
    {
      // Update finds its row by AttachmentId, while Delete below looks it up by PartAttachmentId.
      DataRow row = GetByAttachmentId(id);
      if (row == null)
      {
        MessageHelper.LogError(MessageHelper.LogLevel.Error, "Attachment not found, id = " + id);
        MessageHelper.Error("UpdateFailed", "Part Attachment");
        return;
      }

      row.BeginEdit();
      row["Filename"] = fname;
      row["Description"] = descrip;
      row["AttachmentType"] = type;
      row.EndEdit();
      EntityDataTable.AcceptChanges();
    }

    public void Delete(string id)
    {
      DataRow row = GetByPartAttachmentId(id);
      if (row == null)
      {
        MessageHelper.LogError(MessageHelper.LogLevel.Error, "Attachment not found, id = " + id);
        MessageHelper.Error("ObjectIdNotFound", "Attachment", id.ToString());
        return;
      }

      EntityDataTable.Rows.Remove(row);
      EntityDataTable.AcceptChanges();
    }
  }
}
