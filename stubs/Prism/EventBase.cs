// Stand-in for Prism.Events.EventBase (the package registry does not serve Prism).
namespace Prism.Events
{
    public abstract class EventBase
    {
    }
}
