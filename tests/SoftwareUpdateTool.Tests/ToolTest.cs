/*
 * Test base for the tool's main window. Each test works on private copies of the example site and
 * domain XML files in a unique temp folder, found through two environment variables, and starts
 * with the tool's user registry key removed. Tests start the window with Start or Connected, reach
 * its private fields and methods by reflection, and run steps inside Answering or wait with Pump
 * so dialogs get answered. The XML helpers then read back what the tool wrote. Tests run one at a
 * time because they share environment variables, the registry key and Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SoftwareUpdateTool.Tests
{
    // Each test gets fresh temp copies of the example site and domain and an empty registry key;
    // the main window is started as Program starts it. Dialogs are answered from a timer on the
    // window's thread: message boxes with OK, the tool's own dialogs by the given action.
    public abstract class ToolTest : IDisposable
    {
        protected const string Ou = "OU=SCCM Maintenance Windows,OU=SCCM Groups";
        protected const string RegistryKeyName = @"SOFTWARE\Lorbelor\SoftwareUpdateTool";
        protected readonly string SiteFile;
        protected readonly string DomainFile;
        protected readonly List<string> Captions = new List<string>();
        /// <summary>
        /// The "N" GUID format gives 32 hex digits without hyphens, so each test instance gets its
        /// own folder and temp names never collide.
        /// </summary>
        readonly string work = Path.Combine(Path.GetTempPath(), "toolio-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds every window Start creates, so Dispose can close them even when a test fails.
        /// </summary>
        readonly List<Form> windows = new List<Form>();

        protected ToolTest()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            Directory.CreateDirectory(Path.Combine(work, "sites"));
            Directory.CreateDirectory(Path.Combine(work, "domains"));
            SiteFile = Path.Combine(work, "sites", "siteserver01.example.xml");
            DomainFile = Path.Combine(work, "domains", "example.test.xml");
            // File.Copy throws if the target already exists, and the new folder guarantees it does
            // not.
            File.Copy(Path.Combine(bin, "sites", "siteserver01.example.xml"), SiteFile);
            File.Copy(Path.Combine(bin, "domains", "example.test.xml"), DomainFile);
            // Environment variables are process-wide, so each test overwrites the previous test's
            // paths.
            Environment.SetEnvironmentVariable("SCCM_SITES_DIR", Path.GetDirectoryName(SiteFile));
            Environment.SetEnvironmentVariable("AD_DOMAINS_DIR", Path.GetDirectoryName(DomainFile));
            // Passing false means no exception is thrown when the key is already absent.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryKeyName, false);
        }

        public void Dispose()
        {
            windows.ForEach(w => w.Dispose());
            // Windows are disposed first, and the recursive delete then removes both copied files.
            Directory.Delete(work, true);
        }

        protected frmSUPTool Start()
        {
            Application.EnableVisualStyles();
            frmSUPTool tool = new frmSUPTool();
            windows.Add(tool);
            tool.Show();
            // Runs pending messages such as Load and Shown before the test touches the window.
            Application.DoEvents();
            return tool;
        }

        // Started, with a password, the example site server picked, and the given options.
        protected frmSUPTool Connected(bool dualEnvironment = true, bool maintenanceWindows = false)
        {
            frmSUPTool tool = Start();
            Control<TextBox>(tool, "txtPassword").Text = "secret";
            Control<ToolStripMenuItem>(tool, "dualEnvironmentToolStripMenuItem1").Checked = dualEnvironment;
            Control<ToolStripMenuItem>(tool, "addMaintenanceWindowsToolStripMenuItem").Checked = maintenanceWindows;
            Control<ComboBox>(tool, "cboSiteServer").SelectedIndex = 0;
            return tool;
        }

        protected static T Control<T>(Form form, string name)
        {
            // GetField returns null for a misspelled name, which ends in a NullReferenceException.
            // A wrong T gives an InvalidCastException.
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        protected static object Call(Form form, string method, params object[] args)
        {
            // An exception thrown by the method arrives wrapped in a TargetInvocationException.
            return form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(form, args);
        }

        protected void Answering(Action action, Action<Form> dialog = null)
        {
            // HashSet.Add returns false for forms already seen, so the Where filter answers each
            // form only once across ticks.
            HashSet<Form> answered = new HashSet<Form>();
            // This Forms timer ticks on the UI thread only while messages are pumped, for example
            // inside a modal dialog's loop or Pump. Disposing it stops the answering.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    // ToList takes a snapshot because answering forms can change OpenForms during
                    // the loop.
                    foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Where(answered.Add).ToList())
                    {
                        if (open.GetType().Name == "MessageBoxForm")
                        {
                            Captions.Add(open.Text);
                            open.BeginInvoke((MethodInvoker)(() => open.DialogResult = DialogResult.OK)); // on the box's own thread, the worker's too
                        }
                        else if (!(open is frmSUPTool))
                        {
                            open.BeginInvoke(dialog, open); // outside the tick, so that its own message boxes are answered too
                        }
                    }
                };
                timer.Start();
                // The action runs synchronously, and any modal dialog it opens pumps the timer's
                // ticks.
                action();
            }
        }

        protected static void Click(Form form, string button)
        {
            Control<Button>(form, button).PerformClick();
        }

        protected static void Pump(Func<bool> done)
        {
            // The 30-second deadline turns a condition that never holds into a failed assertion
            // instead of a hang.
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < until)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(done());
        }

        protected static string RegistryValue(string name)
        {
            // OpenSubKey returns null if the key is missing. GetValue returns null for a missing
            // value.
            return (string)Registry.CurrentUser.OpenSubKey(RegistryKeyName).GetValue(name);
        }

        protected static void SetRegistryValue(string name, string value)
        {
            // CreateSubKey opens the key, or creates it when a test sets a value before the tool
            // does.
            Registry.CurrentUser.CreateSubKey(RegistryKeyName).SetValue(name, value);
        }

        // Groups under the Starting OU
        protected void AddGroups(params string[] names)
        {
            XDocument domain = XDocument.Load(DomainFile);
            // Single throws unless the file has exactly one entry with that name.
            XElement ou = domain.Descendants("entry").Single(e => (string)e.Attribute("name") == "OU=SCCM Maintenance Windows");
            foreach (string name in names)
            {
                ou.Add(new XElement("entry", new XAttribute("name", "CN=" + name), new XAttribute("objectClass", "group"), new XAttribute("sAMAccountName", name)));
            }
            domain.Save(DomainFile);
        }

        protected List<string> Groups()
        {
            // The attribute name is compared in lower case, so any spelling of sAMAccountName
            // matches. Each group must have exactly one such attribute.
            return XDocument.Load(DomainFile).Descendants("entry").Single(e => (string)e.Attribute("name") == "OU=SCCM Maintenance Windows")
                .Elements("entry").Where(e => (string)e.Attribute("objectClass") == "group")
                .Select(e => e.Attributes().Single(a => a.Name.LocalName.ToLower() == "samaccountname").Value).ToList();
        }

        protected List<XElement> Instances(string className)
        {
            return XDocument.Load(SiteFile).Root.Elements(className).ToList();
        }

        protected XElement Collection(string name)
        {
            // Returns null when no collection has the name, and throws if more than one does.
            return Instances("SMS_Collection").SingleOrDefault(c => (string)c.Element("Name") == name);
        }

        // The Sunday after patch Tuesday (the second Tuesday) of the patch month's latest occurrence.
        protected static DateTime PatchSunday(int month)
        {
            // If the current month is March and month is 11, the current month is less than 11, so
            // last year's November is used.
            DateTime first = new DateTime(DateTime.Now.Month >= month ? DateTime.Now.Year : DateTime.Now.Year - 1, month, 1);
            // If the 1st is a Friday (5), then (2 - 5 + 7) % 7 = 4, so the first Tuesday is the
            // 5th and the second is the 12th. Adding 5 gives Sunday the 17th.
            DateTime patchTuesday = first.AddDays(((int)DayOfWeek.Tuesday - (int)first.DayOfWeek + 7) % 7 + 7);
            return patchTuesday.AddDays(5);
        }
    }
}
