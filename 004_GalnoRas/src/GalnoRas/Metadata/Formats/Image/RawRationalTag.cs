/*
 * Holds unsigned rationals as a raw Rational tag whose property value is each fraction's quotient.
 * CreateFromDoubles turns doubles into fractions and gives null when one does not fit. Equality is
 * approximate, based on the quotients.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Formats.Raw;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Formats.Raw.Tag;

namespace GalnoRas.Metadata.Formats.Image
{
    [ComVisible(false)]
    public sealed partial class RawRationalTag : RawArrayTag<RawRational>
    {
        internal RawRationalTag(uint tagId, RawRational[] values)
            : this(tagId, values, GetPropertyValue(values))
        {
        }

        internal RawRationalTag(uint tagId, RawRational[] values, PropertyValue value)
            : base(tagId, RawTagType.Rational, value, values)
        {
        }

        private static PropertyValue GetPropertyValue(RawRational[] value)
        {
            // Each rational becomes its double quotient, for example 3/4 becomes 0.75; a zero
            // denominator gives infinity or NaN.
            return new PropertyValue(Array.ConvertAll(value, element => element.Value));
        }

        internal static RawRationalTag CreateFromDoubles(uint tagId, double[] values)
        {
            var result = new RawRational[values.Length];
            for (var i = 0; i < values.Length; i++)
            {
                // Each double is approximated as a fraction, and both its parts must fit in
                // 0..UInt32.MaxValue to be stored.
                var rational = RationalApproximation.ToFraction(values[i]);
                if (rational.GetNumerator() >= 0 && rational.GetNumerator() <= UInt32.MaxValue && 
                    rational.GetDenominator() >= 0 && rational.GetDenominator() <= UInt32.MaxValue)
                {
                    result[i] = new RawRational((uint)rational.GetNumerator(), (uint)rational.GetDenominator());
                }
                else
                {
                    // A single fraction that fails the range check makes the whole result null.
                    return null;
                }
            }
            // The property value keeps the caller's doubles rather than the quotients of the
            // approximated fractions.
            return new RawRationalTag(tagId, result, new PropertyValue(values));
        }

        public override bool Equals(object obj)
        {
            var thisValue = (obj as RawRationalTag)?.GetStoredValue() as RawRational[];
            var thatValue = GetStoredValue() as RawRational[];
            if (thisValue == null ||
                thatValue == null)
                return false;
            if (thisValue.Length != thatValue.Length)
                return false;
            // Two elements match when both or neither quotient is NaN and the quotients differ by
            // at most 0.1, so 1/3 and 3/10 (0.333 against 0.3) compare equal. Two NaN quotients
            // also match, because Abs(NaN) > 0.1 is false.
            for (var i = 0; i < thisValue.Length; i++)
                if (double.IsNaN(thatValue[i].Value) != double.IsNaN(thisValue[i].Value) ||
                    Math.Abs(thatValue[i].Value - thisValue[i].Value) > 0.1)
                    return false;
            return true;
        }
    }
}
