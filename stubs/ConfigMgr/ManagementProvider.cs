// Stand-in for Microsoft's ConfigMgr SDK (Microsoft.ConfigurationManagement.ManagementProvider and its
// WqlQueryEngine): the members the Software Update Tool calls, over the file-backed sites of SmsSite.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.ConfigurationManagement.ManagementProvider
{
    public class SmsNamedValuesDictionary : Dictionary<string, object>
    {
    }

    public class SmsException : Exception
    {
        public SmsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    public class SmsConnectionException : SmsException
    {
        public SmsConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    // A WMI instance or embedded object, one of its properties (from the indexer), or a query's results.
    public class IResultObject : IEnumerable
    {
        readonly SmsSite site;
        readonly XElement instance;
        readonly string property;
        readonly List<IResultObject> results;

        internal IResultObject(SmsSite site, XElement instance, string property = null)
        {
            this.site = site;
            this.instance = instance;
            this.property = property;
        }

        internal IResultObject(SmsSite site, IEnumerable<XElement> results)
        {
            this.results = results.Select(r => new IResultObject(site, r)).ToList();
        }

        internal XElement Instance
        {
            get { return instance; }
        }

        public IResultObject this[string name]
        {
            get { return new IResultObject(site, instance, name); }
        }

        public string StringValue
        {
            get { return SmsSite.Value(instance, property); }
            set { SmsSite.SetValue(instance, property, value); }
        }

        public int IntegerValue
        {
            get { return int.Parse(StringValue); }
            set { SmsSite.SetValue(instance, property, value); }
        }

        public bool BooleanValue
        {
            get { return bool.Parse(StringValue); }
            set { SmsSite.SetValue(instance, property, value); }
        }

        public int[] IntegerArrayValue
        {
            get { return SmsSite.Property(instance, property).Elements().Select(e => int.Parse(e.Value)).ToArray(); }
            set { SmsSite.SetValue(instance, property, value.Select(v => new XElement("Item", v)).ToList()); }
        }

        public Dictionary<string, string> PropertyList
        {
            get { return instance.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value, StringComparer.OrdinalIgnoreCase); }
        }

        public void Put()
        {
            site.Put(instance);
        }

        public void Get()
        {
            string key = SmsSite.KeyOf(instance.Name.LocalName);
            instance.ReplaceNodes(site.GetInstance(instance.Name.LocalName, key, SmsSite.Value(instance, key)).Nodes());
        }

        public IResultObject ExecuteMethod(string methodName, Dictionary<string, object> methodParameters)
        {
            return new IResultObject(site, site.ExecuteMethod(instance.Name.LocalName, instance, methodName, methodParameters));
        }

        public List<IResultObject> GetArrayItems(string propertyName)
        {
            XElement array = SmsSite.Property(instance, propertyName);
            return array == null ? new List<IResultObject>() : array.Elements().Select(e => new IResultObject(site, e)).ToList();
        }

        public void SetArrayItems(string propertyName, List<IResultObject> items)
        {
            SmsSite.SetValue(instance, propertyName, items.Select(i => new XElement(i.instance)).ToList());
        }

        public IEnumerator GetEnumerator()
        {
            return results.GetEnumerator();
        }
    }
}

namespace Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine
{
    public class WqlConnectionManager
    {
        SmsSite site;

        public WqlConnectionManager(SmsNamedValuesDictionary namedValueDictionary)
        {
            NamedValueDictionary = namedValueDictionary;
        }

        public SmsNamedValuesDictionary NamedValueDictionary { get; private set; }

        public WqlQueryProcessor QueryProcessor { get; private set; }

        public bool Connect(string configMgrServerPath)
        {
            return Connect(configMgrServerPath, null, null);
        }

        // Credentials are taken as given.
        public bool Connect(string configMgrServerPath, string userName, string userPassword)
        {
            // The user name and password are never used here, and the method returns true whenever
            // the site opens. The SDK throws SmsConnectionException when a connection fails.
            site = SmsSite.Open(configMgrServerPath);
            NamedValueDictionary["Connection"] = site.NamespacePath;
            QueryProcessor = new WqlQueryProcessor(site);
            return true;
        }

        public IResultObject CreateInstance(string className)
        {
            return new IResultObject(site, new XElement(className));
        }

        public IResultObject CreateEmbeddedObjectInstance(string className)
        {
            return new IResultObject(site, new XElement(className));
        }

        // objectPath: Class.Key='value'
        public IResultObject GetInstance(string objectPath)
        {
            Match path = Regex.Match(objectPath, @"^(\w+)\.(\w+)=['""]?(.*?)['""]?$");
            return new IResultObject(site, site.GetInstance(path.Groups[1].Value, path.Groups[2].Value, Regex.Replace(path.Groups[3].Value, @"\\(.)", "$1")));
        }

        public IResultObject ExecuteMethod(string className, string methodName, Dictionary<string, object> methodParameters)
        {
            return new IResultObject(site, site.ExecuteMethod(className, null, methodName, methodParameters));
        }
    }

    public class WqlQueryProcessor
    {
        readonly SmsSite site;

        internal WqlQueryProcessor(SmsSite site)
        {
            this.site = site;
        }

        public IResultObject ExecuteQuery(string query)
        {
            return new IResultObject(site, site.Query(query));
        }
    }
}
