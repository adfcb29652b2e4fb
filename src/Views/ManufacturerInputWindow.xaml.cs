using System.Windows;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.ViewModel.Commands;

namespace PartsBin.Views
{
	public partial class ManufacturerInputWindow : MetroWindowBase
	{
		public string ManufacturerName { get => _manName; set => _manName = value; }
		private string _manName;

		public string Version => "PartsBin " + ConfigMgr.Instance.Version + " - External  Applications";

		public RelayCommand ManufacturerInputButtonClickCommand { get; set; }

		public ManufacturerInputWindow()
		{
			InitializeComponent();
			DataContext = this;

			ManufacturerInputButtonClickCommand = new RelayCommand(p => ExecuteManufacturerInputButtonClickCommand(p), p => true);
		}

		/// <summary>
		/// "cancel" closes with a false result. Any other parameter closes with true, but only when
		/// a name was entered.
		/// </summary>
		void ExecuteManufacturerInputButtonClickCommand(object param)
		{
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
