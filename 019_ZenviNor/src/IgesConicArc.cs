/*
 * Reads a conic arc's coefficients and end points from an IGES parameter record and approximates
 * the arc with Bézier drawables. WriteValue must run first, since CreateDrawables uses the fields
 * it fills. Only hyperbolic sign patterns of the coefficients set the semi-axes. The arc is
 * sampled at 19 evenly spaced parameter values and split into six overlapping four-point groups.
 */
using System;

sealed class IgesConicArc : ContentBlock, IIgesElement, IIgesDrawableSource, DrawableBase
{
    private ZenviNor.Primitives.Point3D endPoint;
    private ZenviNor.Primitives.Point3D startPoint;
    private double coefficientA;
    private double coefficientC;
    private double coefficientF;

    public ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] CreateDrawables
                (ZenviNor.FileFormats.Iges.Drawables.IDrawableProperties _properties)
    {
        int i, j;
        double
            X2 = 0, Y2 = 0;
        ZenviNor.Primitives.Point3D[] dp;
        double angle;
        int IndY = 0;
        double y1 = 0, y2 = 0;
        ZenviNor.Primitives.Point3D[][] points;
        ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[] drs;

        bool Changed = false;

        // A·F < 0 with F·C > 0 gives a hyperbola opening along X, with x = X2·sec t and y = Y2·tan
        // t, so t is recovered from y. For example, A=1, C=-1, F=-4 gives X2 = Y2 = 2.
        if (coefficientA * coefficientF < 0)
        {
            if (coefficientF * coefficientC > 0)
            {
                X2 = Math.Sqrt(-coefficientF / coefficientA);
                Y2 = Math.Sqrt(coefficientF / coefficientC);
                y1 = Math.Atan(startPoint.Y / Y2);
                y2 = Math.Atan(endPoint.Y / Y2);
            }
        }

        // Mirror case opening along Y: t comes from x, and Changed swaps sec and tan in the
        // sampling loop.
        if (coefficientA * coefficientF > 0 && coefficientF * coefficientC < 0)
        {
            X2 = Math.Sqrt(coefficientF / coefficientA);
            Y2 = Math.Sqrt(-coefficientF / coefficientC);
            y1 = Math.Atan(startPoint.X / X2);
            y2 = Math.Atan(endPoint.X / X2);
            Changed = true;
        }

        // 18 steps give 19 samples from y1 to y2 inclusive. If neither case matched, every value
        // here is zero and all samples sit at (0, 0, z).
        double phi = (y2 - y1) / 18;
        angle = y1;

        dp = new ZenviNor.Primitives.Point3D[19];

        for (IndY = 0; IndY < 19; IndY++)
        {
            var squar = 1 / Math.Cos(angle);
            var trig = Math.Tan(angle);
            if (Changed)
            {
                var ttt = squar;
                squar = trig;
                trig = ttt;
            }
            dp[IndY] =
                new ZenviNor.Primitives.Point3D(
                X2 * squar, Y2 * trig,
                startPoint.Z);
            angle += phi;
        }

        points = new ZenviNor.Primitives.Point3D[6][];

        for (j = 0; j < 6; j++)
        {
            // Consecutive groups share an end sample (0–3, 3–6, … 15–18), so the six segments join
            // into one chain.
            ZenviNor.Primitives.Point3D[] p = CurveMath2.BuildCurveSegment(dp[j * 3], dp[j * 3 + 1], dp[j * 3 + 2], dp[j * 3 + 3]);
            points[j] = p;
        }


        drs = new ZenviNor.FileFormats.Iges.Drawables.IIgesDrawable[points.Length];

        for (i = 0; i < drs.Length; i++)
        {
            drs[i] = new ZenviNor.FileFormats.Iges.Drawables.BezierCurve(_properties, points[i]);
        }
        return drs;
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        return 11;
    }

    protected override void WriteValue(ContextScope scope)
    {
        double z, x, y;
        // Z comes from parameter 7 and is shared by both end points; parameters 1, 3 and 6 hold
        // the A, C and F coefficients.
        z = byteReader.GetDoubleValue(scope, 7);
        x = byteReader.GetDoubleValue(scope, 8);
        y = byteReader.GetDoubleValue(scope, 9);
        startPoint = new ZenviNor.Primitives.Point3D(x, y, z);
        x = byteReader.GetDoubleValue(scope, 10);
        y = byteReader.GetDoubleValue(scope, 11);
        endPoint = new ZenviNor.Primitives.Point3D(x, y, z);
        coefficientA = byteReader.GetDoubleValue(scope, 1);
        coefficientC = byteReader.GetDoubleValue(scope, 3);
        coefficientF = byteReader.GetDoubleValue(scope, 6);
    }
}
