using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents the VCard communication recordset.
    /// </summary>
    [ComVisible(false)]
    public class VCardCommunicationRecordset : VCardRecordset
    {
        /// <summary>
        /// Gets the collection of telephone records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> elements.
        /// </value>
        public VCardTextRecord[] TelephoneRecords
        {
            // Each records/strings pair reads the same type name, once as records and once as
            // their string values.
            get { return GetRecordsByName("TEL"); }
        }

        /// <summary>
        /// Gets the collection of telephone strings.
        /// </summary>
        /// <value>
        /// An array of strings containing telephone numbers.
        /// </value>
        public string[] Telephones
        {
            // The strings come from the same TEL records as TelephoneRecords, so both change
            // together.
            get { return _getValues("TEL"); }
        }

        /// <summary>
        /// Gets the collection of e-mail records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> elements.
        ///   </value>
        public VCardTextRecord[] EmailRecords
        {
            get { return GetRecordsByName("EMAIL"); }
        }

        /// <summary>
        /// Gets the collection of e-mail strings.
        /// </summary>
        /// <value>
        /// An array of strings containing e-mail addresses.
        /// </value>
        public string[] Emails
        {
            get { return _getValues("EMAIL"); }
        }

        /// <summary>
        /// Gets the mailer information record.
        /// </summary>
        /// <value>
        /// A string containing mailer information.
        /// </value>
        public string Mailer
        {
            // MAILER is read as a single value, unlike the array properties of this recordset.
            get { return _getValue("MAILER"); }
        }

        /// <summary>
        /// Gets the instant messages records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> elements.
        /// </value>
        public VCardTextRecord[] ImppRecords
        {
            // IMPP entries are kept as plain text records, and ImppEntries gives their string
            // values.
            get { return GetRecordsByName("IMPP"); }
        }

        /// <summary>
        /// Gets the array of instant messages strings.
        /// </summary>
        /// <value>
        /// An array of strings containing instant messages link.
        /// </value>
        public string[] ImppEntries
        {
            get { return _getValues("IMPP"); }
        }

        /// <summary>
        /// Gets the collection of language records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> elements.
        /// </value>
        public VCardTextRecord[] LanguageRecords
        {
            // LANG can occur several times, so it is exposed as an array like TEL and EMAIL.
            get { return GetRecordsByName("LANG"); }
        }

        /// <summary>
        /// Gets the collection of language strings.
        /// </summary>
        /// <value>
        /// An array of strings containing languages.
        /// </value>
        public string[] Languages
        {
            get { return _getValues("LANG"); }
        }
    }
}
