// Stand-in for the Composite UI Application Block (CAB): a named event-broker topic and its subscribers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>A named topic: firing it calls its subscribers in registration order.</summary>
    public class EventTopic
    {
        #region Fields

        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        #endregion

        #region Members

        /// <summary>Creates a topic with the name.</summary>
        public EventTopic(string name)
        {
            this.Name = name;
        }

        /// <summary>The topic name.</summary>
        public string Name { get; }

        /// <summary>Adds a subscriber method (object sender, TEventArgs e) of the target, kept in the work item, run on the thread.</summary>
        public void AddSubscription(object subscriber, MethodInfo handler, WorkItem workItem, ThreadOption threadOption)
        {
            this._subscriptions.Add(new Subscription(subscriber, handler, workItem, threadOption));
        }

        /// <summary>Removes a subscriber method of the target.</summary>
        public void RemoveSubscription(object subscriber, MethodInfo handler)
        {
            foreach (Subscription subscription in this._subscriptions.Where(s => ReferenceEquals(s.Target, subscriber) && s.Method == handler).ToList())
            {
                subscription.Removed = true;
                this._subscriptions.Remove(subscription);
            }
        }

        /// <summary>Calls every subscriber within the scope; then rethrows a single failure as itself, several as an <see cref="EventTopicException"/>.</summary>
        public void Fire(object sender, EventArgs e, WorkItem workItem, PublicationScope scope)
        {
            List<Exception> failures = this._subscriptions.ToList()
                .Where(s => !s.Removed && InScope(s.WorkItem, workItem, scope))
                .Select(s => s.Invoke(sender, e))
                .Where(failure => failure != null)
                .ToList();
            if (failures.Count == 1)
            {
                ExceptionDispatchInfo.Capture(failures[0]).Throw();
            }

            if (failures.Count > 1)
            {
                throw new EventTopicException(this.Name, failures);
            }
        }

        private static bool InScope(WorkItem subscriberWorkItem, WorkItem publisherWorkItem, PublicationScope scope)
        {
            if (scope == PublicationScope.Global || publisherWorkItem == null || subscriberWorkItem == null)
            {
                return true;
            }

            WorkItem current = subscriberWorkItem;
            while (scope == PublicationScope.Descendants && current != null && current != publisherWorkItem)
            {
                current = current.Parent;
            }

            return current == publisherWorkItem;
        }

        #endregion
    }
}
