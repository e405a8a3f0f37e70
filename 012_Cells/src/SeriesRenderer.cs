/*
 * Turns chart series values into screen geometry and paints it. The Build methods space categories
 * evenly across a plot rectangle and place each value at a y offset from a baseline, fill the
 * polygon between the points and the baseline (or the series below), and return label requests as
 * object arrays. DrawLineChart and DrawPercentChart do the same in a depth-projected view, using
 * front and back edge point pairs from ChartSeriesLayout or GetEdgePoints. Stacked variants add
 * the values of lower series before scaling, and percent variants divide that sum by the
 * category's total absolute value. Date category axes use twin methods that position points by
 * AxisPainter.DateDifference from the axis minimum instead of by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

/// <summary>
/// Has only static methods and no fields. The only state that outlives a call is what gets written
/// into the DataPoint2 objects (bxox, bxos, bxou) and the label lists the callers pass in.
/// </summary>
internal struct SeriesRenderer
{
	/// <summary>
	/// Computes flat area geometry for one series against its own axis pair, paints it through
	/// DrawArea and returns the label requests DrawArea collects. Each category index i sits at a
	/// fixed x step. Each value sits at an offset from baseY proportional to (value - baseValue)
	/// over the value axis span, so baseY must be the screen y that corresponds to baseValue.
	/// </summary>
	internal static ArrayList BuildLinePoints(Canvas canvas, ChartContext context, ChartSeries3 series, Rectangle plotArea, float baseY, double baseValue, int pointCount)
	{
		ArrayList result = new ArrayList();
		// With fewer than two points nothing is painted and no DataPoint2 gets geometry recorded;
		// the caller gets an empty label list.
		if (pointCount < 2)
		{
			return result;
		}
		Axis2 categoryAxis;
		Axis2 valueAxis;
		// Series whose bwyy() is AxisGroup.Primary use the axnk/axns pair; every other group uses
		// axnl/axnt. The same choice is repeated in each Build method.
		if (series.bwyy() == AxisGroup.Primary)
		{
			categoryAxis = context.axnk();
			valueAxis = context.axns();
		}
		else
		{
			categoryAxis = context.axnl();
			valueAxis = context.axnt();
		}
		// Date category axes take a separate path that places points by date distance. That path
		// does not apply the SafeLog10 mapping below.
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			return BuildDateLinePoints(canvas, context, series, plotArea, baseY, (float)baseValue);
		}
		// When aaxl() is true, the axis maximum, minimum and baseValue are all passed through
		// ExportHelper.SafeLog10. Each point value is mapped the same way at the offset step, so
		// every difference in the scaling formula is in the same units.
		double maxValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaxw()) : valueAxis.aaxw());
		double minValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(valueAxis.aaya()) : valueAxis.aaya());
		baseValue = (valueAxis.aaxl() ? ExportHelper.SafeLog10(baseValue) : baseValue);
		bool varyColors = series.kny();
		BrushStyle2 border = series.bwyq();
		int intervals = 0;
		int count = pointCount;
		// When aavg is set, the number of category slots comes from the category axis maximum
		// instead of pointCount. The loop below then reads that many items from the series.
		if (categoryAxis.aavg)
		{
			count = (int)categoryAxis.aaxw();
		}
		// Example with plotArea.Width 400 and count 5: points placed on the ticks give 4 intervals
		// of 100 each. When aaxb() or addc() is true, each point sits in the middle of its slot,
		// giving 5 intervals of 80 each. A single slot would give zero intervals, so it is forced
		// to 1 to avoid dividing by zero.
		if (categoryAxis.aaxb() || context.addc())
		{
			intervals = count;
		}
		else
		{
			intervals = count - 1;
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		double interval = (double)plotArea.Width / (double)intervals;
		ArrayList points = new ArrayList();
		ArrayList pointIndexes = new ArrayList();
		ArrayList nullIndexes = new ArrayList();
		ItemCollection7 items = series.bwyn();
		// These two flags record whether any strictly positive or strictly negative value was
		// seen. Both start on the "not seen" side: positiveFlag at -1 and negativeFlag at +1. Zero
		// values change neither flag.
		int positiveFlag = -1;
		int negativeFlag = 1;
		for (int i = 0; i < count; i++)
		{
			DataPoint2 point = items.GetItem(i);
			// With interval 80 in the between mode, i = 2 gives 160 + 40 = 200 pixels from the
			// left edge. In the on-tick mode with interval 100, the same index gives 200.
			double x = (float)interval * i;
			if (categoryAxis.aaxb() || context.addc())
			{
				x += (float)(interval / 2.0);
			}
			// A reversed category axis (aaxo()) mirrors the position from the right edge. With X
			// 20, Width 400 and an offset of 100, the point lands at 320 instead of 120.
			if (categoryAxis.aaxo())
			{
				x = plotArea.X + plotArea.Width - x;
			}
			else
			{
				x = plotArea.X + x;
			}
			// A missing item (null) is treated differently from a present item whose bnrj() is
			// true. Only the first kind goes into nullIndexes. The second kind is drawn on the
			// baseline so the filled area stays joined.
			if (point != null && !point.bnrj())
			{
				if (point.bnrv() > 0.0 && positiveFlag != 1)
				{
					positiveFlag = 1;
				}
				else if (point.bnrv() < 0.0 && negativeFlag != -1)
				{
					negativeFlag = -1;
				}
				double y = baseY;
				double value = point.bnrv();
				// Example with baseValue 0, value 30, axis span 0 to 100 and a plot height of 200:
				// offset is 30 / 100 * 200 = 60. The point lands 60 pixels above baseY, or below
				// it when the value axis is reversed.
				double offset = ((valueAxis.aaxl() ? ExportHelper.SafeLog10(value) : value) - baseValue) / (maxValue - minValue) * (double)plotArea.Height;
				if (!valueAxis.aaxo())
				{
					y -= offset;
				}
				else
				{
					y += offset;
				}
				PointF pos = new PointF((float)x, (float)y);
				// When bwyh().aedk() is false and the last point falls within one pixel of the
				// right edge, it is pushed one pixel right. Only the final category is moved.
				if (!series.bwyh().aedk() && i == count - 1 && (float)plotArea.Right - pos.X <= 1f)
				{
					pos.X += 1f;
				}
				// The point and its data index go to ChartGeometry.InsertSortedPoint together.
				// points and pointIndexes must stay parallel, because DrawArea looks up the
				// DataPoint2 for points[k] through pointIndexes[k].
				ChartGeometry.InsertSortedPoint(pos, points, pointIndexes, i);
				DataLabel3 errorBar = series.bwyf();
				double minus = 0.0;
				double plus = 0.0;
				float minusHeight = 0f;
				float plusHeight = 0f;
				// Error bar amounts in value units. Custom uses rwd() for both directions.
				// Percentage uses rwd() percent of the value, so 10 with value 30 gives 3.
				// CellsRange reads per-index entries from rwf() (minus) and rwg() (plus) through
				// budw, falling back to 0 when a list is shorter than the index.
				if (errorBar != null)
				{
					switch (errorBar.rwh())
					{
					case ValueMode.Custom:
						minus = errorBar.rwd();
						plus = minus;
						break;
					case ValueMode.Percentage:
						minus = errorBar.rwd() * value / 100.0;
						plus = minus;
						break;
					case ValueMode.CellsRange:
						minus = ((errorBar.rwf().Count <= i) ? 0.0 : errorBar.budw(errorBar.rwf()[i]));
						plus = ((errorBar.rwg().Count <= i) ? 0.0 : errorBar.budw(errorBar.rwg()[i]));
						break;
					}
					// Converts the amounts to pixels with the same span as the point offset. In
					// the example above, 3 units on a span of 100 and a height of 200 gives 6
					// pixels.
					minusHeight = (float)minus / (float)(maxValue - minValue) * (float)plotArea.Height;
					plusHeight = (float)plus / (float)(maxValue - minValue) * (float)plotArea.Height;
				}
				errorBar.budw(pos, minusHeight, plusHeight);
			}
			else if (point == null)
			{
				nullIndexes.Add(i);
			}
			else
			{
				ChartGeometry.InsertSortedPoint(new PointF((float)x, baseY), points, pointIndexes, i);
			}
		}
		// areaType is 1 when only positive values were seen, 2 when only negatives were seen, and
		// 3 when both were seen. It stays 0 when every value was zero, missing or flagged by
		// bnrj().
		int areaType = 0;
		if (positiveFlag > 0 && negativeFlag > 0)
		{
			areaType = 1;
		}
		else if (positiveFlag < 0 && negativeFlag < 0)
		{
			areaType = 2;
		}
		else if (positiveFlag > 0 && negativeFlag < 0)
		{
			areaType = 3;
		}
		// DrawArea records geometry on each DataPoint2, paints the area segments, and appends
		// label requests into result, which is then returned.
		DrawArea(canvas, series, points, pointIndexes, nullIndexes, baseY, varyColors, border, result, categoryAxis, plotArea, areaType);
		return result;
	}

	/// <summary>
	/// Date-axis counterpart of BuildLinePoints. x comes from how many date units each category
	/// lies after the axis minimum, so gaps in the dates leave gaps in spacing. Values are scaled
	/// linearly between the axis minimum and maximum with no log mapping.
	/// </summary>
	private static ArrayList BuildDateLinePoints(Canvas canvas, ChartContext context, ChartSeries3 series, Rectangle plotArea, float baseY, float baseValue)
	{
		ArrayList result = new ArrayList();
		AxisGroup group = series.bwyy();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		ArrayList categories;
		if (group == AxisGroup.Primary)
		{
			categoryAxis = context.axnk();
			valueAxis = context.axns();
			// The category list comes from the series collection: azfl() for the primary group and
			// azfm() otherwise, passed through CollectLabelExtents with aded(). Its Count sets how
			// many points are read.
			categories = AxisScaleHelper.CollectLabelExtents((IList)context.axnq().azfl(), context.aded());
		}
		else
		{
			categoryAxis = context.axnl();
			valueAxis = context.axnt();
			categories = AxisScaleHelper.CollectLabelExtents((IList)context.axnq().azfm(), context.aded());
		}
		double minValue = valueAxis.aaya();
		double maxValue = valueAxis.aaxw();
		bool varyColors = series.kny();
		BrushStyle2 border = series.bwyq();
		int count = categories.Count;
		DateUnit unit = categoryAxis.aaxg();
		// Axis minimum and maximum are truncated to int because the date helpers work on integer
		// date values.
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int intervals = 0;
		if (categoryAxis.aaxb() || context.addc())
		{
			// Example: if DateDifference between the axis maximum and minimum is 6 units, there
			// are 6 intervals with points on ticks, or 7 when points sit mid-slot. Zero is forced
			// to 1 as in the index path.
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded()) + 1;
		}
		else
		{
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded());
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		double interval = (double)plotArea.Width / (double)intervals;
		ArrayList points = new ArrayList();
		ArrayList pointIndexes = new ArrayList();
		ArrayList nullIndexes = new ArrayList();
		for (int i = 0; i < count; i++)
		{
			DataPoint2 point = series.bwyn().GetItem(i);
			// Each category must render as an integer string, or int.Parse throws. The value is
			// snapped to the start of its period by GetPeriodStart before measuring its distance
			// from minDate, so points within one period share a slot. Example: an offset of 3
			// units with interval 40 puts the point 120 pixels in.
			int date = int.Parse(categories[i].ToString());
			date = AxisPainter.GetPeriodStart(unit, date, context.aded());
			int offsetUnits = AxisPainter.DateDifference(unit, date, minDate, context.aded());
			float offsetX = (float)(interval * offsetUnits);
			if (categoryAxis.aaxb() || context.addc())
			{
				offsetX += (float)(interval / 2.0);
			}
			float x = 0f;
			if (categoryAxis.aaxo())
			{
				x = (float)plotArea.X + (float)plotArea.Width - offsetX;
			}
			else
			{
				x = (float)plotArea.X + offsetX;
			}
			if (point != null && !point.bnrj())
			{
				float y = baseY;
				float value = (float)point.bnrv();
				// Uses the raw value and baseValue with the axis span. In this path the arithmetic
				// runs on a float value cast from bnrv().
				float offset = (float)((value - baseValue) / (maxValue - minValue) * (double)plotArea.Height);
				if (!valueAxis.aaxo())
				{
					y -= offset;
				}
				else
				{
					y += offset;
				}
				PointF pos = new PointF(x, y);
				ChartGeometry.InsertSortedPoint(pos, points, pointIndexes, i);
				DataLabel3 errorBar = series.bwyf();
				double minus = 0.0;
				double plus = 0.0;
				float minusHeight = 0f;
				float plusHeight = 0f;
				if (errorBar != null)
				{
					switch (errorBar.rwh())
					{
					case ValueMode.Custom:
						minus = errorBar.rwd();
						plus = minus;
						break;
					case ValueMode.Percentage:
						minus = errorBar.rwd() * value / 100.0;
						plus = minus;
						break;
					case ValueMode.CellsRange:
						minus = ((errorBar.rwf().Count <= i) ? 0.0 : errorBar.budw(errorBar.rwf()[i]));
						plus = ((errorBar.rwg().Count <= i) ? 0.0 : errorBar.budw(errorBar.rwg()[i]));
						break;
					}
					// Error bar pixels use the axis span read directly from valueAxis, matching
					// the linear scale used for the points here.
					minusHeight = (float)minus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
					plusHeight = (float)plus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
				}
				errorBar.budw(pos, minusHeight, plusHeight);
			}
			else if (point == null)
			{
				nullIndexes.Add(i);
			}
			else
			{
				ChartGeometry.InsertSortedPoint(new PointF(x, baseY), points, pointIndexes, i);
			}
		}
		// This path always passes areaType 1 and does not track value signs.
		DrawArea(canvas, series, points, pointIndexes, nullIndexes, baseY, varyColors, border, result, categoryAxis, plotArea, 1);
		return result;
	}

	/// <summary>
	/// Computes stacked area geometry for one series. Each value is added to the values of every
	/// series below it in the stack, then measured from the zero line. Only this series and the one
	/// directly below it are laid out; the lower one supplies the bottom edge of the filled band.
	/// The result is painted by DrawStackedArea and the label requests are returned.
	/// </summary>
	internal static ArrayList BuildStackedLinePoints(Canvas canvas, ChartContext context, ChartSeries3 series, Rectangle plotArea, float baseY, int pointCount)
	{
		ArrayList result = new ArrayList();
		if (pointCount < 2)
		{
			return result;
		}
		AxisGroup group = series.bwyy();
		ChartType2 chartType = ChartType2.Stacked;
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (group == AxisGroup.Primary)
		{
			categoryAxis = context.axnk();
			valueAxis = context.axns();
		}
		else
		{
			categoryAxis = context.axnl();
			valueAxis = context.axnt();
		}
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			return BuildDateStackedLinePoints(canvas, context, series, plotArea, baseY, group);
		}
		// zeroY is the screen y of value 0. Example with plotArea.Y 10, axis maximum 50, minimum
		// -50 and height 200: zeroY = 10 + 50 / 100 * 200 = 110. When reversed, it is measured up
		// from the bottom instead.
		float zeroY = 0f;
		if (!valueAxis.aaxo())
		{
			zeroY = (float)plotArea.Y + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
		}
		else
		{
			zeroY = (float)plotArea.Bottom - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
		}
		SeriesCollection3 seriesCollection = context.axnq();
		bool varyColors = series.kny();
		BrushStyle2 border = series.bwyq();
		int intervals = 0;
		int count = pointCount;
		// As in BuildLinePoints, aavg replaces the slot count with the axis maximum, but here it
		// only affects spacing. The point loop below still runs to pointCount.
		if (categoryAxis.aavg)
		{
			count = (int)categoryAxis.aaxw();
		}
		if (categoryAxis.aaxb() || context.addc())
		{
			intervals = count;
		}
		else
		{
			intervals = count - 1;
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		double interval = (double)plotArea.Width / (double)intervals;
		ArrayList pointLists = new ArrayList();
		ArrayList indexLists = new ArrayList();
		// stackedSeries lists all series of this group and stacked type in stack order. The
		// azfl(series, group, type) overload returns this series' position in that order, and
		// azfl(position, group, type) returns the series at a position.
		IList stackedSeries = seriesCollection.azfo(group, chartType);
		ArrayList drawnSeries = new ArrayList();
		int seriesPosition = seriesCollection.azfl(series, group, chartType);
		ChartSeries3 previousSeries = null;
		if (seriesPosition > 0)
		{
			previousSeries = seriesCollection.azfl(seriesPosition - 1, group, chartType);
		}
		// drawnSeries holds at most two entries, the series below (when there is one) and then
		// this series. DrawStackedArea depends on the last entry being the series being drawn and
		// the one before it being its lower neighbour.
		if (previousSeries != null)
		{
			drawnSeries.Add(previousSeries);
		}
		drawnSeries.Add(series);
		for (int i = 0; i < drawnSeries.Count; i++)
		{
			ChartSeries3 current = (ChartSeries3)drawnSeries[i];
			// Each drawn series is stacked on everything below its own position. The lower
			// neighbour's points are therefore at its full stacked height, not at its raw value.
			int stackPosition = seriesCollection.azfl(current, group, chartType);
			int seriesIndex = current.bwzc();
			ArrayList points = new ArrayList();
			ArrayList pointIndexes = new ArrayList();
			// Items are fetched by the series' bwzc() index through azfl(int), not from current
			// directly.
			ItemCollection7 items = seriesCollection.azfl(seriesIndex).bwyn();
			for (int j = 0; j < pointCount; j++)
			{
				DataPoint2 point = items.GetItem(j);
				double x = (float)interval * j;
				if (categoryAxis.aaxb() || context.addc())
				{
					x += (float)(interval / 2.0);
				}
				if (categoryAxis.aaxo())
				{
					x = plotArea.X + plotArea.Width - x;
				}
				else
				{
					x = plotArea.X + x;
				}
				if (point != null && !point.bnrj())
				{
					double value = point.bnrv();
					double stacked = value;
					// Sums the values at the same category index from every series below. A lower
					// item counts whenever it is non-null, even if its bnrj() is true. Example:
					// values 10 and 5 below and 20 here give a stacked value of 35.
					for (int k = 0; k < stackPosition; k++)
					{
						DataPoint2 below = ((ChartSeries3)stackedSeries[k]).bwyn().GetItem(j);
						if (below != null)
						{
							double belowValue = below.bnrv();
							stacked += belowValue;
						}
					}
					// The pixel distance uses the absolute stacked value, and the sign only picks
					// the direction from zeroY. Example: zeroY 110, stacked 20, span 100, height
					// 200 gives 40 pixels, so y is 70 for a positive sum and 150 for a negative
					// one on a normal axis.
					float y = (float)(Math.Abs(stacked) / (valueAxis.aaxw() - valueAxis.aaya()) * (double)plotArea.Height);
					if (!valueAxis.aaxo())
					{
						if (stacked <= 0.0)
						{
							y = zeroY + y;
						}
						else
						{
							y = zeroY - y;
						}
					}
					else if (stacked <= 0.0)
					{
						y = zeroY - y;
					}
					else
					{
						y = zeroY + y;
					}
					PointF stackedPoint = new PointF((float)x, y);
					ChartGeometry.InsertSortedPoint(stackedPoint, points, pointIndexes, j);
					// Error bars are computed and passed to budw only for the series being drawn,
					// never for the lower neighbour laid out alongside it.
					if (current.Equals(series))
					{
						DataLabel3 errorBar = series.bwyf();
						double minus = 0.0;
						double plus = 0.0;
						float minusHeight = 0f;
						float plusHeight = 0f;
						if (errorBar != null)
						{
							switch (errorBar.rwh())
							{
							case ValueMode.Custom:
								minus = errorBar.rwd();
								plus = minus;
								break;
							case ValueMode.Percentage:
								minus = errorBar.rwd() * value / 100.0;
								plus = minus;
								break;
							case ValueMode.CellsRange:
								minus = ((errorBar.rwf().Count <= j) ? 0.0 : errorBar.budw(errorBar.rwf()[j]));
								plus = ((errorBar.rwg().Count <= j) ? 0.0 : errorBar.budw(errorBar.rwg()[j]));
								break;
							}
							minusHeight = (float)minus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
							plusHeight = (float)plus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
						}
						errorBar.budw(stackedPoint, minusHeight, plusHeight);
					}
				}
				else
				{
					// A missing value borrows the point at the same list position from the series
					// laid out before it, so the band collapses onto the lower edge. The first
					// series laid out has nothing below it and drops to baseY.
					PointF fallbackPoint = new PointF((float)x, baseY);
					for (int k = i; k > 0; k--)
					{
						if (((ArrayList)pointLists[k - 1])[j] != null)
						{
							fallbackPoint = (PointF)((ArrayList)pointLists[k - 1])[j];
							break;
						}
					}
					if (i == 0)
					{
						fallbackPoint = new PointF((float)x, baseY);
					}
					ChartGeometry.InsertSortedPoint(fallbackPoint, points, pointIndexes, j);
				}
			}
			pointLists.Add(points);
			indexLists.Add(pointIndexes);
		}
		// All point lists are handed over together. DrawStackedArea paints only the last list and
		// uses the earlier one as its lower boundary.
		DrawStackedArea(canvas, drawnSeries, pointLists, indexLists, baseY, varyColors, border, result, categoryAxis, plotArea);
		return result;
	}

	/// <summary>
	/// Date-axis counterpart of BuildStackedLinePoints. It uses the same stacking and zero-line
	/// scaling, but x comes from each category's date distance from the axis minimum, and the
	/// number of points comes from the category list.
	/// </summary>
	private static ArrayList BuildDateStackedLinePoints(Canvas canvas, ChartContext context, ChartSeries3 series, Rectangle plotArea, float baseY, AxisGroup group)
	{
		ArrayList result = new ArrayList();
		ChartType2 chartType = ChartType2.Stacked;
		SeriesCollection3 seriesCollection = context.axnq();
		// If the collection has no series of this group and stacked type, the method returns an
		// empty label list without drawing.
		ChartSeries3 firstSeries = context.axnq().azfl(group, chartType);
		if (firstSeries == null)
		{
			return result;
		}
		Axis2 categoryAxis;
		Axis2 valueAxis;
		ArrayList categories;
		if (group == AxisGroup.Primary)
		{
			categoryAxis = context.axnk();
			valueAxis = context.axns();
			categories = AxisScaleHelper.CollectLabelExtents((IList)context.axnq().azfl(), context.aded());
		}
		else
		{
			categoryAxis = context.axnl();
			valueAxis = context.axnt();
			categories = AxisScaleHelper.CollectLabelExtents((IList)context.axnq().azfm(), context.aded());
		}
		float zeroY = 0f;
		if (!valueAxis.aaxo())
		{
			zeroY = (float)plotArea.Y + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
		}
		else
		{
			zeroY = (float)plotArea.Bottom - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
		}
		// Vary-colors and border settings come from the first stacked series of the group, not
		// from the series being drawn.
		bool varyColors = firstSeries.kny();
		BrushStyle2 border = firstSeries.bwyq();
		int count = categories.Count;
		DateUnit unit = categoryAxis.aaxg();
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int intervals = 0;
		if (categoryAxis.aaxb() || context.addc())
		{
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded()) + 1;
		}
		else
		{
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded());
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		double interval = (double)plotArea.Width / (double)intervals;
		ArrayList pointLists = new ArrayList();
		ArrayList indexLists = new ArrayList();
		IList stackedSeries = seriesCollection.azfo(group, chartType);
		ArrayList drawnSeries = new ArrayList();
		int seriesPosition = seriesCollection.azfl(series, group, chartType);
		ChartSeries3 previousSeries = null;
		if (seriesPosition > 0)
		{
			previousSeries = seriesCollection.azfl(seriesPosition - 1, group, chartType);
		}
		if (previousSeries != null)
		{
			drawnSeries.Add(previousSeries);
		}
		drawnSeries.Add(series);
		for (int i = 0; i < drawnSeries.Count; i++)
		{
			ChartSeries3 current = (ChartSeries3)drawnSeries[i];
			int stackPosition = seriesCollection.azfl(current, group, chartType);
			int seriesIndex = current.bwzc();
			ArrayList points = new ArrayList();
			ArrayList pointIndexes = new ArrayList();
			// Iterates over the category list rather than a passed-in point count. Each series is
			// expected to have an item slot per category index.
			for (int j = 0; j < count; j++)
			{
				DataPoint2 point = seriesCollection.azfl(seriesIndex).bwyn().GetItem(j);
				int date = int.Parse(categories[j].ToString());
				date = AxisPainter.GetPeriodStart(unit, date, context.aded());
				int offsetUnits = AxisPainter.DateDifference(unit, date, minDate, context.aded());
				float offsetX = (float)(interval * offsetUnits);
				if (categoryAxis.aaxb() || context.addc())
				{
					offsetX += (float)(interval / 2.0);
				}
				float x = 0f;
				if (categoryAxis.aaxo())
				{
					x = (float)plotArea.X + (float)plotArea.Width - offsetX;
				}
				else
				{
					x = (float)plotArea.X + offsetX;
				}
				if (point != null && !point.bnrj())
				{
					double value = point.bnrv();
					double stacked = value;
					for (int k = 0; k < stackPosition; k++)
					{
						DataPoint2 below = ((ChartSeries3)stackedSeries[k]).bwyn().GetItem(j);
						if (below != null)
						{
							double belowValue = below.bnrv();
							stacked += belowValue;
						}
					}
					float y = (float)(Math.Abs(stacked) / (valueAxis.aaxw() - valueAxis.aaya()) * (double)plotArea.Height);
					if (!valueAxis.aaxo())
					{
						if (stacked <= 0.0)
						{
							y = zeroY + y;
						}
						else
						{
							y = zeroY - y;
						}
					}
					else if (stacked <= 0.0)
					{
						y = zeroY - y;
					}
					else
					{
						y = zeroY + y;
					}
					PointF stackedPoint = new PointF(x, y);
					ChartGeometry.InsertSortedPoint(stackedPoint, points, pointIndexes, j);
					if (current.Equals(series))
					{
						DataLabel3 errorBar = series.bwyf();
						double minus = 0.0;
						double plus = 0.0;
						float minusHeight = 0f;
						float plusHeight = 0f;
						if (errorBar != null)
						{
							switch (errorBar.rwh())
							{
							case ValueMode.Custom:
								minus = errorBar.rwd();
								plus = minus;
								break;
							case ValueMode.Percentage:
								minus = errorBar.rwd() * value / 100.0;
								plus = minus;
								break;
							case ValueMode.CellsRange:
								minus = ((errorBar.rwf().Count <= j) ? 0.0 : errorBar.budw(errorBar.rwf()[j]));
								plus = ((errorBar.rwg().Count <= j) ? 0.0 : errorBar.budw(errorBar.rwg()[j]));
								break;
							}
							minusHeight = (float)minus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
							plusHeight = (float)plus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
						}
						errorBar.budw(stackedPoint, minusHeight, plusHeight);
					}
				}
				else
				{
					PointF fallbackPoint = new PointF(x, baseY);
					for (int k = i; k > 0; k--)
					{
						if (((ArrayList)pointLists[k - 1])[j] != null)
						{
							fallbackPoint = (PointF)((ArrayList)pointLists[k - 1])[j];
							break;
						}
					}
					if (i == 0)
					{
						fallbackPoint = new PointF(x, baseY);
					}
					ChartGeometry.InsertSortedPoint(fallbackPoint, points, pointIndexes, j);
				}
			}
			pointLists.Add(points);
			indexLists.Add(pointIndexes);
		}
		DrawStackedArea(canvas, drawnSeries, pointLists, indexLists, baseY, varyColors, border, result, categoryAxis, plotArea);
		return result;
	}

	/// <summary>
	/// Computes percent-stacked area geometry for one series. The stacked sum is the same as in
	/// BuildStackedLinePoints, but its height is stacked / total * 100 on the value axis scale.
	/// total is the sum of absolute values of every series in the stack at that category. As
	/// before, only this series and the one below are laid out and painted.
	/// </summary>
	internal static ArrayList BuildPercentLinePoints(Canvas canvas, ChartContext context, ChartSeries3 series, Rectangle plotArea, float baseY, int pointCount)
	{
		ArrayList result = new ArrayList();
		if (pointCount < 2)
		{
			return result;
		}
		AxisGroup group = series.bwyy();
		ChartType2 chartType = ChartType2.PercentStacked;
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (group == AxisGroup.Primary)
		{
			categoryAxis = context.axnk();
			valueAxis = context.axns();
		}
		else
		{
			categoryAxis = context.axnl();
			valueAxis = context.axnt();
		}
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			return BuildDatePercentLinePoints(canvas, context, series, plotArea, baseY, group);
		}
		float zeroY = 0f;
		if (!valueAxis.aaxo())
		{
			zeroY = (float)plotArea.Y + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
		}
		else
		{
			zeroY = (float)plotArea.Bottom - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
		}
		SeriesCollection3 seriesCollection = context.axnq();
		bool varyColors = series.kny();
		BrushStyle2 border = series.bwyq();
		int intervals = 0;
		int count = pointCount;
		if (categoryAxis.aavg)
		{
			count = (int)categoryAxis.aaxw();
		}
		if (categoryAxis.aaxb() || context.addc())
		{
			intervals = count;
		}
		else
		{
			intervals = count - 1;
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		double interval = (double)plotArea.Width / (double)intervals;
		ArrayList pointLists = new ArrayList();
		ArrayList indexLists = new ArrayList();
		IList stackedSeries = seriesCollection.azfo(group, chartType);
		ArrayList drawnSeries = new ArrayList();
		int seriesPosition = seriesCollection.azfl(series, group, chartType);
		ChartSeries3 previousSeries = null;
		if (seriesPosition > 0)
		{
			previousSeries = seriesCollection.azfl(seriesPosition - 1, group, chartType);
		}
		if (previousSeries != null)
		{
			drawnSeries.Add(previousSeries);
		}
		drawnSeries.Add(series);
		for (int i = 0; i < drawnSeries.Count; i++)
		{
			ChartSeries3 current = (ChartSeries3)drawnSeries[i];
			int stackPosition = seriesCollection.azfl(current, group, chartType);
			int seriesIndex = current.bwzc();
			ArrayList points = new ArrayList();
			ArrayList pointIndexes = new ArrayList();
			ItemCollection7 items = seriesCollection.azfl(seriesIndex).bwyn();
			for (int j = 0; j < pointCount; j++)
			{
				DataPoint2 point = items.GetItem(j);
				double x = (float)interval * j;
				if (categoryAxis.aaxb() || context.addc())
				{
					x += (float)(interval / 2.0);
				}
				if (categoryAxis.aaxo())
				{
					x = plotArea.X + plotArea.Width - x;
				}
				else
				{
					x = plotArea.X + x;
				}
				if (point != null && !point.bnrj())
				{
					double value = point.bnrv();
					double stacked = value;
					// total is reset for every category, so each category is normalised on its
					// own.
					double total = 0.0;
					for (int k = 0; k < stackPosition; k++)
					{
						DataPoint2 below = ((ChartSeries3)stackedSeries[k]).bwyn().GetItem(j);
						if (below != null)
						{
							double belowValue = below.bnrv();
							stacked += belowValue;
						}
					}
					// total runs over the whole stack, including series above this one. Values are
					// summed by absolute value, so a category of 30 and -30 gives a total of 60.
					for (int l = 0; l < stackedSeries.Count; l++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[l]).bwyn().GetItem(j);
						if (other != null)
						{
							double otherValue = other.bnrv();
							total += Math.Abs(otherValue);
						}
					}
					float y = 0f;
					// When every value at the category is zero or missing, total stays 0 and y
					// stays 0 pixels, so the point sits on zeroY.
					if (total != 0.0)
					{
						// Example: stacked 30, total 120, axis span 100 and height 200 give 30 *
						// 100 / 120 / 100 * 200 = 50 pixels from zeroY.
						y = (float)Math.Abs(stacked) * 100f / (float)total / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
					}
					if (!valueAxis.aaxo())
					{
						if (stacked <= 0.0)
						{
							y = zeroY + y;
						}
						else
						{
							y = zeroY - y;
						}
					}
					else if (stacked <= 0.0)
					{
						y = zeroY - y;
					}
					else
					{
						y = zeroY + y;
					}
					PointF stackedPoint = new PointF((float)x, y);
					ChartGeometry.InsertSortedPoint(stackedPoint, points, pointIndexes, j);
					if (current.Equals(series))
					{
						DataLabel3 errorBar = series.bwyf();
						double minus = 0.0;
						double plus = 0.0;
						float minusHeight = 0f;
						float plusHeight = 0f;
						if (errorBar != null)
						{
							switch (errorBar.rwh())
							{
							case ValueMode.Custom:
								minus = errorBar.rwd();
								plus = minus;
								break;
							case ValueMode.Percentage:
								minus = errorBar.rwd() * value / 100.0;
								plus = minus;
								break;
							case ValueMode.CellsRange:
								minus = ((errorBar.rwf().Count <= j) ? 0.0 : errorBar.budw(errorBar.rwf()[j]));
								plus = ((errorBar.rwg().Count <= j) ? 0.0 : errorBar.budw(errorBar.rwg()[j]));
								break;
							}
							// Error bar amounts are converted to percent of the same total before
							// pixel scaling, so they line up with the percent scale of the point.
							plus = plus * 100.0 / total;
							minus = minus * 100.0 / total;
							minusHeight = (float)minus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
							plusHeight = (float)plus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
						}
						errorBar.budw(stackedPoint, minusHeight, plusHeight);
					}
				}
				else
				{
					PointF fallbackPoint = new PointF((float)x, baseY);
					for (int m = i; m > 0; m--)
					{
						if (((ArrayList)pointLists[m - 1])[j] != null)
						{
							fallbackPoint = (PointF)((ArrayList)pointLists[m - 1])[j];
							break;
						}
					}
					if (i == 0)
					{
						fallbackPoint = new PointF((float)x, baseY);
					}
					ChartGeometry.InsertSortedPoint(fallbackPoint, points, pointIndexes, j);
				}
			}
			pointLists.Add(points);
			indexLists.Add(pointIndexes);
		}
		DrawStackedArea(canvas, drawnSeries, pointLists, indexLists, baseY, varyColors, border, result, categoryAxis, plotArea);
		return result;
	}

	/// <summary>
	/// Date-axis counterpart of BuildPercentLinePoints. It combines the percent normalisation with
	/// date-based x positions and the category count. It returns empty when the group has no
	/// percent-stacked series.
	/// </summary>
	private static ArrayList BuildDatePercentLinePoints(Canvas canvas, ChartContext context, ChartSeries3 series, Rectangle plotArea, float baseY, AxisGroup group)
	{
		ArrayList result = new ArrayList();
		ChartType2 chartType = ChartType2.PercentStacked;
		SeriesCollection3 seriesCollection = context.axnq();
		ChartSeries3 firstSeries = context.axnq().azfl(group, chartType);
		if (firstSeries == null)
		{
			return result;
		}
		Axis2 categoryAxis;
		Axis2 valueAxis;
		ArrayList categories;
		if (group == AxisGroup.Primary)
		{
			categoryAxis = context.axnk();
			valueAxis = context.axns();
			categories = AxisScaleHelper.CollectLabelExtents((IList)context.axnq().azfl(), context.aded());
		}
		else
		{
			categoryAxis = context.axnl();
			valueAxis = context.axnt();
			categories = AxisScaleHelper.CollectLabelExtents((IList)context.axnq().azfm(), context.aded());
		}
		float zeroY = 0f;
		if (!valueAxis.aaxo())
		{
			zeroY = (float)plotArea.Y + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
		}
		else
		{
			zeroY = (float)plotArea.Bottom - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
		}
		// Vary-colors and border settings again come from the first percent-stacked series of the
		// group.
		bool varyColors = firstSeries.kny();
		BrushStyle2 border = firstSeries.bwyq();
		int count = categories.Count;
		DateUnit unit = categoryAxis.aaxg();
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int intervals = 0;
		if (categoryAxis.aaxb() || context.addc())
		{
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded()) + 1;
		}
		else
		{
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded());
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		double interval = (double)plotArea.Width / (double)intervals;
		ArrayList pointLists = new ArrayList();
		ArrayList indexLists = new ArrayList();
		IList stackedSeries = seriesCollection.azfo(group, chartType);
		ArrayList drawnSeries = new ArrayList();
		int seriesPosition = seriesCollection.azfl(series, group, chartType);
		ChartSeries3 previousSeries = null;
		if (seriesPosition > 0)
		{
			previousSeries = seriesCollection.azfl(seriesPosition - 1, group, chartType);
		}
		if (previousSeries != null)
		{
			drawnSeries.Add(previousSeries);
		}
		drawnSeries.Add(series);
		for (int i = 0; i < drawnSeries.Count; i++)
		{
			ChartSeries3 current = (ChartSeries3)drawnSeries[i];
			int stackPosition = seriesCollection.azfl(current, group, chartType);
			int seriesIndex = current.bwzc();
			ArrayList points = new ArrayList();
			ArrayList pointIndexes = new ArrayList();
			for (int j = 0; j < count; j++)
			{
				DataPoint2 point = seriesCollection.azfl(seriesIndex).bwyn().GetItem(j);
				int date = int.Parse(categories[j].ToString());
				date = AxisPainter.GetPeriodStart(unit, date, context.aded());
				int offsetUnits = AxisPainter.DateDifference(unit, date, minDate, context.aded());
				float offsetX = (float)(interval * offsetUnits);
				if (categoryAxis.aaxb() || context.addc())
				{
					offsetX += (float)(interval / 2.0);
				}
				float x = 0f;
				if (categoryAxis.aaxo())
				{
					x = (float)plotArea.X + (float)plotArea.Width - offsetX;
				}
				else
				{
					x = (float)plotArea.X + offsetX;
				}
				if (point != null && !point.bnrj())
				{
					double value = point.bnrv();
					double stacked = value;
					double total = 0.0;
					for (int k = 0; k < stackPosition; k++)
					{
						DataPoint2 below = ((ChartSeries3)stackedSeries[k]).bwyn().GetItem(j);
						if (below != null)
						{
							double belowValue = below.bnrv();
							stacked += belowValue;
						}
					}
					for (int l = 0; l < stackedSeries.Count; l++)
					{
						DataPoint2 other = ((ChartSeries3)stackedSeries[l]).bwyn().GetItem(j);
						if (other != null)
						{
							double otherValue = other.bnrv();
							total += Math.Abs(otherValue);
						}
					}
					float y = 0f;
					if (total != 0.0)
					{
						y = (float)Math.Abs(stacked) * 100f / (float)total / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
					}
					if (!valueAxis.aaxo())
					{
						if (stacked <= 0.0)
						{
							y = zeroY + y;
						}
						else
						{
							y = zeroY - y;
						}
					}
					else if (stacked <= 0.0)
					{
						y = zeroY - y;
					}
					else
					{
						y = zeroY + y;
					}
					PointF stackedPoint = new PointF(x, y);
					ChartGeometry.InsertSortedPoint(stackedPoint, points, pointIndexes, j);
					if (current.Equals(series))
					{
						DataLabel3 errorBar = series.bwyf();
						double minus = 0.0;
						double plus = 0.0;
						float minusHeight = 0f;
						float plusHeight = 0f;
						if (errorBar != null)
						{
							switch (errorBar.rwh())
							{
							case ValueMode.Custom:
								minus = errorBar.rwd();
								plus = minus;
								break;
							case ValueMode.Percentage:
								minus = errorBar.rwd() * value / 100.0;
								plus = minus;
								break;
							case ValueMode.CellsRange:
								minus = ((errorBar.rwf().Count <= j) ? 0.0 : errorBar.budw(errorBar.rwf()[j]));
								plus = ((errorBar.rwg().Count <= j) ? 0.0 : errorBar.budw(errorBar.rwg()[j]));
								break;
							}
							plus = plus * 100.0 / total;
							minus = minus * 100.0 / total;
							minusHeight = (float)minus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
							plusHeight = (float)plus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * (float)plotArea.Height;
						}
						errorBar.budw(stackedPoint, minusHeight, plusHeight);
					}
				}
				else
				{
					PointF fallbackPoint = new PointF(x, baseY);
					for (int m = i; m > 0; m--)
					{
						if (((ArrayList)pointLists[m - 1])[j] != null)
						{
							fallbackPoint = (PointF)((ArrayList)pointLists[m - 1])[j];
							break;
						}
					}
					if (i == 0)
					{
						fallbackPoint = new PointF(x, baseY);
					}
					ChartGeometry.InsertSortedPoint(fallbackPoint, points, pointIndexes, j);
				}
			}
			pointLists.Add(points);
			indexLists.Add(pointIndexes);
		}
		DrawStackedArea(canvas, drawnSeries, pointLists, indexLists, baseY, varyColors, border, result, categoryAxis, plotArea);
		return result;
	}

	/// <summary>
	/// Returns the axis-aligned box spanning all points by tracking the minimum and maximum X and
	/// Y. An empty array yields a zero-size rectangle at the origin. The box is used as the brush
	/// bounds for the filled polygons.
	/// </summary>
	internal static RectangleF GetBoundingRectangle(PointF[] polygonPoints)
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		if (polygonPoints.Length != 0)
		{
			num = polygonPoints[0].X;
			num2 = polygonPoints[0].X;
			num3 = polygonPoints[0].Y;
			num4 = polygonPoints[0].Y;
		}
		for (int i = 1; i < polygonPoints.Length; i++)
		{
			PointF pointF = polygonPoints[i];
			if (pointF.X < num)
			{
				num = pointF.X;
			}
			if (pointF.X > num2)
			{
				num2 = pointF.X;
			}
			if (pointF.Y < num3)
			{
				num3 = pointF.Y;
			}
			if (pointF.Y > num4)
			{
				num4 = pointF.Y;
			}
		}
		return new RectangleF(num, num3, num2 - num, num4 - num3);
	}

	/// <summary>
	/// Paints the flat area for one series from points already placed by a Build method. It records
	/// each point's geometry on its DataPoint2 and queues labels. It splits the run at positions
	/// listed in nullIndexes, fills each run down to baseY, and finally draws the extra vary-colors
	/// strokes. Graphics state is saved before clipping and restored at the end.
	/// </summary>
	private static void DrawArea(Canvas canvas, ChartSeries3 series, IList points, IList pointIndexes, ArrayList nullIndexes, float baseY, bool varyColors, BrushStyle2 border, ArrayList labels, Axis2 axis, Rectangle plotArea, int areaType)
	{
		// Geometry is recorded before the count check, so even a single point gets a zero-size
		// bounds rectangle. Each point also gets its top position in bxos and its foot on baseY in
		// bxou.
		for (int k = 0; k < points.Count; k++)
		{
			PointF point = (PointF)points[k];
			DataPoint2 dataPoint = series.bwyn().GetItem((int)pointIndexes[k]);
			if (dataPoint != null)
			{
				dataPoint.bxox(new RectangleF(point.X, point.Y, 0f, 0f));
				dataPoint.bxos.Add(new PointF(point.X, point.Y));
				dataPoint.bxou.Add(new PointF(point.X, baseY));
			}
		}
		if (points.Count < 2)
		{
			return;
		}
		// The clip starts one pixel below the plot top and is two pixels wider than the plot. This
		// leaves room for the one-pixel nudge of the last point in BuildLinePoints.
		Rectangle clipRect = new Rectangle(plotArea.X, plotArea.Y + 1, plotArea.Width + 2, plotArea.Height);
		// lpx() returns the current GraphicsState, which the lpn(state) call at the end restores.
		// lpz() and the lpr(clipRect) clip apply only between the two.
		GraphicsState state = canvas.lpx();
		canvas.lpz();
		canvas.lpr(clipRect);
		// When bwzs() is false, each point gets its own label request: series index, data index,
		// the midpoint between the point and baseY, and the axis. Only positions whose knm() entry
		// is non-null are queued.
		if (!series.bwzs())
		{
			for (int i = 0; i < points.Count; i++)
			{
				PointF point = (PointF)points[i];
				if (!IsNullPoint(i, nullIndexes) && series.knm()[i] != null)
				{
					object[] label = new object[4]
					{
						series.bwzc(),
						(int)pointIndexes[i],
						new PointF(point.X, (point.Y + baseY) / 2f),
						axis
					};
					labels.Add(label);
				}
			}
		}
		else
		{
			PointF center = PointF.Empty;
			// In the single-label mode, the label goes at the middle of the run. With 4 points it
			// averages positions 1 and 2; with 5 points it uses position 2. In both cases it sits
			// halfway between the line and baseY.
			if (points.Count % 2 == 0)
			{
				PointF right = (PointF)points[points.Count / 2];
				PointF left = (PointF)points[points.Count / 2 - 1];
				center.X = (right.X + left.X) / 2f;
				center.Y = ((right.Y + baseY) / 2f + (left.Y + baseY) / 2f) / 2f;
			}
			else
			{
				PointF middle = (PointF)points[points.Count / 2];
				center = new PointF(middle.X, (middle.Y + baseY) / 2f);
			}
			if (series.knm()[0] != null)
			{
				object[] label = new object[4]
				{
					series.bwzc(),
					0,
					center,
					axis
				};
				labels.Add(label);
			}
		}
		// Collects consecutive points into a run. A null position or the last position ends the
		// run. A run of two or more points is filled, and a run of a single point draws nothing.
		ArrayList segment = new ArrayList();
		for (int j = 0; j < points.Count; j++)
		{
			PointF point = (PointF)points[j];
			// The final position is added to the run before filling unless it is itself null, so
			// the last real point closes the last polygon.
			if (IsNullPoint(j, nullIndexes) || j == points.Count - 1)
			{
				if (!IsNullPoint(j, nullIndexes) && j == points.Count - 1)
				{
					segment.Add(point);
				}
				if (segment.Count > 1)
				{
					// The polygon goes along the points and back along their feet on baseY.
					// Example: a run p0, p1, p2 becomes p0, p1, p2, (x2, baseY), (x1, baseY), (x0,
					// baseY).
					PointF[] polygon = new PointF[2 * segment.Count];
					ExportHelper.ClearPoints(polygon);
					for (int k = 0; k < segment.Count; k++)
					{
						PointF segmentPoint = (PointF)segment[k];
						polygon[k] = segmentPoint;
						polygon[polygon.Length - 1 - k] = new PointF(segmentPoint.X, baseY);
					}
					RectangleF bounds = GetBoundingRectangle(polygon);
					// The brush is built from the series fill bwyj() for the polygon's bounding
					// box, used for the fill, and disposed in finally. The outline from bwyh() is
					// drawn with the pen from ShapeDrawing2.aibm.
					Brush brush = BrushFactory.bvjk(series.bwyj(), bounds);
					try
					{
						canvas.lpo(brush, polygon);
						canvas.lpu(ShapeDrawing2.aibm(series.bwyh()), polygon);
					}
					finally
					{
						if (brush != null)
						{
							((IDisposable)brush).Dispose();
						}
					}
					// Also passes the run's first point and its foot on baseY to
					// ShapeDrawing2.FillRegion with the series' bwyh() style, giving the left end
					// of each run a vertical edge.
					PointF first = polygon[0];
					ShapeDrawing2.FillRegion(canvas, first.X, first.Y, first.X, baseY, series.bwyh());
				}
				segment = new ArrayList();
			}
			else
			{
				segment.Add(point);
			}
		}
		// With vary colors on, every interior position that is not null gets the same FillRegion
		// call from the point to baseY, using the border style. The first and last positions are
		// excluded.
		if (varyColors)
		{
			for (int l = 1; l < points.Count - 1; l++)
			{
				PointF point = (PointF)points[l];
				if (!IsNullPoint(l, nullIndexes))
				{
					ShapeDrawing2.FillRegion(canvas, point.X, point.Y, point.X, baseY, border);
				}
			}
		}
		canvas.lpn(state);
	}

	/// <summary>
	/// Linear scan of nullIndexes for the given position. It is called inside the label and segment
	/// loops, so cost grows with both list sizes.
	/// </summary>
	private static bool IsNullPoint(int index, ArrayList nullPointIndex)
	{
		for (int i = 0; i < nullPointIndex.Count; i++)
		{
			if ((int)nullPointIndex[i] == index)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Paints one stacked band. The last entry of pointLists is the series being drawn, and the
	/// entry before it, when present, is its lower boundary. It records geometry on that series'
	/// points, queues its labels, and fills the band between the two lists. Both loops start at the
	/// last index, so only one series is painted per call.
	/// </summary>
	private static void DrawStackedArea(Canvas canvas, IList seriesList, IList pointLists, IList indexLists, float baseY, bool varyColors, BrushStyle2 border, ArrayList labels, Axis2 axis, Rectangle plotArea)
	{
		// Only the last list is recorded. The lower neighbour's DataPoint2 objects are left as
		// they are.
		for (int i = pointLists.Count - 1; i < pointLists.Count; i++)
		{
			ArrayList points = (ArrayList)pointLists[i];
			ArrayList pointIndexes = (ArrayList)indexLists[i];
			ChartSeries3 series = (ChartSeries3)seriesList[i];
			for (int j = 0; j < points.Count; j++)
			{
				PointF point = (PointF)points[j];
				DataPoint2 dataPoint = series.bwyn().GetItem((int)pointIndexes[j]);
				if (dataPoint != null)
				{
					dataPoint.bxox(new RectangleF(point.X, point.Y, 0f, 0f));
					dataPoint.bxos.Add(new PointF(point.X, point.Y));
					dataPoint.bxou.Add(new PointF(point.X, baseY));
				}
			}
		}
		// The clip begins half a pixel below the plot top and extends one pixel below the plot
		// bottom.
		RectangleF clipRect = new RectangleF((float)plotArea.X, (float)plotArea.Y + 0.5f, (float)plotArea.Width, (float)(plotArea.Height + 1));
		GraphicsState state = canvas.lpx();
		canvas.lpz();
		canvas.lpo(clipRect);
		for (int k = pointLists.Count - 1; k < pointLists.Count; k++)
		{
			ArrayList points = (ArrayList)pointLists[k];
			ArrayList pointIndexes = (ArrayList)indexLists[k];
			ChartSeries3 series = (ChartSeries3)seriesList[k];
			ArrayList previousPoints = null;
			if (k > 0)
			{
				previousPoints = (ArrayList)pointLists[k - 1];
			}
			// Fewer than two points paint nothing and queue no labels, but the graphics state is
			// still restored below.
			if (points.Count >= 2)
			{
				PointF first = (PointF)points[0];
				ShapeDrawing2.FillRegion(canvas, first.X, first.Y, first.X, baseY, series.bwyh());
				PointF[] polygon = new PointF[2 * points.Count];
				ExportHelper.ClearPoints(polygon);
				for (int l = 0; l < points.Count; l++)
				{
					PointF point = (PointF)points[l];
					polygon[l] = point;
					// Without a lower series, the band closes on baseY. Otherwise it closes along
					// the lower series' points in reverse, which assumes both lists have the same
					// length.
					if (previousPoints == null)
					{
						polygon[polygon.Length - 1 - l] = new PointF(point.X, baseY);
					}
					else
					{
						polygon[polygon.Length - 1 - l] = (PointF)previousPoints[l];
					}
				}
				if (!series.bwzs())
				{
					for (int m = 0; m < points.Count; m++)
					{
						if (series.knm()[m] != null)
						{
							PointF point = (PointF)points[m];
							// polygon[Length - 1 - m] is the lower boundary point under position
							// m, so each label sits midway between the top and bottom of the band.
							object[] label = new object[4]
							{
								series.bwzc(),
								(int)pointIndexes[m],
								new PointF(point.X, (point.Y + polygon[polygon.Length - 1 - m].Y) / 2f),
								axis
							};
							labels.Add(label);
						}
					}
				}
				else
				{
					// The single-label mode uses the same middle-of-run rule as DrawArea, measured
					// against the lower series when there is one. Example: with 4 points,
					// positions 1 and 2 and the lower points beneath them are averaged.
					PointF center = PointF.Empty;
					if (points.Count % 2 == 0)
					{
						PointF right = (PointF)points[points.Count / 2];
						PointF left = (PointF)points[points.Count / 2 - 1];
						if (previousPoints == null)
						{
							center.X = (right.X + left.X) / 2f;
							center.Y = ((right.Y + baseY) / 2f + (left.Y + baseY) / 2f) / 2f;
						}
						else
						{
							PointF rightBelow = (PointF)previousPoints[points.Count / 2];
							PointF leftBelow = (PointF)previousPoints[points.Count / 2 - 1];
							center.X = (right.X + left.X) / 2f;
							center.Y = ((right.Y + rightBelow.Y) / 2f + (left.Y + leftBelow.Y) / 2f) / 2f;
						}
					}
					else
					{
						PointF middle = (PointF)points[points.Count / 2];
						if (previousPoints == null)
						{
							center = new PointF(middle.X, (middle.Y + baseY) / 2f);
						}
						else
						{
							PointF middleBelow = (PointF)previousPoints[points.Count / 2];
							center = new PointF(middle.X, (middle.Y + middleBelow.Y) / 2f);
						}
					}
					if (series.knm()[0] != null)
					{
						object[] label = new object[4]
						{
							series.bwzc(),
							0,
							center,
							axis
						};
						labels.Add(label);
					}
				}
				RectangleF bounds = GetBoundingRectangle(polygon);
				Brush brush = BrushFactory.bvjk(series.bwyj(), bounds);
				try
				{
					canvas.lpo(brush, polygon);
				}
				finally
				{
					if (brush != null)
					{
						((IDisposable)brush).Dispose();
					}
				}
				// The outline uses the pen from the series' bwyh() style and is drawn after the
				// fill brush is disposed.
				canvas.lpu(ShapeDrawing2.aibm(series.bwyh()), polygon);
			}
		}
		// Unlike the painting loops, this stroke loop covers every list, so the lower neighbour's
		// interior positions get strokes down to baseY too.
		if (varyColors)
		{
			for (int n = 0; n < pointLists.Count; n++)
			{
				ArrayList points = (ArrayList)pointLists[n];
				for (int p = 1; p < points.Count - 1; p++)
				{
					PointF point = (PointF)points[p];
					ShapeDrawing2.FillRegion(canvas, point.X, point.Y, point.X, baseY, border);
				}
			}
		}
		canvas.lpn(state);
	}

	/// <summary>
	/// Draws one ribbon per series in a depth-projected view. For each category it computes a
	/// bottom edge at height 0 and a top edge at the value's height, as front and back point pairs
	/// from ChartSeriesLayout.BuildEdgePoints. It then paints the ribbon and places that series'
	/// labels before moving to the next series. The order of series and categories follows the view
	/// angle addg(), so nearer parts are drawn later.
	/// </summary>
	internal static void DrawLineChart(Canvas canvas, ChartContext context, float depth, double baseValue, int pointCount)
	{
		if (pointCount < 2)
		{
			return;
		}
		SeriesCollection3 seriesCollection = context.axnq();
		Axis2 valueAxis = context.axns();
		Axis2 categoryAxis = context.axnk();
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			DrawDateLineChart(canvas, context, depth, baseValue);
			return;
		}
		// adct() and adcu() are percentages. Example: 150 and 150 with a category step of 50 give
		// a ribbon width of 50 * 1.5 / 2.5 = 30.
		float gapWidth = context.adct() / 100f;
		float gapDepth = context.adcu() / 100f;
		ArrayList labels = new ArrayList();
		int intervals = 0;
		bool between = categoryAxis.aaxb() || context.addc();
		if (between)
		{
			intervals = pointCount;
		}
		else
		{
			intervals = pointCount - 1;
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		// The step comes from awkx() of axnw(), divided into the same interval count rule as the
		// flat charts. x positions are offset by awkv().
		float interval = context.axnw().awkx() / intervals;
		float width = interval * gapWidth / (1f + gapDepth);
		ArrayList edges = new ArrayList();
		IList seriesList = seriesCollection.azft();
		// The angle splits into two families. For [0, 90) and [180, 270) series are walked from
		// the last one down. For [90, 180) and [270, 360) they are walked from the first one up.
		// An angle of 360 or more, or a negative one, matches neither family and draws nothing.
		if (context.addg() >= 0 && context.addg() < 90 || context.addg() >= 180 && context.addg() < 270)
		{
			for (int s = 0; s < seriesList.Count; s++)
			{
				// The order flips for [180, 270) and flips again when axnu().aaxo() is true.
				// Example with 3 series at angle 200: s = 0 maps to 2 and back to 0, so series are
				// drawn 0, 1, 2.
				int seriesPosition = seriesList.Count - 1 - s;
				if (context.addg() >= 180 && context.addg() < 270)
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				if (context.axnu().aaxo())
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
				int seriesIndex = series.bwzc();
				ItemCollection7 items = series.bwyn();
				DataPoint2 lastPoint = null;
				ArrayList seriesPoints = new ArrayList();
				for (int p = 0; p < pointCount; p++)
				{
					int position = p;
					// In [180, 270) categories are walked right to left as well.
					if (context.addg() >= 180 && context.addg() < 270)
					{
						position = pointCount - 1 - position;
					}
					float x = interval * position;
					x = context.axnw().awkv() + x;
					if (between)
					{
						x += interval / 2f;
					}
					// A reversed category axis keeps the screen position but reads the item from
					// the opposite end of the series.
					int pointIndex = position;
					if (categoryAxis.aaxo())
					{
						pointIndex = pointCount - 1 - position;
					}
					DataPoint2 point = items.GetItem(pointIndex);
					seriesPoints.Add(point);
					// A missing or bnrj() item is drawn at value 0, so its top edge is computed
					// from baseValue - 0. It still adds a null or present entry to seriesPoints,
					// and lastPoint stays on the last present item.
					double value = 0.0;
					if (point != null && !point.bnrj())
					{
						value = point.bnrv();
						lastPoint = point;
					}
					// height runs from baseValue to the value on the awkz() scale, with a positive
					// value giving a negative height. Example: baseValue 0, value 25, span 100 and
					// awkz() 300 give -75. A reversed value axis flips the sign.
					float height = (float)((baseValue - value) / (valueAxis.aaxw() - valueAxis.aaya()) * (double)context.axnw().awkz());
					if (valueAxis.aaxo())
					{
						height = 0f - height;
					}
					// Edges are added strictly as bottom then top for each category.
					// DrawSeriesRibbon reads them back as pairs at 2i and 2i + 1, matching
					// seriesPoints[i].
					PointF[] bottomEdge = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, 0f, x, width, seriesIndex + 1, seriesList.Count);
					edges.Add(bottomEdge);
					PointF[] topEdge = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, height, x, width, seriesIndex + 1, seriesList.Count);
					edges.Add(topEdge);
					if (point != null && !point.bnrj())
					{
						if (!series.bwzs())
						{
							PointF labelPosition = new PointF(0f, 0f);
							// For angles in [90, 270) labels are placed on the back edges [1];
							// otherwise on the front edges [0]. Each label sits midway between the
							// bottom and top edge.
							if (context.addg() >= 90 && context.addg() < 270)
							{
								labelPosition.X = (bottomEdge[1].X + topEdge[1].X) / 2f;
								labelPosition.Y = (bottomEdge[1].Y + topEdge[1].Y) / 2f;
							}
							else
							{
								labelPosition.X = (bottomEdge[0].X + topEdge[0].X) / 2f;
								labelPosition.Y = (bottomEdge[0].Y + topEdge[0].Y) / 2f;
							}
							object[] label = new object[3]
							{
								seriesIndex,
								pointIndex,
								labelPosition
							};
							labels.Add(label);
						}
						else if (pointIndex == 0)
						{
							float centerX = context.axnw().awkx() / 2f;
							centerX = context.axnw().awkv() + centerX;
							double middleValue = 0.0;
							if (pointCount % 2 == 0)
							{
								DataPoint2 right = items.GetItem(pointCount / 2);
								DataPoint2 left = items.GetItem(pointCount / 2 - 1);
								middleValue = (right.bnrv() + left.bnrv()) / 2.0;
							}
							else
							{
								middleValue = items.GetItem(pointCount / 2).bnrv();
							}
							float middleHeight = (float)(baseValue - middleValue) / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
							if (valueAxis.aaxo())
							{
								middleHeight = 0f - middleHeight;
							}
							PointF[] middleBottom = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, 0f, centerX, width, seriesIndex + 1, seriesList.Count);
							PointF[] middleTop = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, middleHeight, centerX, width, seriesIndex + 1, seriesList.Count);
							PointF labelPosition = new PointF(0f, 0f);
							if (context.addg() >= 90 && context.addg() < 270)
							{
								labelPosition.X = (middleBottom[1].X + middleTop[1].X) / 2f;
								labelPosition.Y = (middleBottom[1].Y + middleTop[1].Y) / 2f;
							}
							else
							{
								labelPosition.X = (middleBottom[0].X + middleTop[0].X) / 2f;
								labelPosition.Y = (middleBottom[0].Y + middleTop[0].Y) / 2f;
							}
							object[] label = new object[3]
							{
								seriesIndex,
								pointIndex,
								labelPosition
							};
							labels.Add(label);
						}
					}
				}
				// Each series is painted and labelled before the next one, and the shared edges
				// and labels lists are cleared for reuse. Labels therefore overlay only series
				// drawn before them.
				DrawSeriesRibbon(canvas, context, series, lastPoint, edges, seriesPoints);
				seriesPoints.Clear();
				edges.Clear();
				ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
				labels.Clear();
			}
			return;
		}
		// Same per-series work as above for the other angle family, with series walked from the
		// first one up.
		if (context.addg() >= 90 && context.addg() < 180 || context.addg() >= 270 && context.addg() < 360)
		{
			for (int s = 0; s < seriesList.Count; s++)
			{
				int seriesPosition = s;
				// In [270, 360) both series order and category order are reversed; axnu().aaxo()
				// flips series order again.
				if (context.addg() >= 270 && context.addg() < 360)
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				if (context.axnu().aaxo())
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
				int seriesIndex = series.bwzc();
				ItemCollection7 items = series.bwyn();
				DataPoint2 lastPoint = null;
				ArrayList seriesPoints = new ArrayList();
				for (int p = 0; p < pointCount; p++)
				{
					int position = p;
					if (context.addg() >= 270 && context.addg() < 360)
					{
						position = pointCount - 1 - position;
					}
					float x = interval * position;
					x = context.axnw().awkv() + x;
					if (between)
					{
						x += interval / 2f;
					}
					int pointIndex = position;
					if (categoryAxis.aaxo())
					{
						pointIndex = pointCount - 1 - position;
					}
					DataPoint2 point = items.GetItem(pointIndex);
					seriesPoints.Add(point);
					double value = 0.0;
					if (point != null && !point.bnrj())
					{
						value = point.bnrv();
						lastPoint = point;
					}
					float height = (float)((baseValue - value) / (valueAxis.aaxw() - valueAxis.aaya()) * (double)context.axnw().awkz());
					if (valueAxis.aaxo())
					{
						height = 0f - height;
					}
					PointF[] bottomEdge = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, 0f, x, width, seriesIndex + 1, seriesList.Count);
					edges.Add(bottomEdge);
					PointF[] topEdge = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, height, x, width, seriesIndex + 1, seriesList.Count);
					edges.Add(topEdge);
					if (point != null && !point.bnrj())
					{
						if (!series.bwzs())
						{
							PointF labelPosition = new PointF(0f, 0f);
							if (context.addg() >= 90 && context.addg() < 270)
							{
								labelPosition.X = (bottomEdge[1].X + topEdge[1].X) / 2f;
								labelPosition.Y = (bottomEdge[1].Y + topEdge[1].Y) / 2f;
							}
							else
							{
								labelPosition.X = (bottomEdge[0].X + topEdge[0].X) / 2f;
								labelPosition.Y = (bottomEdge[0].Y + topEdge[0].Y) / 2f;
							}
							object[] label = new object[3]
							{
								seriesIndex,
								pointIndex,
								labelPosition
							};
							labels.Add(label);
						}
						else if (pointIndex == 0)
						{
							float centerX = context.axnw().awkx() / 2f;
							centerX = context.axnw().awkv() + centerX;
							double middleValue = 0.0;
							if (pointCount % 2 == 0)
							{
								DataPoint2 right = items.GetItem(pointCount / 2);
								DataPoint2 left = items.GetItem(pointCount / 2 - 1);
								middleValue = (right.bnrv() + left.bnrv()) / 2.0;
							}
							else
							{
								middleValue = items.GetItem(pointCount / 2).bnrv();
							}
							float middleHeight = (float)(baseValue - middleValue) / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
							if (valueAxis.aaxo())
							{
								middleHeight = 0f - middleHeight;
							}
							PointF[] middleBottom = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, 0f, centerX, width, seriesIndex + 1, seriesList.Count);
							PointF[] middleTop = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, middleHeight, centerX, width, seriesIndex + 1, seriesList.Count);
							PointF labelPosition = new PointF(0f, 0f);
							if (context.addg() >= 90 && context.addg() < 270)
							{
								labelPosition.X = (middleBottom[1].X + middleTop[1].X) / 2f;
								labelPosition.Y = (middleBottom[1].Y + middleTop[1].Y) / 2f;
							}
							else
							{
								labelPosition.X = (middleBottom[0].X + middleTop[0].X) / 2f;
								labelPosition.Y = (middleBottom[0].Y + middleTop[0].Y) / 2f;
							}
							object[] label = new object[3]
							{
								seriesIndex,
								pointIndex,
								labelPosition
							};
							labels.Add(label);
						}
					}
				}
				DrawSeriesRibbon(canvas, context, series, lastPoint, edges, seriesPoints);
				seriesPoints.Clear();
				edges.Clear();
				ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
				labels.Clear();
			}
		}
	}

	/// <summary>
	/// Date-axis counterpart of DrawLineChart. Each category's x comes from its date distance from
	/// the category axis minimum, and the number of categories comes from the primary group's
	/// category list. The angle-driven ordering, edge building, ribbon painting and labelling are
	/// the same.
	/// </summary>
	private static void DrawDateLineChart(Canvas canvas, ChartContext context, float depth, double baseValue)
	{
		SeriesCollection3 seriesCollection = context.axnq();
		Axis2 valueAxis = context.axns();
		Axis2 categoryAxis = context.axnk();
		float gapWidth = context.adct() / 100f;
		float gapDepth = context.adcu() / 100f;
		ArrayList labels = new ArrayList();
		DateUnit unit = categoryAxis.aaxg();
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int intervals = 0;
		bool between = categoryAxis.aaxb() || context.addc();
		if (between)
		{
			// Example: a DateDifference of 6 units gives 6 intervals with points on ticks, or 7
			// when mid-slot. Zero is forced to 1.
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded()) + 1;
		}
		else
		{
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded());
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		float interval = context.axnw().awkx() / intervals;
		float width = interval * gapWidth / (1f + gapDepth);
		ArrayList edges = new ArrayList();
		IList seriesList = seriesCollection.azft();
		// The category list always comes from azfl(), the primary group source, since this chart
		// reads only the primary axes.
		ArrayList categories = AxisScaleHelper.CollectLabelExtents((IList)context.axnq().azfl(), context.aded());
		int count = categories.Count;
		if (context.addg() >= 0 && context.addg() < 90 || context.addg() >= 180 && context.addg() < 270)
		{
			for (int s = 0; s < seriesList.Count; s++)
			{
				int seriesPosition = seriesList.Count - 1 - s;
				if (context.addg() >= 180 && context.addg() < 270)
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				if (context.axnu().aaxo())
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
				int seriesIndex = series.bwzc();
				ItemCollection7 items = series.bwyn();
				DataPoint2 lastPoint = null;
				ArrayList seriesPoints = new ArrayList();
				for (int p = 0; p < count; p++)
				{
					int position = p;
					if (context.addg() >= 180 && context.addg() < 270)
					{
						position = count - 1 - position;
					}
					// position is reversed for some angles before the category is read, so the
					// date and the screen x follow the drawing order. int.Parse throws if a
					// category is not an integer string.
					int date = int.Parse(categories[position].ToString());
					date = AxisPainter.GetPeriodStart(unit, date, context.aded());
					int offsetUnits = AxisPainter.DateDifference(unit, date, (int)categoryAxis.aaya(), context.aded());
					float offsetX = (float)(interval * offsetUnits);
					float x = context.axnw().awkv() + offsetX;
					if (between)
					{
						x += interval / 2f;
					}
					int pointIndex = position;
					if (categoryAxis.aaxo())
					{
						pointIndex = count - 1 - position;
					}
					DataPoint2 point = items.GetItem(pointIndex);
					seriesPoints.Add(point);
					double value = 0.0;
					if (point != null && !point.bnrj())
					{
						value = point.bnrv();
						lastPoint = point;
					}
					float height = (float)((baseValue - value) / (valueAxis.aaxw() - valueAxis.aaya()) * (double)context.axnw().awkz());
					if (valueAxis.aaxo())
					{
						height = 0f - height;
					}
					PointF[] bottomEdge = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, 0f, x, width, seriesIndex + 1, seriesList.Count);
					edges.Add(bottomEdge);
					PointF[] topEdge = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, height, x, width, seriesIndex + 1, seriesList.Count);
					edges.Add(topEdge);
					if (point != null && !point.bnrj())
					{
						if (!series.bwzs())
						{
							PointF labelPosition = new PointF(0f, 0f);
							if (context.addg() >= 90 && context.addg() < 270)
							{
								labelPosition.X = (bottomEdge[1].X + topEdge[1].X) / 2f;
								labelPosition.Y = (bottomEdge[1].Y + topEdge[1].Y) / 2f;
							}
							else
							{
								labelPosition.X = (bottomEdge[0].X + topEdge[0].X) / 2f;
								labelPosition.Y = (bottomEdge[0].Y + topEdge[0].Y) / 2f;
							}
							object[] label = new object[3]
							{
								seriesIndex,
								pointIndex,
								labelPosition
							};
							labels.Add(label);
						}
						else if (pointIndex == 0)
						{
							float centerX = context.axnw().awkx() / 2f;
							centerX = context.axnw().awkv() + centerX;
							double middleValue = 0.0;
							// The single-label middle value uses the category count here, so an
							// even count of 6 averages items 2 and 3.
							if (count % 2 == 0)
							{
								DataPoint2 right = items.GetItem(count / 2);
								DataPoint2 left = items.GetItem(count / 2 - 1);
								middleValue = (right.bnrv() + left.bnrv()) / 2.0;
							}
							else
							{
								middleValue = items.GetItem(count / 2).bnrv();
							}
							float middleHeight = (float)(baseValue - middleValue) / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
							if (valueAxis.aaxo())
							{
								middleHeight = 0f - middleHeight;
							}
							PointF[] middleBottom = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, 0f, centerX, width, seriesIndex + 1, seriesList.Count);
							PointF[] middleTop = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, middleHeight, centerX, width, seriesIndex + 1, seriesList.Count);
							PointF labelPosition = new PointF(0f, 0f);
							if (context.addg() >= 90 && context.addg() < 270)
							{
								labelPosition.X = (middleBottom[1].X + middleTop[1].X) / 2f;
								labelPosition.Y = (middleBottom[1].Y + middleTop[1].Y) / 2f;
							}
							else
							{
								labelPosition.X = (middleBottom[0].X + middleTop[0].X) / 2f;
								labelPosition.Y = (middleBottom[0].Y + middleTop[0].Y) / 2f;
							}
							object[] label = new object[3]
							{
								seriesIndex,
								pointIndex,
								labelPosition
							};
							labels.Add(label);
						}
					}
				}
				DrawSeriesRibbon(canvas, context, series, lastPoint, edges, seriesPoints);
				seriesPoints.Clear();
				edges.Clear();
				ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
				labels.Clear();
			}
			return;
		}
		if (context.addg() >= 90 && context.addg() < 180 || context.addg() >= 270 && context.addg() < 360)
		{
			for (int s = 0; s < seriesList.Count; s++)
			{
				int seriesPosition = s;
				if (context.addg() >= 270 && context.addg() < 360)
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				if (context.axnu().aaxo())
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				ChartSeries3 series = (ChartSeries3)seriesList[seriesPosition];
				int seriesIndex = series.bwzc();
				ItemCollection7 items = series.bwyn();
				DataPoint2 lastPoint = null;
				ArrayList seriesPoints = new ArrayList();
				for (int p = 0; p < count; p++)
				{
					int position = p;
					if (context.addg() >= 270 && context.addg() < 360)
					{
						position = count - 1 - position;
					}
					int date = int.Parse(categories[position].ToString());
					date = AxisPainter.GetPeriodStart(unit, date, context.aded());
					int offsetUnits = AxisPainter.DateDifference(unit, date, (int)categoryAxis.aaya(), context.aded());
					float offsetX = (float)(interval * offsetUnits);
					float x = context.axnw().awkv() + offsetX;
					if (between)
					{
						x += interval / 2f;
					}
					int pointIndex = position;
					if (categoryAxis.aaxo())
					{
						pointIndex = count - 1 - position;
					}
					DataPoint2 point = items.GetItem(pointIndex);
					seriesPoints.Add(point);
					double value = 0.0;
					if (point != null && !point.bnrj())
					{
						value = point.bnrv();
						lastPoint = point;
					}
					float height = (float)((baseValue - value) / (valueAxis.aaxw() - valueAxis.aaya()) * (double)context.axnw().awkz());
					if (valueAxis.aaxo())
					{
						height = 0f - height;
					}
					PointF[] bottomEdge = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, 0f, x, width, seriesIndex + 1, seriesList.Count);
					edges.Add(bottomEdge);
					PointF[] topEdge = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, height, x, width, seriesIndex + 1, seriesList.Count);
					edges.Add(topEdge);
					if (point != null && !point.bnrj())
					{
						if (!series.bwzs())
						{
							PointF labelPosition = new PointF(0f, 0f);
							if (context.addg() >= 90 && context.addg() < 270)
							{
								labelPosition.X = (bottomEdge[1].X + topEdge[1].X) / 2f;
								labelPosition.Y = (bottomEdge[1].Y + topEdge[1].Y) / 2f;
							}
							else
							{
								labelPosition.X = (bottomEdge[0].X + topEdge[0].X) / 2f;
								labelPosition.Y = (bottomEdge[0].Y + topEdge[0].Y) / 2f;
							}
							object[] label = new object[3]
							{
								seriesIndex,
								pointIndex,
								labelPosition
							};
							labels.Add(label);
						}
						else if (pointIndex == 0)
						{
							float centerX = context.axnw().awkx() / 2f;
							centerX = context.axnw().awkv() + centerX;
							double middleValue = 0.0;
							if (count % 2 == 0)
							{
								DataPoint2 right = items.GetItem(count / 2);
								DataPoint2 left = items.GetItem(count / 2 - 1);
								middleValue = (right.bnrv() + left.bnrv()) / 2.0;
							}
							else
							{
								middleValue = items.GetItem(count / 2).bnrv();
							}
							float middleHeight = (float)(baseValue - middleValue) / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
							if (valueAxis.aaxo())
							{
								middleHeight = 0f - middleHeight;
							}
							PointF[] middleBottom = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, 0f, centerX, width, seriesIndex + 1, seriesList.Count);
							PointF[] middleTop = ChartSeriesLayout.BuildEdgePoints(canvas, context, depth, middleHeight, centerX, width, seriesIndex + 1, seriesList.Count);
							PointF labelPosition = new PointF(0f, 0f);
							if (context.addg() >= 90 && context.addg() < 270)
							{
								labelPosition.X = (middleBottom[1].X + middleTop[1].X) / 2f;
								labelPosition.Y = (middleBottom[1].Y + middleTop[1].Y) / 2f;
							}
							else
							{
								labelPosition.X = (middleBottom[0].X + middleTop[0].X) / 2f;
								labelPosition.Y = (middleBottom[0].Y + middleTop[0].Y) / 2f;
							}
							object[] label = new object[3]
							{
								seriesIndex,
								pointIndex,
								labelPosition
							};
							labels.Add(label);
						}
					}
				}
				DrawSeriesRibbon(canvas, context, series, lastPoint, edges, seriesPoints);
				seriesPoints.Clear();
				edges.Clear();
				ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
				labels.Clear();
			}
		}
	}

	/// <summary>
	/// Draws stacked layers in a depth-projected view, as plain stacked or percent-stacked per
	/// percentStacked. Layer 0 is a row of base edges on the zero line. Each series adds a layer
	/// whose edge at each category is the cumulative absolute value up to and including that
	/// series. DrawStackedLayers then paints the top surface, the end faces and the front faces
	/// between consecutive layers, and labels are placed at the end.
	/// </summary>
	internal static void DrawPercentChart(Canvas canvas, ChartContext context, float depth, double baseValue, int pointCount, bool percentStacked)
	{
		if (pointCount < 2)
		{
			return;
		}
		SeriesCollection3 seriesCollection = context.axnq();
		Axis2 valueAxis = context.axns();
		Axis2 categoryAxis = context.axnk();
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			DrawDatePercentChart(canvas, context, depth, baseValue, percentStacked);
			return;
		}
		float gapWidth = context.adct() / 100f;
		float gapDepth = context.adcu() / 100f;
		float zeroY = 0f;
		if (!valueAxis.aaxo())
		{
			// zeroY is the screen y of value 0 inside the band that ends at awkw() with height
			// awkz(). Example: awkw() 400, awkz() 300, axis maximum 100 and minimum 0 give zeroY =
			// 100 + 300 = 400.
			zeroY = (float)(context.axnw().awkw() - context.axnw().awkz()) + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
		}
		else
		{
			zeroY = (float)context.axnw().awkw() - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
		}
		ArrayList labels = new ArrayList();
		int intervals = 0;
		bool between = categoryAxis.aaxb() || context.addc();
		if (between)
		{
			intervals = pointCount;
		}
		else
		{
			intervals = pointCount - 1;
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		float interval = context.axnw().awkx() / intervals;
		float width = interval * gapWidth / (1f + gapDepth);
		ArrayList layers = new ArrayList();
		ArrayList baseEdges = new ArrayList();
		// Base edges use the same x positions as the series layers, so every layer has one edge
		// per category in the same order.
		for (int i = 0; i < pointCount; i++)
		{
			float baseX = context.axnw().awkv() + interval * i;
			if (between)
			{
				baseX += interval / 2f;
			}
			PointF[] baseEdge = GetEdgePoints(context, baseX, width, zeroY, canvas);
			baseEdges.Add(baseEdge);
		}
		layers.Add(baseEdges);
		IList seriesList = seriesCollection.azft();
		// seriesPoints keeps each series' items in drawing order for DrawStackedLayers, which
		// records edge geometry on them. lastPoints holds each series' last non-null item.
		DataPoint2[] lastPoints = new DataPoint2[seriesList.Count];
		ArrayList[] seriesPoints = new ArrayList[seriesList.Count];
		ArrayList previousEdges = null;
		for (int s = 0; s < seriesList.Count; s++)
		{
			ChartSeries3 series = (ChartSeries3)seriesList[s];
			int seriesIndex = series.bwzc();
			int stackPosition = s;
			ItemCollection7 items = series.bwyn();
			ArrayList edges = new ArrayList();
			// The first series stacks on the base layer; later series stack on the previous
			// series' edges, reassigned at the end of each pass.
			if (s == 0)
			{
				previousEdges = baseEdges;
			}
			ArrayList points = new ArrayList();
			for (int p = 0; p < pointCount; p++)
			{
				int position = p;
				float x = interval * position;
				x = context.axnw().awkv() + x;
				if (between)
				{
					x += interval / 2f;
				}
				int pointIndex = position;
				if (categoryAxis.aaxo())
				{
					pointIndex = pointCount - 1 - position;
				}
				DataPoint2 point = items.GetItem(pointIndex);
				points.Add(point);
				double stacked = 0.0;
				double total = 0.0;
				// The stack uses absolute values of this series and every series before it in the
				// list, so negative values still stack upward. A null item leaves stacked at 0, so
				// its edge sits on the zero line in plain mode.
				if (point != null)
				{
					lastPoints[s] = point;
					stacked = Math.Abs(point.bnrv());
					for (int k = 0; k < stackPosition; k++)
					{
						DataPoint2 below = ((ChartSeries3)seriesList[k]).bwyn().GetItem(pointIndex);
						if (below != null)
						{
							double belowValue = Math.Abs(below.bnrv());
							stacked += Math.Abs(belowValue);
						}
					}
				}
				// total sums absolute values of every series at the category, including items
				// whose bnrj() is true.
				for (int k = 0; k < seriesList.Count; k++)
				{
					DataPoint2 other = ((ChartSeries3)seriesList[k]).bwyn().GetItem(pointIndex);
					if (other != null)
					{
						double otherValue = other.bnrv();
						total += Math.Abs(otherValue);
					}
				}
				float height;
				// Plain mode scales the cumulative sum on the value axis. Percent mode scales its
				// share of the total times 100. Example: stacked 30, total 120, span 100 and
				// awkz() 300 give 30 * 100 / 120 / 100 * 300 = 75 pixels.
				if (!percentStacked)
				{
					height = (float)stacked / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
				}
				else
				{
					// A zero total reuses the edge from the layer below for this category and
					// skips labelling it, so the layers stay aligned with one edge per category.
					if (total == 0.0)
					{
						edges.Add(previousEdges[position]);
						continue;
					}
					height = (float)stacked * 100f / (float)total / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
				}
				if (valueAxis.aaxo())
				{
					height = 0f - height;
				}
				// The edge is placed height pixels above zeroY, or below it when the value axis is
				// reversed.
				PointF[] edge = GetEdgePoints(context, x, width, zeroY - height, canvas);
				edges.Add(edge);
				if (point != null && !point.bnrj())
				{
					// Per-point labels are placed midway between this layer's edge and the one
					// below, on the back edge for angles in [90, 270) and the front edge
					// otherwise.
					if (!series.bwzs() && previousEdges.Count > position)
					{
						PointF labelPosition = new PointF(0f, 0f);
						PointF[] previousEdge = (PointF[])previousEdges[position];
						if (context.addg() >= 90 && context.addg() < 270)
						{
							labelPosition.X = edge[1].X;
							labelPosition.Y = (previousEdge[1].Y + edge[1].Y) / 2f;
						}
						else
						{
							labelPosition.X = edge[0].X;
							labelPosition.Y = (previousEdge[0].Y + edge[0].Y) / 2f;
						}
						object[] label = new object[3]
						{
							seriesIndex,
							pointIndex,
							labelPosition
						};
						labels.Add(label);
					}
					// At the last category, one series label is queued at the average of four
					// corners around the middle of the band. Example: 4 categories use edges 1 and
					// 2; 5 categories use edges 1 and 3 around the middle category 2. This label
					// is added even in per-point mode.
					if (p == pointCount - 1)
					{
						PointF[] upperLeft = (PointF[])edges[pointCount / 2 - 1];
						PointF[] upperRight = (PointF[])edges[pointCount / 2];
						PointF[] lowerLeft = (PointF[])previousEdges[pointCount / 2 - 1];
						PointF[] lowerRight = (PointF[])previousEdges[pointCount / 2];
						if (pointCount % 2 != 0)
						{
							upperRight = (PointF[])edges[pointCount / 2 + 1];
							lowerRight = (PointF[])previousEdges[pointCount / 2 + 1];
						}
						PointF center = new PointF(0f, 0f);
						if (context.addg() >= 90 && context.addg() < 270)
						{
							center.X = (upperLeft[1].X + lowerLeft[1].X + upperRight[1].X + lowerRight[1].X) / 4f;
							center.Y = (upperLeft[1].Y + lowerLeft[1].Y + upperRight[1].Y + lowerRight[1].Y) / 4f;
						}
						else
						{
							center.X = (upperLeft[0].X + lowerLeft[0].X + upperRight[0].X + lowerRight[0].X) / 4f;
							center.Y = (upperLeft[0].Y + lowerLeft[0].Y + upperRight[0].Y + lowerRight[0].Y) / 4f;
						}
						object[] label = new object[3]
						{
							seriesIndex,
							0,
							center
						};
						labels.Add(label);
					}
				}
			}
			// layers[s + 1] holds series s, matching the index DrawStackedLayers reads for
			// seriesPoints[s].
			layers.Add(edges);
			seriesPoints[s] = points;
			previousEdges = edges;
		}
		// Painting happens once after all layers exist, and all queued labels are then placed
		// together on top.
		DrawStackedLayers(canvas, context, seriesList, lastPoints, layers, seriesPoints);
		ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
	}

	/// <summary>
	/// Date-axis counterpart of DrawPercentChart. Base edges and series edges are positioned by
	/// each category's date distance from the axis minimum, and the category list sets the count.
	/// The layering, the zero-total edge reuse and the labelling are the same.
	/// </summary>
	private static void DrawDatePercentChart(Canvas canvas, ChartContext context, float depth, double baseValue, bool percentStacked)
	{
		SeriesCollection3 seriesCollection = context.axnq();
		Axis2 valueAxis = context.axns();
		Axis2 categoryAxis = context.axnk();
		float gapWidth = context.adct() / 100f;
		float gapDepth = context.adcu() / 100f;
		float zeroY = 0f;
		if (!valueAxis.aaxo())
		{
			zeroY = (float)(context.axnw().awkw() - context.axnw().awkz()) + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
		}
		else
		{
			zeroY = (float)context.axnw().awkw() - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
		}
		ArrayList labels = new ArrayList();
		DateUnit unit = categoryAxis.aaxg();
		int minDate = (int)categoryAxis.aaya();
		int maxDate = (int)categoryAxis.aaxw();
		int intervals = 0;
		bool between = categoryAxis.aaxb() || context.addc();
		if (between)
		{
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded()) + 1;
		}
		else
		{
			intervals = AxisPainter.DateDifference(unit, maxDate, minDate, context.aded());
			if (intervals == 0)
			{
				intervals = 1;
			}
		}
		float interval = context.axnw().awkx() / intervals;
		float width = interval * gapWidth / (1f + gapDepth);
		ArrayList categories = AxisScaleHelper.CollectLabelExtents((IList)context.axnq().azfl(), context.aded());
		int count = categories.Count;
		ArrayList layers = new ArrayList();
		ArrayList baseEdges = new ArrayList();
		for (int i = 0; i < count; i++)
		{
			int date = int.Parse(categories[i].ToString());
			date = AxisPainter.GetPeriodStart(unit, date, context.aded());
			int offsetUnits = AxisPainter.DateDifference(unit, date, (int)categoryAxis.aaya(), context.aded());
			float offsetX = (float)(interval * offsetUnits);
			float baseX = context.axnw().awkv() + offsetX;
			if (between)
			{
				baseX += interval / 2f;
			}
			PointF[] baseEdge = GetEdgePoints(context, baseX, width, zeroY, canvas);
			baseEdges.Add(baseEdge);
		}
		layers.Add(baseEdges);
		IList seriesList = seriesCollection.azft();
		DataPoint2[] lastPoints = new DataPoint2[seriesList.Count];
		ArrayList[] seriesPoints = new ArrayList[seriesList.Count];
		ArrayList previousEdges = null;
		for (int s = 0; s < seriesList.Count; s++)
		{
			ChartSeries3 series = (ChartSeries3)seriesList[s];
			int seriesIndex = series.bwzc();
			int stackPosition = s;
			ItemCollection7 items = series.bwyn();
			ArrayList edges = new ArrayList();
			if (s == 0)
			{
				previousEdges = baseEdges;
			}
			ArrayList points = new ArrayList();
			for (int p = 0; p < count; p++)
			{
				int position = p;
				int date = int.Parse(categories[position].ToString());
				date = AxisPainter.GetPeriodStart(unit, date, context.aded());
				int offsetUnits = AxisPainter.DateDifference(unit, date, (int)categoryAxis.aaya(), context.aded());
				float offsetX = (float)(interval * offsetUnits);
				float x = context.axnw().awkv() + offsetX;
				if (between)
				{
					x += interval / 2f;
				}
				int pointIndex = position;
				if (categoryAxis.aaxo())
				{
					pointIndex = count - 1 - position;
				}
				DataPoint2 point = items.GetItem(pointIndex);
				points.Add(point);
				double value = 0.0;
				double stacked = 0.0;
				double total = 0.0;
				if (point != null)
				{
					lastPoints[s] = point;
					value = Math.Abs(point.bnrv());
					stacked = value;
					for (int k = 0; k < stackPosition; k++)
					{
						DataPoint2 below = ((ChartSeries3)seriesList[k]).bwyn().GetItem(pointIndex);
						if (below != null)
						{
							double belowValue = Math.Abs(below.bnrv());
							stacked += belowValue;
						}
					}
				}
				for (int k = 0; k < seriesList.Count; k++)
				{
					DataPoint2 other = ((ChartSeries3)seriesList[k]).bwyn().GetItem(pointIndex);
					// Here total leaves out items whose bnrj() is true, while the cumulative
					// stacked sum still includes them.
					if (other != null && !other.bnrj())
					{
						double otherValue = other.bnrv();
						total += Math.Abs(otherValue);
					}
				}
				float height;
				if (!percentStacked)
				{
					height = (float)(stacked / (valueAxis.aaxw() - valueAxis.aaya()) * (double)context.axnw().awkz());
				}
				else
				{
					if (total == 0.0)
					{
						edges.Add(previousEdges[position]);
						continue;
					}
					height = (float)stacked * 100f / (float)total / (float)(valueAxis.aaxw() - valueAxis.aaya()) * context.axnw().awkz();
				}
				if (valueAxis.aaxo())
				{
					height = 0f - height;
				}
				PointF[] edge = GetEdgePoints(context, x, width, zeroY - height, canvas);
				edges.Add(edge);
				if (point != null && !point.bnrj())
				{
					if (!series.bwzs() && previousEdges.Count > position)
					{
						PointF labelPosition = new PointF(0f, 0f);
						PointF[] previousEdge = (PointF[])previousEdges[position];
						if (context.addg() >= 90 && context.addg() < 270)
						{
							labelPosition.X = edge[1].X;
							labelPosition.Y = (previousEdge[1].Y + edge[1].Y) / 2f;
						}
						else
						{
							labelPosition.X = edge[0].X;
							labelPosition.Y = (previousEdge[0].Y + edge[0].Y) / 2f;
						}
						object[] label = new object[3]
						{
							seriesIndex,
							pointIndex,
							labelPosition
						};
						labels.Add(label);
					}
					if (p == count - 1)
					{
						PointF[] upperLeft = (PointF[])edges[count / 2 - 1];
						PointF[] upperRight = (PointF[])edges[count / 2];
						PointF[] lowerLeft = (PointF[])previousEdges[count / 2 - 1];
						PointF[] lowerRight = (PointF[])previousEdges[count / 2];
						if (count % 2 != 0)
						{
							upperRight = (PointF[])edges[count / 2 + 1];
							lowerRight = (PointF[])previousEdges[count / 2 + 1];
						}
						PointF center = new PointF(0f, 0f);
						if (context.addg() >= 90 && context.addg() < 270)
						{
							center.X = (upperLeft[1].X + lowerLeft[1].X + upperRight[1].X + lowerRight[1].X) / 4f;
							center.Y = (upperLeft[1].Y + lowerLeft[1].Y + upperRight[1].Y + lowerRight[1].Y) / 4f;
						}
						else
						{
							center.X = (upperLeft[0].X + lowerLeft[0].X + upperRight[0].X + lowerRight[0].X) / 4f;
							center.Y = (upperLeft[0].Y + lowerLeft[0].Y + upperRight[0].Y + lowerRight[0].Y) / 4f;
						}
						object[] label = new object[3]
						{
							seriesIndex,
							0,
							center
						};
						labels.Add(label);
					}
				}
			}
			previousEdges = edges;
			seriesPoints[s] = points;
			layers.Add(edges);
		}
		DrawStackedLayers(canvas, context, seriesList, lastPoints, layers, seriesPoints);
		ChartSeriesLayout.PlaceLabelTexts(canvas, context, labels);
	}

	/// <summary>
	/// Records the edge points on each present item, then paints the ribbon between consecutive
	/// categories as eight-point segments and finishes with one long face. edges must hold bottom,
	/// top pairs in the same order as points. lastPoint supplies the fill and outline for every
	/// segment and the face.
	/// </summary>
	private static void DrawSeriesRibbon(Canvas canvas, ChartContext context, ChartSeries3 series, DataPoint2 lastPoint, IList edges, ArrayList points)
	{
		// Each present item gets every point of its top edge in bxos and the matching bottom edge
		// point in bxou.
		for (int i = 0; i < points.Count; i++)
		{
			DataPoint2 point = (DataPoint2)points[i];
			if (point != null)
			{
				PointF[] topEdge = (PointF[])edges[i * 2 + 1];
				PointF[] bottomEdge = (PointF[])edges[i * 2];
				for (int j = 0; j < topEdge.Length; j++)
				{
					point.bxos.Add(topEdge[j]);
					point.bxou.Add(bottomEdge[j]);
				}
			}
		}
		// At least two categories (four edges) and one present item are needed to paint. Otherwise
		// only the geometry above is recorded.
		if (edges.Count < 4 || lastPoint == null)
		{
			return;
		}
		int count = edges.Count / 2;
		PointF[] bottomFront = new PointF[count];
		PointF[] bottomBack = new PointF[count];
		PointF[] topFront = new PointF[count];
		PointF[] topBack = new PointF[count];
		ExportHelper.ClearPoints(bottomFront);
		ExportHelper.ClearPoints(bottomBack);
		ExportHelper.ClearPoints(topFront);
		ExportHelper.ClearPoints(topBack);
		// Splits the edge pairs into four polylines: bottom front, bottom back, top front and top
		// back, with one point per category.
		for (int k = 0; k < edges.Count; k += 2)
		{
			PointF[] bottomEdge = (PointF[])edges[k];
			PointF[] topEdge = (PointF[])edges[k + 1];
			bottomFront[k / 2] = bottomEdge[0];
			bottomBack[k / 2] = bottomEdge[1];
			topFront[k / 2] = topEdge[0];
			topBack[k / 2] = topEdge[1];
		}
		for (int l = 1; l < count; l++)
		{
			PointF[] segment = new PointF[8];
			ExportHelper.ClearPoints(segment);
			PointF frontCross;
			PointF backCross;
			// When the bottom and top lines cross between two categories, the segment is split at
			// the crossings on the front and back lines. Each half is then painted on its own, so
			// each part's bottom and top faces keep a consistent vertical order.
			if (TryIntersect(bottomFront[l - 1], bottomFront[l], topFront[l - 1], topFront[l], out frontCross))
			{
				if (TryIntersect(bottomBack[l - 1], bottomBack[l], topBack[l - 1], topBack[l], out backCross))
				{
					segment[0] = bottomFront[l - 1];
					segment[1] = frontCross;
					segment[2] = backCross;
					segment[3] = bottomBack[l - 1];
					segment[4] = topFront[l - 1];
					segment[5] = frontCross;
					segment[6] = backCross;
					segment[7] = topBack[l - 1];
					DrawRibbonSegment(canvas, context, lastPoint, segment);
					segment[0] = frontCross;
					segment[1] = bottomFront[l];
					segment[2] = bottomBack[l];
					segment[3] = backCross;
					segment[4] = frontCross;
					segment[5] = topFront[l];
					segment[6] = topBack[l];
					segment[7] = backCross;
					DrawRibbonSegment(canvas, context, lastPoint, segment);
				}
			}
			else
			{
				// Without a crossing, the eight points are the bottom quad (front l-1, front l,
				// back l, back l-1) followed by the top quad in the same corner order.
				// DrawRibbonSegment relies on this layout.
				segment[0] = bottomFront[l - 1];
				segment[1] = bottomFront[l];
				segment[2] = bottomBack[l];
				segment[3] = bottomBack[l - 1];
				segment[4] = topFront[l - 1];
				segment[5] = topFront[l];
				segment[6] = topBack[l];
				segment[7] = topBack[l - 1];
				DrawRibbonSegment(canvas, context, lastPoint, segment);
			}
		}
		// The long face spanning all categories is painted after all segments, so it covers them.
		DrawRibbonFace(canvas, context, lastPoint, bottomFront, bottomBack, topFront, topBack);
	}

	/// <summary>
	/// Intersects the infinite lines through pt1-pt2 and pt3-pt4 using slope-intercept form, then
	/// accepts the point only if it lies strictly inside both segments' x ranges with both segments
	/// running in the same x direction. Example: (0,0)-(10,10) and (0,10)-(10,0) give slopes 1 and
	/// -1 and meet at (5,5), which is accepted.
	/// </summary>
	private static bool TryIntersect(PointF pt1, PointF pt2, PointF pt3, PointF pt4, out PointF intersectPt)
	{
		intersectPt = new PointF(0f, 0f);
		// A vertical segment has no finite slope, so it returns false with intersectPt at the
		// origin.
		if (pt1.X != pt2.X && pt3.X != pt4.X)
		{
			float num = (pt1.Y - pt2.Y) / (pt1.X - pt2.X);
			float num2 = pt1.Y - num * pt1.X;
			float num3 = (pt3.Y - pt4.Y) / (pt3.X - pt4.X);
			float num4 = pt3.Y - num3 * pt3.X;
			// Equal slopes mean parallel or coincident lines, which count as no crossing.
			if (num == num3)
			{
				return false;
			}
			intersectPt.X = (num4 - num2) / (num - num3);
			intersectPt.Y = num * intersectPt.X + num2;
			// A crossing exactly at an end point is rejected because the comparisons are strict.
			if (pt1.X < intersectPt.X && pt2.X > intersectPt.X && pt3.X < intersectPt.X && pt4.X > intersectPt.X)
			{
				return true;
			}
			if (pt1.X > intersectPt.X && pt2.X < intersectPt.X && pt3.X > intersectPt.X && pt4.X < intersectPt.X)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	/// <summary>
	/// Paints one ribbon segment from eight points: the bottom cap, the top cap and the quad at the
	/// segment's far end. Caps are filled with brushes from dp.bxpa() built with a third argument
	/// of 0.6666667f, and the end quad with 0.5f. Each is outlined with the pen from dp.bxpb(), and
	/// the pen is disposed when done.
	/// </summary>
	private static void DrawRibbonSegment(Canvas canvas, ChartContext context, DataPoint2 dp, PointF[] ptArray)
	{
		ColorFillFormat seriesPlotFormatFillDrawing = dp.bxpa();
		OutlinePen seriesFillInteractiveRegion = ShapeDrawing2.aibm(dp.bxpb());
		try
		{
			// Compares the summed y of the bottom quad with the top quad; a larger sum means the
			// bottom quad lies lower on screen.
			bool bottomLower = ptArray[0].Y + ptArray[1].Y + ptArray[2].Y + ptArray[3].Y > ptArray[4].Y + ptArray[5].Y + ptArray[6].Y + ptArray[7].Y;
			// The cap painted second covers the first. When adcw() is positive the lower cap goes
			// first; otherwise the upper one does.
			if (context.adcw() > 0)
			{
				if (bottomLower)
				{
					GraphicsPath path = new GraphicsPath();
					path.AddPolygon(new PointF[4]
					{
						ptArray[0],
						ptArray[1],
						ptArray[2],
						ptArray[3]
					});
					Brush brush = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path), 0.6666667f);
					try
					{
						canvas.lpn(brush, path);
					}
					finally
					{
						if (brush != null)
						{
							((IDisposable)brush).Dispose();
						}
					}
					canvas.lpn(seriesFillInteractiveRegion, path);
					GraphicsPath path2 = new GraphicsPath();
					path2.AddPolygon(new PointF[4]
					{
						ptArray[4],
						ptArray[5],
						ptArray[6],
						ptArray[7]
					});
					Brush brush2 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path2), 0.6666667f);
					try
					{
						canvas.lpn(brush2, path2);
					}
					finally
					{
						if (brush2 != null)
						{
							((IDisposable)brush2).Dispose();
						}
					}
					canvas.lpn(seriesFillInteractiveRegion, path2);
				}
				else
				{
					GraphicsPath path3 = new GraphicsPath();
					path3.AddPolygon(new PointF[4]
					{
						ptArray[4],
						ptArray[5],
						ptArray[6],
						ptArray[7]
					});
					Brush brush3 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path3), 0.6666667f);
					try
					{
						canvas.lpn(brush3, path3);
					}
					finally
					{
						if (brush3 != null)
						{
							((IDisposable)brush3).Dispose();
						}
					}
					canvas.lpn(seriesFillInteractiveRegion, path3);
					GraphicsPath path4 = new GraphicsPath();
					path4.AddPolygon(new PointF[4]
					{
						ptArray[0],
						ptArray[1],
						ptArray[2],
						ptArray[3]
					});
					Brush brush4 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path4), 0.6666667f);
					try
					{
						canvas.lpn(brush4, path4);
					}
					finally
					{
						if (brush4 != null)
						{
							((IDisposable)brush4).Dispose();
						}
					}
					canvas.lpn(seriesFillInteractiveRegion, path4);
				}
			}
			else if (!bottomLower)
			{
				GraphicsPath path5 = new GraphicsPath();
				path5.AddPolygon(new PointF[4]
				{
					ptArray[0],
					ptArray[1],
					ptArray[2],
					ptArray[3]
				});
				Brush brush5 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path5), 0.6666667f);
				try
				{
					canvas.lpn(brush5, path5);
				}
				finally
				{
					if (brush5 != null)
					{
						((IDisposable)brush5).Dispose();
					}
				}
				canvas.lpn(seriesFillInteractiveRegion, path5);
				GraphicsPath path6 = new GraphicsPath();
				path6.AddPolygon(new PointF[4]
				{
					ptArray[4],
					ptArray[5],
					ptArray[6],
					ptArray[7]
				});
				Brush brush6 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path6), 0.6666667f);
				try
				{
					canvas.lpn(brush6, path6);
				}
				finally
				{
					if (brush6 != null)
					{
						((IDisposable)brush6).Dispose();
					}
				}
				canvas.lpn(seriesFillInteractiveRegion, path6);
			}
			else
			{
				GraphicsPath path7 = new GraphicsPath();
				path7.AddPolygon(new PointF[4]
				{
					ptArray[4],
					ptArray[5],
					ptArray[6],
					ptArray[7]
				});
				Brush brush7 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path7), 0.6666667f);
				try
				{
					canvas.lpn(brush7, path7);
				}
				finally
				{
					if (brush7 != null)
					{
						((IDisposable)brush7).Dispose();
					}
				}
				canvas.lpn(seriesFillInteractiveRegion, path7);
				GraphicsPath path8 = new GraphicsPath();
				path8.AddPolygon(new PointF[4]
				{
					ptArray[0],
					ptArray[1],
					ptArray[2],
					ptArray[3]
				});
				Brush brush8 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path8), 0.6666667f);
				try
				{
					canvas.lpn(brush8, path8);
				}
				finally
				{
					if (brush8 != null)
					{
						((IDisposable)brush8).Dispose();
					}
				}
				canvas.lpn(seriesFillInteractiveRegion, path8);
			}
			// The end quad joins front l, back l, top back l and top front l. Every branch below
			// draws this same quad; an addg() above 360 draws none.
			if (context.addg() > 90 && context.addg() != 360)
			{
				if (context.addg() > 90 && context.addg() <= 180)
				{
					GraphicsPath path9 = new GraphicsPath();
					path9.AddPolygon(new PointF[4]
					{
						ptArray[1],
						ptArray[2],
						ptArray[6],
						ptArray[5]
					});
					Brush brush12 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path9), 0.5f);
					try
					{
						canvas.lpn(brush12, path9);
					}
					finally
					{
						if (brush12 != null)
						{
							((IDisposable)brush12).Dispose();
						}
					}
					canvas.lpn(seriesFillInteractiveRegion, path9);
				}
				else if (context.addg() > 180 && context.addg() <= 270)
				{
					GraphicsPath path10 = new GraphicsPath();
					path10.AddPolygon(new PointF[4]
					{
						ptArray[1],
						ptArray[2],
						ptArray[6],
						ptArray[5]
					});
					Brush brush13 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path10), 0.5f);
					try
					{
						canvas.lpn(brush13, path10);
					}
					finally
					{
						if (brush13 != null)
						{
							((IDisposable)brush13).Dispose();
						}
					}
					canvas.lpn(seriesFillInteractiveRegion, path10);
				}
				else if (context.addg() > 270 && context.addg() < 360)
				{
					GraphicsPath path11 = new GraphicsPath();
					path11.AddPolygon(new PointF[4]
					{
						ptArray[1],
						ptArray[2],
						ptArray[6],
						ptArray[5]
					});
					Brush brush14 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path11), 0.5f);
					try
					{
						canvas.lpn(brush14, path11);
					}
					finally
					{
						if (brush14 != null)
						{
							((IDisposable)brush14).Dispose();
						}
					}
					canvas.lpn(seriesFillInteractiveRegion, path11);
				}
			}
			else
			{
				GraphicsPath path12 = new GraphicsPath();
				path12.AddPolygon(new PointF[4]
				{
					ptArray[1],
					ptArray[2],
					ptArray[6],
					ptArray[5]
				});
				Brush brush11 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path12), 0.5f);
				try
				{
					canvas.lpn(brush11, path12);
				}
				finally
				{
					if (brush11 != null)
					{
						((IDisposable)brush11).Dispose();
					}
				}
				canvas.lpn(seriesFillInteractiveRegion, path12);
			}
		}
		finally
		{
			if (seriesFillInteractiveRegion != null)
			{
				((IDisposable)seriesFillInteractiveRegion).Dispose();
			}
		}
	}

	/// <summary>
	/// Paints the long face of a ribbon across all categories. For angles up to 90, or above 270 up
	/// to 360, it uses the front polylines; for angles above 90 up to 270 it uses the back ones.
	/// The polygon runs along the bottom line and back along the top line. Any other angle draws
	/// nothing.
	/// </summary>
	private static void DrawRibbonFace(Canvas canvas, ChartContext context, DataPoint2 dp, PointF[] bottomFront, PointF[] bottomBack, PointF[] topFront, PointF[] topBack)
	{
		ColorFillFormat seriesPlotFormatFillDrawing = dp.bxpa();
		OutlinePen seriesFillInteractiveRegion = ShapeDrawing2.aibm(dp.bxpb());
		try
		{
			if (context.addg() <= 90 || context.addg() == 360 || (context.addg() > 270 && context.addg() < 360))
			{
				// Example with three categories: the polygon is bottomFront 0, 1, 2 then topFront
				// 2, 1, 0.
				PointF[] frontPolygon = new PointF[bottomFront.Length * 2];
				ExportHelper.ClearPoints(frontPolygon);
				for (int j = 0; j < bottomFront.Length; j++)
				{
					frontPolygon[j] = bottomFront[j];
					frontPolygon[frontPolygon.Length - 1 - j] = topFront[j];
				}
				GraphicsPath path = new GraphicsPath();
				path.AddPolygon(frontPolygon);
				Brush brush = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path));
				try
				{
					canvas.lpn(brush, path);
				}
				finally
				{
					if (brush != null)
					{
						((IDisposable)brush).Dispose();
					}
				}
				canvas.lpn(seriesFillInteractiveRegion, path);
				return;
			}
			if ((context.addg() > 90 && context.addg() <= 180) || (context.addg() > 180 && context.addg() <= 270))
			{
				PointF[] backPolygon = new PointF[bottomBack.Length * 2];
				ExportHelper.ClearPoints(backPolygon);
				for (int i = 0; i < bottomBack.Length; i++)
				{
					backPolygon[i] = bottomBack[i];
					backPolygon[backPolygon.Length - 1 - i] = topBack[i];
				}
				GraphicsPath path2 = new GraphicsPath();
				path2.AddPolygon(backPolygon);
				Brush brush2 = BrushFactory.bvjk(seriesPlotFormatFillDrawing, ImageTextHelper.GetPathBounds(path2));
				try
				{
					canvas.lpn(brush2, path2);
				}
				finally
				{
					if (brush2 != null)
					{
						((IDisposable)brush2).Dispose();
					}
				}
				canvas.lpn(seriesFillInteractiveRegion, path2);
			}
		}
		finally
		{
			if (seriesFillInteractiveRegion != null)
			{
				((IDisposable)seriesFillInteractiveRegion).Dispose();
			}
		}
	}

	/// <summary>
	/// Builds the front and back points of a layer edge at screen height y for a category at xVal.
	/// Categories at or left of the centre awla() use corners 0 and 3 from
	/// ChartSeriesLayout.GetCornerPoint; categories to the right use corners 1 and 2. The distance
	/// passed is twice the gap from the centre, so centre 200 and xVal 150 give 100.
	/// </summary>
	private static PointF[] GetEdgePoints(ChartContext context, float xVal, float width, float y, Canvas canvas)
	{
		PointF[] array = new PointF[2];
		ExportHelper.ClearPoints(array);
		float center = context.axnw().awla();
		float distance;
		if (xVal <= center)
		{
			distance = 2f * (center - xVal);
			array[0] = ChartSeriesLayout.GetCornerPoint(context, y, distance, width, 0);
			array[1] = ChartSeriesLayout.GetCornerPoint(context, y, distance, width, 3);
		}
		else
		{
			distance = 2f * (xVal - center);
			array[0] = ChartSeriesLayout.GetCornerPoint(context, y, distance, width, 1);
			array[1] = ChartSeriesLayout.GetCornerPoint(context, y, distance, width, 2);
		}
		return array;
	}

	/// <summary>
	/// Records edge geometry on every present item, then paints in three passes. First the top
	/// surface of the highest layer between neighbouring categories, then an end face per series at
	/// the first or last category, then a front face per series between its layer and the one
	/// below. Later passes draw over earlier ones.
	/// </summary>
	private static void DrawStackedLayers(Canvas canvas, ChartContext context, IList seriesList, DataPoint2[] lastPoints, IList layers, ArrayList[] seriesPoints)
	{
		// Each present item of series i gets its own layer's edge points in bxos, but bxou gets
		// the base layer's points at the same index, not the layer directly below.
		for (int i = 0; i < seriesPoints.Length; i++)
		{
			ArrayList points = seriesPoints[i];
			IList edges = (IList)layers[i + 1];
			IList baseLayer = (IList)layers[0];
			for (int j = 0; j < points.Count; j++)
			{
				DataPoint2 point = (DataPoint2)points[j];
				if (point == null)
				{
					continue;
				}
				PointF[] edge = (PointF[])edges[j];
				PointF[] baseEdge = (PointF[])baseLayer[j];
				for (int k = 0; k < edge.Length; k++)
				{
					point.bxos.Add(edge[k]);
					point.bxou.Add(baseEdge[k]);
				}
			}
		}
		// With only the base layer there is nothing to paint.
		if (layers.Count < 2)
		{
			return;
		}
		IList baseEdges = (IList)layers[0];
		ChartSeries3 topSeries = (ChartSeries3)seriesList[seriesList.Count - 1];
		ColorFillFormat topFill = topSeries.bwyj();
		IList topEdges = (IList)layers[layers.Count - 1];
		// The top surface is painted category pair by category pair against the base layer, using
		// the highest series' fill and outline.
		for (int l = 1; l < baseEdges.Count; l++)
		{
			// The top surface is painted only when adcw() is zero or more; a new pen is created
			// and disposed for each category pair.
			if (context.adcw() >= 0)
			{
				int topIndex = layers.Count - 1;
				OutlinePen pen = ShapeDrawing2.aibm(topSeries.bwyh());
				try
				{
					PointF[] crossing;
					bool crosses = TryGetCrossing(topEdges, baseEdges, l, out crossing);
					// On a normal value axis, the top quad is painted only where the top layer's
					// front line lies at or above the base line at both ends, as decided by
					// IsAbove. The quad runs front and back at l-1, then back and front at l.
					if (!context.axns().aaxo())
					{
						if (!IsAbove(topEdges, baseEdges, l))
						{
							continue;
						}
						IList topLayer = (IList)layers[topIndex];
						if (topLayer.Count <= l)
						{
							continue;
						}
						PointF[] quad = new PointF[4];
						ExportHelper.ClearPoints(quad);
						PointF[] edge = (PointF[])topLayer[l - 1];
						quad[0] = edge[0];
						quad[1] = edge[1];
						edge = (PointF[])topLayer[l];
						quad[2] = edge[1];
						quad[3] = edge[0];
						GraphicsPath path = new GraphicsPath();
						path.AddPolygon(quad);
						Brush brush = BrushFactory.bvjk(topFill, ImageTextHelper.GetPathBounds(path), 0.6666667f);
						try
						{
							canvas.lpn(brush, path);
						}
						finally
						{
							if (brush != null)
							{
								((IDisposable)brush).Dispose();
							}
						}
						canvas.lpn(pen, path);
						continue;
					}
					// On a reversed value axis, the top surface is painted only where the top and
					// base front lines cross between the two categories. Each side of the crossing
					// gets a quad that starts from the base edge if the crossing is at or below
					// the top layer's edge there, or from the top edge otherwise.
					if (crosses)
					{
						IList topLayer = (IList)layers[topIndex];
						PointF[] quad = new PointF[4];
						ExportHelper.ClearPoints(quad);
						PointF[] edge = (PointF[])topLayer[l - 1];
						if (crossing[0].Y >= edge[0].Y)
						{
							PointF[] baseEdge = (PointF[])baseEdges[l - 1];
							quad[0] = baseEdge[0];
							quad[1] = baseEdge[1];
							quad[2] = crossing[1];
							quad[3] = crossing[0];
							GraphicsPath path2 = new GraphicsPath();
							path2.AddPolygon(quad);
							Brush brush2 = BrushFactory.bvjk(topFill, ImageTextHelper.GetPathBounds(path2), 0.6666667f);
							try
							{
								canvas.lpn(brush2, path2);
							}
							finally
							{
								if (brush2 != null)
								{
									((IDisposable)brush2).Dispose();
								}
							}
							canvas.lpn(pen, path2);
						}
						else
						{
							quad[0] = edge[0];
							quad[1] = edge[1];
							quad[2] = crossing[1];
							quad[3] = crossing[0];
							GraphicsPath path3 = new GraphicsPath();
							path3.AddPolygon(quad);
							Brush brush3 = BrushFactory.bvjk(topFill, ImageTextHelper.GetPathBounds(path3), 0.6666667f);
							try
							{
								canvas.lpn(brush3, path3);
							}
							finally
							{
								if (brush3 != null)
								{
									((IDisposable)brush3).Dispose();
								}
							}
							canvas.lpn(pen, path3);
						}
						edge = (PointF[])topLayer[l];
						if (crossing[0].Y >= edge[0].Y)
						{
							PointF[] baseEdge = (PointF[])baseEdges[l];
							quad[0] = baseEdge[0];
							quad[1] = baseEdge[1];
							quad[2] = crossing[1];
							quad[3] = crossing[0];
							GraphicsPath path4 = new GraphicsPath();
							path4.AddPolygon(quad);
							Brush brush4 = BrushFactory.bvjk(topFill, ImageTextHelper.GetPathBounds(path4), 0.6666667f);
							try
							{
								canvas.lpn(brush4, path4);
							}
							finally
							{
								if (brush4 != null)
								{
									((IDisposable)brush4).Dispose();
								}
							}
							canvas.lpn(pen, path4);
							continue;
						}
						quad[0] = edge[0];
						quad[1] = edge[1];
						quad[2] = crossing[1];
						quad[3] = crossing[0];
						GraphicsPath path5 = new GraphicsPath();
						path5.AddPolygon(quad);
						Brush brush5 = BrushFactory.bvjk(topFill, ImageTextHelper.GetPathBounds(path5), 0.6666667f);
						try
						{
							canvas.lpn(brush5, path5);
						}
						finally
						{
							if (brush5 != null)
							{
								((IDisposable)brush5).Dispose();
							}
						}
						canvas.lpn(pen, path5);
					}
				}
				finally
				{
					if (pen != null)
					{
						((IDisposable)pen).Dispose();
					}
				}
			}
		}
		// One end face per series joins its layer to the one below. It uses the last category for
		// angles up to 180 and the first category beyond that, filled from the series' bwyj() with
		// 0.5f.
		for (int m = 1; m < layers.Count; m++)
		{
			ChartSeries3 sideSeries = (ChartSeries3)seriesList[m - 1];
			ColorFillFormat sideFill = sideSeries.bwyj();
			OutlinePen sidePen = ShapeDrawing2.aibm(sideSeries.bwyh());
			try
			{
				IList lowerLayer = (IList)layers[m - 1];
				IList upperLayer = (IList)layers[m];
				PointF[] lowerEdge;
				PointF[] upperEdge;
				if (context.addg() <= 180)
				{
					lowerEdge = (PointF[])lowerLayer[lowerLayer.Count - 1];
					upperEdge = (PointF[])upperLayer[upperLayer.Count - 1];
				}
				else
				{
					lowerEdge = (PointF[])lowerLayer[0];
					upperEdge = (PointF[])upperLayer[0];
				}
				GraphicsPath path6 = new GraphicsPath();
				path6.AddPolygon(new PointF[4]
				{
					lowerEdge[0],
					lowerEdge[1],
					upperEdge[1],
					upperEdge[0]
				});
				Brush brush6 = BrushFactory.bvjk(sideFill, ImageTextHelper.GetPathBounds(path6), 0.5f);
				try
				{
					canvas.lpn(brush6, path6);
				}
				finally
				{
					if (brush6 != null)
					{
						((IDisposable)brush6).Dispose();
					}
				}
				canvas.lpn(sidePen, path6);
			}
			finally
			{
				if (sidePen != null)
				{
					((IDisposable)sidePen).Dispose();
				}
			}
		}
		// One front face per series runs along the lower layer's edges and back along its own. The
		// polygon is sized from the upper layer, and only indexes both layers have are filled in.
		for (int n = 1; n < layers.Count; n++)
		{
			ChartSeries3 frontSeries = (ChartSeries3)seriesList[n - 1];
			ColorFillFormat frontFill = frontSeries.bwyj();
			OutlinePen frontPen = ShapeDrawing2.aibm(frontSeries.bwyh());
			try
			{
				IList lowerLayer = (IList)layers[n - 1];
				IList upperLayer = (IList)layers[n];
				int length = upperLayer.Count * 2;
				PointF[] polygon = new PointF[length];
				ExportHelper.ClearPoints(polygon);
				for (int p = 0; p < lowerLayer.Count; p++)
				{
					if (upperLayer.Count > p)
					{
						PointF[] lowerEdge = (PointF[])lowerLayer[p];
						PointF[] upperEdge = (PointF[])upperLayer[p];
						// For angles up to 90, or above 270 up to 360, the face uses the front
						// points [0]; otherwise the back points [1], matching the side
						// DrawRibbonFace uses.
						if (context.addg() <= 90 || context.addg() == 360 || (context.addg() > 270 && context.addg() < 360))
						{
							polygon[p] = lowerEdge[0];
							polygon[length - p - 1] = upperEdge[0];
						}
						else
						{
							polygon[p] = lowerEdge[1];
							polygon[length - p - 1] = upperEdge[1];
						}
					}
				}
				GraphicsPath path7 = new GraphicsPath();
				path7.AddPolygon(polygon);
				Brush brush7 = BrushFactory.bvjk(frontFill, ImageTextHelper.GetPathBounds(path7));
				try
				{
					canvas.lpn(brush7, path7);
				}
				finally
				{
					if (brush7 != null)
					{
						((IDisposable)brush7).Dispose();
					}
				}
				canvas.lpn(frontPen, path7);
			}
			finally
			{
				if (frontPen != null)
				{
					((IDisposable)frontPen).Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Reports whether the upper layer's front line is at or above the lower one at both index - 1
	/// and index, meaning its y is not greater. It needs index of at least 1, and returns true when
	/// the upper list has no entry at index.
	/// </summary>
	private static bool IsAbove(IList upperEdges, IList lowerEdges, int index)
	{
		if (upperEdges.Count <= index)
		{
			return true;
		}
		PointF point11 = ((PointF[])upperEdges[index - 1])[0];
		PointF point12 = ((PointF[])upperEdges[index])[0];
		PointF point21 = ((PointF[])lowerEdges[index - 1])[0];
		PointF point22 = ((PointF[])lowerEdges[index])[0];
		if (point11.Y <= point21.Y && point12.Y <= point22.Y)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Intersects the upper and lower layers' front lines, and separately their back lines, between
	/// index - 1 and index with TryIntersect. It returns both points but reports only whether the
	/// front lines cross. A back point that did not cross is left at the origin set by
	/// TryIntersect.
	/// </summary>
	private static bool TryGetCrossing(IList upperEdges, IList lowerEdges, int index, out PointF[] intersectPt)
	{
		intersectPt = new PointF[2];
		if (upperEdges.Count <= index)
		{
			return false;
		}
		PointF point11 = ((PointF[])upperEdges[index - 1])[0];
		PointF point12 = ((PointF[])upperEdges[index])[0];
		PointF point21 = ((PointF[])lowerEdges[index - 1])[0];
		PointF point22 = ((PointF[])lowerEdges[index])[0];
		PointF frontCross;
		bool crosses = TryIntersect(point11, point12, point21, point22, out frontCross);
		point11 = ((PointF[])upperEdges[index - 1])[1];
		point12 = ((PointF[])upperEdges[index])[1];
		point21 = ((PointF[])lowerEdges[index - 1])[1];
		point22 = ((PointF[])lowerEdges[index])[1];
		PointF backCross;
		TryIntersect(point11, point12, point21, point22, out backCross);
		ExportHelper.ClearPoints(intersectPt);
		intersectPt[0] = frontCross;
		intersectPt[1] = backCross;
		return crosses;
	}
}
