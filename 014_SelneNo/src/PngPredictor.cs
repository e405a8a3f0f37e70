/*
 * Implements the PNG Paeth predictor: it estimates left + above - upperLeft in int arithmetic and
 * returns the closest neighbour, preferring left, then above, on ties.
 */
using System;

internal sealed class PngPredictor
{
    public static byte PaethPredict(byte left, byte above, byte upperLeft)
    {
        // Example: left 10, above 20, upperLeft 15 gives estimate 15 and distances 5, 5 and 0, so
        // upperLeft is returned.
        int estimate = left + above - upperLeft;
        int leftDistance = Math.Abs(estimate - left);
        int aboveDistance = Math.Abs(estimate - above);
        int upperLeftDistance = Math.Abs(estimate - upperLeft);
        if (leftDistance <= aboveDistance && leftDistance <= upperLeftDistance)
        {
            return left;
        }
        if (aboveDistance > upperLeftDistance)
        {
            return upperLeft;
        }
        return above;
    }
}
