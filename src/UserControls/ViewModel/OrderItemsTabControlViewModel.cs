/*
 * Turns the lines of the order held in OrderManager.CurrentOrderId into a grid view and sends
 * toolbar and double-click commands through one dispatcher that chooses its action by a string
 * parameter. Adding parts goes through a picker dialog, and the chosen part id is read back from
 * OrderManager or ComponentManager. Edit and delete work on SelectedOrderPart and need a row to be
 * selected. Every path that does not return early ends by reloading the view.
 */
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// The lines of OrderManager.CurrentOrder: add (any part or a low-stock one), edit, remove,
    /// receive and refresh the part prices from them. The order totals follow through OrderManager.
    /// </summary>
    public class OrderItemsTabControlViewModel : ViewModelBase
    {
        private DataView _orderPartView;
        private DataRowView _selectedOrderPart;

        public DataView OrderPartView
        {
            get { return _orderPartView; }
            set { SetProperty(ref _orderPartView, value); }
        }

        public DataRowView SelectedOrderPart
        {
            get { return _selectedOrderPart; }
            set { SetProperty(ref _selectedOrderPart, value); }
        }

        public RelayCommand OrderItemsToolbarClickCommand { get; set; }
        public RelayCommand OrderItemDoubleClickCommand { get; set; }

        public OrderItemsTabControlViewModel()
        {
            // The view is read for whatever order is current in OrderManager at construction, so
            // that order must be set before this view model is built.
            LoadOrderParts();
            OrderItemsToolbarClickCommand = new RelayCommand(p => ExecuteOrderItemsToolbarClickCommand(p), p => true);
            // The double-click ignores its parameter and goes down the edit path, so it works on
            // SelectedOrderPart.
            OrderItemDoubleClickCommand = new RelayCommand(p => ExecuteOrderItemsToolbarClickCommand("edit"), p => true);
        }

        private void ExecuteOrderItemsToolbarClickCommand(object param)
        {
            // A parameter that matches no case runs nothing and only reloads the view at the end.
            switch (param.ToString())
            {
                case "add":
                    PartSelectionWindow partWindow = new PartSelectionWindow();
                    if (partWindow.ShowDialog() == true)
                        AddOrderPart(OrderManager.CurrentPart["PartId"].ToString());
                    break;

                case "alert":
                    AlertSelectWindow alertWindow = new AlertSelectWindow();
                    if (alertWindow.ShowDialog() == true)
                        AddOrderPart(ComponentManager.CurrentAlertPart["PartId"].ToString());
                    break;

                case "edit":
                    if (SelectedOrderPart == null)
                    {
                        MessageHelper.Information("NoSelectionErrorMsg");
                        // Returning here also skips the reload at the end of the method.
                        return;
                    }
                    // The line is passed to the input window through OrderManager rather than as a
                    // constructor argument.
                    OrderManager.CurrentOrderPart = SelectedOrderPart;
                    OrderPartInputWindow inputWindow = new OrderPartInputWindow();
                    inputWindow.ShowDialog();
                    break;

                case "delete":
                    if (SelectedOrderPart == null)
                    {
                        MessageHelper.Information("NoSelectionErrorMsg");
                        return;
                    }
                    if (!MessageHelper.ValidateDelete("Order Part"))
                        return;
                    OrderManager.DeleteOrderPart(SelectedOrderPart["OrderPartId"].ToString(), true);
                    break;

                case "process":
                    ProcessOrderPartsWindow processWindow = new ProcessOrderPartsWindow();
                    processWindow.ShowDialog();
                    break;

                case "refresh":
                    OrderRefreshWindow refreshWindow = new OrderRefreshWindow();
                    refreshWindow.ShowDialog();
                    break;
            }
            // Runs after each case, including a cancelled dialog or a duplicate part refused by
            // AddOrderPart.
            LoadOrderParts();
        }

        /// <summary>
        /// A part already on the order is refused.
        /// </summary>
        public void AddOrderPart(string partId)
        {
            // The check looks for this part id within the current order, before any OrderManager
            // state is changed.
            if (MasterRepository._OrderPartView.GetByOrderAndPartId(OrderManager.CurrentOrderId.ToString(), partId) != null)
            {
                MessageHelper.Information("ObjectDuplicate", "Name");
                return;
            }
            // CreateNewOrderPartView takes no part id, so the part must be set in OrderManager
            // first.
            OrderManager.SetCurrentPart(partId);
            OrderManager.CreateNewOrderPartView();
        }

        /// <summary>
        /// The lookups above share this view and change its filter, so it is set back each time.
        /// </summary>
        private void LoadOrderParts()
        {
            OrderPartView = MasterRepository._OrderPartView.GetAllByOrderId(OrderManager.CurrentOrderId.ToString());
        }
    }
}
