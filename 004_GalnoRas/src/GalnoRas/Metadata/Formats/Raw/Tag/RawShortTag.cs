/*
 * Holds a TIFF Short tag as a ushort array. The public PropertyValue holds the same numbers as
 * int[]. Create builds a tag from int input: it checks each element lies in 0 to 65535, then keeps
 * the narrowed ushort copy as the stored value. Equals compares those stored arrays element by
 * element.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System;
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Raw.Tag
{
    /// <summary>
    /// Represents a Tagged Image File Format (TIFF) short tag.
    /// </summary>
    /// <remarks>
    /// An array of unsigned 16-bit values.
    /// </remarks>
    [ComVisible(false)]
    public sealed partial class RawShortTag : RawArrayTag<ushort>
    {
        internal RawShortTag(uint tagId, ushort[] values)
            : this(tagId, values, ToPropertyValue(values))
        {
        }

        internal RawShortTag(uint tagId, ushort[] values, PropertyValue value)
            : base(tagId, RawTagType.Short, value, values)
        {
        }

        /// <summary>
        /// Widens each ushort to int, so the PropertyValue holds values such as 65535 as positive
        /// ints.
        /// </summary>
        private static PropertyValue ToPropertyValue (ushort [] values)
        {
            return new PropertyValue (Array.ConvertAll (values,
                (Converter<ushort, int>)
               ((ushort value) => value)));
        }

        /// <summary>
        /// Any element outside 0 to 65535 makes the whole call return null, for example 70000 or
        /// -5. Elements before it have already been copied, but that partial array is dropped. A
        /// null input throws at values.Length.
        /// </summary>
        internal static RawShortTag Create (uint tagId, int [] values)
        {
            ushort [] numArray;
            int i;

            numArray = new ushort[values.Length];
            for (i = 0; i < values.Length; i++)
            {
                if (values[i] >= 0 && values[i] <= 65535)
                    numArray[i] = (ushort) values[i];
                else
                    return (RawShortTag) null;
            }

            // The original int[] is wrapped unchanged as the PropertyValue, not rebuilt through
            // ToPropertyValue.
            return new RawShortTag(tagId, numArray, new PropertyValue(values));
        }

        public override bool Equals (object obj)
        {
            ushort [] other;
            ushort [] current;

            // Only another RawShortTag with a non-null ushort[] stored value of equal length and
            // elements compares equal.
            other = obj is RawShortTag ? ((RawShortTag) obj).GetStoredValue() as ushort [] : null;
            current = this.GetStoredValue() as ushort [];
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
