/*
 * Emits chart grid lines, polygon rings and axis tick marks for a ValueAxis inside a given pixel
 * rectangle. DrawGridLines handles category, date-scaled and value axes, and has a separate pass
 * for minor lines when axis.aaxl() is true. DrawPolarGrid draws concentric rings with one vertex
 * per spoke. DrawTickMarks, DrawValueGridLines and DrawVerticalTicks draw the axis line first and
 * then place ticks along it; date-scaled axes (AxisKind3.TimeScale) go to the two private date
 * walkers instead. Each internal entry point returns at once for an empty rectangle. Every segment
 * is passed as end points to cbll on the object returned by bxrx(), bxry() or bxrv(), and the
 * rectangle edges are the origin of all offsets.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;

internal partial struct AxisGridPainter
{
    /// <summary>
    /// Fraction of the major unit below which DrawValueGridLines treats two neighbouring tick
    /// values as too close and skips one. With a major unit of 10 the cutoff is a gap under 9.8,
    /// which still lets exactly spaced values through despite small floating error.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static double MinTickSpacingRatio = 0.98;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static double Epsilon = 1E-10;

    /// <summary>
    /// Pixel slack the date walkers allow when testing whether an accumulated float position is
    /// still inside the rectangle, so a tick that lands a hair past the far edge through rounding
    /// is still drawn.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static float PositionTolerance = 0.01f;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static float LowScaleFactor = 1.9f;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static float HighScaleFactor = 2.2f;

    /// <summary>
    /// Draws the major lines through bxrx() and then the minor lines through bxry() across rect.
    /// Each line is placed at an offset of unitLength times the distance from the axis minimum,
    /// measured from one rectangle edge. The edge depends on isRotated, on whether the axis is a
    /// category kind, and on axis.aaxo().
    /// </summary>
    internal static void DrawGridLines(Canvas canvas, ValueAxis axis, Rectangle rect, bool isRotated, Series series)
    {
        if (ExportHelper.IsEmptyRect(rect))
        {
            return;
        }

        // With both line sets disabled there is nothing to compute, so the scale work below is
        // skipped.
        if (!axis.bxrx().aedk() && !axis.bxry().aedk())
        {
            return;
        }

        // length is the pixel extent along the axis. Category axes run across the width and value
        // axes up the height unless isRotated, which swaps the two.
        int length = 0;
        if (isRotated)
        {
            if (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory)
            {
                length = rect.Height;
            }
            else
            {
                length = rect.Width;
            }
        }
        else if (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory)
        {
            length = rect.Width;
        }
        else
        {
            length = rect.Height;
        }

        // Date stepping applies only to a time-scale category axis. It is turned off again when
        // series.kpr() is true, and that same flag also sends category axes to the plain numeric
        // path below.
        bool useDates = axis.aaxh() == AxisKind3.TimeScale && (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory);
        if (series.kpr())
        {
            useDates = false;
        }

        // When axis.aaxl() is true, the maximum and major unit pass through aaxq so they are in
        // the same space as the minimum computed below.
        double maxValue = (axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw());
        double majorUnit = (axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu());

        double unitLength;
        double minValue;
        // A category axis is split into equal slots. count is the number of slots, and unitLength
        // is the pixel width of one slot.
        if (!series.kpr() && (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory))
        {
            double categoryMax = (int)axis.aaxw();
            minValue = (int)axis.aaya();
            int count;
            if (useDates)
            {
                if (axis.bxru().adcl().aaxb() || axis.bxru().addc())
                {
                    // Here count includes both end categories, and maxValue moves one step on so
                    // the major loop also reaches the far edge. For example, if DiffUnits from 1
                    // to 5 gives 4, count is 5 and a length of 500 gives 100 per unit.
                    count = DiffUnits(axis.aaxg(), (int)categoryMax, (int)minValue, axis.bxru().aded()) + 1;
                    maxValue = AddUnits(axis.aaxg(), axis.aaxv(), 1, (int)maxValue, axis.bxru().aded());
                }
                else
                {
                    count = DiffUnits(axis.aaxg(), (int)categoryMax, (int)minValue, axis.bxru().aded());
                    // A single category would give a zero count and a division by zero below, so
                    // the count is floored at 1.
                    if (count == 0)
                    {
                        count = 1;
                    }
                }
            }
            else if (axis.bxru().adcl().aaxb() || axis.bxru().addc())
            {
                // For example, categories 1 to 5 on a length of 500 give count 5 and unitLength
                // 100. maxValue becomes 6, so lines fall at offsets 0, 100 and so on up to 500.
                // The other branch gives count 4 and unitLength 125, and lines still span 0 to
                // 500.
                count = (int)categoryMax - (int)minValue + 1;
                maxValue++;
            }
            else
            {
                count = (int)categoryMax - (int)minValue;
                if (count == 0)
                {
                    count = 1;
                }
            }

            unitLength = (double)length / (double)count;
        }
        else
        {
            double rangeMax = (axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw());
            minValue = (axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya());
            // On a value axis, unitLength is pixels per value unit. For example, a range of 0 to
            // 100 over 400 pixels gives 4, so the value 25 sits 100 pixels from the start edge.
            unitLength = length / (rangeMax - minValue);
        }

        if (axis.bxrx().aedk() && majorUnit > 0.0)
        {
            double value = minValue;
            // The loop works on rounded copies of value and maxValue, using a decimal count
            // ExportHelper derives from majorUnit. The loop test and the edge checks compare these
            // rounded values, while offsets still use the unrounded value.
            int decimals = ExportHelper.CountSignificantDecimals(majorUnit);
            double rounded = ExportHelper.RoundToSignificant(value, decimals);
            maxValue = ExportHelper.RoundToSignificant(maxValue, decimals);
            int step = 1;
            while (rounded <= maxValue)
            {
                double offset;
                if (useDates)
                {
                    // Date positions come from whole base units counted from minValue, so
                    // intervals of uneven length still land on the right pixel.
                    int units = DiffUnits(axis.aaxg(), (int)value, (int)minValue, axis.bxru().aded());
                    offset = unitLength * units;
                }
                else
                {
                    offset = unitLength * (value - minValue);
                }

                // When axis.bxru().addl().auwx().aedl() is true, lines that coincide with the axis
                // minimum or maximum are left out, so only interior lines are drawn.
                if (!axis.bxru().addl().auwx().aedl() || (rounded != minValue && rounded != maxValue))
                {
                    // Category axes on a rotated chart, and value axes on an unrotated one, give
                    // horizontal lines measured from the bottom edge, or from the top edge when
                    // aaxo() is true. The other two cases give vertical lines measured from the
                    // left edge, or from the right edge when aaxo() is true.
                    if (isRotated)
                    {
                        if (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory)
                        {
                            if (axis.aaxo())
                            {
                                axis.bxrx().cbll((float)rect.X, (float)(rect.Y + offset), (float)rect.Right, (float)(rect.Y + offset));
                            }
                            else
                            {
                                axis.bxrx().cbll((float)rect.X, (float)(rect.Bottom - offset), (float)rect.Right, (float)(rect.Bottom - offset));
                            }
                        }
                        else if (axis.aaxo())
                        {
                            axis.bxrx().cbll((float)(rect.Right - offset), (float)rect.Y, (float)(rect.Right - offset), (float)rect.Bottom);
                        }
                        else
                        {
                            axis.bxrx().cbll((float)(rect.X + offset), (float)rect.Y, (float)(rect.X + offset), (float)rect.Bottom);
                        }
                    }
                    else if (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory)
                    {
                        if (axis.aaxo())
                        {
                            axis.bxrx().cbll((float)(rect.Right - offset), (float)rect.Y, (float)(rect.Right - offset), (float)rect.Bottom);
                        }
                        else
                        {
                            axis.bxrx().cbll((float)(rect.X + offset), (float)rect.Y, (float)(rect.X + offset), (float)rect.Bottom);
                        }
                    }
                    else if (axis.aaxo())
                    {
                        axis.bxrx().cbll((float)rect.X, (float)(rect.Y + offset), (float)rect.Right, (float)(rect.Y + offset));
                    }
                    else
                    {
                        axis.bxrx().cbll((float)rect.X, (float)(rect.Bottom - offset), (float)rect.Right, (float)(rect.Bottom - offset));
                    }
                }

                if (useDates)
                {
                    // A date step moves value by (int)majorUnit units through AddUnits. The steps
                    // are therefore calendar-aware rather than a fixed numeric increment.
                    value = AddUnits(axis.aaxg(), axis.aaxv(), (int)majorUnit, (int)value, axis.bxru().aded());
                    rounded = ExportHelper.RoundToSignificant(value, decimals);
                }
                else if (!series.kpr() && (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory))
                {
                    // Numeric category steps are scaled by aayf(). With majorUnit 1 and aayf() 2,
                    // lines fall on every second category.
                    value += majorUnit * (double)axis.aayf();
                    rounded = ExportHelper.RoundToSignificant(value, decimals);
                }
                else
                {
                    // value is recomputed from minValue as step times majorUnit instead of being
                    // added to each pass, so floating error does not build up over many lines. For
                    // example, the third line at a unit of 0.1 is the single product 0 + 3 × 0.1.
                    value = minValue + (double)step * majorUnit;
                    rounded = ExportHelper.RoundToSignificant(value, decimals);
                }
                step++;
            }
        }

        // The linear minor pass below applies only when aaxl() is false. The else branch handles
        // the aaxl() case by subdividing each adjacent pair of aaur values.
        if (!axis.aaxl())
        {
            double minorUnit = axis.aaxy();
            if (axis.bxry().aedk() && minorUnit > 0.0)
            {
                int majorUnits = 0;
                // majorUnits is the number of base units in one major step from minValue, so a
                // minor position whose unit count divides evenly by it lies under a major line.
                if (useDates)
                {
                    int nextMajor = AddUnits(axis.aaxg(), axis.aaxv(), (int)majorUnit, (int)minValue, axis.bxru().aded());
                    majorUnits = DiffUnits(axis.aaxg(), nextMajor, (int)minValue, axis.bxru().aded());
                }

                double value = minValue;
                while (value <= maxValue)
                {
                    bool onMajorLine = false;
                    double offset;
                    if (useDates)
                    {
                        int units = DiffUnits(axis.aaxg(), (int)value, (int)minValue, axis.bxru().aded());
                        offset = unitLength * units;
                        // The majorUnits != 0 guard avoids an integer modulo by zero. The flag is
                        // set only when major lines are enabled; if they are off, every minor
                        // position is drawn.
                        if (majorUnits != 0 && units % majorUnits == 0 && axis.bxrx().aedk())
                        {
                            onMajorLine = true;
                        }
                    }
                    else
                    {
                        offset = unitLength * (value - minValue);
                        // For example, with minimum 0, major 10 and minor 2, the value 10 gives 10
                        // % 10 == 0 and is skipped as a major line, while the value 4 is drawn.
                        // The exact comparison relies on SubtractPrecise producing a clean
                        // difference.
                        if (ExportHelper.SubtractPrecise(value, minValue) % majorUnit == 0.0 && axis.bxrx().aedk())
                        {
                            onMajorLine = true;
                        }
                    }

                    if (!axis.bxru().addl().auwx().aedl() || (value != minValue && value != maxValue))
                    {
                        // Minor lines are not drawn where a major line already sits. Apart from
                        // that, the geometry is the same as the major pass.
                        if (!onMajorLine)
                        {
                            if (isRotated)
                            {
                                if (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory)
                                {
                                    if (axis.aaxo())
                                    {
                                        axis.bxry().cbll((float)rect.X, (float)(rect.Y + offset), (float)rect.Right, (float)(rect.Y + offset));
                                    }
                                    else
                                    {
                                        axis.bxry().cbll((float)rect.X, (float)(rect.Bottom - offset), (float)rect.Right, (float)(rect.Bottom - offset));
                                    }
                                }
                                else if (axis.aaxo())
                                {
                                    axis.bxry().cbll((float)(rect.Right - offset), (float)rect.Y, (float)(rect.Right - offset), (float)rect.Bottom);
                                }
                                else
                                {
                                    axis.bxry().cbll((float)(rect.X + offset), (float)rect.Y, (float)(rect.X + offset), (float)rect.Bottom);
                                }
                            }
                            else if (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory)
                            {
                                if (axis.aaxo())
                                {
                                    axis.bxry().cbll((float)(rect.Right - offset), (float)rect.Y, (float)(rect.Right - offset), (float)rect.Bottom);
                                }
                                else
                                {
                                    axis.bxry().cbll((float)(rect.X + offset), (float)rect.Y, (float)(rect.X + offset), (float)rect.Bottom);
                                }
                            }
                            else if (axis.aaxo())
                            {
                                axis.bxry().cbll((float)rect.X, (float)(rect.Y + offset), (float)rect.Right, (float)(rect.Y + offset));
                            }
                            else
                            {
                                axis.bxry().cbll((float)rect.X, (float)(rect.Bottom - offset), (float)rect.Right, (float)(rect.Bottom - offset));
                            }
                        }
                    }

                    if (useDates)
                    {
                        value = AddUnits(axis.aaxg(), axis.aaxz(), (int)minorUnit, (int)value, axis.bxru().aded());
                    }
                    else if (!series.kpr() && (axis.aaxf() == AxisKind.Category || axis.aaxf() == AxisKind.SecondaryCategory))
                    {
                        value += minorUnit * axis.aayf();
                    }
                    else
                    {
                        // The numeric minor step uses AddPrecise and is not re-rounded, unlike the
                        // major loop.
                        value = ExportHelper.AddPrecise(value, minorUnit);
                    }
                }
                return;
            }
        }
        else if (axis.bxry().aedk())
        {
            if (!axis.aaxo())
            {
                // Each adjacent pair of aaur values bounds one interval. The interval is filled
                // with evenly spaced minor lines from minorStep up to just below upperBound,
                // keeping only those above lowerBound. This branch walks the pairs from the last
                // one down and measures from the left or bottom edge.
                for (int i = axis.aaur.Count - 2; i >= 0; i--)
                {
                    int drawnCount = 0;
                    double nextValue = Convert.ToDouble(axis.aaur[i + 1]);
                    double lowerBound = axis.aaxp(nextValue);
                    double currentValue = Convert.ToDouble(axis.aaur[i]);
                    double upperBound = axis.aaxp(currentValue);
                    // For example, with lowerBound 100, upperBound 1000 and aaxm() 10, minorStep
                    // is 100. The candidates are 100 to 900, because the loop stops below 950.
                    // Only values above 140 pass, so eight lines are drawn at 200 through 900.
                    double minorStep = upperBound / axis.aaxm();
                    // ratio is the whole-number ratio of the interval bounds. It flags a first
                    // interval that spans less than a factor of 9.
                    int ratio = (int)(upperBound / lowerBound);
                    for (double value = minorStep; value < upperBound - minorStep * 0.5; value += minorStep)
                    {
                        if (value > lowerBound + minorStep * 0.4)
                        {
                            // aaxq(value) is mapped linearly from the range between aayp() and
                            // aayo() onto length. For example, with aayp() 0, aayo() 3 and a
                            // length of 300, an aaxq result of 2 gives an offset of 200.
                            double offset = (axis.aaxq(value) - axis.aayp()) * length / (axis.aayo() - axis.aayp());
                            if (isRotated || axis.aawx())
                            {
                                float position = (float)(rect.X + offset);
                                drawnCount++;
                                // In a narrow first interval only every third vertical line is
                                // drawn, which thins the lines there. drawnCount counts candidate
                                // lines, not lines actually drawn.
                                if (i == 0 && ratio < 9)
                                {
                                    if (drawnCount % 3 == 0)
                                    {
                                        axis.bxry().cbll(position, (float)rect.Y, position, (float)rect.Bottom);
                                    }
                                }
                                else
                                {
                                    axis.bxry().cbll(position, (float)rect.Y, position, (float)rect.Bottom);
                                }
                            }
                            else
                            {
                                // When neither isRotated nor aawx() is true, the lines are
                                // horizontal and are measured up from the bottom edge.
                                float position = (float)(rect.Bottom - offset);
                                axis.bxry().cbll((float)rect.X, position, (float)rect.Right, position);
                            }
                        }
                    }
                }
                return;
            }
            // When aaxo() is true, the same subdivision runs over the pairs in forward order.
            // Offsets are then measured from the right edge, or down from the top edge.
            for (int k = 0; k < axis.aaur.Count - 1; k++)
            {
                int drawnCount = 0;
                double nextValue = Convert.ToDouble(axis.aaur[k + 1]);
                double lowerBound = axis.aaxp(nextValue);
                double currentValue = Convert.ToDouble(axis.aaur[k]);
                double upperBound = axis.aaxp(currentValue);
                double minorStep = upperBound / axis.aaxm();
                int ratio = (int)(upperBound / lowerBound);
                for (double value = minorStep; value < upperBound - minorStep * 0.5; value += minorStep)
                {
                    if (value > lowerBound + minorStep * 0.4)
                    {
                        double offset = (axis.aaxq(value) - axis.aayp()) * length / (axis.aayo() - axis.aayp());
                        if (isRotated || axis.aawx())
                        {
                            float position = (float)(rect.Right - offset);
                            drawnCount++;
                            if (k == 0 && ratio < 9)
                            {
                                if (drawnCount % 3 == 0)
                                {
                                    axis.bxry().cbll(position, (float)rect.Y, position, (float)rect.Bottom);
                                }
                            }
                            else
                            {
                                axis.bxry().cbll(position, (float)rect.Y, position, (float)rect.Bottom);
                            }
                        }
                        else
                        {
                            float position = (float)(rect.Y + offset);
                            axis.bxry().cbll((float)rect.X, position, (float)rect.Right, position);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws concentric rings as closed polygons with spokeCount vertices centred in rect. Major
    /// rings use bxrx() and minor rings use bxry(). Rings are spaced in proportion to their value's
    /// distance from the minimum. Ring spacing comes from the chart area's fields when
    /// axis.bxru().adbb is set and this axis is the one addo() returns; otherwise it comes from
    /// aayo(), aayp(), aaym() and aayn().
    /// </summary>
    internal static void DrawPolarGrid(Canvas canvas, ValueAxis axis, Rectangle rect, int spokeCount)
    {
        if (ExportHelper.IsEmptyRect(rect))
        {
            return;
        }

        // 6.2831853071795862 is a full turn in radians, so the vertices are evenly spaced. For
        // example, five spokes give a step of 72 degrees.
        double angleStep = 6.2831853071795862 / (double)spokeCount;
        double centerX = rect.X + rect.Width / 2d;
        double centerY = rect.Y + rect.Height / 2d;
        // The radius is taken from the width alone, so the rings fit a square rectangle.
        double radius = (double)rect.Width / 2.0;
        if (axis.bxru().adbb)
        {
            if (axis == axis.bxru().addo())
            {
                double radialMax = (axis.aaxl() ? axis.aaxq(axis.aavc) : axis.aavc);
                double radialMin = (axis.aaxl() ? axis.aaxq(axis.aavd) : axis.aavd);
                double radialMajor = (axis.aaxl() ? axis.aaxq(axis.aave) : axis.aave);
                double radialMinor = (axis.aaxl() ? axis.aaxq(axis.aavf) : axis.aavf);
                if (radialMajor > 0.0)
                {
                    // Rings start one step above the minimum; the minimum itself has radius zero
                    // and is not drawn. AddPrecise keeps the repeated step from drifting past
                    // radialMax.
                    for (double value = radialMin + radialMajor; value <= radialMax; value = ExportHelper.AddPrecise(value, radialMajor))
                    {
                        double distance = Math.Abs(value - radialMin);
                        // For example, with a radius of 100, minimum 0, maximum 50 and major 10,
                        // the rings have radii 20, 40, 60, 80 and 100.
                        double ringRadius = radius * distance / (radialMax - radialMin);
                        // The first vertex is straight up, at pi over 2. Because y is subtracted,
                        // decreasing the angle moves the vertices clockwise on screen.
                        double angle = 1.5707963267948966;
                        PointF previous = PointF.Empty;
                        for (int i = 0; i < spokeCount; i++)
                        {
                            if (axis.bxrx().aedk())
                            {
                                double pointX = centerX + ringRadius * Math.Cos(angle);
                                double pointY = centerY - ringRadius * Math.Sin(angle);
                                PointF point = new PointF((float)pointX, (float)pointY);
                                // previous is seeded with the vertex at angle plus angleStep,
                                // which is the last vertex the loop visits, one full turn away.
                                // The first segment therefore closes the polygon, and spokeCount
                                // segments complete the ring.
                                if (i == 0)
                                {
                                    double startX = centerX + ringRadius * Math.Cos(angle + angleStep);
                                    double startY = centerY - ringRadius * Math.Sin(angle + angleStep);
                                    previous = new PointF((float)startX, (float)startY);
                                }
                                // A segment shorter than one pixel in both x and y is skipped, and
                                // previous stays put. Near-zero rings therefore produce nothing,
                                // and a very short edge is merged into the next one.
                                if (Math.Abs(point.X - previous.X) > 1f || Math.Abs(point.Y - previous.Y) > 1f)
                                {
                                    axis.bxrx().cbll(point, previous);
                                    previous = point;
                                }
                            }

                            angle -= angleStep;
                        }
                    }
                }
                // With a minor step of zero or less the minor rings are skipped. This branch ends
                // the method either way, so the general branch below is not also drawn.
                if (radialMinor <= 0.0)
                {
                    return;
                }

                for (double value = radialMin + radialMinor; value <= radialMax; value = ExportHelper.AddPrecise(value, radialMinor))
                {
                    double distance = Math.Abs(value - radialMin);
                    double ringRadius = radius * distance / (radialMax - radialMin);
                    double angle = 1.5707963267948966;
                    PointF previous = PointF.Empty;
                    for (int i = 0; i < spokeCount; i++)
                    {
                        if (axis.bxry().aedk())
                        {
                            double pointX = centerX + ringRadius * Math.Cos(angle);
                            double pointY = centerY - ringRadius * Math.Sin(angle);
                            PointF point = new PointF((float)pointX, (float)pointY);
                            if (i == 0)
                            {
                                double startX = centerX + ringRadius * Math.Cos(angle + angleStep);
                                double startY = centerY - ringRadius * Math.Sin(angle + angleStep);
                                previous = new PointF((float)startX, (float)startY);
                            }
                            if (Math.Abs(point.X - previous.X) > 1f || Math.Abs(point.Y - previous.Y) > 1f)
                            {
                                axis.bxry().cbll(point, previous);
                                previous = point;
                            }
                        }

                        angle -= angleStep;
                    }
                }
                return;
            }
        }

        double maxValue = axis.aayo();
        double minValue = axis.aayp();
        double majorUnit = axis.aaym();
        double minorUnit = axis.aayn();
        if (majorUnit > 0.0)
        {
            double value = minValue + majorUnit;
            PointF origin = new PointF((float)centerX, (float)centerY);
            // moved records whether any major vertex lies more than one pixel to the side of
            // origin. It is used only to finish the single-spoke case.
            bool moved = false;
            while (value <= maxValue)
            {
                double distance = Math.Abs(value - minValue);
                double ringRadius = radius * distance / (maxValue - minValue);
                double angle = 1.5707963267948966;
                PointF previous = PointF.Empty;
                for (int i = 0; i < spokeCount; i++)
                {
                    if (axis.bxrx().aedk())
                    {
                        double pointX = centerX + ringRadius * Math.Cos(angle);
                        double pointY = centerY - ringRadius * Math.Sin(angle);
                        PointF point = new PointF((float)pointX, (float)pointY);
                        if (i == 0)
                        {
                            double startX = centerX + ringRadius * Math.Cos(angle + angleStep);
                            double startY = centerY - ringRadius * Math.Sin(angle + angleStep);
                            previous = new PointF((float)startX, (float)startY);
                        }
                        if (Math.Abs(point.X - origin.X) > 1f)
                        {
                            moved = true;
                        }
                        if (Math.Abs(point.X - previous.X) > 1f || Math.Abs(point.Y - previous.Y) > 1f)
                        {
                            axis.bxrx().cbll(point, previous);
                            previous = point;
                        }
                        else if (spokeCount == 1)
                        {
                            axis.bxrx().cbll(point, origin);
                            origin = new PointF((float)pointX, (float)pointY);
                        }
                    }

                    angle -= angleStep;
                }
                value = ExportHelper.AddPrecise(value, majorUnit);
            }
            // If the single spoke never moved sideways, a line is drawn from the centre, mirrored
            // across it. For example, if the last origin ended 80 pixels above the centre, the
            // line runs 80 pixels below it.
            if (!moved && spokeCount == 1)
            {
                double endY = centerY + (centerY - origin.Y);
                axis.bxrx().cbll(new PointF((float)centerX, (float)centerY), new PointF((float)centerX, (float)endY));
            }
        }
        if (minorUnit <= 0.0)
        {
            return;
        }

        // Minor rings use the same polygon construction with bxry(). Unlike the major pass, there
        // is no single-spoke handling here.
        for (double value = minValue + minorUnit; value <= maxValue; value = ExportHelper.AddPrecise(value, minorUnit))
        {
            double distance = Math.Abs(value - minValue);
            double ringRadius = radius * distance / (maxValue - minValue);
            double angle = 1.5707963267948966;
            PointF previous = PointF.Empty;
            for (int i = 0; i < spokeCount; i++)
            {
                if (axis.bxry().aedk())
                {
                    double pointX = centerX + ringRadius * Math.Cos(angle);
                    double pointY = centerY - ringRadius * Math.Sin(angle);
                    PointF point = new PointF((float)pointX, (float)pointY);
                    if (i == 0)
                    {
                        double startX = centerX + ringRadius * Math.Cos(angle + angleStep);
                        double startY = centerY - ringRadius * Math.Sin(angle + angleStep);
                        previous = new PointF((float)startX, (float)startY);
                    }
                    if (Math.Abs(point.X - previous.X) > 1f || Math.Abs(point.Y - previous.Y) > 1f)
                    {
                        axis.bxry().cbll(point, previous);
                        previous = point;
                    }
                }

                angle -= angleStep;
            }
        }
    }

    /// <summary>
    /// Draws a horizontal category axis line at axisY and places ticks at category boundaries.
    /// Date-scaled axes go to DrawCategoryGridLines. Each category gets a slot of width step. A
    /// major tick marks every aayf()-th boundary, and a mid tick (through DrawTickMarksAlt) sits
    /// half a group back toward the start.
    /// </summary>
    internal static void DrawTickMarks(Canvas canvas, ValueAxis axis, bool tickFlag, float axisY, Rectangle rect, int categoryCount)
    {
        if (ExportHelper.IsEmptyRect(rect))
        {
            return;
        }

        if (axis.aaxh() == AxisKind3.TimeScale)
        {
            DrawCategoryGridLines(canvas, axis, tickFlag, axisY, rect);
            return;
        }

        axis.bxrv().cbll((float)rect.X, axisY, (float)rect.Right, axisY);

        ChartArea chartArea = axis.bxru();
        float divisions = 0f;
        int count = categoryCount;
        // When aavg is true, the number of positions comes from (int)aaxw() instead of the
        // categoryCount argument.
        if (axis.aavg)
        {
            count = (int)axis.aaxw();
        }
        // Divisions equal count when aaxb() or addc() is true. Otherwise they are count minus 1,
        // floored at 1, plus half a slot when bxro is true.
        if (axis.aaxb() || chartArea.addc())
        {
            divisions = count;
        }
        else
        {
            divisions = count - 1;
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (axis.bxro)
            {
                divisions += 0.5f;
            }
        }

        // For example, a width of 400 with five categories and no aaxb() gives 4 divisions and a
        // step of 100. Ticks then fall at X+100 through X+500, and the last one is dropped by the
        // bounds check. With aaxb() the step is 80 and ticks fall at 80 through 400.
        double step = (double)rect.Width / (double)divisions;
        // -1 is a starting sentinel for the last drawn positions, so the first real tick normally
        // passes the spacing test.
        float lastTick = -1f;
        float lastMid = -1f;

        for (int i = 0; i < count; i++)
        {
            float tickX;
            // Ticks advance from the left edge, or from the right edge leftward when aaxo() is
            // true. Index i marks the far boundary of slot i.
            if (!axis.aaxo())
            {
                tickX = (float)(rect.X + (i + 1) * step);
            }
            else
            {
                tickX = (float)(rect.X + rect.Width - (i + 1) * step);
            }

            // The first pass also draws a tick on the start edge itself. Its mid tick is drawn
            // only if that position falls strictly inside the rectangle.
            if (i == 0)
            {
                float startX;
                if (!axis.aaxo())
                {
                    startX = rect.X;
                }
                else
                {
                    startX = rect.Right;
                }
                DrawTickMarks(canvas, axis, tickFlag, startX, axisY, rect);

                float midX = startX;
                if (!axis.aaxo())
                {
                    midX = midX - (float)(step * (double)axis.aayf() / 2.0);
                }
                else
                {
                    midX = midX + (float)(step * (double)axis.aayf() / 2.0);
                }

                if (midX > rect.X && midX < rect.X + rect.Width)
                {
                    DrawTickMarksAlt(canvas, axis, tickFlag, midX, axisY, rect);
                }
            }
            // For example, with aayf() 2, step 100 and five categories, ticks fall at X+200 and
            // X+400, with mid ticks at X+100 and X+300.
            if ((i + 1) % axis.aayf() == 0)
            {
                if (tickX >= rect.X && tickX <= rect.X + rect.Width)
                {
                    // A tick closer than half of bxrv().cblo() pixels to the previous one is
                    // skipped, so ticks that land almost on top of each other are not drawn twice.
                    if (Math.Abs(lastTick - tickX) > (float)axis.bxrv().cblo() / 2f)
                    {
                        DrawTickMarks(canvas, axis, tickFlag, tickX, axisY, rect);
                        lastTick = tickX;
                    }
                }
                float midX = tickX;
                if (!axis.aaxo())
                {
                    midX = midX - (float)(step * (double)axis.aayf() / 2.0);
                }
                else
                {
                    midX = midX + (float)(step * (double)axis.aayf() / 2.0);
                }

                if (midX > rect.X && midX < rect.X + rect.Width && Math.Abs(lastMid - midX) > (float)axis.bxrv().cblo() / 2f)
                {
                    DrawTickMarksAlt(canvas, axis, tickFlag, midX, axisY, rect);
                    lastMid = midX;
                }
            }
        }
    }

    /// <summary>
    /// Draws a horizontal time-scale axis line, then walks the dates twice. The first walk puts a
    /// major tick at the end of each major interval listed in aaur. The second steps from the
    /// minimum date by the minor step and draws alt ticks where no major tick falls. It stops once
    /// the position leaves the rectangle.
    /// </summary>
    private static void DrawCategoryGridLines(Canvas canvas, ValueAxis axis, bool tickFlag, float axisY, Rectangle rect)
    {
        ArrayList values = axis.aaur;
        ChartArea chartArea = axis.bxru();
        axis.bxrv().cbll((float)rect.X, axisY, (float)rect.Right, axisY);
        float divisions = 0f;
        int maxDate = (int)axis.aaxw();
        int minDate = (int)axis.aaya();
        DateUnit baseUnit = axis.aaxg();
        // Divisions are counted in base date units between the minimum and maximum. The counting
        // rules are the same as the numeric DrawTickMarks path: plus one when aaxb() or addc() is
        // true, otherwise a floor of 1 and an extra half when bxro is true.
        if (chartArea.adcl().aaxb() || chartArea.addc())
        {
            divisions = (float)DiffUnits(baseUnit, maxDate, minDate, axis.bxru().aded()) + 1;
        }
        else
        {
            divisions = (float)DiffUnits(baseUnit, maxDate, minDate, axis.bxru().aded());
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (axis.bxro)
            {
                divisions += 0.5f;
            }
        }
        double unitLength = (double)rect.Width / (double)divisions;
        float advance = 0f;
        float position = 0f;
        if (axis.aaxo())
        {
            position = (float)(rect.X + rect.Width);
        }
        else
        {
            position = (float)rect.X;
        }
        for (int i = 0; i < values.Count; i++)
        {
            int date = Convert.ToInt32(axis.aaur[i]);
            // Each aaur date advances the position by the pixel length of one major step from that
            // date. For example, if AddUnits moves the date on by 31 base units, the advance is 31
            // × unitLength. Because the position accumulates, after entry i it sits on the
            // boundary after that entry's interval.
            advance = (float)(unitLength * DiffUnits(baseUnit, AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), date, axis.bxru().aded()), date, axis.bxru().aded()));
            if (axis.aaxo())
            {
                position -= advance;
            }
            else
            {
                position += advance;
            }

            if (i == 0)
            {
                float start;
                if (!axis.aaxo())
                {
                    start = rect.X;
                }
                else
                {
                    start = rect.Right;
                }
                DrawTickMarks(canvas, axis, tickFlag, start, axisY, rect);
            }
            // Only every aayf()-th entry gets a tick, counted from entry 0. PositionTolerance lets
            // a boundary that drifts slightly past an edge still count.
            if (i % axis.aayf() == 0 && position + PositionTolerance >= rect.X && position - PositionTolerance <= rect.X + rect.Width)
            {
                DrawTickMarks(canvas, axis, tickFlag, position, axisY, rect);
            }
        }
        float minorPosition;
        if (axis.aaxo())
        {
            minorPosition = (float)(rect.X + rect.Width);
        }
        else
        {
            minorPosition = (float)rect.X;
        }
        // nextMajor tracks the next date that a major tick occupies. Each pass moves current by
        // one minor step (AddUnits with aaxz() and aaxy()).
        int current = minDate;
        int nextMajor = AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), minDate, axis.bxru().aded());
        for (; ; )
        {
            bool isMinor = true;
            int next = AddUnits(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), current, axis.bxru().aded());
            // A minor step that lands exactly on a major date is not drawn, and the major target
            // moves on. For example, with major 3 and minor 1, steps 1 and 2 are drawn, step 3 is
            // skipped, and nextMajor becomes 6.
            if (next == nextMajor)
            {
                isMinor = false;
                nextMajor = AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), nextMajor, axis.bxru().aded());
            }
            // If a minor step has passed the major target without hitting it, the target moves one
            // major step on so later exact matches can still be detected.
            if (next >= nextMajor)
            {
                nextMajor = AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), nextMajor, axis.bxru().aded());
            }
            float minorAdvance = (float)(unitLength * DiffUnits(baseUnit, next, current, axis.bxru().aded()));
            if (axis.aaxo())
            {
                minorPosition -= minorAdvance;
            }
            else
            {
                minorPosition += minorAdvance;
            }

            if (isMinor && minorPosition >= rect.X && minorPosition <= rect.X + rect.Width)
            {
                DrawTickMarksAlt(canvas, axis, tickFlag, minorPosition, axisY, rect);
            }
            current = next;
            // The walk ends on the first step outside the rectangle. That step is not drawn,
            // because the previous check failed for it.
            if (minorPosition < rect.X || minorPosition > rect.X + rect.Width)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Draws a horizontal value axis line at axisY and a tick for each value in aaur. Values are
    /// placed linearly between the minimum and maximum, and ticks too close to a neighbour are
    /// filtered out. When aaxl() is true, DrawGridTicks fills the gap between adjacent values.
    /// Otherwise DrawTickSeries runs across the full width at the end.
    /// </summary>
    internal static void DrawValueGridLines(Canvas canvas, ValueAxis axis, bool tickFlag, float axisY, Rectangle rect, Series series)
    {
        if (ExportHelper.IsEmptyRect(rect))
        {
            return;
        }
        // When bxrq is set, the axis line shifts by that object's bxrp height plus aayt(). It
        // moves down when aauu is 1 and up when aauu is 2.
        if (axis.bxrq != null)
        {
            if (axis.aauu == 1)
            {
                axisY = axisY + (float)axis.bxrq.bxrp.Height + axis.aayt();
            }
            else if (axis.aauu == 2)
            {
                axisY = axisY - ((float)axis.bxrq.bxrp.Height + axis.aayt());
            }
        }

        axis.bxrv().cbll((float)rect.X, axisY, (float)rect.Right, axisY);
        ArrayList values = axis.aaur;

        double maxValue = (axis.aaxl() ? axis.aaxq(axis.aaxw()) : axis.aaxw());
        double minValue = (axis.aaxl() ? axis.aaxq(axis.aaya()) : axis.aaya());
        double majorUnit = (axis.aaxl() ? axis.aaxq(axis.aaxu()) : axis.aaxu());

        if (!axis.aaxo())
        {
            for (int i = 0; i < values.Count; i++)
            {
                double value = Convert.ToDouble(values[i]);
                if (axis.aaxl())
                {
                    axis.aaxp(value);
                }

                // i - 1 > 0 means i is 2 or more, so those values are compared with the previous
                // one; indices 0 and 1 are compared with the next one. For example, with a major
                // unit of 10, values 0, 10 and 15 drop the 15, because its gap of 5 is below 9.8.
                if (i - 1 > 0)
                {
                    if (Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i - 1]))) < majorUnit * MinTickSpacingRatio)
                    {
                        continue;
                    }
                }
                else if (i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i + 1]))) < majorUnit * MinTickSpacingRatio)
                {
                    continue;
                }

                // For example, a range of 0 to 100 over 400 pixels puts the value 25 at X+100.
                float position = (float)(rect.X + (value - minValue) / (maxValue - minValue) * rect.Width);
                if (axis.aaxl())
                {
                    // The fill between values i-1 and i is drawn before tick i is placed, so it
                    // starts only from the second value.
                    if (i > 0)
                    {
                        DrawGridTicks(canvas, axis, tickFlag, axisY, (float)rect.X, (float)rect.Right, Convert.ToDouble(values[i - 1]), Convert.ToDouble(values[i]));
                    }
                }
                DrawTickMarks(canvas, axis, tickFlag, position, axisY, rect);
            }
        }
        else
        {
            // A reversed axis walks the values from the end and measures from the right edge. This
            // filter is stricter than the forward one: a neighbour gap must equal majorUnit
            // exactly.
            for (int j = values.Count - 1; j >= 0; j--)
            {
                double value = Convert.ToDouble(values[j]);
                if (axis.aaxl())
                {
                    axis.aaxp(value);
                }
                if (j - 1 > 0)
                {
                    if (Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[j - 1]))) != majorUnit)
                    {
                        continue;
                    }
                }
                else if (j + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[j + 1]))) != majorUnit)
                {
                    continue;
                }

                float position = (float)(rect.X + (maxValue - value) / (maxValue - minValue) * rect.Width);
                if (axis.aaxl() && j < values.Count - 1)
                {
                    DrawGridTicks(canvas, axis, tickFlag, axisY, (float)rect.X, (float)rect.Right, Convert.ToDouble(values[j]), Convert.ToDouble(values[j + 1]));
                }
                DrawTickMarks(canvas, axis, tickFlag, position, axisY, rect);
            }
        }

        if (!axis.aaxl())
        {
            DrawTickSeries(canvas, axis, tickFlag, axisY, (float)rect.X, (float)rect.Right, rect);
        }
    }

    /// <summary>
    /// Draws a vertical category axis line at axisX and places ticks along it; this is the vertical
    /// counterpart of DrawTickMarks. Date-scaled axes go to DrawCategoryVerticalLines. Ticks climb
    /// from the bottom edge, or descend from the top when aaxo() is true. Unlike the horizontal
    /// version, there is no half-slot adjustment and no spacing filter.
    /// </summary>
    internal static void DrawVerticalTicks(Canvas canvas, ValueAxis axis, bool tickFlag, float axisX, Rectangle rect, int categoryCount)
    {
        if (ExportHelper.IsEmptyRect(rect))
        {
            return;
        }

        if (axis.aaxh() == AxisKind3.TimeScale)
        {
            DrawCategoryVerticalLines(canvas, axis, tickFlag, axisX, rect);
            return;
        }

        axis.bxrv().cbll(axisX, (float)rect.Y, axisX, (float)rect.Bottom);

        ChartArea chartArea = axis.bxru();
        int divisions = 0;
        if (axis.aaxb() || chartArea.addc())
        {
            // Divisions are categoryCount when aaxb() or addc() is true. Otherwise they are one
            // less, floored at 1, so a single category does not divide by zero.
            divisions = categoryCount;
        }
        else
        {
            divisions = categoryCount - 1;
            if (divisions == 0)
            {
                divisions = 1;
            }
        }

        // For example, a height of 300 with four categories gives 3 divisions and a step of 100.
        // Ticks fall 100, 200, 300 and 400 pixels from the start edge, and the last one is dropped
        // by the bounds check.
        double step = (double)rect.Height / (double)divisions;
        for (int i = 0; i < categoryCount; i++)
        {
            float tickY;
            if (axis.aaxo())
            {
                tickY = (float)(rect.Y + (i + 1.0) * step);
            }
            else
            {
                tickY = (float)(rect.Y + rect.Height - (i + 1.0) * step);
            }

            // The first pass also ticks the start edge and places a mid tick half a group from it.
            // That mid tick is kept only if it falls inside the rectangle.
            if (i == 0)
            {
                float startY;
                if (axis.aaxo())
                {
                    startY = rect.Y;
                }
                else
                {
                    startY = rect.Bottom;
                }

                if (startY >= rect.Y && startY <= rect.Y + rect.Height)
                {
                    DrawAxisTicks(canvas, axis, tickFlag, axisX, startY);
                }
                float midY = startY;
                if (!axis.aaxo())
                {
                    midY = midY + (float)(step * (double)axis.aayf() / 2.0);
                }
                else
                {
                    midY = midY - (float)(step * (double)axis.aayf() / 2.0);
                }

                if (midY >= rect.Y && midY <= rect.Y + rect.Height)
                {
                    DrawAxisLines(canvas, axis, tickFlag, axisX, midY, rect);
                }
            }
            // Every aayf()-th boundary gets a tick through DrawAxisTicks, plus a mid line through
            // DrawAxisLines half a group back toward the start.
            if ((i + 1) % axis.aayf() == 0)
            {
                if (tickY >= rect.Y && tickY <= rect.Y + rect.Height)
                {
                    DrawAxisTicks(canvas, axis, tickFlag, axisX, tickY);
                }
                float midY = tickY;
                if (!axis.aaxo())
                {
                    midY += (float)(step * (double)axis.aayf() / 2.0);
                }
                else
                {
                    midY -= (float)(step * (double)axis.aayf() / 2.0);
                }

                if (midY >= rect.Y && midY <= rect.Y + rect.Height)
                {
                    DrawAxisLines(canvas, axis, tickFlag, axisX, midY, rect);
                }
            }
        }
    }

    /// <summary>
    /// Vertical counterpart of DrawCategoryGridLines. It draws the axis line at axisX, major ticks
    /// at the end of each aaur interval, and minor lines from a date walk. Positions move upward
    /// from the bottom edge, or downward from the top when aaxo() is true. There is no
    /// half-division adjustment for bxro here.
    /// </summary>
    private static void DrawCategoryVerticalLines(Canvas canvas, ValueAxis axis, bool tickFlag, float axisX, Rectangle rect)
    {
        ArrayList values = axis.aaur;
        ChartArea chartArea = axis.bxru();
        axis.bxrv().cbll(axisX, (float)rect.Y, axisX, (float)rect.Bottom);
        int divisions = 0;
        int maxDate = (int)axis.aaxw();
        int minDate = (int)axis.aaya();
        DateUnit baseUnit = axis.aaxg();
        if (chartArea.adcl().aaxb() || chartArea.addc())
        {
            divisions = DiffUnits(baseUnit, maxDate, minDate, axis.bxru().aded()) + 1;
        }
        else
        {
            divisions = DiffUnits(baseUnit, maxDate, minDate, axis.bxru().aded());
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        double unitLength = (double)rect.Height / (double)divisions;
        float advance = 0f;
        float position = 0f;
        if (axis.aaxo())
        {
            position = (float)rect.Y;
        }
        else
        {
            position = (float)(rect.Y + rect.Height);
        }
        for (int i = 0; i < values.Count; i++)
        {
            int date = Convert.ToInt32(axis.aaur[i]);
            // The position accumulates the pixel length of each entry's major step. For example,
            // if a step covers 7 base units and unitLength is 5, the position moves 35 pixels.
            advance = (float)(unitLength * DiffUnits(baseUnit, AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), date, axis.bxru().aded()), date, axis.bxru().aded()));
            if (axis.aaxo())
            {
                position += advance;
            }
            else
            {
                position -= advance;
            }
            if (i == 0)
            {
                float start;
                if (axis.aaxo())
                {
                    start = rect.Y;
                }
                else
                {
                    start = rect.Bottom;
                }
                DrawAxisTicks(canvas, axis, tickFlag, axisX, start);
            }
            // Ticks go on every aayf()-th entry. PositionTolerance lets a boundary that drifts
            // slightly past the top or bottom edge still count.
            if (i % axis.aayf() == 0 && position + PositionTolerance >= rect.Y && position - PositionTolerance <= rect.Y + rect.Height)
            {
                DrawAxisTicks(canvas, axis, tickFlag, axisX, position);
            }
        }
        float minorPosition;
        if (axis.aaxo())
        {
            minorPosition = rect.Y;
        }
        else
        {
            minorPosition = rect.Y + rect.Height;
        }
        // The minor walk matches the horizontal version. Steps that land exactly on a major date
        // are skipped and advance nextMajor; a step that passes it advances nextMajor once.
        int current = minDate;
        int nextMajor = AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), minDate, axis.bxru().aded());
        for (; ; )
        {
            bool isMinor = true;
            int next = AddUnits(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), current, axis.bxru().aded());
            if (next == nextMajor)
            {
                isMinor = false;
                nextMajor = AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), nextMajor, axis.bxru().aded());
            }
            if (next >= nextMajor)
            {
                nextMajor = AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), nextMajor, axis.bxru().aded());
            }
            float minorAdvance = (float)(unitLength * DiffUnits(baseUnit, next, current, axis.bxru().aded()));
            if (axis.aaxo())
            {
                minorPosition += minorAdvance;
            }
            else
            {
                minorPosition -= minorAdvance;
            }
            if (isMinor && minorPosition >= rect.Y && minorPosition <= rect.Y + rect.Height)
            {
                DrawAxisLines(canvas, axis, tickFlag, axisX, minorPosition, rect);
            }
            current = next;
            // Ending on the first out-of-range step stops the walk. That step is not drawn,
            // because the in-range check has already failed for it.
            if (minorPosition < rect.Y || minorPosition > rect.Y + rect.Height)
            {
                break;
            }
        }
    }
}
