/*
 * Popup view contract for comparing items. It receives its CompareItemsPresenter through a
 * write-only Presenter property and exposes a read-write ForTransfer flag.
 */
using System.Windows.Forms;
using TALMEBEX.Infrastructure.Layout;
using TALMEBEX.Infrastructure.Interface;

namespace TALMEBEX.FoodBenefitsEBT.Views
{
    public interface ICompareItemsPopUp
    {
        void BindData();
        CompareItemsPresenter Presenter
        {
            set;
        }

        bool ForTransfer { get; set; }
    }
}
