// Stand-in for the Composite UI Application Block (CAB): marks an event that fires an event-broker topic.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Marks a public event whose raising fires the named topic.</summary>
    [AttributeUsage(AttributeTargets.Event, AllowMultiple = true, Inherited = true)]
    public sealed class EventPublicationAttribute : Attribute
    {
        /// <summary>Publishes the topic with the given scope (global by default).</summary>
        public EventPublicationAttribute(string topic, PublicationScope scope = PublicationScope.Global)
        {
            this.Topic = topic;
            this.Scope = scope;
        }

        /// <summary>The topic name.</summary>
        public string Topic { get; }

        /// <summary>Which subscribers are reached.</summary>
        public PublicationScope Scope { get; }
    }
}
