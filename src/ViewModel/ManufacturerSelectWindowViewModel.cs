using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for picking a manufacturer. The choice goes back through
    /// ComponentManager.SelectedManufacturer, cleared when the window opens, since the caller applies
    /// any value it finds there (also after closing with the title bar).
    /// </summary>
    public class ManufacturerSelectWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Manufacturer Select"; } }

        public ManufacturerSelectWindow ParentWindow { get; set; }

        public DataView ManufacturerView { get; set; }

        public DataRowView SelectedManufacturer { get; set; }

        public RelayCommand ManufacturerSelectButtonClickCommand { get; set; }

        public ManufacturerSelectWindowViewModel(ManufacturerSelectWindow win)
        {
            ParentWindow = win;
            ComponentManager.SelectedManufacturer = null;
            ManufacturerView = MasterRepository._Manufacturer.GetAllAsView();
            ManufacturerSelectButtonClickCommand = new RelayCommand(p => this.ExecuteClickCommand(p), p => true);
        }

        /// <summary>
        /// "cancel" closes with DialogResult false; anything else needs a selection, and without
        /// one the window stays open.
        /// </summary>
        private void ExecuteClickCommand(object param)
        {
            if (param.ToString() == "cancel")
            {
                ParentWindow.DialogResult = false;
                ParentWindow.Close();
                return;
            }

            if (SelectedManufacturer == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            ComponentManager.SelectedManufacturer = SelectedManufacturer;
            ParentWindow.DialogResult = true;
            ParentWindow.Close();
        }
    }
}
