/*
 * Fits and draws chart trendlines and their equation labels. ComputeTrendlines runs first: for
 * each visible trendline it gathers the series' points, fits linear, exponential, logarithmic,
 * polynomial or power coefficients through RegressionSolver, and stores them with R squared on the
 * trendline. DrawSeriesTrendlines (category axis across the width) and DrawTrendlines (category
 * axis up the height) map those coefficients, or a moving average of the points, to pixels inside
 * a clipped plot area. The fitted-line methods also record their end pixel in trendline.EndPoint.
 * DrawTrendlineLabels reads that EndPoint to place each label, so it has to run after the lines
 * are drawn.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

/// <summary>
/// Holds no state: every member is static and passes data through parameters and through the
/// trendline objects it updates.
/// </summary>
internal struct TrendlineRenderer
{
	/// <summary>
	/// Fills in coefficients and R squared for each visible trendline of each series. The draw and
	/// label methods skip any fitted trendline whose coefficients are null or contain NaN, so this
	/// has to run before them.
	/// </summary>
	internal static void ComputeTrendlines(ChartContext chart)
	{
		foreach (ChartSeries3 series in chart.GetSeries())
		{
			if (series.GetTrendlines().Count == 0)
			{
				continue;
			}
			// Only the category axis of the series' own group is looked up, and the same axis is
			// used for every trendline of the series.
			Axis2 categoryAxis = ((!series.UsesSecondaryAxis()) ? chart.GetPrimaryCategoryAxis() : chart.GetSecondaryCategoryAxis());
			for (int i = 0; i < series.GetTrendlines().Count; i++)
			{
				// Values are collected again on each pass because the fit methods overwrite the
				// arrays in place. They replace X or Y with its log, or subtract the fixed
				// intercept from Y. Without a fresh collection, a second trendline on the same
				// series would fit data that is already transformed.
				CollectValues(series, categoryAxis, out var yValues, out var xValues);
				double rSquared = 0.0;
				CollectionItem trendline = series.GetTrendlines().GetTrendline(i);
				// A hidden line, or fewer than two usable points, leaves the trendline's earlier
				// coefficients and R squared untouched. A moving average passes this test but
				// matches no case below, so only its R squared is set, to 0.
				if (trendline.GetLine().IsVisible() && xValues.Length >= 2 && yValues.Length >= 2)
				{
					switch (trendline.GetKind())
					{
					case TrendlineKind.Linear:
						trendline.SetCoefficients(FitLinear(yValues, xValues, trendline.HasIntercept(), trendline.GetIntercept(), out rSquared));
						break;
					case TrendlineKind.Exponential:
						trendline.SetCoefficients(FitExponential(yValues, xValues, trendline.HasIntercept(), trendline.GetIntercept(), out rSquared));
						break;
					case TrendlineKind.Logarithmic:
						trendline.SetCoefficients(FitLogarithmic(yValues, xValues, out rSquared));
						break;
					case TrendlineKind.Polynomial:
						// GetOrder is passed as requested; FitPolynomial lowers it to one less
						// than the point count when there are too few points.
						trendline.SetCoefficients(FitPolynomial(yValues, xValues, trendline.GetOrder(), trendline.HasIntercept(), trendline.GetIntercept(), out rSquared));
						break;
					case TrendlineKind.Power:
						trendline.SetCoefficients(FitPower(yValues, xValues, out rSquared));
						break;
					}
					trendline.SetRSquared(rSquared);
				}
			}
		}
	}

	/// <summary>
	/// Draws every visible trendline of a series whose category axis runs across the plot width.
	/// The canvas state is saved and the clip is set to plotArea, so lines extended backward or
	/// forward are cut at the plot edges. The state is restored after the loop, and an empty plot
	/// area draws nothing.
	/// </summary>
	internal static void DrawSeriesTrendlines(Canvas canvas, ChartSeries3 series, Rectangle plotArea, float baseline, double baseValue)
	{
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		GraphicsState state = canvas.SaveState();
		canvas.SetClip(plotArea);
		for (int i = 0; i < series.GetTrendlines().Count; i++)
		{
			CollectionItem trendline = series.GetTrendlines().GetTrendline(i);
			if (!trendline.GetLine().IsVisible())
			{
				continue;
			}
			switch (trendline.GetKind())
			{
			case TrendlineKind.Linear:
				// Fitted kinds are skipped when their coefficients are null or hold NaN, as when
				// ComputeTrendlines never fitted them. A moving average needs no coefficients and
				// is drawn straight from the points.
				if (HasValidCoefficients(trendline.GetCoefficients()))
				{
					DrawLinearTrendline(canvas, series, plotArea, baseline, baseValue, trendline);
				}
				break;
			case TrendlineKind.Exponential:
			case TrendlineKind.Logarithmic:
			case TrendlineKind.Polynomial:
			case TrendlineKind.Power:
				if (HasValidCoefficients(trendline.GetCoefficients()))
				{
					DrawCurveTrendline(canvas, series, plotArea, baseline, baseValue, trendline);
				}
				break;
			case TrendlineKind.MovingAverage:
				DrawMovingAverage(canvas, series, plotArea, baseline, baseValue, trendline);
				break;
			}
		}
		canvas.RestoreState(state);
	}

	/// <summary>
	/// Draws a linear trendline as one segment between its values at the two ends of the extended X
	/// range. Category X maps to Left + (x - minCategory) * Width / range, shifted by half a unit
	/// when categories sit between tick marks. A value maps to baseline minus (value - baseValue) /
	/// (maxValue - minValue) * Height.
	/// </summary>
	private static void DrawLinearTrendline(Canvas canvas, ChartSeries3 series, Rectangle plotArea, float baseline, double baseValue, CollectionItem trendline)
	{
		if (!trendline.GetLine().IsVisible())
		{
			return;
		}
		ChartContext chart = series.GetChart();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (series.GetAxisGroup() == AxisGroup.Primary)
		{
			categoryAxis = chart.GetPrimaryCategoryAxis();
			valueAxis = chart.GetPrimaryValueAxis();
		}
		else
		{
			categoryAxis = chart.GetSecondaryCategoryAxis();
			valueAxis = chart.GetSecondaryValueAxis();
		}
		// minX and maxX already include the trendline's backward and forward extension.
		GetXRange(series, trendline, out var minX, out var maxX);
		// On a logarithmic value axis, the axis bounds and the base value are taken as base-10
		// logs, so heights scale against the log span.
		double minValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinValue()) : valueAxis.GetMinValue());
		double maxValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue());
		baseValue = ((!valueAxis.IsLogarithmic()) ? baseValue : ExportHelper.SafeLog10(baseValue));
		double range = 0.0;
		// The unit and the category bounds, in log form on a logarithmic category axis, feed the
		// range that spans the plot width.
		double unit = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMajorUnit()) : categoryAxis.GetMajorUnit());
		double maxCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMaxValue()) : categoryAxis.GetMaxValue());
		double minCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMinValue()) : categoryAxis.GetMinValue());
		// On a date axis, the unit is replaced by what AxisPainter.AddPeriods returns for the axis
		// base unit, the major unit truncated to an integer, and the chart's date system flag.
		if (categoryAxis.GetAxisKind() == AxisKind3.Date)
		{
			unit = AxisPainter.AddPeriods(DateUnit.Day, categoryAxis.GetBaseUnit(), (int)categoryAxis.GetMajorUnit(), 0, chart.IsDate1904());
		}
		double startOffset;
		double endOffset;
		// When categories sit between tick marks, or the chart has a category gap, the range grows
		// by one unit and each X moves half a unit to the category's centre. Example: minCategory
		// 1, maxCategory 5 and unit 1 give range 5, and X 1 lands at offset 0.5, a tenth of the
		// width.
		if (categoryAxis.IsBetweenCategories() || chart.HasCategoryGap())
		{
			range = maxCategory - minCategory + unit;
			startOffset = minX - minCategory + unit / 2.0;
			// maxX - minCategory + unit - unit / 2 equals maxX - minCategory + unit / 2, the same
			// half-unit shift used for the start.
			endOffset = maxX - minCategory + unit - unit / 2.0;
		}
		else
		{
			// Otherwise the first and last categories sit on the plot edges: with minCategory 1
			// and maxCategory 5, X 1 maps to Left and X 5 maps to Right.
			range = maxCategory - minCategory;
			startOffset = minX - minCategory;
			endOffset = maxX - minCategory;
		}
		// Pixels per X unit: a width of 500 over range 5 gives 100.
		double scale = plotArea.Width / range;
		double startX = startOffset * scale;
		// A reversed category axis measures the offset from the right edge instead of the left.
		startX = (categoryAxis.IsReversed() ? ((double)plotArea.Right - startX) : ((double)plotArea.Left + startX));
		double startY = baseline;
		// Height above the baseline. Example: baseValue 0, a value span of 0 to 100, plot height
		// 200 and a trend value of 25 give 50 pixels, so the point is drawn 50 pixels above the
		// baseline, or 50 below it on a reversed value axis.
		double startHeight = (EvaluateTrendline(trendline, minX) - baseValue) / (maxValue - minValue) * (double)plotArea.Height;
		startY = ((!valueAxis.IsReversed()) ? (startY - startHeight) : (startY + startHeight));
		double endX = endOffset * scale;
		endX = (categoryAxis.IsReversed() ? ((double)plotArea.Right - endX) : ((double)plotArea.Left + endX));
		double endY = baseline;
		double endHeight = (EvaluateTrendline(trendline, maxX) - baseValue) / (maxValue - minValue) * (double)plotArea.Height;
		endY = ((!valueAxis.IsReversed()) ? (endY - endHeight) : (endY + endHeight));
		// Both end points and the trendline's line format go to ShapeDrawing2.FillRegion, which
		// does the drawing.
		ShapeDrawing2.FillRegion(canvas, (float)startX, (float)startY, (float)endX, (float)endY, trendline.GetLine());
		// Kept for DrawTrendlineLabels, which anchors the equation label to this point.
		trendline.EndPoint = new PointF((float)endX, (float)endY);
	}

	/// <summary>
	/// Draws exponential, logarithmic, polynomial and power trendlines as a curve sampled once per
	/// pixel column across the width, then passed to DrawPolyline with smoothing on.
	/// </summary>
	private static void DrawCurveTrendline(Canvas canvas, ChartSeries3 series, Rectangle plotArea, float baseline, double baseValue, CollectionItem trendline)
	{
		if (!trendline.GetLine().IsVisible())
		{
			return;
		}
		ChartContext chart = series.GetChart();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (series.GetAxisGroup() == AxisGroup.Primary)
		{
			categoryAxis = chart.GetPrimaryCategoryAxis();
			valueAxis = chart.GetPrimaryValueAxis();
		}
		else
		{
			categoryAxis = chart.GetSecondaryCategoryAxis();
			valueAxis = chart.GetSecondaryValueAxis();
		}
		double minValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinValue()) : valueAxis.GetMinValue());
		double maxValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue());
		baseValue = ((!valueAxis.IsLogarithmic()) ? baseValue : ExportHelper.SafeLog10(baseValue));
		GetXRange(series, trendline, out var minX, out var maxX);
		double range = 0.0;
		double unit = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMajorUnit()) : categoryAxis.GetMajorUnit());
		double maxCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMaxValue()) : categoryAxis.GetMaxValue());
		double minCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMinValue()) : categoryAxis.GetMinValue());
		if (categoryAxis.GetAxisKind() == AxisKind3.Date)
		{
			unit = AxisPainter.AddPeriods(DateUnit.Day, categoryAxis.GetBaseUnit(), (int)categoryAxis.GetMajorUnit(), 0, chart.IsDate1904());
		}
		if (categoryAxis.IsBetweenCategories() || chart.HasCategoryGap())
		{
			range = maxCategory - minCategory + unit;
		}
		else
		{
			range = maxCategory - minCategory;
		}
		ArrayList points = new ArrayList();
		// One X step per horizontal pixel: range 5 over a 500-pixel width gives a step of 0.01.
		double step = range / (double)plotArea.Width;
		// The sampled span is the extended X range clamped to the axis bounds, so any extension
		// past the axis is not sampled.
		double from = ((minX < minCategory) ? minCategory : minX);
		double to = ((maxX > maxCategory) ? maxCategory : maxX);
		double x = from;
		// If clamping leaves from greater than to, no point is added and DrawPolyline draws
		// nothing.
		while (x <= to)
		{
			double pointX = ((categoryAxis.IsBetweenCategories() || chart.HasCategoryGap()) ? ((x - minCategory + unit / 2.0) * (double)plotArea.Width / range) : ((x - minCategory) * (double)plotArea.Width / range));
			pointX = (categoryAxis.IsReversed() ? ((double)plotArea.Right - pointX) : ((double)plotArea.Left + pointX));
			// Logarithmic and power kinds apply Math.Log or Math.Pow to X, so X at or below 0 can
			// give infinite or NaN heights.
			double height = (EvaluateTrendline(trendline, x) - baseValue) / (maxValue - minValue) * (double)plotArea.Height;
			double pointY = ((!valueAxis.IsReversed()) ? (baseline - height) : (baseline + height));
			PointF point = new PointF((float)pointX, (float)pointY);
			points.Add(point);
			x += step;
		}
		DrawPolyline(canvas, points, trendline, smooth: true);
		// Only a curve with at least one sample records an end point; otherwise EndPoint stays as
		// it was.
		if (points.Count > 0)
		{
			trendline.EndPoint = (PointF)points[points.Count - 1];
		}
	}

	/// <summary>
	/// Draws a moving average as straight segments. Each vertex is the mean of one point and the
	/// period - 1 points before it, in the order GetSortedItems returns, starting from index period
	/// - 1. This method does not set EndPoint.
	/// </summary>
	private static void DrawMovingAverage(Canvas canvas, ChartSeries3 series, Rectangle plotArea, float baseline, double baseValue, CollectionItem trendline)
	{
		if (!trendline.GetLine().IsVisible())
		{
			return;
		}
		ChartContext chart = series.GetChart();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (series.GetAxisGroup() == AxisGroup.Primary)
		{
			categoryAxis = chart.GetPrimaryCategoryAxis();
			valueAxis = chart.GetPrimaryValueAxis();
		}
		else
		{
			categoryAxis = chart.GetSecondaryCategoryAxis();
			valueAxis = chart.GetSecondaryValueAxis();
		}
		double minValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinValue()) : valueAxis.GetMinValue());
		double maxValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue());
		baseValue = ((!valueAxis.IsLogarithmic()) ? baseValue : ExportHelper.SafeLog10(baseValue));
		double range = 0.0;
		double unit = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMajorUnit()) : categoryAxis.GetMajorUnit());
		double maxCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMaxValue()) : categoryAxis.GetMaxValue());
		double minCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMinValue()) : categoryAxis.GetMinValue());
		if (categoryAxis.GetAxisKind() == AxisKind3.Date)
		{
			unit = AxisPainter.AddPeriods(DateUnit.Day, categoryAxis.GetBaseUnit(), (int)categoryAxis.GetMajorUnit(), 0, chart.IsDate1904());
		}
		if (categoryAxis.IsBetweenCategories() || chart.HasCategoryGap())
		{
			range = maxCategory - minCategory + unit;
		}
		else
		{
			range = maxCategory - minCategory;
		}
		double scale = (double)plotArea.Width / range;
		ArrayList points = new ArrayList();
		ArrayList sortedPoints = series.GetPoints().GetSortedItems();
		// Starting at period - 1 keeps every window inside the list: with period 3, the first
		// average covers indexes 0 to 2.
		for (int i = trendline.GetPeriod() - 1; i < sortedPoints.Count; i++)
		{
			DataPoint2 dataPoint = (DataPoint2)sortedPoints[i];
			// A window made only of null or empty points adds no vertex, so the line joins
			// straight across it.
			if (IsAverageEmpty(i, trendline.GetPeriod(), sortedPoints, out var average))
			{
				continue;
			}
			// X comes from the data point at the end of the window and is mapped like the fitted
			// lines, with the same half-unit shift.
			double pointX = ((categoryAxis.IsBetweenCategories() || chart.HasCategoryGap()) ? ((dataPoint.GetXValue() - minCategory + unit / 2.0) * scale) : ((dataPoint.GetXValue() - minCategory) * scale));
			pointX = (categoryAxis.IsReversed() ? ((double)plotArea.Right - pointX) : ((double)plotArea.Left + pointX));
			// The average is scaled against the value span like a fitted value, measured from the
			// baseline.
			double height = (average - baseValue) / (maxValue - minValue) * (double)plotArea.Height;
			double pointY = ((!valueAxis.IsReversed()) ? (baseline - height) : (baseline + height));
			PointF point = new PointF((float)pointX, (float)pointY);
			points.Add(point);
		}
		DrawPolyline(canvas, points, trendline, smooth: false);
	}

	/// <summary>
	/// Same as DrawSeriesTrendlines but for a layout whose category axis runs up the height and
	/// whose value axis runs across the width. Here the coefficient check is applied to every kind
	/// except the moving average.
	/// </summary>
	internal static void DrawTrendlines(Canvas canvas, ChartSeries3 series, Rectangle plotArea, float baseline, double baseValue)
	{
		if (ExportHelper.IsEmptyRect(plotArea))
		{
			return;
		}
		GraphicsState state = canvas.SaveState();
		canvas.SetClip(plotArea);
		for (int i = 0; i < series.GetTrendlines().Count; i++)
		{
			CollectionItem trendline = series.GetTrendlines().GetTrendline(i);
			// Visible fitted lines with null or NaN coefficients are dropped before dispatch;
			// moving averages pass regardless of their coefficients.
			if (!trendline.GetLine().IsVisible() || (trendline.GetKind() != TrendlineKind.MovingAverage && !HasValidCoefficients(trendline.GetCoefficients())))
			{
				continue;
			}
			switch (trendline.GetKind())
			{
			case TrendlineKind.Linear:
				DrawLinearTrendlineVertical(canvas, series, plotArea, baseline, baseValue, trendline);
				break;
			case TrendlineKind.Exponential:
			case TrendlineKind.Logarithmic:
			case TrendlineKind.Polynomial:
			case TrendlineKind.Power:
				DrawCurveTrendlineVertical(canvas, series, plotArea, baseline, baseValue, trendline);
				break;
			case TrendlineKind.MovingAverage:
				DrawMovingAverageVertical(canvas, series, plotArea, baseline, baseValue, trendline);
				break;
			}
		}
		canvas.RestoreState(state);
	}

	/// <summary>
	/// Vertical counterpart of DrawLinearTrendline. Category offsets are measured up from the plot
	/// bottom, or down from the top on a reversed category axis. Trend values extend to the right
	/// of the baseline, or to the left on a reversed value axis.
	/// </summary>
	private static void DrawLinearTrendlineVertical(Canvas canvas, ChartSeries3 series, Rectangle plotArea, float baseline, double baseValue, CollectionItem trendline)
	{
		if (!trendline.GetLine().IsVisible())
		{
			return;
		}
		ChartContext chart = series.GetChart();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (series.GetAxisGroup() == AxisGroup.Primary)
		{
			categoryAxis = chart.GetPrimaryCategoryAxis();
			valueAxis = chart.GetPrimaryValueAxis();
		}
		else
		{
			categoryAxis = chart.GetSecondaryCategoryAxis();
			valueAxis = chart.GetSecondaryValueAxis();
		}
		GetXRange(series, trendline, out var minX, out var maxX);
		double minValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinValue()) : valueAxis.GetMinValue());
		double maxValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue());
		baseValue = ((!valueAxis.IsLogarithmic()) ? baseValue : ExportHelper.SafeLog10(baseValue));
		double range = 0.0;
		double unit = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMajorUnit()) : categoryAxis.GetMajorUnit());
		double maxCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMaxValue()) : categoryAxis.GetMaxValue());
		double minCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMinValue()) : categoryAxis.GetMinValue());
		if (categoryAxis.GetAxisKind() == AxisKind3.Date)
		{
			unit = AxisPainter.AddPeriods(DateUnit.Day, categoryAxis.GetBaseUnit(), (int)categoryAxis.GetMajorUnit(), 0, chart.IsDate1904());
		}
		double startOffset;
		double endOffset;
		if (categoryAxis.IsBetweenCategories() || chart.HasCategoryGap())
		{
			range = maxCategory - minCategory + unit;
			startOffset = minX - minCategory + unit / 2.0;
			endOffset = maxX - minCategory + unit - unit / 2.0;
		}
		else
		{
			range = maxCategory - minCategory;
			startOffset = minX - minCategory;
			endOffset = maxX - minCategory;
		}
		// Pixels per X unit along the height: a height of 400 over range 4 gives 100.
		double scale = plotArea.Height / range;
		double startY = startOffset * scale;
		// Screen Y grows downward, so an unreversed category axis subtracts the offset from the
		// bottom edge.
		startY = ((!categoryAxis.IsReversed()) ? ((double)plotArea.Bottom - startY) : ((double)plotArea.Top + startY));
		double startX = baseline;
		// Horizontal distance from the baseline, scaled by plot width over the value span.
		double startWidth = (EvaluateTrendline(trendline, minX) - baseValue) / (maxValue - minValue) * (double)plotArea.Width;
		startX = ((!valueAxis.IsReversed()) ? (startX + startWidth) : (startX - startWidth));
		double endY = endOffset * scale;
		endY = ((!categoryAxis.IsReversed()) ? ((double)plotArea.Bottom - endY) : ((double)plotArea.Top + endY));
		double endX = baseline;
		double endWidth = (EvaluateTrendline(trendline, maxX) - baseValue) / (maxValue - minValue) * (double)plotArea.Width;
		endX = ((!valueAxis.IsReversed()) ? (endX + endWidth) : (endX - endWidth));
		ShapeDrawing2.FillRegion(canvas, (float)startX, (float)startY, (float)endX, (float)endY, trendline.GetLine());
		// Recorded for the label, as in the horizontal version.
		trendline.EndPoint = new PointF((float)endX, (float)endY);
	}

	/// <summary>
	/// Vertical counterpart of DrawCurveTrendline, sampling once per pixel row. Unlike the
	/// horizontal version, it samples the full span from minX to maxX without clamping to the axis
	/// bounds. The plot clip cuts off whatever falls outside.
	/// </summary>
	private static void DrawCurveTrendlineVertical(Canvas canvas, ChartSeries3 series, Rectangle plotArea, float baseline, double baseValue, CollectionItem trendline)
	{
		if (!trendline.GetLine().IsVisible())
		{
			return;
		}
		ChartContext chart = series.GetChart();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (series.GetAxisGroup() == AxisGroup.Primary)
		{
			categoryAxis = chart.GetPrimaryCategoryAxis();
			valueAxis = chart.GetPrimaryValueAxis();
		}
		else
		{
			categoryAxis = chart.GetSecondaryCategoryAxis();
			valueAxis = chart.GetSecondaryValueAxis();
		}
		double minValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinValue()) : valueAxis.GetMinValue());
		double maxValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue());
		baseValue = ((!valueAxis.IsLogarithmic()) ? baseValue : ExportHelper.SafeLog10(baseValue));
		GetXRange(series, trendline, out var minX, out var maxX);
		double range = 0.0;
		double unit = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMajorUnit()) : categoryAxis.GetMajorUnit());
		double maxCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMaxValue()) : categoryAxis.GetMaxValue());
		double minCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMinValue()) : categoryAxis.GetMinValue());
		if (categoryAxis.GetAxisKind() == AxisKind3.Date)
		{
			unit = AxisPainter.AddPeriods(DateUnit.Day, categoryAxis.GetBaseUnit(), (int)categoryAxis.GetMajorUnit(), 0, chart.IsDate1904());
		}
		if (categoryAxis.IsBetweenCategories() || chart.HasCategoryGap())
		{
			range = maxCategory - minCategory + unit;
		}
		else
		{
			range = maxCategory - minCategory;
		}
		ArrayList points = new ArrayList();
		// A range of 4 over 400 pixel rows gives a step of 0.01.
		double step = range / (double)plotArea.Height;
		double x = minX;
		while (x <= maxX)
		{
			double pointY = ((categoryAxis.IsBetweenCategories() || chart.HasCategoryGap()) ? ((x - minCategory + unit / 2.0) * (double)plotArea.Height / range) : ((x - minCategory) * (double)plotArea.Height / range));
			// An unreversed category axis counts up from the bottom edge.
			pointY = ((!categoryAxis.IsReversed()) ? ((double)plotArea.Bottom - pointY) : ((double)plotArea.Top + pointY));
			double width = (EvaluateTrendline(trendline, x) - baseValue) / (maxValue - minValue) * (double)plotArea.Width;
			double pointX = ((!valueAxis.IsReversed()) ? (baseline + width) : (baseline - width));
			PointF point = new PointF((float)pointX, (float)pointY);
			points.Add(point);
			x += step;
		}
		DrawPolyline(canvas, points, trendline, smooth: true);
		if (points.Count > 0)
		{
			trendline.EndPoint = (PointF)points[points.Count - 1];
		}
	}

	/// <summary>
	/// Vertical counterpart of DrawMovingAverage. The X of the point at each window's end sets the
	/// vertical position, and the average sets the horizontal distance from the baseline.
	/// </summary>
	private static void DrawMovingAverageVertical(Canvas canvas, ChartSeries3 series, Rectangle plotArea, float baseline, double baseValue, CollectionItem trendline)
	{
		if (!trendline.GetLine().IsVisible())
		{
			return;
		}
		ChartContext chart = series.GetChart();
		Axis2 categoryAxis;
		Axis2 valueAxis;
		if (series.GetAxisGroup() == AxisGroup.Primary)
		{
			categoryAxis = chart.GetPrimaryCategoryAxis();
			valueAxis = chart.GetPrimaryValueAxis();
		}
		else
		{
			categoryAxis = chart.GetSecondaryCategoryAxis();
			valueAxis = chart.GetSecondaryValueAxis();
		}
		double minValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMinValue()) : valueAxis.GetMinValue());
		double maxValue = (valueAxis.IsLogarithmic() ? ExportHelper.SafeLog10(valueAxis.GetMaxValue()) : valueAxis.GetMaxValue());
		baseValue = ((!valueAxis.IsLogarithmic()) ? baseValue : ExportHelper.SafeLog10(baseValue));
		double range = 0.0;
		double unit = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMajorUnit()) : categoryAxis.GetMajorUnit());
		double maxCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMaxValue()) : categoryAxis.GetMaxValue());
		double minCategory = (categoryAxis.IsLogarithmic() ? ExportHelper.SafeLog10(categoryAxis.GetMinValue()) : categoryAxis.GetMinValue());
		if (categoryAxis.GetAxisKind() == AxisKind3.Date)
		{
			unit = AxisPainter.AddPeriods(DateUnit.Day, categoryAxis.GetBaseUnit(), (int)categoryAxis.GetMajorUnit(), 0, chart.IsDate1904());
		}
		if (categoryAxis.IsBetweenCategories() || chart.HasCategoryGap())
		{
			range = maxCategory - minCategory + unit;
		}
		else
		{
			range = maxCategory - minCategory;
		}
		double scale = (double)plotArea.Height / range;
		ArrayList points = new ArrayList();
		ArrayList sortedPoints = series.GetPoints().GetSortedItems();
		for (int i = trendline.GetPeriod() - 1; i < sortedPoints.Count; i++)
		{
			DataPoint2 dataPoint = (DataPoint2)sortedPoints[i];
			if (IsAverageEmpty(i, trendline.GetPeriod(), sortedPoints, out var average))
			{
				continue;
			}
			double pointY = ((categoryAxis.IsBetweenCategories() || chart.HasCategoryGap()) ? ((dataPoint.GetXValue() - minCategory + unit / 2.0) * scale) : ((dataPoint.GetXValue() - minCategory) * scale));
			pointY = ((!categoryAxis.IsReversed()) ? ((double)plotArea.Bottom - pointY) : ((double)plotArea.Top + pointY));
			double width = (average - baseValue) / (maxValue - minValue) * (double)plotArea.Width;
			double pointX = ((!valueAxis.IsReversed()) ? (baseline + width) : (baseline - width));
			PointF point = new PointF((float)pointX, (float)pointY);
			points.Add(point);
		}
		DrawPolyline(canvas, points, trendline, smooth: false);
	}

	/// <summary>
	/// Averages the window of period points ending at index, ignoring null and empty points, and
	/// returns true when none of them had a value. Example: values 4, empty and 8 with period 3
	/// give 12 / 2 = 6 and false. Three empty points give average 0 and true.
	/// </summary>
	private static bool IsAverageEmpty(int index, int period, ArrayList points, out double average)
	{
		double sum = 0.0;
		int emptyCount = 0;
		for (int i = index - period + 1; i <= index; i++)
		{
			DataPoint2 dataPoint = (DataPoint2)points[i];
			if (dataPoint == null || dataPoint.IsEmpty())
			{
				emptyCount++;
			}
			else
			{
				sum += dataPoint.GetYValue();
			}
		}
		// Testing the count instead of the sum keeps windows whose values add up to 0 as real
		// averages of 0.
		if (period == emptyCount)
		{
			average = 0.0;
			return true;
		}
		average = sum / (double)(period - emptyCount);
		return false;
	}

	/// <summary>
	/// Computes the fitted value at x from the stored coefficients. Linear gives a*x + b and
	/// logarithmic gives a*ln(x) + b, both from [a, b]. Polynomial puts coefficients[0] on the
	/// highest power and treats the last one as the constant. Power gives b*x^a and exponential
	/// gives b*e^(a*x), both from [a, b]. A moving average, or any other kind, yields 0.
	/// </summary>
	private static double EvaluateTrendline(CollectionItem trendline, double x)
	{
		double[] coefficients = trendline.GetCoefficients();
		switch (trendline.GetKind())
		{
		case TrendlineKind.Linear:
			return coefficients[0] * x + coefficients[1];
		case TrendlineKind.Logarithmic:
			return coefficients[0] * Math.Log(x) + coefficients[1];
		case TrendlineKind.Polynomial:
		{
			double sum = 0.0;
			for (int j = 0; j < coefficients.Length; j++)
			{
				// Example: coefficients [2, -3, 1] at x 2 give 2*4 - 3*2 + 1 = 3.
				sum += coefficients[j] * Math.Pow(x, coefficients.Length - 1 - j);
			}
			return sum;
		}
		case TrendlineKind.Power:
			return coefficients[1] * Math.Pow(x, coefficients[0]);
		case TrendlineKind.Exponential:
			return coefficients[1] * Math.Pow(Math.E, coefficients[0] * x);
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Copies the point list into an array and draws it with a pen made from the trendline's line
	/// format. It uses canvas.DrawCurve when smooth is set and canvas.DrawLines otherwise. Zero or
	/// one point draws nothing, and the pen is disposed when drawing ends.
	/// </summary>
	internal static void DrawPolyline(Canvas canvas, IList points, CollectionItem trendline, bool smooth)
	{
		PointF[] array = new PointF[points.Count];
		ExportHelper.ClearPoints(array);
		// CopyTo needs every element to be a PointF, and the callers here add only PointF values.
		points.CopyTo(array, 0);
		if (array.Length <= 1)
		{
			return;
		}
		using (OutlinePen pen = ShapeDrawing2.CreatePen(trendline.GetLine()))
		{
			if (smooth)
			{
				canvas.DrawCurve(pen, array);
			}
			else
			{
				canvas.DrawLines(pen, array);
			}
		}
	}

	/// <summary>
	/// Builds parallel Y and X arrays from the series' points, in their original order. Only
	/// non-null points that have both a Y value and an X value are kept. It makes three passes: the
	/// smallest X, the count of usable points, then the copy. A series with no usable point yields
	/// two empty arrays, which ComputeTrendlines rejects before any fit.
	/// </summary>
	private static void CollectValues(ChartSeries3 series, Axis2 categoryAxis, out double[] yValues, out double[] xValues)
	{
		// Starts at int.MaxValue as a double, so the first usable X replaces it.
		double minX = 2147483647.0;
		for (int i = 0; i < series.GetPoints().Count; i++)
		{
			DataPoint2 dataPoint = series.GetPoints().GetItem(i);
			if (dataPoint != null && !dataPoint.IsEmpty() && !dataPoint.IsXEmpty() && dataPoint.GetXValue() < minX)
			{
				minX = dataPoint.GetXValue();
			}
		}
		// Counted separately so the arrays are sized exactly: 5 points, one empty and one without
		// an X, give arrays of length 3.
		int count = series.GetPoints().Count;
		for (int j = 0; j < series.GetPoints().Count; j++)
		{
			DataPoint2 dataPoint = series.GetPoints().GetItem(j);
			if (dataPoint == null || dataPoint.IsEmpty() || dataPoint.IsXEmpty())
			{
				count--;
			}
		}
		yValues = new double[count];
		xValues = new double[count];
		int index = 0;
		for (int k = 0; k < series.GetPoints().Count; k++)
		{
			DataPoint2 dataPoint = series.GetPoints().GetItem(k);
			if (dataPoint != null && !dataPoint.IsEmpty() && !dataPoint.IsXEmpty())
			{
				yValues[index] = dataPoint.GetYValue();
				if (dataPoint.IsXEmpty())
				{
					xValues[index] = minX;
				}
				else
				{
					xValues[index] = dataPoint.GetXValue();
				}
				index++;
			}
		}
	}

	/// <summary>
	/// Finds the smallest and largest X among non-null points that have an X, whether or not their
	/// Y is empty. It then widens the span by the trendline's backward and forward amounts.
	/// Example: X from 1 to 5 with backward 1 and forward 2 gives 0 to 7. With no such point, the
	/// span starts as 0 to 0.
	/// </summary>
	private static void GetXRange(ChartSeries3 series, CollectionItem trendline, out double minX, out double maxX)
	{
		minX = 2147483647.0;
		maxX = -2147483648.0;
		ItemCollection7 points = series.GetPoints();
		bool first = true;
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i] != null && !points[i].IsXEmpty())
			{
				double x = points[i].GetXValue();
				// The first X seeds both bounds, so the integer sentinels never survive when any
				// point has an X.
				if (first)
				{
					minX = x;
					maxX = x;
					first = false;
				}
				if (x < minX)
				{
					minX = x;
				}
				if (x > maxX)
				{
					maxX = x;
				}
			}
		}
		if (first)
		{
			minX = 0.0;
			maxX = 0.0;
		}
		minX -= trendline.GetBackward();
		maxX += trendline.GetForward();
	}

	/// <summary>
	/// Coefficients count as usable only when the array exists and none of them is NaN; infinities
	/// pass.
	/// </summary>
	private static bool HasValidCoefficients(double[] coefficients)
	{
		if (coefficients == null)
		{
			return false;
		}
		foreach (double value in coefficients)
		{
			if (double.IsNaN(value))
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Fits y = a*x + b on one X column through RegressionSolver. The coefficients come from
	/// result[0] and R squared from result[2][0]. With a fixed intercept, it subtracts the
	/// intercept from every Y in place, fits with FitThroughOrigin, and overwrites the last
	/// coefficient with the intercept. Example: points (1, 7) and (2, 9) with intercept 5 become
	/// (1, 2) and (2, 4), which gives slope 2 and, after the overwrite, intercept 5.
	/// </summary>
	private static double[] FitLinear(double[] yValues, double[] xValues, bool hasIntercept, double intercept, out double rSquared)
	{
		double[][] matrix = new double[yValues.Length][];
		for (int i = 0; i < yValues.Length; i++)
		{
			matrix[i] = new double[1] { xValues[i] };
		}
		object[][] result = null;
		if (hasIntercept)
		{
			for (int j = 0; j < yValues.Length; j++)
			{
				yValues[j] -= intercept;
			}
			result = RegressionSolver.FitThroughOrigin(yValues, matrix);
		}
		else
		{
			result = RegressionSolver.Fit(yValues, matrix);
		}
		double[] coefficients = new double[result[0].Length];
		for (int k = 0; k < coefficients.Length; k++)
		{
			coefficients[k] = (double)result[0][k];
			if (k == coefficients.Length - 1 && hasIntercept)
			{
				coefficients[k] = intercept;
			}
		}
		rSquared = (double)result[2][0];
		return coefficients;
	}

	/// <summary>
	/// Fits a polynomial by regressing Y on the columns x, x^2, up to x^order, with the same
	/// intercept handling as FitLinear. The order is first capped at one less than the number of
	/// points, so 3 points allow at most order 2.
	/// </summary>
	private static double[] FitPolynomial(double[] yValues, double[] xValues, int order, bool hasIntercept, double intercept, out double rSquared)
	{
		double[][] matrix = new double[xValues.Length][];
		if (order > xValues.Length - 1)
		{
			order = xValues.Length - 1;
		}
		for (int i = 0; i < xValues.Length; i++)
		{
			// Each row holds successive powers of X built by repeated multiplication: X 3 with
			// order 3 gives [3, 9, 27].
			matrix[i] = new double[order];
			matrix[i][0] = xValues[i];
			for (int j = 1; j < order; j++)
			{
				matrix[i][j] = xValues[i] * matrix[i][j - 1];
			}
		}
		object[][] result = null;
		if (hasIntercept)
		{
			for (int k = 0; k < yValues.Length; k++)
			{
				yValues[k] -= intercept;
			}
			result = RegressionSolver.FitThroughOrigin(yValues, matrix);
		}
		else
		{
			result = RegressionSolver.Fit(yValues, matrix);
		}
		double[] coefficients = new double[result[0].Length];
		for (int l = 0; l < coefficients.Length; l++)
		{
			coefficients[l] = (double)result[0][l];
			// EvaluateTrendline adds the last coefficient as the constant term with no power of x,
			// so a fixed intercept replaces it.
			if (l == coefficients.Length - 1 && hasIntercept)
			{
				coefficients[l] = intercept;
			}
		}
		rSquared = (double)result[2][0];
		return coefficients;
	}

	/// <summary>
	/// Fits y = b*x^a by taking natural logs of both arrays in place and fitting ln y = a*ln x + ln
	/// b linearly. The second coefficient is then exponentiated back to b. Zero or negative X or Y
	/// values give infinite or NaN logs.
	/// </summary>
	private static double[] FitPower(double[] yValues, double[] xValues, out double rSquared)
	{
		for (int i = 0; i < yValues.Length; i++)
		{
			yValues[i] = Math.Log(yValues[i]);
			xValues[i] = Math.Log(xValues[i]);
		}
		double[] coefficients = FitLinear(yValues, xValues, hasIntercept: false, 0.0, out rSquared);
		coefficients[1] = Math.Exp(coefficients[1]);
		return coefficients;
	}

	/// <summary>
	/// Fits y = a*ln(x) + b by replacing each X with its natural log in place and fitting linearly,
	/// leaving Y as it is. The loop bound uses the Y length, which CollectValues makes equal to the
	/// X length.
	/// </summary>
	private static double[] FitLogarithmic(double[] yValues, double[] xValues, out double rSquared)
	{
		for (int i = 0; i < yValues.Length; i++)
		{
			xValues[i] = Math.Log(xValues[i]);
		}
		return FitLinear(yValues, xValues, hasIntercept: false, 0.0, out rSquared);
	}

	/// <summary>
	/// Fits y = b*e^(a*x) by replacing each Y with ln y in place and fitting ln y = a*x + ln b. A
	/// fixed intercept goes into the linear fit as its log and is then written back unchanged:
	/// intercept 2 enters as about 0.693 and leaves as 2. Without a fixed intercept, the fitted
	/// constant is exponentiated to get b.
	/// </summary>
	private static double[] FitExponential(double[] yValues, double[] xValues, bool hasIntercept, double intercept, out double rSquared)
	{
		for (int i = 0; i < yValues.Length; i++)
		{
			yValues[i] = Math.Log(yValues[i]);
		}
		double logIntercept = 0.0;
		if (hasIntercept)
		{
			logIntercept = Math.Log(intercept);
		}
		double[] coefficients = FitLinear(yValues, xValues, hasIntercept, logIntercept, out rSquared);
		if (hasIntercept)
		{
			coefficients[1] = intercept;
		}
		else
		{
			coefficients[1] = Math.Exp(coefficients[1]);
		}
		return coefficients;
	}

	/// <summary>
	/// Draws the label of each visible, validly fitted trendline next to the EndPoint left by the
	/// draw methods. Without custom text, it builds the equation and R squared lines from pooled
	/// strings and formatted coefficients. It then measures them, fills and borders a background
	/// box, and draws each line in up to three runs, the middle run smaller and raised. Custom text
	/// is laid out as rich text at its frame's size, or as plain text measured with wrapping.
	/// </summary>
	internal static void DrawTrendlineLabels(Canvas canvas, ChartSeries3 series)
	{
		string text = null;
		CollectionItem trendline = null;
		bool labelBelow = false;
		// Bar chart types place labels centred 10 pixels below EndPoint, instead of 8 pixels to
		// its left.
		if (series.GetChartType() == ChartType2.Bar || series.GetChartType() == ChartType2.BarStacked || series.GetChartType() == ChartType2.BarPercentStacked)
		{
			labelBelow = true;
		}
		for (int i = 0; i < series.GetTrendlines().Count; i++)
		{
			trendline = series.GetTrendlines().GetTrendline(i);
			// Here the coefficient check applies to every kind, moving averages included.
			if (!trendline.GetLine().IsVisible() || !HasValidCoefficients(trendline.GetCoefficients()))
			{
				continue;
			}
			text = null;
			LabelBox labelBox;
			// A null label text selects the built equation; any non-null text, even an empty one,
			// goes to the custom branch further down.
			if (trendline.GetDataLabels().GetText() == null)
			{
				ArrayList equationParts = new ArrayList();
				ArrayList rSquaredParts = new ArrayList();
				if (trendline.DisplayEquation())
				{
					double[] coefficients = trendline.GetCoefficients();
					// Absolute values are formatted; signs are added below from pooled strings,
					// depending on each coefficient's sign.
					string[] formatted = FormatCoefficients(series.GetChart(), trendline.GetCoefficients(), trendline);
					switch (trendline.GetKind())
					{
					case TrendlineKind.Linear:
						// Linear builds one part: the slope, then the constant when it is not 0.
						// The slope's number is left out when its size is exactly 1, and a pooled
						// string is prepended when it is negative.
						text = StringPool.Lookup(-188064987);
						if (coefficients[0] < 0.0)
						{
							text += StringPool.Lookup(-188064978);
						}
						if (Math.Abs(coefficients[0]) == 1.0)
						{
							text += StringPool.Lookup(-187886137);
						}
						else
						{
							text = text + formatted[0] + StringPool.Lookup(-187886137);
						}
						if (coefficients[1] != 0.0)
						{
							if (coefficients[1] > 0.0)
							{
								text += StringPool.Lookup(-188064975);
							}
							else if (coefficients[1] < 0.0)
							{
								text += StringPool.Lookup(-188082808);
							}
							text += formatted[1];
						}
						equationParts.Add(text);
						break;
					case TrendlineKind.Exponential:
						// Exponential builds two parts: the multiplier b from coefficients[1] with
						// its pooled suffix, then the rate a from coefficients[0]. The second part
						// is measured and drawn in the smaller raised font.
						text = StringPool.Lookup(-188064987);
						if (coefficients[1] < 0.0)
						{
							text += StringPool.Lookup(-188064978);
						}
						if (Math.Abs(coefficients[1]) == 1.0)
						{
							text += StringPool.Lookup(-188014681);
						}
						else
						{
							text = text + formatted[1] + StringPool.Lookup(-188014681);
						}
						equationParts.Add(text);
						text = string.Empty;
						if (coefficients[0] < 0.0)
						{
							text += StringPool.Lookup(-188064978);
						}
						if (Math.Abs(coefficients[0]) == 1.0)
						{
							text += StringPool.Lookup(-187886137);
						}
						else
						{
							text = text + formatted[0] + StringPool.Lookup(-187886137);
						}
						equationParts.Add(text);
						break;
					case TrendlineKind.Logarithmic:
						// Logarithmic builds one part as in the linear case, with a different
						// pooled suffix after the multiplier.
						text = StringPool.Lookup(-188064987);
						if (coefficients[0] < 0.0)
						{
							text += StringPool.Lookup(-188064978);
						}
						if (Math.Abs(coefficients[0]) == 1.0)
						{
							text += StringPool.Lookup(-188064965);
						}
						else
						{
							text = text + formatted[0] + StringPool.Lookup(-188064965);
						}
						if (coefficients[1] != 0.0)
						{
							if (coefficients[1] > 0.0)
							{
								text += StringPool.Lookup(-188064975);
							}
							else if (coefficients[1] < 0.0)
							{
								text += StringPool.Lookup(-188082808);
							}
							text += formatted[1];
						}
						equationParts.Add(text);
						break;
					case TrendlineKind.Polynomial:
						// Polynomial reads only the first three coefficients. When coefficients[0]
						// is non-zero, it forms a normal part followed by a small raised pooled
						// part. The rest forms the final normal part: coefficients[1] with a
						// leading sign string, then coefficients[2]. The list therefore holds
						// three parts, or one when coefficients[0] is 0.
						text = StringPool.Lookup(-188064987);
						if (coefficients[0] != 0.0)
						{
							if (coefficients[0] < 0.0)
							{
								text += StringPool.Lookup(-188064978);
							}
							if (Math.Abs(coefficients[0]) == 1.0)
							{
								text += StringPool.Lookup(-187886137);
							}
							else
							{
								text = text + formatted[0] + StringPool.Lookup(-187886137);
							}
							equationParts.Add(text);
							equationParts.Add(StringPool.Lookup(-187711090));
						}
						text = string.Empty;
						if (coefficients[1] != 0.0)
						{
							if (coefficients[1] < 0.0)
							{
								text += StringPool.Lookup(-188082808);
							}
							else
							{
								text += StringPool.Lookup(-188064975);
							}
							if (Math.Abs(coefficients[1]) == 1.0)
							{
								text += StringPool.Lookup(-187886137);
							}
							else
							{
								text = text + formatted[1] + StringPool.Lookup(-187886137);
							}
						}
						if (coefficients[2] != 0.0)
						{
							if (coefficients[2] > 0.0)
							{
								text += StringPool.Lookup(-188064975);
							}
							else if (coefficients[2] < 0.0)
							{
								text += StringPool.Lookup(-188082808);
							}
							text += formatted[2];
						}
						equationParts.Add(text);
						break;
					case TrendlineKind.Power:
						// Power builds two parts: the multiplier b from coefficients[1] with a
						// pooled suffix, then the exponent a from coefficients[0] as the raised
						// part.
						text = StringPool.Lookup(-188064987);
						if (coefficients[1] < 0.0)
						{
							text += StringPool.Lookup(-188064978);
						}
						if (Math.Abs(coefficients[1]) == 1.0)
						{
							text += StringPool.Lookup(-187886137);
						}
						else
						{
							text = text + formatted[1] + StringPool.Lookup(-187886137);
						}
						equationParts.Add(text);
						text = string.Empty;
						if (coefficients[0] < 0.0)
						{
							text += StringPool.Lookup(-188064978);
						}
						text += formatted[0];
						equationParts.Add(text);
						break;
					}
				}
				// The R squared line always has three parts: a pooled lead, the same small raised
				// pooled part used for the polynomial, and the formatted value.
				if (trendline.DisplayRSquared())
				{
					text = string.Empty;
					text += StringPool.Lookup(-187768858);
					rSquaredParts.Add(text);
					rSquaredParts.Add(StringPool.Lookup(-187711090));
					bool useGeneral = true;
					// The format starts as a pooled default. A label number format replaces it,
					// unless it matches a pooled name case-insensitively, which restores the
					// default. Only the default path gets the extra tidying below.
					string format = StringPool.Lookup(-188065009);
					if (trendline.GetDataLabels().GetNumberFormat() != string.Empty)
					{
						format = trendline.GetDataLabels().GetNumberFormat();
						useGeneral = false;
						if (format.ToLower().Equals(StringPool.Lookup(-187867398)))
						{
							format = StringPool.Lookup(-188065009);
							useGeneral = true;
						}
					}
					text = StringPool.Lookup(-188021938);
					string value = NumberFormatter.Format(series.GetChart().GetSettings(), (object)trendline.GetRSquared(), format);
					if (useGeneral)
					{
						// A value that formats to 0 is redone with an alternate pattern. If that
						// result contains an 'E', the digits before it lose their trailing zeros
						// and the text after it is appended behind a pooled string. Any other
						// value only loses trailing zeros.
						if (ExportHelper.ReadNumericSetting(value, series.GetChart().GetSettings()) == 0.0)
						{
							value = StringConverter.FormatDoubleWithPatternAlt(trendline.GetRSquared(), StringPool.Lookup(-187824565));
							string[] parts = value.Split('E');
							if (parts.Length > 1)
							{
								value = TrimTrailingZeros(parts[0]) + StringPool.Lookup(-187953263);
								for (int j = 1; j < parts.Length; j++)
								{
									value += parts[j];
								}
							}
						}
						else
						{
							value = TrimTrailingZeros(value);
						}
					}
					text += value;
					rSquaredParts.Add(text);
				}
				string equation = string.Empty;
				for (int k = 0; k < equationParts.Count; k++)
				{
					equation += (string)equationParts[k];
				}
				string rSquared = string.Empty;
				for (int l = 0; l < rSquaredParts.Count; l++)
				{
					rSquared += (string)rSquaredParts[l];
				}
				// Nothing is drawn when neither the equation nor R squared was requested.
				if (equation != string.Empty || rSquared != string.Empty)
				{
					labelBox = trendline.GetLabelBox();
					// The stored label text joins both lines with a pooled separator; the drawing
					// below uses the separate parts instead.
					labelBox.SetText(equation + StringPool.Lookup(-187721542) + rSquared);
					// Raised runs use 70% of the label font size; this font and the brush are
					// disposed at the end of this block.
					Font smallFont = new Font(labelBox.GetFontSettings().GetFont().FontFamily, labelBox.GetFontSettings().GetFont().Size * 0.7f);
					SolidBrush fontBrush = new SolidBrush(labelBox.GetFrame().GetFontColor());
					SizeF equationSize = new SizeF(0f, 0f);
					// The line's width adds up the widths of its runs, while its height comes from
					// the first run only.
					if (equationParts.Count > 0)
					{
						if (equationParts.Count == 1)
						{
							equationSize = TextMeasurer3.MeasureTextF(canvas, equation, labelBox.GetFontSettings().GetFont());
						}
						else
						{
							string firstPart = (string)equationParts[0];
							SizeF firstSize = TextMeasurer3.MeasureTextF(canvas, firstPart, labelBox.GetFontSettings().GetFont());
							equationSize.Width += firstSize.Width;
							equationSize.Height += firstSize.Height;
							string exponentPart = (string)equationParts[1];
							SizeF exponentSize = TextMeasurer3.MeasureTextF(canvas, exponentPart, smallFont);
							equationSize.Width += exponentSize.Width;
							if (equationParts.Count > 2)
							{
								string lastPart = (string)equationParts[2];
								SizeF lastSize = TextMeasurer3.MeasureTextF(canvas, lastPart, labelBox.GetFontSettings().GetFont());
								equationSize.Width += lastSize.Width;
							}
						}
					}
					SizeF rSquaredSize = SizeF.Empty;
					if (rSquaredParts.Count > 0)
					{
						string firstPart = (string)rSquaredParts[0];
						SizeF firstSize = TextMeasurer3.MeasureTextF(canvas, firstPart, labelBox.GetFontSettings().GetFont());
						rSquaredSize.Width += firstSize.Width;
						rSquaredSize.Height += firstSize.Height;
						string exponentPart = (string)rSquaredParts[1];
						SizeF exponentSize = TextMeasurer3.MeasureTextF(canvas, exponentPart, smallFont);
						rSquaredSize.Width += exponentSize.Width;
						string lastPart = (string)rSquaredParts[2];
						SizeF lastSize = TextMeasurer3.MeasureTextF(canvas, lastPart, labelBox.GetFontSettings().GetFont());
						rSquaredSize.Width += lastSize.Width;
					}
					// A quarter of the line height is added when a line has a raised run, since
					// the other runs are drawn that much lower. A 16-pixel line becomes 20.
					float equationShift = equationSize.Height / 4f;
					if (equationParts.Count > 1)
					{
						equationSize.Height += equationShift;
					}
					float rSquaredShift = rSquaredSize.Height / 4f;
					if (rSquaredParts.Count > 1)
					{
						rSquaredSize.Height += rSquaredShift;
					}
					// The box is as wide as the wider line and as tall as both lines together.
					float width = ((!(equationSize.Width > rSquaredSize.Width)) ? rSquaredSize.Width : equationSize.Width);
					float height = equationSize.Height + rSquaredSize.Height;
					// By default, the box ends 8 pixels left of EndPoint and is centred on it
					// vertically. Example: EndPoint (400, 150), width 80 and height 40 give a box
					// at (312, 130).
					RectangleF labelBounds = new RectangleF(trendline.EndPoint.X - width - 8f, trendline.EndPoint.Y - height / 2f, width, height);
					if (labelBelow)
					{
						labelBounds = new RectangleF(trendline.EndPoint.X - width / 2f, trendline.EndPoint.Y + 10f, width, height);
					}
					labelBox.GetFrame().Bounds = Rectangle.Round(labelBounds);
					labelBox.GetFrame().Layout();
					RectangleF textBounds = ImageTextHelper.ToRectangleF(ImageTextHelper.CopyRectangle(labelBox.GetFrame().LayoutBounds));
					// The clamped layout bounds decide where the text goes. The background is that
					// rectangle grown by 2 pixels on each side horizontally and 4 pixels
					// vertically.
					CellRenderer.ClampToBounds(ref textBounds, trendline.GetChart());
					RectangleF backgroundBounds = ImageTextHelper.CopyRectangleF(textBounds);
					backgroundBounds.Inflate(2f, 4f);
					BrushFactory.FillArea(canvas, backgroundBounds, labelBox.GetFrame().GetArea());
					ShapeDrawing2.FillRectangle(canvas, backgroundBounds, labelBox.GetFrame().GetBorder());
					PointF location = textBounds.Location;
					float equationIndent = 0f;
					float rSquaredIndent = 0f;
					// The narrower line is indented by half the width difference so the two lines
					// are centred on each other: widths 120 and 80 indent the shorter line by 20.
					if (equationSize.Width > rSquaredSize.Width)
					{
						rSquaredIndent = (equationSize.Width - rSquaredSize.Width) / 2f;
					}
					else
					{
						equationIndent = (rSquaredSize.Width - equationSize.Width) / 2f;
					}
					if (equationParts.Count > 0)
					{
						if (equationParts.Count == 1)
						{
							canvas.DrawString(equation, labelBox.GetFrame().GetFont(), fontBrush, new PointF(location.X + equationIndent, location.Y));
						}
						else
						{
							// The first run sits equationShift lower. The raised run goes back to
							// the original Y just after it, and the third run drops again to the
							// first run's level.
							location.X += equationIndent;
							location.Y += equationShift;
							string firstPart = (string)equationParts[0];
							canvas.DrawString(firstPart, labelBox.GetFrame().GetFont(), fontBrush, location);
							SizeF firstSize = TextMeasurer3.MeasureTextF(canvas, firstPart, labelBox.GetFrame().GetFont());
							location.X += firstSize.Width;
							location.Y -= equationShift;
							string exponentPart = (string)equationParts[1];
							canvas.DrawString(exponentPart, smallFont, fontBrush, location);
							if (equationParts.Count > 2)
							{
								SizeF exponentSize = TextMeasurer3.MeasureTextF(canvas, exponentPart, smallFont);
								location.X += exponentSize.Width;
								location.Y += equationShift;
								string lastPart = (string)equationParts[2];
								canvas.DrawString(lastPart, labelBox.GetFrame().GetFont(), fontBrush, location);
							}
						}
					}
					if (rSquaredParts.Count > 0)
					{
						// The R squared line starts at the left of the text bounds, below the
						// equation's full height, and repeats the same three-run raised layout.
						location.X = textBounds.X;
						location.Y = textBounds.Y + equationSize.Height;
						location.X += rSquaredIndent;
						location.Y += rSquaredShift;
						string firstPart = (string)rSquaredParts[0];
						canvas.DrawString(firstPart, labelBox.GetFrame().GetFont(), fontBrush, location);
						SizeF firstSize = TextMeasurer3.MeasureTextF(canvas, firstPart, labelBox.GetFrame().GetFont());
						location.X += firstSize.Width;
						location.Y -= rSquaredShift;
						string exponentPart = (string)rSquaredParts[1];
						canvas.DrawString(exponentPart, smallFont, fontBrush, location);
						if (rSquaredParts.Count > 2)
						{
							SizeF exponentSize = TextMeasurer3.MeasureTextF(canvas, exponentPart, smallFont);
							location.X += exponentSize.Width;
							location.Y += rSquaredShift;
							string lastPart = (string)rSquaredParts[2];
							canvas.DrawString(lastPart, labelBox.GetFrame().GetFont(), fontBrush, location);
						}
					}
					fontBrush.Dispose();
					smallFont.Dispose();
				}
				// Built labels end here; the custom path below runs only when label text was set.
				continue;
			}
			text = trendline.GetDataLabels().GetText();
			// Rich text keeps the width and height already stored on its frame and is placed with
			// the same offsets as built labels.
			if (trendline.GetLabelBox().IsRichText())
			{
				LabelBox richLabel = trendline.GetLabelBox();
				Size size = new Size(richLabel.GetFrame().GetWidth(), richLabel.GetFrame().GetHeight());
				Rectangle rectangle = new Rectangle((int)trendline.EndPoint.X - size.Width - 8, (int)trendline.EndPoint.Y - size.Height / 2, size.Width, size.Height);
				if (labelBelow)
				{
					rectangle = new Rectangle((int)trendline.EndPoint.X - size.Width / 2, (int)trendline.EndPoint.Y + 10, size.Width, size.Height);
				}
				richLabel.GetFrame().Bounds = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
				richLabel.GetFrame().Layout();
				// The width comes from the frame, while X, Y and height come from its layout
				// bounds.
				RectangleF bounds = new RectangleF(richLabel.GetFrame().LayoutBounds.X, richLabel.GetFrame().LayoutBounds.Y, richLabel.GetFrame().GetWidth(), richLabel.GetFrame().LayoutBounds.Height);
				DrawRichLabel(canvas, bounds, richLabel);
			}
			else
			{
				// Empty plain text draws nothing.
				if (!(text != string.Empty))
				{
					continue;
				}
				labelBox = trendline.GetLabelBox();
				// Wrapping is measured against the whole chart size, using the label's rotation,
				// alignment and anti-aliasing setting.
				SizeF objSiz = new SizeF((float)trendline.GetChart().Width, (float)trendline.GetChart().Height);
				Size size2 = TextMeasurer3.MeasureWrapped(canvas, text, labelBox.GetRotation(), labelBox.GetFrame().GetFont(), objSiz, labelBox.GetHorizontalAlignment(), labelBox.GetVerticalAlignment(), labelBox.GetFrame().GetOwner().IsAntiAliased());
				Rectangle rectangle2 = new Rectangle((int)trendline.EndPoint.X - size2.Width - 8, (int)trendline.EndPoint.Y - size2.Height / 2, size2.Width, size2.Height);
				if (labelBelow)
				{
					rectangle2 = new Rectangle((int)trendline.EndPoint.X - size2.Width / 2, (int)trendline.EndPoint.Y + 10, size2.Width, size2.Height);
				}
				labelBox.GetFrame().Bounds = new Rectangle(rectangle2.X, rectangle2.Y, rectangle2.Width, rectangle2.Height);
				labelBox.GetFrame().Layout();
				RectangleF textBounds = new RectangleF(labelBox.GetFrame().LayoutBounds.X, labelBox.GetFrame().LayoutBounds.Y, labelBox.GetFrame().LayoutBounds.Width, labelBox.GetFrame().LayoutBounds.Height);
				CellRenderer.ClampToBounds(ref textBounds, trendline.GetChart());
				RectangleF backgroundBounds = textBounds;
				// Plain text backgrounds grow only vertically, by 4 pixels on each side.
				backgroundBounds.Inflate(0f, 4f);
				BrushFactory.FillArea(canvas, backgroundBounds, labelBox.GetFrame().GetArea());
				ShapeDrawing2.FillRectangle(canvas, backgroundBounds, labelBox.GetFrame().GetBorder());
				CellRenderer.DrawRotatedText(canvas, labelBox, Rectangle.Round(textBounds), text, labelBox.GetRotation(), labelBox.GetFrame().GetFont(), labelBox.GetFrame().GetFontColor(), labelBox.GetHorizontalAlignment(), labelBox.GetVerticalAlignment());
			}
		}
	}

	/// <summary>
	/// Renders rich label text through TextLayoutEngine3 inside bounds. It converts the label's
	/// horizontal and vertical alignment, then hands over the characters, formatting runs and frame
	/// font. The style source and font usage sink are set on the engine before Render is called.
	/// </summary>
	private static void DrawRichLabel(Canvas canvas, RectangleF bounds, LabelBox labelBox)
	{
		TextAlignmentSettings alignment = new TextAlignmentSettings();
		alignment.HorizontalAlignment(TextMeasurer3.ToStringAlignment(labelBox.GetHorizontalAlignment()));
		alignment.VerticalAlignment(TextMeasurer3.ToStringAlignment(labelBox.GetVerticalAlignment()));
		TextLayoutEngine3 layout = new TextLayoutEngine3(bounds, alignment, labelBox.GetCharacters(), labelBox.GetFrame().GetFont(), labelBox.GetFormattingRuns(), true);
		layout.styleSource = ((object)labelBox.GetFontSettings().GetFormatting()) as FormattedItem;
		layout.fontUsageSink = labelBox.GetFrame().GetOwner().GetWorkbook().GetDeviceSettings();
		layout.Render(canvas, labelBox.GetFrame().GetOwner().IsAntiAliased());
	}

	/// <summary>
	/// Formats the absolute value of each coefficient with the label's number format, or with the
	/// pooled default. Only under the default does tidying happen. A result that reads back as 0,
	/// or as 1,000,000 or more, is redone with one of two alternate patterns, and trailing zeros
	/// before any 'E' are removed. Other results simply lose trailing zeros: a default result of
	/// 2.5000 becomes 2.5.
	/// </summary>
	private static string[] FormatCoefficients(ChartContext chart, double[] values, CollectionItem trendline)
	{
		bool useGeneral = true;
		string format = StringPool.Lookup(-188065009);
		if (trendline.GetDataLabels().GetNumberFormat() != string.Empty)
		{
			format = trendline.GetDataLabels().GetNumberFormat();
			useGeneral = false;
			if (format.ToLower().Equals(StringPool.Lookup(-187867398)))
			{
				format = StringPool.Lookup(-188065009);
				useGeneral = true;
			}
		}
		string[] result = new string[values.Length];
		for (int i = 0; i < values.Length; i++)
		{
			// Signs are left to the caller, which adds pooled sign strings.
			result[i] = NumberFormatter.Format(chart.GetSettings(), (object)Math.Abs(values[i]), format);
			if (!useGeneral)
			{
				continue;
			}
			// The formatted text is read back as a number to decide which case applies.
			double number = ExportHelper.ReadNumericSetting(result[i], chart.GetSettings());
			if (number == 0.0)
			{
				result[i] = StringConverter.FormatDoubleWithPatternAlt(Math.Abs(values[i]), StringPool.Lookup(-187824565));
				string[] parts = result[i].Split('E');
				if (parts.Length > 1)
				{
					result[i] = TrimTrailingZeros(parts[0]) + StringPool.Lookup(-187953263);
					for (int j = 1; j < parts.Length; j++)
					{
						result[i] += parts[j];
					}
				}
			}
			else if (Math.Abs(number) >= 1000000.0)
			{
				result[i] = StringConverter.FormatDoubleWithPatternAlt(Math.Abs(values[i]), StringPool.Lookup(-188065006));
				string[] parts = result[i].Split('E');
				if (parts.Length > 1)
				{
					result[i] = TrimTrailingZeros(parts[0]) + StringPool.Lookup(-187953263);
					for (int k = 1; k < parts.Length; k++)
					{
						result[i] += parts[k];
					}
				}
			}
			else
			{
				result[i] = TrimTrailingZeros(result[i]);
			}
		}
		return result;
	}

	/// <summary>
	/// Removes trailing zeros after the decimal separator, and then the separator itself if nothing
	/// is left after it. Text without the separator comes back unchanged, so 100 keeps its zeros.
	/// With a period separator, 1.2500 gives 1.25, 3.000 gives 3 and 0.00 gives 0. Null or empty
	/// input returns an empty string.
	/// </summary>
	private static string TrimTrailingZeros(string value)
	{
		if (value == null || value == string.Empty)
		{
			return string.Empty;
		}
		// The separator comes from the current thread culture's number format.
		char separator = Convert.ToChar(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
		if (value.IndexOf(separator) < 0)
		{
			return value;
		}
		int index = value.Length - 1;
		char c = value[index];
		while (c == '0')
		{
			index--;
			if (index < 0)
			{
				break;
			}
			c = value[index];
		}
		// Once the zeros are gone, a separator that now ends the text is dropped too.
		if (index >= 0 && c == separator)
		{
			index--;
		}
		return value.Substring(0, index + 1);
	}
}
