/*
 * Code-behind for a user control that keeps the view model passed in by its container and binds to
 * a separate view model of its own.
 */
using PartsBin.UserControls.ViewModel;
using PartsBin.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for OrderInfoTabControl.xaml
    /// </summary>
    public partial class OrderInfoTabControl : UserControl
    {
        public OrderDetailWindowViewModel ContainerViewModel { get; set; }

        public OrderInfoTabControl(OrderDetailWindowViewModel vm)
        {
            this.InitializeComponent();
            // This view model is only stored in ContainerViewModel; the bindings use infoVM
            // instead.
            this.ContainerViewModel = vm;
            OrderInfoTabControlViewModel infoVM = new OrderInfoTabControlViewModel();
            this.DataContext = infoVM;
        }
    }
}
