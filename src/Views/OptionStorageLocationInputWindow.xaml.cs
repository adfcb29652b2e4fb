/*
 * Storage location input window whose view model is built from the window and the given id string.
 * The view model is exposed through the public VM property as well as the DataContext.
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
	/// Interaction logic for OptionStorageLocationInputWindow.xaml
	/// </summary>
	public partial class OptionStorageLocationInputWindow : MetroWindowBase
	{
		public OptionStorageLocationInputWindowViewModel VM { get; set; }
		
		public OptionStorageLocationInputWindow(string id)
		{
			InitializeComponent();

			VM = new OptionStorageLocationInputWindowViewModel(this, id);
			DataContext = VM;
		}


	}
}
