// Stand-in for System.Management (WMI): the members the Software Update Tool calls, reading the
// file-backed sites of SmsSite. Mono's own System.Management implements none of them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace System.Management
{
    public class ManagementException : Exception
    {
        public ManagementException(string message) : base(message)
        {
        }
    }

    // path: \\server\root\sms\site_XXX
    public class ManagementScope
    {
        public ManagementScope(string path)
        {
            Path = path;
        }

        /// <summary>
        /// This is an internal string here, whereas the real ManagementScope exposes Path as a
        /// public ManagementPath.
        /// </summary>
        internal string Path { get; private set; }

        internal SmsSite Open()
        {
            SmsSite site = SmsSite.Open(Path.TrimStart('\\').Split('\\')[0]);
            if (!string.Equals(site.NamespacePath, Path, StringComparison.OrdinalIgnoreCase))
            {
                throw new ManagementException("Invalid namespace " + Path);
            }
            return site;
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string queryString)
        {
            QueryString = queryString;
        }

        internal string QueryString { get; private set; }
    }

    public class WqlObjectQuery : ObjectQuery
    {
        public WqlObjectQuery(string queryString) : base(queryString)
        {
        }
    }

    public class ManagementObjectSearcher
    {
        readonly ManagementScope scope;
        readonly ObjectQuery query;

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        /// <summary>
        /// This returns a List, whereas the real Get returns a ManagementObjectCollection.
        /// </summary>
        public List<ManagementObject> Get()
        {
            try
            {
                SmsSite site = scope.Open();
                return site.Query(query.QueryString).Select(e => new ManagementObject(site, e)).ToList();
            }
            catch (SmsException ex)
            {
                throw new ManagementException(ex.Message);
            }
        }
    }

    public class ManagementObject
    {
        readonly SmsSite site;
        readonly XElement instance;

        internal ManagementObject(SmsSite site, XElement instance)
        {
            this.site = site;
            this.instance = instance;
        }

        public object GetPropertyValue(string propertyName)
        {
            if (SmsSite.Property(instance, propertyName) == null)
            {
                throw new ManagementException("Not found");
            }
            // This always returns the property's text as a string, whereas the real
            // GetPropertyValue returns the value in its CIM type, such as a boxed UInt32, a
            // Boolean or a string array.
            return SmsSite.Value(instance, propertyName);
        }

        public override string ToString()
        {
            return site.PathOf(instance);
        }
    }

    // DMTF datetime: yyyyMMddHHmmss.ffffff, then the sign and the UTC offset in minutes.
    public static class ManagementDateTimeConverter
    {
        public static string ToDmtfDateTime(DateTime date)
        {
            int offset = (int)TimeZoneInfo.Local.GetUtcOffset(date).TotalMinutes;
            if (date.Kind == DateTimeKind.Utc)
            {
                offset = 0;
            }
            return date.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + (offset < 0 ? "-" : "+") + Math.Abs(offset).ToString("000");
        }

        public static DateTime ToDateTime(string dmtfDate)
        {
            DateTime time = DateTime.ParseExact(dmtfDate.Substring(0, 21), "yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture);
            int offset = int.Parse(dmtfDate.Substring(21), CultureInfo.InvariantCulture);
            return DateTime.SpecifyKind(time.AddMinutes(-offset), DateTimeKind.Utc).ToLocalTime();
        }
    }
}
