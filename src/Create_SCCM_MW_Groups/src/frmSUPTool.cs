/*
 * Runs Configuration Manager patch deployments from one form. It lists matching AD groups and
 * software update groups and pairs them in dataGridView1. From each AD group name, shaped
 * SITE-SCCM ENV-DD-HHMM-HHMM, it derives the collection name, the deployment name and the times,
 * then deploys each pair over a WqlConnectionManager. Every date is anchored on patchSunday, the
 * first Sunday after the 12th of the month picked in lstPatchMonth, moved on by the group's day
 * number DD. Deployment and collection creation run on thread-pool threads and reach controls
 * through Invoke, so helpers they call must marshal too. Options, site details, the OU and an
 * encrypted password are kept under a per-user registry key through getRegVal and setRegValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.IO;
using System.Net.NetworkInformation;
using System.Text.RegularExpressions;
using System.DirectoryServices;
using System.Threading;
using System.Security.Cryptography;
using System.DirectoryServices.AccountManagement;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;
using Microsoft.Win32;


namespace SoftwareUpdateTool
{
    public partial class frmSUPTool : Form
    {
        string Domain = Environment.UserDomainName;
        public SynchronizationContext _syncContext = null;
        /// <summary>
        /// createADGroups clears this before it opens the template dialog, which receives this
        /// form. It creates groups only if the flag is still false after the dialog closes.
        /// </summary>
        public bool abort = false;
        /// <summary>
        /// Gates the warning in lstPatchMonth_SelectedValueChanged. It is false while the
        /// constructor picks the current month, so startup shows no dialog, and it turns true at
        /// the end of the constructor.
        /// </summary>
        Boolean ShowWarning;


        public frmSUPTool()
        {
            
            // Must run before the lines below, which all set values on controls it creates.
            InitializeComponent();

            // Fills the box with the local machine's DNS domain suffix from IPGlobalProperties.
            // GetDomainDistinguishedName later removes this same text, so the two should stay
            // equal.
            txtDomain.Text = DNFqdn(); //Note: hack to auto-populate domain txt box. Would be much better to query AD here.

            // The default cell style set in InitializeComponent has white text on a white
            // background, so the text is forced to black to be readable.
            dataGridView1.DefaultCellStyle.ForeColor = Color.Black;

            // Read on the UI thread after the form is built, so this is the Windows Forms context
            // for that thread.
            _syncContext = SynchronizationContext.Current;

            // Only the bare user name is filled in. WMIConn adds the process user's domain in
            // front of it when it connects.
            txtUser.Text = Environment.UserName; //Note: hack to auto-populate user account. Would be better to query account.

            this.Text = "Toolio" + " v." + Application.ProductVersion;

            DateTime dt = DateTime.Now;
            int x = dt.Month;
            x--;
            // lstPatchMonth lists January to December in order, so month 1 maps to index 0. For
            // example, month 6 selects index 5, "June". This fires SelectedValueChanged while
            // ShowWarning is still false.
            lstPatchMonth.SelectedIndex = x;

            // Set only after the initial month selection, so later user changes of month raise the
            // warning.
            ShowWarning = true;

            // getRegVal returns "" and creates the value when it is missing. With no saved value,
            // the designer's default of checked is replaced by unchecked.
            if (getRegVal("DualEnvironment") == "1")
            {
                dualEnvironmentToolStripMenuItem1.Checked = true;
            }
            else
            {
                dualEnvironmentToolStripMenuItem1.Checked = false;
            }

            // Same pattern for the maintenance window option: only a stored "1" checks it.
            if (getRegVal("ServiceWindow") == "1")
            {
                addMaintenanceWindowsToolStripMenuItem.Checked = true;
            }
            else
            {
                addMaintenanceWindowsToolStripMenuItem.Checked = false;
            }

            return;
        }

        /// <summary>
        /// Checks each of the four inputs in turn and shows one warning per empty field, so four
        /// empty boxes produce four dialogs. It returns false if any one of them is empty.
        /// </summary>
        private Boolean checkCreds()
        {
            Boolean flag = true;

            if (txtDomain.Text == "")
            {
                flag = false;
                MessageBox.Show("Domain name missing. Please enter domain.", "No Domain", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (cboSiteServer.Text == "")
            {
                flag = false;
                MessageBox.Show("No site server. Please enter or select site server name.", "No Site Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (txtUser.Text == "")
            {
                flag = false;
                MessageBox.Show("User name missing. Please enter user credentials.", "No User", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            if (txtPassword.Text == "")
            {
                flag = false;
                MessageBox.Show("Password missing. Please enter password.", "No Password", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return flag;
        }

        private void btnCheckScript_Click(object sender, EventArgs e)
        {
            if (checkCreds())
            {
                // The grid is emptied first, so every pairing below starts at row 0. checkScript
                // relies on this, because it indexes rows from 0.
                clearDGV();

                if (dataGridView1.Rows.Count != 0 && lstSUGs.SelectedIndex == -1)
                {
                    MessageBox.Show("Please select a Software Update Group first.", "Software Update Group Not Selected", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // The lists are loaded only when empty, so a later click reuses the groups already
                // found. Each WMIConn call opens a new connection.
                if (lstADGroups.Items.Count == 0)
                {
                    getADGroups(WMIConn());
                }
                if (lstSUGs.Items.Count == 0)
                {
                    getSUGs(WMIConn());
                }

                // checkScript fills columns 0 to 2, then updateTimeGrid reads columns 1 and 2 to
                // fill the time columns 3 and 4. That order is required.
                checkScript();

                dataGridView1.ClearSelection();
                updateTimeGrid();
            }
        }

        /// <summary>
        /// Builds one grid row for every pair of selected update group and AD group. The SUG is the
        /// outer loop, so rows are grouped by update group. For example, 2 selected SUGs against 14
        /// listed groups with none selected gives 28 rows.
        /// </summary>
        private void checkScript()
        {
            int r = 0; //Row index for dataGridView1
            if (lstSUGs.SelectedIndex < 0)
            {
                MessageBox.Show("No software update groups selected.", "Select Software Update Group", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // With no AD group selected, every listed group is used. btnDeselect_Click clears the
            // selection to reach this branch.
            if (lstADGroups.SelectedIndex < 0)
            {
                foreach (string SUG in lstSUGs.SelectedItems)
                {
                    foreach (string ADGrp in lstADGroups.Items)
                    {
                        dataGridView1.Rows.Add();
                        dataGridView1.Rows[r].Cells[1].Value = ADGrp; //ADGRP column
                        dataGridView1.Rows[r].Cells[2].Value = SUG; //SUG column
                        // The collection name is derived from the AD group name alone, so it must
                        // match the names createCollections gave the collections.
                        dataGridView1.Rows[r].Cells[0].Value = getCollectionName(ADGrp); //Collection column
                        r++;
                    }
                }
            }
            else if (lstADGroups.SelectedIndex >= 0)
            {
                foreach (string SUG in lstSUGs.SelectedItems)
                {
                    foreach (string ADGrp in lstADGroups.SelectedItems)
                    {
                        dataGridView1.Rows.Add();
                        dataGridView1.Rows[r].Cells[1].Value = ADGrp; //ADGRP column
                        dataGridView1.Rows[r].Cells[2].Value = SUG; //SUG column
                        dataGridView1.Rows[r].Cells[0].Value = getCollectionName(ADGrp); //Collection column
                        r++;
                    }
                }
            }
        }



        /// <summary>
        /// Searches the OU in txtOU, under the domain's DN, for every group, and keeps only names
        /// that match the pattern. The connection argument is not used here. The method writes
        /// txtInfo directly, so it must run on the UI thread.
        /// </summary>
        private void getADGroups(WqlConnectionManager connection) //Populate AD Groups and Exception group on form
        {
            lstADGroups.Items.Clear();
            // Matches names such as abc-SCCM PRD-01-2200-0200: a three-letter site, "-SCCM", a
            // space, a three-letter environment, a two-digit day, and start and end times of four
            // digits each. Case is ignored.
            string patternADGrp = @"^[a-z]{3}-SCCM\s[a-z]{3}-[0-9]{2}-[0-9]{4}-[0-9]{4}$";

            if (chkNoReboot.Checked)
            {
                // In No Reboot mode, only groups ending in -DD-NoReboot are listed, with no time
                // fields.
                patternADGrp = @"^[a-z]{3}-SCCM\s[a-z]{3}-[0-9]{2}-NoReboot$";
            }

            Regex RegExADGrp = new Regex(patternADGrp, RegexOptions.IgnoreCase); // Setting a regex for AD groups

            if (txtDomain.Text == "")
            {
                MessageBox.Show("Please enter FQDN in domain box.", "No domain", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }

            string domain = txtDomain.Text; //Domain
            try
            {
                string OU; //OU
                if (txtOU.Text != "")
                {
                    // txtOU holds the relative part, for example OU=x,OU=y, and the domain DN is
                    // appended to give the full search container.
                    OU = txtOU.Text + "," + GetDomainDistinguishedName();

                }
                else
                {
                    OU = GetDomainDistinguishedName();
                }
                // The group filter "*" fetches every group in the container. The regex above does
                // the real filtering.
                PrincipalContext ctx = new PrincipalContext(ContextType.Domain, domain, OU);
                GroupPrincipal group = new GroupPrincipal(ctx, "*");
                PrincipalSearcher srch = new PrincipalSearcher(group);
                foreach (var result in srch.FindAll())
                {
                    Match MatchADGrp = RegExADGrp.Match(result.SamAccountName);
                    if (MatchADGrp.Success)
                    {
                        lstADGroups.Items.Add(result.SamAccountName); //Add AD groups
                    }
                }
                if (lstADGroups.Items.Count != 0)
                {
                    string exceptionGrp = lstADGroups.Items[0].ToString();
                    // The label shows the registry EXCEPTION value. createCollections reads it
                    // from here as the group whose members each collection query leaves out.
                    lblExceptionGrp.Text = getRegVal("EXCEPTION");
                }
                else
                {
                    // An empty result is shown in warning colours. The text says which pattern
                    // found nothing.
                    warning();
                    if (chkNoReboot.Checked)
                    {
                        txtInfo.Text = "'No Reboot' groups not found.";
                    }
                    else
                    {
                        txtInfo.Text = "No software update groups found.";
                    }
                }
            }
            catch (Exception Ex)
            {
                warning();
                txtInfo.Text = Ex.Message;
            }
        }

        /// <summary>
        /// Marshals to the UI thread with Invoke, so it can be called from the deployment and
        /// collection worker threads. On the UI thread it runs at once.
        /// </summary>
        public void warning()
        {
            txtInfo.Invoke(new MethodInvoker(delegate
            {
                txtInfo.ForeColor = Color.Red;
                txtInfo.BackColor = Color.Black;
            }));
        }
        public void green()
        {
            txtInfo.Invoke(new MethodInvoker(delegate
            {
                txtInfo.ForeColor = Color.LightGreen;
                txtInfo.BackColor = Color.Black;
            }));
        }
        /// <summary>
        /// Turns every row of the grid, not just the selected ones, into "collection,AD
        /// group,SUG,available,start" and removes duplicate lines. Every cell in columns 0 to 4
        /// must hold a value, because ToString on an empty cell throws. The values must not contain
        /// commas, since configureUpdates splits the lines on ',' and reads positions 0 to 4.
        /// </summary>
        private List<String> checkGrid()
        {
            List<String> selectedTargets = new List<String>();
            for (int i = 0; i < dataGridView1.RowCount; i++)
            {

                for (int j = 0; j < 5; j++)
                {
                    selectedTargets.Add( dataGridView1.Rows[i].Cells[0].Value.ToString() + "," + dataGridView1.Rows[i].Cells[1].Value.ToString() + "," + dataGridView1.Rows[i].Cells[2].Value.ToString() + "," + dataGridView1.Rows[i].Cells[3].Value.ToString() + "," + dataGridView1.Rows[i].Cells[4].Value.ToString());
                }
            }

            selectedTargets = selectedTargets.Distinct().ToList(); //Eliminate duplicate rows

            return selectedTargets;
        }

     

        /// <summary>
        /// Validates the inputs, reads the schedule through checkGrid, and then hands the whole
        /// deployment to a thread-pool thread so the form stays responsive.
        /// </summary>
        private void btnRunScript_Click(object sender, EventArgs e) //Deploy button
        {
            if (checkCreds())
            {
                if (dataGridView1.Rows.Count == 0)
                {
                    MessageBox.Show("No schedule displayed. Run 'Get Schedule' first.", "Deploy", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }



                List<String> selectedTargets = new List<String>();
                selectedTargets = checkGrid();

                if (selectedTargets.Count == 0)
                {
                    DialogResult result = MessageBox.Show("No updates selected in schedule. Do you wish to deploy all updates in the schedule?", "Deploy Updates", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.No)
                    {
                        return;
                    }
                    // Selecting all rows marks that the whole schedule will be deployed. The
                    // selection is cleared again just below.
                    dataGridView1.SelectAll();
                }

                progressBar1.Value = 0;

                dataGridView1.ClearSelection();

                // configureUpdates runs off the UI thread and shows its own confirmation dialogs
                // from there. Its result chooses the final message. The button text is reset
                // through Invoke in either case.
                ThreadPool.QueueUserWorkItem(new WaitCallback((o) => { if (configureUpdates(WMIConn()))
                      {
                          btnRunScript.Invoke(new MethodInvoker(delegate
                          {
                              btnRunScript.Text = "Deploy";
                          }));
                          MessageBox.Show("Updates Deployed Successfully.", "Update Status", MessageBoxButtons.OK, MessageBoxIcon.Information);
                      }
                      else
                      {
                          btnRunScript.Invoke(new MethodInvoker(delegate
                          {
                              btnRunScript.Text = "Deploy";
                          }));
                          MessageBox.Show("Updates Unsuccessful.", "Update Status", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                      }
                      // Refresh repaints the bar with the values configureUpdates left after
                      // advancing it once per row.
                      progressBar1.Invoke(new MethodInvoker(delegate
                      {
                          progressBar1.Refresh();
                      }));
                  }));

            }
        }

        /// <summary>
        /// Each grid operation goes through Invoke, so configureUpdates can call this from its
        /// worker thread as well as from the UI thread. Rows are cleared before the DataSource is
        /// reset.
        /// </summary>
        private void clearDGV()
        {

            dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows.Clear(); }));
            dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.DataSource = null; }));
            dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Refresh(); }));
            dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.ClearSelection(); }));

        }

        private bool configureUpdates(WqlConnectionManager conn) // Useful method for using cross thread operations, invoke, eg txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = strSUMName + "ContentUpdatedCount = " + ContentUpdatedCount.ToString();));
        {
            bool noCreds = false;
            // The text boxes may only be read on the UI thread, so the value is captured inside
            // Invoke.
            txtUser.Invoke(new MethodInvoker(delegate { noCreds = txtUser.Text == "" || txtPassword.Text == ""; }));
            if (noCreds)
            {
                MessageBox.Show("Please enter username and password in appropriate box.");
                return false;
            }
            string lastPatchMonth = "";
            lstPatchMonth.Invoke(new MethodInvoker(delegate
            {
                lastPatchMonth = lstPatchMonth.Text;
            }));
            // The chosen month drives patchSunday and so every date below. The user confirms it
            // before anything is written.
            DialogResult resultPatch = MessageBox.Show("Please be aware you are setting up deployment dates for the " + lastPatchMonth + " schedule. You can set it up for previous months by selecting a different month in PATCH MONTH.", "Patch Month", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (resultPatch == DialogResult.Cancel)
            {
                return false;
            }




            string strAssignmentName = "";
            string SUG = ""; //"2016-10-14_Server_Server WK1_Servers";
            string AD_Grp = "";




            // These deployment settings are set once per run and passed unchanged to every row,
            // except where the No Reboot and outside-window options change them.
            int newDesiredConfigType = 1; //Neither required, this would be 1 for deploymant to a SUG
            int newDPLocality = 64;
            int newLocaleID = 1033;
            bool newLogComplianceToWinEvent = false;
            bool newNotifyUser = true;
            bool newRaiseMomAlertsOnFailure = false;
            int newSuppressReboot = 0;
            bool deployed = false;

            //Maintenance WIndow properties
            bool newORServiceWindows = false;
            bool newWoL = false;
            bool newRebootServiceWindows = false; //Install and reboot outside of maintenance windows
            bool dayColEnforced = true;
            int assignmentType = 5;               //Available to Required == 2, = 5 for maintenance windows

            //Exception
            if (allowInstallRebbotOutsideMaintenanceWindowToolStripMenuItem.Checked)
            {
                // Opting in also enables Wake on LAN. The flag fills both the
                // RebootOutsideOfServiceWindows and OverrideServiceWindows values later, because
                // it is passed twice.
                newRebootServiceWindows = true;
                newWoL = true;
                DialogResult r = MessageBox.Show("You have 'install and reboot outside maintenance windows' option selected. Is this what you want? If you select no, please go to the option menu and unselect as required.", "Option Check", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (r == DialogResult.No)
                {
                    return false;
                }
            }

            List<String> selectedTargets = new List<String>();
            // Snapshot of the deduplicated schedule. The grid is rebuilt from it so that row i
            // matches entry i in the loops below.
            dataGridView1.Invoke(new MethodInvoker(delegate { selectedTargets = checkGrid(); })); //List of target deployments

            if (selectedTargets.Count > 0)
            {
                // The grid is cleared only when the snapshot has entries, so a run without targets
                // leaves the grid as it was.
                clearDGV();
            }

            dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.ClearSelection(); }));

            for (int i = 0; i < selectedTargets.Count; i++)
            {
                string line = selectedTargets.ElementAt(i); //eg, collection,AD group,update group,available time,start time

                // The split gives the five fields in column order: collection, AD group, SUG,
                // available time, start time.
                string[] arrEntry = line.Split(new Char[] { ',' });

                // A row is added before its cells are set. Since the grid was cleared, the new row
                // has index i.
                dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows.Add(); }));

                dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows[i].Cells[0].Value = arrEntry[0]; }));
                dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows[i].Cells[1].Value = arrEntry[1]; }));
                dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows[i].Cells[2].Value = arrEntry[2]; }));
                dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows[i].Cells[3].Value = arrEntry[3]; }));
                dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows[i].Cells[4].Value = arrEntry[4]; }));
            }


        // A last chance to cancel after the rebuilt schedule is on screen. Nothing has been
        // deployed yet.
        DialogResult result = MessageBox.Show("You have selected to deploy to the schedule below. Is this what you want?", "Deploy Updates", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel)
            {
                return false;
            }


            int UpdateCount = 0;
            dataGridView1.Invoke(new MethodInvoker(delegate { UpdateCount = dataGridView1.RowCount; }));
            dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.ClearSelection(); }));


            btnRunScript.Invoke(new MethodInvoker(delegate { btnRunScript.Text = "Deploying Updates..."; }));
            progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Maximum = UpdateCount; }));

            string endHour = "";
            string startHour = "";
            
            for (int i = 0; i < UpdateCount; i++)
            {



                string collectionName = "";
                dataGridView1.Invoke(new MethodInvoker(delegate { collectionName = dataGridView1.Rows[i].Cells[0].Value.ToString(); }));
                dataGridView1.Invoke(new MethodInvoker(delegate { AD_Grp = dataGridView1.Rows[i].Cells[1].Value.ToString(); }));
                // Splitting on '-' gives, for example, abc-SCCM PRD-01-2200-0200 as [abc, SCCM
                // PRD, 01, 2200, 0200]. Index 3 holds "NoReboot" for No Reboot groups.
                string[] ADGrparr = AD_Grp.Split(new Char[] { '-' });
                int hourDuration = 0;
                // No Reboot groups have no hours, so hourDuration stays 0 for them.
                if (ADGrparr[3] != "NoReboot")
                {
                    // Remove(2) keeps only the first two characters, the hour, so minutes are
                    // dropped. For example, 2230 becomes 22.
                    endHour = ADGrparr[4].Remove(2);
                    startHour = ADGrparr[3].Remove(2);
                    
                    int endHourInGroupName = Convert.ToInt32(endHour);
                    int startHourInGroupName = Convert.ToInt32(startHour);

                    // A window that crosses midnight wraps around. Start 22 and end 02 becomes end
                    // 26, which gives a duration of 4 hours.
                    if (endHourInGroupName < startHourInGroupName)
                    {
                        endHourInGroupName += 24;
                    }
                    hourDuration = endHourInGroupName - startHourInGroupName;
          
                }
               
                //Get Collection ID
                string TargetCollectionID = GetCollectionID(conn, collectionName);
                // GetCollectionID returns "" when no collection has this name. The whole run stops
                // here, and rows already deployed stay deployed.
                if(TargetCollectionID == "")
                {
                    MessageBox.Show(collectionName + " can't be found. Please ensure the collection to be deployed to exists. Use the 'create collection' tool under the 'New' menu.", "Collection not found", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return false;
                }

                //Get SUGs in selected Collection
                int[] AssignedSUGsinColl = getSoftwareUpdateGroupsFromCollection(conn, TargetCollectionID);

                dataGridView1.Invoke(new MethodInvoker(delegate { SUG = dataGridView1.Rows[i].Cells[2].Value.ToString(); })); //2016-10-14_Server_Server WK1_Servers
                // The name holds the date and start hour that getTime parses back out, so the two
                // must keep the same format.
                strAssignmentName = getAssignmentName(SUG, AD_Grp); //Standardisation

                // StartTime is the enforced time and AvailableTime is midnight on the same date.
                // Both are DMTF strings shifted one hour later by getTime.
                string StartTime = getTime(strAssignmentName, true, false);
                string AvailableTime = getTime(strAssignmentName, false, false);
                // The update CI IDs that belong to the group become the deployment's AssignedCIs.
                int[] updates = getUpdatesFromUpdateGroup(conn, getCI(conn, SUG));

                // The group's own CI_ID, passed as AssignedUpdateGroup and matched against the
                // existing assignments.
                int SUGid = getCI(conn, SUG);
                bool allowConfig = true;

                if (allowConfig)
                {
                    foreach (int val in AssignedSUGsinColl)
                    {
                        // A match means this update group is already deployed to the collection.
                        // The row turns GreenYellow and is not redeployed, though a maintenance
                        // window may still be added below.
                        if (SUGid == val)
                        {
                            warning();
                            txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = collectionName + " already has " + strAssignmentName + " assigned."; }));
                            Log(collectionName + " already has " + strAssignmentName + " assigned.");
                            dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows[i].DefaultCellStyle.BackColor = Color.GreenYellow; }));
                            allowConfig = false; //Moved here to prevent duplicate messages about update group already assigned to target -18/06/2017
                        }
                    }
                }
                        
                progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Value = (i + 1); }));

                // Windows are added only when the option is checked and the collection is not a No
                // Reboot one. The time comes from getTime with MW set, so it has no one-hour
                // shift, and the length is hourDuration.
                if (addMaintenanceWindowsToolStripMenuItem.Checked & !(collectionName.Contains("No Reboot")))
                {
                    string scheduleTime = getTime(strAssignmentName, true, true);
                    string schedule = CreateNonRecurringScheduleToken(conn, hourDuration, 2, scheduleTime, true);
                    green();
                    txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Assigning maintenance window to " + collectionName + "\n"; }));

                    // The window takes the collection name as both its name and its description.
                    // CreateMaintenanceWindow appends it to any windows the collection already
                    // has.
                    CreateMaintenanceWindow(conn, TargetCollectionID, collectionName, collectionName, schedule, true, 1);
                }

                if (allowConfig)
                {


                    // No Reboot groups turn off the outside-window reboot and Wake on LAN, and
                    // change SuppressReboot from its starting value of 0.
                    if (AD_Grp.Contains("NoReboot"))
                    {
                        newRebootServiceWindows = false;
                        newWoL = false;
                        newSuppressReboot = 3;
                    }
                    // AvailableTime goes in as the deployment StartTime and StartTime as the
                    // EnforcementDeadline. The SUG name doubles as the description.
                    deployed = ConfigureAndDeploySUMUpdates(conn, true, updates, SUGid, 2, SUG, strAssignmentName, newDesiredConfigType, newDPLocality, newLocaleID, newLogComplianceToWinEvent, newNotifyUser, newRaiseMomAlertsOnFailure, newORServiceWindows, AvailableTime, StartTime, newSuppressReboot, TargetCollectionID, true, newRebootServiceWindows, newWoL, newRebootServiceWindows, assignmentType);

                    // The row colour records the result: LightGreen when Put succeeded, Red when
                    // ConfigureAndDeploySUMUpdates caught an SmsException.
                    if (deployed)
                    {
                        dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows[i].DefaultCellStyle.BackColor = Color.LightGreen; }));
                    }
                    else
                    {
                        dataGridView1.Invoke(new MethodInvoker(delegate { dataGridView1.Rows[i].DefaultCellStyle.BackColor = Color.Red; }));
                    }
                }
            }
            // This is the outcome of the last row that attempted a deployment, or false if no row
            // did.
            return deployed;
        }

        public bool ConfigureAndDeploySUMUpdates(WqlConnectionManager connection, //Configure a software update group deployment to AD group
                                                    bool newApplyToSubTargets,
                                                    int[] newArrayAssignedCIs,
                                                    int AssignedUpdateGroup,
                                                    int newAssignmentAction,
                                                    string newAssignmentDescription,
                                                    string newAssignmentName,
                                                    int newDesiredConfigType,
                                                    int newDPLocality,
                                                    int newLocaleID,
                                                    bool newLogComplianceToWinEvent,
                                                    bool newNotifyUser,
                                                    bool newRaiseMomAlertsOnFailure,
                                                    bool newSendDetailedNonComplianceStatus,
                                                    string newStartTime,
                                                    string enforcementDeadline,
                                                    int newSuppressReboot,
                                                    string newTargetCollectionID,
                                                    bool newUseGMTTimes,
                                                    bool newORServiceWindows,
                                                    bool WoL,
                                                    Boolean newRebootServiceWindows, //Install and reboot outside of maintenance windows
                                                    int assignmentType) //Available to Required == 2, = 5 for maintenance windows
        {
            

       

            // Creates one SMS_UpdateGroupAssignment, copies every argument onto it, and commits it
            // with Put. Only SmsException is caught. Any other exception reaches the worker thread
            // that called configureUpdates.
            try
            {
                IResultObject newSUMUpdatesAssignment = connection.CreateInstance("SMS_UpdateGroupAssignment");

                // Set the properties of the deployment.
                newSUMUpdatesAssignment["ApplyToSubTargets"].BooleanValue = newApplyToSubTargets;
                newSUMUpdatesAssignment["AssignedCIs"].IntegerArrayValue = newArrayAssignedCIs;
                newSUMUpdatesAssignment["AssignedUpdateGroup"].IntegerValue = AssignedUpdateGroup;
                newSUMUpdatesAssignment["AssignmentAction"].IntegerValue = newAssignmentAction;
                newSUMUpdatesAssignment["AssignmentDescription"].StringValue = newAssignmentDescription;
                newSUMUpdatesAssignment["AssignmentName"].StringValue = newAssignmentName;
                newSUMUpdatesAssignment["DesiredConfigType"].IntegerValue = newDesiredConfigType;
                newSUMUpdatesAssignment["DPLocality"].IntegerValue = newDPLocality;
                newSUMUpdatesAssignment["LocaleID"].IntegerValue = newLocaleID;
                newSUMUpdatesAssignment["LogComplianceToWinEvent"].BooleanValue = newLogComplianceToWinEvent;
                newSUMUpdatesAssignment["NotifyUser"].BooleanValue = newNotifyUser;
                newSUMUpdatesAssignment["RaiseMomAlertsOnFailure"].BooleanValue = newRaiseMomAlertsOnFailure;
                newSUMUpdatesAssignment["NotifyUser"].BooleanValue = newNotifyUser;
                newSUMUpdatesAssignment["SendDetailedNonComplianceStatus"].BooleanValue = newSendDetailedNonComplianceStatus;
                newSUMUpdatesAssignment["StartTime"].StringValue = newStartTime;
                newSUMUpdatesAssignment["EnforcementDeadline"].StringValue = enforcementDeadline;
                newSUMUpdatesAssignment["SuppressReboot"].IntegerValue = newSuppressReboot;
                newSUMUpdatesAssignment["TargetCollectionID"].StringValue = newTargetCollectionID;
                newSUMUpdatesAssignment["UseGMTTimes"].BooleanValue = newUseGMTTimes;
                newSUMUpdatesAssignment["RebootOutsideOfServiceWindows"].BooleanValue = newRebootServiceWindows;
                newSUMUpdatesAssignment["OverrideServiceWindows"].BooleanValue = newORServiceWindows;
                newSUMUpdatesAssignment["WoLEnabled"].BooleanValue = WoL;
                newSUMUpdatesAssignment["assignmentType"].IntegerValue = assignmentType;
                // These four settings are fixed here for every deployment, whatever the caller
                // passes.
                newSUMUpdatesAssignment["PersistOnWriteFilterDevices"].BooleanValue = true;
                newSUMUpdatesAssignment["LimitStateMessageVerbosity"].BooleanValue = true;
                newSUMUpdatesAssignment["DisableMomAlerts"].BooleanValue = true;
                newSUMUpdatesAssignment["StateMessageVerbosity"].IntegerValue = 5; // all state messages



                // Commit the deployment to the database.
                newSUMUpdatesAssignment.Put();

                // Success is shown in green and appended to the daily log file.
                green();
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Created deployment: " + newAssignmentName; }));
                Log("Created deployment: " + newAssignmentName);


                return true; //Return true if successful.
            }
            catch (SmsException ex)
            {
                warning();
        
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Failed to create newSUMUpdatesAssignment. Error: " + ex.Message; }));
                Log("Failed to create newSUMUpdatesAssignment. Error: " + ex.Message);
                return false; //Return false if unsuccessful.

            }
        }
        //
        public int[] getSoftwareUpdateGroupsFromCollection(WqlConnectionManager connection, string CollectionID)
        {
            // Returns the AssignedUpdateGroup of every assignment that targets the collection, as
            // ints. It returns an empty array when there are none, and null after any exception.
            try
            {
                string query = "SELECT AssignedUpdateGroup FROM SMS_UpdateGroupAssignment where TargetCollectionID='" + EscapeWql(CollectionID) + "'";
                List<int> AssignedUpdateGroupsLst = new List<int>();


                IResultObject iResults = connection.QueryProcessor.ExecuteQuery(query);

                foreach (IResultObject iResult in iResults)
                {
                    Dictionary<string, string> ciProperties = new Dictionary<string, string>();
                    ciProperties = iResult.PropertyList;

                    string ciPropertyResult;
                    ciProperties.TryGetValue("AssignedUpdateGroup", out ciPropertyResult);

                    // PropertyList holds strings. A missing key leaves the result null, and
                    // Convert.ToInt32 turns null into 0.
                    AssignedUpdateGroupsLst.Add(Convert.ToInt32(ciPropertyResult));
                }

                int[] AssignedUpdateGroups = AssignedUpdateGroupsLst.ToArray();

                return AssignedUpdateGroups;
            }
            catch (Exception ex)
            {
                warning();
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = ex.Message; }));
                Log(ex.Message);
                return null;
            }
        }
        //
        public int[] getUpdatesFromUpdateGroup(WqlConnectionManager connection, int SUGID)
        {
            // Joins the updates with their CI relations so that only updates linked from the
            // group, with RelationType 1, are returned. SUGID is an int, so it is added to the
            // query without escaping.
            try
            {
                string query = "SELECT upd.* FROM SMS_SoftwareUpdate upd, SMS_CIRelation cr WHERE cr.FromCIID=" + SUGID + " AND cr.RelationType=1 AND upd.CI_ID=cr.ToCIID";
                List<int> CiidLst = new List<int>();


                IResultObject iResults = connection.QueryProcessor.ExecuteQuery(query);

                foreach (IResultObject iResult in iResults)
                {
                    Dictionary<string, string> ciProperties = new Dictionary<string, string>();
                    ciProperties = iResult.PropertyList;

                    string ciPropertyResult;
                    ciProperties.TryGetValue("CI_ID", out ciPropertyResult);

                    CiidLst.Add(Convert.ToInt32(ciPropertyResult));
                }

                int[] CIID = CiidLst.ToArray();

                return CIID;
            }
            catch (SmsException ex)
            {
                warning();
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Failed to list the packages and programs. Error: " + ex.Message; }));
                Log("Failed to list the packages and programs. Error: " + ex.Message);

                // The error is reported and logged, then rethrown so the caller's run stops.
                throw;
            }
        }

        
        //
        private string getNoRebootDate(string strAssignmentName)
        {
            // patchSunday gives yyyyMMdd. The two inserts make it yyyy/MM/dd so that
            // Convert.ToDateTime can parse it.
            string patchSun = patchSunday().Insert(4, "/");
            patchSun = patchSun.Insert(7, "/");
            DateTime dt = Convert.ToDateTime(patchSun);

            // The assignment name is SUG_WKn_Weekday (No Reboot). The SUG name must have no spaces
            // and exactly one underscore, so that after splitting, index 2 is the week tag and
            // index 3 the weekday. For example, Servers_MSUpdates_WK2_Tuesday gives WK2 and
            // Tuesday.
            string[] SUG = strAssignmentName.Split(new Char[] { ' ' });
            string[] NewSUG = SUG[0].Split(new Char[] { '_' });

            // Each week tag adds whole weeks after patch Sunday. Any other tag adds none.
            switch (NewSUG[2])
            {
                case "WK1":
                    dt = dt.AddDays(0);
                    break;
                case "WK2":
                    dt = dt.AddDays(7);
                    break;
                case "WK3":
                    dt = dt.AddDays(14);
                    break;
                case "WK4":
                    dt = dt.AddDays(21);
                    break;
                default:
                    break;
            }

            string[] NewSUG1 = SUG[0].Split(new Char[] { '_' });

            // conDay adds the weekday offset. For example, WK2 Tuesday lands 7 + 2 = 9 days after
            // patch Sunday. An unknown weekday gives -1, which moves the date one day earlier.
            dt = dt.AddDays(conDay(NewSUG1[3]));

            return dt.ToString();
        }

        /// <summary>
        /// Turns an assignment name back into a DMTF time string. enforced chooses the start hour
        /// rather than midnight, and MW skips the one-hour shift used for deployments. It returns
        /// null on any parse failure, after a warning.
        /// </summary>
        private string getTime(string strAssignmentName, bool enforced, bool MW)
        {
            string onlyDate = "";
            string onlyTime = "";
            string StandDate = "";
            try
            {
                string[] SUG = strAssignmentName.Split(new Char[] { ' ' });
                // For a normal name such as Servers_MSUpdates_WK1_Sunday (yyyyMMdd_2200), the
                // second space-separated part splits into "(yyyyMMdd" and "2200)".
                string[] NewSUG = SUG[1].Split(new Char[] { '_' });

                if (strAssignmentName.Contains("No Reboot"))
                {
                    StandDate = getNoRebootDate(strAssignmentName);
                    // This relies on the current culture's DateTime text putting the date before
                    // the first space and the time after it.
                    string[] split = StandDate.Split(new Char[] { ' ' });
                    onlyDate = split[0];
                    onlyTime = split[1];
                    // No Reboot deadlines use a fixed time of day. Available times keep the time
                    // from getNoRebootDate.
                    if (enforced) //Always 03:00:00
                    {
                        onlyTime = "03:00:00";
                    }
                }
                else
                {



                    StandDate = NewSUG[0].TrimStart(new Char[] { '(' });//161039
                    onlyTime = NewSUG[1].TrimEnd(new Char[] { ')' });//2200


                    StandDate = StandDate.Insert(4, "/");
                    StandDate = StandDate.Insert(7, "/");
                    DateTime dt = Convert.ToDateTime(StandDate);

                    onlyDate = dt.ToShortDateString();

                    if (enforced)
                    {
                        // 2200 becomes 22:00. The available time is always midnight on the same
                        // date.
                        onlyTime = onlyTime.Insert(2, ":");
                    }
                    else
                    {
                        onlyTime = "00:00:00";
                    }
                }

                string UTC;
                if (!MW)
                {
                    // Deployment times are moved one hour later here, and convertDate moves them
                    // back for display. For example, a 22:00 deadline is stored as 23:00 and shown
                    // as 22:00.
                    DateTime add = Convert.ToDateTime(onlyDate + " " + onlyTime).AddHours(1);
                    UTC = ManagementDateTimeConverter.ToDmtfDateTime(add);
                }
                else
                {
                    DateTime add = Convert.ToDateTime(onlyDate + " " + onlyTime);
                    UTC = ManagementDateTimeConverter.ToDmtfDateTime(add);
                }
                return UTC;
            }
            catch
            {
                warning();
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Unable to obtain correct time entry. Have you selected a poorly-formatted deployment group?"; }));
                return null;
            }

        }

        /// <summary>
        /// Creates a collection, adds a query membership rule and asks for a refresh. PatchesOnly
        /// and CreateQueries are not read.
        /// </summary>
        public bool CreateDynamicCollection(WqlConnectionManager connection,
                                           string newCollectionName,
                                           string newCollectionComment,
                                           bool ownedByThisSite,
                                           string query,
                                           string ruleName,
                                           string LimitToCollectionID,
                                           bool PatchesOnly,
                                           bool CreateCollections,
                                           bool CreateQueries)
        {

            try
            {
                IResultObject newCollectionSettings = connection.CreateInstance("SMS_Collection");

                // Set the properties of the collection.
                newCollectionSettings["Name"].StringValue = newCollectionName;
                newCollectionSettings["Comment"].StringValue = newCollectionComment;
                newCollectionSettings["OwnedByThisSite"].BooleanValue = ownedByThisSite;
                newCollectionSettings["LimitToCollectionID"].StringValue = LimitToCollectionID;
                newCollectionSettings["RefreshType"].IntegerValue = 4; //both incremental and scheduled updates

                // Commit the collection to the database.
                if (CreateCollections)
                {
                    // When CreateCollections is false, the instance is never written, yet the
                    // steps below still run against it.
                    newCollectionSettings.Put();
                }
                // Refresh.
                newCollectionSettings.Get();

                //Validate rule
                Dictionary<string, object> CollQuery = new Dictionary<string, object>(); // Validating rule might not be required. No real harm done if this doesn't work
                CollQuery.Add("WQLQuery", query);
                // ValidateQuery is called as a static method on the class. Its result is not
                // checked.
                connection.ExecuteMethod("SMS_CollectionRuleQuery", "ValidateQuery", CollQuery);

                //Create Rule
                IResultObject newCollectionRule = connection.CreateInstance("SMS_CollectionRuleQuery"); // Create new Embedded Property SMS_CollectionRuleQuery in which to store our rule

                newCollectionRule["QueryExpression"].StringValue = query;
                newCollectionRule["RuleName"].StringValue = ruleName;

                Dictionary<string, object> inParams = new Dictionary<string, object>();
                inParams.Add("collectionRule", newCollectionRule); //Pass rule (contains query) to collection rule
                // The rule is passed as an embedded object under the parameter name
                // collectionRule.
                newCollectionSettings.ExecuteMethod("AddMembershipRule", inParams);
                newCollectionSettings.ExecuteMethod("RequestRefresh", null);

                green();
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Created collection: " + newCollectionName; }));
                Log("Created collection: " + newCollectionName);

                return true; //Return true if successful.

            }
            catch (SmsException ex)
            {
                warning();

                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Failed to create collection. Error: " + ex.Message; }));
                Log("Failed to create collection. Error: " + ex.Message);
                return false; //Return false if unsuccessful.

            }
        }

        /// <summary>
        /// Builds the deployment name from the SUG name and the pieces of the derived collection
        /// name. For example, "Software Updates - WK1 - Sunday - 2200-0200" is stripped and
        /// de-spaced to WK1-Sunday-2200-0200, then split into [WK1, Sunday, 2200, 0200].
        /// </summary>
        private string getAssignmentName(string SUG, string ADGrp)
        {
            string CollectionName = getCollectionName(ADGrp).Replace("Software Updates - ", "");
            CollectionName = CollectionName.Replace(" ", "");

            string[] nameSplit = CollectionName.Split(new Char[] { '-' });

            // patchDay gives patch Sunday plus the group's day minus 1. For day 01 that is patch
            // Sunday itself.
            string pdDate = patchDay(ADGrp);
            string newDeployName = "";

            // 'ST-DA-1824-1827'

            if (ADGrp.Contains("NoReboot"))
            {
                // For example, Servers_MSUpdates_WK1_Sunday (No Reboot). getTime detects "No
                // Reboot" and takes the date from getNoRebootDate.
                newDeployName = SUG + "_" + nameSplit[0] + "_" + nameSplit[1] + " (No Reboot)";
            }
            else
            {

                // Weeks 3 and 4 fall two weeks after the date patchDay gives, so 14 days are
                // added. For example, day 09 of WK4 moves from patch Sunday + 8 to patch Sunday +
                // 22.
                if (nameSplit[0] == "WK3" || nameSplit[0] == "WK4")
                {
                    pdDate = pdDate.Insert(4, "/");
                    pdDate = pdDate.Insert(7, "/");
                    DateTime dt = Convert.ToDateTime(pdDate);

                    dt = dt.AddDays(14);
                    string[] arr = String.Format("{0:yyyyMMdd}", dt).Split(new Char[] { ' ' });

                    pdDate = arr[0].Replace("/", "");
                }

                // For example, Servers_MSUpdates_WK1_Sunday (yyyyMMdd_2200). nameSplit[2] is the
                // start time that getTime reads back as the deadline hour.
                newDeployName = SUG + "_" + nameSplit[0] + "_" + nameSplit[1] + " (" + pdDate + "_" + nameSplit[2] + ")";
            }


            return newDeployName;
        }

        /// <summary>
        /// Backslashes are doubled first and quotes escaped second. Swapping the order would double
        /// the backslash added before each quote. For example, a'b becomes a\'b, and null becomes
        /// "".
        /// </summary>
        private static string EscapeWql(string value)
        {
            return (value ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
        }

        private string GetCollectionID(WqlConnectionManager connection, string CollectionName)
        {
            try
            {
                // The name is escaped so that a quote inside it cannot end the WQL string literal.
                string query = "SELECT * FROM SMS_Collection WHERE Name = '" + EscapeWql(CollectionName) + "'";

                string CollectionID = "";
                IResultObject iResults = connection.QueryProcessor.ExecuteQuery(query);

                // If several collections share the name, the last one returned wins. No match
                // leaves "", which callers treat as not found.
                foreach (IResultObject iResult in iResults)
                {
                    CollectionID = iResult["CollectionID"].StringValue;
                }
                return CollectionID;
            }
            catch (SmsException ex)
            {
                warning();
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Failed to list the packages and programs. Error: " + ex.Message; }));
                Log("Failed to list the packages and programs. Error: " + ex.Message);
                throw;
            }
        }
        private void getSUGs(WqlConnectionManager connection)
        {
            try
            {
                // Queries through System.Management on the path stored under "Connection" in the
                // connection's named values, rather than through the provider's query processor.
                string machine = connection.NamedValueDictionary["Connection"].ToString();
                ManagementScope scope = new ManagementScope(machine);
                ObjectQuery oQuery = new WqlObjectQuery("select * from SMS_AuthorizationList");
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(scope, oQuery);

                List<string> suglst = new List<string>();
                // Only groups whose display name ends in _MSUpdates are listed, ignoring case.
                // Items are appended without clearing the list first.
                string pattern = @"^.*_MSUpdates$";

                Regex RegExSUG = new Regex(pattern, RegexOptions.IgnoreCase);


                foreach (ManagementObject SUG in oSearcher.Get())
                {
                    string sugName = SUG.GetPropertyValue("LocalizedDisplayName").ToString();
                    Match MatchSUG = RegExSUG.Match(sugName);
                    if (MatchSUG.Success)
                    {
                        lstSUGs.Items.Add(sugName);
                    }
                }
            }
            catch
            {
                // Any failure, including a null connection from WMIConn, ends up in this single
                // message.
                MessageBox.Show("Unable to display Software Update Groups. Please ensure your credentials correct, you have selected the correct primary site server and you are not behind a firewall.", "Unable to access SUGs", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        //
        private int getCI(WqlConnectionManager connection, string SUG)
        {
                // Looks up the group's CI_ID by display name, again through System.Management and
                // the stored connection path.
                string machine = connection.NamedValueDictionary["Connection"].ToString();
                ManagementScope scope = new ManagementScope(machine);

                ObjectQuery oQuery = new WqlObjectQuery(String.Format("select CI_ID from SMS_AuthorizationList Where LocalizedDisplayName = '{0}'", EscapeWql(SUG)));
                ManagementObjectSearcher oSearcher = new ManagementObjectSearcher(scope, oQuery);

                string ciid = "";

                foreach (ManagementObject CI_ID in oSearcher.Get())
                {
                    // ToString of each result is concatenated. This relies on that text ending in
                    // CI_ID=<number>, which the split below cuts after the '='.
                    ciid += CI_ID.ToString();
                }

                string[] arrsplit = ciid.Split(new Char[] { '=' });

                // With no match, the split has one element, so index 1 throws. With two matches,
                // the text after the first '=' is not a pure number.
                return Convert.ToInt32(arrsplit[1]);
        }
        //
        public WqlConnectionManager WMIConn()
        {
            // Connection values are read through Invoke because this runs on worker threads as
            // well as on the UI thread.
            string computer = "";
            string user = "";
            string password = "";

            cboSiteServer.Invoke(new MethodInvoker(delegate { computer = cboSiteServer.Text; }));
            txtUser.Invoke(new MethodInvoker(delegate { user = txtUser.Text; }));
            txtPassword.Invoke(new MethodInvoker(delegate { password = txtPassword.Text; }));

            // The domain prefix comes from the process user's domain, not from txtDomain, so the
            // typed user name must belong to that domain.
            WqlConnectionManager connection = Connect(computer, Environment.UserDomainName + "\\" + user, password);

            return connection;
        }
        //
        public WqlConnectionManager Connect(string serverName, string userName, string userPassword)
        {
            // Returns a connected WqlConnectionManager, or null after an SMS or authorization
            // failure, which is shown in txtConnInfo.
            try
            {
                SmsNamedValuesDictionary namedValues = new SmsNamedValuesDictionary();
                WqlConnectionManager connection = new WqlConnectionManager(namedValues);

                // WMI does not accept explicit credentials for local connections, so when the host
                // name matches, the connection is made as the current user.
                if (System.Net.Dns.GetHostName().ToUpper() == serverName.ToUpper())
                {
                    connection.Connect(serverName);
                }
                else
                {
                    connection.Connect(serverName, userName, userPassword);
                }

                txtConnInfo.Invoke(new MethodInvoker(delegate
                {
                    txtConnInfo.ForeColor = Color.LightGreen;
                    txtConnInfo.Text = "Connected successfully to " + serverName;
                }));

                return connection;
            }

            catch (SmsException ex)
            {
                txtConnInfo.Invoke(new MethodInvoker(delegate
                {
                    txtConnInfo.ForeColor = Color.Red;
                    txtConnInfo.Text = "Failed to Connect. Error: " + ex.Message;
                }));
                return null;
            }
            catch (System.UnauthorizedAccessException unauthorizedEx)
            {
                warning();
                txtConnInfo.Invoke(new MethodInvoker(delegate { txtConnInfo.Text = "Failed to authenticate. Error:" + unauthorizedEx.Message; }));
                return null;
            }
        }
        //
        private void cboSiteServer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs on every MouseLeave of the combo box. It resolves the site code of the
            // named server and saves the server and code for the next start.
            try
            {

                WqlConnectionManager conn = WMIConn();

                // SMS_Site.ServerName holds the full name, so the short server name and txtDomain
                // are joined with a dot.
                string fullSiteName = cboSiteServer.Text + "." + txtDomain.Text;

                IResultObject siteCodes = conn.QueryProcessor.ExecuteQuery("SELECT * FROM SMS_Site Where ServerName = '" + EscapeWql(fullSiteName) + "'");

                foreach (IResultObject siteCode in siteCodes)
                {
                    txtSiteCode.Text = siteCode["SiteCode"].StringValue;
                }

                // The values are saved even when the query found no site, in which case the old
                // site code text is kept.
                setRegValue("SITECODE", txtSiteCode.Text);
                setRegValue("SITESERVER", cboSiteServer.Text);
            }
            catch
            {
                warning();
                txtInfo.Text = "Ensure that the site server and domain name is correct and contactable.";
                return;
            }
        }

        /// <summary>
        /// Returns the first Sunday after the 12th of the selected patch month, as yyyyMMd. The day
        /// always falls between 13 and 19, so the string always has 8 characters. For example, a
        /// Wednesday 12th (DayOfWeek 3) gives 12 + 7 - 3 = the 16th.
        /// </summary>
        private string patchSunday()
        {
            DateTime dt = DateTime.Now;

            int patchMonth = 0;
            // The month name is parsed with a fixed day and year just to get its number. An item
            // must be selected, and Invoke lets worker threads call this.
            lstPatchMonth.Invoke(new MethodInvoker(delegate { patchMonth = Convert.ToDateTime(lstPatchMonth.SelectedItem.ToString() + " 01, 1900").Month; }));

            int thisYear = dt.Year;
            int thisMonth = dt.Month;
            // A month later than the current one is taken from last year. For example, picking
            // December while in January uses the December before.
            if (patchMonth > thisMonth)
            {
                thisYear--;
            }
            if (thisMonth != patchMonth)
            {
                thisMonth = patchMonth;
            }

            DateTime dtStart = new DateTime(thisYear, thisMonth, 12);

            // 2 + 5 - DayOfWeek adds 1 to 7 days. A Sunday 12th therefore moves to the 19th rather
            // than staying on the 12th.
            DateTime dtPatchSunday = dtStart.AddDays(2 - (int)dtStart.DayOfWeek + 5);

            return dtPatchSunday.ToString("yyyyMMd");
        }
        /// <summary>
        /// Returns the group's deployment day as yyyyMMdd, found from patch Sunday and the
        /// two-digit day at index 2 of the group name.
        /// </summary>
        private string patchDay(string ADGrp)
        {
            string patchSun = patchSunday().Insert(4, "/");
            patchSun = patchSun.Insert(7, "/");
            string[] arrday = ADGrp.Split(new Char[] { '-' });
            int ADGrpday = Convert.ToInt32(arrday[2]);
            DateTime dt = Convert.ToDateTime(patchSun);
            if (dualEnvironmentToolStripMenuItem1.Checked)
            {
                if (ADGrp.Contains("NPD"))
                {
                    dt.AddDays(ADGrpday);
                }
                if (ADGrp.Contains("PRD"))
                {
                    dt.AddDays(14 + ADGrpday);
                }
            }
            else if (ADGrp.Contains("PRD")) //For patch amalgamation.
            {
                dt.AddDays(ADGrpday);
            }


            // The day number counts from 1 at patch Sunday. For example, day 09 gives patch Sunday
            // + 8, a Monday.
            DateTime output = dt.AddDays(ADGrpday - 1);

            return output.ToString("yyyyMMdd");
        }
        //
        private string getCollectionName(string ADGrp)
        {
            // An empty group name returns null after a message. A name with fewer than three '-'
            // parts throws on arr[2].
            if (ADGrp == "")
            {
                MessageBox.Show("No AD group selected. Please select an AD group.", "Select AD group", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return null;
            }
            string[] arr = ADGrp.Split(new Char[] { '-' });

            int day = Convert.ToInt32(arr[2]);

            string patchSun = patchSunday().Insert(4, "/");
            patchSun = patchSun.Insert(7, "/");
            DateTime dt = Convert.ToDateTime(patchSun); //Get patchSunday

            string added = "";
            string MWResult = "Software Updates - ";

            if (ADGrp.Contains("NoReboot"))
            {
                added = "(No Reboot)";
            }
            else
            {
                // The collection suffix keeps both four-digit times. For example, 2200-0200.
                added = arr[3] + "-" + arr[4]; 

            }

            // The weekday comes from the real calendar date, patch Sunday + day - 1. Since patch
            // Sunday is a Sunday, day 02 is always Monday.
            DateTime getDate = dt.AddDays(day - 1);
            string getDay = getDate.ToString("dddd");
            string subtext = "WK1"; //A bit ugly, but this is how it will be dealt with for now.
            // With Dual Environment on, NPD groups get WK1 or WK2 and the other groups WK3 or WK4,
            // split at day 7. For example, PRD day 09 gives Software Updates - WK4 - Monday -
            // 2200-0200, the same name createCollections builds.
            if (dualEnvironmentToolStripMenuItem1.Checked)
            {
                if (ADGrp.Contains("NPD"))
                {
                    if (day <= 7)
                    {
                        subtext = "WK1";
                    }
                    else
                    {
                        subtext = "WK2";
                    }
                }
                else if (day <= 7)
                {
                    subtext = "WK3";
                }
                else
                {
                    subtext = "WK4";
                }
            }
            else if (ADGrp.Contains("PRD"))
            {
                if (day <= 7)
                {
                    subtext = "WK1";
                }
                else
                {
                    subtext = "WK2";
                }
            }

            string combined = MWResult + subtext + " - " + getDay + " - " + added;

            return combined;
        }
        private string DNFqdn()
        {
            // The machine's DNS domain suffix. It is empty when the machine has none.
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            return ipProperties.DomainName.ToString();
        }
        /// <summary>
        /// Turns the DNS domain into DC= components. For a domain x.y, DN grows to x.y,DC=x,DC=y.
        /// Removing txtDomain's text and the leading comma then leaves DC=x,DC=y, which only works
        /// when txtDomain equals that domain.
        /// </summary>
        private string GetDomainDistinguishedName()
        {
            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            string DN = ipProperties.DomainName.ToString();

            string[] arr = DN.Split(new char[] { '.' });
            string DC = ",DC=";
            for (int i = 0; i < arr.Length; i++)
            {
                DN = DN + DC + arr[i];
            }
            DN = DN.Replace(txtDomain.Text, "").TrimStart(new char[] { ',' });

            return DN;
        }
        private void btnFindGroups_Click(object sender, EventArgs e)
        {
            if (checkCreds())
            {
                // The handler runs on the UI thread, so the search blocks the form until it
                // finishes.
                btnFindGroups.Text = "Searching...";
                getADGroups(WMIConn());
                btnFindGroups.Text = "Find Maintenance Window Groups";
            }
        }
        private void btnFindSUGs_Click(object sender, EventArgs e)
        {
            if (checkCreds())
            {
                btnFindSUGs.Text = "Searching...";
                getSUGs(WMIConn());
                btnFindSUGs.Text = "Find Software Update Groups";
            }
        }
        /// <summary>
        /// Appends to a daily file named yyMMdd_SoftwareUpdateTool.log in the Temp folder on drive
        /// C. The folder must already exist, or the StreamWriter throws. Each entry is followed by
        /// blank lines.
        /// </summary>
        private void Log(string text)
        {
            DateTime dt = System.DateTime.Now;
            string date = dt.ToString("yyMMdd");

            using (StreamWriter w = new StreamWriter("C:\\Temp\\" + date + "_SoftwareUpdateTool.log", true))
            {
                w.WriteLine(text + "\n\n");
            }

        }
        private void btnOpenLogFile_Click(object sender, EventArgs e)
        {

            string str = "";
            DateTime dt = System.DateTime.Now;
            string date = dt.ToString("yyMMdd");

            if (File.Exists("C:\\Temp\\" + date + "_SoftwareUpdateTool.log"))
            {
                System.IO.StreamReader file = new System.IO.StreamReader("C:\\Temp\\" + date + "_SoftwareUpdateTool.log");
                do
                {
                    str = str + file.ReadLine() + "\r\n";
                    lstADGroups.Items.Add(str);
                }
                while (file.Peek() != -1);
                file.Close();
            }
        }

        private string DetermineHoveredItem()
        {
            System.Drawing.Point position = System.Windows.Forms.Control.MousePosition;

            System.Drawing.Point clientPosition = lstADGroups.PointToClient(position);

            int index = lstADGroups.IndexFromPoint(clientPosition);

            if (index != -1)
                return (lstADGroups.Items[index] as string);
            else
                return null;
        }

        private void btnCreateADGroups_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the template dialog, then builds the AD group names for days 01 to 14 from the
        /// saved template: the time-band groups, the day's NoReboot group and the exception group.
        /// Each name goes to CreateGroup, and each result is shown and logged.
        /// </summary>
        private void createADGroups()
        {
            abort = false;

            // The dialog is modal, so the registry values it saves are in place before
            // getRegValues reads them.
            using (frmGroupTemplate template = new frmGroupTemplate(this) { StartPosition = FormStartPosition.CenterParent }) { template.ShowDialog(this); }

            if (!abort && getRegValues() != null)
            {
                Dictionary<String, String> dict = getRegValues();
                string throwaway;
                bool createSecondGroup = false;
                bool createThirdGroup = false;
                bool createExceptionGroup = false;
                string previousDayInstance = "";

                if (dict.TryGetValue("ST2", out throwaway)) { createSecondGroup = true; }
                if (dict.TryGetValue("ST3", out throwaway)) { createThirdGroup = true; }
                if (dict.TryGetValue("EXCEPTION", out throwaway)) { createExceptionGroup = true; }

                // Fourteen days, two weeks, matching the day ranges that getCollectionName and
                // createCollections split at 7.
                for (int i = 1; i < 15; i++)
                {
                    string dayInstance;
                    string LDAPgrp = "";

                    // An int plus a string concatenates, so day 5 becomes "05". The regex in
                    // getADGroups needs two digits.
                    if (i < 10) { dayInstance = 0 + i.ToString(); }
                    else { dayInstance = i.ToString(); }

                    // For example, abc-SCCM PRD-05-2200-0200. An empty start or end time gives a
                    // double hyphen, which CreateGroup skips.
                    LDAPgrp = dict["SITE"] + "-SCCM " + dict["ENVIRONMENT"] + "-" + dayInstance + "-" + dict["ST1"] + "-" + dict["ET1"];

                    try
                    {
                        if (CreateGroup(txtOU.Text + "," + GetDomainDistinguishedName(), LDAPgrp))
                        {
                            green();
                            txtInfo.Text = LDAPgrp + " Created.\r\n";
                            txtInfo.Refresh();
                            Log(LDAPgrp + " Created.");
                        }
                    }
                    catch (Exception Ex)
                    {
                        warning();
                        txtInfo.Text = LDAPgrp + " failed. \r\n" + Ex.Message;
                        txtInfo.Refresh();
                        Log(LDAPgrp + ": " + Ex.Message);
                    }

                    if (createSecondGroup)
                    {
                        LDAPgrp = dict["SITE"] + "-SCCM " + dict["ENVIRONMENT"] + "-" + dayInstance + "-" + dict["ST2"] + "-" + dict["ET2"];

                        try
                        {
                            if (CreateGroup(txtOU.Text + "," + GetDomainDistinguishedName(), LDAPgrp))
                            {
                                green();
                                txtInfo.Text = LDAPgrp + " Created.\r\n";
                                txtInfo.Refresh();
                                Log(LDAPgrp + " Created.");
                            }
                        }
                        catch (Exception Ex)
                        {
                            warning();
                            txtInfo.Text = LDAPgrp + " failed. \r\n" + Ex.Message;
                            txtInfo.Refresh();
                            Log(LDAPgrp + ": " + Ex.Message);
                        }
                    }

                    if (createThirdGroup)
                    {
                        LDAPgrp = dict["SITE"] + "-SCCM " + dict["ENVIRONMENT"] + "-" + dayInstance + "-" + dict["ST3"] + "-" + dict["ET3"];

                        try
                        {
                            if (CreateGroup(txtOU.Text + "," + GetDomainDistinguishedName(), LDAPgrp))
                            {
                                green();
                                txtInfo.Text = LDAPgrp + " Created.\r\n";
                                txtInfo.Refresh();
                                Log(LDAPgrp + " Created.\r\n");
                            }
                        }
                        catch (Exception Ex)
                        {
                            warning();
                            txtInfo.Text = LDAPgrp + " failed. " + Ex.Message;
                            Log(LDAPgrp + ": " + Ex.Message);
                        }

                    }

                    if (previousDayInstance != dayInstance)
                    {
                        LDAPgrp = dict["SITE"] + "-SCCM " + dict["ENVIRONMENT"] + "-" + dayInstance + "-" + "NoReboot"; ;
                    }
                    previousDayInstance = dayInstance;

                    // The day's NoReboot group, for example abc-SCCM PRD-05-NoReboot.
                    try
                    {
                        if (CreateGroup(txtOU.Text + "," + GetDomainDistinguishedName(), LDAPgrp))
                        {
                            green();
                            txtInfo.Text = LDAPgrp + " Created.\r\n";
                            txtInfo.Refresh();
                            Log(LDAPgrp + " Created.\r\n");
                        }
                    }
                    catch (Exception Ex)
                    {
                        warning();
                        txtInfo.Text = LDAPgrp + " failed. " + Ex.Message;
                        Log(LDAPgrp + ": " + Ex.Message);
                    }

                    // The exception group is attempted on each pass. After it is first created,
                    // CreateGroup reports "Group already exists" for the remaining days.
                    if (createExceptionGroup)
                    {
                        LDAPgrp = dict["EXCEPTION"];

                        try
                        {
                            if (CreateGroup(txtOU.Text + "," + GetDomainDistinguishedName(), LDAPgrp))
                            {
                                green();
                                txtInfo.Text = LDAPgrp + " Created.\r\n";
                                txtInfo.Refresh();
                                Log(LDAPgrp + " Created.\r\n");
                            }
                        }
                        catch (Exception Ex)
                        {
                            warning();
                            txtInfo.Text = LDAPgrp + " failed. " + Ex.Message;
                            Log(LDAPgrp + ": " + Ex.Message);
                        }
                    }
                }
            }
        }

        private void setRegValue(string name, string value)
        {
            RegistryKey key;

            // CreateSubKey opens the per-user key, creating it if needed, so writes also work on
            // the first run.
            key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Lorbelor\SoftwareUpdateTool");
            key.SetValue(name, value);
        }

        private Dictionary<String, String> getRegValues()
        {
            // Every template value must exist. A missing one makes GetValue return null, ToString
            // throw, and the method return null with a warning.
            string keyName = @"HKEY_CURRENT_USER\Software\Lorbelor\SoftwareUpdateTool";

            try
            {
                string SITE = Microsoft.Win32.Registry.GetValue(keyName, "SITE", null).ToString();
                string ENVIRONMENT = Microsoft.Win32.Registry.GetValue(keyName, "ENVIRONMENT", null).ToString();
                string ST1 = Microsoft.Win32.Registry.GetValue(keyName, "ST1", null).ToString();
                string ET1 = Microsoft.Win32.Registry.GetValue(keyName, "ET1", null).ToString();
                string ST2 = Microsoft.Win32.Registry.GetValue(keyName, "ST2", null).ToString();
                string ET2 = Microsoft.Win32.Registry.GetValue(keyName, "ET2", null).ToString();
                string ST3 = Microsoft.Win32.Registry.GetValue(keyName, "ST3", null).ToString();
                string ET3 = Microsoft.Win32.Registry.GetValue(keyName, "ET3", null).ToString();
                string EXCEPTION = Microsoft.Win32.Registry.GetValue(keyName, "EXCEPTION", null).ToString();

                Dictionary<String, String> dict = new Dictionary<String, String>();
                dict.Add("SITE", SITE);
                dict.Add("ENVIRONMENT", ENVIRONMENT);
                dict.Add("ST1", ST1);
                dict.Add("ET1", ET1);
                dict.Add("ST2", ST2);
                dict.Add("ET2", ET2);
                dict.Add("ST3", ST3);
                dict.Add("ET3", ET3);
                dict.Add("EXCEPTION", EXCEPTION);
                return dict;
            }
            catch
            {
                warning();
                txtInfo.Text = "AD group template not created.";
                return null;
            }
        }

        /// <summary>
        /// Creates a group object in the OU using the typed credentials, with signing and sealing.
        /// It returns false if the OU box is empty, the group already exists, or creation fails.
        /// </summary>
        public bool CreateGroup(string ouPath, string name)
        {
            if (txtOU.Text == "")
            {
                MessageBox.Show("Please populate OU field, eg 'OU=SCCM Groups'");
                return false;
            }
            // If the OU part is empty, the joined path begins with a comma, which is trimmed here.
            ouPath = ouPath.TrimStart(new Char[] { ',' });
            // The existence check binds as the current process user. Only the creation below uses
            // the typed user name and password.
            if (!DirectoryEntry.Exists("LDAP://CN=" + name + "," + ouPath))
            {

                try
                {
                    string domainName = txtDomain.Text.Split(new Char[] { '.' })[0];
                    string un = txtUser.Text;
                    string pw = txtPassword.Text;
                    DirectoryEntry entry = new DirectoryEntry("LDAP://" + ouPath, domainName + "\\" + un, pw, AuthenticationTypes.Secure | AuthenticationTypes.Signing | AuthenticationTypes.Sealing);

                    DirectoryEntry obDirEntry = entry.Children.Add("CN=" + name, "group");
                    obDirEntry.Properties["sAmAccountName"].Value = name;
                    // A template with an empty start or end time produces "--" in the name. Such
                    // groups are built but never committed, and still report true.
                    if (!name.Contains("--"))
                    {
                        obDirEntry.CommitChanges();
                        green();
                        txtInfo.Text = name + " created successfully.";
                        return true;
                    }
                    else if (name.Contains("--"))
                    {


                        return true;
                    }
                    else { return false; }


                }
                catch (Exception Ex)
                {
                    warning();
                    txtInfo.Text = Ex.Message;
                    return false;
                }
            }
            else
            {
                warning();
                txtInfo.Text = "Group already exists";
                return false;
            }
        }

        private void aDGroupsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            createADGroups();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Refreshes the AD group list on the UI thread and copies its items to a plain list, so
        /// the worker never touches the ListBox.
        /// </summary>
        private void collectionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            btnFindGroups.Text = "Searching...";
            getADGroups(WMIConn());
            btnFindGroups.Text = "Find Maintenance Window Groups";
            List<String> lst = new List<String>();
            for (int i = 0; i < lstADGroups.Items.Count; i++)
            {
                lst.Add(lstADGroups.Items[i].ToString());
            }
            string msg = "";
            if (dualEnvironmentToolStripMenuItem1.Checked) //Probably a better way to determine whether collection to be created as PRD of NPD by drilling into lstADGroups.Items.Count
            {
                msg = "You are about to create collections on " + cboSiteServer.Text + " based on all the AD groups under 'Maintenance Windows'. This will automatically associate a query with each collection tying them to the appropriate AD group."+
                        "\nYou also have 'Dual Environment' checked. If these collections are to be created for the PRD environment, this will create collections starting from week 3. If NPD, then they will be created from week 1. For more information see help menu." + "\n\n Go ahead?";
            }
            else
            {
                msg = "You are about to create collections on " + cboSiteServer.Text + " based on all the AD groups under 'Maintenance Windows'. This will automatically associate a query with each collection tying them to the appropriate AD group." + "\n\n Go ahead?";
            }
            
            DialogResult result = MessageBox.Show(msg, "Create Collections", MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
            if (result == DialogResult.Cancel)
            {
                return;
            }

            // Collection creation runs on a thread-pool thread. The lines below run straight away,
            // not after it finishes.
            ThreadPool.QueueUserWorkItem(new WaitCallback((o) => createCollections(WMIConn(), lst)));

            Cursor.Current = Cursors.Default;
            progressBar1.Value = 0;
        }

        /// <summary>
        /// Creates one query-based collection per AD group name unless one with the derived name
        /// exists. Each query selects the group's members and leaves out members of the exception
        /// group shown in lblExceptionGrp.
        /// </summary>
        public void createCollections(WqlConnectionManager conn, List<String> lst)
        {
            if (lst.Count == 0)
            {
                MessageBox.Show("No maintenance windows groups displayed. If none are listed then these must first be created using NEW|AD Groups menu. These are required for creation of associated queries.", "No AD Groups", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            String MWGroup = "";
            String uniqueDayPart = "";
            String todayColNames = "";
            String strCollName = "";
            bool limitSUMUpdates = true;
            bool newCollCreate = true;
            bool newQueryCreate = true;

                MWGroup = "";
                uniqueDayPart = "";
                todayColNames = "";
                strCollName = "";

                MWGroup = lblExceptionGrp.Text;
                int preDay = 1;
                int daysAddedToDefaultMonday = 0;

                progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Maximum = lst.Count; })); //Intialise progressbar
                progressBar1.Invoke(new MethodInvoker(delegate { progressBar1.Value = 0; }));

                for (int i = 0; i < lst.Count; i++)
                {
                    string line = lst[ i];

                    // For example, abc-SCCM PRD-01-2200-0200 splits into [abc, SCCM PRD, 01, 2200,
                    // 0200]. For NoReboot groups, index 3 holds NoReboot.
                    string[] arrEntry = line.Split(new Char[] { '-' }); //eg, DA-SCCM PRD-01-1734-1754: arrEntry[0]DA arrEntry[1]SCCM PRD arrEntry[2]01 arrEntry[3]1734 arrEntry[4]1754

                    string strDay = arrEntry[2];// "01", "02",...
                    string ST = "";
                    string ET = "";
                    
                    if (!line.Contains("NoReboot"))
                    {
                        ST = arrEntry[3];
                        ET = arrEntry[4];
                    }
                    string whatDay = "Sunday"; //default
                    // ET is reused as a marker: "1" means weeks 1 and 2, and any other value means
                    // weeks 3 and 4. With Dual Environment on, NPD gives "1" and PRD "3".
                    // Otherwise, both PRD and NPD give "1".
                    if (dualEnvironmentToolStripMenuItem1.Checked)  //For dual enviornments. If false:
                    {
                        if (line.Contains("NPD"))
                        {
                            ET = "1";
                        }
                        if (line.Contains("PRD"))
                        {
                            ET = "3";
                        }
                    }
                    else
                    {
                        if (line.Contains("PRD") || line.Contains("NPD")) //For patch amalgamation.
                        {
                            ET = "1";
                        }
                    }
                    todayColNames = line;

                    if (strDay == preDay.ToString())
                    {
                        daysAddedToDefaultMonday--;
                    }

                    int tempToday = Convert.ToInt32(strDay);
                    tempToday -= 1; //Adding this for better control with humanised week ints. Changing strDay int to humanised starting with Monday making things easier. It's bascially 1-indexed
                    // daysAddedToDefaultMonday becomes the day number itself and chooses the week
                    // below. For example, day 09 gives 9, which is more than 7, so week 2 or week
                    // 4.
                    daysAddedToDefaultMonday = tempToday + 1; //Holds the new value for days that will be added to patch sunday

                    // Days 08 to 14 wrap onto the same weekdays as days 01 to 07. The mapping
                    // holds only for days up to 14.
                    if (tempToday > 6) { tempToday -= 7; } //Conditioning for 00 hour stuff.

                    // Day 01 maps to 0, Sunday, and day 09 maps to 8 - 7 = 1, Monday. These match
                    // the calendar weekdays that getCollectionName takes from patch Sunday.
                    whatDay = ((DayOfWeek)tempToday).ToString(); // eg, if 06:00 A monday morning, strDay will be 01.* regardless of whether it is monday. Shift is needed
                    
                    if (ET == "1")
                    {
                        if (daysAddedToDefaultMonday <= 7)
                        {
                            ET = "WK1";
                        }
                        else
                        {
                            ET = "WK2";
                        }
                    }
                    else
                    {
                        if (daysAddedToDefaultMonday <= 7)
                        {
                            ET = "WK3";
                        }
                        else
                        {
                            ET = "WK4";
                        }
                    }

                    //Create names for collections based on schema
                    if (!line.Contains("NoReboot"))
                    {
                        // The end time is read from arrEntry[4] because ET now holds the week tag.
                        // For example, Software Updates - WK4 - Monday - 2200-0200.
                        strCollName = "Software Updates - " + ET + " - " + whatDay + " - " + ST + "-" + arrEntry[4];
                        uniqueDayPart = ET + " - " + whatDay + " - " + ST + "-" + arrEntry[4];
                    }
                    else
                    {
                        strCollName = "Software Updates - " + ET + " - " + whatDay + " - " + "(No Reboot)";
                        uniqueDayPart = ET + " - " + whatDay + " - " + "(No Reboot)";
                    }

                    // Existing collections are skipped, so running again only adds the missing
                    // ones.
                    string TargetCollectionID = GetCollectionID(conn, strCollName);
                    string domain = Environment.UserDomainName;

                    if (TargetCollectionID == "")
                    {
                        // In C#, "\\\\" is two backslashes. Inside the WQL literal they stand for
                        // one, so the query matches DOMAIN\group names.
                        string query = "select SMS_R_SYSTEM.ResourceID,SMS_R_SYSTEM.ResourceType,SMS_R_SYSTEM.Name,SMS_R_SYSTEM.SMSUniqueIdentifier,SMS_R_SYSTEM.ResourceDomainORWorkgroup,SMS_R_SYSTEM.Client from SMS_R_System where SMS_R_System.SystemGroupName = '" + EscapeWql(domain) + "\\\\" + EscapeWql(line) + "' and SMS_R_System.Name not in (select distinct SMS_R_System.Name from  SMS_R_System where SMS_R_System.SystemGroupName = '" + EscapeWql(domain) + "\\\\" + EscapeWql(MWGroup) + "')";
                        // The collection is limited to SMS00001. The day part becomes the rule
                        // name, and the comment holds the day part plus the source group name.
                        CreateDynamicCollection(conn, strCollName, uniqueDayPart + ".\n" + line, true, query, uniqueDayPart, "SMS00001", limitSUMUpdates, newCollCreate, newQueryCreate);

                        txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Creating " + strCollName + "..."; txtInfo.Refresh(); }));
                    }
                    else
                    {
                        warning();
                        txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = strCollName + " already exists, skipping."; }));
                    }
                            
                    // The bar advances once per group, including skipped ones, up to the maximum
                    // set from lst.Count.
                    progressBar1.Invoke((MethodInvoker)delegate
                    {
                        progressBar1.Value++;
                    });
                    preDay = Convert.ToInt32(strDay);
                daysAddedToDefaultMonday++;
            }
        }

        private void frmSUPTool_Load(object sender, EventArgs e)
        {//Fills Site server and Site Code from registry on load.
            newToolStripMenuItem.ForeColor = Color.White;
            helpToolStripMenuItem.ForeColor = Color.White;
            optionsToolStripMenuItem.ForeColor = Color.White;
            // These values are restored from the registry. getRegVal creates any missing value as
            // "".
            cboSiteServer.Text = getRegVal("SITESERVER");
            txtSiteCode.Text = getRegVal("SITECODE");
            string ouReg = getRegVal("StartOU");
            // A saved password is decrypted with the same derived key used to save it. Setting the
            // text fires txtPassword_TextChanged, which saves again only when Save is checked.
            if (getRegVal("Password") != "")
            {
                string keyReg = GenerateAPassKey("PassKey");
                string passReg = Decrypt(getRegVal("Password"), keyReg);
                txtPassword.Text = passReg;
            }
            // An empty saved OU keeps the designer's default text. Otherwise, setting the text
            // fires txtOU_TextChanged, which saves the same value again.
            if (ouReg != "")
            {
                txtOU.Text = ouReg;
            }
        }

        /// <summary>
        /// Returns the named per-user setting, or "". When the key or the value is missing, the
        /// NullReferenceException is caught and the value is created as "".
        /// </summary>
        private string getRegVal(string name)
        {
            RegistryKey key;
            key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Lorbelor\SoftwareUpdateTool", false);
            try
            {
                string reg = key.GetValue(name).ToString();
                if (reg == null) { return ""; } else { return reg; }
            }
            catch (System.NullReferenceException)
            {
                setRegValue(name, "");
                return "";
            }
        }

        private void txtOU_TextChanged(object sender, EventArgs e)
        {
            // The OU is saved on every change, so the last typed value comes back on the next
            // start.
            setRegValue("StartOU", txtOU.Text);
        }


        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            // The password is encrypted and saved on every keystroke while Save is checked.
            if (chkSavePW.Checked)
            {
                string keyP = GenerateAPassKey("PassKey");
                string encryptedP = Encrypt(txtPassword.Text, keyP);
                setRegValue("Password", encryptedP);
            }
        }

        private void chkSavePW_CheckedChanged(object sender, EventArgs e)
        {
            // Checking Save stores the current password at once. Unchecking leaves any stored
            // value where it is, and Load restores it.
            if (chkSavePW.Checked)
            {
                string keyP = GenerateAPassKey("PassKey");
                string encryptedP = Encrypt(txtPassword.Text, keyP);
                setRegValue("Password", encryptedP);
            }
        }

        /// <summary>
        /// Returns the same numbers as System.DayOfWeek, with Sunday as 0, so the result can be
        /// added as days after patch Sunday.
        /// </summary>
        private int conDay(string day) //Converts string into int for dates
        {
            switch (day)
            {
                case "Sunday":
                    return 0;
                case "Monday":
                    return 1;
                case "Tuesday":
                    return 2;
                case "Wednesday":
                    return 3;
                case "Thursday":
                    return 4;
                case "Friday":
                    return 5;
                case "Saturday":
                    return 6;
                default:
                    return -1;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string patchSun = "20151123";
            patchSun = patchSun.Insert(4, "/");
            patchSun = patchSun.Insert(7, "/");
            DateTime dt = Convert.ToDateTime(patchSun);

            dt = dt.AddDays(14);
            MessageBox.Show(dt.ToString());
        }



        private void lstPatchMonth_SelectedValueChanged(object sender, EventArgs e)
        {
            // This handler also fires for the constructor's initial selection, while ShowWarning
            // is still false.
            if (ShowWarning)
            {
                MessageBox.Show("By changing this value, you are effectively saying that you want all patch dates based of the " + lstPatchMonth.Text.ToUpper() + " patching schedule. Potentially this could automatically deploy these updates to any current collection members that aren't compliant. Consider whether this is what you want. Typically you might want to do this if you are in a new month and wish to apply the current (previous) month's schedule to your collections.",
                "Change Patching Scedule", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnDeselect_Click(object sender, EventArgs e)
        {
            // With nothing selected, checkScript pairs each update group with every listed AD
            // group.
            lstADGroups.SelectedItems.Clear();
        }

        /// <summary>
        /// Derives a fixed key string from the passphrase, which is used as both password and salt.
        /// 256 / 11 = 23 bytes, and Base64 encodes 23 bytes as 32 characters. Encrypt turns those
        /// into 32 UTF-8 bytes, a 256-bit key. The same passphrase always gives the same key.
        /// </summary>
        public static string GenerateAPassKey(string passphrase)
        {
            string Password = passphrase;
            string Salt = passphrase;
            string HashAlgorithm = "SHA1";
            int PasswordIterations = 2;
            int KeySize = 256;

            byte[] SaltValueBytes = Encoding.ASCII.GetBytes(Salt);
            PasswordDeriveBytes password = new PasswordDeriveBytes(Password, SaltValueBytes,
                HashAlgorithm, PasswordIterations);
            // The request size must keep the Base64 text at 32 characters, or the Key assignment
            // in Encrypt and Decrypt fails.
            byte[] rgbkey = password.GetBytes(KeySize / 11);
            string base64pw = Convert.ToBase64String(rgbkey);
            return base64pw;
        }

        public static string Encrypt(string plainStr, string KeyString)
        {
            // The settings here must match Decrypt exactly, or stored passwords cannot be read
            // back. ECB mode needs no IV, so none is stored with the ciphertext.
            RijndaelManaged RijndaelCipher = new RijndaelManaged();
            RijndaelCipher.KeySize = 256;
            RijndaelCipher.BlockSize = 128;
            RijndaelCipher.Mode = CipherMode.ECB;
            // ISO10126 padding fills with random bytes, so encrypting the same password twice can
            // give different Base64 text.
            RijndaelCipher.Padding = PaddingMode.ISO10126;
            byte[] KeyByte = Encoding.UTF8.GetBytes(KeyString);
            RijndaelCipher.Key = KeyByte;
            byte[] PlainByte = Encoding.UTF8.GetBytes(plainStr);

            ICryptoTransform Transform = RijndaelCipher.CreateEncryptor();
            byte[] CipherBytes = Transform.TransformFinalBlock(PlainByte, 0, PlainByte.Length);

            return Convert.ToBase64String(CipherBytes);
        }

        public static string Decrypt(string encryptedText, string KeyString)
        {
            RijndaelManaged RijndaelCipher = new RijndaelManaged();
            RijndaelCipher.KeySize = 256;
            RijndaelCipher.BlockSize = 128;
            RijndaelCipher.Mode = CipherMode.ECB;
            RijndaelCipher.Padding = PaddingMode.ISO10126;
            byte[] KeyByte = Encoding.UTF8.GetBytes(KeyString);
            RijndaelCipher.Key = KeyByte;

            ICryptoTransform Transform = RijndaelCipher.CreateDecryptor();
            // The stored text must be the Base64 that Encrypt produced. Other text makes the
            // decode throw.
            byte[] CipherBytes = Convert.FromBase64CharArray(encryptedText.ToCharArray(),0, encryptedText.Length);            

            return Encoding.UTF8.GetString(Transform.TransformFinalBlock(CipherBytes, 0, CipherBytes.Length));
            
        }
        private void updateTimeGrid() //Updates the Default and Enforced times based on deployment group name. Seems like overkill, but if error then no time can ever be assigned so good to keep separated in own method.
        {
            // For each row, times are recomputed from the AD group and SUG cells, so editing those
            // cells and rerunning updates the time columns.
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                string ADGrp = dataGridView1.Rows[i].Cells[1].Value.ToString();//"ST-DA-1824-1828";
                string SUG = dataGridView1.Rows[i].Cells[2].Value.ToString();//'2016-12-08_Server_Server WK1_Servers'
                string AssignmentName = getAssignmentName(SUG, ADGrp);

                string StartTime = getTime(AssignmentName, true, false);
                string AvailableTime = getTime(AssignmentName, false, false);
                string at = convertDate(AvailableTime);
                string st = convertDate(StartTime);
                dataGridView1.Rows[i].Cells[3].Value = at;
                dataGridView1.Rows[i].Cells[4].Value = st;

                // After the loop, the label shows the number of rows processed.
                lblCount.Text = (i + 1).ToString();
            }
        }

        private string convertDate (string UTC)
        {
            try
            {
                // Undoes the one-hour shift that getTime adds for deployments. For example, a
                // stored 23:00 is shown as 22:00. Null or malformed input returns null, leaving
                // the time cell empty.
                DateTime normal = ManagementDateTimeConverter.ToDateTime(UTC).AddHours(-1);
                return normal.ToString();
            }
            catch
            {
                return null;
            }
            
        }
        public bool CreateMaintenanceWindow (WqlConnectionManager connection,
                                           string targetCollectionID,
                                           string newMaintenanceWindowName,
                                           string newMaintenanceWindowDescription,
                                           string newMaintenanceWindowServiceWindowSchedules,
                                           bool newMaintenanceWindowIsEnabled,
                                           int newMaintenanceWindowServiceWindowType)
        {
            // Starts as true and turns false only when an SmsException is caught.
            bool created = true; //This bool value is only set to false if an smsexceptin is encountered.

            try
            {
                IResultObject iWMIInstanceForCollectionSettings = null;
                // If several settings objects match, the last one is used. None leaves the
                // variable null, and a new one is created below.
                IResultObject getWMIInstanceForCollectionSettings = connection.QueryProcessor.ExecuteQuery("Select * from SMS_CollectionSettings where CollectionID='" + EscapeWql(targetCollectionID) + "'");
                foreach (IResultObject ResultObject in getWMIInstanceForCollectionSettings)
                {
                    iWMIInstanceForCollectionSettings = ResultObject;
                }
                
                if (iWMIInstanceForCollectionSettings == null)
                {
                    iWMIInstanceForCollectionSettings = connection.CreateInstance("SMS_CollectionSettings");
                    iWMIInstanceForCollectionSettings["CollectionID"].StringValue = targetCollectionID;

                    // Save new WMI instance
                    iWMIInstanceForCollectionSettings.Put();
                    iWMIInstanceForCollectionSettings.Get();
                }

                List<IResultObject> newServiceWindowsCollection = new List<IResultObject>();
                // Create a new ServiceWindow embedded object and populate it 
                IResultObject iWMIInstanceForMaintenanceWindow = connection.CreateEmbeddedObjectInstance("SMS_ServiceWindow");
                iWMIInstanceForMaintenanceWindow["Name"].StringValue = newMaintenanceWindowName;
                iWMIInstanceForMaintenanceWindow["Description"].StringValue = newMaintenanceWindowDescription;
                iWMIInstanceForMaintenanceWindow["ServiceWindowSchedules"].StringValue = newMaintenanceWindowServiceWindowSchedules;
                iWMIInstanceForMaintenanceWindow["IsEnabled"].BooleanValue = newMaintenanceWindowIsEnabled;
                iWMIInstanceForMaintenanceWindow["ServiceWindowType"].IntegerValue = newMaintenanceWindowServiceWindowType;
                // The new window is added after the existing ones, so each run adds another window
                // rather than replacing one.
                newServiceWindowsCollection = iWMIInstanceForCollectionSettings.GetArrayItems("ServiceWindows");
                newServiceWindowsCollection.Add(iWMIInstanceForMaintenanceWindow);
                iWMIInstanceForCollectionSettings.SetArrayItems("ServiceWindows", newServiceWindowsCollection);
                iWMIInstanceForCollectionSettings.Put();
            }
            catch (SmsException smsEx)
            {
                warning();
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Failed. Error: " + smsEx.InnerException.Message; }));
                created = false;
            }


        return created;
        }
        public bool DeleteMaintenanceWindowfromCollection(WqlConnectionManager connection,
                                                       string targetCollectionID,
                                                       string serviceWindowID)
        {
            try
            {
                List<IResultObject> lstServiceWindows = new List<IResultObject>();
                IResultObject iWMIInstanceForCollectionSettings = connection.GetInstance("SMS_CollectionSettings.CollectionID='" + EscapeWql(targetCollectionID) + "'");
                // Get Service Windows collection object
                lstServiceWindows = iWMIInstanceForCollectionSettings.GetArrayItems("ServiceWindows");

                // The loop stops right after Remove, because continuing to enumerate a List after
                // changing it would throw.
                foreach (IResultObject ServiceWindow in lstServiceWindows)
                {
                    if (ServiceWindow["ServiceWindowID"].StringValue == serviceWindowID)
                    {
                        lstServiceWindows.Remove(ServiceWindow);
                        txtInfo.Text = "Deleted:";
                        txtInfo.Text = "Maintenance Window Name: " + ServiceWindow["Name"].StringValue;
                        txtInfo.Text = "Maintenance Windows Service Window ID: " + ServiceWindow["ServiceWindowID"].StringValue;
                        break;
                    }
                }

                // The list, with or without the match, is written back. An unknown ID therefore
                // saves the windows unchanged.
                iWMIInstanceForCollectionSettings.SetArrayItems("ServiceWindows", lstServiceWindows);
                try
                {
                    iWMIInstanceForCollectionSettings.Put();
                    return true;
                }
                catch (Exception Ex2)
                {
                    warning();
                    txtInfo.Text = Ex2.Message;
                    return false;
                }

            }

            catch (SmsException smsEx)
            {
                txtInfo.Text = "Failed. Error: " + smsEx.InnerException.Message;
                throw;
            }

        }

        /// <summary>
        /// Returns the ID of the collection's last service window, or "" when it has no settings
        /// object or no windows.
        /// </summary>
        public string getServiceWindowID(WqlConnectionManager connection, string targetCollectionID)
        {
            string ServiceWindowID = "";
            try
            {

                IResultObject iWMIInstanceForCollectionSettings = null;
                IResultObject getWMIInstanceForCollectionSettings = connection.QueryProcessor.ExecuteQuery("Select * from SMS_CollectionSettings where CollectionID='" + EscapeWql(targetCollectionID) + "'");
                foreach (IResultObject ResultObject in getWMIInstanceForCollectionSettings)
                {
                    iWMIInstanceForCollectionSettings = ResultObject;
                }

                if (iWMIInstanceForCollectionSettings == null)
                {
                    warning();
                    txtInfo.Text = "There are no maintenance windows for collection: " + targetCollectionID;
                }
                else
                {
                    List<IResultObject> lstServiceWindows = new List<IResultObject>();
                    IResultObject iWMIInstanceForCollectionSettings2 = connection.GetInstance("SMS_CollectionSettings.CollectionID='" + EscapeWql(targetCollectionID) + "'");
                    lstServiceWindows = iWMIInstanceForCollectionSettings2.GetArrayItems("ServiceWindows");

                    foreach (IResultObject ServiceWindow in lstServiceWindows)
                    {
                       
                        ServiceWindowID = ServiceWindow["ServiceWindowID"].StringValue;

                    }
                }
                return ServiceWindowID;
            }
            catch (SmsException smsEx)
            {
                txtInfo.Text = "Failed. Error: " + smsEx.InnerException.Message;
                throw;
            }

        }

        public string CreateNonRecurringScheduleToken(WqlConnectionManager connection,
                                                    int hourDuration,
                                                    int daySpan,
                                                    string startTime,
                                                    bool isGmt)
        {
            try
            {
                // Builds a one-off schedule of hourDuration hours from startTime, and lets the
                // site encode it with WriteToString. For example, a 22 to 02 group gives a 4-hour
                // window. The daySpan argument is not read.
                IResultObject scheduleToken = connection.CreateEmbeddedObjectInstance("SMS_ST_NonRecurring");
                scheduleToken["DayDuration"].IntegerValue = 0;
                scheduleToken["HourDuration"].IntegerValue = hourDuration;
                scheduleToken["MinuteDuration"].IntegerValue = 0;
                scheduleToken["StartTime"].StringValue = startTime;
                scheduleToken["IsGMT"].BooleanValue = isGmt;
                List<IResultObject> tokenData = new List<IResultObject>();
                tokenData.Add(scheduleToken);
                Dictionary<string, object> dParams = new Dictionary<string, object>();
                dParams["TokenData"] = tokenData;
                IResultObject result = null;
                result = connection.ExecuteMethod("SMS_ScheduleMethods", "WriteToString", dParams);
                return result["StringData"].StringValue;
            }
            catch (SmsException smsEx)
            {
                warning();
                txtInfo.Invoke(new MethodInvoker(delegate { txtInfo.Text = "Failed. Error: " + smsEx.InnerException.Message; }));
                // "ERROR" is returned as the schedule string rather than throwing, and the caller
                // passes it on.
                return "ERROR";
            }
        }

        private void returnRegValues()
        {
           
            Microsoft.Win32.RegistryKey key;
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Lorbelor\SoftwareUpdateTool", false);
            foreach (string subkeyName in key.GetSubKeyNames())
            {
                using (RegistryKey subkey = key.OpenSubKey(subkeyName))
                {
                    txtInfo.Text = subkey.ValueCount.ToString() + "\n" + subkey.Name;
                    foreach (string subkeyName2 in subkey.GetValueNames())
                    {
                        txtInfo.Text = subkeyName2 + "\n" + subkey.GetValue(subkeyName2).ToString();
                    }
                }

            }
        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            WqlConnectionManager conn = WMIConn();

            string fullSiteName = cboSiteServer.Text + "." + txtDomain.Text;

            IResultObject siteCodes = conn.QueryProcessor.ExecuteQuery("SELECT * FROM SMS_Site Where ServerName = '" + EscapeWql(fullSiteName) + "'");

            foreach (IResultObject siteCode in siteCodes)
            {
                MessageBox.Show(siteCode["SiteCode"].StringValue);
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            new frmAbout(this) { StartPosition = FormStartPosition.CenterParent }.ShowDialog(this);
        }

        private void helpToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            new frmHelp(this) { StartPosition = FormStartPosition.CenterParent }.ShowDialog(this);
        }

        private void button1_Click_2(object sender, EventArgs e)
        {

            DateTime dt = DateTime.Now;

            int patchMonth = 0;
            lstPatchMonth.Invoke(new MethodInvoker(delegate { patchMonth = Convert.ToDateTime(lstPatchMonth.SelectedItem.ToString() + " 01, 1900").Month; }));

            int thisYear = dt.Year;
            int thisMonth = dt.Month;
            if (patchMonth > thisMonth)
            {
                thisYear--;
            }
            if (thisMonth != patchMonth)
            {
                thisMonth = patchMonth;
            }

            DateTime dtStart = new DateTime(thisYear, thisMonth, 12);

            DateTime dtPatchSunday = dtStart.AddDays(2 - (int)dtStart.DayOfWeek + 5);

            MessageBox.Show(dtPatchSunday.Day.ToString());

        }

        private void dualEnvironmentToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            // With CheckOnClick, the item toggles its Checked state before Click fires, so this
            // saves the new state. The constructor reads it back.
            if (dualEnvironmentToolStripMenuItem1.Checked)
            {
                setRegValue("DualEnvironment", "1");
            }
            else
            {
                setRegValue("DualEnvironment", "0");
            }

        }

        private void addMaintenanceWindowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (addMaintenanceWindowsToolStripMenuItem.Checked)
            {
                setRegValue("ServiceWindow", "1");
            }
            else
            {
                setRegValue("ServiceWindow", "0");
            }
        }

        private bool clearMaintenanceWindows(WqlConnectionManager connection)
        {
            try
            {
                // Matches every collection whose name contains "Software Updates - ", the prefix
                // getCollectionName and createCollections use.
                string query = "SELECT * FROM SMS_Collection WHERE Name Like '%Software Updates - %'";
                string TargetCollectionID = "";
                string ServiceWindowID = "";
                string CollName = "";
                bool deleted = false;
              

                IResultObject iResults = connection.QueryProcessor.ExecuteQuery(query);

                foreach (IResultObject iResult in iResults)
                {
                    TargetCollectionID = iResult["CollectionID"].StringValue;
                    CollName = iResult["Name"].StringValue;
                    // Only the last window ID per collection is fetched, so each call removes one
                    // window from each collection.
                    ServiceWindowID = getServiceWindowID(connection, TargetCollectionID);
                    deleted = DeleteMaintenanceWindowfromCollection(connection, TargetCollectionID, ServiceWindowID);
                    
                }
                green();
                txtInfo.Text = "Removed maintenance window corresponding to collection: " + CollName;
                // The return value and the message describe only the last collection handled.
                return deleted;
            }
            catch (SmsException ex)
            {
                warning();
                txtInfo.Text = "Failed to delete all maintenance windows. Error: " + ex.Message;
                Log("Failed to delete all maintenance windows. Error: " + ex.Message);
                return false;

            }



        }
        private void clearAllMaintenanceWindowsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            WqlConnectionManager conn = WMIConn();
            clearMaintenanceWindows(conn);
        }
    }
}
