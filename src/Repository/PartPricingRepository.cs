/*
 * Stores part prices per supplier in SQLite and mirrors each write in the cached EntityDataTable.
 * Create adds a blank cached row for editing, Add inserts it and writes the new PriceId back to
 * it, and Update persists later edits. UpdateCost writes to the database alone. GetBySupplierId
 * counts cached prices for a supplier by filtering the view and then clearing the filter.
 */
namespace PartsBin.Repository
{
	using PartsBin.Helpers;
	using System;
	using System.Data;
	using System.Data.SQLite;
	using System.Linq;

	/// <summary>
	/// Repository handler for Prices
	/// </summary>
	public class PartPricingRepository : RepositoryBase
	{
		#region Constructor

		public PartPricingRepository(string tablename, bool lazyload) : base(tablename, lazyload)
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
			return "select * from PartPricing where PriceId = 0";
		}

		public override string GetTableNameString()
		{
			return "Price";
		}

		/// <summary>
		/// Adds a placeholder row with PartId and SupplierId 0. It stays in the Added state and is
		/// not written to the database here.
		/// </summary>
		public override DataRowView Create()
		{
			DataRow newRow = EntityDataTable.NewRow();
			newRow["PartId"] = 0;
			newRow["SupplierId"] = 0;
			EntityDataTable.Rows.Add(newRow);

			DataRowView newView = null;

			// Added rows are shown only while the new row is looked up.
			EntityDataTable.DefaultView.RowStateFilter = DataViewRowState.Added;
			if (EntityDataTable.DefaultView.Count > 0)
			{
				// Matches the view entry by row reference, to pick this row out from any other
				// Added rows.
				newView = EntityDataTable.DefaultView.Cast<DataRowView>().First(v => v.Row == newRow);
			}
			else
			{
				MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not find new record added");
				MessageHelper.Error("ObjectNotFound", EntityDataTable.TableName);
			}
			// Resets the filter to CurrentRows, whatever it was before the call.
			EntityDataTable.DefaultView.RowStateFilter = DataViewRowState.CurrentRows;

			return newView;
		}

		/// <summary>
		/// Used when deleting a Supplier...used to see how many PartPrices are using it
		/// </summary>
		/// <param name="sid"></param>
		/// <returns></returns>
		public int GetBySupplierId(string sid, bool usePartId = true)
		{
			// When usePartId is true, rows with PartId 0, such as placeholders from Create, are
			// left out of the count. The filter is cleared before returning.
			DataView view = GetView();
			int totalCount = 0;
			string filter = "SupplierId = " + sid;
			if (usePartId)
				filter += "and PartId <> 0";

			view.RowFilter = filter;
			totalCount = view.Count;
			view.RowFilter = null;

			return totalCount;
		}

		/// <summary>
		/// Loads all prices of a part with their supplier names
		/// </summary>
		/// <param name="id">The PartID</param>
		/// <returns></returns>
		public DataView GetAllByPartId(string id)
		{
			DataView view = this.GetView();
			try
			{
				// The inner join leaves out prices whose supplier row is missing, and SupplierName
				// is added for display.
				string qs = "select pp.*,sup.Name as SupplierName from " + this.EntityDataTable.TableName + " as pp join Supplier as sup on pp.SupplierId = sup.SupplierId where PartId=@PartId";
				MasterRepository.ExecuteQuery(this.EntityDataTable, qs, new SQLiteParameter("@PartId", id));
			}
			catch (Exception ex)
			{
				MessageHelper.LogError(MessageHelper.LogLevel.Error, "GetAllByPartId: " + ex.Message);
				MessageHelper.Error("ErrorMsg", ex.Message);
			}

			return view;
		}

		/// <summary>
		/// Add a new PartPricingRow to database
		/// </summary>
		/// <param name="partId"></param>
		/// <param name="view"></param>
		/// <returns></returns>
		public long Add(string partId, DataRowView view)
		{
			long newId = 0;
			try
			{
				string qs = "INSERT INTO " + this.EntityDataTable.TableName + " " +
								"(PartID, SupplierId, Cost) " +
								"VALUES " +
								"(@PartId, @SupplierId, @Cost)";

				// Supplier and cost come from the view's row and the part id from the argument.
				// The value returned by ExecuteNonQuery becomes the row's PriceId.
				newId = MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs,
					new SQLiteParameter("@PartId", partId),
					new SQLiteParameter("@SupplierId", view.Row["supplierId"]),
					new SQLiteParameter("@Cost", view.Row["cost"]));
				view.Row["PriceId"] = newId;
				// LastAccessedDate is set in the cache only, as a culture-dependent short date.
				// AcceptChanges then clears the row's Added state.
				view.Row["LastAccessedDate"] = System.DateTime.Now.ToShortDateString();
				EntityDataTable.AcceptChanges();
			}
			catch (Exception ex)
			{
				MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not add Part Price: " + ex.Message);
				MessageHelper.Error("AddFailed", "Part Price");
			}
			return newId;
		}

		public void Update(DataRowView dr)
		{
			// Only rows with pending edits are written. Because they are accepted first, a
			// repeated call with no new edits returns at once.
			if (dr == null || dr.Row.RowState != DataRowState.Modified)
				return;

			dr.Row.AcceptChanges();
			string qs = "UPDATE " + this.EntityDataTable.TableName +
							" SET Cost=@Cost, SupplierId=@SupplierId, LastAccessedDate=@Date WHERE PriceId=@Id";
			MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs,
				new SQLiteParameter("@Cost", dr.Row["Cost"]),
				new SQLiteParameter("@SupplierId", dr.Row["SupplierId"]),
				new SQLiteParameter("@Date", DateTimeHelper.DateTimeFormat(System.DateTime.Now.ToString())),
				new SQLiteParameter("@Id", dr.Row["PriceId"]));
			// Looks the row up again by PriceId and copies the cost, the supplier and a fresh
			// timestamp into the cached copy.
			DataRow olddr = this.GetById(dr.Row["PriceId"].ToString());
			if (olddr != null)
			{
				olddr["Cost"] = dr["Cost"];
				olddr["SupplierId"] = dr["SupplierId"];
				olddr["LastAccessedDate"] = DateTimeHelper.DateTimeFormat(System.DateTime.Now.ToString());
				EntityDataTable.AcceptChanges();
			}
		}

		public void UpdateCost(string pid, string sid, string cost)
		{
			// Updates every price row for that part and supplier in the database only; the cached
			// table is not changed.
			string qs = "UPDATE " + this.EntityDataTable.TableName +
							" SET Cost=@Cost WHERE PartId=@PartId and SupplierId=@SupplierId";
			MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs,
				new SQLiteParameter("@Cost", cost),
				new SQLiteParameter("@PartId", pid),
				new SQLiteParameter("@SupplierId", sid));
		}

		public void Delete(string id)
		{
			DataRow dr = this.GetById(id);
			if (dr != null)
			{
				try
				{
					string qs = "delete from " + EntityDataTable.TableName + " where PriceId = @Id";
					// The database delete runs first, so a failure leaves the cached row in place.
					MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs, new SQLiteParameter("@Id", id));
					dr.Delete();
					this.EntityDataTable.AcceptChanges();
				}
				catch (Exception ex)
				{
					MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not delete PartPrice: " + ex.Message);
					MessageHelper.Error("DeleteFailed", "PartPrice", id.ToString());
				}
			}
		}

		#endregion
	}
}
