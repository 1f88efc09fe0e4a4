// Stand-in for the Composite UI Application Block (CAB): marks a method that handles an event-broker topic.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Marks a public method (object sender, TEventArgs e) called when the named topic fires.</summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true, Inherited = true)]
    public sealed class EventSubscriptionAttribute : Attribute
    {
        /// <summary>Subscribes to the topic on the given thread (the publisher's by default).</summary>
        public EventSubscriptionAttribute(string topic, ThreadOption thread = ThreadOption.Publisher)
        {
            this.Topic = topic;
            this.Thread = thread;
        }

        /// <summary>The topic name.</summary>
        public string Topic { get; }

        /// <summary>The thread the method runs on.</summary>
        public ThreadOption Thread { get; set; }
    }
}
