using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.BusinessCard
{
    /// <summary>
    /// Represents the VCard identification recordset.
    /// </summary>
    [ComVisible(false)]
    public class VCardIdentificationRecordset : VCardRecordset
    {
        /// <summary>
        /// Gets the collection of formatted name records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> with appropriate structure for representing name.
        ///   </value>
        public VCardTextRecord[] FormattedNameRecords
        {
            // VCardCard._mapReferences treats a null result here as a card without FN and copies
            // FN records into filtered copies.
            get { return GetRecordsByName("FN"); }
        }

        /// <summary>
        /// Gets the array of formatted name strings.
        /// </summary>
        /// <value>
        /// An array of strings containing formatted name data.
        /// </value>
        public string[] FormattedNames
        {
            get { return _getValues("FN"); }
        }

        /// <summary>
        /// Gets the name record.
        /// </summary>
        /// <value>
        /// The <see cref="VCardTextRecord" /> with structured name data values.
        ///   </value>
        public VCardTextRecord NameRecord
        {
            // N is read as one text record, unlike FN, which can repeat.
            get { return _getTextRecord("N"); }
        }

        /// <summary>
        /// Gets the name string.
        /// </summary>
        /// <value>
        /// A string containing name data variations.
        /// </value>
        public string Name
        {
            get { return _getValue("N"); }
        }

        /// <summary>
        /// Gets the collection of nickname records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardTextRecord" /> with alternative name representations.
        /// </value>
        public VCardTextRecord[] NicknameRecords
        {
            // NICKNAME can repeat, so both the record and the string form are arrays.
            get { return GetRecordsByName("NICKNAME"); }
        }

        /// <summary>
        /// Gets the array of nickname strings.
        /// </summary>
        /// <value>
        /// An array of strings containing alternative name representations.
        /// </value>
        public string[] Nicknames
        {
            get { return _getValues("NICKNAME"); }
        }

        /// <summary>
        /// Gets the photo records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardRecord" /> containing photo data or links.
        /// </value>
        public VCardRecord[] PhotoRecords
        {
            // PHOTO records may be of any record type, so this returns base VCardRecord items.
            // UriPhotos gives their string values.
            get { return _getRecords("PHOTO"); }
        }

        /// <summary>
        /// Gets the array of photo strings.
        /// </summary>
        /// <value>
        /// An array of URIs of photo records.
        /// </value>
        public string[] UriPhotos
        {
            get { return _getValues("PHOTO"); }
        }

        /// <summary>
        /// Gets the birthdate records.
        /// </summary>
        /// <value>
        /// The array of <see cref="VCardRecord" /> containing integer or datetime birthdate.
        /// </value>
        public VCardRecord[] BirthdateRecords
        {
            // BDAY may hold integer or datetime records, so the base record type is returned.
            // TextBirthdates gives the string form.
            get { return _getRecords("BDAY"); }
        }

        /// <summary>
        /// Gets the collection of birthdate strings.
        /// </summary>
        /// <value>
        /// An array with string values of birthdate.
        /// </value>
        public string[] TextBirthdates
        {
            get { return _getValues("BDAY"); }
        }

        /// <summary>
        /// Gets the anniversary record.
        /// </summary>
        /// <value>
        /// The matching <see cref="VCardRecord" />.
        /// </value>
        public VCardRecord AnniversaryRecord
        {
            // ANNIVERSARY is read as a single record of any type, and TextAnniversary gives its
            // string value.
            get { return _getRecord("ANNIVERSARY"); }
        }

        /// <summary>
        /// Gets the anniversary string.
        /// </summary>
        /// <value>
        /// A string value of anniversary datetime.
        /// </value>
        public string TextAnniversary
        {
            get { return _getValue("ANNIVERSARY"); }
        }

        /// <summary>
        /// Gets the current gender record.
        /// </summary>
        /// <value>
        /// The <see cref="VCardTextRecord" /> of gender data.
        /// </value>
        public VCardTextRecord GenderRecord
        {
            // GENDER is read as one text record, and Gender gives its string value.
            get { return _getTextRecord("GENDER"); }
        }

        /// <summary>
        /// Gets the current gender string.
        /// </summary>
        /// <value>
        /// A string value of gender data.
        /// </value>
        public string Gender
        {
            get { return _getValue("GENDER"); }
        }
    }
}
