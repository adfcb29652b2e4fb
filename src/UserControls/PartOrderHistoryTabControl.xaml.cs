/*
 * Code-behind for a user control that builds its view model, keeps it in VM and makes it the
 * binding source.
 */
using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for PartOrderHistoryTabControl.xaml
    /// </summary>
    public partial class PartOrderHistoryTabControl : UserControl
    {
        public PartOrderHistoryTabControlViewModel VM { get; set; }

        public PartOrderHistoryTabControl()
        {
            this.InitializeComponent();

            this.VM = new PartOrderHistoryTabControlViewModel();

            // DataContext and VM refer to the same instance until VM is reassigned.
            this.DataContext = this.VM;
        }
    }
}
