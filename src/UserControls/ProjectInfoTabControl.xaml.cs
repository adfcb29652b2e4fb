using PartsBin.UserControls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.UserControls
{
    /// <summary>
    /// Interaction logic for ProjectInfoTabControl.xaml
    /// </summary>
    public partial class ProjectInfoTabControl : UserControl
    {
        public ProjectInfoTabControl()
        {
            this.InitializeComponent();
            // A new view model per control instance, reachable afterwards only through
            // DataContext.
            ProjectInfoTabControlViewModel vm = new ProjectInfoTabControlViewModel();
            this.DataContext = vm;
        }
    }
}
