/*
 * Holds a TIFF signed-rational array tag: Create turns doubles into fractions of two ints, and
 * GetValue maps such an array back to doubles through the TiffSRational conversion.
 */
using GalnoRas.Metadata.Common;
using System;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Formats.Image
{
    /// <summary>
    /// Represents the TIFF tag with type <see cref="TiffTagType.SRational"/>.
    /// </summary>
    [ComVisible(false)]
    public sealed class TiffSRationalTag : TiffArrayTag<TiffSRational>
    {
        private static PropertyValue GetValue(TiffSRational[] values)
        {
            return new PropertyValue(Array.ConvertAll(values, s => (double)s));
        }

        internal static TiffSRationalTag Create(TiffTagID tagID, double[] values)
        {
            TiffSRational[] result = new TiffSRational[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                RationalApproximation.Fraction s = RationalApproximation.ToFraction(values[i]);
                // Both parts must fit in int; e.g. a numerator of 3,000,000,000 exceeds
                // int.MaxValue 2,147,483,647, so the whole tag is rejected with null rather than
                // truncated.
                if (s.GetNumerator() >= int.MinValue && s.GetNumerator() <= int.MaxValue && s.GetDenominator() >= int.MinValue && s.GetDenominator() <= int.MaxValue)
                {
                    result[i] = new TiffSRational((int)s.GetNumerator(), (int)s.GetDenominator());
                }
                else
                {
                    return null;
                }
            }
            // The descriptor keeps the caller's original doubles, not the approximated fractions.
            return new TiffSRationalTag(tagID, result, new PropertyValue(values));
        }
    }
}
