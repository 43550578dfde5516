/*
 * End-to-end tests of the site-server side: connecting, finding update groups, creating
 * collections, building the schedule grid and deploying. They run against the file-backed
 * ConfigMgr stubs and check the stored WMI instances afterwards. A typical test seeds AD groups,
 * runs NewCollections, then GetSchedule, then Deploy, in that order, because the deployment needs
 * both the collections and the grid. Dates are checked against PatchSundayThisMonth plus a week
 * offset; for example, WK3 Sunday is 14 days after it. Deploy runs the deploy method on a pool
 * thread while pumping the window, and fails the test if any watched control changes off the
 * window's thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace SoftwareUpdateTool.Tests
{
    public class SiteServerTests : ToolTest
    {
        /// <summary>
        /// Computed once from the current month; every expected day below is this Sunday plus 7 ×
        /// (week − 1) plus the weekday offset.
        /// </summary>
        static readonly DateTime PatchSundayThisMonth = PatchSunday(DateTime.Now.Month);

        void NewCollections(frmSUPTool tool)
        {
            // The progress bar's maximum is set to 1000 beforehand, so a changed maximum that the
            // value has reached shows that the creation has finished.
            ProgressBar progress = Control<ProgressBar>(tool, "progressBar1");
            progress.Maximum = 1000;
            Answering(() => Control<ToolStripMenuItem>(tool, "collectionsToolStripMenuItem").PerformClick());
            // Pump keeps the window's messages flowing until the condition holds.
            Pump(() => progress.Maximum != 1000 && progress.Value == progress.Maximum);
        }

        void GetSchedule(frmSUPTool tool)
        {
            // Lists the update groups, selects the first one, and builds the schedule grid from
            // the AD groups.
            Click(tool, "btnFindSUGs");
            Control<ListBox>(tool, "lstSUGs").SelectedIndex = 0;
            Click(tool, "btnCheckScript");
        }

        // What DEPLOY runs on its worker thread, as the program queues it; the status lines and the
        // schedule's selection must be changed only on the window's thread.
        bool Deploy(frmSUPTool tool)
        {
            bool deployed = false;
            bool done = false;
            Exception error = null;
            List<bool> offThread = new List<bool>();
            // Records InvokeRequired on each change; a true value means that the change ran off
            // the window's thread.
            EventHandler changed = (sender, e) => offThread.Add(tool.InvokeRequired);
            // The text is cleared and the colour set to white first, so that the deployment's own
            // changes raise the change events.
            tool.txtConnInfo.Text = "";
            tool.txtInfo.ForeColor = Color.White;
            tool.txtConnInfo.TextChanged += changed;
            tool.txtInfo.ForeColorChanged += changed;
            Control<DataGridView>(tool, "dataGridView1").SelectionChanged += changed;
            Answering(() =>
            {
                ThreadPool.QueueUserWorkItem(o =>
                {
                    // configureUpdates is called by name with the window's WMI connection; its
                    // bool result says whether a deployment was made.
                    try { deployed = (bool)Call(tool, "configureUpdates", tool.WMIConn()); }
                    catch (Exception e) { error = e.InnerException ?? e; }
                    done = true;
                });
                // Pumping on the test thread lets the worker's invokes onto the window run while
                // it waits.
                Pump(() => done);
            });
            Assert.Null(error);
            Assert.DoesNotContain(true, offThread);
            return deployed;
        }

        string[] Row(frmSUPTool tool, int row)
        {
            // Each cell's value is cast to string, so a cell that holds another type would throw
            // here.
            return Control<DataGridView>(tool, "dataGridView1").Rows[row].Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value).ToArray();
        }

        XElement Assignment(string name)
        {
            // Single throws when there is no assignment of that name or when there are several, so
            // the call also checks for duplicates.
            return Instances("SMS_UpdateGroupAssignment").Single(a => (string)a.Element("AssignmentName") == name);
        }

        [Fact]
        public void PickingTheSiteServerConnectsAndReadsTheSiteCode()
        {
            frmSUPTool tool = Connected();

            Assert.Equal("LAB", Control<TextBox>(tool, "txtSiteCode").Text);
            // A successful connection also saves SITECODE and SITESERVER to the registry.
            Assert.Equal("Connected successfully to siteserver01.example", tool.txtConnInfo.Text);
            Assert.Equal("LAB", RegistryValue("SITECODE"));
            Assert.Equal("siteserver01.example", RegistryValue("SITESERVER"));
        }

        [Fact]
        public void AServerWithNoSiteFailsToConnect()
        {
            frmSUPTool tool = Connected();

            // The second server in the list has no site; the failure must leave the saved
            // SITESERVER at the earlier, working server.
            Control<ComboBox>(tool, "cboSiteServer").SelectedIndex = 1;

            Assert.StartsWith("Failed to Connect. Error: ", tool.txtConnInfo.Text);
            Assert.Equal("Ensure that the site server and domain name is correct and contactable.", tool.txtInfo.Text);
            Assert.Equal("siteserver01.example", RegistryValue("SITESERVER"));
        }

        [Fact]
        public void FindSoftwareUpdateGroupsListsOnlyMSUpdatesGroups()
        {
            frmSUPTool tool = Connected();

            Click(tool, "btnFindSUGs");

            // Only update groups whose names end in _MSUpdates are listed.
            Assert.Equal(new[] { "2026-11-Servers_MSUpdates", "2026-11-Workstations_MSUpdates" }, Control<ListBox>(tool, "lstSUGs").Items.Cast<string>());
        }

        [Fact]
        public void NewCollectionsCreatesACollectionWithAQueryRuleForEachGroup()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200", "LAB-SCCM NPD-09-0100-0300");
            frmSUPTool tool = Connected();

            NewCollections(tool);

            Assert.Equal(new[] { "Create Collections" }, Captions);
            // The day number nn maps to week (nn − 1) / 7 + 1 and weekday (nn − 1) % 7 from
            // Sunday, shifted two weeks here for PRD: PRD-01 gives WK3 Sunday, and NPD-09 gives
            // week 2, offset 1, that is WK2 Monday.
            XElement prd = Collection("Software Updates - WK3 - Sunday - 2200-0200");
            // The first collection created on site LAB gets LAB00001, limited to SMS00001.
            Assert.Equal("LAB00001", (string)prd.Element("CollectionID"));
            Assert.Equal("SMS00001", (string)prd.Element("LimitToCollectionID"));
            XElement rule = prd.Element("CollectionRules").Element("SMS_CollectionRuleQuery");
            Assert.Equal("WK3 - Sunday - 2200-0200", (string)rule.Element("RuleName"));
            // The backslash between domain and group is doubled in the query, as WQL string
            // literals escape it.
            Assert.Contains("SMS_R_System.SystemGroupName = '" + Environment.UserDomainName + "\\\\LAB-SCCM PRD-01-2200-0200'", (string)rule.Element("QueryExpression"));
            Assert.NotNull(Collection("Software Updates - WK2 - Monday - 0100-0300"));

            // A second run must not create collections again.
            NewCollections(tool);
            Assert.Equal(3, Instances("SMS_Collection").Count);
        }

        [Fact]
        public void GetScheduleShowsEachGroupsCollectionAndTimes()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200", "LAB-SCCM PRD-08-2200-0200");
            frmSUPTool tool = Connected();

            GetSchedule(tool);

            string[] first = Row(tool, 0);
            Assert.Equal(new[] { "Software Updates - WK3 - Sunday - 2200-0200", "LAB-SCCM PRD-01-2200-0200", "2026-11-Servers_MSUpdates" }, first.Take(3));
            // Column 3 holds the day at midnight and column 4 the window start at 22:00; PRD-08
            // lands a week later, in WK4.
            Assert.Equal(PatchSundayThisMonth.AddDays(14), DateTime.Parse(first[3]));
            Assert.Equal(PatchSundayThisMonth.AddDays(14).AddHours(22), DateTime.Parse(first[4]));
            Assert.Equal("Software Updates - WK4 - Sunday - 2200-0200", Row(tool, 1)[0]);
            Assert.Equal(PatchSundayThisMonth.AddDays(21).AddHours(22), DateTime.Parse(Row(tool, 1)[4]));
            // lblCount shows the number of rows in the grid.
            Assert.Equal("2", Control<Label>(tool, "lblCount").Text);
        }

        [Fact]
        public void DeployCreatesADeploymentOfTheUpdateGroupForEachCollection()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200", "LAB-SCCM PRD-08-2200-0200");
            frmSUPTool tool = Connected();
            NewCollections(tool);
            GetSchedule(tool);

            Assert.True(Deploy(tool));

            Assert.Equal(new[] { "Create Collections", "Patch Month", "Deploy Updates" }, Captions);
            DateTime day = PatchSundayThisMonth.AddDays(14);
            // The assignment name is the update group's name, then _WK3_Sunday, then the day as
            // yyyyMMdd and the start time.
            XElement deployment = Assignment("2026-11-Servers_MSUpdates_WK3_Sunday (" + day.ToString("yyyyMMdd") + "_2200)");
            Assert.Equal((string)Collection("Software Updates - WK3 - Sunday - 2200-0200").Element("CollectionID"), (string)deployment.Element("TargetCollectionID"));
            // The assigned group and its CI IDs are taken from the update group in the site's
            // data.
            Assert.Equal("16777217", (string)deployment.Element("AssignedUpdateGroup"));
            Assert.Equal(new[] { "16777301", "16777302" }, deployment.Element("AssignedCIs").Elements().Select(e => e.Value));
            // Available from 01:00 on the patch day, with the deadline at 23:00, one hour after
            // the 22:00 window opens.
            Assert.Equal(day.AddHours(1), ManagementDateTimeConverter.ToDateTime((string)deployment.Element("StartTime")));
            Assert.Equal(day.AddHours(23), ManagementDateTimeConverter.ToDateTime((string)deployment.Element("EnforcementDeadline")));
            // 0 for a window group; NoReboot groups get 3, as checked further down.
            Assert.Equal("0", (string)deployment.Element("SuppressReboot"));
            Assert.Equal(new[] { "false", "false", "false" }, new[] { "OverrideServiceWindows", "RebootOutsideOfServiceWindows", "WoLEnabled" }.Select(p => (string)deployment.Element(p)));
            Assert.Equal(2, Instances("SMS_UpdateGroupAssignment").Count);
            // Without the maintenance-window option, no collection settings are written.
            Assert.Empty(Instances("SMS_CollectionSettings"));
        }

        [Fact]
        public void DeployWithMaintenanceWindowsGivesEachCollectionItsWindow()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200");
            frmSUPTool tool = Connected(maintenanceWindows: true);
            // Setting this option turns OverrideServiceWindows and RebootOutsideOfServiceWindows
            // on for the deployment, and the change raises the Option Check prompt.
            Control<ToolStripMenuItem>(tool, "allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem").Checked = true;
            NewCollections(tool);
            GetSchedule(tool);

            Assert.True(Deploy(tool));

            Assert.Contains("Option Check", Captions);
            XElement deployment = Instances("SMS_UpdateGroupAssignment").Single();
            // Wake-on-LAN is on and detailed non-compliance status is off in this mode.
            Assert.Equal(new[] { "true", "true", "true", "false" }, new[] { "OverrideServiceWindows", "RebootOutsideOfServiceWindows", "WoLEnabled", "SendDetailedNonComplianceStatus" }.Select(p => (string)deployment.Element(p)));
            XElement settings = Instances("SMS_CollectionSettings").Single();
            XElement collection = Collection("Software Updates - WK3 - Sunday - 2200-0200");
            Assert.Equal((string)collection.Element("CollectionID"), (string)settings.Element("CollectionID"));
            // One window per collection, named after the collection and given a generated ID.
            XElement window = settings.Element("ServiceWindows").Elements("SMS_ServiceWindow").Single();
            Assert.Equal("Software Updates - WK3 - Sunday - 2200-0200", (string)window.Element("Name"));
            Assert.NotEmpty((string)window.Element("ServiceWindowID"));
            // SCCM's non-recurring schedule token: starts at 22:00 on the day, lasts four hours, GMT
            ulong schedule = Convert.ToUInt64((string)window.Element("ServiceWindowSchedules"), 16);
            DateTime day = PatchSundayThisMonth.AddDays(14);
            // The hexadecimal token unpacks as follows: the hour is in bits 53–57, the day in
            // 48–52, the month in 44–47, the year minus 1970 in 38–43, the duration in hours in
            // 27–31, the type in 19–21, and the GMT flag in bit 0. The 2200-0200 group gives hour
            // 22 and a duration of 4, since its window runs from 22:00 to 02:00.
            Assert.Equal(new ulong[] { 22, (ulong)day.Day, (ulong)day.Month, (ulong)day.Year - 1970, 4, 1, 1 },
                new[] { schedule >> 53 & 31, schedule >> 48 & 31, schedule >> 44 & 15, schedule >> 38 & 63, schedule >> 27 & 31, schedule >> 19 & 7, schedule & 1 });
        }

        [Fact]
        public void ClearAllMaintenanceWindowsRemovesTheWindows()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200", "LAB-SCCM PRD-02-2200-0200");
            frmSUPTool tool = Connected(maintenanceWindows: true);
            NewCollections(tool);
            GetSchedule(tool);
            Deploy(tool);
            // Two groups lead to two collections, and each collection holds one window.
            Assert.Equal(2, Instances("SMS_CollectionSettings").SelectMany(s => s.Descendants("SMS_ServiceWindow")).Count());

            Control<ToolStripMenuItem>(tool, "clearAllMaintenanceWindowsToolStripMenuItem").PerformClick();

            Assert.Empty(Instances("SMS_CollectionSettings").SelectMany(s => s.Descendants("SMS_ServiceWindow")));
            // The info box ends up showing the message for the last window removed.
            Assert.StartsWith("Removed maintenance window corresponding to collection: ", tool.txtInfo.Text);
        }

        [Fact]
        public void DeployStopsWhenACollectionIsMissing()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200");
            frmSUPTool tool = Connected();
            // NewCollections is skipped, so the grid names a collection that does not exist;
            // Deploy must return false and create no assignment.
            GetSchedule(tool);

            Assert.False(Deploy(tool));

            Assert.Contains("Collection not found", Captions);
            Assert.Empty(Instances("SMS_UpdateGroupAssignment"));
        }

        [Fact]
        public void DeployingAnUpdateGroupAlreadyAssignedCreatesNoSecondDeployment()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200");
            frmSUPTool tool = Connected();
            NewCollections(tool);
            GetSchedule(tool);
            Assert.True(Deploy(tool));

            // A second deploy of the same schedule returns false, and the info box names the
            // assignment that already exists.
            Assert.False(Deploy(tool));

            Assert.Single(Instances("SMS_UpdateGroupAssignment"));
            Assert.EndsWith("already has 2026-11-Servers_MSUpdates_WK3_Sunday (" + PatchSundayThisMonth.AddDays(14).ToString("yyyyMMdd") + "_2200) assigned.", tool.txtInfo.Text);
        }

        [Fact]
        public void NoRebootGroupsGetTheirOwnCollectionsScheduleAndNoWindow()
        {
            AddGroups("LAB-SCCM PRD-01-2200-0200", "LAB-SCCM PRD-03-NoReboot");
            frmSUPTool tool = Connected(maintenanceWindows: true);
            Control<CheckBox>(tool, "chkNoReboot").Checked = true;
            NewCollections(tool);
            GetSchedule(tool);

            string[] row = Row(tool, 0);
            // PRD-03 is WK3 Tuesday: 14 days for week 3 plus two for Tuesday, 16 in all.
            DateTime day = PatchSundayThisMonth.AddDays(16);
            Assert.Equal(new[] { "Software Updates - WK3 - Tuesday - (No Reboot)", "LAB-SCCM PRD-03-NoReboot" }, row.Take(2));
            Assert.Equal(day, DateTime.Parse(row[3]));
            // A NoReboot row runs from midnight to 03:00.
            Assert.Equal(day.AddHours(3), DateTime.Parse(row[4]));
            Assert.True(Deploy(tool));

            // With NoReboot ticked, only the NoReboot group's collection is created.
            Assert.Single(Instances("SMS_Collection"), c => ((string)c.Element("Name")).StartsWith("Software Updates"));
            // SuppressReboot is 3 for a NoReboot deployment, and no window is written even though
            // the maintenance-window option is on.
            Assert.Equal("3", (string)Assignment("2026-11-Servers_MSUpdates_WK3_Tuesday (No Reboot)").Element("SuppressReboot"));
            Assert.Empty(Instances("SMS_CollectionSettings"));
        }

        [Fact]
        public void DualEnvironmentStartsPrdAtWeekThreeAndNpdAtWeekOne()
        {
            // In dual-environment mode, PRD days start at week 3 and NPD days at week 1, so NPD-01
            // falls on the patch Sunday itself.
            AddGroups("LAB-SCCM PRD-01-2200-0200", "LAB-SCCM PRD-08-2200-0200", "LAB-SCCM NPD-01-2200-0200");
            frmSUPTool tool = Connected(dualEnvironment: true);
            NewCollections(tool);
            GetSchedule(tool);
            Assert.Equal(new[] { "Software Updates - WK3 - Sunday - 2200-0200", "Software Updates - WK4 - Sunday - 2200-0200", "Software Updates - WK1 - Sunday - 2200-0200" },
                Enumerable.Range(0, 3).Select(r => Row(tool, r)[0]));
            Assert.Equal(PatchSundayThisMonth.AddDays(14), DateTime.Parse(Row(tool, 0)[3]));
            // The third row is the NPD group, whose day has no offset.
            Assert.Equal(PatchSundayThisMonth, DateTime.Parse(Row(tool, 2)[3]));

            Control<ToolStripMenuItem>(tool, "dualEnvironmentToolStripMenuItem1").Checked = false;
            NewCollections(tool);
            GetSchedule(tool);

            // Without dual mode, PRD also starts at week 1, so PRD-01 becomes WK1 and PRD-08
            // becomes WK2; WK1 is then shared with NPD-01.
            Assert.Equal(new[] { "Software Updates - WK1 - Sunday - 2200-0200", "Software Updates - WK2 - Sunday - 2200-0200", "Software Updates - WK1 - Sunday - 2200-0200" },
                Enumerable.Range(0, 3).Select(r => Row(tool, r)[0]));
            Assert.Equal(PatchSundayThisMonth, DateTime.Parse(Row(tool, 0)[3]));
            // WK3, WK4 and WK1 come from the first run, and the second adds only WK2 because WK1
            // already exists, which makes four.
            Assert.Equal(4, Instances("SMS_Collection").Count(c => ((string)c.Element("Name")).StartsWith("Software Updates")));
        }
    }
}
