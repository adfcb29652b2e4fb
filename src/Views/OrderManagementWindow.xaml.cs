/*
 * Code-behind for the order management window that builds the XAML components and binds the window
 * to a view model that is given this window.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for OrderManagementWindow.xaml
    /// </summary>
    public partial class OrderManagementWindow : MetroWindowBase
    {


        public OrderManagementWindow()
        {
            InitializeComponent();

            // The view model is created only after InitializeComponent, so the window it receives
            // is already built.
            OrderManagementWindowViewModel omwvm = new OrderManagementWindowViewModel(this);
            this.DataContext = omwvm;
        }
    }
}
