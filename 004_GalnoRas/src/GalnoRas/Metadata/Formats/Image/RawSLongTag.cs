/*
 * Stores 32-bit signed integers as a raw SLong tag. The same array serves as both the stored and
 * property value, and equality compares the two stored arrays element by element.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw.Tag;

namespace GalnoRas.Metadata.Formats.Image
{
    [ComVisible(false)]
    public sealed class RawSLongTag : RawArrayTag<int>
    {
        internal RawSLongTag(uint tagId, int[] values)
            : this(tagId, values, new PropertyValue(values))
        {
        }

        internal RawSLongTag(uint tagId, int[] values, PropertyValue value)
            : base(tagId, RawTagType.SLong, value, values)
        {
        }

        public override bool Equals(object obj)
        {
            // The other object must be a RawSLongTag holding an int array; any other type, or a
            // null stored value, yields false.
            var thisValue = (obj as RawSLongTag)?.GetStoredValue() as int[];
            var thatValue = GetStoredValue() as int[];
            if (thisValue == null ||
                thatValue == null)
                return false;
            if (thisValue.Length != thatValue.Length) 
                return false;
            // Elements must match exactly and in the same order.
            for (var i = 0; i < thisValue.Length; i++)
                if (thatValue[i] != thisValue[i]) 
                    return false;
            return true;
        }
    }
}
