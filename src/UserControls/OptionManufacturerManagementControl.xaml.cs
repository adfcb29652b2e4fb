/*
 * Code-behind for a user control that builds a view model and sets it as the control's binding
 * source.
 */
using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for OptionManufacturerManagementControl.xaml
    /// </summary>
    public partial class OptionManufacturerManagementControl : UserControl
    {
        public OptionManufacturerManagementControl()
        {
            this.InitializeComponent();
            // No property holds the view model, so other code reaches it only through DataContext.
            OptionManufacturerManagementControlViewModel vm = new OptionManufacturerManagementControlViewModel();
            this.DataContext = vm;
        }
    }
}
