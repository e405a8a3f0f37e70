/*
 * Lays out 3-D chart series inside a ChartArea and returns an ArrayList of object arrays, one per
 * drawn data point, each holding the series index, the point index and the screen points used to
 * place that point's label. Each internal entry point first checks whether the category axis kind
 * is AxisKind3.Date. If it is, a private sibling handles the layout, spacing categories by
 * date-unit distance instead of equal slots. LayoutBarSegments stacks points by their share of
 * each category's absolute total. LayoutCategorySegments and LayoutLineLabels draw each point
 * through DrawLabelSegment, and LayoutLineMarkers collects corner sets and draws them with
 * DrawSlices once per series.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Collections.Generic;

internal partial struct ArcRenderer
{
	/// <summary>
	/// Works category by category. For each slot it walks every series, places each point that
	/// exists and is not read-only as a stacked segment, and adds one placement per segment as
	/// [seriesIndex, pointIndex, sectorPoint, startPoint, endPoint]. It then runs the label pass
	/// for that slot before moving to the next.
	/// </summary>
	internal static ArrayList LayoutBarSegments(Canvas canvas, ChartArea chartArea, double crossValue, int categoryCount)
	{
		float baseline;
		object[] placement;
		SeriesCollection seriesCollection = chartArea.addj();
		ValueAxis valueAxis = chartArea.addo();
		ValueAxis categoryAxis = chartArea.adcl();
		baseline = 0f;
		// Baseline from the value axis span. With aaxw() = 100, aaya() = -50 and acgl() = 200, the
		// ratio is |100 / 150| ≈ 0.667. That gives baseline = acgi() - 133.3 when aaxo() is true,
		// or acgi() - 200 + 133.3 otherwise.
		if (chartArea.addo().aaxo())
		{
			baseline = chartArea.addx().acgi() - (float)Math.Abs(valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya())) * chartArea.addx().acgl();
		}
		else
		{
			baseline = chartArea.addx().acgi() - chartArea.addx().acgl() + (float)Math.Abs(valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya())) * chartArea.addx().acgl();
		}
		// Date category axes are spaced by unit distance rather than equal slots, so that path
		// receives the baseline already computed and returns its own list.
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			return LayoutBarSegmentsAt(canvas, chartArea, baseline, crossValue);
		}
		ArrayList placements = new ArrayList();
		// Equal slots across acgj(): 600 split over 4 categories gives 150 per slot.
		float slotWidth = chartArea.addx().acgj() / (float)categoryCount;
		double axisMaximum;
		// When aaxl() is true, both bounds and crossValue go through aaxq, so they share the scale
		// that segment heights are measured against.
		if (valueAxis.aaxl())
		{
			axisMaximum = valueAxis.aaxq(valueAxis.aaxw());
		}
		else
		{
			axisMaximum = valueAxis.aaxw();
		}
		double axisMinimum;
		if (valueAxis.aaxl())
		{
			axisMinimum = valueAxis.aaxq(valueAxis.aaya());
		}
		else
		{
			axisMinimum = valueAxis.aaya();
		}
		if (valueAxis.aaxl())
		{
			crossValue = valueAxis.aaxq(crossValue);
		}
		float barWidth = chartArea.addx().acge(false, categoryCount, 1);
		float depth = chartArea.addx().acgn();
		// gapWidth is a percentage of barWidth taken from adcv(). With barWidth 80 and adcv() 25
		// it is 20, and half of it shifts each bar right inside its slot.
		float gapWidth = barWidth * (float)chartArea.adcv() / 100f;
		IList seriesList = seriesCollection.aeyv();
		for (int slot = 0; slot < categoryCount; slot++)
		{
			int position = slot;
			// When addg() exceeds 180, slots are visited right to left: with 4 categories, slot 0
			// maps to position 3.
			if (chartArea.addg() > 180)
			{
				position = categoryCount - 1 - slot;
			}
			float left = chartArea.addx().acgh() + slotWidth * (float)position + gapWidth / 2f;
			ArrayList labels = new ArrayList();
			for (int s = 0; s < seriesList.Count; s++)
			{
				Series series = (Series)seriesList[s];
				int seriesIndex = series.kpe();
				DataPointCollection points = series.knl();
				int pointIndex = position;
				// pointIndex is mirrored again when the category axis aaxo() is true. position
				// drives the x coordinate while pointIndex selects the data point, so the two can
				// differ.
				if (categoryAxis.aaxo())
				{
					pointIndex = categoryCount - 1 - position;
				}
				ShapeNode3 point = points.aqjd(pointIndex);
				int seriesPosition = s;
				// Missing and read-only points are skipped. So is any category whose absolute
				// total across all series is zero, which keeps the divisions by total below from
				// running on zero.
				if (point != null && !point.GetIsReadOnly())
				{
					double total = ChartGeometry.SumAbsoluteValues(seriesList, pointIndex);
					if (total != 0.0)
					{
						double start = point.GetOpacity();
						double end = start;
						// ClampStackedValuesScaled may rewrite start and sets end from the stack
						// at seriesPosition. When it returns false, the point adds neither a
						// placement nor a label entry.
						if (ChartGeometry.ClampStackedValuesScaled(ref start, out end, seriesList, seriesPosition, pointIndex, (AxisSettings)valueAxis, total))
						{
							// Both values become pixels as a fraction of total over the axis span.
							// For example, start 30, total 60, span 1 and acgl() 200 give a height
							// of 100.
							float height = (float)(start / total / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
							float offset = (float)(end / total / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
							float top;
							// With aaxo() true the segment extends from baseline by offset -
							// height. Otherwise it is mirrored the other way and height is
							// negated, so bottom = top + height still lands on the far edge.
							if (valueAxis.aaxo())
							{
								top = baseline + (offset - height);
							}
							else
							{
								top = baseline - (offset - height);
								height = 0f - height;
							}
							float bottom = top + height;
							// Both edges are clamped into [acgi() - acgl(), acgi()] and height is
							// recomputed, so a segment running past that range is cut rather than
							// moved. With acgi() 300 and acgl() 200, top 80 and bottom 150 become
							// 100 and 150, giving height 50.
							if (top > chartArea.addx().acgi())
							{
								top = chartArea.addx().acgi();
							}
							if (top < chartArea.addx().acgi() - chartArea.addx().acgl())
							{
								top = chartArea.addx().acgi() - chartArea.addx().acgl();
							}
							if (bottom > chartArea.addx().acgi())
							{
								bottom = chartArea.addx().acgi();
							}
							if (bottom < chartArea.addx().acgi() - chartArea.addx().acgl())
							{
								bottom = chartArea.addx().acgi() - chartArea.addx().acgl();
							}
							height = bottom - top;
							// InsertLabelSorted adds [point, left, top, height, end] to this
							// slot's label list, ordered by start. The label pass after the series
							// loop reads the entries in that order.
							InsertLabelSorted(start, new object[5] { point, left, top, height, end }, labels, valueAxis);
							PointF sectorPoint = GetSectorPoint(chartArea, left, barWidth, depth, top, height);
							float labelDepth;
							// labelDepth is depth unless series.knt() is true, in which case the
							// label line endpoints are projected at depth zero.
							if (!series.knt())
							{
								labelDepth = depth;
							}
							else
							{
								labelDepth = 0f;
							}
							// startPoint and endPoint span the bar width at baseline plus half the
							// clamped height, both projected through GetAnglePoint.
							PointF startPoint = GetAnglePoint(chartArea, left, labelDepth, baseline + height / 2f);
							PointF endPoint = GetAnglePoint(chartArea, left + barWidth, labelDepth, baseline + height / 2f);
							placement = new object[5] { seriesIndex, pointIndex, sectorPoint, startPoint, endPoint };
							placements.Add(placement);
						}
					}
				}
			}
			object[] entry;
			ShapeNode3 labelPoint;
			// labelFactor restarts at 1.0 for every slot and is passed by ref, so each
			// ComputeLabelFactors call in a slot sees the value left by the previous call.
			double labelFactor = 1.0;
			for (int k = 0; k < labels.Count; k++)
			{
				entry = (object[])labels[k];
				labelPoint = (ShapeNode3)entry[0];
				ComputeLabelFactors(canvas, labelPoint, chartArea, (float)entry[1], barWidth, depth, (float)entry[2], (float)entry[3], (double)entry[4], ref labelFactor);
			}
			labels.Clear();
		}
		return placements;
	}

	/// <summary>
	/// Applies the same stacking, clamping and label pass as LayoutBarSegments. Here, though, the
	/// slot count comes from date units between the category axis ends, and each category's left
	/// edge comes from its unit distance rather than its index.
	/// </summary>
	private static ArrayList LayoutBarSegmentsAt(Canvas canvas, ChartArea chartArea, float baseline, double crossValue)
	{
		object[] placement;
		SeriesCollection seriesCollection = chartArea.addj();
		ValueAxis valueAxis = chartArea.addo();
		ValueAxis categoryAxis = chartArea.adcl();
		ArrayList placements = new ArrayList();
		int minimum = (int)categoryAxis.aaxw();
		int maximum = (int)categoryAxis.aaya();
		DateUnit baseUnit = categoryAxis.aaxg();
		// Both axis ends are cast to int before counting units. A unit difference of 11 gives
		// slotCount 12, each acgj() / 12 wide.
		int slotCount = AxisGridPainter.DiffUnits(baseUnit, minimum, maximum, chartArea.aded()) + 1;
		float slotWidth = chartArea.addx().acgj() / (float)slotCount;
		double axisMaximum;
		if (valueAxis.aaxl())
		{
			axisMaximum = valueAxis.aaxq(valueAxis.aaxw());
		}
		else
		{
			axisMaximum = valueAxis.aaxw();
		}
		double axisMinimum;
		if (valueAxis.aaxl())
		{
			axisMinimum = valueAxis.aaxq(valueAxis.aaya());
		}
		else
		{
			axisMinimum = valueAxis.aaya();
		}
		float barWidth = chartArea.addx().acge(false, slotCount, 1);
		float depth = chartArea.addx().acgn();
		float gapWidth = barWidth * (float)chartArea.adcv() / 100f;
		// The categories come from MeasureAllLabels over addj().aeyn(), so categoryCount here is
		// that list's count and not a parameter.
		IntList categories = AxisLabelLayout.MeasureAllLabels(chartArea.addj().aeyn(), chartArea.aded());
		int categoryCount = categories.GetCount();
		for (int slot = 0; slot < categoryCount; slot++)
		{
			int position = slot;
			if (chartArea.addg() > 180)
			{
				position = categoryCount - 1 - slot;
			}
			// Each category value is snapped to the start of its unit by StartOf, and its unit
			// distance to aaya() sets the horizontal offset. For example, a distance of 3 with
			// slotWidth 50 puts left at acgh() + gapWidth / 2 + 150.
			int unitStart = categories[position];
			unitStart = AxisGridPainter.StartOf(baseUnit, unitStart, chartArea.aded());
			int unitOffset = AxisGridPainter.DiffUnits(baseUnit, unitStart, (int)categoryAxis.aaya(), chartArea.aded());
			float offset = slotWidth * (float)unitOffset;
			float left = chartArea.addx().acgh() + gapWidth / 2f + offset;
			ArrayList labels = new ArrayList();
			IList seriesList = seriesCollection.aeyv();
			for (int s = 0; s < seriesList.Count; s++)
			{
				Series series = (Series)seriesList[s];
				int seriesIndex = series.kpe();
				DataPointCollection points = series.knl();
				int pointIndex = position;
				if (categoryAxis.aaxo())
				{
					pointIndex = categoryCount - 1 - position;
				}
				ShapeNode3 point = points.aqjd(pointIndex);
				int seriesPosition = s;
				if (point != null && !point.GetIsReadOnly())
				{
					double total = ChartGeometry.SumAbsoluteValues(seriesList, pointIndex);
					if (total != 0.0)
					{
						double start = point.GetOpacity();
						double end = start;
						if (ChartGeometry.ClampStackedValuesScaled(ref start, out end, seriesList, seriesPosition, pointIndex, (AxisSettings)valueAxis, total))
						{
							float height = (float)(start / total / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
							float stackOffset = (float)(end / total / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
							float top;
							if (valueAxis.aaxo())
							{
								top = baseline + (stackOffset - height);
							}
							else
							{
								top = baseline - (stackOffset - height);
								height = 0f - height;
							}
							float bottom = top + height;
							if (top > chartArea.addx().acgi())
							{
								top = chartArea.addx().acgi();
							}
							if (top < chartArea.addx().acgi() - chartArea.addx().acgl())
							{
								top = chartArea.addx().acgi() - chartArea.addx().acgl();
							}
							if (bottom > chartArea.addx().acgi())
							{
								bottom = chartArea.addx().acgi();
							}
							if (bottom < chartArea.addx().acgi() - chartArea.addx().acgl())
							{
								bottom = chartArea.addx().acgi() - chartArea.addx().acgl();
							}
							height = bottom - top;
							InsertLabelSorted(start, new object[5] { point, left, top, height, end }, labels, valueAxis);
							PointF sectorPoint = GetSectorPoint(chartArea, left, barWidth, depth, top, height);
							float labelDepth;
							if (!series.knt())
							{
								labelDepth = depth;
							}
							else
							{
								labelDepth = 0f;
							}
							PointF startPoint = GetAnglePoint(chartArea, left, labelDepth, baseline + height / 2f);
							PointF endPoint = GetAnglePoint(chartArea, left + barWidth, labelDepth, baseline + height / 2f);
							placement = new object[5] { seriesIndex, pointIndex, sectorPoint, startPoint, endPoint };
							placements.Add(placement);
						}
					}
				}
			}
			object[] entry;
			ShapeNode3 labelPoint;
			double labelFactor = 1.0;
			for (int k = 0; k < labels.Count; k++)
			{
				entry = (object[])labels[k];
				labelPoint = (ShapeNode3)entry[0];
				ComputeLabelFactors(canvas, labelPoint, chartArea, (float)entry[1], barWidth, depth, (float)entry[2], (float)entry[3], (double)entry[4], ref labelFactor);
			}
			labels.Clear();
		}
		return placements;
	}

	/// <summary>
	/// Lays out one unstacked segment per point, drawing it at once through DrawLabelSegment and
	/// recording [seriesIndex, pointIndex, labelPoint, above, anchorPoint]. The visiting order, and
	/// so the drawing order, is chosen from addg() below.
	/// </summary>
	internal static ArrayList LayoutCategorySegments(Canvas canvas, ChartArea chartArea, float baseline, double crossValue, int categoryCount)
	{
		object[] placement;
		SeriesCollection seriesCollection = chartArea.addj();
		ValueAxis valueAxis = chartArea.addo();
		ValueAxis categoryAxis = chartArea.adcl();
		// Date category axes are handed to LayoutLineLabels with the same baseline and crossValue.
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			return LayoutLineLabels(canvas, chartArea, baseline, crossValue);
		}
		float widthPercent = (float)chartArea.adct() / 100f;
		float depthPercent = (float)chartArea.adcu() / 100f;
		float gapPercent = (float)chartArea.adcv() / 100f;
		ArrayList placements = new ArrayList();
		float slotWidth = chartArea.addx().acgj() / (float)categoryCount;
		double axisMaximum;
		if (valueAxis.aaxl())
		{
			axisMaximum = valueAxis.aaxq(valueAxis.aaxw());
		}
		else
		{
			axisMaximum = valueAxis.aaxw();
		}
		double axisMinimum;
		if (valueAxis.aaxl())
		{
			axisMinimum = valueAxis.aaxq(valueAxis.aaya());
		}
		else
		{
			axisMinimum = valueAxis.aaya();
		}
		if (valueAxis.aaxl())
		{
			crossValue = valueAxis.aaxq(crossValue);
		}
		// barWidth and gapWidth split each slot and always add back to slotWidth: with slotWidth
		// 60 and adcv() 50, barWidth is 40 and gapWidth 20. depth is slotWidth * adct() / 100 / (1
		// + adcu() / 100), so percentages 100 and 50 give 60 / 1.5 = 40.
		float barWidth = slotWidth / (1f + gapPercent);
		float gapWidth = barWidth * gapPercent;
		float depth = slotWidth * widthPercent / (1f + depthPercent);
		IList seriesList = seriesCollection.aeyv();
		// With addg() in [0, 90) or [180, 270), series form the outer loop and categories the
		// inner. With [90, 180) or [270, 360), categories are outer. Any other addg() matches
		// neither branch and returns an empty list.
		if ((chartArea.addg() >= 0 && chartArea.addg() < 90) || (chartArea.addg() >= 180 && chartArea.addg() < 270))
		{
			for (int i = 0; i < seriesList.Count; i++)
			{
				// Series order with 3 series and i = 0: addg() in [0, 90) picks index 2, [180,
				// 270) flips it back to 0, and adds().aaxo() flips the result once more.
				int seriesPosition = seriesList.Count - 1 - i;
				if (chartArea.addg() >= 180 && chartArea.addg() < 270)
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				if (chartArea.adds().aaxo())
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				Series series = (Series)seriesList[seriesPosition];
				int seriesIndex = series.kpe();
				DataPointCollection points = series.knl();
				for (int j = 0; j < categoryCount; j++)
				{
					int position = j;
					// Categories run right to left only in the [180, 270) range.
					if (chartArea.addg() >= 180 && chartArea.addg() < 270)
					{
						position = categoryCount - 1 - position;
					}
					float left = slotWidth * (float)position + gapWidth / 2f;
					left = chartArea.addx().acgh() + left;
					int pointIndex = position;
					if (categoryAxis.aaxo())
					{
						pointIndex = categoryCount - 1 - position;
					}
					ShapeNode3 point = points.aqjd(pointIndex);
					if (point != null && !point.GetIsReadOnly())
					{
						// The point value is mapped by bxrx onto the axis scale before its
						// distance from crossValue is measured. For example, crossValue 0, value
						// 25, span 100 and acgl() 200 give height -50, which aaxo() turns into 50.
						double pointValue = valueAxis.bxrx(point.GetOpacity());
						float height = (float)(ExportHelper.SubtractPrecise(crossValue, pointValue) / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
						if (valueAxis.aaxo())
						{
							height = 0f - height;
						}
						// DrawLabelSegment receives seriesIndex plus one, together with the series
						// count.
						DrawLabelSegment(canvas, point, chartArea, baseline, height, left, barWidth, depth, seriesIndex + 1, seriesList.Count);
						// above stays true unless height is positive by SubtractPrecise, so a
						// height of -50 yields true and 50 yields false. The flag steers
						// ComputeLabelPosition and is also stored in the placement.
						bool above = true;
						if (ExportHelper.SubtractPrecise((double)height, 0.0) > 0.0)
						{
							above = false;
						}
						PointF labelPoint = ComputeLabelPosition(chartArea, baseline, height, left, barWidth, depth, seriesIndex + 1, seriesList.Count, above);
						// anchorPoint sits at the horizontal centre of the segment at full depth,
						// at height baseline + height.
						PointF anchorPoint = GetAnglePoint(chartArea, left + barWidth / 2f, depth, baseline + height);
						placement = new object[5] { seriesIndex, pointIndex, labelPoint, above, anchorPoint };
						placements.Add(placement);
					}
				}
			}
		}
		else if ((chartArea.addg() >= 90 && chartArea.addg() < 180) || (chartArea.addg() >= 270 && chartArea.addg() < 360))
		{
			// Here every series at one category is drawn before the next category. In [270, 360),
			// both categories and series run in reverse, before the adds().aaxo() flip is applied.
			for (int k = 0; k < categoryCount; k++)
			{
				int position = k;
				if (chartArea.addg() >= 270 && chartArea.addg() < 360)
				{
					position = categoryCount - 1 - position;
				}
				for (int l = 0; l < seriesList.Count; l++)
				{
					int seriesPosition = l;
					if (chartArea.addg() >= 270 && chartArea.addg() < 360)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (chartArea.adds().aaxo())
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					Series series2 = (Series)seriesList[seriesPosition];
					int seriesIndex2 = series2.kpe();
					float left2 = slotWidth * (float)position + gapWidth / 2f;
					left2 = chartArea.addx().acgh() + left2;
					DataPointCollection points2 = series2.knl();
					int pointIndex2 = position;
					if (categoryAxis.aaxo())
					{
						pointIndex2 = categoryCount - 1 - position;
					}
					ShapeNode3 point2 = points2.aqjd(pointIndex2);
					if (point2 != null && !point2.GetIsReadOnly())
					{
						double pointValue2 = valueAxis.bxrx(point2.GetOpacity());
						float height2 = (float)(ExportHelper.SubtractPrecise(crossValue, pointValue2) / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
						if (valueAxis.aaxo())
						{
							height2 = 0f - height2;
						}
						DrawLabelSegment(canvas, point2, chartArea, baseline, height2, left2, barWidth, depth, seriesIndex2 + 1, seriesList.Count);
						bool above2 = true;
						if (ExportHelper.SubtractPrecise((double)height2, 0.0) > 0.0)
						{
							above2 = false;
						}
						PointF labelPoint2 = ComputeLabelPosition(chartArea, baseline, height2, left2, barWidth, depth, seriesIndex2 + 1, seriesList.Count, above2);
						PointF anchorPoint2 = GetAnglePoint(chartArea, left2 + barWidth / 2f, depth, baseline + height2);
						placement = new object[5] { seriesIndex2, pointIndex2, labelPoint2, above2, anchorPoint2 };
						placements.Add(placement);
					}
				}
			}
		}
		return placements;
	}

	/// <summary>
	/// Date-axis counterpart of LayoutCategorySegments, with the same sizing, ordering and drawing.
	/// The left edge comes from each category's unit distance to aaya(), and each placement has six
	/// entries, with anchorPoint in the last two.
	/// </summary>
	private static ArrayList LayoutLineLabels(Canvas canvas, ChartArea chartArea, float baseline, double crossValue)
	{
		double axisMaximum = 0.0;
		double axisMinimum = 0.0;
		SeriesCollection seriesCollection = chartArea.addj();
		ValueAxis valueAxis = chartArea.addo();
		ValueAxis categoryAxis = chartArea.adcl();
		ValueAxis seriesAxis = chartArea.adds();
		float widthPercent = (float)chartArea.adct() / 100f;
		float depthPercent = (float)chartArea.adcu() / 100f;
		float gapPercent = (float)chartArea.adcv() / 100f;
		ArrayList placements = new ArrayList();
		int minimum = (int)categoryAxis.aaxw();
		int maximum = (int)categoryAxis.aaya();
		DateUnit baseUnit = categoryAxis.aaxg();
		int slotCount = AxisGridPainter.DiffUnits(baseUnit, minimum, maximum, chartArea.aded()) + 1;
		float slotWidth = chartArea.addx().acgj() / (float)slotCount;
		if (valueAxis.aaxl())
		{
			axisMaximum = valueAxis.aaxq(valueAxis.aaxw());
		}
		else
		{
			axisMaximum = valueAxis.aaxw();
		}
		if (valueAxis.aaxl())
		{
			axisMinimum = valueAxis.aaxq(valueAxis.aaya());
		}
		else
		{
			axisMinimum = valueAxis.aaya();
		}
		if (valueAxis.aaxl())
		{
			crossValue = valueAxis.aaxq(crossValue);
		}
		float barWidth = slotWidth / (1f + gapPercent);
		float gapWidth = barWidth * gapPercent;
		float depth = slotWidth * widthPercent / (1f + depthPercent);
		IList seriesList = seriesCollection.aeyv();
		// categoryCount is taken from the measured category list, not from the caller, and indexes
		// that list directly.
		IntList categories = AxisLabelLayout.MeasureAllLabels(chartArea.addj().aeyn(), chartArea.aded());
		int categoryCount = categories.GetCount();
		if ((chartArea.addg() >= 0 && chartArea.addg() < 90) || (chartArea.addg() >= 180 && chartArea.addg() < 270))
		{
			for (int i = 0; i < seriesList.Count; i++)
			{
				int seriesPosition = seriesList.Count - 1 - i;
				if (chartArea.addg() >= 180 && chartArea.addg() < 270)
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				if (seriesAxis.aaxo())
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				Series series = (Series)seriesList[seriesPosition];
				int seriesIndex = series.kpe();
				DataPointCollection points = series.knl();
				for (int j = 0; j < categoryCount; j++)
				{
					int position = j;
					if (chartArea.addg() >= 180 && chartArea.addg() < 270)
					{
						position = categoryCount - 1 - position;
					}
					int unitStart = categories[position];
					unitStart = AxisGridPainter.StartOf(baseUnit, unitStart, chartArea.aded());
					int unitOffset = AxisGridPainter.DiffUnits(baseUnit, unitStart, (int)categoryAxis.aaya(), chartArea.aded());
					float offset = slotWidth * (float)unitOffset;
					float left = chartArea.addx().acgh() + offset + gapWidth / 2f;
					int pointIndex = position;
					if (categoryAxis.aaxo())
					{
						pointIndex = categoryCount - 1 - position;
					}
					ShapeNode3 point = points.aqjd(pointIndex);
					if (point != null && !point.GetIsReadOnly())
					{
						double pointValue = valueAxis.bxrx(point.GetOpacity());
						float height = (float)(ExportHelper.SubtractPrecise(crossValue, pointValue) / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
						if (valueAxis.aaxo())
						{
							height = 0f - height;
						}
						DrawLabelSegment(canvas, point, chartArea, baseline, height, left, barWidth, depth, seriesIndex + 1, seriesList.Count);
						bool above = true;
						if (ExportHelper.SubtractPrecise((double)height, 0.0) > 0.0)
						{
							above = false;
						}
						PointF labelPoint = ComputeLabelPosition(chartArea, baseline, height, left, barWidth, depth, seriesIndex + 1, seriesList.Count, above);
						PointF anchorPoint = GetAnglePoint(chartArea, left + barWidth / 2f, depth, baseline + height);
						object[] value = new object[6]
						{
							seriesIndex,
							pointIndex,
							labelPoint,
							above,
							anchorPoint,
							anchorPoint
						};
						placements.Add(value);
					}
				}
			}
		}
		else if ((chartArea.addg() >= 90 && chartArea.addg() < 180) || (chartArea.addg() >= 270 && chartArea.addg() < 360))
		{
			for (int k = 0; k < categoryCount; k++)
			{
				int position = k;
				if (chartArea.addg() >= 270 && chartArea.addg() < 360)
				{
					position = categoryCount - 1 - position;
				}
				// In the category-outer branch, left is computed once per category and shared by
				// every series at that category.
				int unitStart = categories[position];
				unitStart = AxisGridPainter.StartOf(baseUnit, unitStart, chartArea.aded());
				int unitOffset = AxisGridPainter.DiffUnits(baseUnit, unitStart, (int)categoryAxis.aaya(), chartArea.aded());
				float offset = slotWidth * (float)unitOffset;
				float left = chartArea.addx().acgh() + offset + gapWidth / 2f;
				for (int l = 0; l < seriesList.Count; l++)
				{
					int seriesPosition = l;
					if (chartArea.addg() >= 270 && chartArea.addg() < 360)
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					if (seriesAxis.aaxo())
					{
						seriesPosition = seriesList.Count - 1 - seriesPosition;
					}
					Series series2 = (Series)seriesList[seriesPosition];
					int seriesIndex2 = series2.kpe();
					DataPointCollection points2 = series2.knl();
					int pointIndex2 = position;
					if (categoryAxis.aaxo())
					{
						pointIndex2 = categoryCount - 1 - position;
					}
					ShapeNode3 point2 = points2.aqjd(pointIndex2);
					if (point2 != null && !point2.GetIsReadOnly())
					{
						double pointValue2 = valueAxis.bxrx(point2.GetOpacity());
						float height2 = (float)(ExportHelper.SubtractPrecise(crossValue, pointValue2) / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
						if (valueAxis.aaxo())
						{
							height2 = 0f - height2;
						}
						DrawLabelSegment(canvas, point2, chartArea, baseline, height2, left, barWidth, depth, seriesIndex2 + 1, seriesList.Count);
						bool above2 = true;
						if (ExportHelper.SubtractPrecise((double)height2, 0.0) > 0.0)
						{
							above2 = false;
						}
						PointF labelPoint2 = ComputeLabelPosition(chartArea, baseline, height2, left, barWidth, depth, seriesIndex2 + 1, seriesList.Count, above2);
						PointF anchorPoint2 = GetAnglePoint(chartArea, left + barWidth / 2f, depth, baseline + height2);
						object[] value = new object[6]
						{
							seriesIndex2,
							pointIndex2,
							labelPoint2,
							above2,
							anchorPoint2,
							anchorPoint2
						};
						placements.Add(value);
					}
				}
			}
		}
		return placements;
	}

	/// <summary>
	/// Builds each series' list of [point, corners] and draws it with DrawSlices before the next
	/// series, in an order chosen from addg(). Placements hold [seriesIndex, pointIndex, p, p2].
	/// </summary>
	internal static ArrayList LayoutLineMarkers(Canvas canvas, ChartArea chartArea, float baseline, double crossValue, int categoryCount)
	{
		float slotWidth = 0f;
		SeriesCollection seriesCollection = chartArea.addj();
		ValueAxis valueAxis = chartArea.addo();
		ValueAxis categoryAxis = chartArea.adcl();
		if (categoryAxis.aaxh() == AxisKind3.Date)
		{
			// Date category axes go to BuildLabelPlacements with the same baseline and crossValue,
			// and none of the code below runs.
			return BuildLabelPlacements(canvas, chartArea, baseline, crossValue);
		}
		float widthPercent = (float)chartArea.adct() / 100f;
		float depthPercent = (float)chartArea.adcu() / 100f;
		ArrayList placements = new ArrayList();
		double axisMaximum;
		if (valueAxis.aaxl())
		{
			axisMaximum = valueAxis.aaxq(valueAxis.aaxw());
		}
		else
		{
			axisMaximum = valueAxis.aaxw();
		}
		double axisMinimum;
		if (valueAxis.aaxl())
		{
			axisMinimum = valueAxis.aaxq(valueAxis.aaya());
		}
		else
		{
			axisMinimum = valueAxis.aaya();
		}
		if (valueAxis.aaxl())
		{
			crossValue = valueAxis.aaxq(crossValue);
		}
		// betweenCategories is true when categoryAxis.aaxb() or chartArea.addc() is. Then each
		// category owns a slot and points sit at slot centres. Otherwise points sit on slot edges
		// with one slot fewer than categories: 5 categories give 4 slots, and a single category is
		// given 1 slot instead of 0.
		bool betweenCategories = categoryAxis.aaxb() || chartArea.addc();
		int slotCount = 0;
		if (betweenCategories)
		{
			slotCount = categoryCount;
		}
		else
		{
			slotCount = categoryCount - 1;
			if (slotCount == 0)
			{
				slotCount = 1;
			}
		}
		slotWidth = chartArea.addx().acgj() / (float)slotCount;
		float depth = slotWidth * widthPercent / (1f + depthPercent);
		ArrayList slices = new ArrayList();
		IList seriesList = seriesCollection.aeyv();
		if ((chartArea.addg() >= 0 && chartArea.addg() < 90) || (chartArea.addg() >= 180 && chartArea.addg() < 270))
		{
			for (int j = 0; j < seriesList.Count; j++)
			{
				int seriesPosition = seriesList.Count - 1 - j;
				if (chartArea.addg() >= 180 && chartArea.addg() < 270)
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				if (chartArea.adds().aaxo())
				{
					seriesPosition = seriesList.Count - 1 - seriesPosition;
				}
				Series series = (Series)seriesList[seriesPosition];
				int seriesIndex = series.kpe();
				DataPointCollection points = series.knl();
				for (int k = 0; k < categoryCount; k++)
				{
					int position = k;
					if (chartArea.addg() >= 180 && chartArea.addg() < 270)
					{
						position = categoryCount - 1 - position;
					}
					float x = slotWidth * (float)position;
					x = chartArea.addx().acgh() + x;
					if (betweenCategories)
					{
						x += slotWidth / 2f;
					}
					int pointIndex = position;
					if (categoryAxis.aaxo())
					{
						pointIndex = categoryCount - 1 - position;
					}
					ShapeNode3 point = points.aqjd(pointIndex);
					if (point != null && !point.GetIsReadOnly())
					{
						double pointValue = valueAxis.bxrx(point.GetOpacity());
						// Unlike the segment layouts, the distance from crossValue here is a plain
						// subtraction, not SubtractPrecise.
						float height = (float)((crossValue - pointValue) / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
						if (valueAxis.aaxo())
						{
							height = 0f - height;
						}
						// GetBoundingCorners receives seriesIndex plus one and the series count.
						// Its corner array is kept beside the point for DrawSlices.
						object[] value = new object[2]
						{
							point,
							GetBoundingCorners(canvas, chartArea, baseline, height, x, depth, seriesIndex + 1, seriesList.Count)
						};
						slices.Add(value);
						PointF p = GetAnglePoint(chartArea, x, 0f, baseline + height);
						PointF p2 = GetAnglePoint(chartArea, x, depth, baseline + height);
						// In this branch both label points are replaced by the midpoint of the
						// first two corners, so p and p2 end up equal and the GetAnglePoint
						// results are overwritten.
						p.Y = (((PointF[])value[1])[0].Y + ((PointF[])value[1])[1].Y) / 2f;
						p.X = (((PointF[])value[1])[0].X + ((PointF[])value[1])[1].X) / 2f;
						p2.Y = p.Y;
						p2.X = p.X;
						object[] value2 = new object[4] { seriesIndex, pointIndex, p, p2 };
						placements.Add(value2);
					}
					else
					{
						// A null entry keeps the slice list at one entry per visited category when
						// a point is missing or read-only.
						slices.Add(null);
					}
				}
				DrawSlices(canvas, chartArea, slices);
				slices.Clear();
			}
		}
		else if ((chartArea.addg() >= 90 && chartArea.addg() < 180) || (chartArea.addg() >= 270 && chartArea.addg() < 360))
		{
			// This branch also loops series outside categories. It differs in reversing only for
			// [270, 360) and in keeping p3 and p4 as the GetAnglePoint projections at depth zero
			// and full depth.
			for (int l = 0; l < seriesList.Count; l++)
			{
				int seriesPosition2 = l;
				if (chartArea.addg() >= 270 && chartArea.addg() < 360)
				{
					seriesPosition2 = seriesList.Count - 1 - seriesPosition2;
				}
				if (chartArea.adds().aaxo())
				{
					seriesPosition2 = seriesList.Count - 1 - seriesPosition2;
				}
				Series series2 = (Series)seriesList[seriesPosition2];
				int seriesIndex2 = series2.kpe();
				DataPointCollection points2 = series2.knl();
				for (int m = 0; m < categoryCount; m++)
				{
					int position = m;
					if (chartArea.addg() >= 270 && chartArea.addg() < 360)
					{
						position = categoryCount - 1 - position;
					}
					float x2 = slotWidth * (float)position;
					x2 = chartArea.addx().acgh() + x2;
					if (betweenCategories)
					{
						x2 += slotWidth / 2f;
					}
					int pointIndex2 = position;
					if (categoryAxis.aaxo())
					{
						pointIndex2 = categoryCount - 1 - position;
					}
					ShapeNode3 point2 = points2.aqjd(pointIndex2);
					if (point2 != null && !point2.GetIsReadOnly())
					{
						double pointValue2 = valueAxis.bxrx(point2.GetOpacity());
						float height2 = (float)((crossValue - pointValue2) / (axisMaximum - axisMinimum) * (double)chartArea.addx().acgl());
						if (valueAxis.aaxo())
						{
							height2 = 0f - height2;
						}
						object[] value3 = new object[2]
						{
							point2,
							GetBoundingCorners(canvas, chartArea, baseline, height2, x2, depth, seriesIndex2 + 1, seriesList.Count)
						};
						slices.Add(value3);
						PointF p3 = GetAnglePoint(chartArea, x2, 0f, baseline + height2);
						PointF p4 = GetAnglePoint(chartArea, x2, depth, baseline + height2);
						object[] value4 = new object[4] { seriesIndex2, pointIndex2, p3, p4 };
						placements.Add(value4);
					}
					else
					{
						slices.Add(null);
					}
				}
				DrawSlices(canvas, chartArea, slices);
				slices.Clear();
			}
		}
		return placements;
	}
}
