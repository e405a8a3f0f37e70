/*
 * Draws the first series of a chart group as horizontal bars centred in the value range, all
 * inside one drawing group that RenderSeries opens and closes. Each non-zero point becomes a bar
 * between mapped start and end points. DrawBar sizes the bar through GetBarBounds, applies the
 * point's formatting and queues a data label sub-renderer.
 */
using System.Drawing;
using ZenbeMex.Drawing.Charts;

internal sealed class FloatingBarSeriesRenderer : ChartSeriesRenderer {
	private readonly ZenbeMex.Drawing.Charts.ChartSeries series;
	private readonly ChartAxisCollection axes;
	private float barThickness;
	public FloatingBarSeriesRenderer(ChartGroupBase group) : base(group) {
		axes = (ChartAxisCollection)(object)group;
		series = group.GetSeries2()[0];
	}
	protected override void RenderSeries(ChartScale scale, ChartContext context) {
		int index;
		GroupShape4 group = context.BeginGroup(ChartElementKind.BarChartSeries);
		context.SetCurrentGroup(group);
		double maximum;
		DataPoint category, value;
		double margin;
		// The gap ratio is scaled to a percent and truncated, so 1.5 gives 150.
		int gapPercent = (int)(axes.GetCategoryAxis().Scaling.GetGapRatio().GetValue() * 100d);
		barThickness = scale.GetBarThickness(1, gapPercent, 0);
		GraphicsBrush brush = context.GetStyle().GetBrush();
		maximum = axes.GetValueAxis().Scaling.Maximum.Value;
		for (index = 0; index < series.GetPointCount(); index++) {
			category = series.GetCategories().GetAt(index);
			value = series.GetValues().GetAt(index);
			if (!MathUtil.IsEqual(value.GetValue(), 0d)) {
				// Centres a bar whose length equals the value between 0 and maximum: maximum 100
				// and value 40 give a margin of 30, so the bar runs from 30 to 70. Zero values are
				// skipped entirely.
				margin = (maximum - value.GetValue()) / 2d;
				double start = margin;
				double end = maximum - margin;
				PointF startPoint = scale.MapPoint(category.GetValue(), start);
				PointF endPoint = scale.MapPoint(category.GetValue(), end);
				DrawBar(index, series.GetIndex(), startPoint, endPoint, brush, group);
			}
		}
		context.EndGroup();
	}
	private void DrawBar(int pointIndex, int seriesIndex, PointF start, PointF end, GraphicsBrush brush, GroupShape4 group) {
		RectangleF bounds = GetBarBounds(start, end);
		// A zero-width bar draws nothing and adds no label.
		if (MathUtil.IsNearlyEqual(start.X, end.X)) {
			return;
		}
		DrawingShape shape = DrawingShape.CreateRectangle(bounds);
		ZenbeMex.Drawing.Charts.ChartDataPoint dataPoint = series.GetDataPoint(pointIndex);
		ChartRenderHelper.ApplyDataLabel(shape, group, dataPoint, (ColorFormat)brush, seriesIndex);
		DataLabelLayout label = DataLabelLayout.CreateSimple(GetRenderContext(), pointIndex, series, bounds, start, end, end);
		this.AddSubRenderer(label);
	}
	private RectangleF GetBarBounds(PointF start, PointF end) {
		float left = start.X;
		// The bar is barThickness tall, centred vertically on start.Y, and spans horizontally from
		// start.X to end.X.
		float top = start.Y - barThickness / 2f;
		float width = end.X - start.X;
		float height = barThickness;
		return new System.Drawing.RectangleF(left, top, width, height);
	}
}
