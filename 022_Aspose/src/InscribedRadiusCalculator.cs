/*
 * Measures from the center to the edge of a width-by-height box along the angle, scales by percent
 * and subtracts half a unit: 200 by 100 at 0 degrees and 50 percent gives 100*0.5-0.5 = 49.5.
 */
using System;

internal static class InscribedRadiusCalculator
{
    internal static double ComputeInscribedRadius(int width, int height, double angleDegrees, double scalePercent)
    {
        var angleRadians = angleDegrees*Math.PI/180d;
        var cos = Math.Abs(Math.Cos(angleRadians));
        var sin = Math.Abs(Math.Sin(angleRadians));
        var horizontalRadius = cos > 1E-09 ? width/2.0/cos : double.PositiveInfinity;
        var verticalRadius = sin > 1E-09 ? height/2.0/sin : double.PositiveInfinity;
        double radius = Math.Min(horizontalRadius, verticalRadius);
        if (double.IsInfinity(radius))
        {
            radius = Math.Max(width, height)/2.0;
        }

        radius *= Math.Max(1E-09, scalePercent/100.0);
        return Math.Max(1E-09, radius - 0.5);
    }
}
