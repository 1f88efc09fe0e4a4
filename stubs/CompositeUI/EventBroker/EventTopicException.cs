// Stand-in for the Composite UI Application Block (CAB): the failures of several subscribers of one topic firing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>Thrown when several subscribers of a topic failed; holds their exceptions.</summary>
    [Serializable]
    public class EventTopicException : Exception
    {
        /// <summary>Creates the exception for the topic and the subscribers' exceptions.</summary>
        public EventTopicException(string topic, IEnumerable<Exception> exceptions)
            : base("Subscribers of the topic '" + topic + "' failed.", exceptions.FirstOrDefault())
        {
            this.Exceptions = new ReadOnlyCollection<Exception>(exceptions.ToList());
        }

        /// <summary>The subscribers' exceptions, in the order they were called.</summary>
        public ReadOnlyCollection<Exception> Exceptions { get; }
    }
}
