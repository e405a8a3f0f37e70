/*
 * Computes label placements for several chart layouts and paints parts of the chart while doing
 * so. LayoutBars stacks waterfall bars on a running total, draws connectors between consecutive
 * bars and returns label records. LayoutLineSeries lays out bars from point values or histogram
 * bin counts and traces a cumulative line. PositionLabels frames tree-map cells from a
 * TreeMapLayout and paints their labels. LayoutPoints and LayoutPolar build per-point records for
 * single or stacked values, and hand date category axes to LayoutAreaPoints and
 * LayoutStackedPoints; each record built here is an object[5] whose slots differ by method.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct ArcRenderer
{

    /// <summary>
    /// Lays out one waterfall series. For each point it finds a bar slot along the category axis,
    /// places the bar on a running total, clips it to rect, paints the point label and draws a
    /// connector from the previous bar. It returns records {seriesIndex, loop index, labelRect,
    /// axisX, value &gt;= 0} for the labels that IsWithinBounds accepts, or an empty list when the
    /// series has no waterfall index.
    /// </summary>
    internal static System.Collections.ArrayList LayoutBars(Canvas canvas, Series chart, System.Drawing.Rectangle rect, float yOrigin, double crossValue, int N)
    {
        ChartArea chartArea = chart.kmm();
        ValueAxis axisX, axisY;
        SeriesCollection seriesCollection = chartArea.addj();
        float groupWidth;

        AxisGroup axisGroup = chart.kpa();

        // Any axis group other than Primary takes its axes from adcn and addq instead of adcl and
        // addo.
        if (axisGroup == AxisGroup.Primary)
        {
            axisX = chartArea.adcl();
            axisY = chartArea.addo();
        }
        else
        {
            axisX = chartArea.adcn();
            axisY = chartArea.addq();
        }

        // When aaxl() is true, max, min and crossValue all pass through aaxq, so every vertical
        // calculation below works in that converted space; crossValue is reassigned, so the
        // caller's raw value is not used afterwards.
        double max = axisY.aaxl() ? axisY.aaxq(axisY.aaxw()) : axisY.aaxw();
        double min = axisY.aaxl() ? axisY.aaxq(axisY.aaya()) : axisY.aaya();
        crossValue = axisY.aaxl() ? axisY.aaxq(crossValue) : crossValue;
        // knx and knv are read as percentages, so 150 becomes 1.5 and 25 becomes 0.25.
        float groupSpacing = ((float)chart.knx()) / 100f;
        float seriesSpacing = ((float)chart.knv()) / 100f;
        ArrayList arrayList = new ArrayList();
        groupWidth = 0f;

        // The category count starts from N, but when aavg is set it is replaced by axisX.aaxw()
        // truncated to int.
        int xCatCountCombinX = N;
        if (axisX.aavg)
        {
            xCatCountCombinX = (int)axisX.aaxw();
        }

        // This is the divisor of rect.Width. When aaxb() or addc() is true, each category gets a
        // full slot. Otherwise only count - 1 intervals are used, with a minimum of 1, plus half a
        // slot when bxro is set. Example: 5 categories without those flags give 4, or 4.5 with
        // bxro.
        if (axisX.aaxb() || chartArea.addc())
        {
            groupWidth = (float)xCatCountCombinX;
        }
        else
        {
            groupWidth = (float)(xCatCountCombinX - 1);
            // Keeps a single category from giving a zero divisor for categoryWidth.
            if (groupWidth == (float)0)
            {
                groupWidth = (float)1;
            }
            if (axisX.bxro)
            {
                groupWidth += (float)0.5;
            }
        }

        // Example: rect.Width 400 over groupWidth 4 gives a categoryWidth of 100.
        double categoryWidth = (double)rect.Width / (double)groupWidth;

        // aeyn gives this series' position among the waterfall series of the same axis group; -1
        // ends the layout with an empty list.
        int barIndex = seriesCollection.aeyn(chart, axisGroup, ChartType2.Waterfall);
        if (barIndex == -1)
            return arrayList;
        int seriesIndex = chart.kpe();
        DataPointCollection points = chart.knl();
        double cumulative = 0d;
        System.Drawing.PointF previousPoint = System.Drawing.PointF.Empty;
        // groupCount stays 1, so the groupSpacing terms cancel in the width formula and barWidth
        // is categoryWidth / (1 + seriesSpacing).
        int groupCount = 1;

        for (int i = 0; i < points.Count; i++)
        {
            ShapeNode3 point = points.aqjd(i);
            // Example: categoryWidth 100 and seriesSpacing 0.25 give barWidth 80 and spacing 20,
            // so the first bar starts 10 pixels into its slot.
            float barWidth = (float)categoryWidth / (groupCount - groupSpacing * (groupCount - 1) + seriesSpacing);
            float gap = barWidth * groupSpacing;
            float spacing = barWidth * seriesSpacing;
            // Each further waterfall series moves right by barWidth less the gap. Example:
            // barIndex 1, barWidth 80 and groupSpacing 0.1 shift the bar by 72.
            float offset = barIndex * (barWidth - gap);
            float barX = (float)categoryWidth * i + spacing / 2f + offset;
            // Without the full-slot flags, categories sit on slot boundaries, so the bar moves
            // back half a slot to center on its category.
            if (!axisX.aaxb() && !chartArea.addc())
            {
                barX -= (float)(categoryWidth / 2d);
            }
            // When aaxo() is true, the position is mirrored inside rect. barWidth is subtracted so
            // that barX is still the left edge after the flip.
            if (axisX.aaxo())
            {
                barX = rect.X + rect.Width - barX - barWidth;
            }
            else
            {
                barX = rect.X + barX;
            }

            // Null points and points whose GetIsReadOnly() is true are skipped completely. They
            // add nothing to the running total and leave previousPoint unchanged, so the next
            // connector starts from the last bar that was drawn.
            if (point != null && !point.GetIsReadOnly())
            {
                // The running total adds each GetOpacity() value, but a marked point resets it to
                // its own value. Example: values 10, 5 and then a marked 12 give totals 10, 15 and
                // 12.
                cumulative += point.GetOpacity();
                if (point.GetIsMarked())
                {
                    cumulative = point.GetOpacity();
                }
                double value = point.GetOpacity();
                // Heights scale by rect.Height over the range max - min. Example: a value of 20 on
                // a 0..100 axis with rect.Height 300 gives barHeight 60.
                float barHeight = (float)(Math.Abs(value) / (max - min) * rect.Height);
                // offsetY places the new running total relative to crossValue. Example: crossValue
                // 0, a previous total of 10 and a value of 20 give cumulative 30 and offsetY -90,
                // so yPos is 90 pixels above yOrigin. The 60-pixel bar then reaches down to the
                // level of the previous total.
                float offsetY = (float)((crossValue - cumulative) / (max - min) * rect.Height);
                float yPos = yOrigin + offsetY;
                // A negative step ends at the lower total. Raising the rectangle by its height
                // makes it span from the new total up to the previous one; for example, going from
                // 30 to 25 covers the band from 25 to 30.
                if (value < 0d)
                {
                    yPos -= barHeight;
                }

                System.Drawing.RectangleF barRect = new System.Drawing.RectangleF(barX, yPos, barWidth, barHeight);
                // labelRect starts as a copy of the unclipped bar and is adjusted separately
                // below, so it can end up different from barRect.
                System.Drawing.RectangleF labelRect = new System.Drawing.RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
                // The label is measured before clipping, with a limit of 20% of chartArea.cdem
                // truncated to int.
                System.Drawing.SizeF labelSize = CellRenderer3.MeasureCell(canvas, axisX, seriesCollection, seriesIndex, i, (int)(chartArea.cdem * 0.2f));

                // The part of the bar above rect is cut off and the label box follows the new top.
                // At the bottom, an overflow of up to one pixel is tolerated before the bar is
                // trimmed.
                if (barRect.Y < rect.Y)
                {
                    barRect.Height -= rect.Y - barRect.Y;
                    barRect.Y = (float)rect.Y;
                    labelRect.Y = (float)rect.Y;
                }
                if (barRect.Bottom > rect.Bottom + 1)
                {
                    barRect.Height -= barRect.Bottom - rect.Bottom;
                    labelRect.Height = barRect.Height;
                }
                // For a negative bar, labelSize.Height must fit below labelRect. If that would go
                // more than 3 pixels past rect.Bottom, labelRect is raised by the overflow plus
                // CellRenderer3.Padding plus 3 more pixels.
                if (value < 0d && labelRect.Bottom + labelSize.Height > rect.Bottom + 3)
                {
                    labelRect.Y -= labelRect.Bottom + labelSize.Height - rect.Bottom - CellRenderer3.Padding - 3f;
                }
                // A bar with any positive height is kept at least 0.1 or 0.2 pixels tall,
                // depending on rno(). A bar whose clipping left a negative height is flattened to
                // zero.
                if (barRect.Height > 0f)
                {
                    float minHeight = chartArea.rno() ? 0.1f : 0.2f;
                    if (barRect.Height < minHeight)
                    {
                        barRect.Height = minHeight;
                    }
                }
                else if (barRect.Height < 0f)
                {
                    barRect.Height = 0f;
                }

                // Only bars that overlap rect horizontally are painted, connected or reported. A
                // bar lying fully left or right of rect leaves previousPoint where it was.
                if (barRect.Right >= rect.X && barRect.Left <= rect.Right)
                {
                    // Horizontal clipping trims only the side that sticks out of rect. A bar wider
                    // than rect on both sides is trimmed on the left only.
                    if (barRect.X < rect.X)
                    {
                        barRect.Width -= rect.X - barRect.X;
                        barRect.X = (float)rect.X;
                    }
                    else if (barRect.Right > rect.Right)
                    {
                        barRect.Width -= barRect.Right - rect.Right;
                    }

                    // A bar clipped to less than about a third of its width is dropped. Example:
                    // with barWidth 80, (80 - 1) / 3 is 26.33, so at least 25.33 pixels must
                    // remain.
                    if (barRect.Width + 1f >= (barWidth - 1f) / 3f)
                    {
                        PaintPointLabel(canvas, point, barRect, yOrigin, axisY, rect);
                        System.Drawing.PointF connectorStart = previousPoint;
                        System.Drawing.PointF connectorEnd;
                        // connectorEnd is on the bar's left edge. A marked bar uses yPos when its
                        // value is non-negative and its bottom otherwise. An unmarked bar uses its
                        // bottom when positive and its top when negative, which is where the
                        // previous total lies.
                        if (point.GetIsMarked())
                        {
                            if (value >= 0d)
                            {
                                connectorEnd = new System.Drawing.PointF(barRect.X, yPos);
                            }
                            else
                            {
                                connectorEnd = new System.Drawing.PointF(barRect.X, barRect.Bottom);
                            }
                        }
                        else if (value >= 0d)
                        {
                            connectorEnd = new System.Drawing.PointF(barRect.X, barRect.Bottom);
                        }
                        else
                        {
                            connectorEnd = new System.Drawing.PointF(barRect.X, barRect.Y);
                        }

                        // No connector is drawn for the first painted bar, because previousPoint
                        // is still PointF.Empty, or when kni().boqf() is false. If kmt().cblt() is
                        // false and aedi() is not empty, kmt().cbll draws the line. Otherwise a
                        // nonzero aedd() uses a pen whose color comes from adeg().bskr().aeoi, is
                        // passed through aeoh with 0.75 and is forced to alpha 255.
                        if (!connectorStart.IsEmpty && chart.kni().boqf())
                        {
                            if (!chart.kmt().cblt() && !chart.kmt().aedi().IsEmpty)
                            {
                                chart.kmt().cbll(connectorStart, connectorEnd);
                            }
                            else if ((int)chart.kmt().aedd() != 0)
                            {
                                System.Drawing.Color lineColor = chartArea.adeg().bskr().aeoi(StringPool.Lookup(-187972328));
                                lineColor = chartArea.adeg().bskr().aeoh(lineColor, 0.75);
                                lineColor = System.Drawing.Color.FromArgb(255, lineColor);
                                OutlinePen pen = new OutlinePen(lineColor);
                                canvas.lpn(pen, connectorStart, connectorEnd);
                            }
                        }

                        // The next connector starts at this bar's right edge, at its end level:
                        // the top for a non-negative value and the bottom for a negative one.
                        if (value >= 0d)
                        {
                            previousPoint = new System.Drawing.PointF(barRect.Right, barRect.Y);
                        }
                        else
                        {
                            previousPoint = new System.Drawing.PointF(barRect.Right, barRect.Bottom);
                        }

                        // The bar and its connector are already drawn at this point;
                        // IsWithinBounds only decides whether the label record is returned.
                        object[] item = new object[5];
                        item[0] = seriesIndex;
                        item[1] = i;
                        item[2] = labelRect;
                        item[3] = axisX;
                        item[4] = value >= 0d;
                        if (IsWithinBounds(labelRect, rect, point.GetLineFormat(), false))
                        {
                            arrayList.Add(item);
                        }
                    }
                }
            }
        }
        return arrayList;
    }

    /// <summary>
    /// Scans the list from the end, so when several entries have the same qta() the last one is
    /// returned. The string comparison is ordinal and case-sensitive, and null is returned when
    /// nothing matches or the list is empty.
    /// </summary>
    private static GroupedValue FindSeriesByName(List<GroupedValue> values, string name)
    {
        for (int i = values.Count - 1; i >= 0; i--)
        {
            GroupedValue value = values[i];
            if (name == value.qta())
            {
                return value;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a tree-map layout the size of rect, then applies frames and text frames to the cells
    /// and paints one label per cell at its lower-left corner, inset by a 4-pixel margin. In a
    /// layout with more than one level, each parent's label is also painted once at the parent's
    /// top-left corner.
    /// </summary>
    internal static void PositionLabels(Canvas canvas, Series chart, System.Drawing.Rectangle rect)
    {
        TreeMapLayout layout = new TreeMapLayout();
        layout.SetTotalWidth(rect.Width);
        layout.SetTotalHeight(rect.Height);

        System.Collections.ArrayList sortedSeries = chart.kmm().addj().aeyn();
        // The hierarchical build runs only when adfm().bwqu().akfe() is true and aeyn() returned
        // at least one series; otherwise a flat tree is built from knm().
        bool useHierarchy = chart.kmm().adfm().bwqu().akfe() && sortedSeries.Count > 0;
        System.Collections.ArrayList groups;
        System.Collections.ArrayList nodes;
        if (useHierarchy)
        {
            groups = layout.BuildHierarchy(sortedSeries, chart.knm());
            nodes = layout.AllocateNested(groups);
        }
        else
        {
            groups = layout.BuildTree(chart.knm());
            nodes = layout.Allocate(groups);
        }

        // With more than one level, nodes holds the parent groups. Their qtj() children are
        // appended group by group into one list, and both cell loops below run over those children
        // only.
        System.Collections.ArrayList calcuShapeWidthList = nodes;
        if (layout.LevelCount > 1)
        {
            calcuShapeWidthList = new System.Collections.ArrayList();
            for (int i = 0; i < nodes.Count; i++)
            {
                GroupedValue group = (GroupedValue)nodes[i];
                calcuShapeWidthList.AddRange((System.Collections.ICollection)group.qtj());
            }
        }

        new ColorPalette3(null, false);

        // For layouts with more than one level, every child that has a parent (qsv) has its parent
        // point's frame (asub) and text frame (cbll) applied to the child's own rectangle.
        if (layout.LevelCount > 1)
        {
            for (int i = 0; i < calcuShapeWidthList.Count; i++)
            {
                GroupedValue item = (GroupedValue)calcuShapeWidthList[i];
                if (item.qsv != null)
                {
                    // The layout coordinates from qtc and qtd are relative to the layout, so
                    // rect's origin is added to place them on the canvas.
                    double itemX = item.qtc() + rect.X;
                    double itemY = item.qtd() + rect.Y;
                    double itemWidth = item.qte();
                    double itemHeight = item.qtf();
                    RectangleF itemRect = new RectangleF((float)itemX, (float)itemY, (float)itemWidth, (float)itemHeight);
                    ShapeNode3 parentNode = chart.knl().aqjd(item.qsv.qsz());
                    BrushSet frame = parentNode.GetFrame();
                    ChartLineStyle lineStyle = parentNode.GetTextFrame();
                    frame.asub(itemRect);
                    lineStyle.cbll(itemRect);
                }
            }
        }

        // currentParent is the last parent whose label was painted. Because children were appended
        // group by group, a parent's label is painted once at the start of each run of its
        // children.
        GroupedValue currentParent = null;
        for (int g = 0; g < calcuShapeWidthList.Count; g++)
        {
            GroupedValue item = (GroupedValue)calcuShapeWidthList[g];
            double itemX = item.qtc() + rect.X;
            double itemY = item.qtd() + rect.Y;
            double actualWidth = item.qte();
            double actualHeight = item.qtf();
            int seriesIndex = item.qsz();
            ShapeNode3 node = chart.knl().aqjd(seriesIndex);
            RectangleF orignialRect = new RectangleF((float)itemX, (float)itemY, (float)actualWidth, (float)actualHeight);
            // The same 4-pixel inset is used for parent and cell labels.
            int margin = 4;

            // Cells without a parent, and every cell in a single-level layout, get their own frame
            // and text frame applied here. Cells with a parent were already framed with their
            // parent's styles in the previous pass.
            if (layout.LevelCount > 1 && item.qsv != null)
            {
                ShapeNode3 parentNode = chart.knl().aqjd(item.qsv.qsz());
                if (!object.ReferenceEquals(item.qsv, currentParent))
                {
                    currentParent = item.qsv;
                    DataLabel2 parentLabel = parentNode.GetLineFormat();
                    // The parent label may use the parent width minus both margins; for example, a
                    // parent 200 wide allows 192.
                    int maxParentWidth = (int)currentParent.qte() - 2 * margin;
                    SizeF parentSize = CellRenderer3.MeasureCellText(canvas, chart.kmm().adcl(), chart.kpd(), chart.kpe(), seriesIndex, maxParentWidth, new SizeF((float)currentParent.qte(), (float)currentParent.qtf()), true);
                    // The label box origin is rounded and its size is rounded up with
                    // CeilingToInt, so the box is not smaller than the measured text.
                    parentLabel.atob().auwq = new System.Drawing.Rectangle(ExportHelper.RoundToInt(rect.X + currentParent.qtc() + margin), ExportHelper.RoundToInt(rect.Y + currentParent.qtd() + margin), ExportHelper.CeilingToInt((double)parentSize.Width), ExportHelper.CeilingToInt((double)parentSize.Height));
                    // akvv() runs after auwq is assigned and before PaintCell reads bebl. The cell
                    // labels below keep the same order.
                    parentLabel.atob().akvv();
                    CellRenderer3.PaintCell(canvas, chart.kmm().adcl(), chart.kpd(), chart.kpe(), seriesIndex, parentLabel.atob().bebl, true);
                }
            }
            else
            {
                BrushSet frame = node.GetFrame();
                ChartLineStyle lineStyle = node.GetTextFrame();
                frame.asub(orignialRect);
                lineStyle.cbll(orignialRect);
            }

            DataLabel2 innerChartLegend = node.GetLineFormat();
            // Like the parent label, the cell label may use the cell width minus both margins.
            int maxInnerChartItemWidth = (int)orignialRect.Width - 2 * margin;
            SizeF labelSize = CellRenderer3.MeasureCellWithin(canvas, chart.kmm().adcl(), chart.kpd(), chart.kpe(), seriesIndex, maxInnerChartItemWidth, new SizeF((float)actualWidth, (float)actualHeight));
            // The label sits at the cell's lower-left: x is the cell's left edge plus the margin,
            // and y is the cell's bottom minus the margin minus the label height. Example: a cell
            // at y 100 with height 50 and a label 12 high puts the label top at 134.
            System.Drawing.Rectangle labelRect = new System.Drawing.Rectangle(ExportHelper.RoundToInt(itemX + margin), ExportHelper.RoundToInt((double)(orignialRect.Bottom - margin - labelSize.Height)), ExportHelper.CeilingToInt((double)labelSize.Width), ExportHelper.CeilingToInt((double)labelSize.Height));
            // A label wider than the cell less one margin gets the full cell width and moves left
            // by the margin, so it starts at the cell's left edge; atnp.Width is set to match.
            if (labelRect.Width > actualWidth - margin)
            {
                labelRect.Width = (int)actualWidth;
                labelRect.X -= margin;
                innerChartLegend.atnp.Width = labelRect.Width;
            }
            // A label too tall for the cell gets the full cell height and moves down by one
            // margin; atnp.Height is set to match.
            if (labelRect.Height > actualHeight - margin)
            {
                labelRect.Height = (int)actualHeight;
                labelRect.Y += margin;
                innerChartLegend.atnp.Height = labelRect.Height;
            }
            innerChartLegend.atob().auwq = labelRect;
            innerChartLegend.atob().akvv();
            CellRenderer3.PaintCell(canvas, chart.kmm().adcl(), chart.kpd(), chart.kpe(), seriesIndex, innerChartLegend.atob().bebl);
        }
    }

    /// <summary>
    /// Lays out a bar series whose heights come from point values, or from histogram.counts when
    /// chartArea.adas is set. It returns label records {seriesIndex, IndexInOwner(), labelRect,
    /// axisX, value &gt;= 0} and builds a cumulative line through the slot centers, which is
    /// stroked when kmx() is true. Date category axes are handed to CollectLabelPlacements.
    /// </summary>
    internal static System.Collections.ArrayList LayoutLineSeries(Canvas canvas, Series chart, System.Drawing.Rectangle rect, float yOrigin, double crossValue, int N)
    {
        ValueAxis axisX, axisY;
        ChartArea chartArea = chart.kmm();
        Histogram histogram = chartArea.adas;
        SeriesCollection seriesCollection = chartArea.addj();
        AxisGroup axisGroup = chart.kpa();
        if (axisGroup == AxisGroup.Primary)
        {
            axisX = chartArea.adcl();
            axisY = chartArea.addo();
        }
        else
        {
            axisX = chartArea.adcn();
            axisY = chartArea.addq();
        }

        if (axisX.aaxh() == AxisKind3.Date)
        {
            return CollectLabelPlacements(canvas, chart, rect, yOrigin, crossValue);
        }

        double max = axisY.aaxl() ? axisY.aaxq(axisY.aaxw()) : axisY.aaxw();
        double min = axisY.aaxl() ? axisY.aaxq(axisY.aaya()) : axisY.aaya();
        float groupSpacing = ((float)chart.knx()) / 100f;
        float seriesSpacing = ((float)chart.knv()) / 100f;
        ArrayList arrayList = new ArrayList();
        float groupWidth = 0f;

        // With a histogram, the category count is its binCount instead of N, unless aavg overrides
        // it below.
        int xCatCountCombinX = histogram == null ? N : histogram.binCount;
        if (axisX.aavg)
        {
            xCatCountCombinX = (int)axisX.aaxw();
        }

        // The slot rule matches LayoutBars: full slots when aaxb() or addc() is true, otherwise
        // count - 1 intervals, at least 1, plus half a slot when bxro is set.
        if (axisX.aaxb() || chartArea.addc())
        {
            groupWidth = (float)xCatCountCombinX;
        }
        else
        {
            groupWidth = (float)(xCatCountCombinX - 1);
            if (groupWidth == (float)0)
            {
                groupWidth = (float)1;
            }
            if (axisX.bxro)
            {
                groupWidth += (float)0.5;
            }
        }

        double categoryWidth = (double)rect.Width / (double)groupWidth;
        // barIndex is looked up with the series' own knr() chart type.
        int barIndex = seriesCollection.aeyn(chart, axisGroup, chart.knr());
        if (barIndex == -1)
            return arrayList;
        int seriesIndex = chart.kpe();
        System.Collections.ArrayList points = chart.knl().aqji();
        // total is the sum the cumulative line is scaled against: aqjg() normally, or the sum of
        // all bin counts with a histogram. Example: counts 2, 3 and 5 give total 10, so the line
        // rises to 20%, 50% and 100% of rect.Height.
        double total = chart.knl().aqjg();
        if (histogram != null)
        {
            total = 0d;
            for (int k = 0; k < histogram.binCount; k++)
            {
                total += histogram.counts[k];
            }
        }
        double cumulative = 0d;
        System.Collections.ArrayList linePoints = new System.Collections.ArrayList();
        int groupCount = 1;
        chart.kni().boqo();

        // With a histogram, the loop runs binCount times and takes the point objects from aqji()
        // at the same indexes.
        int pointCount = histogram == null ? points.Count : histogram.binCount;
        for (int i = 0; i < pointCount; i++)
        {
            ShapeNode3 point = (ShapeNode3)points[i];
            float barWidth = (float)categoryWidth / (groupCount - groupSpacing * (groupCount - 1) + seriesSpacing);
            float gap = barWidth * groupSpacing;
            float spacing = barWidth * seriesSpacing;
            float offset = barIndex * (barWidth - gap);
            float barX = (float)categoryWidth * i + spacing / 2f + offset;
            if (!axisX.aaxb() && !chartArea.addc())
            {
                barX -= (float)(categoryWidth / 2d);
            }
            if (axisX.aaxo())
            {
                barX = rect.X + rect.Width - barX - barWidth;
            }
            else
            {
                barX = rect.X + barX;
            }

            if (point != null && !point.GetIsReadOnly())
            {
                double pointValue = histogram == null ? point.GetOpacity() : histogram.counts[i];
                // The bar and the cumulative line both use the bin count when there is a
                // histogram.
                double value = histogram == null ? point.GetOpacity() : histogram.counts[i];
                float barHeight = (float)(Math.Abs(value) / (max - min) * rect.Height);
                // Here every bar rises from yOrigin by the absolute value, so a negative value is
                // drawn like a positive one and only item[4] records its sign.
                float yPos = yOrigin - barHeight;
                System.Drawing.RectangleF barRect = new System.Drawing.RectangleF(barX, yPos, barWidth, barHeight);
                // labelRect is not adjusted afterwards, so it keeps the unclipped bar geometry
                // even when barRect is clipped.
                System.Drawing.RectangleF labelRect = new System.Drawing.RectangleF(barRect.X, barRect.Y, barRect.Width, barRect.Height);
                if (barRect.Y < rect.Y)
                {
                    barRect.Height -= rect.Y - barRect.Y;
                    barRect.Y = (float)rect.Y;
                }
                if (barRect.Bottom > rect.Bottom + 1)
                {
                    barRect.Height -= barRect.Bottom - rect.Bottom;
                }

                if (barRect.Right >= rect.X && barRect.Left <= rect.Right)
                {
                    if (barRect.X < rect.X)
                    {
                        barRect.Width -= rect.X - barRect.X;
                        barRect.X = (float)rect.X;
                    }
                    else if (barRect.Right > rect.Right)
                    {
                        barRect.Width -= barRect.Right - rect.Right;
                    }

                    if (barRect.Width + 1f >= (barWidth - 1f) / 3f)
                    {
                        PaintPointLabel(canvas, point, barRect, yOrigin, axisY, rect);
                        object[] item = new object[5];
                        item[0] = seriesIndex;
                        // The second slot holds the point's IndexInOwner(), not the loop index.
                        item[1] = point.IndexInOwner();
                        item[2] = labelRect;
                        item[3] = axisX;
                        item[4] = value >= 0d;
                        if (IsWithinBounds(labelRect, rect, point.GetLineFormat(), false))
                        {
                            arrayList.Add(item);
                        }
                    }
                }

                // The running sum is updated for every non-null point that is not read-only,
                // including bars that fell outside rect, so the line keeps counting across hidden
                // bars.
                cumulative += pointValue;
                float lineHeight;
                // A zero total keeps the line flat at yOrigin instead of dividing by zero.
                if (total == 0d)
                {
                    lineHeight = 0f;
                }
                else
                {
                    lineHeight = (float)(cumulative / total * rect.Height);
                }
                // Line vertices sit at slot centers measured from rect.X, with no series offset,
                // spacing or axis mirroring applied.
                float lineX = rect.X + (float)categoryWidth * i + (float)(categoryWidth / 2d);
                float lineY = yOrigin - lineHeight;
                linePoints.Add(new System.Drawing.PointF(lineX, lineY));
            }
        }

        // The line is stroked only when kmx() is true. The state captured by lpx() is passed back
        // to lpn once the anti-aliased path has been drawn, and the path is disposed before that.
        if (chart.kmx())
        {
            GraphicsState state = canvas.lpx();
            canvas.lpn(SmoothingMode.AntiAlias, true);
            GraphicsPath path = new GraphicsPath();
            path.AddLines(ToPointArray(linePoints));
            chart.kmv().cbll(path);
            path.Dispose();
            canvas.lpn(state);
        }
        return arrayList;
    }

    /// <summary>
    /// Produces one record {seriesIndex, pointIndex, labelPoint, isPositive, anchorPoint} for each
    /// visible point of each series in each category, after running ComputeLabelFactors for that
    /// point. Date category axes are handed to LayoutAreaPoints.
    /// </summary>
    internal static System.Collections.ArrayList LayoutPoints(Canvas canvas, ChartArea chartArea, float baseY, double crossValue, int categoryCount)
    {
        SeriesCollection seriesCollection = chartArea.addj();
        int seriesTotal = seriesCollection.Count;
        ValueAxis valueAxis = chartArea.addo();
        ValueAxis categoryAxis = chartArea.adcl();
        if (categoryAxis.aaxh() == AxisKind3.Date)
        {
            return LayoutAreaPoints(canvas, chartArea, baseY, crossValue);
        }

        System.Collections.ArrayList result = new System.Collections.ArrayList();
        // Example: an acgj() of 600 over 6 categories gives a slot width of 100.
        float categoryWidth = chartArea.addx().acgj() / categoryCount;
        double max = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaxw()) : valueAxis.aaxw();
        double min = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaya()) : valueAxis.aaya();
        crossValue = valueAxis.aaxl() ? valueAxis.aaxq(crossValue) : crossValue;
        float itemWidth = chartArea.addx().acge(false, categoryCount, seriesTotal);
        float depth = chartArea.addx().acgn();
        float gap = itemWidth * chartArea.adcv() / 100f;

        for (int i = 0; i < categoryCount; i++)
        {
            int categoryIndex = i;
            // When addg() exceeds 180, categories and series are visited in reverse. Positions
            // come from the reversed indexes themselves, so only the order of the records and of
            // the ComputeLabelFactors calls changes.
            if (chartArea.addg() > 180)
            {
                categoryIndex = categoryCount - 1 - i;
            }
            System.Collections.IList seriesList = seriesCollection.aeyv();
            // factor is reset for each category and passed by ref, so ComputeLabelFactors can
            // carry a value across the series of one category.
            double factor = 1d;
            for (int j = 0; j < seriesList.Count; j++)
            {
                int seriesPosition = j;
                if (chartArea.addg() > 180)
                {
                    seriesPosition = seriesList.Count - 1 - j;
                }
                Series series = (Series)seriesList[seriesPosition];
                int seriesIndex = series.kpe();
                // Each series gets its own column itemWidth wide. Example: slot 100, itemWidth 30
                // and adcv() 50 give a gap of 15, so series 1 of category 2 sits at acgh() + 200 +
                // 7.5 + 30.
                float seriesOffset = seriesPosition * itemWidth;
                float itemX = categoryWidth * categoryIndex + gap / 2f + seriesOffset;
                itemX = chartArea.addx().acgh() + itemX;
                DataPointCollection points = series.knl();
                int pointIndex = categoryIndex;
                // With a mirrored category axis (aaxo()), each slot takes the point from the
                // opposite end of the series.
                if (categoryAxis.aaxo())
                {
                    pointIndex = categoryCount - 1 - categoryIndex;
                }
                ShapeNode3 point = points.aqjd(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    // height is crossValue minus the value, scaled by acgl() over max - min, and
                    // negated on a mirrored value axis. Example: crossValue 0, value 25, range 100
                    // and acgl() 200 give height -50, so isPositive stays true and the point lies
                    // 50 above baseY.
                    double value = valueAxis.bxrx(point.GetOpacity());
                    float height = (float)(ExportHelper.SubtractPrecise(crossValue, value) / (max - min) * chartArea.addx().acgl());
                    if (valueAxis.aaxo())
                    {
                        height = -height;
                    }
                    ComputeLabelFactors(canvas, point, chartArea, itemX, itemWidth, depth, baseY, height, double.NaN, ref factor);
                    bool isPositive = true;
                    if (ExportHelper.SubtractPrecise((double)height, 0d) > 0d)
                    {
                        isPositive = false;
                    }
                    // Both points are projected by GetAnglePoint from the column center at baseY +
                    // height, the value end of the item.
                    System.Drawing.PointF labelPoint = GetAnglePoint(chartArea, itemX + itemWidth / 2f, depth, baseY + height);
                    System.Drawing.PointF anchorPoint = GetAnglePoint(chartArea, itemX + itemWidth / 2f, depth, baseY + height);
                    object[] item = new object[5];
                    item[0] = seriesIndex;
                    item[1] = pointIndex;
                    item[2] = labelPoint;
                    item[3] = isPositive;
                    item[4] = anchorPoint;
                    result.Add(item);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Counterpart of LayoutPoints for date category axes. Columns are placed by the number of base
    /// units between each date and the axis minimum rather than by category index, and the records
    /// are the same.
    /// </summary>
    private static System.Collections.ArrayList LayoutAreaPoints(Canvas canvas, ChartArea chartArea, float baseY, double crossValue)
    {
        SeriesCollection seriesCollection = chartArea.addj();
        int seriesTotal = seriesCollection.Count;
        ValueAxis valueAxis = chartArea.addo();
        ValueAxis categoryAxis = chartArea.adcl();
        System.Collections.ArrayList result = new System.Collections.ArrayList();
        int axisMax = (int)categoryAxis.aaxw();
        int axisMin = (int)categoryAxis.aaya();
        DateUnit baseUnit = categoryAxis.aaxg();
        // Slots run from the axis minimum to the maximum inclusive, hence the + 1; a difference of
        // 9 units gives 10 slots.
        int unitCount = AxisGridPainter.DiffUnits(baseUnit, axisMax, axisMin, chartArea.aded()) + 1;
        float unitWidth = chartArea.addx().acgj() / unitCount;
        double max = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaxw()) : valueAxis.aaxw();
        double min = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaya()) : valueAxis.aaya();
        crossValue = valueAxis.aaxl() ? valueAxis.aaxq(crossValue) : crossValue;
        float itemWidth = chartArea.addx().acge(false, unitCount, seriesTotal);
        float depth = chartArea.addx().acgn();
        float gap = itemWidth * chartArea.adcv() / 100f;
        // The order of dates drives both the loop and the point index, so point k of each series
        // is paired with dates[k].
        IntList dates = AxisLabelLayout.MeasureAllLabels(chartArea.addj().aeyn(), chartArea.aded());
        int dateCount = dates.GetCount();

        for (int i = 0; i < dateCount; i++)
        {
            int dateIndex = i;
            if (chartArea.addg() > 180)
            {
                dateIndex = dateCount - 1 - i;
            }
            int date = dates[dateIndex];
            // Each date passes through StartOf for baseUnit before DiffUnits measures its slot
            // offset from the axis minimum. Example: an offset of 3 with unitWidth 50 puts the
            // slot 150 past acgh(), plus half the gap.
            date = AxisGridPainter.StartOf(baseUnit, date, chartArea.aded());
            int unitOffset = AxisGridPainter.DiffUnits(baseUnit, date, (int)categoryAxis.aaya(), chartArea.aded());
            float dateX = (float)(unitWidth * unitOffset);
            dateX += chartArea.addx().acgh() + gap / 2f;
            System.Collections.IList seriesList = seriesCollection.aeyv();
            double factor = 1d;
            for (int j = 0; j < seriesList.Count; j++)
            {
                int seriesPosition = j;
                if (chartArea.addg() > 180)
                {
                    seriesPosition = seriesList.Count - 1 - j;
                }
                Series series = (Series)seriesList[seriesPosition];
                int seriesIndex = series.kpe();
                float seriesOffset = seriesPosition * itemWidth;
                float itemX = dateX + seriesOffset;
                DataPointCollection points = series.knl();
                int pointIndex = dateIndex;
                if (categoryAxis.aaxo())
                {
                    pointIndex = dateCount - 1 - dateIndex;
                }
                ShapeNode3 point = points.aqjd(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    double value = valueAxis.bxrx(point.GetOpacity());
                    float height = (float)(ExportHelper.SubtractPrecise(crossValue, value) / (max - min) * chartArea.addx().acgl());
                    if (valueAxis.aaxo())
                    {
                        height = -height;
                    }
                    ComputeLabelFactors(canvas, point, chartArea, itemX, itemWidth, depth, baseY, height, double.NaN, ref factor);
                    bool isPositive = true;
                    if (ExportHelper.SubtractPrecise((double)height, 0d) > 0d)
                    {
                        isPositive = false;
                    }
                    System.Drawing.PointF labelPoint = GetAnglePoint(chartArea, itemX + itemWidth / 2f, depth, baseY + height);
                    System.Drawing.PointF anchorPoint = GetAnglePoint(chartArea, itemX + itemWidth / 2f, depth, baseY + height);
                    object[] item = new object[5];
                    item[0] = seriesIndex;
                    item[1] = pointIndex;
                    item[2] = labelPoint;
                    item[3] = isPositive;
                    item[4] = anchorPoint;
                    result.Add(item);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Lays out stacked columns. For each category it derives every series' segment from its
    /// clamped stacked value and records {seriesIndex, pointIndex, sectorPoint, startPoint,
    /// endPoint}. After all series of a category are placed, it runs ComputeLabelFactors over the
    /// segments in the order InsertLabelSorted gave them. Date category axes go to
    /// LayoutStackedPoints with the base computed here.
    /// </summary>
    internal static System.Collections.ArrayList LayoutPolar(Canvas canvas, ChartArea chartArea, double crossValue, int categoryCount)
    {
        SeriesCollection seriesCollection = chartArea.addj();
        ValueAxis valueAxis = chartArea.addo();
        ValueAxis categoryAxis = chartArea.adcl();
        System.Collections.ArrayList seriesList = seriesCollection.aeyv();
        // signPattern sets the stacking base: 1 uses the axis minimum aaya(), 2 the maximum
        // aaxw(), and any other value keeps 0.
        int signPattern = AxisLabelLayout.GetSignPattern(seriesList);
        double baseValue = 0d;
        if (signPattern == 1)
        {
            baseValue = valueAxis.aaya();
        }
        else if (signPattern == 2)
        {
            baseValue = valueAxis.aaxw();
        }

        // baseY is the screen position of baseValue: acgi() minus baseValue's fraction of the axis
        // range times acgl(). The fraction is measured from aaxw() on a mirrored value axis and
        // from aaya() otherwise. Example: range 0..100, baseValue 20, acgl() 200, unmirrored puts
        // baseY 40 above acgi().
        float baseY = 0f;
        if (chartArea.addo().aaxo())
        {
            baseY = chartArea.addx().acgi() - (float)Math.Abs((valueAxis.aaxw() - baseValue) / (float)(valueAxis.aaxw() - valueAxis.aaya())) * chartArea.addx().acgl();
        }
        else
        {
            baseY = chartArea.addx().acgi() - (float)Math.Abs((valueAxis.aaya() - baseValue) / (float)(valueAxis.aaxw() - valueAxis.aaya())) * chartArea.addx().acgl();
        }

        if (categoryAxis.aaxh() == AxisKind3.Date)
        {
            return LayoutStackedPoints(canvas, chartArea, baseY, crossValue, signPattern, baseValue);
        }

        System.Collections.ArrayList result = new System.Collections.ArrayList();
        float categoryWidth = chartArea.addx().acgj() / categoryCount;
        double max = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaxw()) : valueAxis.aaxw();
        double min = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaya()) : valueAxis.aaya();
        // The series count passed to acge is 1, because stacked series share one column per
        // category.
        float itemWidth = chartArea.addx().acge(false, categoryCount, 1);
        float depth = chartArea.addx().acgn();
        float gap = itemWidth * chartArea.adcv() / 100f;

        for (int i = 0; i < categoryCount; i++)
        {
            int categoryIndex = i;
            if (chartArea.addg() > 180)
            {
                categoryIndex = categoryCount - 1 - i;
            }
            // Every series in the category uses the same itemX, with no per-series offset.
            float itemX = chartArea.addx().acgh() + categoryWidth * categoryIndex + gap / 2f;
            System.Collections.ArrayList labels = new System.Collections.ArrayList();
            for (int j = 0; j < seriesList.Count; j++)
            {
                Series series = (Series)seriesList[j];
                int seriesIndex = series.kpe();
                DataPointCollection points = series.knl();
                int pointIndex = categoryIndex;
                if (categoryAxis.aaxo())
                {
                    pointIndex = categoryCount - 1 - categoryIndex;
                }
                ShapeNode3 point = points.aqjd(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    double value = point.GetOpacity();
                    double stackedValue;
                    // ClampStackedValues may change value and returns stackedValue, which is used
                    // as the level where the segment ends. A point it rejects produces no record
                    // and no label.
                    if (ChartGeometry.ClampStackedValues(ref value, out stackedValue, seriesList, j, pointIndex, valueAxis.aaxw(), valueAxis.aaya()))
                    {
                        // Only the first series is shifted by baseValue, so the lowest segment is
                        // measured from the base.
                        if (signPattern == 1 && j == 0)
                        {
                            value -= baseValue;
                        }
                        else if (signPattern == 2 && j == 0)
                        {
                            value -= baseValue;
                        }
                        // Example: baseValue 0, range 100, acgl() 200, value 20 and stackedValue
                        // 50 give stackHeight 100 and height 40. top = baseY - 60 is the segment's
                        // lower edge, and height becomes -40 so the segment extends upward; a
                        // mirrored axis flips these signs.
                        float height = (float)(value / (max - min) * chartArea.addx().acgl());
                        float stackHeight = (float)((stackedValue - baseValue) / (max - min) * chartArea.addx().acgl());
                        float top;
                        if (valueAxis.aaxo())
                        {
                            top = baseY + (stackHeight - height);
                        }
                        else
                        {
                            top = baseY - (stackHeight - height);
                            height = -height;
                        }
                        float bottom = top + height;
                        // Both ends are clamped into the band from acgi() - acgl() to acgi() and
                        // height is recomputed. A segment crossing the band is shortened, and one
                        // entirely outside it collapses to zero height.
                        if (top > chartArea.addx().acgi())
                        {
                            top = chartArea.addx().acgi();
                        }
                        if (top < chartArea.addx().acgi() - chartArea.addx().acgl())
                        {
                            top = chartArea.addx().acgi() - chartArea.addx().acgl();
                        }
                        if (bottom > chartArea.addx().acgi())
                        {
                            bottom = chartArea.addx().acgi();
                        }
                        if (bottom < chartArea.addx().acgi() - chartArea.addx().acgl())
                        {
                            bottom = chartArea.addx().acgi() - chartArea.addx().acgl();
                        }
                        height = bottom - top;

                        // The queued tuple {point, itemX, top, height, stackedValue} is read back
                        // by index and cast in the label pass after the series loop, so its slot
                        // order and types must stay as they are.
                        object[] label = new object[5];
                        label[0] = point;
                        label[1] = itemX;
                        label[2] = top;
                        label[3] = height;
                        label[4] = stackedValue;
                        InsertLabelSorted(value, label, labels, valueAxis);

                        // startPoint and endPoint span the column's left and right edges at baseY
                        // plus half the segment height; the depth is 0 when knt() is true.
                        System.Drawing.PointF sectorPoint = GetSectorPoint(chartArea, itemX, itemWidth, depth, top, height);
                        float labelDepth = depth;
                        if (series.knt())
                        {
                            labelDepth = 0f;
                        }
                        System.Drawing.PointF startPoint = GetAnglePoint(chartArea, itemX, labelDepth, baseY + height / 2f);
                        System.Drawing.PointF endPoint = GetAnglePoint(chartArea, itemX + itemWidth, labelDepth, baseY + height / 2f);
                        object[] item = new object[5];
                        item[0] = seriesIndex;
                        item[1] = pointIndex;
                        item[2] = sectorPoint;
                        item[3] = startPoint;
                        item[4] = endPoint;
                        result.Add(item);
                    }
                }
            }

            // Labels are processed only after every series of the category has been placed, in the
            // order kept in labels. factor is shared across them and reset for the next category,
            // and the list is cleared afterwards.
            double factor = 1d;
            for (int k = 0; k < labels.Count; k++)
            {
                object[] label = (object[])labels[k];
                ShapeNode3 labelPoint = (ShapeNode3)label[0];
                ComputeLabelFactors(canvas, labelPoint, chartArea, (float)label[1], itemWidth, depth, (float)label[2], (float)label[3], (double)label[4], ref factor);
            }
            labels.Clear();
        }
        return result;
    }

    /// <summary>
    /// Counterpart of LayoutPolar for date category axes. It uses the baseY, signPattern and
    /// baseValue the caller computed, places each column by its unit offset from the axis minimum,
    /// and builds the same records with the same deferred label pass.
    /// </summary>
    private static System.Collections.ArrayList LayoutStackedPoints(Canvas canvas, ChartArea chartArea, float baseY, double crossValue, int signPattern, double baseValue)
    {
        SeriesCollection seriesCollection = chartArea.addj();
        ValueAxis valueAxis = chartArea.addo();
        ValueAxis categoryAxis = chartArea.adcl();
        System.Collections.ArrayList result = new System.Collections.ArrayList();
        int axisMax = (int)categoryAxis.aaxw();
        int axisMin = (int)categoryAxis.aaya();
        DateUnit baseUnit = categoryAxis.aaxg();
        // As in LayoutAreaPoints, the slots cover the axis minimum to maximum inclusive, hence the
        // + 1.
        int unitCount = AxisGridPainter.DiffUnits(baseUnit, axisMax, axisMin, chartArea.aded()) + 1;
        float unitWidth = chartArea.addx().acgj() / unitCount;
        double max = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaxw()) : valueAxis.aaxw();
        double min = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaya()) : valueAxis.aaya();
        float itemWidth = chartArea.addx().acge(false, unitCount, 1);
        float depth = chartArea.addx().acgn();
        float gap = itemWidth * chartArea.adcv() / 100f;
        IntList dates = AxisLabelLayout.MeasureAllLabels(chartArea.addj().aeyn(), chartArea.aded());
        int dateCount = dates.GetCount();

        for (int i = 0; i < dateCount; i++)
        {
            int dateIndex = i;
            if (chartArea.addg() > 180)
            {
                dateIndex = dateCount - 1 - i;
            }
            int date = dates[dateIndex];
            // Each date passes through StartOf before its unit offset is measured, and the
            // column's x is acgh() plus half the gap plus that offset times unitWidth.
            date = AxisGridPainter.StartOf(baseUnit, date, chartArea.aded());
            int unitOffset = AxisGridPainter.DiffUnits(baseUnit, date, (int)categoryAxis.aaya(), chartArea.aded());
            float dateOffset = (float)(unitWidth * unitOffset);
            float itemX = chartArea.addx().acgh() + gap / 2f + dateOffset;
            System.Collections.ArrayList labels = new System.Collections.ArrayList();
            System.Collections.IList seriesList = seriesCollection.aeyv();
            for (int j = 0; j < seriesList.Count; j++)
            {
                Series series = (Series)seriesList[j];
                int seriesIndex = series.kpe();
                DataPointCollection points = series.knl();
                int pointIndex = dateIndex;
                if (categoryAxis.aaxo())
                {
                    pointIndex = dateCount - 1 - dateIndex;
                }
                // The same dateIndex selects the point in every series, mirrored to the opposite
                // end when aaxo() is true.
                ShapeNode3 point = points.aqjd(pointIndex);
                if (point != null && !point.GetIsReadOnly())
                {
                    double value = point.GetOpacity();
                    double stackedValue;
                    // As in LayoutPolar, points rejected by ClampStackedValues produce neither a
                    // record nor a queued label.
                    if (ChartGeometry.ClampStackedValues(ref value, out stackedValue, seriesList, j, pointIndex, valueAxis.aaxw(), valueAxis.aaya()))
                    {
                        if (signPattern == 1 && j == 0)
                        {
                            value -= baseValue;
                        }
                        else if (signPattern == 2 && j == 0)
                        {
                            value -= baseValue;
                        }
                        float height = (float)(value / (max - min) * chartArea.addx().acgl());
                        float stackHeight = (float)((stackedValue - baseValue) / (max - min) * chartArea.addx().acgl());
                        float top;
                        if (valueAxis.aaxo())
                        {
                            top = baseY + (stackHeight - height);
                        }
                        else
                        {
                            top = baseY - (stackHeight - height);
                            height = -height;
                        }
                        float bottom = top + height;
                        // The ends are clamped into the band from acgi() - acgl() to acgi() before
                        // the height is recomputed.
                        if (top > chartArea.addx().acgi())
                        {
                            top = chartArea.addx().acgi();
                        }
                        if (top < chartArea.addx().acgi() - chartArea.addx().acgl())
                        {
                            top = chartArea.addx().acgi() - chartArea.addx().acgl();
                        }
                        if (bottom > chartArea.addx().acgi())
                        {
                            bottom = chartArea.addx().acgi();
                        }
                        if (bottom < chartArea.addx().acgi() - chartArea.addx().acgl())
                        {
                            bottom = chartArea.addx().acgi() - chartArea.addx().acgl();
                        }
                        height = bottom - top;

                        object[] label = new object[5];
                        label[0] = point;
                        label[1] = itemX;
                        label[2] = top;
                        label[3] = height;
                        label[4] = stackedValue;
                        InsertLabelSorted(value, label, labels, valueAxis);

                        System.Drawing.PointF sectorPoint = GetSectorPoint(chartArea, itemX, itemWidth, depth, top, height);
                        float labelDepth = depth;
                        if (series.knt())
                        {
                            labelDepth = 0f;
                        }
                        System.Drawing.PointF startPoint = GetAnglePoint(chartArea, itemX, labelDepth, baseY + height / 2f);
                        System.Drawing.PointF endPoint = GetAnglePoint(chartArea, itemX + itemWidth, labelDepth, baseY + height / 2f);
                        object[] item = new object[5];
                        item[0] = seriesIndex;
                        item[1] = pointIndex;
                        item[2] = sectorPoint;
                        item[3] = startPoint;
                        item[4] = endPoint;
                        result.Add(item);
                    }
                }
            }

            // factor is reset for each date, so ComputeLabelFactors carries it only across the
            // segments of one column.
            double factor = 1d;
            for (int k = 0; k < labels.Count; k++)
            {
                object[] label = (object[])labels[k];
                ShapeNode3 labelPoint = (ShapeNode3)label[0];
                ComputeLabelFactors(canvas, labelPoint, chartArea, (float)label[1], itemWidth, depth, (float)label[2], (float)label[3], (double)label[4], ref factor);
            }
            labels.Clear();
        }
        return result;
    }
}
