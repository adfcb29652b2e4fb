/*
 * Supplies the About view's title text by combining the configured application version from
 * ConfigMgr with fixed wording.
 */
using PartsBin.Configuration;

namespace PartsBin.ViewModel
{
    public class AboutViewModel : ViewModelBase
    {

        public override string Version
        {
            get
            {
                return "PartsBin " + ConfigMgr.Instance.Version + " - About PartsBin";
            }
        }

        public AboutViewModel()
        {

        }
    }
}
