// Stand-in for Prism.Events.EventAggregator (the package registry does not serve Prism):
// one event instance per event type.
using System;
using System.Collections.Generic;

namespace Prism.Events
{
    public class EventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEvent GetEvent<TEvent>() where TEvent : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEvent), out EventBase ev))
                {
                    ev = new TEvent();
                    _events[typeof(TEvent)] = ev;
                }
                return (TEvent)ev;
            }
        }
    }
}
