/*
 * A Prism pub-sub event whose empty message carries no data, only the signal.
 */
using Prism.Events;

namespace PartsBin.Events
{
    public class ProjectUpdateEvent : PubSubEvent<ProjectUpdateMessage>
    {
    }

    public class ProjectUpdateMessage
    {
    }
}
