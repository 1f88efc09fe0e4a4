/*
 * Builds the main window and connects it to the CAB event broker in both directions. The tree
 * nodes and toolbar buttons raise topics globally through the injected work item, so they depend
 * on the WorkItem and ClinicService setters having run first. The subscriber methods take topics
 * that presenters raise and run them on the UI thread. They update the status text, the system
 * message list, the alert list, the family header and the receipt note. The clinic service is
 * shared state: the header, the over-age toggle and the family audit trail all read it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.ClinicServicesDataModule.Interface.Services;
using TALMEBEX.EBTServices.Interface.BusinessEntities.Custom;
using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Constants;

namespace TALMEBEX.Shell
{
    /// <summary>
    /// The main window: the navigation tree, the "MainWorkspace" deck, the host's controls and
    /// what the presenters show on the host (status, system messages, food benefit alerts).
    /// </summary>
    public class ShellForm : Form
    {
        #region Fields

        private WorkItem _workItem;
        private IClinicServicesDataModuleService _clinicService;
        /// <summary>
        /// Fill docking takes whatever space the other docked controls leave, which is why it is
        /// added to Controls first in the constructor.
        /// </summary>
        private readonly DeckWorkspace _mainWorkspace = new DeckWorkspace { Dock = DockStyle.Fill };
        /// <summary>
        /// HideSelection false keeps the chosen area highlighted after focus moves into a screen.
        /// </summary>
        private readonly TreeView _navigation = new TreeView { Dock = DockStyle.Left, Width = 190, HideSelection = false };
        private readonly ToolStrip _hostControls = new ToolStrip();
        private readonly ToolStripStatusLabel _status = new ToolStripStatusLabel { Text = "Ready", Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        private readonly ToolStripStatusLabel _receipt = new ToolStripStatusLabel();
        private readonly Label _familyHeader = new Label { Dock = DockStyle.Top, Height = 22, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly ListBox _systemMessages = new ListBox { Dock = DockStyle.Fill, ForeColor = Color.DarkRed };
        /// <summary>
        /// Starts hidden and appears only once OnShowFoodBenefitsAlerts receives at least one
        /// alert.
        /// </summary>
        private readonly ListBox _alerts = new ListBox { Dock = DockStyle.Right, Width = 330, ForeColor = Color.Red, Visible = false };

        #endregion

        #region Constructor

        /// <summary>
        /// Lays out the main window.
        /// </summary>
        public ShellForm()
        {
            this.Text = "WIC Clinic - Food Benefits (EBT)";
            this.ClientSize = new Size(1180, 760);

            // Each node's key is the topic name Navigate raises. The key "Get Family Audit Trail"
            // is matched literally in Navigate so that it sends the family's IDs.
            this._navigation.Nodes.Add("nodeClinicServicesFoodsEBTOnlyFoodBenefits", "Food Benefits");
            this._navigation.Nodes.Add("nodeClinicServicesFoodsEBTOnlyAuditTrail", "Audit Trail");
            this._navigation.Nodes.Add("Get Family Audit Trail", "Family Audit Trail");
            // Passes the node key (Name), not the displayed text.
            this._navigation.NodeMouseClick += (sender, e) => this.Navigate(e.Node.Name);

            // Save and Refresh raise their topics with empty arguments. The other buttons run
            // local methods that update state or ask the open screen first.
            this.AddHostControl("Save", () => this.Publish(EventTopicNames.SaveClinicServices, EventArgs.Empty));
            this.AddHostControl("Refresh", () => this.Publish(EventTopicNames.RefreshFamily, EventArgs.Empty));
            this.AddHostControl("Show Over-Age and Deceased", this.ToggleOverAgeAndDeceased);
            // Check asks subscribers to allow the action and only reports their answer in the
            // status bar. It never opens Output or Card Activities itself.
            this.AddHostControl("Output", () => this.Check(EventTopicNames.CheckAndSaveForUIOutputPrompt, "Output"));
            this.AddHostControl("Card Activities", () => this.Check(EventTopicNames.CheckAndSaveForCardActivities, "Card activities"));
            this.AddHostControl("Close", this.CloseScreen);

            Panel messages = new Panel { Dock = DockStyle.Bottom, Height = 90 };
            messages.Controls.Add(this._systemMessages);
            messages.Controls.Add(this._alerts);
            StatusStrip statusBar = new StatusStrip();
            statusBar.Items.Add(this._status);
            statusBar.Items.Add(this._receipt);

            // WinForms docks from the last-added control back to the first. So the status bar,
            // toolbar, message panel, tree and header claim their edges in that order, and the
            // workspace fills the rest.
            this.Controls.Add(this._mainWorkspace);
            this.Controls.Add(this._familyHeader);
            this.Controls.Add(this._navigation);
            this.Controls.Add(messages);
            this.Controls.Add(this._hostControls);
            this.Controls.Add(statusBar);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The work item the window raises its topics in.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            // Write-only. Publish dereferences _workItem, so any click before CAB injects it
            // throws.
            set { this._workItem = value; }
        }

        /// <summary>
        /// The clinic services data: the family shown in the header and the over-age switch.
        /// </summary>
        [ServiceDependency]
        public IClinicServicesDataModuleService ClinicService
        {
            set
            {
                this._clinicService = value;
                // The header is filled as soon as the service arrives, before any
                // UpdateFamilyHeader topic.
                this.OnUpdateFamilyHeader(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The workspace the module's screens are shown in.
        /// </summary>
        public DeckWorkspace MainWorkspace
        {
            get { return this._mainWorkspace; }
        }

        /// <summary>
        /// The status bar's text.
        /// </summary>
        public string StatusText
        {
            get { return this._status.Text; }
        }

        /// <summary>
        /// The system messages shown.
        /// </summary>
        public ListBox.ObjectCollection SystemMessages
        {
            get { return this._systemMessages.Items; }
        }

        /// <summary>
        /// The food benefit alerts shown.
        /// </summary>
        public ListBox.ObjectCollection Alerts
        {
            get { return this._alerts.Items; }
        }

        #endregion

        #region Host controls

        /// <summary>
        /// Opens the area of a navigation node: the open screen is told the area changes, then the
        /// node's topic is raised.
        /// </summary>
        public void Navigate(string topic)
        {
            // The open screen is warned first, with the node topic and true, so it can react
            // before the new area's topic fires.
            this.Publish(EventTopicNames.ChangingCSUIArea, new EventArgs<string, bool>(topic, true));
            if (topic == "Get Family Audit Trail")
            {
                // Sends the benefit family's ID and its FFFamilyID cast to int. This needs a
                // loaded BenefitFamily, otherwise it throws.
                this.Publish(topic, new EventArgs<Guid, int>(this._clinicService.BenefitFamily.ID, (int)this._clinicService.BenefitFamily.FFFamilyID));
            }
            else
            {
                this.Publish(topic, EventArgs.Empty);
            }
        }

        private void AddHostControl(string text, Action action)
        {
            // The button's sender and event arguments are dropped; only the action runs.
            this._hostControls.Items.Add(new ToolStripButton(text, null, (sender, e) => action()));
        }

        private void Publish(string topic, EventArgs e)
        {
            // Global scope reaches subscribers in every work item. This form is the sender.
            this._workItem.EventTopics[topic].Fire(this, e, this._workItem, PublicationScope.Global);
        }

        private void Check(string topic, string what)
        {
            // Cancel starts false and stays false unless a subscriber sets it. For example, with
            // Cancel set the status reads "Output held back by the open screen".
            CancelEventArgs e = new CancelEventArgs();
            this.Publish(topic, e);
            this._status.Text = what + (e.Cancel ? " held back by the open screen" : " may go on");
        }

        private void ToggleOverAgeAndDeceased()
        {
            // The flag is flipped on the service before publishing, so subscribers read the new
            // value when they handle the topic.
            this._clinicService.ShowingOverAgeAndDeceased = !this._clinicService.ShowingOverAgeAndDeceased;
            this.Publish(EventTopicNames.ShowOverAgeAndDeceased, EventArgs.Empty);
        }

        private void CloseScreen()
        {
            // Raises "Close" with true for any listener. CloseYourCSView is raised only when the
            // deck has an active screen.
            this.Publish("Close", new EventArgs<bool>(true));
            if (this._mainWorkspace.ActiveSmartPart != null)
            {
                this.Publish(EventTopicNames.CloseYourCSView, EventArgs.Empty);
            }
        }

        #endregion

        #region Host topics

        /// <summary>
        /// Shows a presenter's status text.
        /// </summary>
        [EventSubscription(EventTopicNames.StatusUpdate, ThreadOption.UserInterface)]
        public void OnStatusUpdate(object sender, EventArgs<string> e)
        {
            this._status.Text = e.Data;
        }

        /// <summary>
        /// Shows a presenter's system messages.
        /// </summary>
        [EventSubscription(EventTopicNames.SendSystemMessages, ThreadOption.UserInterface)]
        public void OnSendSystemMessages(object sender, EventArgs<ClientList<cErrorMessage>> e)
        {
            // Each topic replaces the whole list. An empty list leaves it blank, which has the
            // same effect as ClearSystemMessages.
            this._systemMessages.Items.Clear();
            foreach (cErrorMessage message in e.Data)
            {
                // Each line shows the public code, two spaces, then the public description.
                this._systemMessages.Items.Add(message.PublicErrorCd + "  " + message.PublicErrorDc);
            }
        }

        /// <summary>
        /// Empties the system messages.
        /// </summary>
        [EventSubscription(EventTopicNames.ClearSystemMessages, ThreadOption.UserInterface)]
        public void OnClearSystemMessages(object sender, EventArgs e)
        {
            this._systemMessages.Items.Clear();
        }

        /// <summary>
        /// Shows the food benefit alerts.
        /// </summary>
        [EventSubscription(EventTopicNames.ShowFoodBenefitsAlerts, ThreadOption.UserInterface)]
        public void OnShowFoodBenefitsAlerts(object sender, EventArgs<ClientList<Alert>> e)
        {
            this._alerts.Items.Clear();
            foreach (Alert alert in e.Data)
            {
                // Each entry reads "Title: Alert".
                this._alerts.Items.Add(alert.Title + ": " + alert.Alert);
            }
            // An empty alert list hides the panel instead of showing an empty box.
            this._alerts.Visible = this._alerts.Items.Count > 0;
        }

        /// <summary>
        /// Empties or hides the food benefit alerts.
        /// </summary>
        [EventSubscription(EventTopicNames.ClearFoodBenefitsAlerts, ThreadOption.UserInterface)]
        [EventSubscription(EventTopicNames.HideFoodBenefitsAlerts, ThreadOption.UserInterface)]
        public void OnClearFoodBenefitsAlerts(object sender, EventArgs e)
        {
            // Both clearing and hiding empty the list, so a later show starts from nothing.
            this._alerts.Items.Clear();
            this._alerts.Visible = false;
        }

        /// <summary>
        /// Shows the family of the session in the header.
        /// </summary>
        [EventSubscription(EventTopicNames.UpdateFamilyHeader, ThreadOption.UserInterface)]
        public void OnUpdateFamilyHeader(object sender, EventArgs e)
        {
            // With no family the header is empty. Otherwise it reads "  Family " followed by
            // FFFamilyID; the leading spaces indent it in the label.
            this._familyHeader.Text = this._clinicService.BenefitFamily == null ? string.Empty : "  Family " + this._clinicService.BenefitFamily.FFFamilyID;
        }

        /// <summary>
        /// Notes that the receipt of the benefits just issued to the card was sent to print.
        /// </summary>
        [EventSubscription("PrintJustIssuedBenefitsOnline", ThreadOption.UserInterface)]
        public void OnPrintJustIssuedBenefitsOnline(object sender, EventArgs<string, List<BenefitsData>> e)
        {
            // Only the first argument, the card, is shown. The benefits list passed with it is not
            // read here.
            this._receipt.Text = "Receipt for card " + e.First + " sent to the printer";
        }

        #endregion
    }
}
