/*
 * Code-behind for a user control that builds a fresh view model and makes it the binding source.
 */
using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for ProjectHistoryTabControl.xaml
    /// </summary>
    public partial class ProjectHistoryTabControl : UserControl
    {
        public ProjectHistoryTabControl()
        {
            this.InitializeComponent();
            ProjectHistoryTabControlViewModel vm = new ProjectHistoryTabControlViewModel();
            this.DataContext = vm;
        }
    }
}
