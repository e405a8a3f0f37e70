/*
 * Turns a drawing shape into a list of simplified point contours. Smooth uses a fresh instance per
 * call because the fields hold per-run state. Build first reduces the shape to an outline based on
 * its stroke, then visits its figures through the IAcceptanceRule callbacks. CanAccept starts new
 * point and curve-index lists for a figure, and CanHandle and CanProcess append points. CanDecline
 * simplifies the lists and adds them as one contour, so CanAccept must come before the others for
 * each figure.
 */
using System.Drawing;

internal sealed class PathSmoother : IAcceptanceRule
{
    private IntList curveIndices;
    private Contour2 points;
    private ContourList contours;
    private readonly ObjectCopier copier = new ObjectCopier();

    public PathSmoother() { }

    internal static ContourList Smooth(DrawingShape oWrongdraing)
    {
        PathSmoother smoother = new PathSmoother();
        return smoother.Build(oWrongdraing);
    }

    bool IAcceptanceRule.CanAccept(PathFigure figure)
    {
        points = new Contour2();
        curveIndices = new IntList();

        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure figure)
    {
        Simplify();
        contours.Add(points);

        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 point)
    {
        points.Add(point.GetPoint());
        return true;
    }

    /// <summary>
    /// Each curve adds both control points and records the second one's index; only the final end
    /// point is added, so end points between curves are left out. Starting from 1 point, two curves
    /// fill indices 1 to 4, record 2 and 4, and put the end point at 5.
    /// </summary>
    bool IAcceptanceRule.CanProcess(BezierSegment2 cubicBezierTo)
    {
        BezierPointList bezierPoints = cubicBezierTo.GetPoints();
        for (int i = 0; i < bezierPoints.Count(); i++)
        {
            points.Add(bezierPoints.GetControlPoint1(i));
            points.Add(bezierPoints.GetControlPoint2(i));
            curveIndices.Add(points.Count() - 1);
        }

        // Because this end point follows the last recorded control point, idx+1 in
        // FindFlatControlPoints always exists.
        points.Add(bezierPoints.GetEndPoint(bezierPoints.Count() - 1));
        return true;
    }

    private ContourList Build(DrawingShape oWrongdraing)
    {
        contours = new ContourList();

        DrawingShape oTransformedShape = PrepareOutline(oWrongdraing);
        // A shape whose stroke fill and own fill are both absent or fully transparent yields one
        // empty contour, and its figures are never visited.
        if (!HasVisibleFill(oTransformedShape))
        {
            return new ContourList(new Contour2());
        }

        oTransformedShape.GetFigures().Accept(this);

        // The input shape's transform, not the prepared outline's, is added when set, and the true
        // flag always follows on this path.
        if (oWrongdraing.GetTransform() != null)
        {
            contours.Add(oWrongdraing.GetTransform());
        }

        contours.Add(true);

        return contours;
    }

    private DrawingShape PrepareOutline(DrawingShape oWrongdraing)
    {
        // Without a stroke, the shape is used unchanged.
        if (oWrongdraing.GetStroke() == null)
        {
            return oWrongdraing;
        }

        // The copy gets a black stroke of width 1 for building outlines; the original width is
        // read separately below.
        DrawingShape stroked = copier.CopyWithOptions(oWrongdraing, false, false);
        stroked.SetStroke(new NodeWriter2(ColorValue2.Black));
        stroked.GetStroke().SetWidth(1f);

        bool bHasTextbox = oWrongdraing.GetFill() != null || oWrongdraing.GetFigures().HasTextFigure();

        // A zero stroke width counts as 0.75 for the inner offset, which puts the inner outline
        // 0.375 inside; a width of 2 puts it 1 inside.
        float fLineWidth = oWrongdraing.GetStroke().GetWidth() == 0f ? 0.75f : oWrongdraing.GetStroke().GetWidth();

        // Shapes with a fill or a text figure keep the stroked copy as is when the width is zero,
        // and get only the inner outline otherwise.
        if (bHasTextbox && oWrongdraing.GetStroke().GetWidth() == 0f)
        {
            return stroked;
        }

        DrawingShape filled = DashedStrokeConverter.CreateDashedOutline(stroked, -fLineWidth * 0.5f);
        if (bHasTextbox)
        {
            return filled;
        }

        // Unfilled shapes merge the inner outline with an outer one at half the original width;
        // for width 0 that outer offset is 0.
        return MergeOutlines(oWrongdraing.GetStroke().GetWidth(), stroked, filled);
    }

    /// <summary>
    /// Builds the outer outline and flattens it. Every outer figure except the last is appended to
    /// oOuterShape, and the last one's segments are inserted in order at the front of oOuterShape's
    /// first figure. With 3 figures, figures 0 and 1 are appended and figure 2 is spliced in, so
    /// oOuterShape needs at least one figure.
    /// </summary>
    private static DrawingShape MergeOutlines(float fLineWidth, DrawingShape oInnerShape, DrawingShape oOuterShape)
    {
        DrawingShape stroked = DashedStrokeConverter.CreateDashedOutline(oInnerShape, fLineWidth * 0.5f);
        stroked = BezierFlattener.Flatten(stroked);

        for (int i = 0; i < stroked.GetFigures().Count(); i++)
        {
            if (i == stroked.GetFigures().Count() - 1)
            {
                PathFigure strokeArr = stroked.GetFigures().GetList()[i];
                PathFigure outerArrLast = oOuterShape.GetFigures().GetList()[0];
                for (int j = 0; j < strokeArr.Count(); j++)
                {
                    outerArrLast.GetSegments().Insert(j, strokeArr.GetSegments()[j]);
                }
            }
            else
            {
                oOuterShape.GetFigures().GetList().Add(stroked.GetFigures().GetList()[i]);
            }
        }

        return oOuterShape;
    }

    private void Simplify()
    {
        // Flat control points are removed first, so the duplicate check sees the reduced list.
        RemoveFlatControlPoints();
        RemoveDuplicatePoints();
    }

    private void RemoveFlatControlPoints()
    {
        IntList oSharpIndices = this.FindFlatControlPoints();
        for (int i = 0; i < oSharpIndices.Count(); i++)
        {
            // Indices are ascending and each removal shifts later points left by one, hence the
            // -i: removing [2, 4] calls RemoveAt(2) and then RemoveAt(3).
            points.RemoveAt(oSharpIndices[i] - i);
        }
    }

    private IntList FindFlatControlPoints()
    {
        IntList oClosedIndices = new IntList();

        for (int i = 0; i < curveIndices.Count(); i++)
        {
            int idx = curveIndices[i];
            if (IsFlat(points[idx - 1].ToPointF(), points[idx].ToPointF(), points[idx + 1].ToPointF(), points.IsClosed()))
            {
                oClosedIndices.Add(idx);
            }
        }
        return oClosedIndices;
    }

    /// <summary>
    /// The first flag is set when point2 is not left of the line from point1 to point3; the second
    /// is set when that line runs toward smaller X. Closed contours count as flat when exactly one
    /// flag is set, open ones when both or neither are, so the same points give opposite answers.
    /// </summary>
    private static bool IsFlat(PointF point1, PointF point2, PointF point3, bool bBazierArc)
    {
        LineSegment3 lineSegmentation = new LineSegment3(point1, point3);

        bool fIsPointToRight = !lineSegmentation.IsLeft(point2);
        bool fIsPointToLeft = point1.X - point3.X > 0;

        if (bBazierArc)
        {
            return fIsPointToRight ^ fIsPointToLeft;
        }

        return (fIsPointToLeft && fIsPointToRight) ||
               (!fIsPointToLeft && !fIsPointToRight);
    }

    private void RemoveDuplicatePoints()
    {
        if (points.Count() < 2)
        {
            return;
        }

        IntList oClosedIndices = new IntList();

        // Starts at 1 and stops before the last point, so neither end is dropped here; each point
        // is compared with its neighbor in the unmodified list.
        for (int i = 1, firstSize = points.Count(); i < firstSize - 1; i++)
        {
            if (GeometryHelper3.AreClose(points[i - 1].ToPointF(), points[i].ToPointF()))
            {
                oClosedIndices.Add(i);
            }
        }

        for (int i = 0; i < oClosedIndices.Count(); i++)
        {
            points.RemoveAt(oClosedIndices[i] - i);
        }

        // A closing point near the first one is dropped, but only while more than 2 points remain.
        if (points.Count() > 2 && GeometryHelper3.AreClose(points[0].ToPointF(), points[points.Count() - 1].ToPointF()))
        {
            points.RemoveAt(points.Count() - 1);
        }
    }

    private static bool HasVisibleFill(DrawingShape oWrongdraing)
    {
        if (oWrongdraing.GetStroke() != null && IsVisible(oWrongdraing.GetStroke().GetFill()))
        {
            return true;
        }

        return IsVisible(oWrongdraing.GetFill());
    }

    private static bool IsVisible(FillSource2 fillFormat)
    {
        // Null counts as invisible, any non-solid fill as visible, and a solid fill as visible
        // only with nonzero alpha.
        if (fillFormat == null)
        {
            return false;
        }

        SolidFill oFill = fillFormat as SolidFill;
        if (oFill == null)
        {
            return true;
        }

        return oFill.GetColor().GetAlpha() != 0;
    }
}
