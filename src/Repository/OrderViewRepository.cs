/*
 * Keeps the cached order view table up to date by hand, without touching the database. Rows are
 * added, changed and removed only in EntityDataTable, and each change ends with AcceptChanges.
 * Update takes the status name from the order status repository so the displayed name follows the
 * id.
 */
namespace PartsBin.Repository
{
	using log4net;
	using PartsBin.Configuration;
	using PartsBin.Helpers;
	using System;
	using System.Data;
	using System.Reflection;

	/// <summary>
	/// Repository handler for OrdersView
	/// </summary>
	public class OrderViewRepository : RepositoryBase
	{
		#region Fields

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion Fields

		#region Constructor

		public OrderViewRepository(string tablename, bool lazyload)
			: base(tablename, lazyload)
		{
		}

		#endregion Constructor

		#region Methods

		#region Public Methods

		public override string GetTableNameString()
		{
			return "Order";
		}

		/// <summary>
		/// Used for faster loading
		/// </summary>
		/// <returns></returns>
		public override string GetLazyLoadQueryString()
		{
			// Loads only rows with OrderId 0, so the columns arrive without the other orders.
			return "select * from " + EntityDataTable.TableName + " where OrderId = 0";
		}

		public DataRow GetByOrderId(string id)
		{
			// The id is placed into a DataTable filter expression as text, so it must be a valid
			// numeric literal. The first match is returned, or null if none.
			DataRow[] rows = EntityDataTable.Select("OrderId = " + id);
			if (rows.Length == 0)
			{
				return null;
			}
			else
			{
				return rows[0];
			}
		}

		/// <summary>
		/// Changes only the cached totals; no SQL is run.
		/// </summary>
		public void UpdateTotal(string id, decimal tot, decimal ot)
		{
			DataRow dr = this.GetById(id);
			if (dr != null)
			{ dr["PartTotal"] = tot;
				dr["OrderTotal"] = ot;
				this.EntityDataTable.AcceptChanges();
			}
		}

		/// <summary>
		/// Adds the new.
		/// </summary>
		/// <param name="id">The identifier.</param>
		/// <param name="nm">The nm.</param>
		/// <param name="drv">The DRV.</param>
		public void AddNew(string id, string nm, DataRowView drv)
		{
			// Builds a cache-only row from the caller's id and name and from drv, a supplier row
			// whose SupplierId and Name are copied. Status id and name come from the
			// DefaultOrderStatus setting, all three dates are today, and every total starts at 0.
			DataRow dr = this.CreateNewRow();
			string statusId = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultOrderStatus", "id");
			string statusName = ConfigMgr.Instance.settingProvider.GetSingleValue("DefaultOrderStatus", "name");
			dr["OrderId"] = id;
			dr["SupplierId"] = drv["SupplierId"].ToString();
			dr["SupplierName"] = drv["Name"];
			dr["OrderStatusId"] = statusId;
			dr["OrderStatusName"] = statusName;
			dr["OrderName"] = nm;
			dr["DateOrdered"] = DateTime.Now.ToString("yyyy-MM-dd");
			dr["DateShipped"] = DateTime.Now.ToString("yyyy-MM-dd");
			dr["DateCompleted"] = DateTime.Now.ToString("yyyy-MM-dd");
			dr["IsProcessed"] = false;
			dr["Taxes"] = 0;
			dr["UseTaxRate"] = true;
			dr["PartTotal"] = 0;
			dr["ShippingAndHandling"] = 0;
			dr["OrderTotal"] = 0;
			this.EntityDataTable.Rows.Add(dr);
			this.EntityDataTable.AcceptChanges();
		}

		/// <summary>
		/// Updates the specified DRV.
		/// </summary>
		/// <param name="drv">The DRV.</param>
		public void Update(DataRowView drv)
		{
			// The status row supplies OrderStatusName, so the shown name matches the new
			// OrderStatusId.
			DataRow statusRow = MasterRepository._OrderStatusRepository.GetById(drv["OrderStatusId"].ToString());
			DataRow orderRow = this.GetById(drv["OrderId"].ToString());

			if (orderRow != null)
			{
				orderRow["OrderStatusName"] = statusRow["Name"];
				orderRow["OrderStatusId"] = drv["OrderStatusId"];
				orderRow["SupplierId"] = drv["SupplierId"];
				orderRow["OrderName"] = drv["OrderName"];
				orderRow["OrderNumber"] = drv["OrderNumber"];
				orderRow["PurchaseOrder"] = drv["PurchaseOrder"];

				orderRow["InvoiceNumber"] = drv["InvoiceNumber"];
				orderRow["Carrier"] = drv["Carrier"];
				orderRow["TrackingNumber"] = drv["TrackingNumber"];
				orderRow["PartTotal"] = drv["PartTotal"];
				orderRow["ShippingAndHandling"] = drv["ShippingAndHandling"];

				orderRow["Taxes"] = drv["Taxes"];
				orderRow["OrderTotal"] = drv["OrderTotal"];
				orderRow["Comment"] = drv["Comment"];
				orderRow["DateOrdered"] = drv["DateOrdered"];
				orderRow["DateShipped"] = drv["DateShipped"];

				orderRow["DateCompleted"] = drv["DateCompleted"];
				orderRow["IsProcessed"] = drv["IsProcessed"];

				this.EntityDataTable.AcceptChanges();
			}
		}

		public void Delete(string id)
		{
			// Finds the row through GetByOrderId's filter. Rows.Remove drops it at once rather
			// than marking it Deleted, and a missing id is only logged.
			DataRow dr = this.GetByOrderId(id);
			if (dr == null)
			{
				MessageHelper.LogError(MessageHelper.LogLevel.Error, "Order not found, id = " + id);
				return;
			}
			EntityDataTable.Rows.Remove(dr);
			this.EntityDataTable.AcceptChanges();
		}

		#endregion Public Methods

		#endregion Methods
	}
}
