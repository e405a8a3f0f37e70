/*
 * Computes the PNG Paeth predictor for one byte from its left, above and upper-left neighbours.
 */
using System;

internal sealed class PaethFilter
{
    public static byte PaethPredict(byte left, byte above, byte upperLeft)
    {
        int estimate = left + above - upperLeft;
        int distanceLeft = Math.Abs(estimate - left);
        int distanceAbove = Math.Abs(estimate - above);
        int distanceUpperLeft = Math.Abs(estimate - upperLeft);
        // Ties go to left, then above: left 10, above 20, upper-left 15 give estimate 15,
        // distances 5, 5, 0, so upper-left is returned.
        if (distanceLeft <= distanceAbove && distanceLeft <= distanceUpperLeft)
        {
            return left;
        }
        if (distanceAbove > distanceUpperLeft)
        {
            return upperLeft;
        }
        return above;
    }
}
