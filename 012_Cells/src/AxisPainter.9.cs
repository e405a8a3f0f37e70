/*
 * Draws an axis's tick marks, line and labels onto a Canvas, for axes divided evenly, axes
 * measured in DateUnit steps and axes measured in value units. Each routine starts from the
 * ChartContext that axis.bnuk() returns and takes the segment's two end points from CalloutLayout.
 * It picks the walk's start and end by axis.aaxo(), so marks run in the opposite direction when
 * that flag is set. Tick marks are strokes drawn with ShapeDrawing2.FillRegion using the pen from
 * axis.bnul(): the first pass follows the mode from aaxt() with length aayt(), and the second
 * follows aaxx() with length aayu(). The label routines store the text they draw in axis.aaus and
 * then call a tick routine, so one call draws both labels and ticks.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisPainter
{
    /// <summary>
    /// Draws tick marks at evenly spaced points along the axis segment, which is split into
    /// divisions derived from tickCount. The slope of the segment decides whether marks stand
    /// across a horizontal line or stick out sideways from a vertical one. When offset is positive,
    /// the marks are drawn twice, the second time with both end points raised by offset. The
    /// exception is a negative adcw(): then the points are raised once before drawing and only the
    /// raised set is drawn.
    /// </summary>
    private static void DrawTickGrid(Canvas canvas, Axis2 axis, int offset, int tickCount)
    {
        ChartContext context = axis.bnuk();
        context.axnw();
        // Nothing is drawn when both tick modes are None or when axis.bnul().aedk() is false; the
        // canvas is left untouched.
        if (axis.aaxt() == TickMode.None && axis.aaxx() == TickMode.None || !axis.bnul().aedk())
        {
            return;
        }
        PointF[] ends;
        // Marks count between categories when aaxb() or the context's addc() holds. A Depth axis
        // takes the leader end points instead of the box corners and always counts this way.
        bool betweenCategories = axis.aaxb() || axis.bnuk().addc();
        if (axis.aaxf() == AxisKind.Depth)
        {
            ends = CalloutLayout.GetLeaderEndpoints(context);
            betweenCategories = true;
        }
        else
        {
            ends = CalloutLayout.GetBoxCorners(context);
        }
        // The slope angle is the arctangent of |dy/dx|, set to π/2 when both X values match, so a
        // vertical segment needs no division by zero. For ends (0,0) and (100,100) the ratio is 1,
        // the angle is π/4 and degrees is 45; horizontal holds only when degrees is at most
        // AngleThreshold.
        double angle = (ends[1].X == ends[0].X ? 1.5707963267948966 : Math.Atan(Math.Abs((double)((ends[0].Y - ends[1].Y) / (ends[1].X - ends[0].X)))));
        int degrees = ExportHelper.RoundToInt(180 * angle / 3.1415926535897931);
        bool horizontal = degrees <= AngleThreshold;
        int divisions;
        // Between categories each category gets its own division, so 5 ticks give 5 divisions.
        // Otherwise ticks sit on division boundaries and 5 ticks give 4. A single tick would give
        // 0, which is raised to 1 so the steps below never divide by zero.
        if (betweenCategories)
        {
            divisions = tickCount;
        }
        else
        {
            divisions = tickCount - 1;
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        // With a negative adcw() the raised position is used at once and offset is cleared, so the
        // loop below makes one pass only.
        if (context.adcw() < 0 && offset > 0)
        {
            ends[0].Y = ends[0].Y - (float)offset;
            ends[1].Y = ends[1].Y - (float)offset;
            offset = 0;
        }
        // The loop runs at most twice: one pass at the current end points and, if offset is still
        // positive, a second pass after both end points are shifted up by offset.
        while (true)
        {
            if (horizontal)
            {
                bool majorAbove = false;
                bool majorBelow = false;
                // Sides for the first pass: Inside puts marks above the line when adcw() is at
                // least zero and below it otherwise, and Outside does the reverse. Cross puts
                // marks on both sides. None matches no case, so both flags stay false and the walk
                // advances without drawing.
                switch (axis.aaxt())
                {
                    case TickMode.Inside:
                        {
                            if (context.adcw() >= 0)
                            {
                                majorAbove = true;
                            }
                            else
                            {
                                majorBelow = true;
                            }
                            break;
                        }
                    case TickMode.Outside:
                        {
                            if (context.adcw() >= 0)
                            {
                                majorBelow = true;
                            }
                            else
                            {
                                majorAbove = true;
                            }
                            break;
                        }
                    case TickMode.Cross:
                        {
                            majorAbove = true;
                            majorBelow = true;
                            break;
                        }
                }
                // When aaxo() is set the walk starts at ends[1] and heads back to ends[0], so the
                // steps are negative; the range test below accepts either direction.
                PointF start = (!axis.aaxo() ? ends[0] : ends[1]);
                PointF end = (!axis.aaxo() ? ends[1] : ends[0]);
                float stepX = (end.X - start.X) / divisions;
                float stepY = (end.Y - start.Y) / divisions;
                // A zero-length segment gives zero steps, and returning here keeps the walk from
                // spinning forever on one point.
                if (stepX == 0f && stepY == 0f)
                {
                    return;
                }
                float x = start.X;
                float y = start.Y;
                // The walk goes on while x lies between start.X and end.X in either direction, or
                // rounds to the same whole number as either end. The rounding clause keeps the
                // last mark when float steps overshoot: a walk from 0 to 100 in steps of 25 that
                // reaches 100.00001 still draws at 100.
                while (start.X <= x && x <= end.X || start.X >= x && x >= end.X || Math.Round(x) == Math.Round(start.X) || Math.Round(x) == Math.Round(end.X))
                {
                    if (majorAbove)
                    {
                        // Each mark is a stroke of length aayt() that meets the axis line: from
                        // (x, y − aayt()) to (x, y) above, or from (x, y) to (x, y + aayt())
                        // below.
                        ShapeDrawing2.FillRegion(canvas, x, y - axis.aayt(), x, y, axis.bnul());
                    }
                    if (majorBelow)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.aayt(), axis.bnul());
                    }
                    // Advancing aayf() divisions at a time thins the marks: with 4 divisions of 25
                    // and an aayf() of 2, marks land at 0, 50 and 100.
                    x += axis.aayf() * stepX;
                    y += axis.aayf() * stepY;
                }
                bool minorAbove = false;
                bool minorBelow = false;
                switch (axis.aaxx())
                {
                    case TickMode.Inside:
                        {
                            if (context.adcw() >= 0)
                            {
                                minorAbove = true;
                            }
                            else
                            {
                                minorBelow = true;
                            }
                            break;
                        }
                    case TickMode.Outside:
                        {
                            if (context.adcw() >= 0)
                            {
                                minorBelow = true;
                            }
                            else
                            {
                                minorAbove = true;
                            }
                            break;
                        }
                    case TickMode.Cross:
                        {
                            minorAbove = true;
                            minorBelow = true;
                            break;
                        }
                }
                // Second-pass marks start half a stride in, so they fall midway between first-pass
                // marks: with a stride of 25 on a 0–100 segment they sit at 12.5, 37.5, 62.5 and
                // 87.5.
                x = start.X + axis.aayf() * stepX / 2f;
                y = start.Y + axis.aayf() * stepY / 2f;
                while (start.X <= x && x <= end.X || start.X >= x && x >= end.X || Math.Round(x) == Math.Round(start.X) || Math.Round(x) == Math.Round(end.X))
                {
                    if (minorAbove)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y - axis.aayu(), x, y, axis.bnul());
                    }
                    if (minorBelow)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.aayu(), axis.bnul());
                    }
                    // When the first pass has mode None, a second-pass mark is also drawn half a
                    // stride further on. x and y are then moved back so the stride stays aligned.
                    // On 0–100 with stride 25 this adds marks at 25, 50, 75 and 100.
                    if (axis.aaxt() == TickMode.None)
                    {
                        x += axis.aayf() * stepX / 2f;
                        y += axis.aayf() * stepY / 2f;
                        // The extra mark is kept only while the shifted y lies within the
                        // segment's y range or rounds to one of its ends.
                        if (start.Y <= y && y <= end.Y || start.Y >= y && y >= end.Y || Math.Round(y) == Math.Round(start.Y) || Math.Round(y) == Math.Round(end.Y))
                        {
                            if (minorAbove)
                            {
                                ShapeDrawing2.FillRegion(canvas, x, y - axis.aayu(), x, y, axis.bnul());
                            }
                            if (minorBelow)
                            {
                                ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.aayu(), axis.bnul());
                            }
                        }
                        x -= axis.aayf() * stepX / 2f;
                        y -= axis.aayf() * stepY / 2f;
                    }
                    x += axis.aayf() * stepX;
                    y += axis.aayf() * stepY;
                }
            }
            else
            {
                // For a vertical segment the side comes from the context's addg() instead. Inside
                // draws to the right when addg() is below 90 or in [225, 270), and to the left
                // otherwise. Outside swaps the sides, and Cross draws both.
                bool majorRight = false;
                bool majorLeft = false;
                switch (axis.aaxt())
                {
                    case TickMode.Inside:
                        {
                            if (context.addg() < 90 || context.addg() >= 225 && context.addg() < 270)
                            {
                                majorRight = true;
                            }
                            else
                            {
                                majorLeft = true;
                            }
                            break;
                        }
                    case TickMode.Outside:
                        {
                            if (context.addg() < 90 || context.addg() >= 225 && context.addg() < 270)
                            {
                                majorLeft = true;
                            }
                            else
                            {
                                majorRight = true;
                            }
                            break;
                        }
                    case TickMode.Cross:
                        {
                            majorRight = true;
                            majorLeft = true;
                            break;
                        }
                }
                PointF start = (!axis.aaxo() ? ends[0] : ends[1]);
                PointF end = (!axis.aaxo() ? ends[1] : ends[0]);
                float stepX = (end.X - start.X) / divisions;
                float stepY = (end.Y - start.Y) / divisions;
                if (stepX == 0f && stepY == 0f)
                {
                    return;
                }
                float x = start.X;
                float y = start.Y;
                // On a vertical segment the walk is bounded by y rather than x, with the same
                // rounding allowance at both ends.
                while (start.Y <= y && y <= end.Y || start.Y >= y && y >= end.Y || Math.Round(y) == Math.Round(start.Y) || Math.Round(y) == Math.Round(end.Y))
                {
                    if (majorRight)
                    {
                        // Sideways marks run horizontally from the axis point, aayt() long, to the
                        // right of x or to the left of it.
                        ShapeDrawing2.FillRegion(canvas, x, y, x + axis.aayt(), y, axis.bnul());
                    }
                    if (majorLeft)
                    {
                        ShapeDrawing2.FillRegion(canvas, x - axis.aayt(), y, x, y, axis.bnul());
                    }
                    x += axis.aayf() * stepX;
                    y += axis.aayf() * stepY;
                }
                bool minorRight = false;
                bool minorLeft = false;
                switch (axis.aaxx())
                {
                    case TickMode.Inside:
                        {
                            if (context.addg() < 90 || context.addg() >= 225 && context.addg() < 270)
                            {
                                minorRight = true;
                            }
                            else
                            {
                                minorLeft = true;
                            }
                            break;
                        }
                    case TickMode.Outside:
                        {
                            if (context.addg() < 90 || context.addg() >= 225 && context.addg() < 270)
                            {
                                minorLeft = true;
                            }
                            else
                            {
                                minorRight = true;
                            }
                            break;
                        }
                    case TickMode.Cross:
                        {
                            minorRight = true;
                            minorLeft = true;
                            break;
                        }
                }
                // As in the horizontal case, second-pass marks begin half a stride from start and
                // fill the gaps between first-pass marks.
                x = start.X + axis.aayf() * stepX / 2f;
                y = start.Y + axis.aayf() * stepY / 2f;
                while (start.Y <= y && y <= end.Y || start.Y >= y && y >= end.Y || Math.Round(y) == Math.Round(start.Y) || Math.Round(y) == Math.Round(end.Y))
                {
                    if (minorRight)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y, x + axis.aayu(), y, axis.bnul());
                    }
                    if (minorLeft)
                    {
                        ShapeDrawing2.FillRegion(canvas, x - axis.aayu(), y, x, y, axis.bnul());
                    }
                    // The extra half-stride mark, drawn only when the first pass is None, is
                    // bounded by the same y range as the walk itself.
                    if (axis.aaxt() == TickMode.None)
                    {
                        x += axis.aayf() * stepX / 2f;
                        y += axis.aayf() * stepY / 2f;
                        if (start.Y <= y && y <= end.Y || start.Y >= y && y >= end.Y || Math.Round(y) == Math.Round(start.Y) || Math.Round(y) == Math.Round(end.Y))
                        {
                            if (minorRight)
                            {
                                ShapeDrawing2.FillRegion(canvas, x, y, x + axis.aayu(), y, axis.bnul());
                            }
                            if (minorLeft)
                            {
                                ShapeDrawing2.FillRegion(canvas, x - axis.aayu(), y, x, y, axis.bnul());
                            }
                        }
                        x -= axis.aayf() * stepX / 2f;
                        y -= axis.aayf() * stepY / 2f;
                    }
                    x += axis.aayf() * stepX;
                    y += axis.aayf() * stepY;
                }
            }
            // After the first pass, a positive offset triggers one more pass with both end points
            // raised by offset. Clearing offset ends the loop after that second pass.
            if (offset <= 0)
            {
                break;
            }
            ends[0].Y = ends[0].Y - (float)offset;
            ends[1].Y = ends[1].Y - (float)offset;
            offset = 0;
        }
    }

    /// <summary>
    /// Draws tick marks for an axis measured in DateUnit steps between (int)aaya() and (int)aaxw(),
    /// with the division count taken from DateDifference. Unlike DrawTickGrid, it always uses the
    /// box corners and has no Depth case. Each stride is a count of base units rather than a fixed
    /// number of divisions. The offset handling and the side rules match DrawTickGrid.
    /// </summary>
    private static void DrawRotatedTickGrid(Canvas canvas, Axis2 axis, int offset)
    {
        ChartContext context = axis.bnuk();
        context.axnw();
        if (axis.aaxt() == TickMode.None && axis.aaxx() == TickMode.None || !axis.bnul().aedk())
        {
            return;
        }
        PointF[] ends = CalloutLayout.GetBoxCorners(context);
        double angle = (ends[1].X == ends[0].X ? 1.5707963267948966 : Math.Atan(Math.Abs((double)((ends[0].Y - ends[1].Y) / (ends[1].X - ends[0].X)))));
        int degrees = ExportHelper.RoundToInt(180 * angle / 3.1415926535897931);
        bool horizontal = degrees <= AngleThreshold;
        int maxValue = (int)axis.aaxw();
        int minValue = (int)axis.aaya();
        DateUnit baseUnit = axis.aaxg();
        int divisions;
        // Between categories the division count is one more than DateDifference returns, so a
        // result of 6 gives 7 divisions. Otherwise a result of 6 gives 6, and a zero result is
        // raised to 1 so stepX and stepY stay finite.
        if (axis.aaxb() || context.addc())
        {
            divisions = DateDifference(baseUnit, maxValue, minValue, axis.bnuk().aded()) + 1;
        }
        else
        {
            divisions = DateDifference(baseUnit, maxValue, minValue, axis.bnuk().aded());
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        // Same rule as in DrawTickGrid: a negative adcw() applies the offset once, up front, and
        // leaves a single pass.
        if (context.adcw() < 0 && offset > 0)
        {
            ends[0].Y = ends[0].Y - (float)offset;
            ends[1].Y = ends[1].Y - (float)offset;
            offset = 0;
        }
        while (true)
        {
            if (horizontal)
            {
                bool majorAbove = false;
                bool majorBelow = false;
                switch (axis.aaxt())
                {
                    case TickMode.Inside:
                        {
                            if (context.adcw() >= 0)
                            {
                                majorAbove = true;
                            }
                            else
                            {
                                majorBelow = true;
                            }
                            break;
                        }
                    case TickMode.Outside:
                        {
                            if (context.adcw() >= 0)
                            {
                                majorBelow = true;
                            }
                            else
                            {
                                majorAbove = true;
                            }
                            break;
                        }
                    case TickMode.Cross:
                        {
                            majorAbove = true;
                            majorBelow = true;
                            break;
                        }
                }
                // aaxo() reverses the walk exactly as in DrawTickGrid.
                PointF start = (!axis.aaxo() ? ends[0] : ends[1]);
                PointF end = (!axis.aaxo() ? ends[1] : ends[0]);
                float stepX = (end.X - start.X) / divisions;
                float stepY = (end.Y - start.Y) / divisions;
                float x = start.X;
                float y = start.Y;
                while (start.X <= x && x <= end.X || start.X >= x && x >= end.X || Math.Round(x) == Math.Round(start.X) || Math.Round(x) == Math.Round(end.X))
                {
                    if (majorAbove)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y - axis.aayt(), x, y, axis.bnul());
                    }
                    if (majorBelow)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.aayt(), axis.bnul());
                    }
                    // The stride is the per-unit step times the number of base units
                    // DateDifference counts from aaya() to the date AddPeriods returns for aaxv()
                    // and aaxu() applied from aaya(). The same count is used for x and y, so a
                    // count of 3 on 30-pixel units moves 90 pixels.
                    x += stepX * DateDifference(baseUnit, AddPeriods(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), (int)axis.aaya(), axis.bnuk().aded()), (int)axis.aaya(), axis.bnuk().aded());
                    y += stepY * DateDifference(baseUnit, AddPeriods(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), (int)axis.aaya(), axis.bnuk().aded()), (int)axis.aaya(), axis.bnuk().aded());
                }
                bool minorAbove = false;
                bool minorBelow = false;
                switch (axis.aaxx())
                {
                    case TickMode.Inside:
                        {
                            if (context.adcw() >= 0)
                            {
                                minorAbove = true;
                            }
                            else
                            {
                                minorBelow = true;
                            }
                            break;
                        }
                    case TickMode.Outside:
                        {
                            if (context.adcw() >= 0)
                            {
                                minorBelow = true;
                            }
                            else
                            {
                                minorAbove = true;
                            }
                            break;
                        }
                    case TickMode.Cross:
                        {
                            minorAbove = true;
                            minorBelow = true;
                            break;
                        }
                }
                // Second-pass marks here start at the segment start, not half a stride in. They
                // stride by the unit count AddPeriods gives for aaxz() and aaxy().
                x = start.X;
                y = start.Y;
                while (start.X <= x && x <= end.X || start.X >= x && x >= end.X || Math.Round(x) == Math.Round(start.X) || Math.Round(x) == Math.Round(end.X))
                {
                    if (minorAbove)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y - axis.aayu(), x, y, axis.bnul());
                    }
                    if (minorBelow)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.aayu(), axis.bnul());
                    }
                    x += stepX * DateDifference(baseUnit, AddPeriods(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), (int)axis.aaya(), axis.bnuk().aded()), (int)axis.aaya(), axis.bnuk().aded());
                    y += stepY * DateDifference(baseUnit, AddPeriods(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), (int)axis.aaya(), axis.bnuk().aded()), (int)axis.aaya(), axis.bnuk().aded());
                }
            }
            else
            {
                bool majorRight = false;
                bool majorLeft = false;
                switch (axis.aaxt())
                {
                    case TickMode.Inside:
                        {
                            if (context.addg() < 90 || context.addg() >= 225 && context.addg() < 270)
                            {
                                majorRight = true;
                            }
                            else
                            {
                                majorLeft = true;
                            }
                            break;
                        }
                    case TickMode.Outside:
                        {
                            if (context.addg() < 90 || context.addg() >= 225 && context.addg() < 270)
                            {
                                majorLeft = true;
                            }
                            else
                            {
                                majorRight = true;
                            }
                            break;
                        }
                    case TickMode.Cross:
                        {
                            majorRight = true;
                            majorLeft = true;
                            break;
                        }
                }
                PointF start = (!axis.aaxo() ? ends[0] : ends[1]);
                PointF end = (!axis.aaxo() ? ends[1] : ends[0]);
                float stepX = (end.X - start.X) / divisions;
                float stepY = (end.Y - start.Y) / divisions;
                float x = start.X;
                float y = start.Y;
                // On a vertical segment the walk is bounded by y, with the same rounding allowance
                // as DrawTickGrid.
                while (start.Y <= y && y <= end.Y || start.Y >= y && y >= end.Y || Math.Round(y) == Math.Round(start.Y) || Math.Round(y) == Math.Round(end.Y))
                {
                    if (majorRight)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y, x + axis.aayt(), y, axis.bnul());
                    }
                    if (majorLeft)
                    {
                        ShapeDrawing2.FillRegion(canvas, x - axis.aayt(), y, x, y, axis.bnul());
                    }
                    // The vertical stride is computed the same way as the horizontal one, from
                    // aaxv() and aaxu().
                    x += stepX * DateDifference(baseUnit, AddPeriods(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), (int)axis.aaya(), axis.bnuk().aded()), (int)axis.aaya(), axis.bnuk().aded());
                    y += stepY * DateDifference(baseUnit, AddPeriods(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), (int)axis.aaya(), axis.bnuk().aded()), (int)axis.aaya(), axis.bnuk().aded());
                }
                bool minorRight = false;
                bool minorLeft = false;
                switch (axis.aaxx())
                {
                    case TickMode.Inside:
                        {
                            if (context.addg() < 90 || context.addg() >= 225 && context.addg() < 270)
                            {
                                minorRight = true;
                            }
                            else
                            {
                                minorLeft = true;
                            }
                            break;
                        }
                    case TickMode.Outside:
                        {
                            if (context.addg() < 90 || context.addg() >= 225 && context.addg() < 270)
                            {
                                minorLeft = true;
                            }
                            else
                            {
                                minorRight = true;
                            }
                            break;
                        }
                    case TickMode.Cross:
                        {
                            minorRight = true;
                            minorLeft = true;
                            break;
                        }
                }
                x = start.X;
                y = start.Y;
                while (start.Y <= y && y <= end.Y || start.Y >= y && y >= end.Y || Math.Round(y) == Math.Round(start.Y) || Math.Round(y) == Math.Round(end.Y))
                {
                    if (minorRight)
                    {
                        ShapeDrawing2.FillRegion(canvas, x, y, x + axis.aayu(), y, axis.bnul());
                    }
                    if (minorLeft)
                    {
                        ShapeDrawing2.FillRegion(canvas, x - axis.aayu(), y, x, y, axis.bnul());
                    }
                    bool dateFlag = axis.bnuk().aded();
                    x += stepX * DateDifference(baseUnit, AddPeriods(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), (int)axis.aaya(), dateFlag), (int)axis.aaya(), dateFlag);
                    y += stepY * DateDifference(baseUnit, AddPeriods(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), (int)axis.aaya(), dateFlag), (int)axis.aaya(), dateFlag);
                }
            }
            // Same two-pass rule for a positive offset as in DrawTickGrid.
            if (offset <= 0)
            {
                break;
            }
            ends[0].Y = ends[0].Y - (float)offset;
            ends[1].Y = ends[1].Y - (float)offset;
            offset = 0;
        }
    }

    /// <summary>
    /// Draws a horizontal value axis: the axis line, a centred label under each value in axis.aaur
    /// that sits exactly one major unit from a neighbour, and finally the tick marks through
    /// DrawMinorGridLines. Labels are placed by linear interpolation between the axis minimum and
    /// maximum, in log10 space when aaxl() is set.
    /// </summary>
    internal static void DrawDataValueLabels(Canvas canvas, Axis2 axis)
    {
        // Returns before drawing anything when axnr().becc() holds, so no line, labels or ticks
        // appear.
        if (axis.bnuk().axnr().becc())
        {
            return;
        }
        ChartContext context = axis.bnuk();
        context.addw();
        context.axnw();
        PointF[] ends = CalloutLayout.GetBoxCorners(context);
        ShapeDrawing2.FillLine(canvas, ends[0], ends[1], axis.bnul());
        LabelStyle2 labelStyle = axis.bnup();
        DataPoint2 firstPoint = context.axnq().azfl(0).bwyn().afqb(0);
        // The point from axnq().azfl(0).bwyn().afqb(0) supplies the number format and its link
        // flag. With no such point, the format is empty and the flag defaults to true. Source
        // formatting is used only when labelStyle.cbvg() holds and the point exists.
        string numberFormat = (firstPoint != null ? firstPoint.bnry() : string.Empty);
        bool linkedToSource = (firstPoint != null ? firstPoint.bnrz() : true);
        bool useSourceFormat = false;
        if (labelStyle.cbvg() && firstPoint != null)
        {
            useSourceFormat = true;
        }
        float top = 0f;
        // Labels hang below the axis line, starting one tick length, aayt(), under ends[0].Y.
        top = ends[0].Y + axis.aayt();
        ArrayList values = axis.aaur;
        // On a log axis (aaxl()), maximum, minimum and major unit are converted with SafeLog10.
        // The values in aaur are compared in that space, and PowerOfTen turns each one back for
        // display.
        double maxValue = (axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxw()) : axis.aaxw());
        double minValue = (axis.aaxl() ? ExportHelper.SafeLog10(axis.aaya()) : axis.aaya());
        double majorUnit = (axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxu()) : axis.aaxu());
        axis.aawz(axis.aaur.Count);
        for (int i = 0; i < axis.aaur.Count; i++)
        {
            double value = (double)axis.aaur[i];
            double displayValue = (axis.aaxl() ? ExportHelper.PowerOfTen(value) : value);
            // A value is labelled only if it sits exactly one major unit from a neighbour. From
            // the third value on, it is compared with the previous value; the first two values are
            // compared with the next value when one exists. For 0, 10, 20, 25 with a major unit of
            // 10, the first three are labelled and 25 is skipped. A lone value is always labelled.
            if (i - 1 > 0)
            {
                if (Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i - 1]))) != majorUnit)
                {
                    continue;
                }
            }
            else if (i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i + 1]))) != majorUnit)
            {
                continue;
            }
            // The offset is the value's share of the axis range times the width from awkx(). With
            // range 0–100, width 400 and value 25, the label centres 100 pixels right of
            // ends[0].X, or 100 pixels left of ends[1].X when aaxo() reverses the axis.
            float position = (float)((value - minValue) / (maxValue - minValue) * context.axnw().awkx());
            if (!axis.aaxo())
            {
                position = ends[0].X + position;
            }
            else
            {
                position = ends[1].X - position;
            }
            // Labels are drawn only when aayb() is not None; the filter and position steps run
            // either way.
            if (axis.aayb() != AxisKind2.None)
            {
                // With aays() set, the value is divided by 100 and the number format switches to
                // the one StringPool yields. numberFormat is not reset, so the switch holds for
                // the rest of the loop.
                if (axis.aays())
                {
                    displayValue = displayValue / 100d;
                    numberFormat = StringPool.Lookup(-187824775);
                }
                string text = string.Empty;
                // On a linear axis the value is scaled by ten to the power bnur().abob() before
                // formatting; log values are left as they are.
                displayValue = (axis.aaxl() ? displayValue : displayValue * Math.Pow(10d, axis.bnur().abob()));
                Color color = labelStyle.omk();
                // Source formatting goes through CellRenderer.FormatValue with the data point's
                // format and link flag. Otherwise FormatLabelText builds the text, and the label
                // style's cbvf() format decides the negative colour.
                if (useSourceFormat)
                {
                    text = CellRenderer.FormatValue(axis.bnuk().adex(), displayValue, numberFormat, linkedToSource, context.aded());
                    color = CellRenderer.ApplyNegativeColor(displayValue, numberFormat, color);
                }
                else
                {
                    text = FormatLabelText(axis, displayValue);
                    color = CellRenderer.ApplyNegativeColor(displayValue, labelStyle.cbvf(), color);
                }
                // The drawn text is stored in aaus at the value's index; aawz() was called earlier
                // with the number of values.
                axis.aaus[i] = text;
                // The label box is aauv wide and aauw high, centred horizontally on the value's
                // position and top-aligned under the axis.
                RectangleF labelBounds = new RectangleF(position - axis.aauv / 2f, top, axis.aauv, axis.aauw);
                DrawRotatedText(canvas, Rectangle.Round(labelBounds), text, labelStyle.cbvi(), labelStyle.omi(), color, TextAlignment2.Center, TextAlignment2.Top);
            }
        }
        DrawMinorGridLines(canvas, axis);
    }

    /// <summary>
    /// Draws tick marks along a horizontal value axis in axis units, with one pixel step per unit
    /// of the range aaya() to aaxw(). First-pass marks fall every aaxu() units and second-pass
    /// marks every aaxy() units, both starting at the segment start. Sides are fixed whatever
    /// adcw() returns: Inside above, Outside below, Cross both.
    /// </summary>
    private static void DrawMinorGridLines(Canvas canvas, Axis2 axis)
    {
        ChartContext context = axis.bnuk();
        context.axnw();
        if (axis.aaxt() == TickMode.None && axis.aaxx() == TickMode.None || !axis.bnul().aedk())
        {
            return;
        }
        PointF[] ends = CalloutLayout.GetBoxCorners(context);
        bool drawAbove = false;
        bool drawBelow = false;
        switch (axis.aaxt())
        {
            case TickMode.Inside:
                {
                    drawAbove = true;
                    break;
                }
            case TickMode.Outside:
                {
                    drawBelow = true;
                    break;
                }
            case TickMode.Cross:
                {
                    drawAbove = true;
                    drawBelow = true;
                    break;
                }
            case TickMode.None:
                {
                    break;
                }
        }
        PointF start = (!axis.aaxo() ? ends[0] : ends[1]);
        PointF end = (!axis.aaxo() ? ends[1] : ends[0]);
        // step is pixels per axis unit: a 400-pixel segment over 0–100 gives 4. With an aaxu() of
        // 20, marks fall every 80 pixels at 0, 80, …, 400, six in all.
        float step = (float)((end.X - start.X) / (axis.aaxw() - axis.aaya()));
        float x = start.X;
        float y = start.Y;
        while (start.X <= x && x <= end.X || start.X >= x && x >= end.X || Math.Round(x) == Math.Round(start.X) || Math.Round(x) == Math.Round(end.X))
        {
            if (drawAbove)
            {
                ShapeDrawing2.FillRegion(canvas, x, y - axis.aayt(), x, y, axis.bnul());
            }
            if (drawBelow)
            {
                ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.aayt(), axis.bnul());
            }
            // Only x advances; y stays at start.Y for every mark in both passes.
            x += step * (float)axis.aaxu();
        }
        drawAbove = false;
        drawBelow = false;
        switch (axis.aaxx())
        {
            case TickMode.Inside:
                {
                    drawAbove = true;
                    break;
                }
            case TickMode.Outside:
                {
                    drawBelow = true;
                    break;
                }
            case TickMode.Cross:
                {
                    drawAbove = true;
                    drawBelow = true;
                    break;
                }
        }
        x = start.X;
        y = start.Y;
        // The second pass walks the same range from the start again, with marks aayu() long.
        while (start.X <= x && x <= end.X || start.X >= x && x >= end.X || Math.Round(x) == Math.Round(start.X) || Math.Round(x) == Math.Round(end.X))
        {
            if (drawAbove)
            {
                ShapeDrawing2.FillRegion(canvas, x, y - axis.aayu(), x, y, axis.bnul());
            }
            if (drawBelow)
            {
                ShapeDrawing2.FillRegion(canvas, x, y, x, y + axis.aayu(), axis.bnul());
            }
            x += step * (float)axis.aaxy();
        }
    }

    /// <summary>
    /// Draws labels for a vertical category axis, one per slot of equal height, to the left of the
    /// axis line. It then draws the tick marks through DrawVerticalTickGrid and, when levels exist,
    /// multi-level labels through the other DrawAxisLabels overload. A TimeScale axis is handed to
    /// DrawCategoryLabels2 instead.
    /// </summary>
    internal static void DrawAxisLabels(Canvas canvas, Axis2 axis, int count, Rectangle bounds)
    {
        if (axis.bnuk().axnr().becc())
        {
            return;
        }
        if (axis.aaxh() == AxisKind3.TimeScale)
        {
            DrawCategoryLabels2(canvas, axis);
            return;
        }
        ChartContext context = axis.bnuk();
        context.axnw();
        PointF[] ends = CalloutLayout.GetBoxCorners(context);
        CalloutLayout.GetAnchorPoint(context);
        // crossOffset is where this axis crosses, in the units of the axis that context.axns()
        // returns. It is the distance from that axis's minimum to aaxi(), or from aaxi() to its
        // maximum when that axis is reversed.
        double crossOffset;
        if (context.axns().aaxo())
        {
            crossOffset = context.axns().aaxw() - context.axns().aaxi();
        }
        else
        {
            crossOffset = context.axns().aaxi() - context.axns().aaya();
        }
        // The crossing is converted to pixels across the width from awkx() and truncated to int:
        // range 0–100, crossing value 25 and width 400 give 100.
        int crossPosition = (int)(crossOffset / (context.axns().aaxw() - context.axns().aaya()) * context.axnw().awkx());
        // A vertical line awkz() tall is drawn up from ends[0]. A second one is drawn at the
        // crossing when it lies right of ends[0].X.
        ShapeDrawing2.FillRegion(canvas, ends[0].X, ends[0].Y, ends[0].X, ends[0].Y - context.axnw().awkz(), axis.bnul());
        if (crossPosition > 0)
        {
            ShapeDrawing2.FillRegion(canvas, ends[0].X + crossPosition, ends[0].Y, ends[0].X + crossPosition, ends[0].Y - context.axnw().awkz(), axis.bnul());
        }
        // With NextToAxis the labels follow the crossing line instead of ends[0].
        if (axis.aayb() == AxisKind2.NextToAxis)
        {
            ends[0].X += crossPosition;
        }
        float left = 0f;
        float spacing = axis.bnup().oml();
        TextAlignment2 alignment = TextAlignment2.Right;
        // Labels are right-aligned in a column aauy wide that ends spacing pixels left of the axis
        // line.
        left = ends[0].X - axis.aauy - spacing;
        // The slot height splits awkz() evenly by count: a count of 10 over 300 pixels gives
        // 30-pixel slots.
        float slot = context.axnw().awkz() / count;
        LabelStyle2 labelStyle = axis.bnup();
        ArrayList categories = axis.bnuk().axnq().azfl();
        bool useCategoryFormats = false;
        if (labelStyle.cbvg())
        {
            if (categories.Count > 0)
            {
                useCategoryFormats = true;
            }
        }
        axis.aawz(count);
        // Each label centres on the middle of its slot: with 30-pixel slots, label i = 2 centres
        // 75 pixels in. Without aaxo(), slots count upward from ends[0].Y; with it, they count
        // downward from the top at ends[0].Y − awkz(). The box is raised by half of aaux to centre
        // it.
        for (int i = 0; i < count; i++)
        {
            double center = i * slot;
            center += slot / 2f;
            float top;
            if (axis.aaxo())
            {
                top = (float)(ends[0].Y - context.axnw().awkz() + center) - axis.aaux / 2f;
            }
            else
            {
                top = (float)(ends[0].Y - center) - axis.aaux / 2f;
            }
            // Only every aayd()-th slot is labelled, and only while aaur has an entry for it; an
            // aayd() of 2 labels slots 0, 2, 4 and so on.
            if (axis.aayb() != AxisKind2.None && i % axis.aayd() == 0 && i < axis.aaur.Count)
            {
                string text = string.Empty;
                Color color = labelStyle.omk();
                // Without category formats, the value goes through FormatLabelText. With them,
                // slot i takes the caption and visibility of categories[i] as format and link
                // flag. When there are fewer categories than slots, the format is empty and
                // unlinked.
                if (!useCategoryFormats)
                {
                    text = FormatLabelText(axis, axis.aaur[i]);
                    color = CellRenderer.ApplyNegativeColor(axis.aaur[i], labelStyle.cbvf(), color);
                }
                else
                {
                    string format = (i < categories.Count ? ((StyleNode)categories[i]).GetCaption() : string.Empty);
                    bool linkedToSource = (i < categories.Count ? ((StyleNode)categories[i]).GetVisible() : false);
                    text = CellRenderer.FormatValue(axis.bnuk().adex(), axis.aaur[i], format, linkedToSource, context.aded());
                    color = CellRenderer.ApplyNegativeColor(axis.aaur[i], format, color);
                }
                axis.aaus[i] = text;
                RectangleF labelBounds = new RectangleF(left, top, axis.aauy, axis.aaux);
                DrawRotatedText(canvas, Rectangle.Round(labelBounds), text, labelStyle.cbvi(), labelStyle.omi(), color, alignment, TextAlignment2.Center);
            }
        }
        // Ticks are drawn with the same crossPosition and slot count used for the labels.
        DrawVerticalTickGrid(canvas, axis, crossPosition, count);
        ArrayList[] levels = context.axnq().azfn();
        // Multi-level labels are drawn only when azfn() yields at least one level, there are
        // categories, and aayb() is not None.
        if (levels != null && levels.Length != 0 && categories.Count > 0 && axis.aayb() != AxisKind2.None)
        {
            StyleNode firstNode = (StyleNode)((IList)levels[0])[0];
            string firstText = CellRenderer.FormatValue(axis.bnuk().adex(), firstNode.GetValue(), firstNode.GetCaption(), firstNode.GetVisible(), context.aded());
            TextMeasurer3.MeasureWrapped(axis.bnuk().rnj(), firstText, 0, labelStyle.omi(), ImageTextHelper.ToSizeF(bounds.Size), TextAlignment2.Center, TextAlignment2.Center, context.rno());
            float levelTop = 0f;
            // Level labels start from the axis's bottom end, or from its top when reversed. Their
            // column moves left past the axis by one spacing per level plus one, and by the width
            // aauv.
            if (!axis.aaxo())
            {
                levelTop = ends[0].Y;
            }
            else
            {
                levelTop = ends[0].Y - context.axnw().awkz();
            }
            left = ends[0].X - spacing * (levels.Length + 1) - axis.aauv;
            float axisX = ends[0].X;
            DrawAxisLabels(canvas, levels, true, axis, labelStyle, (double)slot, bounds, spacing, axisX, left, levelTop);
        }
    }

    /// <summary>
    /// Draws labels for a TimeScale vertical axis. Each value in aaur is read as an integer date
    /// and placed in the slot that DateDifference gives from the axis minimum, so gaps between
    /// dates leave empty slots. It draws the same axis and crossing lines as DrawAxisLabels and
    /// ends by drawing date ticks through DrawVerticalDateTickGrid.
    /// </summary>
    private static void DrawCategoryLabels2(Canvas canvas, Axis2 axis)
    {
        ChartContext context = axis.bnuk();
        ChartLayout layout = context.axnw();
        PointF[] ends = CalloutLayout.GetBoxCorners(context);
        CalloutLayout.GetAnchorPoint(context);
        double crossOffset;
        if (context.axns().aaxo())
        {
            crossOffset = context.axns().aaxw() - context.axns().aaxi();
        }
        else
        {
            crossOffset = context.axns().aaxi() - context.axns().aaya();
        }
        int crossPosition = (int)(crossOffset / (context.axns().aaxw() - context.axns().aaya()) * context.axnw().awkx());
        ShapeDrawing2.FillRegion(canvas, ends[0].X, ends[0].Y, ends[0].X, ends[0].Y - context.axnw().awkz(), axis.bnul());
        if (crossPosition > 0)
        {
            ShapeDrawing2.FillRegion(canvas, ends[0].X + crossPosition, ends[0].Y, ends[0].X + crossPosition, ends[0].Y - context.axnw().awkz(), axis.bnul());
        }
        if (axis.aayb() == AxisKind2.NextToAxis)
        {
            ends[0].X += crossPosition;
        }
        ArrayList values = axis.aaur;
        float left = 0f;
        float spacing = axis.bnup().oml();
        float halfHeight = axis.aauw / 2f;
        TextAlignment2 alignment = TextAlignment2.Right;
        left = ends[0].X - axis.aauv - spacing;
        LabelStyle2 labelStyle = axis.bnup();
        ArrayList categories = axis.bnuk().axnq().azfl();
        int maxValue = (int)axis.aaxw();
        int minValue = (int)axis.aaya();
        DateUnit baseUnit = axis.aaxg();
        // The axis has one slot more than the DateDifference from minimum to maximum: a difference
        // of 4 gives 5 slots, 40 pixels each on a 200-pixel axis.
        int slotCount = DateDifference(baseUnit, maxValue, minValue, axis.bnuk().aded()) + 1;
        float slot = layout.awkz() / slotCount;
        axis.aawz(values.Count);
        for (int i = 0; i < values.Count; i++)
        {
            // Values are read through ToString and int.Parse, so a value whose text is not an
            // integer throws a FormatException.
            int date = int.Parse(axis.aaur[i].ToString());
            // A date that DateDifference counts 2 units past the minimum lands in slot 2. With
            // 40-pixel slots it centres at 2.5 × 40 = 100 pixels from the end.
            int index = DateDifference(baseUnit, date, minValue, axis.bnuk().aded());
            float center = (float)(slot * index);
            center += slot / 2f;
            float y;
            if (axis.aaxo())
            {
                y = (float)(ends[0].Y - context.axnw().awkz() + center);
            }
            else
            {
                y = (float)(ends[0].Y - center);
            }
            if (axis.aayb() != AxisKind2.None && i % axis.aayd() == 0 && i < axis.aaur.Count)
            {
                string text = string.Empty;
                Color color = labelStyle.omk();
                text = FormatLabelText(axis, date);
                color = CellRenderer.ApplyNegativeColor(date, labelStyle.cbvf(), color);
                // When cbvg() and azff both hold, the first category whose value converts to an
                // int equal to the date supplies the format and link flag. These replace the
                // default text and colour; with no match the defaults stay.
                if (labelStyle.cbvg() && context.axnq().azff)
                {
                    string format = string.Empty;
                    bool linkedToSource = false;
                    foreach (StyleNode node in categories)
                    {
                        int nodeValue;
                        if (AxisScaleHelper.TryConvertToInt(node.GetValue(), context.aded(), out nodeValue) && nodeValue == Convert.ToInt32(date))
                        {
                            format = node.GetCaption();
                            linkedToSource = node.GetVisible();
                            text = CellRenderer.FormatValue(axis.bnuk().adex(), date, format, linkedToSource, context.aded());
                            color = CellRenderer.ApplyNegativeColor(date, format, color);
                            break;
                        }
                    }
                }
                axis.aaus[i] = text;
                // The box is aauv wide and aauw high, centred vertically on the slot centre, with
                // its text right-aligned.
                RectangleF labelBounds = new RectangleF(left, y - halfHeight, axis.aauv, axis.aauw);
                DrawRotatedText(canvas, Rectangle.Round(labelBounds), text, labelStyle.cbvi(), labelStyle.omi(), color, alignment, TextAlignment2.Center);
            }
        }
        DrawVerticalDateTickGrid(canvas, crossPosition, axis);
    }
}
