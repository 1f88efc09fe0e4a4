/*
 * Checks the Food Benefits screen as a whole: the economic unit list, the benefit tree grouped by
 * period or by participant, and the archive window that limits periods. It also covers screen
 * errors sent to the shell's system messages, and the host topics and toolbar controls that hold
 * back work or reload the tree. Tests open the screen through Open and reach the private presenter
 * with PresenterOf. They change StandInData or services between calls and watch the presenter's
 * results change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.Infrastructure.Control;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Constants;
using TALMEBEX.Services.Stubs;
using TALMEBEX.Shell;
using Xunit;

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// Job 2: the Food Benefits screen, its tree, its screen errors and the host's topics.
    /// </summary>
    public class FoodBenefitsScreenTests
    {
        /// <summary>
        /// First day of the current month; the expected periods are this month and its neighbours,
        /// so they follow the calendar.
        /// </summary>
        private static readonly DateTime ThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        [Fact]
        public void TheTopicOpensTheScreenWithTheUnitsBenefitsNewestPeriodFirst()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                Assert.Equal(new[] { "Garcia - 1024 (Active)", "Ruiz - 1025 (Active)", "Lopez - 1026 (Active)" }, view.cboEconomicUnit.Items.Cast<cIncomeFamily>().Select(unit => unit.DescriptionNumberAndStatus));
                List<DateTime> periods = view.treBenefits.Nodes.Cast<WICFoodBenefitTreeview.TreeNode>().Select(node => ((EBTBenefitIssuance)node.Value).FDTU).ToList();
                // Periods run newest first: next month, this month, last month, then older ones.
                Assert.Equal(new[] { ThisMonth.AddMonths(1), ThisMonth, ThisMonth.AddMonths(-1) }, periods.Take(3));
                Assert.Equal(periods.OrderByDescending(date => date), periods);
                TreeNode current = view.treBenefits.Nodes[1];
                // Participant node texts are cut at the first " (" so only the names are compared.
                Assert.Equal(new[] { "Maria Garcia", "Sofia Garcia", "Mateo Garcia" }, current.Nodes.Cast<TreeNode>().Select(node => node.Text.Substring(0, node.Text.IndexOf(" (", StringComparison.Ordinal))));
                Assert.True(current.Nodes[0].Nodes[0].Checked);
                // Card numbers are shown with a hyphen after the eighth digit, so 6103720000012345
                // appears as 61037200-00012345.
                Assert.Equal("61037200-00012345", view.lblActiveCardValue.Text);
                Assert.Equal("61037200-00009876", view.lblHotCardValue.Text);

                view.cboEconomicUnit.SelectedIndex = 1;
                Assert.Equal(new[] { "Ana Ruiz", "Diego Ruiz" }, view.treBenefits.Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text.Substring(0, node.Text.IndexOf(" (", StringComparison.Ordinal))));
                // Switching to the second unit posts a system message whose text starts with code
                // 10128.
                Assert.Contains(shell.SystemMessages.Cast<string>(), text => text.StartsWith("10128", StringComparison.Ordinal));

                // A rolling cycle's floating day past the month's end stands for the month's last day.
                StandInData.Current.SystemParameters.Find(parameter => parameter.Name == "FI.FoodIssuanceCycle").CharacterValue = "Rolling";
                // Floating day 31 exercises that rule in any month shorter than 31 days. The
                // presenter must still answer, reporting pending remote issuances.
                PresenterOf(view).CurrentBenefitFamily.FamilyFloatingDayToUse = 31;
                Assert.True(PresenterOf(view).PendingRemoteIssuances());
            });
        }

        [Fact]
        public void TheTreeGroupsByPeriodAndByParticipantWithinTheArchiveWindow()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                FoodBenefitsEBTViewPresenter presenter = PresenterOf(view);
                // This parameter sets how many days back, from today, periods stay in the tree.
                var window = StandInData.Current.SystemParameters.Find(parameter => parameter.Name == "ClinicServices.NumberofDaysBeforeArchivingEBTData");
                DateTime oldest = ThisMonth.AddMonths(-4);

                // A window of exactly the days back to the oldest period's first day keeps that
                // period, and one day less drops it. Zero shows one period older still, so zero
                // does not empty the list.
                window.IntegerValue = (DateTime.Today - oldest).Days;
                Assert.Equal(oldest, presenter.GetBenefitsFormattedForIssuance().Last().FDTU);
                window.IntegerValue -= 1;
                Assert.Equal(oldest.AddMonths(1), presenter.GetBenefitsFormattedForIssuance().Last().FDTU);
                window.IntegerValue = 0;
                Assert.Equal(oldest.AddMonths(-1), presenter.GetBenefitsFormattedForIssuance().Last().FDTU);

                // Grouping by participant lists Maria, Sofia and Mateo, each with issuances newest
                // first.
                ClientList<EBTParticipant> participants = presenter.GetBenefitsFormattedForParticipant();
                Assert.Equal(new[] { "Maria", "Sofia", "Mateo" }, participants.Select(part => part.TheParticipant.FirstName));
                Assert.Equal(ThisMonth.AddMonths(1), participants[0].Issuances[0].FDTU);
                Assert.Equal(participants[0].Issuances.Select(issuance => issuance.FDTU).OrderByDescending(date => date), participants[0].Issuances.Select(issuance => issuance.FDTU));

                // Showing over-age and deceased participants adds Lucas in second place.
                root.Services.Get<TALMEBEX.ClinicServicesDataModule.Interface.Services.IClinicServicesDataModuleService>().ShowingOverAgeAndDeceased = true;
                Assert.Equal(new[] { "Maria", "Lucas", "Sofia", "Mateo" }, presenter.GetBenefitsFormattedForParticipant().Select(part => part.TheParticipant.FirstName));

                // A participant without a birth date moves to the end of a period's participant
                // list.
                presenter.CurrentBenefitFamily.cParticipantList.Find(part => part.FirstName == "Maria").BirthDt = null;
                Assert.Equal(new[] { "Sofia", "Mateo", "Maria" }, presenter.GetBenefitsFormattedForIssuance()[0].Participants.Select(part => part.TheParticipant.FirstName));
            });
        }

        [Fact]
        public void ScreenErrorsReachTheHostsSystemMessages()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTViewPresenter presenter = PresenterOf(Open(shell));
                // Each false argument adds one error, in order: override, original and mailed
                // reason, then the selection error. All true clears the messages.
                presenter.ShowScreenErrors(false, false, false, false);
                Assert.Equal(new[] { "9001  Override Reason is required.", "9001  Original Reason is required.", "9001  Mailed Reason is required.", "10223  At least one benefit of the Economic Unit must be selected." },
                    shell.SystemMessages.Cast<string>());
                presenter.ShowScreenErrors(true, true, true, true);
                Assert.Empty(shell.SystemMessages);
            });
        }

        [Fact]
        public void UnwrittenBenefitsHoldBackOutputAndCardActivitiesUntilClosed()
        {
            Ui.Start((root, shell) =>
            {
                Open(shell);
                // While selected benefits are unwritten, both host checks are cancelled with the
                // same message.
                foreach (string topic in new[] { EventTopicNames.CheckAndSaveForUIOutputPrompt, EventTopicNames.CheckAndSaveForCardActivities })
                {
                    CancelEventArgs check = new CancelEventArgs();
                    List<string> texts = Ui.AnsweringMessageBoxes(DialogResult.OK, () => root.EventTopics[topic].Fire(shell, check, root, PublicationScope.Global));
                    Assert.True(check.Cancel);
                    Assert.Equal(new[] { "Benefits have been selected and not written to the card. Write them or unselect them first." }, texts);
                }

                // A package switch for Sofia Garcia in this month produces one message that names
                // her.
                List<string> changes = Ui.AnsweringMessageBoxes(DialogResult.OK, () => root.EventTopics["PackageSwitchingOccurred"].Fire(shell,
                    new EventArgs<Dictionary<string, Dictionary<DateTime, bool>>>(new Dictionary<string, Dictionary<DateTime, bool>> { { "Sofia Garcia", new Dictionary<DateTime, bool> { { ThisMonth, true } } } }), root, PublicationScope.Global));
                Assert.Contains("Sofia Garcia", Assert.Single(changes));

                root.EventTopics["Close"].Fire(shell, new EventArgs<bool>(true), root, PublicationScope.Global);
                cBenefitFamily family = StandInData.Current.BenefitFamily;
                Assert.DoesNotContain(family.cParticipantList.SelectMany(part => part.cParticipantEBTIssuanceList), issuance => issuance.isNew);
            });
        }

        [Fact]
        public void CheckingSelectsBenefitsAndTheHostsControlsAndTopicsReloadTheTree()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                var distribution = root.Services.Get<TALMEBEX.EBTServices.Interface.Services.IDistributionPurchaseEBTService>();
                // The first package of the first participant in the second period starts checked
                // and is listed in the distribution service's NewIssuances until it is unchecked.
                TreeNode package = view.treBenefits.Nodes[1].Nodes[0].Nodes[0];
                cParticipantEBTIssuance issuance = (cParticipantEBTIssuance)((WICFoodBenefitTreeview.TreeNode)package).Value;
                Assert.Contains(issuance, distribution.NewIssuances);
                package.Checked = false;
                Assert.DoesNotContain(issuance, distribution.NewIssuances);

                // The host's Refresh reloads the tree, which restores the package as checked.
                HostControl(shell, "Refresh").PerformClick();
                Assert.True(view.treBenefits.Nodes[1].Nodes[0].Nodes[0].Checked);

                // After a read, removing the period's first child and firing IssuanceChanged
                // rebuilds that period with the preview node first.
                view.btnReadCard.PerformClick();
                TreeNode december = view.treBenefits.Nodes[1];
                december.Nodes.RemoveAt(0);
                root.EventTopics["IssuanceChanged"].Fire(shell, new EventArgs<cParticipantEBTIssuance, bool>(issuance, true), root, PublicationScope.Global);
                Assert.Equal("PREVIEW BALANCE-TO-ISSUE", december.Nodes[0].Text);

                // In participant view, Lucas appears only after the host toggles Show Over-Age and
                // Deceased.
                view.rdoParticipant.Checked = true;
                Assert.DoesNotContain(view.treBenefits.Nodes.Cast<TreeNode>(), node => node.Text.StartsWith("Lucas Garcia", StringComparison.Ordinal));
                HostControl(shell, "Show Over-Age and Deceased").PerformClick();
                Assert.Contains(view.treBenefits.Nodes.Cast<TreeNode>(), node => node.Text.StartsWith("Lucas Garcia", StringComparison.Ordinal));
            });
        }

        private static ToolStripItem HostControl(ShellForm shell, string text)
        {
            // Searches every tool strip on the shell. Single throws unless exactly one item has
            // the given text.
            return shell.Controls.OfType<ToolStrip>().SelectMany(strip => strip.Items.Cast<ToolStripItem>()).Single(item => item.Text == text);
        }

        private static FoodBenefitsEBTView Open(ShellForm shell)
        {
            // Navigates to the Food Benefits node and fails unless that view is the active smart
            // part.
            shell.Navigate("nodeClinicServicesFoodsEBTOnlyFoodBenefits");
            return Assert.IsType<FoodBenefitsEBTView>(shell.MainWorkspace.ActiveSmartPart);
        }

        private static FoodBenefitsEBTViewPresenter PresenterOf(FoodBenefitsEBTView view)
        {
            // Reads the view's private _presenter field by reflection.
            return (FoodBenefitsEBTViewPresenter)typeof(FoodBenefitsEBTView).GetField("_presenter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        }
    }
}
