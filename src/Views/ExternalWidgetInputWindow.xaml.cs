/*
 * Builds the input window for the given row. The window and the row both go to
 * ExternalWidgetInputWindowViewModel, which becomes the DataContext. The window does not keep the
 * row itself.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;

namespace PartsBin.Views
{
    /// <summary>
    /// Interaction logic for ExternalWidgetInputWindow.xaml
    /// </summary>
    public partial class ExternalWidgetInputWindow : MetroWindowBase
    {
        public ExternalWidgetInputWindow(DataRowView row)
        {
            InitializeComponent();

            ExternalWidgetInputWindowViewModel vm = new ExternalWidgetInputWindowViewModel(this, row);
            DataContext = vm;
        }

	}
}
