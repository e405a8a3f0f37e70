using System;
using Newtonsoft.Json;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
using System.Collections.Generic;

namespace SelneNo.Exif
{
    /// <summary>
    /// Represents TiffDataType controller
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class TiffDataTypeController
    {
        /// <summary>
        /// This is the only serialized state, because the class opts in. It maps tag id to the tag
        /// and its section.
        /// </summary>
        [JsonProperty]
        private Dictionary<ushort, TagEntry> dictionary;

        /// <summary>
        /// Json.NET uses this constructor, so the dictionary exists before any JSON is read. A new
        /// instance holds no tags.
        /// </summary>
        [JsonConstructor]
        public TiffDataTypeController()
        {
            dictionary = new Dictionary<ushort, TagEntry>();
        }

        /// <summary>
        /// Check exists tag value by TIFF id
        /// </summary>
        /// <param name="tagId">Tag id</param>
        /// <returns>true if tag exists</returns>
        protected bool Exists(ushort tagId)
        {
            return dictionary.ContainsKey(tagId);
        }

        /// <summary>
        /// Removes the tag by identifier.
        /// </summary>
        /// <param name="tagId">The tag identifier.</param>
        protected void RemoveTagByID(ushort tagId)
        {
            // A missing id is a no-op rather than an error.
            if (dictionary.ContainsKey(tagId))
            {
                dictionary.Remove(tagId);
            }
        }

        /// <summary>
        /// Obtains section values of EXIF tags
        /// </summary>
        /// <param name="section">EXIF Section</param>
        /// <returns>All values for specify section</returns>
        protected TiffDataType[] GetSectionTags(int section)
        {
            TagEntry _section = null;
            var tags = new List<TiffDataType>();
            foreach (var valueObject in dictionary.Values)
            {
                _section = valueObject;
                // Section -1 selects every tag. The order follows dictionary enumeration, not
                // insertion or tag id.
                if (section == -1
                    || _section.Section == section)
                {
                    // The stored tag object itself is added, not a copy.
                    tags.Add(_section.TiffTag);
                }
            }
            return tags.ToArray();
        }

        /// <summary>
        /// Sets the section tags.
        /// </summary>
        /// <param name="section">The section.</param>
        /// <param name="tags">The tags.</param>
        protected void SetSectionTags(int section, TiffDataType[] tags)
        {
            // Section -1 makes this a full replacement: every tag is dropped first. With null tags
            // the controller ends up empty. Any other section only merges, so that section's tags
            // missing from the array remain.
            if (section == -1)
            {
                dictionary.Clear();
            }
            if (tags != null)
            {
                // Tags are stored one by one. A null element throws partway, so the earlier
                // elements are already stored and the clear has already happened. After the clear,
                // a duplicate id in the array takes the section resolved for its first occurrence.
                foreach (TiffDataType tiffDataType in tags)
                {
                    TagEntry.Upsert(dictionary, tiffDataType, section);
                }
            }
        }

        /// <summary>
        /// Returns EXIF numeric value in specified key.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>UInt32 value in specified key</returns>
        protected uint GetTiffLongTypeValue(ushort key, uint defaultValue)
        {
            uint longValue = defaultValue;
            TiffLongType value = GetTiffType(key) as TiffLongType;
            // A tag stored under another type counts as absent. A tag stored as a short with value
            // 3 gives defaultValue here, not 3. An empty value array also gives defaultValue.
            if (value != null && value.Values.Length > 0)
            {
                longValue = value.Values[0];
            }
            return longValue;
        }

        /// <summary>
        /// Sets EXIF numeric value by specified ID.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="value">Numeric value.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffLongTypeValue(ushort key, uint value, int section)
        {
            // The tag is always rebuilt with exactly one value and replaces whatever was stored
            // under the key, including a value of another type or a longer array.
            TiffLongType tiffLong = new TiffLongType(key);
            tiffLong.Values = new uint[] { value };
            TagEntry.Upsert(dictionary, tiffLong, section);
        }

        /// <summary>
        /// Returns EXIF byte array value in specified key.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <returns>Byte array in specified key</returns>
        protected byte[] GetTiffByteValue(ushort key)
        {
            byte[] value = null;
            TiffDataType valueTiff = GetTiffType(key);
            // Only a TiffByteType counts. Data stored as undefined under the same key gives null
            // here.
            if (valueTiff is TiffByteType)
            {
                value = ((TiffByteType)valueTiff).Values;
            }
            return value;
        }

        /// <summary>
        /// Sets EXIF byte array value by specified ID.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="value">Byte array value.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffByteValue(ushort key, byte[] value, int section)
        {
            TiffByteType tiffByte = new TiffByteType(key);
            tiffByte.Values = value;
            TagEntry.Upsert(dictionary, tiffByte, section);
        }

        /// <summary>
        /// Returns specified by ID EXIF TiffSRational value.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <returns>TiffSRational value in specified key</returns>
        protected TiffSRational GetTiffSRationalValue(ushort key)
        {
            TiffSRational value = null;
            TiffSRationalType tiffSRational = GetTiffType(key) as TiffSRationalType;
            // This gives null when the tag is missing, of another type or empty. Only the first
            // value is read.
            if (tiffSRational != null && tiffSRational.Values.Length > 0)
            {
                value = tiffSRational.Values[0];
            }
            return value;
        }

        /// <summary>
        /// Sets EXIF TiffSRational value by specified ID.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="rational">Rational value.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffSRationalValue(ushort key, TiffSRational rational, int section)
        {
            // The value is wrapped as a single-element array. The section rules are the same as
            // for the other setters.
            TiffSRationalType tiffRational = new TiffSRationalType(key);
            tiffRational.Values = new TiffSRational[] { rational };
            TagEntry.Upsert(dictionary, tiffRational, section);
        }

        /// <summary>
        /// Returns specified by ID value as an EXIF TiffRational array.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <returns>Rational array value in specified key</returns>
        protected TiffRational[] GetTiffRationalArray(ushort key)
        {
            TiffRational[] value = null;
            TiffDataType valueRational = GetTiffType(key);
            // This gives null when the tag is missing or is not a rational type. Otherwise the
            // whole value array is returned, which may be empty.
            if (valueRational is TiffRationalType)
            {
                value = ((TiffRationalType)valueRational).Values;
            }
            return value;
        }

        /// <summary>
        /// Sets EXIF rational values as an array.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="rational">Rational value.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffRationalArray(ushort key, TiffRational[] rational, int section)
        {
            TiffRationalType tiffRational = new TiffRationalType(key);
            tiffRational.Values = rational;
            TagEntry.Upsert(dictionary, tiffRational, section);
        }

        /// <summary>
        /// Returns specified by ID EXIF TiffRational value.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <returns>TiffRational value in specified key</returns>
        protected TiffRational GetTiffRationalValue(ushort key)
        {
            TiffRational rational = null;
            TiffRationalType tiffRational = GetTiffType(key) as TiffRationalType;
            if (tiffRational != null && tiffRational.Values.Length > 0)
            {
                rational = tiffRational.Values[0];
            }
            return rational;
        }

        /// <summary>
        /// Sets EXIF rational value by specified ID.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="rational">Rational value.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffRational(ushort key, TiffRational rational, int section)
        {
            // This differs from SetTiffRationalArray only in always storing exactly one value.
            TiffRationalType tiffRational = new TiffRationalType(key);
            tiffRational.Values = new TiffRational[] { rational };
            TagEntry.Upsert(dictionary, tiffRational, section);
        }

        /// <summary>
        /// Returns EXIF text value in specified key.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <returns>Text value in specified key</returns>
        protected string GetTiffStringValue(ushort key)
        {
            string text = null;
            TiffASCIIType value = GetTiffType(key) as TiffASCIIType;
            // A missing tag and a non-text tag both give null. A text tag may also give null if
            // its Text is null.
            if (value != null)
            {
                text = value.Text;
            }
            return text;
        }

        /// <summary>
        /// Sets EXIF text value by specified ID.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="text">Text value.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffStringValue(ushort key, string text, int section)
        {
            TiffASCIIType asciiStr = new TiffASCIIType(key);
            asciiStr.Text = text;
            TagEntry.Upsert(dictionary, asciiStr, section);
        }

        /// <summary>
        /// Returns EXIF undefined data array in specified key.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <returns>Undefined value in specified key</returns>
        protected byte[] GetTiffUndefinedValue(ushort key)
        {
            byte[] data = null;
            TiffUndefinedType undefined = GetTiffType(key) as TiffUndefinedType;
            // Only a TiffUndefinedType counts. Bytes stored through SetTiffByteValue under the
            // same key give null here.
            if (undefined != null)
            {
                data = undefined.Data;
            }
            return data;
        }

        /// <summary>
        /// Sets EXIF undefined data by specified ID.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="data">Undefined data.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffUndefinedValue(ushort key, byte[] data, int section)
        {
            TiffUndefinedType undefinedValue = new TiffUndefinedType(key);
            undefinedValue.Data = data;
            TagEntry.Upsert(dictionary, undefinedValue, section);
        }

        /// <summary>
        /// Returns EXIF UInt16 value in specified key.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="defaultValue">Default value.</param>
        /// <returns>UInt16 value in specified key</returns>
        protected ushort GetTiffShortValue(ushort key, ushort defaultValue)
        {
            ushort shortValue = defaultValue;
            TiffShortType value = GetTiffType(key) as TiffShortType;
            // The same rules apply as for the long getter: a missing, non-short or empty tag gives
            // defaultValue.
            if (value != null && value.Values.Length > 0)
            {
                shortValue = value.Values[0];
            }
            return shortValue;
        }

        /// <summary>
        /// Sets EXIF UInt16 value by specified ID.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="value">UInt16 value.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffShortValue(ushort key, ushort value, int section)
        {
            TiffShortType tiffShort = new TiffShortType(key);
            tiffShort.Values = new ushort[] { value };
            TagEntry.Upsert(dictionary, tiffShort, section);
        }

        /// <summary>
        /// Returns EXIF UInt16 array in specified key.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <returns>UInt16 array in specified key</returns>
        protected ushort[] GetTiffShortArray(ushort key)
        {
            ushort[] shortValue = null;
            TiffDataType valueShort = GetTiffType(key);
            // This gives null for a missing or non-short tag. A stored array of any length is
            // returned whole.
            if (valueShort is TiffShortType)
            {
                shortValue = ((TiffShortType)valueShort).Values;
            }
            return shortValue;
        }

        /// <summary>
        /// Sets EXIF UInt16 array by specified ID.
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <param name="value">UInt16 array.</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffShortArray(ushort key, ushort[] value, int section)
        {
            TiffShortType tiffShort = new TiffShortType(key);
            tiffShort.Values = value;
            TagEntry.Upsert(dictionary, tiffShort, section);
        }

        /// <summary>
        /// Returns EXIF TiffDataType
        /// </summary>
        /// <param name="key">EXIF Tag ID.</param>
        /// <returns>Returns EXIF TiffDataType</returns>
        protected TiffDataType GetTiffType(ushort key)
        {
            TiffDataType value = null;
            // This gives null when the id is absent. No section is involved, since ids are unique
            // across sections.
            if (dictionary.ContainsKey(key))
            {
                value = dictionary[key].TiffTag;
            }
            return value;
        }

        /// <summary>
        /// Sets EXIF TagType
        /// </summary>
        /// <param name="tiffDataType">TagType</param>
        /// <param name="section">EXIF Tag section</param>
        protected void SetTiffType(TiffDataType tiffDataType, int section)
        {
            TagEntry.Upsert(dictionary, tiffDataType, section);
        }

        [JsonObject(MemberSerialization.OptIn)]
        private sealed class TagEntry
        {
            /// <summary>
            /// The setters are private. The JsonProperty attribute lets Json.NET still set them
            /// when reading, while other code goes through Upsert.
            /// </summary>
            [JsonProperty]
            public int Section { get; private set; }
            [JsonProperty]
            public TiffDataType TiffTag { get; private set; }

            /// <summary>
            /// This gives null when no tag is held.
            /// </summary>
            public object GetValue()
            {
                object retVal = null;
                if (TiffTag != null)
                {
                    retVal = TiffTag.Value;
                }
                return retVal;
            }
            public static void Upsert(Dictionary<ushort, TagEntry> dictionary, TiffDataType tiffDataType, int section)
            {
                // The check comes before Id is read. A null tag then fails here and leaves the
                // dictionary untouched.
                if (tiffDataType == null) 
                    throw new ArgumentNullException(nameof(tiffDataType));

                ushort key = tiffDataType.Id;

                // Section -1 means the caller gives no section. An entry already stored under this
                // id keeps its section, otherwise the table from TiffTagTable.GetTagCounts()
                // decides, and a tag in neither falls back to section 0.
                if (section == -1)
                {
                    TagEntry exifProperty;
                    int tagSection;
                    if (dictionary.TryGetValue(key, out exifProperty))
                        section = exifProperty.Section;
                    else if (TiffTagTable.GetTagCounts().TryGetValue(key, out tagSection))
                        section = tagSection;
                    else
                        section = 0;
                }

                var property = new TagEntry();
                property.TiffTag = tiffDataType;
                property.Section = section;

                // Keyed by id alone, so a tag always replaces any entry with the same id, even one
                // stored under another section. Each id therefore lives in exactly one section.
                dictionary[tiffDataType.Id] = property;
            }

            /// <summary>
            /// This gives null unless the tag's value is a string.
            /// </summary>
            public override string ToString()
            {
                return GetValue() as string;
            }
        }
    }
}
