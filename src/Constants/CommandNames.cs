/*
 * Exposes the shared infrastructure command name constants under this module's namespace by
 * inheriting them unchanged.
 */
using TALMEBEX.Infrastructure.Interface.Constants;

namespace TALMEBEX.FoodBenefitsEBT.Constants
{
    public class CommandNames : TALMEBEX.Infrastructure.Interface.Constants.CommandNames
    {
        public CommandNames() : base()
        {
            
        }
    }
}
