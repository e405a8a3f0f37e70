internal partial struct AxisGridPainter
{
    /// <summary>
    /// Draws a radar-style value axis inside bounds. It draws one spoke per category from the
    /// centre, writes value labels beside the upward spoke, and draws tick marks across every spoke
    /// at each major and minor level. Labels are drawn only when the axis kind is not 3.
    /// </summary>
    internal static void DrawRadialAxis(Canvas canvas, SeriesCollection seriesCollection, ValueAxis axis, System.Drawing.Rectangle bounds)
    {
        ChartArea chartArea;
        TextStyle3 textStyle;
        // Nothing is drawn for an empty rectangle or when axis.aaxp() is false. The label and tick
        // code below relies on this, because it assumes a non-empty area.
        if (ExportHelper.IsEmptyRect(bounds))
        {
            return;
        }
        if (!axis.aaxp())
        {
            return;
        }
        // The first node of the first series supplies the number format and colour rules, but only
        // when the text style's cbvg() flag is set. If that node is null, useNodeFormat stays
        // false and the axis style's own formatting is used.
        Series firstSeries = seriesCollection.aeyn(0);
        chartArea = axis.bxru();
        textStyle = axis.bxrz();
        ShapeNode3 firstNode = firstSeries.knl().aqjd(0);
        ValueAxis currentAxis;
        double angle, minValue, distance, centerX, centerY, maxValue, majorStep;
        System.Collections.ArrayList values;
        int evberaIndex, descIndex;
        double radius, minorStep;
        ShapeNode3 labelNode = firstNode;
        double descValue, evberaValue;
        int spokeCount;
        double angleStep, descRaw;
        System.Drawing.Color descColor, evberaColor;
        string descText;
        double evberaRaw;
        string evberaText;
        double majorLevel, majorOffset, majorTickRadius, minorLevel, minorOffset, minorTickRadius, majorLevel2, majorOffset2, majorTickRadius2, minorLevel2, minorOffset2, minorTickRadius2;

        bool useNodeFormat = false;
        if (textStyle.cbvg() && labelNode != null)
        {
            useNodeFormat = true;
        }
        // Spokes and the angle between them come from the largest point count across all series.
        // With 5 points, angleStep is 2π/5 ≈ 1.2566 rad (72°).
        spokeCount = AxisLabelLayout.MaxPointCount(seriesCollection.aeyu());
        angleStep = 6.283185307179586 / spokeCount;
        // The centre is the middle of bounds. The radius below is half the width only, so the
        // bounds height never scales the chart.
        centerX = bounds.X + bounds.Width / 2d;
        centerY = bounds.Y + bounds.Height / 2d;

        int spokeIndex;
        double descLabelX, descLabelY, evberaLabelX, evberaLabelY;
        int majorSpoke, minorSpoke, majorSpoke2, minorSpoke2;
        double descLevelRadius;
        System.Drawing.Font descFont;
        int descRotation;
        double evberaLevelRadius;
        System.Drawing.Font evberaFont;
        int evberaRotation;
        double majorRadius, minorRadius, majorRadius2, minorRadius2, spokeX, spokeY, tickStartX, tickStartY, tickEndX, tickEndY, minorStartX, minorStartY, minorEndX, minorEndY, tickStartX2, tickStartY2, tickEndX2, tickEndY2, minorStartX2, minorStartY2, minorEndX2, minorEndY2;
        System.Drawing.PointF center = new System.Drawing.PointF((float)centerX, (float)centerY);
        // Start one step above π/2 because the loop subtracts angleStep before each use. The first
        // spoke therefore points straight up, since y is subtracted. Later spokes go clockwise on
        // screen: with 4 spokes the angles are 90°, 0°, -90° and -180°, so up, right, down and
        // left.
        angle = 1.5707963267948966 + angleStep;
        radius = bounds.Width / 2d;
        for (spokeIndex = 0; spokeIndex < spokeCount; spokeIndex++)
        {
            angle -= angleStep;
            spokeX = centerX + radius * System.Math.Cos(angle);
            spokeY = centerY - radius * System.Math.Sin(angle);
            System.Drawing.PointF spokeEnd = new System.Drawing.PointF((float)spokeX, (float)spokeY);
            // Each spoke is a line from its outer end to the centre, drawn with the axis's line
            // drawer.
            axis.bxrv().cbll(spokeEnd, center);
        }
        distance = 0;
        // The value list is sorted in place, and values refers to the same list. Every index
        // below, including those written into aaus, therefore follows ascending sorted order.
        axis.aaur.Sort();
        maxValue = axis.aayo();
        minValue = axis.aayp();
        majorStep = axis.aaym();
        minorStep = axis.aayn();
        values = axis.aaur;
        if (axis.aaxp() && axis.aayb() != (AxisKind2)3)
        {
            // When aaxo() is false, labels are visited from the last value to the first. The other
            // branch visits them in ascending order but takes the radius from the mirrored index.
            if (!axis.aaxo())
            {
                axis.aawz(axis.aaur.Count);
                for (descIndex = axis.aaur.Count - 1; descIndex >= 0; descIndex--)
                {
                    descRaw = System.Convert.ToDouble(values[descIndex]);
                    descValue = axis.aaxl() ? axis.aaxp(descRaw) : descRaw;
                    // Only values spaced exactly one major step from a neighbour get a label.
                    // Indexes from 2 up compare with the previous value, and indexes 0 and 1
                    // compare with the next. For example, with values 0,10,20,25 and step 10,
                    // index 3 (gap 5) is skipped and indexes 0 to 2 are labelled.
                    if (descIndex - 1 > 0)
                    {
                        if (System.Math.Abs(ExportHelper.SubtractPrecise(descRaw, System.Convert.ToDouble(values[descIndex - 1]))) != majorStep)
                        {
                            continue;
                        }
                    }
                    else if (descIndex + 1 < values.Count && System.Math.Abs(ExportHelper.SubtractPrecise(descRaw, System.Convert.ToDouble(values[descIndex + 1]))) != majorStep)
                    {
                        continue;
                    }
                    // The value's distance from the minimum is mapped linearly onto the radius.
                    // With min 0, max 100 and radius 200, the value 25 sits 50 px from the centre.
                    distance = System.Math.Abs(descRaw - minValue);
                    descLevelRadius = radius * distance / (maxValue - minValue);
                    // cos(π/2) is about 0, so x stays at centreX and y rises by the level radius.
                    // This places the label point on the upward spoke.
                    descLabelX = centerX + descLevelRadius * System.Math.Cos(1.5707963267948966);
                    descLabelY = centerY - descLevelRadius * System.Math.Sin(1.5707963267948966);
                    // Unless aaxl() is set, the displayed value is scaled by 10 to the power
                    // bxsb().bonx(). The radius has already been computed from the raw value, so
                    // this scaling affects only the text.
                    descValue = axis.aaxl() ? descValue : descValue * System.Math.Pow(10, axis.bxsb().bonx());
                    descText = FormatCellText(axis, (object)descValue);
                    descColor = axis.bxrz().GetColor();
                    descColor = CellRenderer3.GetConditionalColor((object)descValue, axis.bxrz().cbvf(), descColor, axis);
                    // Node formatting replaces both the text and the colour that were worked out
                    // from the axis style just above.
                    if (useNodeFormat)
                    {
                        descText = CellRenderer3.FormatValue(chartArea.adex(), (object)descValue, labelNode.GetLabel(), labelNode.GetIsChecked(), chartArea.aded());
                        descColor = CellRenderer3.GetConditionalColor((object)descValue, labelNode.GetLabel(), descColor, axis);
                    }
                    descFont = axis.bxrz().GetFont();
                    descRotation = axis.bxrz().cbvi();
                    // The label is measured with its rotation and widened by aayv() on each side.
                    // It is then placed left of the spoke with a gap of 1.1% of the chart area's
                    // cdem, and centred vertically on the level.
                    System.Drawing.Size descSize = TextLayoutHelper.MeasureRotatedTextSize(axis.bxru().rnj(), descText, descRotation, descFont, bounds.Size, (TextAlignment2)1, (TextAlignment2)1, chartArea.rno());
                    descSize.Width += axis.aayv() * 2;
                    descLabelX = descLabelX - descSize.Width - axis.bxru().cdem * 0.011;
                    descLabelY -= descSize.Height / 2d;
                    System.Drawing.Rectangle descRect = new System.Drawing.Rectangle((int)descLabelX, (int)descLabelY, descSize.Width, descSize.Height);
                    DrawRotatedTextWithFormat(canvas, descRect, descText, descRotation, (object)textStyle.cbvd() as FormattedItem, descFont, descColor, (TextAlignment2)1, (TextAlignment2)1, System.Drawing.StringFormat.GenericTypographic, chartArea.rno());
                    angle = 1.5707963267948966;
                    // The drawn text is stored at the value's sorted index, so aaus needs at least
                    // values.Count slots. The aawz(count) call made before the loop is given
                    // exactly that count.
                    axis.aaus[descIndex] = descText;
                }
            }
            else
            {
                axis.aawz(axis.aaur.Count);
                for (evberaIndex = 0; evberaIndex < axis.aaur.Count; evberaIndex++)
                {
                    evberaRaw = System.Convert.ToDouble(values[evberaIndex]);
                    // Same step filter, scaling and formatting as the descending branch. Only the
                    // visiting order and the radius source differ.
                    evberaValue = axis.aaxl() ? axis.aaxp(evberaRaw) : evberaRaw;
                    if (evberaIndex - 1 > 0)
                    {
                        if (System.Math.Abs(ExportHelper.SubtractPrecise(evberaRaw, System.Convert.ToDouble(values[evberaIndex - 1]))) != majorStep)
                        {
                            continue;
                        }
                    }
                    else if (evberaIndex + 1 < values.Count && System.Math.Abs(ExportHelper.SubtractPrecise(evberaRaw, System.Convert.ToDouble(values[evberaIndex + 1]))) != majorStep)
                    {
                        continue;
                    }
                    // The radius uses the value at the mirrored index Count-1-i, while the text
                    // comes from index i. Labels are therefore written in reverse order up the
                    // spoke: with values 0,50,100, the text "0" lands at the top level.
                    distance = System.Math.Abs(System.Convert.ToDouble(values[values.Count - 1 - evberaIndex]) - minValue);
                    evberaLevelRadius = radius * distance / (maxValue - minValue);
                    evberaLabelX = centerX + evberaLevelRadius * System.Math.Cos(1.5707963267948966);
                    evberaLabelY = centerY - evberaLevelRadius * System.Math.Sin(1.5707963267948966);
                    evberaValue = axis.aaxl() ? evberaValue : evberaValue * System.Math.Pow(10, axis.bxsb().bonx());
                    evberaText = FormatCellText(axis, (object)evberaValue);
                    evberaColor = axis.bxrz().GetColor();
                    evberaColor = CellRenderer3.GetConditionalColor((object)evberaValue, axis.bxrz().cbvf(), evberaColor, axis);
                    if (useNodeFormat)
                    {
                        evberaText = CellRenderer3.FormatValue(chartArea.adex(), (object)evberaValue, labelNode.GetLabel(), labelNode.GetIsChecked(), chartArea.aded());
                        evberaColor = CellRenderer3.GetConditionalColor((object)evberaValue, labelNode.GetLabel(), evberaColor, axis);
                    }
                    evberaFont = axis.bxrz().GetFont();
                    evberaRotation = axis.bxrz().cbvi();
                    System.Drawing.Size evberaSize = TextLayoutHelper.MeasureRotatedTextSize(axis.bxru().rnj(), evberaText, evberaRotation, evberaFont, bounds.Size, (TextAlignment2)1, (TextAlignment2)1, chartArea.rno());
                    evberaSize.Width += axis.aayv() * 2;
                    evberaLabelX = evberaLabelX - evberaSize.Width - axis.bxru().cdem * 0.011;
                    evberaLabelY -= evberaSize.Height / 2d;
                    System.Drawing.Rectangle evberaRect = new System.Drawing.Rectangle((int)evberaLabelX, (int)evberaLabelY, evberaSize.Width, evberaSize.Height);
                    DrawRotatedTextWithFormat(canvas, evberaRect, evberaText, evberaRotation, (object)textStyle.cbvd() as FormattedItem, evberaFont, evberaColor, (TextAlignment2)1, (TextAlignment2)1, System.Drawing.StringFormat.GenericTypographic, chartArea.rno());
                    angle = 1.5707963267948966;
                    // The text is stored at index i, the value it was formatted from, not at the
                    // mirrored position it was drawn at.
                    axis.aaus[evberaIndex] = evberaText;
                }
            }
        }
        currentAxis = axis;
        // When the chart area's adbb flag is set and this axis is the one returned by addo(), tick
        // levels come from the aavc, aavd, aave and aavf fields. These pass through aaxq() when
        // aaxl() is set. Otherwise the same getters as the labels are used.
        if (currentAxis.bxru().adbb && (object)currentAxis == (object)currentAxis.bxru().addo())
        {
            distance = 0;
            maxValue = currentAxis.aaxl() ? currentAxis.aaxq(currentAxis.aavc) : currentAxis.aavc;
            minValue = currentAxis.aaxl() ? currentAxis.aaxq(currentAxis.aavd) : currentAxis.aavd;
            majorStep = currentAxis.aaxl() ? currentAxis.aaxq(currentAxis.aave) : currentAxis.aave;
            minorStep = currentAxis.aaxl() ? currentAxis.aaxq(currentAxis.aavf) : currentAxis.aavf;

            // A zero or negative step would keep the level loop from ever passing maxValue, so
            // ticks are drawn only for a positive step.
            if (majorStep > 0)
            {
                // Levels start one step above the minimum, so no tick is drawn at the centre, and
                // they run up to and including maxValue. AddPrecise accumulates the steps: min 0,
                // max 100 and step 20 give ticks at 20, 40, 60, 80 and 100.
                majorLevel = minValue + majorStep;
                while (majorLevel <= maxValue)
                {
                    distance = System.Math.Abs(majorLevel - minValue);
                    majorRadius = radius * distance / (maxValue - minValue);
                    // The angle is reset to straight up for every level, and spokes are walked
                    // clockwise in the same order they were drawn.
                    angle = 1.5707963267948966;
                    for (majorSpoke = 0; majorSpoke < spokeCount; majorSpoke++)
                    {
                        // Major ticks need both tick styles' aedk() to be false, a major tick mode
                        // other than 2, and aaxp(). These are checked again for every spoke.
                        if (!currentAxis.bxrx().aedk() && currentAxis.aaxt() != (TickMode)2 && !currentAxis.bxry().aedk() && currentAxis.aaxp())
                        {
                            // The two endpoints sit at perpendicular distance aayt() on either
                            // side of the spoke, at the level radius along it. This gives a tick
                            // crossing the spoke at right angles. For r=100 and length 5, the
                            // offset is atan(0.05) ≈ 0.05 rad and the endpoint radius is
                            // √(100²+5²) ≈ 100.125.
                            majorOffset = System.Math.Atan(currentAxis.aayt() / majorRadius);
                            majorTickRadius = System.Math.Sqrt(System.Math.Pow(majorRadius, 2) + System.Math.Pow((double)currentAxis.aayt(), 2));
                            tickStartX = centerX + majorTickRadius * System.Math.Cos(angle + majorOffset);
                            tickStartY = centerY - majorTickRadius * System.Math.Sin(angle + majorOffset);
                            System.Drawing.PointF tickStart = new System.Drawing.PointF((float)tickStartX, (float)tickStartY);
                            tickEndX = centerX + majorTickRadius * System.Math.Cos(angle - majorOffset);
                            tickEndY = centerY - majorTickRadius * System.Math.Sin(angle - majorOffset);
                            System.Drawing.PointF tickEnd = new System.Drawing.PointF((float)tickEndX, (float)tickEndY);
                            currentAxis.bxrv().cbll(tickStart, tickEnd);
                        }
                        angle -= angleStep;
                    }
                    majorLevel = ExportHelper.AddPrecise(majorLevel, majorStep);
                }
            }
            // Minor levels are walked on their own, so where a minor level equals a major one
            // (step 2 against 10), both ticks are drawn there. Minor ticks check only
            // bxry().aedk(), the minor tick mode and aaxp().
            if (minorStep > 0)
            {
                minorLevel = minValue + minorStep;
                while (minorLevel <= maxValue)
                {
                    distance = System.Math.Abs(minorLevel - minValue);
                    minorRadius = radius * distance / (maxValue - minValue);
                    angle = 1.5707963267948966;
                    for (minorSpoke = 0; minorSpoke < spokeCount; minorSpoke++)
                    {
                        if (!currentAxis.bxry().aedk() && currentAxis.aaxx() != (TickMode)2 && currentAxis.aaxp())
                        {
                            // The minor tick geometry matches the major one, with aayu() as the
                            // half-length.
                            minorOffset = System.Math.Atan(currentAxis.aayu() / minorRadius);
                            minorTickRadius = System.Math.Sqrt(System.Math.Pow(minorRadius, 2) + System.Math.Pow((double)currentAxis.aayu(), 2));
                            minorStartX = centerX + minorTickRadius * System.Math.Cos(angle + minorOffset);
                            minorStartY = centerY - minorTickRadius * System.Math.Sin(angle + minorOffset);
                            System.Drawing.PointF minorStart = new System.Drawing.PointF((float)minorStartX, (float)minorStartY);
                            minorEndX = centerX + minorTickRadius * System.Math.Cos(angle - minorOffset);
                            minorEndY = centerY - minorTickRadius * System.Math.Sin(angle - minorOffset);
                            System.Drawing.PointF minorEnd = new System.Drawing.PointF((float)minorEndX, (float)minorEndY);
                            currentAxis.bxrv().cbll(minorStart, minorEnd);
                        }
                        angle -= angleStep;
                    }
                    minorLevel = ExportHelper.AddPrecise(minorLevel, minorStep);
                }
            }
        }
        else
        {
            // Same tick drawing as above, but the range and steps come from aayo(), aayp(), aaym()
            // and aayn(), the getters also used for the labels.
            distance = 0;
            maxValue = currentAxis.aayo();
            minValue = currentAxis.aayp();
            majorStep = currentAxis.aaym();
            minorStep = currentAxis.aayn();
            if (majorStep > 0)
            {
                majorLevel2 = minValue + majorStep;
                while (majorLevel2 <= maxValue)
                {
                    distance = System.Math.Abs(majorLevel2 - minValue);
                    majorRadius2 = radius * distance / (maxValue - minValue);
                    angle = 1.5707963267948966;
                    for (majorSpoke2 = 0; majorSpoke2 < spokeCount; majorSpoke2++)
                    {
                        // The conditions are the same as for the first branch's major ticks.
                        if (!currentAxis.bxrx().aedk() && currentAxis.aaxt() != (TickMode)2 && !currentAxis.bxry().aedk() && currentAxis.aaxp())
                        {
                            majorOffset2 = System.Math.Atan(currentAxis.aayt() / majorRadius2);
                            majorTickRadius2 = System.Math.Sqrt(System.Math.Pow(majorRadius2, 2) + System.Math.Pow((double)currentAxis.aayt(), 2));
                            tickStartX2 = centerX + majorTickRadius2 * System.Math.Cos(angle + majorOffset2);
                            tickStartY2 = centerY - majorTickRadius2 * System.Math.Sin(angle + majorOffset2);
                            System.Drawing.PointF tickStart2 = new System.Drawing.PointF((float)tickStartX2, (float)tickStartY2);
                            tickEndX2 = centerX + majorTickRadius2 * System.Math.Cos(angle - majorOffset2);
                            tickEndY2 = centerY - majorTickRadius2 * System.Math.Sin(angle - majorOffset2);
                            System.Drawing.PointF tickEnd2 = new System.Drawing.PointF((float)tickEndX2, (float)tickEndY2);
                            currentAxis.bxrv().cbll(tickStart2, tickEnd2);
                        }
                        angle -= angleStep;
                    }
                    majorLevel2 = ExportHelper.AddPrecise(majorLevel2, majorStep);
                }
            }
            if (minorStep > 0)
            {
                minorLevel2 = minValue + minorStep;
                while (minorLevel2 <= maxValue)
                {
                    distance = System.Math.Abs(minorLevel2 - minValue);
                    minorRadius2 = radius * distance / (maxValue - minValue);
                    angle = 1.5707963267948966;
                    for (minorSpoke2 = 0; minorSpoke2 < spokeCount; minorSpoke2++)
                    {
                        // The conditions are the same as for the first branch's minor ticks.
                        if (!currentAxis.bxry().aedk() && currentAxis.aaxx() != (TickMode)2 && currentAxis.aaxp())
                        {
                            minorOffset2 = System.Math.Atan(currentAxis.aayu() / minorRadius2);
                            minorTickRadius2 = System.Math.Sqrt(System.Math.Pow(minorRadius2, 2) + System.Math.Pow((double)currentAxis.aayu(), 2));
                            minorStartX2 = centerX + minorTickRadius2 * System.Math.Cos(angle + minorOffset2);
                            minorStartY2 = centerY - minorTickRadius2 * System.Math.Sin(angle + minorOffset2);
                            System.Drawing.PointF minorStart2 = new System.Drawing.PointF((float)minorStartX2, (float)minorStartY2);
                            minorEndX2 = centerX + minorTickRadius2 * System.Math.Cos(angle - minorOffset2);
                            minorEndY2 = centerY - minorTickRadius2 * System.Math.Sin(angle - minorOffset2);
                            System.Drawing.PointF minorEnd2 = new System.Drawing.PointF((float)minorEndX2, (float)minorEndY2);
                            currentAxis.bxrv().cbll(minorStart2, minorEnd2);
                        }
                        angle -= angleStep;
                    }
                    minorLevel2 = ExportHelper.AddPrecise(minorLevel2, minorStep);
                }
            }
        }
    }
    /// <summary>
    /// Measures every major-step label of the axis and stores each size in bxrm. It returns the
    /// largest width and height, with the tick length added on the side facing the plot, and stores
    /// them in aauv and aauw. A zero size is returned when the axis is hidden, has kind 3, or
    /// addl().becc() is set.
    /// </summary>
    internal static System.Drawing.Size MeasureAxisLabels(Canvas canvas, ValueAxis axis, Series series, bool vertical)
    {
        if (!axis.aaxp() || axis.aayb() == (AxisKind2)3 || axis.bxru().addl().becc())
        {
            return new System.Drawing.Size(0, 0);
        }
        int index;
        double value;
        int maxWidth, maxHeight;
        ChartArea chartArea = axis.bxru();
        ShapeNode3 firstNode = series.knl().aqjd(0);
        series.kpb();
        TextStyle3 textStyle = axis.bxrz();
        System.Collections.ArrayList values;
        double rawValue;
        System.Drawing.Color labelColor;
        // Without a first node, the format string is empty and nodeFlag defaults to true. These
        // values matter only when useNodeFormat is set, which requires a node.
        string numberFormat = firstNode != null ? firstNode.GetLabel() : string.Empty;
        double majorStep;
        string labelText;
        bool useNodeFormat;
        bool nodeFlag = firstNode != null ? firstNode.GetIsChecked() : true;
        useNodeFormat = false;
        if (textStyle.cbvg() && firstNode != null)
        {
            useNodeFormat = true;
        }
        maxWidth = 0;
        maxHeight = 0;
        values = axis.aaur;
        if (!axis.aaxl())
        {
            axis.aaxw();
        }
        else
        {
            axis.aaxq(axis.aaxw());
        }
        if (!axis.aaxl())
        {
            axis.aaya();
        }
        else
        {
            axis.aaxq(axis.aaya());
        }
        // The major step is the one used to decide which values get labels. It passes through
        // aaxq() when aaxl() is set, like the other range values.
        majorStep = axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu();
        double tolerance = 1e-10;
        // One size slot per value. Skipped values keep a zero size, so callers can index bxrm with
        // the same index as aaur.
        axis.bxrm = new System.Drawing.Size[values.Count];
        for (index = 0; index < axis.aaur.Count; index++)
        {
            rawValue = System.Convert.ToDouble(values[index]);
            value = axis.aaxl() ? axis.aaxp(rawValue) : rawValue;
            if (index - 1 > 0)
            {
                // From index 2 on, a value is skipped when its gap to the previous value differs
                // from the step by more than 1e-10 relative to the step. With step 10, a gap of
                // 10.0000000001 gives 1e-11 and is kept.
                if (System.Math.Abs(ExportHelper.SubtractPrecise(majorStep, System.Math.Abs(ExportHelper.SubtractPrecise(rawValue, System.Convert.ToDouble(values[index - 1]))))) / majorStep > tolerance)
                {
                    continue;
                }
            }
            else if (index + 1 < values.Count && System.Math.Abs(ExportHelper.SubtractPrecise(majorStep, System.Math.Abs(ExportHelper.SubtractPrecise(rawValue, System.Convert.ToDouble(values[index + 1]))))) / tolerance > 1e+10)
            {
                continue;
            }
            // When aays() is set, the pooled format string replaces the node's format and the
            // value is not scaled. Otherwise it is scaled by 10 to the power bonx() unless aaxl()
            // is set.
            if (axis.aays())
            {
                numberFormat = StringPool.Lookup(-187824775);
            }
            else
            {
                value = axis.aaxl() ? value : value * System.Math.Pow(10, axis.bxsb().bonx());
            }
            labelText = string.Empty;
            labelColor = textStyle.GetColor();
            // Node formatting uses the chosen format string and the node's check flag. Otherwise
            // the axis formatter and the style's own colour rules are used. The colour is computed
            // but only the text affects the measured size.
            if (useNodeFormat)
            {
                labelText = CellRenderer3.FormatValue(chartArea.adex(), (object)value, numberFormat, nodeFlag, chartArea.aded());
                labelColor = CellRenderer3.GetConditionalColor((object)value, numberFormat, labelColor, axis);
            }
            else
            {
                labelText = FormatCellText(axis, (object)value);
                labelColor = CellRenderer3.GetConditionalColor((object)value, textStyle.cbvf(), labelColor, axis);
            }
            // The measurement uses the style's rotation and font, bounded by the size of
            // addl().auwq. The width is padded by aayv() on both sides, as when the labels are
            // drawn.
            System.Drawing.Size labelSize = TextLayoutHelper.MeasureRotatedTextSize(chartArea.rnj(), labelText, textStyle.cbvi(), textStyle.GetFont(), chartArea.addl().auwq.Size, (TextAlignment2)1, (TextAlignment2)1, chartArea.rno());
            labelSize.Width += axis.aayv() * 2;
            axis.bxrm[index] = labelSize;
            if (labelSize.Width > maxWidth)
            {
                maxWidth = labelSize.Width;
            }
            if (labelSize.Height > maxHeight)
            {
                maxHeight = labelSize.Height;
            }
        }
        // For a vertical layout, twice the tick length is added to the height, otherwise to the
        // width, rounded to the nearest pixel. For example, aayt() = 3.2 gives (int)(6.4+0.5) = 6.
        if (vertical)
        {
            maxHeight += (int)(2 * axis.aayt() + 0.5);
        }
        else
        {
            maxWidth += (int)(2 * axis.aayt() + 0.5);
        }
        // The results are cached on the axis as well as returned.
        axis.aauv = maxWidth;
        axis.aauw = maxHeight;
        return new System.Drawing.Size(maxWidth, maxHeight);
    }
}
