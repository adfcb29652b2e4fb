/*
 * Code-behind for a user control that builds a fresh view model and uses it as the binding source.
 */
using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for ProjectBomTabControl.xaml
    /// </summary>
    public partial class ProjectBomTabControl : UserControl
    {
        public ProjectBomTabControl()
        {
            this.InitializeComponent();
            ProjectBomTabControlViewModel vm = new ProjectBomTabControlViewModel();
            this.DataContext = vm;
        }
    }
}
