using PartsBin.Configuration;
using PartsBin.Helpers;
using PartsBin.ViewModel.Commands;
using PartsBin.Views;
using System.IO;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for naming a file. The name starts as the target's name without its extension
    /// (empty when there is no target), and is left in the window's Filename with DialogResult
    /// true; callers add the extension.
    /// </summary>
    public class FileRenameWindowViewModel : ViewModelBase
    {
        private string _filename;

        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - File Name"; } }

        public FileRenameWindow ParentWindow { get; set; }

        public string Filename
        {
            get { return _filename; }
            set { SetProperty(ref _filename, value); }
        }

        public RelayCommand FileRenameButtonClickCommand { get; set; }

        public FileRenameWindowViewModel(FileRenameWindow win)
        {
            ParentWindow = win;
            Filename = Path.GetFileNameWithoutExtension(win.TargetFilename);
            FileRenameButtonClickCommand = new RelayCommand(p => this.ExecuteClickCommand(p), p => true);
        }

        private void ExecuteClickCommand(object param)
        {
            if (param.ToString() == "cancel")
            {
                ParentWindow.DialogResult = false;
                ParentWindow.Close();
                return;
            }

            // The window stays open until a name is entered.
            if (string.IsNullOrEmpty(Filename))
            {
                MessageHelper.Information("AdditionalData", "Filename");
                return;
            }

            ParentWindow.Filename = Filename;
            ParentWindow.DialogResult = true;
            ParentWindow.Close();
        }
    }
}
