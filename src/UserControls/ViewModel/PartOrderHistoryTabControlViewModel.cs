using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System.Data;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// Backs the order history tab of a part, listing the order lines that hold the current part
    /// and opening a chosen order.
    /// </summary>
    public class PartOrderHistoryTabControlViewModel : ViewModelBase
    {
        public DataView PartOrderHistoryView { get; set; }

        public DataRowView SelectedItem { get; set; }

        public RelayCommand PartOrderHistoryTabToolbarClickCommand { get; set; }

        public PartOrderHistoryTabControlViewModel()
        {
            PartOrderHistoryView = MasterRepository._PartOrderHistoryView.GetAllOrderPartHistoryForPartByPartId(ComponentManager.CurrentComponentId);
            PartOrderHistoryTabToolbarClickCommand = new RelayCommand(p => this.ExecutePartOrderHistoryTabToolbarClickCommand(p), p => true);
        }

        #region Execution
        void ExecutePartOrderHistoryTabToolbarClickCommand(object param)
        {
            if (SelectedItem == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            // The order is set before either window opens, because both work on the order the
            // manager holds. Any parameter other than "edit" opens the preview.
            string orderId = SelectedItem.Row["OrderId"].ToString();
            OrderManager.SetOrder(orderId);
            if (param.ToString() == "edit")
            {
                PartsBin.Views.OrderDetailWindow wnd = new PartsBin.Views.OrderDetailWindow();
                wnd.ShowDialog();
            }
            else
            {
                PartsBin.Views.OrderPreviewWindow wnd = new PartsBin.Views.OrderPreviewWindow(orderId);
                wnd.ShowDialog();
            }
        }
        #endregion
    }
}
