/*
 * Works out the labels, tick lists and range settings for a chart value axis. LayoutAxisLabels
 * fills a label list from the chart area's category points and numbers each series point by its
 * position. For date-scale or Pareto cases it hands off to LayoutValueAxis instead, and when the
 * axis kind reads Date after ResolveLabelMode it hands off to BuildAxisTicks. BuildAxisTicks turns
 * the categories into integer serials, stamps them onto the series points, sets the axis bounds,
 * calls FitAxisLabels and then rebuilds the axis.aaur tick list by stepping date units.
 * FillTickValues rebuilds a numeric tick list in descending order, and ValidateAxis throws
 * ArgumentException on settings that contradict each other. Several methods change the axis and
 * the category lists in place, so the order of calls matters.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisLabelLayout
{
	/// <summary>
	/// Returns the narrowest measured label width over every value in axis.aaur. It starts from a
	/// large sentinel so the first measurement always wins, which means an empty aaur returns the
	/// sentinel itself.
	/// </summary>
	private static float MeasureMinLabelWidth(ValueAxis axis, Series series, float limit)
	{
		double value;
		ChartArea chartArea;
		TextStyle3 textStyle;
		ShapeNode3 firstPoint;
		float result;
		string text;
		ChartType2 chartType = series.kpb();
		chartArea = axis.bxru();
		textStyle = axis.bxrz();
		firstPoint = series.knl().aqjd(0);
		// The format and checked flag come from the first data point once and are reused for every
		// value. A missing point leaves useFormat false, so AxisGridPainter.FormatCellText is used
		// instead.
		string format = firstPoint != null ? firstPoint.GetLabel() : null;
		bool useFormat;
		bool isChecked = firstPoint != null && firstPoint.GetIsChecked();
		useFormat = false;
		if (textStyle.cbvg() && firstPoint != null)
		{
			useFormat = true;
		}
		result = 2.14748365E+09f;
		for (int i = 0; i < axis.aaur.Count; i++)
		{
			value = (double)axis.aaur[i];
			// For 100% stacked bar or column charts each value is divided by 100, so 50 becomes
			// 0.5. The pooled format then replaces the point's format for this value and all later
			// ones.
			if (chartType == ChartType2.Bar100PercentStacked || chartType == ChartType2.Column100PercentStacked)
			{
				value /= 100.0;
				format = StringPool.Lookup(-187824775);
			}
			text = string.Empty;
			// Scales by ten to the power axis.bxsb().bonx(); for example, an exponent of 3 turns
			// 2.5 into 2500.
			value *= Math.Pow(10.0, (double)axis.bxsb().bonx());
			if (useFormat)
			{
				text = CellRenderer3.FormatValue(chartArea.adex(), value, format, isChecked, chartArea.aded());
			}
			else
			{
				text = AxisGridPainter.FormatCellText(axis, value);
			}
			Size bounds = new Size(axis.bxru().cdem, axis.bxru().cden);
			// The measurement takes the style's rotation (cbvi) and font into account and is
			// bounded by the chart area's cdem by cden size.
			Size size = TextLayoutHelper.MeasureRotatedTextSize(chartArea.rnj(), text, textStyle.cbvi(), textStyle.GetFont(), bounds, TextAlignment2.Center, TextAlignment2.Center, chartArea.rno());
			if ((float)size.Width < result)
			{
				result = (float)size.Width;
			}
		}
		return result;
	}

	/// <summary>
	/// Rebuilds values in place, always ending in descending order. Mode 1 steps down from maximum.
	/// Mode 2 steps up from minimum and then reverses. Any other mode steps up from zero, or from a
	/// Bar-specific start, to maximum, reverses, and then appends negative ticks down to minimum.
	/// </summary>
	private static void FillTickValues(ValueAxis axis, int mode, double step, double minimum, double maximum, ArrayList values, double upperBound, double lowerBound, bool autoMaximum, bool autoMinimum, ChartType2 chartType)
	{
		double tick = 0.0;
		ChartArea chartArea = axis.bxru();
		bool isCandlestick = IsCandlestickType(chartType);
		IsDateTimeType(axis.bxru());
		System.Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
		// The old contents are copied before clearing because the Bar branch reads their first and
		// last entries.
		ArrayList previous = (ArrayList)values.Clone();
		values.Clear();
		if (mode == 1)
		{
			double current = maximum;
			int decimals = ExportHelper.CountSignificantDecimals(step);
			// The loop runs while current is at or above minimum or less than one step below it,
			// so the list can overshoot minimum by under one step. For example, maximum 10,
			// minimum 3 and step 4 give 10, 6, 2.
			while (current >= minimum || minimum - current < step)
			{
				// Rounding to the step's significant decimals keeps repeated subtraction from
				// drifting the tick values.
				current = ExportHelper.RoundToSignificant(current, decimals);
				// With a fixed minimum, any tick below axis.aaya() is replaced by aaya itself.
				if (autoMinimum || !(current < axis.aaya()))
				{
					values.Add((object)current);
				}
				else
				{
					values.Add((object)axis.aaya());
				}
				current -= step;
			}
			// With an automatic minimum, the ratio (lowerBound - maximum) / (last - maximum)
			// decides whether the end of the list is trimmed or extended. For example, with ticks
			// 10, 6, 2, step 4 and lowerBound 2.1, the ratio is 7.9 / 8 = 0.9875, which is above
			// the threshold, so -2 is appended.
			if (autoMinimum && values.Count > 0)
			{
				double last = (double)values[values.Count - 1];
				if (lowerBound - last > step)
				{
					// A zero end tick is never removed or extended past.
					if (last != 0.0)
					{
						last += step;
						if ((lowerBound - maximum) / (last - maximum) <= 0.9523809523809523)
						{
							values.RemoveAt(values.Count - 1);
						}
					}
				}
				else if ((lowerBound - maximum) / (last - maximum) > 0.9523809523809523 && last != 0.0)
				{
					current = ExportHelper.RoundToSignificant(last - step, decimals);
					values.Add((object)current);
				}
			}
		}
		else if (mode == 2)
		{
			double current = minimum;
			int decimals = ExportHelper.CountSignificantDecimals(step);
			while (current <= maximum || current < maximum + step)
			{
				current = ExportHelper.RoundToSignificant(current, decimals);
				if (!autoMaximum && current > axis.aaxw())
				{
					values.Add((object)axis.aaxw());
				}
				else
				{
					values.Add((object)current);
				}
				current += step;
			}
			if (autoMaximum)
			{
				// This sentinel stands in for the last tick only when the loop produced nothing.
				double last = -2.147483648E+09;
				if (values.Count > 0)
				{
					last = (double)values[values.Count - 1];
				}
				if (last - upperBound > step && last != 0.0)
				{
					last -= step;
					if ((upperBound - minimum) / (last - minimum) <= 0.9523809523809523)
					{
						values.RemoveAt(values.Count - 1);
					}
				}
				else if ((upperBound - minimum) / (last - minimum) > 0.9523809523809523 && last != 0.0)
				{
					current = ExportHelper.RoundToSignificant(last + step, decimals);
					values.Add((object)current);
				}
			}
			// Reversing makes mode 2 descending like mode 1.
			values.Reverse();
		}
		else
		{
			tick = 0.0;
			// For Bar charts whose previous list held more than two entries in descending order,
			// the start is shifted. If every previous value was positive, counting starts at
			// max(0, lastPrevious - span) plus two steps. If every previous value was negative,
			// maximum is capped at min(0, firstPrevious + span) and counting starts one step below
			// minimum.
			if (chartType == ChartType2.Bar)
			{
				double lastPrevious = previous.Count > 0 ? (double)previous[previous.Count - 1] : 0.0;
				double firstPrevious = previous.Count > 0 ? (double)previous[0] : 0.0;
				if (previous.Count > 2 && firstPrevious > lastPrevious)
				{
					double span = Math.Abs(firstPrevious - lastPrevious);
					if (lastPrevious > 0.0)
					{
						tick = Math.Max(0.0, lastPrevious - span) + 2.0 * step;
					}
					else if (firstPrevious < 0.0)
					{
						maximum = Math.Min(0.0, firstPrevious + span);
						tick = minimum - step;
					}
				}
			}
			int decimals = ExportHelper.CountSignificantDecimals(step);
			// Builds the ascending side up to maximum and stops once the distance to maximum
			// reaches a whole step.
			while (tick <= maximum || Math.Abs(tick - maximum) < step)
			{
				tick = ExportHelper.RoundToSignificant(tick, decimals);
				values.Add((object)tick);
				tick += step;
			}
			if (autoMaximum)
			{
				double last = -2.147483648E+09;
				if (values.Count > 0)
				{
					last = (double)values[values.Count - 1];
				}
				// This is the same trim-or-extend rule as the automatic maximum in mode 2, but the
				// span here is measured from lowerBound.
				if (last - upperBound > step)
				{
					last -= step;
					if ((upperBound - lowerBound) / (last - lowerBound) <= 0.9523809523809523)
					{
						values.RemoveAt(values.Count - 1);
					}
				}
				else if ((upperBound - lowerBound) / (last - lowerBound) > 0.9523809523809523)
				{
					tick = ExportHelper.RoundToSignificant(last + step, decimals);
					values.Add((object)tick);
				}
			}
			values.Reverse();
			// After the reversal, negative ticks are appended from -step downward. Because tick
			// only decreases, the break can fire only on the first pass, when maximum lies below
			// -step.
			tick = 0.0 - step;
			while (tick >= minimum || Math.Abs(minimum - tick) < step)
			{
				if (tick > maximum)
				{
					break;
				}
				tick = ExportHelper.RoundToSignificant(tick, decimals);
				values.Add((object)tick);
				tick -= step;
			}
			if (autoMinimum && values.Count > 0)
			{
				double last = (double)values[values.Count - 1];
				if (lowerBound - last > step)
				{
					last += step;
					if ((lowerBound - upperBound) / (last - upperBound) <= 0.9523809523809523)
					{
						values.RemoveAt(values.Count - 1);
					}
				}
				else if ((lowerBound - upperBound) / (last - upperBound) > 0.9523809523809523)
				{
					tick = ExportHelper.RoundToSignificant(last - step, decimals);
					values.Add((object)tick);
				}
			}
		}
		// For candlestick types or date-time chart areas that have more than three ticks and
		// automatic bounds, the outer ticks may be dropped. The first, which is the largest, is
		// removed if it sits at least one step above upperBound, and the last if it sits at least
		// one step below lowerBound, unless that tick is zero.
		if (values.Count >= 2)
		{
			if (((isCandlestick || IsDateTimeType(chartArea)) && (double)values[0] >= upperBound + step && (double)values[0] != 0.0) & autoMaximum && values.Count > 3)
			{
				values.RemoveAt(0);
			}
			if (((isCandlestick || IsDateTimeType(chartArea)) && (double)values[values.Count - 1] <= lowerBound - step && (double)values[values.Count - 1] != 0.0) & autoMinimum && values.Count > 3)
			{
				values.RemoveAt(values.Count - 1);
			}
		}
	}

	/// <summary>
	/// Rebuilds labels and then fills in any automatic axis bounds and step settings. The plot
	/// width is reduced by the chart area's adfd only when it is larger than adfd, so the width
	/// never becomes zero or negative.
	/// </summary>
	internal static void LayoutAxisLabels(Canvas canvas, ValueAxis axis, ArrayList labels, Rectangle bounds, ChartType2 chartType, SeriesCollection seriesCollection, bool adjust)
	{
		ArrayList categories;
		Rectangle plotArea = new Rectangle(bounds.X, bounds.Y, bounds.Width, bounds.Height);
		if (plotArea.Width > axis.bxru().adfd())
		{
			plotArea.Width -= axis.bxru().adfd();
		}
		labels.Clear();
		ChartArea chartArea = axis.bxru();
		int pointCount = MaxPointCount(seriesCollection.aeyu());
		if (IsDateScaleType(chartType))
		{
			if (!axis.aavg)
			{
				double value;
				double val;
				_ = ComputeStackedRange(seriesCollection.aeyu(), out value, out val, axis);
				// A series whose own stacked range is zero at both ends gets a 1-based position as
				// the scale of each untagged point. When aaxl holds, that position goes through a
				// logarithm with base aaxm; for example, the fourth point with base 10 gets about
				// 0.602.
				for (int i = 0; i < seriesCollection.Count; i++)
				{
					Series series = seriesCollection.aeyn(i);
					double low = 0.0;
					double high = 0.0;
					SeriesCollection single = new SeriesCollection(chartArea);
					single.aeyn(series);
					ComputeStackedRange(single.aeyu(), out low, out high, axis);
					if (low != 0.0 || high != 0.0)
					{
						continue;
					}
					DataPointCollection points = series.knl();
					for (int j = 0; j < points.Count; j++)
					{
						ShapeNode3 point = series.knl().aqjd(j);
						if (!point.GetHasTag())
						{
							point.SetScale(j + 1);
							if (axis.aaxl())
							{
								point.SetScale(Math.Log(point.GetScale(), axis.aaxm()));
							}
						}
					}
				}
				axis.aayh();
				axis.aayi();
				bool stacked = ComputeStackedRange(seriesCollection.aeyu(), out value, out val, axis);
				LayoutValueAxis(canvas, axis, val, value, stacked, labels, chartType, plotArea, true, seriesCollection);
				return;
			}
		}
		SeriesCollection paretoSeries = new SeriesCollection(chartArea);
		SeriesCollection otherSeries = new SeriesCollection(chartArea);
		new ArrayList();
		double maxCount = 0.0;
		// Under aavg, ParetoLine series are split from the rest, and only the non-Pareto series go
		// on to category labelling. maxCount receives the second output of ComputeStackedRange
		// over all series.
		if (axis.aavg)
		{
			foreach (Series series in seriesCollection)
			{
				if (series.kpb() == ChartType2.ParetoLine)
				{
					paretoSeries.aeyn(series);
				}
				else
				{
					otherSeries.aeyn(series);
				}
			}
			axis.aayh();
			axis.aayi();
			double minimum;
			bool stacked = ComputeStackedRange(seriesCollection.aeyu(), out minimum, out maxCount, axis);
			if (axis.aayr() == StringPool.Lookup(-187962991))
			{
				LayoutValueAxis(canvas, axis, maxCount, minimum, stacked, labels, ChartType2.ParetoLine, plotArea, true, paretoSeries);
				return;
			}
		}
		else
		{
			otherSeries = seriesCollection;
		}
		ResolveLabelMode(axis);
		if (axis.aaxh() == AxisKind3.Date)
		{
			BuildAxisTicks(canvas, axis, plotArea, chartType, otherSeries, adjust);
			return;
		}
		if (axis.aaxf() == 0)
		{
			categories = chartArea.addj().aeyn();
		}
		else
		{
			categories = chartArea.addj().aeyo();
		}
		// When there are no categories, labels and placeholder DataPoints are numbered from 1. The
		// count comes from the first series' knm count for Radar charts and from the longest
		// series otherwise.
		if (categories.Count <= 0)
		{
			if (chartType == ChartType2.Radar)
			{
				for (int k = 1; k <= otherSeries[0].knm().Count; k++)
				{
					labels.Add(System.Convert.ToDouble(k));
					DataPoint point = new DataPoint(null, k);
					categories.Add(point);
				}
			}
			else
			{
				for (int l = 1; l <= pointCount; l++)
				{
					labels.Add(System.Convert.ToDouble(l));
					DataPoint point = new DataPoint(null, l);
					categories.Add(point);
				}
				if (axis.aavg)
				{
					// For example, with pointCount 3 and maxCount 5.0, labels 4 and 5 are added.
					for (int m = pointCount + 1; (double)m <= maxCount; m++)
					{
						labels.Add(System.Convert.ToDouble(m));
						DataPoint point = new DataPoint(null, m);
						categories.Add(point);
					}
				}
				for (int n = 0; n < otherSeries.Count; n++)
				{
					Series series = otherSeries.aeyn(n);
					for (int index = 0; index < series.knl().Count; index++)
					{
						series.knl().aqjd(index).SetScale(index + 1);
					}
				}
			}
		}
		else
		{
			// hasText is true when any category is null or a string. In that case a numeric or
			// date value on a bccf point is converted from a serial to a DateTime and formatted
			// with that point's bcce format. The number of labels is capped at pointCount.
			bool hasText = HasTextValues(categories);
			axis.bxrr = HasTextPoints(categories);
			int limit = pointCount;
			for (int i = 0; i < categories.Count && i < limit; i++)
			{
				DateTime now = DateTime.Now;
				DataPoint point = (DataPoint)categories[i];
				if (point.bccf() && hasText)
				{
					switch (System.Type.GetTypeCode(point.bccc().GetType()))
					{
					case System.TypeCode.Boolean:
					case System.TypeCode.Int32:
					case System.TypeCode.Double:
					case System.TypeCode.DateTime:
						now = ExportHelper.ToDateTimeFromSerial(System.Convert.ToDouble(point.bccc()), chartArea.aded());
						labels.Add(NumberFormatter.muo(chartArea.adex(), now, point.bcce(), chartArea.aded()));
						break;
					default:
						labels.Add(point.bccc());
						break;
					}
				}
				else
				{
					labels.Add(point.bccc());
				}
			}
			for (int s = 0; s < otherSeries.Count; s++)
			{
				Series series = otherSeries.aeyn(s);
				for (int index = 0; index < series.knl().Count; index++)
				{
					series.knl().aqjd(index).SetScale(index + 1);
				}
			}
		}
		// These set automatic bounds and steps. With aavg, the upper value is the larger of
		// pointCount and maxCount; for example, pointCount 4 and maxCount 6 give 6. Without aavg
		// it is pointCount. The aawz value is half of aaxu, so an aaxu of 1 gives 0.5.
		if (axis.aavg)
		{
			if (axis.aayi())
			{
				axis.aaxb(1.0);
			}
			if (axis.aayh())
			{
				axis.aawy((pointCount > maxCount) ? pointCount : maxCount);
			}
		}
		else
		{
			if (axis.aayi())
			{
				axis.aaxb(1.0);
			}
			if (axis.aayh())
			{
				axis.aawy(pointCount);
			}
		}
		if (axis.aayj())
		{
			axis.aawx(1.0);
		}
		if (axis.aayk())
		{
			axis.aawz(axis.aaxu() / 2.0);
		}
	}

	/// <summary>
	/// Returns true at the first null or string value; an empty list gives false.
	/// </summary>
	private static bool HasTextValues(ArrayList points)
	{
		for (int i = 0; i < points.Count; i++)
		{
			DataPoint point = (DataPoint)points[i];
			if (point.bccc() == null)
			{
				return true;
			}
			if (System.Type.GetTypeCode(point.bccc().GetType()) == System.TypeCode.String)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// This check is stricter than HasTextValues: only a non-null string on a point that is typed
	/// neither Error nor Empty counts.
	/// </summary>
	private static bool HasTextPoints(ArrayList points)
	{
		for (int i = 0; i < points.Count; i++)
		{
			DataPoint point = (DataPoint)points[i];
			if (point.bcch() != DataType.Error && point.bccc() != null && point.bcch() != DataType.Empty && System.Type.GetTypeCode(point.bccc().GetType()) == System.TypeCode.String)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Does nothing when multi-level categories exist or the list is empty. An Auto axis becomes
	/// Date when the values are numeric. Any other kind becomes Category when they are not.
	/// </summary>
	private static void ResolveLabelMode(ValueAxis axis)
	{
		ChartArea chartArea = axis.bxru();
		ArrayList categories;
		ArrayList[] levels;
		if (axis.aaxf() == 0)
		{
			categories = chartArea.addj().aeyn();
			levels = chartArea.addj().aeyp();
		}
		else
		{
			categories = chartArea.addj().aeyo();
			levels = chartArea.addj().aeyr();
		}
		if (levels != null || categories.Count == 0)
		{
			return;
		}
		bool numeric = AreValuesNumeric(axis.bxru(), categories, axis.aaxh());
		if (axis.aaxh() == AxisKind3.Auto)
		{
			if (numeric)
			{
				axis.aaww(AxisKind3.Date);
			}
		}
		else if (!numeric && categories.Count > 0)
		{
			axis.aaww(AxisKind3.Category);
		}
	}

	/// <summary>
	/// Gives the same decision as ResolveLabelMode without changing the axis. With an empty
	/// category list, an Auto axis returns false and a non-Category axis returns true.
	/// </summary>
	internal static bool CanAutoLabel(ValueAxis axis)
	{
		if (axis.aaxh() == AxisKind3.Category)
		{
			return false;
		}
		ChartArea chartArea = axis.bxru();
		ArrayList categories;
		ArrayList[] levels;
		if (axis.aaxf() == 0)
		{
			categories = chartArea.addj().aeyn();
			levels = chartArea.addj().aeyp();
		}
		else
		{
			categories = chartArea.addj().aeyo();
			levels = chartArea.addj().aeyr();
		}
		if (levels != null)
		{
			return false;
		}
		bool numeric = AreValuesNumeric(chartArea, categories, axis.aaxh());
		if (axis.aaxh() == AxisKind3.Auto)
		{
			return numeric;
		}
		if (!numeric && categories.Count > 0)
		{
			return false;
		}
		return true;
	}

	private static bool IsValidPoint(ChartArea chartArea, DataPoint point)
	{
		if (point.bccg() || point.bccf() || point.bcch() == DataType.Empty || point.bcch() == DataType.Numeric)
		{
			if (NumberFormatter.muo(chartArea.adex(), point.bcce(), point.bccc()))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The sample point is the first one without bccg, or index 0 if every point has bccg, and it
	/// must pass IsValidPoint unless the kind is Date. After that, each point without bccg or asqn
	/// that is not typed Empty must hold a Boolean, Int32, Double or DateTime value. A null or
	/// empty-string value passes only with bccf, and at least one point must be checked.
	/// </summary>
	private static bool AreValuesNumeric(ChartArea chartArea, ArrayList points, AxisKind3 kind)
	{
		if (points.Count > 0)
		{
			DataPoint first = (DataPoint)points[0];
			for (int i = 0; i < points.Count; i++)
			{
				DataPoint candidate = (DataPoint)points[i];
				if (!candidate.bccg())
				{
					first = candidate;
					break;
				}
			}
			if (IsValidPoint(chartArea, first) || kind == AxisKind3.Date)
			{
				bool allNumeric = true;
				bool allEmpty = true;
				for (int j = 0; j < points.Count; j++)
				{
					DataPoint point = (DataPoint)points[j];
					if (!point.bccg() && !point.asqn() && point.bcch() != DataType.Empty)
					{
						allEmpty = false;
						if (point.bccc() != null && !point.bccc().Equals(string.Empty))
						{
							bool isNumber = false;
							switch (System.Type.GetTypeCode(point.bccc().GetType()))
							{
							case System.TypeCode.Boolean:
							case System.TypeCode.Int32:
							case System.TypeCode.Double:
							case System.TypeCode.DateTime:
								isNumber = true;
								break;
							}
							if (!isNumber)
							{
								allNumeric = false;
								break;
							}
							// Under Auto, a typed value without bccf must also pass
							// NumberFormatter.muo against its format.
							if (kind == AxisKind3.Auto && !point.bccf() && !NumberFormatter.muo(chartArea.adex(), point.bcce(), point.bccc()))
							{
								allNumeric = false;
								break;
							}
						}
						else if (!point.bccf())
						{
							allNumeric = false;
							break;
						}
					}
				}
				if (allNumeric && !allEmpty)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Converts the categories to integer serials and stamps each one on the series point at the
	/// same index as its value, unit and scale. It then sets the bounds from the smallest and
	/// largest serials, padded by the largest element weight and height, calls FitAxisLabels, and
	/// rebuilds axis.aaur from aaya to aaxw.
	/// </summary>
	private static void BuildAxisTicks(Canvas canvas, ValueAxis axis, Rectangle bounds, ChartType2 chartType, SeriesCollection seriesCollection, bool adjust)
	{
		ChartArea chartArea = axis.bxru();
		ArrayList categories;
		if (axis.aaxf() == 0)
		{
			categories = chartArea.addj().aeyn();
		}
		else
		{
			categories = chartArea.addj().aeyo();
		}
		ArrayList ticks = axis.aaur;
		int pointCount = MaxPointCount(seriesCollection.aeyu());
		bool generated = false;
		if (categories.Count == 0)
		{
			generated = true;
		}
		ArrayList serials = new ArrayList();
		if (categories.Count > 0)
		{
			// Trims the category list returned by the chart area so it is no longer than the
			// longest series.
			while (categories.Count > pointCount)
			{
				categories.RemoveAt(categories.Count - 1);
			}
			for (int i = 0; i < categories.Count; i++)
			{
				DataPoint point = (DataPoint)categories[i];
				// Points with asqn or asqo add no serial, so serials can end up shorter than
				// categories.
				if (!point.asqn() && !point.asqo())
				{
					if (point.bcch() == DataType.Empty)
					{
						point.bccc((object)0);
					}
					if (TryConvertToInt(point.bccc(), chartArea.aded(), out int serial))
					{
						serials.Add(serial);
						continue;
					}
					if (point.bccg())
					{
						continue;
					}
					// A single unconvertible point without bccg throws away every serial.
					// Generated categories 1 to pointCount then take their place, with a format
					// chosen by the aaxg unit.
					generated = true;
					serials.Clear();
					categories.Clear();
					break;
				}
			}
		}
		if (generated)
		{
			string format = string.Empty;
			if (axis.aaxg() == DateUnit.Days)
			{
				format = StringPool.Lookup(-187944789);
			}
			else if (axis.aaxg() == DateUnit.Months)
			{
				format = StringPool.Lookup(-187824473);
			}
			else
			{
				format = StringPool.Lookup(-187825212);
			}
			for (int j = 1; j <= pointCount; j++)
			{
				DataPoint point = new DataPoint(null, j);
				point.bccc(false);
				point.bccc(format);
				categories.Add(point);
				serials.Add(j);
			}
		}
		double maxWeight = 0.0;
		double maxHeight = 0.0;
		for (int k = 0; k < seriesCollection.Count; k++)
		{
			Series series = seriesCollection.aeyn(k);
			for (int l = 0; l < categories.Count; l++)
			{
				if (series.knl().aqjd(l) is ShapeNode3 node)
				{
					DataPoint category = (DataPoint)categories[l];
					int serial = 0;
					// A category that fails conversion gets -10000 as its scale, the value
					// TryConvertToInt leaves on failure.
					TryConvertToInt(category.bccc(), chartArea.aded(), out serial);
					node.SetValue(category.bccc());
					node.SetPrimaryUnit(category.bcch());
					node.SetScale(serial);
				}
			}
			for (int m = 0; m < series.knp().Count; m++)
			{
				PositionedElement element = series.knp().bolj(m);
				// Only elements whose renderer reports aedk add to the padding applied to the
				// upper and lower bounds.
				if (element.FetchRenderer().aedk())
				{
					if (element.GetWeight() > maxWeight)
					{
						maxWeight = element.GetWeight();
					}
					if (element.GetHeight() > maxHeight)
					{
						maxHeight = element.GetHeight();
					}
				}
			}
		}
		ArrayList sorted = new ArrayList();
		sorted.AddRange(serials);
		sorted.Sort();
		if (axis.aaxq())
		{
			// Sorting matters here because DetectDateUnit compares adjacent entries.
			DateUnit unit = DetectDateUnit(sorted, chartArea.aded());
			axis.aaww(unit);
		}
		if (axis.aayh() && sorted.Count > 0)
		{
			double extra = AxisGridPainter.AddUnits(DateUnit.Days, axis.aaxg(), (int)maxWeight, 0, chartArea.aded());
			axis.aawy(AxisGridPainter.StartOf(axis.aaxg(), (int)sorted[sorted.Count - 1], chartArea.aded()) + extra);
		}
		if (axis.aayi() && sorted.Count > 0)
		{
			double extra = AxisGridPainter.AddUnits(DateUnit.Days, axis.aaxg(), (int)maxHeight, 0, chartArea.aded());
			axis.aaxb(AxisGridPainter.StartOf(axis.aaxg(), (int)sorted[0], chartArea.aded()) - extra);
		}
		FitAxisLabels(canvas, axis, bounds, chartType, adjust, generated);
		int first = (int)axis.aaya();
		int last = (int)axis.aaxw();
		if (axis.aaxg() != DateUnit.Days)
		{
			// For Months or Years, both ends are moved back to the start of their unit, so ticks
			// line up on unit boundaries.
			first = AxisGridPainter.StartOf(axis.aaxg(), first, chartArea.aded());
			last = AxisGridPainter.StartOf(axis.aaxg(), last, chartArea.aded());
		}
		int current = first;
		ticks.Clear();
		ticks.Add(first);
		current = AxisGridPainter.AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), current, chartArea.aded());
		if ((double)first + axis.aaxu() == 60.0 && current == 61)
		{
			current = 60;
		}
		// Adds ticks while current is not past last. For example, first 1, last 5 and a 2-day step
		// give 1, 3, 5.
		while (last - current >= 0)
		{
			ticks.Add(current);
			double value = current;
			current = AxisGridPainter.AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), current, chartArea.aded());
			if (value + axis.aaxu() == 60.0 && current == 61)
			{
				current = 60;
			}
		}
		// If only one tick was produced, aaxb() is false, and either the unit is not Days or the
		// next step falls right after the largest serial, that next tick is added. aawy is then
		// widened to include it plus the weight padding.
		if (ticks.Count == 1 && !axis.aaxb() && ((axis.aaxg() == DateUnit.Days && sorted.Count > 0 && current == (int)sorted[sorted.Count - 1] + 1) || axis.aaxg() != DateUnit.Days))
		{
			ticks.Add(current);
			double extra = AxisGridPainter.AddUnits(DateUnit.Days, axis.aaxg(), (int)maxWeight, 0, chartArea.aded());
			axis.aawy(AxisGridPainter.StartOf(axis.aaxg(), (int)ticks[ticks.Count - 1], chartArea.aded()) + extra);
		}
	}

	/// <summary>
	/// A single value gives Days. Otherwise any adjacent gap under 28 days gives Days, and that
	/// result is kept for the rest of the scan. If no gap is that short, any gap under a year gives
	/// Months, and an empty list or only year-or-longer gaps give Years. For example, Jan 1, Feb 15
	/// and Mar 20 give Months.
	/// </summary>
	private static DateUnit DetectDateUnit(IList values, bool date1904)
	{
		if (values.Count == 1)
		{
			return DateUnit.Days;
		}
		DateUnit result = DateUnit.Years;
		for (int i = 0; i < values.Count - 1; i++)
		{
			DateTime dateTime = AxisGridPainter.ToDateTime((double)(int)values[i], date1904);
			DateTime next = AxisGridPainter.ToDateTime((double)(int)values[i + 1], date1904);
			if (dateTime.AddDays(28.0) > next)
			{
				result = DateUnit.Days;
			}
			else if (dateTime.AddYears(1) > next && result == DateUnit.Years)
			{
				result = DateUnit.Months;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns false with result -10000 for null. Boolean, Int32 and Double values go through
	/// Convert.ToInt32, which rounds halves to even, so 2.5 becomes 2. A DateTime becomes a serial
	/// and succeeds only if that serial is positive, and any other type is parsed as text.
	/// </summary>
	[Toggle(true)]
	internal static bool TryConvertToInt(object value, bool date1904, out int result)
	{
		result = -10000;
		if (value == null)
		{
			return false;
		}
		switch (System.Type.GetTypeCode(value.GetType()))
		{
		case System.TypeCode.Boolean:
		case System.TypeCode.Int32:
		case System.TypeCode.Double:
		{
			result = System.Convert.ToInt32(value);
			return true;
		}
		case System.TypeCode.DateTime:
		{
			DateTime date = (DateTime)value;
			result = AxisGridPainter.ToSerialNumber(date, date1904);
			return result > 0;
		}
		case System.TypeCode.String:
			return ExportHelper.TryParseIntegerText(value, ref result);
		default:
			return ExportHelper.TryParseIntegerText(value, ref result);
		}
	}

	/// <summary>
	/// Throws ArgumentException for fixed bounds that are negative or out of order, for
	/// non-positive fixed steps, and for step units finer than the base unit, such as Days under
	/// Months. aaxq or aaye is cleared when a positive step uses a unit at or above aaxg in enum
	/// order.
	/// </summary>
	private static void ValidateAxis(ValueAxis axis)
	{
		if (!axis.aayi())
		{
			if (axis.aaya() < 0.0)
			{
				throw new ArgumentException(StringPool.Lookup(-188058872));
			}
			if (!axis.aayh() && axis.aaya() > axis.aaxw())
			{
				throw new ArgumentException(StringPool.Lookup(-188058628));
			}
		}
		if (!axis.aayh() && axis.aaxw() < 0.0)
		{
			throw new ArgumentException(StringPool.Lookup(-188058690));
		}
		if (axis.aaxu() > 0.0 && axis.aaxv() >= axis.aaxg())
		{
			axis.aaxq(false);
		}
		if (axis.aaxy() > 0.0 && axis.aaxz() >= axis.aaxg())
		{
			axis.aaye(false);
		}
		if (!axis.aayj())
		{
			if (axis.aaxu() <= 0.0)
			{
				throw new ArgumentException(StringPool.Lookup(-188059027));
			}
			if (axis.aaxg() == DateUnit.Months && axis.aaxv() == DateUnit.Days)
			{
				throw new ArgumentException(StringPool.Lookup(-188059095));
			}
			if (axis.aaxg() == DateUnit.Years && (axis.aaxv() == DateUnit.Days || axis.aaxv() == DateUnit.Months))
			{
				throw new ArgumentException(StringPool.Lookup(-188058890));
			}
		}
		if (!axis.aayk())
		{
			if (axis.aaxy() <= 0.0)
			{
				throw new ArgumentException(StringPool.Lookup(-188059002));
			}
			if (axis.aaxg() == DateUnit.Months && axis.aaxz() == DateUnit.Days)
			{
				throw new ArgumentException(StringPool.Lookup(-188058302));
			}
			if (axis.aaxg() == DateUnit.Years && (axis.aaxz() == DateUnit.Days || axis.aaxz() == DateUnit.Months))
			{
				throw new ArgumentException(StringPool.Lookup(-188058357));
			}
		}
		// When both steps are fixed, one aaxu step from serial 1 must not land before one aaxy
		// step.
		if (!axis.aayj() && !axis.aayk() && AxisGridPainter.AddUnits(axis.aaxg(), axis.aaxv(), (int)axis.aaxu(), 1, axis.bxru().aded()) < AxisGridPainter.AddUnits(axis.aaxg(), axis.aaxz(), (int)axis.aaxy(), 1, axis.bxru().aded()))
		{
			throw new ArgumentException(StringPool.Lookup(-188058149));
		}
	}
}
