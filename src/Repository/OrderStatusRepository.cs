namespace PartsBin.Repository
{
	using log4net;
	using PartsBin.Helpers;
	using System;
	using System.Data;
	using System.Reflection;

	/// <summary>
	/// Repository handler for OrderStatus
	/// </summary>
	public class OrderStatusRepository : RepositoryBase
	{
		#region Fields

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion Fields

		#region Constructor

		public OrderStatusRepository(string tablename, bool lazyload)
			: base(tablename, lazyload)
		{
		}

		#endregion Constructor

		/// <summary>
		/// Gets the status by its name
		/// </summary>
		/// <param name="name">status name</param>
		/// <returns>Returns the first object with the name or null</returns>
		public DataRowView GetStatusByName(string name)
		{
			// This filters the table's shared DefaultView, so the filter stays in place after the
			// method returns.
			DataView view = this.EntityDataTable.DefaultView;
			try
			{
				view.RowFilter = "Name = '" + name + "'";
			}
			catch (Exception ex)
			{
				MessageHelper.LogError(MessageHelper.LogLevel.Error, ex.Message);
				MessageHelper.Error("ErrorMsg", ex.Message);
			}

			// Only the first match is returned when several statuses share a name.
			if (view.Count > 0)
			{
				return view[0];
			}
			else
			{
				return null;
			}
		}
	}
}
