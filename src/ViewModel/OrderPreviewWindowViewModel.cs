/*
 * Loads one order's header row and its lines by the given id when it is built. Nothing is reloaded
 * or written afterwards, and the window argument is not used.
 */
using PartsBin.Configuration;
using PartsBin.Repository;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Read-only summary of one order and its lines.
    /// </summary>
    public class OrderPreviewWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Order Preview"; } }

        public DataRowView Order { get; set; }

        public DataView OrderPartView { get; set; }

        public OrderPreviewWindowViewModel(OrderPreviewWindow win, string orderId)
        {
            Order = MasterRepository._OrderView.GetByIdAsDataRowView(orderId);
            // The lines are fetched with the same id string as the header, so both describe the
            // same order.
            OrderPartView = MasterRepository._OrderPartView.GetAllByOrderId(orderId);
        }
    }
}
