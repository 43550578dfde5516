// Stand-in for the SCCM site server's SMS Provider: one XML file a site server, in the folder
// that the environment variable SCCM_SITES_DIR names. Each instance is an element named after its
// WMI class, each property a child element; arrays hold <Item> elements or embedded objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    internal class SmsSite
    {
        static readonly object fileLock = new object();

        static readonly Dictionary<string, string> keys = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "SMS_Collection", "CollectionID" },
            { "SMS_CollectionSettings", "CollectionID" },
            { "SMS_UpdateGroupAssignment", "AssignmentID" },
            { "SMS_AuthorizationList", "CI_ID" },
        };

        readonly string file;
        public readonly string Server;
        public readonly string SiteCode;

        SmsSite(string file, string server)
        {
            this.file = file;
            Server = server;
            SiteCode = Load().Root.Elements().Where(e => Is(e, "SMS_Site")).Select(e => Value(e, "SiteCode")).FirstOrDefault();
        }

        public static SmsSite Open(string server)
        {
            string folder = Environment.GetEnvironmentVariable("SCCM_SITES_DIR");
            string file = folder == null || !Directory.Exists(folder) ? null : Directory.GetFiles(folder, "*.xml")
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), server, StringComparison.OrdinalIgnoreCase));
            if (file == null)
            {
                throw new SmsConnectionException("The SMS Provider on " + server + " could not be reached.", new IOException("No site server named " + server + "."));
            }
            return new SmsSite(file, server);
        }

        public string NamespacePath
        {
            get { return "\\\\" + Server + "\\root\\sms\\site_" + SiteCode; }
        }

        XDocument Load()
        {
            lock (fileLock)
            {
                return XDocument.Load(file);
            }
        }

        internal static bool Is(XElement element, string name)
        {
            return string.Equals(element.Name.LocalName, name, StringComparison.OrdinalIgnoreCase);
        }

        internal static XElement Property(XElement instance, string name)
        {
            return instance.Elements().FirstOrDefault(e => Is(e, name));
        }

        internal static string Value(XElement instance, string name)
        {
            XElement property = Property(instance, name);
            return property == null ? null : property.Value;
        }

        public static string KeyOf(string className)
        {
            string key;
            return keys.TryGetValue(className, out key) ? key : null;
        }

        // The path WMI gives an instance, e.g. \\server\root\sms\site_LAB:SMS_AuthorizationList.CI_ID=16777217
        public string PathOf(XElement instance)
        {
            string key = KeyOf(instance.Name.LocalName);
            string value = key == null ? null : Value(instance, key);
            if (value != null && !Regex.IsMatch(value, @"^\d+$"))
            {
                value = "\"" + value + "\"";
            }
            return NamespacePath + ":" + instance.Name.LocalName + (value == null ? "" : "." + key + "=" + value);
        }

        public List<XElement> Query(string wql)
        {
            return Wql.Select(Load().Root, wql);
        }

        public XElement GetInstance(string className, string key, string value)
        {
            XElement found = Load().Root.Elements().FirstOrDefault(e => Is(e, className)
                && string.Equals(Value(e, key), value, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                throw new SmsException("Failed to get " + className + "." + key + "='" + value + "'.", new InvalidOperationException("Not found"));
            }
            return new XElement(found);
        }

        // Saves the instance at once, doing the provider's own work on it first: new collections and
        // deployments get their IDs, new maintenance windows their ServiceWindowID.
        public void Put(XElement instance)
        {
            string className = instance.Name.LocalName;
            string key = KeyOf(className);
            if (key == null)
            {
                // Only the four classes listed in keys can be saved here, whereas the real
                // provider accepts a put of any writable class.
                throw new SmsException("Instances of " + className + " can't be saved.", new InvalidOperationException("Not supported"));
            }
            lock (fileLock)
            {
                XDocument doc = Load();
                List<XElement> all = doc.Root.Elements().Where(e => Is(e, className)).ToList();
                if (string.IsNullOrEmpty(Value(instance, key)))
                {
                    bool collection = Is(instance, "SMS_Collection");
                    int next = all.Select(e => Value(e, key) ?? "").Select(v => !collection ? int.Parse(v)
                        : v.StartsWith(SiteCode) ? Convert.ToInt32(v.Substring(SiteCode.Length), 16) : 0).DefaultIfEmpty(0).Max() + 1;
                    SetValue(instance, key, collection ? SiteCode + next.ToString("X5") : next.ToString());
                }
                XElement windows = Property(instance, "ServiceWindows");
                if (windows != null)
                {
                    foreach (XElement window in windows.Elements().Where(w => string.IsNullOrEmpty(Value(w, "ServiceWindowID"))))
                    {
                        SetValue(window, "ServiceWindowID", Guid.NewGuid().ToString("B").ToUpperInvariant());
                    }
                }
                XElement existing = all.FirstOrDefault(e => string.Equals(Value(e, key), Value(instance, key), StringComparison.OrdinalIgnoreCase));
                if (existing != null)
                {
                    existing.ReplaceWith(new XElement(instance));
                }
                else
                {
                    doc.Root.Add(new XElement(instance));
                }
                doc.Save(file);
            }
        }

        // The provider's methods: AddMembershipRule and RequestRefresh of a collection (membership is not
        // evaluated), SMS_CollectionRuleQuery.ValidateQuery and SMS_ScheduleMethods.WriteToString.
        public XElement ExecuteMethod(string className, XElement instance, string method, Dictionary<string, object> parameters)
        {
            XElement result = new XElement("__PARAMETERS");
            string call = className + "." + method;
            if (call.Equals("SMS_Collection.AddMembershipRule", StringComparison.OrdinalIgnoreCase))
            {
                string key = Value(instance, "CollectionID");
                XElement collection = GetInstance(className, "CollectionID", key);
                XElement rules = Property(collection, "CollectionRules") ?? SetValue(collection, "CollectionRules", null);
                rules.Add(new XElement(((IResultObject)parameters["collectionRule"]).Instance));
                Put(collection);
                instance.ReplaceNodes(collection.Nodes());
                SetValue(result, "ReturnValue", 0);
            }
            else if (call.Equals("SMS_Collection.RequestRefresh", StringComparison.OrdinalIgnoreCase))
            {
                // This returns 0 and does nothing else, whereas on a real site server
                // RequestRefresh makes the provider re-evaluate the collection's membership.
                SetValue(result, "ReturnValue", 0);
            }
            else if (call.Equals("SMS_CollectionRuleQuery.ValidateQuery", StringComparison.OrdinalIgnoreCase))
            {
                // Every query is reported as valid here, whereas the real
                // SMS_CollectionRuleQuery.ValidateQuery checks the WQL string and returns false
                // for one it rejects.
                SetValue(result, "ReturnValue", true);
            }
            else if (call.Equals("SMS_ScheduleMethods.WriteToString", StringComparison.OrdinalIgnoreCase))
            {
                IEnumerable<IResultObject> tokens = (IEnumerable<IResultObject>)parameters["TokenData"];
                SetValue(result, "StringData", string.Concat(tokens.Select(t => WriteToString(t.Instance))));
                SetValue(result, "ReturnValue", 0);
            }
            else
            {
                throw new SmsException("Method " + call + " is not served.", new InvalidOperationException("Invalid method"));
            }
            return result;
        }

        internal static XElement SetValue(XElement instance, string name, object value)
        {
            XElement property = Property(instance, name);
            if (property == null)
            {
                property = new XElement(name);
                instance.Add(property);
            }
            property.ReplaceNodes(value);
            return property;
        }

        // SCCM's 16-hex-digit schedule string of a non-recurring token: start minute, hour, day, month,
        // year since 1970 and minute duration in the high word; hour and day duration, the token type (1)
        // and IsGMT in the low word.
        public static string WriteToString(XElement token)
        {
            // Only non-recurring tokens are encoded here, whereas the real
            // SMS_ScheduleMethods.WriteToString also accepts the recurring SMS_ST_ token classes.
            if (!Is(token, "SMS_ST_NonRecurring"))
            {
                throw new SmsException("Only SMS_ST_NonRecurring tokens can be written.", new InvalidOperationException("Invalid parameter"));
            }
            DateTime start = DateTime.ParseExact(Value(token, "StartTime").Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            uint high = (uint)(start.Minute << 26 | start.Hour << 21 | start.Day << 16 | start.Month << 12 | (start.Year - 1970) << 6)
                | Number(token, "MinuteDuration");
            uint low = Number(token, "HourDuration") << 27 | Number(token, "DayDuration") << 22 | 1u << 19
                | (string.Equals(Value(token, "IsGMT"), "true", StringComparison.OrdinalIgnoreCase) ? 1u : 0u);
            return high.ToString("X8") + low.ToString("X8");
        }

        static uint Number(XElement token, string name)
        {
            return uint.Parse(Value(token, name) ?? "0");
        }
    }
}
