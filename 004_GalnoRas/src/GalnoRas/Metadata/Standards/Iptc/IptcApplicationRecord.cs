/*
 * Maps the IPTC application record onto typed properties. Each accessor turns an
 * IptcApplicationRecordDataSet value into a string key with IptcDataSet.FormatKey and this
 * record's RecordNumber, then reads or writes through the IptcRecord base. Single-value getters go
 * through GetFirstValue, and the string[] properties are setter-only, writing several values under
 * the same key as their singular partner. FetchKnownPropertyDescriptors separately declares, by
 * literal dataset number, the type, access level and optional PropertyTag set of each key the
 * record knows.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Iptc
{
    /// <summary>
    /// Accessors differ only in the dataset they address. Adding a field therefore means an enum
    /// member, a property and, if it should be typed or tagged, a matching descriptor in
    /// FetchKnownPropertyDescriptors.
    /// </summary>
    [ComVisible(false)]
    public sealed class IptcApplicationRecord : IptcRecord
    {
        /// <summary>
        /// The getter returns what GetFirstValue yields for the key, converted with
        /// ToClass&lt;string&gt;. ByLines writes the same key, so the two properties share one
        /// stored entry.
        /// </summary>
        public string ByLine
        {
            get { return GetValue(IptcApplicationRecordDataSet.Byline).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.Byline, value); }
        }

        /// <summary>
        /// Setter-only, with no array getter in this class. After assigning several names here,
        /// reading goes through the ByLine getter and its GetFirstValue lookup.
        /// </summary>
        public string[] ByLines
        {
            set { SetValue(IptcApplicationRecordDataSet.Byline, value); }
        }

        public string ByLineTitle
        {
            get { return GetValue(IptcApplicationRecordDataSet.BylineTitle).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.BylineTitle, value); }
        }

        public string[] ByLineTitles
        {
            set { SetValue(IptcApplicationRecordDataSet.BylineTitle, value); }
        }

        public string ContentLocationCode
        {
            get { return GetValue(IptcApplicationRecordDataSet.ContentLocationCode).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.ContentLocationCode, value); }
        }

        public string[] ContentLocationCodes
        {
            set { SetValue(IptcApplicationRecordDataSet.ContentLocationCode, value); }
        }

        public string ContentLocationName
        {
            get { return GetValue(IptcApplicationRecordDataSet.ContentLocationName).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.ContentLocationName, value); }
        }

        public string[] ContentLocationNames
        {
            set { SetValue(IptcApplicationRecordDataSet.ContentLocationName, value); }
        }

        /// <summary>
        /// Dates convert with ToStruct&lt;DateTime&gt;() so the property surfaces as DateTime?. The
        /// setter passes the nullable as object, so assigning null reaches SetValue as a null
        /// reference.
        /// </summary>
        public DateTime? DateCreated
        {
            get { return GetValue(IptcApplicationRecordDataSet.DateCreated).ToStruct<DateTime>(); }
            set { SetValue(IptcApplicationRecordDataSet.DateCreated, value); }
        }

        public DateTime? ReferenceDate
        {
            get { return GetValue(IptcApplicationRecordDataSet.ReferenceDate).ToStruct<DateTime>(); }
            set { SetValue(IptcApplicationRecordDataSet.ReferenceDate, value); }
        }

        public DateTime? ReleaseDate
        {
            get { return GetValue(IptcApplicationRecordDataSet.ReleaseDate).ToStruct<DateTime>(); }
            set { SetValue(IptcApplicationRecordDataSet.ReleaseDate, value); }
        }

        public string Credit
        {
            get { return GetValue(IptcApplicationRecordDataSet.Credit).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.Credit, value); }
        }

        public string Headline
        {
            get { return GetValue(IptcApplicationRecordDataSet.Headline).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.Headline, value); }
        }

        public string CopyrightNotice
        {
            get { return GetValue(IptcApplicationRecordDataSet.CopyrightNotice).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.CopyrightNotice, value); }
        }

        public string Contact
        {
            get { return GetValue(IptcApplicationRecordDataSet.Contact).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.Contact, value); }
        }

        public string[] Contacts
        {
            set { SetValue(IptcApplicationRecordDataSet.Contact, value); }
        }

        public string City
        {
            get { return GetValue(IptcApplicationRecordDataSet.City).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.City, value); }
        }

        public string CaptionAbstract
        {
            get { return GetValue(IptcApplicationRecordDataSet.CaptionAbstract).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.CaptionAbstract, value); }
        }

        /// <summary>
        /// Keywords and AllKeywords share one key. AllKeywords writes a list, while Keywords reads
        /// and writes through the single-string path.
        /// </summary>
        public string Keywords
        {
            get { return GetValue(IptcApplicationRecordDataSet.Keywords).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.Keywords, value); }
        }

        public string[] AllKeywords
        {
            set { SetValue(IptcApplicationRecordDataSet.Keywords, value); }
        }

        public string ProgramVersion
        {
            get { return GetValue(IptcApplicationRecordDataSet.ProgramVersion).ToClass<string>(); }
            set { SetValue(IptcApplicationRecordDataSet.ProgramVersion, value); }
        }

        /// <summary>
        /// The enum is narrowed to byte before reaching the base indexer. The result is the
        /// IptcDataSet itself, not a converted value as the typed properties return.
        /// </summary>
        public IptcDataSet this[IptcApplicationRecordDataSet dataSetNumber]
        {
            get { return base[(byte)dataSetNumber]; }
        }

        /// <summary>
        /// This is an iterator, so descriptors are produced lazily and new instances are created on
        /// every enumeration. Keys are built from RecordNumber plus literal dataset numbers, not
        /// from the enum. These numbers must match the enum values the properties use for a
        /// property and its descriptor to address the same key.
        /// </summary>
        internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
        {
            // The optional fourth argument attaches PropertyTag values. Descriptors without it are
            // typed but carry no tags.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 80),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Person.Creator });

            // Datasets 26, 27, 90, 92, 95, 100 and 101 all carry Tags.PropertyType.Location, so a
            // search by that tag can match seven different keys.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 26),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.PropertyType.Location });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 27),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.PropertyType.Location });

            // The DateTime-typed descriptors are 55, 30, 47, 37 and 62. Only 55 and 30 carry time
            // tags.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 55),
                MetadataPropertyType.DateTime,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Time.IntellectualContentCreated });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 30),
                MetadataPropertyType.DateTime,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Time.Published });

            // Datasets 105 and 120 both carry Tags.Content.Description.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 105),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Content.Description });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 116),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Legal.Copyright });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 90),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.PropertyType.Location });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 120),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Content.Description });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 25),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Content.Keywords });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 70),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Tool.SoftwareVersion });

            // Dataset 0 is the only descriptor typed as Integer; every other one is String or
            // DateTime.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 0),
                MetadataPropertyType.Integer,
                PropertyAccessLevels.Full);

            // This entry and those for 15, 118, 110, 22, 45 and later 115 carry no PropertyTag,
            // only a type and access level.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 85),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full);

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 15),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full);

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 118),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full);

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 110),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full);

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 22),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full);

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 45),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full);

            // Datasets 65 and 70 carry Software and SoftwareVersion respectively, so the two tool
            // tags sit on separate keys.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 65),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Tool.Software });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 92),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.PropertyType.Location });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 95),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.PropertyType.Location });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 100),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.PropertyType.Location });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 101),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.PropertyType.Location });

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 115),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full);

            // Dataset 122 carries the contributor tag, which is separate from the creator tag
            // given to dataset 80.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 122),
                MetadataPropertyType.String,
                PropertyAccessLevels.Full,
                new PropertyTag[] { Tags.Person.Contributor });

            // The last three descriptors are untagged DateTime entries. Like every entry here,
            // they grant PropertyAccessLevels.Full.
            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 47),
                MetadataPropertyType.DateTime,
                PropertyAccessLevels.Full);

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 37),
                MetadataPropertyType.DateTime,
                PropertyAccessLevels.Full);

            yield return new TypedPropertyDescriptor(
                IptcDataSet.FormatKey(RecordNumber, 62),
                MetadataPropertyType.DateTime,
                PropertyAccessLevels.Full);
        }

        /// <summary>
        /// This is the read path for every typed getter. It narrows the enum to byte, builds the
        /// key from RecordNumber and calls the base first-value lookup, and the caller then
        /// converts the result with ToClass or ToStruct.
        /// </summary>
        private PropertyValue GetValue(IptcApplicationRecordDataSet dataSetNumber)
        {
            return GetFirstValue(IptcDataSet.FormatKey(RecordNumber, (byte)dataSetNumber));
        }

        private PropertyValue GetValues(IptcApplicationRecordDataSet dataSetNumber)
        {
            return GetWrappedValue(IptcDataSet.FormatKey(RecordNumber, (byte)dataSetNumber));
        }

        /// <summary>
        /// The inner call passes a string key, which does not convert to the enum, so it binds to
        /// the key-based SetValue overload instead of recursing. Both single values and string[]
        /// arrays arrive here as object.
        /// </summary>
        private void SetValue(IptcApplicationRecordDataSet dataSetNumber, object value)
        {
            SetValue(IptcDataSet.FormatKey(RecordNumber, (byte)dataSetNumber), value);
        }
    }
}
