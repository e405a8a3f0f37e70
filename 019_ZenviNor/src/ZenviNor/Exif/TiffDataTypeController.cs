namespace ZenviNor.Exif
{
    using ZenviNor.FileFormats.Tiff;
    using ZenviNor.FileFormats.Tiff.TiffTagTypes;
    using System.Collections.Generic;

    /// <summary>
    /// Controls the TIFF data types associated with image file directories.
    /// </summary>
    /// <remarks>
    /// This class manages a collection of TIFF tags, providing methods to add, remove, and retrieve tags by ID and directory index.
    /// </remarks>
    public class TiffDataTypeController
    {
        /// <summary>
        /// Holds one tag together with the index of the directory it belongs to; the dictionary
        /// keys these entries by tag id, so each id lives in at most one directory at a time.
        /// </summary>
        private sealed class TiffTagEntry
        {
            private int section;

            public int GetSection()
            {
                return this.section;
            }
            private void SetSection(int section)
            {
                this.section = section;
            }

            private ZenviNor.FileFormats.Tiff.TiffDataType dataType;

            public ZenviNor.FileFormats.Tiff.TiffDataType GetDataType()
            {
                return this.dataType;
            }
            private void SetDataType(ZenviNor.FileFormats.Tiff.TiffDataType dataType)
            {
                this.dataType = dataType;
            }

            public object GetValue()
            {
                object value = null; 
                if (GetDataType() != null)
                {
                    value = GetDataType().Value;
                }
                return value;
            }

            /// <summary>
            /// A section of -1 means "keep or infer the directory": reuse the section of an
            /// existing entry with the same id, else take the group from TiffTagTable, else fall
            /// back to 0. Any other value is stored as given.
            /// </summary>
            public static void Store(System.Collections.Generic.Dictionary<ushort, TiffDataTypeController.TiffTagEntry> dictionary, ZenviNor.FileFormats.Tiff.TiffDataType tiffDataType, int section)
            {
                if (tiffDataType == null)
                {
                    // Rejected before anything is read, since the tag id is taken from this
                    // object.
                    throw new System.ArgumentNullException("tiffDataType");
                }

                ushort tagId = tiffDataType.Id;
                if (section == -1)
                {
                    if (dictionary.ContainsKey(tagId))
                    {
                        section = dictionary[tagId].GetSection();
                    }
                    else if (TiffTagTable.GetTagGroups().ContainsKey(tagId))
                    {
                        section = TiffTagTable.GetTagGroups()[tagId];
                    }
                    else
                    {
                        // by default it belongs to the master directory segment
                        section = 0;
                    }
                }
                // A fresh entry always replaces any previous one under the same id, so a later
                // store moves the tag to the new section rather than adding a second copy.
                TiffTagEntry entry = new TiffTagEntry();
                entry.SetDataType(tiffDataType);
                entry.SetSection(section);
                dictionary[tiffDataType.Id] = entry;
            }

            public override string ToString()
            {
                // Only text values come back; any other value type yields null rather than a
                // formatted number.
                string text = this.GetValue() as string;
                return text;
            }
        }

        private readonly Dictionary<ushort, TiffTagEntry> dictionary = new Dictionary<ushort, TiffTagEntry>();

        protected bool Exists(ushort tagId)
        {
            return this.dictionary.ContainsKey(tagId);
        }

        /// <summary>
        /// The key check means removing an absent id is a no-op.
        /// </summary>
        protected void RemoveTagByID(ushort tagId)
        {
            if (this.dictionary.ContainsKey(tagId))
            {
                this.dictionary.Remove(tagId);
            }
        }
        /// <summary>
        /// Gets array of tiff data types by subfile index. If index is -1 then all directories are selected.
        /// </summary>
        /// <param name="section">The image file directory index or -1 to select all directories.</param>
        /// <returns>
        /// Returns array of <seealso cref="ZenviNor.FileFormats.Tiff.TiffDataType"/>
        /// </returns>
        protected TiffDataType[] GetSectionTags(int section)
        {
            // Order follows the dictionary's enumeration, not tag id or directory order, so
            // callers that need sorted output must sort themselves.
            List<TiffDataType> dataTypes = new List<TiffDataType>(); 
            foreach (TiffTagEntry entry in this.dictionary.Values)
            {
                var currentEntry = entry;
                // -1 matches every entry regardless of its stored section.
                if (section == -1 || currentEntry.GetSection() == section)
                {
                    dataTypes.Add(currentEntry.GetDataType());
                }
            }

            return dataTypes.ToArray();
        }

        /// <summary>
        /// Sets array of tiff data types to the specified subfile index  
        /// </summary>
        /// <param name="section">The image file directory index or -1 to select all directories.</param>
        /// <param name="tags">Sets the tiff data array.</param>
        protected void SetSectionTags(int section, TiffDataType[] tags)
        {
            // Only -1 clears first; with a concrete section the given tags are merged in, and
            // existing tags in that section that are not in the array remain.
            if (section == -1)
            {
                this.dictionary.Clear();
            }

            // A null array with -1 leaves the controller empty; with any other section it changes
            // nothing.
            if (tags != null)
            {
                // put all values into the dictionary
                foreach (TiffDataType item in tags)
                {
                    // Passing -1 on here makes Store infer each tag's directory, so after a full
                    // reset the tags regain sections from the tag table or 0.
                    TiffTagEntry.Store(this.dictionary, item, section);   
                }
            }                
        }

        /// <summary>
        /// Gets value of Tiff long data type value
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="defaultValue">default value if entry is not present</param>
        /// <returns>
        /// The value of long type property
        /// </returns>
        protected uint GetTiffLongTypeValue(ushort key, uint defaultValue)
        {
            // The default is returned when the key is missing, stored under another type, or holds
            // an empty value array.
            uint retValue = defaultValue;
            TiffDataType dataType = this.GetTiffType(key);
            // The type check makes a tag stored with a different TIFF type read as absent instead
            // of throwing.
            if (dataType is TiffLongType)
            {
                TiffLongType type = (TiffLongType)dataType;
                if (type.Values.Length > 0)
                {
                    retValue = type.Values[0];
                }
            }

            return retValue;
        }


        /// <summary>
        /// Sets the long tiff data type value.
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value to set</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffLongTypeValue(ushort key, uint value, int section)
        {
            TiffLongType newEntry = new TiffLongType(key);
            newEntry.Values = new uint[] { value };
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets array of bytes from TIFF BYTE data type
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>
        /// Array of bytes or null in case the key was not found or value is not found
        /// </returns>
        protected byte[] GetTiffByteValue(ushort key)
        {
            byte[] retValue = null;
            TiffDataType dataType = this.GetTiffType(key);
            if (dataType is TiffByteType)
            {
                // Returns the stored array itself, so changes made by the caller reach the stored
                // tag.
                retValue = ((TiffByteType)dataType).Values;
            }

            return retValue;
        }



        /// <summary>
        /// Sets the byte value of TIFF byte property
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value to set</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffByteValue(ushort key, byte[] value, int section)
        {
            TiffByteType newEntry = new TiffByteType(key);
            // The array is kept as passed, not copied; a null array is stored as given.
            newEntry.Values = value;
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets the TIFF Signed rational value
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>
        /// Value of Tiff SRational type or null in case the key was not found or value is not found
        /// </returns>
        protected TiffSRational GetTiffSRationalValue(ushort key)
        {
            TiffSRational retValue = null;
            TiffDataType dataType = this.GetTiffType(key);
            if (dataType is TiffSRationalType)
            {
                TiffSRationalType entry = (TiffSRationalType)dataType;
                // An entry with no values reads as null, the same as a missing key.
                if (entry.Values.Length > 0)
                {
                    retValue = entry.Values[0];
                }
            }

            return retValue;
        }
        
        /// <summary>
        /// Sets the value of Tiff SRational property
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="rational">value to set</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffSRationalValue(ushort key, TiffSRational rational, int section)
        {
            
            TiffSRationalType newEntry = new TiffSRationalType(key);
            newEntry.Values = new TiffSRational[] {  rational };
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets the value of TIFF rational property
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>
        /// Array of rational value or null in case the key was not found or value is not found
        /// </returns>
        protected TiffRational[] GetTiffRationalArray(ushort key)
        {
            TiffRational[] retValue = null;
            TiffDataType dataType = this.GetTiffType(key);
            if (dataType is TiffRationalType)
            {
                // The whole array is returned; the single-value getter below reads only its first
                // element.
                retValue = ((TiffRationalType)dataType).Values;
            }

            return retValue;
        }

        /// <summary>
        /// Sets the value of Tiff Rational array property
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="rational">array of value to set</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffRationalArray(ushort key, TiffRational[] rational, int section)
        {
            TiffRationalType newEntry = new TiffRationalType(key);
            newEntry.Values = rational;
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets the TIFF rational value
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>
        /// Value of TIFF Rational type or null in case the key was not found or value is not found
        /// </returns>
        protected TiffRational GetTiffRationalValue(ushort key)
        {
            TiffRational retValue = null;
            TiffDataType dataType = this.GetTiffType(key);
            if (dataType is TiffRationalType)
            {
                TiffRationalType entry = (TiffRationalType)dataType;
                if (entry.Values.Length > 0)
                {
                    retValue = entry.Values[0];
                }
            }

            return retValue;
        }

        /// <summary>
        /// Sets the Tiff Rational value
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="rational">rational value to set</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffRational(ushort key, TiffRational rational, int section)
        {
            TiffRationalType newEntry = new TiffRationalType(key);
            newEntry.Values = new TiffRational[]{ rational };
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets the Tiff ASCII value
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>
        /// String value of TIFF ASCII type or null in case the key was not found or value is not found
        /// </returns>
        protected string GetTiffStringValue(ushort key)
        {
            string retValue = null;
            TiffDataType dataType = this.GetTiffType(key);
            if (dataType is TiffASCIIType)
            {
                // Returns null for a tag of another type even when the key exists.
                retValue = ((TiffASCIIType)dataType).Text;
            }

            return retValue;
        }

        /// <summary>
        /// Sets the ASCII type Tiff string
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="text">string value</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffStringValue(ushort key, string text, int section)
        {
            TiffASCIIType newEntry = new TiffASCIIType(key);
            newEntry.Text = text;
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets the Tiff Undefined byte array
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>
        /// byte array value of UNDEFINED type or null in case the key was not found or value is not found
        /// </returns>
        protected byte[] GetTiffUndefinedValue(ushort key)
        {
            byte[] retValue = null;
            TiffDataType dataType = this.GetTiffType(key);
            if (dataType is TiffUndefinedType)
            {
                retValue = ((TiffUndefinedType)dataType).Data;
            }

            return retValue;
        }

        /// <summary>
        /// Sets the value of TIFF undefined type property
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="data">array of bytes that stores information</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffUndefinedValue(ushort key, byte[] data, int section)
        {
            TiffUndefinedType newEntry = new TiffUndefinedType(key);
            // The caller's array is kept, so later writes to it change the stored tag.
            newEntry.Data = data;
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets the Tiff short integer value
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="defaultValue">default value in case it was not found in the dictionary</param>
        /// <returns>
        /// short integer type property value or default value in case it was not found
        /// </returns>
        protected ushort GetTiffShortValue(ushort key, ushort defaultValue)
        {
            ushort retValue = defaultValue;
            TiffDataType dataType = this.GetTiffType(key);
            if (dataType is TiffShortType)
            {
                TiffShortType entry = (TiffShortType)dataType;
                // Guards against an empty value array, which would otherwise throw on index 0.
                if (entry.Values.Length > 0)
                {
                    retValue = entry.Values[0];
                }
            }

            return retValue;
        }
        
        /// <summary>
        /// Sets the Tiff short integer value
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">value to set</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffShortValue(ushort key, ushort value, int section)
        {
            TiffShortType newEntry = new TiffShortType(key);
            newEntry.Values = new ushort[] { value };
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets Tiff short integer array value
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>
        /// Array of short integer or null in case the key was not found or value is not found
        /// </returns>
        protected ushort[] GetTiffShortArray(ushort key)
        {
            ushort[] retValue = null;
            TiffDataType dataType = this.GetTiffType(key);
            if (dataType is TiffShortType)
            {
                // Unlike GetTiffShortValue, this gives the whole array and null instead of a
                // default.
                retValue = ((TiffShortType)dataType).Values;
            }

            return retValue;

        }

        /// <summary>
        /// Sets the Tiff short integer array value
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="value">array of values</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffShortArray(ushort key, ushort[] value, int section)
        {
            TiffShortType newEntry = new TiffShortType(key);
            newEntry.Values = value; 
            TiffTagEntry.Store(this.dictionary, newEntry, section);
        }

        /// <summary>
        /// Gets the Tiff data type object by key
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>
        /// <see cref="ZenviNor.FileFormats.Tiff.TiffDataType"/> or null if the key was not found
        /// </returns>
        protected TiffDataType GetTiffType(ushort key)
        {
            TiffDataType dataType = null;
            // Checking first avoids the KeyNotFoundException the indexer throws for an absent id.
            if (this.dictionary.ContainsKey(key))
            {
                dataType = this.dictionary[key].GetDataType();
            }

            return dataType;
        }
        /// <summary>
        /// Sets the Tiff data type object
        /// </summary>
        /// <param name="tiffDataType">Tiff data type object</param>
        /// <param name="section">directory IDF index</param>
        protected void SetTiffType(TiffDataType tiffDataType, int section)
        {
            // Takes the tag id from the object; a null object makes Store throw
            // ArgumentNullException.
            TiffTagEntry.Store(this.dictionary, tiffDataType, section);
        }

    }
}
