// Stand-in for the Composite UI Application Block (CAB): the base class of a module's initializer.
namespace Microsoft.Practices.CompositeUI
{
    /// <summary>Base class of the object the application builds in the root work item to load a module.</summary>
    public class ModuleInit
    {
        /// <summary>Adds the module's services; empty by default.</summary>
        public virtual void AddServices()
        {
        }

        /// <summary>Loads the module; empty by default.</summary>
        public virtual void Load()
        {
        }
    }
}
