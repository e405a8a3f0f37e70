using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents the VCard explanatory recordset.
    /// </summary>
    [ComVisible(false)]
    public class VCardExplanatoryRecordset : VCardRecordset
    {
        /// <summary>
        /// Gets the collection of category records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> for each categories of the card.
        /// </value>
        public VCardTextRecord[] CategoryRecords
        {
            // CATEGORIES can occur several times, so both the record and the string form are
            // arrays.
            get { return GetRecordsByName("CATEGORIES"); }
        }

        /// <summary>
        /// Gets the array of category strings.
        /// </summary>
        /// <value>
        /// An array of strings to be used as card category markers.
        /// </value>
        public string[] Categories
        {
            get { return _getValues("CATEGORIES"); }
        }

        /// <summary>
        /// Gets the collection of note records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> containing notes.
        /// </value>
        public VCardTextRecord[] NoteRecords
        {
            get { return GetRecordsByName("NOTE"); }
        }

        /// <summary>
        /// Gets the array of note strings.
        /// </summary>
        /// <value>
        /// An array of strings with notes.
        /// </value>
        public string[] Notes
        {
            get { return _getValues("NOTE"); }
        }

        /// <summary>
        /// Gets the product identifier record.
        /// </summary>
        /// <value>
        /// The <see cref="VCardTextRecord" /> of a vendor software unique identification.
        /// </value>
        public VCardTextRecord ProductIdentifierRecord
        {
            // PRODID is exposed as a single text record, not as an array.
            get { return _getTextRecord("PRODID"); }
        }

        /// <summary>
        /// Gets the product identifier string.
        /// </summary>
        /// <value>
        /// A string with a vendor software unique identification.
        /// </value>
        public string ProductIdentifier
        {
            get { return _getValue("PRODID"); }
        }

        /// <summary>
        /// Gets the revision datetime.
        /// </summary>
        /// <value>
        /// Nullable datetime of the last revision.
        /// </value>
        public DateTime? Revision
        {
            get
            {
                // The as cast yields null when there is no REV record or when REV is held as
                // another record type. Revision is then null instead of throwing.
                var result = _getRecord("REV") as VCardDateTimeRecord;
                if (result != null) return result.Value;

                return null;
            }
        }

        /// <summary>
        /// Gets the sort string.
        /// </summary>
        /// <value>
        /// A string with data to be used as sort key.
        /// </value>
        public string SortString
        {
            // SORT-STRING is read as one value, with no record counterpart here.
            get { return _getValue("SORT-STRING"); }
        }

        /// <summary>
        /// Gets the sound records.
        /// </summary>
        /// <value>
        /// The <see cref="VCardRecord" /> containing sound data or a link to sound.
        /// </value>
        public VCardRecord[] SoundRecords
        {
            // SOUND records may be of any record type, so there is no string property for them.
            get { return _getRecords("SOUND"); }
        }

        /// <summary>
        /// Gets the unique identifier record.
        /// </summary>
        /// <value>
        /// The <see cref="VCardTextRecord" /> containing a unique identification.
        /// </value>
        public VCardTextRecord UidRecord
        {
            // UID is read as a single text record, and Uid gives its string value.
            get { return _getTextRecord("UID"); }
        }

        /// <summary>
        /// Gets the unique identifier string.
        /// </summary>
        /// <value>
        /// A string containing a unique identification.
        /// </value>
        public string Uid
        {
            get { return _getValue("UID"); }
        }

        /// <summary>
        /// Gets the PID identifier records.
        /// </summary>
        /// <value>
        /// The <see cref="VCardTextRecord" /> mapper between local and global identification.
        /// </value>
        public VCardTextRecord[] PidIdentifierRecords
        {
            // CLIENTPIDMAP can repeat, so both forms are arrays.
            get { return GetRecordsByName("CLIENTPIDMAP"); }
        }

        /// <summary>
        /// Gets the PID identifier strings.
        /// </summary>
        /// <value>
        /// An another representation of PID identifiers records as strings.
        /// </value>
        public string[] PidIdentifiers
        {
            get { return _getValues("CLIENTPIDMAP"); }
        }

        /// <summary>
        /// Gets the URL records.
        /// </summary>
        /// <value>
        /// The <see cref="VCardTextRecord" /> containing references to unstructured site.
        /// </value>
        public VCardTextRecord[] UrlRecords
        {
            get { return GetRecordsByName("URL"); }
        }

        /// <summary>
        /// Gets the URL strings.
        /// </summary>
        /// <value>
        /// A string containing a reference to unstructured site.
        /// </value>
        public string[] Urls
        {
            get { return _getValues("URL"); }
        }

        /// <summary>
        /// Gets the version identification.
        /// </summary>
        /// <value>
        /// A string with current spec version in major.minor format.
        /// </value>
        public string Version
        {
            // VCardCard._mapReferences treats a null here as a card without VERSION and copies the
            // VERSION records over.
            get { return _getValue("VERSION"); }
        }
    }
}
