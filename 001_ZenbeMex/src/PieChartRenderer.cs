/*
 * Draws a pie chart in which some points are moved into a second pie or a stacked bar beside it,
 * joined by two connector lines. Render splits the points into a primary and a secondary group and
 * adds a combined entry. It then sizes both shapes to the plot area, draws the primary pie from a
 * start angle taken from its last slice, and draws the second pie or the bar, then the connectors.
 * SplitPoints fills primaryPoints and secondaryPoints on each Render for the drawing steps that
 * follow.
 */
#pragma warning disable 1591

internal sealed class PieChartRenderer : exa
{
    private DataPoint[] primaryPoints;
    private DataPoint[] secondaryPoints;

    [ZenbeMex.XAttr.xzi]
    private readonly eyl chartGroup;

    public PieChartRenderer(ChartGroupBase group) : base(group)
    {
        chartGroup = (eyl)group;
    }

    protected override void Render(ChartScale scale, ChartContext context)
    {
        context.bmek(context.bmej(ChartElementKind.PieChartSeries));

        if (bcka() == null)
        {
            // With no series, only the group opened above is closed, matching the closing call at
            // the end.
            context.bmej();
            return;
        }

        // Points come from the series' fedx().cflj().desd(), and the combined entry's label comes
        // from its cflk() segment text.
        SplitPoints(bcka().fedx().cflj().desd(), bcka().fedx().cflk().GetSegmentText());

        CalculateBounds(scale, out var primaryBounds, out var secondaryBounds);

        System.Drawing.SizeF textSize = context.bmep();
        GeometryUtil anchorIterator = new GeometryUtil(bcka(), context);

        double angle = CalculateStartAngle(primaryPoints, primaryBounds);
        DrawPie(primaryPoints, primaryBounds, angle, textSize, anchorIterator, scale.cdsg());
        if (IsPieOfPie())
        {
            DrawPie(secondaryPoints, secondaryBounds, angle, textSize, anchorIterator, scale.cdsg());
        }
        else
        {
            DrawBar(secondaryPoints, secondaryBounds, context);
        }

        DrawConnectorLines(angle, primaryBounds, secondaryBounds, context);

        context.bmej();
    }

    private void DrawConnectorLines(double angle, System.Drawing.RectangleF primaryBounds, System.Drawing.RectangleF secondaryBounds, ChartContext context)
    {
        System.Drawing.PointF upperStart;
        System.Drawing.PointF lowerStart;
        System.Drawing.PointF upperEnd;
        System.Drawing.PointF lowerEnd;

        // A start angle under 90 means the last primary sweep is under 180. The lines then leave
        // from the ends of an arc from -angle with a sweep of 2*angle, which is symmetric about
        // zero and as wide as that slice.
        if (angle < 90.0)
        {
            var arc = new ArcGeometry2(primaryBounds, -angle, 2.0 * angle);
            upperStart = arc.dkkr();
            lowerStart = arc.dkks();

            if (IsPieOfPie())
            {
                GetTangentPoints(secondaryBounds, upperStart, lowerStart, out upperEnd, out lowerEnd);
            }
            else
            {
                upperEnd = new System.Drawing.PointF(secondaryBounds.Left, secondaryBounds.Top);
                lowerEnd = new System.Drawing.PointF(secondaryBounds.Left, secondaryBounds.Bottom);
            }
        }
        else if (IsPieOfPie())
        {
            // For a wider slice, the lines run from the top and bottom centre of the shorter
            // circle to tangent points on the taller one, whichever group that is.
            System.Drawing.RectangleF smaller = (primaryBounds.Height <= secondaryBounds.Height) ? primaryBounds : secondaryBounds;
            System.Drawing.RectangleF larger = (primaryBounds.Height > secondaryBounds.Height) ? primaryBounds : secondaryBounds;
            upperStart = new System.Drawing.PointF((smaller.Left + smaller.Right) / 2f, smaller.Top);
            lowerStart = new System.Drawing.PointF((smaller.Left + smaller.Right) / 2f, smaller.Bottom);
            GetTangentPoints(larger, upperStart, lowerStart, out upperEnd, out lowerEnd);
        }
        else
        {
            upperStart = new System.Drawing.PointF(secondaryBounds.Left, secondaryBounds.Top);
            lowerStart = new System.Drawing.PointF(secondaryBounds.Left, secondaryBounds.Bottom);

            // The bar's left corners join tangent points on the primary pie only when the pie is
            // taller than the bar; otherwise they meet its top and bottom centre.
            if (primaryBounds.Height > secondaryBounds.Height)
            {
                GetTangentPoints(primaryBounds, upperStart, lowerStart, out upperEnd, out lowerEnd);
            }
            else
            {
                upperEnd = new System.Drawing.PointF((primaryBounds.Left + primaryBounds.Right) / 2f, primaryBounds.Top);
                lowerEnd = new System.Drawing.PointF((primaryBounds.Left + primaryBounds.Right) / 2f, primaryBounds.Bottom);
            }
        }

        DrawConnectorLine(upperStart, upperEnd, context);
        DrawConnectorLine(lowerStart, lowerEnd, context);
    }

    private static void GetTangentPoints(System.Drawing.RectangleF circleBounds, System.Drawing.PointF upperPoint, System.Drawing.PointF lowerPoint,
        out System.Drawing.PointF upperTangent, out System.Drawing.PointF lowerTangent)
    {
        System.Drawing.PointF center = new System.Drawing.PointF((circleBounds.Left + circleBounds.Right) / 2f, (circleBounds.Top + circleBounds.Bottom) / 2f);
        // tangentLength is sqrt(d² - r²), the distance from the point to its tangent points; for
        // example, a point 5 away from a circle of radius 3 gives 4. A circle of that radius
        // around the point meets the pie circle at those tangent points.
        double tangentLength = System.Math.Sqrt(System.Math.Pow(System.Math.Sqrt(System.Math.Pow(upperPoint.X - center.X, 2.0) + System.Math.Pow(upperPoint.Y - center.Y, 2.0)), 2.0) - System.Math.Pow(circleBounds.Width / 2f, 2.0));
        System.Drawing.PointF[] upperIntersections = IntersectCircles(upperPoint, tangentLength, center, circleBounds.Width / 2f);
        System.Drawing.PointF[] lowerIntersections = IntersectCircles(lowerPoint, tangentLength, center, circleBounds.Width / 2f);
        // Of each pair, the upper line keeps the smaller Y and the lower line the larger Y. The
        // lower pair reuses the length measured from upperPoint.
        upperTangent = ((upperIntersections[0].Y < upperIntersections[1].Y) ? upperIntersections[0] : upperIntersections[1]);
        lowerTangent = ((lowerIntersections[0].Y > lowerIntersections[1].Y) ? lowerIntersections[0] : lowerIntersections[1]);
    }

    private void DrawConnectorLine(System.Drawing.PointF start, System.Drawing.PointF end, ChartContext context)
    {
        DrawingShape line = DrawingShape.ciot(start, end);

        ChartRenderHelper.ApplyCategoryFormat(line, chartGroup.bcvn(), null, (ColorFormat)context.bmem().dcdg(), 0);
        context.bmel().bwow(line);
    }

    private void CalculateBounds(ChartScale scale, out System.Drawing.RectangleF primaryBounds, out System.Drawing.RectangleF secondaryBounds)
    {
        // radius comes from bcjz on scale.cdsn(), and the secondary radius and the gap are
        // percentages of it taken from bcvm() and bcvi().
        float radius = bcjz(scale.cdsn());
        float secondRadius = radius * (chartGroup.bcvm() / 100f);

        float fitScale;
        float totalWidth;

        float gapWidth = radius * (chartGroup.bcvi() / 100f);
        if (!IsPieOfPie())
        {
            secondRadius /= 2f;
        }

        totalWidth = radius * 2f + secondRadius * 2f + gapWidth;
        // Pie-of-pie example: radius 100, bcvm 75 and bcvi 100 give totalWidth 200 + 150 + 100 =
        // 450. With cdsh() at 360, fitScale is 0.8, so the radius becomes 80, secondRadius 60 and
        // the total 360. A fitScale of 1 or more changes nothing, so shapes only shrink. A bar has
        // its size halved first and is also limited so that 4*secondRadius fits cdsi().
        fitScale = scale.cdsh() / totalWidth;
        if (!IsPieOfPie())
        {
            fitScale = System.Math.Min(fitScale, scale.cdsi() / (secondRadius * 4f));
        }

        if (fitScale < 1f)
        {
            radius *= fitScale;
            secondRadius *= fitScale;
            totalWidth *= fitScale;
        }

        System.Drawing.PointF center = scale.apqa();
        float secondWidth = IsPieOfPie() ? secondRadius : (secondRadius * 2f);
        var plotArea = scale.cdsg();
        // The pair is centred horizontally: the primary centre sits radius in from the left end of
        // totalWidth, and the secondary location sits secondWidth back from its right end. Both
        // take the scale centre's Y.
        System.Drawing.PointF primaryLocation = new System.Drawing.PointF((plotArea.Width - totalWidth) / 2f + radius, center.Y);
        plotArea = scale.cdsg();
        System.Drawing.PointF secondaryLocation = new System.Drawing.PointF((plotArea.Width + totalWidth) / 2f - secondWidth, center.Y);
        primaryBounds = exa.bcjz(primaryLocation, radius);
        secondaryBounds = exa.bcjz(secondaryLocation, secondWidth, secondRadius);
    }

    private void SplitPoints(DataPoint[] points, string otherLabel)
    {
        System.Collections.Generic.List<DataPoint> secondary = new System.Collections.Generic.List<DataPoint>();
        System.Collections.Generic.List<DataPoint> primary = new System.Collections.Generic.List<DataPoint>();

        double total = SumValues(points);

        double otherValue = 0.0;
        for (int i = 0; i < points.Length; i++)
        {
            bool isSecondary = IsSecondaryPoint(points, i, total);
            System.Collections.Generic.List<DataPoint> target = isSecondary ? secondary : primary;

            otherValue += isSecondary ? points[i].aamt() : 0.0;

            target.Add(points[i]);
        }

        // The combined entry gets index points.Length and the summed secondary value. It joins the
        // primary group when anything moved out; for example, values 10, 20, 5, 3 with the last
        // two secondary give primary 10, 20, 8 and secondary 5, 3. Otherwise it becomes the only
        // secondary entry, with value 0.
        System.Collections.Generic.List<DataPoint> otherTarget = (secondary.Count == 0) ? secondary : primary;

        GridTick other = new GridTick(points.Length, otherValue, otherLabel);
        otherTarget.Add(other);

        primaryPoints = primary.ToArray();
        secondaryPoints = secondary.ToArray();
    }

    private bool IsSecondaryPoint(DataPoint[] points, int index, double total)
    {
        // The rule comes from bcvj(), and bcvk() is the threshold for the value and percentage
        // rules and the count for the last-categories rule.
        switch (chartGroup.bcvj())
        {
            case jvd.AbsoluteValue:
                return points[index].aamt() < chartGroup.bcvk();
            case jvd.Percentage:
                // With a total of 0, the share is NaN or infinite, so no point is secondary under
                // this rule.
                return points[index].aamt() / total * 100.0 < chartGroup.bcvk();
            case jvd.IgnoredCategories:
                return ArrayHelper.craj(chartGroup.bcvl(), points[index].aamm());
            case jvd.LastCategories:
            default:
                return index >= points.Length - GetSecondaryCount(points.Length);
        }
    }

    private int GetSecondaryCount(int pointCount)
    {
        // A set bcvk() is truncated to the count. When it is NaN, 3 or fewer points give 1 and
        // more give 2; for example, 5 points move indexes 3 and 4.
        if (!double.IsNaN(chartGroup.bcvk()))
        {
            return (int)chartGroup.bcvk();
        }

        if (pointCount <= 3)
        {
            return 1;
        }

        return 2;
    }

    private void DrawPie(DataPoint[] points, System.Drawing.RectangleF bounds, double startAngle,
        System.Drawing.SizeF textSize, GeometryUtil anchorIterator, System.Drawing.RectangleF plotArea)
    {
        if (points.Length == 0)
        {
            return;
        }

        float radius = bounds.Width / 2f;
        double total = SumValues(points);
        // A series holding only this group's points is built even when the chart's own series ends
        // up labelling this pie.
        ZenbeMex.Drawing.Charts.ChartSeries series = CreateSecondarySeries(points);

        double angle = startAngle;
        double[] sweeps = exa.bcjz(angle, points, total, bounds);
        for (int i = 0; i < sweeps.Length; i++)
        {
            int index = points[i].aamm();
            ZenbeMex.Drawing.Charts.ChartDataPoint chartDataPoint = bcka().fedn(index);
            System.Drawing.RectangleF sliceBounds = exa.bcjz(angle, sweeps[i], radius, chartDataPoint.Explosion, bounds, textSize, plotArea).cdov(bounds);

            if (!MathUtil.adyp(sweeps[i]))
            {
                anchorIterator.evih(angle, sweeps[i], sliceBounds, System.Drawing.RectangleF.Empty, index);
            }

            // A pie whose centre lies right of half the plot width takes labels from the chart's
            // own series; otherwise it uses the series built above.
            ZenbeMex.Drawing.Charts.ChartSeries labelSeries = plotArea.Width / 2f < bounds.X + bounds.Width / 2f ? bcka() : series;

            System.Drawing.RectangleF toolTipBounds = new System.Drawing.RectangleF(GeometryHelper2.CenterOfRectangle(sliceBounds), System.Drawing.SizeF.Empty);
            DataLabelLayout chartPoint = DataLabelLayout.CreateForArc(ccqq(), index, labelSeries, sliceBounds, toolTipBounds, 0f, angle, sweeps[i]);
            ccql(chartPoint);

            angle += sweeps[i];
        }
    }

    private ZenbeMex.Drawing.Charts.ChartSeries CreateSecondarySeries(DataPoint[] points)
    {
        ZenbeMex.Drawing.Charts.ChartSeries series = bcka().fedh();

        series.fedx().cfli(new NodeCollection2(bcka().fedx().cflm()));
        int maxIndex = 0;

        foreach (DataPoint point in points)
        {
            series.fedx().cflk().Add(point);
            maxIndex = System.Math.Max(maxIndex, point.aamm());

            // A point whose category lookup gives 0 from aamo() gets a LabeledCategory with a
            // fixed StringTable text.
            if ((int)series.fedw().cfli(point.aamm()).aamo() == 0)
            {
                series.fedw().cflk().Add(new LabeledCategory(point.aamm(), StringTable.cgza(1247161316)));
            }
        }

        // The segment count covers the highest index seen; for example, indexes 0, 2 and 4 give 5.
        series.fedx().cflk().SetSegmentCount(maxIndex + 1);

        return series;
    }

    private void DrawBar(DataPoint[] points, System.Drawing.RectangleF bounds, ChartContext context)
    {
        double total = SumValues(points);
        float[] heights = new float[points.Length];

        // A zero total gives a scale of 0, so every segment gets height 0 and there is no division
        // by zero. Points flagged by DataPoint.aamj also get no height.
        double heightScale = (total == 0.0) ? 0.0 : bounds.Height / total;
        for (int i = 0; i < points.Length; i++)
        {
            heights[i] = (float)((DataPoint.aamj(points[i]) ? 0.0 : points[i].aamt()) * heightScale);
        }

        float offset = bounds.Top;
        for (int j = 0; j < heights.Length; j++)
        {
            int index = points[j].aamm();
            var chartDataPoint = bcka().fedn(index);
            // Segments stack from bounds.Top, each starting where the previous one ended; for
            // example, height 100 and values 30 and 10 give heights 75 and 25.
            System.Drawing.RectangleF rect = System.Drawing.RectangleF.FromLTRB(bounds.Left, offset + heights[j], bounds.Right, offset);
            DrawingShape shape = DrawingShape.ciot(rect);
            GraphicsBrush style = context.bmem().dccy();

            ChartRenderHelper.ApplyDataLabel(shape, context.bmel(), chartDataPoint, (ColorFormat)style, index);

            System.Drawing.PointF center = GeometryHelper2.CenterOfRectangle(rect);
            System.Drawing.PointF top = new System.Drawing.PointF(center.X, rect.Bottom);
            System.Drawing.PointF bottom = new System.Drawing.PointF(center.X, rect.Top);
            DataLabelLayout chartPoint = DataLabelLayout.Create(ccqq(), index, bcka(), rect, top, bottom, center);
            ccql(chartPoint);

            offset += heights[j];
        }
    }

    private static double SumValues(DataPoint[] points)
    {
        double sum = 0.0;

        foreach (DataPoint point in points)
        {
            if (!DataPoint.aamj(point))
            {
                GridTick other = point as GridTick;
                sum += (other != null) ? other.aamt() : point.aamt();
            }
        }

        return sum;
    }

    private static double CalculateStartAngle(DataPoint[] points, System.Drawing.RectangleF bounds)
    {
        float total = (float)SumValues(points);
        double[] sweeps = exa.bcjz(0.0, points, total, bounds);
        // Returns half the sweep of the primary group's last entry, which is the combined entry
        // whenever points were moved out.
        return sweeps[sweeps.Length - 1] / 2.0;
    }

    private static System.Drawing.PointF[] IntersectCircles(System.Drawing.PointF center1, double radius1, System.Drawing.PointF center2, double radius2)
    {
        double dx = center2.X - center1.X;
        double dy = center2.Y - center1.Y;
        double distance = System.Math.Sqrt(dy * dy + dx * dx);
        // Circles too far apart, or one inside the other, have no intersection, and an empty array
        // is returned.
        if (distance > radius1 + radius2)
        {
            return new System.Drawing.PointF[0];
        }

        if (distance < System.Math.Abs(radius1 - radius2))
        {
            return new System.Drawing.PointF[0];
        }

        // along is the distance from center1 to the chord through the intersections, and h is half
        // that chord. For example, centres (0,0) and (5,0) with radii 4 and 3 give along 3.2, h
        // 2.4 and the points (3.2, 2.4) and (3.2, -2.4).
        double along = (radius1 * radius1 - radius2 * radius2 + distance * distance) / (2.0 * distance);
        double baseX = center1.X + dx * along / distance;
        double baseY = center1.Y + dy * along / distance;
        double h = System.Math.Sqrt(radius1 * radius1 - along * along);
        double offsetX = -dy * (h / distance);
        double offsetY = dx * (h / distance);

        return new System.Drawing.PointF[]
        {
            new System.Drawing.PointF((float)(baseX + offsetX), (float)(baseY + offsetY)),
            new System.Drawing.PointF((float)(baseX - offsetX), (float)(baseY - offsetY))
        };
    }

    private bool IsPieOfPie()
    {
        // A pie-of-pie is drawn when bcvh() is qtt.OutsideEnd; any other value draws the bar.
        return chartGroup.bcvh() == qtt.OutsideEnd;
    }
}
