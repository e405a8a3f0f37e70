namespace GalnoRas.Metadata.Standards.Iptc
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Starts at 1, so default(IptcRecordType) is 0 and names no record. By their names, 1 goes
    /// with IptcEnvelopeRecordDataSet and 2 with IptcApplicationRecordDataSet.
    /// </summary>
    [ComVisible(false)]
    public enum IptcRecordType
    {
        /// <summary>
        /// Envelope datasets contain the information needed to allow for automated processes for routing and handling of the data. They are not restricted as to the form of the content, but they should not contain editorial content. This record must be present in all Hierarchical IIM files and all interchanged data. Within this record, Model Version, Destination, File Format, File Format Version, Service Indentifier, Envelope Number must be present for interchange.
        /// </summary>
        EnvelopeRecord = 1,

        /// <summary>
        /// These datasets contain information about the subject and content of the object. Although as yet unspecified, sub-record 0 is reserved to carry any enveloping information that might be required in the future.
        /// </summary>
        ApplicationRecord = 2
    }
}
