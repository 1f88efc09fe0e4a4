// Stand-in for the Composite UI Application Block (CAB): the thread an event subscriber runs on.
namespace Microsoft.Practices.CompositeUI.EventBroker
{
    /// <summary>The thread an event subscriber runs on: the publisher's, a thread-pool thread, or the user-interface thread.</summary>
    public enum ThreadOption
    {
        /// <summary>The thread that fires the topic.</summary>
        Publisher,
        /// <summary>A thread-pool thread.</summary>
        Background,
        /// <summary>The user-interface thread.</summary>
        UserInterface
    }
}
