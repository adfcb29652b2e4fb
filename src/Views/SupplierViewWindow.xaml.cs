/*
 * Supplier list window that creates a SupplierViewModel and makes it the binding source. The class
 * logger is declared here but not used by this code.
 */
using log4net;
using MahApps.Metro.Controls;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace PartsBin.Views
{
    /// <summary>
    /// SupplierViewWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SupplierViewWindow : MetroWindowBase
    {
        private static readonly ILog log =
        LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public SupplierViewWindow()
        {
            InitializeComponent();
            SupplierViewModel VM = new SupplierViewModel();
            this.DataContext = VM;
        }
    }
}
