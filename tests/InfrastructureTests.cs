/*
 * Checks two infrastructure behaviours that the screens' lists rely on. The first is ClientList's
 * search by a Hashtable of property names and values. The second is WICComboBox showing its active
 * list while keeping an inactive entry that is currently chosen.
 */
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using TALMEBEX.CodeController.Interface.BusinessEntities;
using TALMEBEX.Infrastructure.Control;
using TALMEBEX.Infrastructure.Interface.BusinessEntities;
using Xunit;

namespace TALMEBEX.FoodBenefitsEBT.Tests
{
    /// <summary>
    /// The shared infrastructure's rules that the screens' lists rest on.
    /// </summary>
    public class InfrastructureTests
    {
        private static readonly cCode Mailed = new cCode { AssignedCd = "MAIL", Status = "A", LongDc = "Mailed" };
        private static readonly cCode Moved = new cCode { AssignedCd = "MOVE", Status = "I", LongDc = "Moved" };
        /// <summary>
        /// The lower-case status "a" and the trailing space in "ILL " let the tests show that
        /// matching compares trimmed text and ignores case.
        /// </summary>
        private static readonly cCode Ill = new cCode { AssignedCd = "ILL ", Status = "a", LongDc = "Illness" };

        [Fact]
        public void FindIntheListMatchesEveryConditionAsTrimmedTextIgnoringCase()
        {
            ClientList<cCode> codes = new ClientList<cCode>(new[] { Mailed, Moved, Ill });
            ClientList<cCode> active = new ClientList<cCode>();

            // Status "A" matches Mailed and Ill, whose "a" differs only in case, but not Moved.
            // Matches are appended to active in list order.
            codes.FindIntheList(new Hashtable { { "Status", "A" } }, active);
            Assert.Equal(new[] { Mailed, Ill }, active);

            cCode found = null;
            // Every key in the table must match, and "ILL" matches "ILL " after trimming. When
            // nothing matches, the next call shows that found is set back to null rather than left
            // at the earlier result.
            codes.FindFirstInTheList(new Hashtable { { "Status", "A" }, { "AssignedCd", "ILL" } }, ref found);
            Assert.Same(Ill, found);
            codes.FindFirstInTheList(new Hashtable { { "Status", "I" }, { "AssignedCd", "ILL" } }, ref found);
            Assert.Null(found);
        }

        [Fact]
        public void TheComboListsTheActiveEntriesAndKeepsAChosenInactiveOne()
        {
            // WICComboBox is a control, so it is built, shown and read on the Ui thread.
            Ui.Run(() =>
            {
                using (Form form = new Form())
                {
                    WICComboBox combo = new WICComboBox { ValueMember = "AssignedCd", DisplayMember = "LongDc" };
                    form.Controls.Add(combo);
                    form.Show();
                    ClientList<cCode> all = new ClientList<cCode>(new[] { Mailed, Moved, Ill });

                    combo.MyList = all;
                    // The inactive value is chosen before the active list is set. Moved must then
                    // be kept, appended after the active entries and still selected.
                    combo.SelectedValue = "MOVE";
                    combo.MyActiveList = new ClientList<cCode>(new[] { Mailed, Ill });
                    Assert.Equal(new[] { Mailed, Ill, Moved }, combo.Items.Cast<cCode>());
                    Assert.Same(Moved, combo.SelectedItem);

                    // Once an active entry is chosen, setting the active list again drops Moved
                    // from the items.
                    combo.SelectedValue = "MAIL";
                    combo.MyActiveList = new ClientList<cCode>(new[] { Mailed, Ill });
                    Assert.Equal(new[] { Mailed, Ill }, combo.Items.Cast<cCode>());
                }
            });
        }
    }
}
