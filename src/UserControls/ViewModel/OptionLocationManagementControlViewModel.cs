using PartsBin.ViewModel;
using PartsBin.Views;

namespace PartsBin.UserControls.ViewModel
{
    /// <summary>
    /// The options window's location list: StorageManagementViewModel with the options dialog.
    /// </summary>
    public class OptionLocationManagementControlViewModel : StorageManagementViewModel
    {
        protected override void ShowInput(string id)
        {
            new OptionStorageLocationInputWindow(id).ShowDialog();
        }
    }
}
