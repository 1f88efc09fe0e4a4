/*
 * View contract whose only operation asks the view to bind its data.
 */
using TALMEBEX.Infrastructure.Layout;
using TALMEBEX.Infrastructure.Interface;

namespace TALMEBEX.FoodBenefitsEBT
{
    public interface IAuditTrialView
    {
        void BindData();
    }
}
