/*
 * Loads the module by creating a child work item under the root work item whose controller is the
 * module controller, and runs that controller once.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.ObjectBuilder;

namespace TALMEBEX.FoodBenefitsEBT
{
    public class ModuleInitializer : ModuleInit
    {
        private WorkItem _rootWorkItem;

        [InjectionConstructor]
        public ModuleInitializer([ServiceDependency] WorkItem rootWorkItem)
        {
            _rootWorkItem = rootWorkItem;
        }

        public override void Load()
        {
            base.Load();

            // The new child work item is added to the root work item's collection and its
            // controller runs immediately.
            _rootWorkItem.WorkItems.AddNew<Infrastructure.Interface.ControlledWorkItem<ModuleController>>().Controller.Run();
        }
    }
}
