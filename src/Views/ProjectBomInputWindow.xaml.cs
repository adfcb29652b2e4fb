/*
 * Code-behind for the project BOM input window: it binds a view model created with this window,
 * and when the window loads it puts the cursor in the name field.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using System.Windows;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ProjectBomInputWindow.xaml
    /// </summary>
    public partial class ProjectBomInputWindow : MetroWindowBase
    {


        public ProjectBomInputWindow()
        {
            InitializeComponent();
            ProjectBomInputWindowViewModel pbivm = new ProjectBomInputWindowViewModel(this);
            this.DataContext = pbivm;
        }

        /// <summary>
        /// Focusing and selecting all the text on load lets the user type a name at once, replacing
        /// any text already in the box.
        /// </summary>
        private void ProjectBOMWindow_Loaded(object sender, RoutedEventArgs e)
        {
            NameTextbox.Focus();
            NameTextbox.SelectAll();
        }
    }
}
