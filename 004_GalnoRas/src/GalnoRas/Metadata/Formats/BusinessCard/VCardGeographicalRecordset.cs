using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents the VCard geographical recordset.
    /// </summary>
    [ComVisible(false)]
    public class VCardGeographicalRecordset : VCardRecordset
    {
        /// <summary>
        /// Gets the collection of timezone records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> containing time zone offsets.
        /// </value>
        public VCardTextRecord[] TimeZoneRecords
        {
            // Time zone offsets are returned as stored strings and are not parsed here.
            get { return GetRecordsByName("TZ"); }
        }

        /// <summary>
        /// Gets the collection of timezone strings.
        /// </summary>
        /// <value>
        /// An array of strings with time zone offsets.
        /// </value>
        public string[] TimeZones
        {
            get { return _getValues("TZ"); }
        }

        /// <summary>
        /// Gets the collection of geographic position records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> containing geographic positions.
        /// </value>
        public VCardTextRecord[] GeographicPositionRecords
        {
            // Positions are returned as stored strings and are not split into coordinates here.
            get { return GetRecordsByName("GEO"); }
        }

        /// <summary>
        /// Gets the collection of geographic position strings.
        /// </summary>
        /// <value>
        /// An array of strings containing geographic positions.
        /// </value>
        public string[] GeographicPositions
        {
            get { return _getValues("GEO"); }
        }
    }
}
