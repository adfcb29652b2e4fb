/*
 * Dialog for entering a manufacturer name, bound to itself. Its one command closes the dialog with
 * DialogResult false on "cancel", or true once a name is present.
 */
using System.Windows;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.ViewModel.Commands;

namespace PartsBin.Views
{
	public partial class ManufacturerInputWindow : MetroWindowBase
	{
		// A dependency property, so a name set after the window is built (edit) shows in the box.
		public string ManufacturerName { get => (string)GetValue(ManufacturerNameProperty); set => SetValue(ManufacturerNameProperty, value); }
		public static readonly DependencyProperty ManufacturerNameProperty = DependencyProperty.Register("ManufacturerName", typeof(string), typeof(ManufacturerInputWindow));

		public string Version => "PartsBin " + ConfigMgr.Instance.Version + " - External  Applications";

		public RelayCommand ManufacturerInputButtonClickCommand { get; set; }

		public ManufacturerInputWindow()
		{
			InitializeComponent();

			// The can-execute delegate returns true, so the buttons are always enabled.
			ManufacturerInputButtonClickCommand = new RelayCommand(p => ExecuteManufacturerInputButtonClickCommand(p), p => true);
			DataContext = this;
		}

		void ExecuteManufacturerInputButtonClickCommand(object param)
		{
			// Any parameter other than "cancel" counts as confirm. An empty or null name keeps the
			// dialog open and shows an information message.
			if (param.ToString() == "cancel")
			{
				DialogResult = false;
				Close();
			}
			else
            {
				if (string.IsNullOrEmpty(ManufacturerName))
				{
					MessageHelper.Information("NoSelectionErrorMsg");
				}
				else
				{
					DialogResult = true;
					Close();
				}

			}

		}
	}
}
