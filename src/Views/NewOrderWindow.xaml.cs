/*
 * New order dialog bound to a NewOrderWindowViewModel that is given the window. On load, the order
 * name box gets focus with its text selected, so typing replaces it.
 */
using System.Windows;
using System.Windows.Controls;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;

namespace PartsBin.Views
{
	/// <summary>
	/// Interaction logic for NewOrderWindow.xaml
	/// </summary>
	public partial class NewOrderWindow : MetroWindowBase
	{
		public NewOrderWindow()
		{
			InitializeComponent();
			NewOrderWindowViewModel vm = new NewOrderWindowViewModel(this);
			DataContext = vm;
		}
		void NewOrderWindow_Loaded(object sender, RoutedEventArgs e)
		{
			OrderNameTextbox.Focus();
			OrderNameTextbox.SelectAll();
		}
	}
}
