/*
 * Draws error bars for each series of the chart it was built with, and only when the given
 * calculator reports the primary axis. RenderErrorBars wraps all drawing in one error-bar layer.
 * DrawSeriesErrorBars pushes one shape group per series, shifted for clustered bars, and
 * DrawErrorBars and DrawErrorBar add a line, capped or not, for each plus and minus value of each
 * point that has both coordinates. Each canvas push is matched by a Pop in the same method, so
 * layers and groups stay balanced.
 */
using System.Drawing;

using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;

internal sealed class ChartErrorBarRenderer
{
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly ChartContext chart;

	internal ChartErrorBarRenderer(ChartContext series)
	{
		chart = series;
	}

	internal void RenderErrorBars(IGeometryCalculator axis, ChartContext4 canvas)
	{
		if (axis.GetSize() != AxisKind2.Primary)
		{
			return;
		}
		// The layer is pushed before any series group, so every group lands inside it, and it is
		// popped only after all series are drawn.
		canvas.PushLayer(canvas.CreateLayer(AxisPart.ErrorBars));
		DrawSeriesErrorBars(axis, canvas);
		canvas.Pop();
	}

	private void DrawSeriesErrorBars(IGeometryCalculator axis, ChartContext4 canvas)
	{
		for (int i = 0; i < chart.GetSeries().GetCount(); i++)
		{
			ChartSeries series = chart.GetSeries()[i];
			PointF pointF = GetSeriesOffset(axis, i);
			canvas.Push(new ShapeGroup(null));
			if (!pointF.IsEmpty)
			{
				// The translation applies to every shape later added to this group, so
				// DrawErrorBar can work in unshifted category coordinates.
				canvas.CurrentGroup().SetTransform(new TransformMatrix());
				canvas.CurrentGroup().GetTransform().Translate(pointF.X, pointF.Y, System.Drawing.Drawing2D.MatrixOrder.Prepend);
			}
			for (int j = 0; j < series.GetPointCount(); j++)
			{
				DataPoint p = series.GetXValues().GetValueAt(j);
				DataPoint p2 = series.GetYValues().GetValueAt(j);
				// A point missing either its X or its Y value gets no bars at all.
				if (!DataPoint.IsMissing(p) && !DataPoint.IsMissing(p2))
				{
					if (series.GetXErrorBars() != null)
					{
						DrawErrorBars(axis, series.GetXErrorBars(), canvas, p, p2);
					}
					if (series.GetYErrorBars() != null)
					{
						DrawErrorBars(axis, series.GetYErrorBars(), canvas, p, p2);
					}
				}
			}
			canvas.Pop();
		}
	}

	private void DrawErrorBars(IGeometryCalculator axis, ChartDataLabelOptions errorBarsSettings, ChartContext4 canvas, DataPoint xValue, DataPoint yValue)
	{
		// Relative settings start the bar at the position of the origin value; otherwise it starts
		// at the data point itself.
		PointF pointF = errorBarsSettings.IsRelative() ? CalculateBarEnd(axis, errorBarsSettings.GetDirection(), errorBarsSettings.GetOrigin(), xValue, yValue) : axis.GetPoint(xValue.GetValue(), yValue.GetValue());
		if (errorBarsSettings.HasPlus())
		{
			// Plus and minus values are picked by xValue.GetIndex(), not by the loop counter of
			// the caller.
			DrawErrorBar(axis, errorBarsSettings, canvas, pointF, xValue, yValue, errorBarsSettings.GetPlusValues().GetValueAt(xValue.GetIndex()));
		}
		if (errorBarsSettings.HasMinus())
		{
			DrawErrorBar(axis, errorBarsSettings, canvas, pointF, xValue, yValue, errorBarsSettings.GetMinusValues().GetValueAt(xValue.GetIndex()));
		}
	}

	/// <summary>
	/// Replaces the X coordinate for X bars, or the Y coordinate for any other direction, with
	/// barValue. On a logarithmic axis, a barValue within tolerance of zero keeps the data
	/// coordinate instead, because zero has no position on a log scale. For example, barValue 0 on
	/// a logarithmic value axis returns the data point's own position.
	/// </summary>
	private PointF CalculateBarEnd(IGeometryCalculator axis, JtdKind errorBarType, DataPoint barValue, DataPoint xValue, DataPoint yValue)
	{
		double num = xValue.GetValue();
		double num2 = yValue.GetValue();
		bool isExtremumPoint = MathUtil.AreClose(barValue.GetValue(), 0.0, MathUtil.GetTolerance(barValue.GetValue()));
		IChartAxisPair axes = chart as IChartAxisPair;
		if (errorBarType == JtdKind.X)
		{
			num = axes.GetCategoryAxis().IsLogarithmic() & isExtremumPoint ? xValue.GetValue() : barValue.GetValue();
		}
		else
		{
			num2 = axes.GetValueAxis().IsLogarithmic() & isExtremumPoint ? yValue.GetValue() : barValue.GetValue();
		}
		return axis.GetPoint(num, num2);
	}

	/// <summary>
	/// Only non-stacked bar charts are shifted; every other chart draws its bars at the category
	/// position itself.
	/// </summary>
	private PointF GetSeriesOffset(IGeometryCalculator axis, int seriesNumber)
	{
		if (!chart.IsBarChart())
		{
			return PointF.Empty;
		}
		if (chart.IsStacked())
		{
			return PointF.Empty;
		}
		ChartSeriesNode obj = (ChartSeriesNode)chart;
		int count = obj.GetSeries().GetCount();
		float num = axis.GetDistance(count, obj.GetGapWidth(), obj.GetOverlap());
		float num2 = num * (float)count;
		// Example: 3 series with a per-series width of 10 give a total of 30 and a start of (10 -
		// 30) / 2 = -10, and the cluster offset for the series is then added.
		float num3 = (num - num2) / 2f;
		num3 += OffsetHelper.GetClusterOffset(num, count, seriesNumber, obj.GetOverlap(), obj.GetCategoryAxis().ReverseOrder);
		// A non-zero direction shifts along X; direction 0 shifts along Y with the sign reversed.
		if (obj.GetDirection() != 0)
		{
			return new PointF(num3, 0f);
		}
		return new PointF(0f, 0f - num3);
	}

	private void DrawErrorBar(IGeometryCalculator axis, ChartDataLabelOptions errorBarsSettings, ChartContext4 canvas, PointF categoryCenter, DataPoint xValue, DataPoint yValue, DataPoint value)
	{
		PointF barEnd = CalculateBarEnd(axis, errorBarsSettings.GetDirection(), value, xValue, yValue);
		DrawingShape shape;
		if (errorBarsSettings.NoEndCap())
		{
			shape = DrawingShape.CreateLine(categoryCenter, barEnd);
		}
		else
		{
			bool horizontal = IsHorizontalCap(categoryCenter, barEnd, errorBarsSettings.GetDirection());
			float num = canvas.GetState().CapWidth / 2f;
			shape = new DrawingShape();
			// Example: barEnd (50, 20) with CapWidth 6 and a horizontal cap gives a cap from (47,
			// 20) to (53, 20).
			PointF pointF = horizontal ? new PointF(barEnd.X - num, barEnd.Y) : new PointF(barEnd.X, barEnd.Y - num);
			PointF pointF2 = horizontal ? new PointF(barEnd.X + num, barEnd.Y) : new PointF(barEnd.X, barEnd.Y + num);
			PathFigure capLine = PathFigure.CreateLine(pointF, pointF2);
			PathFigure barLine = PathFigure.CreateLine(categoryCenter, barEnd);
			shape.GetPath().GetFigures().Add(capLine);
			shape.GetPath().GetFigures().Add(barLine);
		}
		AxisLayoutHelper.ApplyLineFormat(shape, errorBarsSettings.GetFormat(), (RenderState4)null, (BaseSerializer)canvas.GetState().GetRenderer(), 0);
		canvas.CurrentGroup().Add((Drawable)shape);
	}

	/// <summary>
	/// A bar with equal X coordinates runs vertically and gets a horizontal cap. A zero-length bar
	/// gets a horizontal cap when "bar is of Y direction" equals "value axis is vertical". Any
	/// other bar gets a vertical cap.
	/// </summary>
	private bool IsHorizontalCap(PointF start, PointF end, JtdKind errorBarType)
	{
		bool sameX = MathUtil.AreEqual(start.X, end.X);
		if (sameX && MathUtil.AreEqual(start.Y, end.Y))
		{
			IChartAxisPair axes = chart as IChartAxisPair;
			return errorBarType == JtdKind.Y == axes.GetValueAxis().IsVertical();
		}
		return sameX;
	}
}
