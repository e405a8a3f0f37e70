/*
 * Draws error bars for chart data points and computes their extents. DrawErrorBars turns each
 * point's origin and its plus and minus lengths into bar lines and end caps on the label's line
 * format, clipped to a plot rectangle. ComputeErrorRange gives the low and high values for one
 * data value from the label's value mode. Other helpers drop date-axis points outside fixed axis
 * bounds from every unfiltered series, resolve colors from the chart style, and compute the eight
 * corner points of a 3-D bar box.
 */
using System;
using System.Collections;
using System.Drawing;

internal struct ErrorBarRenderer
{
    internal static void DrawErrorBars(Canvas canvas, DataLabel label, ChartType2 chartType, Rectangle bounds)
    {
        // An empty plot rectangle or a missing label draws nothing.
        if (ExportHelper.IsEmptyRect(bounds))
        {
            return;
        }
        if (label == null)
        {
            return;
        }
        // Prepare runs before the points are read. Each PolarPoint here carries the origin in
        // Origin, the plus length in Radius and the minus length in Angle.
        label.Prepare();
        for (int i = 0; i < label.Points.Count; ++i)
        {
            PolarPoint point = (PolarPoint)label.Points[i];
            PointF origin = point.Origin;
            float plusLength = point.Radius;
            float minusLength = point.Angle;
            // Points with a NaN length or an empty origin, and labels in mode None, get no bar.
            if (!float.IsNaN(plusLength) &&
                !float.IsNaN(minusLength) &&
                !origin.IsEmpty &&
                label.GetMode() != LabelMode2.None)
            {
                int capSize = GetCapSize(label);
                bool vertical = label.IsVertical();
                // For chart types that AxisLabelLayout.IsSpecialKey accepts, bars are drawn
                // horizontally whatever the label says.
                if (AxisLabelLayout.IsSpecialKey(chartType))
                {
                    vertical = false;
                }
                float startX = origin.X;
                float startY = origin.Y;
                if (vertical)
                {
                    // A vertical bar is skipped when its X lies outside the rectangle, and its
                    // start Y is clamped into the rectangle.
                    if (!(startX < bounds.Left) && !(startX > bounds.Right))
                    {
                        if (startY < bounds.Top)
                        {
                            startY = bounds.Top;
                        }
                        if (startY > bounds.Bottom)
                        {
                            startY = bounds.Bottom;
                        }
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            float endX = origin.X;
                            // The minus bar runs toward smaller Y and the plus bar toward larger
                            // Y, with ends clamped to the rectangle. For example, origin Y 50 with
                            // minus length 20 and Top 40 gives end Y 30, which is clamped to 40.
                            float endY = origin.Y - minusLength;
                            if (endY < bounds.Top)
                            {
                                endY = bounds.Top;
                            }
                            if (endY > bounds.Bottom)
                            {
                                endY = bounds.Bottom;
                            }
                            // A zero length draws no bar line, but a cap can still be drawn.
                            if (minusLength != 0f)
                            {
                                label.GetLineFormat().AddLine(startX, startY, endX, endY);
                            }
                            // The cap test uses the unclamped end, so in the example above (end
                            // 30, Top 40) no cap is drawn. A cap spans capSize on each side of the
                            // bar.
                            if (label.HasEndCap() &&
                                origin.Y - minusLength >= bounds.Top &&
                                origin.Y - minusLength <= bounds.Bottom)
                            {
                                label.GetLineFormat().AddLine(origin.X - capSize, origin.Y - minusLength, origin.X + capSize, origin.Y - minusLength);
                            }
                        }
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        {
                            float endX = origin.X;
                            float endY = origin.Y + plusLength;
                            if (endY < bounds.Top)
                            {
                                endY = bounds.Top;
                            }
                            if (endY > bounds.Bottom)
                            {
                                endY = bounds.Bottom;
                            }
                            if (plusLength != 0f)
                            {
                                label.GetLineFormat().AddLine(startX, startY, endX, endY);
                            }
                            if (label.HasEndCap() &&
                                origin.Y + plusLength >= bounds.Top &&
                                origin.Y + plusLength <= bounds.Bottom)
                            {
                                label.GetLineFormat().AddLine(origin.X - capSize, origin.Y + plusLength, origin.X + capSize, origin.Y + plusLength);
                            }
                        }
                    }
                }
                else
                {
                    if (startX < bounds.Left)
                    {
                        startX = bounds.Left;
                    }
                    if (startX > bounds.Right)
                    {
                        startX = bounds.Right;
                    }
                    // A horizontal bar is skipped when its Y lies outside the rectangle; its start
                    // X is clamped before that test.
                    if (!(startY < bounds.Top) && !(startY > bounds.Bottom))
                    {
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Minus)
                        {
                            // Here the minus bar goes toward larger X and the plus bar toward
                            // smaller X. Caps are vertical lines at the unclamped ends, drawn only
                            // when those ends lie inside the rectangle.
                            float endX = origin.X + minusLength;
                            float endY = origin.Y;
                            if (endX < bounds.Left)
                            {
                                endX = bounds.Left;
                            }
                            if (endX > bounds.Right)
                            {
                                endX = bounds.Right;
                            }
                            if (minusLength != 0f)
                            {
                                label.GetLineFormat().AddLine(startX, startY, endX, endY);
                            }
                            if (label.HasEndCap() &&
                                origin.X + minusLength >= bounds.Left &&
                                origin.X + minusLength <= bounds.Right)
                            {
                                label.GetLineFormat().AddLine(origin.X + minusLength, origin.Y - capSize, origin.X + minusLength, origin.Y + capSize);
                            }
                        }
                        if (label.GetMode() == LabelMode2.Both || label.GetMode() == LabelMode2.Plus)
                        {
                            float endX = origin.X - plusLength;
                            float endY = origin.Y;
                            if (endX < bounds.Left)
                            {
                                endX = bounds.Left;
                            }
                            if (endX > bounds.Right)
                            {
                                endX = bounds.Right;
                            }
                            if (plusLength != 0f)
                            {
                                label.GetLineFormat().AddLine(startX, startY, endX, endY);
                            }
                            if (label.HasEndCap() &&
                                origin.X - plusLength >= bounds.Left &&
                                origin.X - plusLength <= bounds.Right)
                            {
                                label.GetLineFormat().AddLine(origin.X - plusLength, origin.Y - capSize, origin.X - plusLength, origin.Y + capSize);
                            }
                        }
                    }
                }
            }
        }
    }

    internal static void ComputeErrorRange(ValueAxis axis, DataLabel label, double value, int index, DataPointCollection points, int seriesIndex, ref double low, ref double high)
    {
        // On a linear axis, low and high are amounts measured from value, not end positions.
        if (!axis.IsLogScale())
        {
            switch (label.GetValueMode())
            {
                case ValueMode.Fixed:
                    low = label.GetAmount();
                    high = low;
                    return;
                // The percentage is taken of value; for example, amount 10 with value 250 gives 25
                // on both sides.
                case ValueMode.Percentage:
                    low = label.GetAmount() * value / 100.0;
                    high = low;
                    return;
                case ValueMode.Custom:
                    // Custom amounts come from the minus and plus lists at index; an index beyond
                    // the end of a list gives 0.
                    low = label.GetMinusValues().Count > index ? label.ToNumber(label.GetMinusValues()[index]) : 0.0;
                    high = label.GetPlusValues().Count > index ? label.ToNumber(label.GetPlusValues()[index]) : 0.0;
                    return;
                case ValueMode.StandardDeviation:
                    low = label.GetStandardDeviation(points, seriesIndex);
                    high = low;
                    return;
                // Any other mode leaves low and high as they were passed in.
                default:
                    return;
            }
        }
        // On a log axis the amounts are applied to the axis's log value of value, and low and high
        // come back converted as end values, not amounts.
        double scaled = axis.ToLogValue(value);
        switch (label.GetValueMode())
        {
            case ValueMode.Fixed:
                low = axis.FromLogValue(scaled - label.GetAmount());
                high = axis.FromLogValue(scaled + label.GetAmount());
                break;
            case ValueMode.Percentage:
                // The percentage is taken of the log value, not of value itself.
                double percentage = label.GetAmount() * scaled / 100.0;
                low = axis.FromLogValue(scaled - percentage);
                high = axis.FromLogValue(scaled + percentage);
                break;
            case ValueMode.Custom:
                double custom = label.GetMinusValues().Count > index ? label.ToNumber(label.GetMinusValues()[index]) : 0.0;
                low = axis.FromLogValue(scaled - custom);
                custom = label.GetPlusValues().Count > index ? label.ToNumber(label.GetPlusValues()[index]) : 0.0;
                high = axis.FromLogValue(scaled + custom);
                break;
            case ValueMode.StandardDeviation:
                double deviation = label.GetStandardDeviation(points, seriesIndex);
                low = axis.FromLogValue(scaled - deviation);
                high = axis.FromLogValue(scaled + deviation);
                break;
            // None leaves low and high as passed in, but the infinity checks below still run on
            // them.
            case ValueMode.None:
                break;
        }
        // An infinite converted end falls back to value itself.
        if (double.IsInfinity(low))
        {
            low = value;
        }
        if (double.IsInfinity(high))
        {
            high = value;
        }
    }

    private static int GetCapSize(DataLabel label)
    {
        // A width up to 2 gives 3. Up to 4 it gives width + 1 truncated, so 3.5 gives 4. Wider
        // lines give the width truncated, so 6.7 gives 6.
        if (label.GetLineFormat().GetWidth() <= 2.0)
        {
            return 3;
        }
        if (label.GetLineFormat().GetWidth() <= 4.0)
        {
            int size = (int)(label.GetLineFormat().GetWidth() + 1.0);
            return size;
        }
        return (int)label.GetLineFormat().GetWidth();
    }

    internal static void RemoveOutOfRangePoints(ValueAxis axis, ArrayList points, SeriesCollection series)
    {
        // Filtering happens only for a date axis with at least one fixed bound that
        // AxisLabelLayout.CanAutoLabel accepts, and only when there are points and series to edit.
        if (axis.GetAxisKind() != AxisKind3.Date)
        {
            return;
        }
        if (points.Count <= 0)
        {
            return;
        }
        if (series.Count <= 0)
        {
            return;
        }
        if (axis.IsMaxAuto() && axis.IsMinAuto())
        {
            return;
        }
        if (!AxisLabelLayout.CanAutoLabel(axis))
        {
            return;
        }
        for (int i = 0; i < points.Count; ++i)
        {
            int value;
            // The point's value is converted to an int by TryConvertToInt, using the axis
            // settings' IsDate1904 flag, and then compared with the fixed bounds.
            AxisLabelLayout.TryConvertToInt(((DataPoint)points[i]).GetValue(), axis.GetSettings().IsDate1904(), out value);
            if (!axis.IsMaxAuto() && value > axis.GetMax())
            {
                // A point above a fixed maximum or below a fixed minimum is removed from every
                // unfiltered series at the same index and from points. i then steps back so the
                // next point, now at i, is not skipped.
                RemovePointAt(series, i);
                points.RemoveAt(i);
                --i;
            }
            if (!axis.IsMinAuto() && value < axis.GetMin())
            {
                RemovePointAt(series, i);
                points.RemoveAt(i);
                --i;
            }
        }
    }

    [ToggleAttribute(true)]
    private static void RemovePointAt(SeriesCollection series, int index)
    {
        for (int i = 0; i < series.Count; ++i)
        {
            Series current = series.GetAt(i);
            if (!current.IsFiltered())
            {
                DataPointCollection collection = current.GetPoints();
                // A point is removed only when index lies within the series.
                if (collection.Count > index)
                {
                    collection.RemoveAt(index);
                }
            }
        }
    }

    internal static Color ResolveSeriesColor(ChartArea area, ErrorBarBrush brush)
    {
        // Without a chart item, or for a brush kind not listed below, the result is Color.Empty.
        if (area.HasChartItem())
        {
            ChartItem item = area.GetChartItem();
            Workbook workbook = area.GetChartItem().GetParent().GetWorkbook();
            StyleEntry entry;
            // The brush kind picks which chart style entry supplies the color; a null style entry
            // also gives Color.Empty.
            switch (brush.GetKind())
            {
                case CellKind4.Text:
                    entry = area.GetChartItem().GetChartStyle().GetTextEntry().GetStyleEntry();
                    return entry == null ? Color.Empty : entry.Format.ColorInfo.ToColor(workbook, item);
                case CellKind4.Line:
                    entry = area.GetChartItem().GetChartStyle().GetLineEntry().GetStyleEntry();
                    return entry == null ? Color.Empty : entry.Format.ColorInfo.ToColor(workbook, item);
                case CellKind4.Shape:
                    entry = area.GetChartItem().GetChartStyle().GetShapeEntry().GetStyleEntry();
                    return entry == null ? Color.Empty : entry.Format.ColorInfo.ToColor(workbook, item);
                case CellKind4.Fill:
                    entry = area.GetChartItem().GetChartStyle().GetFillEntry().GetStyleEntry();
                    return entry == null ? Color.Empty : entry.Format.ColorInfo.ToColor(workbook, item);
                case CellKind4.Effect:
                    entry = area.GetChartItem().GetChartStyle().GetEffectEntry().GetStyleEntry();
                    return entry == null ? Color.Empty : entry.Format.ColorInfo.ToColor(workbook, item);
                case CellKind4.Outline:
                    entry = area.GetChartItem().GetChartStyle().GetOutlineEntry().GetStyleEntry();
                    return entry == null ? Color.Empty : entry.Format.ColorInfo.ToColor(workbook, item);
                default:
                    break;
            }
        }
        return Color.Empty;
    }

    internal static Color ResolveColorFromStyle(ChartArea area, StyleEntry entry)
    {
        // A null entry gives Color.Empty. Otherwise the color is resolved against the chart item
        // and its parent's workbook.
        if (entry == null)
        {
            return Color.Empty;
        }
        ChartItem item = area.GetChartItem();
        Workbook workbook = area.GetChartItem().GetParent().GetWorkbook();
        return entry.Format.ColorInfo.ToColor(workbook, item);
    }

    internal static PointF[] ComputeBarCorners(ChartArea area)
    {
        // depthX and depthY are the bar depth scaled by the sine of the rotation (taken mod 180)
        // and of the elevation, both converted from degrees to radians.
        float depthX = area.GetBarGeometry().GetDepth() *
            (float)Math.Sin(area.GetRotation() % 180 * 3.141592653589793 / 180.0);
        float depthY = area.GetBarGeometry().GetDepth() *
            (float)Math.Sin(area.GetElevation() * 3.141592653589793 / 180.0);
        PointF[] corners = new PointF[8];
        ExportHelper.ClearPoints(corners);
        float centerX = area.GetBarGeometry().GetCenterX();
        float centerY = area.GetBarGeometry().GetCenterY();
        PointF point = new PointF(centerX, centerY);
        // Corners 0 to 3 form the base. For rotation under 180, corners 2 and 3 sit depthX to the
        // right of 1 and 0, otherwise to the left, and the whole footprint is centered on centerX.
        // For example, width 40, depth 10 and rotation 30 give depthX 5, so with centerX 100 the X
        // values are 77.5, 117.5, 122.5 and 82.5; rotation 210 gives 82.5, 122.5, 117.5 and 77.5.
        if (area.GetRotation() < 180)
        {
            corners[0].X = point.X - (area.GetBarGeometry().GetWidth() + depthX) / 2f;
            corners[1].X = corners[0].X + area.GetBarGeometry().GetWidth();
            corners[2].X = corners[1].X + depthX;
            corners[3].X = corners[0].X + depthX;
        }
        else
        {
            corners[0].X = point.X - (area.GetBarGeometry().GetWidth() - depthX) / 2f;
            corners[1].X = corners[0].X + area.GetBarGeometry().GetWidth();
            corners[2].X = corners[1].X - depthX;
            corners[3].X = corners[0].X - depthX;
        }
        // Corners 0 and 1 lie depthY/2 below the center in Y, and corners 2 and 3 lie depthY above
        // them.
        corners[0].Y = point.Y + depthY / 2f;
        corners[1].Y = corners[0].Y;
        corners[2].Y = corners[1].Y - depthY;
        corners[3].Y = corners[2].Y;
        // Corners 4 to 7 repeat corners 0 to 3, moved up in Y by the bar height.
        corners[4].X = corners[0].X;
        corners[5].X = corners[1].X;
        corners[6].X = corners[2].X;
        corners[7].X = corners[3].X;
        corners[4].Y = corners[0].Y - (float)area.GetBarGeometry().GetHeight();
        corners[5].Y = corners[1].Y - (float)area.GetBarGeometry().GetHeight();
        corners[6].Y = corners[2].Y - (float)area.GetBarGeometry().GetHeight();
        corners[7].Y = corners[3].Y - (float)area.GetBarGeometry().GetHeight();
        return corners;
    }
}
