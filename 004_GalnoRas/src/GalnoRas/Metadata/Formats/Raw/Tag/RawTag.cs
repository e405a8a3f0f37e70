using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Tag
{
    /// <summary>
    /// Represents a base class for Tagged Image File Format (TIFF) tag.
    /// </summary>
    [ComVisible(false)]
    public abstract class RawTag : MetadataProperty 
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private RawTagType tagType;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private uint tagId;

        /// <summary>
        /// Holds the typed array or string that the subclasses compare in Equals. It is separate
        /// from the PropertyValue passed to the base, which for numeric tags holds widened
        /// elements.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private object storedValue;

        /// <summary>
        /// The property name is the tag id in decimal text, so tag 271 is named "271".
        /// </summary>
        internal RawTag (uint tagId, RawTagType tagType, PropertyValue value, object tagValue)
        : base(tagId.ToString(), value)
        {
            // The null check on tagValue reports it under the name "value". It runs before TagID,
            // TagType and the stored value are assigned.
            Guard.ThrowIfNull(tagValue, "value");

            this.TagID = tagId;
            this.TagType = tagType;
            this.SetStoredValue(tagValue);
        }

        /// <summary>
        /// Gets the type of the TIFF tag.
        /// </summary>
        /// 
        /// <value>
        /// The type of the TIFF tag.
        /// </value>
        public RawTagType TagType
        {
            get
            {
                return this.tagType;
            }
            // The setter is private, so the type cannot change after construction.
            private set
            {
                this.tagType = value;
            }
        }

        /// <summary>
        /// Gets the tag identifier.
        /// </summary>
        /// 
        /// <value>
        /// The tag identifier.
        /// </value>
        public uint TagID
        {
            get
            {
                return this.tagId;
            }
            // The setter is private, so the id always matches the number used as the property
            // name.
            private set
            {
                this.tagId = value;
            }
        }

        internal object GetStoredValue ()
        {
            return this.storedValue;
        }

        private void SetStoredValue (object value)
        {
            this.storedValue = value;
        }
    }
}
