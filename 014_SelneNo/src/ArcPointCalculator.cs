/*
 * Computes the integer pixel endpoints of an elliptical arc from the ellipse's bounding rectangle
 * and a start and sweep angle given in degrees.
 */
using System;
using SelneNo;

internal static class ArcPointCalculator
{
    public static void ComputeArcPoints(Rectangle source, float startAngle, float sweepAngle, out Point sStart, out Point sEnd)
    {
        // A sweep that is a whole multiple of 360, zero included, returns the rectangle's top-left
        // corner for both points and computes nothing.
        if (sweepAngle % 360f == 0.0f)
        {
            var item = source.Location;
            sStart = item;
            sEnd = item;
            return;
        }

        var radiusX = source.Width/2.0;
        var radiusY = source.Height/2.0;
        var startRadians = (startAngle * System.Math.PI) / 180.0;
        var endRadians = ((startAngle + sweepAngle) * System.Math.PI) / 180.0;
        var centerX = source.Left + radiusX;
        var centerY = source.Top + radiusY;

        // For a 100x50 rectangle at the origin, start 0 and sweep 90 give radii 50 and 25, centre
        // (50,25), start (100,25) and end (50,50); positive angles move toward larger Y.
        sStart = new Point((int)System.Math.Round(radiusX * System.Math.Cos(startRadians) + centerX), (int)System.Math.Round(radiusY * System.Math.Sin(startRadians) + centerY));
        sEnd = new Point(
            (int)System.Math.Round(radiusX * System.Math.Cos(endRadians) + centerX), (int)System.Math.Round(radiusY * System.Math.Sin(endRadians) + centerY));
    }
}
