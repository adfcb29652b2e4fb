/*
 * Code-behind for a user control whose bindings read a view model it creates itself.
 */
using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for PartPricingTabControl.xaml
    /// </summary>
    public partial class PartPricingTabControl : UserControl
    {
        public PartPricingTabControl()
        {
            this.InitializeComponent();

            // No field or property holds this view model besides DataContext.
            this.DataContext = new PartPricingTabControlViewModel();
        }
    }
}
