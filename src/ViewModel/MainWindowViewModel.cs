using PartsBin.Configuration;
using PartsBin.Events;
using PartsBin.Managers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands.MainVM;
using System.ComponentModel;
using System.Data;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model of the main window: the part list PartFilterManager filters, the tag and
    /// location lists of the flyout, the toolbar command and the status bar texts.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        private DataView _partView;
        private DataRowView _currentSelection;
        private DataRowView _selectedTag;
        private DataRowView _selectedLocation;
        private bool _flyOutVisible;
        private bool _filterVisible;
        private string _statusCount;
        private string _statusLabelDBPath;

        /// <summary>
        /// The pooled part view of the main window, the same instance PartFilterManager filters.
        /// </summary>
        public DataView PartView
        {
            get { return _partView; }
            set
            {
                // The count follows the changes of the view shown, whichever it is.
                if (_partView != null)
                    _partView.ListChanged -= PartViewListChanged;
                SetProperty(ref _partView, value);
                _partView.ListChanged += PartViewListChanged;
                UpdateStatus();
            }
        }

        public DataRowView CurrentSelection
        {
            get { return _currentSelection; }
            set { SetProperty(ref _currentSelection, value); }
        }

        public DataView TagView { get; set; }

        public DataView LocationView { get; set; }

        /// <summary>
        /// Choosing a tag shows only the parts carrying it.
        /// </summary>
        public DataRowView SelectedTag
        {
            get { return _selectedTag; }
            set
            {
                if (SetProperty(ref _selectedTag, value) && value != null)
                {
                    PartView = PartFilterManager.GetFilteredView(value["Content"].ToString());
                }
            }
        }

        /// <summary>
        /// Choosing a storage location shows only the parts stored there.
        /// </summary>
        public DataRowView SelectedLocation
        {
            get { return _selectedLocation; }
            set
            {
                if (SetProperty(ref _selectedLocation, value) && value != null)
                {
                    PartView = PartFilterManager.GetViewFromLocationName(value["Location"].ToString());
                }
            }
        }

        public bool FlyOutVisible
        {
            get { return _flyOutVisible; }
            set { SetProperty(ref _flyOutVisible, value); }
        }

        public bool FilterVisible
        {
            get { return _filterVisible; }
            set { SetProperty(ref _filterVisible, value); }
        }

        public string StatusCount
        {
            get { return _statusCount; }
            set { SetProperty(ref _statusCount, value); }
        }

        public string StatusLabelDBPath
        {
            get { return _statusLabelDBPath; }
            set { SetProperty(ref _statusLabelDBPath, value); }
        }

        public MainToolBarClickCommand MainToolBarClickCommand { get; set; }

        public MainWindowViewModel()
        {
            // Built while the main window's view pool is current, so these are the views
            // PartFilterManager and the repositories hand back to this window.
            TagView = MasterRepository._Tag.GetAllAsView();
            LocationView = MasterRepository._StorageLocation.GetAllAsView();
            PartView = MasterRepository._Part.GetAllAsView();
            MainToolBarClickCommand = new MainToolBarClickCommand(this);

            // The view itself reports every change of the rows shown: a filter from any of the
            // filter controls, a tag or location choice, a reset, an added or deleted part; the
            // filter and part events are followed as well.
            App.g_eventAggregator.GetEvent<UpdateControlEvent>().Subscribe(UpdateControlMessageRecvd);
            App.g_eventAggregator.GetEvent<PartNewEvent>().Subscribe(PartNewMessageRecvd);
        }

        /// <summary>
        /// A filter or reset clears the flyout's choice, so choosing the same tag or location
        /// again filters the list again.
        /// </summary>
        private void UpdateControlMessageRecvd(UpdateControlMessage msg)
        {
            SelectedTag = null;
            SelectedLocation = null;
            UpdateStatus();
        }

        /// <summary>
        /// A part saved in its editor becomes the selected row of the list.
        /// </summary>
        private void PartNewMessageRecvd(PartNewMessage msg)
        {
            foreach (DataRowView drv in PartView)
            {
                if (drv["PartId"].ToString() == msg.Id)
                {
                    CurrentSelection = drv;
                    break;
                }
            }
            UpdateStatus();
        }

        private void PartViewListChanged(object sender, ListChangedEventArgs e)
        {
            UpdateStatus();
        }

        private void UpdateStatus()
        {
            StatusCount = "Parts: " + PartView.Count;
            StatusLabelDBPath = ConfigMgr.Instance.settingProvider.GetSingleValue("DatabaseLocation", "value");
        }
    }
}
