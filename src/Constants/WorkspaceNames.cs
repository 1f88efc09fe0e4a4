/*
 * Exposes the shared workspace name constants under this module's namespace, adding nothing of its
 * own.
 */
using TALMEBEX.Infrastructure.Interface.Constants;

namespace TALMEBEX.FoodBenefitsEBT.Constants
{
    public class WorkspaceNames : TALMEBEX.Infrastructure.Interface.Constants.WorkspaceNames
    {
        public WorkspaceNames() : base()
        {
            
        }
    }
}
