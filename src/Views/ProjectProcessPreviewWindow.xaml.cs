/*
 * Code-behind for a preview window that hands the window itself and the data row it was opened for
 * to ProjectProcessPreviewWindowViewModel, which becomes the binding source for the XAML.
 */
using System.Windows.Controls;
using PartsBin.Repository;
using PartsBin.Helpers;
using PartsBin.ViewModel;
using PartsBin.Managers;
using System.Data;

namespace PartsBin.Views
{
    /// <summary>
    /// ProjectProcessPreviewWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectProcessPreviewWindow : MetroWindowBase
    {
        public ProjectProcessPreviewWindow(DataRowView row)
        {
            InitializeComponent();
            // The view model gets a reference to this window along with the row.
            ProjectProcessPreviewWindowViewModel VM = new ProjectProcessPreviewWindowViewModel(this,row);
            this.DataContext = VM;
        }
    }
}
