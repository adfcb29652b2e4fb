/*
 * Code-behind for previewing one order, where the order to show is chosen by the caller through
 * the constructor.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for OrderPreviewWindow.xaml
    /// </summary>
    public partial class OrderPreviewWindow : MetroWindowBase
    {


        public OrderPreviewWindow(string orderId)
        {
            InitializeComponent();
            // The orderId is handed straight to the view model, and the window keeps no copy of
            // its own.
            OrderPreviewWindowViewModel vm = new OrderPreviewWindowViewModel(this, orderId);
            this.DataContext = vm;
        }
    }
}
