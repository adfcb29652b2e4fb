using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for picking a storage location. The choice is left in the window's
    /// SelectedLocation, with DialogResult true.
    /// </summary>
    public class LocationSelectionWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Location Select"; } }

        public LocationSelectionWindow ParentWindow { get; set; }

        public DataView LocationView { get; set; }

        public DataRowView SelectedLocation { get; set; }

        public RelayCommand LocationSelectButtonClickCommand { get; set; }

        public LocationSelectionWindowViewModel(LocationSelectionWindow win)
        {
            ParentWindow = win;
            LocationView = MasterRepository._StorageLocation.GetAllAsView();
            LocationSelectButtonClickCommand = new RelayCommand(p => this.ExecuteClickCommand(p), p => true);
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

            if (SelectedLocation == null)
            {
                MessageHelper.Information("NoSelectionErrorMsg");
                return;
            }

            ParentWindow.SelectedLocation = SelectedLocation;
            ParentWindow.DialogResult = true;
            ParentWindow.Close();
        }
    }
}
