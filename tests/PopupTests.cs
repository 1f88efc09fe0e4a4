/*
 * Drives the two popups of the food benefits screen through the running program: the Economic Unit
 * Balance-to-Issue popup and the Verify Issuance popup (CompareItemsPopUp). Each test starts the
 * program with Ui.Start and opens FoodBenefitsEBTView through its navigation node. It then
 * registers an OnNextShown handler on the ModalWindows workspace and fires the event topic that
 * shows the popup. The handler runs while the modal popup is open, inspects its controls and
 * presenter, and ends by pressing a button that closes it. Changes to shared data, such as
 * permissions or system parameters, are made before the topic is fired.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.FoodBenefitsEBT.Views;
using TALMEBEX.Infrastructure.Control;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Services.Stubs;
using TALMEBEX.Shell;
using Xunit;

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// Jobs 7 and 8: the Economic Unit Balance-to-Issue and the Verify Issuance popups.
    /// </summary>
    public class PopupTests
    {
        /// <summary>
        /// First day of the current month. IssuanceDates built from it and from the following month
        /// are the keys of the current and next periods in the balance and card dictionaries.
        /// </summary>
        private static readonly DateTime ThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        [Fact]
        public void TheBalanceToIssuePopupShowsTheBalancesChecksTheEditAndAnswersWithTheReason()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                // Turns the direct-ship system parameter on before the popup opens. The test then
                // expects a Bitmap in every row's colDirectShip cell, while only 11/001 has
                // DirectShip set.
                StandInData.Current.SystemParameters.Find(parameter => parameter.Name == "System.DirectShipFoodItems").CharacterValue = "Yes";
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    EUBalanceToIssuePopup popup = (EUBalanceToIssuePopup)smartPart;
                    Assert.Equal("Economic Unit Balance-to-Issue", popup.ParentForm.Text);
                    Assert.Equal(new[] { "61037200-00012345", "1024", "Garcia" }, new[] { "lblPanNr", "lblEconomicUnitNr", "lblEconomicUnitName" }.Select(name => Find<Label>(popup, name).Text));
                    // The reason list starts with an empty entry ahead of the three reason codes.
                    Assert.Equal(new[] { string.Empty, "CARD", "RETF", "OTHR" }, Find<WICComboBox>(popup, "wicCboAdjReason").Items.Cast<TALMEBEX.CodeController.Interface.BusinessEntities.cCode>().Select(code => code.AssignedCd));
                    WICDataGridView current = Find<WICDataGridView>(popup, "grdEUBalance0");
                    WICDataGridView next = Find<WICDataGridView>(popup, "grdEUBalance1");
                    // The grids are bound to the service's own lists: the first grid to this
                    // month's period and the second to next month's, as the Assert.Same checks
                    // show.
                    Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> balances = root.Services.Get<IDistributionPurchaseEBTService>().EUBalanceToIssueItems;
                    Assert.Same(balances[new IssuanceDates(ThisMonth)], current.DataSource);
                    Assert.Same(balances[new IssuanceDates(ThisMonth.AddMonths(1))], next.DataSource);
                    // Only the current period's quantity column can be edited.
                    Assert.False(current.Columns["colQuantityToBeIssued"].ReadOnly);
                    Assert.True(next.Columns["colQuantityToBeIssued"].ReadOnly);
                    Assert.All(current.Rows.Cast<DataGridViewRow>(), row => Assert.IsType<Bitmap>(row.Cells["colDirectShip"].FormattedValue));
                    Assert.Equal(new[] { "11/001" }, ((ClientList<EUBalanceToIssueItem>)current.DataSource).Where(item => item.DirectShip).Select(item => item.FoodDescriptionShort));

                    DataGridViewRow milk = current.Rows.Cast<DataGridViewRow>().Single(row => ((EUBalanceToIssueItem)row.DataBoundItem).FoodDescriptionShort == "02/002");
                    // The value is set through the cell, so it reaches the bound item through the
                    // grid and marks it changed. With no reason chosen, the status label shows the
                    // 9001 message and write is disabled.
                    milk.Cells["colQuantityToBeIssued"].Value = "9";
                    Assert.True(((EUBalanceToIssueItem)milk.DataBoundItem).HasQuantityToBeIssuedChanged);
                    Assert.Equal("9001 - Reason is required.", Find<Label>(popup, "lblBaseStatus").Text);
                    Assert.False(Find<Button>(popup, "btnWriteIssueCard").Enabled);

                    // OTHR needs a comment. The status label clears only once both a reason and a
                    // non-empty comment are given.
                    Find<WICComboBox>(popup, "wicCboAdjReason").SelectedValue = "OTHR";
                    Find<TextBox>(popup, "txtComment").Text = "C";
                    Find<TextBox>(popup, "txtComment").Text = "Counted at the clinic";
                    Assert.Equal(string.Empty, Find<Label>(popup, "lblBaseStatus").Text);
                    Find<Button>(popup, "btnVerify").PerformClick();
                    // Verify fills the rich text box with each alert's title, indented four
                    // spaces, followed by bulleted detail lines indented eight. Carriage returns
                    // are removed so the comparison sees only line feeds.
                    Assert.Equal("    02/002" + "\n" + "        ●  02/002 Milk, Low Fat: 9 GAL is more than the balance to issue (8)." + "\n", Find<RichTextBox>(popup, "rtbFoodBenefitsAlerts").Text.Replace("\r", string.Empty));
                    // ShowAlerts is private, so it is called through reflection. The alert body is
                    // split after "over." into two bullets, while the decimal point in 2.5 does
                    // not split it.
                    typeof(EUBalanceToIssuePopup).GetMethod("ShowAlerts", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(popup, new object[] { new ClientList<Alert> { new Alert { Title = "05/001", Alert = "Cereal: 2.5 OZ over. Count again" } } });
                    Assert.Equal("    05/001" + "\n" + "        ●  Cereal: 2.5 OZ over." + "\n" + "        ●  Count again" + "\n", Find<RichTextBox>(popup, "rtbFoodBenefitsAlerts").Text.Replace("\r", string.Empty));
                    // Pressing write closes the popup, which lets the Fire call below return.
                    Find<Button>(popup, "btnWriteIssueCard").PerformClick();
                });

                // Firing the topic opens the popup modally, and the handler registered above runs
                // inside this call.
                root.EventTopics["EUBalanceToIssuePopup"].Fire(null, EventArgs.Empty, root, PublicationScope.Global);

                Assert.Empty(root.Workspaces.Get("ModalWindows").SmartParts);
                // After the write the popup is gone, and the view holds the chosen reason code and
                // comment.
                Assert.Equal(new[] { "OTHR", "Counted at the clinic" }, new[] { view.ManAdjustReasonCode, view.ManAdjustReason });
            });
        }

        [Fact]
        public void TheBalanceToIssueChecksFollowTheIssuanceStepsAndTheReasonRules()
        {
            Ui.Start((root, shell) =>
            {
                Open(shell);
                // Edit rights on FD Food Package are removed, so the quantity column is expected
                // read-only and verify off, while write stays enabled.
                StandInData.Current.Permissions.Find(unit => unit.UnitName == "FD Food Package").CanEdit = false;
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    EUBalanceToIssuePopup popup = (EUBalanceToIssuePopup)smartPart;
                    Assert.True(Find<WICDataGridView>(popup, "grdEUBalance0").Columns["colQuantityToBeIssued"].ReadOnly);
                    Assert.False(Find<Button>(popup, "btnVerify").Enabled);
                    Assert.True(Find<Button>(popup, "btnWriteIssueCard").Enabled);

                    EUBalanceToIssuePopupPresenter presenter = PresenterOf<EUBalanceToIssuePopupPresenter>(popup);
                    Dictionary<IssuanceDates, ClientList<EUBalanceToIssueItem>> balances = presenter.EUBalanceToIssueItems;
                    ClientList<EUBalanceToIssueItem> current = balances[new IssuanceDates(ThisMonth)];
                    // Sets the milk, eggs and cereal quantities of the current period and runs
                    // presenter.Validate with the reason and comment. It returns the result
                    // followed by the status label's text, so each case checks both.
                    Func<decimal, decimal, decimal, string, string, string> validate = (milk, eggs, cereal, reason, comment) =>
                    {
                        current.Find(item => item.FoodDescriptionShort == "02/002").QuantityToBeIssued = milk;
                        current.Find(item => item.FoodDescriptionShort == "01/001").QuantityToBeIssued = eggs;
                        current.Find(item => item.FoodDescriptionShort == "05/001").QuantityToBeIssued = cereal;
                        return presenter.Validate(reason, comment) + " " + Find<Label>(popup, "lblBaseStatus").Text;
                    };
                    // Quantities must be whole multiples of each item's unit. Milk at 7.3 is not a
                    // multiple of a quarter but 7.25 is, and eggs at 1.4 are not a multiple of a
                    // half but 1.5 is.
                    Assert.Equal("False 31043 - Qty 7.30 for Cat/SubCat 02/002 must be in whole Quarter units.", validate(7.3m, 2, 72, "CARD", string.Empty));
                    Assert.Equal("False 31043 - Qty 1.4 for Cat/SubCat 01/001 must be in whole Half units.", validate(8, 1.4m, 72, "CARD", string.Empty));
                    // With every quantity on a unit step and reason CARD, an empty comment is
                    // accepted.
                    Assert.Equal("True ", validate(7.25m, 1.5m, 72.5m, "CARD", string.Empty));
                    Assert.Equal("False 9001 - Reason is required.", validate(8, 2, 72, string.Empty, string.Empty));
                    // A comment of a single space counts as missing when the reason is OTHR.
                    Assert.Equal("False 9012 - Comment is required when Other is selected as the Reason.", validate(8, 2, 72, "OTHR", " "));
                    Assert.Equal("True ", validate(8, 2, 72, "OTHR", "Counted"));

                    // IsOriginalState judges only the current period. Changing next month's first
                    // item keeps it true, while changing this month's first item makes it false. A
                    // dictionary that lacks the current period is reported as original.
                    Assert.True(presenter.IsOriginalState(balances));
                    balances[new IssuanceDates(ThisMonth.AddMonths(1))][0].QuantityToBeIssued = 1;
                    Assert.True(presenter.IsOriginalState(balances));
                    current[0].QuantityToBeIssued = 1;
                    Assert.False(presenter.IsOriginalState(balances));
                    Assert.True(presenter.IsOriginalState(balances.Where(pair => pair.Key.FirstDate != ThisMonth).ToDictionary(pair => pair.Key, pair => pair.Value)));
                    Find<Button>(popup, "btnCancel").PerformClick();
                });

                root.EventTopics["EUBalanceToIssuePopup"].Fire(null, EventArgs.Empty, root, PublicationScope.Global);
            });
        }

        [Fact]
        public void WithoutTheIssueBenefitsRightWriteIssueStaysOffWhenAnEditIsUndoneOrVerified()
        {
            Ui.Start((root, shell) =>
            {
                Open(shell);
                // Execute rights on FD Issue Benefits are removed. Write must then stay disabled
                // before any edit, after an edit is undone back to 8, and after a verified edit
                // with a reason and a comment.
                StandInData.Current.Permissions.Find(unit => unit.UnitName == "FD Issue Benefits").CanExecute = false;
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    EUBalanceToIssuePopup popup = (EUBalanceToIssuePopup)smartPart;
                    Button write = Find<Button>(popup, "btnWriteIssueCard");
                    DataGridViewRow milk = Find<WICDataGridView>(popup, "grdEUBalance0").Rows.Cast<DataGridViewRow>().Single(row => ((EUBalanceToIssueItem)row.DataBoundItem).FoodDescriptionShort == "02/002");
                    Assert.False(write.Enabled);
                    milk.Cells["colQuantityToBeIssued"].Value = "7";
                    milk.Cells["colQuantityToBeIssued"].Value = "8";
                    Assert.False(write.Enabled);

                    milk.Cells["colQuantityToBeIssued"].Value = "7";
                    Find<WICComboBox>(popup, "wicCboAdjReason").SelectedValue = "CARD";
                    Find<Button>(popup, "btnVerify").PerformClick();
                    // Verifying disables the verify button itself.
                    Assert.False(Find<Button>(popup, "btnVerify").Enabled);
                    Assert.False(write.Enabled);
                    Find<TextBox>(popup, "txtComment").Text = "C";
                    Assert.False(write.Enabled);
                    Find<Button>(popup, "btnCancel").PerformClick();
                });

                root.EventTopics["EUBalanceToIssuePopup"].Fire(null, EventArgs.Empty, root, PublicationScope.Global);
            });
        }

        [Fact]
        public void VerifyIssuanceShowsTheMismatchBeforeTheWriteAndTheMatchAfterAndAnswersTheClerksChoice()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                // Collects each bool published on CompareItemsResponse, in the order the popup's
                // button answers.
                List<bool> answers = new List<bool>();
                Action<object, EventArgs<bool>> answered = (sender, e) => answers.Add(e.Data);
                // ThreadOption.Publisher delivers the answer on the firing thread, which here is
                // the Ui thread, so answers is filled before the call returns.
                root.EventTopics["CompareItemsResponse"].AddSubscription(answered.Target, answered.Method, root, ThreadOption.Publisher);
                List<string> shown = new List<string>();
                // Records the first three grid rows as "first column/second column" pairs and the
                // result label. It checks that the row above the last Issuance Period header holds
                // null, then presses accept/reject to close the popup.
                Action<object> press = smartPart =>
                {
                    CompareItemsPopUp popup = (CompareItemsPopUp)smartPart;
                    Assert.Equal("Verify Issuance", popup.ParentForm.Text);
                    Assert.Equal(new[] { "61037200-00012345", "1024", "Garcia", "100234" }, new[] { "lblPanNr", "lblEconomicUnitNr", "lblEconomicUnitName", "lblFFFamilyID" }.Select(name => Find<Label>(popup, name).Text));
                    Assert.Equal(new Size(16, 16), Find<PictureBox>(popup, "picIcon").Image.Size);
                    DataGridView grid = Find<WICDataGridView>(popup, "dgvItems");
                    shown.Add(string.Join("|", grid.Rows.Cast<DataGridViewRow>().Take(3).Select(row => row.Cells[0].Value + "/" + row.Cells[1].Value)));
                    shown.Add(Find<Label>(popup, "lblResult").Text);
                    List<object> firstColumn = grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[0].Value).ToList();
                    int nextPeriod = firstColumn.FindLastIndex(text => text is string period && period.StartsWith("Issuance Period", StringComparison.Ordinal));
                    Assert.Null(firstColumn[nextPeriod - 1]);
                    Find<Button>(popup, "btnAcceptReject").PerformClick();
                };

                view.btnReadCard.PerformClick();
                Ui.OnNextShown(root, "ModalWindows", press);
                // Fired with false before anything is written, the card column is empty, the
                // result reports a difference and the button answers false.
                root.EventTopics["CompareItemsPopUp"].Fire(null, new EventArgs<bool>(false), root, PublicationScope.Global);
                Ui.OnNextShown(root, "ModalWindows", press);
                // Writing to the card opens the popup again by itself. Both columns now hold the
                // same periods and items, and the button answers true.
                view.btnWriteToCard.PerformClick();

                // The header runs from the first of the month to the day before the next month's
                // first, both in short date format.
                string period = "Issuance Period: " + ThisMonth.ToShortDateString() + " - " + ThisMonth.AddMonths(1).AddDays(-1).ToShortDateString();
                Assert.Equal(new[]
                {
                    period + "/|    01/001 Eggs, Large: 2 DOZ/|    02/002 Milk, Low Fat: 8 GAL/",
                    "Card content is different from issuances.",
                    period + "/" + period + "|    01/001 Eggs, Large: 2 DOZ/    01/001 Eggs, Large: 2 DOZ|    02/002 Milk, Low Fat: 8 GAL/    02/002 Milk, Low Fat: 8 GAL",
                    "Card content has been verified."
                }, shown);
                Assert.Equal(new[] { false, true }, answers);
                Assert.Empty(root.Workspaces.Get("ModalWindows").SmartParts);
            });
        }

        [Fact]
        public void CompareItemsMatchesOnlyTheSamePeriodsItemsAndQuantities()
        {
            Ui.Start((root, shell) =>
            {
                Open(shell);
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    CompareItemsPopUp popup = (CompareItemsPopUp)smartPart;
                    CompareItemsPresenter presenter = PresenterOf<CompareItemsPresenter>(popup);
                    ICardEBTService card = root.Services.Get<ICardEBTService>();
                    IssuanceDates current = new IssuanceDates(ThisMonth);
                    IssuanceDates next = new IssuanceDates(ThisMonth.AddMonths(1));
                    Func<Action<Dictionary<IssuanceDates, ClientList<IssuanceItem>>>, bool> compare = change =>
                    {
                        // Rebuilds ItemsOnCard from what should be on the card, applies one
                        // change, and returns CompareItems' result. The source is ItemsToTransfer
                        // when the popup is for a transfer and ItemsToIssue otherwise.
                        card.ItemsOnCard.Clear();
                        foreach (KeyValuePair<IssuanceDates, ClientList<IssuanceItem>> pair in popup.ForTransfer ? root.Services.Get<IFoodIssuanceEBTService>().ItemsToTransfer : card.ItemsToIssue)
                        {
                            // New items carry only category, subcategory and quantity. A change to
                            // the card side therefore leaves the source lists untouched, and only
                            // these three fields decide the match.
                            card.ItemsOnCard[pair.Key] = new ClientList<IssuanceItem>(pair.Value.Select(item => new IssuanceItem { Category = item.Category, SubCategory = item.SubCategory, Quantity = item.Quantity }));
                        }
                        change(card.ItemsOnCard);
                        return presenter.CompareItems();
                    };

                    // An unchanged copy matches. Each of the following makes it differ: a missing
                    // period, a period moved two months ahead, a missing item, another
                    // subcategory, or a quantity a quarter higher.
                    Assert.True(compare(onCard => { }));
                    Assert.False(compare(onCard => onCard.Remove(next)));
                    Assert.False(compare(onCard => { onCard[new IssuanceDates(ThisMonth.AddMonths(2))] = onCard[next]; onCard.Remove(next); }));
                    Assert.False(compare(onCard => onCard[current].RemoveAt(0)));
                    Assert.False(compare(onCard => onCard[current][0].SubCategory = 99));
                    Assert.False(compare(onCard => onCard[current][0].Quantity += 0.25m));
                    // With ForTransfer set, the copy is built from ItemsToTransfer and still
                    // matches.
                    popup.ForTransfer = true;
                    Assert.True(compare(onCard => { }));

                    IFoodIssuanceEBTService issue = root.Services.Get<IFoodIssuanceEBTService>();
                    // A 16-digit number gets a hyphen after its eighth digit. A 17-digit number is
                    // cut to its first 16 and formatted the same way. A 13-digit number is shown
                    // unchanged.
                    Assert.Equal(new[] { "61037200-00012345", "61037200-00012345", "6103720000123" }, new[] { "6103720000012345", "61037200000123459", "6103720000123" }.Select(number =>
                    {
                        issue.MostRecentActiveCard.CardNr = number;
                        // A presenter with only IssueService set is enough to read CardNumber.
                        return new CompareItemsPresenter { IssueService = issue }.CardNumber;
                    }));
                    Find<Button>(popup, "btnAcceptReject").PerformClick();
                });

                root.EventTopics["CompareItemsPopUp"].Fire(null, new EventArgs<bool>(false), root, PublicationScope.Global);
            });
        }

        /// <summary>
        /// Navigates to the food benefits node and returns the view placed in the main workspace,
        /// failing the test if it has another type.
        /// </summary>
        private static FoodBenefitsEBTView Open(ShellForm shell)
        {
            shell.Navigate("nodeClinicServicesFoodsEBTOnlyFoodBenefits");
            return Assert.IsType<FoodBenefitsEBTView>(shell.MainWorkspace.ActiveSmartPart);
        }

        /// <summary>
        /// Reads the view's private _presenter field through reflection and casts it to T.
        /// </summary>
        private static T PresenterOf<T>(Form view)
        {
            return (T)view.GetType().GetField("_presenter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        }

        /// <summary>
        /// Searches nested controls by name. Single fails the test when the name is missing or
        /// appears more than once.
        /// </summary>
        private static T Find<T>(Control parent, string name)
            where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
