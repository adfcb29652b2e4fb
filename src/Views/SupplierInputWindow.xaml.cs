/*
 * Input dialog that passes itself and the given id to SupplierInputWindowViewModel and binds to
 * it.
 */
using PartsBin.ViewModel;
using System.Windows;

namespace PartsBin.Views
{
    /// <summary>
    /// SupplierInputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierInputWindow : MetroWindowBase
    {
        public SupplierInputWindow(string id)
        {
            InitializeComponent();
            SupplierInputWindowViewModel VM = new SupplierInputWindowViewModel(this,id);
            this.DataContext = VM;
        }
    }
}
