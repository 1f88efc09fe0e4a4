// Stand-in for the Composite UI Application Block (CAB): relays a published event to its topic.
using System;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Handler object added to a published event; fires the topic when the event is raised.</summary>
    internal sealed class PublicationRelay
    {
        private readonly EventTopic _topic;
        private readonly WorkItem _workItem;
        private readonly PublicationScope _scope;

        public PublicationRelay(EventTopic topic, WorkItem workItem, PublicationScope scope)
        {
            this._topic = topic;
            this._workItem = workItem;
            this._scope = scope;
        }

        /// <summary>Creates a delegate of the event's handler type over this relay.</summary>
        public Delegate CreateHandler(Type handlerType) => Delegate.CreateDelegate(handlerType, this, typeof(PublicationRelay).GetMethod(nameof(this.Handle)));

        /// <summary>Fires the topic with the event's sender and arguments.</summary>
        public void Handle(object sender, EventArgs e) => this._topic.Fire(sender, e, this._workItem, this._scope);
    }
}
