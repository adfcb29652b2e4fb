/*
 * Code-behind that builds the project parts processing window, then creates a
 * ProcessProjectPartsWindowViewModel given this window and sets it as the DataContext for its
 * bindings.
 */
using PartsBin.Model;
using PartsBin.ViewModel;
using System.Windows;
using log4net;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ProcessProjectPartsWindow.xaml
    /// </summary>
    public partial class ProcessProjectPartsWindow : MetroWindowBase
    {

        
        public ProcessProjectPartsWindow()
        {
            InitializeComponent();
            ProcessProjectPartsWindowViewModel vm = new ProcessProjectPartsWindowViewModel(this);
            this.DataContext = vm;
        }
        
    }
}
