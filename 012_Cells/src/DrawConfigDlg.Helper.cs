internal partial struct ArcRenderer
{
    /// <summary>
    /// Builds label placements by walking every series and category in an order chosen from
    /// area.addg(). For each point that is present and not read-only, it works out an x from the
    /// category's unit offset and a y offset from the scaled value. It queues a slice holding the
    /// point and its two GetBoundingCorners points, and records a placement of [plotOrder,
    /// pointIndex, frontPoint, backPoint]. The queued slices go to DrawSlices once per series.
    /// Drawing therefore happens here as a side effect, and the returned list holds only the
    /// placements.
    /// </summary>
    private static System.Collections.ArrayList BuildLabelPlacements(Canvas canvas, ChartArea area, float baseY, double maxValue)
    {
        SeriesCollection seriesCollection = area.addj();
        _ = seriesCollection.Count;
        ValueAxis valueAxis = area.addo();
        ValueAxis categoryAxis = area.adcl();
        ValueAxis seriesAxis = area.adds();
        float gapWidth = area.adct() / 100f;
        float gapDepth = area.adcu() / 100f;
        System.Collections.ArrayList placements = new System.Collections.ArrayList();
        DateUnit baseUnit = categoryAxis.aaxg();
        int categoryMin = (int)categoryAxis.aaya();
        int categoryMax = (int)categoryAxis.aaxw();
        int categoryCount = 0;
        bool betweenTicks = categoryAxis.aaxb() || area.addc();
        if (betweenTicks)
        {
            categoryCount = AxisGridPainter.DiffUnits(baseUnit, categoryMax, categoryMin, area.aded()) + 1;
        }
        else
        {
            categoryCount = AxisGridPainter.DiffUnits(baseUnit, categoryMax, categoryMin, area.aded());
            if (categoryCount == 0)
            {
                categoryCount = 1;
            }
        }
        // Spreads the width from area.addx().acgj() evenly over the slots; for example, 400 across
        // 5 slots gives categoryWidth 80.
        float categoryWidth = area.addx().acgj() / categoryCount;
        double axisMax = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaxw()) : valueAxis.aaxw();
        double axisMin = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaya()) : valueAxis.aaya();
        maxValue = valueAxis.aaxl() ? valueAxis.aaxq(maxValue) : maxValue;
        // For example, categoryWidth 80, gapWidth 1.5 and gapDepth 0.5 give 80 * 1.5 / 1.5 = 80;
        // with gapDepth 1.5 the result is 80 * 1.5 / 2.5 = 48.
        float barWidth = categoryWidth * gapWidth / (1f + gapDepth);
        System.Collections.ArrayList slices = new System.Collections.ArrayList();
        System.Collections.IList seriesList = seriesCollection.aeyv();
        // The category keys come from MeasureAllLabels. Their count sets how many points each
        // series is asked for, whatever that series actually holds.
        IntList categories = AxisLabelLayout.MeasureAllLabels(area.addj().aeyn(), area.aded());
        int pointCount = categories.GetCount();
        // The addg() value is treated as degrees in two bands: [0,90) and [180,270) use this
        // branch, and [90,180) and [270,360) use the next. A value outside 0 to 359 matches
        // neither band, so nothing is drawn and the returned list is empty.
        if ((area.addg() >= 0 && area.addg() < 90) || (area.addg() >= 180 && area.addg() < 270))
        {
            for (int i = 0; i < seriesList.Count; i++)
            {
                // This branch starts from the last series. In [180,270) the index is mirrored back
                // to forward order, and seriesAxis.aaxo() mirrors it once more. With 3 series and
                // i = 0, the index starts at 2, becomes 0 in [180,270), and returns to 2 if aaxo()
                // is also true.
                int seriesIndex = seriesList.Count - 1 - i;
                if (area.addg() >= 180 && area.addg() < 270)
                {
                    seriesIndex = seriesList.Count - 1 - seriesIndex;
                }
                if (seriesAxis.aaxo())
                {
                    seriesIndex = seriesList.Count - 1 - seriesIndex;
                }
                Series series = (Series)seriesList[seriesIndex];
                int plotOrder = series.kpe();
                DataPointCollection points = series.knl();
                for (int j = 0; j < pointCount; j++)
                {
                    int categoryIndex = j;
                    // In [180,270), categories are visited back to front, so x steps from the last
                    // category toward the first.
                    if (area.addg() >= 180 && area.addg() < 270)
                    {
                        categoryIndex = pointCount - 1 - categoryIndex;
                    }
                    int category = categories[categoryIndex];
                    // The category key is snapped to the start of its unit before being measured
                    // from the axis minimum. For example, unitOffset 2 with categoryWidth 80 and
                    // acgh() 50 gives x = 210, and betweenTicks moves it to 250, the slot's
                    // middle.
                    category = AxisGridPainter.StartOf(baseUnit, category, area.aded());
                    int unitOffset = AxisGridPainter.DiffUnits(baseUnit, category, (int)categoryAxis.aaya(), area.aded());
                    float categoryOffset = categoryWidth * unitOffset;
                    float x = area.addx().acgh() + categoryOffset;
                    if (betweenTicks)
                    {
                        x += categoryWidth / 2f;
                    }
                    // pointIndex is the index used to fetch the data point and the one stored in
                    // the placement. When categoryAxis.aaxo() is true it is mirrored, so with 5
                    // points, categoryIndex 1 reads point 3.
                    int pointIndex = categoryIndex;
                    if (categoryAxis.aaxo())
                    {
                        pointIndex = pointCount - 1 - categoryIndex;
                    }
                    ShapeNode3 point = points.aqjd(pointIndex);
                    // A null or read-only point adds a null slice here, so the slices passed to
                    // DrawSlices keep one entry per category in this branch. No placement is
                    // recorded for it.
                    if (point != null && !point.GetIsReadOnly())
                    {
                        double pointValue = valueAxis.bxrx(point.GetOpacity());
                        // Distance from maxValue down to the point, as a fraction of the axis
                        // range, scaled by acgl(). For example, maxValue 100, value 40, range 0 to
                        // 100 and acgl() 300 give 180. The sign flips when valueAxis.aaxo() is
                        // true.
                        float valueOffset = (float)((maxValue - pointValue) / (axisMax - axisMin) * area.addx().acgl());
                        if (valueAxis.aaxo())
                        {
                            valueOffset = -valueOffset;
                        }
                        object[] slice = new object[2];
                        slice[0] = point;
                        // plotOrder + 1 is passed because GetBoundingCorners takes a 1-based
                        // series number and compares it with half the series count.
                        slice[1] = GetBoundingCorners(canvas, area, baseY, valueOffset, x, barWidth, plotOrder + 1, seriesList.Count);
                        slices.Add(slice);
                        // Both points share the bar's x and the value's y. The front one uses
                        // depth 0 and the back one uses depth barWidth, giving the two ends that
                        // labels can anchor or lead to.
                        System.Drawing.PointF frontPoint = GetAnglePoint(area, x, 0f, baseY + valueOffset);
                        System.Drawing.PointF backPoint = GetAnglePoint(area, x, barWidth, baseY + valueOffset);
                        // Placement layout: slot 0 plotOrder (read later as the series index),
                        // slot 1 pointIndex, slot 2 front point, slot 3 back point.
                        object[] placement = new object[4];
                        placement[0] = plotOrder;
                        placement[1] = pointIndex;
                        placement[2] = frontPoint;
                        placement[3] = backPoint;
                        placements.Add(placement);
                    }
                    else
                    {
                        slices.Add(null);
                    }
                }
                // Slices are drawn and cleared after each series. Each DrawSlices call therefore
                // sees one series only, and series are painted in loop order, so later series draw
                // over earlier ones.
                DrawSlices(canvas, area, slices);
                slices.Clear();
            }
        }
        else if ((area.addg() >= 90 && area.addg() < 180) || (area.addg() >= 270 && area.addg() < 360))
        {
            // This branch walks series forward. In [270,360) the order is reversed, and
            // seriesAxis.aaxo() reverses it again, mirroring the first branch's rules.
            for (int k = 0; k < seriesList.Count; k++)
            {
                int seriesIndex = k;
                if (area.addg() >= 270 && area.addg() < 360)
                {
                    seriesIndex = seriesList.Count - 1 - seriesIndex;
                }
                if (seriesAxis.aaxo())
                {
                    seriesIndex = seriesList.Count - 1 - seriesIndex;
                }
                Series series = (Series)seriesList[seriesIndex];
                int plotOrder = series.kpe();
                DataPointCollection points = series.knl();
                for (int l = 0; l < pointCount; l++)
                {
                    int categoryIndex = l;
                    // In [270,360), categories run back to front, matching the [180,270) handling
                    // above.
                    if (area.addg() >= 270 && area.addg() < 360)
                    {
                        categoryIndex = pointCount - 1 - categoryIndex;
                    }
                    int category = categories[categoryIndex];
                    category = AxisGridPainter.StartOf(baseUnit, category, area.aded());
                    int unitOffset = AxisGridPainter.DiffUnits(baseUnit, category, (int)categoryAxis.aaya(), area.aded());
                    float categoryOffset = categoryWidth * unitOffset;
                    float x = area.addx().acgh() + categoryOffset;
                    if (betweenTicks)
                    {
                        x += categoryWidth / 2f;
                    }
                    int pointIndex = categoryIndex;
                    if (categoryAxis.aaxo())
                    {
                        pointIndex = pointCount - 1 - categoryIndex;
                    }
                    ShapeNode3 point = points.aqjd(pointIndex);
                    // In this branch, a null or read-only point adds neither a slice nor a
                    // placement, so the slices list holds only drawn points.
                    if (point != null && !point.GetIsReadOnly())
                    {
                        double pointValue = valueAxis.bxrx(point.GetOpacity());
                        float valueOffset = (float)((maxValue - pointValue) / (axisMax - axisMin) * area.addx().acgl());
                        if (valueAxis.aaxo())
                        {
                            valueOffset = -valueOffset;
                        }
                        object[] slice = new object[2];
                        slice[0] = point;
                        slice[1] = GetBoundingCorners(canvas, area, baseY, valueOffset, x, barWidth, plotOrder + 1, seriesList.Count);
                        slices.Add(slice);
                        System.Drawing.PointF frontPoint = GetAnglePoint(area, x, 0f, baseY + valueOffset);
                        System.Drawing.PointF backPoint = GetAnglePoint(area, x, barWidth, baseY + valueOffset);
                        object[] placement = new object[4];
                        placement[0] = plotOrder;
                        placement[1] = pointIndex;
                        placement[2] = frontPoint;
                        placement[3] = backPoint;
                        placements.Add(placement);
                    }
                }
                DrawSlices(canvas, area, slices);
                slices.Clear();
            }
        }
        return placements;
    }

    /// <summary>
    /// Inserts item into items, keeping the list ordered by a rounded key of item[2] + item[3].
    /// Both slots must hold boxed floats, or the unboxing casts throw. The order is descending when
    /// area.adcw() &gt;= 0 and ascending otherwise. For example, 10.2 + 5.4 + 0.5 truncates to 16.
    /// </summary>
    private static void InsertLabelSorted(double value, object[] item, System.Collections.ArrayList items, ValueAxis axis)
    {
        ChartArea area = axis.bxru();
        int itemPosition = (int)((float)item[2] + (float)item[3] + 0.5);
        // An empty list takes the item directly, since the loop below only inserts relative to
        // existing entries.
        if (items.Count == 0)
        {
            items.Add(item);
            return;
        }
        for (int i = 0; i < items.Count; i++)
        {
            object[] current = (object[])items[i];
            int currentPosition = (int)((float)current[2] + (float)current[3] + 0.5);
            // Descending case: the item goes before the first entry whose key is smaller.
            if (area.adcw() >= 0)
            {
                if (itemPosition > currentPosition)
                {
                    items.Insert(i, item);
                    return;
                }
                // On a tie, the item is placed next to the first equal entry only. With
                // axis.aaxo() true, a positive value goes before it and zero or negative after.
                // Without aaxo(), a negative value goes before and zero or positive after.
                if (itemPosition == currentPosition)
                {
                    if (axis.aaxo())
                    {
                        if (value > 0.0)
                        {
                            items.Insert(i, item);
                            return;
                        }
                        items.Insert(i + 1, item);
                        return;
                    }
                    if (value < 0.0)
                    {
                        items.Insert(i, item);
                        return;
                    }
                    items.Insert(i + 1, item);
                    return;
                }
                // The end of the list was reached with no smaller or equal key, so the item is
                // appended as the smallest.
                if (i == items.Count - 1)
                {
                    items.Add(item);
                    return;
                }
            }
            else
            {
                // Ascending case: the item goes before the first entry whose key is larger. The
                // tie rule here is the descending one with the aaxo() test inverted.
                if (itemPosition < currentPosition)
                {
                    items.Insert(i, item);
                    return;
                }
                if (itemPosition == currentPosition)
                {
                    if (!axis.aaxo())
                    {
                        if (value > 0.0)
                        {
                            items.Insert(i, item);
                            return;
                        }
                        items.Insert(i + 1, item);
                        return;
                    }
                    if (value < 0.0)
                    {
                        items.Insert(i, item);
                        return;
                    }
                    items.Insert(i + 1, item);
                    return;
                }
                if (i == items.Count - 1)
                {
                    items.Add(item);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Moves x to the middle of width, then gets a front corner from GetCornerPoint. The width
    /// passed is twice x's gap from acgm(), corner 0 on the left side and corner 1 on the right.
    /// The point is then pushed up or down by a padding. For example, acgm() 200, x 150 and width
    /// 20 give x 160, distance 80 and corner 0.
    /// </summary>
    private static System.Drawing.PointF GetEdgePoint(ChartArea area, float x, float width, float depth, float top, float offset, bool above)
    {
        float halfWidth = width / 2f;
        float center = area.addx().acgm();
        x += halfWidth;
        System.Drawing.PointF point = System.Drawing.PointF.Empty;
        if (x <= center)
        {
            float distance = 2f * (center - x);
            point = GetCornerPoint(area, top + offset, distance, depth, 0);
        }
        else
        {
            float distance = 2f * (x - center);
            point = GetCornerPoint(area, top + offset, distance, depth, 1);
        }
        // Padding clears twice CellRenderer3.Padding plus one pixel; if Padding were 3, the point
        // would move 7 pixels.
        float padding = 2 * CellRenderer3.Padding + 1;
        if (above)
        {
            point.Y -= padding;
        }
        else
        {
            point.Y += padding;
        }
        return point;
    }

    /// <summary>
    /// Works like GetEdgePoint but without the half-width shift or padding. GetCornerPoint centres
    /// the doubled distance on acgh() + acgj()/2, so with depth 0 the returned front corner lies
    /// that gap from that centre on x's side. Depth then moves it back along the projected depth.
    /// </summary>
    internal static System.Drawing.PointF GetAnglePoint(ChartArea area, float x, float depth, float y)
    {
        float center = area.addx().acgm();
        float distance;
        if (x <= center)
        {
            distance = 2f * (center - x);
            return GetCornerPoint(area, y, distance, depth, 0);
        }
        distance = 2f * (x - center);
        return GetCornerPoint(area, y, distance, depth, 1);
    }

    /// <summary>
    /// Uses addg() / 45 as an octant to choose how far to shift x across the width, whether to drop
    /// depth, and whether to use a front corner (0 or 1) or a back corner (3 or 2). The y is always
    /// the vertical middle of top..top+height. For example, addg() 100 gives octant 2, so x shifts
    /// by the full width and depth is 0.
    /// </summary>
    internal static System.Drawing.PointF GetSectorPoint(ChartArea area, float x, float width, float depth, float top, float height)
    {
        int octant = area.addg() / 45;
        float shift = 0f;
        int cornerSet = 0;
        switch (octant)
        {
            case 0:
            // Octant 8 is reached only for addg() from 360 to 404. Larger values fall to default,
            // which leaves shift 0, keeps depth and uses front corners.
            case 8:
                shift = width / 2f;
                break;
            case 1:
                shift = width;
                // Octants 1, 2, 5 and 6 zero the depth, so the point sits on the front face at x
                // plus 0 or the full width.
                depth = 0f;
                break;
            case 2:
                shift = width;
                depth = 0f;
                break;
            case 3:
                shift = width / 2f;
                // cornerSet is only compared with zero, so the values 1 and 2 both select the
                // depth-shifted corners 3 and 2.
                cornerSet = 1;
                break;
            case 4:
                shift = width / 2f;
                cornerSet = 2;
                break;
            case 5:
                shift = 0f;
                depth = 0f;
                break;
            case 6:
                shift = 0f;
                depth = 0f;
                break;
            case 7:
                shift = width / 2f;
                break;
            default:
                break;
        }
        float center = area.addx().acgm();
        x += shift;
        float distance;
        int corner;
        if (x <= center)
        {
            distance = 2f * (center - x);
            if (cornerSet == 0)
            {
                corner = 0;
            }
            else
            {
                corner = 3;
            }
            return GetCornerPoint(area, top + height / 2f, distance, depth, corner);
        }
        distance = 2f * (x - center);
        if (cornerSet == 0)
        {
            corner = 1;
        }
        else
        {
            corner = 2;
        }
        return GetCornerPoint(area, top + height / 2f, distance, depth, corner);
    }

    /// <summary>
    /// Places and paints each label from five-slot entries: series index, point index, anchor, a
    /// bool for above or below, and a leader point. The label is centred horizontally on the anchor
    /// and set 4 pixels above or below it. For example, anchor (100,50), size 40x12 and above give
    /// the box at (80,34).
    /// </summary>
    internal static void PositionLabelsAboveOrBelow(Canvas canvas, ChartArea area, System.Collections.ArrayList placements)
    {
        SeriesCollection seriesCollection = area.addj();
        for (int i = 0; i < placements.Count; i++)
        {
            object[] entry = (object[])placements[i];
            int seriesIndex = (int)entry[0];
            int pointIndex = (int)entry[1];
            System.Drawing.PointF anchor = (System.Drawing.PointF)entry[2];
            bool above = (bool)entry[3];
            System.Drawing.PointF leaderPoint = (System.Drawing.PointF)entry[4];
            Series series = seriesCollection.aeyn(seriesIndex);
            DataLabel2 label = series.knl().aqjd(pointIndex).GetLineFormat();
            // Format is reset before measuring, so MeasureCell sees the cell's own settings.
            // acgj() is passed, cast to int, as the width limit.
            CellRenderer3.ResetCellFormat(area, seriesIndex, pointIndex);
            System.Drawing.SizeF size = CellRenderer3.MeasureCell(canvas, area.adcl(), seriesCollection, seriesIndex, pointIndex, (int)area.addx().acgj());
            float left = anchor.X - size.Width / 2f;
            float spacing = 4f;
            float top;
            if (above)
            {
                top = anchor.Y - size.Height - spacing;
            }
            else
            {
                top = anchor.Y + spacing;
            }
            // Position is rounded and size rounded up, so the box never ends up smaller than
            // measured; a width of 40.2 becomes 41.
            label.atob().auwq = new System.Drawing.Rectangle(ExportHelper.RoundToInt(left), ExportHelper.RoundToInt(top), ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
            // After akvv() runs, PaintCell and the connector read bebl rather than the auwq just
            // set, so this call has to stay between them.
            label.atob().akvv();
            CellRenderer3.PaintCell(canvas, area.adcl(), seriesCollection, seriesIndex, pointIndex, label.atob().bebl);
            // The connector is skipped only when bebt() and bebu() are both true, and drawn only
            // when series.koh() is true.
            bool hidden = label.atob().bebt() && label.atob().bebu();
            if (series.koh() && !hidden)
            {
                CellRenderer3.DrawConnector(canvas, series.koj(), label.atob().bebl, leaderPoint, 4f, System.Drawing.RectangleF.Empty);
            }
        }
    }

    /// <summary>
    /// Centres each label on its anchor on both axes. The leader runs to whichever of the two end
    /// points in slots 3 and 4 lies on the label's side of their midpoint. For example, ends at x
    /// 100 and 140 give midpoint 120, and a label centred at 130 leads to 140.
    /// </summary>
    internal static void PositionLabelsAtPoint(Canvas canvas, ChartArea area, System.Collections.ArrayList placements)
    {
        SeriesCollection seriesCollection = area.addj();
        for (int i = 0; i < placements.Count; i++)
        {
            object[] entry = (object[])placements[i];
            int seriesIndex = (int)entry[0];
            int pointIndex = (int)entry[1];
            System.Drawing.PointF anchor = (System.Drawing.PointF)entry[2];
            System.Drawing.PointF leftEnd = (System.Drawing.PointF)entry[3];
            System.Drawing.PointF rightEnd = (System.Drawing.PointF)entry[4];
            Series series = seriesCollection.aeyn(seriesIndex);
            DataLabel2 label = series.knl().aqjd(pointIndex).GetLineFormat();
            CellRenderer3.ResetCellFormat(area, seriesIndex, pointIndex);
            System.Drawing.SizeF size = CellRenderer3.MeasureCell(canvas, area.adcl(), seriesCollection, seriesIndex, pointIndex, (int)area.addx().acgj());
            float left = anchor.X - size.Width / 2f;
            float top = anchor.Y - size.Height / 2f;
            label.atob().auwq = new System.Drawing.Rectangle(ExportHelper.RoundToInt(left), ExportHelper.RoundToInt(top), ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
            label.atob().akvv();
            CellRenderer3.PaintCell(canvas, area.adcl(), seriesCollection, seriesIndex, pointIndex, label.atob().bebl);
            bool hidden = label.atob().bebt() && label.atob().bebu();
            if (series.koh() && !hidden)
            {
                float labelCenter = label.atob().bebl.X + label.atob().bebl.Width / 2f;
                float middle = (leftEnd.X + rightEnd.X) / 2f;
                // The leader keeps leftEnd's Y even when its X switches to rightEnd.
                System.Drawing.PointF leaderPoint = new System.Drawing.PointF(leftEnd.X, leftEnd.Y);
                if (labelCenter > middle)
                {
                    leaderPoint.X = rightEnd.X;
                }
                CellRenderer3.DrawConnector(canvas, series.koj(), label.atob().bebl, leaderPoint, 4f, System.Drawing.RectangleF.Empty);
            }
        }
    }

    /// <summary>
    /// Puts each label 4 pixels right of its anchor, centred vertically; anchor (100,50) and size
    /// 40x12 give (104,44). Entries use four slots: slot 2 is the anchor and slot 3 the leader
    /// point, the same types as BuildLabelPlacements' placements.
    /// </summary>
    internal static void PositionLabelsRight(Canvas canvas, ChartArea area, System.Collections.ArrayList placements)
    {
        SeriesCollection seriesCollection = area.addj();
        for (int i = 0; i < placements.Count; i++)
        {
            object[] entry = (object[])placements[i];
            int seriesIndex = (int)entry[0];
            int pointIndex = (int)entry[1];
            System.Drawing.PointF anchor = (System.Drawing.PointF)entry[2];
            System.Drawing.PointF leaderPoint = (System.Drawing.PointF)entry[3];
            Series series = seriesCollection.aeyn(seriesIndex);
            DataLabel2 label = series.knl().aqjd(pointIndex).GetLineFormat();
            CellRenderer3.ResetCellFormat(area, seriesIndex, pointIndex);
            System.Drawing.SizeF size = CellRenderer3.MeasureCell(canvas, area.adcl(), seriesCollection, seriesIndex, pointIndex, (int)area.addx().acgj());
            float left = anchor.X + 4f;
            float top = anchor.Y - size.Height / 2f;
            label.atob().auwq = new System.Drawing.Rectangle(ExportHelper.RoundToInt(left), ExportHelper.RoundToInt(top), ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
            label.atob().akvv();
            CellRenderer3.PaintCell(canvas, area.adcl(), seriesCollection, seriesIndex, pointIndex, label.atob().bebl);
            bool hidden = label.atob().bebt() && label.atob().bebu();
            if (series.koh() && !hidden)
            {
                CellRenderer3.DrawConnector(canvas, series.koj(), label.atob().bebl, leaderPoint, 4f, System.Drawing.RectangleF.Empty);
            }
        }
    }

    /// <summary>
    /// Same layout as PositionLabelsAtPoint, but with a four-slot entry and a fixed leader point in
    /// slot 3 instead of a choice between two ends.
    /// </summary>
    internal static void PositionLabelsCentered(Canvas canvas, ChartArea area, System.Collections.ArrayList placements)
    {
        SeriesCollection seriesCollection = area.addj();
        for (int i = 0; i < placements.Count; i++)
        {
            object[] entry = (object[])placements[i];
            int seriesIndex = (int)entry[0];
            int pointIndex = (int)entry[1];
            System.Drawing.PointF anchor = (System.Drawing.PointF)entry[2];
            System.Drawing.PointF leaderPoint = (System.Drawing.PointF)entry[3];
            Series series = seriesCollection.aeyn(seriesIndex);
            DataLabel2 label = series.knl().aqjd(pointIndex).GetLineFormat();
            CellRenderer3.ResetCellFormat(area, seriesIndex, pointIndex);
            System.Drawing.SizeF size = CellRenderer3.MeasureCell(canvas, area.adcl(), seriesCollection, seriesIndex, pointIndex, (int)area.addx().acgj());
            float left = anchor.X - size.Width / 2f;
            float top = anchor.Y - size.Height / 2f;
            label.atob().auwq = new System.Drawing.Rectangle(ExportHelper.RoundToInt(left), ExportHelper.RoundToInt(top), ExportHelper.CeilingToInt(size.Width), ExportHelper.CeilingToInt(size.Height));
            label.atob().akvv();
            CellRenderer3.PaintCell(canvas, area.adcl(), seriesCollection, seriesIndex, pointIndex, label.atob().bebl);
            bool hidden = label.atob().bebt() && label.atob().bebu();
            if (series.koh() && !hidden)
            {
                CellRenderer3.DrawConnector(canvas, series.koj(), label.atob().bebl, leaderPoint, 4f, System.Drawing.RectangleF.Empty);
            }
        }
    }

    /// <summary>
    /// Chooses a drawing by series.kns() and computes the bottom and top scale factors it is given.
    /// Box and Cylinder draw with 1 and 1. The tapered styles derive the factors from value and the
    /// node's GetOpacity() measured against totals from SumPositiveNegative or extremes from
    /// FindExtremes. A zero node value uses defaultFactor for both, which is only read here.
    /// Factors are narrowed to float at the call.
    /// </summary>
    private static void ComputeLabelFactors(Canvas canvas, ShapeNode3 node, ChartArea area, float left, float top, float width, float depth, float height, double value, ref double defaultFactor)
    {
        Series firstSeries = null;
        Series series = node.GetOwner().aqjd();
        double bottomFactor = 1.0;
        double topFactor = 1.0;
        switch (series.kns())
        {
            case ArcStyle.Box:
                DrawRingSlice(canvas, node, area, left, top, width, depth, height, (float)bottomFactor, (float)topFactor);
                return;
            case ArcStyle.PyramidToPoint:
            {
                if (series.kpi())
                {
                    System.Collections.ArrayList seriesList = area.addj().aeyv();
                    firstSeries = (Series)seriesList[0];
                    int signPattern = AxisLabelLayout.GetSignPattern(seriesList);
                    double baseValue = 0.0;
                    // signPattern 1 takes the base from addp().aaya() and 2 from addp().aaxw().
                    // Any other pattern leaves the base at 0.
                    if (signPattern == 1)
                    {
                        baseValue = area.addp().aaya();
                    }
                    else if (signPattern == 2)
                    {
                        baseValue = area.addp().aaxw();
                    }
                    double positiveTotal;
                    double negativeTotal;
                    SumPositiveNegative(series.kpd(), node.IndexInOwner(), out positiveTotal, out negativeTotal);
                    if (node.GetOpacity() == 0.0)
                    {
                        bottomFactor = defaultFactor;
                        topFactor = defaultFactor;
                    }
                    else if (node.GetOpacity() > 0.0)
                    {
                        double nodeValue = node.GetOpacity();
                        // Only the first series has the base subtracted from its own value, so the
                        // stack starts at the base rather than at zero.
                        if (series == firstSeries)
                        {
                            nodeValue -= baseValue;
                        }
                        // For example, positiveTotal 100, baseValue 20, value 60 and a
                        // first-series node of 30 (so nodeValue 10) give bottom (100-60)/80 = 0.5
                        // and top (100-50)/80 = 0.625. A zero total gives 1.
                        bottomFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - value) / (positiveTotal - baseValue);
                        topFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (value - nodeValue)) / (positiveTotal - baseValue);
                    }
                    else
                    {
                        double nodeValue = node.GetOpacity();
                        if (series == firstSeries)
                        {
                            nodeValue -= baseValue;
                        }
                        bottomFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - value) / (negativeTotal - baseValue);
                        topFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (value - nodeValue)) / (negativeTotal - baseValue);
                    }
                }
                else if (series.kpl())
                {
                    double positiveTotal;
                    double negativeTotal;
                    SumPositiveNegative(series.kpd(), node.IndexInOwner(), out positiveTotal, out negativeTotal);
                    if (node.GetOpacity() == 0.0)
                    {
                        bottomFactor = defaultFactor;
                        topFactor = defaultFactor;
                    }
                    else if (node.GetOpacity() > 0.0)
                    {
                        // Without a base, the factors are the remaining share of the total;
                        // positiveTotal 100, value 60 and node 20 give bottom 0.4 and top 0.6.
                        bottomFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - value) / positiveTotal;
                        topFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (value - node.GetOpacity())) / positiveTotal;
                    }
                    else
                    {
                        bottomFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - value) / negativeTotal;
                        topFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (value - node.GetOpacity())) / negativeTotal;
                    }
                }
                else
                {
                    // When neither kpi() nor kpl() is true, only bottomFactor drops to 0 and
                    // topFactor stays at 1.
                    bottomFactor = 0.0;
                }
                DrawRingSlice(canvas, node, area, left, top, width, depth, height, (float)bottomFactor, (float)topFactor);
                return;
            }
            case ArcStyle.PyramidToMax:
            {
                if (series.kpi())
                {
                    double highest;
                    double lowest;
                    FindExtremes(series.kpd(), node.IndexInOwner(), out highest, out lowest);
                    if (node.GetOpacity() == 0.0)
                    {
                        bottomFactor = defaultFactor;
                        topFactor = defaultFactor;
                    }
                    else if (node.GetOpacity() > 0.0)
                    {
                        // Here the scale is the highest or lowest value from FindExtremes, not a
                        // sum; highest 200, value 150 and node 50 give bottom 0.25 and top 0.5.
                        bottomFactor = highest == 0.0 ? 1.0 : (highest - value) / highest;
                        topFactor = highest == 0.0 ? 1.0 : (highest - (value - node.GetOpacity())) / highest;
                    }
                    else
                    {
                        bottomFactor = lowest == 0.0 ? 1.0 : (lowest - value) / lowest;
                        topFactor = lowest == 0.0 ? 1.0 : (lowest - (value - node.GetOpacity())) / lowest;
                    }
                }
                else if (series.kpl())
                {
                    double positiveTotal;
                    double negativeTotal;
                    SumPositiveNegative(series.kpd(), node.IndexInOwner(), out positiveTotal, out negativeTotal);
                    if (node.GetOpacity() == 0.0)
                    {
                        bottomFactor = defaultFactor;
                        topFactor = defaultFactor;
                    }
                    else if (node.GetOpacity() > 0.0)
                    {
                        bottomFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - value) / positiveTotal;
                        topFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (value - node.GetOpacity())) / positiveTotal;
                    }
                    else
                    {
                        bottomFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - value) / negativeTotal;
                        topFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (value - node.GetOpacity())) / negativeTotal;
                    }
                }
                else
                {
                    // When neither flag is set, the bottom comes from CalculateDeviationRatio,
                    // narrowed to float first, and the top is fixed at 1.
                    bottomFactor = (float)CalculateDeviationRatio(node);
                    topFactor = 1.0;
                }
                DrawRingSlice(canvas, node, area, left, top, width, depth, height, (float)bottomFactor, (float)topFactor);
                return;
            }
            case ArcStyle.Cylinder:
                DrawBottomEllipse(canvas, node, area, left, top, width, depth, height, (float)bottomFactor, (float)topFactor);
                return;
            case ArcStyle.ConeToPoint:
            {
                // ConeToPoint handles kpi() and kpl() the same way, both using the positive and
                // negative totals without a base.
                if (series.kpi() || series.kpl())
                {
                    double positiveTotal;
                    double negativeTotal;
                    SumPositiveNegative(series.kpd(), node.IndexInOwner(), out positiveTotal, out negativeTotal);
                    if (node.GetOpacity() == 0.0)
                    {
                        bottomFactor = defaultFactor;
                        topFactor = defaultFactor;
                    }
                    else if (node.GetOpacity() > 0.0)
                    {
                        bottomFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - value) / positiveTotal;
                        topFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (value - node.GetOpacity())) / positiveTotal;
                    }
                    else
                    {
                        bottomFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - value) / negativeTotal;
                        topFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (value - node.GetOpacity())) / negativeTotal;
                    }
                }
                else
                {
                    bottomFactor = 0.0;
                }
                DrawBottomEllipse(canvas, node, area, left, top, width, depth, height, (float)bottomFactor, (float)topFactor);
                return;
            }
            case ArcStyle.ConeToMax:
            {
                if (series.kpi())
                {
                    double highest;
                    double lowest;
                    FindExtremes(series.kpd(), node.IndexInOwner(), out highest, out lowest);
                    if (node.GetOpacity() == 0.0)
                    {
                        bottomFactor = defaultFactor;
                        topFactor = defaultFactor;
                    }
                    else if (node.GetOpacity() > 0.0)
                    {
                        bottomFactor = highest == 0.0 ? 1.0 : (highest - value) / highest;
                        topFactor = highest == 0.0 ? 1.0 : (highest - (value - node.GetOpacity())) / highest;
                    }
                    else
                    {
                        bottomFactor = lowest == 0.0 ? 1.0 : (lowest - value) / lowest;
                        topFactor = lowest == 0.0 ? 1.0 : (lowest - (value - node.GetOpacity())) / lowest;
                    }
                }
                else if (series.kpl())
                {
                    double positiveTotal;
                    double negativeTotal;
                    SumPositiveNegative(series.kpd(), node.IndexInOwner(), out positiveTotal, out negativeTotal);
                    if (node.GetOpacity() == 0.0)
                    {
                        bottomFactor = defaultFactor;
                        topFactor = defaultFactor;
                    }
                    else if (node.GetOpacity() > 0.0)
                    {
                        bottomFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - value) / positiveTotal;
                        topFactor = positiveTotal == 0.0 ? 1.0 : (positiveTotal - (value - node.GetOpacity())) / positiveTotal;
                    }
                    else
                    {
                        bottomFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - value) / negativeTotal;
                        topFactor = negativeTotal == 0.0 ? 1.0 : (negativeTotal - (value - node.GetOpacity())) / negativeTotal;
                    }
                }
                else
                {
                    bottomFactor = (float)CalculateDeviationRatio(node);
                    topFactor = 1.0;
                }
                DrawBottomEllipse(canvas, node, area, left, top, width, depth, height, (float)bottomFactor, (float)topFactor);
                return;
            }
            // Styles with no case draw nothing.
            default:
                return;
        }
    }

    /// <summary>
    /// Projects a flat width and depth into four corners centred at acgh() + acgj()/2 and y.
    /// Corners 0 and 1 form the front edge and corners 2 and 3 the back edge, and the one chosen by
    /// corner is returned; an index outside 0 to 3 throws. For example, width 100, depth 40, addg()
    /// 30 and adcw() 30 give depthX and depthY of 20. Around a centre of 200, the X values are then
    /// 140, 240, 260 and 160.
    /// </summary>
    internal static System.Drawing.PointF GetCornerPoint(ChartArea area, float y, float width, float depth, int corner)
    {
        System.Drawing.PointF center = new System.Drawing.PointF(area.addx().acgh() + area.addx().acgj() / 2f, y);
        System.Drawing.PointF[] corners = new System.Drawing.PointF[4];
        ExportHelper.ClearPoints(corners);
        float depthX = depth * (float)System.Math.Sin(area.addg() % 180 * System.Math.PI / 180.0);
        float depthY = depth * (float)System.Math.Sin(area.adcw() * System.Math.PI / 180.0);
        if (area.addg() % 360 < 180)
        {
            corners[0].X = center.X - (width + depthX) / 2f;
            corners[1].X = corners[0].X + width;
            corners[2].X = corners[1].X + depthX;
            corners[3].X = corners[0].X + depthX;
        }
        else
        {
            // When the back edge shifts left, the front edge starts at half of width minus depthX.
            // The whole shape, from corner 3 to corner 1, then stays centred on the same X as the
            // other branch.
            corners[0].X = center.X - (width - depthX) / 2f;
            corners[1].X = corners[0].X + width;
            corners[2].X = corners[1].X - depthX;
            corners[3].X = corners[0].X - depthX;
        }
        // The front edge sits depthY/2 below y and the back edge depthY/2 above, so y stays the
        // vertical middle.
        corners[0].Y = center.Y + depthY / 2f;
        corners[1].Y = corners[0].Y;
        corners[2].Y = corners[1].Y - depthY;
        corners[3].Y = corners[2].Y;
        return corners[corner];
    }

    /// <summary>
    /// Returns two points at the same value height that bracket one bar along depth within its
    /// series' band. The band depth is acgk() split evenly over seriesCount, and seriesNumber is
    /// 1-based. Depth is doubled before each call because GetCornerPoint applies only half of it to
    /// the front edge's Y.
    /// </summary>
    internal static System.Drawing.PointF[] GetBoundingCorners(Canvas canvas, ChartArea area, float baseY, float valueOffset, float x, float barWidth, int seriesNumber, int seriesCount)
    {
        // For example, barWidth 20 and adcu() 50 give a gap of 10.
        float gap = barWidth * area.adcu() / 100f;
        System.Drawing.PointF[] corners = new System.Drawing.PointF[2];
        ExportHelper.ClearPoints(corners);
        float center = area.addx().acgm();
        ValueAxis seriesAxis = area.adds();
        float seriesDepth = area.addx().acgk() / seriesCount;
        float middle = seriesCount / 2f;
        if (seriesAxis.aaxo())
        {
            // Mirrors the series number, so with 4 series, number 1 becomes 4.
            seriesNumber = seriesCount + 1 - seriesNumber;
        }
        float depth;
        float distance;
        // The first half uses front corners and shrinks depth. For example, 4 series, acgk() 200
        // (band 50), barWidth 20 and gap 10 give series 1 depths of (1*50+5+20)*2 = 150, then 110.
        // When seriesAxis.aaxo() is true, every series takes the back-corner branch.
        if (seriesNumber <= middle && !seriesAxis.aaxo())
        {
            depth = ((middle - seriesNumber) * seriesDepth + gap / 2f + barWidth) * 2f;
            if (x <= center)
            {
                distance = 2f * (center - x);
                corners[0] = GetCornerPoint(area, baseY + valueOffset, distance, depth, 0);
                depth -= barWidth * 2f;
                corners[1] = GetCornerPoint(area, baseY + valueOffset, distance, depth, 0);
            }
            else
            {
                distance = 2f * (x - center);
                corners[0] = GetCornerPoint(area, baseY + valueOffset, distance, depth, 1);
                depth -= barWidth * 2f;
                corners[1] = GetCornerPoint(area, baseY + valueOffset, distance, depth, 1);
            }
        }
        else
        {
            // The second half uses back corners and grows depth. With the same numbers, series 3
            // gives (1*50-5-20)*2 = 50, then 90.
            depth = ((seriesNumber - middle) * seriesDepth - gap / 2f - barWidth) * 2f;
            if (x <= center)
            {
                distance = 2f * (center - x);
                corners[0] = GetCornerPoint(area, baseY + valueOffset, distance, depth, 3);
                depth += barWidth * 2f;
                corners[1] = GetCornerPoint(area, baseY + valueOffset, distance, depth, 3);
            }
            else
            {
                distance = 2f * (x - center);
                corners[0] = GetCornerPoint(area, baseY + valueOffset, distance, depth, 2);
                depth += barWidth * 2f;
                corners[1] = GetCornerPoint(area, baseY + valueOffset, distance, depth, 2);
            }
        }
        return corners;
    }

    /// <summary>
    /// Routes by series.kns(). Box and PyramidToPoint use DrawSliceSides, and Cylinder and
    /// ConeToPoint use DrawTopEllipse, with a last argument of 1 for the untapered style and 0 for
    /// the tapered one. PyramidToMax, ConeToMax and any other style draw nothing.
    /// </summary>
    private static void DrawLabelSegment(Canvas canvas, ShapeNode3 node, ChartArea area, float left, float top, float width, float depth, float height, int startIndex, int endIndex)
    {
        switch (node.GetOwner().aqjd().kns())
        {
            case ArcStyle.Box:
                DrawSliceSides(canvas, node, area, left, top, width, depth, height, startIndex, endIndex, 1f);
                return;
            case ArcStyle.Cylinder:
                DrawTopEllipse(canvas, node, area, left, top, width, depth, height, startIndex, endIndex, 1f);
                return;
            case ArcStyle.PyramidToPoint:
                DrawSliceSides(canvas, node, area, left, top, width, depth, height, startIndex, endIndex, 0f);
                return;
            case ArcStyle.ConeToPoint:
                DrawTopEllipse(canvas, node, area, left, top, width, depth, height, startIndex, endIndex, 0f);
                return;
            case ArcStyle.PyramidToMax:
                return;
            default:
                return;
        }
    }
}
