/*
 * Lays out the first series of a chart as a row of bars. Each ordinary point's bar rises or falls
 * from the previous point's level, while points listed in the series' total indexes are drawn up
 * from the axis origin. LayoutBars walks the points in order, carrying a running value and the
 * previous bar's end point. For each point it may draw a connector line, then draws a bar through
 * DrawBar and GetBarBounds. LayoutBars sets barWidth, and DrawConnector and GetBarBounds read it,
 * so they only give correct geometry after LayoutBars has begun.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
internal sealed class BarChartSeriesRenderer : SeriesRenderer2
{
    private readonly ZenbeMex.Drawing.Charts.ChartSeries series;

    private readonly ChartExModel chart;

    private float barWidth;

    public BarChartSeriesRenderer(ChartContext chartItem)
        : base(chartItem)
    {
        // The cast throws InvalidCastException when chartItem is not a ChartExModel, and only
        // series 0 is ever rendered.
        chart = (ChartExModel)chartItem;
        series = chartItem.GetSeries()[0];
    }

    protected override void LayoutBars(IGeometryCalculator canvas, ChartContext4 parentInfo)
    {
        ShapeGroup group = parentInfo.BeginGroup(AxisPart.BarChartSeries);
        parentInfo.AddGroup(group);
        // The gap width is scaled by 100 and truncated before it becomes a canvas distance: for
        // example, 1.5 becomes 150.
        int num = (int)(chart.GetCategoryAxis().Scaling.GetGapWidth().GetValue() * 100.0);
        barWidth = canvas.GetDistance(1, num, 0);
        PointF origin = canvas.GetOrigin();
        PointF startPt = origin;
        // A null total-index list is treated as empty, so no point restarts from the origin.
        List<int> list = ((series.GetSeriesOptions().GetTotalIndexes() != null) ? series.GetSeriesOptions().GetTotalIndexes() : new List<int>());
        double num2 = 0.0;
        FillFormat subModel = parentInfo.GetFormat().GetFill();
        for (int i = 0; i < series.GetPointCount(); i++)
        {
            bool flag = list.Contains(i);
            DataPoint xPoint = series.GetXValues().GetPoint(i);
            DataPoint yPoint = series.GetYValues().GetPoint(i);
            // Ordinary points add their value to the previous running value, and total points use
            // their own value. Values 10, -3 and then a total of 7 give running values 10, 7, 7.
            double num3 = yPoint.GetValue() + (flag ? 0.0 : num2);
            PointF pointF = canvas.GetPoint(xPoint.GetValue(), num3);
            // The style index is 2 for totals, 1 for zero or negative values and 0 for positive
            // values. It is passed through DrawBar to AddShape.
            int num4 = ((flag ? 2 : ((!(yPoint.GetValue() > 0.0)) ? 1 : 0)));
            if (series.GetSeriesOptions().ShowConnectorLines() && i > 0)
            {
                // For an ordinary point the connector ends at the previous bar's level at the
                // current X, so it is horizontal. For a total it runs straight to the current
                // point.
                PointF pointF2 = ((!flag) ? new PointF(pointF.X, startPt.Y) : pointF);
                DrawConnector(startPt, pointF2, subModel, group, parentInfo);
            }
            // The first point and every total start at the origin. Other points start where the
            // previous bar ended.
            startPt = ((flag || i == 0) ? origin : startPt);
            DrawBar(i, num4, startPt, pointF, subModel, group);
            startPt = pointF;
            num2 = num3;
        }
        parentInfo.EndGroup();
    }

    protected override void AddSeriesLabels(ChartDataLabelHost chartGroup, ChartContext4 parentInfo)
    {
        string[] array = new string[3]
        {
            StringTable2.Lookup(-2076764767),
            StringTable2.Lookup(-2076764718),
            StringTable2.Lookup(-2076764733)
        };
        for (int i = 0; i < 3; i++)
        {
            // Only data points 0, 1 and 2 get labels, each with its own lookup text.
            AddDataLabel(chartGroup, parentInfo, i, series.GetDataPoint(i), array[i], null);
        }
    }

    private void DrawBar(int i, int seriesCount, PointF start, PointF end, FillFormat subModel, ShapeGroup seriesGroup)
    {
        RectangleF bounds = GetBarBounds(start, end);
        // A zero-height bar adds no shape, but its point is still recorded below.
        if (!MathUtil.AreEqual(start.Y, end.Y))
        {
            AxisLayoutHelper.AddShape(DrawingShape.Create(bounds), seriesGroup, series.GetDataPoint(i), subModel, seriesCount);
        }
        PointContext point = PointContext.Create(GetChartContext(), i, series, bounds, start, end, end);
        AddPoint(point);
    }

    private void DrawConnector(PointF start, PointF end, FillFormat subModel, ShapeGroup seriesGroup, ChartContext4 parentInfo)
    {
        // Both ends are pulled in by half a bar width, so the line spans the gap between bar edges
        // rather than bar centres.
        PointF start2 = new PointF(start.X + barWidth / 2f, start.Y);
        PointF end2 = new PointF(end.X - barWidth / 2f, end.Y);
        ZenbeMex.Drawing.Charts.ChartDataPoint chartDataPoint = series.GetDataPoint(0);
        // When the series fill is inherited, the connector uses a new data point carrying a clone
        // of the theme fill keyed by OpaqueCode.PlotAreaFillColor. Otherwise it uses point 0's
        // format.
        if (series.GetFormat().GetFill().IsInherited())
        {
            chartDataPoint = new ZenbeMex.Drawing.Charts.ChartDataPoint(chart);
            ChartFormatSet formats = parentInfo.GetTheme().GetFormats()[OpaqueCode.PlotAreaFillColor];
            chartDataPoint.SetFormat(formats.GetFill().Clone());
        }
        AxisLayoutHelper.AddShape(DrawingShape.Create(start2, end2), seriesGroup, chartDataPoint, subModel, 0);
    }

    private RectangleF GetBarBounds(PointF start, PointF end)
    {
        // The bar is centred on end.X with its top edge at end.Y. Its height, start.Y - end.Y, is
        // negative when end.Y exceeds start.Y.
        float x = end.X - barWidth / 2f;
        float y = end.Y;
        float width = barWidth;
        float height = start.Y - end.Y;
        return new RectangleF(x, y, width, height);
    }
}
