/*
 * Maps each data point of one chart series to a pixel position in the plot rectangle, using the
 * axes of the series' axis group. It also places the X and Y error bars for each point, then draws
 * the series lines and markers on the canvas. Positions and indices grow in step, with one entry
 * per point number. The returned list holds, for each placed point with a visible data label, its
 * series index, point index, position and category axis.
 */
using System.Collections;
using System.Drawing;

internal struct ChartLayout4
{
	internal static ArrayList ComputePointPositions(Canvas canvas, ChartSeries3 series, Rectangle bounds, float baseline, double origin, int pointCount)
	{
		ChartContext context = series.GetContext();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (series.GetAxisGroup() == AxisGroup.Secondary)
		{
			categoryAxis = context.GetSecondaryCategoryAxis();
			valueAxis = context.GetSecondaryValueAxis();
		}
		else
		{
			categoryAxis = context.GetCategoryAxis();
			valueAxis = context.GetValueAxis();
		}
		// On logarithmic axes the limits, the origin and later each Y value go through SafeLog10,
		// so the linear mapping below works in log space.
		double valueMin = valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinimum()) : valueAxis.GetMinimum();
		double valueMax = valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaximum()) : valueAxis.GetMaximum();
		origin = valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(origin) : origin;
		double categoryMin = categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMinimum()) : categoryAxis.GetMinimum();
		double categoryMax = categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMaximum()) : categoryAxis.GetMaximum();
		series.EnsureInitialized();
		series.GetMarkerStyle();
		series.GetMarkerSize();
		series.GetMarkerFill();
		series.GetMarkerBorder();
		ArrayList labels = new ArrayList();
		// Pixels per category unit, with the int width divided as a double. Example: a width of
		// 400 over a range of 0 to 4 gives 100.
		double unitWidth = bounds.Width / (categoryMax - categoryMin);
		int count = pointCount;
		// A scaled category axis takes the loop count from the axis maximum instead of pointCount.
		// Between-categories placement adds one unit of room, so 400 over 0 to 4 becomes 80 per
		// unit.
		if (categoryAxis.IsScaled)
		{
			count = (int)categoryAxis.GetMaximum();
			if (categoryAxis.IsBetweenCategories())
			{
				unitWidth = bounds.Width / (categoryMax - categoryMin + 1d);
			}
		}
		ArrayList positions = new ArrayList();
		IntList indices = new IntList();
		ItemCollection7 points = series.GetPoints();
		for (int i = 0; i < count; i++)
		{
			DataPoint2 point = points.GetItem(i);
			if (point != null && !point.IsXEmpty() && !point.IsYEmpty() && !point.IsHidden())
			{
				// Example with 100 per unit, minimum 0 and X value 2: x is 200, or 250 between
				// categories, then measured from the right edge if the axis is reversed.
				double x = (float)unitWidth * (point.GetXValue() - categoryMin);
				if (categoryAxis.IsBetweenCategories())
				{
					x += (float)unitWidth / 2f;
				}
				if (categoryAxis.IsReversed())
				{
					x = bounds.X + bounds.Width - x;
				}
				else
				{
					x = bounds.X + x;
				}
				double y = baseline;
				// Pixel height above the origin. Example: Y value 50, origin 0, range 0 to 100 and
				// height 300 give 150, so the point sits 150 pixels above the baseline, or below
				// it on a reversed axis.
				double height = ((valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(point.GetYValue()) : point.GetYValue()) - origin) / (valueMax - valueMin) * bounds.Height;
				DataLabel3 xErrorBar = series.GetXErrorBar();
				PointF anchor = new PointF((float)x, baseline);
				if (!valueAxis.IsReversed())
				{
					anchor.Y -= (float)height;
				}
				else
				{
					anchor.Y += (float)height;
				}
				double plus = 0d;
				double minus = 0d;
				float plusLength = 0f;
				float minusLength = 0f;
				if (xErrorBar != null)
				{
					switch (xErrorBar.GetMode())
					{
					// Fixed puts the same amount on both sides. Percentage takes that percent of
					// the point's value, so 10 of 50 gives 5. Custom reads per-point lists and
					// uses 0 where a list is shorter than the index.
					case ValueMode.Fixed:
						plus = xErrorBar.GetAmount();
						minus = plus;
						break;
					case ValueMode.Percentage:
						plus = xErrorBar.GetAmount() * point.GetXValue() / 100d;
						minus = plus;
						break;
					case ValueMode.Custom:
						plus = xErrorBar.GetPlusValues().Count > i ? xErrorBar.ToDouble(xErrorBar.GetPlusValues()[i]) : 0d;
						minus = xErrorBar.GetMinusValues().Count > i ? xErrorBar.ToDouble(xErrorBar.GetMinusValues()[i]) : 0d;
						break;
					}
					plusLength = (float)(plus / (categoryMax - categoryMin) * bounds.Width);
					minusLength = (float)(minus / (categoryMax - categoryMin) * bounds.Width);
					xErrorBar.SetPosition(anchor, plusLength, minusLength);
				}
				DataLabel3 yErrorBar = series.GetYErrorBar();
				plus = 0d;
				minus = 0d;
				plusLength = 0f;
				minusLength = 0f;
				if (yErrorBar != null)
				{
					switch (yErrorBar.GetMode())
					{
					case ValueMode.Fixed:
						plus = yErrorBar.GetAmount();
						minus = plus;
						break;
					case ValueMode.Percentage:
						plus = yErrorBar.GetAmount() * point.GetYValue() / 100d;
						minus = plus;
						break;
					case ValueMode.Custom:
						plus = yErrorBar.GetPlusValues().Count > i ? yErrorBar.ToDouble(yErrorBar.GetPlusValues()[i]) : 0d;
						minus = yErrorBar.GetMinusValues().Count > i ? yErrorBar.ToDouble(yErrorBar.GetMinusValues()[i]) : 0d;
						break;
					}
					plusLength = (float)plus / (float)(valueMax - valueMin) * bounds.Height;
					minusLength = (float)minus / (float)(valueMax - valueMin) * bounds.Height;
					yErrorBar.SetPosition(anchor, plusLength, minusLength);
				}
				if (!valueAxis.IsReversed())
				{
					y -= height;
				}
				else
				{
					y += height;
				}
				PointF position = new PointF((float)x, (float)y);
				positions.Add(position);
				indices.Add(i);
				if (point.GetDataLabel().IsVisible())
				{
					object[] item = new object[4];
					item[0] = series.GetSeriesIndex();
					item[1] = i;
					item[2] = position;
					item[3] = categoryAxis;
					labels.Add(item);
				}
			}
			else
			{
				// Skipped points still take a slot, keeping positions aligned with their point
				// numbers.
				positions.Add(null);
				indices.Add(i);
			}
		}
		OutlinePen pen = ShapeDrawing2.CreatePen(series.GetLineFormat());
		ChartSeriesLayout.DrawSeriesLines(canvas, series, (IList)positions, indices, pen, bounds);
		ChartSeriesLayout.DrawSeriesMarkers(canvas, series, (IList)positions, bounds);
		pen.Dispose();
		return labels;
	}
}
