using System.Data;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the supplier list. New and edit go through SupplierInputWindow; a supplier
    /// still used by a part price is not deleted.
    /// </summary>
    public class SupplierViewModel : ListManagementViewModel
    {
        #region Constructor

        public SupplierViewModel()
            : base(MasterRepository._Supplier.GetAllAsView())
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The input window edits the cached row in place, so edits it did not save are undone.
        /// </summary>
        protected override void ShowInput(DataRowView row)
        {
            if (new SupplierInputWindow(row?["SupplierId"].ToString()).ShowDialog() != true)
                MasterRepository._Supplier.EntityDataTable.RejectChanges();
        }

        protected override bool CanDelete(DataRowView row)
        {
            // Prices are loaded lazily, so the whole table is read before counting the
            // prices that still use this supplier.
            MasterRepository.LoadTable(MasterRepository._PartPricing);
            if (MasterRepository._PartPricing.GetBySupplierId(row["SupplierId"].ToString()) > 0)
            {
                MessageHelper.Error("CannotDelete", "Supplier");
                return false;
            }
            return true;
        }

        protected override void Delete(DataRowView row)
        {
            MasterRepository._Supplier.Delete(row["SupplierId"].ToString());
        }

        #endregion Methods

        #region Properties

        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Suppliers";

        protected override string DeleteObjectName => "Supplier";

        #endregion Properties
    }
}
