/*
 * Binds the order status list and the current order's status to the order info tab. The toolbar
 * command's "save" passes the chosen status to OrderManager.UpdateOrder. "cancel" undoes unsaved
 * edits to the order row and selects the saved status again.
 */
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// Edits the fields and the status of OrderManager.CurrentOrder in place; "save" writes them
    /// through OrderManager.UpdateOrder, which also recomputes the totals.
    /// </summary>
    public class OrderInfoTabControlViewModel : ViewModelBase
    {
        private DataRowView _selectedStatus;

        public DataRowView CurrentOrder { get; set; }

        public DataView StatusView { get; set; }

        public DataRowView SelectedStatus
        {
            get { return _selectedStatus; }
            // SetProperty is used so the bound status selector follows when cancel selects the
            // status again.
            set { SetProperty(ref _selectedStatus, value); }
        }

        public RelayCommand OrderInfoTabToolbarClickCommand { get; set; }

        public OrderInfoTabControlViewModel()
        {
            CurrentOrder = OrderManager.CurrentOrder;
            StatusView = MasterRepository._OrderStatusRepository.GetAllAsView();
            // OrderManager.CurrentOrder must be set before construction, since its OrderStatusId
            // is read here.
            SelectedStatus = MasterRepository._OrderStatusRepository.GetByIdAsDataRowView(CurrentOrder["OrderStatusId"].ToString());
            OrderInfoTabToolbarClickCommand = new RelayCommand(p => ExecuteOrderInfoTabToolbarClickCommand(p), p => true);
        }

        private void ExecuteOrderInfoTabToolbarClickCommand(object param)
        {
            // Parameters other than "save" and "cancel" do nothing.
            switch (param.ToString())
            {
                case "save":
                    OrderManager.UpdateOrder(SelectedStatus);
                    break;

                case "cancel":
                    // RejectChanges restores the row's saved values, so the status must be looked
                    // up again from the restored OrderStatusId.
                    CurrentOrder.Row.RejectChanges();
                    SelectedStatus = MasterRepository._OrderStatusRepository.GetByIdAsDataRowView(CurrentOrder["OrderStatusId"].ToString());
                    break;
            }
        }
    }
}
