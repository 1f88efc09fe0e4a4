// Stand-in for the Composite UI Application Block (CAB): the service dependency marker.
using System;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Asks the builder to fill a property or constructor parameter with a service (or with the work item itself).</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class ServiceDependencyAttribute : Attribute
    {
        #region Properties

        /// <summary>The service type to look up; when null the property or parameter type is used.</summary>
        public Type Type { get; set; }

        /// <summary>Whether a missing service is an error (default true); when false a missing service leaves null.</summary>
        public bool EnsureExists { get; set; } = true;

        #endregion
    }
}
