// Stand-in for the Composite UI Application Block (CAB): raised when a required service is not registered.
using System;

namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Thrown when a required service is not found in a work item or its parents.</summary>
    [Serializable]
    public class ServiceMissingException : Exception
    {
        #region Constructors

        /// <summary>Creates the exception with a message.</summary>
        public ServiceMissingException(string message)
            : base(message)
        {
        }

        /// <summary>Creates the exception for a missing service type.</summary>
        public ServiceMissingException(Type serviceType)
            : base("The service " + serviceType?.FullName + " is not registered.")
        {
        }

        #endregion
    }
}
