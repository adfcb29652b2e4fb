/*
 * Loads order-part rows together with their order's name and status. The full query and
 * GetAllOrderPartHistoryForPartByPartId both fill EntityDataTable. The per-part version adds
 * supplier name, order date and order total, and it is bound by a @PartId parameter.
 */
namespace PartsBin.Repository
{
	using log4net;
	using PartsBin.Helpers;
	using System;
	using System.Data;
	using System.Data.SQLite;
	using System.Reflection;

	/// <summary>
	/// Repository handler for OrderPartHistoriesView
	/// </summary>
	public class PartOrderHistoryViewRepository : RepositoryBase
	{
		#region Fields

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion Fields

		#region Constructor

		public PartOrderHistoryViewRepository(string tablename, bool lazyload)
			: base(tablename, lazyload)
		{
		}

		#endregion Constructor

		#region Methods

		#region Public Methods

		/// <summary>
		/// Used for faster loading
		/// </summary>
		/// <returns></returns>
		public override string GetLazyLoadQueryString()
		{
			// Names OrderPart directly instead of using EntityDataTable.TableName, and loads only
			// rows with OrderPartId 0.
			return "select * from OrderPart where OrderPartId = 0";
		}

		public override string GetQueryString()
		{
			// Inner joins keep only order parts whose order and status both exist.
			return "select op.*,po.OrderName,os.Name as OrderStatusName from OrderPart as op join PartOrder as po on po.OrderId = op.OrderId join OrderStatus as os on po.OrderStatusId = os.OrderStatusid ";
		}

		/// <summary>
		/// Loads the order history of a part with order status and supplier
		/// </summary>
		/// <param name="id">The PartID</param>
		/// <returns></returns>
		public DataView GetAllOrderPartHistoryForPartByPartId(string id)
		{
			DataView view = this.GetView();
			try
			{
				// Inner joins drop the parts of any order whose status or supplier row is missing.
				string qs = "select op.*,po.OrderName," +
					"os.Name as OrderStatusName," +
					"po.DateOrdered, " +
					" sup.Name as SupplierName, OrderTotal " +
					"from OrderPart as op join PartOrder as po on po.OrderId = op.OrderId " +
					"join OrderStatus as os on po.OrderStatusId = os.OrderStatusId " +
					"join Supplier as sup on po.SupplierId = sup.SupplierId " +
					"where PartId = @PartId";

				MasterRepository.ExecuteQuery(EntityDataTable, qs, new SQLiteParameter("@PartId", id));
			}
			catch (Exception ex)
			{
				// On failure the error is logged and shown, and the view is still returned with
				// whatever the table already holds.
				MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message);
				MessageHelper.Error("OperationFailed", ex.Message);
			}

			return view;
		}

		#endregion Public Methods

		#endregion Methods
	}
}
