/*
 * Code-behind that creates a ProjectWindowViewModel with no arguments and sets it as the window's
 * binding source.
 */
using MahApps.Metro.Controls;
using PartsBin.Helpers;
using System.Windows;
using PartsBin.ViewModel;

namespace PartsBin.Views
{
    /// <summary>
    /// ProjectWindow.xaml 的交互逻辑
    /// </summary>
    public partial class ProjectWindow : MetroWindowBase
    {
        public ProjectWindow()
        {
            InitializeComponent();
            ProjectWindowViewModel vm = new ProjectWindowViewModel();
            this.DataContext = vm;
        }
    }
}
