/*
 * Input dialog whose view model receives the window and an id; when the location box loads, it
 * takes the keyboard focus and selects its text.
 */
using PartsBin.ViewModel;
using System.Windows;

namespace PartsBin.Views
{
    /// <summary>
    /// StorageManagementInputWindow.xaml 的交互逻辑
    /// </summary>
    public partial class StorageManagementInputWindow : MetroWindowBase
    {
        public StorageManagementInputWindow(string id)
        {
            InitializeComponent();
            StorageLocationInputWindowViewModel VM = new StorageLocationInputWindowViewModel(this, id);
            this.DataContext = VM;
        }

        private void Location_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting all after focusing lets the first keystroke replace any existing location
            // text instead of appending to it.
            LocationTextbox.Focus();
            LocationTextbox.SelectAll();
        }
    }
}
