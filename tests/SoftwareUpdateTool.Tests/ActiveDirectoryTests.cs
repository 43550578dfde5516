/*
 * Tests of the tool's Active Directory features, run against the file-backed domain stubs by
 * driving the frmSUPTool window through the ToolTest helpers. Each test seeds groups or registry
 * values, gets a connected window, clicks buttons or menu items by control name, and then checks
 * the group list, the info box, the recorded Captions, or the groups in the domain. Answering runs
 * an action, and its second argument receives the dialog that the action opens, so the AD groups
 * template can be filled in and applied on the dialog's own turn. Template and NewADGroups wrap
 * that sequence for the group-creation tests.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace SoftwareUpdateTool.Tests
{
    public class ActiveDirectoryTests : ToolTest
    {
        [Fact]
        public void FindMaintenanceWindowGroupsListsOnlyWellFormedNames()
        {
            // Only the first two names are expected in the list: a two-digit day and a start-end
            // window, with the prefix matched regardless of case. PRD-1 has a single-digit day,
            // and the NoReboot, Exceptions and Domain Admins names are left out unless the
            // NoReboot box is ticked.
            AddGroups("LAB-SCCM PRD-01-2200-0200", "lab-sccm npd-14-0100-0300", "LAB-SCCM PRD-01-NoReboot",
                "LAB-SCCM PRD-1-2200-0200", "LAB-SCCM Exceptions", "Domain Admins");
            // The exception group is read from the registry value EXCEPTION and shown in
            // lblExceptionGrp, not in the list.
            SetRegistryValue("EXCEPTION", "LAB-SCCM Exceptions");
            frmSUPTool tool = Connected();
            ListBox groups = Control<ListBox>(tool, "lstADGroups");

            Click(tool, "btnFindGroups");
            Assert.Equal(new[] { "LAB-SCCM PRD-01-2200-0200", "lab-sccm npd-14-0100-0300" }, groups.Items.Cast<string>());
            Assert.Equal("LAB-SCCM Exceptions", Control<Label>(tool, "lblExceptionGrp").Text);

            // With chkNoReboot ticked, the same search lists only the NoReboot form of the name.
            Control<CheckBox>(tool, "chkNoReboot").Checked = true;
            Click(tool, "btnFindGroups");
            Assert.Equal(new[] { "LAB-SCCM PRD-01-NoReboot" }, groups.Items.Cast<string>());
        }

        [Fact]
        public void FindingGroupsInADomainThatCannotBeReachedSaysSo()
        {
            frmSUPTool tool = Connected();
            // No domain file is named other.test, so the stub's PrincipalContext throws, and the
            // test expects that exception's message to reach txtInfo with the list left empty.
            Control<TextBox>(tool, "txtDomain").Text = "other.test";

            Click(tool, "btnFindGroups");

            Assert.Empty(Control<ListBox>(tool, "lstADGroups").Items);
            Assert.Equal("The server could not be contacted.", Control<TextBox>(tool, "txtInfo").Text);
        }

        /// <summary>
        /// Fills the dialog's boxes in the fixed order of names; the i-th argument goes to the i-th
        /// box, boxes beyond the arguments keep their text, and more than nine arguments would
        /// index past the array; it then clicks Apply.
        /// </summary>
        void Template(Form dialog, params string[] boxes)
        {
            string[] names = { "txtSC1", "txtEnv1", "txtStTime1", "txtEndTime1", "txtException", "txtStTime2", "txtEndTime2", "txtStTime3", "txtEndTime3" };
            for (int i = 0; i < boxes.Length; i++)
            {
                Control<TextBox>(dialog, names[i]).Text = boxes[i];
            }
            Click(dialog, "btnApplyTemplate");
        }

        /// <summary>
        /// Opens the AD groups template from the menu and fills and applies it with the given
        /// boxes.
        /// </summary>
        void NewADGroups(frmSUPTool tool, params string[] boxes)
        {
            Answering(() => Control<ToolStripMenuItem>(tool, "aDGroupsToolStripMenuItem").PerformClick(), dialog => Template(dialog, boxes));
        }

        [Fact]
        public void NewADGroupsCreatesTheTemplatesGroupsForFourteenDaysOnce()
        {
            frmSUPTool tool = Connected();
            Form template = null;

            // The first Apply on the empty dialog is expected to raise the Unpopulated Template
            // message, and the second Apply with filled boxes creates the groups.
            Answering(() => Control<ToolStripMenuItem>(tool, "aDGroupsToolStripMenuItem").PerformClick(), dialog =>
            {
                template = dialog;
                Click(dialog, "btnApplyTemplate");
                Template(dialog, "lab", "prd", "2200", "0200", "LAB-SCCM Exceptions");
            });

            // Disposed on the window's thread, so that its message box is not finalized with it later.
            Assert.Equal(new[] { "Unpopulated Template" }, Captions);
            Assert.True(template.IsDisposed);
            // The expected set is 14 days times two groups (the window group and the NoReboot
            // group), plus the exception group: 29 names. Lower-case input such as lab and prd
            // comes out in upper case.
            var expected = Enumerable.Range(1, 14).SelectMany(day => new[] { $"LAB-SCCM PRD-{day:00}-2200-0200", $"LAB-SCCM PRD-{day:00}-NoReboot" })
                .Concat(new[] { "LAB-SCCM Exceptions" });
            Assert.Equal(expected.OrderBy(g => g), Groups().OrderBy(g => g));
            // The environment code is saved to the registry in upper case.
            Assert.Equal("PRD", RegistryValue("ENVIRONMENT"));

            // A second apply with no new values must create nothing, so the count stays at 29 and
            // the info box reports the duplicate.
            NewADGroups(tool);
            Assert.Equal(29, Groups().Count);
            Assert.Equal("Group already exists", Control<TextBox>(tool, "txtInfo").Text);

            // Only the 14 window groups pass the search's name filter; the NoReboot and exception
            // groups are not listed.
            Click(tool, "btnFindGroups");
            Assert.Equal(14, Control<ListBox>(tool, "lstADGroups").Items.Count);
        }

        [Fact]
        public void NewADGroupsWithThreeWindowsCreatesEachWindowsGroups()
        {
            frmSUPTool tool = Connected();

            // The second and third start and end time pairs add a window group per day each: 14 ×
            // 3 window groups, 14 NoReboot groups and one exception group make 57.
            NewADGroups(tool, "LAB", "NPD", "0100", "0300", "LAB-SCCM Exceptions", "0400", "0600", "2300", "0100");

            Assert.Equal(14 * 3 + 14 + 1, Groups().Count);
            // Day 07 of the second window (0400-0600) and day 14 of the third (2300-0100), which
            // runs past midnight.
            Assert.Contains("LAB-SCCM NPD-07-0400-0600", Groups());
            Assert.Contains("LAB-SCCM NPD-14-2300-0100", Groups());
        }

        [Fact]
        public void TemplateChecksEnvironmentAndEveryBoxAndClearsAndCancels()
        {
            frmSUPTool tool = Connected();
            // SITE is set beforehand so the Clear button can be shown to remove it.
            SetRegistryValue("SITE", "OLD");
            string example = null;
            string cleared = null;

            Answering(() => Control<ToolStripMenuItem>(tool, "aDGroupsToolStripMenuItem").PerformClick(), dialog =>
            {
                Template(dialog, "LAB", "DEV", "2200", "0200");
                // Call invokes the dialog's txtEnv1_Leave handler by name: DEV is expected to
                // raise Incorrect environment code, and PRD to update lblExample with the day-01
                // name.
                Call(dialog, "txtEnv1_Leave", dialog, System.EventArgs.Empty);
                Control<TextBox>(dialog, "txtEnv1").Text = "PRD";
                Call(dialog, "txtEnv1_Leave", dialog, System.EventArgs.Empty);
                example = Control<Label>(dialog, "lblExample").Text;
                Click(dialog, "btnClear");
                // The text box's text and the SITE value are joined, so an empty result means both
                // were cleared.
                cleared = Control<TextBox>(dialog, "txtSC1").Text + RegistryValue("SITE");
                Click(dialog, "btnCancel");
            });

            // Captions lists the messages in the order they appeared: the incomplete apply, the
            // bad code, and then the cancel.
            Assert.Equal(new[] { "Unpopulated Template", "Incorrect environment code", "Cancel Template" }, Captions);
            Assert.Equal("LAB-SCCM PRD-01-2200-0200", example);
            Assert.Equal("", cleared);
            // Cancel must leave the domain without any new group.
            Assert.Empty(Groups());
        }
    }
}
