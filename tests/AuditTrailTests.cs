using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.Services.Stubs;
using TALMEBEX.Shell;
using Xunit;

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// Jobs 9 to 11: the audit trail screen, Print Balance and Cancel Offline, and its card
    /// contents links.
    /// </summary>
    public class AuditTrailTests
    {
        /// <summary>
        /// A printer that fails as the print starts.
        /// </summary>
        public class FailingPrinter : PrintController
        {
            /// <summary>Fails.</summary>
            public override void OnStartPrint(PrintDocument document, PrintEventArgs e)
            {
                // Throwing here makes Print Balance fail as a print starts, which the print test
                // uses to reach its printer error message.
                throw new InvalidPrinterException(document.PrinterSettings);
            }
        }

        /// <summary>
        /// The first day of the current month, the base for every expected date, so the expected
        /// texts stay right in any month as long as the data's dates move with today's.
        /// </summary>
        private static readonly DateTime ThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        /// <summary>
        /// Worked example of the window: on the 15th of June in a non-leap year,
        /// ThisMonth.AddMonths(-4) is February 1 and the window is 134 days. The topic defaults to
        /// the tree node key, and the Theory below also passes a command topic.
        /// </summary>
        private static AuditTrailView Open(ShellForm shell, WorkItem root, string topic = "nodeClinicServicesFoodsEBTOnlyAuditTrail")
        {
            // The archive window is set so that the four months before this one are shown, whatever today's day.
            StandInData.Current.SystemParameters.Find(parameter => parameter.Name == "ClinicServices.NumberofDaysBeforeArchivingEBTData").IntegerValue = (DateTime.Today - ThisMonth.AddMonths(-4)).Days;
            shell.Navigate(topic);
            // Single throws if the workspace holds no audit trail view or more than one, so each
            // test must open the screen once.
            return root.Workspaces.Get("MainWorkspace").SmartParts.OfType<AuditTrailView>().Single();
        }

        /// <summary>
        /// Flattens a tree in preorder, each node followed by all its descendants, so a line can be
        /// found at any depth.
        /// </summary>
        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(All(node.Nodes)));
        }

        /// <summary>
        /// The month's first to last day, e.g. February 1, 2024 gives "02/01/2024 to 02/29/2024",
        /// the text of a period node.
        /// </summary>
        private static string Range(DateTime first)
        {
            return first.ToString("MM/dd/yyyy") + " to " + first.AddMonths(1).AddDays(-1).ToString("MM/dd/yyyy");
        }

        /// <summary>
        /// Only direct children, with trailing spaces cut because food lines are padded into
        /// columns.
        /// </summary>
        private static List<string> Lines(TreeNode node)
        {
            return node.Nodes.Cast<TreeNode>().Select(line => line.Text.TrimEnd()).ToList();
        }

        /// <summary>
        /// Both ways of opening the screen must give the same content for the unit shown first,
        /// which has no pending remote issuance.
        /// </summary>
        [Theory]
        [InlineData("nodeClinicServicesFoodsEBTOnlyAuditTrail")]
        [InlineData("Get Family Audit Trail")]
        public void EachTopicOpensTheScreenWithTheUnitsCardTransactionsAndBalances(string topic)
        {
            Ui.Start((root, shell) =>
            {
                AuditTrailView view = Open(shell, root, topic);

                Assert.Equal(new[] { "Garcia - 1024 (Active)", "Ruiz - 1025 (Active)", "Lopez - 1026 (Active)" }, view.cboEconomicUnit.Items.Cast<cIncomeFamily>().Select(unit => unit.DescriptionNumberAndStatus));
                // Four period nodes, newest first: last month down to four months ago, this month
                // not among them.
                Assert.Equal(Enumerable.Range(1, 4).Select(months => Range(ThisMonth.AddMonths(-months))), view.treAudit.Nodes.Cast<TreeNode>().Select(node => node.Text));
                TreeNode lastMonth = view.treAudit.Nodes[0];
                // Only the first word of each line is compared, so a "CARD ..." line matches by
                // its lead word alone.
                Assert.Equal(new[] { "ISSUE:", "PURCHASE:", "BALANCE:", "CARD", "RE-ISSUE:", "PURCHASE:", "BALANCE:" }, Lines(lastMonth).Select(text => text.Split(' ')[0]));
                // The purchase fell on the 9th of last month, the first day plus eight.
                Assert.StartsWith("PURCHASE: " + ThisMonth.AddMonths(-1).AddDays(8).ToString("MM/dd/yyyy") + " 14:12:00 (61037200-00012345, 403377, H-E-B #27, ", lastMonth.Nodes[1].Text);
                // Node 6 is the second BALANCE line; its children are a header and one padded line
                // per food.
                Assert.Equal(new[] { "Category / SubCategory               Units UOM", "01/001 Eggs - Eggs, Large             2.00 DOZ", "02/002 Milk - Milk, Low Fat           6.00 GAL", "05/001 Cereal - Breakfast Cereal     36.00 OZ", "11/001 Infant Formula - Infant Form   4.00 CAN" }, Lines(lastMonth.Nodes[6]));
                // Two months ago holds a negative milk quantity somewhere below its period node.
                Assert.Contains("02/002 Milk - Milk, Low Fat          -1.00 GAL", All(view.treAudit.Nodes[1].Nodes).Select(node => node.Text.TrimEnd()));
                Assert.Equal(new[] { "ISSUE:", "PURCHASE:", "BALANCE:", "HOT", "REPLACEMENT", "TRANSFER:" }, Lines(view.treAudit.Nodes[3]).Select(text => text.Split(' ')[0]));
                Assert.False(view.cmdPrintBalance.Enabled);
                Assert.False(view.btnCancelOffline.Visible);
            });
        }

        /// <summary>
        /// Setting Checked and SelectedIndex rebuilds the tree at once, so each assertion sees the
        /// new state without a refresh.
        /// </summary>
        [Fact]
        public void TheUnitAndIncludeArchiveRebuildTheTreeAndTheRangesToPrint()
        {
            Ui.Start((root, shell) =>
            {
                AuditTrailView view = Open(shell, root);

                Assert.True(view.chkIncludeArchive.Enabled);
                view.chkIncludeArchive.Checked = true;
                Assert.Equal(Range(ThisMonth.AddMonths(-5)), view.treAudit.Nodes[4].Text);
                // The archived period is 22 months back and directly follows the five-month node,
                // with no months between them in the data.
                Assert.Equal(Range(ThisMonth.AddMonths(-22)), view.treAudit.Nodes[5].Text);
                Assert.StartsWith("SETUP: ", view.treAudit.Nodes[5].Nodes[0].Text);
                view.chkIncludeArchive.Checked = false;
                Assert.Equal(4, view.treAudit.Nodes.Count);

                view.cboEconomicUnit.SelectedIndex = 1;
                // The second unit has a period next month as well, listed before this month.
                Assert.Equal(new[] { Range(ThisMonth.AddMonths(1)), Range(ThisMonth) }, view.treAudit.Nodes.Cast<TreeNode>().Take(2).Select(node => node.Text));
                Assert.EndsWith(", Remote - Pending)", view.treAudit.Nodes[1].Nodes[0].Text);
                Assert.EndsWith(", Remote - Cancelled)", view.treAudit.Nodes[2].Nodes[0].Text);
                // The range list starts with "All Remaining", then the periods newest first with "
                // - " between dates; index 2 is this month.
                Assert.Equal(new[] { "All Remaining", ThisMonth.AddMonths(1).ToString("MM/dd/yyyy") + " - " + ThisMonth.AddMonths(2).AddDays(-1).ToString("MM/dd/yyyy"), ThisMonth.ToString("MM/dd/yyyy") + " - " + ThisMonth.AddMonths(1).AddDays(-1).ToString("MM/dd/yyyy") },
                    view.cboIssuanceDtRange.Items.Cast<AuditTrailView.cMyBucketDateRange>().Select(range => range.DateRange));
                Assert.True(view.cmdPrintBalance.Enabled);
                Assert.True(view.btnCancelOffline.Visible);
            });
        }

        /// <summary>
        /// The preview controller keeps pages in memory instead of sending them to a printer.
        /// </summary>
        [Fact]
        public void PrintBalancePrintsTheRemainingBalanceOfTheChosenRangeOrOfAll()
        {
            Ui.Start((root, shell) =>
            {
                AuditTrailView view = Open(shell, root);
                view.cboEconomicUnit.SelectedIndex = 1;
                PreviewPrintController preview = new PreviewPrintController();
                view.PrintDocument1.PrintController = preview;
                // The view keeps the lines it last prepared for printing in this private field;
                // the test reads it by reflection.
                FieldInfo printed = typeof(AuditTrailView).GetField("_hPrintIssueFoodList", BindingFlags.Instance | BindingFlags.NonPublic);
                Func<IEnumerable<string>> lines = () => ((IEnumerable<AuditTrailView.cMyIssuedFoodList>)printed.GetValue(view))
                    .Select(line => string.Join(" | ", line.StartDt.ToString("MM/dd"), line.CategoryName, line.SubCategoryName, line.Units, line.UOM));
                // The four foods the second unit has left in each of its two periods.
                string[] balance = { "01 Eggs | 001 Eggs, Large | 1 | DOZ", "02 Milk | 002 Milk, Low Fat | 4 | GAL", "05 Cereal | 001 Breakfast Cereal | 36 | OZ", "11 Infant Formula | 001 Infant Formula, Powder | 9 | CAN" };

                // A good print shows no message, prints next month's lines before this month's,
                // and fits on one page.
                Assert.Empty(Ui.AnsweringMessageBoxes(DialogResult.OK, view.cmdPrintBalance.PerformClick));
                Assert.Equal(balance.Select(line => ThisMonth.AddMonths(1).ToString("MM/dd") + " | " + line).Concat(balance.Select(line => ThisMonth.ToString("MM/dd") + " | " + line)), lines());
                Assert.Single(preview.GetPreviewPageInfo());

                // Choosing this month's range limits the print to that period's lines.
                view.cboIssuanceDtRange.SelectedIndex = 2;
                view.cmdPrintBalance.PerformClick();
                Assert.Equal(balance.Select(line => ThisMonth.ToString("MM/dd") + " | " + line), lines());

                view.PrintDocument1.PrintController = new FailingPrinter();
                Assert.Equal(new[] { "There was an error printing the receipt. Please check your printer settings." }, Ui.AnsweringMessageBoxes(DialogResult.OK, view.cmdPrintBalance.PerformClick));

                // An empty printer name gives a different message from a printer that fails on
                // start.
                view.PrintDocument1.PrinterSettings.PrinterName = string.Empty;
                Assert.Equal(new[] { "Can't find printer" }, Ui.AnsweringMessageBoxes(DialogResult.OK, view.cmdPrintBalance.PerformClick));
            });
        }

        /// <summary>
        /// The card status decides the outcome: 0 asks a question, answered Yes, and cancels; 17
        /// gives a message, answered OK, and records the issuance as loaded.
        /// </summary>
        [Theory]
        [InlineData(0, "10129", "CANC", "Remote - Cancelled")]
        [InlineData(17, "10130", "LOAD", "Remote - Loaded")]
        public void CancelOfflineCancelsThePendingRemoteIssuanceOrRecordsItAsLoadedByTheCardStatus(int cardStatus, string message, string status, string shown)
        {
            Ui.Start((root, shell) =>
            {
                // Set before Open so the status is in place when the button is clicked.
                StandInData.Current.EBTHost.CardStatusNumber = cardStatus;
                AuditTrailView view = Open(shell, root);
                view.cboEconomicUnit.SelectedIndex = 1;
                // The second unit's first card; the asserts read its remote issuance status and
                // issuances from this object after the click.
                cEBTCard card = StandInData.Current.BenefitFamily.cIncomeFamilyList[1].cEBTCardList[0];

                // In both cases exactly one message appears, starting with the message number.
                List<string> texts = Ui.AnsweringMessageBoxes(cardStatus == 17 ? DialogResult.OK : DialogResult.Yes, view.btnCancelOffline.PerformClick);

                Assert.StartsWith(message + " ", Assert.Single(texts));
                Assert.Equal(status, card.cEBTRemoteIssuanceList[1].StatusCd);
                Assert.False(view.btnCancelOffline.Visible);
                // Selecting another unit and back rebuilds the tree, so this month's first line
                // shows the new remote status.
                view.cboEconomicUnit.SelectedIndex = 0;
                view.cboEconomicUnit.SelectedIndex = 1;
                Assert.Contains(shown, view.treAudit.Nodes.Cast<TreeNode>().First(node => node.Text == Range(ThisMonth)).Nodes[0].Text);
                // An offline-loaded issuance with eight foods exists only after a load, never
                // after a cancel.
                Assert.Equal(status == "LOAD", card.cEBTIssuanceList.Any(issuance => issuance.OfflineLoadIn && issuance.cEBTIssuedFoodList.Count == 8));
            });
        }

        /// <summary>
        /// Selecting the "Click here..." child of last month's RE-ISSUE line opens the card
        /// contents window in ModalWindows.
        /// </summary>
        [Fact]
        public void ANodeHoldingCardContentsShowsThemInThePopup()
        {
            Ui.Start((root, shell) =>
            {
                AuditTrailView view = Open(shell, root);
                string shown = null;
                // The handler is registered before the node is selected, since selecting opens the
                // window; it keeps the XML text and closes the window.
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    shown = ((CardContentsXML)smartPart).CardXMLValue.Text;
                    ((CardContentsXML)smartPart).btnClose.PerformClick();
                });

                TreeNode reissue = view.treAudit.Nodes[0].Nodes.Cast<TreeNode>().Single(node => node.Text.StartsWith("RE-ISSUE:", StringComparison.Ordinal));
                view.treAudit.SelectedNode = reissue.Nodes.Cast<TreeNode>().Single(node => node.Text == "Click here to see what was read from the card");

                Assert.Contains("<Food Category=\"2\" SubCategory=\"2\" Description=\"Milk, Low Fat\" Quantity=\"6\" UOM=\"GAL\" />", shown);
            });
        }

        /// <summary>
        /// With no food categories the screen warns once, disables its inputs and builds no tree.
        /// </summary>
        [Fact]
        public void WithoutFoodDataTheScreenOpensWithItsInputsDisabled()
        {
            Ui.Start((root, shell) =>
            {
                StandInData.Current.FoodCategories.Clear();
                AuditTrailView view = null;
                // Open runs inside the message box answering, so the view is assigned from inside
                // the lambda.
                List<string> texts = Ui.AnsweringMessageBoxes(DialogResult.OK, () => view = Open(shell, root));

                Assert.Equal(new[] { "Food data is not available yet. Please try again later." }, texts);
                Assert.False(view.cboEconomicUnit.Enabled || view.cboIssuanceDtRange.Enabled || view.chkIncludeArchive.Enabled || view.cmdPrintBalance.Enabled);
                Assert.Empty(view.treAudit.Nodes);
            });
        }

        /// <summary>
        /// Each case adds one card event on the 20th, two months ago, at 11:00 with a zero offset;
        /// a known type with a known or no reason gets one described line, an unknown type or
        /// reason none.
        /// </summary>
        [Theory]
        [InlineData("UNLK", null, "UNLOCK: ")]
        [InlineData("HOTC", "STOL", "HOT CARD (Stolen, {0}): ")]
        [InlineData("REPL", "DAMG", "REPLACEMENT CARD SETUP:(Damaged, {0}) ")]
        [InlineData("HOTC", "9999", null)]
        [InlineData("XXXX", null, null)]
        public void CardEventsAreDescribedByTypeWithTheCardNumberInTwoGroupsOfEight(string type, string reason, string description)
        {
            Ui.Start((root, shell) =>
            {
                DateTimeOffset when = new DateTimeOffset(ThisMonth.AddMonths(-2).AddDays(19).AddHours(11), TimeSpan.Zero);
                StandInData.Current.BenefitFamily.cIncomeFamilyList[0].cEBTCardList[0].cEBTCardTransactionList.Add(new cEBTCardTransaction { ID = Guid.NewGuid(), TransactionDt = when, EBTTransactionTypeCd = type, HotCardReasonCd = reason, HotCardEffectiveDt = when });
                AuditTrailView view = Open(shell, root);

                // The description takes the effective date, then the transaction time and the card
                // number in two groups of eight with the clerk and clinic.
                string line = description == null ? null : string.Format(description, when.ToString("MM/dd/yyyy")) + when.DateTime + " (61037200-00012345, clerk1, 05-012)";
                // Node 1 is two months ago, as nodes run newest first from last month.
                List<string> october = Lines(view.treAudit.Nodes[1]);
                // Counting by the suffix checks that an unknown type or reason shows no line at
                // all, not just a differently worded one.
                Assert.Equal(line == null ? 0 : 1, october.Count(text => text.EndsWith(when.DateTime + " (61037200-00012345, clerk1, 05-012)", StringComparison.Ordinal)));
                Assert.True(line == null || october.Contains(line));
            });
        }

        /// <summary>
        /// A remote issuance cancelled on the 25th of last month, two hours after it was sent, adds
        /// none of its nine units to the balance.
        /// </summary>
        [Fact]
        public void ACancelledRemoteIssuanceLeavesTheBalanceAsTheLastPurchaseLeftIt()
        {
            Ui.Start((root, shell) =>
            {
                DateTimeOffset sent = new DateTimeOffset(ThisMonth.AddMonths(-1).AddDays(24), TimeSpan.Zero);
                cEBTRemoteIssuance remote = new cEBTRemoteIssuance { ID = Guid.NewGuid(), IssueDt = sent, EBTIssueTypeCd = "ISSU", StatusCd = "CANC", CancelDt = sent.AddHours(2) };
                remote.cEBTRemoteIssuedFoodList.Add(new cEBTRemoteIssuedFood { ID = Guid.NewGuid(), PCon_ID = new Guid("9c000000-0000-4000-8000-000000000002"), RecordTypeCd = "RMAV", Quantity = 9, FirstUseDt = ThisMonth.AddMonths(-1), LastUseDt = ThisMonth.AddDays(-1) });
                StandInData.Current.BenefitFamily.cIncomeFamilyList[0].cEBTCardList[0].cEBTRemoteIssuanceList.Add(remote);
                AuditTrailView view = Open(shell, root);

                List<string> lastMonth = Lines(view.treAudit.Nodes[0]);
                Assert.EndsWith(", Remote - Cancelled)", lastMonth[7]);
                // After the cancelled line only a calculated balance follows, listing the same
                // foods as the balance before it.
                Assert.Equal(new[] { "BALANCE: (Calculated)" }, lastMonth.Skip(8));
                Assert.Equal(Lines(view.treAudit.Nodes[0].Nodes[6]), Lines(view.treAudit.Nodes[0].Nodes[8]));
            });
        }

        /// <summary>
        /// A remote adjustment not yet sent, issued today for this month's period, is the only
        /// content of this month's node.
        /// </summary>
        [Fact]
        public void ARemoteAdjustmentThatOpensAPeriodStartsItsBalance()
        {
            Ui.Start((root, shell) =>
            {
                // The participants' returned formula lists are emptied first.
                StandInData.Current.BenefitFamily.cParticipantList.ForEach(participant => participant.cReturnedFormulaList.Clear());
                cEBTRemoteIssuance remote = new cEBTRemoteIssuance { ID = Guid.NewGuid(), IssueDt = new DateTimeOffset(DateTime.Today.AddHours(9)), EBTIssueTypeCd = "ISSU", StatusCd = "NOTS" };
                remote.cEBTRemoteIssuedFoodList.Add(new cEBTRemoteIssuedFood { ID = Guid.NewGuid(), PCon_ID = new Guid("9c000000-0000-4000-8000-000000000003"), RecordTypeCd = "ADJU", Quantity = 16, FirstUseDt = ThisMonth, LastUseDt = ThisMonth.AddMonths(1).AddDays(-1) });
                StandInData.Current.BenefitFamily.cIncomeFamilyList[0].cEBTCardList[0].cEBTRemoteIssuanceList.Add(remote);
                AuditTrailView view = Open(shell, root);

                Assert.Equal(Range(ThisMonth), view.treAudit.Nodes[0].Text);
                Assert.Equal(new[] { "CREDIT", "BALANCE:" }, Lines(view.treAudit.Nodes[0]).Select(text => text.Split(' ')[0]));
                // The balance starts from the adjustment's 16 units of whole milk.
                Assert.Equal("02/001 Milk - Milk, Whole            16.00 GAL", Lines(view.treAudit.Nodes[0].Nodes[1])[1]);
            });
        }

        [Fact]
        public void ACopiedFoodLineKeepsWhetherItShipsDirect()
        {
            Ui.Run(() =>
            {
                // The eleventh constructor argument is the Direct value; CloneMe must carry it
                // over for both "Yes" and "No".
                Func<string, string> copied = direct => new AuditTrailView.cMyIssuedFoodList(null, string.Empty, 1, "CAN", ThisMonth, ThisMonth, 11, string.Empty, 1, string.Empty, direct, string.Empty, string.Empty).CloneMe().Direct;
                Assert.Equal(new[] { "Yes", "No" }, new[] { copied("Yes"), copied("No") });
            });
        }

        /// <summary>
        /// Cases: equal lines give 0; category decides before subcategory (1/9 before 2/1); within
        /// a category the lower subcategory comes first; a missing line (category -1 builds null)
        /// sorts before any line.
        /// </summary>
        [Theory]
        [InlineData(2, 2, 2, 2, 0)]
        [InlineData(1, 9, 2, 1, -1)]
        [InlineData(2, 1, 2, 2, -1)]
        [InlineData(21, 1, -1, 0, 1)]
        public void FoodLinesSortByCategoryThenSubcategory(int category, int subcategory, int otherCategory, int otherSubcategory, int order)
        {
            Ui.Run(() =>
            {
                // The view is made directly, outside the shell, only to call its sort method, and
                // disposed afterwards.
                using (AuditTrailView view = new AuditTrailView())
                {
                    Func<int, int, AuditTrailView.cMyIssuedFoodList> line = (cat, sub) => cat < 0 ? null : new AuditTrailView.cMyIssuedFoodList { CategoryNr = cat, SubCategoryNr = sub };
                    Assert.Equal(order, view.SortByCategoryAndSubCategory(line(category, subcategory), line(otherCategory, otherSubcategory)));
                    // Swapping the arguments must negate the result, so each case checks both
                    // orders.
                    Assert.Equal(-order, view.SortByCategoryAndSubCategory(line(otherCategory, otherSubcategory), line(category, subcategory)));
                }
            });
        }
    }
}
