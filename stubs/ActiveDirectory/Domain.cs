// Stand-in for an Active Directory domain: one XML file a domain (e.g. example.test.xml), in the folder
// that the environment variable AD_DOMAINS_DIR names. Each object is an <entry> named by its RDN, under
// its parent; its attributes are the entry's XML attributes. Names match case-insensitively, as in AD.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace System.DirectoryServices
{
    internal class Domain
    {
        static readonly object fileLock = new object();
        readonly string file;
        readonly XDocument document;

        Domain(string file)
        {
            this.file = file;
            lock (fileLock)
            {
                document = XDocument.Load(file);
            }
        }

        // null when no domain of that name can be reached
        public static Domain Open(string name)
        {
            string folder = Environment.GetEnvironmentVariable("AD_DOMAINS_DIR");
            string file = folder == null || !Directory.Exists(folder) ? null : Directory.GetFiles(folder, "*.xml")
                .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
            return file == null ? null : new Domain(file);
        }

        // LDAP://CN=x,OU=y,DC=example,DC=test: the DC= parts name the domain; the others, from the top down, are returned.
        public static List<string> Parse(string path, out string domainName)
        {
            if (path.StartsWith("LDAP://", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(7);
            }
            List<string> parts = path.Split(',').Select(p => p.Trim()).Where(p => p != "").ToList();
            domainName = string.Join(".", parts.Where(IsDomainComponent).Select(p => p.Substring(3)));
            List<string> rdns = parts.Where(p => !IsDomainComponent(p)).ToList();
            rdns.Reverse();
            return rdns;
        }

        static bool IsDomainComponent(string rdn)
        {
            return rdn.StartsWith("DC=", StringComparison.OrdinalIgnoreCase);
        }

        public static Domain OpenPath(string path, out List<string> rdns)
        {
            string domainName;
            rdns = Parse(path, out domainName);
            Domain domain = Open(domainName);
            if (domain == null)
            {
                throw new COMException("The server is not operational.");
            }
            return domain;
        }

        public XElement Find(IEnumerable<string> rdns)
        {
            XElement entry = document.Root;
            foreach (string rdn in rdns)
            {
                entry = entry == null ? null : entry.Elements("entry").FirstOrDefault(e => string.Equals(Attribute(e, "name"), rdn, StringComparison.OrdinalIgnoreCase));
            }
            return entry;
        }

        public static string Attribute(XElement entry, string name)
        {
            XAttribute attribute = entry.Attributes().FirstOrDefault(a => string.Equals(a.Name.LocalName, name, StringComparison.OrdinalIgnoreCase));
            return attribute == null ? null : attribute.Value;
        }

        public void Save()
        {
            lock (fileLock)
            {
                document.Save(file);
            }
        }
    }
}
