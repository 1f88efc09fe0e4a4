// Stand-in for the Composite UI Application Block (CAB): marks a class as a smart part (a view).
using System;

namespace Microsoft.Practices.CompositeUI.SmartParts
{
    /// <summary>Marks a class as a smart part (a view shown in workspaces).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public sealed class SmartPartAttribute : Attribute
    {
    }
}
