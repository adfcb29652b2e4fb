/*
 * Code-behind for the project input window; it binds a view model given this window, exposes that
 * view model publicly, and on load readies the title field for typing.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ProjectInputWindow.xaml
    /// </summary>
    public partial class ProjectInputWindow : MetroWindowBase
    {


        /// <summary>
        /// Public so code that opens the window can reach the view model it is bound to.
        /// </summary>
        public ProjectInputWindowViewModel ProjectViewModel { get; set; }
        public ProjectInputWindow()
        {
            InitializeComponent();
            ProjectViewModel = new ProjectInputWindowViewModel(this);
            this.DataContext = ProjectViewModel;
        }

        /// <summary>
        /// Selecting all the title text on load makes the first keystroke replace whatever the box
        /// already holds.
        /// </summary>
        private void ProjectInputWindow_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            TitleTextbox.Focus();
            TitleTextbox.SelectAll();
        }
    }
}
