using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.EBTServices.Interface.Services;
using TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Services.Stubs;
using TALMEBEX.SignatureCaptureController.Interface.BusinessEntities;
using TALMEBEX.SignatureCaptureController.Interface.Services;
using TALMEBEX.Shell;
using Xunit;

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// Jobs 3-5: the card actions of the Food Benefits screen.
    /// </summary>
    public class CardActionTests
    {
        /// <summary>
        /// First day of the current month, built from DateTime.Today, so the period and first-use
        /// dates the tests expect move with the calendar instead of being fixed.
        /// </summary>
        private static readonly DateTime ThisMonth = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);

        /// <summary>
        /// Reads the card three times: once failing, once succeeding, and once more after switching
        /// to another economic unit.
        /// </summary>
        [Fact]
        public void ReadCardCapturesTheSignatureRaisesTheReceiptAndEnablesWriting()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                List<EventArgs> receipts = Listen(root, "PrintJustIssuedBenefitsOnline");
                cBenefitFamily family = StandInData.Current.BenefitFamily;
                int signatures = family.cSignatureImageList.Count;

                // With the host failing the read, nothing may change: reading stays possible,
                // writing stays off, and no receipt topic is raised.
                StandInData.Current.EBTHost.CardReadSucceeds = false;
                view.btnReadCard.PerformClick();
                Assert.True(view.btnReadCard.Enabled);
                Assert.False(view.btnWriteToCard.Enabled);
                Assert.Empty(receipts);

                // A successful read flips the buttons, raises the receipt topic, and appends
                // exactly one signature labelled Head of Household to the family.
                StandInData.Current.EBTHost.CardReadSucceeds = true;
                view.btnReadCard.PerformClick();
                Assert.False(view.btnReadCard.Enabled);
                Assert.True(view.btnWriteToCard.Enabled);
                Assert.True(view.btnWriteRemote.Enabled);
                // Assert.Single fails unless exactly one event was raised across both reads.
                // IsType fails unless that event carries the two-part arguments of card number and
                // benefit list.
                EventArgs<string, List<BenefitsData>> receipt = Assert.IsType<EventArgs<string, List<BenefitsData>>>(Assert.Single(receipts));
                Assert.Equal("6103720000012345", receipt.First);
                Assert.Equal(signatures + 1, family.cSignatureImageList.Count);
                Assert.Equal("Head of Household", family.cSignatureImageList.Last().PersonType);

                // Reading for the second economic unit leaves remote writing off, so the remote
                // option depends on the selected unit and not on the read alone.
                view.cboEconomicUnit.SelectedIndex = 1;
                view.btnReadCard.PerformClick();
                Assert.False(view.btnWriteRemote.Enabled);
            });
        }

        /// <summary>
        /// Writes the selected benefits with a mailed reason and checks what the write added to the
        /// card.
        /// </summary>
        [Fact]
        public void WriteToCardIssuesTheSelectedBenefitsWithTheMailReasonAndTheCardAnswers()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                // The first unit's active card is taken before writing, so the issuances it gains
                // can be isolated later with Skip(issuances).
                cEBTCard card = StandInData.Current.BenefitFamily.cIncomeFamilyList[0].CurrentActiveCard;
                int issuances = card.cEBTIssuanceList.Count;
                view.btnReadCard.PerformClick();
                // Toggling Mailed checks that the reason label is bold only while Mailed is on.
                // The final state is on, with a reason code that includes a trailing space, and
                // that exact string is expected on every written issuance.
                view.chkMailed.Checked = true;
                Assert.True(view.lblMailedReason.Font.Bold);
                view.chkMailed.Checked = false;
                Assert.False(view.lblMailedReason.Font.Bold);
                view.chkMailed.Checked = true;
                view.cboReason.SelectedValue = "ILL ";
                // The callback keeps the shown smart part for the type check and closes it in the
                // ModalWindows workspace.
                object answer = null;
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    answer = smartPart;
                    root.Workspaces.Get("ModalWindows").Close(smartPart);
                });

                view.btnWriteToCard.PerformClick();

                Assert.Equal("CompareItemsPopUp", answer.GetType().Name);
                List<cEBTIssuance> written = card.cEBTIssuanceList.Skip(issuances).ToList();
                Assert.All(written, issuance => Assert.Equal("ILL ", issuance.EBTMailedReasonCd));
                // Written foods start either this month or next. For a run on any day of March,
                // the distinct first-use dates must be exactly March 1 and April 1, in that order.
                Assert.Equal(new[] { ThisMonth, ThisMonth.AddMonths(1) }, written.SelectMany(issuance => issuance.cEBTIssuedFoodList).Select(food => food.FirstUseDt.Date).Distinct().OrderBy(date => date));
                // No package under the first period's participants may still be labelled (New),
                // and writing is switched off once the selection has been written.
                Assert.DoesNotContain(view.treBenefits.Nodes[0].Nodes.Cast<TreeNode>(), node => node.Nodes.Cast<TreeNode>().Any(package => package.Text.EndsWith("(New)", StringComparison.Ordinal)));
                Assert.False(view.btnWriteToCard.Enabled);
            });
        }

        /// <summary>
        /// Makes the card short of a period's balance, reads it, and declines the balance-to-issue
        /// popup.
        /// </summary>
        [Fact]
        public void ACardReadShortOfItsBalanceOpensTheBalanceToIssuePopupAndDecliningRevertsTheQuantities()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                FoodBenefitsEBTViewPresenter presenter = PresenterOf(view);
                // A normal read and write first puts issuances for next month on the card. The
                // popup shown by the write is simply closed.
                view.btnReadCard.PerformClick();
                Ui.OnNextShown(root, "ModalWindows", smartPart => root.Workspaces.Get("ModalWindows").Close(smartPart));
                view.btnWriteToCard.PerformClick();
                cEBTCard card = presenter.EUCurrentActiveCard;
                // Removing the first food of the latest issuance that starts next month leaves
                // that period short. LoadEBTView(firstTime: true) then reloads the presenter from
                // the changed card.
                card.cEBTIssuanceList.Last(issuance => issuance.cEBTIssuedFoodList.Any(food => food.FirstUseDt.Date == ThisMonth.AddMonths(1))).cEBTIssuedFoodList.RemoveAt(0);
                presenter.LoadEBTView(firstTime: true);
                object shown = null;
                // Inside the popup, one quantity is changed to 1 and the window is closed without
                // a reply, which is the declining path.
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    shown = smartPart;
                    presenter.EUBalanceToIssueItems.Values.Single()[0].QuantityToBeIssued = 1;
                    root.Workspaces.Get("ModalWindows").Close(smartPart);
                });

                view.btnReadCard.PerformClick();

                // Only the next-month period is short, so the balance dictionary holds a single
                // key starting then. None of its items may keep a changed quantity after the popup
                // closes.
                Assert.Equal("EUBalanceToIssuePopup", shown.GetType().Name);
                Assert.Equal(ThisMonth.AddMonths(1), presenter.EUBalanceToIssueItems.Keys.Single().FirstDate);
                Assert.DoesNotContain(presenter.EUBalanceToIssueItems.Values.Single(), item => item.HasQuantityToBeIssuedChanged);
            });
        }

        /// <summary>
        /// Answers the remote-write question No, then Yes, and checks that only Yes records a
        /// remote issuance.
        /// </summary>
        [Fact]
        public void WriteRemoteRecordsAPendingRemoteIssuanceOfTheSelectedFoodsOnYesAndNothingOnNo()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                FoodBenefitsEBTViewPresenter presenter = PresenterOf(view);
                int remotes = presenter.EUCurrentActiveCard.cEBTRemoteIssuanceList.Count;
                // No comes first. The count check at the top of each pass proves No added nothing,
                // so the single new remote issuance found afterwards comes from Yes.
                foreach (DialogResult answer in new[] { DialogResult.No, DialogResult.Yes })
                {
                    Assert.Equal(remotes, presenter.EUCurrentActiveCard.cEBTRemoteIssuanceList.Count);
                    List<string> asked = Ui.AnsweringMessageBoxes(answer, () => view.btnWriteRemote.PerformClick());
                    // Each click asks exactly one question, with the same text for both answers.
                    Assert.Equal(new[] { "The selected benefits will be sent to the card remotely. Do you want to continue?" }, asked);
                }

                cEBTRemoteIssuance remote = Assert.Single(presenter.EUCurrentActiveCard.cEBTRemoteIssuanceList.Skip(remotes));
                // The new remote issuance has status AVAL. Its category 11 foods carry quantities
                // 7 and 8 in list order, and a food is marked direct-ship exactly when its
                // category is 11.
                Assert.Equal("AVAL", remote.StatusCd);
                Assert.Equal(new[] { 7m, 8m }, remote.cEBTRemoteIssuedFoodList.Where(food => food.Ctg == 11).Select(food => food.Quantity));
                Assert.All(remote.cEBTRemoteIssuedFoodList, food => Assert.Equal(food.Ctg == 11, food.DirectShipIn));
                // After the remote write, the presenter reports pending remote issuances, the tree
                // shows no (New) packages, and both write buttons are off.
                Assert.True(presenter.PendingRemoteIssuances());
                Assert.DoesNotContain(view.treBenefits.Nodes[0].Nodes.Cast<TreeNode>(), node => node.Nodes.Cast<TreeNode>().Any(package => package.Text.EndsWith("(New)", StringComparison.Ordinal)));
                Assert.False(view.btnWriteToCard.Enabled || view.btnWriteRemote.Enabled);
            });
        }

        /// <summary>
        /// Moves benefits from the third unit's hot card to its replacement card.
        /// </summary>
        [Fact]
        public void TransferBenefitsMovesThePendingPeriodFromTheHotCardToItsReplacement()
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                // For the third unit only Transfer is enabled, every card button is off, and the
                // second tree node is tagged (Transfer).
                view.cboEconomicUnit.SelectedIndex = 2;
                cEBTCard card = PresenterOf(view).EUCurrentActiveCard;
                Assert.True(view.btnTransferBenefits.Enabled);
                Assert.False(view.btnReadCard.Enabled || view.btnWriteToCard.Enabled || view.btnWriteRemote.Enabled);
                Assert.EndsWith(" (Transfer)", view.treBenefits.Nodes[1].Text);
                object answer = null;
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    // ForTransfer is read by reflection because the callback receives the popup
                    // only as an object. The test expects it to be true.
                    answer = smartPart.GetType().GetProperty("ForTransfer").GetValue(smartPart);
                    root.Workspaces.Get("ModalWindows").Close(smartPart);
                });

                view.btnTransferBenefits.PerformClick();

                Assert.Equal(true, answer);
                // The transfer is the card's last issuance, with type TRAN. Its this-month foods
                // carry quantities 8, 2, 72 and 16 in list order. Afterwards Transfer is off and
                // Write is on.
                cEBTIssuance transfer = card.cEBTIssuanceList.Last();
                Assert.Equal("TRAN", transfer.EBTIssueTypeCd);
                Assert.Equal(new[] { 8m, 2m, 72m, 16m }, transfer.cEBTIssuedFoodList.Where(food => food.FirstUseDt.Date == ThisMonth).Select(food => food.Quantity));
                Assert.False(view.btnTransferBenefits.Enabled);
                Assert.True(view.btnWriteToCard.Enabled);
            });
        }

        /// <summary>
        /// Runs once closing the balance-to-issue popup without a reply and once answering it with
        /// a manual reason.
        /// </summary>
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AdjustBenefitsOpensTheBalanceToIssueFromThePreviewAndIssuesWithTheManualReasonOrReverts(bool answered)
        {
            // Works on a copy of the sample data in which EBT.EBTDeliveryMethod is set to Online.
            // The copy is passed to Ui.Start and deleted after the run; under this setting the
            // Adjust button is expected to be visible and enabled.
            string file = ChangedSample(sample => sample.Descendants("cSystemParameter").Single(parameter => (string)parameter.Element("Name") == "EBT.EBTDeliveryMethod").SetElementValue("CharacterValue", "Online"));
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTView view = Open(shell);
                FoodBenefitsEBTViewPresenter presenter = PresenterOf(view);
                cEBTCard card = presenter.EUCurrentActiveCard;
                int adjustments = card.cEBTAdjustmentTransactionList.Count;
                Assert.True(view.btnAdjustBenefits.Visible && view.btnAdjustBenefits.Enabled);
                view.btnAdjustBenefits.PerformClick();
                // Adjust adds a PREVIEW BALANCE-TO-ISSUE node as the first child of the second
                // period.
                TreeNode preview = view.treBenefits.Nodes[1].Nodes[0];
                Assert.Equal("PREVIEW BALANCE-TO-ISSUE", preview.Text);
                // The dictionary key spans this month from its first day to the day before next
                // month's first; for March that is 1 to 31 March. Within it, the item with short
                // description 02/002 is taken.
                EUBalanceToIssueItem milk = presenter.EUBalanceToIssueItems[new IssuanceDates(ThisMonth, ThisMonth.AddMonths(1).AddDays(-1))].Single(item => item.FoodDescriptionShort == "02/002");
                object shown = null;
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    shown = smartPart;
                    // The popup lowers the quantity from 8 to 6. When answered, it fires the reply
                    // topic with reason CARD and a note, and arms a second callback that closes
                    // the next popup shown.
                    milk.QuantityToBeIssued = 6;
                    if (answered)
                    {
                        root.EventTopics["EUBalanceToIssueReponse"].Fire(smartPart, new EventArgs<string, string>("CARD", "counted at the store"), root, PublicationScope.Global);
                        Ui.OnNextShown(root, "ModalWindows", verify => root.Workspaces.Get("ModalWindows").Close(verify));
                    }
                    root.Workspaces.Get("ModalWindows").Close(smartPart);
                });

                // Selecting the preview node is what opens the balance-to-issue popup.
                view.treBenefits.SelectedNode = preview;

                Assert.Equal("EUBalanceToIssuePopup", shown.GetType().Name);
                // With a reply, one adjustment with reason CARD holds a single food of quantity
                // -2, which is the change from 8 to 6. Without a reply, no adjustment is added and
                // the quantity returns to 8.
                if (answered)
                {
                    cEBTAdjustmentTransaction adjustment = Assert.Single(card.cEBTAdjustmentTransactionList.Skip(adjustments));
                    Assert.Equal("CARD", adjustment.ManAdjReasonCd);
                    Assert.Equal(-2m, Assert.Single(adjustment.cEBTAdjustmentFoodList).Quantity);
                }
                else
                {
                    Assert.Equal(adjustments, card.cEBTAdjustmentTransactionList.Count);
                    Assert.Equal(8m, milk.QuantityToBeIssued);
                }
            }, file);
            File.Delete(file);
        }

        [Theory]
        [InlineData(BenefitValidationResult.OK, false, null)]
        [InlineData(BenefitValidationResult.NoPackages, true, "The economic unit has no food packages.")]
        [InlineData(BenefitValidationResult.FBBenefitsPending, false, "Food benefits are pending for this economic unit; the screen is refreshed.")]
        [InlineData(BenefitValidationResult.MDBenefitsPending, false, "Medical benefits are pending for this economic unit; the screen is refreshed.")]
        [InlineData(BenefitValidationResult.VARemoveBenefitsPending, true, "A removal of benefits is pending for this economic unit.")]
        [InlineData(BenefitValidationResult.VABenefitsPending, true, "Benefits are pending for this economic unit.")]
        public void OnlyNoPackagesAndTheVAResultsCountAsUnsentBenefits(BenefitValidationResult result, bool unsent, string message)
        {
            Ui.Start((root, shell) =>
            {
                FoodBenefitsEBTViewPresenter presenter = PresenterOf(Open(shell));
                StandInData.Current.EBTHost.PendingBenefitValidation = result;
                // RefreshValidation makes the service pick up the result just set on the host
                // before the presenter asks.
                root.Services.Get<IPendingBenefitValidationEBTService>().RefreshValidation();

                // Passing true must show no message box yet return the same answer as the default
                // call. FB and MD pending still show a message while returning false.
                Assert.Empty(Ui.AnsweringMessageBoxes(DialogResult.OK, () => Assert.Equal(unsent, presenter.DoesEUHaveUnsentBenefits(true))));
                List<string> shown = Ui.AnsweringMessageBoxes(DialogResult.OK, () => Assert.Equal(unsent, presenter.DoesEUHaveUnsentBenefits()));
                Assert.Equal(message == null ? new string[0] : new[] { message }, shown);
            });
        }

        /// <summary>
        /// Replaces the signature service with a Pad and checks the person type and no-signature
        /// reason recorded after each read.
        /// </summary>
        [Fact]
        public void TheSignatureKeepsTheSignersTypeAndMailedCardsRecordMail()
        {
            // The Pad stands in for the signature capture service, so each case decides who signs.
            Pad pad = new Pad();
            Ui.Start((root, shell) =>
            {
                // The registered service is removed first so the Pad can be added under the same
                // interface.
                root.Services.Remove<ISignatureCaptureService>();
                root.Services.Add<ISignatureCaptureService>(pad);
                FoodBenefitsEBTView view = Open(shell);
                FoodBenefitsEBTViewPresenter presenter = PresenterOf(view);
                cBenefitFamily family = presenter.CurrentBenefitFamily;
                // Head of household and proxy get their labels, and another participant gets an
                // empty type. With no signer the type is null and the reason is REFU, or MAIL when
                // the card is mailed, even though the pad still returns REFU.
                var cases = new[]
                {
                    new { Signer = family.HeadOfHousehold.ID, Mailed = false, Type = "Head of Household", Reason = (string)null },
                    new { Signer = family.Proxy.ID, Mailed = false, Type = "Proxy", Reason = (string)null },
                    new { Signer = family.cParticipantList[1].FMem_ID, Mailed = false, Type = string.Empty, Reason = (string)null },
                    new { Signer = Guid.Empty, Mailed = false, Type = (string)null, Reason = "REFU" },
                    new { Signer = Guid.Empty, Mailed = true, Type = (string)null, Reason = "MAIL" }
                };
                foreach (var signing in cases)
                {
                    pad.Signer = signing.Signer;
                    // The pad reports reason REFU only when no one signs.
                    pad.Reason = signing.Signer == Guid.Empty ? "REFU" : null;
                    view.chkMailed.Checked = signing.Mailed;
                    // OnAfterCardAccess is called directly with a successful read and an empty
                    // message, which adds one signature each time.
                    presenter.OnAfterCardAccess(this, new EventArgs<CardAccess, bool, string>(CardAccess.Read, true, string.Empty));
                    cSignatureImage signature = family.cSignatureImageList.Last();
                    Assert.Equal(signing.Type, signature.PersonType);
                    Assert.Equal(signing.Reason, signature.NoSignatureReasonCd);
                }

                // A read with a non-empty message, or a failed read, adds no signature.
                int signatures = family.cSignatureImageList.Count;
                presenter.OnAfterCardAccess(this, new EventArgs<CardAccess, bool, string>(CardAccess.Read, true, "A"));
                presenter.OnAfterCardAccess(this, new EventArgs<CardAccess, bool, string>(CardAccess.Read, false, string.Empty));
                Assert.Equal(signatures, family.cSignatureImageList.Count);

                // Even with the unit's card list cleared, a successful read still adds a
                // signature.
                presenter.SelectedIncomeFamily.cEBTCardList.Clear();
                presenter.OnAfterCardAccess(this, new EventArgs<CardAccess, bool, string>(CardAccess.Read, true, string.Empty));
                Assert.Equal(signatures + 1, family.cSignatureImageList.Count);
            });
        }

        /// <summary>
        /// Loads the sample data, applies the change, and saves the result to a new uniquely named
        /// file in the temp folder. It returns that path, and the caller deletes the file.
        /// </summary>
        private static string ChangedSample(Action<XDocument> change)
        {
            XDocument sample = XDocument.Load(Ui.SampleDataFile);
            change(sample);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            sample.Save(file);
            return file;
        }

        /// <summary>
        /// Navigates the shell to the Food Benefits node. Fails unless the main workspace's active
        /// smart part is the Food Benefits view.
        /// </summary>
        private static FoodBenefitsEBTView Open(ShellForm shell)
        {
            shell.Navigate("nodeClinicServicesFoodsEBTOnlyFoodBenefits");
            return Assert.IsType<FoodBenefitsEBTView>(shell.MainWorkspace.ActiveSmartPart);
        }

        private static FoodBenefitsEBTViewPresenter PresenterOf(FoodBenefitsEBTView view)
        {
            // Reads the view's private _presenter field by reflection. GetField returns null, and
            // the call throws, if no such field exists.
            return (FoodBenefitsEBTViewPresenter)typeof(FoodBenefitsEBTView).GetField("_presenter", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
        }

        /// <summary>
        /// Subscribes a new Listener's On method to the topic, called on the publisher's thread.
        /// Returns the listener's list, so the test sees every argument raised after this call.
        /// </summary>
        private static List<EventArgs> Listen(WorkItem root, string topic)
        {
            Listener listener = new Listener();
            root.EventTopics[topic].AddSubscription(listener, typeof(Listener).GetMethod("On"), root, ThreadOption.Publisher);
            return listener.Raised;
        }

        /// <summary>
        /// A signature pad on which the given member signs, or no one with the given reason.
        /// </summary>
        public class Pad : ISignatureCaptureService
        {
            /// <summary>Who signs.</summary>
            public Guid Signer { get; set; }

            /// <summary>The no-signature reason.</summary>
            public string Reason { get; set; }

            /// <summary>The signature.</summary>
            public SignatureResponse GetSignature(SignatureRequest request)
            {
                // Returns the configured signer and reason, with an empty error message, whatever
                // the request.
                return new SignatureResponse { FMemId = this.Signer, ReasonCode = this.Reason, ErrorMessage = string.Empty };
            }
        }

        /// <summary>
        /// Keeps what a topic raises.
        /// </summary>
        public class Listener
        {
            /// <summary>What was raised.</summary>
            public List<EventArgs> Raised { get; } = new List<EventArgs>();

            /// <summary>Keeps the arguments.</summary>
            public void On(object sender, EventArgs e)
            {
                this.Raised.Add(e);
            }
        }
    }
}
