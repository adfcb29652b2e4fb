using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System;
using System.Data;
using System.Globalization;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Refreshes the part prices from the current order: the cost of each line becomes the price
    /// of its part at the order's supplier. A part with no price at that supplier is left as it is.
    /// </summary>
    public class OrderRefreshWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Order Refresh"; } }

        public OrderRefreshWindow ParentWindow { get; set; }

        public DataView OrderPartView { get; set; }

        public RelayCommand OrderRefreshButtonClickCommand { get; set; }

        public OrderRefreshWindowViewModel(OrderRefreshWindow win)
        {
            ParentWindow = win;
            OrderPartView = MasterRepository._OrderPartView.GetAllByOrderId(OrderManager.CurrentOrderId.ToString());
            OrderRefreshButtonClickCommand = new RelayCommand(p => ExecuteOrderRefreshButtonClickCommand(p), p => true);
        }

        private void ExecuteOrderRefreshButtonClickCommand(object param)
        {
            if (param.ToString() == "refresh")
            {
                RefreshPrices();
                ParentWindow.DialogResult = true;
            }
            ParentWindow.Close();
        }

        public void RefreshPrices()
        {
            string supplierId = OrderManager.CurrentOrder["SupplierId"].ToString();
            foreach (DataRowView line in OrderPartView)
            {
                MasterRepository._PartPricing.UpdateCost(line["PartId"].ToString(), supplierId,
                    Convert.ToString(line["Cost"], CultureInfo.InvariantCulture));
            }
        }
    }
}
