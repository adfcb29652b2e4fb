/*
 * Manages storage locations in the database and in the cached table. Save routes a form's input:
 * the location named by the DefaultLocation setting is refused. A null id adds a new name after a
 * duplicate check, and any other id updates that row. Rows with CanDelete false can be neither
 * renamed nor deleted. Deleting a location hands its parts to
 * PartRepository.SetOrphanedPartsToDefault.
 */
using log4net;
using PartsBin.Configuration;
using PartsBin.Helpers;
using System;
using System.Data;
using System.Data.SQLite;
using System.Reflection;

namespace PartsBin.Repository
{
    /// <summary>
    /// Reads and writes the storage locations, keeping the clientside
    /// EntityDataTable in step with the database
    /// </summary>
    public class StorageLocationRepository : RepositoryBase
    {
        #region Declaration section
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        #region Constructor section
        public StorageLocationRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
        }
        #endregion
        #region Public methods section

        /// <summary>
        /// Matches cached rows by exact name, compared as the table's CaseSensitive setting says,
        /// and returns the first match or null.
        /// </summary>
        public DataRowView GetByStorageName(String name)
        {
            DataView dv = null;
            try
            {
                dv = base.GetView();
                dv.RowFilter = "Location='" + SqlText(name) + "'";
            }
            catch (Exception e)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, e.Message, "GetByStorageName");
                MessageHelper.Error(e.Message, new string[] { });
            }
            if (dv.Count > 0)
                return dv[0];
            return null;
        }


        /// <summary>
        /// Returns every cached row, because GetView has already cleared the filter.
        /// </summary>
        public DataView SelectAllAsView()
        {
            DataView dv = base.GetView();
            dv.RowFilter = null;
            return dv;
        }
        public bool Save(String id, String loc, String desc)
        {
            bool status = true;
            // Compared without case, so loc BIN A is refused when the setting names bin a. Save
            // still returns true, though nothing was saved.
            if (ConfigMgr.Instance.settingProvider.GetSingleValue(
                        "DefaultLocation", "name").ToUpper() == loc.ToUpper())
            {
                MessageHelper.Information("CannotModifyOrDelete", new string[] { });
                return true;
            }
            if (id == null)
            {
                // A duplicate name returns false and adds nothing. Updates skip this check.
                if (GetByStorageName(loc) != null)
                {
                    MessageHelper.Information("ObjectDuplicate", new string[] { "Name" });   //Location cannot be duplicated 
                    status = false;
                }
                else
                    this.Add(loc, desc);
            }
            else
                this.Update(id, loc, desc);
            // True unless a duplicate blocked an add; failures inside Update do not change it.
            return status;
        }
        /// <summary>
        /// Add a new Storage Location to the list
        /// </summary>
        /// <param name="loc"></param>
        /// <param name="desc"></param>
        public string Add(String loc, String desc)
        {
            // loc must not be null, while desc may be.
            string normloc = loc.Trim();
            string normdesc = (desc == null ? string.Empty : desc.Trim());

            String strCmd = "INSERT INTO " + EntityDataTable.TableName +
                                " (Location, Description) " +
                                "VALUES (@Location, @Description)";
            long returnVal = MasterRepository.ExecuteNonQuery(EntityDataTable, strCmd,
                                new SQLiteParameter("@Location", normloc),
                                new SQLiteParameter("@Description", normdesc));
            DataRow newRow = EntityDataTable.NewRow();
            // The value returned by ExecuteNonQuery becomes both the cached StorageLocationId and
            // the returned text.
            newRow["StorageLocationId"] = returnVal;
            newRow["Location"] = loc;
            newRow["Description"] = normdesc;
            // Locations added here can later be edited and deleted.
            newRow["CanDelete"] = true;
            EntityDataTable.Rows.Add(newRow);
            EntityDataTable.AcceptChanges();
            return returnVal.ToString();
        }
        public void Update(String id, String loc, String desc)
        {
            DataRow row = base.GetById(id);
            if (row != null)
            {
                // Only rows whose CanDelete reads as True can be renamed. Other rows show a
                // message and are not written.
                if (row["CanDelete"].ToString().ToUpper() == "TRUE")
                {
                    string normloc = loc.Trim();
                    string normdesc = (desc ?? string.Empty).Trim();
                    String cmd = "UPDATE " + EntityDataTable.TableName +
                                        " SET Location=@Location, Description=@Description" +
                                        "  WHERE StorageLocationId=@Id";
                    MasterRepository.ExecuteNonQuery(EntityDataTable, cmd,
                                        new SQLiteParameter("@Location", normloc),
                                        new SQLiteParameter("@Description", normdesc),
                                        new SQLiteParameter("@Id", id));
                    row["Location"] = loc;
                    row["Description"] = desc;
                    row["CanDelete"] = true;
                    EntityDataTable.AcceptChanges();
                }
                else
                    MessageHelper.Information("CannotModify", new string[] { });
            }
            else
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Location not found with id [" + id + "]", "Update");
                MessageHelper.Error("ObjectIdNotFound", new string[] { id });
            }
        }
        public void Delete(String id)
        {
            // The id is placed into a filter expression on the cache, so it must be numeric text.
            DataRow[] rows = EntityDataTable.Select(
                                "StorageLocationId = " + id.ToString());
            if (rows.Length > 0)
            {
                int index = EntityDataTable.Rows.IndexOf(rows[0]);
                // Locked rows only show CannotDelete, and nothing is deleted.
                if (EntityDataTable.Rows[index]["CanDelete"].ToString().ToUpper() == "TRUE")
                {
                    String strCmd = "DELETE FROM StorageLocation WHERE StorageLocationId=@Id";
                    MasterRepository.ExecuteScalar(EntityDataTable, strCmd, new SQLiteParameter("@Id", id));
                    // Deleting and then accepting the row removes it from the table before the
                    // parts are reassigned.
                    EntityDataTable.Rows[index].Delete();
                    EntityDataTable.Rows[index].AcceptChanges();
                    //Set all the orphaned parts to the default
                    MasterRepository._Part.SetOrphanedPartsToDefault(id);
                }
                else
                    MessageHelper.Error("CannotDelete", new string[] { "Storage Location" });
            }
            else
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "id <> not found", "Delete");
                MessageHelper.Error("ObjectNotFound", new string[] { "Storage Location" });
            }
        }
        #endregion
    }
}
