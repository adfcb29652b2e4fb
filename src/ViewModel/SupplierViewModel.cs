using System.Data;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the supplier list. New and edit go through SupplierInputWindow; a supplier
    /// still used by a part price is not deleted.
    /// </summary>
    public class SupplierViewModel : ViewModelBase
    {
        #region Fields

        private DataView _supplierView;
        private DataRowView _selectedSupplier;

        #endregion Fields

        #region Constructor

        public SupplierViewModel()
        {
            this.SupplierView = MasterRepository._Supplier.GetAllAsView();

            this.SupplierToolbarClickCommand = new RelayCommand(p => this.ExecuteSupplierToolbarClickCommand(p), p => true);
            this.SupplierListDoubleClickCommand = new RelayCommand(p => this.Edit(), p => true);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// The toolbar passes "new", "edit" or "delete"; other values do nothing.
        /// </summary>
        private void ExecuteSupplierToolbarClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "new":
                    ShowInput(null);
                    break;

                case "edit":
                    Edit();
                    break;

                case "delete":
                    if (this.SelectedSupplier == null)
                    {
                        MessageHelper.Information("NoSelectionErrorMsg");
                        return;
                    }
                    string id = this.SelectedSupplier["SupplierId"].ToString();
                    // Prices are loaded lazily, so the whole table is read before counting the
                    // prices that still use this supplier.
                    MasterRepository.LoadTable(MasterRepository._PartPricing);
                    if (MasterRepository._PartPricing.GetBySupplierId(id) > 0)
                    {
                        MessageHelper.Error("CannotDelete", "Supplier");
                        return;
                    }
                    if (MessageHelper.ValidateDelete("Supplier"))
                        MasterRepository._Supplier.Delete(id);
                    break;
            }
        }

        private void Edit()
        {
            if (this.SelectedSupplier == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }
            ShowInput(this.SelectedSupplier["SupplierId"].ToString());
        }

        /// <summary>
        /// The input window edits the cached row in place, so edits it did not save are undone.
        /// </summary>
        private void ShowInput(string id)
        {
            if (new SupplierInputWindow(id).ShowDialog() != true)
                MasterRepository._Supplier.EntityDataTable.RejectChanges();
        }

        #endregion Methods

        #region Properties

        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Suppliers";

        public DataView SupplierView { get => _supplierView; set => SetProperty(ref _supplierView, value); }

        public DataRowView SelectedSupplier { get => _selectedSupplier; set => SetProperty(ref _selectedSupplier, value); }

        public RelayCommand SupplierToolbarClickCommand { get; set; }

        public RelayCommand SupplierListDoubleClickCommand { get; set; }

        #endregion Properties
    }
}
