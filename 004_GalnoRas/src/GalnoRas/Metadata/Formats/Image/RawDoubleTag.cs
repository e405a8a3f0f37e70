/*
 * Wraps an array of doubles as a raw tag of the Double type. The same array serves as both the
 * stored value and the property value, and equality compares the stored arrays element by element.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw.Tag;

namespace GalnoRas.Metadata.Formats.Image
{
    [ComVisible(false)]
    public sealed class RawDoubleTag : RawArrayTag<double>
    {
        internal RawDoubleTag(uint tagId, double[] values)
            : this(tagId, values, new PropertyValue(values))
        {
        }

        internal RawDoubleTag(uint tagId, double[] values, PropertyValue value)
            : base(tagId, RawTagType.Double, value, values)
        {
        }

        public override bool Equals(object obj)
        {
            // Equality holds only when both sides hold double arrays of the same length with
            // matching elements. Because != is used, a NaN element never matches: {NaN} compared
            // with {NaN} returns false.
            var thisValue = (obj as RawDoubleTag)?.GetStoredValue() as double[];
            var thatValue = GetStoredValue() as double[];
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
