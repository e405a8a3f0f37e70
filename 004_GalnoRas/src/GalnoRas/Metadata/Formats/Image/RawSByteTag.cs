/*
 * Stores signed bytes as a raw SByte tag whose property value is an int array. CreateFromInts
 * narrows ints into this form, giving null if any value does not fit. Equality compares the stored
 * sbyte arrays exactly.
 */
using System.Linq;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw.Tag;

namespace GalnoRas.Metadata.Formats.Image
{
    [ComVisible(false)]
    public sealed partial class RawSByteTag : RawArrayTag<sbyte>
    {
        internal RawSByteTag(uint tagId, sbyte[] values)
            : this(tagId, values, GetPropertyValue(values))
        {
        }

        internal RawSByteTag(uint tagId, sbyte[] values, PropertyValue value)
            : base(tagId, RawTagType.SByte, value, values)
        {
        }

        private static PropertyValue GetPropertyValue(sbyte[] value)
        {
            // Each sbyte is widened to int, so -5 stays -5 and the sign is kept.
            return new PropertyValue(value.Select(i=>(int)i).ToArray());
        }

        internal static RawSByteTag CreateFromInts(uint tagId, int[] values)
        {
            // Every value must lie in -128..127; a single value such as 200 makes the method
            // return null instead of a tag.
            var result = new sbyte[values.Length];
            for (var i = 0; i < values.Length; i++)
                if (values[i] >= sbyte.MinValue && values[i] <= sbyte.MaxValue)
                {
                    result[i] = (sbyte)values[i];
                }
                else
                {
                    return null;
                }
            // The property value keeps the caller's int array, and the sbyte copy is stored as the
            // raw data.
            return new RawSByteTag(tagId, result, new PropertyValue(values));
        }

        public override bool Equals(object obj)
        {
            // True only for another RawSByteTag holding an sbyte array of the same length with
            // identical elements.
            var thisValue = (obj as RawSByteTag)?.GetStoredValue() as sbyte[];
            var thatValue = GetStoredValue() as sbyte[];
            if (thisValue == null ||
                thatValue == null)
                return false;
            if (thisValue.Length != thatValue.Length)
                return false;
            for (var i = 0; i < thisValue.Length; i++)
                if (thatValue[i] != thisValue[i])
                    return false;
            return true;
        }
    }
}
