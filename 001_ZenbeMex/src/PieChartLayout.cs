/// <summary>
/// Lays out a pie-of-pie or bar-of-pie chart from the first series. SplitPoints divides the points
/// into a primary pie and a secondary plot, and adds a summed "other" point. ComputeBounds places
/// both plots side by side on one horizontal center line. DrawSlices and DrawBar register per-point
/// layout contexts. DrawConnectors then joins the primary's "other" slice to the secondary plot
/// with two lines. primaryPoints and secondaryPoints are only filled by SplitPoints, so RenderChart
/// must call it before any drawing step.
/// </summary>
internal sealed class PieChartLayout: PieChartLayout2
{
/// <summary>
/// Primary plot points; when the secondary plot has points, this ends with the synthetic "other"
/// point.
/// </summary>
private DataPoint[] primaryPoints;
private DataPoint[] secondaryPoints;
/// <summary>
/// The chart context passed to the constructor, used as the pie options for split type, split rule,
/// split value and sizes.
/// </summary>
[ZenbeMex.XAttr.LinkAttribute] private readonly PieSeriesOptions options;

    public PieChartLayout(ChartContext context): base(context)
    {
        options = (PieSeriesOptions)context;
    }

    /// <summary>
    /// Only the first series is laid out; with no series the pushed scope is closed before the
    /// early return.
    /// </summary>
    protected override void RenderChart(IGeometryCalculator geometry, ChartContext4 chart)
    {
        chart.PushScope(chart.Scope(AxisPart.PieChartSeries));
        if (GetFirstSeries() == null)
        {
            chart.Scope();
            return;
        }
        // Must run first: it fills primaryPoints and secondaryPoints, which every later step
        // reads.
        SplitPoints(GetFirstSeries().ValueData().ValueCache().GetPoints(), GetFirstSeries().ValueData().Entries().FormatCode());
        System.Drawing.RectangleF primaryBounds, secondaryBounds;
        ComputeBounds(geometry, out primaryBounds, out secondaryBounds);
        System.Drawing.SizeF size = chart.LabelSize();
        SliceContext sliceContext = new SliceContext(GetFirstSeries(), chart);
        // The same angle starts both pies. For the primary pie it centers the last slice, the
        // "other" point, on angle 0, facing the secondary plot.
        double deg = GetCenterAngle(primaryPoints, primaryBounds);
        DrawSlices(primaryPoints, primaryBounds, deg, size, sliceContext, geometry.GetBounds());
        // The split type chooses a second pie or a stacked bar for the secondary points;
        // connectors are drawn in both cases.
        if (IsPieOfPie())
            DrawSlices(secondaryPoints, secondaryBounds, deg, size, sliceContext, geometry.GetBounds());
        else
            DrawBar(secondaryPoints, secondaryBounds, chart);
        DrawConnectors(deg, primaryBounds, secondaryBounds, chart);
        chart.Scope();
    }

    private void DrawConnectors(double centerAngle, System.Drawing.RectangleF rc1, System.Drawing.RectangleF rc3, ChartContext4 toc)
    {
        System.Drawing.PointF rc1StartPoint, rc1EndPoint, rc3StartPoint, rc3EndPoint;
        // Below 90 degrees, the "other" slice spans less than a half turn. Its arc from
        // -centerAngle to +centerAngle gives the two connector start points on the primary pie;
        // for example, 45 yields an arc from -45 to 45.
        if (centerAngle < 90)
        {
            ArcGeometry arc = new ArcGeometry(rc1, -centerAngle, 2 * centerAngle);
            rc1StartPoint = arc.StartPoint();
            rc1EndPoint = arc.EndPoint();
            if (IsPieOfPie())
                FindTangentPoints(rc3, rc1StartPoint, rc1EndPoint, out rc3StartPoint, out rc3EndPoint);
            else
            {
                rc3StartPoint = new System.Drawing.PointF(rc3.Left, rc3.Top);
                rc3EndPoint = new System.Drawing.PointF(rc3.Left, rc3.Bottom);
            }
        }
        else
        {
            // At 90 degrees or more, the slice's arc ends face away from the secondary plot. The
            // lines instead run from the top and bottom center of the shorter shape to tangent
            // points on the taller one.
            if (IsPieOfPie())
            {
                System.Drawing.RectangleF smaller = rc1.Height > rc3.Height ? rc3 : rc1;
                System.Drawing.RectangleF larger = rc1.Height > rc3.Height ? rc1 : rc3;
                rc1StartPoint = new System.Drawing.PointF((smaller.Left + smaller.Right) / 2, smaller.Top);
                rc1EndPoint = new System.Drawing.PointF((smaller.Left + smaller.Right) / 2, smaller.Bottom);
                FindTangentPoints(larger, rc1StartPoint, rc1EndPoint, out rc3StartPoint, out rc3EndPoint);
            }
            else
            {
                // For a bar, both lines start at the bar's left corners. They reach tangent points
                // on the pie when the pie is taller; otherwise they reach the pie's top and bottom
                // center.
                rc1StartPoint = new System.Drawing.PointF(rc3.Left, rc3.Top);
                rc1EndPoint = new System.Drawing.PointF(rc3.Left, rc3.Bottom);
                if (rc1.Height > rc3.Height)
                    FindTangentPoints(rc1, rc1StartPoint, rc1EndPoint, out rc3StartPoint, out rc3EndPoint);
                else
                {
                    rc3StartPoint = new System.Drawing.PointF((rc1.Left + rc1.Right) / 2, rc1.Top);
                    rc3EndPoint = new System.Drawing.PointF((rc1.Left + rc1.Right) / 2, rc1.Bottom);
                }
            }
        }
        DrawConnector(rc1StartPoint, rc3StartPoint, toc);
        DrawConnector(rc1EndPoint, rc3EndPoint, toc);
    }

    private static void FindTangentPoints(System.Drawing.RectangleF bounds, System.Drawing.PointF start, System.Drawing.PointF end, out System.Drawing.PointF outStart, out System.Drawing.PointF outEnd)
    {
        System.Drawing.PointF center = new System.Drawing.PointF((bounds.Left + bounds.Right) / 2, (bounds.Top + bounds.Bottom) / 2);
        // Treats bounds as a circle of radius Width/2. The tangent length from start is sqrt(d² −
        // r²), where d is its distance from the center. The same length serves end, which mirrors
        // start across the shared center line in every caller.
        double tangentLength = System.Math.Sqrt(System.Math.Pow(System.Math.Sqrt(System.Math.Pow(start.X - center.X, 2) + System.Math.Pow(start.Y - center.Y, 2)), 2) - System.Math.Pow(bounds.Width / 2, 2));
        // A circle around the outside point, with the tangent length as radius, meets the target
        // circle exactly at the tangent points, because each tangent is at a right angle to its
        // radius.
        System.Drawing.PointF[] startHits = IntersectCircles(start, tangentLength, center, bounds.Width / 2);
        System.Drawing.PointF[] endHits = IntersectCircles(end, tangentLength, center, bounds.Width / 2);
        // Takes the upper tangent point (smaller Y) for the start line and the lower one for the
        // end line, so the two connectors do not cross.
        outStart = startHits[0].Y < startHits[1].Y ? startHits[0] : startHits[1];
        outEnd = endHits[0].Y > endHits[1].Y ? endHits[0] : endHits[1];
    }

    private void DrawConnector(System.Drawing.PointF start, System.Drawing.PointF end, ChartContext4 chart)
    {
        DrawingShape path = DrawingShape.Create(start, end);
        // Each connector is a straight line styled with the data-label settings and the chart's
        // line format.
        AxisLayoutHelper.ApplyFormat(path, options.GetDataLabels(), null, chart.Styles().LineFormat(), 0);
        chart.Canvas().Add(path);
    }

    private void ComputeBounds(IGeometryCalculator geometry, out System.Drawing.RectangleF rc1Bounds, out System.Drawing.RectangleF rc3Bounds)
    {
         float space, rc13Width, rc1Width;
         float outerRadius = ApplyExplosion(geometry.GetScale());
         // Both percentages scale the outer radius; for example, radius 100 with sizes 75 and 50
         // gives space 75 and gap 50.
         space = outerRadius * (options.GetSecondSize() / 100f);
         float innerRadius = outerRadius * (options.GetSplitSize() / 100f);
         if (!IsPieOfPie())
             space /= 2;
         // Total width is the pie diameter, plus the secondary extent 2 × space, plus the gap; the
         // pie example gives 200 + 150 + 50 = 400.
         rc13Width = outerRadius * 2 + space * 2 + innerRadius;
         float ratio = geometry.GetWidth() / rc13Width;
         // The bar is 4 × space tall, so height can also force shrinking. Only a ratio below 1
         // rescales; the gap stays unscaled but is already folded into rc13Width.
         if (!IsPieOfPie())
             ratio = System.Math.Min(ratio, geometry.GetHeight() / (space * 4));
         if (ratio < 1)
         {
             outerRadius *= ratio;
             space *= ratio;
             rc13Width *= ratio;
         }
         System.Drawing.RectangleF groupRc = geometry.GetBounds();
         System.Drawing.PointF cp = geometry.GetOrigin();
         rc1Width = IsPieOfPie() ? space : space * 2;
         // Centers the group horizontally within the group width. Continuing the example with
         // width 300: ratio 0.75 gives radius 75, space 56.25 and total 300. The primary center is
         // then at x = 75 and the secondary at x = 243.75.
         rc1Bounds = PieChartLayout2.GetCircleBounds(new System.Drawing.PointF((groupRc.Width - rc13Width) / 2 + outerRadius, cp.Y), outerRadius);
         rc3Bounds = PieChartLayout2.GetEllipseBounds(new System.Drawing.PointF((groupRc.Width + rc13Width) / 2 - rc1Width, cp.Y), rc1Width, space);
    }

    private void SplitPoints(DataPoint[] points, string formatCode)
    {
        int i;
        System.Collections.Generic.List<DataPoint> secondList = new System.Collections.Generic.List<DataPoint>();
        System.Collections.Generic.List<DataPoint> primaryList = new System.Collections.Generic.List<DataPoint>();
        double total = GetTotal(points);
        double other = 0;
        for (i = 0; i < points.Length; i++)
        {
            bool isSecond = IsInSecondPlot(points, i, total);
            System.Collections.Generic.List<DataPoint> target = isSecond ? secondList : primaryList;
            // other accumulates the values sent to the secondary plot; it becomes the primary
            // pie's "other" slice.
            other += isSecond ? points[i].GetValue() : 0;
            target.Add(points[i]);
        }
        // With no secondary points, the zero-valued "other" point goes to the secondary list
        // instead, so the primary keeps only real points.
        System.Collections.Generic.List<DataPoint> tempList = secondList.Count == 0 ? secondList : primaryList;
        // Its index is points.Length, one past the last real point's position.
        DataPoint otherPoint = new FormattedValue(points.Length, other, formatCode);
        tempList.Add(otherPoint);
        primaryPoints = primaryList.ToArray();
        secondaryPoints = secondList.ToArray();
    }

    private bool IsInSecondPlot(DataPoint[] points, int index, double total)
    {
        switch (options.GetCustomData())
        {
            case OpaqueRank.Value :
                return points[index].GetValue() < options.GetSplitPercent();
            case OpaqueRank.Percent :
                // Compares each point's share of the total in percent; for example, 5 of 200 is
                // 2.5, which goes to the secondary plot under a threshold of 5.
                return points[index].GetValue() / total * 100 < options.GetSplitPercent();
            case OpaqueRank.Custom :
                return ArrayUtil2.Contains(options.GetDataPoints(), points[index].Index());
            case OpaqueRank.Position :
            default :
                // Position: the last N points go to the secondary plot.
                return index >= points.Length - GetSecondPlotCount(points.Length);
        }
    }

    private int GetSecondPlotCount(int count)
    {
        // A set split value is truncated to a count, so 2.7 gives 2. Without one, three or fewer
        // points give 1, and more give 2.
        if (!double.IsNaN(options.GetSplitPercent()))
            return (int) options.GetSplitPercent();
        return count <= 3 ? 1 : 2;
    }

    private void DrawSlices(DataPoint[] points, System.Drawing.RectangleF bounds, double centerAngle, System.Drawing.SizeF labelSize, SliceContext sliceContext, System.Drawing.RectangleF plotBounds)
    {
        if (points.Length == 0)
            return;
        double totalvalue = GetTotal(points);
        float radius = bounds.Width / 2;
        ZenbeMex.Drawing.Charts.ChartSeries secondSeries = CreateSecondSeries(points);
        // startangle advances by each sweep, so slices follow each other from centerAngle around
        // the pie.
        double startangle = centerAngle;
        double[] arcangles = PieChartLayout2.ComputeSliceAngles(startangle, points, totalvalue, bounds);
        for (int i = 0; i < arcangles.Length; i++)
        {
            int index = points[i].Index();
            ZenbeMex.Drawing.Charts.ChartDataPoint dataPoint = GetFirstSeries().GetPoint(index);
            System.Drawing.RectangleF labelBd = PieChartLayout2.ComputeLabelOffset(startangle, arcangles[i], radius, dataPoint.Explosion, bounds, labelSize, plotBounds).Offset(bounds);
            // Zero sweeps get no slice, but each point still receives a point context below.
            if (!MathUtil.IsZero(arcangles[i]))
                sliceContext.AddSlice(startangle, arcangles[i], labelBd, System.Drawing.RectangleF.Empty, index);
            // A plot whose center lies right of the middle of plotBounds uses the first series;
            // otherwise it uses the cloned series built from these points.
            ZenbeMex.Drawing.Charts.ChartSeries series = plotBounds.Width / 2 < bounds.X + bounds.Width / 2 ? GetFirstSeries() : secondSeries;
            System.Drawing.RectangleF anchor = new System.Drawing.RectangleF(GeometryHelper3.GetCenter(labelBd), System.Drawing.SizeF.Empty);
            PointContext pointContext = PointContext.Create(GetLayoutContext(), index, series, labelBd, anchor, 0f, startangle, arcangles[i]);
            AddPointContext(pointContext);
            startangle += arcangles[i];
        }
    }

    private ZenbeMex.Drawing.Charts.ChartSeries CreateSecondSeries(DataPoint[] points)
    {
        ZenbeMex.Drawing.Charts.ChartSeries series = GetFirstSeries().CloneSeries();
        series.ValueData().Cache(new ChartCacheTable(GetFirstSeries().ValueData().Source()));
        int maxIndex = 0;
        foreach (DataPoint point in points)
        {
            series.ValueData().Entries().Add(point);
            maxIndex = System.Math.Max(maxIndex, point.Index());
            // A point without a category entry gets a named category entry at its index.
            if (series.CategoryData().Cache(point.Index()).Kind() == 0)
                series.CategoryData().Entries().Add(new NamedEntry(point.Index(), StringTable2.Lookup(-2076764747)));
        }
        // The entry count covers every index up to the largest; for example, points at 4 and 7
        // give 8.
        series.ValueData().Entries().SetCount(maxIndex + 1);
        return series;
    }

    private void DrawBar(DataPoint[] points, System.Drawing.RectangleF bounds, ChartContext4 chart)
    {
        double total = GetTotal(points);
        float[] heights = new float[points.Length];
        // Bar heights are proportional to values; a zero total gives a zero scale.
        double scale = total == 0 ? 0 : bounds.Height / total;
        for (int i = 0; i < points.Length; i++)
            heights[i] = (float) ((DataPoint.IsEmpty(points[i]) ? 0 : points[i].GetValue()) * scale);
        float top = bounds.Top;
        for (int j = 0; j < heights.Length; j++)
        {
            int index = points[j].Index();
            ZenbeMex.Drawing.Charts.ChartDataPoint dataPoint = GetFirstSeries().GetPoint(index);
            // Each segment spans from the running offset top to top plus its height. The offset
            // advances by that height, so segments stack without gaps; for example, values 10 and
            // 30 with height 200 give 50 and 150.
            System.Drawing.RectangleF rect = System.Drawing.RectangleF.FromLTRB(bounds.Left, top + heights[j], bounds.Right, top);
            DrawingShape shape = DrawingShape.Create(rect);
            FillFormat fill = chart.Styles().Fill();
            AxisLayoutHelper.ApplyFormat(shape, chart.Canvas(), dataPoint, fill, index);
            System.Drawing.PointF center = GeometryHelper3.GetCenter(rect);
            System.Drawing.PointF bottomPoint = new System.Drawing.PointF(center.X, rect.Bottom);
            System.Drawing.PointF topPoint = new System.Drawing.PointF(center.X, rect.Top);
            PointContext pointContext = PointContext.Create(GetLayoutContext(), index, GetFirstSeries(), rect, bottomPoint, topPoint, center);
            AddPointContext(pointContext);
            top += heights[j];
        }
    }

    private static double GetTotal(DataPoint[] points)
    {
        double totalvalue = 0;
        // Empty points add nothing, and an "other" point counts by its raw value.
        foreach (DataPoint point in points)
            if (!DataPoint.IsEmpty(point))
                totalvalue += point is FormattedValue ? ((FormattedValue) point).RawValue() : point.GetValue();
        return totalvalue;
    }

    private static double GetCenterAngle(DataPoint[] points, System.Drawing.RectangleF bounds)
    {
        float totalvalue = (float) GetTotal(points);
        double[] SumArea = PieChartLayout2.ComputeSliceAngles(0, points, totalvalue, bounds);
        // Starts at 0 and halves the last sweep, which belongs to the primary's last point; for
        // example, a 90-degree slice gives 45.
        return SumArea[SumArea.Length - 1] / 2;
    }

    private static System.Drawing.PointF[] IntersectCircles(System.Drawing.PointF center1, double radius1, System.Drawing.PointF center2, double radius2)
    {
        double xActualDistance = center2.X - center1.X;
        double yActualDistance = center2.Y - center1.Y;
        double diameter = System.Math.Sqrt(yActualDistance * yActualDistance + xActualDistance * xActualDistance);
        // Circles that are too far apart, or one inside the other, do not meet, and an empty array
        // is returned.
        if (diameter > radius1 + radius2)
            return new System.Drawing.PointF[0];
        if (diameter < System.Math.Abs(radius1 - radius2))
            return new System.Drawing.PointF[0];
        // q is the distance from center1 to the chord midpoint (x3, y3), and s is half the chord.
        // For example, radius 5 circles at (0,0) and (8,0) give q = 4 and s = 3, so the points are
        // (4,3) and (4,−3).
        double q = (radius1 * radius1 - radius2 * radius2 + diameter * diameter) / (2.0 * diameter);
        double x3 = center1.X + xActualDistance * q / diameter;
        double y3 = center1.Y + yActualDistance * q / diameter;
        double s = System.Math.Sqrt(radius1 * radius1 - q * q);
        double xa = -yActualDistance * (s / diameter);
        double ya = xActualDistance * (s / diameter);
        return new System.Drawing.PointF[]
            {
                new System.Drawing.PointF((float) (x3 + xa), (float) (y3 + ya)),
                new System.Drawing.PointF((float) (x3 - xa), (float) (y3 - ya))
            };
    }

    private bool IsPieOfPie()
    {
        // Any split type other than Pie draws the secondary points as a bar.
        return options.GetSplitType() == BorderValue.Pie;
    }
}
