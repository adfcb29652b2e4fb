/*
 * Reads each setting from settingProvider into notifying properties when it is built. Numbers are
 * parsed with TryParse, and the default location and order status are looked up as rows by their
 * stored ids. The button command branches on "browse" and "save". Save writes every property back
 * and persists the settings with SaveConfigChanges. It decides whether to reload from the path
 * stored before the write, then reloads the database and looks up the two selections again.
 */
using System.Data;
using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.Repository;
using PartsBin.ViewModel.Commands;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the settings page of the options window. "save" writes every setting and
    /// reloads the database when its location changed; "browse" picks the database file.
    /// </summary>
    public class OptionsViewModel : ViewModelBase
    {
        #region Fields

        private string _databaseLocation;
        private string _backupLocation;
        private string _defaultImagesLocation;
        private string _defaultDocumentLocation;
        /// <summary>
        /// The three int fields are filled directly by TryParse in the constructor, without going
        /// through SetProperty.
        /// </summary>
        private int _defaultAlertCount;
        private DataRowView _defaultLocation;
        private DataRowView _defaultOrderStatus;
        private string _filterType;
        private int _maxImageWidth;
        private int _maxImageHeight;

        #endregion Fields

        #region Constructor

        public OptionsViewModel()
        {
            var settings = ConfigMgr.Instance.settingProvider;
            DatabaseLocation = settings.GetSingleValue("DatabaseLocation", "value");
            BackupLocation = settings.GetSingleValue("BackupLocation", "value");
            DefaultImagesLocation = settings.GetSingleValue("DefaultImagesLocation", "value");
            DefaultDocumentLocation = settings.GetSingleValue("DefaultDocumentLocation", "value");
            // TryParse leaves 0 when the stored text is missing or not a number: "abc" gives 0,
            // and a later save writes "0" back.
            int.TryParse(settings.GetSingleValue("DefaultAlertCount", "value"), out _defaultAlertCount);
            FilterType = settings.GetSingleValue("FilterType", "value");
            int.TryParse(settings.GetSingleValue("MaxImageWidth", "value"), out _maxImageWidth);
            int.TryParse(settings.GetSingleValue("MaxImageHeight", "value"), out _maxImageHeight);

            // The selections are rows of the lists themselves, so the combo boxes show them.
            LocationView = MasterRepository._StorageLocation.GetAllAsView();
            // The default is found by the id kept under DefaultLocation's "id" attribute, the same
            // attribute Save writes.
            DefaultLocation = MasterRepository._StorageLocation.GetByIdAsDataRowView(settings.GetSingleValue("DefaultLocation", "id"));
            OrderStatusView = MasterRepository._OrderStatusRepository.GetAllAsView();
            DefaultOrderStatus = MasterRepository._OrderStatusRepository.GetByIdAsDataRowView(settings.GetSingleValue("DefaultOrderStatus", "id"));

            OptionsButtonClickCommand = new RelayCommand(p => ExecuteOptionsButtonClickCommand(p), p => true);
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Other parameters are ignored.
        /// </summary>
        private void ExecuteOptionsButtonClickCommand(object param)
        {
            switch (param.ToString())
            {
                case "browse":
                    // Browsing only changes the edited path; nothing is stored or reloaded until
                    // "save".
                    OpenFileInfo info = FileHelper.OpenFileHelper("Database selection", "Database(*.db)|*.db|All files(*.*)|*.*");
                    if (info.filename == DatabaseLocation)
                        MessageHelper.Information("SameDBMsg");
                    else if (info.filename != string.Empty)
                        DatabaseLocation = info.filename;
                    break;

                case "save":
                    Save();
                    break;
            }
        }

        private void Save()
        {
            var settings = ConfigMgr.Instance.settingProvider;
            // Compared before the path is overwritten below; after the write both values would
            // always match. Example: stored "a.db" and edited "b.db" give true.
            bool reload = settings.GetSingleValue("DatabaseLocation", "value") != DatabaseLocation;

            settings.SetValue("DatabaseLocation", "value", DatabaseLocation);
            settings.SetValue("BackupLocation", "value", BackupLocation);
            settings.SetValue("DefaultImagesLocation", "value", DefaultImagesLocation);
            settings.SetValue("DefaultDocumentLocation", "value", DefaultDocumentLocation);
            // Stored as text, so the constructor's TryParse reads it back.
            settings.SetValue("DefaultAlertCount", "value", DefaultAlertCount.ToString());
            settings.SetValue("FilterType", "value", FilterType);
            settings.SetValue("MaxImageWidth", "value", MaxImageWidth.ToString());
            settings.SetValue("MaxImageHeight", "value", MaxImageHeight.ToString());
            // With no selection, the stored id and name stay as they were; otherwise both are
            // written together.
            if (DefaultLocation != null)
            {
                settings.SetValue("DefaultLocation", "id", DefaultLocation["StorageLocationId"].ToString());
                settings.SetValue("DefaultLocation", "name", DefaultLocation["Location"].ToString());
            }
            if (DefaultOrderStatus != null)
            {
                settings.SetValue("DefaultOrderStatus", "id", DefaultOrderStatus["OrderStatusId"].ToString());
                settings.SetValue("DefaultOrderStatus", "name", DefaultOrderStatus["Name"].ToString());
            }
            // The settings are persisted before ReloadDatabase runs.
            ConfigMgr.Instance.configMgr.SaveConfigChanges();

            if (reload)
            {
                MasterRepository.ReloadDatabase();
                // The reload replaced the rows of the lists, so the selections are read again.
                DefaultLocation = MasterRepository._StorageLocation.GetByIdAsDataRowView(settings.GetSingleValue("DefaultLocation", "id"));
                DefaultOrderStatus = MasterRepository._OrderStatusRepository.GetByIdAsDataRowView(settings.GetSingleValue("DefaultOrderStatus", "id"));
            }
            // The same message follows a save with or without a reload.
            MessageHelper.Information("SuccessMsg");
        }

        #endregion Methods

        #region Properties

        public override string Version => "PartsBin " + ConfigMgr.Instance.Version + " - Options";

        public string DatabaseLocation { get => _databaseLocation; set => SetProperty(ref _databaseLocation, value); }

        public string BackupLocation { get => _backupLocation; set => SetProperty(ref _backupLocation, value); }

        public string DefaultImagesLocation { get => _defaultImagesLocation; set => SetProperty(ref _defaultImagesLocation, value); }

        public string DefaultDocumentLocation { get => _defaultDocumentLocation; set => SetProperty(ref _defaultDocumentLocation, value); }

        /// <summary>
        /// Parsed with TryParse at load, like the image sizes, and stored back as text.
        /// </summary>
        public int DefaultAlertCount { get => _defaultAlertCount; set => SetProperty(ref _defaultAlertCount, value); }

        public DataView LocationView { get; set; }

        public DataRowView DefaultLocation { get => _defaultLocation; set => SetProperty(ref _defaultLocation, value); }

        public DataView OrderStatusView { get; set; }

        public DataRowView DefaultOrderStatus { get => _defaultOrderStatus; set => SetProperty(ref _defaultOrderStatus, value); }

        /// <summary>
        /// One of "Contains", "Starts With" or "Ends With", as FilterControl's combo box holds them.
        /// </summary>
        public string FilterType { get => _filterType; set => SetProperty(ref _filterType, value); }

        /// <summary>
        /// Saved as text by Save; 0 when the stored value was missing or not a number.
        /// </summary>
        public int MaxImageWidth { get => _maxImageWidth; set => SetProperty(ref _maxImageWidth, value); }

        public int MaxImageHeight { get => _maxImageHeight; set => SetProperty(ref _maxImageHeight, value); }

        /// <summary>
        /// Bound buttons pass "browse" or "save".
        /// </summary>
        public RelayCommand OptionsButtonClickCommand { get; set; }

        #endregion Properties
    }
}
