/*
 * Works out value-axis scales and category or date-axis labels for a chart axis. The value-axis
 * path runs ApplyAxisRange, then FitTicksToLength, then GenerateTickValues2. Along that path the
 * axis's MajorValues list is cleared and refilled in place, with entry 0 as the top of the axis,
 * and the axis bounds and units are then set from its ends. ComputeAxisBounds walks rounded bounds
 * out from the data range and steps the unit up or down by the grid-line count. BuildAxisLabels
 * numbers categories, sets each point's X value and sets the axis range. When DetectNumericLabels
 * marks the categories all-numeric, it hands off to LayoutAxisLabels, which builds date ticks. The
 * remaining helpers classify category values, convert them to integers and validate date-axis
 * options.
 */
using System;
using System.Collections;
using System.Drawing;

internal sealed partial class AxisScaleHelper
{
#pragma warning disable CS1591
#pragma warning disable CS1572
#pragma warning disable CS1573

	/// <summary>
	/// Computes the rounded axis bounds for the given unit and adjusts the unit
	/// to the number of grid lines that fit between them.
	/// </summary>
	internal static void ComputeAxisBounds(Axis2 axis, double minVal, double maxVal, ref double minValue, int axiType, double max, double min, bool maxInitialized, bool minInitialized, bool spacingOption)
	{
		// minIndex and maxIndex start at the data range and are only replaced on a side that is
		// auto, either by walking in unit steps or by the fixed axis bound.
		double minIndex = minVal, maxIndex = maxVal;

		double temp;
		int exp;
		double tmpMax, tmpMin;
		// On a category axis of a decimal chart type, a zero lower or upper bound can still be
		// pushed out by the headroom check in the one-sided walks.
		bool isCatAxis = IsDecimalType(axis.GetContext().GetChartType()) && axis.IsCategoryAxis();
		IsTimeAxis(axis.GetContext());
		temp = minValue;
		// minValue is the current major unit here, not a data value; exp is counted from it once
		// and passed to every rounding of a step.
		exp = ExportHelper.CountSignificantDecimals(temp);
		// axiType 1 walks only the lower bound down from maxVal, and 2 walks only the upper bound
		// up from minVal. Any other value walks both bounds outward from zero.
		if (axiType == 1)
		{
			tmpMin = maxVal;
			if (!axis.IsMinAuto())
			{
				minIndex = axis.GetMinimum();
			}
			else
			{
				// The loop keeps the step it stood on before subtracting, so minIndex ends on the
				// step within one unit at or below minVal. With maxVal 0, minVal -23 and unit 10,
				// it visits 0, -10, -20 and -30, then stops at -40, which gives minIndex -30. With
				// minVal -20 it stops at -20.
				while (tmpMin >= minVal || minVal - tmpMin < minValue)
				{
					tmpMin = ExportHelper.RoundToSignificant(tmpMin, exp);
					minIndex = tmpMin;
					temp = minValue;
					tmpMin = ExportHelper.SubtractPrecise(tmpMin, temp);
				}

				temp = minValue;
				// With the spacing option or a time axis, a bound that sits a whole unit or more
				// below min is pulled back up one unit. This needs an initialized min and a
				// non-zero bound.
				if ((spacingOption || IsTimeAxis(axis.GetContext()))
					&& minIndex <= ExportHelper.SubtractPrecise(min, temp) && minIndex != 0 && minInitialized)
				{
					minIndex = ExportHelper.AddPrecise(minIndex, temp);
				}

				// If min lies within one unit of the bound and fills more than the fixed ratio of
				// the span to maxVal, one more unit is added below. For example, min -29, bound
				// -30 and maxVal 0 give a ratio of about 0.967, so the bound becomes -40.
				if (!(ExportHelper.SubtractPrecise(min, minIndex) > minValue)
					&& (min - maxVal) / (minIndex - maxVal) > 0.9523809523809523
					&& (minIndex != 0 || isCatAxis))
				{
					minIndex = ExportHelper.RoundToSignificant(minIndex - minValue, exp);
				}
			}
		}
		else if (axiType == 2)
		{
			tmpMax = minVal;
			if (!axis.IsMaxAuto())
			{
				maxIndex = axis.GetMaximum();
			}
			else
			{
				temp = minValue;
				// This mirrors the lower walk: stepping up from minVal, maxIndex ends on the step
				// within one unit at or above maxVal. For example, minVal 0, maxVal 47 and unit 10
				// give 50.
				while (tmpMax <= maxVal || tmpMax < maxVal + minValue)
				{
					tmpMax = ExportHelper.RoundToSignificant(tmpMax, exp);
					maxIndex = tmpMax;
					tmpMax = ExportHelper.AddPrecise(tmpMax, temp);
				}

				if ((spacingOption || IsTimeAxis(axis.GetContext()))
					&& maxIndex >= max + minValue && maxIndex != 0 && maxInitialized)
				{
					maxIndex = ExportHelper.SubtractPrecise(maxIndex, temp);
				}

				if (!(ExportHelper.SubtractPrecise(maxIndex, max) > minValue)
					&& (max - minVal) / (maxIndex - minVal) > 0.9523809523809523
					&& (maxIndex != 0 || isCatAxis))
				{
					// The headroom step upward works like the lower case. For example, max 48,
					// bound 50 and minVal 0 give a ratio of 0.96, so the bound becomes 60.
					maxIndex = ExportHelper.RoundToSignificant(maxIndex + minValue, exp);
				}
			}
		}
		else
		{
			// Both walks start from zero so that zero always falls on a step. Unlike the one-sided
			// branches, a zero bound never gets extra headroom here.
			double temp1 = 0.0;
			if (!axis.IsMinAuto())
			{
				minIndex = axis.GetMinimum();
			}
			else
			{
				temp = minValue;
				while (temp1 >= minVal || minVal - temp1 < minValue)
				{
					temp1 = ExportHelper.RoundToSignificant(temp1, exp);
					minIndex = temp1;
					temp1 = ExportHelper.SubtractPrecise(temp1, temp);
				}

				temp = minValue;
				if ((spacingOption || IsTimeAxis(axis.GetContext()))
					&& minIndex <= ExportHelper.SubtractPrecise(min, temp) && minIndex != 0 && minInitialized)
				{
					minIndex = ExportHelper.AddPrecise(minIndex, temp);
				}

				if (!(ExportHelper.SubtractPrecise(min, minIndex) > minValue)
					&& (min - maxVal) / (minIndex - maxVal) > 0.9523809523809523
					&& minIndex != 0)
				{
					minIndex = ExportHelper.RoundToSignificant(minIndex - minValue, exp);
				}
			}
			temp1 = 0.0;
			if (!axis.IsMaxAuto())
			{
				maxIndex = axis.GetMaximum();
			}
			else
			{
				temp = minValue;
				while (temp1 <= maxVal || temp1 < maxVal + minValue)
				{
					temp1 = ExportHelper.RoundToSignificant(temp1, exp);
					maxIndex = temp1;
					temp1 = ExportHelper.AddPrecise(temp1, temp);
				}

				if ((spacingOption || IsTimeAxis(axis.GetContext()))
					&& maxIndex >= max + minValue && maxIndex != 0 && maxInitialized)
				{
					maxIndex = ExportHelper.SubtractPrecise(maxIndex, temp);
				}

				if (!(ExportHelper.SubtractPrecise(maxIndex, max) > minValue)
					&& (max - minVal) / (maxIndex - minVal) > 0.9523809523809523
					&& maxIndex != 0)
				{
					maxIndex = ExportHelper.RoundToSignificant(maxIndex + minValue, exp);
				}
			}
		}
		double temp2 = minValue;
		int mjrUnit;
		// This is the count of unit-wide intervals between the rounded bounds. It decides whether
		// the unit is too fine.
		double noOfGridLines = (maxIndex - minIndex) / minValue;
		// The interval limit is 10 for decimal chart types and 11 otherwise. It rises to 13 on a
		// 3D chart, or to 12 when the bounds straddle zero.
		mjrUnit = IsDecimalType(axis.GetContext().GetChartType()) ? 10 : 11;
		if (axis.GetContext().IsThreeDimensional())
		{
			mjrUnit = 13;
		}
		else if (maxIndex > 0 && minIndex < 0)
		{
			mjrUnit = 12;
		}
		// Too many intervals make the unit coarser, and the method returns without the step-down
		// check below.
		if (noOfGridLines >= mjrUnit)
		{
			ScaleStepUp(ref minValue);
			return;
		}
		// Otherwise the unit is refined, but the original is restored if the span would then
		// exceed ten of the new units. For example, span 30 with unit 10 stepping down to 2 gives
		// 30 > 20, so the unit goes back to 10; stepping down to 5 keeps 5.
		ScaleStepDown(ref minValue);
		if (maxIndex - minIndex > 10 * minValue)
		{
			minValue = temp2;
		}
	}

	internal static void ApplyAxisRange(Axis2 axis, double max, double min, ChartType2 chartType, float axisLength, bool spacingOption, ChartSeries3 series, bool bOpMax, bool bOpMin, bool rect)
	{
		axis.GetContext();
		ArrayList ValuesArray = axis.MajorValues;
		if (axis.GetKind() == AxisKind2.Hidden)
		{
			return;
		}
		// With two or fewer major values, neither this method nor FitTicksToLength changes the
		// axis.
		if (ValuesArray.Count <= 2)
		{
			return;
		}
		int axiType;
		double maxIndex = max;
		bool isPercent;
		double minValue, maxValue;
		double minIndex = min;

		// A flat range at zero is widened to 0..1, and both open-end flags are cleared so later
		// steps treat the ends as fixed.
		if (max == min)
		{
			if (max == 0)
			{
				axis.SetMaximum(1);
				max = 1;
				maxIndex = 1;
				axis.SetMinimum(0);
				bOpMax = false;
				bOpMin = false;
			}
		}
		// Everything below runs only when both the spacing option and rect are set.
		if (spacingOption && rect)
		{
			isPercent = axis.IsPercent();
			if (isPercent)
			{
				if (max == 100 && bOpMax)
				{
					axis.SetMaximum(100);
				}
				if (min == -100 && bOpMin)
				{
					axis.SetMinimum(-100);
				}
			}
			axiType = 1;
			// maxValue is read from the last entry and minValue from the first. The axis maximum
			// is later set from entry 0, so the list runs from high to low, and
			// GenerateTickValues2 walks between these two ends.
			maxValue = (double)axis.MajorValues[axis.MajorValues.Count - 1];
			minValue = (double)axis.MajorValues[0];
			// With both ends open, a zero at either end makes the walk one-sided from zero. A zero
			// first entry wins because it is checked last. Only bOpMin gives type 1; every other
			// case gives type 2.
			if (bOpMax && bOpMin)
			{
				axiType = 3;
				if (maxValue == 0)
				{
					axiType = 2;
				}
				if (minValue == 0)
				{
					axiType = 1;
				}
			}
			else if (!bOpMax && bOpMin)
			{
				axiType = 1;
			}
			else
			{
				axiType = 2;
			}

			// ValuesArray and axis.MajorValues are the same list, so any ticks FitTicksToLength
			// regenerates are what the code below reads back.
			double minor = axis.GetMajorUnit();

			FitTicksToLength(ref minor, axis, series, axisLength, axiType, maxValue, minValue, maxIndex, minIndex, bOpMax, bOpMin, isPercent);

			// The list may have been rebuilt with a different count, so it is checked again before
			// the ends are read.
			if (ValuesArray.Count >= 2)
			{
				if (axis.IsLogarithmic())
				{
					// On a logarithmic axis the entries and the unit are exponents, and each is
					// raised with PowerOfTen before being stored as a bound or unit.
					axis.SetMaximum(ExportHelper.PowerOfTen((double)ValuesArray[0]));
					axis.SetMinimum(ExportHelper.PowerOfTen((double)ValuesArray[ValuesArray.Count - 1]));

					if (axis.IsMajorAuto())
					{
						axis.SetMajorUnit(ExportHelper.PowerOfTen(minor));
					}

					if (axis.IsMinorAuto())
					{
						axis.SetMinorUnit(axis.GetMajorUnit());
						return;
					}
				}
				else
				{
					// Entry 0 is the top of the axis and the last entry is the bottom. The minor
					// unit defaults to a fifth of the major unit.
					axis.SetMaximum((double)ValuesArray[0]);
					axis.SetMinimum((double)ValuesArray[ValuesArray.Count - 1]);
					axis.SetMajorUnit(minor);
					if (axis.IsMinorAuto())
					{
						axis.SetMinorUnit(axis.GetMajorUnit() / 5.0);
					}
				}
			}
		}
	}

	private static void FitTicksToLength(ref double unit, Axis2 axis,
		ChartSeries3 series, float axisLength, int axiType, double maxValue,
		double minValue, double maxinx, double mininx,
		bool bOpMax, bool bOpMin, bool isPercent)
	{
		ChartContext chartData = axis.GetContext();
		ArrayList ValuesArray = axis.MajorValues;
		if (axis.GetKind() == AxisKind2.Hidden)
		{
			return;
		}
		if (ValuesArray.Count <= 2)
		{
			return;
		}
		float tempmaxPix = 0.0f;
		tempmaxPix = axis.GetLabelStyle().GetFontHeight();
		// delpix is the pixel length of one tick interval, compared against the label font height.
		// For example, axis length 400 with 5 values gives 100 px, and with a 10 px font the ratio
		// is 10.
		float delpix = axisLength / (axis.MajorValues.Count - 1);

		// Room for more than nine font heights per interval refines the unit. This only happens on
		// a time axis or when at least one end is fixed.
		if (delpix / tempmaxPix > 9f)
		{
			if (IsTimeAxis(chartData) || !bOpMax || !bOpMin)
			{
				ScaleStepDown(ref unit);
				// If the finer unit would put more than eleven steps between the first and last
				// entries, the unit is stepped back up and the ticks are left as they were.
				if ((double)ValuesArray[0] - (double)ValuesArray[ValuesArray.Count - 1] > 11 * unit)
				{
					ScaleStepUp(ref unit);
					return;
				}
				double tmpMinor = unit;
				GenerateTickValues2(axis, axiType, tmpMinor, maxValue, minValue, ValuesArray, maxinx, mininx, bOpMax, bOpMin, isPercent);
				return;
			}
		}
		// Fewer than three font heights per interval coarsens the unit, rebuilds the ticks, and
		// recurses to measure again. This repeats until the spacing reaches three heights or two
		// or fewer values remain.
		if (delpix / tempmaxPix < 3f)
		{
			ScaleStepUp(ref unit);
			double tmpMinor = unit;
			GenerateTickValues2(axis, axiType, tmpMinor, maxValue, minValue, ValuesArray, maxinx, mininx, bOpMax, bOpMin, isPercent);
			FitTicksToLength(ref unit, axis, series, axisLength, axiType, maxValue, minValue, maxinx, mininx, bOpMax, bOpMin, isPercent);
		}
	}

	private static float MeasureLabelWidth(Axis2 axis, ChartSeries3 series, float axisLength)
	{
		series.GetChartType();
		double d;
		ChartContext chartData = axis.GetContext();
		int i;
		LabelStyle2 labelStyle = axis.GetLabelStyle();
		DataPoint2 firstPoint = series.GetPoints().GetAt(0);
		float num1;
		string fraction;
		string str = firstPoint?.GetNumberFormat();
		bool useSourceFormat;
		// The first point's source-format flag and number format are used for every label, not
		// each value's own point.
		bool bool1 = firstPoint != null && firstPoint.IsSourceFormat();
		useSourceFormat = false;
		if (labelStyle.IsSourceLinked())
		{
			if (firstPoint != null)
			{
				useSourceFormat = true;
			}
		}
		// The result is the smallest label width measured. With no major values the starting value
		// is returned unchanged.
		num1 = 2147483647f;
		for (i = 0; i < axis.MajorValues.Count; i++)
		{
			d = (double)axis.MajorValues[i];
			// Percent values are divided by 100 and formatted with the pooled format string in
			// place of the point's format.
			if (axis.IsPercent())
			{
				d /= 100;
				str = StringPool.Lookup(-187824775);
			}
			fraction = string.Empty;

			// Each value is scaled by the display-units power of ten before formatting, so labels
			// are measured as they will read.
			d *= Math.Pow(10.0, axis.GetDisplayUnits().GetPower());
			if (useSourceFormat)
			{
				fraction = CellRenderer.FormatValue(chartData.GetCondition(), d, str, bool1, chartData.IsDate1904());
			}
			else
			{
				fraction = AxisPainter.FormatLabelText(axis, d);
			}

			// Labels are measured rotated, using the label style's angle, and laid out inside the
			// chart's label area.
			Size localObject2 = new System.Drawing.Size(chartData.LabelAreaWidth, chartData.LabelAreaHeight);
			Size sizeOfString = TextMeasurer3.MeasureSizedRotated(axis.GetContext().GetCanvas(),
				fraction, labelStyle.GetRotation(), labelStyle.GetFont(), localObject2,
				TextAlignment2.Center, TextAlignment2.Center, chartData.GetWrapText());
			if (sizeOfString.Width < num1)
			{
				num1 = sizeOfString.Width;
			}
		}
		return num1;
	}

	private static void GenerateTickValues2(Axis2 axis, int axisType, double minor, double maxValue, double minValue, ArrayList majorValues, double maxinx, double mininx, bool bOpMax, bool bOpMin, bool isPercent)
	{
		double startIndex, endIndex;
		double majorVal;
		int majorLen;
		ChartContext chartData = axis.GetContext();
		IsTimeAxis(axis.GetContext());
		char symbol = Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
		// The caller's list is emptied and rebuilt, so anyone holding axis.MajorValues sees the
		// new ticks.
		majorValues.Clear();
		if (axisType == 1)
		{
			startIndex = minValue;
			majorLen = ExportHelper.CountSignificantDecimals(minor);
			// This steps down from the top entry and keeps stepping until it has passed the bottom
			// by a full unit. It uses the same stop rule as the walks in ComputeAxisBounds.
			for (; startIndex >= maxValue || maxValue - startIndex < minor; startIndex -= minor)
			{
				startIndex = ExportHelper.RoundToSignificant(startIndex, majorLen);
				// When the lower end is fixed, any step below the axis minimum is stored as the
				// minimum itself, so the list may end with repeats of that value.
				if (!bOpMin)
				{
					if (startIndex < axis.GetMinimum())
					{
						majorValues.Add(axis.GetMinimum());
						continue;
					}
				}
				majorValues.Add(startIndex);
			}
			// With an open lower end, the last tick is dropped when the data minimum fills too
			// little of the span to the tick one unit up. If the data minimum presses close to the
			// last tick, one more rounded tick is added below it.
			if (bOpMin && majorValues.Count > 0)
			{
				endIndex = Convert.ToDouble(majorValues[majorValues.Count - 1]);
				if (mininx - endIndex > minor && endIndex != 0)
				{
					endIndex += minor;
					if ((mininx - minValue) / (endIndex - minValue) <= 0.9523809523809523)
					{
						majorValues.RemoveAt(majorValues.Count - 1);
					}
				}
				else if ((mininx - minValue) / (endIndex - minValue) > 0.9523809523809523 && endIndex != 0)
				{
					startIndex = ExportHelper.RoundToSignificant(endIndex - minor, majorLen);
					majorValues.Add(startIndex);
				}
			}

		}
		else if (axisType == 2)
		{
			// Type 2 builds from the bottom entry upward, so the list is reversed at the end to
			// put the highest tick first.
			majorVal = maxValue;
			majorLen = ExportHelper.CountSignificantDecimals(minor);

			for (; majorVal <= minValue || majorVal < minValue + minor; majorVal += minor)
			{
				majorVal = ExportHelper.RoundToSignificant(majorVal, majorLen);

				// When the upper end is fixed, steps above the axis maximum are stored as that
				// maximum.
				if (!bOpMax && majorVal > axis.GetMaximum())
				{
					majorValues.Add(axis.GetMaximum());
				}
				else
					majorValues.Add(majorVal);
			}

			if (bOpMax)
			{
				// On an empty list, endIndex stays at int.MinValue, so the trim test fails and
				// only the ratio test can add a tick.
				endIndex = int.MinValue;
				if (majorValues.Count > 0)
				{
					endIndex = Convert.ToDouble(majorValues[majorValues.Count - 1]);
				}
				if (endIndex - maxinx > minor && endIndex != 0)
				{
					endIndex -= minor;
					if ((maxinx - maxValue) / (endIndex - maxValue) <= 0.9523809523809523)
					{
						majorValues.RemoveAt(majorValues.Count - 1);
					}
				}
				else if ((maxinx - maxValue) / (endIndex - maxValue) > 0.9523809523809523 && endIndex != 0)
				{
					majorVal = ExportHelper.RoundToSignificant(endIndex + minor, majorLen);
					majorValues.Add(majorVal);
				}
			}
			majorValues.Reverse();
		}
		else
		{
			// Two-sided walk: ticks from zero up past the top entry are added and reversed, then
			// negatives from -minor downward are appended. The result runs high to low and
			// contains zero exactly once.
			double i;
			i = 0;
			majorLen = ExportHelper.CountSignificantDecimals(minor);
			for (; i <= minValue || i - minValue < minor; i += minor)
			{
				i = ExportHelper.RoundToSignificant(i, majorLen);
				majorValues.Add(i);
			}
			// These are the same trim-or-extend rules as the one-sided branches. Here the ratio is
			// taken against the opposite data bound, and zero is not excluded.
			if (bOpMax)
			{
				endIndex = int.MinValue;
				if (majorValues.Count > 0)
				{
					endIndex = Convert.ToDouble(majorValues[majorValues.Count - 1]);
				}
				if (endIndex - maxinx > minor)
				{
					endIndex -= minor;
					if ((maxinx - mininx) / (endIndex - mininx) <= 0.9523809523809523)
					{
						majorValues.RemoveAt(majorValues.Count - 1);
					}
				}
				else if ((maxinx - mininx) / (endIndex - mininx) > 0.9523809523809523)
				{
					i = ExportHelper.RoundToSignificant(endIndex + minor, majorLen);
					majorValues.Add(i);
				}
			}
			majorValues.Reverse();
			i = 0.0 - minor;
			for (; i >= maxValue || maxValue - i < minor; i -= minor)
			{
				i = ExportHelper.RoundToSignificant(i, majorLen);

				majorValues.Add(i);
			}

			if (bOpMin && majorValues.Count > 0)
			{
				endIndex = Convert.ToDouble(majorValues[majorValues.Count - 1]);
				if (mininx - endIndex > minor)
				{
					endIndex += minor;
					if ((mininx - maxinx) / (endIndex - maxinx) <= 0.9523809523809523)
					{
						majorValues.RemoveAt(majorValues.Count - 1);
					}
				}
				else if ((mininx - maxinx) / (endIndex - maxinx) > 0.9523809523809523)
				{
					i = ExportHelper.RoundToSignificant(endIndex - minor, majorLen);
					majorValues.Add(i);
				}
			}

		}
		// For percent or time axes, an end tick lying a whole unit beyond the data is dropped.
		// This only happens while more than three ticks remain, so a short list keeps its ends.
		if (majorValues.Count >= 2)
		{
			if ((isPercent || IsTimeAxis(chartData))
				&& Convert.ToDouble(majorValues[0]) >= maxinx + minor
				&& Convert.ToDouble(majorValues[0]) != 0
				&& bOpMax)
			{
				if (majorValues.Count > 3)
				{
					majorValues.RemoveAt(0);
				}
			}
			if ((isPercent || IsTimeAxis(chartData))
				&& Convert.ToDouble(majorValues[majorValues.Count - 1]) <= mininx - minor
				&& Convert.ToDouble(majorValues[majorValues.Count - 1]) != 0
				&& bOpMin)
			{
				if (majorValues.Count > 3)
				{

					majorValues.RemoveAt(majorValues.Count - 1);
				}
			}
		}
	}

	/// <summary>
	/// Method which calculates and initialises the Axis Major, Minor to Default values.
	/// </summary>
	/// <param name="aq"></param>
	/// <param name="axis"></param>
	/// <param name="majorVals"></param>
	/// <param name="objectRectangle"></param>
	internal static void BuildAxisLabels(Canvas aq, Axis2 axis, ArrayList majorVals, Rectangle objectRectangle, ChartType2 chartType, SeriesCollection3 chartSeriesGroups, bool bSwitchAxexInverted)
	{
		ChartSeries3 objectSeries = default;
		// The caller's list is emptied first, so each branch below fills it from scratch.
		majorVals.Clear();
		SeriesCollection3 chartSGs;
		ArrayList tmpChartCats;
		int numOfMajLabs;
		double maxVal;
		int startVal;
		int i, j, lngthCategories;
		ChartContext objectChartData = axis.GetContext();
		// The label count is the largest point count over all series, and it caps how many
		// categories are shown.
		numOfMajLabs = GetMaxPointCount((IList)chartSeriesGroups.GetSeriesList());
		// A numeric chart type with no XY series skips categories entirely and lays the axis out
		// as a value axis over the stacked range.
		if (AxisScaleHelper.IsNumericDataType(chartType))
		{
			if (!axis.HasXYSeries)
			{
				axis.IsMaxAuto();
				axis.IsMinAuto();
				double tmpMinVal;
				bool bool1 = AxisScaleHelper.GetStackedRange((IList)chartSeriesGroups.GetSeriesList(), out tmpMinVal, out maxVal, axis);
				LayoutAxis(aq, axis, maxVal, tmpMinVal, bool1, majorVals, chartType, objectRectangle, true, chartSeriesGroups.GetItem(0));
				return;
			}
		}
		SeriesCollection3 chartSGs1 = new SeriesCollection3(objectChartData);
		chartSGs = new SeriesCollection3(objectChartData);
		maxVal = 0;
		// With XY series, scatter series only supply the range, and the largest value is rounded
		// up to set how far the labels run. All other series get category X values.
		if (axis.HasXYSeries)
		{
			foreach (ChartSeries3 localObject1 in chartSeriesGroups)
			{
				objectSeries = localObject1;
				if (objectSeries.GetChartType() == ChartType2.Scatter)
				{
					chartSGs1.Add(objectSeries);
					continue;
				}
				chartSGs.Add(objectSeries);
			}
			axis.IsMaxAuto();
			axis.IsMinAuto();
			double val2;
			double val3;
			AxisScaleHelper.GetStackedRange((IList)chartSGs1.GetSeriesList(), out val2, out val3, axis);
			maxVal = System.Math.Ceiling(val3);
		}
		else
		{
			chartSGs = chartSeriesGroups;
		}
		// DetectNumericLabels may switch the category type to all-numeric, and in that case the
		// date layout handles the axis instead.
		AxisScaleHelper.DetectNumericLabels(axis);
		if (axis.GetCategoryType() == AxisKind3.AllNumerics)
		{
			AxisScaleHelper.LayoutAxisLabels(aq, axis, objectRectangle, chartType, chartSGs, bSwitchAxexInverted);
			return;
		}
		tmpChartCats = new ArrayList();
		// Axis group 0 reads the primary categories; any other group reads the secondary ones.
		if ((int)axis.GetAxisGroup() == 0)
		{
			tmpChartCats = objectChartData.GetCategoryData().GetPrimaryCategories();
		}
		else
		{
			tmpChartCats = objectChartData.GetCategoryData().GetSecondaryCategories();
		}
		if (tmpChartCats.Count > 0)
		{
			// At most numOfMajLabs category values become labels, while every point gets a 1-based
			// X value from its position. For example, the third point gets 3.
			for (i = 0; i < tmpChartCats.Count && i < numOfMajLabs; i++)
			{
				StyleNode objVal = (StyleNode)tmpChartCats[i];
				majorVals.Add(objVal.GetValue());
			}
			for (j = 0; j < chartSGs.Count; j++)
			{
				objectSeries = chartSGs.GetItem(j);
				for (lngthCategories = 0; lngthCategories < objectSeries.GetPoints().Count; lngthCategories++)
				{
					objectSeries.GetPoints().GetAt(lngthCategories).SetXValue(lngthCategories + 1);
				}
			}
		}
		else if (chartType == ChartType2.ChartNoGrouping)
		{
			// With no categories on this chart type, labels are numbered 1 to the first series'
			// value count, and placeholder nodes are appended to the category list fetched above.
			for (int count = 1; count <= chartSGs[0].GetValues().Count; count++)
			{
				majorVals.Add(count);
				StyleNode objVal = new StyleNode(null, count);
				tmpChartCats.Add(objVal);
			}
		}
		else
		{

			for (startVal = 1; startVal <= numOfMajLabs; startVal++)
			{
				majorVals.Add(startVal);
				StyleNode objVal = new StyleNode(null, startVal);
				tmpChartCats.Add(objVal);
			}
			// For XY data the numbering continues up to the rounded scatter maximum. For example,
			// 4 points and a maximum of 6.2 give labels 1 to 7.
			if (axis.HasXYSeries)
			{
				for (int iend = numOfMajLabs + 1; iend <= maxVal; iend++)
				{
					majorVals.Add(iend);
					StyleNode objVal = new StyleNode(null, iend);
					tmpChartCats.Add(objVal);
				}
			}
			for (int countOfSGs2 = 0; countOfSGs2 < chartSGs.Count; countOfSGs2++)
			{
				objectSeries = chartSGs.GetItem(countOfSGs2);
				for (int counstOfPoints = 0; counstOfPoints < objectSeries.GetPoints().Count; counstOfPoints++)
				{
					objectSeries.GetPoints().GetAt(counstOfPoints).SetXValue(counstOfPoints + 1);
				}
			}
		}
		// The range always starts at 1 with a major unit of 1 and a minor unit of 0.5. With XY
		// data it ends at the larger of the label count and the scatter maximum.
		if (axis.HasXYSeries)
		{
			axis.SetMinimum(1.0);
			axis.SetMaximum((numOfMajLabs > maxVal) ? numOfMajLabs : maxVal);
		}
		else
		{
			axis.SetMinimum(1.0);
			axis.SetMaximum(numOfMajLabs);
		}
		axis.SetMajorUnit(1.0);
		axis.SetMinorUnit(axis.GetMajorUnit() / 2);
	}

	/// <summary>
	/// Marks the category type as numeric when all categories hold numeric values.
	/// </summary>
	/// <param name="axis"></param>
	private static void DetectNumericLabels(Axis2 axis)
	{
		// This only decides once: any category type already set is left as it is.
		if (axis.GetCategoryType() != AxisKind3.NotSet)
		{
			return;
		}
		ArrayList tmpChartCategories = default;
		ChartContext objectChartData = axis.GetContext();
		tmpChartCategories = new ArrayList();
		TypeCode typeObj;
		int i;
		StyleNode tmpVal, tmpOldVal;
		ArrayList[] arrayArray;
		bool isAllLong;
		if ((int)axis.GetAxisGroup() == 0)
		{
			tmpChartCategories = objectChartData.GetCategoryData().GetPrimaryCategories();
			arrayArray = objectChartData.GetCategoryData().GetPrimaryLevels();
		}
		else
		{
			tmpChartCategories = objectChartData.GetCategoryData().GetSecondaryCategories();
			arrayArray = objectChartData.GetCategoryData().GetSecondaryLevels();
		}
		// Multi-level categories are never marked numeric.
		if (arrayArray != null)
		{
			return;
		}
		if (tmpChartCategories.Count > 0)
		{
			tmpOldVal = (StyleNode)tmpChartCategories[0];
			// The first category must be locked and have a caption whose factory types its value
			// as Double. Only after that are the rest checked, from index 1 onward.
			if (tmpOldVal.GetLocked()
				&& AxisScaleHelper.ContainsLabelValue(objectChartData.GetCondition(), tmpOldVal.GetCaption(), tmpOldVal.GetValue()))
			{
				isAllLong = true;
				for (i = 1; i < tmpChartCategories.Count; i++)
				{
					tmpVal = (StyleNode)tmpChartCategories[i];
					// Read-only categories are skipped. Any other category must hold a Boolean,
					// Int32, Double or DateTime value. A null or empty value fails the check just
					// as a string does.
					if (!tmpVal.GetReadOnly())
					{
						bool bool1 = false;
						if (tmpVal.GetValue() == null)
						{
							bool1 = true;
						}
						if (tmpVal.GetValue() != null && tmpVal.GetValue().Equals(string.Empty))
						{
							bool1 = true;
						}
						if (!bool1)
						{
							bool isLongObject = false;
							typeObj = Type.GetTypeCode(tmpVal.GetValue().GetType());
							switch (typeObj)
							{
								case TypeCode.Boolean:
								case TypeCode.Int32:
								case TypeCode.Double:
								case TypeCode.DateTime:
									isLongObject = true;
									break;
							}

							if (isLongObject)
							{
								continue;
							}
							isAllLong = false;
							break;
						}
						isAllLong = false;
						break;
					}
				}
				// On failure the type stays NotSet, so a later call checks again.
				if (isAllLong)
				{
					axis.SetCategoryType(AxisKind3.AllNumerics);
				}
			}
		}
	}

	internal static bool HasNumericLabels(Axis2 axis)
	{
		// When a type is already set, the answer comes from it without rescanning.
		if (axis.GetCategoryType() != AxisKind3.NotSet)
		{
			return axis.GetCategoryType() == AxisKind3.AllNumerics;
		}
		ArrayList tmpChartCategories = default;
		ChartContext objectChartData = axis.GetContext();
		tmpChartCategories = new ArrayList();
		TypeCode typeObj;
		int i;
		StyleNode tmpVal, tmpOldVal;
		ArrayList[] arrayArray;
		bool isAllLong;
		bool bAllStrings;
		if ((int)axis.GetAxisGroup() == 0)
		{
			tmpChartCategories = objectChartData.GetCategoryData().GetPrimaryCategories();
			arrayArray = objectChartData.GetCategoryData().GetPrimaryLevels();
		}
		else
		{
			tmpChartCategories = objectChartData.GetCategoryData().GetSecondaryCategories();
			arrayArray = objectChartData.GetCategoryData().GetSecondaryLevels();
		}
		if (arrayArray != null)
		{
			return false;
		}
		if (tmpChartCategories.Count > 0)
		{
			tmpOldVal = (StyleNode)tmpChartCategories[0];
			if (tmpOldVal.GetLocked()
				&& AxisScaleHelper.ContainsLabelValue(objectChartData.GetCondition(), tmpOldVal.GetCaption(), tmpOldVal.GetValue()))
			{
				isAllLong = true;
				// bAllStrings stays true unless some category after the first is not read-only. A
				// true result needs at least one such category, all of them numeric. For example,
				// a locked numeric first entry followed only by read-only entries returns false
				// here, while DetectNumericLabels would mark that same list all-numeric.
				bAllStrings = true;
				for (i = 1; i < tmpChartCategories.Count; i++)
				{
					tmpVal = (StyleNode)tmpChartCategories[i];
					if (!tmpVal.GetReadOnly())
					{
						bool bool1 = false;
						if (tmpVal.GetValue() == null)
						{
							bool1 = true;
						}
						if (tmpVal.GetValue() != null && tmpVal.GetValue().Equals(string.Empty))
						{
							bool1 = true;
						}
						bAllStrings = false;
						if (!bool1)
						{
							bool isLongObject = false;
							typeObj = Type.GetTypeCode(tmpVal.GetValue().GetType());
							switch (typeObj)
							{
								case TypeCode.Boolean:
								case TypeCode.Int32:
								case TypeCode.Double:
								case TypeCode.DateTime:
									isLongObject = true;
									break;
							}

							if (isLongObject)
							{
								continue;
							}
							isAllLong = false;
							break;
						}
						isAllLong = false;
						break;
					}
				}
				if (isAllLong && !bAllStrings)
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool ContainsLabelValue(Condition d, string lastValueString, object lastValue)
	{
		// A value with no caption can never count as numeric.
		if (lastValueString == null)
		{
			return false;
		}
		// The caption builds a value factory, and the value counts as numeric only when the
		// condition types it as Double under that factory.
		IValueFactory dataType = d.CreateFactory(lastValueString, false);
		if (d.GetValueType(dataType, lastValue) == ValueType.Double)
		{
			return true;
		}
		return false;
	}

	private static bool UsesCategoryAxis(Axis2 axis)
	{
		// Text categories never use this path, and neither do multi-level ones.
		if (axis.GetCategoryType() == AxisKind3.AllTexts)
		{
			return false;
		}
		ChartContext objectChartData = axis.GetContext();
		ArrayList tmpChartCategories;
		ArrayList[] arrayArray;
		if ((int)axis.GetAxisGroup() == 0)
		{
			tmpChartCategories = objectChartData.GetCategoryData().GetPrimaryCategories();
			arrayArray = objectChartData.GetCategoryData().GetPrimaryLevels();
		}
		else
		{
			tmpChartCategories = objectChartData.GetCategoryData().GetSecondaryCategories();
			arrayArray = objectChartData.GetCategoryData().GetSecondaryLevels();
		}
		if (arrayArray != null)
		{
			return false;
		}
		// isAllLong is computed once and then read differently depending on whether a type is set.
		bool isAllLong = AxisScaleHelper.AllValuesNumeric(objectChartData, tmpChartCategories, axis.GetCategoryType());

		if (axis.GetCategoryType() == AxisKind3.NotSet)
		{// if not set check for all long
			if (isAllLong)
			{ // isAllLong : category is all long;
				return true;
			}
			return false;
		}
		else
		{
			// With a type already set, the answer is false only when categories exist and fail the
			// numeric check. An empty list counts as true.
			if (!isAllLong && tmpChartCategories.Count > 0)
			{
				return false;
			}
			return true;
		}
	}

	private static bool AllValuesNumeric(ChartContext objectChartData, ArrayList tmpChartCategories, AxisKind3 catType)
	{
		if (tmpChartCategories.Count > 0)
		{
			TypeCode typeObj;
			int i;
			StyleNode tmpVal, tmpOldVal;
			tmpOldVal = (StyleNode)tmpChartCategories[0];
			// The scan runs when the first category passes the locked caption check, or when the
			// type is already all-numeric. Unlike the other scans it starts at index 0, so the
			// first value's type is checked too.
			if (tmpOldVal.GetLocked() && AxisScaleHelper.ContainsLabelValue(objectChartData.GetCondition(), tmpOldVal.GetCaption(), tmpOldVal.GetValue()) || catType == AxisKind3.AllNumerics)
			{
				bool isAllLong = true;
				for (i = 0; i < tmpChartCategories.Count; i++)
				{
					tmpVal = (StyleNode)tmpChartCategories[i];
					if (!tmpVal.GetReadOnly())
					{
						// Values whose text equals the pooled string are skipped rather than
						// failing the scan.
						if (tmpVal.GetValue() != null && tmpVal.GetValue().ToString().Equals(StringPool.Lookup(-187720498)))
						{
							continue;
						}
						bool bool1 = false;
						if (tmpVal.GetValue() == null)
						{
							bool1 = true;
						}
						if (tmpVal.GetValue() != null && tmpVal.GetValue().Equals(string.Empty))
						{
							bool1 = true;
						}
						if (!bool1)
						{
							bool isLongObject = false;
							typeObj = Type.GetTypeCode(tmpVal.GetValue().GetType());
							switch (typeObj)
							{
								case TypeCode.Boolean:
								case TypeCode.Int32:
								case TypeCode.Double:
								case TypeCode.DateTime:
									isLongObject = true;
									break;
							}

							if (isLongObject)
							{
								continue;
							}
							isAllLong = false;
							break;
						}
						isAllLong = false;
						break;
					}
				}
				if (isAllLong)
				{
					return true;
				}
			}
		}
		return false;
	}

	private static bool IsDateFormatCode(ChartType2 chartType)
	{
		// Four ranges of chart-type values count: 6–11, 24–26, 31–33 and 53–55. Every other value
		// returns false.
		if ((int)chartType >= 6 && (int)chartType <= 11)
		{
			return true;
		}
		else if ((int)chartType >= 24 && (int)chartType <= 26)
		{
			return true;
		}
		else if (((int)chartType >= 31 && (int)chartType <= 33)
			|| ((int)chartType >= 53 && (int)chartType <= 55))
			return true;
		return false;
	}

	/// <summary>
	/// Builds the date axis values from the categories and calculates the minimum and maximum.
	/// </summary>
	/// <param name="aq"></param>
	/// <param name="axis"></param>
	/// <param name="objectRectangle"></param>
	/// <param name="chartSeriesGroups"></param>
	private static void LayoutAxisLabels(Canvas aq, Axis2 axis, Rectangle objectRectangle, ChartType2 chartType, SeriesCollection3 chartSeriesGroups, bool bSwitchAxexInverted)
	{
		ArrayList cats;
		ChartContext objectChartData = axis.GetContext();
		ArrayList tarrayList;
		int maxLblNum;
		bool categoryExists;
		ArrayList tmpArray;
		int k;
		int number, times;
		string str;
		int SeriescatCount;
		ArrayList majorValues = axis.MajorValues;
		cats = new ArrayList();
		if ((int)axis.GetAxisGroup() == 0)
		{
			cats = objectChartData.GetCategoryData().GetPrimaryCategories();
		}
		else
		{
			cats = objectChartData.GetCategoryData().GetSecondaryCategories();
		}
		maxLblNum = GetMaxPointCount((IList)chartSeriesGroups.GetSeriesList());
		// categoryExists is set when placeholder categories must be made up. That happens when
		// none exist, or when a value below fails to convert.
		categoryExists = false;
		if (cats.Count == 0)
		{
			categoryExists = true;
		}
		tmpArray = new ArrayList();
		StyleNode val;
		int indx;
		int count;
		bool isAllLongCat;
		DataPoint2 objSerData;
		ChartSeries3 objectSeries;
		ArrayList tempTitleInfo;
		if (cats.Count > 0)
		{
			// The fetched category list is trimmed to the largest point count, so extra categories
			// are ignored.
			if (maxLblNum < cats.Count)
			{
				cats.RemoveRange(maxLblNum, cats.Count - maxLblNum);
			}
			tarrayList = new ArrayList();
			// ArrayList.Clone is shallow, so the nodes in tarrayList are the same objects as in
			// cats. SetValue below changes both.
			tarrayList = (ArrayList)cats.Clone();
			isAllLongCat = true;
			for (k = 0; k < tarrayList.Count; k++)
			{
				if (!((StyleNode)tarrayList[k]).GetReadOnly())
				{
					isAllLongCat = false;
					break;
				}
			}
			// When every category is read-only, the categories get synthetic dates. These start at
			// 1 and advance one major unit per category.
			if (isAllLongCat)
			{
				count = 1;
				for (number = 0; number < tarrayList.Count; number++)
				{
					((StyleNode)tarrayList[number]).SetValue(count);
					count = AxisPainter.AddPeriods(axis.GetBaseUnitScale(), axis.GetMajorUnitScale(),
						(int)axis.GetMajorUnit(), count, objectChartData.IsDate1904());
				}
			}

			for (times = 0; times < tarrayList.Count; times++)
			{
				val = (StyleNode)tarrayList[times];
				if (AxisScaleHelper.TryConvertToInt(val.GetValue(), objectChartData.IsDate1904(), out indx))
				{
					tmpArray.Add(indx);
				}
				else if (!val.GetReadOnly())
				{
					// A convertible value is kept, and a read-only one that fails to convert is
					// skipped. A failing editable value discards everything and falls back to
					// made-up categories.
					categoryExists = true;
					tmpArray.Clear();
					cats.Clear();
					break;
				}
			}
		}
		// The fallback makes maxLblNum hidden categories numbered from 1, captioned with a pooled
		// string chosen by the base unit.
		if (categoryExists)
		{
			str = string.Empty;
			if (axis.GetBaseUnitScale() == DateUnit.Days)
			{
				str = StringPool.Lookup(-187944789);
			}
			else if (axis.GetBaseUnitScale() == DateUnit.Months)
			{
				str = StringPool.Lookup(-187824473);
			}
			else
			{
				str = StringPool.Lookup(-187825212);
			}
			for (SeriescatCount = 1; SeriescatCount <= maxLblNum; SeriescatCount++)
			{
				val = new StyleNode(null, SeriescatCount);
				val.SetVisible(false);
				val.SetCaption(str);
				cats.Add(val);
				tmpArray.Add(SeriescatCount);
			}
		}
		for (int seriesGroupCount = 0; seriesGroupCount < chartSeriesGroups.Count; seriesGroupCount++)
		{
			objectSeries = chartSeriesGroups.GetItem(seriesGroupCount);
			for (int indx1 = 0; indx1 < cats.Count; indx1++)
			{
				// Points missing at an index are skipped. A category that fails to convert gives
				// its point the X value -10000.
				objSerData = objectSeries.GetPoints().GetAt(indx1);
				if (objSerData != null)
				{
					int row;
					AxisScaleHelper.TryConvertToInt(((StyleNode)cats[indx1]).GetValue(), objectChartData.IsDate1904(), out row);
					objSerData.SetXValue((double)row);
				}
			}
		}
		tempTitleInfo = new ArrayList();
		tempTitleInfo.AddRange(tmpArray);
		// The converted values are sorted so the ends give the earliest and latest dates for auto
		// bounds.
		tempTitleInfo.Sort();

		// An auto maximum or minimum is set to the start of the base-unit period holding the
		// latest or earliest date.
		if (axis.IsMaxAuto() && tempTitleInfo.Count > 0)
		{
			axis.SetMaximum((double)AxisPainter.GetPeriodStart(axis.GetBaseUnitScale(),
				(int)tempTitleInfo[tempTitleInfo.Count - 1], objectChartData.IsDate1904()));
		}

		if (axis.IsMinAuto() && tempTitleInfo.Count > 0)
		{
			axis.SetMinimum((double)AxisPainter.GetPeriodStart(axis.GetBaseUnitScale(),
				(int)tempTitleInfo[0], objectChartData.IsDate1904()));
		}
		// An auto base unit is taken from the closest spacing between sorted dates; see
		// GetDateUnit.
		if (axis.IsBaseUnitAuto() && tempTitleInfo.Count > 0)
		{
			axis.SetBaseUnitScale(AxisScaleHelper.GetDateUnit(tempTitleInfo, objectChartData.IsDate1904()));
		}
		AxisScaleHelper.ApplyDateAxisScale(aq, axis, objectRectangle, chartType, bSwitchAxexInverted,
			categoryExists);
		int tmpMax, tmpMin;
		tmpMin = (int)axis.GetMinimum();
		tmpMax = (int)axis.GetMaximum();
		// For month or year base units, both bounds are moved to the start of their period so
		// ticks fall on period starts.
		if (axis.GetBaseUnitScale() != DateUnit.Days)
		{
			tmpMin = AxisGridPainter.StartOf(axis.GetBaseUnitScale(), tmpMin,
				objectChartData.IsDate1904());
			tmpMax = AxisGridPainter.StartOf(axis.GetBaseUnitScale(), tmpMax,
				objectChartData.IsDate1904());
		}
		int startIndx = tmpMin;
		majorValues.Clear();
		majorValues.Add(startIndx);
		// Ticks run from low to high, one major unit apart, through tmpMax inclusive, starting
		// from the minimum.
		startIndx = AxisPainter.AddPeriods(axis.GetBaseUnitScale(), axis.GetMajorUnitScale(),
			(int)axis.GetMajorUnit(), startIndx,
			objectChartData.IsDate1904());

		// When the plain sum would be 60 but the period step gives 61, 60 is used instead. The
		// same check is repeated on every step in the loop below.
		if (((tmpMin + axis.GetMajorUnit() == 60) && startIndx == 61))
			startIndx = 60;

		for (; startIndx <= tmpMax;)
		{
			majorValues.Add(startIndx);
			number = startIndx;
			startIndx = AxisPainter.AddPeriods(axis.GetBaseUnitScale(),
				axis.GetMajorUnitScale(), (int)axis.GetMajorUnit(),
				startIndx, objectChartData.IsDate1904());

			if (((number + axis.GetMajorUnit() == 60) && startIndx == 61))
				startIndx = 60;
		}
	}

	/// <summary>
	/// To Get the date group type.
	/// </summary>
	/// <param name="arrList">ArrayList containing the dates</param>
	/// <param name="isdate1904">Is dates1904 booelan</param>
	/// <returns>Returns the minimum datbe Group type.</returns>
	private static DateUnit GetDateUnit(IList arrList, bool isdate1904)
	{
		// A single date gives Days. An empty list skips the loop and gives Years.
		if (arrList.Count == 1)
			return DateUnit.Days;
		int j;
		// The result only gets finer: any gap under 28 days fixes Days, and Months is taken only
		// while the unit is still Years. For example, dates one month apart on the first of each
		// month give Months.
		DateUnit dateType = DateUnit.Years;
		DateTime tmpDate;
		int dayGroup = 28;
		for (j = 0; j < arrList.Count - 1; j++)
		{
			DateTime temp = AxisPainter.ToDateTime((double)(int)arrList[j], isdate1904);
			tmpDate = AxisPainter.ToDateTime((double)(int)arrList[j + 1], isdate1904);
			if (temp.AddDays(dayGroup) > tmpDate)
			{
				dateType = DateUnit.Days;
			}
			else if (temp.AddYears(1) > tmpDate && dateType == DateUnit.Years)
			{
				dateType = DateUnit.Months;
			}
		}
		return dateType;
	}

	/// <summary>
	/// Converts the object into an integer value.
	/// The method returns true when the conversion is successful
	/// and false whenever the conversion fails.
	/// </summary>
	/// <param name="a">The object which has to be converted</param>
	/// <param name="b">Whether the 1904 date system is used</param>
	/// <param name="objectOnSuccess">
	/// converted value when method returns true
	/// or
	/// -10000 when the object is null
	/// </param>
	/// <returns>bool value</returns>
	[Toggle(true)]
	internal static bool TryConvertToInt(object a, bool b, out int objectOnSuccess)
	{
		objectOnSuccess = -10000;
		if (a == null)
			return false;
		TypeCode typeObj = Type.GetTypeCode(a.GetType());
		switch (typeObj)
		{
			// Double values go through Convert.ToInt32, which rounds to the nearest integer with
			// ties to even, so 2.5 gives 2. Boolean true gives 1.
			case TypeCode.Boolean:
			case TypeCode.Int32:
			case TypeCode.Double:
				objectOnSuccess = Convert.ToInt32(a);
				return true;
			case TypeCode.Decimal:
				return ExportHelper.TryParseIntegerText(a, ref objectOnSuccess);
			case TypeCode.DateTime:
				DateTime val = (DateTime)a;
				objectOnSuccess = AxisPainter.ToSerialNumber(val, b);
				// A date counts as converted only when its serial number is positive.
				return objectOnSuccess > 0;
			case TypeCode.String:
				return ExportHelper.TryParseIntegerText(a, ref objectOnSuccess);
			default:
				return ExportHelper.TryParseIntegerText(a, ref objectOnSuccess);
		}
	}

	/// <summary>
	/// Checks the minimum, maximum and unit values of the axis and throws
	/// an exception when they are not valid.
	/// </summary>
	/// <param name="axis"></param>
	private static void ValidateAxisOptions(Axis2 axis)
	{
		// Fixed bounds must be non-negative, and a fixed minimum may not exceed a fixed maximum. A
		// violation throws ArgumentException with a pooled message.
		if (!axis.IsMinAuto())
		{
			if (axis.GetMinimum() < 0)
			{
				throw new System.ArgumentException(StringPool.Lookup(-188058872));
			}
			if (!axis.IsMaxAuto()
				&& axis.GetMinimum() > axis.GetMaximum())
			{
				throw new System.ArgumentException(StringPool.Lookup(-188058628));
			}
		}
		if (!axis.IsMaxAuto() && axis.GetMaximum() < 0)
		{
			throw new System.ArgumentException(StringPool.Lookup(-188058690));
		}
		// A positive unit whose scale is at least as coarse as the base scale turns off automatic
		// base-unit choice; for the minor unit it turns off auto scale.
		if (axis.GetMajorUnit() > 0)
		{
			if ((int)axis.GetMajorUnitScale() >= (int)axis.GetBaseUnitScale())
			{
				axis.SetBaseUnitAuto(false);
			}
		}
		if (axis.GetMinorUnit() > 0)
		{
			if ((int)axis.GetMinorUnitScale() >= (int)axis.GetBaseUnitScale())
			{
				axis.SetScaleAuto(false);
			}
		}
		// A fixed major unit must be positive and may not use a scale finer than the base unit.
		// For example, a Days unit on a Months base throws. The minor unit follows the same rules.
		if (axis.IsMajorAuto() == false)
		{
			if (axis.GetMajorUnit() <= 0)
			{
				throw new System.ArgumentException(StringPool.Lookup(-188059027));
			}
			if (axis.GetBaseUnitScale() == DateUnit.Months)
			{
				if (axis.GetMajorUnitScale() == DateUnit.Days)
					throw new System.ArgumentException(StringPool.Lookup(-188059095));
			}
			if (axis.GetBaseUnitScale() == DateUnit.Years)
			{
				if (axis.GetMajorUnitScale() == DateUnit.Days || axis.GetMajorUnitScale() == DateUnit.Months)
					throw new System.ArgumentException(StringPool.Lookup(-188058890));
			}
		}
		if (axis.IsMinorAuto() == false)
		{
			if (axis.GetMinorUnit() <= 0)
			{
				throw new System.ArgumentException(StringPool.Lookup(-188059002));
			}
			if (axis.GetBaseUnitScale() == DateUnit.Months)
			{
				if (axis.GetMinorUnitScale() == DateUnit.Days)
					throw new System.ArgumentException(StringPool.Lookup(-188058302));
			}
			if (axis.GetBaseUnitScale() == DateUnit.Years)
			{
				if (axis.GetMinorUnitScale() == DateUnit.Days || axis.GetMinorUnitScale() == DateUnit.Months)
					throw new System.ArgumentException(StringPool.Lookup(-188058357));
			}
		}
		// With both units fixed, each is stepped once from serial 1. The check throws when the
		// major step lands before the minor step, for example a major of one month with a minor of
		// two months.
		if (axis.IsMajorAuto() == false && axis.IsMinorAuto() == false
			&& AxisPainter.AddPeriods(axis.GetBaseUnitScale(), axis.GetMajorUnitScale(), (int)axis.GetMajorUnit(), 1, axis.GetContext().IsDate1904())
			< AxisPainter.AddPeriods(axis.GetBaseUnitScale(), axis.GetMinorUnitScale(), (int)axis.GetMinorUnit(), 1, axis.GetContext().IsDate1904()))
		{
			throw new System.ArgumentException(StringPool.Lookup(-188058149));
		}
	}
}
