/*
 * Code-behind for a user control that, outside the designer, builds its own view model, keeps it
 * in VM and makes it the binding source.
 */
using PartsBin.UserControls.ViewModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for ExternalAppsControl.xaml
    /// </summary>
    public partial class ExternalAppsControl : UserControl
    {
        public ExternalAppsControlViewModel VM { get; set; }

        public ExternalAppsControl()
        {
            // In the designer the constructor returns before InitializeComponent, so VM stays
            // null.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.InitializeComponent();
            this.VM = new ExternalAppsControlViewModel();
            this.DataContext = this.VM;
        }
    }
}
