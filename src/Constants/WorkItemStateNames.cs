/*
 * Holds two string keys, for card XML and the EU balance to issue, and inherits no shared set.
 */
namespace TALMEBEX.FoodBenefitsEBT.Constants
{
    public class WorkItemStateNames
    {
        public const string CardXML = "CardXML";

        public const string EU_BALANCE_TO_ISSUE = "EUBalance-to-Issue";
    }
}
