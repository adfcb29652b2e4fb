/*
 * Backs the window that adds or edits a storage location. A non-null id puts it in edit mode, and
 * the constructor prefills Location and Description from the stored row. The toolbar command saves
 * through the repository only for the "save" parameter; any other parameter just closes the
 * window.
 */
using PartsBin.Configuration;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    public class StorageLocationInputWindowViewModel : ViewModelBase
    {
        private string _location;
        private string _description;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Storage Location Input"; } }

        public MetroWindowBase ParentWindow { get; set; }

        public string StorageId { get; set; }

        public string Location
        {
            get { return _location; }
            set { SetProperty(ref _location, value); }
        }

        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public RelayCommand StorageLocationInputToolbarClickCommand { get; set; }

        public StorageLocationInputWindowViewModel(MetroWindowBase win, string id)
        {
            ParentWindow = win;
            StorageId = id;

            // A null id means a new location, so no lookup happens; if an id finds no row, both
            // fields stay null.
            if (id != null)
            {
                var row = MasterRepository._StorageLocation.GetById(StorageId);
                if (row != null)
                {
                    Location = row["Location"].ToString();
                    Description = row["Description"].ToString();
                }
            }

            StorageLocationInputToolbarClickCommand = new RelayCommand(p => { ExecuteClickCommand(p); }, p => { return true; });
        }

        private void ExecuteClickCommand(object p)
        {
            if (p.ToString() == "save")
            {
                // When Save returns false the window stays open, leaving the entered values in
                // place.
                if (MasterRepository._StorageLocation.Save(StorageId, Location, Description))
                {
                    // Only when editing an existing id are parts stored under that location
                    // updated with its new location text.
                    if (StorageId != null)
                    {
                        MasterRepository._Part.UpdateStorageLocation(StorageId, Location);
                    }
                    ParentWindow.Close();
                }
            }
            else
            {
                ParentWindow.Close();
            }
        }
    }
}
