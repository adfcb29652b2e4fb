using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Lists the unprocessed lines of the current order; the checked ones are received into stock
    /// by OrderManager.ProcessOrderParts.
    /// </summary>
    public class ProcessOrderPartsWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Receive Order Parts"; } }

        public ProcessOrderPartsWindow ParentWindow { get; set; }

        public DataView OrderPartView { get; set; }

        public RelayCommand ProcessOrderPartsButtonClickCommand { get; set; }

        public ProcessOrderPartsWindowViewModel(ProcessOrderPartsWindow win)
        {
            ParentWindow = win;
            OrderPartView = MasterRepository._OrderPartView.GetAllUnprocessedByOrderId(OrderManager.CurrentOrderId.ToString());
            ProcessOrderPartsButtonClickCommand = new RelayCommand(p => ExecuteProcessOrderPartsButtonClickCommand(p), p => true);
        }

        private void ExecuteProcessOrderPartsButtonClickCommand(object param)
        {
            if (param.ToString() == "process")
            {
                OrderManager.ProcessOrderParts(OrderPartView);
                ParentWindow.ProcessCompleted = true;
            }
            ParentWindow.Close();
        }

        /// <summary>
        /// Run as the window closes, however it is closed: ProcessOrderParts takes every checked
        /// line of the table, so no check is left behind.
        /// </summary>
        public void ClearChecks()
        {
            foreach (DataRowView line in OrderPartView)
            {
                line["IsChecked"] = false;
            }
        }
    }
}
