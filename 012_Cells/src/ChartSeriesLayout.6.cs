internal partial struct ChartSeriesLayout
{
    /// <summary>
    /// Lays out and draws one series at a time. For each category point that is present,
    /// BuildEdgePoints gives two edge points. Each point is stored as a [point, edges] segment and
    /// gets a [seriesIndex, pointIndex, anchor] label entry. After each series, DrawAllSegments and
    /// PlaceLabelTexts run and both lists are cleared. The walk order over series and categories
    /// depends on the angle returned by addg().
    /// </summary>
    private static void LayoutLabels(Canvas canvas, ChartContext context, float offsetY, double crossValue)
    {
        Axis2 valueAxis, categoryAxis;
        System.Collections.ArrayList labels;
        DateUnit baseUnit;
        Axis2 seriesAxis;
        int axisMin, axisMax;
        float barRatio, gapRatio;
        SeriesCollection3 seriesCollection = context.axnq();
        valueAxis = context.axns();
        categoryAxis = context.axnk();
        seriesAxis = context.axnu();
        // adct() and adcu() are treated as percentages, so a value of 150 becomes a ratio of 1.5.
        barRatio = context.adct() / 100f;
        gapRatio = context.adcu() / 100f;
        labels = new System.Collections.ArrayList();
        baseUnit = categoryAxis.aaxg();
        axisMin = (int)categoryAxis.aaya();
        axisMax = (int)categoryAxis.aaxw();
        // When either flag is set, points sit in the middle of their category slot rather than on
        // a slot boundary. This changes both the slot count and the x position further down.
        bool betweenCategories = categoryAxis.aaxb() || context.addc();
        int categoryCount;
        // In the centred case both ends of the axis range get a slot, so a DateDifference of 4
        // gives 5 slots. Otherwise the difference itself is the count, raised to 1 when it is 0 so
        // the width division below never divides by zero.
        if (betweenCategories)
            categoryCount = AxisPainter.DateDifference(baseUnit, axisMax, axisMin, context.aded()) + 1;
        else
        {
            categoryCount = AxisPainter.DateDifference(baseUnit, axisMax, axisMin, context.aded());
            if (categoryCount == 0)
                categoryCount = 1;
        }
        // Width of one category slot, for example a plot width awkx() of 400 split into 5 slots
        // gives 80.
        float categoryWidth = context.axnw().awkx() / categoryCount;
        // When valueAxis.aaxl() is true, max, min and the cross value are all passed through
        // SafeLog10, so the three share one scale in the height formula.
        double valueMax = valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw();
        double valueMin = valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya();
        crossValue = valueAxis.aaxl() ? ExportHelper.SafeLog10(crossValue) : crossValue;
        // The bar takes barRatio of the slot, reduced by the gap. For example 80 * 1.5 / (1 + 1.5)
        // = 48.
        float barWidth = categoryWidth * barRatio / (1f + gapRatio);
        System.Collections.ArrayList segments = new System.Collections.ArrayList();
        System.Collections.IList seriesList = seriesCollection.azft();
        // Each collected entry is later turned into an int through its string form, so entries
        // must print as integers.
        System.Collections.ArrayList categories = AxisScaleHelper.CollectLabelExtents((System.Collections.IList)context.axnq().azfl(), context.aded());
        int categoryTotal = categories.Count;
        // Angles in [0,90) and [180,270) use this branch. Angles in [90,180) and [270,360) use the
        // next one. Any other addg() value matches neither branch and draws nothing.
        if (context.addg() >= 0 && context.addg() < 90 || context.addg() >= 180 && context.addg() < 270)
        {
            for (int i = 0; i < seriesList.Count; i++)
            {
                // With 3 series at angle 30, i = 0 picks series 2, so series run last to first. At
                // angle 200 the flip restores first to last. When seriesAxis.aaxo() is true the
                // order is flipped once more.
                int seriesPos = seriesList.Count - 1 - i;
                if (context.addg() >= 180 && context.addg() < 270)
                    seriesPos = seriesList.Count - 1 - seriesPos;
                if (seriesAxis.aaxo())
                    seriesPos = seriesList.Count - 1 - seriesPos;
                ChartSeries3 series = (ChartSeries3)seriesList[seriesPos];
                int seriesIndex = series.bwzc();
                ItemCollection7 points = series.bwyn();
                // Categories are walked in order, or in reverse when the angle is in [180,270).
                for (int j = 0; j < categoryTotal; j++)
                {
                    int categoryPos = j;
                    if (context.addg() >= 180 && context.addg() < 270)
                        categoryPos = categoryTotal - 1 - categoryPos;
                    // int.Parse throws FormatException if an entry's text is not an integer.
                    int category = int.Parse(categories[categoryPos].ToString());
                    // The category value is snapped to the start of its baseUnit period, then
                    // counted in periods from the axis minimum. An offset of 2 with 80-wide slots
                    // shifts the point by 160 from awkv().
                    category = AxisPainter.GetPeriodStart(baseUnit, category, context.aded());
                    int categoryOffset = AxisPainter.DateDifference(baseUnit, category, (int)categoryAxis.aaya(), context.aded());
                    float shift = (float)(categoryWidth * categoryOffset);
                    float position = context.axnw().awkv() + shift;
                    // Centred points move half a slot to the right, for example +40 for an 80-wide
                    // slot.
                    if (betweenCategories)
                        position += categoryWidth / 2f;
                    // When categoryAxis.aaxo() is true, the data point index mirrors the visual
                    // position. The label stores this index so PlaceLabelTexts reads the same
                    // point.
                    int pointIndex = categoryPos;
                    if (categoryAxis.aaxo())
                        pointIndex = categoryTotal - 1 - categoryPos;
                    DataPoint2 point = points.GetItem(pointIndex);
                    // Points that are missing or for which bnrj() is true are not drawn. In this
                    // branch a null entry still keeps one segments slot per category.
                    if (point != null && !point.bnrj())
                    {
                        double value = valueAxis.bnuk(point.bnrv());
                        // This is the distance from the cross value as a fraction of the value
                        // range, scaled by awkz(). With cross 0, value 50, range 0..100 and awkz()
                        // 200, the height is -100. If valueMax equals valueMin, the double
                        // division yields infinity or NaN instead of throwing.
                        float height = (float)((crossValue - value) / (valueMax - valueMin) * context.axnw().awkz());
                        if (valueAxis.aaxo())
                            height = -height;
                        object[] segment = new object[2];
                        segment[0] = point;
                        // The series index is passed 1-based because BuildEdgePoints compares it
                        // against seriesCount / 2.
                        segment[1] = BuildEdgePoints(canvas, context, offsetY, height, position, barWidth, seriesIndex + 1, seriesList.Count);
                        segments.Add(segment);
                        // Angles in [90,270) anchor the label on the second edge point. All other
                        // angles use the first edge point.
                        int edge = 0;
                        if (context.addg() >= 90 && context.addg() < 270)
                            edge = 1;
                        object[] label = new object[3];
                        label[0] = seriesIndex;
                        label[1] = pointIndex;
                        label[2] = ((System.Drawing.PointF[])segment[1])[edge];
                        labels.Add(label);
                    }
                    else
                        segments.Add(null);
                }
                // Drawing happens once per series, so the series visited first is painted first.
                DrawAllSegments(canvas, context, (System.Collections.IList)segments);
                segments.Clear();
                PlaceLabelTexts(canvas, context, labels);
                labels.Clear();
            }
        }
        else if (context.addg() >= 90 && context.addg() < 180 || context.addg() >= 270 && context.addg() < 360)
        {
            // For [90,180) series run first to last. For [270,360) series and categories both run
            // in reverse. seriesAxis.aaxo() flips the series order again.
            for (int i = 0; i < seriesList.Count; i++)
            {
                int seriesPos = i;
                if (context.addg() >= 270 && context.addg() < 360)
                    seriesPos = seriesList.Count - 1 - seriesPos;
                if (seriesAxis.aaxo())
                    seriesPos = seriesList.Count - 1 - seriesPos;
                ChartSeries3 series = (ChartSeries3)seriesList[seriesPos];
                int seriesIndex = series.bwzc();
                ItemCollection7 points = series.bwyn();
                for (int j = 0; j < categoryTotal; j++)
                {
                    int categoryPos = j;
                    if (context.addg() >= 270 && context.addg() < 360)
                        categoryPos = categoryTotal - 1 - categoryPos;
                    int category = int.Parse(categories[categoryPos].ToString());
                    category = AxisPainter.GetPeriodStart(baseUnit, category, context.aded());
                    int categoryOffset = AxisPainter.DateDifference(baseUnit, category, (int)categoryAxis.aaya(), context.aded());
                    float shift = (float)(categoryWidth * categoryOffset);
                    float position = context.axnw().awkv() + shift;
                    if (betweenCategories)
                        position += categoryWidth / 2f;
                    int pointIndex = categoryPos;
                    if (categoryAxis.aaxo())
                        pointIndex = categoryTotal - 1 - categoryPos;
                    DataPoint2 point = points.GetItem(pointIndex);
                    // In this branch, missing or skipped points add nothing to segments, so the
                    // list holds only drawn points.
                    if (point != null && !point.bnrj())
                    {
                        double value = valueAxis.bnuk(point.bnrv());
                        float height = (float)((crossValue - value) / (valueMax - valueMin) * context.axnw().awkz());
                        if (valueAxis.aaxo())
                            height = -height;
                        object[] segment = new object[2];
                        segment[0] = point;
                        segment[1] = BuildEdgePoints(canvas, context, offsetY, height, position, barWidth, seriesIndex + 1, seriesList.Count);
                        segments.Add(segment);
                        int edge = 0;
                        if (context.addg() >= 90 && context.addg() < 270)
                            edge = 1;
                        object[] label = new object[3];
                        label[0] = seriesIndex;
                        label[1] = pointIndex;
                        label[2] = ((System.Drawing.PointF[])segment[1])[edge];
                        labels.Add(label);
                    }
                }
                DrawAllSegments(canvas, context, (System.Collections.IList)segments);
                segments.Clear();
                PlaceLabelTexts(canvas, context, labels);
                labels.Clear();
            }
        }
    }
    /// <summary>
    /// Keeps items ordered by a key equal to the sum of the floats at item[2] and item[3], plus 0.5
    /// and truncated to int. The order is descending when adcw() is at least 0 and ascending
    /// otherwise. item[2] and item[3] must be boxed floats, or the casts throw
    /// InvalidCastException.
    /// </summary>
    private static void InsertSorted(double value, object[] item, System.Collections.ArrayList items, Axis2 axis)
    {
        int i, key, otherKey;
        object[] other;
        ChartContext context = axis.bnuk();
        // Example: 12.4 + 3.3 + 0.5 = 16.2, which truncates to a key of 16.
        key = (int)((float)item[2] + (float)item[3] + 0.5);
        // An empty list simply takes the item. Otherwise the item is inserted at the first
        // position that breaks the order.
        if (items.Count == 0)
        {
            items.Add(item);
        }
        else
        {
            // If no earlier item triggers an insert, the last pass appends the item. So exactly
            // one insert happens per call.
            for (i = 0; i < items.Count; ++i)
            {
                other = (object[])items[i];
                otherKey = (int)((float)other[2] + (float)other[3] + 0.5);
                if (context.adcw() >= 0)
                {
                    if (key > otherKey)
                    {
                        items.Insert(i, item);
                        break;
                    }
                    else if (key == otherKey)
                    {
                        // On a tie the sign of value and axis.aaxo() decide whether the item goes
                        // before or just after the first equal item. The loop stops there, so
                        // later equal items are not compared.
                        if (axis.aaxo())
                        {
                            if (value > 0.0)
                                items.Insert(i, item);
                            else
                                items.Insert(i + 1, item);
                        }
                        else
                        {
                            if (value < 0.0)
                                items.Insert(i, item);
                            else
                                items.Insert(i + 1, item);
                        }
                        break;
                    }
                    else if (i == items.Count - 1)
                    {
                        items.Add(item);
                        break;
                    }
                }
                else
                {
                    if (key < otherKey)
                    {
                        items.Insert(i, item);
                        break;
                    }
                    else if (key == otherKey)
                    {
                        // In ascending order the tie rule is mirrored: the aaxo() test is negated
                        // compared with the descending case.
                        if (!axis.aaxo())
                        {
                            if (value > 0.0)
                                items.Insert(i, item);
                            else
                                items.Insert(i + 1, item);
                        }
                        else
                        {
                            if (value < 0.0)
                                items.Insert(i, item);
                            else
                                items.Insert(i + 1, item);
                        }
                        break;
                    }
                    else if (i == items.Count - 1)
                    {
                        items.Add(item);
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Returns a label anchor for a bar at the given position and width. octant is addg() / 45, so
    /// octant 8 arises only for angles 360 to 404. Any other value falls to default, which leaves
    /// shift at 0 and offset unchanged.
    /// </summary>
    private static System.Drawing.PointF ComputeLabelPoint(ChartContext context, float position, float width, float baseY, float offset)
    {
        int octant = context.addg() / 45;
        float shift = 0;
        switch (octant)
        {
            default:
                break;
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                // Octants 0, 3, 4, 7 and 8 anchor at the bar's middle with the full offset.
                shift = width / 2;
                break;
            case 1:
            case 2:
                // Octants 1 and 2 anchor at the bar's right end, and octants 5 and 6 at its left
                // end. Both groups halve the vertical offset.
                shift = width;
                offset /= 2;
                break;
            case 5:
            case 6:
                shift = 0;
                offset /= 2;
                break;
        }
        float center = context.axnw().awla();
        position += shift;
        float span;
        // GetCornerPoint centres a front edge on the plot middle and returns a corner half that
        // edge away. So the distance from awla() is doubled into span. Example: awla() 300 and
        // position 250 give span 100 and corner 0. A position of 350 also gives span 100, but with
        // corner 1.
        if (position <= center)
        {
            span = 2 * (center - position);
            return GetCornerPoint(context, baseY + offset, span, 0f, 0);
        }
        else
        {
            span = 2 * (position - center);
            return GetCornerPoint(context, baseY + offset, span, 0f, 1);
        }
    }
    /// <summary>
    /// Works like ComputeLabelPoint, but the y used is the vertical middle of the box, top + height
    /// / 2, and depth is also passed on. Octants 1, 2, 5 and 6 force depth to 0.
    /// </summary>
    internal static System.Drawing.PointF ComputeArcPoint(ChartContext context, float position, float width, float depth, float top, float height)
    {
        float shift;
        int corner, side;
        float center, span;
        int octant = context.addg() / 45;
        shift = 0;
        side = 0;
        switch (octant)
        {
            default:
                break;
            case 0:
            case 8:
                shift = width / 2;
                break;
            case 1:
                shift = width;
                depth = 0;
                break;
            case 2:
                shift = width;
                depth = 0;
                break;
            // Octants 3 and 4 set side, which switches the result from front corners 0/1 to back
            // corners 3/2 below.
            case 3:
                shift = width / 2;
                side = 1;
                break;
            case 4:
                shift = width / 2;
                side = 2;
                break;
            case 5:
                shift = 0;
                depth = 0;
                break;
            case 6:
                shift = 0;
                depth = 0;
                break;
            case 7:
                shift = width / 2;
                break;
        }
        center = context.axnw().awla();
        position += shift;
        if (position <= center)
        {
            span = 2 * (center - position);
            if (side == 0)
                corner = 0;
            else
                corner = 3;
            return GetCornerPoint(context, top + height / 2f, span, depth, corner);
        }
        else
        {
            span = 2 * (position - center);
            if (side == 0)
                corner = 1;
            else
                corner = 2;
            return GetCornerPoint(context, top + height / 2f, span, depth, corner);
        }
    }
    /// <summary>
    /// For each [seriesIndex, pointIndex, anchor] entry, the label is measured with the plot width
    /// awkx() as the limit and centred on the anchor. The rectangle is written to akvj before
    /// akvv(), AttachCellRenderer and DrawLabel run.
    /// </summary>
    internal static void PlaceLabelTexts(Canvas canvas, ChartContext context, System.Collections.ArrayList labels)
    {
        SeriesCollection3 seriesCollection = context.axnq();
        int i = 0;
        while (i < labels.Count)
        {
            object[] label = (object[])labels[i];
            int seriesIndex = (int)label[0];
            int pointIndex = (int)label[1];
            System.Drawing.PointF anchor = (System.Drawing.PointF)label[2];
            // GetItem is dereferenced without a null check. LayoutLabels adds entries only for
            // non-null points, so entries from it always resolve.
            LabelBox box = seriesCollection.azfl(seriesIndex).bwyn().GetItem(pointIndex).bxpd();
            System.Drawing.SizeF size = CellRenderer.MeasureLabel(canvas, context.axnk(), seriesCollection,
                seriesIndex, pointIndex, (int)context.axnw().awkx());
            // Example: anchor (100, 50) with size 30.4 x 12 gives left 84.8, rounded to 85, and
            // top 44. Width is ceiled to 31 so the box is never smaller than the measured text.
            float left = anchor.X - size.Width / 2;
            float top = anchor.Y - size.Height / 2;
            box.ajcz().akvj = new System.Drawing.Rectangle(ExportHelper.RoundToInt(left), ExportHelper.RoundToInt(top),
                ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
            box.ajcz().akvv();
            CellRenderer.AttachCellRenderer(context, seriesIndex, pointIndex);
            CellRenderer.DrawLabel(canvas, context.axnk(), seriesCollection, seriesIndex, pointIndex, box.ajcz().bebl);
            i++;
        }
    }
    /// <summary>
    /// Chooses top and bottom scale factors from the series' ArcStyle, then builds box corners or a
    /// circle outline with them. previousScale is passed by ref to carry the last top scale between
    /// calls, so a zero-valued point reuses the taper of the point before it. A style that matches
    /// no case builds nothing and leaves previousScale unchanged.
    /// </summary>
    private static void AppendSegment(Canvas canvas, DataPoint2 point, ChartContext context, float baseY, float offsetY, float left, float width, float thickness, double stackedValue, ref double previousScale)
    {
        double topScale, bottomScale;
        ChartSeries3 series = point.bxoy().GetBookModel();

        // Box keeps both scales at 1, so its top and bottom are full width.
        topScale = 1;
        bottomScale = 1;
        switch (series.kns())
        {
            case ArcStyle.Box:
                BuildBoxCorners(canvas, point, context, baseY, offsetY, left, width, thickness, (float)topScale, (float)bottomScale);
                break;
            case ArcStyle.PyramidToPoint:
                // When either stacking flag is set, the taper follows the running stacked total
                // against the series sum from SumSeriesValues. Example: upper 100, stackedValue 60
                // and value 20 give top (100 - 60) / 100 = 0.4 and bottom (100 - 40) / 100 = 0.6.
                // A zero total gives 1 and avoids dividing by zero. Unstacked points use top 0 and
                // bottom 1, so the shape narrows fully to its tip.
                if (series.bwzh() || series.bwzk())
                {
                    double upper;
                    double lower;
                    SumSeriesValues(series.bwzb(), point.bxph(), out upper, out lower);

                    if (point.bnrv() == 0)
                    {
                        topScale = previousScale;
                        bottomScale = previousScale;
                    }
                    else if (point.bnrv() > 0)
                    {
                        topScale = upper == 0 ? 1 : (upper - stackedValue) / upper;
                        bottomScale = upper == 0 ? 1 : (upper - (stackedValue - point.bnrv())) / upper;
                    }
                    else
                    {
                        topScale = lower == 0 ? 1 : (lower - stackedValue) / lower;
                        bottomScale = lower == 0 ? 1 : (lower - (stackedValue - point.bnrv())) / lower;
                    }

                }
                else
                    topScale = 0;
                previousScale = topScale;
                BuildBoxCorners(canvas, point, context, baseY, offsetY, left, width, thickness, (float)topScale, (float)bottomScale);
                break;
            case ArcStyle.PyramidToMax:
                // With bwzh() set, the total comes from FindExtremeTotals. With bwzk() set, it
                // comes from SumSeriesValues. Neither flag set takes the top scale from
                // GetFillRatio(point), with bottom 1.
                if (series.bwzh())
                {
                    double upper;
                    double lower;
                    FindExtremeTotals(series.bwzb(), point.bxph(), out upper, out lower);

                    if (point.bnrv() == 0)
                    {
                        topScale = previousScale;
                        bottomScale = previousScale;
                    }
                    else if (point.bnrv() > 0)
                    {
                        topScale = upper == 0 ? 1 : (upper - stackedValue) / upper;
                        bottomScale = upper == 0 ? 1 : (upper - (stackedValue - point.bnrv())) / upper;
                    }
                    else
                    {
                        topScale = lower == 0 ? 1 : (lower - stackedValue) / lower;
                        bottomScale = lower == 0 ? 1 : (lower - (stackedValue - point.bnrv())) / lower;
                    }
                }
                else if (series.bwzk())
                {
                    double upper;
                    double lower;
                    SumSeriesValues(series.bwzb(), point.bxph(), out upper, out lower);
                    if (point.bnrv() == 0)
                    {
                        topScale = previousScale;
                        bottomScale = previousScale;
                    }
                    else if (point.bnrv() > 0)
                    {
                        topScale = upper == 0 ? 1 : (upper - stackedValue) / upper;
                        bottomScale = upper == 0 ? 1 : (upper - (stackedValue - point.bnrv())) / upper;
                    }
                    else
                    {
                        topScale = lower == 0 ? 1 : (lower - stackedValue) / lower;
                        bottomScale = lower == 0 ? 1 : (lower - (stackedValue - point.bnrv())) / lower;
                    }

                }
                else
                    topScale = (float)GetFillRatio(point);
                previousScale = topScale;
                BuildBoxCorners(canvas, point, context, baseY, offsetY, left, width, thickness, (float)topScale, (float)bottomScale);
                break;
            case ArcStyle.Cylinder:
                // A cylinder records 1 as previousScale, so a following zero-valued point is drawn
                // untapered.
                previousScale = topScale;
                BuildCircleOutline(canvas, point, context, baseY, offsetY, left, width, thickness, (float)topScale, (float)bottomScale);
                break;
            case ArcStyle.ConeToPoint:
                if (series.bwzh() || series.bwzk())
                {
                    double upper;
                    double lower;
                    SumSeriesValues(series.bwzb(), point.bxph(), out upper, out lower);
                    if (point.bnrv() == 0)
                    {
                        topScale = previousScale;
                        bottomScale = previousScale;
                    }
                    else if (point.bnrv() > 0)
                    {
                        topScale = upper == 0 ? 1 : (upper - stackedValue) / upper;
                        bottomScale = upper == 0 ? 1 : (upper - (stackedValue - point.bnrv())) / upper;
                    }
                    else
                    {
                        topScale = lower == 0 ? 1 : (lower - stackedValue) / lower;
                        bottomScale = lower == 0 ? 1 : (lower - (stackedValue - point.bnrv())) / lower;
                    }
                }
                else
                    topScale = 0;
                previousScale = topScale;
                BuildCircleOutline(canvas, point, context, baseY, offsetY, left, width, thickness, (float)topScale, (float)bottomScale);
                break;
            case ArcStyle.ConeToMax:
                if (series.bwzh())
                {
                    double upper;
                    double lower;
                    FindExtremeTotals(series.bwzb(), point.bxph(), out upper, out lower);
                    if (point.bnrv() == 0)
                    {
                        topScale = previousScale;
                        bottomScale = previousScale;
                    }
                    else if (point.bnrv() > 0)
                    {
                        topScale = upper == 0 ? 1 : (upper - stackedValue) / upper;
                        bottomScale = upper == 0 ? 1 : (upper - (stackedValue - point.bnrv())) / upper;
                    }
                    else
                    {
                        topScale = lower == 0 ? 1 : (lower - stackedValue) / lower;
                        bottomScale = lower == 0 ? 1 : (lower - (stackedValue - point.bnrv())) / lower;
                    }
                }
                else if (series.bwzk())
                {
                    double upper;
                    double lower;
                    SumSeriesValues(series.bwzb(), point.bxph(), out upper, out lower);
                    if (point.bnrv() == 0)
                    {
                        topScale = previousScale;
                        bottomScale = previousScale;
                    }
                    else if (point.bnrv() > 0)
                    {
                        topScale = upper == 0 ? 1 : (upper - stackedValue) / upper;
                        bottomScale = upper == 0 ? 1 : (upper - (stackedValue - point.bnrv())) / upper;
                    }
                    else
                    {
                        topScale = lower == 0 ? 1 : (lower - stackedValue) / lower;
                        bottomScale = lower == 0 ? 1 : (lower - (stackedValue - point.bnrv())) / lower;
                    }

                }
                else
                    topScale = (float)GetFillRatio(point);
                previousScale = topScale;
                BuildCircleOutline(canvas, point, context, baseY, offsetY, left, width, thickness, (float)topScale, (float)bottomScale);
                break;
        }
    }
    /// <summary>
    /// Builds the four corners of a flat quadrilateral centred horizontally on awkv() + awkx() / 2
    /// at height y, then returns the requested corner. corner must be between 0 and 3, or the array
    /// index throws.
    /// </summary>
    internal static System.Drawing.PointF GetCornerPoint(ChartContext context, float y, float width, float depth, int corner)
    {
        System.Drawing.PointF[] points;
        System.Drawing.PointF center = new System.Drawing.PointF(
            context.axnw().awkv() + context.axnw().awkx() / 2, y);
        float front, side, rise;
        int angle;
        float extent;
        int octant;
        // The angle is folded into 0 to 45 degrees. For example 60 becomes 90 - 60 = 30, and 120
        // becomes 30 as well.
        angle = context.addg() % 90;
        if (angle >= 45)
            angle = 90 - angle;
        octant = context.addg() / 45;
        switch (octant)
        {
            // In octants 0, 3, 4, 7 and 8, width runs along the screen and depth is drawn slanted.
            // Octants 1, 2, 5 and 6 swap the two, so depth runs along the screen.
            case 0:
            case 3:
            case 4:
            case 7:
            case 8:
                front = width;
                extent = depth;
                break;
            default:
            case 1:
            case 2:
            case 5:
            case 6:
                front = depth;
                extent = width;
                break;
        }
        // side is the horizontal slant of the slanted extent, and rise is its vertical part, using
        // adcw() in degrees. Example: extent 40 at 30 degrees gives side 20, and adcw() 20 gives
        // rise about 13.68.
        side = extent * (float)System.Math.Sin(angle * System.Math.PI / 180);
        rise = extent * (float)System.Math.Sin(context.adcw() * System.Math.PI / 180);
        points = new System.Drawing.PointF[4];
        ExportHelper.ClearPoints(points);
        // Each octant orders the corners differently around the shape. An angle outside 0 to 404
        // leaves the points as ClearPoints set them.
        switch (octant)
        {
            default:
                break;
            case 0:
            case 8:
                // Example for octant 0: centre x 300, front 100 and side 20 put corners 0 to 3 at
                // x 240, 340, 360 and 260. Corners 0 and 1 sit rise/2 below y, and corners 2 and 3
                // sit rise/2 above it.
                points[0].X = center.X - (front + side) / 2;
                points[1].X = points[0].X + front;
                points[2].X = points[1].X + side;
                points[3].X = points[0].X + side;
                points[0].Y = center.Y + rise / 2;
                points[1].Y = points[0].Y;
                points[2].Y = points[1].Y - rise;
                points[3].Y = points[2].Y;
                break;
            case 1:
                points[0].X = center.X - (front + side) / 2;
                points[1].X = points[0].X + side;
                points[2].X = points[1].X + front;
                points[3].X = points[0].X + front;
                points[0].Y = center.Y - rise / 2;
                points[1].Y = points[0].Y + rise;
                points[2].Y = points[1].Y;
                points[3].Y = points[0].Y;
                break;
            case 2:
                points[1].X = center.X - (front + side) / 2;
                points[0].X = points[1].X + side;
                points[2].X = points[1].X + front;
                points[3].X = points[0].X + front;
                points[0].Y = center.Y - rise / 2;
                points[1].Y = points[0].Y + rise;
                points[2].Y = points[1].Y;
                points[3].Y = points[0].Y;
                break;
            case 3:
                points[1].X = center.X - (front + side) / 2;
                points[0].X = points[1].X + front;
                points[2].X = points[1].X + side;
                points[3].X = points[2].X + front;
                points[0].Y = center.Y - rise / 2;
                points[1].Y = points[0].Y;
                points[2].Y = points[1].Y + rise;
                points[3].Y = points[2].Y;
                break;
            case 4:
                points[0].X = center.X + (front + side) / 2;
                points[1].X = points[0].X - front;
                points[2].X = points[1].X - side;
                points[3].X = points[2].X + front;
                points[0].Y = center.Y - rise / 2;
                points[1].Y = points[0].Y;
                points[2].Y = points[1].Y + rise;
                points[3].Y = points[2].Y;
                break;
            case 5:
                points[0].X = center.X + (front + side) / 2;
                points[1].X = points[0].X - side;
                points[2].X = points[1].X - front;
                points[3].X = points[0].X - front;
                points[0].Y = center.Y + rise / 2;
                points[1].Y = points[0].Y - rise;
                points[2].Y = points[1].Y;
                points[3].Y = points[0].Y;
                break;
            case 6:
                points[1].X = center.X + (front + side) / 2;
                points[0].X = points[1].X - side;
                points[2].X = points[1].X - front;
                points[3].X = points[0].X - front;
                points[0].Y = center.Y + rise / 2;
                points[1].Y = points[0].Y - rise;
                points[2].Y = points[1].Y;
                points[3].Y = points[0].Y;
                break;
            case 7:
                points[1].X = center.X + (front + side) / 2;
                points[0].X = points[1].X - front;
                points[2].X = points[1].X - side;
                points[3].X = points[2].X - front;
                points[0].Y = center.Y + rise / 2;
                points[1].Y = points[0].Y;
                points[2].Y = points[1].Y - rise;
                points[3].Y = points[2].Y;
                break;
        }
        return points[corner];
    }
    /// <summary>
    /// Returns two points at height offsetY + height on one bar: the same screen position at two
    /// depths 2 * barWidth apart. seriesIndex is 1-based. When seriesAxis.aaxo() is true it is
    /// mirrored, for example 1 of 4 becomes 4.
    /// </summary>
    internal static System.Drawing.PointF[] BuildEdgePoints(Canvas canvas, ChartContext context, float offsetY, float height, float position, float barWidth, int seriesIndex, int seriesCount)
    {
        float depth, span;
        System.Drawing.PointF[] edges;
        float center, middle;
        // The gap is adcu() percent of the bar width, for example 50 percent of 10 gives 5.
        float gap = barWidth * context.adcu() / 100;
        edges = new System.Drawing.PointF[2];
        ExportHelper.ClearPoints(edges);
        center = context.axnw().awla();
        Axis2 seriesAxis = context.axnu();
        float seriesDepth = context.axnw().awky() / seriesCount;
        middle = seriesCount / 2f;
        if (seriesAxis.aaxo())
            seriesIndex = seriesCount + 1 - seriesIndex;
        // Series in the front half use corners 0/1, and their depth shrinks toward the middle.
        // Because the test also requires !aaxo(), every series takes the back branch when
        // seriesAxis.aaxo() is true.
        if (seriesIndex <= middle && !seriesAxis.aaxo())
        {
            // Example: seriesCount 4 and awky() 200 give seriesDepth 50 and middle 2. Series 1
            // with barWidth 10 and gap 5 gives depth ((2 - 1) * 50 + 2.5 + 10) * 2 = 125, then 105
            // for the second point. The doubling matches GetCornerPoint placing corners half the
            // given depth from its centre.
            depth = ((middle - seriesIndex) * seriesDepth + gap / 2 + barWidth) * 2;
            if (position <= center)
            {
                span = 2 * (center - position);
                edges[0] = GetCornerPoint(context, offsetY + height, span, depth, 0);
                depth -= barWidth * 2;
                edges[1] = GetCornerPoint(context, offsetY + height, span, depth, 0);
            }
            else
            {
                span = 2 * (position - center);
                edges[0] = GetCornerPoint(context, offsetY + height, span, depth, 1);
                depth -= barWidth * 2;
                edges[1] = GetCornerPoint(context, offsetY + height, span, depth, 1);
            }
        }
        else
        {
            // Back-half series use a positive depth from the middle, and corners 3/2 on the back
            // edge. The depth grows by 2 * barWidth for the second point.
            depth = ((seriesIndex - middle) * seriesDepth - gap / 2 - barWidth) * 2;
            if (position <= center)
            {
                span = 2 * (center - position);
                edges[0] = GetCornerPoint(context, offsetY + height, span, depth, 3);
                depth += barWidth * 2;
                edges[1] = GetCornerPoint(context, offsetY + height, span, depth, 3);
            }

            else
            {
                span = 2 * (position - center);
                edges[0] = GetCornerPoint(context, offsetY + height, span, depth, 2);
                depth += barWidth * 2;
                edges[1] = GetCornerPoint(context, offsetY + height, span, depth, 2);
            }
        }
        return edges;
    }
    /// <summary>
    /// Sends each point to the polygon or curved builder by the series' ArcStyle. Box and Cylinder
    /// use a top scale of 1. PyramidToPoint and ConeToPoint use 0, which closes the top to a point.
    /// PyramidToMax, ConeToMax and any other style build nothing here.
    /// </summary>
    private static void AddSegmentByKind(Canvas canvas, DataPoint2 point, ChartContext context, float baseY, float offsetY, float left, float width, float thickness, int seriesIndex, int seriesCount)
    {
        switch (point.bxoy().GetBookModel().kns())
        {
            default:
                break;
            case ArcStyle.Box:
                AddPolygonSegment(canvas, point, context, baseY, offsetY, left, width, thickness, seriesIndex, seriesCount, 1);
                break;
            case ArcStyle.Cylinder:
                AddCurvedSegment(canvas, point, context, baseY, offsetY, left, width, thickness, seriesIndex, seriesCount, 1);
                break;
            case ArcStyle.PyramidToPoint:
                AddPolygonSegment(canvas, point, context, baseY, offsetY, left, width, thickness, seriesIndex, seriesCount, 0);
                break;
            case ArcStyle.ConeToPoint:
                AddCurvedSegment(canvas, point, context, baseY, offsetY, left, width, thickness, seriesIndex, seriesCount, 0);
                break;
            case ArcStyle.PyramidToMax:
                break;
            case ArcStyle.ConeToMax:
                break;
        }
    }
    /// <summary>
    /// Builds eight corners for one bar segment. Corners 0 to 3 form the base ring at baseY.
    /// Corners 4 to 7 form the top ring, shifted down by offsetY and narrowed to topScale of the
    /// width. The base goes to point.bxos and the top to point.bxot before DrawBoxFaces paints
    /// them.
    /// </summary>
    private static void AddPolygonSegment(Canvas canvas, DataPoint2 point, ChartContext context, float baseY, float offsetY, float left, float width, float thickness, int seriesIndex, int seriesCount, float topScale)
    {
        float depthPos;
        System.Drawing.PointF[] corners;
        int side;
        bool front;
        float span;
        int step;
        float center, bottomLeft, topLeft;
        int nearCorner, farCorner;
        float middle;
        System.Drawing.PointF corner;
        float gap = thickness * context.adcu() / 100;
        corners = new System.Drawing.PointF[8];
        ExportHelper.ClearPoints(corners);
        center = context.axnw().awla();
        Axis2 seriesAxis = context.axnu();
        bottomLeft = left;
        // The top is centred over the base. Example: left 100, width 40 and topScale 0 put both
        // top edges at x 120, while topScale 1 makes the top match the base.
        topLeft = left + width * (1 - topScale) / 2;
        float seriesDepth = context.axnw().awky() / seriesCount;
        middle = (float)seriesCount / 2;
        if (seriesAxis.aaxo())
            seriesIndex = seriesCount + 1 - seriesIndex;
        front = false;
        if (seriesIndex <= middle)
        {
            if (!seriesAxis.aaxo())
                front = true;
        }
        // This is the depth of the series' front face from the middle, doubled for GetCornerPoint.
        // Front-half series negate it, so the same formula serves both halves.
        depthPos = ((seriesIndex - middle) * seriesDepth - gap / 2 - thickness) * 2;
        if (front)
        {
            depthPos = -depthPos;
            nearCorner = 0;
            farCorner = 1;
        }
        else
        {
            nearCorner = 3;
            farCorner = 2;
        }
        // The first pass uses step 3 and the second step 1. Side 0 fills base corners 0 and 3, and
        // side 1 fills 1 and 2. This keeps the four corners in ring order.
        step = 3;
        corner = System.Drawing.PointF.Empty;
        for (side = 0; side < 2; side++)
        {
            if (bottomLeft <= center)
            {
                span = 2 * (center - bottomLeft);
                corners[side] = GetCornerPoint(context, baseY, span, depthPos, nearCorner);
                if (front)
                    depthPos -= thickness * 2;
                else
                    depthPos += thickness * 2;
                // The second base corner is one thickness deeper: 2 * thickness in
                // GetCornerPoint's doubled units. It moves away from the viewer for front series
                // and toward the middle for back series.
                corners[side + step] = GetCornerPoint(context, baseY, span, depthPos, nearCorner);
            }
            else
            {
                span = 2 * (bottomLeft - center);
                corners[side] = GetCornerPoint(context, baseY, span, depthPos, farCorner);
                if (front)
                    depthPos -= thickness * 2;
                else
                    depthPos += thickness * 2;
                corners[side + step] = GetCornerPoint(context, baseY, span, depthPos, farCorner);
            }
            // depthPos is reset before the top ring because the base step above changed it.
            depthPos = ((seriesIndex - middle) * seriesDepth - gap / 2 - thickness) * 2;
            if (front)
                depthPos = -depthPos;
            if (topLeft <= center)
            {
                span = 2 * (center - topLeft);
                corner = GetCornerPoint(context, baseY, span, OffsetByDepth(depthPos, front, thickness, topScale), nearCorner);
                corners[side + 4].X = corner.X;
                corners[side + 4].Y = corner.Y + offsetY;
                // Only a full-width top steps its far corner by the thickness. Tapered tops leave
                // the depth to OffsetByDepth with topScale.
                if (topScale == 1)
                {
                    if (front)
                        depthPos -= thickness * 2;
                    else
                        depthPos += thickness * 2;
                }
                corner = GetCornerPoint(context, baseY, span, OffsetByDepth(depthPos, front, thickness, topScale), nearCorner);
                corners[side + step + 4].X = corner.X;
                corners[side + step + 4].Y = corner.Y + offsetY;
            }
            else
            {
                span = 2 * (topLeft - center);
                corner = GetCornerPoint(context, baseY, span, OffsetByDepth(depthPos, front, thickness, topScale), farCorner);
                corners[side + 4].X = corner.X;
                corners[side + 4].Y = corner.Y + offsetY;
                if (topScale == 1)
                {
                    if (front)
                        depthPos -= thickness * 2;
                    else
                        depthPos += thickness * 2;
                }
                corner = GetCornerPoint(context, baseY, span, OffsetByDepth(depthPos, front, thickness, topScale), farCorner);
                corners[side + step + 4].X = corner.X;
                corners[side + step + 4].Y = corner.Y + offsetY;
            }
            step = 1;
            // The right edge of the base is a full width on, while the top's right edge is only
            // width * topScale on.
            bottomLeft += width;
            topLeft += width * topScale;
            depthPos = ((seriesIndex - middle) * seriesDepth - gap / 2 - thickness) * 2;
            if (front)
                depthPos = -depthPos;
        }
        point.bxos.Add(new System.Drawing.PointF(corners[0].X, corners[0].Y));
        point.bxos.Add(new System.Drawing.PointF(corners[1].X, corners[1].Y));
        point.bxos.Add(new System.Drawing.PointF(corners[2].X, corners[2].Y));
        point.bxos.Add(new System.Drawing.PointF(corners[3].X, corners[3].Y));
        point.bxot.Add(new System.Drawing.PointF(corners[4].X, corners[4].Y));
        point.bxot.Add(new System.Drawing.PointF(corners[5].X, corners[5].Y));
        point.bxot.Add(new System.Drawing.PointF(corners[6].X, corners[6].Y));
        point.bxot.Add(new System.Drawing.PointF(corners[7].X, corners[7].Y));
        DrawBoxFaces(canvas, context, point, corners, offsetY);
    }
    /// <summary>
    /// Traces an elliptical base outline and a topScale-scaled top outline at one degree steps,
    /// keyed 0 to 360 in two hashtables. The keys 0 to 359 are copied into point.bxot (base) and
    /// point.bxos (top, shifted by offsetY). DrawRing then draws them for 180 to 360.
    /// </summary>
    private static void AddCurvedSegment(Canvas canvas, DataPoint2 point, ChartContext context, float baseY, float offsetY, float left, float width, float thickness, int seriesIndex, int seriesCount, float topScale)
    {
        int degree;
        float span;
        System.Collections.Hashtable outline, shiftedOutline;
        bool front;
        float depthPos, sideOffset, along;
        float center = context.axnw().awla();
        outline = new System.Collections.Hashtable();
        shiftedOutline = new System.Collections.Hashtable();
        int nearCorner, farCorner, angle;
        double radians;
        float middleX = left + width / 2;
        Axis2 seriesAxis;
        float middle;
        float gap = thickness * context.adcu() / 100;
        seriesAxis = context.axnu();
        float seriesDepth = context.axnw().awky() / seriesCount;
        middle = (float)seriesCount / 2;
        if (seriesAxis.aaxo())
            seriesIndex = seriesCount + 1 - seriesIndex;
        front = false;
        if (seriesIndex <= middle)
            if (!seriesAxis.aaxo())
                front = true;
        // The ellipse centre sits half a thickness from the front face, doubled for
        // GetCornerPoint. Front-half series negate it, as in AddPolygonSegment.
        depthPos = ((seriesIndex - middle) * seriesDepth - gap / 2 - thickness / 2) * 2;
        if (front)
        {
            depthPos = -depthPos;
            nearCorner = 0;
            farCorner = 1;
        }
        else
        {
            nearCorner = 3;
            farCorner = 2;
        }
        // Only 0 to 180 degrees are computed. Each step also fills the mirrored key 360 - degree,
        // which has the same x and the opposite depth side. At 180 both keys are the same, and the
        // ContainsKey checks stop Hashtable.Add from throwing on the duplicate.
        for (degree = 0; degree <= 180; degree++)
        {
            radians = degree * System.Math.PI / 180;
            // Example at 90 degrees: cos is 0, so along is middleX and the depth offset is a full
            // thickness. Keys 90 and 270 land on either side of depthPos.
            sideOffset = (float)(thickness * System.Math.Sin(radians));
            along = (float)(middleX + width / 2 * System.Math.Cos(radians));
            if (along <= center)
            {
                span = 2 * (center - along);
                if (!outline.ContainsKey(360 - degree))
                    outline.Add(360 - degree, GetCornerPoint(context, baseY, span, ComputeOffset(360 - degree, front, depthPos, sideOffset), nearCorner));
                if (!outline.ContainsKey(degree))
                    outline.Add(degree, GetCornerPoint(context, baseY, span, ComputeOffset(degree, front, depthPos, sideOffset), nearCorner));
            }
            else
            {
                span = 2 * (along - center);
                if (!outline.ContainsKey(360 - degree))
                    outline.Add(360 - degree, GetCornerPoint(context, baseY, span, ComputeOffset(360 - degree, front, depthPos, sideOffset), farCorner));
                if (!outline.ContainsKey(degree))
                    outline.Add(degree, GetCornerPoint(context, baseY, span, ComputeOffset(degree, front, depthPos, sideOffset), farCorner));
            }
            // The top outline scales both the horizontal radius and the depth radius by topScale.
            // A topScale of 0 collapses every top point to middleX at depthPos, giving a cone tip.
            along = (float)(middleX + width / 2 * topScale * System.Math.Cos(radians));
            sideOffset = (float)(thickness * topScale * System.Math.Sin(radians));
            if (along <= center)
            {
                span = 2 * (center - along);
                if (!shiftedOutline.ContainsKey(360 - degree))
                {
                    System.Drawing.PointF mirrored = GetCornerPoint(context, baseY, span, ComputeOffset(360 - degree, front, depthPos, sideOffset), nearCorner);
                    mirrored.Y = mirrored.Y + offsetY;
                    shiftedOutline.Add(360 - degree, mirrored);
                }

                if (!shiftedOutline.ContainsKey(degree))
                {
                    System.Drawing.PointF current = GetCornerPoint(context, baseY, span, ComputeOffset(degree, front, depthPos, sideOffset), nearCorner);
                    current.Y = current.Y + offsetY;
                    shiftedOutline.Add(degree, current);
                }

            }
            else
            {
                span = 2 * (along - center);
                if (!shiftedOutline.ContainsKey(360 - degree))
                {
                    System.Drawing.PointF mirrored = GetCornerPoint(context, baseY, span, ComputeOffset(360 - degree, front, depthPos, sideOffset), farCorner);
                    mirrored.Y = mirrored.Y + offsetY;
                    shiftedOutline.Add(360 - degree, mirrored);
                }

                if (!shiftedOutline.ContainsKey(degree))
                {
                    System.Drawing.PointF current = GetCornerPoint(context, baseY, span, ComputeOffset(degree, front, depthPos, sideOffset), farCorner);
                    current.Y = current.Y + offsetY;
                    shiftedOutline.Add(degree, current);
                }

            }
        }
        // Keys 0 to 359 are all present because steps 0 to 180 cover them directly or as 360 -
        // degree. Key 360 is filled but never copied.
        for (angle = 0; angle < 360; angle++)
        {
            point.bxot.Add(outline[angle]);
            point.bxos.Add(shiftedOutline[angle]);
        }
        DrawRing(canvas, point, outline, shiftedOutline, offsetY, 180, 360);
    }
    /// <summary>
    /// Returns the depth for one outline angle: offset is added on one side of the ellipse and
    /// subtracted on the other. Which side gets which flips with front. Example: front, angle 270,
    /// center 40 and offset 5 give 45, while angle 90 gives 35.
    /// </summary>
    private static float ComputeOffset(int angle, bool front, float center, float offset)
    {
        if (front)
        {
            if (angle > 180)
                return center + offset;
            return center - offset;
        }
        if (angle <= 180)
            return center + offset;
        return center - offset;
    }
}
