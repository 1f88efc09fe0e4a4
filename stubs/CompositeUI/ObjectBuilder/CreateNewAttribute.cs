// Stand-in for the Composite UI Application Block (CAB): ObjectBuilder's "create a new one" marker.
using System;

namespace Microsoft.Practices.ObjectBuilder
{
    /// <summary>Asks the builder to create a new object of the property's type, add it to the work item's items and set the property.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class CreateNewAttribute : Attribute
    {
    }
}
