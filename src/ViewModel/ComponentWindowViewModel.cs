using PartsBin.Configuration;
using PartsBin.Managers;
using PartsBin.UserControls;
using PartsBin.Views;

namespace PartsBin.ViewModel
{
    /// <summary>
    /// View model for the part editor. The part is set in ComponentManager before the tabs are
    /// built, because each tab reads ComponentManager.CurrentPart or CurrentComponentId in its
    /// constructor; the window shows the tabs through its TabItem.Content bindings.
    /// </summary>
    public class ComponentWindowViewModel : ViewModelBase
    {
        public override string Version { get { return "PartsBin " + ConfigMgr.Instance.Version + " - Component"; } }

        public PartInfoTabControl PartInfoTab { get; set; }
        public LocationTabControl LocationTab { get; set; }
        public AttachmentTabControl AttachmentTab { get; set; }
        public PartHistoryTabControl PartHistoryTab { get; set; }
        public PartPricingTabControl PartPricingTab { get; set; }
        public PartOrderHistoryTabControl PartOrderHistoryTab { get; set; }
        public ProjectPartHistoryTabControl ProjectPartHistoryTab { get; set; }

        public ComponentWindowViewModel(ComponentWindow win, string id)
        {
            ComponentManager.SetComponent(id);

            PartInfoTab = new PartInfoTabControl(this);
            LocationTab = new LocationTabControl();
            AttachmentTab = new AttachmentTabControl();
            PartHistoryTab = new PartHistoryTabControl();
            PartPricingTab = new PartPricingTabControl();
            PartOrderHistoryTab = new PartOrderHistoryTabControl();
            ProjectPartHistoryTab = new ProjectPartHistoryTabControl();
        }
    }
}
