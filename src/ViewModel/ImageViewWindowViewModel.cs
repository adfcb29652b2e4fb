using PartsBin.Configuration;
using System.IO;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for showing a part picture at full size. The stored path may be relative to the
    /// working folder, so it is made absolute for the image binding.
    /// </summary>
    public class ImageViewWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Image View"; } }

        public string ImageSource { get; set; }

        public ImageViewWindowViewModel(string filename)
        {
            ImageSource = Path.GetFullPath(filename);
        }
    }
}
