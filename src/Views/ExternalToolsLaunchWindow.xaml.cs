/*
 * Builds the launch window and binds it to an ExternalToolsLaunchWindowViewModel, which is given
 * the window itself.
 */
using System.Windows.Controls;
using PartsBin.Configuration;
using PartsBin.ViewModel;

namespace PartsBin.Views
{
    public partial class ExternalToolsLaunchWindow : MetroWindowBase
    {
        public ExternalToolsLaunchWindow()
        {
            InitializeComponent();
            ExternalToolsLaunchWindowViewModel vm = new ExternalToolsLaunchWindowViewModel(this);
            DataContext = vm;
        }
    }
}
