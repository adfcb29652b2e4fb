/*
 * Records and removes order history entries using parameterized SQLite commands, and mirrors each
 * change in the cached table. Reads filter the cached table by order instead of querying the
 * database.
 */
using System;
using System.Data;
using System.Data.SQLite;
using PartsBin.Helpers;
using PartsBin.Model;

namespace PartsBin.Repository
{
    public class OrderHistoryRepository : RepositoryBase
    {
        public OrderHistoryRepository(string tablename, bool lazyload) : base(tablename, lazyload)
        {
                   
        }
        /// <summary>
        /// The table is loaded on first use. An id of 42 gives the filter OrderId = 42.
        /// </summary>
        public DataView GetAllOrderHistoryForOrderById(string id)
        {
            DataView v = GetView();
            if (!this.IsTableLoaded)
                MasterRepository.LoadTable(this);
            
            v.RowFilter = "OrderId = " + id;
            return v;
        }

        /// <summary>
        /// A null comment is stored as empty, and the text is trimmed. ActionDate is not sent in
        /// the INSERT; only the cached row gets today's local date as yyyy-MM-dd. IsSelected is set
        /// to false in the cache only.
        /// </summary>
        public void Add(string orderId, ReasonCode reason, string comment)
        {
            comment = (comment ?? string.Empty).Trim();
            string query = "INSERT INTO " + EntityDataTable.TableName + " (OrderId, Reason, Comment) VALUES (@OrderId, @Reason, @Comment)";
            long newid = MasterRepository.ExecuteNonQuery(EntityDataTable, query,
                new SQLiteParameter("@OrderId", orderId),
                new SQLiteParameter("@Reason", reason.ToString()),
                new SQLiteParameter("@Comment", comment));

            DataRow row = this.EntityDataTable.NewRow();
            row["OrderHistoryId"] = newid;
            row["OrderId"] = orderId;
            row["ActionDate"] = DateTime.Now.ToString("yyyy-MM-dd");
            row["Reason"] = reason.ToString();
            row["Comment"] = comment;
            row["IsSelected"] = false;
            EntityDataTable.Rows.Add(row);
            EntityDataTable.AcceptChanges();
        }

        /// <summary>
        /// The database row is deleted only when the id exists in the cache. Otherwise
        /// ObjectNotFound is shown and nothing is deleted.
        /// </summary>
        public void Delete(string id)
        {
            DataRow row = GetById(id);
            if (row != null)
            {
                string query = "DELETE FROM OrderHistory WHERE OrderHistoryId=@Id";
                MasterRepository.ExecuteScalar(EntityDataTable, query, new SQLiteParameter("@Id", id));

                this.EntityDataTable.Rows.Remove(row);
                EntityDataTable.AcceptChanges();
                return;
            }
            MessageHelper.LogError(MessageHelper.LogLevel.Error, "id <" + id + "> not found");
            MessageHelper.Error("ObjectNotFound", new string[] { "Order History" });
        }
    }
}
