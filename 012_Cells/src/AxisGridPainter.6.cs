/*
 * Measures and draws the labels, tick marks and short scale marks of a chart area's axes on a
 * Canvas. MeasureLabels formats every value in the axis's aaur list, measures each one and stores
 * the largest width and height in aauv and aauw. DrawTickLabels and DrawSeriesAxis then use those
 * two fields as the label box size, so measuring has to run before they draw. DrawTickLabels
 * places labels at varying y along a fixed x, calls DrawTickMarks once for each value it keeps and
 * calls DrawGridLines once at the end. DrawCategoryAxis spreads labels evenly along the label
 * edge, hands time-scale axes to DrawSeriesAxis, and then draws slanted ticks and grouped bar
 * labels; every straight line goes through axis.bxrv().cbll with start and end coordinates.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct AxisGridPainter
{
    /// <summary>
    /// Returns the largest label width and height found after fitting each formatted label into a
    /// cell, and writes them to aauv and aauw. The cell size comes from the label edge length
    /// divided by the label count. When no axis kind is set, the list is empty or adcw is negative,
    /// it returns an empty size, and aauv and aauw keep their earlier values.
    /// </summary>
    internal static Size MeasureLabels(Canvas graphics, ValueAxis axis, Rectangle bounds)
    {
        ArrayList labels = axis.aaur;
        if (axis.aayb() == AxisKind2.None || labels.Count == 0 || axis.bxru().adcw() < 0)
        {
            return new Size(0, 0);
        }
        TextStyle3 textStyle = axis.bxrz();
        // A pooled sample string is measured with the axis rotation, font and wrap setting inside
        // the whole bounds. Its width sets the extra offset, and its height is the target for the
        // step-growing loop below.
        Size sampleSize = TextLayoutHelper.MeasureTextBounds(axis.bxru().rnj(), StringPool.Lookup(-187829861), textStyle.cbvi(), textStyle.GetFont(), bounds.Size, TextAlignment2.Center, TextAlignment2.Center, textStyle.cbvs(), axis.bxru().rno());
        // The extra offset is the sample width scaled by cbvh over 250. For example, a width of 50
        // and a cbvh of 10 give an offset of 2.
        axis.bxrz().SetExtraOffset((float)sampleSize.Width * (float)axis.bxrz().cbvh() / 250);
        ChartArea area = axis.bxru();
        PointF[] edge = LabelLayout2.GetLabelEdge(area);
        SizeF cellSize = new SizeF(0, 0);
        int labelCount = labels.Count;
        // Equal Y at both edge points means the label edge runs horizontally. Each label then gets
        // an equal share of the edge's width and half the bounds' height.
        if (edge[0].Y == edge[1].Y)
        {
            // For example, an edge from x=0 to x=300 with 10 labels gives 30 per cell. When adcw
            // is exactly 0, that width is raised to the 40 floor.
            cellSize.Width = (float)System.Math.Abs((edge[1].X - edge[0].X) / labelCount);
            if (area.adcw() == 0)
            {
                if (cellSize.Width < 40)
                {
                    cellSize.Width = 40;
                }
            }
            cellSize.Height = bounds.Height * 0.5f;
        }
        else
        {
            // On a vertical or slanted edge, each label gets an equal share of the edge's height.
            // aayd consecutive shares are joined into one cell, so only every aayd-th label needs
            // room.
            float step = (float)(System.Math.Abs(edge[1].Y - edge[0].Y) / labels.Count);
            cellSize.Width = bounds.Width * 0.5f;
            cellSize.Height = step * (float)axis.aayd();
            if (axis.aaye())
            {
                // aayd grows until the cell is at least 0.85 of the sample height. For example, a
                // step of 12 and a sample height of 20 give a target of 17, so aayd goes from 1 to
                // 2 and the height becomes 24. Growth happens only while aayc has no rotation, and
                // it stops at the label count, so the loop always ends.
                while (cellSize.Height < sampleSize.Height * 0.85f && axis.aayc().cbvi() == 0 && axis.aayd() < labels.Count)
                {
                    axis.aaww(axis.aayd() + 1);
                    cellSize.Height = step * (float)axis.aayd();
                }
            }
        }
        int maxWidth = 0;
        int height = 0;
        // At ±90 degrees, unless cbvp is set, the text runs across the cell. Width and height are
        // swapped so that measuring uses the rotated space.
        if (!(textStyle.cbvp()) && System.Math.Abs(textStyle.cbvi()) == 90)
        {
            float temp = cellSize.Width;
            cellSize.Width = cellSize.Height;
            cellSize.Height = temp;
        }
        // Every label is formatted the same way the drawing code formats it, so the stored maxima
        // match the text that will be drawn.
        for (int index = 0; index < labels.Count; index++)
        {
            string str = string.Empty;
            str = FormatCellText(axis, axis.aaur[index]);
            Size labelSize = TextLayoutHelper.MeasureTextBoundsF(graphics, str, textStyle.cbvi(), textStyle.GetFont(), cellSize, TextAlignment2.Center, TextAlignment2.Center, textStyle.cbvs(), axis.bxru().rno());
            if (labelSize.Width > maxWidth)
            {
                maxWidth = labelSize.Width;
            }
            if (labelSize.Height > height)
            {
                height = labelSize.Height;
            }
        }
        // These two fields are read later as the label box width and height, so they must be set
        // before any drawing pass that uses them.
        axis.aauv = maxWidth;
        axis.aauw = height;
        return new Size(maxWidth, height);
    }

    /// <summary>
    /// Draws the value labels along a fixed x. Each value is mapped linearly between the axis
    /// minimum and maximum onto the plot height acgl. Values whose spacing does not match the major
    /// unit are skipped. The method returns at once when becc is set, and it draws the axis line,
    /// the label texts, one set of tick marks for each kept value, and a single run of scale marks.
    /// </summary>
    internal static void DrawTickLabels(Canvas graphics, ValueAxis axis)
    {
        if (axis.bxru().addl().becc())
        {
            return;
        }
        ChartArea area = axis.bxru();
        area.addw();
        PlotMetrics metrics = area.addx();

        float x = 0;
        PointF anchor = LabelLayout2.GetAnchorPoint(area.adcl(), false);
        // The axis line goes straight up from the anchor by the plot height acgl.
        axis.bxrv().cbll(anchor.X, anchor.Y, anchor.X, anchor.Y - metrics.acgl());

        PointF labelOffset = LabelLayout2.GetLabelPosition(area);
        TextStyle3 textStyle = axis.bxrz();
        // The first label node supplies the number format and the checked flag for every label.
        // Without a node, the format is empty and linked defaults to true.
        ShapeNode3 firstLabel = area.addj().aeyn(0).knl().aqjd(0);
        string format = firstLabel != null ? firstLabel.GetLabel() : string.Empty;
        bool linked = firstLabel != null ? firstLabel.GetIsChecked() : true;
        bool useSourceFormat = false;
        if (textStyle.cbvg() && firstLabel != null)
        {
            useSourceFormat = true;
        }
        float y = 0;
        TextAlignment2 alignment = TextAlignment2.Right;
        // Labels to the right of acgm are left-aligned and start past the tick length aayt plus
        // aayv. Labels to the left are right-aligned in a box of width aauv that ends the same
        // distance before the label position.
        if (labelOffset.X > area.addx().acgm())
        {
            alignment = TextAlignment2.Left;
            x = labelOffset.X;
            x += axis.aayt();
            x += axis.aayv();
        }
        else
        {
            // For example, a label x of 100, an aauv of 30, an aayt of 4 and an aayv of 2 give a
            // box from 64 to 94.
            x = labelOffset.X - axis.aauv;
            x -= axis.aayt();
            x -= axis.aayv();
        }

        ArrayList values = axis.aaur;
        // When aaxl is set, the bounds and the major unit go through aaxq, so positions are worked
        // out in that transformed space. The value shown to the user comes from aaxp instead.
        double maxValue = axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw();
        double minValue = axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya();
        double majorUnit = axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu();
        double value;
        // aawz receives the label count before the loop stores each drawn string into aaus[i].
        axis.aawz(axis.aaur.Count);
        for (int i = 0; i < axis.aaur.Count; i++)
        {
            value = (double)axis.aaur[i];
            double displayValue = axis.aaxl() ? axis.aaxp(value) : value;

            // Index 2 and later are checked against the previous value. Indexes 0 and 1 are
            // checked against the next one, when there is a next one. A value is skipped, with no
            // label and no tick, when |majorUnit − gap| / majorUnit exceeds bace. For example, a
            // unit of 10 and a gap of 15 give 0.5.
            if (i - 1 > 0)
            {
                if (System.Math.Abs(ExportHelper.SubtractPrecise(majorUnit, System.Math.Abs(ExportHelper.SubtractPrecise(Convert.ToDouble(values[i]), Convert.ToDouble(values[i - 1]))))) / majorUnit > bace)
                {
                    continue;
                }
            }
            else if (i + 1 < values.Count && System.Math.Abs(ExportHelper.SubtractPrecise(majorUnit, System.Math.Abs(ExportHelper.SubtractPrecise(Convert.ToDouble(values[i]), Convert.ToDouble(values[i + 1]))))) / majorUnit > bace)
            {
                continue;
            }
            // The fraction of the range times the plot height gives the offset in pixels. For
            // example, with a minimum of 0, a maximum of 100 and acgl of 200, the value 25 maps to
            // 50.
            double position = (value - minValue) / (maxValue - minValue) * area.addx().acgl();
            y = (float)position;

            // Without aaxo, the offset is measured upward from the anchor. With aaxo, it is
            // measured downward from the top of the plot, which is labelOffset.Y minus acgl.
            if (!axis.aaxo())
            {
                y = anchor.Y - y;
            }
            else
            {
                y = labelOffset.Y - metrics.acgl() + y;
            }
            if (axis.aayb() != AxisKind2.None)
            {
                // When aays is set, a pooled format string replaces the source format. Otherwise,
                // non-log values are scaled by 10 to the power bonx before formatting.
                if (axis.aays())
                {
                    format = StringPool.Lookup(-187824775);
                }
                else
                {
                    displayValue = axis.aaxl() ? displayValue : displayValue * System.Math.Pow(10d, axis.bxsb().bonx());
                }
                string str = string.Empty;
                Color labelColor = textStyle.GetColor();
                // The source-format path uses the first node's format and linked flag. The other
                // path uses the axis's own formatting and the cbvf condition for colour.
                if (useSourceFormat)
                {
                    str = CellRenderer3.FormatValue(area.adex(), displayValue, format, linked, area.aded());
                    labelColor = CellRenderer3.GetConditionalColor(displayValue, format, labelColor, axis);
                }
                else
                {
                    str = FormatCellText(axis, displayValue);
                    labelColor = CellRenderer3.GetConditionalColor(displayValue, textStyle.cbvf(), labelColor, axis);
                }

                // The label box is aauv by aauw, the sizes from MeasureLabels, and is centred
                // vertically on the value's y.
                RectangleF labelRect = new RectangleF(x, y - axis.aauw / 2f, axis.aauv, axis.aauw);
                DrawRotatedTextWithFormat(graphics, Rectangle.Round(labelRect), str, textStyle.cbvi(), (object)textStyle.cbvd() as FormattedItem, textStyle.GetFont(), labelColor, alignment, TextAlignment2.Center, StringFormat.GenericTypographic, area.rno());
                // Only indexes that were drawn get a string. Skipped values leave their aaus slot
                // unchanged.
                axis.aaus[i] = str;
            }
            // Tick marks are drawn for every value that is kept, even when the axis has no label
            // kind.
            DrawTickMarks(graphics, axis, anchor.X, y);
        }
        // The scale marks cover the full plot height, from the top of the axis to the anchor.
        DrawGridLines(graphics, axis, anchor.X, anchor.Y - metrics.acgl(), anchor.Y);
    }

    /// <summary>
    /// Draws one tick at height y, aayt long, on one or both sides of x. It does nothing when the
    /// tick mode is None or when aedk on the line drawer is false.
    /// </summary>
    private static void DrawTickMarks(Canvas graphics, ValueAxis axis, float x, float y)
    {
        if (axis.aaxt() == TickMode.None)
        {
            return;
        }
        if (!axis.bxrv().aedk())
        {
            return;
        }
        ChartArea drawerAxis = axis.bxru();
        drawerAxis.addx();
        bool enableShortTick = false, enableLongTick = false;
        // The side depends on the mode and on whether x is at or left of acgm. Inside draws to the
        // right when x ≤ acgm and to the left otherwise. Outside does the reverse. Cross draws to
        // both sides.
        switch (axis.aaxt())
        {
            case TickMode.Inside:
                enableShortTick = true;
                if (x <= drawerAxis.addx().acgm())
                {
                    break;
                }
                enableShortTick = false;
                enableLongTick = true;

                break;
            case TickMode.Outside:
                enableLongTick = true;
                if (x <= drawerAxis.addx().acgm())
                {
                    break;
                }
                enableLongTick = false;
                enableShortTick = true;

                break;
            case TickMode.None:
                break;
            case TickMode.Cross:
                enableLongTick = true;
                enableShortTick = true;
                break;
            default:
                break;
        }
        if (enableShortTick)
        {
            // Both flags draw a tick of the same length, aayt. One extends to the right of x and
            // the other to the left.
            axis.bxrv().cbll(x, y, x + axis.aayt(), y);
        }
        if (enableLongTick)
        {
            axis.bxrv().cbll(x - axis.aayt(), y, x, y);
        }
    }

    /// <summary>
    /// Draws short horizontal marks of length aayu at x, one for every aaxy unit between top and
    /// bottom. Sides follow the same Inside/Outside/Cross rule against acgm as DrawTickMarks. It
    /// returns when the aaxx mode is None or aedk is false.
    /// </summary>
    private static void DrawGridLines(Canvas graphics, ValueAxis axis, float x, float top, float bottom)
    {
        if (axis.aaxx() == TickMode.None || !axis.bxrv().aedk())
        {
            return;
        }

        float position;
        ChartArea area = axis.bxru();
        area.addx();

        bool drawForward = false;
        bool positiveOffset = false;
        switch (axis.aaxx())
        {
            case TickMode.Inside:
                drawForward = true;
                if (x <= area.addx().acgm())
                {
                    break;
                }
                drawForward = false;
                positiveOffset = true;

                break;
            case TickMode.Outside:
                positiveOffset = true;
                if (x <= area.addx().acgm())
                {
                    break;
                }
                positiveOffset = false;
                drawForward = true;

                break;
            case TickMode.None:
                break;
            case TickMode.Cross:
                drawForward = true;
                positiveOffset = true;
                break;
            default:
                break;
        }

        // The step is aaxy as a share of the axis range, turned into pixels. For example, an aaxy
        // of 20 on a 0..100 range over 200 pixels gives 40.
        float step = (float)(axis.aaxy() / (axis.aaxw() - axis.aaya()) * (bottom - top));
        // Without aaxo, marks start at the bottom and move up. With aaxo, they start at the top
        // and move down.
        if (!axis.aaxo())
        {
            position = bottom;
            step *= -1;
        }
        else
        {
            position = top;
        }
        // The do-while always draws at least one mark. With the example step of 40 from 200, it
        // draws at 200, 160, 120, 80, 40 and 0, then stops at −40. A zero step also stops the loop
        // after one mark.
        do
        {
            if (drawForward)
            {
                axis.bxrv().cbll(x, position, x + axis.aayu(), position);
            }
            if (positiveOffset)
            {
                axis.bxrv().cbll(x - axis.aayu(), position, x, position);
            }
            position = position + step;
        } while (step != 0 && top <= position && position <= bottom);
    }

    /// <summary>
    /// Draws a category axis. It first draws the axis line, and a second line shifted to where the
    /// crossing axis crosses. Then it spreads innerTickCount labels evenly along the label edge,
    /// draws the slanted ticks, and on horizontal edges draws grouped labels below. It returns when
    /// becc is set, and time-scale axes go to DrawSeriesAxis instead.
    /// </summary>
    internal static void DrawCategoryAxis(Canvas graphics, ValueAxis axis, int innerTickCount, Rectangle logicalRect, bool groupFlag)
    {
        if (axis.bxru().addl().becc())
        {
            return;
        }
        if (axis.aaxh() == AxisKind3.TimeScale)
        {
            DrawSeriesAxis(graphics, axis);
            return;
        }
        ChartArea drawerAxis = axis.bxru();
        drawerAxis.addx();
        PointF[] pointPair = LabelLayout2.GetLabelCorners(drawerAxis);
        double alpha;
        ValueAxis crossAxis = drawerAxis.addo();
        double crossMax = crossAxis.aayo();
        double crossMin = crossAxis.aayp();
        double crossOffset = crossAxis.aayq();
        bool crossesAtMinimum = false;
        // crossesAtMinimum is true when the cross axis's aaya equals its aaxi. It blocks the
        // placement of labels above the line when adcw is negative.
        if (crossAxis.aaya() == crossAxis.aaxi())
        {
            crossesAtMinimum = true;
        }
        // The crossing offset is measured from aayo when the cross axis is reversed and from aayp
        // otherwise. It is then scaled to pixels and truncated. For example, a range of 0..50, a
        // crossing of 10 and an acgl of 200 give 40.
        if (crossAxis.aaxo())
        {
            crossOffset = crossMax - crossOffset;
        }
        else
        {
            crossOffset -= crossMin;
        }
        int crossingValue = (int)(crossOffset / (crossMax - crossMin) * drawerAxis.addx().acgl());
        if (crossingValue != 0)
        {
            axis.bxrv().cbll(pointPair[0].X, pointPair[0].Y - crossingValue, pointPair[1].X,
                             pointPair[1].Y - crossingValue);
        }
        if (drawerAxis.adcw() >= 0)
        {
            axis.bxrv().cbll(pointPair[0].X, pointPair[0].Y, pointPair[1].X, pointPair[1].Y);
        }
        // With NextToAxis, the labels follow the shifted crossing line instead of the edge.
        if (axis.aayb() == AxisKind2.NextToAxis)
        {
            pointPair[0].Y -= crossingValue;
            pointPair[1].Y -= crossingValue;
        }
        drawerAxis.addj();
        TextStyle3 currentAxis = axis.bxrz();
        ArrayList tickLabels = drawerAxis.addj().aeyn();
        // The label gap is the scaled text height, plus the tick length and the mark length when
        // labels are shown.
        float labelOffsetFromAxis = axis.bxrz().GetScaledHeight();
        if (axis.aayb() != AxisKind2.None)
        {
            labelOffsetFromAxis += axis.aayt() + axis.aayu();
        }
        // Between-ticks mode splits the edge into innerTickCount slots. Otherwise it splits the
        // edge into one fewer interval, with at least 1. For example, 5 ticks over 400 px give
        // slots of 80 px, or 100 px between tick points.
        bool isBetweenTicks = axis.aaxb() || drawerAxis.addc();
        int skipFactor;
        if (isBetweenTicks)
        {
            skipFactor = innerTickCount;
        }
        else
        {
            skipFactor = innerTickCount - 1;
            if (skipFactor == 0)
            {
                skipFactor = 1;
            }
        }
        // alpha is the edge's angle from horizontal, in 0..π/2. An edge with equal X at both ends
        // is taken as vertical so that no division by zero occurs.
        alpha = pointPair[1].X == pointPair[0].X
                    ? Math.PI / 2
                    : Math.Atan(Math.Abs((pointPair[0].Y - pointPair[1].Y) / (pointPair[1].X - pointPair[0].X)));

        float deltaXPerTick = (float)(pointPair[1].X - pointPair[0].X) / skipFactor;
        float deltaYPerTick = (float)(pointPair[1].Y - pointPair[0].Y) / skipFactor;
        PointF currentTickOne = PointF.Empty;
        axis.aawz(innerTickCount);

        // Positions always use i. The label index runs backward when aaxo is set. For example,
        // with 4 ticks, i=0 takes label 3.
        for (int i = 0; i < innerTickCount; i++)
        {
            int currentTick = i;
            if (axis.aaxo())
            {
                currentTick = innerTickCount - 1 - i;
            }
            string txt = string.Empty;
            Color labelColor = currentAxis.GetColor();
            // Indexes past the end of aaur get empty text but are still laid out.
            if (currentTick < axis.aaur.Count)
            {
                txt = FormatCellText(axis, axis.aaur[currentTick]);
                labelColor = CellRenderer3.GetConditionalColor(axis.aaur[currentTick], currentAxis.cbvf(), labelColor, axis);
                // When cbvg is set, each label uses the format and flag of the DataPoint at the
                // same index. An index beyond tickLabels falls back to an empty format and false.
                if (currentAxis.cbvg() && tickLabels.Count > 0)
                {
                    string fmt = string.Empty;
                    bool sld = false;
                    fmt = currentTick < tickLabels.Count ? ((DataPoint)tickLabels[currentTick]).bcce() : string.Empty;
                    sld = currentTick < tickLabels.Count ? ((DataPoint)tickLabels[currentTick]).bccd() : false;
                    txt = CellRenderer3.FormatValue(drawerAxis.adex(), axis.aaur[currentTick], fmt, sld, drawerAxis.aded());
                    labelColor = CellRenderer3.GetConditionalColor(axis.aaur[currentTick], fmt, labelColor, axis);
                }
            }
            axis.aaus[i] = txt;
            // Only every aayd-th label is drawn. For example, an aayd of 3 draws indexes 0, 3, 6
            // and so on. The stored text in aaus is kept for all indexes.
            if (axis.aayb() != AxisKind2.None && currentTick % axis.aayd() == 0)
            {
                RectangleF currentRect = new RectangleF(0, 0, 0, 0);
                bool isTick = false;
                // In between-ticks mode a label fills the slot from tick i to tick i+1. When the
                // delta is negative, the edge runs backward, so the slot starts at i+1.
                if (isBetweenTicks)
                {
                    if (drawerAxis.adcw() >= 0)
                    {
                        // On a horizontal edge the box sits labelOffsetFromAxis below the edge and
                        // spans aayd slots. Only this branch sets isTick and currentTickOne, which
                        // is the slot centre used by the angled-label drawers further down.
                        if (pointPair[0].Y == pointPair[1].Y)
                        {
                            currentRect.X = deltaXPerTick < 0
                                                ? pointPair[0].X + (i + 1) * deltaXPerTick
                                                : pointPair[0].X + i * deltaXPerTick;
                            currentRect.Y = pointPair[0].Y + labelOffsetFromAxis;
                            currentRect.Width = Math.Abs(deltaXPerTick * axis.aayd());
                            currentRect.Height = axis.aaux;
                            isTick = true;
                            currentTickOne.X = deltaXPerTick < 0 ? (currentRect.X - deltaXPerTick / 2) : (currentRect.X + deltaXPerTick * axis.aayd() / 2);
                            currentTickOne.Y = currentRect.Y;
                        }
                        else if (alpha <= Math.PI / 4)
                        {
                            currentRect.X = deltaXPerTick < 0
                                                ? pointPair[0].X + (i + 1) * deltaXPerTick
                                                : pointPair[0].X + i * deltaXPerTick;
                            currentRect.Y = deltaYPerTick > 0
                                                ? pointPair[0].Y + (i + 1) * deltaYPerTick
                                                : pointPair[0].Y + i * deltaYPerTick;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aaux;
                        }
                        else
                        {
                            currentRect.X = deltaYPerTick > 0
                                                ? pointPair[0].X + i * deltaXPerTick
                                                : pointPair[0].X + (i + 1) * deltaXPerTick;
                            currentRect.X = deltaXPerTick * deltaYPerTick <= 0
                                                ? currentRect.X + labelOffsetFromAxis * (float)Math.Sin(alpha)
                                                : currentRect.X - labelOffsetFromAxis * (float)Math.Sin(alpha) -
                                                axis.aauy;
                            currentRect.Y = deltaYPerTick > 0
                                                ? pointPair[0].Y + i * deltaYPerTick
                                                : pointPair[0].Y + (i + 1) * deltaYPerTick;
                            currentRect.Y += ((Math.Abs(deltaYPerTick) - axis.aaux) * (float)Math.Sin(alpha) / 2);
                            currentRect.Width = axis.aauy;
                            currentRect.Height = axis.aaux;
                        }
                    }
                    else if (drawerAxis.adcw() < 0 && !crossesAtMinimum &&
                             axis.aayb() == AxisKind2.NextToAxis)
                    {
                        if (pointPair[0].Y == pointPair[1].Y)
                        {
                            currentRect.X = deltaXPerTick > 0
                                                ? pointPair[0].X + i * deltaXPerTick
                                                : pointPair[0].X + (i + 1) * deltaXPerTick;
                            currentRect.Y = pointPair[0].Y - axis.aaux - labelOffsetFromAxis;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aaux;
                        }
                        else if (alpha <= Math.PI / 4)
                        {
                            currentRect.X = deltaXPerTick < 0
                                                ? pointPair[0].X + (i + 1) * deltaXPerTick
                                                : pointPair[0].X + i * deltaXPerTick;
                            currentRect.Y = deltaYPerTick < 0
                                                ? pointPair[0].Y + (i + 1) * deltaYPerTick
                                                : pointPair[0].Y + i * deltaYPerTick;
                            currentRect.Y -= axis.aaux;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aaux;
                        }
                        else
                        {
                            currentRect.X = deltaYPerTick < 0
                                                ? pointPair[0].X + i * deltaXPerTick
                                                : pointPair[0].X + (i + 1) * deltaXPerTick;
                            currentRect.X = deltaXPerTick * deltaYPerTick >= 0
                                                ? currentRect.X + labelOffsetFromAxis * (float)Math.Sin(alpha)
                                                : currentRect.X - labelOffsetFromAxis * (float)Math.Sin(alpha) -
                                                axis.aauy;
                            currentRect.Y = deltaYPerTick < 0
                                                ? pointPair[0].Y + i * deltaYPerTick
                                                : pointPair[0].Y + (i + 1) * deltaYPerTick;
                            currentRect.Y -= ((Math.Abs(deltaYPerTick) - axis.aaux) * (float)Math.Sin(alpha) / 2);
                            currentRect.Y -= axis.aaux;
                            currentRect.Width = axis.aauy;
                            currentRect.Height = axis.aaux;
                        }
                    }
                }
                else
                {
                    // In on-tick mode each box is centred on tick point i instead of filling a
                    // slot. That is why half a width or half a slot is subtracted.
                    if (drawerAxis.adcw() >= 0)
                    {
                        if (pointPair[0].Y == pointPair[1].Y)
                        {
                            float width = axis.aauy;
                            currentRect.X = deltaXPerTick < 0
                                                ? pointPair[0].X + i * deltaXPerTick - width / 2
                                                : pointPair[0].X + i * deltaXPerTick - width / 2;
                            currentRect.Y = pointPair[0].Y + labelOffsetFromAxis;
                            currentRect.Width = width;
                            currentRect.Height = axis.aaux;
                        }
                        else if (alpha <= Math.PI / 4)
                        {
                            currentRect.X = pointPair[0].X + i * deltaXPerTick - Math.Abs(deltaXPerTick) / 2;
                            currentRect.Y = pointPair[0].Y + i * deltaYPerTick + labelOffsetFromAxis;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aaux;
                        }
                        else
                        {
                            currentRect.X = pointPair[0].X + i * deltaXPerTick;
                            currentRect.X = deltaXPerTick * deltaYPerTick <= 0
                                                ? currentRect.X + labelOffsetFromAxis * (float)Math.Sin(alpha)
                                                : currentRect.X - labelOffsetFromAxis * (float)Math.Sin(alpha) -
                                                axis.aauy;
                            currentRect.Y = pointPair[0].Y + i * deltaYPerTick - axis.aaux / 2;
                            currentRect.Width = axis.aauy;
                            currentRect.Height = axis.aaux;
                        }
                    }
                    else if (drawerAxis.adcw() < 0 && !crossesAtMinimum &&
                             axis.aayb() == AxisKind2.NextToAxis)
                    {
                        if (pointPair[0].Y == pointPair[1].Y)
                        {
                            currentRect.X = deltaXPerTick > 0
                                                ? pointPair[0].X + i * deltaXPerTick - deltaXPerTick / 2
                                                : pointPair[0].X + i * deltaXPerTick + deltaXPerTick / 2;
                            currentRect.Y = pointPair[0].Y - axis.aaux - labelOffsetFromAxis;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aaux;
                        }
                        else if (alpha <= Math.PI / 4)
                        {
                            currentRect.X = pointPair[0].X + i * deltaXPerTick - Math.Abs(deltaXPerTick) / 2;
                            currentRect.Y = pointPair[0].Y + i * deltaYPerTick;
                            currentRect.Y -= (axis.aaux + labelOffsetFromAxis);
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aaux;
                        }
                        else
                        {
                            currentRect.X = pointPair[0].X + i * deltaXPerTick;
                            currentRect.X = deltaXPerTick * deltaYPerTick >= 0
                                                ? currentRect.X + labelOffsetFromAxis * (float)Math.Sin(alpha)
                                                : currentRect.X - labelOffsetFromAxis * (float)Math.Sin(alpha) -
                                                axis.aauy;
                            currentRect.Y = pointPair[0].Y + i * deltaYPerTick - axis.aaux / 2;
                            currentRect.Width = axis.aauy;
                            currentRect.Height = axis.aaux;
                        }
                    }
                }
                TextAlignment2 halign = TextAlignment2.Center;
                TextAlignment2 valign = TextAlignment2.Center;
                // The text is split into styled runs with cbvn and cbvd. A number check on the
                // text is passed to the layout engine.
                bool isNumber = ExportHelper.IsStrictNumber(txt);
                ArrayList runs = ExportHelper.SplitTextIntoRuns(txt, currentAxis.cbvn(), currentAxis.cbvd(), false);
                if (runs.Count > 0)
                {
                    // Non-empty runs at 0 or ±90 degrees use the rich layout engine and skip the
                    // fallback drawing paths below.
                    if (Math.Abs(currentAxis.cbvi()) == 90 || currentAxis.cbvi() == 0)
                    {
                        GraphicsState state = graphics.lpx();
                        RectangleF textRect = currentRect;
                        if (currentAxis.cbvi() != 0)
                        {
                            float centerX = textRect.X + textRect.Width / 2f;
                            float centerY = textRect.Y + textRect.Height / 2f;
                            // The box is re-centred on the origin with its width and height
                            // swapped. After translating to the old centre and rotating by −cbvi,
                            // it covers the same screen area.
                            textRect = new RectangleF(-textRect.Height / 2f, -textRect.Width / 2f, textRect.Height, textRect.Width);
                            graphics.lpt(centerX, centerY);
                            graphics.lpn((float)(-currentAxis.cbvi()));
                        }
                        ItemList6 styledRuns = new ItemList6();
                        ExportHelper.DrawRuns(runs, styledRuns, currentAxis.GetFont(), labelColor, new CellStyleData());
                        TextAlignmentSettings alignmentSettings = new TextAlignmentSettings();
                        alignmentSettings.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(halign));
                        alignmentSettings.VerticalAlignment(TextLayoutHelper.ToStringAlignment(valign));
                        new TextLayoutEngine3(textRect, alignmentSettings, styledRuns, currentAxis.GetFont(), isNumber, true)
                        {
                            styleSource = (object)currentAxis.cbvd() as FormattedItem,
                            fontUsageSink = drawerAxis.adfa().bnfe()
                        }.Render(graphics, drawerAxis.rno());
                        // The saved graphics state is restored before continue, so the translation
                        // and rotation do not carry over to the next label.
                        graphics.lpn(state);
                        continue;
                    }
                }
                // A nonzero cbvs uses wrapped drawing at the measured size. A rotation of 0 or
                // ±90, or a label outside the horizontal between-ticks branch, uses rotated text.
                // Any other angle goes to an angled-label drawer placed at currentTickOne: the
                // plain one when there are no runs and the bordered one otherwise.
                if (currentAxis.cbvs() != 0)
                {
                    Size textSize = TextLayoutHelper.MeasureTextBoundsF(graphics, txt, currentAxis.cbvi(), currentAxis.GetFont(), currentRect.Size, halign, valign, currentAxis.cbvs(), drawerAxis.rno());
                    TextLayoutHelper.DrawWrappedText(graphics, txt, currentAxis.GetFont(), labelColor, currentRect.X, currentRect.Y, textSize.Width, textSize.Height, currentAxis.cbvs(), axis.aayc().cbvn());
                }
                else if (currentAxis.cbvi() == 0 || currentAxis.cbvi() == 90 || currentAxis.cbvi() == -90 || !isTick)
                {
                    if (currentAxis.cbvi() == 0)
                    {
                        // Unrotated labels align to the top when aauu is 1 and to the bottom when
                        // aauu is 0. Any other value keeps them centred.
                        if (axis.aauu == 1)
                        {
                            valign = TextAlignment2.Top;
                        }
                        else if (axis.aauu == 0)
                        {
                            valign = TextAlignment2.Bottom;
                        }
                    }
                    // The box height is replaced by the measured text height before drawing.
                    currentRect.Height = TextLayoutHelper.MeasureTextBoundsF(graphics, txt, currentAxis.cbvi(), currentAxis.GetFont(), currentRect.Size, TextAlignment2.Center, TextAlignment2.Center, currentAxis.cbvs(), drawerAxis.rno()).Height;
                    DrawRotatedTextWithFormat(graphics, Rectangle.Round(currentRect), txt, currentAxis.cbvi(), (object)currentAxis.cbvd() as FormattedItem,
                                    currentAxis.GetFont(), labelColor, halign, valign, StringFormat.GenericTypographic, drawerAxis.rno());
                }
                else if (runs.Count == 0)
                {
                    DrawAngledLabel(graphics, axis.bxru(), txt, currentTickOne, new SizeF(axis.aauy, axis.aaux), currentAxis.cbvi(), currentAxis.GetFont(), labelColor, axis.aawv());
                }
                else
                {
                    DrawAngledLabelWithBorder(graphics, axis.bxru(), txt, currentTickOne, new SizeF(axis.aauy, axis.aaux), currentAxis.cbvi(), currentAxis.GetFont(), labelColor, axis.aawv(), currentAxis);
                }
            }
        }
        // Slanted ticks are drawn after every label, across all innerTickCount positions.
        DrawSlantedTicks(graphics, axis, crossingValue, innerTickCount, 0, true);
        ArrayList[] groupingLabels = drawerAxis.addj().aeyp();
        drawerAxis.addo().aaxo();
        float minValue = pointPair[0].Y;
        TextAlignment2 groupAlign = TextAlignment2.Top;
        float offsetValue;

        // Grouped labels are drawn only when grouping lists exist, tick labels exist and labels
        // are shown. The first cell of the first group is formatted with its own format and flag.
        if ((groupingLabels != null) && (groupingLabels.Length > 0) && (tickLabels.Count > 0) &&
            axis.aayb() != AxisKind2.None)
        {
            DataPoint cellValue = (DataPoint)((IList)groupingLabels[0])[0];
            string str = CellRenderer3.FormatValue(drawerAxis.adex(), cellValue.bccc(), cellValue.bcce(), cellValue.bccd(),
                                            drawerAxis.aded());
            TextLayoutHelper.MeasureTextBoundsF(axis.bxru().rnj(), str, 0, currentAxis.GetFont(), new SizeF(logicalRect.Width, logicalRect.Height),
                             TextAlignment2.Center, TextAlignment2.Center, currentAxis.cbvs(), drawerAxis.rno());
            // Groups start at the first edge point, or at the second when aaxo is set.
            if (!axis.aaxo())
            {
                offsetValue = pointPair[0].X;
            }
            else
            {
                offsetValue = pointPair[1].X;
            }

            // The group band reaches one label gap per group level, plus one more, plus aauw below
            // the edge. For example, an edge at 300 with a gap of 12, 2 levels and an aauw of 14
            // gives 350.
            float top = minValue + labelOffsetFromAxis * (groupingLabels.Length + 1) + axis.aauw;
            float bottom = minValue;
            bool twoTick = false;
            // DrawBarGroups is called only for horizontal edges.
            if (pointPair[0].Y == pointPair[1].Y)
                DrawBarGroups(graphics, groupingLabels, offsetValue, top, labelOffsetFromAxis, twoTick, axis, deltaXPerTick, currentAxis, groupAlign, bottom, logicalRect, groupFlag);
        }
    }

    /// <summary>
    /// Draws a time-scale axis. It follows the same line, crossing and slot-or-tick layout as
    /// DrawCategoryAxis, but it spaces labels from the aaur count, counts slots in date units, uses
    /// aauv and aauw as the box size, and ends with DrawAngledGrid.
    /// </summary>
    private static void DrawSeriesAxis(Canvas graphics, ValueAxis axis)
    {
        ChartArea drawerAxis = axis.bxru();
        drawerAxis.addx();
        PointF[] pointPair = LabelLayout2.GetLabelCorners(drawerAxis);
        double alpha;
        double actualOffsetValue;
        // The crossing offset is the cross axis's aaxi distance from aaya. When the cross axis is
        // reversed, it is measured from aaxw instead. It is then scaled to pixels over the full
        // aaya..aaxw range.
        if (drawerAxis.addo().aaxo())
            actualOffsetValue = drawerAxis.addo().aaxw() - drawerAxis.addo().aaxi();
        else
            actualOffsetValue = drawerAxis.addo().aaxi() - drawerAxis.addo().aaya();
        int crossingValue = (int)(actualOffsetValue /
                          (drawerAxis.addo().aaxw() - drawerAxis.addo().aaya()) *
                          drawerAxis.addx().acgl());
        if (crossingValue != 0)
        {
            axis.bxrv().cbll(pointPair[0].X, pointPair[0].Y - crossingValue, pointPair[1].X,
                             pointPair[1].Y - crossingValue);
        }
        if (drawerAxis.adcw() >= 0)
        {
            axis.bxrv().cbll(pointPair[0].X, pointPair[0].Y, pointPair[1].X, pointPair[1].Y);
        }
        if (axis.aayb() == AxisKind2.NextToAxis)
        {
            pointPair[0].Y -= crossingValue; pointPair[1].Y -= crossingValue;
        }
        drawerAxis.addj();
        TextStyle3 currentAxis = axis.bxrz();
        ArrayList tickLabels = drawerAxis.addj().aeyn();
        float labelOffsetFromAxis = axis.bxrz().GetScaledHeight();
        // The tick and mark lengths are added to the label gap only when addc is false.
        if (axis.aayb() != AxisKind2.None)
        {
            if (!axis.bxru().addc())
            {
                labelOffsetFromAxis += axis.aayt() + axis.aayu();
            }
        }
        alpha = pointPair[1].X == pointPair[0].X
                    ? Math.PI / 2
                    : Math.Atan(Math.Abs((pointPair[0].Y - pointPair[1].Y) / (pointPair[1].X - pointPair[0].X)));
        int skipFactor;
        // The bounds are cast to int, so any fraction is dropped before DiffUnits counts dateUnit
        // steps between them.
        int logMax = (int)axis.aaxw();
        int logMin = (int)axis.aaya();
        DateUnit dateUnit = axis.aaxg();
        bool isBetweenTicks = axis.aaxb() || drawerAxis.addc();
        // Between-ticks mode counts one more slot than the unit difference. On-tick mode uses the
        // difference itself, with at least 1.
        if (isBetweenTicks)
        {
            skipFactor = DiffUnits(dateUnit, logMax, logMin, axis.bxru().aded()) + 1;
        }
        else
        {
            skipFactor = DiffUnits(dateUnit, logMax, logMin, axis.bxru().aded());
            if (skipFactor == 0)
            {
                skipFactor = 1;
            }
        }

        float deltaXPerTick = (float)(pointPair[1].X - pointPair[0].X) / skipFactor;
        float deltaYPerTick = (float)(pointPair[1].Y - pointPair[0].Y) / skipFactor;
        ArrayList listLabels = axis.aaur;
        // deltaXPerTick is worked out again from the label count: the count in slot mode, or the
        // count minus 1 (at least 1) on ticks. For example, 400 px and 5 labels on ticks give 100.
        // deltaYPerTick keeps its date-unit value.
        if (isBetweenTicks)
        {
            deltaXPerTick = (float)(pointPair[1].X - pointPair[0].X) / listLabels.Count;
        }
        else
        {
            deltaXPerTick = (float)(pointPair[1].X - pointPair[0].X) / Math.Max(listLabels.Count - 1, 1);
        }

        for (int i = 0; i < listLabels.Count; i++)
        {
            int currentTick = i;
            // The label index runs backward when aaxo is set, while positions still follow i.
            if (axis.aaxo())
            {
                currentTick = listLabels.Count - 1 - i;
            }

            int logValue = System.Convert.ToInt32(axis.aaur[i]);
            DiffUnits(dateUnit, logValue, logMin, axis.bxru().aded());

            string txt = string.Empty;
            Color labelColor = currentAxis.GetColor();
            if (currentTick < axis.aaur.Count)
            {
                txt = FormatCellText(axis, axis.aaur[currentTick]);
                labelColor = CellRenderer3.GetConditionalColor(axis.aaur[currentTick], currentAxis.cbvf(), labelColor, axis);
                if (currentAxis.cbvg() && tickLabels.Count > 0)
                {
                    string fmt = string.Empty;
                    bool sld = false;
                    // Every label takes the format and flag of the first tick label, not the one
                    // at its own index.
                    fmt = ((DataPoint)tickLabels[0]).bcce();
                    sld = ((DataPoint)tickLabels[0]).bccd();
                    txt = CellRenderer3.FormatValue(drawerAxis.adex(), axis.aaur[currentTick], fmt, sld, drawerAxis.aded());
                    labelColor = CellRenderer3.GetConditionalColor(axis.aaur[currentTick], fmt, labelColor, axis);
                }
            }

            // Box placement follows DrawCategoryAxis: slots between ticks, or boxes centred on
            // tick points, placed below or above the line. Boxes here use aauv and aauw from
            // MeasureLabels.
            if (axis.aayb() != AxisKind2.None)
            {
                RectangleF currentRect = new RectangleF(0, 0, 0, 0);
                if (isBetweenTicks)
                {
                    if (drawerAxis.adcw() >= 0)
                    {
                        if (pointPair[0].Y == pointPair[1].Y)
                        {
                            currentRect.X = deltaXPerTick < 0
                                                ? pointPair[0].X + (i + 1) * deltaXPerTick
                                                : pointPair[0].X + i * deltaXPerTick;
                            currentRect.Y = pointPair[0].Y + labelOffsetFromAxis;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aauw;
                        }
                        else if (alpha <= Math.PI / 4)
                        {
                            currentRect.X = deltaXPerTick < 0
                                                ? pointPair[0].X + (i + 1) * deltaXPerTick
                                                : pointPair[0].X + i * deltaXPerTick;
                            currentRect.Y = deltaYPerTick > 0
                                                ? pointPair[0].Y + (i + 1) * deltaYPerTick
                                                : pointPair[0].Y + i * deltaYPerTick;
                            currentRect.Width = axis.aauv;
                            currentRect.Height = axis.aauw;
                        }
                        else
                        {
                            currentRect.X = deltaYPerTick > 0
                                                ? pointPair[0].X + i * deltaXPerTick
                                                : pointPair[0].X + (i + 1) * deltaXPerTick;
                            currentRect.X = deltaXPerTick * deltaYPerTick <= 0
                                                ? currentRect.X + labelOffsetFromAxis * (float)Math.Sin(alpha)
                                                : currentRect.X - labelOffsetFromAxis * (float)Math.Sin(alpha) -
                                                axis.aauv;
                            currentRect.Y = deltaYPerTick > 0
                                                ? pointPair[0].Y + i * deltaYPerTick
                                                : pointPair[0].Y + (i + 1) * deltaYPerTick;
                            currentRect.Y += ((Math.Abs(deltaYPerTick) - axis.aauw) * (float)Math.Sin(alpha) / 2);
                            currentRect.Width = axis.aauv;
                            currentRect.Height = axis.aauw;
                        }
                    }
                    else if (drawerAxis.adcw() < 0 && actualOffsetValue != 0 &&
                             axis.aayb() == AxisKind2.NextToAxis)
                    {
                        if (pointPair[0].Y == pointPair[1].Y)
                        {
                            currentRect.X = deltaXPerTick > 0
                                                ? pointPair[0].X + i * deltaXPerTick
                                                : pointPair[0].X + (i + 1) * deltaXPerTick;
                            currentRect.Y = pointPair[0].Y - axis.aauw - labelOffsetFromAxis;
                            currentRect.Width = axis.aauv;
                            currentRect.Height = axis.aauw;
                        }
                        else if (alpha <= Math.PI / 4)
                        {
                            currentRect.X = deltaXPerTick < 0
                                                ? pointPair[0].X + (i + 1) * deltaXPerTick
                                                : pointPair[0].X + i * deltaXPerTick;
                            currentRect.Y = deltaYPerTick < 0
                                                ? pointPair[0].Y + (i + 1) * deltaYPerTick
                                                : pointPair[0].Y + i * deltaYPerTick;
                            currentRect.Y -= axis.aauw;
                            currentRect.Width = axis.aauv;
                            currentRect.Height = axis.aauw;
                        }
                        else
                        {
                            currentRect.X = deltaYPerTick < 0
                                                ? pointPair[0].X + i * deltaXPerTick
                                                : pointPair[0].X + (i + 1) * deltaXPerTick;
                            currentRect.X = deltaXPerTick * deltaYPerTick >= 0
                                                ? currentRect.X + labelOffsetFromAxis * (float)Math.Sin(alpha)
                                                : currentRect.X - labelOffsetFromAxis * (float)Math.Sin(alpha) -
                                                axis.aauv;
                            currentRect.Y = deltaYPerTick < 0
                                                ? pointPair[0].Y + i * deltaYPerTick
                                                : pointPair[0].Y + (i + 1) * deltaYPerTick;
                            currentRect.Y -= ((Math.Abs(deltaYPerTick) - axis.aauw) * (float)Math.Sin(alpha) / 2);
                            currentRect.Y -= axis.aauw;
                            currentRect.Width = axis.aauv;
                            currentRect.Height = axis.aauw;
                        }
                    }
                }
                else
                {
                    if (drawerAxis.adcw() >= 0)
                    {
                        if (pointPair[0].Y == pointPair[1].Y)
                        {
                            currentRect.X = deltaXPerTick < 0
                                                ? pointPair[0].X + i * deltaXPerTick + deltaXPerTick / 2
                                                : pointPair[0].X + i * deltaXPerTick - deltaXPerTick / 2;
                            currentRect.Y = pointPair[0].Y + labelOffsetFromAxis;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aauw;
                        }
                        else if (alpha <= Math.PI / 4)
                        {
                            currentRect.X = pointPair[0].X + i * deltaXPerTick - Math.Abs(deltaXPerTick) / 2;
                            currentRect.Y = pointPair[0].Y + i * deltaYPerTick + labelOffsetFromAxis;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aauw;
                        }
                        else
                        {
                            currentRect.X = pointPair[0].X + i * deltaXPerTick;
                            currentRect.X = deltaXPerTick * deltaYPerTick <= 0
                                                ? currentRect.X + labelOffsetFromAxis * (float)Math.Sin(alpha)
                                                : currentRect.X - labelOffsetFromAxis * (float)Math.Sin(alpha) -
                                                axis.aauv;
                            currentRect.Y = pointPair[0].Y + i * deltaYPerTick - axis.aauw / 2;
                            currentRect.Width = axis.aauv;
                            currentRect.Height = axis.aauw;
                        }
                    }
                    else if (drawerAxis.adcw() < 0 && actualOffsetValue != 0 &&
                             axis.aayb() == AxisKind2.NextToAxis)
                    {
                        if (pointPair[0].Y == pointPair[1].Y)
                        {
                            currentRect.X = deltaXPerTick > 0
                                                ? pointPair[0].X + i * deltaXPerTick - deltaXPerTick / 2
                                                : pointPair[0].X + i * deltaXPerTick + deltaXPerTick / 2;
                            currentRect.Y = pointPair[0].Y - axis.aauw - labelOffsetFromAxis;
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aauw;
                        }
                        else if (alpha <= Math.PI / 4)
                        {
                            currentRect.X = pointPair[0].X + i * deltaXPerTick - Math.Abs(deltaXPerTick) / 2;
                            currentRect.Y = pointPair[0].Y + i * deltaYPerTick;
                            currentRect.Y -= (axis.aauw + labelOffsetFromAxis);
                            currentRect.Width = Math.Abs(deltaXPerTick);
                            currentRect.Height = axis.aauw;
                        }
                        else
                        {
                            currentRect.X = pointPair[0].X + i * deltaXPerTick;
                            currentRect.X = deltaXPerTick * deltaYPerTick >= 0
                                                ? currentRect.X + labelOffsetFromAxis * (float)Math.Sin(alpha)
                                                : currentRect.X - labelOffsetFromAxis * (float)Math.Sin(alpha) -
                                                axis.aauv;
                            currentRect.Y = pointPair[0].Y + i * deltaYPerTick - axis.aauw / 2;
                            currentRect.Width = axis.aauv;
                            currentRect.Height = axis.aauw;
                        }
                    }
                }
                // Every time-scale label is drawn with its rotation and is centred in both
                // directions in its box. An empty box draws nothing visible.
                DrawRotatedText(graphics, Rectangle.Round(currentRect), txt, currentAxis.cbvi(), (object)currentAxis.cbvd() as FormattedItem,
                                currentAxis.GetFont(), labelColor, TextAlignment2.Center, TextAlignment2.Center, drawerAxis.rno());
            }
        }
        // The grid is drawn after all labels, using the same truncated crossing offset in pixels.
        DrawAngledGrid(graphics, axis, crossingValue);
    }
}
