/*
 * Inherits the shared UI extension site names without adding any of its own.
 */
namespace TALMEBEX.FoodBenefitsEBT.Constants
{
    public class UIExtensionSiteNames : TALMEBEX.Infrastructure.Interface.Constants.UIExtensionSiteNames
    {
        public UIExtensionSiteNames() : base()
        {

        }
    }
}
