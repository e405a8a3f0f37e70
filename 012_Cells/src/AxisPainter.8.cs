/*
 * Places and draws chart axis labels and tick marks, and can also measure where category labels
 * would fall without drawing them. GetLabelsBounds repeats the category placement arithmetic of
 * DrawCategoryAxis and DrawCategoryLabels, but it collects each label rectangle and returns their
 * union instead of drawing. The category methods share one pattern. They turn the value axis
 * crossing into a pixel offset, split the edge between two corner points into equal steps, and
 * choose a layout from the edge's slope and the sign of adcw() before drawing each label.
 * DrawValueLabels stacks labels up a vertical line from an anchor point and finishes with
 * DrawTickMarks. The drawing methods size aaus with aawz and fill it with each label's text as
 * they go.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisPainter
{
    /// <summary>
    /// Returns the union, in whole pixels, of the label rectangles the category layout would
    /// produce, or Rectangle.Empty when no label gets a positive size. count is the number of
    /// categories used outside the date mode. stackVertically replaces the step along the edge with
    /// a purely vertical one. Unlike the draw methods it does not write aaus, but for a date axis
    /// it does change the axis through aaxl and aaww.
    /// </summary>
    internal static Rectangle GetLabelsBounds(Canvas canvas, Axis2 axis, int count, bool stackVertically)
    {
        // Works on a shallow copy of aaur, so the axis's own list object is not the one iterated.
        // Only values.Count is read from it below.
        ArrayList values = (ArrayList)axis.aaur.Clone();
        ChartContext context = axis.bnuk();
        context.axnw();
        bool isCategory = true;
        PointF[] corners;
        // aaxf() equal to zero selects the box edge from GetBoxCorners and the category layout.
        // Any other value takes the two leader endpoints and treats the axis as non-category, so
        // divisions later equal the number of values.
        if ((int)axis.aaxf() == 0)
        {
            corners = CalloutLayout.GetBoxCorners(context);
        }
        else
        {
            corners = CalloutLayout.GetLeaderEndpoints(context);
            isCategory = false;
        }
        bool isDateAxis = false;
        // When aaxh() is 2 on a category axis, divisions come from DateDifference between the
        // scale ends instead of from count. The axis is also switched with aaxl(false) and aaww(1)
        // before anything further reads it.
        if (isCategory && axis.aaxh() == (AxisKind3)2)
        {
            isDateAxis = true;
            axis.aaxl(false);
            axis.aaww(1);
        }
        int divisions = 0;
        Axis2 valueAxis = context.axns();
        double maximum = valueAxis.bnut();
        double minimum = valueAxis.bnuu();
        double crossAt = valueAxis.bnuv();
        bool crossesAtMinimum = false;
        // crossesAtMinimum is true when the value axis' aaya() equals aaxi(). A true value later
        // blocks the above-edge placement used when adcw() is negative.
        if (valueAxis.aaya() == valueAxis.aaxi())
        {
            crossesAtMinimum = true;
        }
        // Turns the crossing value into a distance from the baseline end of the value axis.
        // Example: bnut 100, bnuu 0 and bnuv 25 give crossAt 25 normally, or 75 when aaxo()
        // reverses the value axis.
        if (valueAxis.aaxo())
        {
            crossAt = maximum - crossAt;
        }
        else
        {
            crossAt -= minimum;
        }
        // Scales that distance to pixels over the label spacing and truncates it to int. A crossAt
        // of 25 over a range of 100 with a spacing of 200 gives an offset of 50.
        int offset = (int)(crossAt / (maximum - minimum) * (double)context.axnw().GetLabelSpacing());
        // Labels move up by the offset onto the crossing line only when aayb() is 2. Otherwise
        // they stay on the box edge.
        if (axis.aayb() == (AxisKind2)2)
        {
            corners[0].Y -= offset;
            corners[1].Y -= offset;
        }
        context.axnq();
        axis.bnup();
        context.axnq().azfl();
        context.axnq().azfn();
        // labelGap is the distance kept between the edge and each label box, in whichever
        // direction the chosen layout pushes the label.
        float labelGap = axis.bnup().oml();
        // betweenCategories decides whether labels sit in the middle of each division or on the
        // division boundaries. It also decides whether the number of divisions equals the category
        // count or one less.
        bool betweenCategories = axis.aaxb() || context.addc();
        divisions = 0;
        if (isCategory)
        {
            if (isDateAxis)
            {
                int maxValue = (int)context.axnk().aaxw();
                int minValue = (int)context.axnk().aaya();
                DateUnit baseUnit = axis.aaxg();
                // Between categories, the date span gets one extra division, so a DateDifference
                // of 6 units is cut into 7 slots. On boundaries it is cut into 6 slots, and a
                // difference of 0 is raised to 1 so the step division below has a non-zero
                // divisor.
                if (betweenCategories)
                {
                    divisions = DateDifference(baseUnit, maxValue, minValue, axis.bnuk().aded()) + 1;
                }
                else
                {
                    int difference = DateDifference(baseUnit, maxValue, minValue, axis.bnuk().aded());
                    divisions = difference;
                    if (difference == 0)
                    {
                        divisions = 1;
                    }
                }
            }
            else if (betweenCategories)
            {
                divisions = count;
            }
            else
            {
                // On boundaries, n categories span n-1 gaps, so 5 categories give 4 divisions. A
                // single category is raised from 0 to 1 division.
                divisions = count - 1;
                if (divisions == 0)
                {
                    divisions = 1;
                }
            }
        }
        else
        {
            divisions = values.Count;
        }
        // The step per division along the edge. Example: corners (100,300) and (500,300) with 4
        // divisions give stepX 100 and stepY 0.
        float stepX = (corners[1].X - corners[0].X) / (float)divisions;
        float stepY = (corners[1].Y - corners[0].Y) / (float)divisions;
        // Vertical stacking drops the horizontal step and spreads the slots over the label spacing
        // instead of along the edge.
        if (isCategory & stackVertically)
        {
            stepX = 0f;
            stepY = (float)(context.axnw().GetLabelSpacing() / divisions);
        }
        // The angle of the edge against the horizontal, from 0 up to a right angle. A vertical
        // edge (equal X) gets π/2 directly so the slope division is never taken. Corners (0,0) and
        // (100,100) give atan(1), which rounds to 45 degrees.
        double angle = ((corners[1].X == corners[0].X) ? 1.5707963267948966d : Math.Atan((double)Math.Abs((corners[0].Y - corners[1].Y) / (corners[1].X - corners[0].X))));
        int degrees = ExportHelper.RoundToInt(angle * 180.0 / Math.PI);
        bool nearlyHorizontal = false;
        // Edges whose rounded angle is at most AngleThreshold are laid out like a horizontal edge,
        // with each label hanging under its slot point. Steeper edges push labels sideways
        // instead.
        if (degrees <= AngleThreshold)
        {
            nearlyHorizontal = true;
        }
        ArrayList labelRects = new ArrayList();
        for (int i = 0; i < values.Count; i++)
        {
            // A reversed axis (aaxo) walks the values from the end, so index runs backwards while
            // i still sets the position. The interval test below uses index, so which labels are
            // kept follows the value order, not the slot order.
            int index = i;
            if (axis.aaxo())
            {
                index = values.Count - 1 - i;
            }
            // aayb() equal to 3 hides every label. Otherwise only every aayd()-th index is placed;
            // for example, aayd() of 2 keeps indices 0, 2 and 4.
            if (axis.aayb() == (AxisKind2)3 || index % axis.aayd() != 0)
            {
                continue;
            }
            RectangleF rect = RectangleF.Empty;
            // A non-negative adcw() puts labels below the edge, pushed down by labelGap. The
            // else-if branch mirrors this above the edge, but only when adcw() is negative, the
            // value axis does not cross at its minimum, and aayb() is 2. In every other case rect
            // stays empty and the label is dropped.
            if (context.adcw() >= 0)
            {
                if (corners[0].Y == corners[1].Y)
                {
                    // Centers the label box under the middle of slot i. With corners[0].X at 100,
                    // stepX 100 and aauv 60, label 2 starts at 100 + 200 + 50 - 30 = 320.
                    rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauv / 2f;
                    rect.Y = corners[0].Y + labelGap;
                    // The on-boundary layout moves each label back half a step onto the division
                    // line. Label 2 above then starts at 270, which centers it on X 300.
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                    }
                    rect.Width = axis.aauv;
                    rect.Height = axis.aauw;
                }
                else
                {
                    if (nearlyHorizontal)
                    {
                        rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauv / 2f;
                        // On a shallow slope the box top sits labelGap below the slot midpoint,
                        // which follows the slope through stepY.
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f;
                        rect.Y += labelGap;
                        rect.Width = axis.aauv;
                        rect.Height = axis.aauw;
                    }
                    else
                    {
                        // The horizontal distance that keeps a label clear of a slanted edge: half
                        // the label height over tan(angle), plus the gap over sin(angle). With a
                        // height of 20, a gap of 4 and 45 degrees this is 10 + 5.66, about 15.7
                        // pixels.
                        float shift = (float)((double)(axis.aauw / 2f) / Math.Tan(angle) + (double)labelGap / Math.Sin(angle));
                        // The signs of the two steps give the direction of the edge. Depending on
                        // them, the box either ends shift pixels left of the slot point (hence the
                        // extra minus aauv) or starts shift pixels right of it.
                        if (stepX > 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauv;
                        }
                        else if (stepX < 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                        }
                        else if (stepX < 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauv;
                        }
                        else
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                        }
                        // Vertically the box is centered on the slot point, whichever side it was
                        // pushed to.
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f - axis.aauw / 2f;
                        rect.Width = axis.aauv;
                        rect.Height = axis.aauw;
                    }
                    // The boundary shift applies along both axes on a sloped edge, moving the slot
                    // point back half a step along the line.
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                        rect.Y -= stepY / 2f;
                    }
                }
            }
            else if (context.adcw() < 0 && !crossesAtMinimum && axis.aayb() == (AxisKind2)2)
            {
                if (corners[0].Y == corners[1].Y)
                {
                    rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauv / 2f;
                    // In the above-edge variant the box bottom sits labelGap above the edge, so
                    // its top is the edge Y minus the height minus the gap.
                    rect.Y = corners[0].Y - axis.aauw - labelGap;
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                    }
                    rect.Width = axis.aauv;
                    rect.Height = axis.aauw;
                }
                else
                {
                    if (nearlyHorizontal)
                    {
                        rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauv / 2f;
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f;
                        // The box is lifted by the gap and then by its own height, so its bottom
                        // edge ends labelGap above the slot point.
                        rect.Y -= labelGap;
                        rect.Y -= axis.aauw;
                        rect.Width = axis.aauv;
                        rect.Height = axis.aauw;
                    }
                    else
                    {
                        float shift = (float)((double)(axis.aauw / 2f) / Math.Tan(angle) + (double)labelGap / Math.Sin(angle));
                        // The same four-way choice as below the edge, but with the sign of stepY
                        // flipped in each test, since the label now lies on the other side of the
                        // line.
                        if (stepX > 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauv;
                        }
                        else if (stepX < 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                        }
                        else if (stepX < 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauv;
                        }
                        else
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                        }
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f - axis.aauw / 2f;
                        rect.Width = axis.aauv;
                        rect.Height = axis.aauw;
                    }
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                        rect.Y -= stepY / 2f;
                    }
                }
            }
            // Only rectangles with a positive size count. Labels that matched neither placement
            // branch keep RectangleF.Empty and drop out here.
            if (!rect.IsEmpty && rect.Width > 0f && rect.Height > 0f)
            {
                labelRects.Add(rect);
            }
        }
        // Grows an integer rectangle to cover every label, truncating float coordinates toward
        // zero. Example: (10,5,20,10) followed by (40,0,20,10). The second raises the top to 0, so
        // the height becomes 15, and its right edge of 60 widens the union to give (10,0,50,15).
        Rectangle result = Rectangle.Empty;
        for (int j = 0; j < labelRects.Count; j++)
        {
            RectangleF labelRect = (RectangleF)labelRects[j];
            // A Rectangle is empty only when all four fields are zero, so the first kept label
            // seeds the union.
            if (result.IsEmpty)
            {
                result = new Rectangle((int)labelRect.X, (int)labelRect.Y, (int)labelRect.Width, (int)labelRect.Height);
                continue;
            }
            if ((float)result.X > labelRect.X)
            {
                // When the union extends left or up, the size grows by the same amount the origin
                // moves, so the opposite edge stays where it was.
                result.Width += (int)((float)result.X - labelRect.X);
                result.X = (int)labelRect.X;
            }
            if ((float)result.Y > labelRect.Y)
            {
                result.Height += (int)((float)result.Y - labelRect.Y);
                result.Y = (int)labelRect.Y;
            }
            if ((float)result.Right < labelRect.Right)
            {
                result.Width += (int)(labelRect.Right - (float)result.Right);
            }
            if ((float)result.Bottom < labelRect.Bottom)
            {
                result.Height += (int)(labelRect.Bottom - (float)result.Bottom);
            }
        }
        return result;
    }

    /// <summary>
    /// Draws the value axis line up from the anchor by the label spacing, then each label with its
    /// own tick line, then the run of tick marks along the line. It returns at once when becc() on
    /// the context's axnr() is true.
    /// </summary>
    internal static void DrawValueLabels(Canvas canvas, Axis2 axis)
    {
        if (axis.bnuk().axnr().becc())
        {
            return;
        }
        ChartContext context = axis.bnuk();
        context.addw();
        PointF anchor = CalloutLayout.GetAnchorPoint(context);
        ShapeDrawing2.FillRegion(canvas, anchor.X, anchor.Y, anchor.X, anchor.Y - (float)context.axnw().GetLabelSpacing(), axis.bnul());
        LabelStyle2 labelStyle = axis.bnup();
        // The number format and its linking flag come from the first point of the first series
        // when that point exists. With no point the format is empty and linkedToSource is true.
        DataPoint2 firstPoint = context.axnq().azfl(0).bwyn().afqb(0);
        string numberFormat = ((firstPoint != null) ? firstPoint.bnry() : string.Empty);
        bool linkedToSource = ((firstPoint == null) || firstPoint.bnrz());
        bool useSourceFormat = false;
        // The series format is used only when cbvg() is set and a first point exists. Otherwise
        // FormatLabelText decides the text.
        if (labelStyle.cbvg() && firstPoint != null)
        {
            useSourceFormat = true;
        }
        float labelX = 0f;
        TextAlignment2 alignment = (TextAlignment2)8;
        // The labels go on the side of the anchor given by GetCenterX. If the anchor is to its
        // right, each label starts aayt() + aayv() past the anchor with alignment 7. Otherwise a
        // box of width aauv ends the same distance left of the anchor, with alignment 8.
        if (anchor.X > (float)context.axnw().GetCenterX())
        {
            alignment = (TextAlignment2)7;
            labelX = anchor.X;
            labelX += axis.aayt();
            labelX += axis.aayv();
        }
        else
        {
            labelX = anchor.X - axis.aauv;
            labelX -= axis.aayt();
            labelX -= axis.aayv();
        }
        ArrayList values = axis.aaur;
        // When aaxl() is true, the range ends and the major unit are taken as base-10 logarithms.
        // Each value in aaur is then treated as already logarithmic and turned back with
        // PowerOfTen only for display.
        double maximum = (axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxw()) : axis.aaxw());
        double minimum = (axis.aaxl() ? ExportHelper.SafeLog10(axis.aaya()) : axis.aaya());
        double majorUnit = (axis.aaxl() ? ExportHelper.SafeLog10(axis.aaxu()) : axis.aaxu());
        // aawz sizes aaus to the value count before the loop writes aaus[i]. Values skipped below
        // leave their slot unwritten.
        axis.aawz(axis.aaur.Count);
        for (int i = 0; i < axis.aaur.Count; i++)
        {
            double value = (double)axis.aaur[i];
            double displayValue = (axis.aaxl() ? ExportHelper.PowerOfTen(value) : value);
            // Skips values whose gap to a neighbour is not one major unit, measured relative to
            // majorUnit. Indices 0 and 1 compare with the next value; later ones compare with the
            // previous value. Example: for values 0, 10, 15 with a unit of 10, 0 passes. Both 10
            // and 15 meet a gap of 5, a relative error of 0.5, and are skipped whenever Epsilon is
            // below that. A lone value has no neighbour and is kept.
            if (i - 1 <= 0)
            {
                if (i + 1 < values.Count && Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i + 1]))))) / majorUnit > Epsilon)
                {
                    continue;
                }
            }
            else if (Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, Convert.ToDouble(values[i - 1]))))) / majorUnit > Epsilon)
            {
                continue;
            }
            // The fraction of the range times the spacing gives the distance from the anchor. A
            // value of 25 on 0..100 with a spacing of 200 lies 50 pixels away, so labelY is
            // anchor.Y - 50, or anchor.Y - 200 + 50 when aaxo() reverses the axis.
            float labelY = (float)((value - minimum) / (maximum - minimum) * (double)context.axnw().GetLabelSpacing());
            labelY = (axis.aaxo() ? (anchor.Y - (float)context.axnw().GetLabelSpacing() + labelY) : (anchor.Y - labelY));
            if (axis.aayb() != (AxisKind2)3)
            {
                // When aays() is true the shown value is divided by 100. numberFormat is replaced
                // from StringPool for this label and every later one.
                if (axis.aays())
                {
                    displayValue /= 100.0;
                    numberFormat = StringPool.Lookup(-187824775);
                }
                string text = string.Empty;
                // Off the log scale, the value is multiplied by ten to the power of bnur().abob().
                // With abob() of 3, 2.5 is shown as 2500.
                displayValue = (axis.aaxl() ? displayValue : (displayValue * Math.Pow(10.0, (double)axis.bnur().abob())));
                Color color = labelStyle.omk();
                // The series format path also takes its negative-value colour from that format.
                // The other path formats with FormatLabelText and takes the colour from cbvf().
                if (useSourceFormat)
                {
                    text = CellRenderer.FormatValue(axis.bnuk().adex(), (object)displayValue, numberFormat, linkedToSource, context.aded());
                    color = CellRenderer.ApplyNegativeColor((object)displayValue, numberFormat, color);
                }
                else
                {
                    text = FormatLabelText(axis, (object)displayValue);
                    color = CellRenderer.ApplyNegativeColor((object)displayValue, labelStyle.cbvf(), color);
                }
                axis.aaus[i] = text;
                // The label box is centered vertically on labelY, and its rounded rectangle is
                // what gets drawn.
                RectangleF labelRect = new RectangleF(labelX, labelY - axis.aauw / 2f, axis.aauv, axis.aauw);
                DrawRotatedTextWithFormat(canvas, Rectangle.Round(labelRect), text, labelStyle.cbvi(), labelStyle.omi(), color, alignment, (TextAlignment2)1, StringFormat.GenericTypographic);
            }
            // The tick line is drawn even when aayb() of 3 suppresses the text.
            DrawTickLine(canvas, axis, anchor.X, labelY);
        }
        // The tick mark run spans the whole line, from the top of the spacing down to the anchor.
        DrawTickMarks(canvas, axis, anchor.X, anchor.Y - (float)context.axnw().GetLabelSpacing(), anchor.Y);
    }

    /// <summary>
    /// Draws one horizontal tick of length aayt() at (x, y). aaxt() chooses the side. With 0 it
    /// draws both sides. With 1 it draws to the right, unless x lies right of GetCenterX, in which
    /// case it draws to the left. With 3 it does the reverse of 1. With 2 or any other value it
    /// draws nothing. Nothing is drawn either when bnul().aedk() is false.
    /// </summary>
    private static void DrawTickLine(Canvas canvas, Axis2 axis, float x, float y)
    {
        if ((int)axis.aaxt() == 2 || !axis.bnul().aedk())
        {
            return;
        }
        ChartContext context = axis.bnuk();
        context.axnw();
        bool drawRight = false;
        bool drawLeft = false;
        switch ((int)axis.aaxt())
        {
        case 1:
            drawRight = true;
            if ((float)context.axnw().GetCenterX() < x)
            {
                drawRight = false;
                drawLeft = true;
            }
            break;
        case 3:
            drawLeft = true;
            if ((float)context.axnw().GetCenterX() < x)
            {
                drawLeft = false;
                drawRight = true;
            }
            break;
        case 0:
            drawRight = true;
            drawLeft = true;
            break;
        }
        if (drawRight)
        {
            ShapeDrawing2.FillRegion(canvas, x, y, x + axis.aayt(), y, axis.bnul());
        }
        if (drawLeft)
        {
            ShapeDrawing2.FillRegion(canvas, x - axis.aayt(), y, x, y, axis.bnul());
        }
    }

    /// <summary>
    /// Uses the same side rules as DrawTickLine, driven by aaxx() with tick length aayu(). The tick
    /// is repeated down the line between top and bottom at every aaxy() interval of axis values.
    /// </summary>
    private static void DrawTickMarks(Canvas canvas, Axis2 axis, float x, float top, float bottom)
    {
        if ((int)axis.aaxx() == 2 || !axis.bnul().aedk())
        {
            return;
        }
        ChartContext context = axis.bnuk();
        context.axnw();
        bool drawRight = false;
        bool drawLeft = false;
        switch ((int)axis.aaxx())
        {
        case 1:
            drawRight = true;
            if ((float)context.axnw().GetCenterX() < x)
            {
                drawRight = false;
                drawLeft = true;
            }
            break;
        case 3:
            drawLeft = true;
            if ((float)context.axnw().GetCenterX() < x)
            {
                drawLeft = false;
                drawRight = true;
            }
            break;
        case 0:
            drawRight = true;
            drawLeft = true;
            break;
        }
        // Converts the interval to pixels: an aaxy of 20 on a range of 0..100 over 200 pixels
        // gives 40. Normally the marks start at the bottom and climb with a negative step. A
        // reversed axis starts at the top and steps down.
        float step = (float)(axis.aaxy() / (axis.aaxw() - axis.aaya()) * (double)(bottom - top));
        float start;
        if (!axis.aaxo())
        {
            start = bottom;
            step = 0f - step;
        }
        else
        {
            start = top;
        }
        float current = start;
        // The do-while draws the first mark before any test, and a zero step stops right after it.
        // Otherwise marks continue while current stays within top and bottom. In exact arithmetic
        // that gives six marks, at 0, 40, 80, 120, 160 and 200 pixels from the start in the
        // example.
        do
        {
            if (drawRight)
            {
                ShapeDrawing2.FillRegion(canvas, x, current, x + axis.aayu(), current, axis.bnul());
            }
            if (drawLeft)
            {
                ShapeDrawing2.FillRegion(canvas, x - axis.aayu(), current, x, current, axis.bnul());
            }
            current += step;
        }
        while (step != 0 && top <= current && current <= bottom);
    }

    /// <summary>
    /// Draws the category axis line and labels, then the tick grid, and then the extra label levels
    /// when the edge is horizontal and level data exist. Empty bounds draw nothing. aaxh() equal to
    /// 2 hands everything to DrawCategoryLabels.
    /// </summary>
    internal static void DrawCategoryAxis(Canvas canvas, Axis2 axis, int count, Rectangle bounds, bool renderLevels)
    {
        if (ExportHelper.IsEmptyRect(bounds))
        {
            return;
        }
        if ((int)axis.aaxh() == 2)
        {
            DrawCategoryLabels(canvas, axis);
            return;
        }
        ChartContext context = axis.bnuk();
        context.axnw();
        PointF[] corners = CalloutLayout.GetBoxCorners(context);
        Axis2 valueAxis = context.axns();
        double maximum = valueAxis.bnut();
        double minimum = valueAxis.bnuu();
        double crossAt = valueAxis.bnuv();
        bool crossesAtMinimum = false;
        if (valueAxis.aaya() == valueAxis.aaxi())
        {
            crossesAtMinimum = true;
        }
        if (valueAxis.aaxo())
        {
            crossAt = maximum - crossAt;
        }
        else
        {
            crossAt -= minimum;
        }
        int offset = (int)(crossAt / (maximum - minimum) * (double)context.axnw().GetLabelSpacing());
        // The axis line is drawn at the crossing position when offset is non-zero, and at the box
        // edge when adcw() is non-negative. Both lines can appear.
        if (offset != 0)
        {
            ShapeDrawing2.FillRegion(canvas, corners[0].X, corners[0].Y - offset, corners[1].X, corners[1].Y - offset, axis.bnul());
        }
        if (context.adcw() >= 0)
        {
            ShapeDrawing2.FillRegion(canvas, corners[0].X, corners[0].Y, corners[1].X, corners[1].Y, axis.bnul());
        }
        if (axis.aayb() == (AxisKind2)2)
        {
            corners[0].Y -= offset;
            corners[1].Y -= offset;
        }
        context.axnq();
        LabelStyle2 labelStyle = axis.bnup();
        ArrayList styleNodes = context.axnq().azfl();
        ArrayList[] levels = context.axnq().azfn();
        float labelGap = axis.bnup().oml();
        bool betweenCategories = axis.aaxb() || context.addc();
        // The same division rule as GetLabelsBounds: count slots between categories and count-1 on
        // boundaries. A result of zero becomes 1 so the steps below stay finite.
        int divisions = (betweenCategories ? count : (count - 1));
        if (divisions == 0)
        {
            divisions = 1;
        }
        double angle = ((corners[1].X == corners[0].X) ? 1.5707963267948966d : Math.Atan((double)Math.Abs((corners[0].Y - corners[1].Y) / (corners[1].X - corners[0].X))));
        bool nearlyHorizontal = false;
        int degrees = ExportHelper.RoundToInt(180.0 * angle / Math.PI);
        if (degrees <= AngleThreshold)
        {
            nearlyHorizontal = true;
        }
        float stepX = (float)(corners[1].X - corners[0].X) / (float)divisions;
        float stepY = (float)(corners[1].Y - corners[0].Y) / (float)divisions;
        TextAlignment2 horizontalAlignment = (TextAlignment2)1;
        TextAlignment2 verticalAlignment = (TextAlignment2)1;
        // aaus is sized to count. Text is stored for every category, including ones the
        // aayb()/aayd() test then hides.
        axis.aawz(count);
        for (int i = 0; i < count; i++)
        {
            int index = i;
            if (axis.aaxo())
            {
                index = count - 1 - i;
            }
            string text = string.Empty;
            Color color = labelStyle.omk();
            // An index at or past the end of aaur leaves the text empty and keeps the default
            // colour.
            if (index < axis.aaur.Count)
            {
                text = FormatLabelText(axis, axis.aaur[index]);
                color = CellRenderer.ApplyNegativeColor(axis.aaur[index], labelStyle.cbvf(), color);
                // When cbvg() is set and style nodes exist, the node at the same index supplies
                // the format caption and flag. An index beyond the nodes formats with an empty
                // caption and false.
                if (labelStyle.cbvg() && styleNodes.Count > 0)
                {
                    string caption = (index < styleNodes.Count) ? ((StyleNode)styleNodes[index]).GetCaption() : string.Empty;
                    bool visible = (index < styleNodes.Count) ? ((StyleNode)styleNodes[index]).GetVisible() : false;
                    text = CellRenderer.FormatValue(axis.bnuk().adex(), axis.aaur[index], caption, visible, context.aded());
                    color = CellRenderer.ApplyNegativeColor(axis.aaur[index], caption, color);
                }
            }
            axis.aaus[i] = text;
            if (axis.aayb() == (AxisKind2)3 || index % axis.aayd() != 0)
            {
                continue;
            }
            RectangleF rect = RectangleF.Empty;
            // The alignments are reset for each label. This method sizes label boxes with aauy as
            // the width and aaux as the height, unlike the other layouts, which use aauv and aauw.
            horizontalAlignment = (verticalAlignment = (TextAlignment2)1);
            if (context.adcw() >= 0)
            {
                if (corners[0].Y == corners[1].Y)
                {
                    rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauy / 2f;
                    rect.Y = corners[0].Y + labelGap;
                    // Labels below an edge that is flat or nearly flat get vertical alignment 9.
                    // Slanted labels get horizontal alignment 8 when placed left of the slot point
                    // and 7 when placed right of it.
                    verticalAlignment = (TextAlignment2)9;
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                    }
                    rect.Width = axis.aauy;
                    rect.Height = axis.aaux;
                }
                else
                {
                    if (nearlyHorizontal)
                    {
                        rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauy / 2f;
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f;
                        rect.Y += labelGap;
                        verticalAlignment = (TextAlignment2)9;
                        rect.Width = axis.aauy;
                        rect.Height = axis.aaux;
                    }
                    else
                    {
                        float shift = (float)((double)(axis.aaux / 2f) / Math.Tan(angle) + (double)labelGap / Math.Sin(angle));
                        if (stepX > 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauy;
                            horizontalAlignment = (TextAlignment2)8;
                        }
                        else if (stepX < 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                            horizontalAlignment = (TextAlignment2)7;
                        }
                        else if (stepX < 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauy;
                            horizontalAlignment = (TextAlignment2)8;
                        }
                        else
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                            horizontalAlignment = (TextAlignment2)7;
                        }
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f - axis.aaux / 2f;
                        rect.Width = axis.aauy;
                        rect.Height = axis.aaux;
                    }
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                        rect.Y -= stepY / 2f;
                    }
                }
            }
            else if (context.adcw() < 0 && !crossesAtMinimum && axis.aayb() == (AxisKind2)2)
            {
                if (corners[0].Y == corners[1].Y)
                {
                    rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauy / 2f;
                    rect.Y = corners[0].Y - axis.aaux - labelGap;
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                    }
                    rect.Width = axis.aauy;
                    rect.Height = axis.aaux;
                }
                else
                {
                    if (nearlyHorizontal)
                    {
                        rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauy / 2f;
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f;
                        rect.Y -= labelGap;
                        rect.Y -= axis.aaux;
                        // Above a nearly horizontal edge the vertical alignment becomes 0. The
                        // flat above-edge case keeps the default of 1.
                        verticalAlignment = (TextAlignment2)0;
                        rect.Width = axis.aauy;
                        rect.Height = axis.aaux;
                    }
                    else
                    {
                        float shift = (float)((double)(axis.aaux / 2f) / Math.Tan(angle) + (double)labelGap / Math.Sin(angle));
                        if (stepX > 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauy;
                            horizontalAlignment = (TextAlignment2)8;
                        }
                        else if (stepX < 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                            horizontalAlignment = (TextAlignment2)7;
                        }
                        else if (stepX < 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauy;
                            horizontalAlignment = (TextAlignment2)8;
                        }
                        else
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                            horizontalAlignment = (TextAlignment2)7;
                        }
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f - axis.aaux / 2f;
                        rect.Width = axis.aauy;
                        rect.Height = axis.aaux;
                    }
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                        rect.Y -= stepY / 2f;
                    }
                }
            }
            if (!rect.IsEmpty && rect.Width > 0f && rect.Height > 0f)
            {
                DrawRotatedText(canvas, Rectangle.Round(rect), text, labelStyle.cbvi(), labelStyle.omi(), color, horizontalAlignment, verticalAlignment);
            }
        }
        // The tick grid is drawn after all labels and uses the same crossing offset.
        DrawTickGrid(canvas, axis, offset, count);
        axis.bnuk().axns().aaxo();
        float baseY = corners[0].Y;
        verticalAlignment = (TextAlignment2)9;
        // Level labels need level data, style nodes, labels not hidden by aayb() of 3, and a
        // horizontal edge. They start at the corner matching the axis direction and below the
        // first row: with a gap of 4, two levels and aauw 20, levelY is baseY + 12 + 20.
        if (levels != null && levels.Length != 0 && styleNodes.Count > 0 && axis.aayb() != (AxisKind2)3)
        {
            StyleNode firstNode = (StyleNode)((IList)levels[0])[0];
            string firstText = CellRenderer.FormatValue(axis.bnuk().adex(), firstNode.GetValue(), firstNode.GetCaption(), firstNode.GetVisible(), context.aded());
            TextMeasurer3.MeasureWrapped(axis.bnuk().rnj(), firstText, 0, labelStyle.omi(), ImageTextHelper.ToSizeF(bounds.Size), (TextAlignment2)1, (TextAlignment2)1, context.rno());
            float levelX;
            if (!axis.aaxo())
            {
                levelX = corners[0].X;
            }
            else
            {
                levelX = corners[1].X;
            }
            float levelY = baseY + labelGap * (float)(levels.Length + 1) + axis.aauw;
            float lineTop = baseY;
            bool reversed = false;
            if (corners[0].Y == corners[1].Y)
            {
                DrawLabalraRexs(canvas, levels, levelX, levelY, labelGap, reversed, axis, stepX, labelStyle, verticalAlignment, lineTop, bounds, renderLevels);
            }
        }
    }

    /// <summary>
    /// The date-axis variant of DrawCategoryAxis. Slots come from DateDifference between this
    /// axis's aaxw() and aaya(), and every value in aaur is labelled, with no aayd() interval.
    /// DrawRotatedTickGrid draws the grid.
    /// </summary>
    private static void DrawCategoryLabels(Canvas canvas, Axis2 axis)
    {
        ChartContext context = axis.bnuk();
        context.axnw();
        PointF[] corners = CalloutLayout.GetBoxCorners(context);
        bool crossesAtMinimum = false;
        if (context.axns().aaya() == context.axns().aaxi())
        {
            crossesAtMinimum = true;
        }
        // The crossing distance here is read directly from the value axis' aaxw, aaxi and aaya,
        // not from bnut, bnuu and bnuv as in the other methods. On a reversed axis it is aaxw() -
        // aaxi(); otherwise it is aaxi() - aaya().
        double crossAt;
        if (context.axns().aaxo())
        {
            crossAt = context.axns().aaxw() - context.axns().aaxi();
        }
        else
        {
            crossAt = context.axns().aaxi() - context.axns().aaya();
        }
        int offset = (int)(crossAt / (context.axns().aaxw() - context.axns().aaya()) * (double)context.axnw().GetLabelSpacing());
        if (offset != 0)
        {
            ShapeDrawing2.FillRegion(canvas, corners[0].X, corners[0].Y - offset, corners[1].X, corners[1].Y - offset, axis.bnul());
        }
        if (context.adcw() >= 0)
        {
            ShapeDrawing2.FillRegion(canvas, corners[0].X, corners[0].Y, corners[1].X, corners[1].Y, axis.bnul());
        }
        if (axis.aayb() == (AxisKind2)2)
        {
            corners[0].Y -= offset;
            corners[1].Y -= offset;
        }
        context.axnq();
        LabelStyle2 labelStyle = axis.bnup();
        ArrayList styleNodes = context.axnq().azfl();
        float labelGap = axis.bnup().oml();
        double angle = ((corners[1].X == corners[0].X) ? 1.5707963267948966d : Math.Atan((double)Math.Abs((corners[0].Y - corners[1].Y) / (corners[1].X - corners[0].X))));
        bool nearlyHorizontal = false;
        int degrees = ExportHelper.RoundToInt(180.0 * angle / Math.PI);
        if (degrees <= AngleThreshold)
        {
            nearlyHorizontal = true;
        }
        // The scale ends are truncated to int before they go to DateDifference.
        int maxValue = (int)axis.aaxw();
        int minValue = (int)axis.aaya();
        DateUnit baseUnit = axis.aaxg();
        bool betweenCategories = axis.aaxb() || context.addc();
        int divisions;
        if (betweenCategories)
        {
            divisions = DateDifference(baseUnit, maxValue, minValue, axis.bnuk().aded()) + 1;
        }
        else
        {
            int difference = DateDifference(baseUnit, maxValue, minValue, axis.bnuk().aded());
            divisions = difference;
            if (difference == 0)
            {
                divisions = 1;
            }
        }
        float stepX = (float)(corners[1].X - corners[0].X) / (float)divisions;
        float stepY = (float)(corners[1].Y - corners[0].Y) / (float)divisions;
        ArrayList values = axis.aaur;
        TextAlignment2 horizontalAlignment = (TextAlignment2)1;
        TextAlignment2 verticalAlignment = (TextAlignment2)1;
        axis.aawz(values.Count);
        for (int i = 0; i < values.Count; i++)
        {
            int index = i;
            if (axis.aaxo())
            {
                index = values.Count - 1 - i;
            }
            object value = axis.aaur[index];
            string text = string.Empty;
            Color color = labelStyle.omk();
            text = FormatLabelText(axis, value);
            color = CellRenderer.ApplyNegativeColor(value, labelStyle.cbvf(), color);
            // When cbvg() and axnq().azff are both true, the first style node whose value converts
            // to an int equal to this value supplies the caption and flag. Convert.ToInt32 rounds
            // a fractional double to the nearest integer. With no matching node, the plain
            // FormatLabelText result and colour stand.
            if (labelStyle.cbvg() && context.axnq().azff)
            {
                string caption = string.Empty;
                bool visible = false;
                foreach (StyleNode node in styleNodes)
                {
                    if (AxisScaleHelper.TryConvertToInt(node.GetValue(), context.aded(), out int nodeValue) && nodeValue == Convert.ToInt32(value))
                    {
                        caption = node.GetCaption();
                        visible = node.GetVisible();
                        text = CellRenderer.FormatValue(axis.bnuk().adex(), value, caption, visible, context.aded());
                        color = CellRenderer.ApplyNegativeColor(value, caption, color);
                        break;
                    }
                }
            }
            axis.aaus[i] = text;
            // The text is stored in aaus even when aayb() of 3 hides the label.
            if (axis.aayb() == (AxisKind2)3)
            {
                continue;
            }
            RectangleF rect = RectangleF.Empty;
            horizontalAlignment = (TextAlignment2)1;
            verticalAlignment = (TextAlignment2)1;
            if (context.adcw() >= 0)
            {
                if (corners[0].Y == corners[1].Y)
                {
                    // The label boxes use aauv and aauw, the same sizes GetLabelsBounds uses, so
                    // its measured bounds follow this layout for date axes.
                    rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauv / 2f;
                    rect.Y = corners[0].Y + labelGap;
                    verticalAlignment = (TextAlignment2)9;
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                    }
                    rect.Width = axis.aauv;
                    rect.Height = axis.aauw;
                }
                else
                {
                    if (nearlyHorizontal)
                    {
                        rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauv / 2f;
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f;
                        rect.Y += labelGap;
                        verticalAlignment = (TextAlignment2)9;
                        rect.Width = axis.aauv;
                        rect.Height = axis.aauw;
                    }
                    else
                    {
                        float shift = (float)((double)(axis.aauw / 2f) / Math.Tan(angle) + (double)labelGap / Math.Sin(angle));
                        if (stepX > 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauv;
                            horizontalAlignment = (TextAlignment2)8;
                        }
                        else if (stepX < 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                            horizontalAlignment = (TextAlignment2)7;
                        }
                        else if (stepX < 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauv;
                            horizontalAlignment = (TextAlignment2)8;
                        }
                        else
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                            horizontalAlignment = (TextAlignment2)7;
                        }
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f - axis.aauw / 2f;
                        rect.Width = axis.aauv;
                        rect.Height = axis.aauw;
                    }
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                        rect.Y -= stepY / 2f;
                    }
                }
            }
            else if (context.adcw() < 0 && !crossesAtMinimum && axis.aayb() == (AxisKind2)2)
            {
                if (corners[0].Y == corners[1].Y)
                {
                    rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauv / 2f;
                    rect.Y = corners[0].Y - axis.aauw - labelGap;
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                    }
                    rect.Width = axis.aauv;
                    rect.Height = axis.aauw;
                }
                else
                {
                    if (nearlyHorizontal)
                    {
                        rect.X = corners[0].X + (float)i * stepX + stepX / 2f - axis.aauv / 2f;
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f;
                        rect.Y -= labelGap;
                        rect.Y -= axis.aauw;
                        verticalAlignment = (TextAlignment2)0;
                        rect.Width = axis.aauv;
                        rect.Height = axis.aauw;
                    }
                    else
                    {
                        float shift = (float)((double)(axis.aauw / 2f) / Math.Tan(angle) + (double)labelGap / Math.Sin(angle));
                        if (stepX > 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauv;
                            horizontalAlignment = (TextAlignment2)8;
                        }
                        else if (stepX < 0f && stepY < 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                            horizontalAlignment = (TextAlignment2)7;
                        }
                        else if (stepX < 0f && stepY > 0f)
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f - shift - axis.aauv;
                            horizontalAlignment = (TextAlignment2)8;
                        }
                        else
                        {
                            rect.X = corners[0].X + (float)i * stepX + stepX / 2f + shift;
                            horizontalAlignment = (TextAlignment2)7;
                        }
                        rect.Y = corners[0].Y + (float)i * stepY + stepY / 2f - axis.aauw / 2f;
                        rect.Width = axis.aauv;
                        rect.Height = axis.aauw;
                    }
                    if (!betweenCategories)
                    {
                        rect.X -= stepX / 2f;
                        rect.Y -= stepY / 2f;
                    }
                }
            }
            if (!rect.IsEmpty && rect.Width > 0f && rect.Height > 0f)
            {
                DrawRotatedText(canvas, Rectangle.Round(rect), text, labelStyle.cbvi(), labelStyle.omi(), color, horizontalAlignment, verticalAlignment);
            }
        }
        // The rotated tick grid uses the same crossing offset as the axis line drawn above.
        DrawRotatedTickGrid(canvas, axis, offset);
    }
}
