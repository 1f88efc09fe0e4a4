/*
 * View contract that takes card XML through a write-only property and binds its data on request.
 */
using TALMEBEX.Infrastructure.Layout;
using TALMEBEX.Infrastructure.Interface;

namespace TALMEBEX.FoodBenefitsEBT
{
    public interface ICardContentsXML
    {
        void BindData();
        string CardXML { set; }
    }
}
