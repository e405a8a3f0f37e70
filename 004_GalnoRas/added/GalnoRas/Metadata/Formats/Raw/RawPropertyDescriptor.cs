using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;

namespace GalnoRas.Metadata.Formats.Raw
{
    /// <summary>
    /// Describes a raw tag: named by its id, typed by its field type. When the owning package's
    /// classifier rejects the id, the tag can only be read.
    /// </summary>
    internal sealed class RawPropertyDescriptor : PropertyDescriptor
    {
        private readonly uint tagId;

        private readonly RawTagType tagType;

        private ICharClassifier owner;

        internal RawPropertyDescriptor(uint tagId, RawTagType tagType, PropertyAccessLevels accessLevel, ValueInterpreter interpreter, params PropertyTag[] tags)
            : base(tagId.ToString(), MapMetadataType(tagType), accessLevel, interpreter, tags)
        {
            this.tagId = tagId;
            this.tagType = tagType;
        }

        internal RawPropertyDescriptor(uint tagId, RawTagType tagType, PropertyAccessLevels accessLevel, params PropertyTag[] tags)
            : this(tagId, tagType, accessLevel, null, tags)
        {
        }

        public uint GetTagId() => tagId;

        public RawTagType GetTagType() => tagType;

        public override PropertyAccessLevels AccessLevel
        {
            get
            {
                if (owner != null && !owner.IsLetter((ushort)tagId))
                {
                    return PropertyAccessLevels.Read;
                }
                return base.AccessLevel;
            }
        }

        internal void SetOwner(ICharClassifier value)
        {
            owner = value;
        }

        /// <summary>
        /// The property types of the raw tags' values: whole numbers as integer or long arrays,
        /// fractions and floats as double arrays.
        /// </summary>
        private static MetadataPropertyType MapMetadataType(RawTagType tagType)
        {
            switch (tagType)
            {
                case RawTagType.Byte:
                case RawTagType.Undefined:
                    return MetadataPropertyType.ByteArray;
                case RawTagType.Ascii:
                    return MetadataPropertyType.String;
                case RawTagType.Short:
                case RawTagType.SByte:
                case RawTagType.SShort:
                case RawTagType.SLong:
                case RawTagType.Int16uList:
                    return MetadataPropertyType.IntegerArray;
                case RawTagType.Long:
                case RawTagType.SubIfd:
                    return MetadataPropertyType.LongArray;
                case RawTagType.Rational:
                case RawTagType.SRational:
                case RawTagType.Float:
                case RawTagType.Double:
                    return MetadataPropertyType.DoubleArray;
                case RawTagType.Int16u:
                case RawTagType.Unsigned16:
                    return MetadataPropertyType.Integer;
            }
            throw new System.InvalidOperationException("Could not convert the tag type properly");
        }
    }
}
