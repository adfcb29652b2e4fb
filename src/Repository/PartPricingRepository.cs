namespace PartsBin.Repository
{
	using PartsBin.Helpers;
	using System;
	using System.Data;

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

		public override DataRowView Create()
		{
			DataRow newRow = EntityDataTable.NewRow();
			newRow["PartId"] = 0;
			newRow["SupplierId"] = 0;
			EntityDataTable.Rows.Add(newRow);

			DataRowView newView = null;

			EntityDataTable.DefaultView.RowStateFilter = DataViewRowState.Added;
			if (EntityDataTable.DefaultView.Count > 0)
			{
				newView = EntityDataTable.DefaultView[0];
			}
			else
			{
				MessageHelper.LogError(MessageHelper.LogLevel.Error, "Could not find new record added");
				MessageHelper.Error("ObjectNotFound", EntityDataTable.TableName);
			}

			return newView;
		}

		/// <summary>
		/// Used when deleting a Supplier...used to see how many PartPrices are using it
		/// </summary>
		/// <param name="sid"></param>
		/// <returns></returns>
		public int GetBySupplierId(string sid, bool usePartId = true)
		{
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
				string qs = "select pp.*,sup.Name as SupplierName from " + this.EntityDataTable.TableName + " as pp join Supplier as sup on pp.SupplierId = sup.SupplierId where PartId=" + id;
				MasterRepository.ExecuteQuery(this.EntityDataTable, qs);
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
								"(" + partId + ", " +
								"" + view.Row["supplierId"] + ", " +
								"" + view.Row["cost"] + ")";

				newId = MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs);
				view.Row["PriceId"] = newId;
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
			if (dr == null || dr.Row.RowState != DataRowState.Modified)
				return;

			dr.Row.AcceptChanges();
			string qs = "UPDATE " + this.EntityDataTable.TableName +
							" SET Cost=" + dr.Row["Cost"] +
							", SupplierId=" + dr.Row["SupplierId"] +
							", LastAccessedDate='" +
							DateTimeHelper.DateTimeFormat(System.DateTime.Now.ToString()) +
							"' WHERE PriceId=" + dr.Row["PriceId"].ToString();
			MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs);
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
			string qs = "UPDATE " + this.EntityDataTable.TableName +
							" SET Cost=" + cost +
							" WHERE PartId=" + pid +
							" and SupplierId=" + sid;
			MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs);
		}

		public void Delete(string id)
		{
			DataRow dr = this.GetById(id);
			if (dr != null)
			{
				try
				{
					string qs = "delete from " + EntityDataTable.TableName + " where PriceId = " + id;
					MasterRepository.ExecuteNonQuery(this.EntityDataTable, qs);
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
