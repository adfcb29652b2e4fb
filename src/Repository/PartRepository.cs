/*
 * Keeps the cached Part table and the Part database table in step. Reads either run a query
 * against EntityDataTable through MasterRepository or filter its rows. Writes run SQL first, then
 * patch and accept the matching cached rows so they read as stored. Additions, stock changes and
 * deletions are also posted to the part history through MasterRepository._PartHistory. Update
 * saves a part edited in the editor, while Move and UpdateImageFile write single columns through
 * AcceptValues so the editor's unsaved edits stay pending for Update.
 */
using log4net;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Model;
using System;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using static PartsBin.Helpers.MessageHelper;
namespace PartsBin.Repository
{
    public class PartRepository : RepositoryBase
    {
        #region Declaration section
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        #region Constructor section
        public PartRepository(String tablename, bool lazyload) : 
                    base(tablename, lazyload)
        {
        }
        #endregion
        #region Utility methods
        /// <summary>
        /// Queries the parts carrying a tag whose Content equals the given text exactly, joined
        /// with their location name. The view is taken first and reads its table live, so it shows
        /// the rows the query leaves. The inner joins drop parts whose StorageLocationId has no
        /// location row.
        /// </summary>
        public DataView GetFilteredView(String tag)
        {
            DataView dv = base.GetView();
            string queryStr = "select Part.*,sl.Location from Part join " +
                              "StorageLocation as sl on Part.StorageLocationId = sl.StorageLocationId " +
                              "join PartTag on Part.PartId = PartTag.PartId " +
                              "join Tag on PartTag.TagId = Tag.TagId " +
                              "where Tag.Content='" + SqlText(tag) + "'";
            MasterRepository.ExecuteQuery(EntityDataTable, queryStr);
            return dv;
        }

        /// <summary>
        /// Filters only the cached rows, with no database read. Example: CurrentStock 2, AlertCount
        /// 5 and AlertWhenLow true is listed; with AlertWhenLow false, or with CurrentStock 5, the
        /// part is not listed.
        /// </summary>
        public DataView GetAlerts()
        {
            DataView dv = base.GetView();
            dv.RowFilter = "CurrentStock < AlertCount and AlertWhenLow";
            return dv;
        }

        /// <summary>
        /// Loads the parts stored at the location whose name equals loc. SqlText doubles quotes, so
        /// a name such as A'1 stays one literal.
        /// </summary>
        public DataView GetViewFromLocationName(String loc)
        {
            DataView dv = base.GetView();
            string queryStr = "select Part.*, sl.Location from Part join StorageLocation as sl " +
                              "on Part.StorageLocationId = sl.StorageLocationId Where sl.Location='" + SqlText(loc) + "'";
            MasterRepository.ExecuteQuery(EntityDataTable, queryStr);
            return dv;
        }


        /// <summary>
        /// Filters the cached rows to parts with StorageLocationId 0. A filter error is logged and
        /// shown, and the view is still returned.
        /// </summary>
        public DataView GetAllUnassignedRecords(object sender)
        {
            DataView dv = null;
            dv = base.GetView();
            try
            {
                dv.RowFilter = "StorageLocationId = 0";
            }
            catch (Exception e)
            {
                MessageHelper.LogError(LogLevel.Error, e.Message, 
                            "GetAllUnassignedRecords");
                MessageHelper.Error("ErrorMsg", new string[] { e.Message });
            }
            return dv;
        }
        #endregion
        #region Override section

        /// <summary>
        /// The left join keeps parts whose StorageLocationId matches no location, with Location
        /// left null, so every part row is loaded.
        /// </summary>
        public override string GetQueryString()
        {
            return "SELECT Part.*, sl.Location from Part left join " +
                    "StorageLocation as sl on Part.StorageLocationId = sl.StorageLocationId";
        }
        #endregion
        #region Write section
        /// <summary>
        /// Set the current storage location to the destination storage location
        /// </summary>
        /// <param name="partId"></param>
        /// <param name="destId"></param>
        public void Move(String partId, String destId, String loc)
        {
            // The database is written before the cached row is looked up. A part missing from the
            // cache is therefore still moved in the database, and only an error is reported.
            string strCmd = "UPDATE " + EntityDataTable.TableName +
                    " SET StorageLocationId=" + destId + " where PartId=" + partId;
            MasterRepository.ExecuteNonQuery(EntityDataTable, strCmd);
            DataRow row = GetById(partId);
            if (row != null)
            {
                // Only the move is accepted; edits typed in the part editor stay for Update.
                AcceptValues(row, new[] { "StorageLocationId", "Location" }, new object[] { destId, loc });
            }
            else
            {
                MessageHelper.LogError(LogLevel.Error, "Could not retrieve row with id=" +
                                partId, "Move");
                MessageHelper.Error("ObjectIdNotFound", new string[]
                                { "Part", partId.ToString() });
            }
        }

        public long AddNew(String name, String package, String desc, int count,
                            int acount, bool? awl)
        {
            // Stays 0 unless the insert returns. The value from ExecuteNonQuery is taken as the
            // new PartId, so a failure after the insert still returns that id.
            long newPartId = 0;
            try
            {
                // Normalized text goes into the SQL, while the cached row below keeps the raw
                // name, package and description.
                string normname = NormalizeText.Normalize(name);
                string normpackage = NormalizeText.Normalize(package);
                string normdesc = NormalizeText.Normalize(desc);
                // New parts start at the id held in the DefaultLocation setting.
                string sId = ConfigMgr.Instance.settingProvider.GetSingleValue(
                                                "DefaultLocation", "id");  //Default storage location
                // awl is placed in the SQL through its text form, so true is written as True.
                string strCmd = "INSERT INTO " + EntityDataTable.TableName +
                                    " (StorageLocationId, Name, Package, Description, " +
                                    "CurrentStock, AlertCount, AlertWhenLow) " +
                                    "VALUES (" + sId + ", '" + normname + "', '" +
                                        normpackage + "', '" + normdesc +
                                        "', " + count + ", " +
                                        acount + ", " + awl + ")"; //Medium trust issue
                                //User is supposed to verify locations are set 
                                            //before they add a part to inventory
                newPartId = MasterRepository.ExecuteNonQuery(EntityDataTable, strCmd);
                //--------Add row to our datatable ------------------------
                DataRow row = base.CreateNewRow();
                row["PartId"] = newPartId;
                row["StorageLocationId"] = sId;
                row["Name"] = name;
                row["Package"] = package;
                row["Description"] = desc;
                row["CurrentStock"] = count;
                row["CreateDate"] = DateTime.Now;
                row["LastAccessed"] = DateTime.Now;
                row["AlertCount"] = acount;
                row["AlertWhenLow"] = awl;
                // The location name is read from the cached StorageLocation table. When the
                // default id is not cached, the text Unassigned is shown instead.
                DataRow locrow = MasterRepository._StorageLocation.GetById(sId);
                if (locrow != null)
                    row["Location"] = locrow["Location"];
                else
                    row["Location"] = "Unassigned";
                EntityDataTable.Rows.Add(row);
                // Accepting after the add makes the new row count as stored rather than Added.
                EntityDataTable.AcceptChanges();
                //---------Post to our Part History--------------------
                string msg = "The component [" + name + "] has been added to inventory";
                // History is posted only after the cache is updated, with the new id passed as
                // text.
                MasterRepository._PartHistory.Add(newPartId.ToString(),
                                   ReasonCode.Added, msg);
            }
            catch (Exception e)
            {
                // A failure is shown and logged. The caller sees a return of 0 only when the
                // insert itself failed.
                MessageHelper.Error("AddFailed", new string[] { "Part" });
                MessageHelper.LogError(LogLevel.Error, e.Message,
                                        "AddNew");            
            }
            return newPartId;
        }


        /// <summary>
        /// Saves the edits of the given cached row, the part in the editor; nothing is written
        /// when it was not edited.
        /// </summary>
        public void Update(DataRow row)
        {
            // Only Modified rows are saved; in any other state, both the database and the row are
            // left untouched.
            if (row.RowState == DataRowState.Modified)
            {
                string sName = row["Name"].ToString().Trim();
                string sPackage = row["Package"].ToString().Trim();
                string sDesc = row["Description"].ToString().Trim();
                string sComment = row["Comment"].ToString().Trim();
                string sFootPrint = row["Footprint"].ToString().Trim();
                string sManufacturer = row["Manufacturer"].ToString().Trim();
                string sManufacturerPartNumber = row["ManufacturerPartNumber"].ToString().Trim();
                // The flag is read from its text, so only a value printing as True in any case
                // counts as set; DBNull gives false.
                bool sAlertWhenLow = row["AlertWhenLow"].ToString().ToUpper() == "TRUE";
                // Must run before the AcceptChanges below, because it compares the Original and
                // current versions of CurrentStock.
                PostToPartHistory(row);    //Handles new stock change
                // Each save resets IsChecked to 0 and sets LastAccessed to now. CreateDate is
                // written back as reformatted by DateTimeHelper.
                string strCmd = "UPDATE " + EntityDataTable.TableName +
                                " SET Name=@Name, Package=@Package" +
                                    ", Description=@Description" +
                                    ", CreateDate=@CreateDate" +
                                    ", LastAccessed=@LastAccessed" +
                                    ", CurrentStock=@CurrentStock" +
                                    ", Comment=@Comment" +
                                    ", Footprint=@Footprint" +
                                    ", Manufacturer=@Manufacturer" +
                                    ", ManufacturerPartNumber=@ManufacturerPartNumber" +
                                    ", AlertCount=@AlertCount" +
                                    ", AlertWhenLow=@AlertWhenLow" +
                                    ", IsChecked=0" +
                                    " WHERE PartId=@Id";
                MasterRepository.ExecuteNonQuery(EntityDataTable, strCmd,
                                new SQLiteParameter("@Name", sName),
                                new SQLiteParameter("@Package", sPackage),
                                new SQLiteParameter("@Description", sDesc),
                                new SQLiteParameter("@CreateDate", DateTimeHelper.DateTimeFormat(row["CreateDate"].ToString())),
                                new SQLiteParameter("@LastAccessed", DateTimeHelper.DateTimeFormat(DateTime.Now.ToString())),
                                new SQLiteParameter("@CurrentStock", row["CurrentStock"]),
                                new SQLiteParameter("@Comment", sComment),
                                new SQLiteParameter("@Footprint", sFootPrint),
                                new SQLiteParameter("@Manufacturer", sManufacturer),
                                new SQLiteParameter("@ManufacturerPartNumber", sManufacturerPartNumber),
                                new SQLiteParameter("@AlertCount", row["AlertCount"]),
                                new SQLiteParameter("@AlertWhenLow", sAlertWhenLow),
                                new SQLiteParameter("@Id", row["PartId"]));
                // The row gets the same trimmed values that were written, and AcceptChanges then
                // makes them its stored version, leaving it Unchanged.
                row["Name"] = sName;
                row["Package"] = sPackage;
                row["Description"] = sDesc;
                row["LastAccessed"] = DateTimeHelper.DateTimeFormat(DateTime.Now.ToString());
                row["Comment"] = sComment;
                row["Footprint"] = sFootPrint;
                row["Manufacturer"] = sManufacturer;
                row["ManufacturerPartNumber"] = sManufacturerPartNumber;
                row["AlertWhenLow"] = sAlertWhenLow;
                row.AcceptChanges();
            }
        }

        /// <summary>
        /// Updates only the cached Location text of parts at that location, accepted as stored;
        /// nothing is written to the database.
        /// </summary>
        public void UpdateStorageLocation(String id, String loc)
        {
            // Matching rows are found by id in the cache. Each one is accepted so the new name
            // does not mark it as edited.
            DataRow[] rows = EntityDataTable.Select(string.Format("StorageLocationId={0}", id));
            foreach (DataRow r in rows)
            {
                r["Location"] = loc;
                r.AcceptChanges();
            }
        }

        /// <summary>
        /// Chooses whether UpdateCurrentStock adds or subtracts. Its name also forms the history
        /// text, as Increased or Decreased.
        /// </summary>
        public enum UpdateCountDirection
        {
            Decrease = 0,
            Increase = 1
        }
        /// <summary>
        /// Outcome of UpdateCurrentStock: UR_NORMAL when saved, UR_ZERO for a count of 0, UR_NULL
        /// when the part is not cached, UR_GREATER when a decrease exceeds the stock. Only
        /// UR_NORMAL writes anything.
        /// </summary>
        public enum UpdateResult
        {
            UR_NORMAL = 0,
            UR_ZERO = 1,
            UR_NULL = 2,
            UR_GREATER = 3
        }

        /// <summary>
        /// Called from Repackaging screen or manual entry on main screen
        /// When this method called cannot increment or decrement < 0
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cnt"></param>
        /// <param name="dir"></param>
        /// <returns></returns>
        public UpdateResult UpdateCurrentStock(String id, String cnt, UpdateCountDirection dir)
        {
            int newCount = 0;
            int count = 0;
            int curcnt = 0;
            // The part must be in the cached table; no database lookup is made.
            DataRow row = base.GetById(id);
            if (row != null)
            {
                newCount = int.Parse(row["CurrentStock"].ToString()); //CurrentStock
                curcnt = newCount;   //Hold current stock, may need later
                // cnt must parse as an int, otherwise int.Parse throws to the caller.
                count = int.Parse(cnt);
                if (count == 0)
                    return UpdateResult.UR_ZERO;
                // Example: stock 10 with cnt 3 gives 13 on Increase and 7 on Decrease. cnt 12 on
                // Decrease returns UR_GREATER and leaves the stock at 10.
                if (dir == UpdateCountDirection.Increase)
                    newCount += count;
                else
                {
                    if (count > newCount)
                        return UpdateResult.UR_GREATER;  //Cannot go < 0, should never happen
                    newCount -= count;
                }
                // The cached value is set before the SQL runs, and it is accepted only at the end,
                // after the history post.
                row["CurrentStock"] = newCount;
                String cmd = "UPDATE " + EntityDataTable.TableName + " SET CurrentStock=" + newCount + 
                        " WHERE PartId=" + id;  //Medium trust issue
                MasterRepository.ExecuteNonQuery(EntityDataTable, cmd);
                //Post to our Part History
                string msg = "Part [" + row["Name"] + "] CurrentStock has " + dir.ToString() + "d from {" +
                                curcnt + "} to {" + newCount + "}";
                ReasonCode code = (dir == UpdateCountDirection.Increase ?
                                ReasonCode.InventoryAdd : ReasonCode.InventoryReduce);
                MasterRepository._PartHistory.Add(row["PartId"].ToString(),
                                code, msg);
                // Accepting the table makes the new count the row's stored value.
                EntityDataTable.AcceptChanges();
                return UpdateResult.UR_NORMAL;
            }
            else
                return UpdateResult.UR_NULL;
        }
        /// <summary>
        /// Only the bare file name is stored in the database; the cached row gets the images folder
        /// prefixed. The placeholder (the NoImageLocation setting) is stored as no file name and
        /// cached as the setting's value, as the part editor shows a part without a picture.
        /// </summary>
        public void UpdateImageFile(string id, string filename)
        {
            DataRow dataRow = base.GetById(id);
            string noImage = ConfigMgr.Instance.appProvider.GetKeyValue("NoImageLocation");
            // The placeholder path is stored as an empty name. Any other path is cut to its file
            // name, so C:\pics\r1.png is stored as r1.png.
            filename = filename == noImage ? string.Empty : Path.GetFileName(filename);
            // When the part is not cached, nothing is written to the database either.
            if (dataRow != null)
            {
                string strCmd = "UPDATE " + base.EntityDataTable.TableName +
                                    " SET Filename='" + SqlText(filename) + "'" +
                                    "  WHERE PartId=" + id;  //Medium trust issue
                MasterRepository.ExecuteNonQuery(this.EntityDataTable, strCmd);
                String strFolder = ConfigMgr.Instance.settingProvider.GetSingleValue(
                        "DefaultImagesLocation", "value");
                // An unset or empty DefaultImagesLocation falls back to images, so r1.png is
                // cached as images\r1.png.
                if(strFolder == null || strFolder == string.Empty)
                {
                    strFolder = "images";
                }
                // Only the picture is accepted; edits typed in the part editor stay for Update.
                AcceptValues(dataRow, new[] { "Filename" },
                        new object[] { filename == string.Empty ? noImage : strFolder + "\\" + filename });
            }
        }
        /// <summary>
        /// Makes values already written to the database the stored values of the cached row,
        /// while its other edits, not yet saved, stay pending.
        /// </summary>
        private static void AcceptValues(DataRow row, string[] columns, object[] values)
        {
            // Current values are copied only when the row has unsaved edits. For an Unchanged row,
            // the written values are simply set and accepted.
            object[] edits = row.RowState == DataRowState.Modified ? row.ItemArray : null;
            // Rolls the row back to its stored values, so the AcceptChanges below stores only the
            // written columns.
            row.RejectChanges();
            for (int i = 0; i < columns.Length; i++)
            {
                row[columns[i]] = values[i];
                if (edits != null)
                    edits[row.Table.Columns[columns[i]].Ordinal] = values[i];
            }
            row.AcceptChanges();
            // Reapplying the edits makes the row Modified again. Example: Name is edited from A to
            // B, then Move sends the part to location 3. Afterwards the stored values are A and 3,
            // and the current values are B and 3.
            if (edits != null)
                row.ItemArray = edits;
        }
        //Called in Update
        private void PostToPartHistory(DataRow row)
        {
            // Both casts need CurrentStock to hold an int. Update calls this only for Modified
            // rows, which have an Original version.
            int origstock = (int)row["CurrentStock", DataRowVersion.Original];
            int newStock = (int)row["CurrentStock"];
            ReasonCode code = ReasonCode.InventoryAdd;
            // An unchanged count posts nothing. Example: 5 to 2 posts decreased with
            // InventoryReduce, and 2 to 5 posts increased with InventoryAdd.
            if (newStock == origstock)
                return;
            string sop = "increased";
            if (newStock < origstock)
            {
                sop = "decreased";
                code = ReasonCode.InventoryReduce;
            }
            string msg = "Part [" + row["Name"] + "] CurrentStock has " + sop + " from {" +
                             origstock + "} to {" + newStock + "}";
            MasterRepository._PartHistory.Add(row["PartId"].ToString(), code, msg);
        }
        /// <summary>
        /// Called after a location is deleted; moves its parts to the configured default location
        /// in the database and in the cached rows.
        /// </summary>
        public void SetOrphanedPartsToDefault(String id)
        {
            // Parts are moved in the database first. Then the cached rows still holding the old id
            // get the default id and the default name.
            String defaultId = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultLocation", "id");
            //When a location record is deleted, set all part records with that id to 
            //the default id
            String cmd = "UPDATE " + EntityDataTable.TableName +
                                " SET StorageLocationId=" + defaultId +
                                " WHERE StorageLocationId=" + id;
            MasterRepository.ExecuteScalar(EntityDataTable, cmd);
            String defaultName = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultLocation", "name");
            // Each row is accepted so that the reassignment reads as stored.
            foreach (DataRow r in EntityDataTable.Select("StorageLocationId=" + id))
            {
                r["StorageLocationId"] = defaultId;
                r["Location"] = defaultName;
                r.AcceptChanges();
            }
        }
        public void Delete(String id)
        {
            // Nothing is deleted when the part is not cached. The cached row also supplies the
            // name for the history message.
            DataRow row = base.GetById(id);
            if (row != null)
            {
                try
                {
                    string sqlStr = "delete from " + EntityDataTable.TableName + " where PartId = " + id;
                    MasterRepository.ExecuteNonQuery(EntityDataTable, sqlStr);  //Medium trust issue
                    //---Post to Part History
                    string msg = "The component [" + row["Name"] + "] has been deleted from inventory";
                    // The name is read before row.Delete, because the current values of a deleted
                    // row can no longer be read.
                    MasterRepository._PartHistory.Add(id.ToString(),
                                       ReasonCode.Deleted, msg);
                    // Delete followed by AcceptChanges removes the row from the table.
                    row.Delete();
                    EntityDataTable.AcceptChanges();
                }
                catch (Exception e)
                {
                    // A failure leaves the steps before it done; it is logged and shown.
                    MessageHelper.LogError(LogLevel.Error, e.Message, "Delete");
                    MessageHelper.Error("DeleteFailed", new String[] { "Part", id.ToString() });

                }

            }
        }
        #endregion
    }
}
