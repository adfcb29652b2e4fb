// Stand-in for Prism.Events.PubSubEvent (the package registry does not serve Prism).
// Subscribers are held weakly, so a subscribed view model that is gone is no longer called.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Prism.Events
{
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Tuple<WeakReference, MethodInfo>> _subscribers = new List<Tuple<WeakReference, MethodInfo>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (_subscribers)
            {
                _subscribers.Add(Tuple.Create(new WeakReference(action.Target), action.Method));
            }
        }

        public void Publish(TPayload payload)
        {
            List<Tuple<object, MethodInfo>> live = new List<Tuple<object, MethodInfo>>();
            lock (_subscribers)
            {
                _subscribers.RemoveAll(s => !s.Item2.IsStatic && !s.Item1.IsAlive);
                foreach (var s in _subscribers)
                {
                    live.Add(Tuple.Create(s.Item1.Target, s.Item2));
                }
            }
            foreach (var s in live)
            {
                s.Item2.Invoke(s.Item1, new object[] { payload });
            }
        }
    }
}
