using GalnoRas.Metadata.Common;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents a TIFF tag.
    /// </summary>
    [ComVisible(false)]
    public abstract class TiffTag : MetadataProperty
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TiffTagType _type;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private TiffTagID _tagID;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object _value;

        internal TiffTag(TiffTagID tagID, TiffTagType type, PropertyValue descriptor, object value) : base(tagID.ToString(), descriptor)
        {
            // A null raw value throws before any field is set, so every constructed tag holds a
            // non-null raw value. The descriptor passed to the base is kept separately from it.
            Guard.ThrowIfNull(value, "value");
            TagID = tagID;
            TagType = type;
            SetValue(value);
        }

        /// <summary>
        /// Gets the type of the tag.
        /// </summary>
        /// <value>
        /// Tag type.
        /// </value>
        public TiffTagType TagType { get { return _type; } private set { _type = value; } }

        /// <summary>
        /// Gets the tag identifier.
        /// </summary>
        /// <value>
        /// Tag identifier.
        /// </value>
        public TiffTagID TagID { get { return _tagID; } private set { _tagID = value; } }

        /// <summary>
        /// Returns the raw typed array exactly as passed to the constructor, for example short[] or
        /// ushort[], not the converted descriptor value.
        /// </summary>
        internal object GetValue()
        {
            return _value;
        }

        private void SetValue(object value)
        {
            _value = value;
        }
    }
}
