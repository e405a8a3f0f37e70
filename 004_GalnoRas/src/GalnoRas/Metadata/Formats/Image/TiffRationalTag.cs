/*
 * Builds TIFF Rational tags from doubles. Each value is approximated as a fraction and kept only
 * if both its numerator and denominator fit in uint. ToValue maps stored rationals back to their
 * decimal values.
 */
using GalnoRas.Metadata.Common;

namespace GalnoRas.Metadata.Formats.Image;

using System;
using System.Runtime.InteropServices;

[ComVisible(false)]
public sealed partial class TiffRationalTag : TiffArrayTag<TiffRational>
{
    private static PropertyValue ToValue(TiffRational[] value)
    {
        return new PropertyValue(Array.ConvertAll(value, v => v.Value));
    }

    internal static TiffRationalTag Create(TiffTagID id, double[] value)
    {
        TiffRational[] rationals = new TiffRational[value.Length];
        for (int i = 0; i < value.Length; i++)
        {
            RationalApproximation.Fraction rational = RationalApproximation.ToFraction(value[i]);
            // A fraction part below zero or above uint.MaxValue fails here, so the whole Create
            // call returns null.
            if (rational.GetNumerator() >= uint.MinValue && rational.GetNumerator() <= uint.MaxValue &&
                rational.GetDenominator() >= uint.MinValue && rational.GetDenominator() <= uint.MaxValue)
            {
                rationals[i] = new TiffRational((uint)rational.GetNumerator(), (uint)rational.GetDenominator());
            }
            else
            {
                return null;
            }
        }
        // The caller's exact doubles become the property value, while the stored rationals are
        // only approximations.
        return new TiffRationalTag(id, rationals, new PropertyValue(value));
    }
}
