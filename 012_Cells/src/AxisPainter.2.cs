/*
 * Draws a horizontal chart axis: the axis line, its category, date or value labels, and its major
 * and minor tick marks. DrawLabels handles category axes and passes date axes to
 * DrawCategoryLabels, while DrawValueLabels handles value axes. All three share DrawTicks and
 * DrawMinorTicks, which decide which side of the axis line a tick goes on from the tick mode, the
 * opposite flag and whether the crossing axis crosses at its maximum. axis.Position picks where
 * labels go: 1 below the bounds, 2 above them, 3 along crossPosition, and 0 draws ticks without
 * labels. Each drawn label's text is written back into axis.LabelTexts, so ResizeLabelTexts runs
 * before each loop that fills it.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisPainter {
    /// <summary>
    /// Lays out one label slot per category across bounds.Width, draws each label by its rotation,
    /// adds major and minor ticks, and finally draws the multi-level category rows when the
    /// category data has levels.
    /// </summary>
    internal static void DrawLabels(Canvas canvas, Axis2 axis, bool isOpposite, float crossPosition, Rectangle bounds, int categoryCount, bool drawLevelLines) {
        // An empty plot rectangle means there is nothing to place labels or ticks against, so
        // nothing is drawn, not even the axis line.
        if (ExportHelper.IsEmptyRect(bounds)) { return; }
        // Date axes space labels by date difference rather than by index, so DrawCategoryLabels
        // does all their work and this method stops.
        if (axis.GetKind() == AxisKind3.Date) {
            DrawCategoryLabels(canvas, axis, isOpposite, crossPosition, bounds);
            return;
        }
        // The axis line is a horizontal segment at crossPosition spanning the full width of the
        // bounds.
        ShapeDrawing2.FillRegion(canvas, (float)bounds.X, crossPosition, (float)bounds.Right, crossPosition, axis.GetLineStyle());
        LabelStyle2 style;
        ChartContext chart;
        float labelTop = 0;
        float offset;
        ArrayList items;
        ArrayList[] levels;
        TextAlignment2 vAlign = TextAlignment2.Near;
        // The gap between the axis and its labels is the label spacing, plus both tick lengths
        // when labels are shown, so the labels clear the longest tick.
        offset = axis.GetLabelStyle().GetSpacing();
        if (axis.Position != 0) {
            offset += axis.GetMajorTickLength() + axis.GetMinorTickLength();
        }
        float edge = 0;
        // labelTop is the top of the label box and edge is the side nearest the axis. Above-axis
        // cases use Far vertical alignment so text hugs the axis. Example: bounds.Y 50, offset 8
        // and LabelHeight 20 at Position 2 give labelTop 22 and edge 42.
        switch (axis.Position) {
            case 1:
            labelTop = bounds.Bottom + offset;
            edge = bounds.Bottom + offset;
            break;

            case 2:
            vAlign = TextAlignment2.Far;
            labelTop = bounds.Y - offset - axis.LabelHeight;
            edge = bounds.Y - offset;
            break;

            case 3:
            if (isOpposite) {
                labelTop = crossPosition - offset - axis.LabelHeight;
                edge = crossPosition - offset;
                vAlign = TextAlignment2.Far;
            }
            else {
                labelTop = crossPosition + offset;
                edge = crossPosition + offset;
            }
            break;
        }

        chart = axis.GetChart();
        chart.GetCategoryData();
        style = axis.GetLabelStyle();
        // Axis group 0 reads the primary category items and levels, and any other group reads the
        // secondary ones.
        if ((int)axis.GetAxisGroup() == 0) {
            items = chart.GetCategoryData().GetPrimaryItems();
            levels = chart.GetCategoryData().GetPrimaryLevels();
        }
        else {
            items = chart.GetCategoryData().GetSecondaryItems();
            levels = chart.GetCategoryData().GetSecondaryLevels();
        }
        bool useLinkedFormat = false;
        // Per-item formats are used when the style is linked to the source or when multi-level
        // data exists, and in both cases only if there is at least one item.
        if (style.IsLinkedToSource() && items.Count > 0) {
            useLinkedFormat = true;
        }
        if (levels != null && levels.Length != 0 && items.Count > 0) {
            useLinkedFormat = true;
        }
        // The slot count starts from the caller's category count. ShowAllCategories replaces it
        // with the item count, and a fixed axis maximum then replaces either one, truncated to an
        // int.
        int count = categoryCount;
        if (chart.GetSettings().ShowAllCategories()) { count = items.Count; }
        if (axis.HasFixedMaximum) {
            count = (int)axis.GetMaximum();
        }
        int divisions;
        // Between-tick layout, and any chart with bar series, gives each category its own slot.
        // Otherwise categories sit on the tick points, which gives count minus one intervals,
        // never fewer than one. Example: count 5 gives 5 or 4 divisions.
        if (axis.IsCrossBetween() || chart.HasBarSeries()) {
            divisions = count;
        }
        else {
            divisions = count - 1;
            if (divisions == 0)
                divisions = 1;
        }
        // Example: a width of 400 gives step 80 with 5 divisions, or 100 with 4.
        double step = (double)bounds.Width / (double)divisions;
        SizeF maxSize = new SizeF(axis.LabelMaxWidth, axis.LabelHeight);
        float lastMajor = -1f;
        float lastMinor = -1f;
        // LabelTexts must hold count entries before the loop writes LabelTexts[i].
        axis.ResizeLabelTexts(count);
        for (int i = 0; i < count; i++) {
            // With slots, the label centre is the middle of slot i. On tick points, slotStart +
            // step / 2 lands on X + i * step. Example: step 100 and i 2 put the label at X + 200
            // on tick points, or X + 250 with slots.
            double center = (i + 1) * step;
            if (!axis.IsCrossBetween() && !axis.GetChart().HasBarSeries()) {
                center -= step / 2d;
            }
            float tickPosition;
            float slotStart;
            float slotCenter;
            // tickPosition is the far edge of slot i, and slotCenter is the slot's midpoint. A
            // reversed axis mirrors all three positions from the right edge of the bounds.
            if (!axis.IsReversed()) {
                tickPosition = (float)(bounds.X + (i + 1) * step);
                slotStart = (float)(bounds.X + center - step);
                slotCenter = (float)(bounds.X + (i + 1) * step - step / 2d);
            }
            else {
                tickPosition = (float)(bounds.X + bounds.Width - (i + 1) * step);
                slotStart = (float)(bounds.X + bounds.Width - center);
                slotCenter = (float)(bounds.X + bounds.Width - (i + 1) * step + step / 2d);
            }
            // Labels are drawn only when labels are shown, on every GetLabelInterval-th category,
            // and only while a value exists for the index. Ticks below are still drawn for every
            // index.
            if (axis.Position != 0 && i % axis.GetLabelInterval() == 0 && i < axis.Values.Count) {
                string text = string.Empty;
                Color color = style.GetColor();
                // Without linked formats the value is formatted with the axis number format, and
                // that format also decides the negative-value colour.
                if (!useLinkedFormat) {
                    text = FormatLabelText(axis, axis.Values[i]);
                    color = CellRenderer.ApplyNegativeColor(axis.Values[i], style.GetNumberFormat(), color);
                }
                else {
                    // With linked formats the item at the same index supplies GetCaption as the
                    // format string and GetVisible as the linked flag. An index past the item list
                    // gets an empty format and false.
                    string format = i < items.Count ? ((StyleNode)items[i]).GetCaption() : string.Empty;
                    bool linked = i < items.Count ? ((StyleNode)items[i]).GetVisible() : false;
                    text = CellRenderer.FormatValue(axis.GetChart().GetFormatter(), axis.Values[i], format, linked, chart.IsDate1904());
                    color = CellRenderer.ApplyNegativeColor(axis.Values[i], format, color);
                }
                // Stores the formatted text for index i, which the resize above made room for.
                axis.LabelTexts[i] = text;
                float labelHeight = axis.LabelHeight;

                Size measured = TextMeasurer3.MeasureWrapped(canvas, text, style.GetRotation(), style.GetFont(), maxSize, TextAlignment2.Center, TextAlignment2.Center, chart.UseTypographicMeasure());
                // The box height shrinks to the measured wrapped height when that is smaller, so
                // short text is not padded to the full label height.
                if (measured.Height < axis.LabelHeight) {
                    labelHeight = measured.Height;
                }
                // The label box is LabelMaxWidth wide and centred on slotStart + step / 2, the
                // label centre worked out above.
                RectangleF labelRect = new RectangleF((float)(slotStart + step / 2d - axis.LabelMaxWidth / 2f), labelTop, axis.LabelMaxWidth, labelHeight);
                if (style.GetRotation() == 0 || style.GetRotation() == 90 || style.GetRotation() == -90) {
                    TextAlignment2 hAlign = TextAlignment2.Center;
                    TextAlignment2 textVAlign = TextAlignment2.Center;
                    // For vertical text, rotatedSize is the wrapped size after rotation. textSize
                    // measures the text against the box with width and height swapped, so
                    // textSize.Width is the run length along the rotated baseline.
                    if (style.GetRotation() == 90 || style.GetRotation() == -90) {
                        Size rotatedSize = TextMeasurer3.MeasureWrapped(canvas, text, style.GetRotation(), style.GetFont(), labelRect.Size, hAlign, textVAlign, chart.UseTypographicMeasure());
                        SizeF textSize = ExportHelper.MeasureTextWithBounds(canvas, chart.UseTypographicMeasure(), text, style.GetFont(), new SizeF(labelRect.Height, labelRect.Width));
                        // For Emf and Svg output a zero measurement falls back to the rotated
                        // height and the font height, so the vertical centring below still has a
                        // length to use.
                        if (chart.GetRenderOptions().GetImageFormat() == ImageFormatCode.Emf || chart.GetRenderOptions().GetImageFormat() == ImageFormatCode.Svg) {
                            if (textSize.Width == 0f || textSize.Height == 0f) {
                                textSize = new SizeF((float)rotatedSize.Height, (float)style.GetFont().Height);
                            }
                        }

                        RectangleF rotatedRect = new RectangleF((float)(slotStart + step / 2d - rotatedSize.Width / 2f), labelTop, (float)rotatedSize.Width, (float)rotatedSize.Height);

                        // Above the plot the box is bottom-aligned to edge and then moved down.
                        // Elsewhere it is moved up. Either shift is half the gap between the box
                        // height and the text length, which centres the text toward the axis.
                        if (axis.Position == 2) {
                            rotatedRect.Y = edge - rotatedSize.Height;
                            rotatedRect.Y += (rotatedSize.Height - textSize.Width) / 2f;
                        }
                        else {
                            rotatedRect.Y -= (rotatedSize.Height - textSize.Width) / 2f;
                        }
                        DrawRotatedText(canvas, Rectangle.Round(rotatedRect), text, style.GetRotation(), style.GetFont(), color, hAlign, textVAlign);
                    }
                    else {
                        // Horizontal text takes the side alignment chosen from the position, Far
                        // above the axis and Near otherwise.
                        textVAlign = vAlign;
                        RectangleF textRect = new RectangleF(labelRect.X, labelRect.Y, labelRect.Width, labelRect.Height);
                        // When the box is shorter than one font line, the text is measured on a
                        // single unwrapped line with trailing spaces counted. If that line is
                        // wider than the box, the box grows to its rounded-up width and height so
                        // the text is not clipped.
                        if (textRect.Height < style.GetFont().Height) {
                            StringFormat stringFormat = new StringFormat(StringFormat.GenericTypographic);
                            stringFormat.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                            SizeF stringSize = canvas.MeasureString(text, style.GetFont(), 10000, stringFormat);
                            stringFormat.Dispose();
                            if (textRect.Width < stringSize.Width) {
                                textRect.Width = (float)ExportHelper.CeilingToInt((double)stringSize.Width);
                                textRect.Height = (float)ExportHelper.CeilingToInt((double)stringSize.Height);
                            }
                        }
                        // A ratio under 1.5 means about one line of text. Such a label is widened
                        // to the full slot width and kept centred. Example: step 120 and width 80
                        // move X left by 20 and set the width to 120.
                        float lineRatio = textRect.Height / style.GetFont().Height;
                        if (style.GetRotation() == 0 && lineRatio < 1.5f && hAlign == TextAlignment2.Center && step > textRect.Width) {
                            textRect.X -= ((float)step - textRect.Width) / 2f;
                            textRect.Width = (float)step;
                        }
                        DrawRotatedTextInRectangle(canvas, textRect, text, style.GetRotation(), style.GetFont(), color, hAlign, textVAlign);
                    }
                }
                else if (style.GetRotation() == 255) {
                    TextMeasurer3.DrawText(canvas, text, style.GetFont(), color, slotCenter, labelTop, axis.LabelMaxWidth, axis.LabelHeight, style.GetTextDirection());
                }
                else {
                    DrawAxisTitle(canvas, text, new PointF(slotCenter, edge), new SizeF(axis.LabelMaxWidth, labelHeight), style.GetRotation(), style.GetFont(), color, axis.GetLabelDirection());
                }
            }
            // The loop only places ticks at slot ends, so the tick at the starting edge of the
            // axis is drawn once here.
            if (i == 0) {
                float firstTick;
                if (!axis.IsReversed()) {
                    firstTick = bounds.X;
                }
                else {
                    firstTick = bounds.Right;
                }
                if (firstTick >= bounds.X && firstTick <= bounds.X + bounds.Width) {
                    DrawTicks(canvas, axis, isOpposite, firstTick, crossPosition, bounds);
                }
                // The first minor tick sits half a tick interval before the starting edge. The
                // strict inside-bounds test below drops it when it falls on or past an edge.
                float firstMinor = firstTick;
                if (!axis.IsReversed()) {
                    firstMinor -= (float)(step * axis.GetTickMarkInterval() / 2d);
                }
                else {
                    firstMinor += (float)(step * axis.GetTickMarkInterval() / 2d);
                }
                if (firstMinor > bounds.X && firstMinor < bounds.X + bounds.Width) {
                    DrawMinorTicks(canvas, axis, isOpposite, firstMinor, crossPosition, bounds);
                }
            }
            // Major ticks fall at the end of every GetTickMarkInterval-th slot. A tick within half
            // the axis line width of the last one drawn is skipped, so nearly equal positions are
            // not drawn twice.
            if ((i + 1) % axis.GetTickMarkInterval() == 0) {
                if (tickPosition >= bounds.X && tickPosition <= bounds.X + bounds.Width && Math.Abs(lastMajor - tickPosition) > (float)axis.GetLineStyle().GetLineFormat().GetWidth() / 2f) {
                    DrawTicks(canvas, axis, isOpposite, tickPosition, crossPosition, bounds);
                    lastMajor = tickPosition;
                }
                // The minor tick sits half a tick interval back from the major tick, midway
                // between it and the previous major tick. Example: interval 2 and step 50 put a
                // major tick at X + 100 and a minor tick at X + 50.
                float minorPosition = tickPosition;
                if (!axis.IsReversed()) {
                    minorPosition -= (float)(step * axis.GetTickMarkInterval() / 2d);
                }
                else {
                    minorPosition += (float)(step * axis.GetTickMarkInterval() / 2d);
                }
                if (minorPosition > bounds.X && minorPosition < bounds.X + bounds.Width && Math.Abs(lastMinor - minorPosition) > (float)axis.GetLineStyle().GetLineFormat().GetWidth() / 2f) {
                    DrawMinorTicks(canvas, axis, isOpposite, minorPosition, crossPosition, bounds);
                    lastMinor = minorPosition;
                }
            }
        }

        // Multi-level rows are drawn only when levels and items exist and labels are shown.
        if (levels != null && levels.Length != 0 && items.Count > 0 && axis.Position != 0) {
            // The rows take one offset per level plus one more. The first node of the first level
            // is formatted and measured to get a row height, so that level needs at least one
            // node.
            float levelsHeight = (levels.Length + 1) * offset;
            StyleNode firstNode = (StyleNode)levels[0][0];
            string levelText = CellRenderer.FormatValue(axis.GetChart().GetFormatter(), firstNode.GetValue(), firstNode.GetCaption(), firstNode.GetVisible(), chart.IsDate1904());
            Size levelSize = TextMeasurer3.MeasureWrapped(axis.GetChart().GetCanvas(), levelText, 0, style.GetFont(), ImageTextHelper.ToSizeF(bounds.Size), TextAlignment2.Center, TextAlignment2.Center, axis.GetChart().UseTypographicMeasure());

            float baseLine = 0f;
            bool above = true;
            // labelTop moves past all the level rows and the label offset. baseLine is the
            // axis-side reference, and above says whether the rows grow upward.
            if (axis.Position == 1) {
                labelTop = bounds.Bottom + levelsHeight + axis.LabelOffset;
                baseLine = bounds.Bottom;
                above = false;
            }
            else if (axis.Position == 2) {
                labelTop = bounds.Y - levelsHeight - axis.LabelOffset;
                baseLine = bounds.Y;
                above = true;
            }
            else if (axis.Position == 3) {
                if (isOpposite) {
                    labelTop = crossPosition - levelsHeight - axis.LabelOffset + levelSize.Height;
                    above = true;
                }
                else {
                    labelTop = crossPosition + levelsHeight + axis.LabelOffset - levelSize.Height;
                    above = false;
                }
                baseLine = crossPosition;
            }

            // The rows start from the left edge, or from the right edge on a reversed axis, and
            // advance by the same step as the labels.
            float startX;
            if (!axis.IsReversed()) {
                startX = bounds.X;
            }
            else {
                startX = bounds.Right;
            }
            DrawLabalraRexs(canvas, levels, startX, labelTop, offset, above, axis, step, style, vAlign, baseLine, bounds, drawLevelLines);
        }
    }

    /// <summary>
    /// Draws one major tick at x as a vertical segment of major tick length, starting at the axis
    /// line y and going up, down or both.
    /// </summary>
    private static void DrawTicks(Canvas canvas, Axis2 axis, bool isOpposite, float x, float y, Rectangle bounds) {
        Axis2 crossAxis = GetAxisForPosition(axis);
        bool drawAbove = false, drawBelow = false;
        // Inside defaults to up and Outside to down, and each flips on the opposite side. If the
        // crossing axis crosses at its maximum, the result is set again from the opposite flag
        // alone, which reverses the sides. Cross draws both ways and None draws nothing.
        switch (axis.GetMajorTickMode()) {
            case TickMode.Inside:
                drawAbove = true;
                if (isOpposite) {
                    drawAbove = false;
                    drawBelow = true;
                }
                if (!crossAxis.CrossesAtMaximum) {
                    break;
                }
                if (isOpposite) {
                    drawAbove = true;
                    drawBelow = false;
                }
                else {
                    drawAbove = false;
                    drawBelow = true;
                }
                break;
            case TickMode.Outside:
                drawBelow = true;
                if (isOpposite) {
                    drawBelow = false;
                    drawAbove = true;
                }
                if (!crossAxis.CrossesAtMaximum) {
                    break;
                }
                if (!isOpposite) {
                    drawAbove = true;
                    drawBelow = false;
                }
                else {
                    drawAbove = false;
                    drawBelow = true;
                }
                break;

            case TickMode.Cross:
                //both
                drawAbove = true;
                drawBelow = true;
                break;

            case TickMode.None:
                //none
                break;
        }

        // "Above" goes toward smaller y, from y minus the tick length to y, and "below" goes from
        // y to y plus the tick length.
        if (drawAbove) {
            ShapeDrawing2.FillRegion(canvas, x, y - axis.GetMajorTickLength(), x, y, axis.GetLineStyle());
        }

        if (drawBelow) {
            ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.GetMajorTickLength(), axis.GetLineStyle());
        }
    }

    /// <summary>
    /// Same side rules as DrawTicks, but driven by the minor tick mode and drawn with the minor
    /// tick length.
    /// </summary>
    private static void DrawMinorTicks(Canvas canvas, Axis2 axis, bool isOpposite, float x, float y, Rectangle bounds) {
        Axis2 crossAxis = GetAxisForPosition(axis);
        bool drawAbove = false, drawBelow = false;
        switch (axis.GetMinorTickMode()) {
            case TickMode.Inside:
                drawAbove = true;
                if (isOpposite) {
                    drawAbove = false;
                    drawBelow = true;
                }
                if (!crossAxis.CrossesAtMaximum) {
                    break;
                }
                if (isOpposite) {
                    drawAbove = true;
                    drawBelow = false;
                }
                else {
                    drawAbove = false;
                    drawBelow = true;
                }
                break;
            case TickMode.Outside:
                drawBelow = true;
                if (isOpposite) {
                    drawBelow = false;
                    drawAbove = true;
                }
                if (!crossAxis.CrossesAtMaximum) {
                    break;
                }
                if (!isOpposite) {
                    drawAbove = true;
                    drawBelow = false;
                }
                else {
                    drawAbove = false;
                    drawBelow = true;
                }
                break;

            case TickMode.Cross:
                //both
                drawAbove = true;
                drawBelow = true;
                break;

            case TickMode.None:
                //none
                break;
        }
        if (drawAbove) {
            ShapeDrawing2.FillRegion(canvas, x, y - axis.GetMinorTickLength(), x, y, axis.GetLineStyle());
        }
        if (drawBelow) {
            ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.GetMinorTickLength(), axis.GetLineStyle());
        }
    }

    /// <summary>
    /// Places date-axis labels by each value's distance from the minimum in base units, then walks
    /// major ticks per value and minor ticks by date arithmetic until the position leaves the
    /// bounds.
    /// </summary>
    private static void DrawCategoryLabels(Canvas canvas, Axis2 axis, bool isOpposite, float crossPosition, Rectangle bounds) {
        LabelStyle2 style;
        ChartContext chart;
        float offset;
        float labelTop;
        float edge;
        ArrayList items;
        ArrayList[] levels;
        ArrayList values = axis.Values;
        chart = axis.GetChart();

        ShapeDrawing2.FillRegion(canvas, (float)bounds.X, crossPosition, (float)bounds.Right, crossPosition, axis.GetLineStyle());
        labelTop = 0f;
        // Unlike the category path, only the major tick length is added to the label spacing here.
        offset = axis.GetLabelStyle().GetSpacing();
        if (axis.Position != 0) {
            offset += axis.GetMajorTickLength();
        }
        edge = 0f;

        if (axis.Position == 1) {
            labelTop = bounds.Bottom + offset;
            edge = bounds.Bottom + offset;
        }
        else if (axis.Position == 2) {
            labelTop = bounds.Y - offset - axis.LabelHeight;
            edge = bounds.Y - offset;
        }
        else if (axis.Position == 3) {
            if (isOpposite) {
                labelTop = crossPosition - offset - axis.LabelHeight;
                edge = crossPosition - offset;
            }
            else {
                labelTop = crossPosition + offset;
                edge = crossPosition + offset;
            }
        }
        // Per-item formats are applied below only when useLinkedFormat and the group's linked flag
        // are both set.
        style = axis.GetLabelStyle();
        bool linked = false;
        if ((int)axis.GetAxisGroup() == 0) {
            items = chart.GetCategoryData().GetPrimaryItems();
            levels = chart.GetCategoryData().GetPrimaryLevels();
            linked = chart.GetCategoryData().PrimaryLinked;
        }
        else {
            items = chart.GetCategoryData().GetSecondaryItems();
            levels = chart.GetCategoryData().GetSecondaryLevels();
            linked = chart.GetCategoryData().SecondaryLinked;
        }

        bool useLinkedFormat = false;
        if (style.IsLinkedToSource() && items.Count > 0) {
            useLinkedFormat = true;
        }
        if (levels != null && levels.Length != 0 && items.Count > 0) {
            useLinkedFormat = true;
        }
        // Divisions count base-unit periods between the minimum and maximum. Between-tick layout
        // or bar series adds one slot. Example: a day unit with minimum 45000 and maximum 45006
        // gives 7 divisions, or 6 otherwise.
        int divisions;
        int maxValue = (int)axis.GetMaximum();
        int minValue = (int)axis.GetMinimum();
        DateUnit baseUnit = axis.GetBaseUnit();
        // This test reads the chart's category axis, while the loop below reads this axis.
        if (chart.GetCategoryAxis().IsCrossBetween() || chart.HasBarSeries()) {
            divisions = DateDifference(baseUnit, maxValue, minValue, axis.GetChart().IsDate1904()) + 1;
        }
        else {
            divisions = DateDifference(baseUnit, maxValue, minValue, axis.GetChart().IsDate1904());
            if (divisions == 0) { divisions = 1; }
        }

        // Each base-unit period spans one step in pixels.
        double step = (double)bounds.Width / (double)divisions;

        // The tick cursor starts at the leading edge and then moves by one major unit per value
        // inside the loop.
        float tickPosition;
        if (axis.IsReversed()) {
            tickPosition = bounds.X + bounds.Width;
        }
        else {
            tickPosition = bounds.X;
        }
        // LabelTexts is sized to the number of values because every index may be written.
        SizeF maxSize = new SizeF(axis.LabelWidth, axis.LabelHeight);
        axis.ResizeLabelTexts(values.Count);
        for (int i = 0; i < values.Count; i++) {
            // Each value is read back through its string form as an integer, so a value whose text
            // is not an integer throws here.
            int value = int.Parse(axis.Values[i].ToString());
            int offsetUnits = DateDifference(baseUnit, value, minValue, axis.GetChart().IsDate1904());
            float position = (float)(step * offsetUnits);
            // tickStep is the pixel width of one major unit counted from this value, worked out by
            // adding the major unit and measuring the period difference back.
            float tickStep = (float)(step * DateDifference(baseUnit, AddPeriods(axis.GetBaseUnit(), axis.GetMajorUnitScale(), (int)axis.GetMajorUnit(), value, axis.GetChart().IsDate1904()), value, axis.GetChart().IsDate1904()));
            // With slots the label moves half a step to the middle of its period.
            if (axis.IsCrossBetween() || chart.HasBarSeries()) {
                position += (float)(step / 2d);
            }
            float labelX;
            if (axis.IsReversed()) {
                labelX = bounds.X + bounds.Width - position;
                tickPosition -= tickStep;
            }
            else {
                labelX = bounds.X + position;
                tickPosition += tickStep;
            }
            // Labels are drawn every GetLabelInterval-th value, and only when labels are shown.
            if (axis.Position != 0 && i % axis.GetLabelInterval() == 0) {
                string text = string.Empty;
                Color color = style.GetColor();
                // category text and colour may come from the linked source cells
                if (useLinkedFormat & linked) {
                    text = FormatLabelText(axis, axis.Values[i]);
                    color = CellRenderer.ApplyNegativeColor(axis.Values[i], style.GetNumberFormat(), color);
                    // The first item whose value converts to the same integer as the axis value
                    // supplies the format and linked flag. If no item matches, the axis-formatted
                    // text stays.
                    foreach (StyleNode node in items) {
                        int nodeValue;
                        if (AxisScaleHelper.TryConvertToInt(node.GetValue(), chart.IsDate1904(), out nodeValue) && nodeValue == Convert.ToInt32(axis.Values[i])) {
                            string format = node.GetCaption();
                            bool nodeLinked = node.GetVisible();
                            text = CellRenderer.FormatValue(axis.GetChart().GetFormatter(), axis.Values[i], format, nodeLinked, chart.IsDate1904());
                            color = CellRenderer.ApplyNegativeColor(axis.Values[i], format, color);
                            break;
                        }
                    }
                }
                else {
                    text = FormatLabelText(axis, axis.Values[i]);
                    color = CellRenderer.ApplyNegativeColor(axis.Values[i], style.GetNumberFormat(), color);
                }
                axis.LabelTexts[i] = text;
                float labelHeight = axis.LabelHeight;
                Size measured = TextMeasurer3.MeasureWrapped(canvas, text, style.GetRotation(), style.GetFont(), maxSize, TextAlignment2.Center, TextAlignment2.Center, chart.UseTypographicMeasure());
                if (measured.Height < axis.LabelHeight) {
                    labelHeight = measured.Height;
                }
                // Horizontal labels are centred in a LabelWidth box on labelX, and vertical ones
                // are drawn rotated in the same box.
                if (style.GetRotation() == 0) {
                    Size textSize = TextMeasurer3.MeasureWrapped(canvas, text, style.GetRotation(), style.GetFont(), maxSize, TextAlignment2.Center, TextAlignment2.Center, chart.UseTypographicMeasure());
                    if (textSize.Height < axis.LabelHeight) {
                        labelHeight = textSize.Height;
                    }

                    RectangleF labelRect = new RectangleF((float)(labelX - axis.LabelWidth / 2f), labelTop, axis.LabelWidth, labelHeight);
                    DrawTypographicText(canvas, Rectangle.Round(labelRect), text, style.GetRotation(), style.GetFont(), color, TextAlignment2.Center, TextAlignment2.Center);
                }
                else if (style.GetRotation() == 90 || style.GetRotation() == -90) {
                    RectangleF labelRect = new RectangleF((float)(labelX - axis.LabelWidth / 2f), labelTop, axis.LabelWidth, labelHeight);
                    DrawRotatedText(canvas, Rectangle.Round(labelRect), text, style.GetRotation(), style.GetFont(), color, TextAlignment2.Center, TextAlignment2.Center);
                }
                else {
                    // Any other angle goes through DrawAxisTitle, anchored at labelX on the
                    // axis-side edge.
                    DrawAxisTitle(canvas, text, new PointF(labelX, edge), new SizeF(axis.LabelWidth, labelHeight), style.GetRotation(), style.GetFont(), color, axis.GetLabelDirection());
                }
            }
            // The starting-edge tick is drawn unconditionally for the first value.
            if (i == 0) {
                float firstTick;
                if (!axis.IsReversed()) {
                    firstTick = bounds.X;
                }
                else { firstTick = bounds.Right; }
                DrawTicks(canvas, axis, isOpposite, firstTick, crossPosition, bounds);
            }
            // Major ticks are drawn every GetTickMarkInterval-th value, at the already advanced
            // cursor, if it lies within tickTolerance of the bounds.
            if (i % axis.GetTickMarkInterval() == 0 && tickPosition + tickTolerance >= bounds.X && tickPosition - tickTolerance <= bounds.X + bounds.Width) {
                DrawTicks(canvas, axis, isOpposite, tickPosition, crossPosition, bounds);
            }
        }
        // Minor ticks are walked separately from the leading edge, stepping by the minor unit in
        // date arithmetic from the axis minimum.
        float minorPosition;
        if (axis.IsReversed()) {
            minorPosition = bounds.X + bounds.Width;
        }
        else {
            minorPosition = bounds.X;
        }
        // nextMajor tracks the date of the upcoming major tick, so minor ticks that coincide with
        // one are not drawn.
        int previous = minValue;
        int nextMajor = AddPeriods(axis.GetBaseUnit(), axis.GetMajorUnitScale(), (int)axis.GetMajorUnit(), minValue, axis.GetChart().IsDate1904());
        // Each pass adds one minor unit. A minor date equal to nextMajor is skipped and moves
        // nextMajor on by one major unit, and overshooting it also moves it on. Example: a day
        // unit with major 7 and minor 1 skips the seventh minor tick. The loop runs until the
        // position leaves the bounds, and the final out-of-bounds step is not drawn.
        do {
            bool drawMinor = true;
            int current = AddPeriods(axis.GetBaseUnit(), axis.GetMinorUnitScale(), (int)axis.GetMinorUnit(), previous, axis.GetChart().IsDate1904());
            if (current == nextMajor) {
                drawMinor = false;
                nextMajor = AddPeriods(axis.GetBaseUnit(), axis.GetMajorUnitScale(), (int)axis.GetMajorUnit(), nextMajor, axis.GetChart().IsDate1904());
            }
            if (current >= nextMajor) {
                nextMajor = AddPeriods(axis.GetBaseUnit(), axis.GetMajorUnitScale(), (int)axis.GetMajorUnit(), nextMajor, axis.GetChart().IsDate1904());
            }
            // The pixel advance is the period count between consecutive minor dates times step, so
            // uneven units such as months give uneven spacing.
            float minorStep = (float)(step * DateDifference(baseUnit, current, previous, axis.GetChart().IsDate1904()));
            if (axis.IsReversed()) {
                minorPosition -= minorStep;
            }
            else {
                minorPosition += minorStep;
            }
            if (drawMinor && minorPosition >= bounds.X && minorPosition <= bounds.X + bounds.Width) {
                DrawMinorTicks(canvas, axis, isOpposite, minorPosition, crossPosition, bounds);
            }
            previous = current;
        }
        while (minorPosition >= bounds.X && minorPosition <= bounds.X + bounds.Width);
    }

    internal static string[] GetLabels(Axis2 axis) {
        return null;
    }

    /// <summary>
    /// Draws value-axis labels and major ticks at positions scaled linearly between the computed
    /// minimum and maximum. Values not one major unit from a neighbour are skipped. Afterwards it
    /// draws the minor ticks and the display-unit label.
    /// </summary>
    internal static void DrawValueLabels(Canvas canvas, Axis2 axis, bool isOpposite, float crossPosition, Rectangle bounds, ChartSeries3 series) {
        if (ExportHelper.IsEmptyRect(bounds)) { return; }
        // The first data point supplies the linked number format. With no point, the format is
        // empty and the linked flag defaults to true.
        series.EnsurePoints();
        ChartContext chart = axis.GetChart();
        LabelStyle2 style = axis.GetLabelStyle();
        DataPoint2 firstPoint = series.GetPoints().GetPoint(0);
        string format = firstPoint != null ? firstPoint.GetNumberFormat() : string.Empty;
        bool linked = firstPoint != null ? firstPoint.IsLinkedToSource() : true;
        bool useLinkedFormat = false;
        if (style.IsLinkedToSource() && firstPoint != null) {
            useLinkedFormat = true;
        }
        ShapeDrawing2.FillRegion(canvas, (float)bounds.X, crossPosition, (float)bounds.Right, crossPosition, axis.GetLineStyle());
        // The display-unit label block is placed to match the label row. It goes below the labels,
        // or above the axis with its bottom at labelTop, and is right-aligned to the bounds.
        OperationResult unitLabel = axis.GetDisplayUnitLabel();
        float labelTop = 0f;
        // Labels below the axis leave room for twice the major tick length.
        float tickSpace = 2 * axis.GetMajorTickLength();
        float halfWidth = axis.LabelWidth / 2f;
        if (axis.Position == 1) {
            labelTop = bounds.Bottom;
            labelTop += tickSpace;
            unitLabel.GetInner().Bounds.Y = (int)(labelTop + axis.LabelOffset);
        }
        else if (axis.Position == 2) {
            labelTop = bounds.Y - axis.LabelOffset;
            unitLabel.GetInner().Bounds.Y = (int)labelTop - unitLabel.GetInner().GetHeight();
        }
        else if (axis.Position == 3) {
            if (isOpposite) {
                labelTop = crossPosition - axis.LabelOffset;
                unitLabel.GetInner().Bounds.Y = (int)labelTop - unitLabel.GetInner().GetHeight();
            }
            else {
                labelTop = crossPosition;
                labelTop += tickSpace;
                unitLabel.GetInner().Bounds.Y = (int)(labelTop + axis.LabelOffset);
            }
        }
        unitLabel.GetInner().Bounds.X = bounds.Right - unitLabel.GetInner().Bounds.Width;
        ArrayList values = axis.Values;
        // Maximum, minimum and units are computed before any position uses GetMaximum, GetMinimum
        // or the major unit.
        axis.ComputeMaximum();
        axis.ComputeMinimum();
        double majorUnit = axis.ComputeMajorUnit();
        axis.ComputeMinorUnit();
        // The relative tolerance absorbs floating-point error when checking whether a gap equals
        // the major unit.
        double tolerance = 1e-10;
        if (!axis.IsReversed()) {
            axis.ResizeLabelTexts(axis.Values.Count);
            for (int i = 0; i < axis.Values.Count; i++) {
                double value = (double)axis.Values[i];
                // values that are not a major unit apart from their neighbour are skipped
                bool skip;
                // From index 2 on, a value is compared with the one before it. Indexes 0 and 1 are
                // compared with the one after. It is skipped if |majorUnit - gap| / majorUnit
                // exceeds the tolerance. Example: values 0, 20, 40, 50 with major unit 20 skip 50,
                // because (20 - 10) / 20 = 0.5.
                if (i - 1 > 0) {
                    skip = Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i - 1]))))) / majorUnit > tolerance;
                }
                else {
                    skip = i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i + 1]))))) / majorUnit > tolerance;
                }
                if (skip) {
                    continue;
                }
                // Linear mapping onto the width. Example: range 0 to 100, width 500 and value 40
                // give X + 200.
                float position = (float)(bounds.X + (value - axis.GetMinimum()) / (axis.GetMaximum() - axis.GetMinimum()) * bounds.Width);
                if (axis.Position != 0) {
                    // Percent scales divide the value by 100 and switch to a pooled format string.
                    // The change to format carries over to later values.
                    if (axis.IsPercentScale()) {
                        value /= 100d;
                        format = StringPool.Lookup(-187824775);
                    }
                    string text = string.Empty;
                    Color color = style.GetColor();
                    // The value is scaled by ten to the power of the display unit's GetLogValue.
                    // Example: log value -3 turns 5000 into 5.
                    value *= Math.Pow(10d, axis.GetDisplayUnitLabel().GetLogValue());
                    if (useLinkedFormat) {
                        text = CellRenderer.FormatValue(axis.GetChart().GetFormatter(), (object)value, format, linked, chart.IsDate1904());
                        color = CellRenderer.ApplyNegativeColor((object)value, format, color);
                    }
                    else {
                        text = FormatLabelText(axis, (object)value);
                        color = CellRenderer.ApplyNegativeColor((object)value, style.GetNumberFormat(), color);
                    }
                    axis.LabelTexts[i] = text;
                    // The label box height is the label offset minus the tick room.
                    RectangleF labelRect = new RectangleF(position - halfWidth, labelTop, axis.LabelWidth, axis.LabelOffset - tickSpace);
                    DrawRotatedText(canvas, Rectangle.Round(labelRect), text, style.GetRotation(), style.GetFont(), color, TextAlignment2.Center, TextAlignment2.Center);
                }
                // Ticks are drawn for every kept value, even when labels are hidden.
                DrawTicks(canvas, axis, isOpposite, position, crossPosition, bounds);
            }
        }
        else {
            // Reversed axes walk the values from last to first, with the same skip rule.
            for (int i = axis.Values.Count - 1; i >= 0; i--) {
                double value = (double)axis.Values[i];
                bool skip;
                if (i - 1 > 0) {
                    skip = Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i - 1]))))) / majorUnit > tolerance;
                }
                else {
                    skip = i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i + 1]))))) / majorUnit > tolerance;
                }
                if (skip) {
                    continue;
                }
                // Mirrored mapping. Example: range 0 to 100, width 500 and value 40 give X + 300.
                float position = (float)(bounds.X + (axis.GetMaximum() - value) / (axis.GetMaximum() - axis.GetMinimum()) * bounds.Width);
                if (axis.Position != 0) {
                    if (axis.IsPercentScale()) {
                        value /= 100d;
                        format = StringPool.Lookup(-187824775);
                    }
                    string text = string.Empty;
                    Color color = style.GetColor();
                    value *= Math.Pow(10d, axis.GetDisplayUnitLabel().GetLogValue());
                    if (useLinkedFormat) {
                        text = CellRenderer.FormatValue(axis.GetChart().GetFormatter(), (object)value, format, linked, chart.IsDate1904());
                        color = CellRenderer.ApplyNegativeColor((object)value, format, color);
                    }
                    else {
                        text = FormatLabelText(axis, (object)value);
                        color = CellRenderer.ApplyNegativeColor((object)value, style.GetNumberFormat(), color);
                    }
                    RectangleF labelRect = new RectangleF(position - halfWidth, labelTop, axis.LabelWidth, axis.LabelOffset - tickSpace);
                    DrawRotatedText(canvas, Rectangle.Round(labelRect), text, style.GetRotation(), style.GetFont(), color, TextAlignment2.Center, TextAlignment2.Center);
                }
                DrawTicks(canvas, axis, isOpposite, position, crossPosition, bounds);
            }
        }
        // Minor ticks are drawn across the whole span after the major ticks and labels, and the
        // unit label is drawn last.
        DrawGridLines(canvas, axis, isOpposite, crossPosition, (float)bounds.X, (float)bounds.Right, bounds);
        ElementRenderer.DrawBlock(axis.GetChart(), unitLabel);
    }

    /// <summary>
    /// Draws minor ticks at even pixel spacing derived from the minor unit, across the start to end
    /// span on the axis line. Sides follow the same rules as DrawMinorTicks.
    /// </summary>
    private static void DrawGridLines(Canvas canvas, Axis2 axis, bool isOpposite, float crossPosition, float start, float end, Rectangle bounds) {
        if (axis.GetMinorTickMode() == TickMode.None) {
            return;
        }
        bool drawAbove, drawBelow;
        float spacing;
        Axis2 crossAxis = GetAxisForPosition(axis);
        drawAbove = false;
        drawBelow = false;
        switch (axis.GetMinorTickMode()) {
            case TickMode.Inside:
                drawAbove = true;
                if (isOpposite) {
                    drawAbove = false;
                    drawBelow = true;
                }
                if (!crossAxis.CrossesAtMaximum) {
                    break;
                }
                if (isOpposite) {
                    drawAbove = true;
                    drawBelow = false;
                }
                else {
                    drawAbove = false;
                    drawBelow = true;
                }
                break;
            case TickMode.Outside:
                drawBelow = true;
                if (isOpposite) {
                    drawBelow = false;
                    drawAbove = true;
                }
                if (!crossAxis.CrossesAtMaximum) {
                    break;
                }
                if (!isOpposite) {
                    drawAbove = true;
                    drawBelow = false;
                }
                else {
                    drawAbove = false;
                    drawBelow = true;
                }
                break;

            case TickMode.Cross:
                //both
                drawAbove = true;
                drawBelow = true;
                break;

            case TickMode.None:
                //none
                break;
        }

        // Spacing is the minor unit's share of the range times the span, at least 1 pixel.
        // Example: minor unit 5, range 100 and span 400 give 20.
        spacing = (float)(axis.GetMinorUnit() / (axis.GetMaximum() - axis.GetMinimum()) * (end - start));
        if (spacing < 1f) { spacing = 1f; }
        float first;
        // A reversed axis starts at the end and steps backwards.
        if (axis.IsReversed()) {
            first = end;
            spacing = -spacing;
        }
        else {
            first = start;
        }

        float position;
        position = first;
        // The first tick is always drawn, and stepping continues while the position stays within
        // start and end inclusive.
        do {
            if (drawAbove) {
                ShapeDrawing2.FillRegion(canvas, position, crossPosition, position, crossPosition - axis.GetMinorTickLength(), axis.GetLineStyle());
            }
            if (drawBelow) {
                ShapeDrawing2.FillRegion(canvas, position, crossPosition, position, crossPosition + axis.GetMinorTickLength(), axis.GetLineStyle());
            }
            position += spacing;
        }
        while (start <= position && position <= end);
    }
}
