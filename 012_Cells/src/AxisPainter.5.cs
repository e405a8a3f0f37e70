/*
 * Measures how much space an axis's tick labels need and writes the results back onto the axis.
 * MeasureLabels builds label text from a copy of the axis values, formatting each value through
 * FormatLabelText or CellRenderer.FormatValue, and sizes it with TextMeasurer3 inside a label box
 * derived from the bounds. The label style selects one of four strategies: an iterative
 * auto-rotate loop, an iterative loop for 0 and ±90 degrees, a character-count estimate for
 * rotation 255, and a slanted-box pass for any other angle. The iterative loops keep changing the
 * axis label interval, the box ratio and, under auto-rotate, the style's rotation, so these
 * settings are side effects of the call. Category level rows are added last, and the totals and
 * end overhangs are stored on the axis.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;

internal partial struct AxisPainter
{
    /// <summary>
    /// Returns the width and height reserved for the labels. Besides the result, the call can
    /// change the axis label interval, the log-scale flag of time scales, LabelWidth and
    /// LabelHeight, the totals, the overhangs, the label margin and the rotation of the style
    /// returned by GetLabelStyle, so callers see these values as they stand after the last pass.
    /// </summary>
    internal static Size MeasureLabels(Canvas canvas, Axis2 axis, Rectangle bounds, int categoryCount, bool isVertical, ChartSeries3 series)
    {
        // A hidden axis, an axis whose tick label kind is None, or empty bounds needs no space, so
        // the axis is left untouched and a zero size is returned.
        if (!axis.IsVisible() || axis.GetTickLabelKind() == AxisKind2.None || ExportHelper.IsEmptyRect(bounds))
        {
            return new Size(0, 0);
        }
        bool isTimeScale = false;
        // A time-scale category axis is forced to linear spacing and to a label interval of 1
        // before measuring, and both settings stay on the axis afterwards. Because the log flag is
        // cleared first, the power-of-ten conversion below never runs for a time scale.
        if (axis.GetCategoryType() == AxisKind3.TimeScale)
        {
            isTimeScale = true;
            axis.SetLogScale(false);
            axis.SetLabelInterval(1);
        }
        // ArrayList.Clone makes a shallow copy, so the conversion below replaces elements only in
        // this list and axis.Values keeps its stored numbers.
        ArrayList values = (ArrayList) axis.Values.Clone();
        // With a log scale each value is replaced by ExportHelper.PowerOfTen of it. Labels then
        // show the converted numbers, not the stored ones.
        if (axis.IsLogScale())
        {
            for (int i = 0; i < values.Count; i++)
            {
                values[i] = ExportHelper.PowerOfTen(Convert.ToDouble(values[i]));
            }
        }
        ChartContext chart = axis.GetChart();
        ArrayList categoryNodes;
        ArrayList[] categoryLevels;
        bool isMultiLevel;
        // Axis group 0 reads the primary category data and any other group reads the secondary
        // data. The node list, the level lists and the multi-level flag always come from the same
        // side.
        if (axis.GetAxisGroup() == 0)
        {
            categoryNodes = chart.GetCategoryData().GetPrimaryNodes();
            categoryLevels = chart.GetCategoryData().GetPrimaryLevels();
            isMultiLevel = chart.GetCategoryData().PrimaryMultiLevel;
        }
        else
        {
            categoryNodes = chart.GetCategoryData().GetSecondaryNodes();
            categoryLevels = chart.GetCategoryData().GetSecondaryLevels();
            isMultiLevel = chart.GetCategoryData().SecondaryMultiLevel;
        }
        bool hasLevelLabels = false;
        // Level labels need level lists, at least one node and a nonzero LevelCount on the axis.
        // When this flag is set, the horizontal unrotated auto-rotate pass measures only the first
        // label.
        if (categoryLevels != null && categoryLevels.Length != 0 && categoryNodes.Count > 0 && axis.LevelCount != 0)
        {
            hasLevelLabels = true;
        }
        LabelStyle2 labelStyle = axis.GetLabelStyle();
        // Zoom for the direction being measured; each strategy divides the label margin by it.
        float zoom = ChartGeometry.ComputeZoomPercent((DocumentHost) chart, isVertical);
        // Only the first series supplies the number format and link flag for value-category
        // labels, so the series list must hold at least one entry.
        string seriesFormat = series.GetSeries()[0].GetNumberFormat();
        bool seriesFormatLinked = series.GetSeries()[0].IsFormatLinked();
        string nodeFormat = string.Empty;
        bool nodeFormatLinked = false;
        bool useNodeFormat = false;
        // For bubble and scatter charts, node formatting is chosen whenever the label style has a
        // number format. For other chart types it is chosen when there is a number format and at
        // least one node, or when level lists exist and there is at least one node. When the flag
        // stays false, every label comes from FormatLabelText.
        if (series.GetChartType() == ChartType2.Bubble || series.GetChartType() == ChartType2.Scatter)
        {
            if (labelStyle.HasNumberFormat())
            {
                useNodeFormat = true;
            }
        }
        else
        {
            if (labelStyle.HasNumberFormat() && categoryNodes.Count > 0)
            {
                useNodeFormat = true;
            }
            if (categoryLevels != null && categoryLevels.Length != 0 && categoryNodes.Count > 0)
            {
                useNodeFormat = true;
            }
        }
        // Shared box that each strategy refills before measuring; it is reused for the category
        // level rows at the end.
        SizeF labelBox = new SizeF(0f, 0f);
        int slotCount = 0;
        // Slot count is the number of parts the axis length is divided into. Labels between tick
        // marks, or a chart with a bar series, use one slot per category. Otherwise labels sit on
        // the ticks, which gives one gap fewer: 5 categories give 4 slots, and a single category
        // gives 0, which is raised to 1 so that the later divisions stay finite.
        if (!isTimeScale)
        {
            if (axis.IsBetweenTickMarks() || chart.HasBarSeries())
            {
                slotCount = categoryCount;
            }
            else
            {
                slotCount = categoryCount - 1;
                if (slotCount == 0)
                {
                    slotCount = 1;
                }
            }
        }
        else
        {
            // On a time scale every value gets its own slot, so 12 values give 12 slots.
            slotCount = values.Count;
        }
        // Lower bound used only for the horizontal box width. When it is larger than the current
        // label interval, the box is sized from it instead.
        int minInterval = ComputeLabelInterval(axis);
        int intervalStep = 1;
        // On an axis without value categories, if one slot is thinner than one unit, the interval
        // grows in steps of 10, or of 100 when even ten slots are thinner than one unit. Example:
        // width 50 across 200 slots gives 0.25, so the step is 10; width 5 across 200 slots gives
        // 0.025, and 0.25 after multiplying by 10 is still below 1, so the step is 100.
        if (!series.HasValueCategories())
        {
            if (isVertical)
            {
                if ((float) bounds.Height / (float) slotCount < 1f)
                {
                    float scaled = (float) bounds.Height / (float) slotCount * 10f;
                    intervalStep *= 10;
                    if (scaled < 1f)
                    {
                        intervalStep *= 10;
                    }
                }
            }
            else if ((float) bounds.Width / (float) slotCount < 1f)
            {
                float scaled = (float) bounds.Width / (float) slotCount * 10f;
                intervalStep *= 10;
                if (scaled < 1f)
                {
                    intervalStep *= 10;
                }
            }
        }
        // Results of the chosen strategy: the largest label width and height, and half of the
        // label extent that reaches past the first and the last tick.
        int maxWidth = 0;
        int maxHeight = 0;
        int startOverhang = 0;
        int endOverhang = 0;
        // Auto-rotate strategy. The open loop sizes the label box, formats and measures the
        // labels, and then may change the interval, the box ratio or the rotation before starting
        // another pass. It ends only through one of the break statements in the interval checks.
        if (labelStyle.IsAutoRotate())
        {
            // Fraction of the cross-axis bounds given to labels. It shrinks by a fifth whenever
            // the labels fill much less of the box than it offers.
            float boxRatio = 0.55f;
            // Sizes and box length recorded at the last interval increase. When a pass produces
            // the same numbers again, the interval is not raised any further.
            int lastWidth = 0;
            int lastHeight = 0;
            float lastBoxSize = 0f;
            // Set once the interval has been stepped back. The next check then ends the loop, so
            // the last pass is the one measured at the reduced interval.
            bool intervalReduced = false;
            // Reference text size used for interval growth, the margin and the rotation
            // thresholds. It is measured once with the style's font and is not measured again when
            // the rotation changes.
            Size sampleSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), labelStyle.GetFont());
            // Pass counter and per-index caches: the formatted text, the widest line with the full
            // text width, and the plain unwrapped size. They are filled on pass 0 and read on
            // later passes, since the formatting inputs stay the same between passes.
            int pass = 0;
            float[,] lineWidths = new float[values.Count, 2];
            Size[] plainSizes = new Size[values.Count];
            string[] labels = new string[values.Count];
            while (true)
            {
                // Reset on every pass so that each pass reports only its own measurements.
                maxWidth = 0;
                maxHeight = 0;
                startOverhang = 0;
                endOverhang = 0;
                float slotSize = 0f;
                if (series.HasValueCategories())
                {
                    // Value-category axes divide the length by the gaps between values, at least
                    // 1, and widen the box along the axis by the rounded-up overhang of a
                    // reference text. Example: width 300 with 4 values gives 3 gaps of 100, and an
                    // overhang width of 6.3 rounds to 7 for a box of 107. No interval change
                    // happens on this path.
                    int gapCount = values.Count - 1;
                    if (gapCount <= 0)
                    {
                        gapCount = 1;
                    }
                    SizeF overhang = TextMeasurer3.MeasureOverhang(canvas, StringPool.Lookup(-187771430), labelStyle.GetFont());
                    if (isVertical)
                    {
                        labelBox.Height = (float) bounds.Height / (float) gapCount;
                        labelBox.Width = bounds.Width * boxRatio;
                        labelBox.Height += ExportHelper.CeilingToInt((double) overhang.Height);
                        slotSize = labelBox.Height;
                    }
                    else
                    {
                        labelBox.Width = (float) bounds.Width / (float) gapCount;
                        labelBox.Height = bounds.Height * boxRatio;
                        labelBox.Width += ExportHelper.CeilingToInt((double) overhang.Width);
                        slotSize = labelBox.Width;
                    }
                }
                else if (isVertical)
                {
                    // Vertical category axis: each label gets the height of as many slots as the
                    // interval spans. With an auto interval, when one sample line (at 0 degrees)
                    // or the sample width (at ±90) does not fit and the interval is still below
                    // the slot count, the interval grows by one step and the pass restarts before
                    // any text is measured.
                    labelBox.Height = (float) bounds.Height / (float) slotCount * axis.GetLabelInterval();
                    labelBox.Width = bounds.Width * boxRatio;
                    if (axis.IsAutoInterval())
                    {
                        if (Math.Abs(labelStyle.GetRotation()) == 0 && axis.GetLabelInterval() < slotCount)
                        {
                            if (labelBox.Height < sampleSize.Height)
                            {
                                axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                                continue;
                            }
                        }
                        else if (Math.Abs(labelStyle.GetRotation()) == 90 && labelBox.Height < sampleSize.Width && axis.GetLabelInterval() < slotCount)
                        {
                            axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                            continue;
                        }
                    }
                    // Per-label length along the axis. It is later compared with the widest line
                    // to decide whether multi-level labels must rotate.
                    slotSize = labelBox.Height;
                }
                else
                {
                    // Horizontal category axis: the box width spans as many slots as the larger of
                    // minInterval and the label interval. Example: width 400, 20 slots and
                    // interval 2 give 40 per label. With an auto interval, the pass restarts with
                    // a larger interval when the sample width (at 0 degrees) or the sample height
                    // (at ±90) exceeds the box.
                    if (minInterval > axis.GetLabelInterval())
                    {
                        labelBox.Width = (float) bounds.Width / (float) slotCount * minInterval;
                    }
                    else
                    {
                        labelBox.Width = (float) bounds.Width / (float) slotCount * axis.GetLabelInterval();
                    }
                    labelBox.Height = bounds.Height * boxRatio;
                    if (axis.IsAutoInterval())
                    {
                        if (Math.Abs(labelStyle.GetRotation()) == 0)
                        {
                            if (labelBox.Width < sampleSize.Width)
                            {
                                axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                                continue;
                            }
                        }
                        else if (Math.Abs(labelStyle.GetRotation()) == 90 && labelBox.Width < sampleSize.Height)
                        {
                            axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                            continue;
                        }
                    }
                    slotSize = labelBox.Width;
                }
                float slantStep = 0f;
                // At exactly 45 degrees each label gets its own box, which shrinks with the
                // label's position. slantStep is the distance between neighbouring labels: one gap
                // on a value axis and one slot otherwise.
                if (labelStyle.GetRotation() == 45)
                {
                    if (series.HasValueCategories())
                    {
                        int gapCount = values.Count - 1;
                        if (gapCount <= 0)
                        {
                            gapCount = 1;
                        }
                        if (isVertical)
                        {
                            slantStep = (float) bounds.Height / (float) gapCount;
                        }
                        else
                        {
                            slantStep = (float) bounds.Width / (float) gapCount;
                        }
                    }
                    else if (isVertical)
                    {
                        slantStep = (float) bounds.Height / (float) slotCount;
                    }
                    else
                    {
                        slantStep = (float) bounds.Width / (float) slotCount;
                    }
                }
                float maxLineWidth = 0f;
                float maxTextWidth = 0f;
                for (int i = 0; i < values.Count; i++)
                {
                    if (labelStyle.GetRotation() == 45)
                    {
                        // At 45 degrees the box length along the axis is the axis length, minus
                        // the label's distance from one end, minus half a step. The end counted
                        // from depends on the rotation sign and on reversal. Example: width 400,
                        // step 50, index 2 counted from the start gives 400 − 100 − 25 = 275. Both
                        // sides are then clamped to at least boxRatio of the bounds, so 220 here.
                        int reverseIndex = values.Count - 1 - i;
                        if (isVertical)
                        {
                            if (axis.IsReversed())
                            {
                                if (labelStyle.GetRotation() > 0)
                                {
                                    labelBox.Width = bounds.Width * boxRatio;
                                    labelBox.Height = bounds.Height - i * slantStep - slantStep / 2f;
                                }
                                else
                                {
                                    labelBox.Width = bounds.Width * boxRatio;
                                    labelBox.Height = bounds.Height - reverseIndex * slantStep - slantStep / 2f;
                                }
                            }
                            else if (labelStyle.GetRotation() > 0)
                            {
                                labelBox.Width = bounds.Width * boxRatio;
                                labelBox.Height = bounds.Height - reverseIndex * slantStep - slantStep / 2f;
                            }
                            else
                            {
                                labelBox.Width = bounds.Width * boxRatio;
                                labelBox.Height = bounds.Height - i * slantStep - slantStep / 2f;
                            }
                        }
                        else if (axis.IsReversed())
                        {
                            if (labelStyle.GetRotation() > 0)
                            {
                                labelBox.Width = bounds.Width - i * slantStep - slantStep / 2f;
                                labelBox.Height = bounds.Height * boxRatio;
                            }
                            else
                            {
                                labelBox.Width = bounds.Width - reverseIndex * slantStep - slantStep / 2f;
                                labelBox.Height = bounds.Height * boxRatio;
                            }
                        }
                        else if (labelStyle.GetRotation() > 0)
                        {
                            labelBox.Width = bounds.Width - reverseIndex * slantStep - slantStep / 2f;
                            labelBox.Height = bounds.Height * boxRatio;
                        }
                        else
                        {
                            labelBox.Width = bounds.Width - i * slantStep - slantStep / 2f;
                            labelBox.Height = bounds.Height * boxRatio;
                        }
                        if (labelBox.Width < bounds.Width * boxRatio)
                        {
                            labelBox.Width = bounds.Width * boxRatio;
                        }
                        if (labelBox.Height < bounds.Height * boxRatio)
                        {
                            labelBox.Height = bounds.Height * boxRatio;
                        }
                    }
                    if (i == 0 && pass <= 0)
                    {
                        // The label margin is set once, on the first label of the first pass: the
                        // sample width times the margin factor, divided by zoom and rounded up.
                        // Example: width 20, factor 0.5 and zoom 2 give 5.
                        axis.GetLabelStyle().SetMargin(ExportHelper.CeilingToInt((double) (sampleSize.Width * axis.GetLabelStyle().GetMarginFactor() / zoom)));
                    }
                    string label;
                    // Text is formatted on pass 0 and reused afterwards. A slot that is still null
                    // is formatted again.
                    if (pass <= 0 || labels[i] == null)
                    {
                        label = string.Empty;
                        if (isTimeScale)
                        {
                            // On a multi-level time scale with node formats, the default text is
                            // replaced when a category node's value converts to an integer equal
                            // to this value. That node's caption and visibility are passed to
                            // FormatValue as the format and the link flag, and the scan stops at
                            // the first match. With no match, the FormatLabelText result stays.
                            if (useNodeFormat && isMultiLevel)
                            {
                                label = FormatLabelText(axis, values[i]);
                                foreach (StyleNode node in categoryNodes)
                                {
                                    int nodeValue;
                                    if (AxisScaleHelper.TryConvertToInt(node.GetValue(), chart.IsDate1904(), out nodeValue) && nodeValue == Convert.ToInt32(values[i]))
                                    {
                                        nodeFormat = node.GetCaption();
                                        nodeFormatLinked = node.GetVisible();
                                        label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[i], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                label = FormatLabelText(axis, values[i]);
                            }
                        }
                        else if (useNodeFormat)
                        {
                            // The node at the same index supplies the format and the link flag.
                            // Positions past the end of the node list get an empty format and no
                            // link.
                            nodeFormat = (i < categoryNodes.Count) ? ((StyleNode) categoryNodes[i]).GetCaption() : string.Empty;
                            nodeFormatLinked = (i < categoryNodes.Count) && ((StyleNode) categoryNodes[i]).GetVisible();
                            // A value-category axis that does not ignore the display unit formats
                            // the value multiplied by ten to the unit's exponent, using the first
                            // series' format. Example: value 5 with exponent 3 is formatted as
                            // 5000.
                            if (series.HasValueCategories() && !axis.IgnoreDisplayUnit)
                            {
                                label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), Convert.ToDouble(values[i]) * Math.Pow(10.0, axis.GetDisplayUnit().GetExponent()), seriesFormat, seriesFormatLinked, chart.IsDate1904());
                            }
                            else
                            {
                                label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[i], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                            }
                        }
                        else
                        {
                            label = FormatLabelText(axis, values[i]);
                        }
                        labels[i] = label;
                    }
                    else
                    {
                        label = labels[i];
                    }
                    float lineWidth;
                    float textWidth;
                    // Line widths are measured only on pass 0 and then read from the cache, so
                    // every pass rebuilds its maxima from the same numbers.
                    if (pass <= 0)
                    {
                        lineWidth = TextMeasurer3.MeasureMaxLineWidth(canvas, label, labelStyle.GetFont());
                        textWidth = TextMeasurer3.MeasureTextF(canvas, label, labelStyle.GetFont()).Width;
                        lineWidths[i, 0] = lineWidth;
                        lineWidths[i, 1] = textWidth;
                    }
                    else
                    {
                        lineWidth = lineWidths[i, 0];
                        textWidth = lineWidths[i, 1];
                    }
                    // maxLineWidth tracks the widest single line, which is compared with the slot
                    // for rotation. maxTextWidth tracks the widest whole text, which is used in
                    // the 45-degree footprint test.
                    if (lineWidth > maxLineWidth)
                    {
                        maxLineWidth = lineWidth;
                    }
                    if (textWidth > maxTextWidth)
                    {
                        maxTextWidth = textWidth;
                    }
                    // On a horizontal unrotated axis with level labels, the box grows by one unit
                    // before measuring. Because such a pass stops after the first label, this
                    // happens once per pass.
                    if (hasLevelLabels && labelStyle.GetRotation() == 0 && !isVertical)
                    {
                        labelBox.Width += 1f;
                    }
                    Size labelSize = new Size(0, 0);
                    // Wrapped measuring inside the box is used for multi-level axes, for any
                    // rotation, or when the label style has a format string. In the plain case the
                    // single-line size is measured once and cached in plainSizes.
                    if (isMultiLevel || labelStyle.GetRotation() != 0 || axis.GetLabelStyle().GetFormat() != string.Empty)
                    {
                        labelSize = TextMeasurer3.MeasureWrapped(canvas, label, labelStyle.GetRotation(), labelStyle.GetFont(), labelBox, TextAlignment2.Center, TextAlignment2.Center, chart.IsExactMeasure());
                    }
                    else if (pass <= 0)
                    {
                        labelSize = TextMeasurer3.MeasureText(canvas, label, labelStyle.GetFont());
                        plainSizes[i] = labelSize;
                    }
                    else
                    {
                        labelSize = plainSizes[i];
                    }
                    if (labelSize.Width > maxWidth)
                    {
                        maxWidth = labelSize.Width;
                    }
                    if (labelSize.Height > maxHeight)
                    {
                        maxHeight = labelSize.Height;
                    }
                    // Half of the first and of the last label's extent along the axis becomes the
                    // start and the end overhang. A first label 40 wide on a horizontal axis gives
                    // 20.
                    if (i == 0)
                    {
                        if (isVertical)
                        {
                            startOverhang = labelSize.Height / 2;
                        }
                        else
                        {
                            startOverhang = labelSize.Width / 2;
                        }
                    }
                    if (i == values.Count - 1)
                    {
                        if (isVertical)
                        {
                            endOverhang = labelSize.Height / 2;
                        }
                        else
                        {
                            endOverhang = labelSize.Width / 2;
                        }
                    }
                    // On a horizontal unrotated axis with level labels, only the first label is
                    // measured. The decrement cancels the increment that follows the loop, so pass
                    // stays at 0 and each later pass formats and measures again instead of reading
                    // the caches.
                    if (hasLevelLabels && i == 0 && labelStyle.GetRotation() == 0 && !isVertical)
                    {
                        pass--;
                        break;
                    }
                }
                pass++;
                // The maxima are stored on the axis on every pass, so the values left there are
                // those of the last pass.
                axis.LabelHeight = maxHeight;
                axis.LabelWidth = maxWidth;
                // Multi-level labels whose widest line exceeds the slot rotate in steps. They go
                // from 0 to 45 when wrapping made them taller than 1.5 sample lines, and from 45
                // to 90 under the tests below. Each change is stored in the label style and
                // restarts the loop. In this case the box ratio is left alone.
                if (isMultiLevel && slotSize < maxLineWidth)
                {
                    if (isVertical)
                    {
                        if (labelStyle.GetRotation() == 0 && maxHeight > sampleSize.Height * 1.5f)
                        {
                            labelStyle.SetRotation(45);
                            continue;
                        }
                        if (labelStyle.GetRotation() == 45)
                        {
                            // At 45 degrees the footprint of the widest text plus one sample line
                            // is width·cos + height·sin. Example: 100 and 12 give about 70.7 + 8.5
                            // = 79.2. If that exceeds the widest measured label, the rotation
                            // becomes 90.
                            double angle = Math.Abs(labelStyle.GetRotation()) / 180.0 * Math.PI;
                            if (maxTextWidth * Math.Cos(angle) + sampleSize.Height * Math.Sin(angle) > maxWidth)
                            {
                                labelStyle.SetRotation(90);
                                continue;
                            }
                        }
                    }
                    else if (labelStyle.GetRotation() == 0 && maxHeight > sampleSize.Height * 1.5f)
                    {
                        labelStyle.SetRotation(45);
                        continue;
                    }
                    else if (labelStyle.GetRotation() == 45)
                    {
                        double angle = Math.Abs(labelStyle.GetRotation()) / 180.0 * Math.PI;
                        // With level labels the same footprint test against the widest label
                        // applies. Without them, 90 degrees is chosen when the footprint exceeds
                        // 30% of the bounds height while the slot is longer than 2.5 sample lines,
                        // or when two slanted sample lines plus 3 no longer fit in the slot.
                        // Example: sample height 12 gives 12·0.707·2 + 3 ≈ 20, so slots shorter
                        // than about 20 switch to 90.
                        if (hasLevelLabels)
                        {
                            if (maxTextWidth * Math.Cos(angle) + sampleSize.Height * Math.Sin(angle) > maxWidth)
                            {
                                labelStyle.SetRotation(90);
                                continue;
                            }
                        }
                        else if (maxTextWidth * Math.Cos(angle) + sampleSize.Height * Math.Sin(angle) > bounds.Height * 0.3f && slotSize > 2.5 * sampleSize.Height)
                        {
                            labelStyle.SetRotation(90);
                            continue;
                        }
                        else if (sampleSize.Height * Math.Cos(angle) * 2.0 + 3.0 > slotSize)
                        {
                            labelStyle.SetRotation(90);
                            continue;
                        }
                    }
                }
                else if (isVertical)
                {
                    // When the labels use far less than the box across the axis, boxRatio shrinks
                    // by a fifth and the pass repeats. On a vertical axis this needs more than 2.5
                    // times the height, a ratio above 0.2, and the shrunk box still wider than the
                    // widest line; a horizontal axis needs more than twice the width and a ratio
                    // above 0.3. From 0.55 that allows at most 0.44, 0.352, 0.282, 0.225, 0.180
                    // vertically, or 0.44, 0.352, 0.282 horizontally.
                    if (labelBox.Height / maxHeight > 2.5 && boxRatio > 0.2 && labelBox.Width * 4f / 5f > maxLineWidth)
                    {
                        boxRatio = boxRatio * 4f / 5f;
                        continue;
                    }
                }
                else if (labelBox.Width / maxWidth > 2f && boxRatio > 0.3)
                {
                    boxRatio = boxRatio * 4f / 5f;
                    continue;
                }
                // A fixed interval ends with the first pass that passes the checks above. An auto
                // interval ends on the pass after it was stepped back.
                if (!axis.IsAutoInterval() || intervalReduced)
                {
                    break;
                }
                // Auto interval, vertical: the interval grows by one step while the tallest label
                // is within 5 units of the box height, the interval is below the slot count, and
                // the sizes or the box changed since the last increase. Otherwise an interval
                // above 1 is stepped back once, clamped to 1, and a final pass measures at that
                // value. Example: at interval 3 with step 1 the labels fit, so the interval drops
                // to 2, one more pass runs, and the loop stops.
                if (isVertical)
                {
                    if (maxWidth != lastWidth || maxHeight != lastHeight || lastBoxSize != labelBox.Height)
                    {
                        if (maxHeight > labelBox.Height - 5f && axis.GetLabelInterval() < slotCount)
                        {
                            lastWidth = maxWidth;
                            lastHeight = maxHeight;
                            lastBoxSize = labelBox.Height;
                            axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                            continue;
                        }
                    }
                    // An interval of 1 cannot go lower, so the current pass is the final one.
                    if (axis.GetLabelInterval() <= 1)
                    {
                        break;
                    }
                    axis.SetLabelInterval(axis.GetLabelInterval() - intervalStep);
                    if (axis.GetLabelInterval() < 1)
                    {
                        axis.SetLabelInterval(1);
                    }
                    intervalReduced = true;
                }
                else
                {
                    // Horizontal counterpart of the vertical search: it tests the label width
                    // against the box width and records the box width.
                    if (maxWidth != lastWidth || maxHeight != lastHeight || lastBoxSize != labelBox.Width)
                    {
                        if (maxWidth > labelBox.Width - 5f && axis.GetLabelInterval() < slotCount)
                        {
                            lastWidth = maxWidth;
                            lastHeight = maxHeight;
                            lastBoxSize = labelBox.Width;
                            axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                            continue;
                        }
                    }
                    if (axis.GetLabelInterval() <= 1)
                    {
                        break;
                    }
                    axis.SetLabelInterval(axis.GetLabelInterval() - intervalStep);
                    if (axis.GetLabelInterval() < 1)
                    {
                        axis.SetLabelInterval(1);
                    }
                    intervalReduced = true;
                }
            }
            // On a reversed axis the first value lies at the far end, so the start and end
            // overhangs swap.
            if (axis.IsReversed())
            {
                int swap = startOverhang;
                startOverhang = endOverhang;
                endOverhang = swap;
            }
        }
        else if (labelStyle.GetRotation() == 0 || labelStyle.GetRotation() == 90 || labelStyle.GetRotation() == -90)
        {
            // Fixed-angle strategy for 0 and ±90 degrees. A pre-pass finds the widest line among
            // the labels that will be shown. A loop like the auto-rotate one then adjusts the
            // interval and the box ratio, but never the rotation, and it caches only the text.
            float boxRatio = 0.5f;
            int lastWidth = 0;
            int lastHeight = 0;
            bool intervalReduced = false;
            Size sampleSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), labelStyle.GetFont());
            int pass = 0;
            string[] labels = new string[values.Count];
            float maxLineWidth = 0f;
            // The pre-pass visits every interval-th value at the interval current at that point
            // and keeps the widest single line. The text formatted here is not stored.
            for (int j = 0; j < values.Count; j += axis.GetLabelInterval())
            {
                string text = string.Empty;
                if (isTimeScale)
                {
                    if (useNodeFormat && isMultiLevel)
                    {
                        text = FormatLabelText(axis, values[j]);
                        foreach (StyleNode node in categoryNodes)
                        {
                            int nodeValue;
                            if (AxisScaleHelper.TryConvertToInt(node.GetValue(), chart.IsDate1904(), out nodeValue) && nodeValue == Convert.ToInt32(values[j]))
                            {
                                nodeFormat = node.GetCaption();
                                nodeFormatLinked = node.GetVisible();
                                text = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[j], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                                break;
                            }
                        }
                    }
                    else
                    {
                        text = FormatLabelText(axis, values[j]);
                    }
                }
                else if (useNodeFormat)
                {
                    nodeFormat = (j < categoryNodes.Count) ? ((StyleNode) categoryNodes[j]).GetCaption() : string.Empty;
                    nodeFormatLinked = (j < categoryNodes.Count) && ((StyleNode) categoryNodes[j]).GetVisible();
                    if (series.HasValueCategories() && !axis.IgnoreDisplayUnit)
                    {
                        text = CellRenderer.FormatValue(axis.GetChart().GetSettings(), Convert.ToDouble(values[j]) * Math.Pow(10.0, axis.GetDisplayUnit().GetExponent()), seriesFormat, seriesFormatLinked, chart.IsDate1904());
                    }
                    else
                    {
                        text = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[j], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                    }
                }
                else
                {
                    text = FormatLabelText(axis, values[j]);
                }
                float lineWidth = TextMeasurer3.MeasureMaxLineWidth(canvas, text, labelStyle.GetFont());
                if (lineWidth > maxLineWidth)
                {
                    maxLineWidth = lineWidth;
                }
            }
            while (true)
            {
                maxWidth = 0;
                maxHeight = 0;
                startOverhang = 0;
                endOverhang = 0;
                if (series.HasValueCategories())
                {
                    int gapCount = values.Count - 1;
                    if (gapCount <= 0)
                    {
                        gapCount = 1;
                    }
                    // Same value-category sizing as in the auto-rotate strategy, without a slot
                    // length.
                    SizeF overhang = TextMeasurer3.MeasureOverhang(canvas, StringPool.Lookup(-187771430), labelStyle.GetFont());
                    if (isVertical)
                    {
                        labelBox.Height = (float) bounds.Height / (float) gapCount;
                        labelBox.Width = bounds.Width * boxRatio;
                        labelBox.Height += ExportHelper.CeilingToInt((double) overhang.Height);
                    }
                    else
                    {
                        labelBox.Width = (float) bounds.Width / (float) gapCount;
                        labelBox.Height = bounds.Height * boxRatio;
                        labelBox.Width += ExportHelper.CeilingToInt((double) overhang.Width);
                    }
                }
                else if (isVertical)
                {
                    labelBox.Height = (float) bounds.Height / (float) slotCount * axis.GetLabelInterval();
                    labelBox.Width = bounds.Width * boxRatio;
                    // Same auto-interval pre-check as in the auto-rotate strategy, restarting the
                    // pass before any label is measured.
                    if (axis.IsAutoInterval())
                    {
                        if (Math.Abs(labelStyle.GetRotation()) == 0 && axis.GetLabelInterval() < slotCount)
                        {
                            if (labelBox.Height < sampleSize.Height)
                            {
                                axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                                continue;
                            }
                        }
                        else if (Math.Abs(labelStyle.GetRotation()) == 90 && labelBox.Height < sampleSize.Width && axis.GetLabelInterval() < slotCount)
                        {
                            axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                            continue;
                        }
                    }
                }
                else
                {
                    if (minInterval > axis.GetLabelInterval())
                    {
                        labelBox.Width = (float) bounds.Width / (float) slotCount * minInterval;
                    }
                    else
                    {
                        labelBox.Width = (float) bounds.Width / (float) slotCount * axis.GetLabelInterval();
                    }
                    labelBox.Height = bounds.Height * boxRatio;
                    if (axis.IsAutoInterval())
                    {
                        if (Math.Abs(labelStyle.GetRotation()) == 0)
                        {
                            // At 0 degrees the interval grows by exactly 1 here; at ±90 it grows
                            // by intervalStep.
                            if (labelBox.Width < sampleSize.Width)
                            {
                                axis.SetLabelInterval(axis.GetLabelInterval() + 1);
                                continue;
                            }
                        }
                        else if (Math.Abs(labelStyle.GetRotation()) == 90 && labelBox.Width < sampleSize.Height)
                        {
                            axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                            continue;
                        }
                    }
                    // At 0 degrees on a horizontal axis with a fixed interval, or after an auto
                    // interval has been stepped back, the box is widened to at least the widest
                    // line, so the final measurement does not break that line. Example: a box of
                    // 60 and a widest line of 85 give a box of 85.
                    if (Math.Abs(labelStyle.GetRotation()) == 0 && (!axis.IsAutoInterval() || axis.IsAutoInterval() && intervalReduced))
                    {
                        if (labelBox.Width < maxLineWidth)
                        {
                            labelBox.Width = maxLineWidth;
                        }
                    }
                }
                // Only every interval-th value is measured, so the end overhang is set only when
                // the stepping lands on the last index. With 10 values, interval 3 visits 0, 3, 6,
                // 9 and sets it; interval 4 visits 0, 4, 8 and leaves it at 0.
                for (int i = 0; i < values.Count; i += axis.GetLabelInterval())
                {
                    if (i == 0 && pass <= 0)
                    {
                        // Margin as in the auto-rotate strategy, but rounded to the nearest
                        // integer instead of up.
                        axis.GetLabelStyle().SetMargin(ExportHelper.RoundToInt((double) (sampleSize.Width * axis.GetLabelStyle().GetMarginFactor() / zoom)));
                    }
                    string label;
                    if (pass <= 0 || labels[i] == null)
                    {
                        label = string.Empty;
                        if (isTimeScale)
                        {
                            if (useNodeFormat && isMultiLevel)
                            {
                                label = FormatLabelText(axis, values[i]);
                                foreach (StyleNode node in categoryNodes)
                                {
                                    int nodeValue;
                                    if (AxisScaleHelper.TryConvertToInt(node.GetValue(), chart.IsDate1904(), out nodeValue) && nodeValue == Convert.ToInt32(values[i]))
                                    {
                                        nodeFormat = node.GetCaption();
                                        nodeFormatLinked = node.GetVisible();
                                        label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[i], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                label = FormatLabelText(axis, values[i]);
                            }
                        }
                        else if (useNodeFormat)
                        {
                            nodeFormat = (i < categoryNodes.Count) ? ((StyleNode) categoryNodes[i]).GetCaption() : string.Empty;
                            nodeFormatLinked = (i < categoryNodes.Count) && ((StyleNode) categoryNodes[i]).GetVisible();
                            if (series.HasValueCategories() && !axis.IgnoreDisplayUnit)
                            {
                                label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), Convert.ToDouble(values[i]) * Math.Pow(10.0, axis.GetDisplayUnit().GetExponent()), seriesFormat, seriesFormatLinked, chart.IsDate1904());
                            }
                            else
                            {
                                label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[i], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                            }
                        }
                        else
                        {
                            label = FormatLabelText(axis, values[i]);
                        }
                        labels[i] = label;
                    }
                    else
                    {
                        label = labels[i];
                    }
                    // Every label here is measured wrapped inside the box, at the style's
                    // rotation.
                    Size labelSize = TextMeasurer3.MeasureWrapped(canvas, label, labelStyle.GetRotation(), labelStyle.GetFont(), labelBox, TextAlignment2.Center, TextAlignment2.Center, chart.IsExactMeasure());
                    if (labelStyle.GetRotation() == 0)
                    {
                        // When the wrapped height is between 1.5 and 3 font heights, the text is
                        // measured without bounds. If that single-line width fits in the box and
                        // is at least the wrapped width, it replaces the wrapped size. Example:
                        // font height 12 and wrapped height 26 give a ratio of 2.17, so the check
                        // runs.
                        float lineRatio = (float) labelSize.Height / (float) labelStyle.GetFont().Height;
                        if (lineRatio > 1.5f && lineRatio < 3f)
                        {
                            SizeF unbounded = TextLayoutHelper.MeasureTextUnbounded(canvas, label, labelStyle.GetFont());
                            if (unbounded.Width < labelBox.Width && unbounded.Width >= labelSize.Width)
                            {
                                labelSize.Width = ExportHelper.CeilingToInt((double) unbounded.Width);
                                labelSize.Height = ExportHelper.CeilingToInt((double) unbounded.Height);
                            }
                        }
                    }
                    else
                    {
                        // Rotated text runs across the width, so the same test uses width over
                        // font height with a lower bound of 1.4, compares the unbounded length
                        // with the box height, and writes the unbounded width and height into the
                        // result swapped.
                        float lineRatio = (float) labelSize.Width / (float) labelStyle.GetFont().Height;
                        if (lineRatio > 1.4f && lineRatio < 3f)
                        {
                            SizeF unbounded = TextLayoutHelper.MeasureTextUnbounded(canvas, label, labelStyle.GetFont());
                            if (unbounded.Width < labelBox.Height && unbounded.Width >= labelSize.Width)
                            {
                                labelSize.Height = ExportHelper.CeilingToInt((double) unbounded.Width);
                                labelSize.Width = ExportHelper.CeilingToInt((double) unbounded.Height);
                            }
                        }
                    }
                    if (labelSize.Width > maxWidth)
                    {
                        maxWidth = labelSize.Width;
                    }
                    if (labelSize.Height > maxHeight)
                    {
                        maxHeight = labelSize.Height;
                    }
                    if (i == 0)
                    {
                        if (isVertical)
                        {
                            startOverhang = labelSize.Height / 2;
                        }
                        else
                        {
                            startOverhang = labelSize.Width / 2;
                        }
                    }
                    if (i == values.Count - 1)
                    {
                        if (isVertical)
                        {
                            endOverhang = labelSize.Height / 2;
                        }
                        else
                        {
                            endOverhang = labelSize.Width / 2;
                        }
                    }
                }
                pass++;
                axis.LabelHeight = maxHeight;
                axis.LabelWidth = maxWidth;
                // Box-ratio shrinking is skipped on time scales. Otherwise it works as in the
                // auto-rotate strategy, with a lower limit of 0.3 in both directions, so 0.5
                // shrinks to 0.4, 0.32 and 0.256 at most.
                if (!isTimeScale)
                {
                    if (isVertical)
                    {
                        if (labelBox.Height / maxHeight > 2.5 && boxRatio > 0.3)
                        {
                            boxRatio = boxRatio * 4f / 5f;
                            continue;
                        }
                    }
                    else if (labelBox.Width / maxWidth > 2f && boxRatio > 0.3)
                    {
                        boxRatio = boxRatio * 4f / 5f;
                        continue;
                    }
                }
                if (!axis.IsAutoInterval() || intervalReduced)
                {
                    break;
                }
                // Same interval search as in the auto-rotate strategy, except that only the label
                // sizes, not the box length, decide whether another increase can help.
                if (isVertical)
                {
                    if ((maxWidth != lastWidth || maxHeight != lastHeight) && maxHeight > labelBox.Height - 5f && axis.GetLabelInterval() < slotCount)
                    {
                        lastWidth = maxWidth;
                        lastHeight = maxHeight;
                        axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                        continue;
                    }
                    if (axis.GetLabelInterval() <= 1)
                    {
                        break;
                    }
                    axis.SetLabelInterval(axis.GetLabelInterval() - intervalStep);
                    if (axis.GetLabelInterval() < 1)
                    {
                        axis.SetLabelInterval(1);
                    }
                    intervalReduced = true;
                }
                else
                {
                    if ((maxWidth != lastWidth || maxHeight != lastHeight) && maxWidth > labelBox.Width - 5f && axis.GetLabelInterval() < slotCount)
                    {
                        lastWidth = maxWidth;
                        lastHeight = maxHeight;
                        axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
                        continue;
                    }
                    if (axis.GetLabelInterval() <= 1)
                    {
                        break;
                    }
                    axis.SetLabelInterval(axis.GetLabelInterval() - intervalStep);
                    if (axis.GetLabelInterval() < 1)
                    {
                        axis.SetLabelInterval(1);
                    }
                    intervalReduced = true;
                }
            }
            // Reversed axis: the start and end overhangs swap, as in the auto-rotate strategy.
            if (axis.IsReversed())
            {
                int swap = startOverhang;
                startOverhang = endOverhang;
                endOverhang = swap;
            }
        }
        else if (labelStyle.GetRotation() == 255)
        {
            // Rotation 255 is sized from character counts. The width of one reference character is
            // the label width, and the character count of the longest label times the character
            // height is the label height, capped at half the bounds height. Example: 8 characters
            // at height 14 give 112, capped to 100 when the bounds are 200 high. No overhang is
            // computed, so both stay 0.
            Size charSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187799251), labelStyle.GetFont());
            string longest = string.Empty;
            // Every interval-th label is formatted only to find the longest text. The margin comes
            // from the reference character's width and is rounded.
            for (int i = 0; i < values.Count; i += axis.GetLabelInterval())
            {
                if (i == 0)
                {
                    axis.GetLabelStyle().SetMargin(ExportHelper.RoundToInt((double) (charSize.Width * axis.GetLabelStyle().GetMarginFactor() / zoom)));
                }
                string label = string.Empty;
                if (isTimeScale)
                {
                    if (useNodeFormat && isMultiLevel)
                    {
                        label = FormatLabelText(axis, values[i]);
                        foreach (StyleNode node in categoryNodes)
                        {
                            int nodeValue;
                            if (AxisScaleHelper.TryConvertToInt(node.GetValue(), chart.IsDate1904(), out nodeValue) && nodeValue == Convert.ToInt32(values[i]))
                            {
                                nodeFormat = node.GetCaption();
                                nodeFormatLinked = node.GetVisible();
                                label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[i], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                                break;
                            }
                        }
                    }
                    else
                    {
                        label = FormatLabelText(axis, values[i]);
                    }
                }
                else if (useNodeFormat)
                {
                    nodeFormat = (i < categoryNodes.Count) ? ((StyleNode) categoryNodes[i]).GetCaption() : string.Empty;
                    nodeFormatLinked = (i < categoryNodes.Count) && ((StyleNode) categoryNodes[i]).GetVisible();
                    if (series.HasValueCategories() && !axis.IgnoreDisplayUnit)
                    {
                        label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), Convert.ToDouble(values[i]) * Math.Pow(10.0, axis.GetDisplayUnit().GetExponent()), seriesFormat, seriesFormatLinked, chart.IsDate1904());
                    }
                    else
                    {
                        label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[i], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                    }
                }
                else
                {
                    label = FormatLabelText(axis, values[i]);
                }
                if (label.Length > longest.Length)
                {
                    longest = label;
                }
            }
            maxWidth = charSize.Width;
            maxHeight = longest.Length * charSize.Height;
            if (maxHeight > bounds.Height / 2)
            {
                maxHeight = bounds.Height / 2;
            }
            axis.LabelHeight = maxHeight;
            axis.LabelWidth = maxWidth;
        }
        else
        {
            // Strategy for any other angle. First the slot length is found, growing the interval
            // while a slot is shorter than one sample line. Then each label is measured in its own
            // slanted box, and the overhangs record how far labels reach past the axis ends.
            float boxRatio = 0.5f;
            Size sampleSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), labelStyle.GetFont());
            float slotSize = 0f;
            while (true)
            {
                // On a value axis the slot is one gap plus the reference overhang, and the
                // interval is not changed. The label loop below measures every value regardless of
                // the interval.
                if (series.HasValueCategories())
                {
                    int gapCount = values.Count - 1;
                    if (gapCount <= 0)
                    {
                        gapCount = 1;
                    }
                    SizeF overhang = TextMeasurer3.MeasureOverhang(canvas, StringPool.Lookup(-187771430), labelStyle.GetFont());
                    if (isVertical)
                    {
                        slotSize = (float) bounds.Height / (float) gapCount;
                        slotSize += overhang.Height;
                        break;
                    }
                    slotSize = (float) bounds.Width / (float) gapCount;
                    slotSize += overhang.Width;
                    break;
                }
                if (isVertical)
                {
                    slotSize = (float) bounds.Height / (float) slotCount * axis.GetLabelInterval();
                }
                else
                {
                    slotSize = (float) bounds.Width / (float) slotCount * axis.GetLabelInterval();
                }
                // The loop stops when the interval is fixed, has reached the slot count, or gives
                // a slot at least one sample line long; otherwise the interval grows by
                // intervalStep. Example: height 300, 60 slots and a 14-unit sample give slots of
                // 5, 10 and 15, so the interval stops at 3.
                if (!axis.IsAutoInterval() || axis.GetLabelInterval() >= slotCount || !(slotSize < sampleSize.Height))
                {
                    break;
                }
                axis.SetLabelInterval(axis.GetLabelInterval() + intervalStep);
            }
            for (int i = 0; i < values.Count; i++)
            {
                // As in the 45-degree case, the box length along the axis is the axis length minus
                // the label's offset from the end chosen by rotation sign and reversal, minus half
                // a slot. Both sides are clamped to boxRatio of the bounds.
                int reverseIndex = values.Count - 1 - i;
                if (isVertical)
                {
                    if (axis.IsReversed())
                    {
                        if (labelStyle.GetRotation() > 0)
                        {
                            labelBox.Width = bounds.Width * boxRatio;
                            labelBox.Height = bounds.Height - i * slotSize - slotSize / 2f;
                        }
                        else
                        {
                            labelBox.Width = bounds.Width * boxRatio;
                            labelBox.Height = bounds.Height - reverseIndex * slotSize - slotSize / 2f;
                        }
                    }
                    else if (labelStyle.GetRotation() > 0)
                    {
                        labelBox.Width = bounds.Width * boxRatio;
                        labelBox.Height = bounds.Height - reverseIndex * slotSize - slotSize / 2f;
                    }
                    else
                    {
                        labelBox.Width = bounds.Width * boxRatio;
                        labelBox.Height = bounds.Height - i * slotSize - slotSize / 2f;
                    }
                }
                else if (axis.IsReversed())
                {
                    if (labelStyle.GetRotation() > 0)
                    {
                        labelBox.Width = bounds.Width - i * slotSize - slotSize / 2f;
                        labelBox.Height = bounds.Height * boxRatio;
                    }
                    else
                    {
                        labelBox.Width = bounds.Width - reverseIndex * slotSize - slotSize / 2f;
                        labelBox.Height = bounds.Height * boxRatio;
                    }
                }
                else if (labelStyle.GetRotation() > 0)
                {
                    labelBox.Width = bounds.Width - reverseIndex * slotSize - slotSize / 2f;
                    labelBox.Height = bounds.Height * boxRatio;
                }
                else
                {
                    labelBox.Width = bounds.Width - i * slotSize - slotSize / 2f;
                    labelBox.Height = bounds.Height * boxRatio;
                }
                if (labelBox.Width < bounds.Width * boxRatio)
                {
                    labelBox.Width = bounds.Width * boxRatio;
                }
                if (labelBox.Height < bounds.Height * boxRatio)
                {
                    labelBox.Height = bounds.Height * boxRatio;
                }
                // The margin is set on the first label from the sample width and rounded up.
                if (i == 0)
                {
                    axis.GetLabelStyle().SetMargin(ExportHelper.CeilingToInt((double) (sampleSize.Width * axis.GetLabelStyle().GetMarginFactor() / zoom)));
                }
                string label = string.Empty;
                if (isTimeScale)
                {
                    if (useNodeFormat && isMultiLevel)
                    {
                        label = FormatLabelText(axis, values[i]);
                        foreach (StyleNode node in categoryNodes)
                        {
                            int nodeValue;
                            if (AxisScaleHelper.TryConvertToInt(node.GetValue(), chart.IsDate1904(), out nodeValue) && nodeValue == Convert.ToInt32(values[i]))
                            {
                                nodeFormat = node.GetCaption();
                                nodeFormatLinked = node.GetVisible();
                                label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[i], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                                break;
                            }
                        }
                    }
                    else
                    {
                        label = FormatLabelText(axis, values[i]);
                    }
                }
                else if (useNodeFormat)
                {
                    nodeFormat = (i < categoryNodes.Count) ? ((StyleNode) categoryNodes[i]).GetCaption() : string.Empty;
                    nodeFormatLinked = (i < categoryNodes.Count) && ((StyleNode) categoryNodes[i]).GetVisible();
                    if (series.HasValueCategories() && !axis.IgnoreDisplayUnit)
                    {
                        label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), Convert.ToDouble(values[i]) * Math.Pow(10.0, axis.GetDisplayUnit().GetExponent()), seriesFormat, seriesFormatLinked, chart.IsDate1904());
                    }
                    else
                    {
                        label = CellRenderer.FormatValue(axis.GetChart().GetSettings(), values[i], nodeFormat, nodeFormatLinked, chart.IsDate1904());
                    }
                }
                else
                {
                    label = FormatLabelText(axis, values[i]);
                }
                // Measured wrapped in the slanted box at the style's rotation. The running maxima
                // below feed both the result and the overhang test.
                Size labelSize = TextMeasurer3.MeasureWrapped(canvas, label, labelStyle.GetRotation(), labelStyle.GetFont(), labelBox, TextAlignment2.Center, TextAlignment2.Center, chart.IsExactMeasure());
                if (labelSize.Width > maxWidth)
                {
                    maxWidth = labelSize.Width;
                }
                if (labelSize.Height > maxHeight)
                {
                    maxHeight = labelSize.Height;
                }
                // extent is the running largest label size along the axis, not the size of this
                // label alone.
                int extent = maxWidth;
                if (isVertical)
                {
                    extent = maxHeight;
                }
                // Overhang depends on placement. For Low and NextToAxis, a positive rotation
                // measures each label's offset from the start and updates the start overhang, and
                // a negative one measures from the end. High and Inside reverse which sign goes
                // with which end, and reversal swaps the index used. Example: extent 80, slot 40,
                // index 0 gives offset 20 and an overhang of 60. Each end keeps its largest
                // overhang, truncated to an integer.
                switch (axis.GetLabelPlacement())
                {
                    case LabelPlacement.Low:
                    case LabelPlacement.NextToAxis:
                        if (axis.IsReversed())
                        {
                            if (labelStyle.GetRotation() > 0)
                            {
                                float offset = reverseIndex * slotSize + slotSize / 2f;
                                if (extent > offset)
                                {
                                    float overhang = extent - offset;
                                    if (overhang > startOverhang)
                                    {
                                        startOverhang = (int) overhang;
                                    }
                                }
                            }
                            else
                            {
                                float offset = i * slotSize + slotSize / 2f;
                                if (extent > offset)
                                {
                                    float overhang = extent - offset;
                                    if (overhang > endOverhang)
                                    {
                                        endOverhang = (int) overhang;
                                    }
                                }
                            }
                        }
                        else if (labelStyle.GetRotation() > 0)
                        {
                            float offset = i * slotSize + slotSize / 2f;
                            if (extent > offset)
                            {
                                float overhang = extent - offset;
                                if (overhang > startOverhang)
                                {
                                    startOverhang = (int) overhang;
                                }
                            }
                        }
                        else
                        {
                            float offset = reverseIndex * slotSize + slotSize / 2f;
                            if (extent > offset)
                            {
                                float overhang = extent - offset;
                                if (overhang > endOverhang)
                                {
                                    endOverhang = (int) overhang;
                                }
                            }
                        }
                        break;

                    case LabelPlacement.High:
                    case LabelPlacement.Inside:
                        if (axis.IsReversed())
                        {
                            if (labelStyle.GetRotation() < 0)
                            {
                                float offset = reverseIndex * slotSize + slotSize / 2f;
                                if (extent > offset)
                                {
                                    float overhang = extent - offset;
                                    if (overhang > startOverhang)
                                    {
                                        startOverhang = (int) overhang;
                                    }
                                }
                            }
                            else
                            {
                                float offset = i * slotSize + slotSize / 2f;
                                if (extent > offset)
                                {
                                    float overhang = extent - offset;
                                    if (overhang > endOverhang)
                                    {
                                        endOverhang = (int) overhang;
                                    }
                                }
                            }
                        }
                        else if (labelStyle.GetRotation() < 0)
                        {
                            float offset = i * slotSize + slotSize / 2f;
                            if (extent > offset)
                            {
                                float overhang = extent - offset;
                                if (overhang > startOverhang)
                                {
                                    startOverhang = (int) overhang;
                                }
                            }
                        }
                        else
                        {
                            float offset = reverseIndex * slotSize + slotSize / 2f;
                            if (extent > offset)
                            {
                                float overhang = extent - offset;
                                if (overhang > endOverhang)
                                {
                                    endOverhang = (int) overhang;
                                }
                            }
                        }
                        break;

                    // Other placements add no overhang.
                    default:
                        break;
                }
            }
            axis.LabelWidth = maxWidth;
            axis.LabelHeight = maxHeight;
        }
        // Category level rows are measured after the tick labels. The interval is forced back to
        // 1, and each level list is sized by MeasureLabelSet in a box that shares the axis length
        // equally among its nodes, at 90 degrees on a vertical axis and 0 otherwise. Example: on a
        // horizontal width of 600, a level of 3 nodes gets boxes 200 wide, and a result 16 high
        // adds 16 to maxHeight.
        if (categoryLevels != null && categoryLevels.Length != 0 && categoryNodes.Count > 0)
        {
            axis.SetLabelInterval(1);
            int levelRotation = 0;
            if (isVertical)
            {
                levelRotation = 90;
            }
            foreach (ArrayList levelNodes in categoryLevels)
            {
                if (isVertical)
                {
                    labelBox.Height = (float) bounds.Height / (float) levelNodes.Count;
                    labelBox.Width = bounds.Width * 0.5f;
                }
                else
                {
                    labelBox.Width = (float) bounds.Width / (float) levelNodes.Count;
                    labelBox.Height = bounds.Height * 0.5f;
                }
                Size levelSize = MeasureLabelSet(canvas, levelNodes, levelRotation, labelStyle, labelBox);
                if (isVertical)
                {
                    maxWidth += levelSize.Width;
                }
                else
                {
                    maxHeight += levelSize.Height;
                }
            }
        }
        // The totals include the level rows, while LabelWidth and LabelHeight set earlier cover
        // only the tick labels.
        axis.TotalLabelWidth = maxWidth;
        axis.TotalLabelHeight = maxHeight;
        // When ShouldShowLabel holds, both overhangs are half the total extent along the axis,
        // level rows included: maxWidth 90 gives 45 at each end. Otherwise, when ShouldRotateLabel
        // holds, the per-end values from the chosen strategy are used. If neither holds, the axis
        // overhangs are not assigned here.
        if (ShouldShowLabel(axis, series))
        {
            if (isVertical)
            {
                axis.StartOverhang = maxHeight / 2f;
            }
            else
            {
                axis.StartOverhang = maxWidth / 2f;
            }
            axis.EndOverhang = axis.StartOverhang;
        }
        else if (ShouldRotateLabel(axis, series))
        {
            axis.StartOverhang = startOverhang;
            axis.EndOverhang = endOverhang;
        }
        // The returned size equals the totals just stored on the axis.
        return new Size(maxWidth, maxHeight);
    }
}
