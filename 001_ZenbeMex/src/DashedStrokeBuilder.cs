/*
 * Splits a stroked path into separate dash shapes following a dash pattern, and adds each dash
 * shape to a list the caller supplies. Build stores the pattern and stroke, then hands the builder
 * to the source path's aegy as an IAcceptanceRule. CanAccept records whether the current figure is
 * closed. CanHandle then measures cumulative distances along the shape's points and walks the
 * pattern along that length, emitting a shape for each even-indexed entry. It clears its per-shape
 * state afterwards. GetDashPoints and GetPointAt find positions at a distance by interpolating
 * between vertices through OffsetPoint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

internal sealed class DashedStrokeBuilder : IAcceptanceRule
{
    /// <summary>
    /// Copy of the shape's points; when the figure is closed, the first point is appended again so
    /// the closing edge is measured.
    /// </summary>
    private PointF[] sourcePoints;
    /// <summary>
    /// Cumulative distance to each entry of sourcePoints, starting at 0.
    /// </summary>
    private double[] sourceDistance;
    /// <summary>
    /// ComputeDistances adds to this total, so Reset must zero it before the next shape or lengths
    /// would carry over.
    /// </summary>
    private double totalLength;
    private DashStyle dashStyle;
    private DashCap dashCap;
    private float[] dashPattern;
    private IList<DrawingShape> shapes;
    private bool isClosed;
    /// <summary>
    /// Stroke whose ceea value scales every pattern entry and sizes round dots.
    /// </summary>
    private NodeWriter2 stroke;

    public DashedStrokeBuilder()
    {
    }

    public static void Build(IList<DrawingShape> shapes, DrawingShape source, DashStyle dashStyle, DashCap dashCap, float[] dashPattern)
    {
        DashedStrokeBuilder builder = new DashedStrokeBuilder();
        builder.Initialize(shapes, source, dashStyle, dashCap, dashPattern);
    }

    private void Initialize(IList<DrawingShape> shapes, DrawingShape source, DashStyle dashStyle, DashCap dashCap, float[] dashPattern)
    {
        this.dashStyle = dashStyle;
        this.dashCap = dashCap;
        this.dashPattern = dashPattern;
        // Falls back to a new NodeWriter2 when the source has no stroke, so CanHandle can read
        // ceea without a null check.
        stroke = source.dbyc() != null ? source.dbyc() : new NodeWriter2(ColorValue2.dibz);
        this.shapes = shapes;
        // Runs after every field is set, because the IAcceptanceRule callbacks read dashPattern,
        // dashCap, stroke and shapes.
        source.dbye().aegy(this);
    }

    bool IAcceptanceRule.CanAccept(PathFigure figure)
    {
        // Kept for the following CanHandle call, where ComputeDistances uses it to decide whether
        // to add the closing edge.
        isClosed = figure.copl();
        return true;
    }

    bool IAcceptanceRule.CanDecline(PathFigure figure)
    {
        return true;
    }

    bool IAcceptanceRule.CanHandle(PathShape3 shape)
    {
        // Fills sourcePoints, sourceDistance and totalLength for this shape.
        ComputeDistances(shape.dwdj());
        DrawingShape dashShape;
        double dashEnd;
        int patternIndex;
        double dashStart = 0d;

        dashEnd = 0d;
        patternIndex = 0;
        float patternLength = 0f;
        foreach (float entry in dashPattern)
        {
            patternLength += entry;
        }
        // The product check stops the loop when the pattern sums to zero or ceea is zero, since
        // dashEnd would then never advance. Example: ceea 2, pattern {3,1}, totalLength 10 gives
        // dash 0–6, gap 6–8, then dash 8–10 (clamped from 14), and the loop ends.
        while (dashEnd < totalLength && stroke.ceea() * patternLength > 0f)
        {
            PathFigure figure;
            float dashLength = stroke.ceea() * dashPattern[patternIndex];

            dashEnd = dashStart + dashLength;
            if (dashEnd > totalLength)
            {
                dashEnd = totalLength;
            }
            // Even indexes are dashes and odd indexes are gaps; a gap only moves dashStart
            // forward.
            if (patternIndex % 2 == 0)
            {
                figure = new PathFigure();
                if (dashCap == DashCap.Round && dashStyle == DashStyle.Dot)
                {
                    // Round-cap dots become ceea-by-ceea ellipses centred at distance dashStart +
                    // ceea; dashEnd is not used.
                    figure = CreateEllipseFigure(new SizeF(stroke.ceea(), stroke.ceea()), GetPointAt(dashStart + stroke.ceea()));
                }
                else
                {
                    if (dashCap != DashCap.Flat)
                    {
                        // Any cap other than Flat, apart from round dots, ends the loop, so no
                        // further dashes are added for this shape.
                        break;
                    }
                    PointList2 dashPoints = GetDashPoints(dashStart, dashEnd);
                    figure.copk().Add(new PathShape3(dashPoints, false));
                }
                dashShape = new DrawingShape();
                dashShape.dbyc(stroke);
                dashShape.dbyc(stroke.ceee());
                dashShape.dbye().aeha().Add(figure);
                dashShape = ShapeFactory3.evfl(dashShape, false);
                if (dashCap == DashCap.Flat)
                {
                    dashShape = PathSegmentHelper.bban(dashShape);
                }
                shapes.Add(dashShape);
            }
            dashStart = dashEnd;
            // Wraps to the first entry so the pattern repeats along the path.
            if (patternIndex == (dashPattern.Length - 1))
            {
                patternIndex = 0;
            }
            else
            {
                patternIndex++;
            }
        }

        // Clears per-shape state, including the totalLength that ComputeDistances accumulates
        // into.
        Reset();
        return true;
    }

    bool IAcceptanceRule.CanProcess(BezierSegment2 segment)
    {
        return true;
    }

    private static PathFigure CreateEllipseFigure(SizeF size, PointF center)
    {
        ArcGeometry arc = new ArcGeometry();
        arc.dubk(0d);
        arc.dubo(360d);
        arc.dubh(size);
        // The top-left corner is center minus half the size, so the arc's box is centred on
        // center.
        arc.dubh(new PointF(center.X - size.Width / 2f, center.Y - size.Height / 2f));
        ArcData arcData = arc.dubj();
        PathFigure figure = new PathFigure();
        figure.coph(true);
        int segmentIndex;

        for (segmentIndex = 0; segmentIndex < arcData.dmbe(); segmentIndex++)
        {
            figure.copk().Add(new BezierSegment2(arcData, segmentIndex));
        }
        return figure;
    }

    private void ComputeDistances(PointList2 pathPoints)
    {
        sourcePoints = isClosed ?
            new PointF[(pathPoints.Count()) + 1] :
            new PointF[pathPoints.Count()];
        pathPoints.CopyTo(sourcePoints, 0);
        if (isClosed)
        {
            sourcePoints[sourcePoints.Length - 1] = sourcePoints[0];
        }

        sourceDistance = new double[sourcePoints.Length];
        sourceDistance[0] = 0;
        int pointIndex;

        // For a closed figure the last pass wraps nextIndex to 0 to measure the closing edge; an
        // open figure stops one pass earlier. Example: an open figure with evjc values 3 and 4
        // between its points gives sourceDistance {0, 3, 7} and totalLength 7.
        for (pointIndex = 1; pointIndex <= pathPoints.Count(); pointIndex++)
        {
            if (!isClosed && pointIndex == pathPoints.Count())
            {
                break;
            }
            int nextIndex = (pointIndex == pathPoints.Count()) ? 0 : pointIndex;
            int previousIndex = pointIndex - 1;
            totalLength += GeometryHelper3.evjc(pathPoints[previousIndex], pathPoints[nextIndex]);
            sourceDistance[pointIndex] = totalLength;
        }
    }

    /// <summary>
    /// Returns the point at distance strokeLength, every vertex lying strictly between strokeLength
    /// and dashLength, then the point at dashLength. The first pass finds the start point, and the
    /// second finds the end point while collecting the vertices in between.
    /// </summary>
    private PointList2 GetDashPoints(double strokeLength, double dashLength)
    {
        PointList2 offsetCoordinates = new PointList2();
        double pointsDistance = 0;
        PointF end = sourcePoints[0];
        PointF start = end;
        bool firstPass = false;
        for (int idx = 0; idx < 2; idx ++)
        {
            double length = firstPass ? dashLength : strokeLength;
            for (int coordsIdx = 0; coordsIdx < sourcePoints.Length; coordsIdx++)
            {
                // Each pass stops at the first vertex whose cumulative distance reaches length. An
                // exact hit uses that vertex; otherwise the point is interpolated between it and
                // the previous vertex.
                if (length > sourceDistance[coordsIdx])
                {
                    if (firstPass && strokeLength < sourceDistance[coordsIdx])
                    {
                        offsetCoordinates.Add(sourcePoints[coordsIdx]);
                    }
                }
                else if (length == sourceDistance[coordsIdx])
                {
                    end = sourcePoints[coordsIdx];
                    start = end;
                    pointsDistance = sourceDistance[coordsIdx];
                    break;
                }
                else
                {
                    end = sourcePoints[coordsIdx];
                    start = sourcePoints[coordsIdx - 1];
                    pointsDistance = sourceDistance[coordsIdx];
                    break;
                }
            }
            // pointsDistance - length is how far back from end the wanted point lies; it is 0 on
            // an exact hit.
            PointF offsetCoordinate = OffsetPoint(start, end, pointsDistance - length);
            offsetCoordinates.Add(offsetCoordinate);
            firstPass = true;
        }
        return offsetCoordinates;
    }

    private void Reset()
    {
        sourcePoints = null;
        sourceDistance = null;
        totalLength = 0;
    }

    private PointF GetPointAt(double distance)
    {
        double pointDistance = 0d;
        // start and end both stay at the last point when no vertex reaches distance.
        PointF end = sourcePoints[sourcePoints.Length - 1];
        PointF start = end;

        for (int n = 0; n < sourcePoints.Length; ++n)
        {
            if (distance > sourceDistance[n])
                continue;

            if (distance == sourceDistance[n])
            {
                end = sourcePoints[n];
                start = sourcePoints[n];
                pointDistance = sourceDistance[n];
                break;
            }

            end = sourcePoints[n];
            start = sourcePoints[n - 1];
            pointDistance = sourceDistance[n];
            break;
        }

        return OffsetPoint(start, end, pointDistance - distance);
    }

    private static PointF OffsetPoint(PointF start, PointF end, double offset)
    {
        if (GeometryHelper3.evje(end, start))
            return end;

        LineSegment3 segment = new LineSegment3(start, end);
        PointF[] result = new PointF[1];
        // The sign of the Y change, or of the X change for a horizontal segment, sets the sign of
        // the distance passed to dbkb. For example, start (0,0) and end (3,0) give direction 1, so
        // -offset is passed.
        int direction = Math.Sign(end.Y - start.Y);
        direction = ((direction == 0) ? Math.Sign(end.X - start.X) : direction);
        segment.dbkb(end, -direction * (float)offset, result);
        return result[0];
    }
}
