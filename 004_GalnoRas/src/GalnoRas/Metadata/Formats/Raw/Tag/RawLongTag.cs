/*
 * Holds a TIFF Long tag as a uint array. The public PropertyValue holds the same numbers as
 * long[]. Create builds a tag from long input: it checks each element fits in an unsigned 32-bit
 * value, then keeps the narrowed array as the stored value. Equals compares those uint arrays
 * element by element.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Tag
{
    [ComVisible(false)]
    public sealed partial class RawLongTag : RawArrayTag<uint>
    {
        internal RawLongTag(uint tagId, uint[] values)
            : this(tagId, values, ToPropertyValue(values))
        {
        }

        internal RawLongTag(uint tagId, uint[] values, PropertyValue value)
            : base(tagId, RawTagType.Long, value, values)
        {
        }

        /// <summary>
        /// Widens each uint to long, so the PropertyValue exposes the same numbers without losing
        /// their unsigned range. For example, 4294967295 stays 4294967295 rather than becoming -1.
        /// </summary>
        private static PropertyValue ToPropertyValue (uint [] values)
        {
            return new PropertyValue (Array.ConvertAll (values,
                (Converter<uint, long>) ((uint value) => (long) value)));
        }

        /// <summary>
        /// Returns null as soon as any element is out of range. For example, -1 or 4294967296 gives
        /// null. An empty array gives a tag with empty arrays, and a null array throws at
        /// values.Length.
        /// </summary>
        internal static RawLongTag Create (uint tagId, long [] values)
        {
            uint [] numArray;
            int i;

            numArray = new uint [values.Length];
            for (i = 0; i < values.Length; i++)
            {
                if (values[i] >= 0L && values[i] <= 4294967295L)
                    numArray[i] = (uint) values[i];
                else
                    return (RawLongTag) null;
            }
            // The caller's long[] becomes the PropertyValue unchanged, while the checked uint copy
            // is the stored value.
            return new RawLongTag (tagId, numArray, new PropertyValue (values));
        }

        public override bool Equals (object obj)
        {
            uint [] other;
            uint [] current;

            // Equality requires another RawLongTag whose stored uint[] has the same length and
            // elements.
            other = obj is RawLongTag ? ((RawLongTag) obj).GetStoredValue() as uint[] : null;
            current = this.GetStoredValue() as uint [];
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
