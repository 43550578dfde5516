// Stand-in for System.DirectoryServices: the members the Software Update Tool calls, over the
// file-backed domains of Domain. Credentials are taken as given, but a simple (unsigned) bind is
// refused, as by a domain controller that requires LDAP signing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace System.DirectoryServices
{
    /// <summary>
    /// Signing and Sealing are 2 and 4 here, while in the library they are 64 and 128; there, 2 and
    /// 4 are Encryption (also SecureSocketsLayer) and ReadonlyServer, and further flags exist that
    /// this stub leaves out.
    /// </summary>
    [Flags]
    public enum AuthenticationTypes
    {
        None = 0,
        Secure = 1,
        Signing = 2,
        Sealing = 4
    }

    public class DirectoryEntry
    {
        readonly string path;
        readonly string schemaClassName;
        readonly bool simpleBind;

        public DirectoryEntry()
        {
        }

        public DirectoryEntry(string path, string username, string password, AuthenticationTypes authenticationType)
        {
            this.path = path;
            simpleBind = (authenticationType & AuthenticationTypes.Secure) == 0;
        }

        internal DirectoryEntry(string path, string schemaClassName)
        {
            this.path = path;
            this.schemaClassName = schemaClassName;
        }

        public PropertyCollection Properties { get; } = new PropertyCollection();

        public DirectoryEntries Children
        {
            get
            {
                if (simpleBind)
                {
                    throw new COMException("A more secure authentication method is required for this server.");
                }
                return new DirectoryEntries(path);
            }
        }

        public static bool Exists(string path)
        {
            List<string> rdns;
            return Domain.OpenPath(path, out rdns).Find(rdns) != null;
        }

        // Saves the entry at once: a new one only under an existing parent, and only once.
        public void CommitChanges()
        {
            List<string> rdns;
            Domain domain = Domain.OpenPath(path, out rdns);
            XElement parent = domain.Find(rdns.Take(rdns.Count - 1));
            XElement entry = domain.Find(rdns);
            if (parent == null || (entry == null && schemaClassName == null))
            {
                throw new COMException("There is no such object on the server.");
            }
            if (entry != null && schemaClassName != null)
            {
                throw new COMException("The object already exists.");
            }
            if (entry == null)
            {
                entry = new XElement("entry", new XAttribute("name", rdns.Last()), new XAttribute("objectClass", schemaClassName));
                parent.Add(entry);
            }
            foreach (KeyValuePair<string, PropertyValueCollection> property in Properties.Values)
            {
                entry.SetAttributeValue(property.Key, property.Value.Value);
            }
            domain.Save();
        }
    }

    public class DirectoryEntries
    {
        readonly string parentPath;

        internal DirectoryEntries(string parentPath)
        {
            this.parentPath = parentPath;
        }

        // A new entry under this one, saved by its CommitChanges.
        public DirectoryEntry Add(string name, string schemaClassName)
        {
            return new DirectoryEntry("LDAP://" + name + "," + parentPath.Substring(parentPath.IndexOf("//") + 2), schemaClassName);
        }
    }

    public class PropertyCollection
    {
        internal readonly Dictionary<string, PropertyValueCollection> Values = new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                PropertyValueCollection value;
                if (!Values.TryGetValue(propertyName, out value))
                {
                    value = Values[propertyName] = new PropertyValueCollection();
                }
                return value;
            }
        }
    }

    public class PropertyValueCollection
    {
        /// <summary>
        /// This stub keeps a single Value; the library's PropertyValueCollection is a collection of
        /// values with Add and an indexer.
        /// </summary>
        public object Value { get; set; }
    }
}
