/*
 * Code-behind that builds the project preview window, then creates a ProjectPreviewWindowViewModel
 * given this window and sets it as the DataContext.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ProjectPreviewWindow.xaml
    /// </summary>
    public partial class ProjectPreviewWindow : MetroWindowBase
    {


        public ProjectPreviewWindow()
        {
            InitializeComponent();
            ProjectPreviewWindowViewModel vm = new ProjectPreviewWindowViewModel(this);
            this.DataContext = vm;
        }
    }
}
