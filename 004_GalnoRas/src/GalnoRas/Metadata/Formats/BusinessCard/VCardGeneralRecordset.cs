using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents the VCard general recordset.
    /// </summary>
    [ComVisible(false)]
    public class VCardGeneralRecordset : VCardRecordset
    {
        /// <summary>
        /// Gets the collection of source records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> with fallback data sources.
        /// </value>
        public VCardTextRecord[] SourceRecords
        {
            // SOURCE can repeat, so both the record and the string form are arrays.
            get { return GetRecordsByName("SOURCE"); }
        }

        /// <summary>
        /// Gets the array of source strings.
        /// </summary>
        /// <value>
        /// An array of strings with fallback data to use.
        /// </value>
        public string[] Sources
        {
            get { return _getValues("SOURCE"); }
        }

        /// <summary>
        /// Gets the name of source record.
        /// </summary>
        /// <value>
        /// A string with a dataset name from sources.
        /// </value>
        public string NameOfSource
        {
            // This reads the NAME type, which is separate from the N name in the identification
            // recordset.
            get { return _getValue("NAME"); }
        }

        /// <summary>
        /// Gets the kind string.
        /// </summary>
        /// <value>
        /// A string with a card categorization.
        /// </value>
        public string Kind
        {
            // A card without KIND counts as "individual". Because of this, its untagged records
            // pass VCardCard.FilterHomeTags.
            get { return _getValue("KIND") ?? "individual"; }
        }

        /// <summary>
        /// Gets the XML records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> to hold custom card data.
        /// </value>
        public VCardTextRecord[] XmlRecords
        {
            // XML entries are kept as text records, and XmlEntries gives their string values.
            get { return GetRecordsByName("XML"); }
        }

        /// <summary>
        /// Gets the array of XML strings.
        /// </summary>
        /// <value>
        /// An array of strings with custom data.
        /// </value>
        public string[] XmlEntries
        {
            get { return _getValues("XML"); }
        }
    }
}
