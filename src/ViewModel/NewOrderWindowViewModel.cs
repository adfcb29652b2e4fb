/*
 * Keeps the order name and the chosen supplier as notifying properties, and one button command
 * branches on its parameter: "supplier", "accept" or "cancel". Any other value does nothing. The
 * supplier comes back through ComponentManager.SelectedSupplier after SupplierSelectWindow closes
 * with true. "accept" checks the name first and then the supplier. Only then does it call the
 * order repository, whose new id is needed for the order view entry.
 */
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// Takes a name and a supplier and creates the order in the table and in the order view.
    /// DialogResult is true only when an order was added.
    /// </summary>
    public class NewOrderWindowViewModel : ViewModelBase
    {
        private string _orderName;
        private DataRowView _supplier;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - New Order"; } }

        public NewOrderWindow ParentWindow { get; set; }

        public string OrderName
        {
            get { return _orderName; }
            set { SetProperty(ref _orderName, value); }
        }

        public DataRowView Supplier
        {
            get { return _supplier; }
            set { SetProperty(ref _supplier, value); }
        }

        public RelayCommand NewOrderButtonClickCommand { get; set; }

        public NewOrderWindowViewModel(NewOrderWindow win)
        {
            ParentWindow = win;
            NewOrderButtonClickCommand = new RelayCommand(p => ExecuteNewOrderButtonClickCommand(p), p => true);
        }

        private void ExecuteNewOrderButtonClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "supplier":
                    SupplierSelectWindow wnd = new SupplierSelectWindow();
                    // The supplier is taken only on a confirmed selection, so cancelling the
                    // picker keeps any supplier chosen earlier.
                    if (wnd.ShowDialog() == true)
                    {
                        Supplier = ComponentManager.SelectedSupplier;
                    }
                    break;

                case "accept":
                    // A name made only of spaces counts as missing, and the window stays open for
                    // input.
                    if (string.IsNullOrWhiteSpace(OrderName))
                    {
                        MessageHelper.Information("AdditionalData", "Name");
                        return;
                    }
                    if (Supplier == null)
                    {
                        MessageHelper.Information("AdditionalData", "Supplier");
                        return;
                    }
                    // The repository add comes first because it yields the id; 0 marks a failed
                    // add.
                    long orderId = MasterRepository._OrderRepository.AddNew(OrderName, Supplier);
                    // A failed add has already been reported; the window stays open.
                    if (orderId == 0)
                        return;
                    // The view entry gets the same id as text, so it refers to the row just
                    // stored.
                    MasterRepository._OrderView.AddNew(orderId.ToString(), OrderName, Supplier);
                    ParentWindow.DialogResult = true;
                    ParentWindow.Close();
                    break;

                case "cancel":
                    ParentWindow.DialogResult = false;
                    ParentWindow.Close();
                    break;
            }
        }
    }
}
