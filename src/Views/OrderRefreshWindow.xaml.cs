/*
 * Code-behind that builds the order refresh window, then creates an OrderRefreshWindowViewModel
 * given this window and sets that view model as the DataContext, so the XAML bindings read from
 * it.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using System.Windows;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for OrderRefreshWindow.xaml
    /// </summary>
    public partial class OrderRefreshWindow : MetroWindowBase
    {

        
        public OrderRefreshWindow()
        {
            InitializeComponent();
            OrderRefreshWindowViewModel vm = new OrderRefreshWindowViewModel(this);
            this.DataContext = vm;
        }
    }
}
