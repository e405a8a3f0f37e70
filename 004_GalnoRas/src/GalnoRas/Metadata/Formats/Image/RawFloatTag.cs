/*
 * Stores a float array as a raw Float tag, while its property value holds the elements widened to
 * double. CreateFromDoubles rejects any out-of-range input, and equality compares the stored float
 * arrays exactly.
 */
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw.Tag;

namespace GalnoRas.Metadata.Formats.Image
{
    [ComVisible(false)]
    public sealed partial class RawFloatTag : RawArrayTag<float>
    {
        /// <summary>
        /// Each float is widened to double for the property value, for example 1.5f becomes 1.5.
        /// </summary>
        internal RawFloatTag(uint tagId, float[] values)
            : this(tagId, values, new PropertyValue(System.Array.ConvertAll(values, value => (double)value)))
        {
        }

        internal RawFloatTag(uint tagId, float[] values, PropertyValue value)
            : base(tagId, RawTagType.Float, value, values)
        {
        }

        internal static RawFloatTag CreateFromDoubles(uint tagId, double[] values)
        {
            // A value outside the float range rejects the whole array with null, for example 1e39
            // or infinity. NaN fails both comparisons and is rejected the same way.
            var result = new float[values.Length];
            for (var i = 0; i < values.Length; i++)
                if (values[i] >= float.MinValue && values[i] <= float.MaxValue)
                {
                    result[i] = (float)values[i];
                }
                else
                {
                    return null;
                }
            // The property value keeps the original doubles rather than the rounded floats, so 0.1
            // is stored as 0.1f but still reported as 0.1.
            return new RawFloatTag(tagId, result, new PropertyValue(values));
        }

        public override bool Equals(object obj)
        {
            // Elements are compared exactly, so NaN never matches NaN.
            var thisValue = (obj as RawFloatTag)?.GetStoredValue() as float[];
            var thatValue = GetStoredValue() as float[];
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
