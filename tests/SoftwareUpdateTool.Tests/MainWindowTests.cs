/*
 * Tests of the main window's start-up state, its saved options and password, and its About and
 * Help dialogs. Settings go through registry values that the tests set and read back with the
 * ToolTest helpers. Starting a second window with Start shows what the first one saved.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SoftwareUpdateTool.Tests
{
    public class MainWindowTests : ToolTest
    {
        // Application.ProductVersion of the tool when it is the program being run
        static readonly string Title = "Toolio v." + typeof(frmSUPTool).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;

        [Fact]
        public void StartsWithTitlePatchMonthAndSavedSettings()
        {
            // The values are seeded before Start so that the new window loads them into its boxes.
            SetRegistryValue("SITESERVER", "siteserver03.example");
            SetRegistryValue("SITECODE", "XYZ");
            SetRegistryValue("StartOU", "OU=Patch Groups");

            frmSUPTool tool = Start();

            Assert.Equal(Title, tool.Text);
            // MMMM gives the full name of the current month in the current culture, which the list
            // is expected to select.
            Assert.Equal(DateTime.Now.ToString("MMMM"), Control<ListBox>(tool, "lstPatchMonth").Text);
            Assert.Equal("example.test", Control<TextBox>(tool, "txtDomain").Text);
            Assert.Equal("siteserver03.example", Control<ComboBox>(tool, "cboSiteServer").Text);
            Assert.Equal("XYZ", Control<TextBox>(tool, "txtSiteCode").Text);
            Assert.Equal("OU=Patch Groups", Control<TextBox>(tool, "txtOU").Text);
        }

        [Fact]
        public void OptionsAreKeptBetweenRuns()
        {
            frmSUPTool first = Start();
            ToolStripMenuItem dual = Control<ToolStripMenuItem>(first, "dualEnvironmentToolStripMenuItem1");
            ToolStripMenuItem windows = Control<ToolStripMenuItem>(first, "addMaintenanceWindowsToolStripMenuItem");
            Assert.False(dual.Checked);
            Assert.False(windows.Checked);

            // PerformClick toggles each menu item, and the next check expects both states to have
            // been saved for the next window.
            dual.PerformClick();
            windows.PerformClick();
            frmSUPTool second = Start();

            Assert.True(Control<ToolStripMenuItem>(second, "dualEnvironmentToolStripMenuItem1").Checked);
            Assert.True(Control<ToolStripMenuItem>(second, "addMaintenanceWindowsToolStripMenuItem").Checked);

            // Unticking in the second window must also be saved, as the third window shows.
            Control<ToolStripMenuItem>(second, "dualEnvironmentToolStripMenuItem1").PerformClick();
            Assert.False(Control<ToolStripMenuItem>(Start(), "dualEnvironmentToolStripMenuItem1").Checked);
        }

        [Fact]
        public void SavedPasswordIsStoredEncryptedAndRestored()
        {
            frmSUPTool first = Start();
            Control<TextBox>(first, "txtPassword").Text = "Pa55word";
            // While chkSavePW is unticked, typing a password leaves the registry value empty.
            Assert.Equal("", RegistryValue("Password"));

            Control<CheckBox>(first, "chkSavePW").Checked = true;
            Control<TextBox>(first, "txtPassword").Text = "S3cret!";

            // With saving on, the stored value must differ from the plain text, yet a new window
            // must show the plain password again.
            Assert.NotEqual("S3cret!", RegistryValue("Password"));
            Assert.Equal("S3cret!", Control<TextBox>(Start(), "txtPassword").Text);
        }

        [Fact]
        public void PatchMonthWarnsAndDeselectClearsTheGroupSelection()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200", "LAB-SCCM PRD-02-2200-0200");
            frmSUPTool tool = Connected();
            Click(tool, "btnFindGroups");
            ListBox groups = Control<ListBox>(tool, "lstADGroups");
            // Selects the second group so that Deselect has a selection to clear.
            groups.SelectedIndex = 1;

            // Changing the patch month raises a message that Answering dismisses; its caption is
            // checked below exactly as spelled.
            Answering(() => Control<ListBox>(tool, "lstPatchMonth").SelectedIndex = 0);
            Click(tool, "btnDeselect");

            Assert.Equal(new[] { "Change Patching Scedule" }, Captions);
            Assert.Equal(-1, groups.SelectedIndex);
        }

        [Fact]
        public void AboutAndHelpOpenAndClose()
        {
            frmSUPTool tool = Start();
            string about = null;
            string help = null;

            Answering(() => Control<ToolStripMenuItem>(tool, "aboutToolStripMenuItem").PerformClick(), dialog =>
            {
                about = Control<Label>(dialog, "lblTitle").Text;
                Click(dialog, "btnClose");
            });
            Answering(() => Control<ToolStripMenuItem>(tool, "helpToolStripMenuItem1").PerformClick(), dialog =>
            {
                help = Control<Label>(dialog, "lblHelp").Text;
                Click(dialog, "btnClose");
            });

            Assert.Equal(Title, about);
            // The help text must describe both group-name patterns, the _MSUpdates suffix and the
            // week-3 start of PRD collections.
            Assert.Contains("ttt-SCCM ttt-nn-nnnn-nnnn", help);
            Assert.Contains("ttt-SCCM ttt-nn-NoReboot", help);
            Assert.Contains("_MSUpdates", help);
            Assert.Contains("PRD collections from week 3", help);
            // After both Close clicks, the only open form may be the main window.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => !(f is frmSUPTool));
        }
    }
}
