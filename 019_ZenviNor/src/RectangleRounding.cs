/*
 * Converts a point-based size to whole pixels per coordinate; Math.Round rounds halves to even, so
 * 2.5 pixels becomes 2.
 */
using System;

internal static class RectangleRounding
{
    public static FloatPoint RoundSize(FloatPoint point)
    {
        return new FloatPoint(RoundToPixels(point.GetX()), RoundToPixels(point.GetY()));
    }

    private static float RoundToPixels(float value)
    {
        return (float)System.Math.Round(UnitConverter3.PointsToPixels(value));
    }
}
