/*
 * Manufacturer picker window that passes itself to ManufacturerSelectWindowViewModel and binds to
 * that view model.
 */
using System.Windows.Controls;
using PartsBin.Configuration;
using PartsBin.ViewModel;


namespace PartsBin.Views
{
	public partial class ManufacturerSelectWindow : MetroWindowBase
	{
        public ManufacturerSelectWindow()
        {
			InitializeComponent();
            ManufacturerSelectWindowViewModel vm = new ManufacturerSelectWindowViewModel(this);
			DataContext = vm;
		}
	}
}
