/*
 * Code-behind that builds the order detail window, then passes the window itself to a new
 * OrderDetailWindowViewModel and sets that view model as the DataContext.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for OrderDetailWindow.xaml
    /// </summary>
    public partial class OrderDetailWindow : MetroWindowBase
    {


        public OrderDetailWindow()
        {
            InitializeComponent();
            OrderDetailWindowViewModel odwvm = new OrderDetailWindowViewModel(this);
            this.DataContext = odwvm;
        }
    }
}
