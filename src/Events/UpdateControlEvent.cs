/*
 * A Prism pub-sub event whose message is empty; it only signals that something happened.
 */
using Prism.Events;

namespace PartsBin.Events
{
    public class UpdateControlEvent : PubSubEvent<UpdateControlMessage>
    {
    }

    public class UpdateControlMessage
    {
    }
}
