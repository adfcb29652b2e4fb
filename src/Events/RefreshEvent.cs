/*
 * A Prism pub-sub event; subscribers get an empty message, so only the signal matters.
 */
using Prism.Events;

namespace PartsBin.Events
{
    public class RefreshEvent : PubSubEvent<RefreshMessage>
    {
    }

    public class RefreshMessage
    {
    }
}
