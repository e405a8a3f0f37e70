/*
 * Draws a radial (spoke-and-ring) value axis and measures its labels. DrawRadialAxis2 draws one
 * spoke per data point from the center of the area. It then writes value labels up the vertical
 * spoke and draws major and minor tick marks where each ring level crosses each spoke. While
 * drawing, it sorts the axis value list and stores each label's text by index. MeasureLabels
 * applies the same label selection and formatting to find the largest label box plus tick
 * allowance, and stores that size on the axis.
 */
using System;

internal partial struct AxisPainter
{
    /// <summary>
    /// Returns without drawing when the area is empty or the axis check fails; otherwise it draws
    /// spokes first, then labels, then major and minor ticks.
    /// </summary>
    internal static void DrawRadialAxis2(Canvas graphics, SeriesCollection3 sheet, Axis2 pAxis, System.Drawing.Rectangle drawArea)
    {
        if (ExportHelper.IsEmptyRect(drawArea))
        {
            return;
        }
        if (!pAxis.aaxp())
        {
            return;
        }
        ChartContext context = pAxis.bnuk();
        ChartSeries3 sheetStyle = sheet.azfl(0);
        LabelStyle2 labelStyle = pAxis.bnup();
        DataPoint2 dataPoint = sheetStyle.bwyn().afqb(0);
        // Labels use the first data point's number format only when the label style asks for it
        // and such a point exists.
        bool useSourceFormat = false;
        if (labelStyle.cbvg() && (dataPoint != null))
        {
            useSourceFormat = true;
        }
        int pointCount = AxisScaleHelper.GetMaxPointCount((System.Collections.IList) sheet.azfs());
        // One spoke per point spread over a full circle; with 5 points the step is 2π/5, or 72°.
        double step = 6.2831853071795862 / ((double) pointCount);
        double centerX = drawArea.X + (((double) drawArea.Width) / 2.0);
        double centerY = drawArea.Y + (((double) drawArea.Height) / 2.0);
        System.Drawing.PointF center = new System.Drawing.PointF((float) centerX, (float) centerY);
        // Starts one step past π/2 so the first decrement in the loop puts spoke 0 straight up;
        // later spokes go clockwise.
        double angle = 1.5707963267948966 + step;
        // The radius comes from the width alone, so a tall, narrow area still gets a circle as
        // wide as the area.
        double radius = drawArea.Width / 2f;
        for (int spoke = 0; spoke < pointCount; spoke++)
        {
            angle -= step;
            double x = centerX + (radius * Math.Cos(angle));
            // Screen y grows downward, so the sine term is subtracted to make positive angles
            // point up.
            double y = centerY - (radius * Math.Sin(angle));
            System.Drawing.PointF pt1 = new System.Drawing.PointF((float) x, (float) y);
            ShapeDrawing2.FillLine(graphics, pt1, center, pAxis.bnul());
        }
        // Sorting keeps neighbouring entries adjacent in value, which the gap test below relies
        // on.
        pAxis.aaur.Sort();
        double maxValue = pAxis.bnut();
        double minValue = pAxis.bnuu();
        double majorUnit = pAxis.bnuw();
        double minorUnit = pAxis.bnux();
        System.Collections.ArrayList values = pAxis.aaur;
        if (pAxis.aaxp() && (pAxis.aayb() != AxisKind2.None))
        {
            pAxis.aawz(pAxis.aaur.Count);
            for (int index = 0; index < pAxis.aaur.Count; index++)
            {
                double value = System.Convert.ToDouble(values[index]);
                double labelValue = pAxis.aaxl() ? ExportHelper.PowerOfTen(value) : value;
                bool showLabel;
                // Indexes 2 and up are compared with the previous value; 0 and 1 are compared with
                // the next one. A label is kept only when that gap equals majorUnit exactly, so
                // with values 0, 10, 20 and majorUnit 10 all three are shown.
                if (index - 1 > 0)
                {
                    showLabel = Math.Abs(ExportHelper.SubtractPrecise(value, System.Convert.ToDouble(values[index - 1]))) == majorUnit;
                }
                else
                {
                    showLabel = !(((index + 1) < values.Count) && (Math.Abs(ExportHelper.SubtractPrecise(value, System.Convert.ToDouble(values[index + 1]))) != majorUnit));
                }
                if (!showLabel)
                {
                    continue;
                }
                double distance = Math.Abs((double) (value - minValue));
                // Maps the value linearly onto the radius: with min 0, max 100, value 25 and
                // radius 200, the label sits 50 up.
                double labelRadius = radius * distance / (maxValue - minValue);
                // cos(π/2) is 0, so labels stay on the vertical spoke and only their height
                // changes.
                double labelX = centerX + (labelRadius * Math.Cos(1.5707963267948966));
                double labelY = centerY - (labelRadius * Math.Sin(1.5707963267948966));
                // On a non-log axis the value is scaled by ten to the power from bnur().abob()
                // before formatting.
                labelValue = pAxis.aaxl() ? labelValue : (labelValue * Math.Pow(10.0, pAxis.bnur().abob()));
                string text1 = FormatLabelText(pAxis, (object) labelValue);
                System.Drawing.Color fontColor = pAxis.bnup().omk();
                fontColor = CellRenderer.ApplyNegativeColor((object) labelValue, pAxis.bnup().cbvf(), fontColor);
                // Source formatting replaces both the text and the negative-value colour chosen
                // above.
                if (useSourceFormat)
                {
                    text1 = CellRenderer.FormatValue(pAxis.bnuk().adex(), (object) labelValue, dataPoint.bnry(), dataPoint.bnrz(), context.aded());
                    fontColor = CellRenderer.ApplyNegativeColor((object) labelValue, dataPoint.bnry(), fontColor);
                }
                // The formatted text is recorded at the same index as its value in aaur.
                pAxis.aaus[index] = text1;
                System.Drawing.Font font = pAxis.bnup().omi();
                int rotation = pAxis.bnup().cbvi();
                System.Drawing.Size size = TextMeasurer3.MeasureSizedRotated(pAxis.bnuk().rnj(), text1, rotation, font, drawArea.Size, TextAlignment2.Center, TextAlignment2.Center, context.rno());
                size.Width += pAxis.aayv() * 2;
                // Moves the box fully left of the spoke, adding a gap of 1.1% of cdjb.
                labelX = (labelX - size.Width) - (pAxis.bnuk().cdjb * 0.011);
                // Centres the box vertically on the ring height.
                labelY -= size.Height / 2;
                System.Drawing.Rectangle layoutRectangle = new System.Drawing.Rectangle((int) labelX, (int) labelY, size.Width, size.Height);
                DrawRotatedTextWithFormat(graphics, layoutRectangle, text1, rotation, font, fontColor, TextAlignment2.Center, TextAlignment2.Center, System.Drawing.StringFormat.GenericTypographic);
            }
        }
        // When axmm is set and this axis is the one axns() returns, ring limits come from the
        // aavc–aavf fields, taken as base-10 logs on a log axis.
        if (pAxis.bnuk().axmm && ((object) pAxis == (object) pAxis.bnuk().axns()))
        {
            maxValue = pAxis.aaxl() ? ExportHelper.SafeLog10(pAxis.aavc) : pAxis.aavc;
            minValue = pAxis.aaxl() ? ExportHelper.SafeLog10(pAxis.aavd) : pAxis.aavd;
            majorUnit = pAxis.aaxl() ? ExportHelper.SafeLog10(pAxis.aave) : pAxis.aave;
            minorUnit = pAxis.aaxl() ? ExportHelper.SafeLog10(pAxis.aavf) : pAxis.aavf;
        }
        else
        {
            maxValue = pAxis.bnut();
            minValue = pAxis.bnuu();
            majorUnit = pAxis.bnuw();
            minorUnit = pAxis.bnux();
        }
        if (majorUnit > 0.0)
        {
            // Rings begin one unit above the minimum, so no tick is drawn at the centre;
            // AddPrecise steps the level up to and including the maximum.
            double level = minValue + majorUnit;
            while (level <= maxValue)
            {
                double distance = Math.Abs((double) (level - minValue));
                double ringRadius = radius * distance / (maxValue - minValue);
                angle = 1.5707963267948966;
                for (int spoke = 0; spoke < pointCount; spoke++)
                {
                    if (!pAxis.bnun().aedk() && (pAxis.aaxt() != TickMode.Invisible) && !pAxis.bnuo().aedk() && pAxis.aaxp())
                    {
                        // Draws each tick as a segment perpendicular to the spoke, centred on the
                        // ring. Its ends lie at angle ± atan(len/r) on radius √(r²+len²). With r
                        // 30 and aayt 4 this gives about ±0.133 rad at radius 30.27, for a total
                        // length of 8.
                        double halfAngle = Math.Atan(pAxis.aayt() / ringRadius);
                        double tickRadius = Math.Sqrt(Math.Pow(ringRadius, 2.0) + Math.Pow((double) pAxis.aayt(), 2.0));
                        double x1 = centerX + (tickRadius * Math.Cos(angle + halfAngle));
                        double y1 = centerY - (tickRadius * Math.Sin(angle + halfAngle));
                        System.Drawing.PointF pt1 = new System.Drawing.PointF((float) x1, (float) y1);
                        double x2 = centerX + (tickRadius * Math.Cos(angle - halfAngle));
                        double y2 = centerY - (tickRadius * Math.Sin(angle - halfAngle));
                        System.Drawing.PointF pt2 = new System.Drawing.PointF((float) x2, (float) y2);
                        ShapeDrawing2.FillLine(graphics, pt1, pt2, pAxis.bnul());
                    }
                    // The same clockwise step from π/2 as the spokes keeps the ticks on the
                    // spokes.
                    angle -= step;
                }
                level = ExportHelper.AddPrecise(level, majorUnit);
            }
        }
        if (minorUnit > 0.0)
        {
            double level = minValue + minorUnit;
            while (level <= maxValue)
            {
                double distance = Math.Abs((double) (level - minValue));
                double ringRadius = radius * distance / (maxValue - minValue);
                angle = 1.5707963267948966;
                for (int spoke = 0; spoke < pointCount; spoke++)
                {
                    // Minor ticks use their own length, aayu, and check only bnuo and the minor
                    // tick mode.
                    if (!pAxis.bnuo().aedk() && (pAxis.aaxx() != TickMode.Invisible) && pAxis.aaxp())
                    {
                        double halfAngle = Math.Atan(pAxis.aayu() / ringRadius);
                        double tickRadius = Math.Sqrt(Math.Pow(ringRadius, 2.0) + Math.Pow((double) pAxis.aayu(), 2.0));
                        double x1 = centerX + (tickRadius * Math.Cos(angle + halfAngle));
                        double y1 = centerY - (tickRadius * Math.Sin(angle + halfAngle));
                        System.Drawing.PointF pt1 = new System.Drawing.PointF((float) x1, (float) y1);
                        double x2 = centerX + (tickRadius * Math.Cos(angle - halfAngle));
                        double y2 = centerY - (tickRadius * Math.Sin(angle - halfAngle));
                        System.Drawing.PointF pt2 = new System.Drawing.PointF((float) x2, (float) y2);
                        ShapeDrawing2.FillLine(graphics, pt1, pt2, pAxis.bnul());
                    }
                    angle -= step;
                }
                level = ExportHelper.AddPrecise(level, minorUnit);
            }
        }
    }

    /// <summary>
    /// Returns a zero size when the axis check fails, the axis kind is None, or axnr().becc()
    /// holds. Otherwise it returns the widest and tallest label boxes, each measured on its own.
    /// </summary>
    internal static System.Drawing.Size MeasureLabels(Canvas graphics, Axis2 pAxis, ChartSeries3 sheetStyle, bool bln)
    {
        if (!pAxis.aaxp() || (pAxis.aayb() == AxisKind2.None) || pAxis.bnuk().axnr().becc())
        {
            return new System.Drawing.Size(0, 0);
        }
        int maxWidth;
        int maxHeight;
        ChartContext context = pAxis.bnuk();
        DataPoint2 dataPoint = sheetStyle.bwyn().afqb(0);
        sheetStyle.bwyz();
        LabelStyle2 labelStyle = pAxis.bnup();
        System.Collections.ArrayList values;
        System.Drawing.Color fontColor;
        // Without a first data point the format is empty and the linked flag defaults to true.
        string numberFormat = (dataPoint != null) ? dataPoint.bnry() : string.Empty;
        double majorUnit;
        string text1;
        bool useSourceFormat;
        bool sourceLinked = (dataPoint != null) ? dataPoint.bnrz() : true;
        useSourceFormat = false;
        if (labelStyle.cbvg() && (dataPoint != null))
        {
            useSourceFormat = true;
        }
        maxWidth = 0;
        maxHeight = 0;
        values = pAxis.aaur;
        if (!pAxis.aaxl())
        {
            pAxis.aaxw();
        }
        else
        {
            ExportHelper.SafeLog10(pAxis.aaxw());
        }
        if (!pAxis.aaxl())
        {
            pAxis.aaya();
        }
        else
        {
            ExportHelper.SafeLog10(pAxis.aaya());
        }
        // On a log axis, the label spacing is compared as the base-10 log of the major unit.
        majorUnit = pAxis.aaxl() ? ExportHelper.SafeLog10(pAxis.aaxu()) : pAxis.aaxu();
        double epsilon = 1E-10;
        for (int index = 0; index < pAxis.aaur.Count; index++)
        {
            double value = System.Convert.ToDouble(values[index]);
            double labelValue = pAxis.aaxl() ? ExportHelper.PowerOfTen(value) : value;
            bool showLabel;
            if (index - 1 > 0)
            {
                // Unlike the exact match used while drawing, this uses a relative tolerance. A
                // label is hidden when |majorUnit − gap| / majorUnit exceeds 1e-10. For example,
                // with majorUnit 0.1 a gap of 0.1000000000001 is off by about 1e-12 and still
                // shows.
                showLabel = !((Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, System.Convert.ToDouble(values[index - 1]))))) / majorUnit) > epsilon);
            }
            else
            {
                showLabel = !(((index + 1) < values.Count) && ((Math.Abs(ExportHelper.SubtractPrecise(majorUnit, Math.Abs(ExportHelper.SubtractPrecise(value, System.Convert.ToDouble(values[index + 1]))))) / majorUnit) > epsilon));
            }
            if (!showLabel)
            {
                continue;
            }
            // When aays() holds, the value is divided by 100 and a fixed pooled format replaces
            // the data point's format for this and all later labels.
            if (pAxis.aays())
            {
                labelValue /= 100.0;
                numberFormat = StringPool.Lookup(-187824775);
            }
            text1 = string.Empty;
            labelValue = pAxis.aaxl() ? labelValue : (labelValue * Math.Pow(10.0, pAxis.bnur().abob()));
            fontColor = labelStyle.omk();
            if (useSourceFormat)
            {
                text1 = CellRenderer.FormatValue(context.adex(), (object) labelValue, numberFormat, sourceLinked, context.aded());
                fontColor = CellRenderer.ApplyNegativeColor((object) labelValue, numberFormat, fontColor);
            }
            else
            {
                text1 = FormatLabelText(pAxis, (object) labelValue);
                fontColor = CellRenderer.ApplyNegativeColor((object) labelValue, labelStyle.cbvf(), fontColor);
            }
            System.Drawing.Size empty = System.Drawing.Size.Empty;
            // Each label is measured rotated, within the bounds of axnr().akvj.
            empty = TextMeasurer3.MeasureSizedRotated(context.rnj(), text1, labelStyle.cbvi(), labelStyle.omi(), context.axnr().akvj.Size, TextAlignment2.Center, TextAlignment2.Center, context.rno());
            // Adds aayv of padding on each side of the width, matching the padding used while
            // drawing.
            empty.Width += pAxis.aayv() * 2;
            if (empty.Width > maxWidth)
            {
                maxWidth = empty.Width;
            }
            if (empty.Height > maxHeight)
            {
                maxHeight = empty.Height;
            }
        }
        // Tick allowance goes to the height when bln is set, otherwise to the width; it is twice
        // aayt, rounded, so aayt 3 adds 6.
        if (bln)
        {
            maxHeight += (int) ((2.0 * pAxis.aayt()) + 0.5);
        }
        else
        {
            maxWidth += (int) ((2.0 * pAxis.aayt()) + 0.5);
        }
        // The result is also cached on the axis as aauv (width) and aauw (height).
        pAxis.aauv = maxWidth;
        pAxis.aauw = maxHeight;
        return new System.Drawing.Size(maxWidth, maxHeight);
    }
}
