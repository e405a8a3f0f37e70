/*
 * Turns a sequence of knot points into a smooth piecewise cubic curve. ComputeControlPoints
 * derives two control points for each gap from tangents scaled by tension, and BuildSegments
 * groups the resulting flat point list into one cubic segment per gap.
 */
using System;

internal sealed class CurveBuilder
{
    public CurveBuilder()
    {
    }

    public static ValueKey[] BuildSegments(Offset[] knots, float tension)
    {
        var segments = new ValueKey[knots.Length - 1];
        var points = ComputeControlPoints(knots, tension);
        var j = 0;
        // Each segment's end point is the next segment's start, so the stride is 3. With 3 knots
        // the path has 7 points, i takes the values 0 and 3, and 2 segments are filled.
        for (var i = 0; i < points.Length - 3; i += 3)
        {
            segments[j++] = new CubicSegment(points[i], points[i + 1], points[i + 2], points[i + 3]);
        }

        return segments;
    }

    public static Offset[] ComputeControlPoints(Offset[] knots, float tension)
    {
        if (knots == null)
        {
            throw new ArgumentNullException(ResourceStrings.GetString(-1405626403));
        }

        // End tangents use one-sided differences and inner tangents use central differences; at
        // least two knots are needed, since knots[1] is read.
        var tangents = new Offset[knots.Length];
        var i = knots.Length - 1;
        tangents[0].SetX((knots[1].GetX() - knots[0].GetX()) * tension);
        tangents[0].SetY((knots[1].GetY() - knots[0].GetY()) * tension);
        tangents[i].SetX((knots[i].GetX() - knots[i - 1].GetX()) * tension);
        tangents[i].SetY((knots[i].GetY() - knots[i - 1].GetY()) * tension);
        for (var j = 1; j < i; j++)
        {
            tangents[j].SetX((knots[j + 1].GetX() - knots[j - 1].GetX()) * tension);
            tangents[j].SetY((knots[j + 1].GetY() - knots[j - 1].GetY()) * tension);
        }

        var controlPointsOne = new Offset[i];
        var controlPointsTwo = new Offset[i];
        for (var j = 0; j < i; j++)
        {
            // Control points sit a third of the tangent away from each knot, so the curve leaves
            // and enters every knot along that knot's tangent.
            controlPointsOne[j].SetX(knots[j].GetX() + (tangents[j].GetX() / 3f));
            controlPointsOne[j].SetY(knots[j].GetY() + (tangents[j].GetY() / 3f));

            controlPointsTwo[j].SetX(knots[j + 1].GetX() - (tangents[j + 1].GetX() / 3f));
            controlPointsTwo[j].SetY(knots[j + 1].GetY() - (tangents[j + 1].GetY() / 3f));
        }

        // The layout is knot, first control, second control, repeated for each gap, then the final
        // knot: (n-1)*3+1 points for n knots.
        var path = new Offset[(i * 3) + 1];
        for (var j = 0; j < i; j++)
        {
            path[3 * j] = knots[j];
            path[(3 * j) + 1] = controlPointsOne[j];
            path[(3 * j) + 2] = controlPointsTwo[j];
        }

        path[i * 3] = knots[i];
        return path;
    }
}
