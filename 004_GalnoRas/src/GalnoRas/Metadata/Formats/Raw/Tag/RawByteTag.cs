/*
 * Wraps a TIFF Byte tag around a byte array. The array is the stored value that Equals reads, and
 * by default it is also wrapped as the PropertyValue. Two tags are equal when their stored arrays
 * hold the same bytes in the same order.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Tag
{
    /// <summary>
    /// Represents a Tagged Image File Format (TIFF) byte tag.
    /// </summary>
    /// <remarks>
    /// An array of bytes.
    /// </remarks>
    [ComVisible(false)]
    public sealed class RawByteTag : RawArrayTag<byte> 
    {
        internal RawByteTag(uint tagId, byte[] values)
            : this(tagId, values, new PropertyValue(values))
        {
        }

        /// <summary>
        /// Lets a caller pass a PropertyValue of its own instead of the default one built from the
        /// bytes.
        /// </summary>
        internal RawByteTag(uint tagId, byte[] values, PropertyValue value)
            : base(tagId, RawTagType.Byte, value, values)
        {
        }

        public override bool Equals (object obj)
        {
            byte[] other;
            byte[] current;

            // Only another RawByteTag with a non-null byte[] stored value can compare equal. Two
            // empty arrays count as equal.
            other = obj is RawByteTag ? ((RawByteTag) obj).GetStoredValue() as byte[] : null;
            current = this.GetStoredValue() as byte[];
            if (other == null || current == null)
                return false;

            if (other.Length != current.Length)
                return false;

            for (int i = 0; i < other.Length; i++)
            {
                if (current[i] != other[i])
                    return false;
            }
            return true;
        }
    }
}
