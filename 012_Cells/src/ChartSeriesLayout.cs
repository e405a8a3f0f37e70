/*
 * Lays out and paints column-chart bars with their error-bar anchors and data labels, and strokes
 * line and radar series as straight or smoothed paths. CollectBarLabels (or CollectLabelItems when
 * the category axis is a date axis) computes each bar's rectangle, draws it through DrawLabelBox,
 * and returns one five-element object array per visible bar. DrawLabelGroups later takes that list
 * and positions and draws each label through PlaceLabel. DrawSeriesLines splits a series into runs
 * of usable points and hands them to DrawSmoothSegments or DrawAngledPath, which share the
 * point-array helpers below.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

internal partial struct ChartSeriesLayout
{
	/// <summary>
	/// Returns an ArrayList of object[5] items {series index, point index, unclipped bar rectangle,
	/// category axis, above-baseline flag} for DrawLabelGroups. Bars are drawn as a side effect,
	/// and error-bar anchors are added to the series data label. Date category axes are handed off
	/// to CollectLabelItems.
	/// </summary>
	internal static ArrayList CollectBarLabels(Canvas canvas, ChartSeries3 series, Rectangle bounds, float baseline, double baseValue, int categoryCount)
	{
		DataLabel3 errorBars;
		Axis2 valueAxis;
		float barHeight;
		int pointIndex;
		ChartContext chart;
		Axis2 categoryAxis;
		float barX, barWidth;
		double plusAmount;
		object[] item;
		int slotCount;
		float barTop;
		DataPoint2 point;
		double minusAmount;
		bool isAboveBaseline;
		ArrayList result = new ArrayList();
		chart = series.GetContext();
		SeriesCollection3 allSeries = chart.GetSeries();
		AxisGroup group = series.GetAxisGroup();
		int barSeriesCount;
		if (group == AxisGroup.Primary)
		{
			categoryAxis = chart.GetCategoryAxis();
			valueAxis = chart.GetValueAxis();
			barSeriesCount = allSeries.CountBarSeries(AxisGroup.Primary);
		}
		else
		{
			categoryAxis = chart.GetSecondaryCategoryAxis();
			valueAxis = chart.GetSecondaryValueAxis();
			barSeriesCount = allSeries.CountBarSeries(AxisGroup.Secondary);
		}
		if (categoryAxis.GetAxisKind() == AxisKind3.Date)
		{
			return CollectLabelItems(canvas, series, bounds, baseline, baseValue);
		}
		// On a logarithmic axis the maximum, minimum and base value are all moved into log10
		// space, so the bar-height ratio below is linear in that space.
		double maximum = valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaximum()) : valueAxis.GetMaximum();
		double minimum = valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinimum()) : valueAxis.GetMinimum();
		if (valueAxis.IsLogarithmic())
		{
			baseValue = ExportHelper.SafeLog10(baseValue);
		}
		// These defaults (no overlap, gap 150%) hold only when the group has no bar series to read
		// the settings from; the stored percentages are turned into fractions.
		float overlap = 0f;
		float gapWidth = 1.5f;
		ChartSeries3 firstBarSeries = chart.GetSeries().GetFirstBarSeries(group);
		if (firstBarSeries != null)
		{
			overlap = firstBarSeries.GetOverlap() / 100f;
			gapWidth = firstBarSeries.GetGapWidth() / 100f;
		}
		slotCount = 0;
		// A fixed axis maximum replaces the supplied category count, so the slot width follows the
		// axis range rather than the data.
		int count = categoryCount;
		if (categoryAxis.IsMaxFixed)
		{
			count = (int) categoryAxis.GetMaximum();
		}
		// Between-categories axes give one slot per category. Otherwise ticks sit on the
		// categories, leaving count - 1 intervals, with a floor of 1 so a single category does not
		// divide by zero.
		if (categoryAxis.IsBetweenCategories() || chart.ForcesBetweenCategories())
		{
			slotCount = count;
		}
		else
		{
			slotCount = count - 1;
			if (slotCount == 0)
			{
				slotCount = 1;
			}
		}
		double slotWidth = (double) bounds.Width / (double) slotCount;
		double value;
		// Position of this series among the group's column series; it shifts each bar sideways. A
		// series not found there yields an empty list.
		int seriesPosition = allSeries.IndexOfSeries(series, group, new ChartType2[] { ChartType2.Column });
		if (seriesPosition == -1)
		{
			return result;
		}
		int seriesIndex = series.GetIndex();
		ItemCollection7 points = series.GetPoints();
		for (pointIndex = 0; pointIndex < points.Count; pointIndex++)
		{
			point = points.GetItem(pointIndex);
			// Each slot holds every bar series, minus the shared overlaps, plus one gap. Example:
			// slot 100, two series, overlap 0, gap 1.5 gives 100 / (2 - 0 + 1.5) ≈ 28.57 px per
			// bar and a 42.86 px gap.
			barWidth = (float) slotWidth / (barSeriesCount - overlap * (barSeriesCount - 1) + gapWidth);
			bool isZero;
			float plusLength, minusLength;
			float overlapWidth = barWidth * overlap;
			float gap = barWidth * gapWidth;
			float seriesOffset = seriesPosition * (barWidth - overlapWidth);
			// Continuing that example, series position 1 at point 2 starts at 200 + 21.43 + 28.57
			// = 250 px from the left edge, before the half-slot shift and the reversal below.
			barX = (float) slotWidth * pointIndex + gap / 2f + seriesOffset;
			// With ticks on the categories, bars are centred on the tick, so they start half a
			// slot earlier.
			if (! categoryAxis.IsBetweenCategories() && ! chart.ForcesBetweenCategories())
			{
				barX -= (float) (slotWidth / 2d);
			}
			// A reversed category axis mirrors the bar inside the bounds, measured from the right
			// edge.
			if (categoryAxis.IsReversed())
			{
				barX = bounds.X + bounds.Width - barX - barWidth;
			}
			else
			{
				barX = bounds.X + barX;
			}
			if (point != null && ! point.IsEmpty())
			{
				value = point.GetValue();
				// The result is negative when the value lies above the base value, which is upward
				// on screen. Example: base 0, value 50, axis 0–100, height 200 gives -100.
				barHeight = (float) ((baseValue - value) / (maximum - minimum) * bounds.Height);
				isZero = false;
				// A zero-height bar still gets a label item, but its box is not drawn.
				if (barHeight == 0f)
				{
					isZero = true;
				}
				errorBars = series.GetDataLabel();
				if (errorBars != null && errorBars.GetDisplayMode() != LabelMode2.None)
				{
					// The anchor starts at the bar's horizontal centre on the baseline and is then
					// moved by the bar height to the bar's value end.
					PointF anchor = new PointF(barX + barWidth / 2f, baseline);
					plusAmount = 0d;
					minusAmount = 0d;
					plusLength = 0f;
					minusLength = 0f;
					if (errorBars != null)
					{
						switch (errorBars.GetValueMode())
						{
							case ValueMode.FixedValue:
								plusAmount = errorBars.GetAmount();
								minusAmount = plusAmount;
								break;
							case ValueMode.Percentage:
								// A percentage amount scales with the point value, so negative
								// values give negative amounts.
								plusAmount = errorBars.GetAmount() * value / 100d;
								minusAmount = plusAmount;
								break;
							case ValueMode.Custom:
								// Custom plus and minus lists are indexed by point; a list shorter
								// than the point index contributes 0.
								plusAmount = errorBars.GetPlusValues().Count > pointIndex ? errorBars.ToNumber(errorBars.GetPlusValues()[pointIndex]) : 0d;
								minusAmount = errorBars.GetMinusValues().Count > pointIndex ? errorBars.ToNumber(errorBars.GetMinusValues()[pointIndex]) : 0d;
								break;
						}
						// Error amounts are converted to pixels with the same scale as the bar
						// height.
						plusLength = (float) plusAmount / (float) (maximum - minimum) * bounds.Height;
						minusLength = (float) minusAmount / (float) (maximum - minimum) * bounds.Height;
						if (! valueAxis.IsReversed())
						{
							anchor.Y += barHeight;
						}
						else
						{
							anchor.Y -= barHeight;
						}
					}
					errorBars.AddPoint(anchor, plusLength, minusLength);
				}
				// The sign of barHeight is folded into a positive height and a top edge.
				// Non-reversed: an upward bar (negative height) gets its top moved above the
				// baseline. Reversed: a negative height hangs down from the baseline, and a
				// positive one is lifted above it.
				barTop = baseline;
				if (! valueAxis.IsReversed())
				{
					if (barHeight < 0f)
					{
						barHeight = -barHeight;
						barTop -= barHeight;
					}
				}
				else if (barHeight < 0f)
				{
					barHeight = -barHeight;
				}
				else
				{
					barTop -= barHeight;
				}
				// The extra pixel makes the bar overlap the baseline. fullBounds keeps this
				// unclipped rectangle for label placement, while barBounds is clipped for drawing.
				RectangleF barBounds = new RectangleF(barX, barTop, barWidth, barHeight + 1f);
				RectangleF fullBounds = new RectangleF(barBounds.X, barBounds.Y, barBounds.Width, barBounds.Height);
				if (barBounds.Y < bounds.Y)
				{
					barBounds.Height -= bounds.Y - barBounds.Y;
					barBounds.Y = (float) bounds.Y;
				}
				// The bottom is clipped only when it passes the bounds by more than one pixel,
				// which keeps that baseline overlap.
				if (barBounds.Bottom > bounds.Bottom + 1)
				{
					barBounds.Height -= barBounds.Bottom - bounds.Bottom;
				}
				// Bars lying wholly outside the plot horizontally produce neither a drawing nor a
				// label.
				if (barBounds.Right >= bounds.X && barBounds.Left <= bounds.Right)
				{
					if (barBounds.X < bounds.X)
					{
						barBounds.Width -= bounds.X - barBounds.X;
						barBounds.X = (float) bounds.X;
					}
					else if (barBounds.Right > bounds.Right)
					{
						barBounds.Width -= barBounds.Right - bounds.Right;
					}
					// A bar clipped at a side still counts when its visible width is roughly a
					// third of its full width or more. Narrower slivers are skipped.
					if (barBounds.Width + 1f >= (barWidth - 1f) / 3f)
					{
						if (! isZero)
						{
							DrawLabelBox(canvas, point, barBounds, chart.GetPalette(series.GetPaletteIndex()).GetColor(seriesIndex), baseline, valueAxis);
						}
						item = new object[5];
						// The flag compares the bar's vertical centre with the baseline. A zero
						// value has no direction, so it counts as below on a reversed value axis
						// and as above otherwise.
						if (fullBounds.Y + (fullBounds.Height - 1f) / 2f < baseline)
						{
							isAboveBaseline = true;
						}
						else if (value != 0d)
						{
							isAboveBaseline = false;
						}
						else if (valueAxis.IsReversed())
						{
							isAboveBaseline = false;
						}
						else
						{
							isAboveBaseline = true;
						}
						item [0] = seriesIndex;
						item [1] = pointIndex;
						item [2] = fullBounds;
						item [3] = categoryAxis;
						item [4] = isAboveBaseline;
						result.Add((object) item);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Date-axis version of CollectBarLabels. Slots are calendar periods in the axis base unit
	/// between the axis minimum and maximum, so gaps in the dates leave empty slots. The loop runs
	/// over the category list, and its items have the same layout as before.
	/// </summary>
	private static ArrayList CollectLabelItems(Canvas canvas, ChartSeries3 series, Rectangle bounds, float baseline, double baseValue)
	{
		DataLabel3 errorBars;
		ChartContext chart = series.GetContext();
		Axis2 valueAxis;
		float barHeight;
		int pointIndex;
		Axis2 categoryAxis;
		float barWidth, barX;
		double plusAmount;
		object[] item;
		int slotCount;
		float barTop;
		DateUnit baseUnit;
		DataPoint2 point;
		float slotOffset;
		double minusAmount;
		bool isAboveBaseline;
		SeriesCollection3 allSeries = chart.GetSeries();
		AxisGroup group = series.GetAxisGroup();
		float overlap = 0f;
		float gapWidth = 1.5f;
		ChartSeries3 firstBarSeries = chart.GetSeries().GetFirstBarSeries(group);
		if (firstBarSeries != null)
		{
			overlap = firstBarSeries.GetOverlap() / 100f;
			gapWidth = firstBarSeries.GetGapWidth() / 100f;
		}
		int barSeriesCount;
		ArrayList categories;
		if (group == AxisGroup.Primary)
		{
			categoryAxis = chart.GetCategoryAxis();
			valueAxis = chart.GetValueAxis();
			barSeriesCount = allSeries.CountBarSeries(AxisGroup.Primary);
			// Category values are gathered with the workbook's 1904 date setting, which the date
			// arithmetic below also uses.
			categories = AxisScaleHelper.CollectLabelExtents(chart.GetSeries().GetPrimaryCategories(), series.GetContext().Uses1904Dates());
		}
		else
		{
			categoryAxis = chart.GetSecondaryCategoryAxis();
			valueAxis = chart.GetSecondaryValueAxis();
			barSeriesCount = allSeries.CountBarSeries(AxisGroup.Secondary);
			categories = AxisScaleHelper.CollectLabelExtents(chart.GetSeries().GetSecondaryCategories(), series.GetContext().Uses1904Dates());
		}
		double maximum = valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaximum()) : valueAxis.GetMaximum();
		double minimum = valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinimum()) : valueAxis.GetMinimum();
		baseValue = valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(baseValue) : baseValue;
		ArrayList result = new ArrayList();
		int categoryMinimum;
		double slotWidth;
		int categoryValue, seriesPosition;
		double value;
		int categoryMaximum;
		float overlapWidth, gap;
		int seriesIndex;
		bool isZero;
		float plusLength, minusLength;
		int categoryCount = categories.Count;
		baseUnit = categoryAxis.GetBaseUnit();
		categoryMinimum = (int) categoryAxis.GetMinimum();
		categoryMaximum = (int) categoryAxis.GetMaximum();
		slotCount = 0;
		if (categoryAxis.IsBetweenCategories() || chart.ForcesBetweenCategories())
		{
			// The slot count is the number of base-unit periods between the axis bounds: one extra
			// on between-categories axes, and at least 1 otherwise.
			slotCount = AxisPainter.DateDifference(baseUnit, categoryMaximum, categoryMinimum, series.GetContext().Uses1904Dates()) + 1;
		}
		else
		{
			slotCount = AxisPainter.DateDifference(baseUnit, categoryMaximum, categoryMinimum, series.GetContext().Uses1904Dates());
			if (slotCount == 0)
			{
				slotCount = 1;
			}
		}
		slotWidth = (double) bounds.Width / (double) slotCount;
		for (pointIndex = 0; pointIndex < categoryCount; pointIndex++)
		{
			point = series.GetPoints().GetItem(pointIndex);
			barWidth = (float) (slotWidth / (barSeriesCount - overlap * (barSeriesCount - 1) + gapWidth));
			overlapWidth = barWidth * overlap;
			gap = barWidth * gapWidth;
			// Each category must format as an integer serial date; int.Parse throws
			// FormatException otherwise.
			categoryValue = int.Parse(categories [pointIndex].ToString());
			// The date is snapped to the start of its period, and its distance from the axis
			// minimum gives the slot index. Example: with a month base unit, a date three months
			// after the minimum lands in slot 3.
			categoryValue = AxisPainter.GetPeriodStart(baseUnit, categoryValue, series.GetContext().Uses1904Dates());
			int periodIndex = AxisPainter.DateDifference(baseUnit, categoryValue, categoryMinimum, series.GetContext().Uses1904Dates());
			slotOffset = (float) (slotWidth * periodIndex);
			if (! categoryAxis.IsBetweenCategories() && ! chart.ForcesBetweenCategories())
			{
				slotOffset -= (float) (slotWidth / 2d);
			}
			barX = 0f;
			if (categoryAxis.IsReversed())
			{
				// The one-pixel nudge is applied on the side the bar is laid out from, in both
				// orientations.
				barX = bounds.X + bounds.Width - slotOffset - gap / 2f - barWidth - 1f;
			}
			else
			{
				barX = bounds.X + slotOffset + gap / 2f + 1f;
			}
			seriesPosition = allSeries.IndexOfSeries(series, group, new ChartType2[] { ChartType2.Column });
			if (seriesPosition == -1)
			{
				return result;
			}
			seriesIndex = series.GetIndex();
			// In reversed layout the series offset is subtracted, so later series move leftward,
			// matching the mirrored slot.
			if (categoryAxis.IsReversed())
			{
				barX -= seriesPosition * (barWidth - overlapWidth);
			}
			else
			{
				barX += seriesPosition * (barWidth - overlapWidth);
			}
			if (point != null && ! point.IsEmpty())
			{
				value = point.GetValue();
				barHeight = (float) ((baseValue - value) / (maximum - minimum) * bounds.Height);
				isZero = false;
				if (barHeight == 0f)
				{
					isZero = true;
				}
				errorBars = series.GetDataLabel();
				if (errorBars != null && errorBars.GetDisplayMode() != LabelMode2.None)
				{
					PointF anchor = new PointF(barX + barWidth / 2f, baseline);
					plusAmount = 0d;
					minusAmount = 0d;
					plusLength = 0f;
					minusLength = 0f;
					if (errorBars != null)
					{
						switch (errorBars.GetValueMode())
						{
							case ValueMode.FixedValue:
								plusAmount = errorBars.GetAmount();
								minusAmount = plusAmount;
								break;
							case ValueMode.Percentage:
								plusAmount = errorBars.GetAmount() * value / 100d;
								minusAmount = plusAmount;
								break;
							case ValueMode.Custom:
								plusAmount = errorBars.GetPlusValues().Count > pointIndex ? errorBars.ToNumber(errorBars.GetPlusValues()[pointIndex]) : 0d;
								minusAmount = errorBars.GetMinusValues().Count > pointIndex ? errorBars.ToNumber(errorBars.GetMinusValues()[pointIndex]) : 0d;
								break;
						}
						plusLength = (float) plusAmount / (float) (maximum - minimum) * bounds.Height;
						minusLength = (float) minusAmount / (float) (maximum - minimum) * bounds.Height;
						if (! valueAxis.IsReversed())
						{
							anchor.Y += barHeight;
						}
						else
						{
							anchor.Y -= barHeight;
						}
					}
					errorBars.AddPoint(anchor, plusLength, minusLength);
				}
				barTop = baseline;
				if (! valueAxis.IsReversed())
				{
					if (barHeight < 0f)
					{
						barHeight = -barHeight;
						barTop -= barHeight;
					}
				}
				else if (barHeight < 0f)
				{
					barHeight = -barHeight;
				}
				else
				{
					barTop -= barHeight;
				}
				RectangleF barBounds = new RectangleF(barX, barTop, barWidth, barHeight + 1f);
				RectangleF fullBounds = new RectangleF(barBounds.X, barBounds.Y, barBounds.Width, barBounds.Height);
				if (barBounds.Y < bounds.Y)
				{
					barBounds.Height -= bounds.Y - barBounds.Y;
					barBounds.Y = (float) bounds.Y;
				}
				if (barBounds.Bottom > bounds.Bottom + 1)
				{
					barBounds.Height -= barBounds.Bottom - bounds.Bottom;
				}
				if (barBounds.Right >= bounds.X && barBounds.Left <= bounds.Right)
				{
					if (barBounds.X < bounds.X)
					{
						barBounds.Width -= bounds.X - barBounds.X;
						barBounds.X = (float) bounds.X;
					}
					else if (barBounds.Right > bounds.Right)
					{
						barBounds.Width -= barBounds.Right - bounds.Right;
					}
					if (barBounds.Width + 1f >= (barWidth - 1f) / 3f)
					{
						if (! isZero)
						{
							DrawLabelBox(canvas, point, barBounds, chart.GetPalette(series.GetPaletteIndex()).GetColor(seriesIndex), baseline, valueAxis);
						}
						item = new object[5];
						// This variant compares the top edge of the bar, not its centre, with the
						// baseline.
						if (fullBounds.Y < baseline)
						{
							isAboveBaseline = true;
						}
						else if (value != 0d)
						{
							isAboveBaseline = false;
						}
						else if (valueAxis.IsReversed())
						{
							isAboveBaseline = false;
						}
						else
						{
							isAboveBaseline = true;
						}
						item [0] = seriesIndex;
						item [1] = pointIndex;
						item [2] = fullBounds;
						item [3] = categoryAxis;
						item [4] = isAboveBaseline;
						result.Add((object) item);
					}
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Fills and borders one bar. The bounds are stored on the point only when it has a fill or
	/// visible border. The fill is inverted for negative bars, and an optional drop shadow is drawn
	/// along the right side and the bottom.
	/// </summary>
	private static void DrawLabelBox(Canvas canvas, DataPoint2 point, RectangleF bounds, Color color, float baseline, Axis2 valueAxis)
	{
		if (point.GetArea().GetFillType() != FillKind.None || point.GetBorder().IsVisible())
		{
			point.SetBounds(new RectangleF(bounds.X, bounds.Y, bounds.Width, bounds.Height));
		}
		// Narrow bars get an integer X so thin columns land on whole pixels.
		if (bounds.Width < 10f)
		{
			bounds.X = (float) (int) bounds.X;
		}
		int shadowOffset;
		// The series-level invert-if-negative setting applies unless the point has its own
		// non-automatic area, which then decides.
		bool invertIfNegative = point.GetParent().GetBookModel().GetArea().GetInvertIfNegative();
		if (! point.GetArea().IsAutomatic)
		{
			invertIfNegative = point.GetArea().GetInvertIfNegative();
		}
		Brush brush;
		GraphicsPath shadowPath;
		bool isInverted = false;
		// Inversion applies when the bar reaches more than 2 px past the baseline on the negative
		// side: below it on a normal axis, above it on a reversed one.
		if (bounds.Bottom - 2f > baseline & invertIfNegative && ! valueAxis.IsReversed() || bounds.Y + 2f < baseline & invertIfNegative && valueAxis.IsReversed())
		{
			isInverted = true;
		}
		if (point.GetArea().GetFillType() != FillKind.None)
		{
			brush = BrushFactory.CreateBrush(point.GetArea(), bounds, isInverted);
			try
			{
				// The fill is moved up half a pixel. This works on a local copy of the bounds, but
				// the border below also sees the shift.
				bounds.Y -= 0.5f;
				canvas.FillRectangle(brush, bounds);
			}
			finally
			{
				if (brush != null)
				{
					((IDisposable) brush).Dispose();
				}
			}
		}
		// For a bar that straddles the baseline with its centre above it, the border is shortened
		// by half its weight, but only when the bar is taller than that amount.
		if (bounds.Y + bounds.Height / 2f < baseline && bounds.Bottom > baseline && bounds.Height > point.GetBorder().GetWeight().ToPixels() / 2d)
		{
			bounds.Height -= (float) point.GetBorder().GetWeight().ToPixels() / 2f;
		}
		ShapeDrawing2.FillRectangle(canvas, bounds, point.GetBorder());
		bool touchesBaseline = false;
		// Bars ending at or above the baseline (within 2 px) get no bottom shadow edge, only the
		// right one.
		if (bounds.Bottom - 2f < baseline)
		{
			touchesBaseline = true;
		}
		if (point.HasShadow())
		{
			if (point.GetArea().GetFillType() != FillKind.None || point.GetBorder().GetLineStyle() != LineKind.None)
			{
				OutlinePen shadowPen = new OutlinePen(Color.Black, 2f);
				try
				{
					int inset = 2;
					shadowOffset = 1;
					shadowPath = new GraphicsPath();
					shadowPath.AddLine(bounds.Right + shadowOffset, bounds.Y + inset, bounds.Right + shadowOffset, bounds.Bottom + shadowOffset);
					if (! touchesBaseline)
					{
						shadowPath.AddLine(bounds.X + inset, bounds.Bottom + shadowOffset, bounds.Right + shadowOffset, bounds.Bottom + shadowOffset);
					}
					canvas.DrawPath(shadowPen, shadowPath);
					shadowPath.Dispose();
				}
				finally
				{
					((IDisposable) shadowPen).Dispose();
				}
			}
		}
	}

	/// <summary>
	/// Fills a rectangle from a format's area, then draws its border narrowed by half the border
	/// weight and at least 1 px tall.
	/// </summary>
	private static void PaintLabelBackground(Canvas canvas, CellFormat3 format, RectangleF bounds)
	{
		if (format.GetArea().GetFillType() != FillKind.None)
		{
			using (Brush brush = BrushFactory.CreateBrush(format.GetArea(), bounds))
			{
				canvas.FillRectangle(brush, bounds);
			}
		}
		if (format.GetBorder().IsVisible())
		{
			if (bounds.Width > format.GetBorder().GetWeight().ToPixels() / 2d)
			{
				bounds.Width -= (float) format.GetBorder().GetWeight().ToPixels() / 2f;
			}
			if (bounds.Height < 1f)
			{
				bounds.Height = 1f;
			}
			ShapeDrawing2.FillRectangle(canvas, bounds, format.GetBorder());
		}
	}

	/// <summary>
	/// Consumes the object[5] items built by the bar collectors. Each label may be up to 20% of the
	/// chart width, and the cell renderer is attached for that series and point before the label is
	/// measured and placed.
	/// </summary>
	internal static void DrawLabelGroups(Canvas canvas, ChartContext chart, ArrayList items)
	{
		for (int i = 0; i < items.Count; i++)
		{
			object[] item = (object[]) items[i];
			int seriesIndex = (int) item[0];
			int pointIndex = (int) item[1];
			RectangleF bounds = (RectangleF) item[2];
			Axis2 axis = (Axis2) item[3];
			bool isAboveBaseline = (bool) item[4];
			int maxWidth = (int) (chart.Width * 0.2f);
			CellRenderer.AttachCellRenderer(chart, seriesIndex, pointIndex);
			PlaceLabel(canvas, axis, seriesIndex, pointIndex, bounds, isAboveBaseline, maxWidth);
		}
	}

	/// <summary>
	/// Centres the label horizontally on the bar and picks its vertical place from the label
	/// position. Auto is resolved from the chart type. The label's frame is then laid out, and the
	/// label is drawn only when the bottom-right corner of its display bounds lies inside the chart
	/// area.
	/// </summary>
	private static void PlaceLabel(Canvas canvas, Axis2 axis, int seriesIndex, int pointIndex, RectangleF bounds, bool isAboveBaseline, int maxWidth)
	{
		float labelY;
		LabelBox label;
		int aboveOffset, belowOffset;
		SeriesCollection3 seriesList = axis.GetContext().GetSeries();
		label = seriesList [seriesIndex].GetPoints().GetItem(pointIndex).GetLabel();
		LabelPosition position;
		bool isOutside;
		float labelX;
		SizeF labelSize = CellRenderer.MeasureLabel(canvas, axis, seriesList, seriesIndex, pointIndex, maxWidth);
		labelX = bounds.X + bounds.Width / 2f - labelSize.Width / 2f;
		labelY = 0f;
		aboveOffset = 0;
		belowOffset = 0;
		position = label.GetPosition();
		if (position == LabelPosition.Auto)
		{
			position = CellRenderer.GetKindCategory(seriesList [seriesIndex].GetChartType());
		}
		switch (position)
		{
			case LabelPosition.Center :
				labelY = bounds.Y + bounds.Height / 2f - labelSize.Height / 2f;
				break;
			// InsideBase sits at the baseline end of the bar: at the bottom for upward bars (1 px
			// up) and at the top for downward bars (5 px down).
			case LabelPosition.InsideBase :
				if (isAboveBaseline)
				{
					labelY = bounds.Y + bounds.Height - labelSize.Height;
					aboveOffset = -1;
					labelY += aboveOffset;
				}
				else
				{
					labelY = bounds.Y;
					belowOffset = 5;
					labelY += belowOffset;
				}
				break;
			// InsideEnd mirrors InsideBase, sitting at the value end of the bar.
			case LabelPosition.InsideEnd :
				if (isAboveBaseline)
				{
					labelY = bounds.Y;
					aboveOffset = 5;
					labelY += aboveOffset;
				}
				else
				{
					labelY = bounds.Y + bounds.Height - labelSize.Height;
					belowOffset = -1;
					labelY += belowOffset;
				}
				break;
			// Any other position puts the label outside the value end: above the bar with 1 px
			// spacing, or below it with 5 px.
			default :
				if (isAboveBaseline)
				{
					labelY = bounds.Y - labelSize.Height;
					aboveOffset = -1;
					labelY += aboveOffset;
				}
				else
				{
					labelY = bounds.Y + bounds.Height;
					belowOffset = 5;
					labelY += belowOffset;
				}
				break;
		}
		// For column charts, labels of upward bars are pulled up until label, padding and height
		// stay within the bar bottom, and labels of downward bars are kept no higher than the bar
		// top.
		if (seriesList [seriesIndex].IsType(ChartType2.Column))
		{
			if (isAboveBaseline)
			{
				if (labelY + CellRenderer.CellPadding + labelSize.Height > bounds.Bottom)
				{
					labelY -= labelY + CellRenderer.CellPadding + labelSize.Height - bounds.Bottom;
				}
			}
			else if (labelY < bounds.Y)
			{
				labelY += bounds.Y - labelY;
			}
		}
		// The position is rounded and the size rounded up, so the frame never cuts the measured
		// text.
		label.GetFrame().Bounds = new Rectangle(ExportHelper.RoundToInt(labelX), ExportHelper.RoundToInt(labelY), ExportHelper.CeilingToInt(labelSize.Width), ExportHelper.CeilingToInt(labelSize.Height));
		label.GetFrame().UpdateLayout();
		isOutside = false;
		PointF corner = new PointF(label.GetFrame().DisplayBounds.X + label.GetFrame().DisplayBounds.Width, label.GetFrame().DisplayBounds.Y + label.GetFrame().DisplayBounds.Height);
		if (corner.X < 0 || corner.X > axis.GetContext().Width || corner.Y < 0 || corner.Y > axis.GetContext().Height)
		{
			isOutside = true;
		}
		if (! isOutside)
		{
			CellRenderer.DrawLabel(canvas, axis, seriesList, seriesIndex, pointIndex, label.GetFrame().DisplayBounds);
		}
	}

	/// <summary>
	/// Strokes a line-type series from screen points (null for missing) paired by position with
	/// pointIndexes. Bounds are first written onto each data point, and out-of-clip points are
	/// nulled. Drawing is then clipped to bounds, and the canvas state is restored at the end.
	/// </summary>
	internal static void DrawSeriesLines(Canvas canvas, ChartSeries3 series, IList points, IntList pointIndexes, OutlinePen pen, Rectangle bounds)
	{
		ArrayList run, straightRun;
		int index;
		DataPoint2 currentPoint, runPoint;
		int position;
		object current;
		int i;
		ArrayList skipped;
		DataPoint2 smoothPoint;
		object first;
		int firstIndex, runStart;
		DataPoint2 firstPoint;
		bool isStacked;
		DataPoint2 markedPoint;
		PointF location;
		RectangleF clipBounds = canvas.GetClipBounds();
		GraphicsState state;
		PointF checkPoint;
		PointF[] pathPoints, splitPoints;
		PointF lastPoint;
		PointF[] finalPoints;
		for (i = 0; i < points.Count; i++)
		{
			if (points [i] != null)
			{
				PointF pointLocation = (PointF) points [i];
				markedPoint = series.GetPoints().GetItem(pointIndexes [i]);
				if (markedPoint != null)
				{
					// Every non-null location is recorded as a zero-size bounds on its data point
					// before any point is dropped for lying outside the clip.
					markedPoint.SetBounds(new RectangleF(pointLocation.X, pointLocation.Y, 0f, 0f));
				}
				// The location is divided by 10 before being tested against the clip bounds;
				// points found outside become gaps.
				if (ShapeDrawing2.IsOutside(new PointF(pointLocation.X / 10f, pointLocation.Y / 10f), clipBounds))
				{
					points [i] = null;
				}
			}
		}
		if (points.Count < 2)
		{
			return;
		}
		state = canvas.Save();
		canvas.SetClip(bounds);
		isStacked = false;
		// Stacked line types keep null, error and text points in the path instead of skipping
		// them.
		if (series.GetChartType() == ChartType2.Line100PercentStacked || series.GetChartType() == ChartType2.Line100PercentStackedWithDataMarkers || series.GetChartType() == ChartType2.LineStacked || series.GetChartType() == ChartType2.LineStackedWithDataMarkers)
		{
			isStacked = true;
		}
		if (series.IsSmooth())
		{
			if (points.Count > 1)
			{
				run = new ArrayList();
				runStart = 0;
				skipped = new ArrayList();
				for (index = 0; index < points.Count; index++)
				{
					smoothPoint = series.GetPoints().GetItem(pointIndexes [index]);
					if (index == points.Count - 1)
					{
						// For radar charts the last position takes the first data point's
						// formatting, closing the loop.
						if (series.GetChartType() == ChartType2.Radar || series.GetChartType() == ChartType2.RadarWithDataMarkers)
						{
							smoothPoint = series.GetPoints().GetItem(0);
						}
					}
					// A missing data point ends the current smooth run; only runs of two or more
					// points are drawn.
					if (smoothPoint == null)
					{
						if (run.Count > 1)
						{
							DrawSmoothSegments(canvas, pen, run, bounds, runStart, index, skipped, series);
						}
						run.Clear();
						skipped.Clear();
					}
					else
					{
						if (smoothPoint != null && ! isStacked)
						{
							// Null, error or text values in non-stacked series are recorded as
							// skipped, so per-point pens can step over their indexes, and they do
							// not break the run.
							if (smoothPoint.IsNull() || smoothPoint.IsError() || smoothPoint.IsText())
							{
								skipped.Add(index);
								continue;
							}
						}
						if (points [index] != null)
						{
							location = (PointF) points [index];
							if (run.Count > 1)
							{
								PointF previous = (PointF) run [run.Count - 1];
								// A point within half a pixel of the previous one flushes the run
								// and starts a new run at that point, so near-duplicate points are
								// not fed into the curve.
								if (Math.Abs(previous.X - location.X) < 0.5f && Math.Abs(previous.Y - location.Y) < 0.5f)
								{
									DrawSmoothSegments(canvas, pen, run, bounds, runStart, index, skipped, series);
									run.Clear();
									run.Add(location);
									runStart = index;
									skipped.Clear();
									continue;
								}
							}
							run.Add(location);
							if (run.Count == 1)
							{
								runStart = index;
							}
						}
						else
						{
							if (run.Count > 1)
							{
								DrawSmoothSegments(canvas, pen, run, bounds, runStart, index, skipped, series);
							}
							run.Clear();
							skipped.Clear();
						}
					}
				}
				if (run.Count > 1)
				{
					DrawSmoothSegments(canvas, pen, run, bounds, runStart, points.Count - 1, skipped, series);
				}
			}
		}
		else if (points.Count > 1)
		{
			// The straight-line path finds its first usable point first: valid data (or
			// stacked/missing data) with a location whose X is not negative.
			straightRun = new ArrayList();
			first = null;
			runPoint = null;
			position = 0;
			for (firstIndex = 0; firstIndex < points.Count; firstIndex++)
			{
				firstPoint = series.GetPoints().GetItem(pointIndexes [firstIndex]);
				if (firstPoint == null || isStacked || ! firstPoint.IsNull() && ! firstPoint.IsError() && ! firstPoint.IsText())
				{
					first = points [firstIndex];
					if (first != null)
					{
						checkPoint = (PointF) first;
						if (checkPoint.X < 0f)
						{
							continue;
						}
					}
					runPoint = firstPoint;
					if (first != null)
					{
						straightRun.Add(first);
					}
					position = firstIndex + 1;
					break;
				}
			}
			// The loop continues after the first usable point, or from position 1 when none was found.
			// A leading null or invalid point is therefore not reached again as the current point.
			position = Math.Max(position, 1);
			for (; position < points.Count; position++)
			{
				current = points [position];
				currentPoint = series.GetPoints().GetItem(pointIndexes [position]);
				if (position == points.Count - 1)
				{
					if (series.GetChartType() == ChartType2.Radar || series.GetChartType() == ChartType2.RadarWithDataMarkers)
					{
						currentPoint = series.GetPoints().GetItem(0);
					}
				}
				if (currentPoint == null || isStacked || ! currentPoint.IsNull() && ! currentPoint.IsError() && ! currentPoint.IsText())
				{
					if (current != null)
					{
						checkPoint = (PointF) current;
						// Points with negative X are passed over without breaking the current run.
						if (checkPoint.X < 0f)
						{
							continue;
						}
					}
					// A missing location or data point ends the run. Runs of two or more points
					// are drawn with the formatting of the run's last data point.
					if (currentPoint == null || current == null)
					{
						first = current;
						if (straightRun.Count > 1)
						{
							pathPoints = ToPointArray(straightRun);
							DrawAngledPath(canvas, pathPoints, runPoint, bounds);
						}
						straightRun.Clear();
						runPoint = currentPoint;
					}
					else
					{
						// A change of border format closes the current run, and the new run
						// restarts from its last point so the two sections join without a gap.
						if (runPoint != null && ! runPoint.GetBorder().IsSameAs(currentPoint.GetBorder()) && straightRun.Count > 1)
						{
							splitPoints = ToPointArray(straightRun);
							DrawAngledPath(canvas, splitPoints, runPoint, bounds);
							runPoint = currentPoint;
							lastPoint = (PointF) straightRun [straightRun.Count - 1];
							straightRun.Clear();
							if (current != null)
							{
								straightRun.Add(lastPoint);
								straightRun.Add(current);
								continue;
							}
						}
						if (current != null)
						{
							straightRun.Add(current);
						}
						runPoint = currentPoint;
					}
				}
			}
			if (straightRun.Count > 1)
			{
				finalPoints = ToPointArray(straightRun);
				DrawAngledPath(canvas, finalPoints, runPoint, bounds);
			}
		}
		canvas.Restore(state);
	}

	/// <summary>
	/// Draws one smooth run. Runs under three points are drawn directly. Longer runs are cut where
	/// the curve crosses out of the bounds, and the outside parts use a lower tension. startIndex
	/// and endIndex track data-point indexes, stepping over skipped ones, for per-point formatting.
	/// </summary>
	private static void DrawSmoothSegments(Canvas canvas, OutlinePen pen, IList points, Rectangle bounds, int startIndex, int endIndex, ArrayList skipped, ChartSeries3 series)
	{
		ArrayList segment;
		int i;
		float tension;
		bool hasOutside, hasInside;
		PointF current;
		int splitIndex;
		float outsideTension = 0.3f;
		tension = 0.5f;
		PointF[] curvePoints;
		if (points.Count < 3)
		{
			curvePoints = ToPointArray(points);
			if (! series.HasPointFormats())
			{
				if (curvePoints.Length <= 2)
				{
					canvas.DrawLines(pen, curvePoints);
					return;
				}
				canvas.DrawCurve(pen, curvePoints, tension);
				return;
			}
			DrawSegmentRange(canvas, series.GetPoints(), curvePoints, tension, startIndex, endIndex, skipped);
			return;
		}
		segment = new ArrayList();
		hasOutside = false;
		hasInside = false;
		// From here endIndex tracks the data index of the newest point in the segment, starting
		// from the run's first index.
		endIndex = startIndex;
		PointF[] headPoints, segmentPoints;
		for (i = 0; i < points.Count; i++)
		{
			current = (PointF) points [i];
			segment.Add(current);
			if (segment.Count == 1)
			{
				startIndex = endIndex;
			}
			else
			{
				endIndex++;
				// Skipped indexes have no screen point, so the data index jumps past them.
				for (; skipped.Contains(endIndex); endIndex++)
				{
				}
			}
			bool isOutside;
			PointF next;
			if (segment.Count >= 3)
			{
				PointF first = (PointF) segment [segment.Count - 3];
				PointF middle = (PointF) segment [segment.Count - 2];
				// Only a steep step is checked for leaving the bounds: slope of the last step at
				// least 2 and a rise at least 8 times the previous one. Otherwise the point stays
				// in the segment and the inside/outside flags are left as they were.
				float slope = (current.Y - middle.Y) / (current.X - middle.X);
				float firstRise = middle.Y - first.Y;
				float secondRise = current.Y - middle.Y;
				if (Math.Abs(slope) < 2f || secondRise / firstRise < 8f)
				{
					continue;
				}
			}
			isOutside = ShapeDrawing2.IsPointFOutside(current, bounds);
			if (isOutside)
			{
				if (hasInside)
				{
					// On leaving the bounds after being inside, the following outside points are
					// absorbed too. The segment is then split one point before the exit: the
					// inside head keeps normal tension, and the tail goes through
					// DrawCurveSegments.
					splitIndex = segment.Count - 1 - 1;
					i++;
					for (; i < points.Count; i++)
					{
						next = (PointF) points [i];
						if (! ShapeDrawing2.IsPointFOutside(next, bounds))
						{
							break;
						}
						segment.Add(next);
					}
					// This steps back so the outer loop next reads the first point that is inside
					// again.
					i--;
					if (segment.Count == 2 || splitIndex == 0)
					{
						DrawCurveSegments(canvas, pen, ToPointArray(segment), outsideTension, startIndex, endIndex, skipped, series);
						segment.Clear();
						segment.Add(current);
						startIndex = endIndex;
						hasOutside = false;
						hasInside = false;
					}
					else if (segment.Count > 2)
					{
						headPoints = ToPointArraySlice(segment, 0, splitIndex);
						if (! series.HasPointFormats())
						{
							if (headPoints.Length <= 2)
							{
								canvas.DrawLines(pen, headPoints);
							}
							else
							{
								canvas.DrawCurve(pen, headPoints, tension);
							}
						}
						else
						{
							DrawSegmentRange(canvas, series.GetPoints(), headPoints, tension, startIndex, startIndex + splitIndex, skipped);
						}
						DrawCurveSegments(canvas, pen, ToPointArraySlice(segment, splitIndex, segment.Count - 1), outsideTension, startIndex + splitIndex, endIndex, skipped, series);
						segment.Clear();
						segment.Add(current);
						startIndex = endIndex;
						hasOutside = false;
						hasInside = false;
					}
				}
			}
			else if (hasOutside)
			{
				DrawCurveSegments(canvas, pen, ToPointArray(segment), outsideTension, startIndex, endIndex, skipped, series);
				segment.Clear();
				segment.Add(current);
				startIndex = endIndex;
				hasOutside = false;
				hasInside = false;
			}
			if (isOutside)
			{
				hasOutside = true;
			}
			else
			{
				hasInside = true;
			}
		}
		// The leftover segment is drawn at low tension if it touched the outside, or normally
		// otherwise.
		if (segment.Count > 1)
		{
			if (hasOutside)
			{
				DrawCurveSegments(canvas, pen, ToPointArray(segment), outsideTension, startIndex, endIndex, skipped, series);
			}
			else
			{
				segmentPoints = ToPointArray(segment);
				if (! series.HasPointFormats())
				{
					if (segmentPoints.Length <= 2)
					{
						canvas.DrawLines(pen, segmentPoints);
						return;
					}
					canvas.DrawCurve(pen, segmentPoints, tension);
					return;
				}
				DrawSegmentRange(canvas, series.GetPoints(), segmentPoints, tension, startIndex, endIndex, skipped);
			}
		}
	}

	/// <summary>
	/// Finds the bounding box of the points and reduces tension by a factor of ten for each pixel
	/// of the larger span above 4. Example: a span of 6 turns 0.3 into 0.003, keeping the curve
	/// nearly straight, before drawing with the shared pen or per-point pens.
	/// </summary>
	private static void DrawCurveSegments(Canvas canvas, OutlinePen pen, PointF[] points, float tension, int startIndex, int endIndex, ArrayList skipped, ChartSeries3 series)
	{
		int i;
		float minX = 0f;
		float minY;
		float maxX = 0f;
		minY = 0f;
		float maxY = 0f;
		for (i = 0; i < points.Length; i++)
		{
			if (i == 0)
			{
				minX = points[i].X;
				maxX = minX;
				minY = points[i].Y;
				maxY = minY;
			}
			else
			{
				if (points[i].X < minX)
				{
					minX = points[i].X;
				}
				if (points[i].X > maxX)
				{
					maxX = points[i].X;
				}
				if (points[i].Y < minY)
				{
					minY = points[i].Y;
				}
				if (points[i].Y > maxY)
				{
					maxY = points[i].Y;
				}
			}
		}
		int widthSpan = ExportHelper.RoundToIntSigned(maxX - minX);
		int heightSpan = ExportHelper.RoundToIntSigned(maxY - minY);
		int span = widthSpan > heightSpan ? widthSpan : heightSpan;
		if (span > 4)
		{
			tension *= (float) Math.Pow(10d, 4 - span);
		}
		if (! series.HasPointFormats())
		{
			if (points.Length <= 2)
			{
				canvas.DrawLines(pen, points);
				return;
			}
			canvas.DrawCurve(pen, points, tension);
			return;
		}
		DrawSegmentRange(canvas, series.GetPoints(), points, tension, startIndex, endIndex, skipped);
	}

	/// <summary>
	/// Draws the curve one segment at a time with a pen built from each data point's border.
	/// Segment offset advances once per usable index after startIndex up to endIndex, stepping past
	/// skipped indexes and missing points. With two or fewer points the whole line is drawn for
	/// each pen.
	/// </summary>
	private static void DrawSegmentRange(Canvas canvas, ItemCollection7 dataPoints, PointF[] points, float tension, int startIndex, int endIndex, ArrayList skipped)
	{
		int offset = 0;
		for (int index = startIndex + 1; index <= endIndex; index++)
		{
			if (! skipped.Contains(index) && index < dataPoints.Count)
			{
				DataPoint2 point = dataPoints.GetItem(index);
				if (point != null)
				{
					using (OutlinePen pen = ShapeDrawing2.CreatePen(point.GetBorder()))
					{
						if (offset < points.Length - 1)
						{
							if (points.Length <= 2)
							{
								canvas.DrawLines(pen, points);
							}
							else
							{
								canvas.DrawCurve(pen, points, offset, 1, tension);
							}
						}
						offset++;
					}
				}
			}
		}
	}

	private static PointF[] ToPointArray(IList list)
	{
		PointF[] result = new PointF[list.Count];
		ExportHelper.ClearPoints(result);
		for (int i = 0; i < list.Count; i++)
		{
			result [i] = (PointF) list [i];
		}
		return result;
	}

	/// <summary>
	/// The end index is inclusive: start 2, end 4 copies three points.
	/// </summary>
	private static PointF[] ToPointArraySlice(IList list, int start, int end)
	{
		PointF[] result = new PointF[end - start + 1];
		ExportHelper.ClearPoints(result);
		for (int i = start; i <= end; i++)
		{
			result [i - start] = (PointF) list [i];
		}
		return result;
	}

	/// <summary>
	/// Draws a straight run with the data point's border. Two points are clipped to the bounds as
	/// one segment. Longer runs are compacted and then split wherever the angle at a vertex is
	/// under 30 degrees, with that sharp edge drawn as a separate line.
	/// </summary>
	private static void DrawAngledPath(Canvas canvas, PointF[] points, DataPoint2 point, Rectangle bounds)
	{
		ArrayList run;
		PointF middle, previous, current;
		int i;
		if (points.Length < 3)
		{
			PointF start = points[0];
			PointF end = points[1];
			if (ClipSegmentToBounds(bounds, ref start, ref end))
			{
				ShapeDrawing2.FillLine(canvas, start, end, point.GetBorder());
			}
		}
		else
		{
			CompactPointArray(ref points);
			run = new ArrayList();
			previous = points [0];
			middle = points [1];
			run.Add(previous);
			run.Add(middle);
			for (i = 2; i < points.Length; i++)
			{
				current = points [i];
				if (AngleBetween(previous, middle, current) * 180d / 3.141592653589793d < 30d)
				{
					DrawPolyline(canvas, run, point);
					ShapeDrawing2.FillLine(canvas, middle, current, point.GetBorder());
					previous = middle;
					middle = current;
					run.Clear();
					run.Add(previous);
					run.Add(middle);
				}
				else
				{
					run.Add(current);
					previous = middle;
					middle = current;
				}
			}
			if (run.Count > 1)
			{
				DrawPolyline(canvas, run, point);
			}
		}
	}

	/// <summary>
	/// Returns the angle at vertex, in radians, from the law of cosines on the three side lengths;
	/// 0 means the path turns back on itself and π means it goes straight on.
	/// </summary>
	private static double AngleBetween(PointF first, PointF vertex, PointF last)
	{
		double firstSide = Math.Sqrt(Math.Pow(vertex.Y - first.Y, 2d) + Math.Pow(vertex.X - first.X, 2d));
		double secondSide = Math.Sqrt(Math.Pow(last.Y - vertex.Y, 2d) + Math.Pow(last.X - vertex.X, 2d));
		double opposite = Math.Sqrt(Math.Pow(last.Y - first.Y, 2d) + Math.Pow(last.X - first.X, 2d));
		return Math.Acos((Math.Pow(firstSide, 2d) + Math.Pow(secondSide, 2d) - Math.Pow(opposite, 2d)) / (2d * firstSide * secondSide));
	}
}
