using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// The options window's location dialog does the same work as StorageManagementInputWindow.
    /// </summary>
    public class OptionStorageLocationInputWindowViewModel : StorageLocationInputWindowViewModel
    {
        public OptionStorageLocationInputWindowViewModel(OptionStorageLocationInputWindow win, string id) : base(win, id)
        {
        }
    }
}
