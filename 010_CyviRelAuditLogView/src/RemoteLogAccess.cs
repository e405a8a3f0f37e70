/*
 * Fetches audit log data from a dynamic vault object by calling named vault extension methods with
 * JSON request strings, then parsing the JSON or XML replies. One shared IDWithTimes object caches
 * the ID and date bounds. GetIDRange fills in the IDs, while GetDateRange fills in the times. The
 * Vault property has to be set before any call. The two event queries return null XML when no
 * vault is set or the reply is blank.
 */
using System;
using CyviRel.ComplianceKit.LogExporter.Common;
using System.Xml.Linq;
using System.Dynamic;
using Newtonsoft.Json;

namespace CyviRel.AuditLogView
{
    public class RemoteLogAccess
    {
        private dynamic vault;

        /// <summary>
        /// Zero IDs and DateTime.MinValue times mean not yet fetched, and MinID and GetDateRange
        /// test for these values.
        /// </summary>
        private readonly IDWithTimes accessibleRange = new IDWithTimes(0, 0, DateTime.MinValue, DateTime.MinValue);

        public RemoteLogAccess()
        {
        }

        public bool IsOK()
        {
            return (vault != null);
        }

        public dynamic Vault
        {
            set { vault = value; }
            internal get { return vault; }
        }


        public Tuple<long, long> GetIDRange()
        {
            string res = vault.ExtensionMethodOperations.ExecuteVaultExtensionMethod("M-Files.LogExportAccess.GetIDRange", null);

            Tuple<long, long> range = JsonConvert.DeserializeObject<Tuple<long, long>>(res);

            accessibleRange.MinID = range.Item1;
            accessibleRange.MaxID = range.Item2;
            // Resetting MinTime to DateTime.MinValue makes the next GetDateRange call fetch the
            // dates again, even without update.
            accessibleRange.MinTime = DateTime.MinValue;
            accessibleRange.MaxTime = DateTime.MaxValue;

            return range;
        }
        
        public long MinID
        {
            get 
            {
                // If the vault reports a minimum of 0, the fetch repeats on every read.
                if (accessibleRange.MinID == 0)
                    GetIDRange();

                return accessibleRange.MinID; 
            }
        }

        public Tuple<DateTime, DateTime> GetDateRange(bool update = false)
        {
            // Fetches only when forced or while MinTime still holds its unset value; otherwise the
            // cached bounds are returned.
            if (update || accessibleRange.MinTime == DateTime.MinValue)
            {
                string res = vault.ExtensionMethodOperations.ExecuteVaultExtensionMethod("M-Files.LogExportAccess.GetDateRange", null);

                Tuple<DateTime, DateTime> range = JsonConvert.DeserializeObject<Tuple<DateTime, DateTime>>(res);

                accessibleRange.MinTime = range.Item1;
                accessibleRange.MaxTime = range.Item2;
            }

            return new Tuple<DateTime, DateTime>(accessibleRange.MinTime, accessibleRange.MaxTime);
        }

        public void EventsAsXml(EventFilters filters, bool headerOnly, out XElement xml)
        {
            xml = null;
            if (vault == null)
                return;

            string filter = JsonConvert.SerializeObject(filters);

            string res = vault.ExtensionMethodOperations.ExecuteVaultExtensionMethod("M-Files.LogExportAccess.GetList", filter);

            if (String.IsNullOrWhiteSpace(res))
                return;

            // The reply is parsed as a whole XML document, and only its root element is handed
            // back.
            xml = XDocument.Parse(res).Root;
        }

        public void Event(long eventID, DateTime date, out XElement xml)
        {
            xml = null;
            if (vault == null)
                return;

            dynamic request = new ExpandoObject();

            request.EventID = eventID;
            // The date is sent in DateTime.ToBinary's 64-bit form, which keeps its Kind.
            request.Date = date.ToBinary();

            string rqs = JsonConvert.SerializeObject(request);

            string res = vault.ExtensionMethodOperations.ExecuteVaultExtensionMethod("M-Files.LogExportAccess.GetEventLogEntry", rqs);

            if (String.IsNullOrWhiteSpace(res))
                return;

            // Here the reply is parsed as a single element rather than as a document.
            xml = XElement.Parse(res);
        }

    }
}
