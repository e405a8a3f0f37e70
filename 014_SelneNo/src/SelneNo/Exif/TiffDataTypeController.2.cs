using System;
using System.Collections.Generic;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.TiffTagTypes;
namespace SelneNo.Exif
{
    /// <summary>
    /// Provides operations with tiff datatypes
    /// </summary>
    public class TiffDataTypeController
    {
        /// <summary>
        /// tagId-exifTag
        /// </summary>
        private Dictionary<ushort, TagEntry> m_dictionary = new Dictionary<ushort, TagEntry>();

        /// <summary>
        /// Checks tag existance
        /// </summary>
        /// <param name="tagId"></param>
        /// <returns></returns>
        protected bool Exists(ushort tagId)
        {
            // Tags are keyed by id alone, so a tag is found whatever section it was stored under.
            return m_dictionary.ContainsKey(tagId);
        }

        /// <summary>
        /// Removes tag
        /// </summary>
        /// <param name="tagId"></param>
        protected void RemoveTagByID(ushort tagId)
        {
            // A missing id is a no-op rather than an error.
            if (m_dictionary.ContainsKey(tagId))
            {
                m_dictionary.Remove(tagId);
            }
        }

        /// <summary>
        /// Provides tif tags them by section
        /// </summary>
        /// <param name="section"></param>
        /// <returns></returns>
        protected TiffDataType[] GetSectionTags(int section)
        {
            // Section -1 means every section; any other value returns only tags stored with
            // exactly that section. Order follows the dictionary and is not guaranteed.
            var list = new List<TiffDataType>();
            foreach (var nativeTag in m_dictionary.Values)
            {
                if (section == -1 || nativeTag.Section == section)
                {
                    list.Add(nativeTag.DataType);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Sets section tags
        /// </summary>
        /// <param name="section"></param>
        /// <param name="tags"></param>
        protected void SetSectionTags(int section, TiffDataType[] tags)
        {
            // Only section -1 replaces the whole store; any other section merges, overwriting tags
            // whose id is already present and leaving the rest, even tags of that same section not
            // in the new array.
            if (section == -1)
            {
                m_dictionary.Clear();
            }
            // A null array with section -1 just empties the store; with any other section nothing
            // changes.
            if (tags != null)
            {
                foreach (TiffDataType tag in tags)
                {
                    // With section -1 each tag keeps the section it had before, but the store was
                    // just cleared, so the section comes from the validator's table or falls back
                    // to 0.
                    TagEntry.Store(m_dictionary, tag, section);
                }
            }
        }

        /// <summary>
        /// Gets and checks tiff long value type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        protected uint GetTiffLongTypeValue(ushort key, uint defaultValue)
        {
            // The cast yields null when the stored tag has another type, so a short-typed tag with
            // this id still returns the default.
            var longType = GetTiffType(key) as TiffLongType;
            uint returnVal = defaultValue;
            // Only the first value is read; an empty array gives the default as well.
            if (longType != null && longType.Values.Length > 0)
            {
                returnVal = longType.Values[0];
            }
            return returnVal;
        }

        /// <summary>
        /// Sets tiff long value type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="section"></param>
        protected void SetTiffLongTypeValue(ushort key, uint value, int section)
        {
            // Setting always replaces any existing tag with this id, even one of a different type.
            TiffLongType longType = new TiffLongType(key);
            longType.Values = new uint[] { value };
            TagEntry.Store(m_dictionary, longType, section);
        }

        /// <summary>
        /// Gets type byte value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected byte[] GetTiffByteValue(ushort key)
        {
            byte[] returnVal = null;
            var tiffType = GetTiffType(key);
            // Returns the stored array itself, not a copy, so changes to it alter the stored tag.
            if (tiffType is TiffByteType)
            {
                returnVal = ((TiffByteType)tiffType).Values;
            }
            return returnVal;
        }

        /// <summary>
        /// Sets type byte value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="section"></param>
        protected void SetTiffByteValue(ushort key, byte[] value, int section)
        {
            TiffByteType byteType = new TiffByteType(key);
            byteType.Values = value;
            TagEntry.Store(m_dictionary, byteType, section);
        }

        /// <summary>
        /// Gets signed rational value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected TiffSRational GetTiffSRationalValue(ushort key)
        {
            // Null means absent, a different type, or an empty value array.
            TiffSRational returnVal = null;
            var srationalType = GetTiffType(key) as TiffSRationalType;

            if (srationalType != null && srationalType.Values.Length > 0)
            {
                returnVal = srationalType.Values[0];
            }
            return returnVal;
        }

        /// <summary>
        /// Sets signed rational value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="rational"></param>
        /// <param name="section"></param>
        protected void SetTiffSRationalValue(ushort key, TiffSRational rational, int section)
        {
            TiffSRationalType sRational = new TiffSRationalType(key);
            sRational.Values = new TiffSRational[] { rational };
            TagEntry.Store(m_dictionary, sRational, section);
        }

        /// <summary>
        /// Gets unsigned rational data type array
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected TiffRational[] GetTiffRationalArray(ushort key)
        {
            // Returns the stored array itself, which may be empty or null.
            TiffRational[] returnVal = null;
            var tiffType = GetTiffType(key);
            if (tiffType is TiffRationalType)
            {
                returnVal = ((TiffRationalType)tiffType).Values;
            }
            return returnVal;
        }

        /// <summary>
        /// Sets unsigned rational data type array
        /// </summary>
        /// <param name="key"></param>
        /// <param name="rational"></param>
        /// <param name="section"></param>
        protected void SetTiffRationalArray(ushort key, TiffRational[] rational, int section)
        {
            // The caller's array is stored as given, not copied.
            TiffRationalType rationalType = new TiffRationalType(key);
            rationalType.Values = rational;
            TagEntry.Store(m_dictionary, rationalType, section);
        }

        /// <summary>
        /// Gets unsigned rational data type
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected TiffRational GetTiffRationalValue(ushort key)
        {
            TiffRational returnVal = null;
            var rationalType = GetTiffType(key) as TiffRationalType;

            // Null when absent, of another type, or empty; extra values past the first are
            // ignored.
            if (rationalType != null && rationalType.Values.Length > 0)
            {
                returnVal = rationalType.Values[0];
            }
            return returnVal;
        }

        /// <summary>
        /// Sets unsigned rational data type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="rational"></param>
        /// <param name="section"></param>
        protected void SetTiffRational(ushort key, TiffRational rational, int section)
        {
            TiffRationalType rationalType = new TiffRationalType(key);
            rationalType.Values = new TiffRational[] { rational };
            TagEntry.Store(m_dictionary, rationalType, section);
        }

        /// <summary>
        /// Gets text value
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected string GetTiffStringValue(ushort key)
        {
            string returnVal = null;
            // Null both when the tag is missing and when it has a different type.
            var asciiType = GetTiffType(key) as TiffASCIIType;
            if (asciiType != null)
            {
                returnVal = asciiType.Text;
            }
            return returnVal;
        }

        /// <summary>
        /// Sets text value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="text"></param>
        /// <param name="section"></param>
        protected void SetTiffStringValue(ushort key, string text, int section)
        {
            TiffASCIIType asciiType = new TiffASCIIType(key);
            asciiType.Text = text;
            TagEntry.Store(m_dictionary, asciiType, section);
        }

        /// <summary>
        /// Gets undefined data type
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected byte[] GetTiffUndefinedValue(ushort key)
        {
            byte[] returnVal = null;
            // Returns the stored buffer itself, not a copy.
            var undefinedType = GetTiffType(key) as TiffUndefinedType;
            if (undefinedType != null)
            {
                returnVal = undefinedType.Data;
            }
            return returnVal;
        }

        /// <summary>
        /// Sets undefined data type
        /// </summary>
        /// <param name="key"></param>
        /// <param name="data"></param>
        /// <param name="section"></param>
        protected void SetTiffUndefinedValue(ushort key, byte[] data, int section)
        {
            TiffUndefinedType undefinedType = new TiffUndefinedType(key);
            undefinedType.Data = data;
            TagEntry.Store(m_dictionary, undefinedType, section);
        }

        /// <summary>
        /// Gets tiff short type value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        protected ushort GetTiffShortValue(ushort key, ushort defaultValue)
        {
            // A tag stored as long is not converted to short; the default is returned instead.
            ushort returnVal = defaultValue;
            var shortType = GetTiffType(key) as TiffShortType;
            if (shortType != null && shortType.Values.Length > 0)
            {
                returnVal = shortType.Values[0];
            }
            return returnVal;
        }

        /// <summary>
        /// Sets tiff short type value
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="section"></param>
        protected void SetTiffShortValue(ushort key, ushort value, int section)
        {
            TiffShortType shortType = new TiffShortType(key);
            shortType.Values = new ushort[] { value };
            TagEntry.Store(m_dictionary, shortType, section);
        }
        /// <summary>
        /// Gets tiff short type array
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected ushort[] GetTiffShortArray(ushort key)
        {
            // Returns the stored array; null if the id holds another type.
            ushort[] returnVal = null;
            var tiffType = GetTiffType(key);
            if (tiffType is TiffShortType)
            {
                returnVal = ((TiffShortType)tiffType).Values;
            }
            return returnVal;
        }

        /// <summary>
        /// Sets tiff short type array
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <param name="section"></param>
        protected void SetTiffShortArray(ushort key, ushort[] value, int section)
        {
            // The caller's array is stored as given, not copied.
            TiffShortType shortType = new TiffShortType(key);
            shortType.Values = value;
            TagEntry.Store(m_dictionary, shortType, section);
        }

        /// <summary>
        /// Gets TiffDataType from dictionary
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        protected TiffDataType GetTiffType(ushort key)
        {
            TiffDataType retVal = null;
            // Null when the id is absent; callers treat that the same as a type mismatch.
            if (m_dictionary.ContainsKey(key))
            {
                retVal = m_dictionary[key].DataType;
            }
            return retVal;
        }

        /// <summary>
        /// Sets TiffDataType to dictionary
        /// </summary>
        /// <param name="tiffDataType"></param>
        /// <param name="section"></param>
        protected void SetTiffType(TiffDataType tiffDataType, int section)
        {
            // Section -1 keeps the section of an existing tag with the same id, otherwise looks it
            // up by id.
            TagEntry.Store(m_dictionary, tiffDataType, section);
        }

        /// <summary>
        /// Holds a tiff tag together with its section
        /// </summary>
        private sealed class TagEntry
        {
            /// <summary>
            /// Gets tiff data section
            /// </summary>
            public int Section { get; private set; }
            /// <summary>
            /// Gets data type
            /// </summary>
            public TiffDataType DataType { get; private set; }

            /// <summary>
            /// Get tiff data tag value
            /// </summary>
            /// <returns></returns>
            public object GetValue()
            {
                object retVal = null;
                if (DataType != null)
                {
                    retVal = DataType.Value;
                }
                return retVal;
            }

            /// <summary>
            /// Adds tiff tag to dictionary
            /// </summary>
            /// <param name="m_dictionary"></param>
            /// <param name="tiffTag"></param>
            /// <param name="section"></param>
            public static void Store(Dictionary<ushort, TagEntry> m_dictionary, TiffDataType tiffTag, int section)
            {
                // Null is rejected here, so every setter throws on a null tag even though only the
                // value inside may be null.
                if (tiffTag == null)
                {
                    throw new ArgumentNullException("tiffTag");
                }

                ushort key = tiffTag.Id;

                // -1 means "work out the section": an existing entry wins, then the validator's
                // table, then 0.
                if (section == -1)
                {
                    TagEntry originTag;
                    if (m_dictionary.TryGetValue(key, out originTag))
                    {
                        section = originTag.Section;
                    }
                    else
                    {
                        int found;
                        if (TiffTagValidator.GetTagKinds().TryGetValue(key, out found))
                        {
                            section = found;
                        }
                        else
                        {
                            section = 0;
                        }
                    }
                }
                TagEntry tag = new TagEntry();

                tag.DataType = tiffTag;
                tag.Section = section;
                // Indexer assignment adds or overwrites, so there is never more than one entry per
                // id.
                m_dictionary[tiffTag.Id] = tag;
            }
            public override string ToString()
            {
                // Null unless the tag's value is itself a string.
                return this.GetValue() as string;
            }
        }

    }
}
