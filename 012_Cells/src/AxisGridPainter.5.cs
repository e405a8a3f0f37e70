/*
 * Measures the category-axis tick labels of a chart and returns the largest label width and
 * height, adjusting the axis label step (read with aayd, written with aaww), the text angle
 * (cbvi/cbvj) and the share of the plot given to labels until the labels fit. It works on a copy
 * of the axis values and picks each label's number format from data points or from the series. It
 * then runs one of four measuring paths, chosen by style.cbvp() and the angle: an iterative
 * fitting loop, an iterative loop for 0 and ±90 degrees, a character-stack layout for angle 255,
 * and a single pass for other angles. Per-label sizes, maximum sizes, level-group totals and edge
 * overhangs are written back onto the axis, and the style's angle and extra offset are changed as
 * side effects.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct AxisGridPainter
{
	/// <summary>
	/// Returns (maxWidth, maxHeight) for the labels of one axis. It returns a zero size early when
	/// axis.aaxp() is false, when aayb() is kind 3, or when the scaled plot rectangle is empty.
	/// Otherwise it writes bxrm, sometimes bxrs, and aaux, aauy, aauv, aauw, aauz and aava on the
	/// axis, and may change the label step and the style angle.
	/// </summary>
	internal static Size MeasureLabels(Canvas canvas, ValueAxis axis, Rectangle plotRect, Rectangle chartRect, int gridIndex, bool isVertical, Series series)
	{
		// Rectangle is a struct, so the scaling below changes only this local copy and never the
		// caller's plotRect.
		Rectangle rectangle = new Rectangle(plotRect.X, plotRect.Y, plotRect.Width, plotRect.Height);
		// When the area factor adff() is above 1, the width and X are divided by it and the height
		// is left alone. For example, a width of 800 and X of 100 with a factor of 2 become 400
		// and 50.
		if (axis.bxru().adff() > 1f)
		{
			rectangle.Width = (int)((float)rectangle.Width / axis.bxru().adff());
			rectangle.X = (int)((float)rectangle.X / axis.bxru().adff());
		}
		// The empty-rectangle test uses the scaled rectangle, so a factor that shrinks the width
		// to 0 also ends measuring here.
		if (!axis.aaxp() || axis.aayb() == (AxisKind2)3 || ExportHelper.IsEmptyRect(rectangle))
		{
			return new Size(0, 0);
		}
		bool isDateAxis = false;
		// A date axis (kind 2) turns aaxl off and resets the label step to 1 on the axis itself.
		// The value transform below is then skipped, and later passes start from a step of 1.
		if (axis.aaxh() == (AxisKind3)2)
		{
			isDateAxis = true;
			axis.aaxl(false);
			axis.aaww(1);
		}
		// ArrayList.Clone is a shallow copy, so replacing elements in the loop below leaves the
		// axis list aaur as it is.
		ArrayList values = (ArrayList)axis.aaur.Clone();
		if (axis.aaxl())
		{
			for (int i = 0; i < values.Count; i++)
			{
				// Each value is passed through the double overload of aaxp, and the result
				// replaces the value in the copy used for the rest of the method.
				values[i] = axis.aaxp(Convert.ToDouble(values[i]));
			}
		}
		// One size slot per value. Paths that measure only every aayd-th label leave the skipped
		// entries as empty sizes.
		axis.bxrm = new Size[values.Count];
		ChartArea area = axis.bxru();
		bool areaFlag = area.adei();
		bool useSourceFormat = false;
		ArrayList dataPoints;
		ArrayList[] levelGroups;
		// aaxf() of 0 takes the first set of data points, level groups and source-format flag from
		// addj(); any other value takes the second set.
		if ((int)axis.aaxf() == 0)
		{
			dataPoints = area.addj().aeyn();
			levelGroups = area.addj().aeyp();
			useSourceFormat = area.addj().aeyh;
		}
		else
		{
			dataPoints = area.addj().aeyo();
			levelGroups = area.addj().aeyr();
			useSourceFormat = area.addj().aeyi;
		}
		// hasLevels later blocks the switch to 45 degrees, and it sends level-group text to a
		// separate measuring step near the end.
		bool hasLevels = levelGroups != null && levelGroups.Length != 0;
		int gridStep = GridStep(axis, gridIndex);
		TextStyle3 style = axis.bxrz();
		// Reference divisor for the style's extra offset, computed as sample width * cbvh() / 300.
		// For example, a sample width of 12 and cbvh() of 150 give 6.
		int baseDpi = 300;
		// The format and linked flag of the series' first element are used only when series.kpr()
		// is true and axis.aavg is false.
		string seriesFormat = series.knl()[0].bnrt();
		bool seriesLinked = series.knl()[0].bnru();
		string pointFormat = string.Empty;
		bool pointLinked = false;
		bool useNumberFormat = false;
		// For chart types 60 and 12, only style.cbvg() turns on number formatting. Other types
		// also need at least one data point, and any level groups with data points turn it on even
		// without cbvg().
		if (series.kpb() == (ChartType2)60 || series.kpb() == (ChartType2)12)
		{
			if (style.cbvg())
			{
				useNumberFormat = true;
			}
		}
		else
		{
			if (style.cbvg() && dataPoints.Count > 0)
			{
				useNumberFormat = true;
			}
			if (levelGroups != null && levelGroups.Length != 0 && dataPoints.Count > 0)
			{
				useNumberFormat = true;
			}
		}
		SizeF layoutSize = new SizeF(0f, 0f);
		int categoryCount = 0;
		int itemCount = values.Count;
		int nonEmptyCount = 0;
		// For chart type 73 the label count comes from the series' value frequencies rather than
		// from the axis values.
		if (axis.bxru().addw() == (ChartType2)73)
		{
			BoxPlotDrawer.BuildValueFrequencies(series, out ArrayList frequencyValues, out ArrayList frequencyCounts);
			itemCount = frequencyValues.Count;
			for (int j = 0; j < frequencyValues.Count; j++)
			{
				if (frequencyValues[j] is string && string.IsNullOrEmpty((string)frequencyValues[j]))
				{
					itemCount--;
				}
			}
			nonEmptyCount = itemCount;
			// Empty strings are counted out, and the count used is half the total when fewer than
			// half are non-empty, else the full total. For example, with 10 frequency values and 3
			// empty, 7 is at least 5, so the count is 10; with 7 empty, 3 is below 5, so the count
			// is 5.
			itemCount = ((itemCount < frequencyValues.Count / 2) ? (frequencyValues.Count / 2) : frequencyValues.Count);
		}
		else
		{
			for (int k = 0; k < values.Count; k++)
			{
				if (values[k] is string && string.IsNullOrEmpty((string)values[k]))
				{
					itemCount--;
				}
			}
			nonEmptyCount = itemCount;
			// Same rule over the axis values. Integer division rounds down, so with 9 values the
			// threshold is 4.
			itemCount = ((itemCount < values.Count / 2) ? (values.Count / 2) : values.Count);
		}
		if (!isDateAxis)
		{
			// When aaxb() or the area's addc() is set, labels sit between ticks: one category per
			// item, or exactly 1 when only one value is non-empty. Otherwise there is one category
			// fewer than items, never below 1.
			if (axis.aaxb() || area.addc())
			{
				categoryCount = itemCount;
				if (nonEmptyCount == 1)
				{
					categoryCount = nonEmptyCount;
				}
			}
			else
			{
				categoryCount = itemCount - 1;
				if (categoryCount <= 0)
				{
					categoryCount = 1;
				}
			}
		}
		else
		{
			// Date axes always use the full item count as the category count.
			categoryCount = itemCount;
		}
		// When there is less than one pixel per category, each step change jumps by 10, and by 100
		// when there is under 0.1 pixel. For example, a height of 200 over 500 categories gives
		// 0.4 px and a step of 10; over 5000 categories it gives 0.04 px and a step of 100. Series
		// with kpr() set keep a step of 1.
		int stepIncrement = 1;
		if (!series.kpr())
		{
			if (isVertical)
			{
				if ((float)rectangle.Height / (float)categoryCount < 1f)
				{
					float scaled = (float)rectangle.Height / (float)categoryCount * 10f;
					stepIncrement *= 10;
					if (scaled < 1f)
					{
						stepIncrement *= 10;
					}
				}
			}
			else if ((float)rectangle.Width / (float)categoryCount < 1f)
			{
				float scaled = (float)rectangle.Width / (float)categoryCount * 10f;
				stepIncrement *= 10;
				if (scaled < 1f)
				{
					stepIncrement *= 10;
				}
			}
		}
		bool outsidePlot = false;
		// Labels may use the chart area outside the plot only when addl().bebw() is false and
		// addn() is true.
		if (!area.addl().bebw() && area.addn())
		{
			outsidePlot = true;
		}
		float maxLineWidth = 0f;
		// maxLineWidth is the widest single line of any label, used by the vertical fitting checks
		// below. Chart type 6 skips measuring and uses 45% of the plot width instead.
		if (series.knr() == (ChartType2)6)
		{
			maxLineWidth = (float)rectangle.Width * 0.45f;
		}
		else
		{
			for (int l = 0; l < values.Count; l++)
			{
				string label = string.Empty;
				if (useNumberFormat)
				{
					// Data points are matched to labels by index. Labels past the end of the data
					// points get an empty format and are not linked.
					pointFormat = ((l < dataPoints.Count) ? ((DataPoint)dataPoints[l]).bcce() : string.Empty);
					pointLinked = (l < dataPoints.Count && ((DataPoint)dataPoints[l]).bccd());
					if (series.kpr() && !axis.aavg)
					{
						// The value is scaled by 10 to the power bonx() before formatting with the
						// series format. For example, 2.5 with bonx() of 3 is formatted as 2500.
						label = CellRenderer3.FormatValue(area.adex(), Convert.ToDouble(values[l]) * Math.Pow(10.0, axis.bxsb().bonx()), seriesFormat, seriesLinked, area.aded());
					}
					else
					{
						label = CellRenderer3.FormatValue(area.adex(), values[l], pointFormat, pointLinked, area.aded());
					}
				}
				else
				{
					label = FormatCellText(axis, values[l]);
				}
				// The last argument is the inverse of the area flag adei(), passed to the
				// longest-line measurement.
				float lineWidth = TextLayoutHelper.MeasureLongestLine(canvas, area.rno(), label, style.GetFont(), !areaFlag);
				if (lineWidth > maxLineWidth)
				{
					maxLineWidth = lineWidth;
				}
			}
		}
		int maxWidth = 0;
		int maxHeight = 0;
		int leadingOverflow = 0;
		int trailingOverflow = 0;
		// Slack used when deciding whether horizontal labels crowd their slot. It is divided by 3
		// with integer division each time the step grows, so it goes 5, 1, 0.
		int widthTolerance = 5;
		bool wrapsTooTall = false;
		// First path, taken when style.cbvp() is true. It loops, re-measuring after each change of
		// step, size ratio or angle, until a break condition is met.
		if (style.cbvp())
		{
			// sizeRatio is the share of the plot's cross dimension given to labels. Changes below
			// multiply it by 4/5 or set it to 0.25, and ratioReduced marks the 0.25 case so it can
			// be restored to 0.55.
			float sizeRatio = 0.55f;
			bool ratioReduced = false;
			// lastWidth, lastHeight and lastExtent remember the sizes seen when the step was last
			// raised. The step is raised again only if a new pass gives different sizes, so a pass
			// whose sizes do not change falls through to the step-reduction trial.
			int lastWidth = 0;
			int lastHeight = 0;
			float lastExtent = 0f;
			bool stepReduced = false;
			bool skipSwap = false;
			// Reference text sizes from a pooled sample string. They serve as minimum slot sizes
			// and as the base for the extra offset.
			Size sampleSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187829861), style.GetFont());
			SizeF unboundedSample = TextLayoutHelper.MeasureTextUnbounded(canvas, StringPool.Lookup(-187829861), style.GetFont());
			int pass = 0;
			// Per-label caches filled on pass 0 and reused afterwards: column 0 holds the longest
			// line width, column 1 the unbounded width. measuredSizes and labelTexts hold the
			// plain size and the formatted text.
			float[,] lineMetrics = new float[values.Count, 2];
			Size[] measuredSizes = new Size[values.Count];
			string[] labelTexts = new string[values.Count];
			// pass is incremented only after a full label loop. A continue taken before that loop
			// re-runs the setup with the new step while the caches stay unfilled.
			while (true)
			{
				maxWidth = 0;
				maxHeight = 0;
				leadingOverflow = 0;
				trailingOverflow = 0;
				float slotExtent = 0f;
				if (series.kpr())
				{
					// Series with kpr() set spread labels over count minus 1 gaps, at least 1, and
					// add the rounded-up padding of a pooled text. For example, a width of 600
					// with 7 values gives 100 plus padding per slot.
					int slotCount = values.Count - 1;
					if (slotCount <= 0)
					{
						slotCount = 1;
					}
					SizeF paddingSize = TextLayoutHelper.MeasureTextPadding(canvas, StringPool.Lookup(-187771430), style.GetFont());
					if (isVertical)
					{
						layoutSize.Height = (float)rectangle.Height / (float)slotCount;
						layoutSize.Width = (float)rectangle.Width * sizeRatio;
						layoutSize.Height = layoutSize.Height + (float)ExportHelper.CeilingToInt((double)paddingSize.Height);
						slotExtent = layoutSize.Height;
					}
					else
					{
						layoutSize.Width = (float)rectangle.Width / (float)slotCount;
						layoutSize.Height = (float)rectangle.Height * sizeRatio;
						layoutSize.Width = layoutSize.Width + (float)ExportHelper.CeilingToInt((double)paddingSize.Width);
						slotExtent = layoutSize.Width;
					}
				}
				else if (isVertical)
				{
					// The slot spans categoryCount divisions of the plot, multiplied by the larger
					// of gridStep and the current step. For example, a height of 400, 20
					// categories and a step of 2 give 40.
					if (gridStep > axis.aayd())
					{
						layoutSize.Height = (float)rectangle.Height / (float)categoryCount * (float)gridStep;
					}
					else
					{
						layoutSize.Height = (float)rectangle.Height / (float)categoryCount * (float)axis.aayd();
					}
					layoutSize.Width = (float)rectangle.Width * sizeRatio;
					if (outsidePlot)
					{
						// With aauu of 2, the label box widens into the space right of the plot
						// when the widest line fits there. With aauu of 1, it widens into the
						// space left of the plot when the widest line fits and the slot is taller
						// than 1.5 font heights. Both cases are capped at half the chart width.
						if (axis.aauu == 2)
						{
							if (maxLineWidth < (float)(chartRect.Right - rectangle.Right))
							{
								layoutSize.Width = (float)(chartRect.Right - rectangle.Right);
							}
						}
						else if (axis.aauu == 1 && maxLineWidth < (float)rectangle.X - (float)chartRect.X && layoutSize.Height > 1.5 * (double)style.GetFont().Height)
						{
							layoutSize.Width = (float)rectangle.X - (float)chartRect.X;
						}
						if (layoutSize.Width > chartRect.Width * 0.5f)
						{
							layoutSize.Width = chartRect.Width * 0.5f;
						}
					}
					if (axis.aaye())
					{
						// When auto-stepping (aaye) is on, a slot smaller than the sample text
						// raises the step by stepIncrement and restarts. The height is compared at
						// 0 degrees and the sample width at ±90 degrees, and raising stops once
						// the step reaches the category count.
						if (Math.Abs(style.cbvi()) == 0 && axis.aayd() < categoryCount)
						{
							if (layoutSize.Height < sampleSize.Height)
							{
								axis.aaww(axis.aayd() + stepIncrement);
								continue;
							}
						}
						else if (Math.Abs(style.cbvi()) == 90 && layoutSize.Height < sampleSize.Width && axis.aayd() < categoryCount)
						{
							axis.aaww(axis.aayd() + stepIncrement);
							continue;
						}
					}
					slotExtent = layoutSize.Height;
				}
				else
				{
					if (gridStep > axis.aayd())
					{
						layoutSize.Width = (float)rectangle.Width / (float)categoryCount * (float)gridStep;
					}
					else
					{
						layoutSize.Width = (float)rectangle.Width / (float)categoryCount * (float)axis.aayd();
					}
					// The horizontal case mirrors the vertical one: the slot width comes from the
					// categories and step, and the height from sizeRatio.
					layoutSize.Height = (float)rectangle.Height * sizeRatio;
					if (outsidePlot)
					{
						if (axis.aauu == 2)
						{
							// With aauu of 2 the label height grows to the gap above the plot;
							// with aauu of 1 it grows to the gap below. Both are capped at half
							// the chart height.
							if (layoutSize.Height < (float)rectangle.Top - (float)chartRect.Top)
							{
								layoutSize.Height = (float)rectangle.Top - (float)chartRect.Top;
							}
						}
						else if (axis.aauu == 1 && layoutSize.Height < (float)(chartRect.Bottom - rectangle.Bottom))
						{
							layoutSize.Height = (float)(chartRect.Bottom - rectangle.Bottom);
						}
						if (layoutSize.Height > chartRect.Height * 0.5f)
						{
							layoutSize.Height = chartRect.Height * 0.5f;
						}
					}
					if (axis.aaye())
					{
						if (Math.Abs(style.cbvi()) == 0)
						{
							if (layoutSize.Width < (float)sampleSize.Width)
							{
								axis.aaww(axis.aayd() + stepIncrement);
								continue;
							}
						}
						else if (Math.Abs(style.cbvi()) == 90 && ((!areaFlag && layoutSize.Width < unboundedSample.Height - 2f) || (areaFlag && layoutSize.Width < unboundedSample.Height)))
						{
							axis.aaww(axis.aayd() + stepIncrement);
							if (!hasLevels)
							{
								style.cbvj(45);
							}
							continue;
						}
					}
					slotExtent = layoutSize.Width;
				}
				// Default slot for overflow checks is plot width per value. At 45 degrees it is
				// recomputed per category along the axis direction.
				float slotSize = (float)rectangle.Width / (float)values.Count;
				if (style.cbvi() == 45)
				{
					if (series.kpr())
					{
						int slotCount = values.Count - 1;
						if (slotCount <= 0)
						{
							slotCount = 1;
						}
						if (isVertical)
						{
							slotSize = (float)rectangle.Height / (float)slotCount;
						}
						else
						{
							slotSize = (float)rectangle.Width / (float)slotCount;
						}
					}
					else if (isVertical)
					{
						slotSize = (float)rectangle.Height / (float)categoryCount;
					}
					else
					{
						slotSize = (float)rectangle.Width / (float)categoryCount;
					}
				}
				float longestLine = 0f;
				float widestUnbounded = 0f;
				for (int i = 0; i < values.Count; i++)
				{
					int reverseIndex = values.Count - 1 - i;
					// At 45 degrees each label's box runs from its own position to the far end of
					// the axis: extent - index * slot - slot / 2, with the index counted from
					// either end depending on aaxo() and the angle sign. For example, a width of
					// 600, slot 60 and index 2 give 450. The box is never smaller than the
					// sizeRatio share.
					if (style.cbvi() == 45)
					{
						if (isVertical)
						{
							if (axis.aaxo())
							{
								if (style.cbvi() > 0)
								{
									if (!outsidePlot)
									{
										layoutSize.Width = (float)rectangle.Width * sizeRatio;
									}
									layoutSize.Height = (float)rectangle.Height - (float)i * slotSize - slotSize / 2f;
								}
								else
								{
									if (!outsidePlot)
									{
										layoutSize.Width = (float)rectangle.Width * sizeRatio;
									}
									layoutSize.Height = (float)rectangle.Height - (float)reverseIndex * slotSize - slotSize / 2f;
								}
							}
							else if (style.cbvi() > 0)
							{
								if (!outsidePlot)
								{
									layoutSize.Width = (float)rectangle.Width * sizeRatio;
								}
								layoutSize.Height = (float)rectangle.Height - (float)reverseIndex * slotSize - slotSize / 2f;
							}
							else
							{
								if (!outsidePlot)
								{
									layoutSize.Width = (float)rectangle.Width * sizeRatio;
								}
								layoutSize.Height = (float)rectangle.Height - (float)i * slotSize - slotSize / 2f;
							}
						}
						else if (axis.aaxo())
						{
							if (style.cbvi() > 0)
							{
								layoutSize.Width = (float)rectangle.Width - (float)i * slotSize - slotSize / 2f;
								if (!outsidePlot)
								{
									layoutSize.Height = (float)rectangle.Height * sizeRatio;
								}
							}
							else
							{
								layoutSize.Width = (float)rectangle.Width - (float)reverseIndex * slotSize - slotSize / 2f;
								if (!outsidePlot)
								{
									layoutSize.Height = (float)rectangle.Height * sizeRatio;
								}
							}
						}
						else if (style.cbvi() > 0)
						{
							layoutSize.Width = (float)rectangle.Width - (float)reverseIndex * slotSize - slotSize / 2f;
							if (!outsidePlot)
							{
								layoutSize.Height = (float)rectangle.Height * sizeRatio;
							}
						}
						else
						{
							layoutSize.Width = (float)rectangle.Width - (float)i * slotSize - slotSize / 2f;
							if (!outsidePlot)
							{
								layoutSize.Height = (float)rectangle.Height * sizeRatio;
							}
						}
						if (layoutSize.Width < (float)rectangle.Width * sizeRatio)
						{
							layoutSize.Width = (float)rectangle.Width * sizeRatio;
						}
						if (layoutSize.Height < (float)rectangle.Height * sizeRatio)
						{
							layoutSize.Height = (float)rectangle.Height * sizeRatio;
						}
					}
					// Only the first label on the first pass sets the style's extra offset, scaled
					// from the sample width by cbvh() and baseDpi.
					if (i == 0 && pass <= 0)
					{
						style.SetExtraOffset((float)sampleSize.Width * (float)style.cbvh() / (float)baseDpi);
					}
					string label;
					// A label is formatted once and reused on later passes, so a pass after a step
					// or angle change does not re-run number formatting.
					if (pass <= 0 || labelTexts[i] == null)
					{
						label = string.Empty;
						if (useNumberFormat)
						{
							pointFormat = ((i < dataPoints.Count) ? ((DataPoint)dataPoints[i]).bcce() : string.Empty);
							pointLinked = (i < dataPoints.Count && ((DataPoint)dataPoints[i]).bccd());
							if (series.kpr() && !axis.aavg)
							{
								label = CellRenderer3.FormatValue(area.adex(), Convert.ToDouble(values[i]) * Math.Pow(10.0, axis.bxsb().bonx()), seriesFormat, seriesLinked, area.aded());
							}
							else
							{
								label = CellRenderer3.FormatValue(area.adex(), values[i], pointFormat, pointLinked, area.aded());
							}
						}
						else
						{
							label = FormatCellText(axis, values[i]);
						}
						labelTexts[i] = label;
					}
					else
					{
						label = labelTexts[i];
					}
					float lineWidth;
					float unboundedWidth;
					if (pass <= 0)
					{
						lineWidth = TextLayoutHelper.MeasureLongestLine(canvas, area.rno(), label, style.GetFont(), !areaFlag);
						SizeF unboundedSize = TextLayoutHelper.MeasureTextUnbounded(canvas, label, style.GetFont());
						unboundedWidth = unboundedSize.Width;
						lineMetrics[i, 0] = lineWidth;
						lineMetrics[i, 1] = unboundedWidth;
					}
					else
					{
						lineWidth = lineMetrics[i, 0];
						unboundedWidth = lineMetrics[i, 1];
					}
					if (lineWidth > longestLine)
					{
						longestLine = lineWidth;
					}
					if (unboundedWidth > widestUnbounded)
					{
						widestUnbounded = unboundedWidth;
					}
					Size labelSize = Size.Empty;
					// Bounded measuring, which wraps inside layoutSize and honours the angle, is
					// used when source formatting is on, the angle is not zero, or cbvf() returns
					// a non-empty string. Otherwise the plain single-line size is measured once
					// and cached.
					if (useSourceFormat || style.cbvi() != 0 || axis.bxrz().cbvf() != string.Empty)
					{
						labelSize = TextLayoutHelper.MeasureTextBoundsF(canvas, label, style.cbvi(), style.GetFont(), layoutSize, (TextAlignment2)1, (TextAlignment2)1, style.cbvs(), area.rno());
					}
					else if (pass <= 0)
					{
						labelSize = TextLayoutHelper.MeasureTextSize(canvas, label, style.GetFont());
						measuredSizes[i] = labelSize;
					}
					else
					{
						labelSize = measuredSizes[i];
					}
					axis.bxrm[i] = labelSize;
					// At 0 degrees a height between 1.5 and 3 font heights means the text wrapped
					// to about two lines. On a horizontal axis, the unwrapped size replaces it
					// when that fits within the rounded-up box width and is not narrower than the
					// wrapped result.
					float lineRatio = (float)labelSize.Height / (float)style.GetFont().Height;
					if (style.cbvi() == 0)
					{
						if (lineRatio > 1.5f && lineRatio < 3f && !isVertical)
						{
							SizeF singleLineSize = TextLayoutHelper.MeasureTextUnbounded(canvas, label, style.GetFont());
							if (singleLineSize.Width <= (float)ExportHelper.CeilingToInt((double)layoutSize.Width) && singleLineSize.Width >= (float)labelSize.Width)
							{
								labelSize.Width = ExportHelper.CeilingToInt((double)singleLineSize.Width);
								labelSize.Height = ExportHelper.CeilingToInt((double)singleLineSize.Height);
							}
						}
						if (nonEmptyCount > 1)
						{
							Size singleLine = TextLayoutHelper.MeasureTextSize(canvas, label, style.GetFont());
							// A label with a space, whose single-line width is within -1 to +3
							// pixels of the box width, that is wider than its slot, and on an axis
							// where more than half the values are non-empty, is sized as a forced
							// two-line label. Its size is also stored in bxrs.
							if (!isVertical && singleLine.Width >= (int)layoutSize.Width - 1 && singleLine.Width < (int)layoutSize.Width + 3 && labelSize.Width < 2f * layoutSize.Width && labelSize.Height < 1.5 * (double)style.GetFont().Height && nonEmptyCount > axis.aaur.Count / 2 && label.IndexOf(' ') > -1 && labelSize.Width > slotSize && labelSize.Height < 1.5 * (double)style.GetFont().Height)
							{
								// labelSize.Width / 2 is integer division. For example, a width of
								// 130 with a slot of 80 gives max(65, 80) + 0.5, truncated to 80,
								// and a height of 15 doubles to 30.
								labelSize.Width = (int)(Math.Max((float)(labelSize.Width / 2), slotSize) + 0.5);
								labelSize.Height *= 2;
								if (axis.bxrs == null)
								{
									axis.bxrs = new Size[values.Count];
								}
								axis.bxrs[i] = labelSize;
							}
						}
					}
					if (labelSize.Width > maxWidth)
					{
						maxWidth = labelSize.Width;
					}
					if (labelSize.Height > maxHeight)
					{
						maxHeight = labelSize.Height;
					}
					// extent is the running maximum along the axis, width for horizontal and
					// height for vertical. It is used to see how far a slanted label reaches past
					// the axis ends.
					int extent = maxWidth;
					if (isVertical)
					{
						extent = maxHeight;
					}
					// Overhang is counted only for slanted angles. The edge is the distance from
					// the label's slot centre to one end, index * slot + slot / 2. For example, an
					// extent of 120, index 0 and slot 50 give an edge of 25 and an overflow of 95.
					if (style.cbvi() != 0 && Math.Abs(style.cbvi()) != 90)
					{
						switch (axis.aawv())
						{
						// Placements 0 and 1 count positive angles toward the leading side and the
						// rest toward the trailing side. aaxo() reverses which index, i or
						// reverseIndex, measures the distance. Placements not listed add no
						// overhang.
						case (LabelPlacement)0:
							if (axis.aaxo())
							{
								if (style.cbvi() > 0)
								{
									float edge = (float)reverseIndex * slotSize + slotSize / 2f;
									if ((float)extent > edge)
									{
										float overflow = (float)extent - edge;
										if (overflow > (float)leadingOverflow)
										{
											leadingOverflow = (int)overflow;
										}
									}
								}
								else
								{
									float edge = (float)i * slotSize + slotSize / 2f;
									if ((float)extent > edge)
									{
										float overflow = (float)extent - edge;
										if (overflow > (float)trailingOverflow)
										{
											trailingOverflow = (int)overflow;
										}
									}
								}
							}
							else if (style.cbvi() > 0)
							{
								float edge = (float)i * slotSize + slotSize / 2f;
								if ((float)extent > edge)
								{
									float overflow = (float)extent - edge;
									if (overflow > (float)leadingOverflow)
									{
										leadingOverflow = (int)overflow;
									}
								}
							}
							else
							{
								float edge = (float)reverseIndex * slotSize + slotSize / 2f;
								if ((float)extent > edge)
								{
									float overflow = (float)extent - edge;
									if (overflow > (float)trailingOverflow)
									{
										trailingOverflow = (int)overflow;
									}
								}
							}
							break;
						// Placements 3 and 2 use the opposite angle sign from 0 and 1 to choose
						// the leading side.
						case (LabelPlacement)3:
							if (axis.aaxo())
							{
								if (style.cbvi() < 0)
								{
									float edge = (float)reverseIndex * slotSize + slotSize / 2f;
									if ((float)extent > edge)
									{
										float overflow = (float)extent - edge;
										if (overflow > (float)leadingOverflow)
										{
											leadingOverflow = (int)overflow;
										}
									}
								}
								else
								{
									float edge = (float)i * slotSize + slotSize / 2f;
									if ((float)extent > edge)
									{
										float overflow = (float)extent - edge;
										if (overflow > (float)trailingOverflow)
										{
											trailingOverflow = (int)overflow;
										}
									}
								}
							}
							else if (style.cbvi() < 0)
							{
								float edge = (float)i * slotSize + slotSize / 2f;
								if ((float)extent > edge)
								{
									float overflow = (float)extent - edge;
									if (overflow > (float)leadingOverflow)
									{
										leadingOverflow = (int)overflow;
									}
								}
							}
							else
							{
								float edge = (float)reverseIndex * slotSize + slotSize / 2f;
								if ((float)extent > edge)
								{
									float overflow = (float)extent - edge;
									if (overflow > (float)trailingOverflow)
									{
										trailingOverflow = (int)overflow;
									}
								}
							}
							break;
						case (LabelPlacement)1:
							if (axis.aaxo())
							{
								if (style.cbvi() > 0)
								{
									float edge = (float)reverseIndex * slotSize + slotSize / 2f;
									if ((float)extent > edge)
									{
										float overflow = (float)extent - edge;
										if (overflow > (float)leadingOverflow)
										{
											leadingOverflow = (int)overflow;
										}
									}
								}
								else
								{
									float edge = (float)i * slotSize + slotSize / 2f;
									if ((float)extent > edge)
									{
										float overflow = (float)extent - edge;
										if (overflow > (float)trailingOverflow)
										{
											trailingOverflow = (int)overflow;
										}
									}
								}
							}
							else if (style.cbvi() > 0)
							{
								float edge = (float)i * slotSize + slotSize / 2f;
								if ((float)extent > edge)
								{
									float overflow = (float)extent - edge;
									if (overflow > (float)leadingOverflow)
									{
										leadingOverflow = (int)overflow;
									}
								}
							}
							else
							{
								float edge = (float)reverseIndex * slotSize + slotSize / 2f;
								if ((float)extent > edge)
								{
									float overflow = (float)extent - edge;
									if (overflow > (float)trailingOverflow)
									{
										trailingOverflow = (int)overflow;
									}
								}
							}
							break;
						case (LabelPlacement)2:
							if (axis.aaxo())
							{
								if (style.cbvi() < 0)
								{
									float edge = (float)reverseIndex * slotSize + slotSize / 2f;
									if ((float)extent > edge)
									{
										float overflow = (float)extent - edge;
										if (overflow > (float)leadingOverflow)
										{
											leadingOverflow = (int)overflow;
										}
									}
								}
								else
								{
									float edge = (float)i * slotSize + slotSize / 2f;
									if ((float)extent > edge)
									{
										float overflow = (float)extent - edge;
										if (overflow > (float)trailingOverflow)
										{
											trailingOverflow = (int)overflow;
										}
									}
								}
							}
							else if (style.cbvi() < 0)
							{
								float edge = (float)i * slotSize + slotSize / 2f;
								if ((float)extent > edge)
								{
									float overflow = (float)extent - edge;
									if (overflow > (float)leadingOverflow)
									{
										leadingOverflow = (int)overflow;
									}
								}
							}
							else
							{
								float edge = (float)reverseIndex * slotSize + slotSize / 2f;
								if ((float)extent > edge)
								{
									float overflow = (float)extent - edge;
									if (overflow > (float)trailingOverflow)
									{
										trailingOverflow = (int)overflow;
									}
								}
							}
							break;
						}
					}
				}
				pass++;
				// The axis keeps the sizes of the latest pass, even when the loop continues.
				axis.aaux = maxHeight;
				axis.aauy = maxWidth;
				int tolerance = 2;
				// Too wide means the longest line exceeds the slot, or comes within 2 pixels of it
				// while the slot is over 2.5 times the tallest label. For example, a slot of 100,
				// a longest line of 99 and a max height of 30 give 99 > 98 and 100 > 75, so it is
				// too wide.
				bool tooWide = longestLine > slotExtent || (longestLine > (int)slotExtent - tolerance && slotExtent > 2.5 * maxHeight);
				if (useSourceFormat && tooWide)
				{
					if (!isVertical)
					{
						if (!hasLevels)
						{
							// With source formatting on a horizontal axis, crowded labels are
							// rotated. From 0 degrees they go to 90 when the slot is at most 1.36
							// sample heights, else to 45, and then to ratio 0.25 when adfn() is
							// set. From 45 they go to 90 under the same height test.
							float heightFactor = 1.36f;
							if (style.cbvi() == 0)
							{
								if (Math.Ceiling((double)slotExtent) <= unboundedSample.Height * heightFactor)
								{
									style.cbvj(90);
									continue;
								}
								style.cbvj(45);
								if (area.adfn() && style.cbvi() != 90)
								{
									sizeRatio = 0.25f;
									ratioReduced = true;
								}
								continue;
							}
							else if (style.cbvi() == 45)
							{
								if (Math.Ceiling((double)slotExtent) <= unboundedSample.Height * heightFactor)
								{
									style.cbvj(90);
									continue;
								}
								if (area.addw() == (ChartType2)78)
								{
									// For chart type 78 at 45 degrees, the widest label's overhang
									// at 60 degrees is widest * cos - sampleHeight * sin. For
									// example, 200 and 14 give 100 - 12.1 = 87.9. Beyond slot + 50
									// the loop stops and skips the final swap; beyond slot + 2 the
									// angle becomes 90.
									double angle = 60.0 / 180.0 * Math.PI;
									double overhang = widestUnbounded * Math.Cos(angle) - (double)sampleSize.Height * Math.Sin(angle);
									if (overhang > slotExtent + 50f)
									{
										if (ratioReduced)
										{
											sizeRatio = 0.55f;
										}
										skipSwap = true;
										break;
									}
									if (overhang > slotExtent + tolerance)
									{
										style.cbvj(90);
										if (ratioReduced)
										{
											sizeRatio = 0.55f;
										}
										continue;
									}
								}
							}
						}
						else if (style.cbvi() != 90)
						{
							style.cbvj(90);
							continue;
						}
					}
				}
				else if (isVertical)
				{
					if (series.knr() == (ChartType2)6)
					{
						// A vertical label box much taller than its labels (over 2.5 times) is
						// narrowed by 4/5 while the ratio is above 0.2, the 0.25 reset is not in
						// force, and the narrower box still holds the widest line. For example,
						// 0.55 becomes 0.44, 0.352, 0.2816, 0.225, then 0.18 and stops.
						if (layoutSize.Height / maxHeight > 2.5 && sizeRatio > 0.2 && !ratioReduced && layoutSize.Width * 4f / 5f > maxLineWidth)
						{
							sizeRatio = sizeRatio * 4f / 5f;
							continue;
						}
					}
					else if (layoutSize.Height / maxHeight > 2.5 && sizeRatio > 0.2 && !ratioReduced && layoutSize.Width * 4f / 5f > longestLine)
					{
						sizeRatio = sizeRatio * 4f / 5f;
						continue;
					}
				}
				else if (layoutSize.Width / maxWidth > 2f && sizeRatio > 0.3)
				{
					sizeRatio = sizeRatio * 4f / 5f;
					continue;
				}
				// The loop ends here unless auto-stepping is on and no step reduction has been
				// tried yet.
				if (!axis.aaye() || stepReduced)
				{
					break;
				}
				if (isVertical)
				{
					// If the sizes changed since the last raise and the tallest label still
					// exceeds the slot, the step is raised again. Otherwise the step is lowered
					// once by stepIncrement, clamped to 1, and the next pass measures it and then
					// exits at the check above.
					if (maxWidth != lastWidth || maxHeight != lastHeight || lastExtent != layoutSize.Height)
					{
						if ((float)maxHeight > layoutSize.Height && axis.aayd() < categoryCount)
						{
							lastWidth = maxWidth;
							lastHeight = maxHeight;
							lastExtent = layoutSize.Height;
							axis.aaww(axis.aayd() + stepIncrement);
							continue;
						}
					}
					if (axis.aayd() <= 1)
					{
						break;
					}
					axis.aaww(axis.aayd() - stepIncrement);
					if (axis.aayd() < 1)
					{
						axis.aaww(1);
					}
					stepReduced = true;
				}
				else
				{
					if (maxWidth != lastWidth || maxHeight != lastHeight || lastExtent != layoutSize.Width)
					{
						// Without the area flag, labels crowd when the widest is within
						// widthTolerance of the slot and under four sample widths. With the flag,
						// they crowd only when wider than the slot.
						if ((!areaFlag && (float)maxWidth > layoutSize.Width - (float)widthTolerance && maxWidth < sampleSize.Width * 4) || (areaFlag && (float)maxWidth > layoutSize.Width))
						{
							if (axis.aayd() < categoryCount)
							{
								lastWidth = maxWidth;
								lastHeight = maxHeight;
								lastExtent = layoutSize.Width;
								axis.aaww(axis.aayd() + stepIncrement);
								widthTolerance /= 3;
								continue;
							}
						}
					}
					if (axis.aayd() <= 1)
					{
						break;
					}
					axis.aaww(axis.aayd() - stepIncrement);
					if (axis.aayd() < 1)
					{
						axis.aaww(1);
					}
					stepReduced = true;
				}
			}
			// On a reversed axis (aaxo) the two ends swap. This is skipped when the loop stopped
			// on the chart type 78 overhang test.
			if (axis.aaxo() && !skipSwap)
			{
				int swap = leadingOverflow;
				leadingOverflow = trailingOverflow;
				trailingOverflow = swap;
			}
		}
		else if (style.cbvi() == 0 || style.cbvi() == 90 || style.cbvi() == -90)
		{
			float sizeRatio = 0.5f;
			int lastWidth = 0;
			int lastHeight = 0;
			bool stepReduced = false;
			Size sampleSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187829861), style.GetFont());
			int pass = 0;
			float[,] lineMetrics = new float[values.Count, 2];
			string[] labelTexts = new string[values.Count];
			// The longest formatted label is used once per pass to test whether wrapping makes
			// text too tall.
			string longestText = LongestLabel(axis, values, useNumberFormat, dataPoints, series, style);
			while (true)
			{
				maxWidth = 0;
				maxHeight = 0;
				leadingOverflow = 0;
				trailingOverflow = 0;
				float longestLine = 0f;
				float widestUnbounded = 0f;
				if (series.kpr())
				{
					int slotCount = values.Count - 1;
					if (slotCount <= 0)
					{
						slotCount = 1;
					}
					SizeF paddingSize = TextLayoutHelper.MeasureTextPadding(canvas, StringPool.Lookup(-187771430), style.GetFont());
					if (isVertical)
					{
						layoutSize.Height = (float)rectangle.Height / (float)slotCount;
						layoutSize.Width = (float)rectangle.Width * sizeRatio;
						layoutSize.Height = layoutSize.Height + (float)ExportHelper.CeilingToInt((double)paddingSize.Height);
					}
					else
					{
						layoutSize.Width = (float)rectangle.Width / (float)slotCount;
						layoutSize.Height = (float)rectangle.Height * sizeRatio;
						layoutSize.Width = layoutSize.Width + (float)ExportHelper.CeilingToInt((double)paddingSize.Width);
					}
				}
				else if (isVertical)
				{
					layoutSize.Height = (float)rectangle.Height / (float)categoryCount * (float)axis.aayd();
					layoutSize.Width = (float)rectangle.Width * sizeRatio;
					if (outsidePlot)
					{
						if (axis.aauu == 2)
						{
							if (layoutSize.Width < (float)(chartRect.Right - rectangle.Right))
							{
								layoutSize.Width = (float)(chartRect.Right - rectangle.Right);
							}
						}
						else if (axis.aauu == 1 && layoutSize.Width < (float)rectangle.X - (float)chartRect.X)
						{
							layoutSize.Width = (float)rectangle.X - (float)chartRect.X;
						}
						if (layoutSize.Width > chartRect.Width * 0.5f)
						{
							layoutSize.Width = chartRect.Width * 0.5f;
						}
					}
					if (axis.aaye())
					{
						if (Math.Abs(style.cbvi()) == 0 && axis.aayd() < categoryCount)
						{
							if (layoutSize.Height < sampleSize.Height)
							{
								axis.aaww(axis.aayd() + stepIncrement);
								continue;
							}
						}
						else if (Math.Abs(style.cbvi()) == 90 && layoutSize.Height < sampleSize.Width && axis.aayd() < categoryCount)
						{
							axis.aaww(axis.aayd() + stepIncrement);
							continue;
						}
					}
				}
				else
				{
					// Horizontal, unrotated labels without auto-stepping are checked by wrapping
					// the longest label into one slot with effectively unlimited height. Wrapping
					// taller than 2.5 sample heights sets wrapsTooTall and raises the local
					// gridStep to at least 5 times the step.
					if (Math.Abs(style.cbvi()) == 0 && !axis.aaye())
					{
						float wrapWidth = 0f;
						if (gridStep > axis.aayd())
						{
							wrapWidth = (float)rectangle.Width / (float)categoryCount * (float)gridStep;
						}
						else
						{
							wrapWidth = (float)rectangle.Width / (float)categoryCount * (float)axis.aayd();
							// longestLine is reset to 0 at the top of each pass, so this test
							// holds here and the 3-pixel allowance is always added at this point.
							if (longestLine == 0f || layoutSize.Width < 1.2 * longestLine)
							{
								wrapWidth += 3f;
							}
						}
						Size wrappedSize = TextLayoutHelper.MeasureTextBoundsF(canvas, longestText, style.cbvi(), style.GetFont(), new SizeF(wrapWidth, 2.1474836E+09f), (TextAlignment2)1, (TextAlignment2)1, style.cbvs(), area.rno());
						if ((float)wrappedSize.Height > 2.5f * (float)sampleSize.Height)
						{
							wrapsTooTall = true;
							if (gridStep < 5 * axis.aayd())
							{
								gridStep = 5 * axis.aayd();
							}
						}
					}
					if (gridStep > axis.aayd())
					{
						layoutSize.Width = (float)rectangle.Width / (float)categoryCount * (float)gridStep;
					}
					else
					{
						layoutSize.Width = (float)rectangle.Width / (float)categoryCount * (float)axis.aayd();
						if (longestLine == 0f || layoutSize.Width < 1.2 * longestLine)
						{
							layoutSize.Width += 3f;
						}
					}
					// When labels may spill outside the plot and the area flag is off, the height
					// share is taken from the chart height, capped to the space below the plot
					// less the baseline offset and 4 pixels, but not below 28% of the plot height.
					// For example, a chart bottom of 500, plot bottom of 420 and offset of 6 give
					// 70. A plot extending past the chart bottom gets 0.
					if (!area.addl().bebw() && area.addn() && !area.adei())
					{
						if (rectangle.Bottom <= chartRect.Bottom)
						{
							layoutSize.Height = chartRect.Height * sizeRatio;
							int baselineOffset = (int)(axis.bxrz().GetBaselineOffset() + 0.5);
							int availableHeight = chartRect.Bottom - rectangle.Bottom - baselineOffset - 4;
							if (layoutSize.Height > (float)availableHeight)
							{
								layoutSize.Height = (float)availableHeight;
								if (layoutSize.Height < (float)rectangle.Height * 0.28f)
								{
									layoutSize.Height = (float)rectangle.Height * 0.28f;
								}
							}
						}
						else
						{
							layoutSize.Height = 0f;
						}
					}
					else
					{
						layoutSize.Height = (float)rectangle.Height * sizeRatio;
					}
					if (axis.aaye())
					{
						if (Math.Abs(style.cbvi()) == 0)
						{
							if (layoutSize.Width < (float)sampleSize.Width)
							{
								axis.aaww(axis.aayd() + stepIncrement);
								continue;
							}
						}
						else if (Math.Abs(style.cbvi()) == 90 && layoutSize.Width < (float)sampleSize.Height)
						{
							axis.aaww(axis.aayd() + stepIncrement);
							continue;
						}
					}
				}
				// The stride is the current step, so a pass measures indices 0, step, 2*step and
				// so on. The first and last labels count toward the end overhangs only when the
				// stride lands on them.
				for (int i = 0; i < values.Count; i += axis.aayd())
				{
					if (i == 0 && pass <= 0)
					{
						// Unlike the first path, the offset here is rounded to a whole pixel
						// before it is set.
						axis.bxrz().SetExtraOffset((float)ExportHelper.RoundToInt((double)(sampleSize.Width * axis.bxrz().cbvh() / baseDpi)));
					}
					string label = string.Empty;
					// The stride can change between passes, so an index not visited earlier is
					// formatted and measured when first reached, even on later passes.
					bool firstVisit = pass <= 0 || labelTexts[i] == null;
					if (firstVisit)
					{
						if (useNumberFormat)
						{
							pointFormat = ((i < dataPoints.Count) ? ((DataPoint)dataPoints[i]).bcce() : string.Empty);
							pointLinked = (i < dataPoints.Count && ((DataPoint)dataPoints[i]).bccd());
							if (series.kpr() && !axis.aavg)
							{
								label = CellRenderer3.FormatValue(area.adex(), Convert.ToDouble(values[i]) * Math.Pow(10.0, axis.bxsb().bonx()), seriesFormat, seriesLinked, area.aded());
							}
							else
							{
								label = CellRenderer3.FormatValue(area.adex(), values[i], pointFormat, pointLinked, area.aded());
							}
						}
						else
						{
							label = FormatCellText(axis, values[i]);
						}
						labelTexts[i] = label;
					}
					else
					{
						label = labelTexts[i];
					}
					float lineWidth;
					float unboundedWidth;
					if (firstVisit)
					{
						lineWidth = TextLayoutHelper.MeasureLongestLine(canvas, area.rno(), label, style.GetFont(), !areaFlag);
						SizeF unboundedSize = TextLayoutHelper.MeasureTextUnbounded(canvas, label, style.GetFont());
						unboundedWidth = unboundedSize.Width;
						lineMetrics[i, 0] = lineWidth;
						lineMetrics[i, 1] = unboundedWidth;
					}
					else
					{
						lineWidth = lineMetrics[i, 0];
						unboundedWidth = lineMetrics[i, 1];
					}
					if (lineWidth > longestLine)
					{
						longestLine = lineWidth;
					}
					if (unboundedWidth > widestUnbounded)
					{
						widestUnbounded = unboundedWidth;
					}
					Size labelSize = TextLayoutHelper.MeasureTextBoundsF(canvas, label, style.cbvi(), style.GetFont(), layoutSize, (TextAlignment2)1, (TextAlignment2)1, style.cbvs(), area.rno());
					axis.bxrm[i] = labelSize;
					// At 0 degrees a result about two lines tall falls back to the unwrapped size
					// when that fits the box. At ±90 degrees the width plays the role of the line
					// stack: over 1.4 font heights, the unwrapped length becomes the height and
					// its line height the width.
					if (style.cbvi() == 0)
					{
						float lineRatio = (float)labelSize.Height / (float)style.GetFont().Height;
						if (lineRatio > 1.5f && lineRatio < 3f)
						{
							SizeF singleLineSize = TextLayoutHelper.MeasureTextUnbounded(canvas, label, style.GetFont());
							if (singleLineSize.Width < layoutSize.Width && singleLineSize.Width >= (float)labelSize.Width)
							{
								labelSize.Width = ExportHelper.CeilingToInt((double)singleLineSize.Width);
								labelSize.Height = ExportHelper.CeilingToInt((double)singleLineSize.Height);
							}
						}
					}
					else
					{
						float lineRatio = (float)labelSize.Width / (float)style.GetFont().Height;
						if (lineRatio > 1.4f && lineRatio < 3f)
						{
							SizeF singleLineSize = TextLayoutHelper.MeasureTextUnbounded(canvas, label, style.GetFont());
							if (singleLineSize.Width < layoutSize.Height && singleLineSize.Width >= (float)labelSize.Width)
							{
								labelSize.Height = ExportHelper.CeilingToInt((double)singleLineSize.Width);
								labelSize.Width = ExportHelper.CeilingToInt((double)singleLineSize.Height);
							}
						}
					}
					if (labelSize.Width > maxWidth)
					{
						// In this configuration a label reaching within 10 pixels of the plot's
						// left offset, when that offset is at least 80, caps the width at the
						// offset. For example, X of 90 and a label of 85 give 95 > 90, so the
						// width is 90.
						if (axis.bxru().adfm().bwqs().kfp() && (int)axis.aaxk() != 0 && style.cbvi() == 0 && !style.cbvl() && !style.cbvk() && axis.aawv() == (LabelPlacement)1 && (axis.bxru().addw() == (ChartType2)7 || axis.bxru().addw() == (ChartType2)6) && !axis.bxru().adfm().bwpg())
						{
							maxWidth = ((10 + labelSize.Width > rectangle.X && rectangle.X >= 80) ? rectangle.X : labelSize.Width);
						}
						else
						{
							maxWidth = labelSize.Width;
						}
					}
					if (labelSize.Height > maxHeight)
					{
						maxHeight = labelSize.Height;
					}
					// The first and last labels overhang the axis ends by half their size along
					// the axis. When wrapsTooTall is set, one category width is subtracted if the
					// overhang exceeds it. For example, 150 / 2 = 75 against a category of 600 /
					// 10 = 60 leaves 15.
					if (i == 0)
					{
						if (isVertical)
						{
							leadingOverflow = labelSize.Height / 2;
						}
						else
						{
							leadingOverflow = labelSize.Width / 2;
							if (wrapsTooTall && leadingOverflow > rectangle.Width / categoryCount)
							{
								leadingOverflow -= rectangle.Width / categoryCount;
							}
						}
					}
					if (i == values.Count - 1)
					{
						if (isVertical)
						{
							trailingOverflow = labelSize.Height / 2;
						}
						else
						{
							trailingOverflow = labelSize.Width / 2;
							if (wrapsTooTall && trailingOverflow > rectangle.Width / categoryCount)
							{
								trailingOverflow -= rectangle.Width / categoryCount;
							}
						}
					}
				}
				pass++;
				axis.aaux = maxHeight;
				axis.aauy = maxWidth;
				// Date axes skip ratio shrinking. For horizontal labels the shrink needs a ratio
				// of at least 0.5 and area.addm().bebw(), so it happens at most once: 0.5 becomes
				// 0.4.
				if (!isDateAxis)
				{
					if (isVertical)
					{
						if (layoutSize.Height / maxHeight > 2.5 && sizeRatio > 0.3)
						{
							sizeRatio = sizeRatio * 4f / 5f;
							continue;
						}
					}
					else if (layoutSize.Width / maxWidth > 2f && sizeRatio >= 0.5 && area.addm().bebw())
					{
						sizeRatio = sizeRatio * 4f / 5f;
						continue;
					}
				}
				if (!axis.aaye() || stepReduced)
				{
					break;
				}
				if (isVertical)
				{
					if (maxWidth != lastWidth || maxHeight != lastHeight)
					{
						// Vertical growth triggers when the tallest label is within 5 pixels of
						// the slot height.
						if ((float)maxHeight > layoutSize.Height - 5f && axis.aayd() < categoryCount)
						{
							lastWidth = maxWidth;
							lastHeight = maxHeight;
							axis.aaww(axis.aayd() + stepIncrement);
							continue;
						}
					}
					if (axis.aayd() <= 1)
					{
						break;
					}
					axis.aaww(axis.aayd() - stepIncrement);
					if (axis.aayd() < 1)
					{
						axis.aaww(1);
					}
					stepReduced = true;
				}
				else
				{
					if (maxWidth != lastWidth || maxHeight != lastHeight)
					{
						// Horizontal growth needs the widest label within 5 pixels of the slot,
						// less than twice the longest line, and cbvs() of 0.
						if ((float)maxWidth > layoutSize.Width - 5f && (float)maxWidth < 2f * longestLine && style.cbvs() == 0 && axis.aayd() < categoryCount)
						{
							lastWidth = maxWidth;
							lastHeight = maxHeight;
							axis.aaww(axis.aayd() + stepIncrement);
							continue;
						}
					}
					if (axis.aayd() <= 1)
					{
						break;
					}
					axis.aaww(axis.aayd() - stepIncrement);
					if (axis.aayd() < 1)
					{
						axis.aaww(1);
					}
					stepReduced = true;
				}
			}
			if (axis.aaxo())
			{
				int swap = leadingOverflow;
				leadingOverflow = trailingOverflow;
				trailingOverflow = swap;
			}
		}
		else if (style.cbvi() == 255)
		{
			Size sampleSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187799251), style.GetFont());
			string longestText = string.Empty;
			for (int i = 0; i < values.Count; i += axis.aayd())
			{
				if (i == 0)
				{
					axis.bxrz().SetExtraOffset((float)ExportHelper.RoundToInt((double)(sampleSize.Width * axis.bxrz().cbvh() / baseDpi)));
				}
				string label = string.Empty;
				if (isDateAxis)
				{
					// On a date axis with both number and source formatting, a value is formatted
					// with the data point whose bccc() converts to an int equal to the value. With
					// no match, the plain cell text is kept.
					if (useNumberFormat && useSourceFormat)
					{
						label = FormatCellText(axis, values[i]);
						foreach (DataPoint point in dataPoints)
						{
							if (AxisLabelLayout.TryConvertToInt(point.bccc(), area.aded(), out int pointIndex) && pointIndex == Convert.ToInt32(values[i]))
							{
								pointFormat = point.bcce();
								pointLinked = point.bccd();
								label = CellRenderer3.FormatValue(axis.bxru().adex(), values[i], pointFormat, pointLinked, area.aded());
								break;
							}
						}
					}
					else
					{
						label = FormatCellText(axis, values[i]);
					}
				}
				else if (useNumberFormat)
				{
					pointFormat = ((i < dataPoints.Count) ? ((DataPoint)dataPoints[i]).bcce() : string.Empty);
					pointLinked = (i < dataPoints.Count && ((DataPoint)dataPoints[i]).bccd());
					if (series.kpr() && !axis.aavg)
					{
						label = CellRenderer3.FormatValue(area.adex(), Convert.ToDouble(values[i]) * Math.Pow(10.0, axis.bxsb().bonx()), seriesFormat, seriesLinked, area.aded());
					}
					else
					{
						label = CellRenderer3.FormatValue(area.adex(), values[i], pointFormat, pointLinked, area.aded());
					}
				}
				else
				{
					label = FormatCellText(axis, values[i]);
				}
				if (label.Length > longestText.Length)
				{
					longestText = label;
				}
			}
			maxWidth = sampleSize.Width;
			// For example, a longest label of 8 characters and a sample height of 12 give 96,
			// which a plot 150 tall caps at 75.
			maxHeight = longestText.Length * sampleSize.Height;
			if (maxHeight > rectangle.Height / 2)
			{
				maxHeight = rectangle.Height / 2;
			}
			axis.aaux = maxHeight;
			axis.aauy = maxWidth;
		}
		else
		{
			float sizeRatio = 0.5f;
			float slotSize = 0f;
			Size sampleSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187829861), style.GetFont());
			while (true)
			{
				// For series with kpr() set, the slot is fixed at the extent over count minus 1
				// plus padding, and no step search is done.
				if (series.kpr())
				{
					int slotCount = values.Count - 1;
					if (slotCount <= 0)
					{
						slotCount = 1;
					}
					SizeF paddingSize = TextLayoutHelper.MeasureTextPadding(canvas, StringPool.Lookup(-187771430), style.GetFont());
					if (isVertical)
					{
						slotSize = (float)rectangle.Height / (float)slotCount;
						slotSize += paddingSize.Height;
					}
					else
					{
						slotSize = (float)rectangle.Width / (float)slotCount;
						slotSize += paddingSize.Width;
					}
					break;
				}
				if (isVertical)
				{
					slotSize = (float)rectangle.Height / (float)categoryCount * (float)axis.aayd();
				}
				else
				{
					slotSize = (float)rectangle.Width / (float)categoryCount * (float)axis.aayd();
				}
				// The step grows while auto-stepping is on, the step is below the category count,
				// and the slot is under 1.325 sample heights. For example, a sample height of 12
				// gives a threshold of 15.9.
				if (!axis.aaye() || axis.aayd() >= categoryCount || !(slotSize < sampleSize.Height * 1.325))
				{
					break;
				}
				axis.aaww(axis.aayd() + stepIncrement);
			}
			// Every label is measured here regardless of step. Each label's box runs to the far
			// axis end as in the 45-degree case of the first path, floored at half the plot in
			// each dimension.
			for (int i = 0; i < values.Count; i++)
			{
				int reverseIndex = values.Count - 1 - i;
				if (isVertical)
				{
					if (axis.aaxo())
					{
						if (style.cbvi() > 0)
						{
							layoutSize.Width = (float)rectangle.Width * sizeRatio;
							layoutSize.Height = (float)rectangle.Height - (float)i * slotSize - slotSize / 2f;
						}
						else
						{
							layoutSize.Width = (float)rectangle.Width * sizeRatio;
							layoutSize.Height = (float)rectangle.Height - (float)reverseIndex * slotSize - slotSize / 2f;
						}
					}
					else if (style.cbvi() > 0)
					{
						layoutSize.Width = (float)rectangle.Width * sizeRatio;
						layoutSize.Height = (float)rectangle.Height - (float)reverseIndex * slotSize - slotSize / 2f;
					}
					else
					{
						layoutSize.Width = (float)rectangle.Width * sizeRatio;
						layoutSize.Height = (float)rectangle.Height - (float)i * slotSize - slotSize / 2f;
					}
				}
				else if (axis.aaxo())
				{
					if (style.cbvi() > 0)
					{
						layoutSize.Width = (float)rectangle.Width - (float)i * slotSize - slotSize / 2f;
						layoutSize.Height = (float)rectangle.Height * sizeRatio;
					}
					else
					{
						layoutSize.Width = (float)rectangle.Width - (float)reverseIndex * slotSize - slotSize / 2f;
						layoutSize.Height = (float)rectangle.Height * sizeRatio;
					}
				}
				else if (style.cbvi() > 0)
				{
					layoutSize.Width = (float)rectangle.Width - (float)reverseIndex * slotSize - slotSize / 2f;
					layoutSize.Height = (float)rectangle.Height * sizeRatio;
				}
				else
				{
					layoutSize.Width = (float)rectangle.Width - (float)i * slotSize - slotSize / 2f;
					layoutSize.Height = (float)rectangle.Height * sizeRatio;
				}
				if (layoutSize.Width < (float)rectangle.Width * sizeRatio)
				{
					layoutSize.Width = (float)rectangle.Width * sizeRatio;
				}
				if (layoutSize.Height < (float)rectangle.Height * sizeRatio)
				{
					layoutSize.Height = (float)rectangle.Height * sizeRatio;
				}
				// The offset is set twice in a row: first from the sample width, then from twice
				// the style's scaled height.
				if (i == 0)
				{
					sampleSize = TextLayoutHelper.MeasureTextSize(canvas, StringPool.Lookup(-187829861), style.GetFont());
					style.SetExtraOffset((float)sampleSize.Width * (float)style.cbvh() / (float)baseDpi);
					style.SetExtraOffset(style.GetScaledHeight() * 2f);
				}
				string label = string.Empty;
				if (useNumberFormat)
				{
					pointFormat = ((i < dataPoints.Count) ? ((DataPoint)dataPoints[i]).bcce() : string.Empty);
					pointLinked = (i < dataPoints.Count && ((DataPoint)dataPoints[i]).bccd());
					if (series.kpr() && !axis.aavg)
					{
						label = CellRenderer3.FormatValue(area.adex(), Convert.ToDouble(values[i]) * Math.Pow(10.0, axis.bxsb().bonx()), seriesFormat, seriesLinked, area.aded());
					}
					else
					{
						label = CellRenderer3.FormatValue(area.adex(), values[i], pointFormat, pointLinked, area.aded());
					}
				}
				else
				{
					label = FormatCellText(axis, values[i]);
				}
				Size labelSize = TextLayoutHelper.MeasureTextBoundsF(canvas, label, style.cbvi(), style.GetFont(), layoutSize, (TextAlignment2)1, (TextAlignment2)1, style.cbvs(), area.rno());
				if (labelSize.Width > maxWidth)
				{
					maxWidth = labelSize.Width;
				}
				if (labelSize.Height > maxHeight)
				{
					maxHeight = labelSize.Height;
				}
				axis.bxrm[i] = labelSize;
				int extent = maxWidth;
				if (isVertical)
				{
					extent = maxHeight;
				}
				// Same leading and trailing rules as the first path, but the edge is index * slot,
				// with half a slot added only when aaxb() is set. For example, index 3 and slot 40
				// give 120, or 140 with aaxb().
				switch (axis.aawv())
				{
				case (LabelPlacement)0:
					if (axis.aaxo())
					{
						if (style.cbvi() > 0)
						{
							float edge = (float)reverseIndex * slotSize;
							if (axis.aaxb())
							{
								edge += slotSize / 2f;
							}
							if ((float)extent > edge)
							{
								float overflow = (float)extent - edge;
								if (overflow > (float)leadingOverflow)
								{
									leadingOverflow = (int)overflow;
								}
							}
						}
						else
						{
							float edge = (float)i * slotSize;
							if (axis.aaxb())
							{
								edge += slotSize / 2f;
							}
							if ((float)extent > edge)
							{
								float overflow = (float)extent - edge;
								if (overflow > (float)trailingOverflow)
								{
									trailingOverflow = (int)overflow;
								}
							}
						}
					}
					else if (style.cbvi() > 0)
					{
						float edge = (float)i * slotSize;
						if (axis.aaxb())
						{
							edge += slotSize / 2f;
						}
						if ((float)extent > edge)
						{
							float overflow = (float)extent - edge;
							if (overflow > (float)leadingOverflow)
							{
								leadingOverflow = (int)overflow;
							}
						}
					}
					else
					{
						float edge = (float)reverseIndex * slotSize;
						if (axis.aaxb())
						{
							edge += slotSize / 2f;
						}
						if ((float)extent > edge)
						{
							float overflow = (float)extent - edge;
							if (overflow > (float)trailingOverflow)
							{
								trailingOverflow = (int)overflow;
							}
						}
					}
					break;
				case (LabelPlacement)3:
					if (axis.aaxo())
					{
						if (style.cbvi() < 0)
						{
							float edge = (float)reverseIndex * slotSize;
							if (axis.aaxb())
							{
								edge += slotSize / 2f;
							}
							if ((float)extent > edge)
							{
								float overflow = (float)extent - edge;
								if (overflow > (float)leadingOverflow)
								{
									leadingOverflow = (int)overflow;
								}
							}
						}
						else
						{
							float edge = (float)i * slotSize;
							if (axis.aaxb())
							{
								edge += slotSize / 2f;
							}
							if ((float)extent > edge)
							{
								float overflow = (float)extent - edge;
								if (overflow > (float)trailingOverflow)
								{
									trailingOverflow = (int)overflow;
								}
							}
						}
					}
					else if (style.cbvi() < 0)
					{
						float edge = (float)i * slotSize;
						if (axis.aaxb())
						{
							edge += slotSize / 2f;
						}
						if ((float)extent > edge)
						{
							float overflow = (float)extent - edge;
							if (overflow > (float)leadingOverflow)
							{
								leadingOverflow = (int)overflow;
							}
						}
					}
					else
					{
						float edge = (float)reverseIndex * slotSize;
						if (axis.aaxb())
						{
							edge += slotSize / 2f;
						}
						if ((float)extent > edge)
						{
							float overflow = (float)extent - edge;
							if (overflow > (float)trailingOverflow)
							{
								trailingOverflow = (int)overflow;
							}
						}
					}
					break;
				case (LabelPlacement)1:
					if (axis.aaxo())
					{
						if (style.cbvi() > 0)
						{
							float edge = (float)reverseIndex * slotSize;
							if (axis.aaxb())
							{
								edge += slotSize / 2f;
							}
							if ((float)extent > edge)
							{
								float overflow = (float)extent - edge;
								if (overflow > (float)leadingOverflow)
								{
									leadingOverflow = (int)overflow;
								}
							}
						}
						else
						{
							float edge = (float)i * slotSize;
							if (axis.aaxb())
							{
								edge += slotSize / 2f;
							}
							if ((float)extent > edge)
							{
								float overflow = (float)extent - edge;
								if (overflow > (float)trailingOverflow)
								{
									trailingOverflow = (int)overflow;
								}
							}
						}
					}
					else if (style.cbvi() > 0)
					{
						float edge = (float)i * slotSize;
						if (axis.aaxb())
						{
							edge += slotSize / 2f;
						}
						if ((float)extent > edge)
						{
							float overflow = (float)extent - edge;
							if (overflow > (float)leadingOverflow)
							{
								leadingOverflow = (int)overflow;
							}
						}
					}
					else
					{
						float edge = (float)reverseIndex * slotSize;
						if (axis.aaxb())
						{
							edge += slotSize / 2f;
						}
						if ((float)extent > edge)
						{
							float overflow = (float)extent - edge;
							if (overflow > (float)trailingOverflow)
							{
								trailingOverflow = (int)overflow;
							}
						}
					}
					break;
				case (LabelPlacement)2:
					if (axis.aaxo())
					{
						if (style.cbvi() < 0)
						{
							float edge = (float)reverseIndex * slotSize;
							if (axis.aaxb())
							{
								edge += slotSize / 2f;
							}
							if ((float)extent > edge)
							{
								float overflow = (float)extent - edge;
								if (overflow > (float)leadingOverflow)
								{
									leadingOverflow = (int)overflow;
								}
							}
						}
						else
						{
							float edge = (float)i * slotSize;
							if (axis.aaxb())
							{
								edge += slotSize / 2f;
							}
							if ((float)extent > edge)
							{
								float overflow = (float)extent - edge;
								if (overflow > (float)trailingOverflow)
								{
									trailingOverflow = (int)overflow;
								}
							}
						}
					}
					else if (style.cbvi() < 0)
					{
						float edge = (float)i * slotSize;
						if (axis.aaxb())
						{
							edge += slotSize / 2f;
						}
						if ((float)extent > edge)
						{
							float overflow = (float)extent - edge;
							if (overflow > (float)leadingOverflow)
							{
								leadingOverflow = (int)overflow;
							}
						}
					}
					else
					{
						float edge = (float)reverseIndex * slotSize;
						if (axis.aaxb())
						{
							edge += slotSize / 2f;
						}
						if ((float)extent > edge)
						{
							float overflow = (float)extent - edge;
							if (overflow > (float)trailingOverflow)
							{
								trailingOverflow = (int)overflow;
							}
						}
					}
					break;
				}
			}
			axis.aauy = maxWidth;
			axis.aaux = maxHeight;
		}
		// Level groups add their own rows or columns of text. Each group is measured across the
		// plot divided by its item count, at 90 degrees on a vertical axis, and adds to the width
		// (vertical) or height (horizontal). For example, three levels of 20 pixels add 60 to a
		// horizontal axis's height.
		if (levelGroups != null && levelGroups.Length != 0 && dataPoints.Count > 0)
		{
			float groupSlot = 0f;
			// groupSlot is worked out per axis type like the category slots above and is passed to
			// MeasureItems as a size argument.
			if (series.kpr())
			{
				int slotCount = values.Count - 1;
				if (slotCount <= 0)
				{
					slotCount = 1;
				}
				if (isVertical)
				{
					groupSlot = (float)rectangle.Height / (float)slotCount;
				}
				else
				{
					groupSlot = (float)rectangle.Width / (float)slotCount;
				}
			}
			else if (isVertical)
			{
				groupSlot = (float)rectangle.Height / (float)categoryCount;
			}
			else
			{
				groupSlot = (float)rectangle.Width / (float)categoryCount;
			}
			int groupAngle = 0;
			if (isVertical)
			{
				groupAngle = 90;
			}
			for (int i = 0; i < levelGroups.Length; i++)
			{
				ArrayList group = levelGroups[i];
				if (isVertical)
				{
					layoutSize.Height = (float)rectangle.Height / (float)group.Count;
					layoutSize.Width = (float)rectangle.Width * 0.5f;
				}
				else
				{
					layoutSize.Width = (float)rectangle.Width / (float)group.Count;
					layoutSize.Height = (float)rectangle.Height * 0.5f;
				}
				Size groupSize = MeasureItems(canvas, group, groupAngle, style, layoutSize, (double)groupSlot);
				if (isVertical)
				{
					maxWidth += groupSize.Width;
				}
				else
				{
					maxHeight += groupSize.Height;
				}
			}
		}
		// aauv and aauw hold the totals including level groups. aaux and aauy were set earlier
		// from the tick labels alone.
		axis.aauv = maxWidth;
		axis.aauw = maxHeight;
		// The end overhangs aauz and aava are chosen by the first matching rule. Rotation gives
		// half the maximum size on each side. Stacking gives the excess over one category slot,
		// halved, plus 2. A horizontal label or wrapsTooTall uses the measured leading and
		// trailing overflows. When no rule matches, both keep their earlier values.
		if (NeedsRotation(axis, series))
		{
			if (isVertical)
			{
				axis.aauz = maxHeight / 2f;
			}
			else
			{
				axis.aauz = maxWidth / 2f;
			}
			axis.aava = axis.aauz;
		}
		else if (CanStackLabels(axis, series))
		{
			float slotSize;
			if (isVertical)
			{
				slotSize = (float)rectangle.Height / (float)categoryCount;
			}
			else
			{
				slotSize = (float)rectangle.Width / (float)categoryCount;
			}
			// For example, a max width of 100 against a slot of 60 gives (100 - 60) / 2 = 20, so
			// both ends get 22. No change is made when the labels fit their slot.
			float excess = 0f;
			if (isVertical)
			{
				excess = ((float)maxHeight - slotSize) / 2f;
			}
			else
			{
				excess = ((float)maxWidth - slotSize) / 2f;
			}
			if (excess > 0f)
			{
				axis.aauz = excess + 2f;
				axis.aava = excess + 2f;
			}
		}
		else if (IsHorizontalLabel(axis, series) || wrapsTooTall)
		{
			axis.aauz = (float)leadingOverflow;
			axis.aava = (float)trailingOverflow;
		}
		// The result includes any level-group additions and is the same pair stored in aauv and
		// aauw.
		return new Size(maxWidth, maxHeight);
	}
}
