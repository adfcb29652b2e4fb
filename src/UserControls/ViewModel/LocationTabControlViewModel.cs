/*
 * Backs the storage-location tab of the current part: it shows the part's stock and the name and
 * description of its storage location, read from ComponentManager and the storage-location
 * repository. A RefreshEvent from the event aggregator rereads the stock. The move button opens a
 * location picker whose choice updates the shown fields and is passed to
 * ComponentManager.MovePart.
 */
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel;
using PartsBin.ViewModel.Commands;
using System.Data;
using PartsBin.Events;
using PartsBin.Views;
using PartsBin.Helpers;

namespace PartsBin.UserControls.ViewModel
{
    public class LocationTabControlViewModel : ViewModelBase
    {
        private string _currentStock;

        public RelayCommand LocationTabControlMoveClickCommand { get; set; }

        public System.Data.DataRow StorageLocation { get; set; }

        public string CurrentStock
        {
            get { return _currentStock; }
            set { SetProperty(ref _currentStock, value); }
        }

        private DataRowView _selectedLocation;
        /// <summary>
        /// The setter raises no change notification, so assigning it does not update bindings.
        /// </summary>
        public DataRowView SelectedLocation
        {
            get { return _selectedLocation; }
            set { _selectedLocation = value; }
        }

        private string _location;
        public string Location
        {
            get { return _location; }
            set { SetProperty(ref _location, value); }
        }

        private string _description;
        public string Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }

        public LocationTabControlViewModel()
        {
            CurrentStock = ComponentManager.CurrentPart.Row["CurrentStock"].ToString();

            // Subscribing here keeps CurrentStock in step with later changes to the current part.
            App.g_eventAggregator.GetEvent<RefreshEvent>().Subscribe(MessageRecvd);

            // When no location matches the id, Location and Description stay null.
            StorageLocation = MasterRepository._StorageLocation.GetById(ComponentManager.CurrentStorageLocationId);
            if (StorageLocation!=null)
            {
                Location = StorageLocation["Location"].ToString();
                Description = StorageLocation["Description"].ToString();
            }

            LocationTabControlMoveClickCommand = new RelayCommand(p => this.Execute(p), p => true);
        }

        #region additional methods
        /// <summary>
        /// The choice is read from the window after Close has been called. A dialog result other
        /// than true changes nothing, and a missing selection or an unknown id is logged and
        /// reported with the same message.
        /// </summary>
        public void Execute(object parameter)
        {
            PartsBin.Views.LocationSelectionWindow wnd = new PartsBin.Views.LocationSelectionWindow();
            bool? result = wnd.ShowDialog();
            wnd.Close();

            if (result == true)
            {
                DataRowView rowView = wnd.SelectedLocation;

                if (rowView != null)
                {
                    string id = rowView["StorageLocationId"].ToString();
                    // The picked row is used only for its id; the record is fetched again so
                    // MovePart gets a row from the storage-location repository.
                    DataRow row = MasterRepository._StorageLocation.GetById(id);
                    if (row != null)
                    {
                        Location = row["Location"].ToString();
                        Description = row["Description"].ToString();

                        // The shown fields change before the move is requested.
                        ComponentManager.MovePart(row);
                    }
                    else
                    {
                        MessageHelper.LogError(Helpers.MessageHelper.LogLevel.Error, "SelectedLocation<StorageLocation> is null", "Execute");
                        MessageHelper.Error("NullReference", "SelectedLocation");
                    }
                }
                else
                {
                    MessageHelper.LogError(Helpers.MessageHelper.LogLevel.Error, "SelectedLocation<StorageLocation> is null", "Execute");
                    MessageHelper.Error("NullReference", "SelectedLocation");
                }
            }
        }

        // refresh CurrentPart data
        private void MessageRecvd(RefreshMessage param)
        {
            CurrentStock = ComponentManager.CurrentPart.Row["CurrentStock"].ToString();
        }
        #endregion

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
    }
}
