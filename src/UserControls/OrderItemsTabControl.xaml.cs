/*
 * Code-behind for a user control that builds a fresh view model and uses it as the binding source.
 */
using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for OrderItemsTabControl.xaml
    /// </summary>
    public partial class OrderItemsTabControl : UserControl
    {
        public OrderItemsTabControl()
        {
            this.InitializeComponent();
            OrderItemsTabControlViewModel vm = new OrderItemsTabControlViewModel();
            this.DataContext = vm;
        }
    }
}
