/*
 * Main storage management window. Its code-behind only creates a StorageManagementViewModel and
 * makes it the binding source, so that view model holds the window's behaviour. A class logger is
 * also declared here.
 */
using log4net;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using PartsBin.Repository;
using static PartsBin.ViewModel.StorageManagementViewModel;
namespace PartsBin.Views
{
    /// <summary>
    /// StorageManagementWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StorageManagementWindow : MetroWindowBase
    {
        private static readonly ILog log =
        LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public StorageManagementWindow()
        {
            InitializeComponent();
            StorageManagementViewModel VM = new StorageManagementViewModel();
            this.DataContext = VM;
        }

    }
}
