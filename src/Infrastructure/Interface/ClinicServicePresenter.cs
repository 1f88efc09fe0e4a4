using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.EventBroker;
using TALMEBEX.ClinicServicesDataModule.Interface.Services;
using TALMEBEX.ClinicServicesDataModule.Interface.BusinessEntities.Custom;
using TALMEBEX.ErrorMessageController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Constants;
using TALMEBEX.SecurityController.Interface.Services;

namespace TALMEBEX.Infrastructure.Interface
{
    /// <summary>
    /// Base of the presenters of the Clinic Services screens (the screens shown in the shell's
    /// main workspace for the open benefit family). It talks to the host (the shell) through the
    /// event broker: status text, system messages and the food benefit alert scroller go out on
    /// the topics of <see cref="EventTopicNames"/>; the host's save, refresh, area change, output
    /// prompt, card activity and close requests come in on them and call the virtual hooks that
    /// the screens override.
    /// </summary>
    public abstract class ClinicServicePresenter<TView> : Presenter<TView>
    {
        #region Constants

        /// <summary>Application code of the Clinic Services units on the permission server.</summary>
        public const string ClinicServicesApplicationCd = "CS";

        #endregion

        #region Events to the host

        /// <summary>Status bar text. Topic <see cref="EventTopicNames.StatusUpdate"/>.</summary>
        [EventPublication(EventTopicNames.StatusUpdate, PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> HostStatusUpdate;

        /// <summary>Messages for the host's message area. Topic <see cref="EventTopicNames.SendSystemMessages"/>.</summary>
        [EventPublication(EventTopicNames.SendSystemMessages, PublicationScope.Global)]
        public event EventHandler<EventArgs<ClientList<cErrorMessage>>> HostSendSystemMessages;

        /// <summary>Empties the host's message area. Topic <see cref="EventTopicNames.ClearSystemMessages"/>.</summary>
        [EventPublication(EventTopicNames.ClearSystemMessages, PublicationScope.Global)]
        public event EventHandler<EventArgs> HostClearSystemMessages;

        /// <summary>Sets up the alert scroller. Topic <see cref="EventTopicNames.AddFoodBenefitsAlerts"/>.</summary>
        [EventPublication(EventTopicNames.AddFoodBenefitsAlerts, PublicationScope.Global)]
        public event EventHandler<EventArgs> HostAddFoodBenefitsAlerts;

        /// <summary>Empties the alert scroller. Topic <see cref="EventTopicNames.ClearFoodBenefitsAlerts"/>.</summary>
        [EventPublication(EventTopicNames.ClearFoodBenefitsAlerts, PublicationScope.Global)]
        public event EventHandler<EventArgs> HostClearFoodBenefitsAlerts;

        /// <summary>Alerts to show. Topic <see cref="EventTopicNames.ShowFoodBenefitsAlerts"/>.</summary>
        [EventPublication(EventTopicNames.ShowFoodBenefitsAlerts, PublicationScope.Global)]
        public event EventHandler<EventArgs<ClientList<Alert>>> HostShowFoodBenefitsAlerts;

        /// <summary>Hides the alert scroller. Topic <see cref="EventTopicNames.HideFoodBenefitsAlerts"/>.</summary>
        [EventPublication(EventTopicNames.HideFoodBenefitsAlerts, PublicationScope.Global)]
        public event EventHandler<EventArgs> HostHideFoodBenefitsAlerts;

        /// <summary>The family changed. Topic <see cref="EventTopicNames.UpdateFamilyHeader"/>.</summary>
        [EventPublication(EventTopicNames.UpdateFamilyHeader, PublicationScope.Global)]
        public event EventHandler<EventArgs> HostUpdateFamilyHeader;

        #endregion

        #region Fields

        private bool _closed;

        #endregion

        #region Messages to the host

        /// <summary>
        /// Shows text in the host's status bar (e.g. "Retrieving Food Benefits ....", "Ready").
        /// </summary>
        public void DisplayStatus(string message)
        {
            EventHandler<EventArgs<string>> handler = this.HostStatusUpdate;
            if (handler != null)
            {
                handler(this, new EventArgs<string>(message));
            }
        }

        /// <summary>
        /// Shows the messages (screen errors, warnings) in the host's system message area,
        /// in place of the ones shown before.
        /// </summary>
        public void SendSystemMessages(ClientList<cErrorMessage> messages)
        {
            EventHandler<EventArgs<ClientList<cErrorMessage>>> handler = this.HostSendSystemMessages;
            if (handler != null)
            {
                handler(this, new EventArgs<ClientList<cErrorMessage>>(messages ?? new ClientList<cErrorMessage>()));
            }
        }

        /// <summary>
        /// Empties the host's system message area.
        /// </summary>
        public void ClearSystemMessages()
        {
            EventHandler<EventArgs> handler = this.HostClearSystemMessages;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Sets up the host's food benefit alert scroller for this screen.
        /// </summary>
        public void AddFoodBenefitsAlerts()
        {
            EventHandler<EventArgs> handler = this.HostAddFoodBenefitsAlerts;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Removes every alert from the host's food benefit alert scroller.
        /// </summary>
        public void ClearFoodBenefitsAlerts()
        {
            EventHandler<EventArgs> handler = this.HostClearFoodBenefitsAlerts;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Shows the alerts in the host's food benefit alert scroller, in place of the ones shown
        /// before; an empty list leaves the scroller empty.
        /// </summary>
        public void ShowFoodBenefitsAlerts(ClientList<Alert> alerts)
        {
            EventHandler<EventArgs<ClientList<Alert>>> handler = this.HostShowFoodBenefitsAlerts;
            if (handler != null)
            {
                handler(this, new EventArgs<ClientList<Alert>>(alerts ?? new ClientList<Alert>()));
            }
        }

        /// <summary>
        /// Hides the host's food benefit alert scroller (the screen is going away).
        /// </summary>
        public void HideFoodBenefitAlerts()
        {
            EventHandler<EventArgs> handler = this.HostHideFoodBenefitsAlerts;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Has the host refresh its family header from the clinic services data module.
        /// </summary>
        public void UpdateFamilyHeader()
        {
            EventHandler<EventArgs> handler = this.HostUpdateFamilyHeader;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Tells the clerk which participants' food packages were switched, by issuance month.
        /// The key is the participant, each date an issuance month, the flag true when the
        /// package of that month was switched and false when it was switched back.
        /// </summary>
        protected void DisplayPackageSwitchingChanges(Dictionary<string, Dictionary<DateTime, bool>> changes)
        {
            string text = FormatPackageSwitchingChanges(changes);
            if (text.Length == 0)
            {
                return;
            }

            this.TempUnLockMouse();
            try
            {
                MessageBox.Show(text, "Food Package Changes", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            finally
            {
                this.TempReLockMouse();
            }
        }

        /// <summary>
        /// The text DisplayPackageSwitchingChanges shows: one block per participant, one line per
        /// month in date order; empty when there is no change.
        /// </summary>
        public static string FormatPackageSwitchingChanges(Dictionary<string, Dictionary<DateTime, bool>> changes)
        {
            if (changes == null || changes.Count == 0)
            {
                return string.Empty;
            }

            StringBuilder text = new StringBuilder();
            text.AppendLine("The food packages were changed as follows:");
            foreach (KeyValuePair<string, Dictionary<DateTime, bool>> participant in changes)
            {
                text.AppendLine();
                text.AppendLine(participant.Key);
                if (participant.Value == null)
                {
                    continue;
                }

                List<DateTime> months = new List<DateTime>(participant.Value.Keys);
                months.Sort();
                foreach (DateTime month in months)
                {
                    text.AppendLine(string.Format(CultureInfo.CurrentCulture, "    {0}: {1}",
                        month.ToString("MM/yyyy", CultureInfo.CurrentCulture),
                        participant.Value[month] ? "package switched" : "package switched back"));
                }
            }

            return text.ToString().TrimEnd();
        }

        #endregion

        #region Output images

        /// <summary>File of the image printed at the top of output pages, in the application folder.</summary>
        public const string HeaderImageFileName = "UIOutputHeader.png";

        /// <summary>File of the image printed at the bottom of output pages, in the application folder.</summary>
        public const string FooterImageFileName = "UIOutputFooter.png";

        private Image _headerImage;
        private Image _footerImage;

        /// <summary>
        /// Image printed at the top of output pages (the agency's letterhead); null when there is
        /// none. Loaded by GetUIOutputImages.
        /// </summary>
        public Image HeaderImage
        {
            get { return this._headerImage; }
        }

        /// <summary>
        /// Image printed at the bottom of output pages; null when there is none. Loaded by
        /// GetUIOutputImages.
        /// </summary>
        public Image FooterImage
        {
            get { return this._footerImage; }
        }

        /// <summary>
        /// Loads the header and footer images of printed output from the application folder
        /// (files HeaderImageFileName and FooterImageFileName); a missing or unreadable file
        /// leaves its image null, so nothing is drawn. Images already loaded are kept.
        /// </summary>
        public void GetUIOutputImages()
        {
            if (this._headerImage == null)
            {
                this._headerImage = LoadOutputImage(HeaderImageFileName);
            }

            if (this._footerImage == null)
            {
                this._footerImage = LoadOutputImage(FooterImageFileName);
            }
        }

        private static Image LoadOutputImage(string fileName)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                // The file is read into memory so it is not kept locked while the image lives.
                using (MemoryStream stream = new MemoryStream(File.ReadAllBytes(path)))
                {
                    return new Bitmap(Image.FromStream(stream));
                }
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (IOException)
            {
                return null;
            }
        }

        #endregion

        #region Security and data

        /// <summary>
        /// The signed-in user's access to a Clinic Services unit (a screen, a button, an option),
        /// at the user's own site.
        /// </summary>
        protected IUnitAccess GetAccess(string viewName)
        {
            return this.SecurityService.GetUnitPermission(ClinicServicesApplicationCd, viewName);
        }

        /// <summary>
        /// The signed-in user's access to a Clinic Services unit at the given local agency and
        /// clinic (e.g. the family's own).
        /// </summary>
        protected IUnitAccess GetAccess(string viewName, Guid laId, Guid clinicId)
        {
            return this.SecurityService.GetUnitPermission(ClinicServicesApplicationCd, viewName, laId, clinicId);
        }

        private ISecurityService SecurityService
        {
            get { return this.WorkItem.Services.Get<ISecurityService>(true); }
        }

        /// <summary>
        /// Saves the open benefit family through the clinic services data module, shows the
        /// outcome in the status bar and has the host refresh its family header. The module
        /// reloads the family, so entities held before the save are stale afterwards.
        /// </summary>
        protected bool SaveBenefitFamily()
        {
            IClinicServicesDataModuleService service = this.WorkItem.Services.Get<IClinicServicesDataModuleService>(true);
            this.DisplayStatus("Saving ....");
            this.LockMouse();
            bool saved;
            try
            {
                saved = service.SaveBenefitFamily();
            }
            finally
            {
                this.UnLockMouse();
            }

            this.DisplayStatus(saved ? "Ready" : "The family was not saved");
            if (saved)
            {
                this.UpdateFamilyHeader();
            }

            return saved;
        }

        #endregion

        #region Hooks

        /// <summary>
        /// The benefit family was reloaded: the screen rebinds. Nothing by default.
        /// </summary>
        protected virtual void OnRefreshFamily()
        {
        }

        /// <summary>
        /// Saves the screen's changes; true when saved. By default the benefit family is saved.
        /// </summary>
        protected virtual bool Save()
        {
            return this.SaveBenefitFamily();
        }

        /// <summary>
        /// The clerk is moving to another Clinic Services area (e.Data: First the area being
        /// opened, Second true when this screen is to close). By default the screen closes when
        /// asked to.
        /// </summary>
        public virtual void OnChangingCSUIArea(object sender, EventArgs<string, bool> e)
        {
            if (e != null && e.Second)
            {
                this.OnCloseView();
            }
        }

        /// <summary>
        /// Closes the screen: the view leaves its workspace and the presenter leaves its work item
        /// (which ends its event subscriptions). Overrides drop what is pending first.
        /// </summary>
        public virtual void OnCloseView()
        {
            if (this._closed)
            {
                return;
            }

            this._closed = true;
            this.CloseView();
            this.Dispose();
        }

        /// <summary>
        /// Checked before an output (print) prompt: true when it may go on. By default true.
        /// </summary>
        public virtual bool CheckAndSaveForUIOutputPrompt()
        {
            return true;
        }

        /// <summary>
        /// Checked before a card activity: true when it may go on. propogate asks that the check
        /// also goes to what the screen holds; by default there is nothing to check and it is true.
        /// </summary>
        public virtual bool CheckAndSaveForCardActivities(bool propogate)
        {
            return true;
        }

        #endregion

        #region Host requests

        /// <summary>
        /// The host's Save. Topic <see cref="EventTopicNames.SaveClinicServices"/>.
        /// </summary>
        [EventSubscription(EventTopicNames.SaveClinicServices, ThreadOption.UserInterface)]
        public void OnSaveRequested(object sender, EventArgs e)
        {
            if (!this._closed)
            {
                this.Save();
            }
        }

        /// <summary>
        /// The family was reloaded. Topic <see cref="EventTopicNames.RefreshFamily"/>.
        /// </summary>
        [EventSubscription(EventTopicNames.RefreshFamily, ThreadOption.UserInterface)]
        public void OnRefreshFamilyRequested(object sender, EventArgs e)
        {
            if (!this._closed)
            {
                this.OnRefreshFamily();
            }
        }

        /// <summary>
        /// The clerk moves to another area. Topic <see cref="EventTopicNames.ChangingCSUIArea"/>.
        /// </summary>
        [EventSubscription(EventTopicNames.ChangingCSUIArea, ThreadOption.UserInterface)]
        public void OnChangingCSUIAreaRequested(object sender, EventArgs<string, bool> e)
        {
            if (!this._closed)
            {
                this.OnChangingCSUIArea(sender, e);
            }
        }

        /// <summary>
        /// Before an output prompt; sets Cancel when the screen says no.
        /// Topic <see cref="EventTopicNames.CheckAndSaveForUIOutputPrompt"/>.
        /// </summary>
        [EventSubscription(EventTopicNames.CheckAndSaveForUIOutputPrompt, ThreadOption.UserInterface)]
        public void OnCheckAndSaveForUIOutputPromptRequested(object sender, CancelEventArgs e)
        {
            if (!this._closed && !e.Cancel && !this.CheckAndSaveForUIOutputPrompt())
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Before a card activity; sets Cancel when the screen says no.
        /// Topic <see cref="EventTopicNames.CheckAndSaveForCardActivities"/>.
        /// </summary>
        [EventSubscription(EventTopicNames.CheckAndSaveForCardActivities, ThreadOption.UserInterface)]
        public void OnCheckAndSaveForCardActivitiesRequested(object sender, CancelEventArgs e)
        {
            if (!this._closed && !e.Cancel && !this.CheckAndSaveForCardActivities(true))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The host closes the Clinic Services screen. Topic <see cref="EventTopicNames.CloseYourCSView"/>.
        /// </summary>
        [EventSubscription(EventTopicNames.CloseYourCSView, ThreadOption.UserInterface)]
        public void OnCloseYourCSViewRequested(object sender, EventArgs e)
        {
            this.OnCloseView();
        }

        #endregion
    }
}
