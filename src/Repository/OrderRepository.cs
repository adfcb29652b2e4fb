/*
 * Reads and writes order rows in SQLite through MasterRepository and keeps the cached
 * EntityDataTable in step with each write. GetAllAsView fills the table with orders joined to
 * their supplier and status. AddNew, UpdateTotal, Update and Delete each run a parameterized
 * statement first, then apply the same change to the cached row, and end with AcceptChanges so the
 * cache holds no pending edits. AddNew also records an Added entry in the shared order history.
 * The write methods other than AddNew act only when GetById finds the order.
 */
namespace PartsBin.Repository
{
	using log4net;
	using PartsBin.Configuration;
	using PartsBin.Helpers;
	using PartsBin.Model;
	using System;
	using System.Data;
	using System.Data.SQLite;
	using System.Reflection;

	/// <summary>
	/// Repository handler for Orders
	/// </summary>
	public class OrderRepository : RepositoryBase
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#region Constructor

		public OrderRepository(string tablename, bool lazyload)
			: base(tablename, lazyload)
		{
		}

		#endregion Constructor

		#region

		/// <summary>
		/// Used for faster loading
		/// </summary>
		/// <returns></returns>
		public override string GetLazyLoadQueryString()
		{
			// Limits the lazy load to rows with OrderId 0, so the table gets its columns without
			// loading orders that have other ids.
			return "select * from " + EntityDataTable.TableName + " where OrderId = 0";
		}

		public override string GetTableNameString()
		{
			// Returns the fixed label "Order", which does not depend on EntityDataTable.TableName,
			// the name the SQL in this class uses.
			return "Order";
		}

		/// <summary>
		/// Loads all orders joined with their supplier and order status
		/// </summary>
		/// <returns></returns>
		public override DataView GetAllAsView()
		{
			// The view is taken before the query fills EntityDataTable, and it is returned once
			// the rows are loaded.
			DataView view = this.GetView();
			// Inner joins leave out any order whose SupplierId or OrderStatusId has no match.
			// SELECT * also brings in the supplier's and the status's columns, so the status Name
			// is aliased as OrderStatusName to keep it apart from the supplier's Name.
			string qs = "SELECT *,os.Name as OrderStatusName FROM " + EntityDataTable.TableName + " as po " +
						" JOIN Supplier as sl on po.SupplierId = sl.SupplierId " +
						" JOIN OrderStatus as os on po.OrderStatusId = os.OrderStatusId";
			MasterRepository.ExecuteQuery(EntityDataTable, qs);
			return view;
		}

		/// <summary>
		/// Adds the new using Add row and Execute SQL
		/// </summary>
		/// <param name="name"></param>
		/// <param name="sup"></param>
		/// <returns></returns>
		public long AddNew(string name, DataRowView sup)
		{
			// Stays 0 when any step fails, so a return of 0 tells the caller the order was not
			// created.
			long newId = 0;
			try
			{
				string supid = sup["SupplierId"].ToString();
				// A null name becomes empty and is trimmed for the database. The cached row and
				// the history message below use name as passed, so the two can differ in
				// surrounding spaces.
				string orderName = (name ?? string.Empty).Trim();
				// The new order's status comes from the id value of the DefaultOrderStatus
				// setting, not from the caller.
				string orderStatusId = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultOrderStatus", "id");
				// One @Date parameter fills all three date columns, so a new order starts with the
				// same ordered, shipped and completed date.
				string qs = "INSERT INTO " + EntityDataTable.TableName + " " +
								"(OrderName, SupplierId, OrderStatusId, DateOrdered, DateShipped, DateCompleted) " +
								"VALUES " +
								"(@OrderName, @SupplierId, @OrderStatusId, @Date, @Date, @Date)";

				// The value returned by ExecuteNonQuery is taken as the new OrderId and is written
				// to the cached row below.
				newId = MasterRepository.ExecuteNonQuery(EntityDataTable, qs,
					new SQLiteParameter("@OrderName", orderName),
					new SQLiteParameter("@SupplierId", supid),
					new SQLiteParameter("@OrderStatusId", orderStatusId),
					new SQLiteParameter("@Date", System.DateTime.Now.ToString("yyyy-MM-dd")));
				// Builds the cached copy of the inserted order so it appears without a reload.
				// Taxes, IsProcessed and UseTaxRate are set only here, not in the INSERT.
				DataRow newRow = this.CreateNewRow();
				newRow["OrderId"] = newId;
				newRow["SupplierId"] = supid;
				newRow["OrderStatusId"] = orderStatusId;
				newRow["OrderName"] = name;
				newRow["Taxes"] = 0;
				newRow["DateOrdered"] = DateTime.Now.ToString("yyyy-MM-dd");
				newRow["DateShipped"] = DateTime.Now.ToString("yyyy-MM-dd");
				newRow["DateCompleted"] = DateTime.Now.ToString("yyyy-MM-dd");
				newRow["IsProcessed"] = false;
				newRow["UseTaxRate"] = true;
				EntityDataTable.Rows.Add(newRow);
				// Accepting changes marks the row Unchanged, so it is not treated as a pending
				// insert.
				EntityDataTable.AcceptChanges();
				string changed = "The Order [" + name + "] has been created";
				MasterRepository._OrderHistory.Add(newId.ToString(), ReasonCode.Added, changed);
			}
			catch (Exception ex)
			{
				// Any failure, from a missing SupplierId column to a database error, is logged and
				// reported to the user, and newId is returned as it stood.
				MessageHelper.LogError(MessageHelper.LogLevel.Error, "Order Add failed" + ex.Message);
				MessageHelper.Error("AddFailed", "Order");
			}
			return newId;
		}

		/// <summary>
		/// Updates the tota.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="tot">The tot.</param>
		/// <param name="ot">The ot.</param>
		public void UpdateTotal(string id, decimal tot, decimal ot)
		{
			// When the order id is not in the cached table, nothing changes in the database or in
			// the cache.
			DataRow dr = this.GetById(id);
			if (dr != null)
			{
				string qs = "UPDATE " + EntityDataTable.TableName +
							" SET PartTotal = @PartTotal" +
							", PartTotal = @PartTotal" +
							", OrderTotal = @OrderTotal" +
							" where OrderId = @Id";

				MasterRepository.ExecuteNonQuery(EntityDataTable, qs,
					new SQLiteParameter("@PartTotal", tot),
					new SQLiteParameter("@OrderTotal", ot),
					new SQLiteParameter("@Id", id));
				// Mirrors the totals in the cached row and accepts them so the cache matches the
				// database.
				dr["PartTotal"] = tot;
				dr["OrderTotal"] = ot;
				this.EntityDataTable.AcceptChanges();
			}
		}

		/// <summary>
		/// Updates the specified DRV.
		/// </summary>
		/// <param name="drv">The DRV.</param>
		public void Update(DataRowView drv)
		{
			// The cached row is looked up through the shared MasterRepository._OrderRepository. If
			// it is missing, neither the database nor the cache is changed.
			DataRow dr = MasterRepository._OrderRepository.GetById(drv["OrderId"].ToString());
			if (dr != null)
			{
				// Text fields are trimmed for the database only; the cached row below receives the
				// untrimmed values from drv.
				string orderName = drv["OrderName"].ToString().Trim();
				string oNumber = drv["OrderNumber"].ToString().Trim();
				string purchaseOrder = drv["PurchaseOrder"].ToString().Trim();
				string invoice = drv["InvoiceNumber"].ToString().Trim();
				string comment = drv["Comment"].ToString().Trim();
				string carrier = drv["Carrier"].ToString().Trim();
				string tracking = drv["TrackingNumber"].ToString().Trim();

				string qs = "UPDATE " + EntityDataTable.TableName + " " +
								"SET OrderStatusId=@OrderStatusId" +
							", SupplierId=@SupplierId" +
							", OrderName=@OrderName" +
							", OrderNumber=@OrderNumber" +
							", PurchaseOrder=@PurchaseOrder" +
							", InvoiceNumber=@InvoiceNumber" +
							", Carrier=@Carrier" +
							", TrackingNumber=@TrackingNumber" +
							", PartTotal=@PartTotal" +
							", ShippingAndHandling=@ShippingAndHandling" +
							", Taxes=@Taxes" +
							", OrderTotal=@OrderTotal" +
							", Comment=@Comment" +
							", DateOrdered=@DateOrdered" +
							", DateShipped=@DateShipped" +
							", DateCompleted=@DateCompleted" +
							", IsProcessed=@IsProcessed" +
							", UseTaxRate=@UseTaxRate" +
							" WHERE OrderId=@Id";

				// Date values are passed as strings through DateTimeHelper.DateTimeFormat before
				// storage, while the cached row keeps drv's raw values.
				MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs,
					new SQLiteParameter("@OrderStatusId", drv["OrderStatusId"]),
					new SQLiteParameter("@SupplierId", drv["SupplierId"]),
					new SQLiteParameter("@OrderName", orderName),
					new SQLiteParameter("@OrderNumber", oNumber),
					new SQLiteParameter("@PurchaseOrder", purchaseOrder),
					new SQLiteParameter("@InvoiceNumber", invoice),
					new SQLiteParameter("@Carrier", carrier),
					new SQLiteParameter("@TrackingNumber", tracking),
					new SQLiteParameter("@PartTotal", drv["PartTotal"]),
					new SQLiteParameter("@ShippingAndHandling", drv["ShippingAndHandling"]),
					new SQLiteParameter("@Taxes", drv["Taxes"]),
					new SQLiteParameter("@OrderTotal", drv["OrderTotal"]),
					new SQLiteParameter("@Comment", comment),
					new SQLiteParameter("@DateOrdered", DateTimeHelper.DateTimeFormat(drv["DateOrdered"].ToString())),
					new SQLiteParameter("@DateShipped", DateTimeHelper.DateTimeFormat(drv["DateShipped"].ToString())),
					new SQLiteParameter("@DateCompleted", DateTimeHelper.DateTimeFormat(drv["DateCompleted"].ToString())),
					new SQLiteParameter("@IsProcessed", drv["IsProcessed"]),
					new SQLiteParameter("@UseTaxRate", drv["UseTaxRate"]),
					new SQLiteParameter("@Id", drv["OrderId"]));
				dr["OrderStatusId"] = drv["OrderStatusId"];
				dr["SupplierId"] = drv["SupplierId"];
				dr["OrderName"] = drv["OrderName"];
				dr["OrderNumber"] = drv["OrderNumber"];
				dr["PurchaseOrder"] = drv["PurchaseOrder"];
				dr["InvoiceNumber"] = drv["InvoiceNumber"];
				dr["Carrier"] = drv["Carrier"];
				dr["TrackingNumber"] = drv["TrackingNumber"];
				dr["PartTotal"] = drv["PartTotal"];
				dr["ShippingAndHandling"] = drv["ShippingAndHandling"];
				dr["Taxes"] = drv["Taxes"];
				dr["OrderTotal"] = drv["OrderTotal"];
				dr["Comment"] = drv["Comment"];
				dr["DateOrdered"] = drv["DateOrdered"];
				dr["DateShipped"] = drv["DateShipped"];
				dr["DateCompleted"] = drv["DateCompleted"];
				dr["IsProcessed"] = drv["IsProcessed"];
				dr["UseTaxRate"] = drv["UseTaxRate"];
				dr.AcceptChanges();
			}
		}

		/// <summary>
		/// Deletes the specified identifier.
		/// </summary>
		/// <param name="id">The identifier.</param>
		public void Delete(string id)
		{
			// Orders not in the cached table are skipped without a message.
			DataRow dr = this.GetById(id);
			if (dr != null)
			{
				try
				{
					string qs = "delete from " + EntityDataTable.TableName + " where OrderId = @Id";
					// The database delete runs first; if it throws, the cached row stays in place.
					MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs, new SQLiteParameter("@Id", id));
					// Delete marks the row Deleted, and AcceptChanges then removes it from the
					// table.
					dr.Delete();
					this.EntityDataTable.AcceptChanges();
				}
				catch (Exception ex)
				{
					MessageHelper.LogError(MessageHelper.LogLevel.Error, "Order Delete failed" + ex.Message);
					MessageHelper.Error("DeleteFailed", "Order", id);
				}
			}
		}
		#endregion
	}
}
