/*
 * Reads and writes attachment records by passing SQL text to MasterRepository, and keeps the
 * inherited EntityDataTable in step with inserts. Add calls GetAttachmentByFilename first, so a
 * filename that already exists returns its stored id instead of being inserted again. Update only
 * sends SQL and leaves the in-memory rows unchanged. Exceptions in Add and Update are logged and
 * reported through MessageHelper rather than thrown to the caller.
 */
using System;
using System.Data;
using log4net;
using System.Reflection;
using PartsBin.Helpers;
using System.Data.SQLite;

namespace PartsBin.Repository
{
    public class AttachmentRepository : RepositoryBase
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public AttachmentRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }

        /// <summary>
        /// Returns a detached row with the table's schema; it is not part of Rows until it is
        /// added.
        /// </summary>
        public override DataRow CreateNewRow()
        {
            return EntityDataTable.NewRow();
        }

        /// <summary>
        /// Returns the first row whose Filename equals fn, or null if none matches; a null fn is
        /// searched as an empty string.
        /// </summary>
        public DataRowView GetAttachmentByFilename(string fn)
        {
            DataView dv = GetView();
            // Single quotes are doubled, so a name like it's.pdf becomes the literal 'it''s.pdf'
            // and stays one SQL string.
            string qs = "select * from Attachment where Filename = '" + (fn ?? "").Replace("'", "''") + "'";
            // The query refills EntityDataTable, and dv is only read after that has happened.
            MasterRepository.ExecuteQuery(EntityDataTable, qs);
            if (dv.Count > 0)
            {
                return dv[0];
            }
            return null;
        }

        /// <summary>
        /// Returns the AttachmentId for filename: the existing id if the name is found, otherwise
        /// the value ExecuteNonQuery returns for the insert. It stays 0 if an exception is thrown
        /// before that value is assigned.
        /// </summary>
        public long Add(string pid, string filename, string description, string atype)
        {
            long newid = 0;
            try
            {
                DataRowView drv = GetAttachmentByFilename(filename);
                if (drv == null)
                {
                    string fn = NormalizeText.Normalize(filename);
                    string desc = NormalizeText.Normalize(description);
                    string qs =
                        "INSERT INTO " + EntityDataTable.TableName +
                            " (Filename, Description, AttachmentType) " +
                        "VALUES " +
                        "('" + fn + "', '" + desc + "', '" + atype.ToUpper().Replace("'", "''") + "')";
                    newid = MasterRepository.ExecuteNonQuery(EntityDataTable, qs);

                    // The cached row keeps the caller's raw filename and description, while the
                    // database receives the normalized text.
                    DataRow drAdd = CreateNewRow();
                    drAdd["AttachmentId"] = newid;
                    drAdd["Filename"] = filename;
                    drAdd["Description"] = description;
                    drAdd["AttachmentType"] = atype;

                    EntityDataTable.Rows.Add(drAdd);
                    // AcceptChanges marks the new row Unchanged, so it is not treated as a pending
                    // insert.
                    EntityDataTable.AcceptChanges();
                }
                else
                {
                    return long.Parse(drv.Row["AttachmentId"].ToString());
                }
            }
            catch(Exception e)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not add Attachment: " + e.Message);
                MessageHelper.Error("AddFailed", "Attachment");
            }
            return newid;
        }

        /// <summary>
        /// An id that does not parse leaves attachmentId at 0, so the WHERE clause then targets
        /// AttachmentId 0.
        /// </summary>
        public void Update(string id, string fname, string type, string descrip)
        {
            try
            {
                string fn = NormalizeText.Normalize(fname);
                string desc = NormalizeText.Normalize(descrip);
                long attachmentId;
                long.TryParse(id, out attachmentId);
                string qs =
                    "UPDATE " + EntityDataTable.TableName +
                        " SET " +
                            "Filename = '" + fn + "', " +
                            "AttachmentType = '" + type.ToUpper().Replace("'", "''") + "', " +
                            "Description = '" + desc + "' " +
                        "where AttachmentId = " + attachmentId;
                MasterRepository.ExecuteNonQuery(EntityDataTable, qs);
            }
            catch (Exception e)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "AttachmentRepository:Update - Could not Update Attachment - " + e.Message);
                MessageHelper.Error("UpdateFailed", "Attachment");
            }
        }

    }
}
