/*
 * Fires the CardContentsXMLPopUp topic with card text and checks what the popup shows and how it
 * closes. Each test arms Ui.OnNextShown before firing, because the popup appears in the
 * ModalWindows workspace during the fire. After closing, the module work item's CardXML state must
 * be null and the workspace empty. Text that is not XML must produce a message box carrying the
 * same message that XmlDocument.LoadXml throws, while the shell stays visible.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using TALMEBEX.Infrastructure.Interface;
using Xunit;

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// Job 12: the card contents popup.
    /// </summary>
    public class CardContentsTests
    {
        private static WorkItem ModuleWorkItem(WorkItem root)
        {
            // Finds the module work item among the root's children. Single throws if there is none
            // or more than one.
            return root.WorkItems.OfType<ControlledWorkItem<ModuleController>>().Single();
        }

        private static void ShowCardContents(WorkItem root, string cardXml)
        {
            root.EventTopics["CardContentsXMLPopUp"].Fire(null, new EventArgs<string>(cardXml), root, PublicationScope.Global);
        }

        [Fact]
        public void TheCardXmlIsShownIndentedAndCloseClearsIt()
        {
            Ui.Start((root, shell) =>
            {
                string shown = null;
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                {
                    CardContentsXML view = (CardContentsXML)smartPart;
                    shown = view.CardXMLValue.Text;
                    view.btnClose.PerformClick();
                });

                ShowCardContents(root, "<Card><Balance>2</Balance></Card>");

                // Compact XML is shown reformatted with two-space indentation and platform line
                // breaks.
                Assert.Equal("<Card>" + Environment.NewLine + "  <Balance>2</Balance>" + Environment.NewLine + "</Card>", shown);
                Assert.Null(ModuleWorkItem(root).State["CardXML"]);
                Assert.Empty(root.Workspaces.Get("ModalWindows").SmartParts);
            });
        }

        [Theory]
        [InlineData("Close")]
        [InlineData("CloseYourView")]
        public void TheHostsCloseTopicsCloseThePopup(string topic)
        {
            // Both host close topics, fired while the popup is up, must close it and clear the
            // stored card XML.
            Ui.Start((root, shell) =>
            {
                Ui.OnNextShown(root, "ModalWindows", smartPart =>
                    root.EventTopics[topic].Fire(shell, new EventArgs<bool>(true), root, PublicationScope.Global));

                ShowCardContents(root, "<Card/>");

                Assert.Null(ModuleWorkItem(root).State["CardXML"]);
                Assert.Empty(root.Workspaces.Get("ModalWindows").SmartParts);
            });
        }

        [Fact]
        public void TextThatIsNotXmlIsReportedAndTheProgramGoesOn()
        {
            Ui.Start((root, shell) =>
            {
                Ui.OnNextShown(root, "ModalWindows", smartPart => ((CardContentsXML)smartPart).btnClose.PerformClick());
                var reported = Ui.AnsweringMessageBoxes(DialogResult.OK, () => ShowCardContents(root, "no card data"));

                // The expected text is taken from the XmlException that the same input raises, so
                // it matches the runtime's own wording.
                string loadXmlMessage = Assert.Throws<XmlException>(() => new XmlDocument().LoadXml("no card data")).Message;
                Assert.Equal(new[] { loadXmlMessage }, reported);
                Assert.True(shell.Visible);
            });
        }
    }
}
