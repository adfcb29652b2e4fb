/*
 * Lists the orders from the cached order view and routes toolbar and double-click commands by a
 * string parameter. "new" opens the new-order dialog without needing a selection, while open,
 * preview and delete act on the OrderId of the selected row. Open and delete both make the order
 * current in OrderManager first, because the detail window and the line deletion read that shared
 * state. Delete removes the lines, then the order from the repository and from the cached view,
 * and clears the selection.
 */
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System;
using System.Collections.Generic;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Lists the orders (PartOrderView) with their supplier, status and totals; new, open, preview
    /// and delete.
    /// </summary>
    public class OrderManagementWindowViewModel : ViewModelBase
    {
        private DataView _orderView;
        private DataRowView _selectedOrder;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Order Management"; } }

        public DataView OrderView
        {
            get { return _orderView; }
            set { SetProperty(ref _orderView, value); }
        }

        public DataRowView SelectedOrder
        {
            get { return _selectedOrder; }
            set { SetProperty(ref _selectedOrder, value); }
        }

        public RelayCommand OrderToolbarClickCommand { get; set; }
        public RelayCommand OrderDoubleClickCommand { get; set; }

        public OrderManagementWindowViewModel(OrderManagementWindow win)
        {
            // Read once here, and no command below reassigns it, so a deleted order leaves the
            // list through _OrderView.Delete on the cached view rather than by a reload.
            OrderView = MasterRepository._OrderView.GetAllAsView();
            OrderToolbarClickCommand = new RelayCommand(p => ExecuteOrderToolbarClickCommand(p), p => true);
            // Double-click reuses the toolbar path with "open", so it shows the same no-selection
            // message.
            OrderDoubleClickCommand = new RelayCommand(p => ExecuteOrderToolbarClickCommand("open"), p => true);
        }

        private void ExecuteOrderToolbarClickCommand(object param)
        {
            // "new" is tested before the selection check, so a new order can be started with
            // nothing selected.
            if (param.ToString() == "new")
            {
                NewOrder();
                return;
            }

            if (SelectedOrder == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            // A parameter matching no case below does nothing once a selection exists.
            string id = SelectedOrder["OrderId"].ToString();
            switch (param.ToString())
            {
                case "open":
                    OpenOrder(id);
                    break;

                case "preview":
                    PreviewOrder(id);
                    break;

                case "delete":
                    DeleteOrder(id);
                    break;
            }
        }

        private void NewOrder()
        {
            NewOrderWindow wnd = new NewOrderWindow();
            wnd.ShowDialog();
        }

        /// <summary>
        /// The order tabs read OrderManager, so the order is set before the window is built.
        /// </summary>
        private void OpenOrder(string id)
        {
            OrderManager.SetOrder(id);
            OrderDetailWindow wnd = new OrderDetailWindow();
            wnd.ShowDialog();
        }

        private void PreviewOrder(string id)
        {
            OrderPreviewWindow wnd = new OrderPreviewWindow(id);
            wnd.ShowDialog();
        }

        /// <summary>
        /// Removes the order's lines first (without recalculating totals), then the order itself.
        /// </summary>
        private void DeleteOrder(string id)
        {
            // A refused confirmation returns before any order state or data is touched.
            if (!MessageHelper.ValidateDelete("Order"))
                return;

            try
            {
                // DeleteOrderPart receives only a line id, so this order is made current first and
                // OrderManager works on it.
                OrderManager.SetOrder(id);
                List<string> lineIds = new List<string>();
                // The ids are gathered into a list before any line is deleted, so the view being
                // walked is not changed by the deletions it leads to.
                foreach (DataRowView line in MasterRepository._OrderPartView.GetAllByOrderId(id))
                {
                    lineIds.Add(line["OrderPartId"].ToString());
                }
                foreach (string lineId in lineIds)
                {
                    OrderManager.DeleteOrderPart(lineId);
                }
                // The stored row and the cached view row are removed in two separate calls, and
                // the list bound to OrderView comes from the cached view.
                MasterRepository._OrderRepository.Delete(id);
                MasterRepository._OrderView.Delete(id);
                // A later open, preview or delete then shows the no-selection message instead of
                // using the deleted id.
                SelectedOrder = null;
            }
            catch (Exception e)
            {
                // Any exception from the steps above is logged with its message and then shown to
                // the user with the order id, and SelectedOrder keeps its value.
                MessageHelper.LogError(MessageHelper.LogLevel.Error, "Order delete failed: " + e.Message);
                MessageHelper.Error("DeleteFailed", "Order", id);
            }
        }
    }
}
