using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for one price of the current part. The caller sets Price before showing the
    /// window: a new row from PartPricingRepository.Create, or the selected price.
    /// </summary>
    public class PartPricingInputWindowViewModel : ViewModelBase
    {
        private DataRowView _price;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Part Price"; } }

        public PartPricingInputWindow ParentWindow { get; set; }

        public DataRowView Price
        {
            get { return _price; }
            set { SetProperty(ref _price, value); }
        }

        public RelayCommand PriceInputButtonClickCommand { get; set; }

        public PartPricingInputWindowViewModel(PartPricingInputWindow win)
        {
            ParentWindow = win;
            PriceInputButtonClickCommand = new RelayCommand(p => this.ExecuteClickCommand(p), p => true);
        }

        private void ExecuteClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "supplier":
                    SupplierSelectWindow wnd = new SupplierSelectWindow();
                    if (wnd.ShowDialog() == true)
                    {
                        Price["SupplierId"] = ComponentManager.SelectedSupplier["SupplierId"];
                        Price["SupplierName"] = ComponentManager.SelectedSupplier["Name"];
                    }
                    break;

                case "save":
                    // A price needs its supplier and cost; the window stays open until both are
                    // given.
                    if (Price["SupplierId"].ToString() == "0" || Price["Cost"] == DBNull.Value)
                    {
                        MessageHelper.Information("AdditionalData", "Supplier, Cost");
                        return;
                    }
                    if (Price.Row.RowState == DataRowState.Added)
                        MasterRepository._PartPricing.Add(ComponentManager.CurrentComponentId, Price);
                    else
                        MasterRepository._PartPricing.Update(Price);
                    ParentWindow.DialogResult = true;
                    ParentWindow.Close();
                    break;

                default:
                    // Cancel closes unsaved; the prices tab then drops a new row and restores an
                    // edited one, as for any close that is not a save.
                    ParentWindow.DialogResult = false;
                    ParentWindow.Close();
                    break;
            }
        }
    }
}
