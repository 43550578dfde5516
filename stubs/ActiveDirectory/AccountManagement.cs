// Stand-in for System.DirectoryServices.AccountManagement: the members the Software Update Tool calls,
// over the file-backed domains of Domain. Mono has no AccountManagement of its own.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace System.DirectoryServices.AccountManagement
{
    /// <summary>
    /// The library's ContextType also has Machine (0) and ApplicationDirectory (2); this stub
    /// defines only Domain.
    /// </summary>
    public enum ContextType
    {
        Domain = 1
    }

    public class PrincipalServerDownException : Exception
    {
        public PrincipalServerDownException(string message) : base(message)
        {
        }
    }

    public class PrincipalOperationException : Exception
    {
        public PrincipalOperationException(string message) : base(message)
        {
        }
    }

    public class PrincipalContext
    {
        // name: the domain, e.g. example.test; container: the DN searches start from.
        public PrincipalContext(ContextType contextType, string name, string container)
        {
            if (Domain.Open(name) == null)
            {
                throw new PrincipalServerDownException("The server could not be contacted.");
            }
            Name = name;
            Container = container;
        }

        internal string Name { get; private set; }

        internal string Container { get; private set; }
    }

    public class GroupPrincipal
    {
        // samAccountName may hold * for any run of characters.
        public GroupPrincipal(PrincipalContext context, string samAccountName)
        {
            Context = context;
            SamAccountName = samAccountName;
        }

        internal PrincipalContext Context { get; private set; }

        public string SamAccountName { get; private set; }
    }

    public class PrincipalSearcher
    {
        readonly GroupPrincipal queryFilter;

        public PrincipalSearcher(GroupPrincipal queryFilter)
        {
            this.queryFilter = queryFilter;
        }

        // The groups in the context's container and below whose name matches the filter's.
        public List<GroupPrincipal> FindAll()
        {
            // This stub's FindAll returns a List of GroupPrincipal, whereas the library's returns
            // a PrincipalSearchResult of Principal.
            PrincipalContext context = queryFilter.Context;
            string domainName;
            List<string> rdns = Domain.Parse(context.Container, out domainName);
            Domain domain = Domain.Open(context.Name);
            XElement container = domain == null || !string.Equals(domainName, context.Name, StringComparison.OrdinalIgnoreCase) ? null : domain.Find(rdns);
            if (container == null)
            {
                throw new PrincipalOperationException("There is no such object on the server.");
            }
            Regex pattern = new Regex("^" + Regex.Escape(queryFilter.SamAccountName).Replace("\\*", ".*") + "$", RegexOptions.IgnoreCase);
            return container.Descendants("entry")
                .Where(e => string.Equals(Domain.Attribute(e, "objectClass"), "group", StringComparison.OrdinalIgnoreCase))
                .Select(e => Domain.Attribute(e, "sAMAccountName"))
                .Where(name => name != null && pattern.IsMatch(name))
                .Select(name => new GroupPrincipal(context, name)).ToList();
        }
    }
}
