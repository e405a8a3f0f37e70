/*
 * Lays out 100%-stacked charts: each point's cumulative stack value is divided by the sum of
 * absolute values of all stacked series at that category, then scaled by the value axis span and
 * the plot height. CreateStackedBars turns one series into clipped bar rectangles, registers its
 * error bars, paints point labels and feeds series-line connectors. CreateSeriesPoints turns
 * 100%-stacked line series into vertices and hands date category axes to CreateClusteredBars,
 * which places points by date units instead of by index. Both line methods first build one point
 * list per stacked series, then use those lists for high-low lines, drop lines and up/down bars.
 * All three methods return lists of object arrays describing the produced hit regions, or null in
 * dynamic mode.
 */
using System;
using System.Collections;
using System.Drawing;

internal partial struct ArcRenderer
{
	/// <summary>
	/// Builds the bar rectangles of one Column100PercentStacked series across all its categories.
	/// For each category it positions the bar in its slot, offsets it by the series' stack index,
	/// and computes its height from the running stack sum over the total. It returns an ArrayList
	/// of five-element object arrays: series index, point index, clipped rectangle, category axis,
	/// and whether the bar lies above the baseline. Error bars, labels and series lines are
	/// produced as side effects while the loop runs.
	/// </summary>
	private static ArrayList CreateStackedBars(Canvas canvas, Series series, Rectangle drawRect)
	{
		ChartArea chartArea = series.GetChartArea();
		AxisGroup axisGroup = series.GetAxisGroup();
		ChartType2 chartType = ChartType2.Column100PercentStacked;
		SeriesCollection seriesCollection = chartArea.GetSeriesCollection();
		// Overlap and gap width are stored as percentages, so dividing by 100 turns 50 into 0.5
		// for the spacing arithmetic below.
		float overlap = series.GetOverlap() / 100f;
		float gapWidth = series.GetGapWidth() / 100f;
		ValueAxis categoryAxis;
		ValueAxis valueAxis;
		int seriesCount;
		IntList categoryIndices;
		// The axis group decides which pair of axes, which series count and which list of category
		// indices the layout uses; pointCount below comes from that category list, not from the
		// series itself.
		if (axisGroup == AxisGroup.Primary)
		{
			categoryAxis = chartArea.GetPrimaryCategoryAxis();
			valueAxis = chartArea.GetPrimaryValueAxis();
			seriesCount = seriesCollection.CountSeries(AxisGroup.Primary, chartType);
			categoryIndices = AxisLabelLayout.MeasureAllLabels(chartArea.GetSeriesCollection().GetPrimarySeries(), chartArea.GetPlotEmpty());
		}
		else
		{
			categoryAxis = chartArea.GetSecondaryCategoryAxis();
			valueAxis = chartArea.GetSecondaryValueAxis();
			seriesCount = seriesCollection.CountSeries(AxisGroup.Secondary, chartType);
			categoryIndices = AxisLabelLayout.MeasureAllLabels(chartArea.GetSeriesCollection().GetSecondarySeries(), chartArea.GetPlotEmpty());
		}

		// The baseline is the pixel row of value zero. With minimum 0, maximum 1, Y 10 and height
		// 200 it is 10 + 1/1*200 = 210, the bottom edge; with minimum -1 and maximum 1 it falls at
		// the middle, 110. On a reversed axis the same distance is measured up from the bottom
		// edge.
		float baseline;
		if (!valueAxis.GetIsReversed())
		{
			baseline = drawRect.Y + (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * drawRect.Height;
		}
		else
		{
			baseline = drawRect.Bottom - (float)valueAxis.GetMaximum() / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * drawRect.Height;
		}
		ArrayList arrayList = new ArrayList();
		int pointCount = categoryIndices.GetCount();
		DateUnit baseUnit = categoryAxis.GetBaseUnit();
		int minCategory = (int)categoryAxis.GetMinimum();
		int maxCategory = (int)categoryAxis.GetMaximum();
		float slotCount;
		// The slot count is the number of base date units between the axis minimum and maximum.
		// Between-category layout, or a visible data table, adds one slot so each category gets a
		// full slot. Otherwise the count is forced to at least 1 to avoid dividing by zero, and
		// HalfSlotShift adds half a slot.
		if (categoryAxis.GetIsBetweenCategories() || chartArea.GetShowDataTable())
		{
			slotCount = AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, chartArea.GetPlotEmpty()) + 1;
		}
		else
		{
			slotCount = AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, chartArea.GetPlotEmpty());
			if (slotCount == 0f)
			{
				slotCount = 1f;
			}
			if (categoryAxis.HalfSlotShift)
			{
				slotCount += 0.5f;
			}
		}
		// Example: categories 0 to 4 with between-category layout give 5 slots, so a 500-pixel
		// plot gives slotWidth 100.
		double slotWidth = (double)drawRect.Width / (double)slotCount;
		ArrayList connectorPoints = new ArrayList();
		for (int i = 0; i < pointCount; i++)
		{
			ShapeNode3 point = series.GetPoints().GetPoint(i);
			// ComputeSpacing derives the width of one bar from the slot width, the number of
			// stacked series, the overlap and the gap; the gap and overlap pixel sizes below are
			// fractions of that width.
			float barWidth = ComputeSpacing(slotWidth, seriesCount, overlap, gapWidth);
			float overlapWidth = barWidth * overlap;
			float gapSize = barWidth * gapWidth;
			int category = categoryIndices[i];
			int originalCategory = category;
			// The category is snapped to the start of its base unit before its offset is measured.
			// originalCategory keeps the unsnapped value for the range test on hit entries.
			category = AxisGridPainter.StartOf(baseUnit, category, chartArea.GetPlotEmpty());
			int offsetUnits = AxisGridPainter.DiffUnits(baseUnit, category, minCategory, chartArea.GetPlotEmpty());
			float offset = (float)(slotWidth * offsetUnits);
			// Without between-category layout, categories sit on slot boundaries, so the slot is
			// pulled back half a slot to centre the bar on its tick. Example: slotWidth 100 and
			// offsetUnits 2 give offset 200 - 50 = 150.
			if (!categoryAxis.GetIsBetweenCategories() && !chartArea.GetShowDataTable())
			{
				offset -= (float)(slotWidth / 2d);
			}
			float left;
			// On a reversed category axis the x position is mirrored from the right edge, and the
			// bar width is subtracted so that the rectangle still extends to the right of left.
			// The 1-pixel term nudges the bar inward on both branches.
			if (categoryAxis.GetIsReversed())
			{
				left = drawRect.X + drawRect.Width - offset - gapSize / 2f - barWidth - 1f;
			}
			else
			{
				left = drawRect.X + offset + gapSize / 2f + 1f;
			}

			IList stackedSeries = seriesCollection.GetSeriesList(axisGroup, chartType);
			int stackIndex = seriesCollection.GetStackIndex(series, axisGroup, chartType);
			// A stack index of -1 means the series was not found among the stacked series. The
			// method then stops and returns the entries gathered so far.
			if (stackIndex == -1)
			{
				return arrayList;
			}
			int seriesIndex = series.GetIndex();
			// Each series in the stack moves one bar width, less the overlap, along the category
			// axis. Index 0 stays at the slot start.
			if (categoryAxis.GetIsReversed())
			{
				left -= stackIndex * (barWidth - overlapWidth);
			}
			else
			{
				left += stackIndex * (barWidth - overlapWidth);
			}
			// Holds rectangle/above-baseline pairs for this point only; ConnectSegments receives
			// it after the point is processed.
			ArrayList arrayList2 = new ArrayList();
			if (point != null)
			{
				double value = point.GetOpacity();
				double stackTop = value;
				double total = 0d;
				// A positive or zero value stacks only on earlier positive values, and a negative
				// value stacks only on earlier non-positive values. Positive and negative parts
				// therefore grow away from the baseline separately. Example: earlier values 2 and
				// -1 with value 3 give stackTop 5.
				if (value >= 0d)
				{
					for (int j = 0; j < stackIndex; j++)
					{
						ShapeNode3 other = ((Series)stackedSeries[j]).GetPoints().GetPoint(i);
						if (other != null)
						{
							double otherValue = other.GetOpacity();
							if (otherValue > 0d)
							{
								stackTop += otherValue;
							}
						}
					}
				}
				else
				{
					for (int k = 0; k < stackIndex; k++)
					{
						ShapeNode3 other2 = ((Series)stackedSeries[k]).GetPoints().GetPoint(i);
						if (other2 != null)
						{
							double otherValue2 = other2.GetOpacity();
							if (otherValue2 <= 0d)
							{
								stackTop += otherValue2;
							}
						}
					}
				}
				// The total sums absolute values over every series in the stack, including this
				// one and later ones, so each category's bars together fill the full percentage.
				for (int l = 0; l < stackedSeries.Count; l++)
				{
					ShapeNode3 other3 = ((Series)stackedSeries[l]).GetPoints().GetPoint(i);
					if (other3 != null)
					{
						double otherValue3 = other3.GetOpacity();
						total += Math.Abs(otherValue3);
					}
				}
				float barHeight = 0f;
				float stackHeight = 0f;
				// Example: stack values 2, 3 and 5, with this series second, give stackTop 5 and
				// total 10. On a 0..1 axis with height 200 that is stackHeight 100 and barHeight
				// 60. A zero total leaves both heights at zero.
				if (total != 0d)
				{
					barHeight = (float)(Math.Abs(value) / total / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * drawRect.Height);
					stackHeight = (float)(Math.Abs(stackTop) / total / (valueAxis.GetMaximum() - valueAxis.GetMinimum()) * drawRect.Height);
				}
				// A zero-height bar still produces hit and series-line data below, but its point
				// label is not painted.
				bool flag = false;
				if (barHeight == 0f)
				{
					flag = true;
				}
				DataLabel errorBar = series.GetDataLabel();
				// Error bars are added only when the series' DataLabel exists, its LabelMode2 is
				// not None, and GetIsEnabled is false for the point.
				if (errorBar != null && errorBar.GetLabelMode() != LabelMode2.None && !point.GetIsEnabled())
				{
					PointF location = new PointF(left + barWidth / 2f, baseline);
					double errorLow = 0d;
					double errorHigh = 0d;
					float param = 0f;
					float param2 = 0f;
					if (errorBar != null)
					{
						ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, i, series.GetPoints(), pointCount, ref errorLow, ref errorHigh);
						// The error range is divided by the same category total as the bar, so it
						// is scaled like the bar's percentage height.
						errorHigh = total != 0d ? errorHigh / total : 0d;
						errorLow = total != 0d ? errorLow / total : 0d;
						param = (float)errorLow / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * drawRect.Height;
						param2 = (float)errorHigh / (float)(valueAxis.GetMaximum() - valueAxis.GetMinimum()) * drawRect.Height;
						// The error bar is anchored at the bar's far end: above the baseline for
						// positive and zero values, below it for negative values, and mirrored on
						// a reversed axis.
						if (!valueAxis.GetIsReversed())
						{
							if (value < 0d)
							{
								location.Y += stackHeight;
							}
							else
							{
								location.Y -= stackHeight;
							}
						}
						else if (value < 0d)
						{
							location.Y -= stackHeight;
						}
						else
						{
							location.Y += stackHeight;
						}
					}
					errorBar.AddErrorBar(location, param, param2);
				}
				// For a positive value on a normal axis, top is the stack's far end, baseline -
				// stackHeight, and the bar hangs barHeight down from it. For a negative value the
				// rectangle ends at baseline + stackHeight. A reversed axis swaps the two cases.
				float top;
				if (!valueAxis.GetIsReversed())
				{
					if (value < 0d)
					{
						top = baseline + stackHeight - barHeight;
					}
					else
					{
						top = baseline - stackHeight;
					}
				}
				else if (value < 0d)
				{
					top = baseline - stackHeight;
				}
				else
				{
					top = baseline + stackHeight - barHeight;
				}
				RectangleF rectangleF = new RectangleF(left, top, barWidth, barHeight);
				// An unclipped copy is kept so that IsWithinBounds judges the bar's full extent,
				// while drawing and hit testing use the clipped rectangle.
				RectangleF rectangleF2 = new RectangleF(rectangleF.X, rectangleF.Y, rectangleF.Width, rectangleF.Height);
				// The bar is cut at the plot's top edge. At the bottom it is cut only when it
				// overshoots by more than one pixel.
				if (rectangleF.Y < drawRect.Y)
				{
					rectangleF.Height -= drawRect.Y - rectangleF.Y;
					rectangleF.Y = (float)drawRect.Y;
				}
				if (rectangleF.Bottom > drawRect.Bottom + 1)
				{
					rectangleF.Height -= rectangleF.Bottom - drawRect.Bottom;
				}
				// Bars wholly outside the plot horizontally produce no label, hit entry or
				// series-line data. A bar that only partly overlaps is trimmed on the side that
				// overhangs.
				if (rectangleF.Right >= drawRect.X && rectangleF.Left <= drawRect.Right)
				{
					if (rectangleF.X < drawRect.X)
					{
						rectangleF.Width -= drawRect.X - rectangleF.X;
						rectangleF.X = (float)drawRect.X;
					}
					else if (rectangleF.Right > drawRect.Right)
					{
						rectangleF.Width -= rectangleF.Right - drawRect.Right;
					}
					// Bars trimmed to less than about a third of their width are dropped. Example:
					// barWidth 31 requires a clipped width of at least 9, since 9 + 1 >= 30 / 3.
					if (rectangleF.Width + 1f >= (barWidth - 1f) / 3f)
					{
						if (!flag)
						{
							PaintPointLabel(canvas, point, rectangleF, baseline, valueAxis, drawRect);
						}
						object[] item = new object[5];
						bool inters;
						// The above-baseline flag comes from the rectangle's centre. A zero-height
						// bar sits exactly on the baseline, so for a zero value it is decided by
						// axis direction: true on a normal axis, false on a reversed one.
						if (rectangleF.Y + rectangleF.Height / 2f < baseline)
						{
							inters = true;
						}
						else if (value != 0d)
						{
							inters = false;
						}
						else if (valueAxis.GetIsReversed())
						{
							inters = false;
						}
						else
						{
							inters = true;
						}
						item[0] = seriesIndex;
						item[1] = i;
						item[2] = rectangleF;
						item[3] = categoryAxis;
						item[4] = inters;
						// A hit entry is recorded only for points whose GetIsReadOnly is false,
						// whose unclipped bar passes IsWithinBounds, and whose category lies
						// within the axis minimum and maximum.
						if (!point.GetIsReadOnly() && IsWithinBounds(rectangleF2, drawRect, point.GetLineFormat(), flag) && originalCategory >= minCategory && category <= maxCategory)
						{
							arrayList.Add(item);
						}
						// Series lines need each bar's clipped rectangle together with its side of
						// the baseline, stored as consecutive pairs.
						if (series.GetHasSeriesLines())
						{
							arrayList2.Add(rectangleF);
							arrayList2.Add(inters);
						}
					}
				}
			}
			// ConnectSegments runs for every category, even when the point is null or was clipped
			// away. In those cases it receives an empty list, while connectorPoints carries its
			// state from one category to the next by reference.
			ConnectSegments(canvas, series, ref connectorPoints, arrayList2);
		}
		return arrayList;
	}

	/// <summary>
	/// Lays out 100%-stacked line series, with or without markers, on a category axis that is not a
	/// date axis. Points are spaced evenly by index: length points, or the fixed axis maximum when
	/// UseFixedMaximum is set. In dynamic mode only error bars are registered and null is returned.
	/// Otherwise the method returns four-element hit entries (series index, point index, vertex,
	/// category axis) for the target series.
	/// </summary>
	internal static ArrayList CreateSeriesPoints(Canvas canvas, Series series, Rectangle drawRect, float extraDrop, int length, bool dynamic)
	{
		ChartArea chartArea = series.GetChartArea();
		ChartType2[] chartTypes = new ChartType2[2];
		chartTypes[0] = ChartType2.Line100PercentStacked;
		chartTypes[1] = ChartType2.Line100PercentStackedWithMarkers;
		AxisGroup axisGroup = series.GetAxisGroup();
		ValueAxis axis;
		ValueAxis verticalAxis;
		if (axisGroup == AxisGroup.Primary)
		{
			axis = chartArea.GetPrimaryCategoryAxis();
			verticalAxis = chartArea.GetPrimaryValueAxis();
		}
		else
		{
			axis = chartArea.GetSecondaryCategoryAxis();
			verticalAxis = chartArea.GetSecondaryValueAxis();
		}

		// Date category axes need unit-based spacing, so the whole layout is delegated to
		// CreateClusteredBars.
		if (axis.GetAxisKind() == AxisKind3.Date)
		{
			return CreateClusteredBars(canvas, series, drawRect, extraDrop, dynamic);
		}
		float num;
		// Same zero-value baseline as in CreateStackedBars: the maximum's share of the axis span,
		// measured from the top edge, or from the bottom edge on a reversed axis.
		if (!verticalAxis.GetIsReversed())
		{
			num = drawRect.Y + (float)verticalAxis.GetMaximum() / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
		}
		else
		{
			num = drawRect.Bottom - (float)verticalAxis.GetMaximum() / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
		}
		SeriesCollection seriesCollection = chartArea.GetSeriesCollection();
		float gapWidth = series.GetGapWidth() / 100f;
		double valueAreaMin = verticalAxis.GetMinimum();
		double valueAreaMax = verticalAxis.GetMaximum();
		bool hasDropLines = series.GetHasDropLines();
		ChartLineStyle dropLines = series.GetDropLines();
		ChartLineStyle highLowLines = series.GetHighLowLines();
		ErrorBarBrush upBars = series.GetUpBars();
		ErrorBarBrush downBars = series.GetDownBars();
		ArrayList arrayList = new ArrayList();

		// With a fixed axis maximum, that maximum sets the slot count instead of the number of
		// points. Points beyond it then fall outside the plot width.
		int count = length;
		if (axis.UseFixedMaximum)
		{
			count = (int)axis.GetMaximum();
		}

		float num3;
		// Between-category layout uses one slot per point. Otherwise n points span n - 1 gaps, at
		// least 1, plus half a gap when HalfSlotShift is set. Example: 5 points, width 400, not
		// between: 4 gaps, so num4 is 100 and point 2 sits at X + 200.
		if (axis.GetIsBetweenCategories() || chartArea.GetShowDataTable())
		{
			num3 = count;
		}
		else
		{
			num3 = count - 1;
			if (num3 == 0f)
			{
				num3 = 1f;
			}
			if (axis.HalfSlotShift)
			{
				num3 += 0.5f;
			}
		}
		double num4 = (double)drawRect.Width / (double)num3;
		ArrayList arrayList2 = new ArrayList();
		ArrayList arrayList3 = new ArrayList();
		// Every series of the two line chart types in this axis group is walked, not only the
		// target series. The high-low, drop and up/down pass needs all their vertices.
		IList chartSeriesArrayList = seriesCollection.GetSeriesList(axisGroup, chartTypes);
		for (int i = 0; i < chartSeriesArrayList.Count; i++)
		{
			Series current = (Series)chartSeriesArrayList[i];
			// When DrawSingleSeries is set, only the target series is laid out. The list of point
			// lists then has a single entry.
			if (!chartArea.GetDrawSingleSeries() || current.Equals(series))
			{
				int stackIndex = seriesCollection.GetStackIndex(current, axisGroup, chartTypes);
				int combinedIndex = current.GetIndex();
				ArrayList arrayList4 = new ArrayList();
				IntList pointIndices = new IntList();
				DataPointCollection dataPoints = current.GetPoints();
				for (int j = 0; j < length; j++)
				{
					ShapeNode3 seriesElement = dataPoints.GetPoint(j);
					// A null or read-only point becomes a null entry further down, so each index j
					// still adds exactly one slot to the series' point list and positions stay
					// aligned with point indices.
					if (seriesElement != null && !seriesElement.GetIsReadOnly())
					{
						// x starts at j slots from the left edge, moves half a slot right with
						// between-category layout, and is mirrored from the right edge on a
						// reversed axis.
						double num5 = (float)num4 * j;
						if (axis.GetIsBetweenCategories() || chartArea.GetShowDataTable())
						{
							num5 += (float)(num4 / 2d);
						}
						if (axis.GetIsReversed())
						{
							num5 = drawRect.X + drawRect.Width - num5;
						}
						else
						{
							num5 = drawRect.X + num5;
						}
						double value = seriesElement.GetOpacity();
						double num6 = value;
						double num7 = 0.0;
						// The stack sum and category total follow the same rules as in
						// CreateStackedBars: same-sign earlier values are added, and absolute
						// values over all series are summed.
						if (value >= 0.0)
						{
							for (int k = 0; k < stackIndex; k++)
							{
								ShapeNode3 seriesElement2 = ((Series)chartSeriesArrayList[k]).GetPoints().GetPoint(j);
								if (seriesElement2 != null)
								{
									double value2 = seriesElement2.GetOpacity();
									if (value2 > 0.0)
									{
										num6 += value2;
									}
								}
							}
						}
						else
						{
							for (int l = 0; l < stackIndex; l++)
							{
								ShapeNode3 seriesElement3 = ((Series)chartSeriesArrayList[l]).GetPoints().GetPoint(j);
								if (seriesElement3 != null)
								{
									double value3 = seriesElement3.GetOpacity();
									if (value3 <= 0.0)
									{
										num6 += value3;
									}
								}
							}
						}
						for (int m = 0; m < chartSeriesArrayList.Count; m++)
						{
							ShapeNode3 seriesElement4 = ((Series)chartSeriesArrayList[m]).GetPoints().GetPoint(j);
							if (seriesElement4 != null)
							{
								double value4 = seriesElement4.GetOpacity();
								num7 += Math.Abs(value4);
							}
						}
						float height;
						if (num7 == 0.0)
						{
							height = 0f;
						}
						else
						{
							// Only the cumulative height matters for a line vertex; there is no
							// separate segment height as with bars. A zero total puts the vertex
							// on the baseline.
							height = (float)Math.Abs(num6) / (float)num7 / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
						}
						DataLabel errorBar = series.GetDataLabel();
						// Error bars are registered only while walking the target series, and only
						// for points whose GetIsEnabled is false.
						if (errorBar != null && errorBar.GetLabelMode() != LabelMode2.None && current.Equals(series) && !seriesElement.GetIsEnabled())
						{
							PointF location = new PointF((float)num5, num);
							double num8 = 0.0;
							double num9 = 0.0;
							float param = 0f;
							float param2 = 0f;
							if (errorBar != null)
							{
								ErrorBarRenderer.ComputeErrorRange(verticalAxis, errorBar, value, j, series.GetPoints(), length, ref num8, ref num9);
								// Here the error range is multiplied by 100 before being divided
								// by the category total.
								num9 = ((num7 == 0.0) ? 0.0 : (num9 * 100.0 / num7));
								num8 = ((num7 == 0.0) ? 0.0 : (num8 * 100.0 / num7));
								param = (float)num8 / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
								param2 = (float)num9 / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
								if (!verticalAxis.GetIsReversed())
								{
									if (value < 0.0)
									{
										location.Y += height;
									}
									else
									{
										location.Y -= height;
									}
								}
								else if (value < 0.0)
								{
									location.Y -= height;
								}
								else
								{
									location.Y += height;
								}
							}
							if (current.Equals(series))
							{
								errorBar.AddErrorBar(location, param, param2);
							}
						}
						// Dynamic mode skips vertex creation entirely; only the error bars above
						// have been added.
						if (!dynamic)
						{
							float num10;
							if (!verticalAxis.GetIsReversed())
							{
								if (value < 0.0)
								{
									num10 = num + height;
								}
								else
								{
									num10 = num - height;
								}
							}
							else if (value < 0.0)
							{
								num10 = num - height;
							}
							else
							{
								num10 = num + height;
							}
							// Every series' vertex goes into its own list. Only the target series
							// contributes to the clamping list and to the hit entries.
							PointF point = new PointF((float)num5, (float)num10);
							arrayList4.Add(point);
							pointIndices.Add(j);
							if (current.Equals(series))
							{
								arrayList3.Add(point);
								object[] item = new object[4];
								item[0] = combinedIndex;
								item[1] = j;
								item[2] = point;
								item[3] = axis;
								// IsValueInRange receives the value axis maximum and minimum
								// multiplied by 100.
								if (IsValueInRange(seriesElement, valueAreaMax * 100.0, valueAreaMin * 100.0))
								{
									arrayList2.Add(item);
								}
							}
						}
					}
					else
					{
						arrayList4.Add(null);
						pointIndices.Add(j);
						if (current.Equals(series))
						{
							arrayList3.Add(null);
						}
					}
				}
				// Connecting lines are drawn only for the target series; the other series' lists
				// are kept just for the cross-series pass.
				if (current.Equals(series))
				{
					DrawConnectedLines(canvas, current, arrayList4, pointIndices, drawRect);
				}
				arrayList.Add(arrayList4);
			}
		}
		// No point lists were built in dynamic mode, so the clamping and cross-series steps are
		// skipped.
		if (dynamic)
		{
			return null;
		}
		if (!chartArea.GetDrawSingleSeries())
		{
			// PointPlacer.ClampPointsToBounds receives the target series' vertices, with nulls
			// kept in place for gaps.
			PointPlacer.ClampPointsToBounds(canvas, series, arrayList3, drawRect);
		}
		// This pass runs only when all stacked series were laid out, so list j of the point lists
		// belongs to series j of chartSeriesArrayList.
		if (!chartArea.GetDrawSingleSeries())
		{
			if (series.GetHasHighLowLines() || series.GetHasDropLines() || series.GetHasUpDownBars())
			{
				// For each category it finds the largest and smallest vertex Y across the series,
				// the x position, and the Y values of the first and last series.
				for (int i = 0; i < length; i++)
				{
					bool flag = false;
					bool flag2 = false;
					float num11 = 0f;
					float num12 = 0f;
					float num13 = 0f;
					bool flag3 = false;
					bool flag4 = false;
					float num14 = 0f;
					float num15 = 0f;
					for (int j = 0; j < arrayList.Count; j++)
					{
						ArrayList arrayList5 = (ArrayList)arrayList[j];
						ShapeNode3 seriesElement5 = ((Series)chartSeriesArrayList[j]).GetPoints().GetPoint(i);
						// Points reporting GetIsSelected or IsPlaceholder are left out of the
						// extremes; null points still pass this test but are skipped by the null
						// check.
						if (seriesElement5 == null || (!seriesElement5.GetIsSelected() && !seriesElement5.IsPlaceholder()))
						{
							if (arrayList5.Count > i && arrayList5[i] != null)
							{
								PointF pointF = (PointF)arrayList5[i];
								num13 = pointF.X;
								// The first vertex seeds both extremes. The second sets flag2,
								// which marks that at least two vertices exist. After that num11
								// tracks the largest Y, lowest on screen, and num12 the smallest
								// Y.
								if (!flag)
								{
									num11 = pointF.Y;
									num12 = pointF.Y;
									flag = true;
								}
								else if (!flag2)
								{
									if (num11 < pointF.Y)
									{
										num12 = num11;
										num11 = pointF.Y;
										flag2 = true;
									}
									else
									{
										num12 = pointF.Y;
										flag2 = true;
									}
								}
								else
								{
									if (num11 < pointF.Y)
									{
										num11 = pointF.Y;
									}
									if (num12 > pointF.Y)
									{
										num12 = pointF.Y;
									}
								}
								// Because the last-series test is an else branch, a single-series
								// stack never sets flag4, so up/down bars need at least two
								// series.
								if (j == 0)
								{
									num14 = pointF.Y;
									flag3 = true;
								}
								else if (j == arrayList.Count - 1)
								{
									num15 = pointF.Y;
									flag4 = true;
								}
							}
						}
					}
					// High-low and drop lines are added only while laying out the last series in
					// the stack, so each category's line is added once rather than once per
					// series.
					if (series.Equals(chartSeriesArrayList[chartSeriesArrayList.Count - 1]))
					{
						if (series.GetHasHighLowLines() && flag && flag2)
						{
							highLowLines.AddLine(num13, num11, num13, num12);
						}
						else if (hasDropLines && flag)
						{
							// A drop line runs from the topmost vertex, the smallest Y, down to
							// extraDrop, and is used only when there is no high-low line.
							dropLines.AddLine(num13, num12, num13, extraDrop);
						}
					}
					if (series.GetHasUpDownBars() && flag3 && flag4)
					{
						// Up/down bars are one slot wide, narrowed by the gap. Example: num4 100
						// and gapWidth 1.5 give a width of 40.
						int num16 = (int)(num4 / (1f + gapWidth));
						RectangleF rect = default(RectangleF);
						// If the first series' vertex is at or above the last series' vertex on
						// screen, the rectangle goes to the down-bar brush; otherwise it goes to
						// the up-bar brush.
						if (num14 <= num15)
						{
							rect.Width = (float)num16;
							rect.Height = num15 - num14;
							rect.X = num13 - rect.Width / 2f;
							rect.Y = num14;
							AdjustElementBounds(canvas, downBars, rect);
						}
						else
						{
							rect.Width = (float)num16;
							rect.Height = num14 - num15;
							rect.X = num13 - rect.Width / 2f;
							rect.Y = num15;
							AdjustElementBounds(canvas, upBars, rect);
						}
					}
				}
			}
		}
		return arrayList2;
	}

	/// <summary>
	/// Date-axis variant of CreateSeriesPoints. Points are placed by the number of base date units
	/// between their snapped category and the axis minimum. Vertices are inserted in axis order,
	/// and read-only points are placed and then marked as removed. It returns the same four-element
	/// hit entries, or null in dynamic mode.
	/// </summary>
	private static ArrayList CreateClusteredBars(Canvas canvas, Series series, Rectangle drawRect, float extraDrop, bool dynamic)
	{
		ChartArea chartArea = series.GetChartArea();
		ChartType2[] chartTypes = new ChartType2[2];
		chartTypes[0] = ChartType2.Line100PercentStacked;
		chartTypes[1] = ChartType2.Line100PercentStackedWithMarkers;
		AxisGroup axisGroup = series.GetAxisGroup();
		SeriesCollection seriesCollection = chartArea.GetSeriesCollection();
		float gapWidth = series.GetGapWidth() / 100f;
		ValueAxis axis;
		ValueAxis verticalAxis;
		IntList categoryIndices;
		if (axisGroup == AxisGroup.Primary)
		{
			axis = chartArea.GetPrimaryCategoryAxis();
			verticalAxis = chartArea.GetPrimaryValueAxis();
			categoryIndices = AxisLabelLayout.MeasureAllLabels(chartArea.GetSeriesCollection().GetPrimarySeries(), chartArea.GetPlotEmpty());
		}
		else
		{
			axis = chartArea.GetSecondaryCategoryAxis();
			verticalAxis = chartArea.GetSecondaryValueAxis();
			categoryIndices = AxisLabelLayout.MeasureAllLabels(chartArea.GetSeriesCollection().GetSecondarySeries(), chartArea.GetPlotEmpty());
		}
		float num;
		if (!verticalAxis.GetIsReversed())
		{
			num = drawRect.Y + (float)verticalAxis.GetMaximum() / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
		}
		else
		{
			num = drawRect.Bottom - (float)verticalAxis.GetMaximum() / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
		}
		double valueAreaMin = verticalAxis.GetMinimum();
		double valueAreaMax = verticalAxis.GetMaximum();
		bool hasDropLines = series.GetHasDropLines();
		ChartLineStyle dropLines = series.GetDropLines();
		ChartLineStyle highLowLines = series.GetHighLowLines();
		ErrorBarBrush upBars = series.GetUpBars();
		ErrorBarBrush downBars = series.GetDownBars();
		// The number of points comes from the measured category list, not from a length argument.
		// Every series is indexed by those category positions.
		int pointCount = categoryIndices.GetCount();
		DateUnit baseUnit = axis.GetBaseUnit();
		int minCategory = (int)axis.GetMinimum();
		int maxCategory = (int)axis.GetMaximum();
		float num3;
		// Same slot count rule as in CreateStackedBars: date units from minimum to maximum, plus
		// one for between-category layout, otherwise at least one plus an optional half slot.
		if (axis.GetIsBetweenCategories() || chartArea.GetShowDataTable())
		{
			num3 = AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, chartArea.GetPlotEmpty()) + 1;
		}
		else
		{
			num3 = AxisGridPainter.DiffUnits(baseUnit, maxCategory, minCategory, chartArea.GetPlotEmpty());
			if (num3 == 0f)
			{
				num3 = 1f;
			}
			if (axis.HalfSlotShift)
			{
				num3 += 0.5f;
			}
		}
		double num4 = (double)drawRect.Width / (double)num3;
		float majorWidth = 0f;
		ArrayList arrayList2 = new ArrayList();
		ArrayList arrayList = new ArrayList();
		ArrayList arrayList3 = new ArrayList();
		IList chartSeriesArrayList = seriesCollection.GetSeriesList(axisGroup, chartTypes);
		for (int i = 0; i < chartSeriesArrayList.Count; i++)
		{
			Series current = (Series)chartSeriesArrayList[i];
			if (!chartArea.GetDrawSingleSeries() || current.Equals(series))
			{
				int stackIndex = seriesCollection.GetStackIndex(current, axisGroup, chartTypes);
				int combinedIndex = current.GetIndex();
				ArrayList arrayList4 = new ArrayList();
				IntList pointIndices = new IntList();
				IntList removedIndices = new IntList();
				for (int j = 0; j < pointCount; j++)
				{
					ShapeNode3 seriesElement = current.GetPoints().GetPoint(j);
					if (seriesElement != null)
					{
						int category = categoryIndices[j];
						int originalCategory = category;
						// The category is snapped to the start of its base unit before the offset
						// is counted, and the unsnapped value is kept for the hit-entry range
						// test.
						category = AxisGridPainter.StartOf(baseUnit, category, chartArea.GetPlotEmpty());
						int offsetUnits = AxisGridPainter.DiffUnits(baseUnit, category, minCategory, chartArea.GetPlotEmpty());
						float offset = (float)(num4 * offsetUnits);
						// majorWidth is the pixel width of one major unit starting at this
						// category. It is overwritten for each non-null point, so the up/down bars
						// below use the last value computed.
						majorWidth = (float)(num4 * AxisGridPainter.DiffUnits(baseUnit, AxisGridPainter.AddUnits(axis.GetBaseUnit(), axis.GetMajorUnitScale(), (int)axis.GetMajorUnit(), category, chartArea.GetPlotEmpty()), category, chartArea.GetPlotEmpty()));
						// Unlike the bar layout, which shifts left by half a slot when not between
						// categories, the line vertex moves right by half a slot when between
						// categories, to the slot centre.
						if (axis.GetIsBetweenCategories() || chartArea.GetShowDataTable())
						{
							offset += (float)(num4 / 2d);
						}
						float num5;
						if (axis.GetIsReversed())
						{
							num5 = drawRect.X + drawRect.Width - offset;
						}
						else
						{
							num5 = drawRect.X + offset;
						}
						double value = seriesElement.GetOpacity();
						double num6 = value;
						double num7 = 0.0;
						if (value >= 0.0)
						{
							for (int k = 0; k < stackIndex; k++)
							{
								ShapeNode3 seriesElement2 = ((Series)chartSeriesArrayList[k]).GetPoints().GetPoint(j);
								if (seriesElement2 != null)
								{
									double value2 = seriesElement2.GetOpacity();
									if (value2 > 0.0)
									{
										num6 += value2;
									}
								}
							}
						}
						else
						{
							for (int l = 0; l < stackIndex; l++)
							{
								ShapeNode3 seriesElement3 = ((Series)chartSeriesArrayList[l]).GetPoints().GetPoint(j);
								if (seriesElement3 != null)
								{
									double value3 = seriesElement3.GetOpacity();
									if (value3 <= 0.0)
									{
										num6 += value3;
									}
								}
							}
						}
						for (int m = 0; m < chartSeriesArrayList.Count; m++)
						{
							ShapeNode3 seriesElement4 = ((Series)chartSeriesArrayList[m]).GetPoints().GetPoint(j);
							if (seriesElement4 != null)
							{
								double value4 = seriesElement4.GetOpacity();
								num7 += Math.Abs(value4);
							}
						}
						float height;
						if (num7 == 0.0)
						{
							height = 0f;
						}
						else
						{
							height = (float)Math.Abs(num6) / (float)num7 / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
						}
						DataLabel errorBar = series.GetDataLabel();
						// Unlike the even-spaced variant, read-only points get no error bar here.
						if (errorBar != null && errorBar.GetLabelMode() != LabelMode2.None && current.Equals(series) && !seriesElement.GetIsEnabled() && !seriesElement.GetIsReadOnly())
						{
							PointF location = new PointF(num5, num);
							double num8 = 0.0;
							double num9 = 0.0;
							float param = 0f;
							float param2 = 0f;
							ErrorBarRenderer.ComputeErrorRange(verticalAxis, errorBar, value, j, series.GetPoints(), pointCount, ref num8, ref num9);
							num9 = ((num7 == 0.0) ? 0.0 : (num9 * 100.0 / num7));
							num8 = ((num7 == 0.0) ? 0.0 : (num8 * 100.0 / num7));
							param = (float)num8 / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
							param2 = (float)num9 / (float)(verticalAxis.GetMaximum() - verticalAxis.GetMinimum()) * drawRect.Height;
							if (!verticalAxis.GetIsReversed())
							{
								if (value < 0.0)
								{
									location.Y += height;
								}
								else
								{
									location.Y -= height;
								}
							}
							else if (value < 0.0)
							{
								location.Y -= height;
							}
							else
							{
								location.Y += height;
							}
							errorBar.AddErrorBar(location, param, param2);
						}
						if (!dynamic)
						{
							float num10;
							if (!verticalAxis.GetIsReversed())
							{
								if (value < 0.0)
								{
									num10 = num + height;
								}
								else
								{
									num10 = num - height;
								}
							}
							else if (value < 0.0)
							{
								num10 = num - height;
							}
							else
							{
								num10 = num + height;
							}
							PointF point = new PointF(num5, num10);
							// Read-only points still receive a position so ordering stays
							// consistent. Their indices are collected so they can be marked after
							// the list is complete.
							if (seriesElement.GetIsReadOnly())
							{
								removedIndices.Add(j);
							}
							// ChartGeometry.InsertPointOrdered places the vertex and its point
							// index into the series' lists according to the axis direction,
							// instead of simply appending.
							ChartGeometry.InsertPointOrdered(point, arrayList4, pointIndices, j, axis.GetIsReversed());
							if (current.Equals(series) && !seriesElement.GetIsReadOnly())
							{
								arrayList3.Add(point);
								object[] item = new object[4];
								item[0] = combinedIndex;
								item[1] = j;
								item[2] = point;
								item[3] = axis;
								// Besides the value-range check, hit entries require the category
								// to lie within the category axis minimum and maximum.
								if (IsValueInRange(seriesElement, valueAreaMax * 100.0, valueAreaMin * 100.0) && originalCategory >= minCategory && category <= maxCategory)
								{
									arrayList2.Add(item);
								}
							}
						}
					}
					else
					{
						// Gaps follow the same ordering as the vertices: on a reversed axis they
						// go to the front, otherwise to the end.
						if (axis.GetIsReversed())
						{
							arrayList4.Insert(0, null);
							pointIndices.Insert(0, j);
						}
						else
						{
							arrayList4.Add(null);
							pointIndices.Add(j);
						}
						if (current.Equals(series))
						{
							arrayList3.Add(null);
						}
					}
				}
				// Removal is applied only after all points are inserted, so the inserted positions
				// are already final.
				ChartGeometry.MarkRemovedPoints(arrayList4, pointIndices, removedIndices);
				if (current.Equals(series))
				{
					DrawConnectedLines(canvas, current, arrayList4, pointIndices, drawRect);
				}
				arrayList.Add(arrayList4);
			}
		}
		if (dynamic)
		{
			return null;
		}
		if (!chartArea.GetDrawSingleSeries())
		{
			PointPlacer.ClampPointsToBounds(canvas, series, arrayList3, drawRect);
		}
		if (!chartArea.GetDrawSingleSeries())
		{
			if (series.GetHasHighLowLines() || series.GetHasDropLines() || series.GetHasUpDownBars())
			{
				// Same cross-series pass as in CreateSeriesPoints, but it runs over the measured
				// category count, and each point list is read by position i.
				for (int i = 0; i < pointCount; i++)
				{
					bool flag = false;
					bool flag2 = false;
					float num11 = 0f;
					float num12 = 0f;
					float num13 = 0f;
					bool flag3 = false;
					bool flag4 = false;
					float num14 = 0f;
					float num15 = 0f;
					for (int j = 0; j < arrayList.Count; j++)
					{
						ArrayList arrayList5 = (ArrayList)arrayList[j];
						ShapeNode3 seriesElement5 = ((Series)chartSeriesArrayList[j]).GetPoints().GetPoint(i);
						if (seriesElement5 == null || (!seriesElement5.GetIsSelected() && !seriesElement5.IsPlaceholder()))
						{
							if (arrayList5.Count > i && arrayList5[i] != null)
							{
								PointF pointF = (PointF)arrayList5[i];
								num13 = pointF.X;
								if (!flag)
								{
									num11 = pointF.Y;
									num12 = pointF.Y;
									flag = true;
								}
								else if (!flag2)
								{
									if (num11 < pointF.Y)
									{
										num12 = num11;
										num11 = pointF.Y;
										flag2 = true;
									}
									else
									{
										num12 = pointF.Y;
										flag2 = true;
									}
								}
								else
								{
									if (num11 < pointF.Y)
									{
										num11 = pointF.Y;
									}
									if (num12 > pointF.Y)
									{
										num12 = pointF.Y;
									}
								}
								if (j == 0)
								{
									num14 = pointF.Y;
									flag3 = true;
								}
								else if (j == arrayList.Count - 1)
								{
									num15 = pointF.Y;
									flag4 = true;
								}
							}
						}
					}
					if (series.Equals(chartSeriesArrayList[chartSeriesArrayList.Count - 1]))
					{
						if (series.GetHasHighLowLines() && flag && flag2)
						{
							highLowLines.AddLine(num13, num11, num13, num12);
						}
						else if (hasDropLines && flag)
						{
							dropLines.AddLine(num13, num12, num13, extraDrop);
						}
					}
					if (series.GetHasUpDownBars() && flag3 && flag4)
					{
						// Up/down bar width is based on the major-unit width rather than the base
						// slot width, narrowed by the gap in the same way.
						int num16 = (int)(majorWidth / (1f + gapWidth));
						RectangleF rect = default(RectangleF);
						if (num14 <= num15)
						{
							rect.Width = (float)num16;
							rect.Height = num15 - num14;
							rect.X = num13 - rect.Width / 2f;
							rect.Y = num14;
							AdjustElementBounds(canvas, downBars, rect);
						}
						else
						{
							rect.Width = (float)num16;
							rect.Height = num14 - num15;
							rect.X = num13 - rect.Width / 2f;
							rect.Y = num15;
							AdjustElementBounds(canvas, upBars, rect);
						}
					}
				}
			}
		}
		return arrayList2;
	}
}
