/*
 * Lays out one series' points inside a plot rectangle. It picks the primary or secondary axis pair
 * and hands off to ArcRenderer.LayoutBarSeries when the category axis is a time scale. X positions
 * come from a per-unit width across the category range; Y positions are offsets from baseY scaled
 * by the value range. Error-bar extents and label entries are computed for each point. Unless
 * measureOnly is set, it draws the connecting lines and then passes the placed points to
 * ClampPointsToBounds, which relies on the point list lining up index for index with the series'
 * data points.
 */
using System;
using System.Collections;
using System.Drawing;

internal struct PointPlacer
{
	internal static ArrayList PlacePoints(Canvas canvas, Series series, Rectangle bounds, float baseY, double baseValue, int pointCount, bool measureOnly)
	{
		ValueAxis categoryAxis;
		ValueAxis valueAxis;
		ChartArea chartArea = series.kmm();
		if (series.kpa() == AxisGroup.Primary)
		{
			categoryAxis = chartArea.adcl();
			valueAxis = chartArea.addo();
		}
		else
		{
			categoryAxis = chartArea.adcn();
			valueAxis = chartArea.addq();
		}
		if (categoryAxis.aaxh() == AxisKind3.TimeScale)
		{
			return ArcRenderer.LayoutBarSeries(canvas, series, bounds, baseY, baseValue, measureOnly);
		}
		// When aaxl() is true, the axis bounds and baseValue are passed through aaxq, so all later
		// arithmetic is done in that transformed space.
		double valueMin = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaya()) : valueAxis.aaya();
		double valueMax = valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaxw()) : valueAxis.aaxw();
		baseValue = valueAxis.aaxl() ? valueAxis.aaxq(baseValue) : baseValue;
		double categoryMin = categoryAxis.aaxl() ? categoryAxis.aaxq(categoryAxis.aaya()) : categoryAxis.aaya();
		double categoryMax = categoryAxis.aaxl() ? categoryAxis.aaxq(categoryAxis.aaxw()) : categoryAxis.aaxw();
		// Under these two flags, the category range is narrowed to lie within the value range.
		if (chartArea.adfm().bwsq() && categoryAxis.aavh)
		{
			if (categoryMin < valueMin)
			{
				categoryMin = valueMin;
			}
			if (categoryMax > valueMax)
			{
				categoryMax = valueMax;
			}
		}
		series.kny();
		series.kod();
		series.kof();
		series.kol();
		series.kon();
		ArrayList labels = new ArrayList();
		// With aaxb(), one extra unit is added so each point sits centred in its slot (see the
		// half unit added below). For categories 1–4 the range becomes 4, so a width of 400 gives
		// a unit width of 100, and x = 2 lands at 100 + 50 = 150 px from the left edge, or from
		// the right edge when aaxo() is set.
		double categoryRange = categoryMax - categoryMin;
		if (categoryAxis.aavg && !categoryAxis.bxrn)
		{
			if (categoryAxis.aaxb())
			{
				categoryRange = categoryMax - categoryMin + 1.0;
			}
			if (categoryAxis.bxro && !categoryAxis.aaxb())
			{
				categoryRange += 0.5;
			}
		}
		double unitWidth = bounds.Width / categoryRange;
		ArrayList points = new ArrayList();
		IntList pointIndices = new IntList();
		DataPointCollection dataPoints = series.knl();
		// Every index adds exactly one entry to points and pointIndices, either a position or
		// null, so points[i] always belongs to data point i.
		for (int i = 0; i < pointCount; i++)
		{
			ShapeNode3 dataPoint = dataPoints.aqjd(i);
			if (dataPoint != null && !dataPoint.GetIsReadOnly() && !dataPoint.GetIsReadOnly2())
			{
				double xValue = dataPoint.GetScale();
				DataLabel xErrorBar = series.kmr();
				if (categoryAxis.aaxh() == AxisKind3.TimeScale)
				{
					xValue = AxisGridPainter.StartOf(categoryAxis.aaxg(), (int)xValue, chartArea.aded());
				}
				double position = (float)unitWidth * (xValue - categoryMin);
				if (categoryAxis.aaxb())
				{
					position += (float)unitWidth / 2f;
				}
				if (categoryAxis.aaxo())
				{
					position = bounds.X + bounds.Width - position;
				}
				else
				{
					position = bounds.X + position;
				}
				double y = baseY;
				double yValue = dataPoint.GetOpacity();
				// For a height of 200 with values 0–10 and baseValue 0, y = 5 gives an offset of
				// 100. The offset is clamped to ±10 × height, so a value of 1000 is held at 2000
				// px.
				double offset = (yValue - baseValue) / (valueMax - valueMin) * bounds.Height;
				offset = Math.Max((double)(-bounds.Height * 10), Math.Min(offset, (double)(bounds.Height * 10)));
				PointF location = new PointF((float)position, baseY);
				if (!valueAxis.aaxo())
				{
					location.Y -= (float)offset;
				}
				else
				{
					location.Y += (float)offset;
				}
				double minus = 0.0;
				double plus = 0.0;
				float minusLength = 0f;
				float plusLength = 0f;
				// Fixed mode uses the same amount on both sides. Percentage takes that percent of
				// the point's x value, so 10 with x = 50 gives 5. Custom mode reads per-point
				// lists and uses 0 when a list is shorter than the index.
				if (xErrorBar != null)
				{
					switch (xErrorBar.rwh())
					{
						case ValueMode.FixedValue:
							minus = xErrorBar.rwd();
							plus = minus;
							break;
						case ValueMode.Percentage:
							minus = xErrorBar.rwd() * dataPoint.GetScale() / 100.0;
							plus = minus;
							break;
						case ValueMode.Custom:
							minus = (xErrorBar.rwf().Count > i) ? xErrorBar.rvz(xErrorBar.rwf()[i]) : 0.0;
							plus = (xErrorBar.rwg().Count > i) ? xErrorBar.rvz(xErrorBar.rwg()[i]) : 0.0;
							break;
					}
					double width = bounds.Width;
					if (xErrorBar.rwe() == LabelMode2.Plus)
					{
						width -= unitWidth;
					}
					// Scaled by the raw category span, not the adjusted categoryRange, and over a
					// width one unit narrower when rwe() is Plus.
					minusLength = (float)(minus / (categoryMax - categoryMin) * width);
					plusLength = (float)(plus / (categoryMax - categoryMin) * width);
					xErrorBar.rvz(location, minusLength, plusLength);
				}
				DataLabel yErrorBar = series.kmp();
				minus = 0.0;
				plus = 0.0;
				minusLength = 0f;
				plusLength = 0f;
				// Y extents are computed only when the bar's mode is not None and the point's
				// GetIsEnabled() is false; otherwise the bar still gets zero lengths below.
				// Without aaxl(), a minus of 2 on a range of 10 with height 200 gives 40 px.
				if (yErrorBar != null && yErrorBar.rwe() != LabelMode2.None && !dataPoint.GetIsEnabled())
				{
					ErrorBarRenderer.ComputeErrorRange(valueAxis, yErrorBar, yValue, i, series.knl(), pointCount, ref minus, ref plus);
					if (!valueAxis.aaxl())
					{
						minusLength = (float)minus / (float)(valueMax - valueMin) * bounds.Height;
						plusLength = (float)plus / (float)(valueMax - valueMin) * bounds.Height;
					}
					else
					{
						// With a transformed axis, the lengths are differences from the point's
						// own scaled position rather than scaled amounts.
						float scaled = (float)yValue / (float)(valueMax - valueMin) * bounds.Height;
						minusLength = scaled - (float)minus / (float)(valueMax - valueMin) * bounds.Height;
						plusLength = (float)plus / (float)(valueMax - valueMin) * bounds.Height - scaled;
					}
				}
				if (yErrorBar != null)
				{
					yErrorBar.rvz(location, minusLength, plusLength);
				}
				if (!measureOnly)
				{
					if (!valueAxis.aaxo())
					{
						y -= offset;
					}
					else
					{
						y += offset;
					}
					PointF placed = new PointF((float)position, (float)y);
					points.Add(placed);
					pointIndices.Add(i);
					DataLabel2 label = dataPoint.GetLineFormat();
					int xDecimals = 0;
					if (dataPoint.GetValue() is double)
					{
						xDecimals = categoryAxis.aaxl() ? ExportHelper.CountSignificantDecimals((double)dataPoint.GetValue()) : 0;
					}
					int yDecimals = 0;
					if (dataPoint.GetDefaultValue() is double)
					{
						yDecimals = valueAxis.aaxl() ? ExportHelper.CountSignificantDecimals((double)dataPoint.GetDefaultValue()) : 0;
					}
					bool outsideX = true;
					bool outsideY = true;
					// With aavg set, a point up to half a unit beyond either end of the category
					// range still counts as inside. On a transformed axis, the comparisons are
					// rounded to the point's significant decimals.
					if (categoryAxis.aavg)
					{
						if (categoryAxis.aaxl()
							&& ExportHelper.RoundToSignificant(categoryAxis.aaxp(dataPoint.GetScale()), xDecimals) <= ExportHelper.RoundToSignificant(categoryAxis.aaxp(categoryMax + 0.5), xDecimals)
							&& ExportHelper.RoundToSignificant(categoryAxis.aaxp(dataPoint.GetScale()), xDecimals) >= ExportHelper.RoundToSignificant(categoryAxis.aaxp(categoryMin - 0.5), xDecimals)
							|| !categoryAxis.aaxl() && dataPoint.GetScale() <= categoryMax + 0.5 && dataPoint.GetScale() >= categoryMin - 0.5)
						{
							outsideX = false;
						}
					}
					else if (categoryAxis.aaxl()
						&& ExportHelper.RoundToSignificant(categoryAxis.aaxp(dataPoint.GetScale()), xDecimals) <= ExportHelper.RoundToSignificant(categoryAxis.aaxp(categoryMax), xDecimals)
						&& ExportHelper.RoundToSignificant(categoryAxis.aaxp(dataPoint.GetScale()), xDecimals) >= ExportHelper.RoundToSignificant(categoryAxis.aaxp(categoryMin), xDecimals)
						|| !categoryAxis.aaxl() && dataPoint.GetScale() <= categoryMax && dataPoint.GetScale() >= categoryMin)
					{
						outsideX = false;
					}
					if (valueAxis.aaxl()
						&& ExportHelper.RoundToSignificant(valueAxis.aaxp(dataPoint.GetOpacity()), yDecimals) <= ExportHelper.RoundToSignificant(valueAxis.aaxp(valueMax), yDecimals)
						&& ExportHelper.RoundToSignificant(valueAxis.aaxp(dataPoint.GetOpacity()), yDecimals) >= ExportHelper.RoundToSignificant(valueAxis.aaxp(valueMin), yDecimals)
						|| !valueAxis.aaxl() && dataPoint.GetOpacity() <= valueMax && dataPoint.GetOpacity() >= valueMin)
					{
						outsideY = false;
					}
					// A label is queued when the point's label flag is set and either adeu() is
					// true or the point lies inside both ranges. Each entry holds the series'
					// kpe() value, the point index, the placed position and the category axis.
					if (label.ajdq() && (chartArea.adeu() || !outsideX && !outsideY))
					{
						object[] entry = new object[4];
						entry[0] = series.kpe();
						entry[1] = i;
						entry[2] = placed;
						entry[3] = categoryAxis;
						labels.Add(entry);
					}
				}
			}
			else
			{
				// Skipped points keep their slot as null, so line drawing can leave gaps.
				points.Add(null);
				pointIndices.Add(i);
			}
		}
		// In measure-only mode only the error-bar geometry is updated, and nothing is drawn.
		if (measureOnly)
		{
			return null;
		}
		ArcRenderer.DrawConnectedLines(canvas, series, points, pointIndices, bounds);
		ClampPointsToBounds(canvas, series, (IList)points, bounds);
		return labels;
	}

    /// <summary>
    /// Points are matched to data points by list index. Null entries and points outside the area
    /// grown by 1 px on every side are skipped. For the rest, when the point's fill format reports
    /// bvlv(), its coordinates are handed to bvls.
    /// </summary>
    internal static void ClampPointsToBounds(Canvas canvas, Series sheet, IList shapePoints, Rectangle chartDataArea)
    {
        chartDataArea = new Rectangle(chartDataArea.X, chartDataArea.Y, chartDataArea.Width, chartDataArea.Height);
        // A 1 px margin on each side keeps points that sit on the edge, so a point at X - 1 still
        // counts as inside.
        chartDataArea.Inflate(1, 1);
        for (int i = 0; i < shapePoints.Count; i++)
        {
            object shapePoint = shapePoints[i];
            if (shapePoint == null)
                continue;

            ShapeNode3 dataPoint = sheet.knl().aqjd(i);
            if (dataPoint == null || !dataPoint.GetIsSelected() && !dataPoint.IsPlaceholder() && !dataPoint.GetIsVisible())
            {
                PointF point = (PointF)shapePoint;
                if (point.X < chartDataArea.X || point.Y < chartDataArea.Y || point.X > chartDataArea.Right || point.Y > chartDataArea.Bottom)
                {
                    continue;
                }

                if (dataPoint.GetFillFormat().bvlv())
                {
                    dataPoint.GetFillFormat().bvls(point.X, point.Y);
                }
            }
        }
    }
}
