/*
 * Converts the contours of a text frame shape into a flat list of path commands plus rounded
 * coordinate pairs. The constructor runs the whole walk: it visits each drawing shape's path, and
 * the acceptance callbacks append MoveTo, LineTo, CurveTo and Close segments while AddPoint pushes
 * rounded X and Y values. VisitShapeNode ends each shape with an End segment. The results are then
 * fixed as arrays that GetSegments and GetCurves return; a shape whose drawing is not a
 * TextFrameShape yields two empty arrays.
 */
using System.Collections.Generic;
using System.Drawing;
using ZenbeMex.Drawing;

internal sealed class ShapePathBuilder2 : INodeVisitor2, IAcceptanceRule
{
    private readonly Shape shape;
    private readonly ShapeOptions shapeOptions;
    private bool isFigureStart;
    private readonly PathSegment3[] segments;
    private readonly CoordinatePair[] coordinates;

    private readonly List<PathSegment3> segmentList = new List<PathSegment3>();
    private readonly List<BorderLine2> valueList = new List<BorderLine2>();

    internal ShapePathBuilder2(Shape shape, ShapeOptions shapeOptions)
    {
        this.shape = shape;
        this.shapeOptions = shapeOptions;

        BuildPath();

        segments = segmentList.ToArray();

        // AddPoint always adds X and then Y, so the list length is even and each pair of entries
        // becomes one coordinate.
        coordinates = new CoordinatePair[valueList.Count / 2];

        for (int i = 0; i < valueList.Count / 2; i++)
            coordinates[i] = new CoordinatePair(valueList[2 * i], valueList[2 * i + 1]);
    }

    private void BuildPath()
    {
        TextFrameShape frame = shape.GetDrawing() as TextFrameShape;

        if (frame == null)
            return;

        ShapeVisitorHost.BuildContours(frame.Run(), shapeOptions).Accept(this);
    }

    public override void VisitShapeNode(DrawingShape node)
    {
        node.GetPath().Accept(this);

        segmentList.Add(new PathSegment3(PathCommand.End, 0));
    }

    bool IAcceptanceRule.CanAccept(PathFigure figure)
    {
        // Marks that the next point seen opens a figure and must be a MoveTo.
        isFigureStart = true;
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure figure)
    {
        if (figure.IsClosed())
        {
            // Close is appended only for closed figures; End is appended separately once the
            // node's whole path has been visited.
            segmentList.Add(new PathSegment3(PathCommand.Close, 1));
        }

        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 path)
    {
        if (path.GetPoints().GetCount() <= 0)
            return true;

        // The first point of a figure becomes a MoveTo and each later point a LineTo; in a
        // polyline that continues a figure, point 0 is also a LineTo. Example: a closed
        // three-point figure gives MoveTo, LineTo, LineTo, Close, End with three coordinates.
        for (int i = 0; i < path.GetPoints().GetCount(); i++)
        {
            if (isFigureStart)
            {
                MoveTo(path.GetPoints()[0]);
                isFigureStart = false;
            }
            else
            {
                LineTo(path.GetPoints()[i]);
            }
        }

        return true;
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
    {
        // A curve's start point either opens the figure or is joined by a line. Its two control
        // points and its end point then follow as one CurveTo with three coordinates.
        if (isFigureStart)
        {
            MoveTo(segment.GetStartPoint());
            isFigureStart = false;
        }
        else
        {
            LineTo(segment.GetStartPoint());
        }

        PointF[] points = new PointF[3];
        points[0] = segment.GetFirstControlPoint();
        points[1] = segment.GetSecondControlPoint();
        points[2] = segment.GetEndPoint();
        CurveTo(points);
        return true;
    }

    private void MoveTo(PointF point)
    {
        segmentList.Add(new PathSegment3(PathCommand.MoveTo, 0));
        AddPoint(point);
    }

    private void LineTo(PointF point)
    {
        segmentList.Add(new PathSegment3(PathCommand.LineTo, 1));
        AddPoint(point);
    }

    private void CurveTo(PointF[] points)
    {
        segmentList.Add(new PathSegment3(PathCommand.CurveTo, 1));
        foreach (PointF point in points)
        {
            AddPoint(point);
        }
    }

    private void AddPoint(PointF value)
    {
        valueList.Add(new BorderLine2(MathUtil.Round(value.X)));
        valueList.Add(new BorderLine2(MathUtil.Round(value.Y)));
    }

    internal PathSegment3[] GetSegments()
    {
        return segments;
    }

    internal CoordinatePair[] GetCurves()
    {
        return coordinates;
    }
}
