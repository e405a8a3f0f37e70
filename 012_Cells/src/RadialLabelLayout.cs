/*
 * Lays out one radar-chart series around the centre of the bounds and draws it. LayoutLabels
 * places each valid point at an angle step of 2π/pointCount, starting at the top, with its
 * distance from the centre scaled between two value-axis bounds. It draws a bullet at each point
 * and collects a label record per point. It then draws either connecting lines or, for
 * RadarFilled, a filled polygon through FillArea. RenderStoredLabels later takes the returned
 * records and draws the data labels, so labels are drawn after the series shapes.
 */
using System;
using System.Collections;
using System.Drawing;

internal struct RadialLabelLayout
{
    /// <summary>
    /// Each returned element is an object[] holding the series index, point index, label position,
    /// category axis and radius, in the order that RenderStoredLabels unpacks them.
    /// </summary>
    internal static ArrayList LayoutLabels(Canvas canvas, ChartSeries3 series, Rectangle bounds, int pointCount)
    {
        ChartContext context = series.bwyd();
        AxisGroup axisGroup = series.bwyy();
        Axis2 categoryAxis;
        Axis2 valueAxis;
        if (axisGroup == AxisGroup.Primary)
        {
            categoryAxis = context.axnk();
            valueAxis = context.axns();
        }
        else
        {
            categoryAxis = context.axnl();
            valueAxis = context.axnt();
        }
        // Both bounds go through SafeLog10 whenever point values do, so the scaling compares
        // values on the same scale.
        double num = valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw();
        double num2 = valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya();
        SeriesCollection3 allSeries = context.axnq();
        ArrayList arrayList = new ArrayList();
        // The centre uses both dimensions, but the radius is half the width only, whatever the
        // height.
        double num3 = (double)bounds.X + (double)bounds.Width / 2.0;
        double num4 = (double)bounds.Y + (double)bounds.Height / 2.0;
        double num5 = (double)bounds.Width / 2.0;
        // The angle starts at π/2, which is the top, because y is subtracted from the centre and
        // screen y grows downward. Four points give a step of π/2.
        double num6 = 6.2831853071795862 / (double)pointCount;
        int seriesIndex = series.bwzc();
        ArrayList arrayList2 = new ArrayList();
        IntList indices = new IntList();
        ArrayList list = new ArrayList();
        ItemCollection7 points = series.bwyn();
        double num7 = 1.5707963267948966;
        for (int i = 0; i < pointCount; i++)
        {
            DataPoint2 point = points.GetItem(i);
            // A point contributes geometry only when it exists and both flags are false. Otherwise
            // the line list gets null and the fill list gets the centre.
            if (point != null && !point.bnrj() && !point.bxpi())
            {
                double value = valueAxis.aaxl() ? ExportHelper.SafeLog10(point.bnrv()) : point.bnrv();
                double num8 = Math.Abs(value - num2);
                // Radius example: a width of 200 gives num5 = 100. With bounds 10 and 0 and a
                // value of 5, the point lies 100 × 5 / 10 = 50 pixels from the centre.
                double num9 = num5 * num8 / (num - num2);
                double num10 = num3 + num9 * Math.Cos(num7);
                double num11 = num4 - num9 * Math.Sin(num7);
                PointF pointF = new PointF((float)num10, (float)num11);
                arrayList2.Add(pointF);
                indices.Add(i);
                list.Add(pointF);
                BorderStyleFactory.DrawBullet(canvas, (float)num10, (float)num11, series.bwyk(), (float)series.bwyk().bddt(), false);
                point.bxpd();
                SizeF sizeF = CellRenderer.MeasureLabel(canvas, categoryAxis, allSeries, seriesIndex, i, (int)num5);
                // The label sits beyond the point by half the label's width plus half its height,
                // along the same angle.
                double num12 = num9 + (double)sizeF.Width / 2.0 + (double)sizeF.Height / 2.0;
                double x = num3 + num12 * Math.Cos(num7);
                double y = num4 - num12 * Math.Sin(num7);
                object[] value2 = new object[]
                {
                    seriesIndex,
                    i,
                    new PointF((float)x, (float)y),
                    categoryAxis,
                    num5
                };
                arrayList.Add(value2);
            }
            else
            {
                arrayList2.Add(null);
                indices.Add(i);
                list.Add(new PointF((float)num3, (float)num4));
            }
            // After the last point, point 0 is added again at the start angle to close the line;
            // this check tests the same flags used above.
            if (i == pointCount - 1)
            {
                point = points.GetItem(0);
                if (point != null && !point.bnrj() && !point.bxpi())
                {
                    double value3 = valueAxis.aaxl() ? ExportHelper.SafeLog10(point.bnrv()) : point.bnrv();
                    double num8 = Math.Abs(value3 - num2);
                    double num9 = num5 * num8 / (num - num2);
                    double num10 = num3 + num9 * Math.Cos(1.5707963267948966);
                    double num11 = num4 - num9 * Math.Sin(1.5707963267948966);
                    PointF pointF2 = new PointF((float)num10, (float)num11);
                    arrayList2.Add(pointF2);
                }
                else
                {
                    arrayList2.Add(null);
                }
                // The closing point adds an extra index to the line data only. The fill list gets
                // no closing vertex.
                indices.Add(i);
            }
            // When aaxo is true the angle grows, which moves counterclockwise on screen; otherwise
            // the points run clockwise.
            if (categoryAxis.aaxo())
            {
                num7 += num6;
            }
            else
            {
                num7 -= num6;
            }
        }
        if (series.bwyz() != ChartType2.RadarFilled)
        {
            OutlinePen pen = ShapeDrawing2.aibm(series.bwyh());
            ChartSeriesLayout.DrawSeriesLines(canvas, series, arrayList2, indices, pen, bounds);
            // The pen is disposed right after the lines are drawn.
            pen.Dispose();
        }
        else
        {
            RadialLabelLayout.FillArea(canvas, list, series);
        }
        return arrayList;
    }

    internal static void RenderStoredLabels(Canvas canvas, ChartContext context, ArrayList labels)
    {
        for (int i = 0; i < labels.Count; i++)
        {
            object[] obj = (object[])labels[i];
            int num = (int)obj[0];
            int num2 = (int)obj[1];
            PointF pointF = (PointF)obj[2];
            Axis2 axis = (Axis2)obj[3];
            // Convert.ToInt32 rounds the stored double radius to the nearest integer, with halves
            // going to the even value.
            int width = Convert.ToInt32(obj[4]);
            CellRenderer.AttachCellRenderer(context, num, num2);
            ChartSeriesLayout.DrawDataLabel(canvas, axis, num, num2, pointF, width);
        }
    }

    /// <summary>
    /// Each vertex is also stored on the data point with the same index, as a zero-size rectangle.
    /// The brush is sized to the polygon's bounding rectangle and disposed in finally, even if
    /// filling throws; the outline pen is disposed afterwards.
    /// </summary>
    private static void FillArea(Canvas canvas, IList points, ChartSeries3 series)
    {
        PointF[] array = new PointF[points.Count];
        ExportHelper.ClearPoints(array);
        for (int i = 0; i < points.Count; i++)
        {
            PointF pointF = (PointF)points[i];
            array[i] = pointF;
            DataPoint2 point = series.bwyn().GetItem(i);
            if (point != null)
            {
                point.bxox(new RectangleF(pointF.X, pointF.Y, 0f, 0f));
            }
        }
        RectangleF area = SeriesRenderer.GetBoundingRectangle(array);
        Brush brush = BrushFactory.bvjk(series.bwyj(), area);
        try
        {
            canvas.lpo(brush, array);
        }
        finally
        {
            if (brush != null)
            {
                brush.Dispose();
            }
        }
        OutlinePen outlinePen = ShapeDrawing2.aibm(series.bwyh());
        canvas.lpu(outlinePen, array);
        outlinePen.Dispose();
    }
}
