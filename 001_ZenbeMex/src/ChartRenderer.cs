/*
 * Draws a line chart group in this order: data labels, drop lines if present, high-low lines, one
 * polyline with data labels per series, up/down bars, then trend lines. The constructor casts the
 * group to LineChartPlotAttrSink. Every later step reads its series, properties and line settings
 * from that view.
 */
using System;
using System.Drawing;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// Renders a line chart group together with its lines, up/down bars and trend lines.
/// </summary>
internal sealed class ChartRenderer : ChartSeriesRenderer
{
	[ZenbeMex.XAttr.Expirable]
	readonly LineChartPlotAttrSink mLineChartView;

	public ChartRenderer(ChartGroupBase group)
		: base(group)
	{
		// The group must be a LineChartPlotAttrSink, or this cast throws InvalidCastException.
		mLineChartView = (LineChartPlotAttrSink)group;
	}


	protected override void RenderSeries(ChartScale scale, ChartContext context)
	{
		GetLabelHelper().Render(scale, context);
		if (mLineChartView.HasDropLines())
			RenderDropLines(scale, context);
		RenderHiLowLines(scale, context);
		// Up/down bars and trend lines are added only after every series line has been drawn.
		foreach (ChartSeries series in mLineChartView.GetSeries2())
		{
			PointF[] coords = scale.GetSeriesCoords(series);
			HandleLines(context, coords, series);
		}
		fillDownUpBars(scale, context);
		TrendLineRenderer.Render(mLineChartView, scale, context);
	}

	protected override BorderStyle3 CreatePointDescriptor(int index, ChartDataPoint point, LegendInfo legend, ChartContext context)
	{
		return ChartShapeLayout.LayoutFilled(index, point, legend.GetSize(), legend.GetScale(), context);
	}

	/// <summary>
	/// Draws nothing unless the HasUpDownBars property is present and at least two series exist.
	/// </summary>
	private void fillDownUpBars(ChartScale scale, ChartContext context)
	{
		if (!mLineChartView.GetPropertyBag().Contains(PropertyKey.HasUpDownBars))
			return;

		var seriesCount = mLineChartView.GetSeries2().GetCount();

		if (seriesCount < 2)
			return;

		var seriesCoordsFirst = scale.GetSeriesCoords(mLineChartView.GetSeries2()[0]);
		// The closing series is the last one, capped at index 3. With 2 series it is index 1; with
		// 6 series it is index 3.
		var seriesCoordsLast = scale.GetSeriesCoords(mLineChartView.GetSeries2()[Math.Min(3, seriesCount - 1)]);

		// Bar width comes from the scale, using the drop/hi-low line thickness, or 0 when those
		// settings are absent.
		int lineThickness = mLineChartView.DropAndHiLowLines() != null
			? mLineChartView.DropAndHiLowLines().Thickness()
			: 0;

		float barWidth = scale.GetLength(1, lineThickness, 0);

		for (int i = 0; i < mLineChartView.GetMaxPointCount(); i++)
			fillDownUpBar(seriesCoordsFirst[i], seriesCoordsLast[i], barWidth, mLineChartView.DropAndHiLowLines(), context);
	}

	static internal void fillDownUpBar(PointF pt1, PointF pt2, float barWidth, ChartDataTable2 dropLines, ChartContext context)
	{
		// Height is the later Y minus the earlier Y. Drawing Y grows downward, so a negative
		// height (60 - 100 = -40) means the later series is higher and selects the up-bar format
		// and frame; any other height selects the down-bar ones.
		float height = pt2.Y - pt1.Y;
		// The bar is centred horizontally on the first series' point.
		RectangleF rect = new RectangleF(pt1.X - barWidth / 2f, pt1.Y, barWidth, height);
		ColorFormat style = height < 0
			? context.GetStyle().UpBarFormat()
			: context.GetStyle().DownBarFormat();
		// Without drop/hi-low settings, a new ChartFrame is used together with the style format.
		ChartFrame frame = new ChartFrame();
		if (dropLines != null)
			frame = height < 0 ? dropLines.UpBars() : dropLines.DownBars();

		DrawingShape bar = DrawingShape.CreateRectangle(rect);
		ChartRenderHelper.ApplyCategoryFormat(bar, frame, null, style, 0);
		context.GetLayer(ChartElementKind.UpDownBars).Add(bar);
	}

	private void HandleLines(ChartContext context, PointF[] coords, ChartSeries series)
	{
		// A null series is skipped. Otherwise its line is drawn and its data labels become
		// sub-renderers of this renderer.
		if (series == null)
			return;

		ChartRenderHelper.DrawLineSeries(coords, 0, context, series, false, true, true);
		DataLabelLayout[] labels = DataLabelLayout.CreateLabels(GetRenderContext(), series, coords);
		this.AddSubRenderers(labels);
	}
}
