using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents vCards metadata calendar recordset.
    /// </summary>
    [ComVisible(false)]
    public class VCardCalendarRecordset : VCardRecordset
    {
        /// <summary>
        /// Gets the busy time records.
        /// </summary>
        /// <value>
        /// The busy time records.
        /// </value>
        public VCardTextRecord[] BusyTimeRecords
        {
            get
            {
                // Each Records and Entries pair reads the same vCard name. Records return whole
                // VCardTextRecord objects, while the paired property returns only their string
                // values.
                return GetRecordsByName("FBURL");
            }
        }

        /// <summary>
        /// Gets the busy time entries.
        /// </summary>
        /// <value>
        /// The busy time entries.
        /// </value>
        public string[] BusyTimeEntries
        {
            get
            {
                return GetValues("FBURL");
            }
        }

        /// <summary>
        /// Gets the calendar address records.
        /// </summary>
        /// <value>
        /// The calendar address records.
        /// </value>
        public VCardTextRecord[] CalendarAddressRecords
        {
            get
            {
                // CALADRURI backs both this property and CalendarAddresses, so both must change
                // together.
                return GetRecordsByName("CALADRURI");
            }
        }

        /// <summary>
        /// Gets the calendar addresses.
        /// </summary>
        /// <value>
        /// The calendar addresses.
        /// </value>
        public string[] CalendarAddresses
        {
            get
            {
                return GetValues("CALADRURI");
            }
        }

        /// <summary>
        /// Gets the calendar URI records.
        /// </summary>
        /// <value>
        /// The calendar URI records.
        /// </value>
        public VCardTextRecord[] CalendarUriRecords
        {
            get
            {
                // CALURI backs both this property and UriCalendarEntries, so both must change
                // together.
                return GetRecordsByName("CALURI");
            }
        }

        /// <summary>
        /// Gets the URI calendar entries.
        /// </summary>
        /// <value>
        /// The URI calendar entries.
        /// </value>
        public string[] UriCalendarEntries
        {
            get
            {
                return GetValues("CALURI");
            }
        }
    }
}
