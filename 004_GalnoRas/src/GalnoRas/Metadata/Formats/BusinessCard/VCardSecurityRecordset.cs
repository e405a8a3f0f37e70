using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// vCard records of Security Properties.
    /// </summary>
    [ComVisible(false)]
    public class VCardSecurityRecordset : VCardRecordset
    {
        /// <summary>
        /// Gets access classification of vCard package.
        /// Property defined the access classification for a vCard object.
        /// </summary>
        public string AccessClassification => GetRecordValueByType("CLASS");

        /// <summary>
        /// Gets embedded public key add-on records.
        /// Property defined a public encryption key associated with the object associated with the containing vCard.
        /// </summary>
        public VCardRecord[] PublicKeyRecords => GetRecordsByType("KEY");

        /// <summary>
        /// Gets uri values of embedded public key add-on records.
        /// Property defined a public encryption key associated with the object associated with the containing vCard.
        /// </summary>
        public string[] UriPublicKeys => GetRecordsValueByType("KEY");
    }
}
