using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Tag
{
    /// <summary>
    /// Represents a base class for Tagged Image File Format (TIFF) tag.
    /// </summary>
    /// <typeparam name="T">An array element type.</typeparam>
    /// <remarks>
    /// An array of elements.
    /// </remarks>
    [ComVisible(false)]
    public abstract class RawArrayTag<T> : RawTag
    {
        /// <summary>
        /// This is the same array reference that the base stores as the tag value, so TagValue and
        /// GetStoredValue return one object. A change to an element shows through both.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T[] values;

        internal RawArrayTag (uint tagId, RawTagType tagType, PropertyValue value, T[] tagValue)
        :
            base(tagId, tagType, value, (object) tagValue)
        {
            this.values = tagValue;
            return;
        }

        /// <summary>
        /// Gets an array of elements.
        /// </summary>
        /// <value>
        /// An array of elements.
        /// </value>
        public T[] TagValue
        {
            get
            {
                return this.values;
            }
        }

        public override bool Equals (object obj)
        {
            return true;
        }
    }
}
