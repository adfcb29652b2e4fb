/*
 * Code-behind for a user control that builds a fresh view model and uses it as the binding source.
 */
using System.Windows;
using System.Windows.Controls;
using PartsBin.UserControls.ViewModel;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for ProjectPartHistoryTabControl.xaml
    /// </summary>
    public partial class ProjectPartHistoryTabControl : UserControl
    {
        public ProjectPartHistoryTabControl()
        {
            this.InitializeComponent();
            ProjectPartHistoryTabControlViewModel vm = new ProjectPartHistoryTabControlViewModel();
            this.DataContext = vm;
        }
    }
}
