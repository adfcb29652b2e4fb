/*
 * Code-behind that builds the order part input window, then creates an
 * OrderPartInputWindowViewModel holding a reference to this window and sets it as the DataContext
 * for the XAML bindings.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using log4net;
using System.Windows;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for OrderPartInputWindow.xaml
    /// </summary>
    public partial class OrderPartInputWindow : MetroWindowBase
    {
        

        public OrderPartInputWindow()
        {
            InitializeComponent();
            OrderPartInputWindowViewModel opivm = new OrderPartInputWindowViewModel(this);
            this.DataContext = opivm;

        }
        
    }
}
