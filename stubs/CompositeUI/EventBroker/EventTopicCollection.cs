// Stand-in for the Composite UI Application Block (CAB): the event broker of a root work item, its topics by name.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>The topics of a root work item by name; also wires objects' publications and subscriptions to them.</summary>
    public class EventTopicCollection
    {
        #region Fields

        private readonly Dictionary<string, EventTopic> _topics = new Dictionary<string, EventTopic>();
        private readonly ConditionalWeakTable<object, List<Action>> _unwirers = new ConditionalWeakTable<object, List<Action>>();

        #endregion

        #region Members

        /// <summary>The topic with the name, created on first use.</summary>
        public EventTopic this[string topic]
        {
            get
            {
                if (!this._topics.TryGetValue(topic, out EventTopic result))
                {
                    result = new EventTopic(topic);
                    this._topics.Add(topic, result);
                }

                return result;
            }
        }

        /// <summary>Whether a topic with the name exists.</summary>
        public bool Contains(string topic) => this._topics.ContainsKey(topic);

        /// <summary>Connects the object's [EventPublication] events and [EventSubscription] methods to their topics, once.</summary>
        internal void Wire(object item, WorkItem workItem)
        {
            if (item == null || item.GetType().IsPrimitive || item is string || this._unwirers.TryGetValue(item, out List<Action> unwirers))
            {
                return;
            }

            unwirers = new List<Action>();
            foreach (EventInfo eventInfo in item.GetType().GetEvents(BindingFlags.Public | BindingFlags.Instance))
            {
                foreach (EventPublicationAttribute attribute in Attribute.GetCustomAttributes(eventInfo, typeof(EventPublicationAttribute), true))
                {
                    Delegate handler = new PublicationRelay(this[attribute.Topic], workItem, attribute.Scope).CreateHandler(eventInfo.EventHandlerType);
                    eventInfo.AddEventHandler(item, handler);
                    unwirers.Add(() => eventInfo.RemoveEventHandler(item, handler));
                }
            }

            foreach (MethodInfo method in item.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
            {
                foreach (EventSubscriptionAttribute attribute in Attribute.GetCustomAttributes(method, typeof(EventSubscriptionAttribute), true))
                {
                    EventTopic topic = this[attribute.Topic];
                    topic.AddSubscription(item, method, workItem, attribute.Thread);
                    unwirers.Add(() => topic.RemoveSubscription(item, method));
                }
            }

            this._unwirers.Add(item, unwirers);
        }

        /// <summary>Disconnects what <see cref="Wire"/> connected for the object.</summary>
        internal void Unwire(object item)
        {
            if (item != null && this._unwirers.TryGetValue(item, out List<Action> unwirers))
            {
                this._unwirers.Remove(item);
                unwirers.ForEach(unwire => unwire());
            }
        }

        #endregion
    }
}
