/*
 * Stores the settings for indexing metadata fields: whether empty names and values are kept, a
 * fallback field name, the separators for compound names and for joined values, and four per-type
 * size caps. Instances come only from the internal default constructor, the stream constructor or
 * Clone, so outside code reaches them through an owner such as IndexingOptions. The stream
 * constructor and Serialize share one fixed field order. CopyFrom and Clone both copy all nine
 * fields: CopyFrom onto an existing object, Clone into a new one.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace GalnoRas.Search.Options
{
    [ComVisible(false)]
    public class MetadataIndexingOptions
    {
        private bool indexingEmptyValues;
        private bool indexingEmptyNames;
        private string defaultFieldName;
        private string separatorInCompoundName;
        private int maxBytesToIndexField;
        private int maxIntsToIndexField;
        private int maxLongsToIndexField;
        private int maxDoublesToIndexField;
        private string separatorBetweenValues;
        /// <summary>
        /// By default empty names and values are kept and the fallback name is unknown. Compound
        /// names are joined with a dot and values with a space, and all four caps start at
        /// int.MaxValue.
        /// </summary>
        internal MetadataIndexingOptions()
        {
            IndexingEmptyValues = true;
            IndexingEmptyNames = true;
            DefaultFieldName = "unknown";
            SeparatorInCompoundName = ".";
            MaxBytesToIndexField = int.MaxValue;
            MaxIntsToIndexField = int.MaxValue;
            MaxLongsToIndexField = int.MaxValue;
            MaxDoublesToIndexField = int.MaxValue;
            SeparatorBetweenValues = " ";
        }
        /// <summary>
        /// Reads two bools, two strings, four var-ints and a final string, in the order Serialize
        /// writes them. The three strings use the plain string reader, not a nullable one.
        /// </summary>
        internal MetadataIndexingOptions(Stream stream)
        {
            IndexingEmptyValues = BinarySerializer.ReadBool(stream);
            IndexingEmptyNames = BinarySerializer.ReadBool(stream);
            DefaultFieldName = BinarySerializer.ReadString(stream);
            SeparatorInCompoundName = BinarySerializer.ReadString(stream);
            MaxBytesToIndexField = BinarySerializer.ReadVarInt(stream);
            MaxIntsToIndexField = BinarySerializer.ReadVarInt(stream);
            MaxLongsToIndexField = BinarySerializer.ReadVarInt(stream);
            MaxDoublesToIndexField = BinarySerializer.ReadVarInt(stream);
            SeparatorBetweenValues = BinarySerializer.ReadString(stream);
        }
        /// <summary>
        /// Values move from this instance into the argument: every field of the argument is
        /// overwritten and this object is left unchanged.
        /// </summary>
        internal void CopyFrom(MetadataIndexingOptions target)
        {
            target.IndexingEmptyValues = IndexingEmptyValues;
            target.IndexingEmptyNames = IndexingEmptyNames;
            target.DefaultFieldName = DefaultFieldName;
            target.SeparatorInCompoundName = SeparatorInCompoundName;
            target.MaxBytesToIndexField = MaxBytesToIndexField;
            target.MaxIntsToIndexField = MaxIntsToIndexField;
            target.MaxLongsToIndexField = MaxLongsToIndexField;
            target.MaxDoublesToIndexField = MaxDoublesToIndexField;
            target.SeparatorBetweenValues = SeparatorBetweenValues;
        }
        /// <summary>
        /// Builds a default instance and overwrites all nine fields, so the result holds the same
        /// values and later edits to either object don't affect the other.
        /// </summary>
        internal MetadataIndexingOptions Clone()
        {
            MetadataIndexingOptions metadataIndexingOptions = new MetadataIndexingOptions();
            metadataIndexingOptions.IndexingEmptyValues = IndexingEmptyValues;
            metadataIndexingOptions.IndexingEmptyNames = IndexingEmptyNames;
            metadataIndexingOptions.DefaultFieldName = DefaultFieldName;
            metadataIndexingOptions.SeparatorInCompoundName = SeparatorInCompoundName;
            metadataIndexingOptions.MaxBytesToIndexField = MaxBytesToIndexField;
            metadataIndexingOptions.MaxIntsToIndexField = MaxIntsToIndexField;
            metadataIndexingOptions.MaxLongsToIndexField = MaxLongsToIndexField;
            metadataIndexingOptions.MaxDoublesToIndexField = MaxDoublesToIndexField;
            metadataIndexingOptions.SeparatorBetweenValues = SeparatorBetweenValues;
            return metadataIndexingOptions;
        }
        public bool IndexingEmptyValues
        {
            get
            {
                return indexingEmptyValues;
            }
            set
            {
                indexingEmptyValues = value;
            }
        }
        public bool IndexingEmptyNames
        {
            get
            {
                return indexingEmptyNames;
            }
            set
            {
                indexingEmptyNames = value;
            }
        }
        public string DefaultFieldName
        {
            get
            {
                return defaultFieldName;
            }
            set
            {
                defaultFieldName = value;
            }
        }
        public string SeparatorInCompoundName
        {
            get
            {
                return separatorInCompoundName;
            }
            set
            {
                separatorInCompoundName = value;
            }
        }
        /// <summary>
        /// None of the four caps has a range check, so any int, including zero or a negative value,
        /// is stored and serialized as given.
        /// </summary>
        public int MaxBytesToIndexField
        {
            get
            {
                return maxBytesToIndexField;
            }
            set
            {
                maxBytesToIndexField = value;
            }
        }
        public int MaxIntsToIndexField
        {
            get
            {
                return maxIntsToIndexField;
            }
            set
            {
                maxIntsToIndexField = value;
            }
        }
        public int MaxLongsToIndexField
        {
            get
            {
                return maxLongsToIndexField;
            }
            set
            {
                maxLongsToIndexField = value;
            }
        }
        public int MaxDoublesToIndexField
        {
            get
            {
                return maxDoublesToIndexField;
            }
            set
            {
                maxDoublesToIndexField = value;
            }
        }
        public string SeparatorBetweenValues
        {
            get
            {
                return separatorBetweenValues;
            }
            set
            {
                separatorBetweenValues = value;
            }
        }
        /// <summary>
        /// Writes in exactly the order the stream constructor reads. A new field must be added at
        /// the same position in both methods, or every read after it shifts.
        /// </summary>
        internal void Serialize(Stream stream)
        {
            BinarySerializer.Write(IndexingEmptyValues, stream);
            BinarySerializer.Write(IndexingEmptyNames, stream);
            BinarySerializer.Write(DefaultFieldName, stream);
            BinarySerializer.Write(SeparatorInCompoundName, stream);
            BinarySerializer.WriteVarInt(MaxBytesToIndexField, stream);
            BinarySerializer.WriteVarInt(MaxIntsToIndexField, stream);
            BinarySerializer.WriteVarInt(MaxLongsToIndexField, stream);
            BinarySerializer.WriteVarInt(MaxDoublesToIndexField, stream);
            BinarySerializer.Write(SeparatorBetweenValues, stream);
        }
    }
}
