/*
 * Location picker window. Its view model is given the window, exposed as VM and used as the
 * DataContext. SelectedLocation is a plain settable DataRowView that stays null until something
 * assigns it.
 */
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using PartsBin.Configuration;
using log4net;
using PartsBin.Helpers;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;

namespace PartsBin.Views
{
	/// <summary>
	/// Interaction logic for LocationSelectionWindow.xaml
	/// </summary>
	public partial class LocationSelectionWindow : MetroWindowBase
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		public LocationSelectionWindowViewModel VM { get; set; }

		public DataRowView SelectedLocation { get; set; }
		
		public LocationSelectionWindow()
		{
			InitializeComponent();
			VM = new LocationSelectionWindowViewModel(this);
			DataContext = VM;
		}
		


	}
}
