/*
 * Paeth predictor as used by PNG filtering: the estimate is computed in int, so a byte sum cannot
 * wrap. The neighbor nearest the estimate wins, with ties going to left, then above. For example,
 * 10, 20, 15 gives an estimate of 15 and returns upperLeft.
 */
using System;
using System.Runtime.CompilerServices;

internal static class PngFilter
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static byte PaethPredictor(byte left, byte above, byte upperLeft)
    {
        var estimate = left + above - upperLeft;
        var distanceLeft = Math.Abs(estimate - left);
        var distanceAbove = Math.Abs(estimate - above);
        var distanceUpperLeft = Math.Abs(estimate - upperLeft);
        if (distanceLeft <= distanceAbove && distanceLeft <= distanceUpperLeft)
        {
            return left;
        }

        if (distanceAbove <= distanceUpperLeft)
        {
            return above;
        }

        return upperLeft;
    }
}
