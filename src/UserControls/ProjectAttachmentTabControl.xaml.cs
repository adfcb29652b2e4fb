/*
 * Code-behind for a user control that builds a fresh view model and sets it as the binding source.
 */
using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for ProjectAttachmentTabControl.xaml
    /// </summary>
    public partial class ProjectAttachmentTabControl : UserControl
    {
        public ProjectAttachmentTabControl()
        {
            this.InitializeComponent();
            ProjectAttachmentTabControlViewModel vm = new ProjectAttachmentTabControlViewModel();
            this.DataContext = vm;
        }
    }
}
