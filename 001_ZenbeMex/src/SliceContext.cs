/*
 * Draws pie slices into a chart context's shape list. DrawSector makes a flat slice.
 * DrawSeriesLabels makes a 3-D slice: it splits the slice into quadrant pieces, inserts two side
 * faces per piece, adds an outer wall for runs of pieces starting in [0, 180), and adds a cap
 * traced along the piece arcs. The three counters let GetGfxPathIndex place side faces at list
 * positions that depend on each piece's quadrant, which changes their drawing order. The static
 * helpers sample slice areas, find a median angle and hit-test points against elliptical sectors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.Drawing.Charts;

internal sealed class SliceContext
{
    private readonly ChartSeries _series;
    private readonly ChartContext4 _context;

    /// <summary>
    /// Counters for GetGfxPathIndex, each a multiple of two. They count side faces inserted through
    /// this instance in the front quadrant, in the back quadrants, and in total.
    /// </summary>
    private int _elementCounter;
    private int _negativeElementCounter;
    private int _maxElements;

    internal SliceContext(ChartSeries series, ChartContext4 context)
    {
        _series = series;
        _context = context;
    }

    /// <summary>
    /// With an empty lastSectorBounds the slice is a wedge closed through the arc centre. Otherwise
    /// it is a band: the arc on bounds, a line to the arc on lastSectorBounds run in reverse, and a
    /// line back to the start.
    /// </summary>
    internal void DrawSector(
        double preSectorAngle, double sectorAngle, RectangleF bounds,
        RectangleF lastSectorBounds, int sectorIndex)
    {
        DrawingShape chartElement = new DrawingShape();
        PathFigure gfxPath = new PathFigure();
        ArcGeometry shape = new ArcGeometry(bounds, preSectorAngle, sectorAngle);
        gfxPath.AddArc(shape);
        if (lastSectorBounds.IsEmpty)
        {
            gfxPath.AddPolyline(new PointF[] { shape.GetEndPoint(), shape.GetCenter(), shape.GetStartPoint() }, false);
        }
        else
        {
            ArcGeometry shape1 = new ArcGeometry(lastSectorBounds,
                (preSectorAngle + sectorAngle), -sectorAngle);
            gfxPath.AddLine(shape.GetEndPoint(), shape1.GetStartPoint());
            gfxPath.AddArc(shape1);
            gfxPath.AddLine(shape1.GetEndPoint(), shape.GetStartPoint());
        }

        gfxPath.SetClosed(true);
        chartElement.GetGeometry().GetFigures().Add(gfxPath);
        AxisLayoutHelper.ApplySeriesStyle(chartElement, _context.GetShapes(), _series.GetDataPoint(sectorIndex),
            this.GetFlatFill(), sectorIndex);
    }

    /// <summary>
    /// startRadius is a vertical offset: the matrix shifts each piece's rectangle by it along y to
    /// get the second arc of that piece. For each quadrant piece, the side faces are inserted, the
    /// wall run is tracked, and the first arc is kept for the cap.
    /// </summary>
    internal void DrawSeriesLabels(float startRadius, double preSectorAngle, double sectorAngle, RectangleF bounds,
        int sectorIndex)
    {
        PointD angle;
        int index;
        PointD[] angles = SplitAngles(new PointD(preSectorAngle, sectorAngle));
        TransformMatrix matrix = new TransformMatrix();
        matrix.Translate(0f, startRadius, MatrixOrder.Prepend);
        double pre, sector;
        ArcGeometry[] isects = new ArcGeometry[angles.Length];
        // NaN means no wall run is open; sector holds the sweep gathered so far.
        pre = double.NaN;
        sector = 0d;
        for (index = 0; index < angles.Length; index++)
        {
            angle = angles[index];
            RectangleF startBounds = SliceContext.ShrinkVertically(bounds, angle.X);
            RectangleF endBounds = matrix.TransformRectangle(startBounds);

            ArcGeometry shape = new ArcGeometry(startBounds, angle.X, angle.Y);
            ArcGeometry shape1 = new ArcGeometry(endBounds, angle.X + angle.Y, -angle.Y);
            this.BuildSectorGeometry(angle, shape, shape1, sectorIndex);
            // Only pieces starting in [0, 180) feed the outer wall. pre keeps the first start of a
            // contiguous run and sector sums its sweeps; a gap emits the run as its own wall.
            if (MathUtil.IsGreaterOrEqual(angle.X, 0d) && (angle.X < 180d))
            {
                // For example, pieces (0, 90) then (90, 30) give 0 + 90 - 90 = 0, so the run grows
                // to start 0 and sweep 120 instead of being emitted.
                if (!double.IsNaN(pre) && !MathUtil.IsZero(pre + sector - angle.X))
                {
                    this.BuildSectorGeometry(bounds, matrix, sectorIndex, pre, sector);
                    pre = double.NaN;
                    sector = 0d;
                }
                sector += angle.Y;
                if (double.IsNaN(pre))
                    pre = angle.X;
            }

            isects[index] = shape;
        }

        // Emits the last open run. When no piece started in [0, 180), pre is still NaN and nothing
        // is drawn.
        this.BuildSectorGeometry(bounds, matrix, sectorIndex, pre, sector);
        // The cap is appended after the walls, so it follows them in the shape list.
        this.BuildSectorGeometry(isects, sectorIndex);
    }

    /// <summary>
    /// Each side face is a quadrilateral that runs from an endpoint of the first arc, through both
    /// centres, to the matching endpoint of the second arc. The faces get opacities 50 and 75, and
    /// their order is swapped for pieces starting in [90, 270).
    /// </summary>
    private void BuildSectorGeometry(PointD angle, ArcGeometry startArc, ArcGeometry endArc, int sectorIndex)
    {
        List<DrawingShape> gfxPaths = new List<DrawingShape>(2);
        DrawingShape gfxPath, gfxPath1;
        PointF[] pointFs = new PointF[] { startArc.GetStartPoint(), startArc.GetCenter(), endArc.GetCenter(), endArc.GetEndPoint() };
        gfxPath = this.BuildGfxPath(pointFs, sectorIndex, 50f);
        PointF[] pointFs1 = new PointF[] { startArc.GetEndPoint(), startArc.GetCenter(), endArc.GetCenter(), endArc.GetStartPoint() };
        gfxPath1 = this.BuildGfxPath(pointFs1, sectorIndex, 75f);
        if (MathUtil.IsGreaterOrEqual(angle.X, 90d) && (angle.X < 270d))
        {
            gfxPaths.Add(gfxPath1);
            gfxPaths.Add(gfxPath);
        }
        else
        {
            gfxPaths.Add(gfxPath);
            gfxPaths.Add(gfxPath1);
        }

        // A zero-sweep piece returns before GetGfxPathIndex runs, so the counters stay unchanged.
        // SplitAngles can produce such a piece.
        if (MathUtil.IsZero(angle.Y))
        {
            return;
        }
        int index = GetGfxPathIndex(angle);
        _context.GetShapes().InsertRange(index, gfxPaths);
    }

    /// <summary>
    /// Picks the insert position for a pair of faces, counting from the start of the context's
    /// shape list, and advances the counters. Pieces in [-90, 90) go at the end of this instance's
    /// inserted block. Pieces in [90, 270) go before every earlier front and back pair, and pieces
    /// from 270 up go before the front pairs. For example, pieces at 0, 180 and 300 get indexes 0,
    /// then 2 - (2 + 0) = 0, then 4 - 2 = 2. A start below -90 matches no branch and inserts at 0.
    /// </summary>
    private int GetGfxPathIndex(PointD angle)
    {
        int indexOffset = 0;
        if (MathUtil.IsGreaterOrEqual(angle.X, -90d) && (angle.X < 90d))
        {
            indexOffset = _maxElements;
            _elementCounter += 2;
        }
        else if (MathUtil.IsGreaterOrEqual(angle.X, 90d) && (angle.X < 270d))
        {
            indexOffset = _maxElements - (_elementCounter + _negativeElementCounter);
            _negativeElementCounter += 2;
        }
        else if (MathUtil.IsGreaterOrEqual(angle.X, 270d))
        {
            indexOffset = _maxElements - _elementCounter;
        }

        _maxElements += 2;
        return indexOffset;
    }

    /// <summary>
    /// FromPoints builds the shape, which is styled with the depth fill. The fill is then replaced
    /// by a copy at the given opacity before the final styling pass.
    /// </summary>
    private DrawingShape BuildGfxPath(PointF[] points, int sectorIndex, float opacity)
    {
        DrawingShape shape = DrawingShape.FromPoints(points, false, true);
        AxisLayoutHelper.ApplySeriesStyle(shape, _series.GetDataPoint(sectorIndex), this.GetDepthFill(), sectorIndex);
        shape.SetFill(SeriesRenderer.ApplyOpacity(shape.GetFill(), opacity));
        AxisLayoutHelper.ApplySeriesStyle(shape);
        return shape;
    }

    /// <summary>
    /// Builds one outer-wall band between the arc on bounds and the same arc shifted by the matrix.
    /// ApplyRotatedFill gets the union of both rectangles so its fill spans the whole band.
    /// </summary>
    private void BuildSectorGeometry(RectangleF bounds, TransformMatrix matrix, int sectorIndex, double startAngle, double sweepAngle)
    {
        if (double.IsNaN(startAngle))
        {
            return;
        }

        RectangleF topBounds = bounds;
        RectangleF bottomBounds = matrix.TransformRectangle(topBounds);
        DrawingShape shape = SliceContext.BuildSectorGeometry(topBounds, bottomBounds, startAngle, sweepAngle);
        AxisLayoutHelper.ApplySeriesStyle(shape, _series.GetDataPoint(sectorIndex), this.GetDepthFill(), sectorIndex);
        shape.SetFill(SeriesRenderer.ApplyRotatedFill(shape.GetFill(), true,
            RectangleF.Union(topBounds, bottomBounds)));
        _context.GetShapes().Add(shape);
    }

    /// <summary>
    /// Goes along the top arc forward and the bottom arc backwards, joined by two lines, so the
    /// closed outline does not cross itself.
    /// </summary>
    private static DrawingShape BuildSectorGeometry(RectangleF topBounds, RectangleF bottomBounds, double startAngle, double sweepAngle)
    {
        ArcGeometry rect = new ArcGeometry(topBounds, startAngle, sweepAngle);
        ArcGeometry rectF = new ArcGeometry(bottomBounds, startAngle + sweepAngle, -sweepAngle);
        DrawingShape shape = new DrawingShape();
        PathFigure figure = new PathFigure();
        figure.AddArc(rect);
        figure.AddLine(rect.GetEndPoint(), rectF.GetStartPoint());
        figure.AddArc(rectF);
        figure.AddLine(rectF.GetEndPoint(), rect.GetStartPoint());
        figure.SetClosed(true);
        shape.GetGeometry().GetFigures().Add(figure);
        return shape;
    }

    /// <summary>
    /// The cap joins the piece arcs in order and closes through the first arc's centre. An empty
    /// array throws at arcs[arcs.Length - 1].
    /// </summary>
    private void BuildSectorGeometry(ArcGeometry[] arcs, int sectorIndex)
    {
        DrawingShape gfxPath = new DrawingShape();
        PathFigure pathShape = new PathFigure();
        pathShape.SetClosed(true);
        gfxPath.GetGeometry().GetFigures().Add(pathShape);

        foreach (ArcGeometry arc in arcs)
        {
            pathShape.AddArc(arc);
        }
        pathShape.AddPolyline(new PointF[] { arcs[arcs.Length - 1].GetEndPoint(), arcs[0].GetCenter(), arcs[0].GetStartPoint() }, false);
        AxisLayoutHelper.ApplySeriesStyle(gfxPath, _series.GetDataPoint(sectorIndex), this.GetDepthFill(), sectorIndex);
        AxisLayoutHelper.ApplySeriesStyle(gfxPath);
        gfxPath.GetStroke().SetLineJoin(LineJoin.Bevel);
        _context.GetShapes().Add(gfxPath);
    }

    /// <summary>
    /// Cuts a sweep at each multiple of 90 so every piece stays in one quadrant. The start is
    /// reduced modulo 360 but the stop is not, and each later piece start is wrapped modulo 360.
    /// For example, start 80 with sweep 200 gives (80,10), (90,90), (180,90), (270,10), and start
    /// 300 with sweep 100 gives (300,60) then (0,40). A stop exactly on a multiple of 90, such as
    /// start 0 with sweep 90, adds a trailing zero-sweep piece (90,0).
    /// </summary>
    private static PointD[] SplitAngles(PointD angle)
    {
        int i;
        double start = angle.X % 360d;
        int first;
        double end;
        double stop = start + angle.Y;
        first = (int)Math.Floor(start / 90d);
        int last = (int)Math.Floor(stop / 90d);
        if (first == last)
        {
            return new PointD[] { new PointD(start, angle.Y) };
        }

        double sector;
        PointD[] intervals = new PointD[last - first + 1];
        sector = start;
        for (i = first; i <= last; i++)
        {
            end = ((i + 1) * 90);
            if (end > stop)
            {
                end = stop;
            }
            intervals[i - first] = new PointD(sector, (end - sector) % 360d);
            sector = end % 360d;
        }

        return intervals;
    }

    /// <summary>
    /// Pieces starting outside [0, 180) have their rectangle trimmed top and bottom by (1 - h/w) *
    /// h / 6. For example, 200x100 gives about 8.33, leaving height 83.33. A square leaves the
    /// rectangle unchanged, and a taller-than-wide rectangle gives a negative value that grows it.
    /// </summary>
    internal static RectangleF ShrinkVertically(RectangleF bounds, double angle)
    {
        if (angle < 0d || MathUtil.IsGreaterOrEqual(angle, 180d))
        {
            const int fraction = 6;
            float coef = (1.0f - (bounds.Height / bounds.Width)) * bounds.Height / fraction;
            return new RectangleF(bounds.X, bounds.Y + coef, bounds.Width, bounds.Height - (coef * 2f));
        }

        return bounds;
    }

    /// <summary>
    /// Approximates 360 one-degree slivers from startAngle, each by the triangle of arc start, arc
    /// end and centre, with the area from Heron's formula.
    /// </summary>
    internal static double[] SampleTriangleAreas(double startAngle, RectangleF bounds)
    {
        const int count = 360;
        double[] areas = new double[count];
        double s, current;
        current = startAngle;
        for (int i = 0; i < count; i++)
        {
            ArcGeometry rect = new ArcGeometry(bounds, current, 1d);
            double a, b, c;
            PointF start = rect.GetStartPoint();
            PointF end = rect.GetEndPoint();
            PointF center = rect.GetCenter();
            a = Math.Sqrt(Math.Pow((double)(end.X - start.X), 2) +
                Math.Pow((double)(end.Y - start.Y), 2));
            b = Math.Sqrt(Math.Pow((double)(end.X - center.X), 2) +
                Math.Pow((double)(end.Y - center.Y), 2));
            c = Math.Sqrt(Math.Pow((double)(center.X - start.X), 2) +
                Math.Pow((double)(center.Y - start.Y), 2));
            s = (a + b + c) / 2;
            areas[i] = Math.Sqrt(s * (s - a) * (s - b) * (s - c));
            current++;
        }

        return areas;
    }

    /// <summary>
    /// Uses the same triangle sampling over one slice. Sweeps of 10 or more use 1-degree steps with
    /// the count rounded up, so 12.5 gives 13 samples and the last runs past the slice. Smaller
    /// sweeps use ten equal steps. A zero sweep returns one zero area.
    /// </summary>
    internal static double[] SampleSliceAreas(double startAngle, double sweepAngle, RectangleF bounds)
    {
        if (MathUtil.IsZero(sweepAngle))
        {
            return new double[1];
        }

        double s;
        double step;
        int count;
        if (MathUtil.IsGreaterOrEqual(sweepAngle, 10d))
        {
            step = 1;
            count = (int)Math.Ceiling(sweepAngle);
        }
        else
        {
            step = sweepAngle / 10;
            count = 10;
        }

        double current;
        double[] areas = new double[count];
        current = startAngle;
        for (int i = 0; i < count; i++)
        {
            ArcGeometry rect = new ArcGeometry(bounds, current, step);
            double a, b, c;
            PointF start = rect.GetStartPoint();
            PointF end = rect.GetEndPoint();
            PointF center = rect.GetCenter();
            a = Math.Sqrt(Math.Pow((double)(end.X - start.X), 2) +
                Math.Pow((double)(end.Y - start.Y), 2));
            b = Math.Sqrt(Math.Pow((double)(end.X - center.X), 2) +
                Math.Pow((double)(end.Y - center.Y), 2));
            c = Math.Sqrt(Math.Pow((double)(center.X - start.X), 2) +
                Math.Pow((double)(center.Y - start.Y), 2));
            s = (a + b + c) / 2;
            areas[i] = Math.Sqrt(s * (s - a) * (s - b) * (s - c));
            current += step;
        }

        return areas;
    }

    /// <summary>
    /// Finds the angle that splits the slice area in half. When width and height are within 1 of
    /// each other, it uses the plain mid-angle. Otherwise it adds sampled areas until half the
    /// total is reached, then maps sample index i to start + (i + 1) * sweep / samples. For
    /// example, a 40-degree sweep stopping at i = 24 gives start + 25.
    /// </summary>
    internal static double MedianAngle(double startAngle, double sectorAngle, RectangleF bounds)
    {
        if (MathUtil.AreClose(bounds.Width, bounds.Height, 1f))
            return MathUtil.NormalizeAngle(startAngle + sectorAngle / 2d);

        double[] areas = SampleSliceAreas(startAngle, sectorAngle, bounds);
        int i, k;
        double angleSum = 0d;
        for (k = 0; k < areas.Length; k++)
        {
            angleSum += areas[k];
        }

        double d1;
        double d2 = angleSum / 2d;
        d1 = 0d;
        i = 0;
        for (; i < areas.Length; i++)
        {
            d1 += areas[i];
            if (MathUtil.IsGreaterOrEqual(d1, d2))
                break;
        }
        double yStart = (i + 1) * (sectorAngle / areas.Length);
        return MathUtil.NormalizeAngle(startAngle + yStart);
    }

    /// <summary>
    /// The hole is a circle of innerRadius inside an elliptical outer edge.
    /// </summary>
    internal static bool IsPointInArc(PointF point, PointF center, double startAngle, double sweepAngle, float radiusX, float radiusY,
        float innerRadius)
    {
        float innerRadiusX = innerRadius;
        float innerRadiusY = innerRadius;

        return IsPointInSector(point, center, startAngle, sweepAngle, radiusX, radiusY, innerRadiusX, innerRadiusY);
    }

    /// <summary>
    /// The point must lie inside the outer ellipse and outside the inner one, and the inner test is
    /// skipped when either inner radius is zero. Then its angle is tested against the sweep: a
    /// negative sweep is rewritten as the same range with a positive sweep, and 360 or more accepts
    /// any angle.
    /// </summary>
    internal static bool IsPointInSector(PointF point, PointF center, double startAngle, double sweepAngle, float radiusX, float radiusY,
        float innerRadiusX, float innerRadiusY)
    {
        if (!IsPointWithinEllipse(point, center, radiusX, radiusY))
        {
            return false;
        }

        if (!MathUtil.IsZero(innerRadiusX) && !MathUtil.IsZero(innerRadiusY) && IsPointWithinEllipse(point, center, innerRadiusX, innerRadiusY))
        {
            return false;
        }

        double f = AngleBetween(point, center);
        if (sweepAngle < 0d)
        {
            startAngle += sweepAngle;
            sweepAngle = Math.Abs(sweepAngle);
        }

        if (MathUtil.IsGreaterOrEqual(sweepAngle, 360d))
        {
            return true;
        }

        double normalizedStart = MathUtil.NormalizeAngle(startAngle);
        double normalizedEnd = MathUtil.NormalizeAngle(normalizedStart + sweepAngle);
        // When the normalised end is below the start, the range crosses zero, so angles from the
        // start up to 360, or from zero up to the end, pass.
        if (normalizedStart > normalizedEnd)
        {
            return (MathUtil.IsGreaterOrEqual(f, normalizedStart) && MathUtil.IsLessOrEqual(f, 360d)) ||
                MathUtil.IsLessOrEqual(f, normalizedEnd);
        }

        // Only this non-wrapping case passes an explicit 0.01 tolerance.
        return MathUtil.IsGreaterOrEqual(f, normalizedStart, 0.01) && MathUtil.IsLessOrEqual(f, normalizedEnd, 0.01);
    }

    internal static double AngleBetween(PointF point, PointF center)
    {
        PointF offset = new PointF(point.X - center.X, point.Y - center.Y);
        return MathUtil.NormalizeAngle(MathUtil.ToDegrees(Math.Atan2(offset.Y, offset.X)));
    }

    private static bool IsPointWithinEllipse(PointF point, PointF center, float radiusX, float radiusY)
    {
        PointF pt = new PointF(point.X - center.X, point.Y - center.Y);

        // Uses the ellipse inequality (dx/rx)^2 + (dy/ry)^2 <= 1.
        return MathUtil.IsLessOrEqual(pt.X * pt.X / (radiusX * radiusX) + pt.Y * pt.Y / (radiusY * radiusY), 1f);
    }

    private FillFormat GetDepthFill()
    {
        return _context.GetPalette().GetDepthFill();
    }

    private FillFormat GetFlatFill()
    {
        return _context.GetPalette().GetFlatFill();
    }
}
