/*
 * Code-behind for a user control that builds a fresh view model and uses it as the binding source.
 */
using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for OrderHistoryTabControl.xaml
    /// </summary>
    public partial class OrderHistoryTabControl : UserControl
    {
        public OrderHistoryTabControl()
        {
            this.InitializeComponent();
            OrderHistoryTabControlViewModel vm = new OrderHistoryTabControlViewModel();
            this.DataContext = vm;
        }
    }
}
