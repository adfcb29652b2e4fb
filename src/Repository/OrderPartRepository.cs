/*
 * Reads and writes order lines through parameterized SQLite commands, keeping the cached
 * EntityDataTable in step. Lookups run a query that fills the cached table, then read through a
 * view from GetView. Add, Update and Delete write to the database first and then apply the same
 * change to the cached row. Add, Delete and GetAllByOrderId report failures through MessageHelper;
 * GetByPartIdAndOrderId and Update do not catch errors.
 */
using PartsBin.Helpers;
using System;
using System.Data;
using System.Data.SQLite;
using System.Reflection;

namespace PartsBin.Repository
{
    public class OrderPartRepository : RepositoryBase
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        public OrderPartRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {

        }

        /// <summary>
        /// Returns the first row the view shows after the query has filled the table, or null when
        /// it shows none. The view is not filtered by the two ids here.
        /// </summary>
        public DataRowView GetByPartIdAndOrderId(string pid, string oid)
        {
            DataView v = GetView();
            string query = "select * from " + this.EntityDataTable.TableName + " where PartId = @PartId AND OrderId = @OrderId";
            MasterRepository.ExecuteQuery(this.EntityDataTable, query,
                new SQLiteParameter("@PartId", pid),
                new SQLiteParameter("@OrderId", oid));
            if(v.Count > 0)
                return v[0];

            return null;
        }
        /// <summary>
        /// Query errors are reported, and the view is still returned, holding whatever the table
        /// already contained.
        /// </summary>
        public DataView GetAllByOrderId(string id)
        {
            DataView v = GetView();
            try
            {
                string query = "SELECT * from " + this.EntityDataTable.TableName + " where OrderId=@OrderId";
                MasterRepository.ExecuteQuery(this.EntityDataTable, query, new SQLiteParameter("@OrderId", id));
                
            }
            catch (Exception ex)
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "GetAllByOrderId: " + ex.Message);
                MessageHelper.Error("ErrorMsg", new string[] { ex.Message });
            }
            return v;
        }

        /// <summary>
        /// A new line starts with Cost 0, Count 1, Total 0 and both flags 0. The cached row gets
        /// the same values plus the id returned by ExecuteNonQuery. Returns 0 if the insert throws.
        /// </summary>
        public long Add(string orderId, string partId)
        {
            long newid = 0;

            try 
            {
                string query = "INSERT INTO " + EntityDataTable.TableName +
                    " (OrderID, PartId, Cost, Count, Total, IsProcessed, IsChecked) VALUES (@OrderId, @PartId, 0, 1, 0, 0, 0)";

                newid = MasterRepository.ExecuteNonQuery(EntityDataTable, query,
                    new SQLiteParameter("@OrderId", orderId),
                    new SQLiteParameter("@PartId", partId));
                        
                DataRow row = CreateNewRow();
                row["OrderPartId"] = newid;
                row["OrderId"] = orderId;
                row["PartId"] = partId;
                row["Cost"] = 0;
                row["Count"] = 1;
                row["Total"] = 0;
                row["IsProcessed"] = 0;
                row["IsChecked"] = 0;
                EntityDataTable.Rows.Add(row);
                EntityDataTable.AcceptChanges();
                
            }
            catch(Exception ex) 
            {
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not add Order Part: " + ex.Message);
                MessageHelper.Error("AddFailed", new string[] { "Order Part" });
            }
            return newid;
        }

        /// <summary>
        /// Only rows in the Modified state are written. A null or unchanged row is ignored without
        /// a message.
        /// </summary>
        public void Update(DataRow dr)
        {
            if (dr != null && dr.RowState == DataRowState.Modified)
            {
                // AcceptChanges resets the row to Unchanged while keeping its current values,
                // which the parameters below then read. A second call on the same row is therefore
                // skipped by the state check.
                dr.AcceptChanges();
                string query = "UPDATE " + EntityDataTable.TableName +
                    " SET Cost=@Cost, Count=@Count, Total=@Total, IsProcessed=@IsProcessed, IsChecked=@IsChecked" +
                    " WHERE OrderPartId=@Id";

                MasterRepository.ExecuteNonQuery(EntityDataTable, query,
                    new SQLiteParameter("@Cost", dr["Cost"]),
                    new SQLiteParameter("@Count", dr["Count"]),
                    new SQLiteParameter("@Total", dr["Total"]),
                    new SQLiteParameter("@IsProcessed", dr["IsProcessed"]),
                    new SQLiteParameter("@IsChecked", dr["IsChecked"]),
                    new SQLiteParameter("@Id", dr["OrderPartId"]));

                // Copies the values into the cached row with the same OrderPartId, which may be dr
                // itself when dr belongs to this table.
                var row = GetById(dr["OrderPartId"].ToString());
                if (row != null)
                {
                    row["OrderId"] = dr["OrderId"];
                    row["PartId"] = dr["PartId"];
                    row["Cost"] = dr["Cost"];
                    row["Count"] = dr["Count"];
                    row["Total"] = dr["Total"];
                    row["IsProcessed"] = dr["IsProcessed"];
                    row["IsChecked"] = dr["IsChecked"];
                    EntityDataTable.AcceptChanges();
                }            
            }
        }

        /// <summary>
        /// Nothing happens when the id is not cached. row.Delete marks the row as deleted, and the
        /// following AcceptChanges removes it from the table. A failing database delete skips both
        /// steps.
        /// </summary>
        public void Delete(string id)
        {
            DataRow row = GetById(id);
            if(row != null)
            {
                try
                {
                    string query = "delete from " + EntityDataTable.TableName + " where OrderPartId = @Id";
                    MasterRepository.ExecuteNonQuery(EntityDataTable, query, new SQLiteParameter("@Id", id));
                    row.Delete();
                    EntityDataTable.AcceptChanges();
                }
                catch(Exception ex)
                {
                    MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not add Attachment: " + ex.Message);
                    MessageHelper.Error("DeleteFailed", new string[] { "Order", id.ToString() });
                }                
            }            
        }
    }
}
