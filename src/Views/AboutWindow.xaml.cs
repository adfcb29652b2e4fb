/*
 * Shows the About content by binding the window to a new AboutViewModel, which is created after
 * InitializeComponent and set as the DataContext.
 */
using MahApps.Metro.Controls;
using PartsBin.ViewModel;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : MetroWindowBase
    {
        public AboutWindow()
        {
            InitializeComponent();
            AboutViewModel AboutViewModel = new AboutViewModel();
            this.DataContext = AboutViewModel;
        }
    }
}
