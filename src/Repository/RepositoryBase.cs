using log4net;
using PartsBin.Helpers;
using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace PartsBin.Repository
{
    /// <summary>
    /// Purpose of this class is to give us the ability to read the data in the clientside
    /// EntityDataTable, rather then read data directly from the Server DB every time.
    /// EntityDataTable is updated with records reading from server tmp or .dat database file 
    /// </summary>
    public class RepositoryBase
    {
        #region Declaration section
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
        #region Properties section
        public DataTable EntityDataTable { get; set; }
        public bool LazyLoad { get; set; }
        public bool IsTableLoaded { get; set; }
        public DataView DefaultView { get { return EntityDataTable.DefaultView; } }
 #endregion
        #region Constructor section
        /// <summary>
        /// Every repository registers itself with MasterRepository when constructed.
        /// </summary>
        public RepositoryBase(string tablename, bool lazyload)
        {
            this.EntityDataTable = new DataTable(tablename);
            this.LazyLoad = lazyload;
            MasterRepository.AddTable(this);
        }
        #endregion
        #region Public methods section
        protected DataView GetView()
        {
            // The view's row filter is cleared on each call, so a filter set by an earlier caller
            // does not carry over.
            DataView dv = App.GetView(EntityDataTable);
            dv.RowFilter = null;
            return dv;
        }
        /// <summary>
        /// Doubles single quotes so a text value can be placed inside a quoted SQL literal
        /// </summary>
        protected static string SqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        public virtual DataView GetAllAsView()
        {
            DataView dv = GetView();
            MasterRepository.ExecuteQuery(EntityDataTable, GetQueryString());   //Medium trust issue
            return dv;
        }
        public virtual DataRow GetById(string id)
        {
            DataView dv = GetView();
            // Relies on the key column being named table name plus "Id", e.g. Part gives PartId.
            string _key = GetTableNameString() + "Id";
            // Setting Sort replaces any previous sort on the shared view.
            dv.Sort = _key;
            int i = dv.Find(id);
            if (i >= 0)
                return dv[i].Row;
            return null;
        }
        public virtual DataRowView GetByIdAsDataRowView(string id)
        {
            DataView dv = GetView();
            // Loads the table on first use; GetById above never does.
            if (!IsTableLoaded)
            {
                MasterRepository.LoadTable(this);
            }
            string _key = GetTableNameString() + "Id";
            dv.Sort = _key;
            int i = dv.Find(id);
            if (i >= 0)
                return dv[i];
            return null;
        }
        public virtual string GetQueryString()
        {
            return "select * from " + EntityDataTable.TableName;
        }
        /// <summary>
        /// Matches no row when ids start at 1, so it yields the columns with no data.
        /// </summary>
        public virtual string GetLazyLoadQueryString()
        {
            return "select * from " + EntityDataTable.TableName + 
                            " where " + EntityDataTable.TableName + "Id = 0";
        }
        public virtual String GetTableNameString()
        {
            return EntityDataTable.TableName;
        }
        public virtual DataRow CreateNewRow()
        {
            return EntityDataTable.NewRow();
        }

        public virtual DataRowView Create()
        {

            DataRow row = EntityDataTable.NewRow();
            // The new row is added unsaved; the Added row state filter then finds it.
            EntityDataTable.Rows.Add(row);
            DataRowView foundRow = null;
            // Added rows are shown only while the new row is looked up, then DefaultView shows every
            // current row again.
            EntityDataTable.DefaultView.RowStateFilter = DataViewRowState.Added;
            if (EntityDataTable.DefaultView.Count > 0)
            {
                foundRow = EntityDataTable.DefaultView.Cast<DataRowView>().First(v => v.Row == row);
            }
            else
            {
                Helpers.MessageHelper.LogError(Helpers.MessageHelper.LogLevel.Error, "Could not find new record added", "Create");
                Helpers.MessageHelper.Error("ObjectNotFound", new string[] { EntityDataTable.TableName });
            }
            EntityDataTable.DefaultView.RowStateFilter = DataViewRowState.CurrentRows;
            return foundRow;
        }
        #endregion
    }
}
