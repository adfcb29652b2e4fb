/*
 * Edits one order line. The constructor copies Count and Cost from OrderManager.CurrentOrderPart
 * into bound properties. "accept" writes them back with a recomputed Total, passes the row to
 * UpdateOrderPart and sets DialogResult to true. Any other parameter closes the window without
 * writing to the row.
 */
using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Edits the count and cost of OrderManager.CurrentOrderPart; the line total and the order
    /// totals follow through OrderManager.UpdateOrderPart.
    /// </summary>
    public class OrderPartInputWindowViewModel : ViewModelBase
    {
        private int _count;
        private decimal _cost;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Order Part"; } }

        public OrderPartInputWindow ParentWindow { get; set; }

        public DataRowView OrderPart { get; set; }

        public int Count
        {
            get { return _count; }
            set { SetProperty(ref _count, value); }
        }

        public decimal Cost
        {
            get { return _cost; }
            set { SetProperty(ref _cost, value); }
        }

        public RelayCommand OrderPartInputButtonClickCommand { get; set; }

        public OrderPartInputWindowViewModel(OrderPartInputWindow win)
        {
            ParentWindow = win;
            OrderPart = OrderManager.CurrentOrderPart;
            // When a cell is DBNull or cannot be parsed, TryParse leaves 0, so the dialog opens
            // with 0 instead of failing.
            int.TryParse(OrderPart["Count"].ToString(), out _count);
            decimal.TryParse(OrderPart["Cost"].ToString(), out _cost);
            OrderPartInputButtonClickCommand = new RelayCommand(p => ExecuteOrderPartInputButtonClickCommand(p), p => true);
        }

        private void ExecuteOrderPartInputButtonClickCommand(object param)
        {
            if (param.ToString() == "accept")
            {
                OrderPart["Count"] = Count;
                OrderPart["Cost"] = Cost;
                // Total comes from the typed values, with the int promoted to decimal: Count 3 and
                // Cost 2.50 give 7.50.
                OrderPart["Total"] = Count * Cost;
                OrderManager.UpdateOrderPart(OrderPart);
                ParentWindow.DialogResult = true;
            }
            ParentWindow.Close();
        }
    }
}
