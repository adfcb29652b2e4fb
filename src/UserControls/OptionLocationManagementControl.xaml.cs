/*
 * Code-behind for a user control that builds its view model, keeps it in VM and makes it the
 * binding source.
 */
using System.Windows;
using System.Windows.Controls;
using PartsBin.UserControls.ViewModel;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for OptionLocationManagementControl.xaml
    /// </summary>
    public partial class OptionLocationManagementControl : UserControl
    {
        /// <summary>
        /// Assigning VM later does not change DataContext, so the bindings keep using the first
        /// instance.
        /// </summary>
        public OptionLocationManagementControlViewModel VM { get; set; }

        public OptionLocationManagementControl()
        {
            this.InitializeComponent();
            this.VM = new OptionLocationManagementControlViewModel();
            this.DataContext = this.VM;
        }
    }
}
