/*
 * Reads a rational B-spline from indexed parameters and turns it into Bezier segments for drawing.
 * ReadValue reads the upper index and the degree. WriteValue uses those two fields to size and
 * fill the knots, the weighted control points and the parameter range, so ReadValue must run
 * first. CreateDrawables wraps each segment from CurveGeometry2.BuildCurveSegments in a
 * BezierCurve.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class RationalBSplineCurve
	: ContentBlock
	, aakf 
	, IIgesDrawableSource
	, DrawableBase
{
    private double[] knots;
    private Point3D[] controlPoints;
    private double startParameter;
    private double endParameter;
    private int degree;
    private int upperIndex;

    public IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        // With fewer than two control points the result is null, not an empty array.
        if (controlPoints.Length < 2)
        {
            return null;
        }

        var reslist = new List<IIgesDrawable>();
        var beziers = CurveGeometry2.BuildCurveSegments(knots, controlPoints, startParameter, endParameter, degree);
        for (var i = 0; i < beziers.Length; i++)
        {
            reslist.Add(new BezierCurve(properties, beziers[i]));
        }

        return reslist.ToArray();
    }

    protected override int ReadValue(ContextScope scope, IStringLookup lookup)
    {
        var start = 0;
        upperIndex = lookup.GetIntValue(scope, start + 1);
        degree = lookup.GetIntValue(scope, start + 2);

        var status = lookup.GetIntValue(scope, start + 3);
        // The result equals the index WriteValue reads the end parameter from. For upperIndex 3
        // and degree 2, the result is 13 + 12 + 6 = 31.
        return 13 + 4 * upperIndex + (1 + degree + upperIndex);
    }

    protected override void WriteValue(ContextScope scope)
    {
        controlPoints = new Point3D[upperIndex + 1];
        // There are upperIndex + degree + 2 knots. For upperIndex 3 and degree 2 that gives 7
        // knots, read from indices 7 to 13.
        var knotsCount = 1 + controlPoints.Length + degree;
        knots = new double[knotsCount];
        for (var i = 0; i < knotsCount; i++)
        {
            knots[i] = byteReader.GetDoubleValue(scope, 7 + i);
        }

        for (var i = 0; i < upperIndex + 1; i++)
        {
            // Weights follow the knots directly, at indices 14 to 17 in the example. Coordinates
            // come after the weights as x, y, z triplets, with point i starting at 18 + 3i.
            var weight = byteReader.GetDoubleValue(scope, 8 + knotsCount - 1 + i);
            var x = byteReader.GetDoubleValue(scope, 9 + knotsCount - 1 + upperIndex + (i * 3));
            var y = byteReader.GetDoubleValue(scope, 10 + knotsCount - 1 + upperIndex + (i * 3));
            var z = byteReader.GetDoubleValue(scope, 11 + knotsCount - 1 + upperIndex + (i * 3));

            // The weight is stored as the point's fourth component.
            controlPoints[i] = new Point3D(x, y, z, weight);
        }

        // In the example the start parameter is at index 30 and the end parameter at index 31.
        startParameter = byteReader.GetDoubleValue(scope, 12 + knotsCount - 1 + (upperIndex * 4));
        endParameter = byteReader.GetDoubleValue(scope, 13 + knotsCount - 1 + (upperIndex * 4));
    }
}
