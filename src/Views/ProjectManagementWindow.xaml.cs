/*
 * Code-behind that builds the project management window, then creates a
 * ProjectManagementWindowViewModel given this window and sets it as the DataContext.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ProjectManagementWindow.xaml
    /// </summary>
    public partial class ProjectManagementWindow : MetroWindowBase
    {


        public ProjectManagementWindow()
        {
            InitializeComponent();
            ProjectManagementWindowViewModel vm = new ProjectManagementWindowViewModel(this);
            this.DataContext = vm;
        }
    }
}
