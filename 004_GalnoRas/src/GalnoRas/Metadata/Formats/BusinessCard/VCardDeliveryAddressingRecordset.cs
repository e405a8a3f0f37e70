using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents the VCard delivery addressing recordset.
    /// </summary>
    [ComVisible(false)]
    public class VCardDeliveryAddressingRecordset : VCardRecordset
    {
        /// <summary>
        /// Gets the collection of address records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> containing structured address data.
        /// </value>
        public VCardTextRecord[] AddressRecords
        {
            // ADR holds structured address data, and LABEL at LabelRecords holds the same kind of
            // data as plain text.
            get { return GetRecordsByName("ADR"); }
        }

        /// <summary>
        /// Gets the collection of address strings.
        /// </summary>
        /// <value>
        /// The array of strings representing addresses.
        /// </value>
        public string[] Addresses
        {
            // Each string comes from an ADR record, so Addresses and AddressRecords always read
            // the same type name.
            get { return _getValues("ADR"); }
        }

        /// <summary>
        /// Gets the collection of label records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> containing addresses as plain text.
        /// </value>
        public VCardTextRecord[] LabelRecords
        {
            get { return GetRecordsByName("LABEL"); }
        }

        /// <summary>
        /// Gets the collection of address labels.
        /// </summary>
        /// <value>
        /// An array of strings representing addresses as plain text.
        /// </value>
        public string[] Labels
        {
            get { return _getValues("LABEL"); }
        }
    }
}
