/*
 * Draws bubble-chart points and widens axis scales so that bubbles fit inside the plot.
 * BuildSeriesPoints maps each point's GetScale value to X and its GetOpacity value to Y inside
 * plotRect, and positions the point's error bars. It then draws a bubble whose radius comes from
 * GetOffset, set against the largest such value over all bubble series (GetMaxBubbleValue) and one
 * eighth of the plot's shorter side (GetSizeUnit). It returns an entry for each drawn point.
 * LayoutAxisScale is called on its own: it extends automatic axis bounds by major units when
 * padded data reaches an edge, rebuilds tick lists that grow past 11 entries, and then remeasures
 * the axis labels.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal struct SeriesChartPainter
{
    internal static ArrayList BuildSeriesPoints(Canvas canvas, Series series, Rectangle plotRect, float baseY,
        double baseValue, int pointCount, bool measureOnly)
    {
        // The GraphicsState from lpx is handed back to canvas.lpn just before returning, which
        // undoes the canvas settings applied on the next three lines.
        GraphicsState state = canvas.lpx();
        canvas.lpz();
        canvas.lpn(SmoothingMode.AntiAlias, true);
        canvas.lpr(plotRect);
        ChartArea area = series.kmm();
        ValueAxis xAxis;
        ValueAxis yAxis;
        // Series in the Primary group use the adcl/addo axes of the area, and all other series use
        // adcn/addq.
        if (series.kpa() == AxisGroup.Primary)
        {
            xAxis = area.adcl();
            yAxis = area.addo();
        }
        else
        {
            xAxis = area.adcn();
            yAxis = area.addq();
        }
        SeriesCollection seriesCollection = area.addj();
        // When the axis's aaxl is true, the bounds and baseValue pass through aaxq before the
        // pixel scaling below, while the point values read later do not.
        double minY = yAxis.aaxl() ? yAxis.aaxq(yAxis.aaya()) : yAxis.aaya();
        double maxY = yAxis.aaxl() ? yAxis.aaxq(yAxis.aaxw()) : yAxis.aaxw();
        baseValue = yAxis.aaxl() ? yAxis.aaxq(baseValue) : baseValue;
        double minX = xAxis.aaxl() ? xAxis.aaxq(xAxis.aaya()) : xAxis.aaya();
        double maxX = xAxis.aaxl() ? xAxis.aaxq(xAxis.aaxw()) : xAxis.aaxw();
        var result = new ArrayList();
        // Pixels per X unit, for example 400 px across a 0..10 range gives 40.
        double scaleX = plotRect.Width / (maxX - minX);
        // The maximum is taken over every bubble series in the area, so bubbles in different
        // series share one size scale.
        double maxBubbleValue = GetMaxBubbleValue(seriesCollection, minY, maxY, minX, maxX);
        int seriesIndex = series.kpe();
        DataPointCollection dataPoints = series.knl();
        for (var i = 0; i < pointCount; i++)
        {
            ShapeNode3 point = dataPoints.aqjd(i);
            // Null or GetIsReadOnly points are always skipped, and GetIsReadOnly2 points are
            // skipped unless only measuring.
            if (point == null || point.GetIsReadOnly() || !(!point.GetIsReadOnly2() || measureOnly))
            {
                continue;
            }
            // With scaleX 40, minX 0 and a value of 2.5, the offset is 100 px. It is counted from
            // the left edge, or from the right edge when the X axis's aaxo is true.
            double posX = (float) scaleX * (point.GetScale() - minX);
            if (xAxis.aaxo())
            {
                posX = plotRect.X + plotRect.Width - posX;
            }
            else
            {
                posX = plotRect.X + posX;
            }
            double posY = baseY;
            double yValue = point.GetOpacity();
            // Pixel height above baseValue, for example value 30, base 0, range 0..100 and a 200
            // px plot give 60.
            double height = (yValue - baseValue) / (maxY - minY) * plotRect.Height;
            DataLabel xErrorBar = series.kmr();
            var anchor = new PointF((float) posX, baseY);
            double plusValue = 0.0;
            double minusValue = 0.0;
            float plusLength = 0f;
            float minusLength = 0f;
            // For the X error bar, Fixed uses rwd in both directions, and Percentage takes rwd
            // percent of the point's X value. Custom reads entry i of the rwf (plus) and rwg
            // (minus) lists and uses 0 when a list is too short.
            if (xErrorBar != null)
            {
                switch (xErrorBar.rwh())
                {
                    case ValueMode.Fixed:
                        plusValue = xErrorBar.rwd();
                        minusValue = plusValue;
                        break;
                    case ValueMode.Percentage:
                        plusValue = xErrorBar.rwd() * point.GetScale() / 100.0;
                        minusValue = plusValue;
                        break;
                    case ValueMode.Custom:
                        plusValue = xErrorBar.rwf().Count > i ? xErrorBar.rvz(xErrorBar.rwf()[i]) : 0.0;
                        minusValue = xErrorBar.rwg().Count > i ? xErrorBar.rvz(xErrorBar.rwg()[i]) : 0.0;
                        break;
                }
                // The X error amounts are converted to pixels with the same units-per-width ratio
                // used for the point position.
                plusLength = (float) (plusValue / (maxX - minX) * plotRect.Width);
                minusLength = (float) (minusValue / (maxX - minX) * plotRect.Width);
                // The anchor moves to the point's Y pixel only inside this branch. Without an X
                // error bar it keeps baseY, and the Y error bar below receives that same anchor.
                if (!yAxis.aaxo())
                {
                    anchor.Y -= (float) height;
                }
                else
                {
                    anchor.Y += (float) height;
                }
                xErrorBar.rvz(anchor, plusLength, minusLength);
            }
            DataLabel yErrorBar = series.kmp();
            // These are reset so that a Y error bar failing the condition below is still
            // positioned, but with zero lengths.
            plusValue = 0.0;
            minusValue = 0.0;
            plusLength = 0f;
            minusLength = 0f;
            // The Y bar gets lengths only when its rwe mode is not None and the point is not
            // GetIsEnabled, or when only measuring.
            if (yErrorBar != null && yErrorBar.rwe() != LabelMode2.None && (!point.GetIsEnabled() || measureOnly))
            {
                ErrorBarRenderer.ComputeErrorRange(yAxis, yErrorBar, yValue, i, series.knl(), pointCount,
                    ref plusValue, ref minusValue);
                // When aaxl is false the lengths scale linearly. Otherwise each length is the
                // difference between the point's own scaled length and the scaled value returned
                // by ComputeErrorRange.
                if (!yAxis.aaxl())
                {
                    plusLength = (float) plusValue / (float) (maxY - minY) * plotRect.Height;
                    minusLength = (float) minusValue / (float) (maxY - minY) * plotRect.Height;
                }
                else
                {
                    float valueLength = (float) yValue / (float) (maxY - minY) * plotRect.Height;
                    plusLength = valueLength - (float) plusValue / (float) (maxY - minY) * plotRect.Height;
                    minusLength = (float) minusValue / (float) (maxY - minY) * plotRect.Height - valueLength;
                }
            }
            if (yErrorBar != null)
            {
                yErrorBar.rvz(anchor, plusLength, minusLength);
            }
            // In measure-only mode, error bars are positioned but no bubble is drawn and nothing
            // is added, so the returned list is empty.
            if (!measureOnly)
            {
                if (!yAxis.aaxo())
                {
                    posY -= height;
                }
                else
                {
                    posY += height;
                }
                var center = new PointF((float) posX, (float) posY);
                float diameter = 0f;
                bool drawn = false;
                // Only points inside both axis ranges are drawn. Out-of-range points still get an
                // entry when area.adeu() is true, with a diameter of 0.
                if (point.GetOpacity() <= maxY && point.GetOpacity() >= minY && point.GetScale() <= maxX &&
                    point.GetScale() >= minX)
                {
                    drawn = DrawBubble(canvas, center, series, point, maxBubbleValue,
                        (int) GetSizeUnit(plotRect.Size), ref diameter);
                }
                if (drawn || area.adeu())
                {
                    // Entry layout: series index, point index, bubble center, X axis. The drawn
                    // diameter (0 if not drawn) is stored on the point as Scale2.
                    var item = new object[4];
                    item[0] = seriesIndex;
                    item[1] = i;
                    item[2] = center;
                    item[3] = xAxis;
                    point.Scale2 = diameter;
                    result.Add(item);
                }
            }
        }
        // This restore must stay after the loop so that every drawn bubble uses the settings
        // applied at the start.
        canvas.lpn(state);
        return result;
    }

    private static bool DrawBubble(Canvas canvas, PointF center, Series series, ShapeNode3 point,
        double maxBubbleValue, int sizeUnit, ref float diameter)
    {
        // The bubble size comes from GetOffset. Zero is never drawn, and a negative value is drawn
        // as its absolute value only when kot is true.
        double value = point.GetOffset();
        if (value == 0.0)
        {
            return false;
        }
        if (series.kot())
        {
            value = Math.Abs(value);
        }
        else if (value < 0.0)
        {
            return false;
        }
        var factor = 0.0;
        double radius;
        // In Area mode the radius works out to sizeUnit·sqrt(value/max), so bubble area is
        // proportional to the value: sizeUnit 50, max 100, value 25 gives radius 25. Otherwise the
        // radius is value·sizeUnit/max, which gives 12.5 for the same numbers. Either way the
        // largest bubble has radius sizeUnit.
        if (series.kov() == ScaleKind.Area)
        {
            factor = 3.1415926535897931*Math.Pow(sizeUnit, 2.0)/maxBubbleValue;
            radius = Math.Sqrt(value*factor/3.1415926535897931);
        }
        else
        {
            factor = 2*sizeUnit/maxBubbleValue;
            radius = value*factor/2.0;
        }
        // koq is a percentage: 100 leaves the radius unchanged and 50 halves it.
        radius *= (double) (series.koq()/100f);
        // The square is centered on the point, and its side is the diameter rounded up by
        // CeilingToInt, so the reported diameter is a whole number.
        var bounds = new RectangleF(center.X - (float) radius, center.Y - (float) radius,
            (float) ExportHelper.CeilingToInt((double) (2f*(float) radius)),
            (float) ExportHelper.CeilingToInt((double) (2f*(float) radius)));
        // SetBounds receives the center and the radius, not a top-left corner and a size.
        point.SetBounds(new RectangleF(center.X, center.Y, (float) radius, (float) radius));
        var path = new GraphicsPath();
        path.AddEllipse(bounds);
        if (point.GetFrame().bcgp() != FillStyle4.None)
        {
            // A negative-valued bubble, which only gets here when kot is true, is filled with
            // white through canvas.lpn when the fill style is Automatic or Solid. Every other
            // style goes through the frame's asub with the path.
            if (point.GetOffset() < 0.0 &&
                (point.GetFrame().bcgp() == FillStyle4.Automatic || point.GetFrame().bcgp() == FillStyle4.Solid))
            {
                using (var whiteBrush = new SolidBrush(Color.White))
                {
                    canvas.lpn(whiteBrush, bounds);
                }
            }
            else
            {
                point.GetFrame().asub(path);
            }
        }
        // cbll receives the path for every fill style, including None, before the path is
        // disposed.
        point.GetTextFrame().cbll(path);
        path.Dispose();
        diameter = bounds.Width;
        return true;
    }

    private static double GetMaxBubbleValue(SeriesCollection seriesCollection, double minY, double maxY,
        double minX, double maxX)
    {
        // Starts at 0, so if no qualifying point has a positive value the result stays 0. Every
        // non-read-only point is counted, not just the first pointCount.
        double maxValue = 0.0;
        for (var i = 0; i < seriesCollection.Count; i++)
        {
            var series = seriesCollection.aeyn(i);
            // Only Bubble and Bubble3D series contribute, so other chart types in the collection
            // do not affect bubble sizes.
            if (series.knr() != ChartType2.Bubble3D && series.knr() != ChartType2.Bubble)
            {
                continue;
            }
            var dataPoints = series.knl();
            for (var j = 0; j < dataPoints.Count; j++)
            {
                var point = dataPoints.aqjd(j);
                if (point != null && !point.GetIsReadOnly())
                {
                    var value = point.GetOffset();
                    if (series.kot())
                    {
                        value = Math.Abs(value);
                    }
                    if (maxValue < value)
                    {
                        maxValue = value;
                    }
                }
            }
        }
        return maxValue;
    }

    internal static float GetSizeUnit(Size size)
    {
        return GetMinSideUnit(new SizeF(size.Width, size.Height));
    }

    internal static float GetMinSideUnit(SizeF size)
    {
        // One eighth of the shorter side, for example a 400×240 plot gives 30.
        return (size.Width > size.Height ? size.Height : size.Width)/8f;
    }

    internal static void LayoutAxisScale(bool padXAxis, Canvas canvas, SeriesCollection seriesCollection,
        Rectangle plotRect, int pointCount, bool autoXMajor, bool autoXMinor, bool autoXMax, bool autoXMin,
        bool autoYMajor, bool autoYMinor, bool autoYMax, bool autoYMin)
    {
        // Only the primary axes of the first series' area are adjusted, and that series' koq also
        // sets the bubble scale for all series.
        var xAxis = seriesCollection.aeyn(0).kmm().adcl();
        var yAxis = seriesCollection.aeyn(0).kmm().addo();
        var yMin = yAxis.aaya();
        var yMax = yAxis.aaxw();
        var yMajor = yAxis.aaxu();
        var xMin = xAxis.aaya();
        var xMax = xAxis.aaxw();
        var xMajor = xAxis.aaxu();
        // The data ranges start at half the axis span, and ComputeValueRanges replaces them once
        // any point qualifies.
        var dataMaxX = (xMax - xMin)/2.0;
        var dataMinX = dataMaxX;
        var dataMaxY = (yMax - yMin)/2.0;
        var dataMinY = dataMaxY;
        ComputeValueRanges(seriesCollection, pointCount, ref dataMaxX, ref dataMinX, ref dataMaxY, ref dataMinY);
        double bubbleSize = GetSizeUnit(plotRect.Size);
        var sizeScale = seriesCollection.aeyn(0).koq()/100f;
        bubbleSize *= sizeScale;
        // The bubble size in pixels converted to axis units, for example 30 px on a 300 px wide
        // plot with range 0..100 gives 10.
        var xPad = bubbleSize*(xMax - xMin)/plotRect.Width;
        var yPad = bubbleSize*(yMax - yMin)/plotRect.Height;
        // The Y bounds are adjusted only when the axis's aaxl is false.
        if (!yAxis.aaxl())
        {
            var yTicks = yAxis.aaur;
            var yChanged = false;
            // Ticks run from the maximum first to the minimum last, so a new minimum is appended
            // and a new maximum is inserted at index 0. The padding is recomputed because the
            // range has grown.
            if (autoYMin && dataMinY - yPad <= yMin)
            {
                yMin = ExportHelper.SubtractPrecise(yMin, yMajor);
                yTicks.Add(yMin);
                yPad = bubbleSize*(yMax - yMin)/plotRect.Height;
                yChanged = true;
            }
            if (autoYMax && dataMaxY + yPad >= yMax)
            {
                yMax = ExportHelper.AddPrecise(yMax, yMajor);
                yTicks.Insert(0, yMax);
                yPad = bubbleSize*(yMax - yMin)/plotRect.Height;
                yChanged = true;
            }
            // When there are more than 11 ticks and the padded data lies within 35% of a major
            // unit of the outer ticks (3.5 for major 10), the major unit doubles and the ticks are
            // rebuilt.
            if (autoYMajor && yAxis.aaur.Count > 11)
            {
                var margin = yMajor*0.35;
                if (dataMinY - yPad - (double) yTicks[yTicks.Count - 1] < margin
                    || (double) yTicks[0] - (dataMaxY + yPad) < margin)
                {
                    yChanged = true;
                    yMajor *= 2.0;
                    var firstTick = (double) yTicks[0];
                    var lastTick = (double) yTicks[yTicks.Count - 1];
                    var step = yMajor;
                    var decimals = ExportHelper.CountSignificantDecimals(step);
                    yTicks.Clear();
                    // Direction 1 steps down from the first tick and 2 steps up from the last tick
                    // before reversing. Direction 3 builds outward from zero so that zero stays on
                    // a tick, upward and reversed, then downward from -step.
                    var direction = GetTickDirection(autoYMax, autoYMin, firstTick, lastTick);
                    if (direction == 1)
                    {
                        for (var tick = firstTick;
                            tick > lastTick || ExportHelper.SubtractPrecise(lastTick, tick) < step;
                            tick -= step)
                        {
                            tick = ExportHelper.RoundToSignificant(tick, decimals);
                            yTicks.Add(tick);
                        }
                    }
                    else if (direction == 2)
                    {
                        for (var tick = lastTick;
                            tick <= firstTick || ExportHelper.SubtractPrecise(tick, firstTick) < step;
                            tick += step)
                        {
                            tick = ExportHelper.RoundToSignificant(tick, decimals);
                            yTicks.Add(tick);
                        }
                        yTicks.Reverse();
                    }
                    else
                    {
                        var tick = 0.0;
                        while (tick <= firstTick || ExportHelper.SubtractPrecise(tick, firstTick) < step)
                        {
                            tick = ExportHelper.RoundToSignificant(tick, decimals);
                            yTicks.Add(tick);
                            tick += step;
                        }
                        yTicks.Reverse();
                        tick = -step;
                        while (tick > lastTick || ExportHelper.SubtractPrecise(lastTick, tick) < step)
                        {
                            tick = ExportHelper.RoundToSignificant(tick, decimals);
                            yTicks.Add(tick);
                            tick -= step;
                        }
                    }
                }
            }
            // New bounds and units are written only when at least two ticks exist. The maximum
            // comes from the first tick, the minimum from the last, and the minor unit is a fifth
            // of the major. Labels are remeasured whenever anything changed.
            if (yChanged)
            {
                if (yTicks.Count >= 2)
                {
                    if (autoYMax)
                    {
                        yAxis.aawy((double) yTicks[0]);
                    }
                    if (autoYMin)
                    {
                        yAxis.aaxb((double) yTicks[yTicks.Count - 1]);
                    }
                    if (autoYMajor)
                    {
                        yAxis.aawx(yMajor);
                    }
                    if (autoYMinor)
                    {
                        yAxis.aawz(yMajor/5.0);
                    }
                }
                AxisGridPainter.MeasureAxisLabels(canvas, yAxis, seriesCollection.aeyn(0), false);
            }
        }
        if (!xAxis.aaxl())
        {
            var xTicks = xAxis.aaur;
            var xChanged = false;
            if (autoXMin && dataMinX - xPad <= xMin)
            {
                xMin = ExportHelper.SubtractPrecise(xMin, xMajor);
                xTicks.Add(xMin);
                xPad = bubbleSize*(xMax - xMin)/plotRect.Width;
                xChanged = true;
            }
            if (autoXMax && dataMaxX + xPad >= xMax)
            {
                xMax = ExportHelper.AddPrecise(xMax, xMajor);
                xTicks.Insert(0, xMax);
                xPad = bubbleSize*(xMax - xMin)/plotRect.Width;
                xChanged = true;
            }
            // When padXAxis is set, one more major unit is added on a side if the padded data span
            // divided by the distance from that bound to the far padded data edge exceeds the
            // threshold.
            if (padXAxis)
            {
                if (autoXMin)
                {
                    var decimals = ExportHelper.CountSignificantDecimals(xMajor);
                    if ((dataMinX - xPad - (dataMaxX + xPad))/(xMin - (dataMaxX + xPad)) > 0.95238095238095233)
                    {
                        var newMin = ExportHelper.RoundToSignificant(xMin - xMajor, decimals);
                        xTicks.Add(newMin);
                        xMin = newMin;
                        xPad = bubbleSize*(xMax - xMin)/plotRect.Width;
                        xChanged = true;
                    }
                }
                if (autoXMax)
                {
                    var decimals = ExportHelper.CountSignificantDecimals(xMajor);
                    if ((dataMaxX + xPad - (dataMinX - xPad))/(xMax - (dataMinX - xPad)) > 0.95238095238095233)
                    {
                        var newMax = ExportHelper.RoundToSignificant(xMax + xMajor, decimals);
                        xTicks.Insert(0, newMax);
                        xMax = newMax;
                        xPad = bubbleSize*(xMax - xMin)/plotRect.Width;
                        xChanged = true;
                    }
                }
            }
            // Unlike the Y axis, the X ticks are rebuilt whenever there are more than 11, with no
            // margin test.
            if (autoXMajor && xTicks.Count > 11)
            {
                xChanged = true;
                xMajor *= 2.0;
                var firstTick = (double) xTicks[0];
                var lastTick = (double) xTicks[xTicks.Count - 1];
                var step = xMajor;
                var decimals = ExportHelper.CountSignificantDecimals(step);
                xTicks.Clear();
                var direction = GetTickDirection(autoXMax, autoXMin, firstTick, lastTick);
                if (direction == 1)
                {
                    for (var tick = firstTick;
                        tick > lastTick || ExportHelper.SubtractPrecise(lastTick, tick) < step;
                        tick -= step)
                    {
                        tick = ExportHelper.RoundToSignificant(tick, decimals);
                        xTicks.Add(tick);
                    }
                }
                else if (direction == 2)
                {
                    for (var tick = lastTick;
                        tick <= firstTick || ExportHelper.SubtractPrecise(tick, firstTick) < step;
                        tick += step)
                    {
                        tick = ExportHelper.RoundToSignificant(tick, decimals);
                        xTicks.Add(tick);
                    }
                    xTicks.Reverse();
                }
                else
                {
                    var tick = 0.0;
                    while (tick <= firstTick || ExportHelper.SubtractPrecise(tick, firstTick) < step)
                    {
                        tick = ExportHelper.RoundToSignificant(tick, decimals);
                        xTicks.Add(tick);
                        tick += step;
                    }
                    xTicks.Reverse();
                    tick = -step;
                    while (tick > lastTick || ExportHelper.SubtractPrecise(lastTick, tick) < step)
                    {
                        tick = ExportHelper.RoundToSignificant(tick, decimals);
                        xTicks.Add(tick);
                        tick -= step;
                    }
                }
            }
            // Same apply rule as for Y, but the labels are measured through MeasureLabels with the
            // plot rectangle and pointCount.
            if (xChanged)
            {
                if (xTicks.Count >= 2)
                {
                    if (autoXMax)
                    {
                        xAxis.aawy((double) xTicks[0]);
                    }
                    if (autoXMin)
                    {
                        xAxis.aaxb((double) xTicks[xTicks.Count - 1]);
                    }
                    if (autoXMajor)
                    {
                        xAxis.aawx(xMajor);
                    }
                    if (autoXMinor)
                    {
                        xAxis.aawz(xMajor/5.0);
                    }
                }
                AxisGridPainter.MeasureLabels(canvas, xAxis, plotRect, plotRect, pointCount, false,
                    seriesCollection.aeyn(0));
            }
        }
    }

    /// <summary>
    /// Returns 1 when only the minimum is automatic and 2 when the maximum is not automatic
    /// otherwise. When both are automatic it returns 3, unless the first tick is 0 (gives 2) or the
    /// last tick is 0 (gives 1, which wins if both are 0). For example, both automatic with ticks
    /// 50..0 gives 1.
    /// </summary>
    private static int GetTickDirection(bool autoMax, bool autoMin, double firstTick, double lastTick)
    {
        var result = 2;
        if (autoMax && autoMin)
        {
            result = 3;
            if (firstTick == 0.0)
            {
                result = 2;
            }
            if (lastTick == 0.0)
            {
                result = 1;
            }
        }
        else if (!autoMax && autoMin)
        {
            result = 1;
        }
        else
        {
            result = 2;
        }
        return result;
    }

    /// <summary>
    /// X extremes come from points that are not GetIsReadOnly2, and Y extremes from points that are
    /// not GetIsReadOnly. The first qualifying point overwrites the seeded values, and only the
    /// first pointCount points of each series are read.
    /// </summary>
    private static void ComputeValueRanges(SeriesCollection seriesCollection, int pointCount, ref double maxX,
        ref double minX, ref double maxY, ref double minY)
    {
        var hasX = false;
        var hasY = false;
        for (var i = 0; i < seriesCollection.Count; i++)
        {
            var dataPoints = seriesCollection.aeyn(i).knl();
            for (var j = 0; j < pointCount; j++)
            {
                var point = dataPoints.aqjd(j);
                if (point != null && !point.GetIsReadOnly2())
                {
                    if (!hasX)
                    {
                        maxX = point.GetScale();
                        minX = maxX;
                        hasX = true;
                    }
                    else
                    {
                        if (point.GetScale() > maxX)
                        {
                            maxX = point.GetScale();
                        }
                        if (point.GetScale() < minX)
                        {
                            minX = point.GetScale();
                        }
                    }
                }
                if (point != null && !point.GetIsReadOnly())
                {
                    if (!hasY)
                    {
                        maxY = point.GetOpacity();
                        minY = maxY;
                        hasY = true;
                    }
                    else
                    {
                        if (point.GetOpacity() > maxY)
                        {
                            maxY = point.GetOpacity();
                        }
                        if (point.GetOpacity() < minY)
                        {
                            minY = point.GetOpacity();
                        }
                    }
                }
            }
        }
    }
}
