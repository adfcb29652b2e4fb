using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.UserControls;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Hosts the order tabs for OrderManager.CurrentOrder, which the caller sets with
    /// OrderManager.SetOrder before building the window.
    /// </summary>
    public class OrderDetailWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Order " + OrderManager.CurrentOrder["OrderName"]; } }

        /// <summary>
        /// The info tab takes this view model, so it is built here and shown through a
        /// ContentControl.
        /// </summary>
        public OrderInfoTabControl InfoTabControl { get; set; }

        public OrderDetailWindowViewModel(OrderDetailWindow win)
        {
            InfoTabControl = new OrderInfoTabControl(this);
        }
    }
}
