/*
 * Maintains the Manufacturer list, loaded in name order, and keeps its cached rows matched to
 * database writes. Add looks the name up in the cache first, so an existing manufacturer's id is
 * returned instead of inserting a duplicate. Update and Delete change both the database and the
 * cached row by id. Errors are logged and reported through MessageHelper, not rethrown.
 */
using PartsBin.Helpers;
using System;
using System.Data;
using System.Reflection;

namespace PartsBin.Repository
{
    public class ManufacturerRepository : RepositoryBase
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        public ManufacturerRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
                   
        }

        /// <summary>
        /// Returns a detached row with the cached table's columns. Add fills it in and adds it to
        /// the table.
        /// </summary>
        public override DataRow CreateNewRow()
        {
            return this.EntityDataTable.NewRow();
        }

        /// <summary>
        /// COLLATE NOCASE makes SQLite sort names without regard to case, so 'acme' and 'Acme' sort
        /// together.
        /// </summary>
        public override string GetQueryString()
        {
            return "select * from Manufacturer order by Name COLLATE NOCASE";           
        }

        /// <summary>
        /// Searches only the cached rows, not the database, and returns the first match or null.
        /// Quotes are doubled for the filter expression, so a name containing an apostrophe still
        /// parses.
        /// </summary>
        private DataRow GetManufacturerByName(string name)
        {
            DataRow[] mfg = this.EntityDataTable.Select("Name = '" + name?.Replace("'", "''") + "'");
            if (mfg.Length > 0)
                return mfg[0];
            
            return null;
        }

        /// <summary>
        /// Returns the existing id, parsed from ManufacturerId, when the name is already cached.
        /// Otherwise it inserts the normalized name and adds a cached row with the new id. The
        /// lookup and the cached Name use name as passed, while the database gets the normalized
        /// text. Returns 0 after an exception.
        /// </summary>
        public long Add(string name)
        {
            long newid = 0;

            try
            {
                var row = GetManufacturerByName(name);
                if (row == null)
                {
                    string n = Helpers.NormalizeText.Normalize(name);
                    string query = "INSERT INTO " + EntityDataTable.TableName + " (Name) VALUES ('" + n + "')";
                    newid = MasterRepository.ExecuteNonQuery(EntityDataTable, query);

                    var mfg = CreateNewRow();
                    mfg["ManufacturerId"] = newid;
                    mfg["Name"] = name;
                    EntityDataTable.Rows.Add(mfg);
                    EntityDataTable.AcceptChanges();
                }
                else 
                {
                    return long.Parse(row["ManufacturerId"].ToString());
                }
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not add Manufacturer: " + ex.Message);
                MessageHelper.Error("AddFailed", new string[] { "Manufacturer" });
            }
            return newid;
        }

        /// <summary>
        /// Runs the database UPDATE before touching the cache. If no cached row has this id, the
        /// database change stands but NullReference is still shown.
        /// </summary>
        public void Update(string id, string name)
        {
            


            try
            {
                string n = Helpers.NormalizeText.Normalize(name);
                string query = "UPDATE " + EntityDataTable.TableName + " SET Name = '" + n + "' where ManufacturerId = " + id;
                MasterRepository.ExecuteNonQuery(EntityDataTable, query);

                var row = GetById(id);
                if (row != null)
                {
                    row["Name"] = name;
                    EntityDataTable.AcceptChanges();
                }
                else
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not Update Manufacturer, Null reference");
                    MessageHelper.Error("NullReference", new string[] { "Manufacturer" });                    
                }
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not Update Manufacturer, Null reference " + ex.Message);
                MessageHelper.Error("NullReference", new string[] { "Manufacturer" });
            }
        }

        /// <summary>
        /// Removes the cached row first, then issues the database delete in every case, even when
        /// the id was not found in the cache.
        /// </summary>
        public void Delete(string id)
        {
            DataRow row = GetById(id);
            if (row == null)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Delete - Manufacturer not found, id = " + id);
                MessageHelper.Error("NullReference", new string[] { "Manufacturer(Delete)" });
            }
            else
            {
                this.EntityDataTable.Rows.Remove(row);
                EntityDataTable.AcceptChanges();
            }

            string query = "delete from Manufacturer where ManufacturerId = " + id;
            MasterRepository.ExecuteScalar(this.EntityDataTable, query);
        }
    }
}
