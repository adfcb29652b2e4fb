using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Collections.Generic;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Refreshes the current order from an earlier one: every part of the chosen order that the
    /// current order does not hold yet is added with the same count and cost.
    /// </summary>
    public class OrderRefreshWindowViewModel : ViewModelBase
    {
        private DataRowView _selectedOrder;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Order Refresh"; } }

        public OrderRefreshWindow ParentWindow { get; set; }

        public DataView OrderView { get; set; }

        public DataRowView SelectedOrder
        {
            get { return _selectedOrder; }
            set { SetProperty(ref _selectedOrder, value); }
        }

        public RelayCommand OrderRefreshButtonClickCommand { get; set; }

        public OrderRefreshWindowViewModel(OrderRefreshWindow win)
        {
            ParentWindow = win;
            // The orders already held for this session, in a view of this window's pool; reloading
            // them would drop the row of the order being edited.
            OrderView = App.GetView(MasterRepository._OrderView.EntityDataTable);
            OrderView.RowFilter = "OrderId <> " + OrderManager.CurrentOrderId;
            OrderRefreshButtonClickCommand = new RelayCommand(p => ExecuteOrderRefreshButtonClickCommand(p), p => true);
        }

        private void ExecuteOrderRefreshButtonClickCommand(object param)
        {
            if (param.ToString() == "refresh")
            {
                if (SelectedOrder == null)
                {
                    MessageHelper.Information("NoSelectionErrorMsg");
                    return;
                }
                RefreshOrder(SelectedOrder["OrderId"].ToString());
                ParentWindow.DialogResult = true;
            }
            ParentWindow.Close();
        }

        private void RefreshOrder(string sourceId)
        {
            string orderId = OrderManager.CurrentOrderId.ToString();
            // The rows are kept, because the lookups below reuse the view and change its filter.
            List<DataRow> lines = new List<DataRow>();
            foreach (DataRowView line in MasterRepository._OrderPartView.GetAllByOrderId(sourceId))
            {
                lines.Add(line.Row);
            }

            foreach (DataRow line in lines)
            {
                string partId = line["PartId"].ToString();
                if (MasterRepository._OrderPartRepository.GetByOrderIdAndPartId(partId, orderId) != null)
                    continue;

                OrderManager.SetCurrentPart(partId);
                long id = OrderManager.CreateNewOrderPartView();
                DataRowView newLine = MasterRepository._OrderPartView.GetByIdAsDataRowView(id.ToString());
                if (newLine != null)
                {
                    newLine["Count"] = line["Count"];
                    newLine["Cost"] = line["Cost"];
                    newLine["Total"] = line["Total"];
                    OrderManager.UpdateOrderPart(newLine);
                }
            }
        }
    }
}
