/*
 * Code-behind for the part pricing input window; it builds the view and binds it to a view model
 * that also stays reachable from outside.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using log4net;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for PartPricingInputWindow.xaml
    /// </summary>
    public partial class PartPricingInputWindow : MetroWindowBase
    {
        /// <summary>
        /// Public, so code holding the window can read or replace its view model; replacing it does
        /// not change the DataContext.
        /// </summary>
        public PartPricingInputWindowViewModel VM { get; set; }
        

        public PartPricingInputWindow()
        {
            InitializeComponent();
            VM = new PartPricingInputWindowViewModel(this);
            this.DataContext = VM;
        }
    }
}
