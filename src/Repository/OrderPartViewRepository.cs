/*
 * Serves filtered views over order lines. Most methods set a RowFilter on a view from GetView
 * rather than querying the database. Only GetAllByOrderId and GetAllByPartId load the table when
 * it is not yet loaded; the others filter whatever is already cached. AddNew, Update and Delete
 * change only the cached rows and send nothing to the database.
 */
using System;
using System.Data;
using System.Reflection;
using PartsBin.Helpers;

namespace PartsBin.Repository
{
    public class OrderPartViewRepository : RepositoryBase
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public OrderPartViewRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {

        }

        /// <summary>
        /// Selects only the rows whose OrderId is 0.
        /// </summary>
        public override string GetLazyLoadQueryString()
        {
            return $"select * from {this.EntityDataTable.TableName} where OrderId = 0";
        }

        /// <summary>
        /// Returns OrderPart as the table name string, independent of EntityDataTable.TableName
        /// used in the lazy query.
        /// </summary>
        public override string GetTableNameString()
        {
            return "OrderPart";
        }

        public DataView GetAllByOrderId(string id)
        {
            DataView v = GetView();
            try
            {
                if (!this.IsTableLoaded)
                    MasterRepository.LoadTable(this);
                
                // The id goes into the filter unquoted, so an id of 7 gives OrderId=7. A
                // non-numeric id makes the expression fail and lands in the catch.
                v.RowFilter = "OrderId=" + id;
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "GetAllByOrderId - " + ex.Message);
                MessageHelper.Error("ErrorMsg", new string[] { ex.Message });
            }
            return v;
        }

        /// <summary>
        /// Filters only the cached rows and returns the first line for the part, or null. An empty
        /// partId leaves the filter as 'PartId = ', which throws, is reported, and yields null.
        /// </summary>
        public DataRowView GetByPartId(string partId)
        {
            DataView v = GetView();
            try
            {
                v.RowFilter = "PartId = " + partId;
            }
            catch(Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message);
                MessageHelper.Error("ErrorMsg", new string[] { ex.Message });
                return null;
            }
            if (v.Count > 0)
                return v[0];
            else
                return null;
        }

        public DataRowView GetByOrderAndPartId(string orderId, string partId)
        {
            DataView v = GetView();

            try
            {
                // With orderId 7 and partId 12, the filter reads OrderId = 7 and PartId = 12.
                string filter = string.Format("OrderId = {0} and PartId = {1}", orderId, partId);
                v.RowFilter = filter;
            }
            catch(Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message);
                MessageHelper.Error("ErrorMsg", new string[] { ex.Message });
                return null;
            }

            if(v.Count > 0)
                return v[0];
            
            return null;
        }

        public DataView GetAllByPartId(string partId, string oid)
        {
            DataView v = GetView();

            try 
            {
                if (!this.IsTableLoaded)
                    MasterRepository.LoadTable(this);

                // A non-null oid excludes that order. With partId 12 and oid 7 the filter is
                // PartId=12 AND NOT OrderId=7, listing the part's lines on other orders.
                if (oid != null)
                    v.RowFilter = string.Format("PartId={0} AND NOT OrderId={1}", partId, oid);
                else
                    v.RowFilter = string.Format("PartId={0}", partId);
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message);
                MessageHelper.Error("ErrorMsg", new string[] { ex.Message });
            }

            return v;
        }

        public DataView GetAllUnprocessedByOrderId(string id)
        {
            DataView v = GetView();
            try
            {
                // Keeps the order's rows whose IsProcessed is false. If the filter fails, the
                // error is reported and the view is still returned.
                v.RowFilter = "OrderId = " + id + " and not IsProcessed";
            }
            catch(Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message);
                MessageHelper.Error("ErrorMsg", new string[] { ex.Message });
            }
            
            return v;
        }

        /// <summary>
        /// Adds a cached row only; OrderPartId is not set here and no database insert is made.
        /// Values come from dr, except OrderId and Name, which come from id and nm.
        /// </summary>
        public void AddNew(string id, string nm, DataRowView dr)
        {            
           
            DataRow row = CreateNewRow();
            row["OrderId"] = id;
            row["PartId"] = dr["PartId"];
            row["Name"] = nm;
            row["Cost"] = dr["Cost"];
            row["Count"] = dr["Count"];
            row["Total"] = dr["Total"];
            row["IsProcessed"] = dr["IsProcessed"];
            EntityDataTable.Rows.Add(row);
            EntityDataTable.AcceptChanges();
        }

        /// <summary>
        /// Copies Cost, Count, Total and IsProcessed into the cached row with dr's OrderPartId,
        /// then accepts changes on that row alone. A null dr or an unknown id is ignored.
        /// </summary>
        public void Update(DataRow dr)
        {
            if (dr != null)
            {
                var row = GetById(dr["OrderPartId"].ToString());
                if (row != null)
                {
                    row["Cost"] = dr["Cost"];
                    row["Count"] = dr["Count"];
                    row["Total"] = dr["Total"];
                    row["IsProcessed"] = dr["IsProcessed"];
                    row.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Removes the cached row only. A missing id is logged, with no message to the user.
        /// </summary>
        public void Delete(string id)
        {
            DataRow row = GetById(id);
            if (row == null)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "OrderPart not found, id = " + id);
                return;
            }
            this.EntityDataTable.Rows.Remove(row);
            EntityDataTable.AcceptChanges();
        }
    }
}
