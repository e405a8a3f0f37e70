// Stand-in for the client's vault object (late-bound by AuditLogView): its session checks the access rights it was
// given, and its extension methods answer the server's log export methods from an event log XML.
using System;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using CyviRel.ComplianceKit.LogExporter.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AuditLogViewExample
{
    public class EventLogVault
    {
        public EventLogVault(XElement log, int rights)
        {
            SessionInfo = new VaultSession(rights);
            ExtensionMethodOperations = new VaultExtensionMethods(log);
        }

        public VaultSession SessionInfo { get; private set; }

        public VaultExtensionMethods ExtensionMethodOperations { get; private set; }
    }

    public class VaultSession
    {
        private readonly int rights;

        public VaultSession(int rights)
        {
            this.rights = rights;
        }

        public bool CheckVaultAccess(int access)
        {
            return (rights & access) == access;
        }
    }

    public class VaultExtensionMethods
    {
        private readonly XElement log;

        public VaultExtensionMethods(XElement log)
        {
            this.log = log;
        }

        public string ExecuteVaultExtensionMethod(string name, string arg)
        {
            switch(name)
            {
                case "M-Files.LogExportAccess.GetIDRange":
                    return JsonConvert.SerializeObject(Tuple.Create(log.Elements().Min(e => (long)e.Element("id")), log.Elements().Max(e => (long)e.Element("id"))));
                case "M-Files.LogExportAccess.GetDateRange":
                    return JsonConvert.SerializeObject(Tuple.Create(log.Elements().Min(Time), log.Elements().Max(Time)));
                case "M-Files.LogExportAccess.GetList":
                    EventFilters filters = JsonConvert.DeserializeObject<EventFilters>(arg);
                    return new XElement(log.Name, log.Elements().Where(e => Matches(e, filters))).ToString();
                case "M-Files.LogExportAccess.GetEventLogEntry":
                    JObject request = JObject.Parse(arg);
                    long id = (long)request["EventID"];
                    DateTime date = DateTime.FromBinary((long)request["Date"]);
                    XElement entry = log.Elements().FirstOrDefault(e => (long)e.Element("id") == id && Time(e) == date);
                    return entry == null ? "" : entry.ToString();
                default:
                    throw new ArgumentException("Unknown extension method: " + name);
            }
        }

        private static DateTime Time(XElement e)
        {
            return (DateTime)e.Element("timestamp");
        }

        private static bool Matches(XElement e, EventFilters filters)
        {
            if(filters == null)
            {
                return true;
            }

            long id = (long)e.Element("id");

            if(filters.Range != null && (id < filters.Range.MinID || id > filters.Range.MaxID
                || Time(e) < filters.Range.MinTime || Time(e) > filters.Range.MaxTime))
            {
                return false;
            }

            if(filters.Object != null)
            {
                XElement objver = e.XPathSelectElement("data/objectversion/objver");

                return objver != null && (long)objver.Element("objtype").Attribute("id") == filters.Object.ObjTypeID
                    && (filters.Object.ObjID == -1 || (long)objver.Element("objid") == filters.Object.ObjID);
            }

            return true;
        }
    }
}
