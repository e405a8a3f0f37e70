/*
 * Measures the tick labels of a chart axis and writes the resulting sizes and edge overflows back
 * onto the axis. MeasureLabels2 finds the axis line from the CalloutLayout endpoints and splits
 * its length into per-label steps. It then runs one of three passes: a retry loop when cbvp()
 * holds, a similar loop for labels at 0 or ±90 degrees, or a single pass that gives each label its
 * own room at any other angle. The first two loops change the axis through aaww and the style
 * through cbvj while they search for a fit, so the axis and the style are changed as well as read.
 * MaxLabelExtent supplies the widest single label line, which those loops compare against.
 * Multi-level category labels are measured last and added to the size across the axis.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisPainter
{
    /// <summary>
    /// Returns the width and height the labels need, or zero when the axis is not measured. It also
    /// writes aaux (tallest label) and aauy (widest label), then aauv and aauw (totals including
    /// category levels). When ShouldShowLabel or ShouldRotateLabel holds, it sets aauz and aava,
    /// the room needed past each end of the axis. labelCount sets the step count on category axes;
    /// series only reaches MaxLabelExtent and the two Should tests.
    /// </summary>
    internal static Size MeasureLabels2(Canvas canvas, Axis2 axis, Rectangle bounds, int labelCount, bool isVertical, ChartSeries3 series)
    {
        // step is used only in the third pass, where it holds the length of one label position
        // along the axis.
        float step;
        // ArrayList.Clone makes a shallow copy: the list object is new, but the value objects are
        // shared with aaur.
        ArrayList values = (ArrayList)(axis.aaur.Clone());
        LabelStyle2 labelStyle;
        // The style values read below (cbvp, cbvi, cbvg, omi) come from this object, and the cbvq
        // and cbvj calls change it during measuring.
        labelStyle = axis.bnup();
        // An axis whose aaxp() is false takes no room at all.
        if (!(axis.aaxp()))
        {
            return new Size(0, 0);
        }
        // Nothing is measured for an asdt axis, an empty value list or empty bounds. This return
        // comes before any axis field is written, so all stored sizes keep their earlier values.
        if (axis.aayb() == AxisKind2.asdt || values.Count == 0 || ExportHelper.IsEmptyRect(bounds))
        {
            return new Size(0, 0);
        }
        // context supplies awkx() and awkz() through axnw(), the category items and levels through
        // axnq(), and the aded() and adex() values passed to formatting.
        ChartContext context = axis.bnuk();
        // Inside this branch adcw() is already negative, so the first test never holds. Measuring
        // continues only when aayb() is asdr and axns().aaya() differs from axns().aaxi().
        if (context.adcw() < 0)
        {
            if (context.adcw() >= 0 || context.axns().aaya() == context.axns().aaxi() || axis.aayb() != AxisKind2.asdr)
            {
                return new Size(0, 0);
            }
        }
        // endpoints[0] and endpoints[1] are the two ends of the axis line. Their difference sets
        // the direction, slope and length used for every step below.
        PointF[] endpoints;
        bool isCategory;
        isCategory = true;
        // An aaxf() of zero marks a category axis, measured between the box corners. Any other
        // value uses the leader endpoints and treats the values as a plain list.
        if (((int)axis.aaxf()) == 0)
        {
            endpoints = CalloutLayout.GetBoxCorners(context);
        }
        else
        {
            endpoints = CalloutLayout.GetLeaderEndpoints(context);
            isCategory = false;
        }
        // isDateAxis can only become true on a category axis.
        bool isDateAxis;
        isDateAxis = false;
        if (isCategory)
        {
            // A byde category axis counts its divisions by DateDifference. aaxl(false) and aaww(1)
            // reset those two settings before the loops below, which may raise aaww again.
            if (axis.aaxh() == AxisKind3.byde)
            {
                isDateAxis = true;
                axis.aaxl(false);
                axis.aaww(1);
            }
        }
        // Only an exactly equal Y on both ends counts as horizontal; a slightly tilted axis is
        // handled by the isFlat angle test instead.
        bool isHorizontal;
        isHorizontal = false;
        if (endpoints[0].Y == endpoints[1].Y)
        {
            isHorizontal = true;
        }
        // divisionCount is how many equal steps the axis length is split into.
        int divisionCount;
        divisionCount = 0;
        if (isCategory)
        {
            // With aaxb() or addc(), a category axis uses one division per label. Otherwise it
            // uses one fewer, with at least 1. Example: labelCount 5 gives 5 divisions in the
            // first case and 4 in the second.
            if (axis.aaxb() || context.addc())
            {
                if (isDateAxis)
                {
                    // DateDifference takes the axnk() values aaxw() and aaya() cast to int, with
                    // aaxg() and aded() as further arguments. Adding one counts both ends, so a
                    // difference of 6 gives 7 divisions.
                    divisionCount = DateDifference(axis.aaxg(), (int)(context.axnk().aaxw()), (int)(context.axnk().aaya()), axis.bnuk().aded()) + 1;
                }
                else
                {
                    divisionCount = labelCount;
                }
            }
            else
            {
                if (isDateAxis)
                {
                    divisionCount = DateDifference(axis.aaxg(), (int)(context.axnk().aaxw()), (int)(context.axnk().aaya()), axis.bnuk().aded());
                    // A zero date difference would make the step divide by zero; forcing 1 keeps
                    // every step finite.
                    if (divisionCount == 0)
                    {
                        divisionCount = 1;
                    }
                }
                else
                {
                    divisionCount = labelCount - 1;
                    // A single label leaves labelCount - 1 at zero; the same floor of 1 applies.
                    if (divisionCount == 0)
                    {
                        divisionCount = 1;
                    }
                }
            }
        }
        else
        {
            // Non-category axes use one division per value. values.Count is non-zero here because
            // of the early return.
            divisionCount = values.Count;
        }
        float stepX;
        float stepY;

        // Each step is the axis span in one direction divided by the division count. Example:
        // endpoints at X 40 and 440 with 4 divisions give stepX 100, and equal Y gives stepY 0.
        stepX = (float)Math.Abs((endpoints[1].X - endpoints[0].X) / divisionCount);
        stepY = (float)Math.Abs((endpoints[1].Y - endpoints[0].Y) / divisionCount);
        // A vertical category axis ignores the endpoint span and splits awkz() evenly instead.
        // Example: an awkz() of 300 over 4 divisions gives stepY 75, and stepX becomes 0.
        if ((isCategory & isVertical))
        {
            stepX = 0f;
            stepY = (float)(context.axnw().awkz() / divisionCount);
        }
        int angle;
        double radians;
        // A vertical line has no finite slope, so the angle is set to pi/2 directly instead of
        // dividing by a zero X span.
        if (endpoints[1].X == endpoints[0].X)
        {
            radians = 1.5707963267948966;
        }
        else
        {
            // Atan of the absolute slope keeps the angle between 0 and 90 degrees whichever way
            // the endpoints run. Example: a rise of 100 over a run of 100 gives 45 degrees.
            radians = Math.Atan((double)Math.Abs((endpoints[0].Y - endpoints[1].Y) / (endpoints[1].X - endpoints[0].X)));
        }
        // Radians become whole degrees; isFlat then holds when the axis is no steeper than
        // AngleThreshold.
        angle = ExportHelper.RoundToInt(radians * 180 / Math.PI);
        bool isFlat;
        isFlat = false;
        if (angle <= AngleThreshold)
        {
            isFlat = true;
        }
        // When cbvp() holds but the axis shape does not suit it, cbvq(false) and cbvj(0) reset the
        // style. For a category axis that means horizontal or steep; for a value axis, steep.
        // cbvp() is called again at the pass choice below, after these setters have run.
        if (isCategory)
        {
            if (labelStyle.cbvp() && (isHorizontal || !isFlat))
            {
                labelStyle.cbvq(false);
                labelStyle.cbvj(0);
            }
        }
        else
        {
            if (labelStyle.cbvp() && !isFlat)
            {
                labelStyle.cbvq(false);
                labelStyle.cbvj(0);
            }
        }
        int interval;
        // The loops compare interval from ComputeLabelInterval with aayd(); the larger one
        // multiplies the step to give the room for one label.
        interval = ComputeLabelInterval(axis);
        ArrayList categoryItems;
        // categoryItems are StyleNode objects that carry a caption, a visibility flag and a value.
        // categoryLevels holds one label list per extra level. matchByValue switches date axes
        // from positional lookup to lookup by value.
        categoryItems = context.axnq().azfl();
        System.Collections.ArrayList[] categoryLevels;
        categoryLevels = context.axnq().azfn();
        bool matchByValue = context.axnq().azff;
        bool hasMultiLevel;
        hasMultiLevel = false;
        // hasMultiLevel needs both level lists and items. In the horizontal angle-0 loops it
        // widens labelSize by one per label, and in the first loop it stops measuring after the
        // first label.
        if (isCategory && categoryLevels != null && categoryLevels.Length != 0 && categoryItems.Count > 0)
        {
            hasMultiLevel = true;
        }
        // zoom divides the sample width that each pass hands to omg.
        float zoom = ChartGeometry.ComputeZoomPercent(context, isVertical);
        string caption;
        caption = string.Empty;
        bool captionVisible;
        captionVisible = false;
        bool useCategoryItems;
        useCategoryItems = false;
        // useCategoryItems replaces the FormatLabelText result with item captions. It is turned on
        // only for category axes, either by cbvg() with items present or by multi-level data.
        if (isCategory)
        {
            if (labelStyle.cbvg())
            {
                if (categoryItems.Count > 0)
                {
                    useCategoryItems = true;
                }
            }
            // Multi-level data turns captions on even when cbvg() is false.
            if (categoryLevels != null && categoryLevels.Length != 0 && categoryItems.Count > 0)
            {
                useCategoryItems = true;
            }
        }
        SizeF labelSize;
        labelSize = new SizeF(0f, 0f);
        // maxWidth and maxHeight collect the largest measured label. startOverflow and endOverflow
        // hold how far labels reach past the first and last positions.
        int maxWidth, maxHeight;
        maxWidth = maxHeight = 0;
        int startOverflow, endOverflow;
        startOverflow = endOverflow = 0;
        int index;

        // First pass, a retry loop. Each round builds a label box from the step count and
        // sizeFactor. If aaye() holds and the box is smaller than the sample text or the widest
        // label, it raises aaww to one above aayd() or sets cbvj(90), then starts over. Otherwise
        // it measures every label and may shrink sizeFactor and repeat.
        if (labelStyle.cbvp())
        {
            // sizeFactor starts at 0.55 of the bounds and shrinks by 4/5 per retry only while it
            // is above 0.2. The sequence is 0.55, 0.44, 0.352, 0.2816, 0.22528 and then 0.180224,
            // which ends shrinking, so there are at most five shrinks.
            float sizeFactor = 0.55f;
            // sampleSize measures a pooled sample string in the omi() font. Its height is the
            // smallest room a label may have, and its width feeds omg.
            System.Drawing.Size sampleSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), labelStyle.omi());
            // maxExtent, the widest unwrapped label line, is computed once and stays fixed for all
            // retries.
            float maxExtent = MaxLabelExtent(canvas, axis, series);
            while (true)
            {
                // Every round starts the maxima and overflows from zero, so only the last round's
                // measurements survive.
                maxWidth = 0;
                maxHeight = 0;
                startOverflow = 0;
                endOverflow = 0;
                if (isVertical)
                {
                    // On a vertical axis each label gets aayd() steps of height and a sizeFactor
                    // share of the bounds width. Example: stepY 20 and aayd() 3 give a height of
                    // 60.
                    labelSize.Height = stepY * axis.aayd();
                    labelSize.Width = bounds.Width * sizeFactor;
                    if (axis.aaye())
                    {
                        // Level text needs at least the sample height; text at 90 degrees needs
                        // the widest label's length. The aayd() < values.Count test stops the
                        // growth once aayd() reaches the label count.
                        if (Math.Abs(labelStyle.cbvi()) == 0)
                        {
                            if (labelSize.Height < sampleSize.Height && axis.aayd() < values.Count)
                            {
                                // Raising aaww and restarting spreads one label over more steps in
                                // the next round.
                                axis.aaww(axis.aayd() + 1);
                                continue;
                            }
                        }
                        else if (Math.Abs(labelStyle.cbvi()) == 90)
                        {
                            if (labelSize.Height < maxExtent && axis.aayd() < values.Count)
                            {
                                axis.aaww(axis.aayd() + 1);
                                continue;
                            }
                        }
                    }
                }
                else
                {
                    // The larger of interval and aayd() says how many steps one label may span.
                    // Example: stepX 50, interval 3 and aayd() 1 give a width of 150.
                    if (interval > axis.aayd())
                    {
                        if (isHorizontal)
                        {
                            labelSize.Width = (float)stepX * interval;
                            labelSize.Height = bounds.Height * sizeFactor;
                        }
                        else
                        {
                            // A flat but tilted axis is sized like a horizontal one. A steep axis
                            // gets half the bounds width and the step count in height.
                            if (isFlat)
                            {
                                labelSize.Width = (float)stepX * interval;
                                labelSize.Height = bounds.Height * sizeFactor;
                            }
                            else
                            {
                                labelSize.Width = bounds.Width * 0.5f;
                                labelSize.Height = (float)stepY * interval;
                            }
                        }
                    }
                    else
                    {
                        if (isHorizontal)
                        {
                            labelSize.Width = (float)stepX * axis.aayd();
                            labelSize.Height = bounds.Height * sizeFactor;
                        }
                        else
                        {
                            if (isFlat)
                            {
                                labelSize.Width = (float)stepX * axis.aayd();
                                labelSize.Height = bounds.Height * sizeFactor;
                            }
                            else
                            {
                                labelSize.Width = bounds.Width * 0.5f;
                                labelSize.Height = (float)stepY * axis.aayd();
                            }
                        }
                    }
                    // The growth rules below apply only when aaye() holds; without it, the box
                    // from above is measured as it is.
                    if (axis.aaye())
                    {
                        if (Math.Abs(labelStyle.cbvi()) == 0)
                        {
                            if (isHorizontal)
                            {
                                // A zero width cannot hold any label, so aaww jumps to the value
                                // count and half the bounds width is used, with no retry.
                                if (labelSize.Width == 0)
                                {
                                    axis.aaww(values.Count);
                                    labelSize.Width = bounds.Width * 0.5f;
                                }
                                else if (labelSize.Width < maxExtent && axis.aayd() < values.Count)
                                {
                                    // Category labels only skip more positions. Value labels
                                    // switch to 90 degrees through cbvj(90) and repeat the round;
                                    // aaww grows as well when even the sample height does not fit
                                    // the width.
                                    if (isCategory)
                                    {
                                        axis.aaww(axis.aayd() + 1);
                                        continue;
                                    }
                                    else
                                    {
                                        labelStyle.cbvj(90);
                                        if (labelSize.Width < sampleSize.Height)
                                        {
                                            axis.aaww(axis.aayd() + 1);
                                            continue;
                                        }
                                        else
                                        {
                                            // The round restarts with the same aaww after
                                            // cbvj(90).
                                            continue;
                                        }
                                    }
                                }
                            }
                            else if (isFlat)
                            {
                                // A flat axis tries cbvj(90) first, whether or not it is a
                                // category axis.
                                if (labelSize.Width < maxExtent && axis.aayd() < values.Count)
                                {
                                    labelStyle.cbvj(90);
                                    if (labelSize.Width < sampleSize.Height)
                                    {
                                        axis.aaww(axis.aayd() + 1);
                                        continue;
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }
                            }
                            else if (labelSize.Height < sampleSize.Height)
                            {
                                // On a steep axis, a box lower than the sample text makes each
                                // label span one more position.
                                axis.aaww(axis.aayd() + 1);
                                continue;
                            }
                        }
                        else if (Math.Abs(labelStyle.cbvi()) == 90)
                        {
                            // At 90 degrees the width must reach at least the sample height before
                            // measuring.
                            if (labelSize.Width < sampleSize.Height && axis.aayd() < values.Count)
                            {
                                axis.aaww(axis.aayd() + 1);
                                continue;
                            }
                        }
                    }
                }
                // Measures every value in the box chosen above; the text wraps within labelSize.
                for (index = 0; index < values.Count; index += 1)
                {
                    if (index == 0)
                    {
                        // omg is set once per round from the sample width times cbvh(), divided by
                        // zoom and rounded up.
                        axis.bnup().omg(ExportHelper.CeilingToInt(sampleSize.Width * axis.bnup().cbvh() / zoom));
                    }
                    {
                        string text;
                        text = string.Empty;
                        // FormatLabelText gives the default text; category captions replace it
                        // below when useCategoryItems holds.
                        text = FormatLabelText(axis, values[index]);
                        Size textSize;
                        if (isCategory & useCategoryItems)
                        {
                            // On a date axis with matchByValue, the first item whose value
                            // converts to the same int as this label supplies the caption. With no
                            // match the formatted text stays. Example: a label value 45000 takes
                            // the caption of the item whose value converts to 45000.
                            if (isDateAxis & matchByValue)
                            {
                                StyleNode item;
                                var enumerator = categoryItems.GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    item = (StyleNode)(enumerator.Current);
                                    int itemValue;
                                    if (AxisScaleHelper.TryConvertToInt(item.GetValue(), context.aded(), out itemValue))
                                    {
                                        // Convert.ToInt32 rounds a double to the nearest integer
                                        // and throws when the value cannot be converted.
                                        if (itemValue == Convert.ToInt32(values[index]))
                                        {
                                            caption = item.GetCaption();
                                            captionVisible = item.GetVisible();
                                            // CellRenderer.FormatValue builds the shown text from
                                            // the value, the caption and its visibility, using
                                            // adex() and aded() settings.
                                            text = CellRenderer.FormatValue(axis.bnuk().adex(), values[index], caption, captionVisible, context.aded());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Otherwise items pair with values by position; a value past the
                                // end of the item list gets an empty, hidden caption.
                                caption = index < categoryItems.Count ? ((StyleNode)(categoryItems[index])).GetCaption() : string.Empty;
                                captionVisible = index < categoryItems.Count ? ((StyleNode)(categoryItems[index])).GetVisible() : false;
                                text = CellRenderer.FormatValue(axis.bnuk().adex(), values[index], caption, captionVisible, context.aded());
                            }
                        }
                        textSize = new Size(0, 0);
                        // With multi-level data and horizontal angle-0 text, the box grows by one
                        // for each label handled, so later labels get a slightly wider box.
                        if ((hasMultiLevel && labelStyle.cbvi() == 0 && !isVertical))
                        {
                            labelSize.Width = labelSize.Width + 1;
                        }
                        // MeasureWrapped gets the text, cbvi(), the omi() font and the box, with
                        // both alignments centered, plus context.IsPaused(). It returns the
                        // measured size used for the maxima.
                        textSize = TextMeasurer3.MeasureWrapped(canvas, text, labelStyle.cbvi(), labelStyle.omi(), labelSize, TextAlignment2.Center, TextAlignment2.Center, context.IsPaused());
                        if (textSize.Width > maxWidth)
                        {
                            maxWidth = textSize.Width;
                        }
                        if (textSize.Height > maxHeight)
                        {
                            maxHeight = textSize.Height;
                        }
                        // Half the first label's length along the axis becomes startOverflow, and
                        // half the last label's becomes endOverflow. Example: a first label 80
                        // wide on a horizontal axis gives startOverflow 40.
                        if (index == 0)
                        {
                            if (isVertical)
                            {
                                startOverflow = textSize.Height / 2;
                            }
                            else
                            {
                                startOverflow = textSize.Width / 2;
                            }
                        }
                        // With one value, index 0 is also the last index, so both overflows come
                        // from the same label.
                        if (index == values.Count - 1)
                        {
                            if (isVertical)
                            {
                                endOverflow = textSize.Height / 2;
                            }
                            else
                            {
                                endOverflow = textSize.Width / 2;
                            }
                        }
                        // Multi-level horizontal labels at angle 0 are sized from the first label
                        // only; the level sizes are added after the loop.
                        if ((hasMultiLevel && index == 0 && labelStyle.cbvi() == 0 && !isVertical))
                        {
                            break;
                        }
                    }
                }
                // The round's maxima are stored before the shrink test, so they hold whichever way
                // the loop ends.
                axis.aaux = maxHeight;
                axis.aauy = maxWidth;
                // The vertical shrink test needs two things: the box more than twice the tallest
                // label, and 4/5 of its width still above maxExtent. Then sizeFactor shrinks and
                // the labels are measured again in a narrower box. Example: box height 60 over
                // maxHeight 20 gives 3, which is above 2.
                if (isVertical)
                {
                    if (labelSize.Height / maxHeight > 2 && sizeFactor > 0.2 && (labelSize.Width * 4f / 5f) > maxExtent)
                    {
                        // The next round rebuilds the box with the smaller factor.
                        sizeFactor = sizeFactor * 4f / 5f;
                        continue;
                    }
                    break;
                }
                else
                {
                    // Horizontal axes stop after one full measuring round.
                    if (isHorizontal)
                    {
                        break;
                    }
                    else if (isFlat)
                    {
                        // A flat axis repeats while its box is more than twice as wide as the
                        // widest label.
                        if (labelSize.Width / maxWidth > 2 && sizeFactor > 0.2)
                        {
                            sizeFactor = sizeFactor * 4f / 5f;
                            continue;
                        }
                        break;
                    }
                    else
                    {
                        // A steep axis repeats while its box is more than twice as high as the
                        // tallest label.
                        if (labelSize.Height / maxHeight > 2 && sizeFactor > 0.2)
                        {
                            sizeFactor = sizeFactor * 4f / 5f;
                            continue;
                        }
                        break;
                    }
                }
            }
            // When aaxo() holds the two overflows trade places. angle serves as the temporary
            // because it is not read again after the isFlat test.
            if (axis.aaxo())
            {
                angle = startOverflow;
                startOverflow = endOverflow;
                endOverflow = angle;
            }
        }
        else if (labelStyle.cbvi() == 0 || Math.Abs(labelStyle.cbvi()) == 90)
        {
            // Second pass, for cbvi() of 0 or ±90 when cbvp() is false. It is the same retry loop,
            // except that it never calls cbvj; it only raises aaww, and it measures every label
            // even with multi-level data.
            float sizeFactor = 0.55f;
            // Sample size and maxExtent are again computed once, before any retry.
            System.Drawing.Size sampleSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), labelStyle.omi());
            float maxExtent = MaxLabelExtent(canvas, axis, series);
            while (true)
            {
                maxWidth = 0;
                maxHeight = 0;
                startOverflow = 0;
                endOverflow = 0;
                if (isVertical)
                {
                    labelSize.Height = stepY * axis.aayd();
                    labelSize.Width = bounds.Width * sizeFactor;
                    if (axis.aaye())
                    {
                        if (Math.Abs(labelStyle.cbvi()) == 0)
                        {
                            if (labelSize.Height < sampleSize.Height && axis.aayd() < values.Count)
                            {
                                axis.aaww(axis.aayd() + 1);
                                continue;
                            }
                        }
                        else if (Math.Abs(labelStyle.cbvi()) == 90)
                        {
                            if (labelSize.Height < maxExtent && axis.aayd() < values.Count)
                            {
                                axis.aaww(axis.aayd() + 1);
                                continue;
                            }
                        }
                    }
                }
                else
                {
                    if (interval > axis.aayd())
                    {
                        if (isHorizontal)
                        {
                            labelSize.Width = (float)stepX * interval;
                            labelSize.Height = bounds.Height * sizeFactor;
                        }
                        else
                        {
                            if (isFlat)
                            {
                                labelSize.Width = (float)stepX * interval;
                                labelSize.Height = bounds.Height * sizeFactor;
                            }
                            else
                            {
                                labelSize.Width = bounds.Width * 0.5f;
                                labelSize.Height = (float)stepY * interval;
                            }
                        }
                    }
                    else
                    {
                        if (isHorizontal)
                        {
                            labelSize.Width = (float)stepX * axis.aayd();
                            labelSize.Height = bounds.Height * sizeFactor;
                        }
                        else
                        {
                            if (isFlat)
                            {
                                labelSize.Width = (float)stepX * axis.aayd();
                                labelSize.Height = bounds.Height * sizeFactor;
                            }
                            else
                            {
                                labelSize.Width = bounds.Width * 0.5f;
                                labelSize.Height = (float)stepY * axis.aayd();
                            }
                        }
                    }
                    // Unlike the first loop, value labels that do not fit at angle 0 skip
                    // positions here instead of turning to 90 degrees.
                    if (axis.aaye())
                    {
                        if (Math.Abs(labelStyle.cbvi()) == 0)
                        {
                            if (isHorizontal)
                            {
                                if (labelSize.Width == 0)
                                {
                                    axis.aaww(values.Count);
                                    labelSize.Width = bounds.Width * 0.5f;
                                }
                                else if (labelSize.Width < maxExtent && axis.aayd() < values.Count)
                                {
                                    // Category and value axes follow the same rule in this pass.
                                    axis.aaww(axis.aayd() + 1);
                                    continue;
                                }
                            }
                            else if (isFlat)
                            {
                                if (labelSize.Width < maxExtent && axis.aayd() < values.Count)
                                {
                                    axis.aaww(axis.aayd() + 1);
                                    continue;
                                }
                            }
                            else if (labelSize.Height < sampleSize.Height && axis.aayd() < values.Count)
                            {
                                // The steep case here also requires aayd() below the value count
                                // before growing.
                                axis.aaww(axis.aayd() + 1);
                                continue;
                            }
                        }
                        else if (Math.Abs(labelStyle.cbvi()) == 90)
                        {
                            // At 90 degrees all three axis shapes use the same test: the width
                            // must reach the sample height.
                            if (isHorizontal)
                            {
                                if (labelSize.Width < sampleSize.Height && axis.aayd() < values.Count)
                                {
                                    axis.aaww(axis.aayd() + 1);
                                    continue;
                                }
                            }
                            else if (isFlat)
                            {
                                if (labelSize.Width < sampleSize.Height && axis.aayd() < values.Count)
                                {
                                    axis.aaww(axis.aayd() + 1);
                                    continue;
                                }
                            }
                            else if (labelSize.Width < sampleSize.Height && axis.aayd() < values.Count)
                            {
                                axis.aaww(axis.aayd() + 1);
                                continue;
                            }
                        }
                    }
                }
                for (index = 0; index < values.Count; index += 1)
                {
                    if (index == 0)
                    {
                        // omg is set on the first label of each round, as in the first loop.
                        axis.bnup().omg(ExportHelper.CeilingToInt(sampleSize.Width * axis.bnup().cbvh() / zoom));
                    }
                    {
                        string text;
                        text = string.Empty;
                        text = FormatLabelText(axis, values[index]);
                        Size textSize;
                        if (isCategory & useCategoryItems)
                        {
                            if (isDateAxis & matchByValue)
                            {
                                StyleNode item;
                                var enumerator = categoryItems.GetEnumerator();
                                while (enumerator.MoveNext())
                                {
                                    item = (StyleNode)(enumerator.Current);
                                    int itemValue;
                                    if (AxisScaleHelper.TryConvertToInt(item.GetValue(), context.aded(), out itemValue))
                                    {
                                        if (itemValue == Convert.ToInt32(values[index]))
                                        {
                                            caption = item.GetCaption();
                                            captionVisible = item.GetVisible();
                                            text = CellRenderer.FormatValue(axis.bnuk().adex(), values[index], caption, captionVisible, context.aded());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                caption = index < categoryItems.Count ? ((StyleNode)(categoryItems[index])).GetCaption() : string.Empty;
                                captionVisible = index < categoryItems.Count ? ((StyleNode)(categoryItems[index])).GetVisible() : false;
                                text = CellRenderer.FormatValue(axis.bnuk().adex(), values[index], caption, captionVisible, context.aded());
                            }
                        }
                        textSize = new Size(0, 0);
                        // Labels are still widened by one per label here, even though every label
                        // is measured.
                        if ((hasMultiLevel && labelStyle.cbvi() == 0 && !isVertical))
                        {
                            labelSize.Width = labelSize.Width + 1;
                        }
                        textSize = TextMeasurer3.MeasureWrapped(canvas, text, labelStyle.cbvi(), labelStyle.omi(), labelSize, TextAlignment2.Center, TextAlignment2.Center, context.IsPaused());
                        if (textSize.Width > maxWidth)
                        {
                            maxWidth = textSize.Width;
                        }
                        if (textSize.Height > maxHeight)
                        {
                            maxHeight = textSize.Height;
                        }
                        if (index == 0)
                        {
                            if (isVertical)
                            {
                                startOverflow = textSize.Height / 2;
                            }
                            else
                            {
                                startOverflow = textSize.Width / 2;
                            }
                        }
                        if (index == values.Count - 1)
                        {
                            if (isVertical)
                            {
                                endOverflow = textSize.Height / 2;
                            }
                            else
                            {
                                endOverflow = textSize.Width / 2;
                            }
                        }
                    }
                }
                // As in the first loop, the round's maxima are stored before its shrink test.
                axis.aaux = maxHeight;
                axis.aauy = maxWidth;
                if (isVertical)
                {
                    if (labelSize.Height / maxHeight > 2 && sizeFactor > 0.2 && (labelSize.Width * 4f / 5f) > maxExtent)
                    {
                        sizeFactor = sizeFactor * 4f / 5f;
                        continue;
                    }
                    break;
                }
                else
                {
                    if (isHorizontal)
                    {
                        break;
                    }
                    else if (isFlat)
                    {
                        // The flat and steep shrink rules match the first loop's.
                        if (labelSize.Width / maxWidth > 2 && sizeFactor > 0.2)
                        {
                            sizeFactor = sizeFactor * 4f / 5f;
                            continue;
                        }
                        break;
                    }
                    else
                    {
                        if (labelSize.Height / maxHeight > 2 && sizeFactor > 0.2)
                        {
                            sizeFactor = sizeFactor * 4f / 5f;
                            continue;
                        }
                        break;
                    }
                }
            }
            if (axis.aaxo())
            {
                angle = startOverflow;
                startOverflow = endOverflow;
                endOverflow = angle;
            }
        }
        else
        {
            // Third pass, for any other cbvi(): one measuring pass with no retries. Each label's
            // box length is what remains of awkz() or awkx() after an offset from one end.
            // Overflow is judged label by label, not from the first and last labels alone.
            float sizeFactor = 0.5f;
            // step is one label position along the axis: stepY when vertical, stepX otherwise.
            step = 0f;
            if (isVertical)
            {
                step = stepY;
            }
            else
            {
                step = stepX;
            }
            Size sampleSize;
            sampleSize = new Size(0, 0);
            int reverseIndex;
            for (index = 0; index < values.Count; index += 1)
            {
                // reverseIndex counts from the other end, so index 0 pairs with values.Count - 1.
                reverseIndex = values.Count - 1 - index;
                if (isVertical)
                {
                    // aaxo() and the sign of cbvi() choose which end the room is counted from, and
                    // each flips the other. aaxo() with a positive cbvi() counts like no aaxo()
                    // with a negative one. Example: awkz() 400, step 50 and index 2 give 400 - 100
                    // - 25 = 275.
                    if (axis.aaxo())
                    {
                        if (labelStyle.cbvi() > 0)
                        {
                            labelSize.Width = bounds.Width * sizeFactor;
                            labelSize.Height = context.axnw().awkz() - index * step - step / 2f;
                        }
                        else
                        {
                            labelSize.Width = bounds.Width * sizeFactor;
                            labelSize.Height = context.axnw().awkz() - reverseIndex * step - step / 2f;
                        }
                    }
                    else
                    {
                        if (labelStyle.cbvi() > 0)
                        {
                            labelSize.Width = bounds.Width * sizeFactor;
                            labelSize.Height = context.axnw().awkz() - reverseIndex * step - step / 2f;
                        }
                        else
                        {
                            labelSize.Width = bounds.Width * sizeFactor;
                            labelSize.Height = context.axnw().awkz() - index * step - step / 2f;
                        }
                    }
                }
                else
                {
                    // Horizontal axes apply the same rule to awkx() and the box width.
                    if (axis.aaxo())
                    {
                        if (labelStyle.cbvi() > 0)
                        {
                            labelSize.Width = context.axnw().awkx() - index * step - step / 2f;
                            labelSize.Height = bounds.Height * sizeFactor;
                        }
                        else
                        {
                            labelSize.Width = context.axnw().awkx() - reverseIndex * step - step / 2f;
                            labelSize.Height = bounds.Height * sizeFactor;
                        }
                    }
                    else
                    {
                        if (labelStyle.cbvi() > 0)
                        {
                            labelSize.Width = context.axnw().awkx() - reverseIndex * step - step / 2f;
                            labelSize.Height = bounds.Height * sizeFactor;
                        }
                        else
                        {
                            labelSize.Width = context.axnw().awkx() - index * step - step / 2f;
                            labelSize.Height = bounds.Height * sizeFactor;
                        }
                    }
                }
                // The box never falls below sizeFactor of the bounds in either direction. This
                // also covers labels near the far end, where the remaining length is small or
                // negative. Example: bounds width 300 and sizeFactor 0.5 keep the width at least
                // 150.
                if (labelSize.Width < bounds.Width * sizeFactor)
                {
                    labelSize.Width = bounds.Width * sizeFactor;
                }
                if (labelSize.Height < bounds.Height * sizeFactor)
                {
                    labelSize.Height = bounds.Height * sizeFactor;
                }
                if (index == 0)
                {
                    // The sample text is measured on the first label only, then sets omg as in the
                    // loops.
                    sampleSize = TextMeasurer3.MeasureText(canvas, StringPool.Lookup(-187829861), labelStyle.omi());
                    axis.bnup().omg(ExportHelper.CeilingToInt(sampleSize.Width * axis.bnup().cbvh() / zoom));
                }
                {
                    string text;
                    text = string.Empty;
                    text = FormatLabelText(axis, values[index]);
                    Size textSize;
                    // Caption lookup matches the two loops: by value on date axes with
                    // matchByValue, otherwise by position.
                    if (isCategory & useCategoryItems)
                    {
                        if (isDateAxis & matchByValue)
                        {
                            StyleNode item;
                            var enumerator = categoryItems.GetEnumerator();
                            while (enumerator.MoveNext())
                            {
                                item = (StyleNode)(enumerator.Current);
                                int itemValue;
                                if (AxisScaleHelper.TryConvertToInt(item.GetValue(), context.aded(), out itemValue))
                                {
                                    if (itemValue == Convert.ToInt32(values[index]))
                                    {
                                        caption = item.GetCaption();
                                        captionVisible = item.GetVisible();
                                        text = CellRenderer.FormatValue(axis.bnuk().adex(), values[index], caption, captionVisible, context.aded());
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            caption = index < categoryItems.Count ? ((StyleNode)(categoryItems[index])).GetCaption() : string.Empty;
                            captionVisible = index < categoryItems.Count ? ((StyleNode)(categoryItems[index])).GetVisible() : false;
                            text = CellRenderer.FormatValue(axis.bnuk().adex(), values[index], caption, captionVisible, context.aded());
                        }
                    }
                    // Here the box passed to MeasureWrapped differs from label to label.
                    textSize = TextMeasurer3.MeasureWrapped(canvas, text, labelStyle.cbvi(), labelStyle.omi(), labelSize, TextAlignment2.Center, TextAlignment2.Center, context.IsPaused());
                    if (textSize.Width > maxWidth)
                    {
                        maxWidth = textSize.Width;
                    }
                    if (textSize.Height > maxHeight)
                    {
                        maxHeight = textSize.Height;
                    }
                    // extent is the running maximum along the axis (height when vertical), so each
                    // label is judged by the largest size seen so far, not only its own.
                    int extent;
                    extent = maxWidth;
                    if (isVertical)
                    {
                        extent = maxHeight;
                    }
                    float edgeOffset;
                    float overflow;
                    // aawv() selects the overflow rule, and values other than the four listed add
                    // no overflow. ccee and ccfa send a positive cbvi() to startOverflow, cdzz and
                    // ccdu a negative one, and aaxo() swaps which index sets the offset.
                    switch (axis.aawv())
                    {
                        case LabelPlacement.ccee:
                            if (axis.aaxo())
                            {
                                if (labelStyle.cbvi() > 0)
                                {
                                    // edgeOffset is the distance along the axis from the counted
                                    // end to this label's position, and any part of extent beyond
                                    // it overflows. Example: step 40 and reverseIndex 0 give 20,
                                    // so an extent of 70 overflows by 50.
                                    edgeOffset = reverseIndex * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > startOverflow)
                                        {
                                            // Only the largest overflow on each side is kept,
                                            // truncated to int.
                                            startOverflow = (int)overflow;
                                        }
                                    }
                                }
                                else
                                {
                                    // When cbvi() is not positive, the same measure feeds
                                    // endOverflow, counted from index.
                                    edgeOffset = index * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > endOverflow)
                                        {
                                            endOverflow = (int)overflow;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (labelStyle.cbvi() > 0)
                                {
                                    edgeOffset = index * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > startOverflow)
                                        {
                                            startOverflow = (int)overflow;
                                        }
                                    }
                                }
                                else
                                {
                                    edgeOffset = reverseIndex * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > endOverflow)
                                        {
                                            endOverflow = (int)overflow;
                                        }
                                    }
                                }
                            }
                            break;
                        // cdzz mirrors ccee with the sign test reversed: a negative cbvi() feeds
                        // startOverflow.
                        case LabelPlacement.cdzz:
                            if (axis.aaxo())
                            {
                                if (labelStyle.cbvi() < 0)
                                {
                                    edgeOffset = reverseIndex * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > startOverflow)
                                        {
                                            startOverflow = (int)overflow;
                                        }
                                    }
                                }
                                else
                                {
                                    edgeOffset = index * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > endOverflow)
                                        {
                                            endOverflow = (int)overflow;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (labelStyle.cbvi() < 0)
                                {
                                    edgeOffset = index * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > startOverflow)
                                        {
                                            startOverflow = (int)overflow;
                                        }
                                    }
                                }
                                else
                                {
                                    edgeOffset = reverseIndex * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > endOverflow)
                                        {
                                            endOverflow = (int)overflow;
                                        }
                                    }
                                }
                            }
                            break;
                        // ccfa follows exactly the ccee rules.
                        case LabelPlacement.ccfa:
                            if (axis.aaxo())
                            {
                                if (labelStyle.cbvi() > 0)
                                {
                                    edgeOffset = reverseIndex * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > startOverflow)
                                        {
                                            startOverflow = (int)overflow;
                                        }
                                    }
                                }
                                else
                                {
                                    edgeOffset = index * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > endOverflow)
                                        {
                                            endOverflow = (int)overflow;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (labelStyle.cbvi() > 0)
                                {
                                    edgeOffset = index * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > startOverflow)
                                        {
                                            startOverflow = (int)overflow;
                                        }
                                    }
                                }
                                else
                                {
                                    edgeOffset = reverseIndex * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > endOverflow)
                                        {
                                            endOverflow = (int)overflow;
                                        }
                                    }
                                }
                            }
                            break;
                        // ccdu follows exactly the cdzz rules.
                        case LabelPlacement.ccdu:
                            if (axis.aaxo())
                            {
                                if (labelStyle.cbvi() < 0)
                                {
                                    edgeOffset = reverseIndex * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > startOverflow)
                                        {
                                            startOverflow = (int)overflow;
                                        }
                                    }
                                }
                                else
                                {
                                    edgeOffset = index * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > endOverflow)
                                        {
                                            endOverflow = (int)overflow;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (labelStyle.cbvi() < 0)
                                {
                                    edgeOffset = index * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > startOverflow)
                                        {
                                            startOverflow = (int)overflow;
                                        }
                                    }
                                }
                                else
                                {
                                    edgeOffset = reverseIndex * step + step / 2f;
                                    if (extent > edgeOffset)
                                    {
                                        overflow = extent - edgeOffset;
                                        if (overflow > endOverflow)
                                        {
                                            endOverflow = (int)overflow;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            // The third pass stores its maxima once, after all labels. No overflow swap follows;
            // aaxo() acts through the index choice above instead.
            axis.aauy = maxWidth;
            axis.aaux = maxHeight;
        }
        // Extra category levels stack across the axis. Each level's size is added to the height of
        // a horizontal axis or the width of a vertical one, on top of the tick label size.
        if (isCategory && categoryLevels != null && categoryLevels.Length != 0 && categoryItems.Count > 0)
        {
            // aaww is reset to 1 whatever the loops above set it to.
            axis.aaww(1);
            int rotation = 0;
            if (isVertical)
            {
                // Level labels are measured at rotation 90 on a vertical axis and at 0 otherwise.
                rotation = 90;
            }
            for (int level = 0; level < categoryLevels.Length; level += 1)
            {
                ArrayList levelLabels;
                levelLabels = categoryLevels[level];
                if (isVertical)
                {
                    // Each level splits the full bounds evenly among its own labels. Example:
                    // bounds width 600 and a level of 3 labels give boxes 200 wide and half the
                    // bounds high.
                    labelSize.Height = (float)bounds.Height / (float)(levelLabels.Count);
                    labelSize.Width = bounds.Width * 0.5f;
                }
                else
                {
                    labelSize.Width = (float)bounds.Width / (float)(levelLabels.Count);
                    labelSize.Height = bounds.Height * 0.5f;
                }
                // MeasureLabelSet measures the whole level in that box; only its size across the
                // axis is added.
                System.Drawing.Size levelSize = MeasureLabelSet(canvas, levelLabels, rotation, labelStyle, labelSize);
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
        // aauv and aauw keep the totals including levels, while aauy and aaux still hold the tick
        // labels alone.
        axis.aauv = maxWidth;
        axis.aauw = maxHeight;
        // When ShouldShowLabel holds, both ends get half the total along the axis. Otherwise, when
        // ShouldRotateLabel holds, the measured start and end overflows are used. If neither
        // holds, aauz and aava keep their earlier values. Example: a horizontal maxWidth of 90
        // gives 45 at each end.
        if (ShouldShowLabel(axis, series))
        {
            if (isVertical)
            {
                axis.aauz = maxHeight / 2f;
            }
            else
            {
                axis.aauz = maxWidth / 2f;
            }
            axis.aava = axis.aauz;
        }
        else if (ShouldRotateLabel(axis, series))
        {
            axis.aauz = startOverflow;
            axis.aava = endOverflow;
        }
        // The returned size equals aauv and aauw.
        return new Size(maxWidth, maxHeight);
    }

    /// <summary>
    /// Returns the widest single text line over all axis values, measured in the omi() font without
    /// a box, or 0 when aaur is empty. Category axes (aaxf() == 0) use item captions by position
    /// when cbvg() with items or level data allows it, otherwise FormatLabelText. Unlike
    /// MeasureLabels2, it reads aaur directly and does no by-value date lookup.
    /// </summary>
    private static float MaxLabelExtent(Canvas canvas, Axis2 axis, ChartSeries3 series)
    {
        int index;
        ArrayList items, values;
        string text;
        ChartContext context = axis.bnuk();
        values = axis.aaur;
        bool useItems;
        useItems = false;
        items = context.axnq().azfl();
        System.Collections.ArrayList[] levels;
        levels = context.axnq().azfn();
        float maxExtent;
        maxExtent = 0f;
        LabelStyle2 labelStyle = axis.bnup();
        string caption = string.Empty;
        bool captionVisible = false;
        // This uses the same rule as useCategoryItems in MeasureLabels2, but without the
        // category-axis test, which is made per label below.
        if (labelStyle.cbvg())
        {
            if (items.Count > 0)
            {
                useItems = true;
            }
        }
        if (levels != null && levels.Length != 0 && items.Count > 0)
        {
            useItems = true;
        }
        for (index = 0; index < values.Count; index += 1)
        {
            text = string.Empty;
            // A non-category axis always uses FormatLabelText, whatever useItems says.
            if (((int)axis.aaxf()) == 0)
            {
                if (useItems)
                {
                    // Items pair with values by position; values past the item list get an empty,
                    // hidden caption.
                    caption = index < items.Count ? ((StyleNode)(items[index])).GetCaption() : string.Empty;
                    captionVisible = index < items.Count ? ((StyleNode)(items[index])).GetVisible() : false;
                    text = CellRenderer.FormatValue(axis.bnuk().adex(), values[index], caption, captionVisible, context.aded());
                }
                else
                {
                    text = FormatLabelText(axis, values[index]);
                }
            }
            else
            {
                text = FormatLabelText(axis, values[index]);
            }
            float width;
            // MeasureMaxLineWidth measures the text in the omi() font, and the largest result over
            // all values is kept.
            width = TextMeasurer3.MeasureMaxLineWidth(canvas, text, labelStyle.omi());
            if (width > maxExtent)
            {
                maxExtent = width;
            }
        }
        return maxExtent;
    }
}
