/*
 * Popup contract for the EU balance to issue. It binds data, can be made read-only, shows a
 * cErrorMessage in its status bar and closes on request.
 */
using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Layout;
using System.Windows.Forms;

namespace TALMEBEX.FoodBenefitsEBT.Views
{
    public interface IEUBalanceToIssuePopup
    {
        void BindData();
        void MakeReadOnly();
        void SetStatusBarError(cErrorMessage errorMessage);
        void OnCloseView();
    }
}
