/*
 * Paints axis decoration onto a Canvas: straight grid lines across a plot rectangle, polygon rings
 * for a radial grid, and a vertical value axis with its labels and tick marks. Each entry point
 * returns at once for an empty rectangle, turns axis values into pixel offsets by scaling the
 * value span to the rectangle's width or height, and then draws line segments through
 * ShapeDrawing2.FillRegion or FillLine using one of the axis's line formats. DrawVerticalValueAxis
 * draws the axis line and then walks the label list, placing and formatting each label, calling
 * DrawAxisLine for its major tick and, on a log axis (aaxl), DrawIntervalTicks between
 * neighbouring labels. DrawTickMarks follows for non-log axes, and the label block is sized and
 * drawn last. The three tick helpers pick which side of the axis to draw on with the same switch
 * over a TickMode and the cross axis's aauq flag.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Diagnostics;

internal partial struct AxisPainter
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static int AngleThreshold = 34;
    /// <summary>
    /// Relative tolerance for label spacing in DrawVerticalValueAxis: a label is kept only when its
    /// gap to a neighbouring label differs from the major unit by at most this fraction of that
    /// unit.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static double Epsilon = 0.0000000001;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    static float tickTolerance = 0.01f;

    /// <summary>
    /// Draws the major and minor grid lines of one axis across bounds. It first works out
    /// unitLength, the pixels per axis unit, and then walks values from start to end in major steps
    /// and in minor steps, turning each value into an offset and drawing a full-width or
    /// full-height segment. bnun() supplies the format for major lines and bnuo() the format for
    /// minor lines. On a log axis (aaxl) all values are in log10 space and the minor lines come
    /// from a separate decade loop.
    /// </summary>
    internal static void DrawGridLines(Canvas canvas, Axis2 axis, Rectangle bounds, bool isRotated, ChartSeries3 series)
    {
        // An empty rectangle gives no length to scale against, so nothing is drawn.
        if (ExportHelper.IsEmptyRect(bounds))
        {
            return;
        }
        // When neither the major format bnun() nor the minor format bnuo() has aedk() set, there
        // are no lines to draw.
        if ((axis.bnun().aedk() == false && axis.bnuo().aedk() == false))
        {
            return;
        }
        double start, majorOffset, minorOffset, logOffset, minorValue, majorValue, end;
        int periodCount;
        double unitLength;
        int length = 0;
        // Picks the pixel length the value span is spread over. Unrotated, an axis whose aaxf() is
        // 0 or 2 runs along the width and any other axis runs along the height. isRotated swaps
        // the two.
        if (isRotated)
        {
            if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
            {
                length = bounds.Height;
            }
            else
            {
                length = bounds.Width;
            }
        }
        else
        {
            if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
            {
                length = bounds.Width;
            }
            else
            {
                length = bounds.Height;
            }
        }
        unitLength = 0;
        // Date handling applies only when aaxh() is 2 and aaxf() is 0 or 2. All later date
        // branches test this one flag.
        bool isDateAxis = (axis.aaxh() == (AxisKind3)2) && (axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2);
        // On a log axis, end and majorUnit become log10 values, so the major walk below steps
        // through exponents. Example: max 1000 and unit 10 give end 3 and step 1.
        end = (axis.aaxl()) ? ExportHelper.SafeLog10(axis.aaxw()) : axis.aaxw();
        double majorUnit = (axis.aaxl()) ? ExportHelper.SafeLog10(axis.aaxu()) : axis.aaxu();
        double maxValue;
        // Slot branch: when series.bwzq() is false and aaxf() is 0 or 2, positions are counted in
        // whole slots, so max and start are truncated to int before the span is divided.
        if (!series.bwzq() && (axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
        {
            maxValue = (int)axis.aaxw();
            start = (int)axis.aaya();
            if (isDateAxis == true)
            {
                // When axnk().aaxb() or addc() is true, one extra slot is counted and end moves
                // one period further, so a line also closes the last slot. Without this flag the
                // plain difference is used.
                if ((axis.bnuk().axnk().aaxb() || axis.bnuk().addc() == true))
                {
                    // DateDifference counts the periods (kind aaxg(), using the context's aded())
                    // between start and max. The extra +1 matches the end that AddPeriods pushes
                    // one period out.
                    periodCount = DateDifference(axis.aaxg(), (int)maxValue, (int)start, axis.bnuk().aded()) + 1;
                    end = AddPeriods(axis.aaxg(), axis.aaxv(), 1, (int)end, axis.bnuk().aded());
                }
                else
                {
                    periodCount = DateDifference(axis.aaxg(), (int)maxValue, (int)start, axis.bnuk().aded());
                    // Stops the division below from dividing by zero when max and start fall in
                    // the same period.
                    if (periodCount == 0)
                    {
                        periodCount = 1;
                    }
                }
            }
            else
            {
                // Non-date slot case. Example: start 1, max 5 with the flag set gives periodCount
                // 4 + 1 = 5 and end 6, so lines fall at slots 0 through 5.
                if ((axis.bnuk().axnk().aaxb() || axis.bnuk().addc() == true))
                {
                    periodCount = Convert.ToInt32(maxValue - start) + 1;
                    end = end + 1;
                }
                else
                {
                    periodCount = Convert.ToInt32(maxValue - start);
                    if (periodCount == 0)
                    {
                        periodCount = 1;
                    }
                }
            }
            // Pixels per slot. Example: length 400 over 5 periods gives 80 px.
            unitLength = System.Convert.ToDouble(length) / System.Convert.ToDouble(periodCount);
        }
        else
        {
            // Continuous branch: the span is a plain value range (log10 on a log axis), and
            // unitLength is pixels per value unit. Example: length 300 over 0..150 gives 2 px per
            // unit.
            maxValue = (axis.aaxl()) ? ExportHelper.SafeLog10(axis.aaxw()) : axis.aaxw();
            start = (axis.aaxl()) ? ExportHelper.SafeLog10(axis.aaya()) : axis.aaya();
            unitLength = length / (maxValue - start);
        }
        // Major lines are drawn only when bnun().aedk() is true and the step is positive. A step
        // of zero or less would never advance the loop.
        if (axis.bnun().aedk() == true && majorUnit > 0)
        {
            majorValue = start;
            while (majorValue <= end)
            {
                if (isDateAxis == true)
                {
                    // On a date axis the offset counts whole periods from start through
                    // DateDifference, not the raw numeric gap between the two values.
                    int periods = DateDifference(axis.aaxg(), (int)majorValue, (int)start, axis.bnuk().aded());
                    majorOffset = unitLength * periods;
                }
                else
                {
                    majorOffset = unitLength * (majorValue - start);
                }
                // When axnr().akvs().aedl() is true, lines at exactly start or end are skipped.
                // The comparison is exact, so a step that lands near end but not on it still
                // draws.
                if (!(axis.bnuk().axnr().akvs().aedl() && (majorValue == start || majorValue == end)))
                {
                    // Four placements. Lines of an aaxf() 0/2 axis are horizontal when rotated and
                    // vertical when not; other kinds are the reverse. aaxo() flips the origin: x
                    // offsets run from Right instead of X, and y offsets run from Y instead of
                    // Bottom.
                    if (isRotated)
                    {
                        if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
                        {
                            if (axis.aaxo() == true)
                            {
                                // Both endpoints share one y, so this is a horizontal segment
                                // across the full width of bounds.
                                ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Y + majorOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Y + majorOffset), axis.bnun());
                            }
                            else
                            {
                                ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Bottom - majorOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Bottom - majorOffset), axis.bnun());
                            }
                        }
                        else
                        {
                            if (axis.aaxo() == true)
                            {
                                ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.Right - majorOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.Right - majorOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnun());
                            }
                            else
                            {
                                ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X + majorOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.X + majorOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnun());
                            }
                        }
                    }
                    else
                    {
                        if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
                        {
                            if (axis.aaxo() == true)
                            {
                                ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.Right - majorOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.Right - majorOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnun());
                            }
                            else
                            {
                                ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X + majorOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.X + majorOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnun());
                            }
                        }
                        else
                        {
                            if (axis.aaxo() == true)
                            {
                                ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Y + majorOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Y + majorOffset), axis.bnun());
                            }
                            else
                            {
                                ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Bottom - majorOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Bottom - majorOffset), axis.bnun());
                            }
                        }
                    }
                }
                // Advances to the next major value. Dates step by majorUnit periods of kind
                // aaxv(), slot axes step by majorUnit times aayf(), and every other axis steps
                // through ExportHelper.AddPrecise.
                if (isDateAxis == true)
                {
                    majorValue = AddPeriods(axis.aaxg(), axis.aaxv(), (int)majorUnit, (int)majorValue, axis.bnuk().aded());
                }
                else if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2) == true && series.bwzq() == false)
                {
                    majorValue = majorValue + majorUnit * axis.aayf();
                }
                else
                {
                    majorValue = ExportHelper.AddPrecise(majorValue, majorUnit);
                }
            }
        }
        // Linear minor lines. A log axis takes the else branch below, which builds its minor
        // positions per decade.
        if (axis.aaxl() == false)
        {
            double minorUnit = axis.aaxy();
            if (axis.bnuo().aedk() == true && minorUnit > 0)
            {
                // On a date axis, majorPeriods is the number of periods in one major step from
                // start. A minor position whose period count is a multiple of it sits on a major
                // line.
                int majorPeriods = 0;
                if (isDateAxis == true)
                {
                    int nextMajor = AddPeriods(axis.aaxg(), axis.aaxv(), (int)majorUnit, (int)start, axis.bnuk().aded());
                    majorPeriods = DateDifference(axis.aaxg(), nextMajor, (int)start, axis.bnuk().aded());
                }
                minorValue = start;
                while (minorValue <= end)
                {

                    // onMajor suppresses a minor line where a major line is drawn, and only when
                    // major lines are enabled at all.
                    bool onMajor = false;

                    if (isDateAxis == true)
                    {
                        int periods = DateDifference(axis.aaxg(), (int)minorValue, (int)start, axis.bnuk().aded());
                        minorOffset = unitLength * periods;
                        if ((majorPeriods != 0) && (periods % majorPeriods == 0)
                            && (axis.bnun().aedk() == true))
                        {
                            onMajor = true;
                        }
                    }
                    else
                    {
                        minorOffset = unitLength * (minorValue - start);
                        // Non-date coincidence uses an exact modulo test. Example: start 0, major
                        // 10, minor 5: 10 % 10 == 0 marks 10 as major, while 5 and 15 draw as
                        // minor. Fractional units match only when the subtraction comes out exact.
                        if ((ExportHelper.SubtractPrecise(minorValue, start) % majorUnit == 0) && (axis.bnun().aedk() == true))
                        {
                            onMajor = true;
                        }
                    }

                    // Uses the same edge rule as the major pass: with aedl() set, minor lines at
                    // exactly start or end are left out.
                    if (!(axis.bnuk().axnr().akvs().aedl() && (minorValue == start || minorValue == end)))
                    {
                        if (onMajor == false)
                        {
                            if (isRotated)
                            {
                                if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
                                {
                                    if ((axis.aaxo() == true))
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Y + minorOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Y + minorOffset), axis.bnuo());
                                    }
                                    else
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Bottom - minorOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Bottom - minorOffset), axis.bnuo());
                                    }
                                }
                                else
                                {
                                    if (axis.aaxo() == true)
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.Right - minorOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.Right - minorOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnuo());
                                    }
                                    else
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X + minorOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.X + minorOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnuo());
                                    }
                                }
                            }
                            else
                            {
                                if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
                                {
                                    if (axis.aaxo() == true)
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.Right - minorOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.Right - minorOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnuo());
                                    }
                                    else
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X + minorOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.X + minorOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnuo());
                                    }
                                }
                                else
                                {
                                    if (axis.aaxo() == true)
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Y + minorOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Y + minorOffset), axis.bnuo());
                                    }
                                    else
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Bottom - minorOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Bottom - minorOffset), axis.bnuo());
                                    }
                                }
                            }
                        }
                    }
                    if (isDateAxis == true)
                    {
                        // Date minor steps use the minor period kind aaxz(), not the major kind
                        // aaxv().
                        minorValue = AddPeriods(axis.aaxg(), axis.aaxz(), (int)minorUnit, (int)minorValue, axis.bnuk().aded());
                    }
                    else if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2) == true && series.bwzq() == false)
                    {
                        // Slot axes scale the minor step by aayf(), the same factor the major walk
                        // uses.
                        minorValue = minorValue + minorUnit * axis.aayf();
                    }
                    else
                    {
                        minorValue = ExportHelper.AddPrecise(minorValue, minorUnit);
                    }
                }
                // Ends the linear minor pass. Nothing else remains to draw for a linear axis.
                return;
            }
        }
        else
        {
            // Log minor lines: exponent is the minor unit rounded by RoundToIntSigned, and logStep
            // is the log10 of that unit, which becomes the decade stride of the outer loop.
            double rawMinorUnit = axis.aaxy();
            int exponent = ExportHelper.RoundToIntSigned(rawMinorUnit);
            double logStep = (axis.aaxl() ? ExportHelper.SafeLog10(rawMinorUnit) : rawMinorUnit);
            // Minor log lines need an enabled minor format and a positive unit. No coincidence
            // test is made here, so these lines are drawn with bnuo() even where a major line
            // lies.
            if ((axis.bnuo().aedk() == true && rawMinorUnit > 0))
            {
                // The loop bound end + logStep lets the last, partial decade still be visited.
                // Values past end are dropped inside.
                for (double logValue = start; logValue <= (end + logStep); logValue = ExportHelper.AddPrecise(logValue, logStep))
                {
                    for (int multiplier = 1; multiplier <= 10; multiplier++)
                    {
                        // Example with exponent 1 and logValue 2: multipliers 1..10 give 100, 200,
                        // ..., 1000, and their log10 values 2, 2.301, ..., 3 place the lines.
                        double tickValue = Math.Pow(System.Convert.ToDouble(multiplier), Convert.ToDouble(exponent)) * Math.Pow(10, logValue);
                        tickValue = ExportHelper.SafeLog10(tickValue);
                        // Multiplier 1 is drawn only at start. In later decades the same value
                        // comes as multiplier 10 of the decade before when logStep and exponent
                        // are 1.
                        if (multiplier != 1 || logValue == start)
                        {
                            // Skips only this multiplier. Smaller multipliers in the same decade
                            // have already been drawn.
                            if (tickValue > end)
                            {
                                continue;
                            }
                            // tickValue is in log10 space, so the offset is linear in the
                            // exponent. Example: unitLength 100, start 2, tick 2.301 gives about
                            // 30 px.
                            logOffset = unitLength * (tickValue - start);
                            if (isRotated)
                            {
                                if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
                                {
                                    if ((axis.aaxo() == true))
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Y + logOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Y + logOffset), axis.bnuo());
                                    }
                                    else
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Bottom - logOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Bottom - logOffset), axis.bnuo());
                                    }
                                }
                                else
                                {
                                    if (axis.aaxo() == true)
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.Right - logOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.Right - logOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnuo());
                                    }
                                    else
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X + logOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.X + logOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnuo());
                                    }
                                }
                            }
                            else
                            {
                                if ((axis.aaxf() == 0 || axis.aaxf() == (AxisKind)2))
                                {
                                    if (axis.aaxo() == true)
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.Right - logOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.Right - logOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnuo());
                                    }
                                    else
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X + logOffset), System.Convert.ToSingle(bounds.Y), System.Convert.ToSingle(bounds.X + logOffset), System.Convert.ToSingle(bounds.Bottom), axis.bnuo());
                                    }
                                }
                                else
                                {
                                    if (axis.aaxo() == true)
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Y + logOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Y + logOffset), axis.bnuo());
                                    }
                                    else
                                    {
                                        ShapeDrawing2.FillRegion(canvas, System.Convert.ToSingle(bounds.X), System.Convert.ToSingle(bounds.Bottom - logOffset), System.Convert.ToSingle(bounds.Right), System.Convert.ToSingle(bounds.Bottom - logOffset), axis.bnuo());
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Draws radial grid rings as regular polygons with the given number of sides, centred in
    /// bounds, one ring per major step and one per minor step of the value range. The radius is
    /// linear in the value: the minimum sits at the centre and the maximum at half the width. When
    /// the context's axmm is set and this axis is the context's axns(), the range comes from
    /// aavc/aavd/aave/aavf (log10 on a log axis). Otherwise it comes from bnut/bnuu/bnuw/bnux.
    /// </summary>
    internal static void DrawRadialGrid(Canvas canvas, Axis2 axis, Rectangle bounds, int sides)
    {
        if (ExportHelper.IsEmptyRect(bounds))
        {
            return;
        }
        double angle, angleStep, centerX, centerY, polarMin, radius, polarDistance, polarMax;
        double polarValue, polarRadius;
        int side;
        double pointX, pointY;
        double distance, maxValue, minValue, majorValue, majorRadius;
        int majorSide;
        double minorValue, minorRadius;
        int minorSide;
        double polarMajor, polarMinor, majorUnit, minorUnit;
        PointF majorStart, minorStart, valueMajorStart, valueMinorStart;
        PointF point;
        // Angle between vertices. Example: 6 sides give π/3, that is 60 degrees.
        angleStep = 2 * Math.PI / sides;
        centerX = bounds.X + bounds.Width / 2d;
        centerY = bounds.Y + bounds.Height / 2d;
        // The radius comes from the width alone, so bounds is treated as square.
        radius = bounds.Width / 2d;

        if (axis.bnuk().axmm)
        {
            if (object.ReferenceEquals(axis, axis.bnuk().axns()))
            {
                polarDistance = 0;
                // Maximum, minimum and major and minor steps are read here as aavc, aavd, aave and
                // aavf. All four move into log10 space together, so the ring spacing stays linear
                // in the exponent.
                polarMax = (axis.aaxl()) ? ExportHelper.SafeLog10(axis.aavc) : axis.aavc;
                polarMin = (axis.aaxl()) ? ExportHelper.SafeLog10(axis.aavd) : axis.aavd;
                polarMajor = (axis.aaxl()) ? ExportHelper.SafeLog10(axis.aave) : axis.aave;
                polarMinor = (axis.aaxl()) ? ExportHelper.SafeLog10(axis.aavf) : axis.aavf;
                if (polarMajor > 0)
                {
                    // Rings start one step above the minimum, so no zero-radius ring is drawn at
                    // the centre. The <= test includes a ring at the maximum when a step lands on
                    // it.
                    polarValue = polarMin + polarMajor;
                    while (polarValue <= polarMax)
                    {
                        polarDistance = Math.Abs(polarValue - polarMin);
                        // Example: min 0, max 100, radius 150 px and value 20 give a ring of 30
                        // px.
                        polarRadius = radius * polarDistance / (polarMax - polarMin);
                        // The first vertex is straight up: y is subtracted at the next lines
                        // because screen y grows downward. angle then falls by angleStep per side,
                        // walking clockwise on screen.
                        angle = Math.PI / 2;
                        majorStart = PointF.Empty;
                        for (side = 0; side <= sides - 1; side++)
                        {
                            // The format check sits inside the side loop, so a disabled major
                            // format still walks every ring but draws nothing.
                            if ((axis.bnun().aedk() == true))
                            {
                                pointX = centerX + polarRadius * Math.Cos(angle);
                                pointY = centerY - polarRadius * Math.Sin(angle);
                                point = new PointF(Convert.ToSingle(pointX), Convert.ToSingle(pointY));

                                // On the first side the start point is the vertex one step back
                                // (angle + angleStep), the last vertex of the ring, so the first
                                // segment closes the polygon.
                                if (side == 0)
                                {
                                    pointX = centerX + polarRadius * Math.Cos((angle + angleStep));
                                    pointY = centerY - polarRadius * Math.Sin((angle + angleStep));
                                    majorStart = new PointF(Convert.ToSingle(pointX), Convert.ToSingle(pointY));
                                }

                                // A segment under 1 px on both axes is skipped and the start point
                                // is kept, so the next segment runs from the last vertex that was
                                // drawn. On very small rings this can leave no segments at all.
                                if (Math.Abs(point.X - majorStart.X) > 1f || Math.Abs(point.Y - majorStart.Y) > 1f)
                                {
                                    ShapeDrawing2.FillLine(canvas, point, majorStart, axis.bnun());
                                    majorStart = point;
                                }
                            }
                            angle = angle - angleStep;
                        }
                        polarValue = ExportHelper.AddPrecise(polarValue, polarMajor);
                    }
                }

                if (polarMinor > 0)
                {
                    // Minor rings follow the same walk with the minor step and the bnuo() format.
                    // They are not checked against major values, so rings at major positions are
                    // drawn again in the minor format.
                    polarValue = polarMin + polarMinor;
                    while (polarValue <= polarMax)
                    {
                        polarDistance = Math.Abs(polarValue - polarMin);
                        polarRadius = radius * polarDistance / (polarMax - polarMin);
                        angle = Math.PI / 2;
                        minorStart = PointF.Empty;
                        for (side = 0; side <= sides - 1; side++)
                        {
                            if ((axis.bnuo().aedk() == true))
                            {
                                pointX = centerX + polarRadius * Math.Cos(angle);
                                pointY = centerY - polarRadius * Math.Sin(angle);
                                point = new PointF(Convert.ToSingle(pointX), Convert.ToSingle(pointY));
                                if (side == 0)
                                {
                                    pointX = centerX + polarRadius * Math.Cos((angle + angleStep));
                                    pointY = centerY - polarRadius * Math.Sin((angle + angleStep));
                                    minorStart = new PointF(Convert.ToSingle(pointX), Convert.ToSingle(pointY));
                                }
                                if ((Math.Abs(point.X - minorStart.X) > 1f || Math.Abs(point.Y - minorStart.Y) > 1f))
                                {
                                    ShapeDrawing2.FillLine(canvas, point, minorStart, axis.bnuo());
                                    minorStart = point;
                                }
                            }
                            angle = angle - angleStep;
                        }
                        polarValue = ExportHelper.AddPrecise(polarValue, polarMinor);
                    }
                }
                // The polar range replaces the value range: returning here keeps the rings below
                // from also being drawn for this axis.
                return;
            }
        }

        distance = 0;
        // Fallback range from bnut (maximum), bnuu (minimum), bnuw (major step) and bnux (minor
        // step), in the same roles as the polar values above. These are not passed through log10
        // here.
        maxValue = axis.bnut();
        minValue = axis.bnuu();
        majorUnit = axis.bnuw();
        minorUnit = axis.bnux();

        if (majorUnit > 0)
        {
            majorValue = minValue + majorUnit;
            while (majorValue <= maxValue)
            {
                distance = Math.Abs(majorValue - minValue);
                // Example: min 0, max 50, radius 100 px and major 10 give rings at 20, 40, 60, 80
                // and 100 px.
                majorRadius = radius * distance / (maxValue - minValue);
                angle = Math.PI / 2;
                valueMajorStart = PointF.Empty;
                for (majorSide = 0; majorSide <= sides - 1; majorSide++)
                {
                    if ((axis.bnun().aedk() == true))
                    {
                        pointX = centerX + majorRadius * Math.Cos(angle);
                        pointY = centerY - majorRadius * Math.Sin(angle);
                        point = new PointF(Convert.ToSingle(pointX), Convert.ToSingle(pointY));
                        if (majorSide == 0)
                        {
                            pointX = centerX + majorRadius * Math.Cos((angle + angleStep));
                            pointY = centerY - majorRadius * Math.Sin((angle + angleStep));
                            valueMajorStart = new PointF(Convert.ToSingle(pointX), Convert.ToSingle(pointY));
                        }
                        // Uses the same 1 px rule as the polar rings: a short segment is skipped
                        // and the start vertex is kept.
                        if (Math.Abs(point.X - valueMajorStart.X) > 1f || Math.Abs(point.Y - valueMajorStart.Y) > 1f)
                        {
                            ShapeDrawing2.FillLine(canvas, point, valueMajorStart, axis.bnun());
                            valueMajorStart = point;
                        }
                    }
                    angle = angle - angleStep;
                }
                majorValue = ExportHelper.AddPrecise(majorValue, majorUnit);
            }
        }
        if (minorUnit > 0)
        {
            minorValue = minValue + minorUnit;
            while (minorValue <= maxValue)
            {
                distance = Math.Abs(minorValue - minValue);
                // Minor rings in the fallback range use bnuo(). Like the polar case, they are not
                // filtered against major positions.
                minorRadius = radius * distance / (maxValue - minValue);
                angle = Math.PI / 2;
                valueMinorStart = PointF.Empty;
                for (minorSide = 0; minorSide <= sides - 1; minorSide++)
                {
                    if ((axis.bnuo().aedk() == true))
                    {
                        pointX = centerX + minorRadius * Math.Cos(angle);
                        pointY = centerY - minorRadius * Math.Sin(angle);
                        point = new PointF(Convert.ToSingle(pointX), Convert.ToSingle(pointY));
                        if (minorSide == 0)
                        {
                            pointX = centerX + minorRadius * Math.Cos((angle + angleStep));
                            pointY = centerY - minorRadius * Math.Sin((angle + angleStep));
                            valueMinorStart = new PointF(Convert.ToSingle(pointX), Convert.ToSingle(pointY));
                        }
                        if (Math.Abs(point.X - valueMinorStart.X) > 1f || Math.Abs(point.Y - valueMinorStart.Y) > 1f)
                        {
                            ShapeDrawing2.FillLine(canvas, point, valueMinorStart, axis.bnuo());
                            valueMinorStart = point;
                        }
                    }
                    angle = angle - angleStep;
                }
                minorValue = ExportHelper.AddPrecise(minorValue, minorUnit);
            }
        }
    }

    /// <summary>
    /// Draws a vertical value axis at x = position over bounds. It draws the axis line, then labels
    /// from axis.aaur placed at their values, each with a major tick from DrawAxisLine and, on a
    /// log axis, interval ticks between labels. Minor ticks are added for linear axes, and the
    /// label block is sized and drawn last. Each label's text is also stored in axis.aaus at the
    /// label's index.
    /// </summary>
    internal static void DrawVerticalValueAxis(Canvas canvas, Axis2 axis, bool isCrossed, float position, Rectangle bounds, ChartSeries3 series)
    {
        if (ExportHelper.IsEmptyRect(bounds))
        {
            return;
        }
        ArrayList labels;
        float labelX;
        int index, evberaIndex;
        OperationResult block;
        LabelStyle2 labelStyle;
        double displayValue, evberaDisplayValue, majorUnit;
        string numberFormat;
        DataPoint2 firstPoint;
        double value;
        Color labelColor;
        double evberaValue;
        Color evberaLabelColor;
        TextAlignment2 alignment;
        float tickSpace;
        string labelText, evberaLabelText;
        bool useSourceFormat;
        ChartContext context = axis.bnuk();
        series.bwyz();
        labelStyle = axis.bnup();
        // The first data point supplies the number format and the link flag. With no point, the
        // format is empty and sourceLinked is true.
        firstPoint = series.bwyn().afqb(0);
        numberFormat = (firstPoint != null) ? firstPoint.bnry() : String.Empty;
        bool sourceLinked = (firstPoint != null) ? firstPoint.bnrz() : true;
        useSourceFormat = false;
        // Labels use the source format only when the label style's cbvg() is set and a first point
        // exists. Otherwise FormatLabelText is used.
        if (labelStyle.cbvg() && firstPoint != null)
        {
            useSourceFormat = true;
        }
        // The axis line spans the full height of bounds at x = position, in the bnul() format.
        ShapeDrawing2.FillRegion(canvas, position, bounds.Y, position, bounds.Bottom, axis.bnul());
        block = axis.bnur();
        // Alignment 8 goes with labels placed left of the axis and 7 with labels placed right of
        // it, as the branches below set.
        alignment = (TextAlignment2)8;
        labelX = 0;
        // Space kept between the axis and labels on its right. Example: aayt 4 and aayv 2 give 10
        // px.
        tickSpace = 2 * axis.aayt() + axis.aayv();
        // Half the label height centres each label box on its tick's y.
        float halfHeight = axis.aauw / 2f;
        // aauu places the labels: 1 left of bounds, 2 right of bounds past tickSpace, and 3 beside
        // the axis, on the right when crossed and on the left otherwise. 0 draws no labels (see
        // the check below). Any other value leaves labelX at 0.
        if (axis.aauu == 1)
        {
            labelX = bounds.X - axis.aauv;
            // The block's akvj is moved so that its right edge sits at labelX, left of the labels.
            block.GetInner().akvj.X = (int)labelX - block.GetInner().akvj.Width;
        }
        else if (axis.aauu == 2)
        {
            alignment = (TextAlignment2)7;
            labelX = bounds.Right;
            labelX = labelX + tickSpace;
            block.GetInner().akvj.X = (int)(labelX + axis.aauv);
        }
        else if (axis.aauu == 3)
        {
            if (isCrossed)
            {
                alignment = (TextAlignment2)7;
                labelX = position;
                labelX = labelX + tickSpace;
                block.GetInner().akvj.X = (int)(labelX + axis.aauv);
            }
            else
            {
                labelX = position - axis.aauv;
                block.GetInner().akvj.X = (int)labelX - block.GetInner().akvj.Width;
            }
        }
        // The block's top matches the top of bounds. Width and height are set just before it is
        // drawn.
        block.GetInner().akvj.Y = bounds.Y;
        labels = axis.aaur;
        double maxValue = axis.bnut();
        float labelY, evberaLabelY;
        double minValue = axis.bnuu();
        majorUnit = axis.bnuw();
        axis.bnux();

        // When aaxo() is false, labels run from last to first and y is measured down from bnut().
        // When it is true, labels run forward and y is measured down from aaya() using the
        // aaxw()/aaya() range.
        if ((axis.aaxo() == false))
        {
            // aawz receives the label count before aaus is written by index in the loop.
            axis.aawz(labels.Count);
            for (index = labels.Count - 1; index >= 0; index--)
            {
                value = Convert.ToDouble(labels[index]);
                displayValue = (axis.aaxl()) ? ExportHelper.PowerOfTen(value) : value;
                // Spacing filter: a label at index 2 or more is kept only when its gap to the
                // label before equals majorUnit within Epsilon, relatively. Indexes 0 and 1
                // compare with the label after. Example: unit 10 and labels 0, 10, 20, 25: for 25
                // the gap is 5, |10 − 5| / 10 = 0.5 > Epsilon, so it is skipped. A single label
                // has no neighbour and is always kept.
                if (index - 1 > 0)
                {

                    if ((Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(labels[index - 1]))))) / majorUnit) > Epsilon)
                    {
                        continue;
                    }

                }
                else
                {
                    if ((index + 1) < labels.Count)
                    {
                        if (Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(labels[index + 1]))))) / majorUnit > Epsilon)
                        {
                            continue;
                        }
                    }
                }
                // Linear map with the maximum at the top. Example: Y 50, height 200, range 0..100,
                // value 25 gives 50 + 0.75 × 200 = 200.
                labelY = (float)(bounds.Y + (maxValue - value) / (maxValue - minValue) * bounds.Height);
                if (axis.aauu != 0)
                {
                    // With aays() set, the value is divided by 100 and a pooled format string
                    // replaces numberFormat. Because that variable persists, the replacement also
                    // applies to every later label.
                    if (axis.aays())
                    {
                        displayValue = displayValue / 100;
                        numberFormat = StringPool.Lookup(-187824775);
                    }
                    labelText = string.Empty;
                    // Linear values are scaled by 10 to the block's GetLogValue(). Example: 3
                    // turns 2 into 2000. Log values were already raised with PowerOfTen above.
                    displayValue = (axis.aaxl()) ? displayValue : displayValue * Math.Pow(10, axis.bnur().GetLogValue());
                    labelColor = labelStyle.omk();
                    if (useSourceFormat)
                    {
                        labelText = CellRenderer.FormatValue(axis.bnuk().adex(), displayValue, numberFormat, sourceLinked, context.aded());
                        // The negative-value colour rule uses the same format as the text: the
                        // source format here, and the style's cbvf() in the other branch.
                        labelColor = CellRenderer.ApplyNegativeColor(displayValue, numberFormat, labelColor);
                    }
                    else
                    {
                        labelText = FormatLabelText(axis, displayValue);
                        labelColor = CellRenderer.ApplyNegativeColor(displayValue, labelStyle.cbvf(), labelColor);
                    }
                    axis.aaus[index] = labelText;
                    // The box starts at labelX and is aauv − tickSpace wide and aauw tall, centred
                    // on the label's y.
                    RectangleF labelBounds = new RectangleF(labelX, labelY - halfHeight, axis.aauv - tickSpace, axis.aauw);

                    DrawRotatedTextWithFormat(canvas, Rectangle.Round(labelBounds), labelText, labelStyle.cbvi(), labelStyle.omi(), labelColor, alignment, (TextAlignment2)1, StringFormat.GenericTypographic);
                }
                // On a log axis, interval ticks fill the gap between this label and the one before
                // it in the list. Index 0 has no predecessor.
                if (axis.aaxl() && index > 0)
                {
                    DrawIntervalTicks(canvas, axis, isCrossed, position, bounds.Y, bounds.Bottom, Convert.ToDouble(labels[index - 1]), Convert.ToDouble(labels[index]));
                }
                // The major tick is drawn for every kept label, even when aauu is 0 and no text is
                // drawn.
                DrawAxisLine(canvas, axis, isCrossed, position, labelY);
            }
        }
        else
        {
            axis.aawz(labels.Count);
            for (evberaIndex = 0; evberaIndex <= labels.Count - 1; evberaIndex++)
            {
                evberaValue = Convert.ToDouble(labels[evberaIndex]);
                evberaDisplayValue = (axis.aaxl()) ? ExportHelper.PowerOfTen(evberaValue) : evberaValue;
                if ((evberaIndex - 1) > 0)
                {
                    if (Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(evberaValue, Convert.ToDouble(labels[evberaIndex - 1]))))) / majorUnit > Epsilon)
                    {
                        continue;
                    }
                }
                else
                {
                    if ((evberaIndex + 1) < labels.Count && (Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(evberaValue, Convert.ToDouble(labels[evberaIndex + 1]))))) / majorUnit > Epsilon))
                    {
                        continue;
                    }
                }
                // Reversed map: the minimum aaya() sits at the top. Example: range 0..100, Y 50,
                // height 200 and value 25 give 100.
                evberaLabelY = (float)(bounds.Y + (evberaValue - axis.aaya()) / (axis.aaxw() - axis.aaya()) * bounds.Height);
                if (axis.aauu != 0)
                {
                    if (axis.aays())
                    {
                        evberaDisplayValue = evberaDisplayValue / 100;
                        numberFormat = StringPool.Lookup(-187824775);
                    }
                    evberaLabelText = string.Empty;
                    evberaDisplayValue = (axis.aaxl()) ? evberaDisplayValue : evberaDisplayValue * Math.Pow(10, axis.bnur().GetLogValue());
                    evberaLabelColor = labelStyle.omk();
                    if (useSourceFormat)
                    {
                        evberaLabelText = CellRenderer.FormatValue(axis.bnuk().adex(), evberaDisplayValue, numberFormat, sourceLinked, context.aded());
                        evberaLabelColor = CellRenderer.ApplyNegativeColor(evberaDisplayValue, numberFormat, evberaLabelColor);
                    }
                    else
                    {
                        evberaLabelText = FormatLabelText(axis, evberaDisplayValue);
                        evberaLabelColor = CellRenderer.ApplyNegativeColor(evberaDisplayValue, labelStyle.cbvf(), evberaLabelColor);
                    }
                    axis.aaus[evberaIndex] = evberaLabelText;
                    RectangleF labelBounds = new RectangleF(labelX, evberaLabelY - halfHeight, axis.aauv - tickSpace, axis.aauw);

                    DrawRotatedTextWithFormat(canvas, Rectangle.Round(labelBounds), evberaLabelText, labelStyle.cbvi(), labelStyle.omi(), evberaLabelColor, alignment, (TextAlignment2)1, StringFormat.GenericTypographic);
                }
                // In the forward loop the interval runs to the next label, so the last label gets
                // none.
                if ((axis.aaxl() && evberaIndex < labels.Count - 1))
                {
                    DrawIntervalTicks(canvas, axis, isCrossed, position, bounds.Y, bounds.Bottom, Convert.ToDouble(labels[evberaIndex]), Convert.ToDouble(labels[evberaIndex + 1]));
                }
                DrawAxisLine(canvas, axis, isCrossed, position, evberaLabelY);
            }
        }

        // Linear axes get evenly spaced minor ticks. Log axes already received interval ticks per
        // label gap.
        if (axis.aaxl() == false)
        {
            DrawTickMarks(canvas, axis, isCrossed, position, bounds.Y, bounds.Bottom);
        }
        // The block is given the size of bounds just before ElementRenderer.DrawBlock draws it
        // through the chart context.
        block.GetInner().bebp(bounds.Width);
        block.GetInner().bebq(bounds.Height);
        ElementRenderer.DrawBlock(axis.bnuk(), block);
    }

    /// <summary>
    /// Draws one major tick of length aayt() at y = offset, on the side or sides that the aaxt()
    /// tick mode picks. Mode 0 draws both sides and mode 2 draws none. Modes 1 and 3 each pick one
    /// side, which flips when isCrossed is true, and the cross axis's aauq flag mirrors the choice
    /// once more. Any other mode value draws nothing.
    /// </summary>
    private static void DrawAxisLine(Canvas canvas, Axis2 axis, bool isCrossed, float position, float offset)
    {
        Axis2 crossAxis = GetAxisForPosition(axis);
        bool drawRight = false;
        bool drawLeft = false;

        switch ((axis.aaxt()))
        {
            case (TickMode)1:
                drawRight = true;
                if (isCrossed == true)
                {
                    drawRight = false;
                    drawLeft = true;
                }

                // Example for mode 1: normally right and left when crossed. With aauq set it
                // becomes left when not crossed and right when crossed.
                if ((crossAxis.aauq) == true)
                {
                    if (isCrossed == true)
                    {
                        drawRight = true;
                        drawLeft = false;
                    }
                    else
                    {
                        drawRight = false;
                        drawLeft = true;
                    }
                }
                break;
            case (TickMode)3:
                drawLeft = true;
                if (isCrossed == true)
                {
                    drawLeft = false;
                    drawRight = true;
                }

                // For mode 3 with aauq set: right when not crossed and left when crossed, the
                // mirror of its plain rule.
                if ((crossAxis.aauq) == true)
                {
                    if (isCrossed == false)
                    {
                        drawRight = true;
                        drawLeft = false;
                    }
                    else
                    {
                        drawRight = false;
                        drawLeft = true;
                    }
                }
                break;
            case (TickMode)0:
                drawRight = true;
                drawLeft = true;
                break;
            case (TickMode)2:
                break;
        }

        if (drawRight)
        {
            ShapeDrawing2.FillRegion(canvas, position, offset, position + axis.aayt(), offset, axis.bnul());
        }
        if (drawLeft)
        {
            ShapeDrawing2.FillRegion(canvas, position - axis.aayt(), offset, position, offset, axis.bnul());
        }
    }

    /// <summary>
    /// Draws evenly spaced minor ticks of length aayu() along the axis between top and bottom,
    /// using the aaxx() mode and the same side rules as DrawAxisLine. The step is the minor unit
    /// aaxy() scaled from the aaya()..aaxw() range to pixels.
    /// </summary>
    private static void DrawTickMarks(Canvas canvas, Axis2 axis, bool isCrossed, float position, float top, float bottom)
    {
        // Mode 2 means no ticks, so the method returns before any work is done.
        if ((axis.aaxx() == (TickMode)2))
        {
            return;
        }
        bool drawRight, drawLeft;
        float tickY, step;
        Axis2 crossAxis;
        crossAxis = GetAxisForPosition(axis);
        drawRight = false;
        drawLeft = false;
        switch ((axis.aaxx()))
        {
            case (TickMode)1:
                drawRight = true;
                if ((isCrossed == true))
                {
                    drawRight = false;
                    drawLeft = true;
                }

                if ((crossAxis.aauq))
                {
                    if ((isCrossed == true))
                    {
                        drawRight = true;
                        drawLeft = false;
                    }
                    else
                    {
                        drawRight = false;
                        drawLeft = true;
                    }
                }
                break;
            case (TickMode)3:
                drawLeft = true;
                if ((isCrossed == true))
                {
                    drawLeft = false;
                    drawRight = true;
                }

                if ((crossAxis.aauq))
                {
                    if ((isCrossed == false))
                    {
                        drawRight = true;
                        drawLeft = false;
                    }
                    else
                    {
                        drawRight = false;
                        drawLeft = true;
                    }
                }
                break;
            case (TickMode)0:
                drawRight = true;
                drawLeft = true;
                break;
            case (TickMode)2:
                break;
        }
        // Example: minor 5 over 0..100 and 200 px gives a step of 10 px.
        step = System.Convert.ToSingle((axis.aaxy() / (axis.aaxw() - axis.aaya()) * (bottom - top)));
        // With aaxo() set, ticks start at the top and move down. Otherwise they start at the
        // bottom and the step is negated to move up.
        if ((axis.aaxo()))
        {
            tickY = top;
        }
        else
        {
            tickY = bottom;
            step = -step;
        }
        // The do-while always draws at least the first tick at the edge, then stops once y leaves
        // [top, bottom]. A zero step stops after that first tick.
        do
        {
            if (drawRight)
            {
                ShapeDrawing2.FillRegion(canvas, position, tickY, position + axis.aayu(), tickY, axis.bnul());
            }
            if (drawLeft)
            {
                ShapeDrawing2.FillRegion(canvas, position - axis.aayu(), tickY, position, tickY, axis.bnul());
            }
            tickY += step;
        }
        while (step != 0 && top <= tickY && tickY <= bottom);
    }

    /// <summary>
    /// Draws minor ticks on a log axis between two adjacent label values, using the aaxx() mode and
    /// the same side rules as DrawAxisLine. Bounds come from aaxp of both values, the stride is
    /// upperBound divided by aaxm(), and each tick is mapped back with aaxq and placed linearly in
    /// the bnuu()..bnut() range.
    /// </summary>
    private static void DrawIntervalTicks(Canvas canvas, Axis2 axis, bool isCrossed, float position, float top, float bottom, double previousValue, double currentValue)
    {
        // Mode 2 means no ticks, so the method returns before any work is done.
        if ((axis.aaxx() == (TickMode)2))
        {
            return;
        }
        bool drawRight, drawLeft;
        double tickPosition, interval;
        float tickY;
        double upperBound;
        Axis2 crossAxis;
        crossAxis = GetAxisForPosition(axis);
        drawRight = false;
        drawLeft = false;
        switch ((axis.aaxx()))
        {
            case (TickMode)1:
                drawRight = true;
                if (isCrossed == true)
                {
                    drawRight = false;
                    drawLeft = true;
                }

                if (crossAxis.aauq)
                {
                    if (isCrossed == true)
                    {
                        drawRight = true;
                        drawLeft = false;
                    }
                    else
                    {
                        drawRight = false;
                        drawLeft = true;
                    }
                }
                break;
            case (TickMode)3:
                drawLeft = true;
                if (isCrossed == true)
                {
                    drawLeft = false;
                    drawRight = true;
                }

                if (crossAxis.aauq)
                {
                    if (isCrossed == false)
                    {
                        drawRight = true;
                        drawLeft = false;
                    }
                    else
                    {
                        drawRight = false;
                        drawLeft = true;
                    }
                }
                break;
            case (TickMode)0:
                drawRight = true;
                drawLeft = true;
                break;
            case (TickMode)2:
                break;
        }
        // lowerBound is derived from currentValue and upperBound from previousValue. The callers
        // pass the pair in list order, which differs between the two label loops.
        double lowerBound = axis.aaxp(currentValue);
        upperBound = axis.aaxp(previousValue);
        // Example: upperBound 100 and aaxm() 10 give interval 10, and with lowerBound 10 ticks
        // fall at 20 through 90. The 0.4 and 0.5 margins exclude 10 and 100.
        interval = upperBound / axis.aaxm();
        tickPosition = interval;
        // With aaxo() set, offsets are measured down from top. The else branch measures them up
        // from bottom.
        if ((axis.aaxo()))
        {
            while (tickPosition < upperBound - interval * 0.5)
            {
                if (tickPosition > lowerBound + interval * 0.4)
                {
                    // aaxq maps the position back to axis units, and the offset is that value's
                    // share of the bnuu()..bnut() range times the pixel height.
                    double offset = (axis.aaxq(tickPosition) - axis.bnuu()) * (bottom - top) / (axis.bnut() - axis.bnuu());
                    tickY = System.Convert.ToSingle(top + offset);
                    if (drawRight == true)
                    {
                        ShapeDrawing2.FillRegion(canvas, position, tickY, position + axis.aayu(), tickY, axis.bnul());
                    }
                    if (drawLeft == true)
                    {
                        ShapeDrawing2.FillRegion(canvas, position, tickY, position - axis.aayu(), tickY, axis.bnul());
                    }
                }
                tickPosition += interval;
            }
        }
        else
        {
            while (tickPosition < upperBound - interval * 0.5)
            {
                if (tickPosition > lowerBound + interval * 0.4)
                {
                    double offset = (axis.aaxq(tickPosition) - axis.bnuu()) * (bottom - top) / (axis.bnut() - axis.bnuu());
                    // Measured up from the bottom, matching the non-reversed label placement.
                    tickY = System.Convert.ToSingle(bottom - offset);
                    if (drawRight == true)
                    {
                        ShapeDrawing2.FillRegion(canvas, position, tickY, position + axis.aayu(), tickY, axis.bnul());
                    }
                    if (drawLeft == true)
                    {
                        ShapeDrawing2.FillRegion(canvas, position, tickY, position - axis.aayu(), tickY, axis.bnul());
                    }
                }
                tickPosition += interval;
            }
        }
    }

}
