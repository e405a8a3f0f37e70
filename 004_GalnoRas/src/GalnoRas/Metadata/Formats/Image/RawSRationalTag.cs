/*
 * Holds an array of signed rationals as a raw SRational tag, alongside a PropertyValue of their
 * decimal values. Create builds one from doubles through RationalApproximation.ToFraction. If any
 * numerator or denominator falls outside the int range, Create returns null instead of a tag.
 * Equals compares the stored arrays element by element on Value, within a tolerance.
 */
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image;

using System;
using System.Runtime.InteropServices;
using GalnoRas.Metadata.Formats.Raw;

[ComVisible(false)]
public sealed partial class RawSRationalTag : Raw.Tag.RawArrayTag<RawSRational>
{
    /// <summary>
    /// The property value is computed from the rationals, so it holds each Value, not
    /// numerator/denominator pairs.
    /// </summary>
    internal RawSRationalTag(uint tagId, RawSRational[] values)
        : this(tagId, values, ToValue(values))
    {
    }

    internal RawSRationalTag(uint tagId, RawSRational[] values, PropertyValue value)
        : base(tagId, RawTagType.SRational, value, values)
    {
    }

    private static PropertyValue ToValue(RawSRational[] value)
    {
        return new PropertyValue(Array.ConvertAll(value, v => v.Value));
    }

    internal static RawSRationalTag Create(uint id, double[] value)
    {
        RawSRational[] rationals = new RawSRational[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            RationalApproximation.Fraction rational = RationalApproximation.ToFraction(value[i]);
            if (rational.GetNumerator() >= int.MinValue && rational.GetNumerator() <= int.MaxValue &&
                rational.GetDenominator() >= int.MinValue && rational.GetDenominator() <= int.MaxValue)
            {
                rationals[i] = new RawSRational((int)rational.GetNumerator(), (int)rational.GetDenominator());
            }
            else
            {
                // One unrepresentable element discards the whole array; callers get null, never a
                // partially filled tag.
                return null;
            }
        }
        // The property value keeps the caller's exact doubles, while the stored rationals are
        // approximations that may differ slightly.
        return new RawSRationalTag(id, rationals, new PropertyValue(value));
    }

    public override bool Equals(object obj)
    {
        RawSRational[] a = (obj as RawSRationalTag)?.GetStoredValue() as RawSRational[];
        RawSRational[] b = this.GetStoredValue() as RawSRational[];
        if ((a == null) || (b == null))
        {
            return false;
        }
        if (a.Length != b.Length)
        {
            return false;
        }
        for (int i = 0; i < a.Length; i++)
        {
            // A NaN matches only another NaN, because NaN minus NaN fails the > test. Values
            // within 0.001 match, e.g. 1/3 and 333/1000 differ by about 0.00033.
            if (double.IsNaN(a[i].Value) != double.IsNaN(b[i].Value) ||
                Math.Abs(a[i].Value - b[i].Value) > 0.001)
            {
                return false;
            }
        }
        return true;
    }
}
