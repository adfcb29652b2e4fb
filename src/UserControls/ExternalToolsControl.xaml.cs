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
    /// Interaction logic for ExternalToolsControl.xaml
    /// </summary>
    public partial class ExternalToolsControl : UserControl
    {
        public ExternalToolsControlViewModel VM { get; set; }

        public ExternalToolsControl()
        {
            // In the designer the constructor returns before InitializeComponent, so no view model
            // is made.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            this.InitializeComponent();
            this.VM = new ExternalToolsControlViewModel();
            this.DataContext = this.VM;
        }
    }
}
