/*
 * Starts the program through Ui.Start and checks what a first start leaves in place. This covers
 * the visible main window, the navigation tree's three top nodes in order, the MainWorkspace and
 * ModalWindows workspaces, and translators for the two signature entity types.
 */
using System.Linq;
using System.Windows.Forms;
using TALMEBEX.FoodBenefitsEBT.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Interface.Services;
using TALMEBEX.Services.SystemAdministration.BusinessObjects;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// Job 1: the program starts, the main window opens and the module loads.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void StartOpensTheMainWindowAndLoadsTheModule()
        {
            Ui.Start((root, shell) =>
            {
                Assert.True(shell.Visible);
                TreeView navigation = shell.Controls.OfType<TreeView>().Single();
                Assert.Equal(new[] { "nodeClinicServicesFoodsEBTOnlyFoodBenefits", "nodeClinicServicesFoodsEBTOnlyAuditTrail", "Get Family Audit Trail" },
                    navigation.Nodes.Cast<TreeNode>().Select(node => node.Name).ToArray());
                Assert.NotNull(root.Workspaces.Get("MainWorkspace"));
                Assert.NotNull(root.Workspaces.Get("ModalWindows"));

                IEntityTranslatorService translators = root.Services.Get<IEntityTranslatorService>();
                // Each call checks that translating a new, empty entity of the source type gives a
                // non-null result.
                Assert.NotNull(translators.Translate<SignatureImage>(new cSignatureImage()));
                Assert.NotNull(translators.Translate<SignatureCaptureDataSetEntity>(new cSignatureCaptureDataSetEntity()));
            });
        }
    }
}
