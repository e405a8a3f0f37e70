/*
 * Reads an elliptic arc's height, end point, centre and three coefficients from directory data and
 * turns the arc into Bezier curves for drawing. CreateDrawables uses only the fields that
 * WriteValue fills, so WriteValue must run first.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

/// <summary>
/// Entity drawn as an elliptic arc
/// </summary>
internal sealed class RationalSurfaceEntity : ContentBlock, lku, IIgesDrawableSource, DrawableBase
{
    private Point3D startPoint;
    private Point3D center;
    private Point3D endPoint;
    private double aRad;
    private double bRad;

    /// <summary>
    /// Gets curves for drawing
    /// </summary>
    public IIgesDrawable[] CreateDrawables(IDrawableProperties props)
    {
        // BuildArcPatches returns point arrays. Each array becomes one BezierCurve, and all curves
        // share the same props.
        Point3D[][] patches = CurveGeometry2.BuildArcPatches(startPoint, endPoint, center, aRad, bRad);
        List<IIgesDrawable> curves = new List<IIgesDrawable>();
        foreach (Point3D[] p in patches)
        {
            curves.Add(new BezierCurve(props, p));
        }

        return curves.ToArray();
    }

    protected override int ReadValue(ContextScope directoryData, IStringLookup parametersCount)
    {
        // Reports a fixed count of 11 whatever the input.
        return 1 + 1 + 9;
    }

    protected override void WriteValue(ContextScope directoryData)
    {
        // All three points share z from index 7, and the start point keeps x and y at zero.
        var z = byteReader.GetDoubleValue(directoryData, 7);
        startPoint = new Point3D(0, 0, z);

        double x = byteReader.GetDoubleValue(directoryData, 8);
        double y = byteReader.GetDoubleValue(directoryData, 9);
        endPoint = new Point3D(x, y, z);

        x = byteReader.GetDoubleValue(directoryData, 10);
        y = byteReader.GetDoubleValue(directoryData, 11);
        center = new Point3D(x, y, z);
        // The radii come from the coefficients at indices 6, 1 and 3. For example, A=-4, B=1 and
        // C=4 give aRad=sqrt(4)=2 and bRad=sqrt(1)=1.
        double A = byteReader.GetDoubleValue(directoryData, 6);
        double B = byteReader.GetDoubleValue(directoryData, 1);
        double C = byteReader.GetDoubleValue(directoryData, 3);
        aRad = Math.Sqrt(-A / B);
        bRad = Math.Sqrt(-A / C);
    }
}
