using Prism.Events;

namespace PartsBin.Events
{
    /// <summary>
    /// Published when a part was saved from its editor.
    /// </summary>
    public class PartNewEvent : PubSubEvent<PartNewMessage>
    {
    }

    public class PartNewMessage
    {
        public string Id { get; private set; }
        public string Name { get; private set; }

        public PartNewMessage(string id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
