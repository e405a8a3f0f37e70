/*
 * Fits trendlines to chart series data, turns the fitted curves into pixel geometry, and lays out
 * and draws each trendline's equation and R-squared label. ComputeTrendlines gathers each series'
 * usable points, runs the fit chosen by the trendline kind, and stores the coefficients
 * (GetSamples/SetSamples) and the fit quality (SetScale) on the PositionedElement. The paint
 * methods read those coefficients back through TryEvaluateTrendline, then hand the trendline's
 * renderer a two-point line or a polyline path and set LabelAnchor. RenderDataLabels places its
 * box relative to LabelAnchor, so it depends on the paint pass having run for the same trendline
 * first. TryGetPositiveMargins and ExtendExtremesByOffsets let axis-range code widen value bounds
 * to cover trendline extensions.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Collections;

/// <summary>
/// Every member is static, so the struct only groups helpers and holds no state of its own; all
/// state shared between the passes lives on the PositionedElement trendline objects.
/// </summary>
internal struct ChartSeriesRenderer
{
    // checks whether any active trendline has a forward or backward extension
    internal static bool TryGetPositiveMargins(SeriesCollection series, out double minY, out double maxY)
    {
        // minY collects the largest GetWeight and maxY the largest GetHeight over active
        // trendlines; both start at zero, so zero or negative values are never recorded.
        minY = 0;
        maxY = 0;
        for (int i = 0; i < series.Count; i++)
        {
            Series sery = series.GetSeries(i);
            for (int j = 0; j < sery.GetTrendlines().Count; j++)
            {
                PositionedElement tendency = sery.GetTrendlines().GetTrendline(j);
                // Inactive trendlines add nothing, so a series whose trendlines are all inactive
                // leaves both outputs at zero.
                if (tendency.FetchRenderer().IsActive())
                {
                    if (tendency.GetWeight() > minY)
                    {
                        minY = tendency.GetWeight();
                    }
                    if (tendency.GetHeight() > maxY)
                    {
                        maxY = tendency.GetHeight();
                    }
                }
            }
        }
        // True when either extension is positive. For example, weights {0, 2} and heights {0, 0}
        // give minY = 2 and maxY = 0, which returns true.
        if ((minY > 0)
            || (maxY > 0))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Widens min and max in place so they include the value of each active trendline evaluated fm
    /// beyond the series' largest point value and rf before its smallest. For example, points with
    /// values 1..5, fm = 2 and linear coefficients [2, 1] evaluate at 7 to 15, which raises max to
    /// 15 when max was lower.
    /// </summary>
    internal static void ExtendExtremesByOffsets(SeriesCollection series, double fm, double rf, ref double min, ref double max)
    {
        // Every active trendline of every series can widen the bounds, so the result is the union
        // over all of them.
        for (int i = 0; i < series.Count; i++)
        {
            Series sery = series.GetSeries(i);
            for (int j = 0; j < sery.GetTrendlines().Count; j++)
            {
                PositionedElement tendency = sery.GetTrendlines().GetTrendline(j);
                if (tendency.FetchRenderer().IsActive())
                {
                    // The evaluation range comes from each point's GetScale value, skipping null
                    // points and points flagged by GetIsReadOnly2.
                    DataPointCollection seryData = sery.GetDataPoints();
                    double minV = 0;
                    double maxV = 0;
                    // isFirst seeds minV and maxV from the first qualifying point instead of a
                    // sentinel; with no qualifying point both stay 0, so evaluation happens at fm
                    // and at -rf.
                    bool isFirst = true;
                    for (int k = 0; k < seryData.Count; k++)
                    {
                        if (seryData[k] != null && !seryData[k].GetIsReadOnly2())
                        {
                            double v = seryData[k].GetScale();
                            if (isFirst)
                            {
                                minV = v;
                                maxV = v;
                                isFirst = false;
                            }
                            if (v < minV)
                            {
                                minV = v;
                            }
                            if (v > maxV)
                            {
                                maxV = v;
                            }
                        }
                    }
                    // A zero or negative forward offset skips the forward evaluation entirely
                    // rather than evaluating at maxV itself.
                    if (fm > 0)
                    {
                        double value = 0;
                        // A failed evaluation (missing or NaN coefficients, or a kind such as
                        // moving average) leaves min and max untouched.
                        if (ChartSeriesRenderer.TryEvaluateTrendline(tendency, maxV + fm, out value))
                        {
                            if (value > max)
                            {
                                max = value;
                            }
                            if (value < min)
                            {
                                min = value;
                            }
                        }
                    }
                    // The backward offset is handled the same way but evaluated at the low end,
                    // minV - rf, and it can lower min as well as raise max.
                    if (rf > 0)
                    {
                        double value = 0;
                        if (ChartSeriesRenderer.TryEvaluateTrendline(tendency, minV - rf, out value))
                        {
                            if (value > max)
                            {
                                max = value;
                            }
                            if (value < min)
                            {
                                min = value;
                            }
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Runs the fit for every trendline of every series and stores the coefficients and R-squared
    /// on each trendline; the paint and label passes only read what this writes.
    /// </summary>
    internal static void ComputeTrendlines(ChartArea chartType, SeriesCollection series)
    {
        for (int i = 0; i < series.Count; i++)
        {
            Series sery = series.GetSeries(i);
            // Series without trendlines skip the axis lookup and data collection.
            if (sery.GetTrendlines().Count == 0)
            {
                continue;
            }

            // The value axis matching the series' axis group decides whether the collected values
            // are log-transformed, so secondary-axis series must use the secondary axis here.
            ValueAxis axis;
            if (sery.IsOnSecondaryAxis())
            {
                axis = chartType.GetSecondaryValueAxis();
            }
            else
            {
                axis = chartType.GetValueAxis();
            }

            // do calculation for for each series for for a tendency type
            for (int j = 0; j < sery.GetTrendlines().Count; j++)
            {
                // Both arrays are filled by CollectRegressionData and have the same length, one
                // entry per usable point.
                double[] points;
                double[] seriesYValues;
                // Data is collected again for each trendline because the regression helpers
                // overwrite their input arrays in place (logarithms, intercept subtraction);
                // reusing one pair would feed already-transformed values into the next fit.
                ChartSeriesRenderer.CollectRegressionData(sery, axis, out points, out seriesYValues);
                double rSquared = 0;

                PositionedElement tendency = sery.GetTrendlines().GetTrendline(j);
                // Fewer than two usable points leaves the trendline's previous samples and scale
                // unchanged; the paint pass then relies on IsValidCoefficients to skip drawing.
                if (tendency.FetchRenderer().IsActive()
                    && seriesYValues.Length >= 2 && points.Length >= 2)
                {
                    // calculate values
                    switch (tendency.GetAlignment())
                    {
                        // Linear, exponential and polynomial fits honour a fixed intercept
                        // (IsInterceptFixed with the value from GetRatio).
                        case TrendlineKind.Linear:
                            tendency.SetSamples(ChartSeriesRenderer.LinearRegression(points, seriesYValues, tendency.IsInterceptFixed(), tendency.GetRatio(), out rSquared));
                            break;
                        case TrendlineKind.Exponential:
                            tendency.SetSamples(ChartSeriesRenderer.ExponentialRegression(points, seriesYValues, tendency.IsInterceptFixed(), tendency.GetRatio(), out rSquared));
                            break;
                        case TrendlineKind.Logarithmic:
                            // Logarithmic and power fits take no intercept option, so a fixed
                            // intercept set on those kinds has no effect.
                            tendency.SetSamples(ChartSeriesRenderer.LogarithmicRegression(points, seriesYValues, out rSquared));
                            break;
                        case TrendlineKind.Polynomial:
                            // GetColumns supplies the polynomial degree, which
                            // PolynomialRegression clamps to one less than the number of points.
                            tendency.SetSamples(ChartSeriesRenderer.PolynomialRegression(points, seriesYValues, tendency.GetColumns(), tendency.IsInterceptFixed(), tendency.GetRatio(), out rSquared));
                            break;
                        case TrendlineKind.Power:
                            tendency.SetSamples(ChartSeriesRenderer.PowerRegression(points, seriesYValues, out rSquared));
                            break;
                    }
                    // The goodness of fit becomes the trendline's scale, which RenderDataLabels
                    // formats for the R-squared text; kinds without a case above, such as moving
                    // average, get 0 here.
                    tendency.SetScale(rSquared);
                }
            }
        }
    }

    /// <summary>
    /// Draws one series' trendlines for the layout where the value axis runs across the width of
    /// rect and trend values move points up or down. The width argument acts as the pixel row where
    /// the value scale sits, and offsets are measured from it.
    /// </summary>
    internal static void PaintHorizontalSeries(Canvas g, Series series, Rectangle rect, float width, double scale)
    {
        // An empty rectangle returns before Save, so no graphics state is changed.
        if (ExportHelper.IsEmptyRect(rect))
        {
            return;
        }
        // Save and the matching Restore keep the clip to rect from affecting drawing done after
        // this method.
        System.Drawing.Drawing2D.GraphicsState gs = g.Save();
        g.SetClip(rect);
        // Each trendline is handled independently; inside the switch, continue moves on to the
        // next trendline.
        for (int j = 0; j < series.GetTrendlines().Count; j++)
        {
            PositionedElement tendency = series.GetTrendlines().GetTrendline(j);
            if (tendency.FetchRenderer().IsActive())
            {
                switch (tendency.GetAlignment())
                {
                    case TrendlineKind.Linear:
                        // Regression kinds need coefficients that are present and NaN-free,
                        // otherwise the trendline is skipped for this paint.
                        if (!ChartSeriesRenderer.IsValidCoefficients(tendency.GetSamples()))
                        {
                            continue;
                        }
                        ChartSeriesRenderer.DrawHorizontalLinearTrendline(g, series, rect, width, scale, tendency);
                        continue;
                    case TrendlineKind.Exponential:
                    case TrendlineKind.Logarithmic:
                    case TrendlineKind.Polynomial:
                    case TrendlineKind.Power:
                        if (!ChartSeriesRenderer.IsValidCoefficients(tendency.GetSamples()))
                        {
                            continue;
                        }
                        ChartSeriesRenderer.DrawHorizontalCurveTrendline(g, series, rect, width, scale, tendency);
                        continue;
                    // Moving averages are computed from raw points, so they skip the coefficient
                    // check here; PaintVerticalSeries requires it for every kind.
                    case TrendlineKind.MovingAverage:
                        ChartSeriesRenderer.DrawHorizontalMovingAverage(g, series, rect, width, scale, tendency);
                        continue;
                }
            }
        }
        // Restore drops the clip, so rect bounds only the drawing done inside this loop.
        g.Restore(gs);
    }

    /// <summary>
    /// Draws a straight line by evaluating the trendline at the two ends of the extended data range
    /// and converting both ends to pixels. It stores the line on the renderer and puts the label
    /// anchor at the second point.
    /// </summary>
    private static void DrawHorizontalLinearTrendline(Canvas g, Series series, Rectangle rect, float width, double scale, PositionedElement tendency)
    {
        if (!tendency.FetchRenderer().IsActive())
        {
            return;
        }
        // axis positions points across the width; axis1 converts evaluated trend values into
        // vertical offsets.
        ValueAxis axis;
        ValueAxis axis1;
        ChartArea chartType = series.GetChartArea();
        // Primary-group series use the primary value and category axes; any other group uses the
        // secondary pair.
        if (series.GetAxisGroup() == AxisGroup.Primary)
        {
            axis = chartType.GetValueAxis();
            axis1 = chartType.GetCategoryAxis();
        }
        else
        {
            axis = chartType.GetSecondaryValueAxis();
            axis1 = chartType.GetSecondaryCategoryAxis();
        }
        // Because GetExtendedRange returns the lower bound first, maxY receives the lower end of
        // the extended range and minY the upper end, so the line starts at the low end.
        double minY, maxY;
        // The range is the data range extended backward by GetHeight and forward by GetWeight, in
        // date serials for date axes.
        GetExtendedRange(series, axis, tendency, out maxY, out minY);

        double fromX, fromY, toX, toY;
        // xMin and xMax bound axis1 from its crossing point to its maximum, in log space when that
        // axis is logarithmic.
        double xMin = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetCrossesAt()) : axis1.GetCrossesAt();
        double xMax = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetMaximum()) : axis1.GetMaximum();

        // scale is moved into the same space as xMin and xMax so the differences in the offset
        // formula are consistent.
        scale = axis1.IsLogarithmic() ? axis1.ToLogScale(scale) : scale;

        fromX = 0;
        // Value-axis bounds and the crossing point are also taken in log space for a logarithmic
        // axis.
        double yMin = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMinimum()) : axis.GetMinimum();
        double yMax = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMaximum()) : axis.GetMaximum();
        double yCross = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetCrossesAt()) : axis.GetCrossesAt();

        // For a date axis, yMin is replaced by the result of AddUnits in day units from the axis
        // minimum; this value is used only in the between-categories branch below.
        if (axis.GetAxisKind() == AxisKind3.Date)
        {
            yMin = AxisGridPainter.AddUnits(DateUnit.Days, axis.GetBaseUnit(), (int)axis.GetMinimum(), 0, series.GetChartArea().IsDate1904());
        }

        // When points sit between categories or the chart offsets categories, the span grows by
        // yMin and positions shift by half of yMin.
        if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
        {
            // Example: yMax 10, yCross 0, yMin 1 gives a span of 11, so a value of 3 maps to (3 +
            // 0.5) / 11 of the width.
            fromX = yMax - yCross + yMin;
            fromY = maxY - yCross + yMin / 2;
            toY = minY - yCross + yMin - yMin / 2;
        }
        else
        {
            // Without category offset, yMax 10 and yCross 0 give a span of 10; on a 200-pixel rect
            // a value of 3 lies 60 pixels from the start edge.
            fromX = yMax - yCross;
            fromY = maxY - yCross;
            toY = minY - yCross;
        }
        // yScale is pixels per value unit across the width; a zero span makes it infinite or NaN
        // under double division.
        double yScale = rect.Width / fromX;

        // fromX is reused from here on: it held the span and now becomes the horizontal pixel of
        // the start point.
        fromX = fromY * yScale;
        // A reversed value axis measures from the right edge instead of the left.
        if (axis.IsReversed())
        {
            fromX = rect.Right - fromX;
        }
        else
        {
            fromX = rect.Left + fromX;
        }
        // fromY is reused as the start point's vertical pixel, starting at the baseline given by
        // width.
        fromY = width;
        double scaleR = 0;
        // The trendline is evaluated at the range end, passed through ToLogValue for a logarithmic
        // axis so it matches the values CollectRegressionData fed into the fit.
        if (ChartSeriesRenderer.TryEvaluateTrendline(tendency, axis.IsLogarithmic() ? axis.ToLogValue(maxY) : maxY, out scaleR))
        {
            if (axis1.IsLogarithmic())
            {
                scaleR = axis1.ToLogScale(scaleR);
            }
            // Example: scale 0, xMin 0, xMax 100, rect.Height 300 and an evaluated value of 50
            // give an offset of 150 pixels, subtracted (upward) unless axis1 is reversed.
            double offsetR = (scaleR - scale) / (xMax - xMin) * rect.Height;
            // A failed evaluation leaves the point on the baseline row given by width.
            if (!axis1.IsReversed())
            {
                fromY -= offsetR;
            }
            else
            {
                fromY += offsetR;
            }
        }


        // The end point uses the same conversion as the start, from the other end of the extended
        // range.
        toX = toY * yScale;
        if (axis.IsReversed())
        {
            toX = rect.Right - toX;
        }
        else
        {
            toX = rect.Left + toX;
        }
        // toY is reused for the end point's vertical pixel, again starting from the baseline.
        toY = width;
        double scaleT = 0;
        // The end point is evaluated at the upper end of the extended range, which sits in minY
        // because of the swapped out-parameters.
        if (ChartSeriesRenderer.TryEvaluateTrendline(tendency, axis.IsLogarithmic() ? axis.ToLogValue(minY) : minY, out scaleT))
        {
            if (axis1.IsLogarithmic())
            {
                scaleT = axis1.ToLogScale(scaleT);
            }
            double offsetT = (scaleT - scale) / (xMax - xMin) * rect.Height;
            if (!axis1.IsReversed())
            {
                toY -= offsetT;
            }
            else
            {
                toY += offsetT;
            }
        }

        // The renderer stores the segment; nothing is drawn here. A later renderer pass presumably
        // draws it, outside the clip set by PaintHorizontalSeries.
        tendency.FetchRenderer().SetLine((float)fromX, (float)fromY, (float)toX, (float)toY);
        // The label anchor sits at the end point, which RenderDataLabels uses to position the
        // equation box.
        tendency.LabelAnchor = new PointF((float)(toX), (float)toY);
        // The anchor is kept at least 10 pixels below the top of the plot area so the label is not
        // pushed above it.
        if (tendency.LabelAnchor.Y < chartType.GetPlotArea().Bounds.Y + 10)
        {
            tendency.LabelAnchor.Y = chartType.GetPlotArea().Bounds.Y + 10;
        }
    }

    /// <summary>
    /// Samples a nonlinear trendline at regular value steps and builds a smoothed polyline path.
    /// The horizontal pixel comes from the step value and the vertical pixel from the evaluated
    /// curve.
    /// </summary>
    private static void DrawHorizontalCurveTrendline(Canvas g, Series series, Rectangle rect, float width, double scale, PositionedElement tendency)
    {
        if (!tendency.FetchRenderer().IsActive())
        {
            return;
        }
        ValueAxis axis;
        ValueAxis axis1;
        ChartArea chartType = series.GetChartArea();
        if (series.GetAxisGroup() == AxisGroup.Primary)
        {
            axis = chartType.GetValueAxis();
            axis1 = chartType.GetCategoryAxis();
        }
        else
        {
            axis = chartType.GetSecondaryValueAxis();
            axis1 = chartType.GetSecondaryCategoryAxis();
        }

        // axis1's range and the scale conversion mirror the linear case, so the offsets match
        // those of straight trendlines on the same chart.
        double xMin = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetCrossesAt()) : axis1.GetCrossesAt();
        double xMax = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetMaximum()) : axis1.GetMaximum();

        scale = axis1.IsLogarithmic() ? axis1.ToLogScale(scale) : scale;

        #region initialize the regression values
        double origYMin;
        double origYMax;
        // Here the out-parameters are in GetExtendedRange's own order, so origYMin is the lower
        // end of the extended range and origYMax the upper end.
        GetExtendedRange(series, axis, tendency, out origYMin, out origYMax);
        #endregion

        double fromX, fromY, toY;
        fromX = 0;
        // Bounds are taken in log space for a logarithmic value axis, as in the linear method.
        double fromYMin = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMinimum()) : axis.GetMinimum();
        double fromYMax = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMaximum()) : axis.GetMaximum();
        double fromYCross = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetCrossesAt()) : axis.GetCrossesAt();

        // For a date axis the minimum used in the category-offset shift becomes the AddUnits
        // result, as in the linear method.
        if (axis.GetAxisKind() == AxisKind3.Date)
        {
            fromYMin = AxisGridPainter.AddUnits(DateUnit.Days, axis.GetBaseUnit(), (int)axis.GetMinimum(), 0, series.GetChartArea().IsDate1904());
        }

        // fromX is the value span mapped across rect.Width, widened by the minimum when categories
        // are offset.
        if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
        {
            fromX = fromYMax - fromYCross + fromYMin;
        }
        else
        {
            fromX = fromYMax - fromYCross;
        }

        // Collects PointF entries; DrawPolyline copies them into an array, so only PointF values
        // may be added.
        ArrayList lines = new ArrayList();

        // interval is the value width of one pixel. Example: a span of 10 over 200 pixels gives
        // 0.05, so a range of 2 to 4 yields about 41 samples.
        double interval = fromX / rect.Width;

        // Sampling is clamped to the visible part of the axis: the start is raised to the crossing
        // value and the end lowered to the axis maximum.
        double begin = origYMin < fromYCross ? fromYCross : origYMin;
        double end = origYMax > fromYMax ? fromYMax : origYMax;
        // An empty range (begin above end) produces no points, so no path is set and the label
        // anchor is left unchanged.
        for (double checkValue = begin; checkValue <= end; checkValue += interval)
        {
            // Each sample is placed with the same formula as the linear end points, including the
            // half-minimum shift for offset categories.
            if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
            {
                toY = (checkValue - fromYCross + fromYMin / 2) * rect.Width / fromX;
            }
            else
            {
                toY = (checkValue - fromYCross) * rect.Width / fromX;
            }
            if (axis.IsReversed())
            {
                toY = rect.Right - toY;
            }
            else
            {
                toY = rect.Left + toY;
            }

            // The vertical pixel restarts from the baseline for each sample.
            fromY = width;
            // The sample value is passed through ToLogValue for a logarithmic axis, so the curve
            // is evaluated in the space used by the fit.
            double ycheck = axis.IsLogarithmic() ? axis.ToLogValue(checkValue) : checkValue;
            double scaleV = 0;
            // Samples where evaluation fails stay on the baseline instead of being dropped, so the
            // path remains continuous.
            if (ChartSeriesRenderer.TryEvaluateTrendline(tendency, ycheck, out scaleV))
            {
                if (axis1.IsLogarithmic())
                {
                    scaleV = axis1.ToLogScale(scaleV);
                }
                // Example: scale 0, axis1 range 0 to 100, rect.Height 300 and a curve value of 20
                // give a 60-pixel rise above the baseline.
                double offset = (scaleV - scale) / (xMax - xMin) * rect.Height;
                if (!axis1.IsReversed())
                {
                    fromY -= offset;
                }
                else
                {
                    fromY += offset;
                }
            }

            // In this method toY holds the horizontal pixel and fromY the vertical one, so the
            // PointF is built as (toY, fromY).
            PointF node = new PointF((float)toY, (float)fromY);
            lines.Add(node);
        }
        // Smoothing is on for fitted curves, so the path passes through the samples as a spline
        // instead of straight segments.
        DrawPolyline(g, lines, tendency, true);
        // The label anchor moves to the last sample, at the right end of the sampled range, and is
        // held 10 pixels below the plot top.
        if (lines.Count > 0)
        {
            tendency.LabelAnchor = (PointF)lines[lines.Count - 1];
            if (tendency.LabelAnchor.Y < chartType.GetPlotArea().Bounds.Y + 10)
            {
                tendency.LabelAnchor.Y = chartType.GetPlotArea().Bounds.Y + 10;
            }
        }
    }

    /// <summary>
    /// Draws a moving average. For each point from index period - 1 onward it averages the window
    /// of values ending there, places the point at that data point's value position, and joins the
    /// points with straight segments.
    /// </summary>
    private static void DrawHorizontalMovingAverage(Canvas g, Series series, Rectangle rect, float width, double scale, PositionedElement tendency)
    {
        if (!tendency.FetchRenderer().IsActive())
        {
            return;
        }
        ValueAxis axis;
        ValueAxis axis1;
        ChartArea chartType = series.GetChartArea();
        if (series.GetAxisGroup() == AxisGroup.Primary)
        {
            axis = chartType.GetValueAxis();
            axis1 = chartType.GetCategoryAxis();
        }
        else
        {
            axis = chartType.GetSecondaryValueAxis();
            axis1 = chartType.GetSecondaryCategoryAxis();
        }

        // The average is shown against axis1, so its range sets the vertical scaling exactly as
        // for fitted trendlines.
        double xMin = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetCrossesAt()) : axis1.GetCrossesAt();
        double xMax = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetMaximum()) : axis1.GetMaximum();

        scale = axis1.IsLogarithmic() ? axis1.ToLogScale(scale) : scale;

        #region initialize the regression values
        double origYMin;
        double origYMax;
        // This method positions points from each data point's own value, not from a sampled range.
        GetExtendedRange(series, axis, tendency, out origYMin, out origYMax);
        #endregion

        double toX, toY, fromY;
        toY = 0;
        // The value-axis span is built the same way as in the other horizontal methods, so the
        // average aligns with the other trendlines.
        double toYMin = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMinimum()) : axis.GetMinimum();
        double toYMax = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMaximum()) : axis.GetMaximum();
        double toYCross = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetCrossesAt()) : axis.GetCrossesAt();

        if (axis.GetAxisKind() == AxisKind3.Date)
        {
            toYMin = AxisGridPainter.AddUnits(DateUnit.Days, axis.GetBaseUnit(), (int)axis.GetMinimum(), 0, series.GetChartArea().IsDate1904());
        }

        if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
        {
            toY = toYMax - toYCross + toYMin;
        }
        else
        {
            toY = toYMax - toYCross;
        }
        // Example: a span of 10 on a 200-pixel rect gives 20 pixels per unit.
        double pixelsPerUnit = rect.Width / toY;

        ArrayList lines = new ArrayList();
        // The point list is indexed directly, so window indexes refer to positions in the series'
        // data-point collection.
        ArrayList seriesYValues = series.GetDataPoints().ToArrayList();
        double minValue;
        // Starting at GetRows() - 1 makes the first window full. Example: a period of 3 first
        // averages points 0, 1 and 2 and places the result at point 2.
        for (int i = tendency.GetRows() - 1; i < seriesYValues.Count; i++)
        {
            ShapeNode3 graphData = (ShapeNode3)seriesYValues[i];
            // Windows whose points are all null or read-only produce no vertex, so the polyline
            // joins the neighbouring vertices across the gap.
            if (!ChartSeriesRenderer.IsAverageEmpty(i, tendency.GetRows(), seriesYValues, out minValue))
            {
                // The horizontal pixel uses the current point's GetScale value, with the same
                // category-offset shift as the other methods.
                if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
                {
                    toX = (graphData.GetScale() - toYCross + toYMin / 2) * pixelsPerUnit;
                }
                else
                {
                    toX = (graphData.GetScale() - toYCross) * pixelsPerUnit;
                }
                if (axis.IsReversed())
                {
                    toX = rect.Right - toX;
                }
                else
                {
                    toX = rect.Left + toX;
                }
                fromY = width;
                // minValue holds the window average, and it offsets from the baseline on axis1's
                // scale.
                double offset = (minValue - scale) / (xMax - xMin) * rect.Height;
                if (!axis1.IsReversed())
                {
                    fromY -= offset;
                }
                else
                {
                    fromY += offset;
                }

                // Each kept window adds one vertex, ordered by point index.
                PointF node = new PointF((float)toX, (float)fromY);
                lines.Add(node);
            }
        }
        // Segments stay straight (no smoothing), and no label anchor is set for moving averages.
        DrawPolyline(g, lines, tendency, false);
    }

    /// <summary>
    /// Vertical counterpart of PaintHorizontalSeries: the value axis runs up the height of rect and
    /// trend values shift points sideways from the column at width.
    /// </summary>
    internal static void PaintVerticalSeries(Canvas g, Series series, Rectangle rect, float width, double scale)
    {

        if (ExportHelper.IsEmptyRect(rect))
        {
            return;
        }
        System.Drawing.Drawing2D.GraphicsState gs = g.Save();
        g.SetClip(rect);
        for (int j = 0; j < series.GetTrendlines().Count; j++)
        {
            PositionedElement tendency = series.GetTrendlines().GetTrendline(j);
            // Unlike the horizontal dispatcher, every kind (moving average included) needs
            // non-null, NaN-free samples before anything is drawn.
            if (tendency.FetchRenderer().IsActive() && ChartSeriesRenderer.IsValidCoefficients(tendency.GetSamples()))
            {
                switch (tendency.GetAlignment())
                {
                    case TrendlineKind.Linear:
                        ChartSeriesRenderer.DrawVerticalLinearTrendline(g, series, rect, width, scale, tendency);
                        continue;
                    case TrendlineKind.Exponential:
                    case TrendlineKind.Logarithmic:
                    case TrendlineKind.Polynomial:
                    case TrendlineKind.Power:
                        ChartSeriesRenderer.DrawVerticalCurveTrendline(g, series, rect, width, scale, tendency);
                        continue;
                    // A moving average is only drawn here after the coefficient check above has
                    // passed.
                    case TrendlineKind.MovingAverage:
                        ChartSeriesRenderer.DrawVerticalMovingAverage(g, series, rect, width, scale, tendency);
                        continue;
                }
            }
        }
        g.Restore(gs);
    }

    /// <summary>
    /// Vertical form of the straight trendline. The value axis maps bottom-up along the height and
    /// the evaluated trend value shifts each end horizontally from the width column.
    /// </summary>
    private static void DrawVerticalLinearTrendline(Canvas g, Series series, Rectangle rect, float width, double scale, PositionedElement tendency)
    {
        if (!tendency.FetchRenderer().IsActive())
        {
            return;
        }
        ValueAxis axis;
        ValueAxis axis1;
        ChartArea chartType = series.GetChartArea();
        if (series.GetAxisGroup() == AxisGroup.Primary)
        {
            axis = chartType.GetValueAxis();
            axis1 = chartType.GetCategoryAxis();
        }
        else
        {
            axis = chartType.GetSecondaryValueAxis();
            axis1 = chartType.GetSecondaryCategoryAxis();
        }
        double minY, maxY;
        // As in the horizontal method, the swapped out-parameters put the lower end of the
        // extended range in maxY and the upper end in minY.
        GetExtendedRange(series, axis, tendency, out maxY, out minY);

        double fromX, fromY, toX, toY;
        double xMin = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetCrossesAt()) : axis1.GetCrossesAt();
        double xMax = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetMaximum()) : axis1.GetMaximum();

        // scale is converted into axis1's log space when needed so it matches xMin and xMax.
        scale = axis1.IsLogarithmic() ? axis1.ToLogScale(scale) : scale;
        fromX = 0;
        double yMin = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMinimum()) : axis.GetMinimum();
        double yMax = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMaximum()) : axis.GetMaximum();
        double yCross = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetCrossesAt()) : axis.GetCrossesAt();

        if (axis.GetAxisKind() == AxisKind3.Date)
        {
            yMin = AxisGridPainter.AddUnits(DateUnit.Days, axis.GetBaseUnit(), (int)axis.GetMinimum(), 0, series.GetChartArea().IsDate1904());
        }

        // The span and the end positions use the same category-offset rule as the horizontal
        // method.
        if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
        {
            fromX = yMax - yCross + yMin;
            fromY = maxY - yCross + yMin / 2;
            toY = minY - yCross + yMin - yMin / 2;
        }
        else
        {
            fromX = yMax - yCross;
            fromY = maxY - yCross;
            toY = minY - yCross;
        }
        // yScale is pixels per value unit along the height.
        double yScale = rect.Height / fromX;
        fromX = fromY * yScale;
        // A non-reversed value axis grows upward, so the pixel is measured up from the bottom
        // edge; a reversed one measures down from the top.
        if (!axis.IsReversed())
        {
            fromX = rect.Bottom - fromX;
        }
        else
        {
            fromX = rect.Top + fromX;
        }
        // fromY is reused as the horizontal pixel, starting at the width column.
        fromY = width;
        double scaleR = 0;
        if (ChartSeriesRenderer.TryEvaluateTrendline(tendency, axis.IsLogarithmic() ? axis.ToLogValue(maxY) : maxY, out scaleR))
        {
            if (axis1.IsLogarithmic())
            {
                scaleR = axis1.ToLogScale(scaleR);
            }
            // The offset scales by rect.Width in this layout. Example: an axis1 range of 0 to 100,
            // scale 0, a width of 400 and a value of 25 give 100 pixels.
            double offsetR = (scaleR - scale) / (xMax - xMin) * rect.Width;
            // Here the offset is added (moving right) unless axis1 is reversed, the mirror of the
            // horizontal method's upward subtraction.
            if (!axis1.IsReversed())
            {
                fromY += offsetR;
            }
            else
            {
                fromY -= offsetR;
            }
        }

        // The end point converts the upper end of the range to a vertical pixel in the same way as
        // the start point.
        toX = toY * yScale;
        if (!axis.IsReversed())
        {
            toX = rect.Bottom - toX;
        }
        else
        {
            toX = rect.Top + toX;
        }
        toY = width;
        double scaleT = 0;
        if (ChartSeriesRenderer.TryEvaluateTrendline(tendency, axis.IsLogarithmic() ? axis.ToLogValue(minY) : minY, out scaleT))
        {
            if (axis1.IsLogarithmic())
            {
                scaleT = axis1.ToLogScale(scaleT);
            }
            // The end offset uses the same formula as the start, in axis1's space.
            double offsetT = (scaleT - scale) / (xMax - xMin) * rect.Width;
            if (!axis1.IsReversed())
            {
                toY += offsetT;
            }
            else
            {
                toY -= offsetT;
            }
        }
        // fromX and toX hold vertical pixels here, so the coordinates are passed as (horizontal,
        // vertical) pairs in swapped variable order.
        tendency.FetchRenderer().SetLine((float)fromY, (float)fromX, (float)toY, (float)toX);
        // The anchor is the end point, clamped 10 pixels below the plot area top as in the
        // horizontal method.
        tendency.LabelAnchor = new PointF((float)toY, (float)toX);
        if (tendency.LabelAnchor.Y < chartType.GetPlotArea().Bounds.Y + 10)
        {
            tendency.LabelAnchor.Y = chartType.GetPlotArea().Bounds.Y + 10;
        }
    }

    /// <summary>
    /// Vertical form of the sampled curve: one sample per pixel row of value, each evaluated and
    /// shifted horizontally from the width column, then smoothed into a path.
    /// </summary>
    private static void DrawVerticalCurveTrendline(Canvas g, Series series, Rectangle rect, float width, double scale, PositionedElement tendency)
    {
        if (!tendency.FetchRenderer().IsActive())
        {
            return;
        }
        ValueAxis axis;
        ValueAxis axis1;
        ChartArea chartType = series.GetChartArea();
        if (series.GetAxisGroup() == AxisGroup.Primary)
        {
            axis = chartType.GetValueAxis();
            axis1 = chartType.GetCategoryAxis();
        }
        else
        {
            axis = chartType.GetSecondaryValueAxis();
            axis1 = chartType.GetSecondaryCategoryAxis();
        }

        double xMin = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetCrossesAt()) : axis1.GetCrossesAt();
        double xMax = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetMaximum()) : axis1.GetMaximum();

        scale = axis1.IsLogarithmic() ? axis1.ToLogScale(scale) : scale;

        #region initialize the regression values
        double origYMin;
        double origYMax;
        // origYMin and origYMax receive the extended range in GetExtendedRange's natural order.
        GetExtendedRange(series, axis, tendency, out origYMin, out origYMax);
        #endregion

        double fromY, fromYMin, fromYMax, fromYCross;
        fromY = 0;
        fromYMin = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMinimum()) : axis.GetMinimum();
        fromYMax = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMaximum()) : axis.GetMaximum();
        fromYCross = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetCrossesAt()) : axis.GetCrossesAt();

        if (axis.GetAxisKind() == AxisKind3.Date)
        {
            fromYMin = AxisGridPainter.AddUnits(DateUnit.Days, axis.GetBaseUnit(), (int)axis.GetMinimum(), 0, series.GetChartArea().IsDate1904());
        }

        // fromY holds the value span here, not a pixel; it is mapped onto rect.Height.
        if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
        {
            fromY = fromYMax - fromYCross + fromYMin;
        }
        else
        {
            fromY = fromYMax - fromYCross;
        }

        ArrayList lines = new ArrayList();

        // interval is the value height of one pixel, giving roughly one sample per row.
        double interval = fromY / rect.Height;


        // Unlike the horizontal curve, the range is not clamped to the axis bounds, so samples
        // outside the axis are still generated.
        for (double checkValue = origYMin; checkValue <= origYMax; checkValue += interval)
        {
            double toX, toY;
            if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
            {
                toY = (checkValue - fromYCross + fromYMin / 2) * rect.Height / fromY;
            }
            else
            {
                toY = (checkValue - fromYCross) * rect.Height / fromY;
            }
            // Non-reversed axes measure up from the bottom edge, matching the vertical linear
            // method.
            if (!axis.IsReversed())
            {
                toY = rect.Bottom - toY;
            }
            else
            {
                toY = rect.Top + toY;
            }
            // toX starts at the width column and is shifted by the evaluated value.
            toX = width;

            double xcheck = axis.IsLogarithmic() ? axis.ToLogValue(checkValue) : checkValue;
            double scaleV = 0;
            if (ChartSeriesRenderer.TryEvaluateTrendline(tendency, xcheck, out scaleV))
            {
                if (axis1.IsLogarithmic())
                {
                    scaleV = axis1.ToLogScale(scaleV);
                }
                // Example: scale 0, axis1 range 0 to 50, rect.Width 300 and a value of 10 shift
                // the point 60 pixels to the right.
                double offset = (scaleV - scale) / (xMax - xMin) * rect.Width;
                if (!axis1.IsReversed())
                {
                    toX += offset;
                }
                else
                {
                    toX -= offset;
                }
            }

            // Points are (horizontal, vertical) with toX as the horizontal pixel.
            PointF node = new PointF((float)toX, (float)toY);
            lines.Add(node);
        }
        // The path is smoothed, and the label anchor moves to the last sample, at the top of the
        // sampled range on a non-reversed axis.
        DrawPolyline(g, lines, tendency, true);
        if (lines.Count > 0)
        {
            tendency.LabelAnchor = (PointF)lines[lines.Count - 1];
            if (tendency.LabelAnchor.Y < chartType.GetPlotArea().Bounds.Y + 10)
            {
                tendency.LabelAnchor.Y = chartType.GetPlotArea().Bounds.Y + 10;
            }
        }
    }

    /// <summary>
    /// Vertical form of the moving average: window averages shift points horizontally from the
    /// width column, and each point's value sets its height.
    /// </summary>
    private static void DrawVerticalMovingAverage(Canvas g, Series series, Rectangle rect, float width, double scale, PositionedElement tendency)
    {
        if (!tendency.FetchRenderer().IsActive())
        {
            return;
        }
        ValueAxis axis;
        ValueAxis axis1;
        ChartArea chartType = series.GetChartArea();
        if (series.GetAxisGroup() == AxisGroup.Primary)
        {
            axis = chartType.GetValueAxis();
            axis1 = chartType.GetCategoryAxis();
        }
        else
        {
            axis = chartType.GetSecondaryValueAxis();
            axis1 = chartType.GetSecondaryCategoryAxis();
        }

        double xMin = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetCrossesAt()) : axis1.GetCrossesAt();
        double xMax = axis1.IsLogarithmic() ? axis1.ToLogScale(axis1.GetMaximum()) : axis1.GetMaximum();

        scale = axis1.IsLogarithmic() ? axis1.ToLogScale(scale) : scale;


        #region initialize the regression values
        double origYMin;
        double origYMax;
        GetExtendedRange(series, axis, tendency, out origYMin, out origYMax);
        #endregion

        double span, toY, toX, toYMin, toYMax, toYCross;
        span = 0;
        toYMin = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMinimum()) : axis.GetMinimum();
        toYMax = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetMaximum()) : axis.GetMaximum();
        toYCross = axis.IsLogarithmic() ? axis.ToLogScale(axis.GetCrossesAt()) : axis.GetCrossesAt();

        if (axis.GetAxisKind() == AxisKind3.Date)
        {
            toYMin = AxisGridPainter.AddUnits(DateUnit.Days, axis.GetBaseUnit(), (int)axis.GetMinimum(), 0, series.GetChartArea().IsDate1904());
        }
        if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
        {
            span = toYMax - toYCross + toYMin;
        }
        else
        {
            span = toYMax - toYCross;
        }
        // Pixels per value unit along the height; a zero span gives an infinite or NaN scale.
        double pixelsPerUnit = rect.Height / span;
        ArrayList lines = new ArrayList();
        ArrayList seriesYValues = series.GetDataPoints().ToArrayList();
        double minValue;
        // The first full window ends at index GetRows() - 1, as in the horizontal version.
        for (int i = tendency.GetRows() - 1; i < seriesYValues.Count; i++)
        {
            ShapeNode3 graphData = (ShapeNode3)seriesYValues[i];
            if (!ChartSeriesRenderer.IsAverageEmpty(i, tendency.GetRows(), seriesYValues, out minValue))
            {
                if (axis.IsBetweenCategories() || chartType.HasCategoryOffset())
                {
                    toY = (graphData.GetScale() - toYCross + toYMin / 2) * pixelsPerUnit;
                }
                else
                {
                    toY = (graphData.GetScale() - toYCross) * pixelsPerUnit;
                }
                // Height is measured up from the bottom unless the value axis is reversed.
                if (!axis.IsReversed())
                {
                    toY = rect.Bottom - toY;
                }
                else
                {
                    toY = rect.Top + toY;
                }
                toX = width;
                // The window average moves the point right of the width column unless axis1 is
                // reversed.
                double offset = (minValue - scale) / (xMax - xMin) * rect.Width;
                if (!axis1.IsReversed())
                {
                    toX += offset;
                }
                else
                {
                    toX -= offset;
                }

                PointF node = new PointF((float)toX, (float)toY);
                lines.Add(node);
            }
        }
        // Straight segments, and no label anchor is set.
        DrawPolyline(g, lines, tendency, false);
    }

    /// <summary>
    /// calculate the average value from value range
    /// </summary>
    /// <param name="value">the location of graphData</param>
    /// <param name="period">the avg interval</param>
    /// <param name="list">the base data</param>
    /// <param name="value1">the avg value</param>
    /// <returns>true if every item of the range is empty or an error</returns>
    private static bool IsAverageEmpty(int value, int period, ArrayList list, out double value1)
    {
        // sum accumulates the GetOpacity values of the usable points in the window.
        double sum = 0;
        int errorIndex = 0; // calclulate valid items

        // The window runs from value - period + 1 to value inclusive, so callers must start value
        // at period - 1 or later to stay inside the list.
        for (int i = value - period + 1; i <= value; i++)
        {
            ShapeNode3 graphData = (ShapeNode3)list[i];
            // Null points and points flagged by GetIsReadOnly count as empty and are left out of
            // both the sum and the divisor.
            if (graphData == null || graphData.GetIsReadOnly())
            {
                errorIndex++;
            }
            else
            {
                sum += graphData.GetOpacity();
            }
        }
        // When every slot in the window is empty, the average is reported as 0 and the caller
        // skips the vertex.
        if (period == errorIndex)
        {
            value1 = 0;
            return true;
        }
        else
        {
            // The divisor excludes empty slots. Example: a period of 3 with values 4 and 8 and one
            // empty slot gives 12 / 2 = 6.
            value1 = sum / (period - errorIndex);
            return false;
        }
    }

    /// <summary>
    /// Evaluates the stored coefficients at xValue using the formula of the trendline kind. It
    /// returns false, with yValue 0, when the coefficients are missing, too few or NaN where
    /// checked, and for kinds with no formula such as moving average.
    /// </summary>
    internal static bool TryEvaluateTrendline(PositionedElement tendency, double xValue, out double yValue)
    {
        yValue = 0;
        double[] values = tendency.GetSamples();
        // Coefficient order differs by kind: linear and logarithmic store [a, b]; power and
        // exponential store the exponent term first and the multiplier second; polynomial stores
        // the highest power first.
        switch (tendency.GetAlignment())
        {
            case TrendlineKind.Linear:
                // The linear case needs at least two coefficients, neither of them NaN.
                if (values == null)
                {
                    return false;
                }
                if (values.Length > 1)
                {
                    if (double.IsNaN(values[0]) || double.IsNaN(values[1]))
                    {
                        return false;
                    }
                    // Example: coefficients [2, 1] at x = 3 give 7.
                    yValue = values[0] * xValue + values[1];
                    return true;
                }
                else
                {
                    return false;
                }
            case TrendlineKind.Logarithmic:
                if (values == null)
                {
                    return false;
                }
                if (values.Length > 1)
                {
                    if (double.IsNaN(values[0]) || double.IsNaN(values[1]))
                    {
                        return false;
                    }
                    // A natural logarithm is taken, so x = 0 gives negative infinity and negative
                    // x gives NaN, yet the method still returns true.
                    yValue = values[0] * Math.Log(xValue) + values[1];
                    return true;
                }
                else
                {
                    return false;
                }
            case TrendlineKind.Polynomial:
                if (values == null)
                {
                    return false;
                }
                // The polynomial case uses Horner-free summation with each term's power computed
                // separately.
                double temp = 0;
                for (int j = 0; j < values.Length; j++)
                {
                    // NaN coefficients are skipped rather than failing the evaluation, so a partly
                    // NaN set still returns true.
                    if (!double.IsNaN(values[j]))
                    {
                        // Example: [1, 0, -2] at x = 3 gives 1 * 9 + 0 * 3 - 2 = 7; an empty array
                        // yields 0 and still returns true.
                        temp += values[j] * Math.Pow(xValue, values.Length - 1 - j);
                    }
                }
                yValue = temp;
                return true;
            case TrendlineKind.Power:
                // Only the multiplier is checked for NaN; a NaN exponent passes through into
                // Math.Pow and yields NaN.
                if ((values != null) && (values.Length > 1) && !double.IsNaN(values[1]))
                {
                    // Example: [2, 3] at x = 2 gives 3 * 2^2 = 12.
                    yValue = values[1] * Math.Pow(xValue, values[0]);
                    return true;
                }
                else
                {
                    return false;
                }
            case TrendlineKind.Exponential:
                // As with power, only the multiplier is checked for NaN.
                if ((values != null) && (values.Length > 1) && !double.IsNaN(values[1]))
                {
                    // Example: [0.5, 4] at x = 2 gives 4 * e^1, about 10.87.
                    yValue = values[1] * Math.Pow(Math.E, values[0] * xValue);
                    return true;
                }
                else
                {
                    return false;
                }
        }
        // Kinds without a case, including moving average, report no value.
        return false;
    }

    // do graph drawing

    internal static void DrawPolyline(Canvas g, System.Collections.IList list,
        PositionedElement tendency, bool isSmooth)
    {
        // convert arraylist to points array
        PointF[] points = new PointF[list.Count];
        // ClearPoints runs before CopyTo, which overwrites every slot; CopyTo into a PointF array
        // throws if the list holds anything other than PointF values.
        ExportHelper.ClearPoints(points);
        // The list's order becomes the path's order, so callers must add points in drawing order.
        list.CopyTo(points, 0);
        // create path
        if (points.Length > 1)
        {
            GraphicsPath path = new GraphicsPath();
            // With fewer than two points no path is built, and the renderer keeps whatever path it
            // had before.
            if (isSmooth)
            {
                // AddCurve builds a cardinal spline through every point; AddLines joins them with
                // straight segments.
                path.AddCurve(points);
            }
            else
            {
                path.AddLines(points);
            }
            // The path is handed to the renderer rather than drawn on g, so the clip set by the
            // paint methods does not apply to it here.
            tendency.FetchRenderer().SetPath(path);
        }
    }

    /// <summary>
    /// Builds the paired fit input from a series: one entry per usable point, with the GetOpacity
    /// value (log-transformed by the cross axis when logarithmic) in xValues and the GetScale value
    /// (log-transformed by axVal when logarithmic) in yValues.
    /// </summary>
    private static void CollectRegressionData(Series series, ValueAxis axVal, out double[] xValues, out double[] yValues)
    {
        double min;
        ValueAxis axVal1 = axVal.GetCrossAxis();

        min = 2147483647;
        for (int i = 0; i < series.GetDataPoints().Count; i++)
        {
            ShapeNode3 point = series.GetDataPoints().GetPoint(i);
            if ((point != null)
                && (!point.GetIsReadOnly() && !point.GetIsReadOnly2()))
            {
                if (point != null && (point.GetIsSelected() || point.IsPlaceholder()))
                {
                    continue;
                }
                if (point.GetScale() < min)
                {
                    min = point.GetScale();
                }
            }
        }

        // remove the count number
        int backItemCount = series.GetDataPoints().Count;
        // The counting pass must exclude exactly the points the filling pass skips. Any mismatch
        // would overrun the arrays or leave trailing zero entries that enter the fit.
        for (int i = 0; i < series.GetDataPoints().Count; i++)
        {
            ShapeNode3 point = series.GetDataPoints().GetPoint(i);
            if ((point == null)
                || (point.GetIsReadOnly() || point.GetIsReadOnly2()))
            {
                backItemCount--;
            }
            else if (point != null && (point.IsPlaceholder() || point.GetSecondaryUnit() == DataType.Error))
            {
                backItemCount--;
                continue;
            }
            else if (point != null && (point.GetIsSelected() || point.GetPrimaryUnit() == DataType.Text || point.GetPrimaryUnit() == DataType.Error))
            {
                backItemCount--;
            }
        }
        // Arrays are sized to the usable count, so a series with no usable point produces empty
        // arrays and ComputeTrendlines skips the fit.
        xValues = new double[backItemCount];
        yValues = new double[backItemCount];
        // index advances only for written entries, keeping both arrays aligned point for point.
        int index = 0;
        for (int i = 0; i < series.GetDataPoints().Count; i++)
        {
            ShapeNode3 point = series.GetDataPoints().GetPoint(i);
            // A point is used only when non-null, not a placeholder, not selected, and when
            // neither its secondary unit nor its primary unit marks an error or (primary) text.
            if (point != null &&
                !point.IsPlaceholder() &&
                point.GetSecondaryUnit() != DataType.Error &&
                !(point.GetIsSelected() || point.GetPrimaryUnit() == DataType.Text || point.GetPrimaryUnit() == DataType.Error))
            {
                if (!point.GetIsReadOnly() && !point.GetIsReadOnly2())
                {
                    // The GetOpacity value becomes the entry in xValues, the array passed first to
                    // the solver.
                    xValues[index] = point.GetOpacity();
                    // The logarithmic check uses the cross axis of axVal for this array and axVal
                    // itself for yValues.
                    if (axVal1.IsLogarithmic())
                    {
                        xValues[index] = axVal1.ToLogValue(xValues[index]);
                    }
                    // meet the blank sheet
                    if (point.GetIsReadOnly2())
                    {
                        yValues[index] = min; /* blank */
                    }
                    else
                    {
                        yValues[index] = point.GetScale();
                    }
                    // yValues is transformed by the value axis passed in, which is the one
                    // ComputeTrendlines chose for the series' axis group.
                    if (axVal.IsLogarithmic())
                    {
                        yValues[index] = axVal.ToLogValue(yValues[index]);
                    }
                    index++;
                }
            }
        }
    }

    /// <summary>
    /// gets the value range of the series, extended by the backward and forward periods of the trendline
    /// </summary>
    /// <param name="series"></param>
    /// <param name="axVal"></param>
    /// <param name="tendency"></param>
    /// <param name="minY"></param>
    /// <param name="maxY"></param>
    private static void GetExtendedRange(Series series, ValueAxis axVal, PositionedElement tendency, out double minY, out double maxY)
    {
        // The sentinels are replaced by the first qualifying value; with none, both are reset to
        // zero below.
        minY = Int32.MaxValue;
        maxY = Int32.MinValue;
        double value;

        ShapeNode3 series_data;
        int i;
        // isFirst seeds both bounds from the first qualifying point so the int sentinels never
        // survive.
        bool isFirst = true;
        DataPointCollection seryData = series.GetDataPoints();
        for (i = 0; i < seryData.Count; i++)
        {
            series_data = seryData.GetPoint(i);
            // The range uses GetScale values of non-null points that are not GetIsReadOnly2, not
            // selected and whose primary unit is not an error.
            if (series_data != null && !series_data.GetIsReadOnly2() && !series_data.GetIsSelected() && series_data.GetPrimaryUnit() != DataType.Error)
            {
                value = series_data.GetScale();
                if (isFirst)
                {
                    minY = value;
                    maxY = value;
                    isFirst = false;
                }
                if (value < minY)
                {
                    minY = value;
                }
                if (value > maxY)
                {
                    maxY = value;
                }
            }
        }
        // A series with no qualifying point gets a 0..0 base range before extension.
        if (isFirst)
        {
            minY = 0;
            maxY = 0;
        }
        // On a date axis the period counts are turned into day counts and then into serial-date
        // differences, so the extension follows the axis units.
        if (axVal.GetAxisKind() == AxisKind3.Date)
        {
            // The date at serial zero serves as the base for measuring the extension in serial
            // units.
            DateTime dt = ExportHelper.ToDateTimeFromSerial(0, series.GetChartArea().IsDate1904()); // temp dt, just fill a slot
            double scale = tendency.GetHeight();
            // Months count as 30 days and years as 365 days. Example: GetHeight 2 on a month-based
            // axis extends the low end by 60 days.
            if (axVal.GetBaseUnit() == DateUnit.Months)
            {
                scale = scale * 30;
            }
            else if (axVal.GetBaseUnit() == DateUnit.Years)
            {
                scale = scale * 365;
            }
            // The lower bound drops by the serial number of the date that many days after the
            // serial-zero base.
            DateTime dtp = dt.AddDays(scale);
            minY = minY - ExportHelper.ToSerialDate(dtp, series.GetChartArea().IsDate1904());

            dt = ExportHelper.ToDateTimeFromSerial(0, series.GetChartArea().IsDate1904()); // temp dt, just fill a slot
            scale = tendency.GetWeight();
            if (axVal.GetBaseUnit() == DateUnit.Months)
            {
                scale = scale * 30;
            }
            else if (axVal.GetBaseUnit() == DateUnit.Years)
            {
                scale = scale * 365;
            }
            dtp = dt.AddDays(scale);
            maxY = maxY + ExportHelper.ToSerialDate(dtp, series.GetChartArea().IsDate1904());
        }
        else
        {
            // Off date axes the lower bound drops by GetHeight and the upper bound rises by
            // GetWeight in plain value units. Example: data 3..8 with GetHeight 1 and GetWeight 2
            // gives 2..10.
            minY = minY - tendency.GetHeight();
            maxY = maxY + tendency.GetWeight();
        }

    }

    /// <summary>
    /// Gates drawing and labelling: null or any NaN entry rejects the set.
    /// </summary>
    private static bool IsValidCoefficients(double[] values)
    {
        if (values == null)
        {
            return false;
        }
        // Only NaN is checked, so infinite coefficients pass.
        foreach (double value in values)
        {
            if (double.IsNaN(value))
            {
                return false;
            }
        }
        // An empty array passes, since no entry is NaN.
        return true;
    }

    /// <summary>
    /// Fits a straight line with RegressionSolver and returns its coefficient row, plus the
    /// goodness of fit from the third result row. With a fixed intercept the fit goes through the
    /// origin after shifting and the intercept is put back afterwards.
    /// </summary>
    private static double[] LinearRegression(double[] xValues, double[] yValues, bool zeroIntercept, double zeroY, out double goodNessOfFit)
    {
        // The solver takes the second operand as a matrix, so each yValues entry becomes a
        // one-column row.
        double[][] xData = new double[xValues.Length][];
        for (int i = 0; i < xValues.Length; i++)
        {
            xData[i] = new double[] { yValues[i] };
        }
        object[][] results = null;
        // With a fixed intercept the data is shifted by zeroY and fitted through the origin; the
        // last coefficient is then set to zeroY.
        if (zeroIntercept)
        {
            // minus all datas before process
            for (int i = 0; i < xValues.Length; i++)
            {
                // The shift writes into the caller's array, which is why ComputeTrendlines
                // collects fresh arrays for each trendline.
                xValues[i] -= zeroY;
            }
            // Example: zeroY 5 turns xValues {7, 9} into {2, 4} before the origin-constrained fit.
            results = RegressionSolver.LinEstThroughOrigin(xValues, xData);
        }
        else
        {
            results = RegressionSolver.LinEst(xValues, xData);
        }

        // The first result row holds the coefficients and is cast from object to double one entry
        // at a time.
        double[] result = new double[results[0].Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (double)results[0][i];
            // With a fixed intercept the last coefficient, the intercept position, is replaced by
            // zeroY.
            if (i == result.Length - 1 && zeroIntercept)
            {
                result[i] = zeroY;
            }
        }
        // The first entry of the third result row is taken as R-squared and stored later as the
        // trendline's scale.
        goodNessOfFit = (double)results[2][0];
        return result;
    }

    /// <summary>
    /// Fits a polynomial by expanding each input value into successive powers and solving a
    /// multi-column linear fit. The fixed-intercept handling matches LinearRegression.
    /// </summary>
    private static double[] PolynomialRegression(double[] xValues, double[] yValues, int intensity, bool zeroIntecept, double zeroY, out double goodNessOfFit)
    {
        double[][] xData = new double[yValues.Length][];
        // The degree is capped at points minus one. Example: 3 points with degree 5 fit degree 2.
        if (intensity > yValues.Length - 1)
        {
            intensity = yValues.Length - 1;
        }
        // Each row holds y, y^2, ... up to y^degree. Example: y = 3 with degree 3 gives [3, 9,
        // 27].
        for (int i = 0; i < yValues.Length; i++)
        {
            xData[i] = new double[intensity];
            xData[i][0] = yValues[i];
            for (int j = 1; j < intensity; j++)
            {
                // Each power is the previous column times y, so no Math.Pow call is needed.
                xData[i][j] = yValues[i] * xData[i][j - 1];
            }
        }
        object[][] results = null;
        // With a fixed intercept the data is shifted in place and fitted through the origin, as in
        // the linear fit.
        if (zeroIntecept)
        {
            for (int i = 0; i < xValues.Length; i++)
            {
                xValues[i] -= zeroY;
            }
            results = RegressionSolver.LinEstThroughOrigin(xValues, xData);
        }
        else
        {
            results = RegressionSolver.LinEst(xValues, xData);
        }

        // The coefficient row is copied out; its last entry becomes zeroY when the intercept is
        // fixed.
        double[] result = new double[results[0].Length];
        for (int i = 0; i < result.Length; i++)
        {
            result[i] = (double)results[0][i];
            if (i == result.Length - 1 && zeroIntecept)
            {
                result[i] = zeroY;
            }
        }

        goodNessOfFit = (double)results[2][0];
        return result;
    }
    //Loglenear regress
    private static double[] PowerRegression(double[] xValues, double[] yValues, out double goodNessOfFit)
    {
        // Fits X = b * Y^a by taking natural logs of both arrays and fitting a straight line; the
        // slope is a and the exponentiated intercept is b, the order TryEvaluateTrendline's power
        // case reads.
        int i;
        for (i = 0; i < xValues.Length; i++)
        {
            // Both arrays are overwritten with logarithms; zero becomes negative infinity and
            // negatives become NaN before the fit.
            xValues[i] = Math.Log(xValues[i]);
            yValues[i] = Math.Log(yValues[i]);
        }
        // The linear fit here is unconstrained, so a fixed intercept never applies to power
        // trendlines.
        double[] result = LinearRegression(xValues, yValues, false, 0, out goodNessOfFit);
        // The intercept was fitted in log space and is exponentiated back into a multiplier.
        result[1] = Math.Exp(result[1]);
        return result;
    }


    /// <summary>
    /// Fits X = a * ln(Y) + b by taking logs of the second array only; the result [a, b] matches
    /// TryEvaluateTrendline's logarithmic case.
    /// </summary>
    private static double[] LogarithmicRegression(double[] xValues, double[] yValues, out double goodNessOfFit)
    {
        for (int i = 0; i < xValues.Length; i++)
        {
            // Only yValues, the array that becomes the regressor column, is overwritten with
            // logarithms.
            yValues[i] = Math.Log(yValues[i]);
        }
        // The fit is unconstrained; the coefficients are used as returned, without
        // back-transformation.
        return LinearRegression(xValues, yValues, false, 0, out goodNessOfFit);
    }

    /// <summary>
    /// Fits X = b * e^(a * Y) by taking logs of the first array and fitting a straight line, then
    /// turning the log-space intercept back into the multiplier b.
    /// </summary>
    private static double[] ExponentialRegression(double[] xValues, double[] yValues, bool zeroIntecept, double zeroY, out double goodNessOfFit)
    {
        for (int i = 0; i < xValues.Length; i++)
        {
            // xValues is overwritten with logarithms, so non-positive entries become negative
            // infinity or NaN.
            xValues[i] = Math.Log(xValues[i]);
        }
        double y = 0;
        // A fixed intercept is given to the linear fit as ln(zeroY), because the fit runs in log
        // space.
        if (zeroIntecept)
        {
            y = Math.Log(zeroY);
        }
        // The linear fit shifts the logged values by that log intercept and returns it in the last
        // slot.
        double[] result = LinearRegression(xValues, yValues, zeroIntecept, y, out goodNessOfFit);
        // With a fixed intercept the multiplier is zeroY itself; otherwise it is e raised to the
        // fitted intercept. Example: intercept 1.0986 gives about 3.
        if (zeroIntecept)
        {
            result[1] = zeroY;
        }
        else
        {
            result[1] = Math.Exp(result[1]);
        }
        return result;
    }


    #region regressionlabel
    /// <summary>
    /// Builds and draws the label for each active trendline with valid coefficients. With no custom
    /// text, it assembles equation pieces and R-squared pieces, measures them, places a box beside
    /// LabelAnchor, and draws them centred and wrapped. Custom text is drawn either as rich text or
    /// as plain text with the label's own formatting.
    /// </summary>
    internal static void RenderDataLabels(Canvas g, Series series)
    {
        bool isBarChart = false;
        // Bar-type charts put the label centred 10 pixels below the anchor instead of to its left.
        if (series.GetChartType() == ChartType2.Bar || (series.GetChartType() == ChartType2.BarStacked || series.GetChartType() == ChartType2.BarPercentStacked))
        {
            isBarChart = true;
        }
        // Labels are clamped against the plot area's top edge, and their wrap width is taken from
        // its width.
        Rectangle plotBounds = series.GetChartArea().GetPlotArea().Bounds;
        // Equation pieces wrap once a line would pass 87 percent of the plot width.
        SizeF measureCell = new SizeF(plotBounds.Width * 0.87f, (float)plotBounds.Height);
        // Each trendline gets its own label, using the LabelAnchor left by the paint pass.
        for (int n = 0; n < series.GetTrendlines().Count; n++)
        {
            PositionedElement tendency = series.GetTrendlines().GetTrendline(n);
            // Labels need the same valid coefficients that drawing needs, so a trendline that
            // could not be fitted shows no label.
            if (tendency.FetchRenderer().IsActive() && ChartSeriesRenderer.IsValidCoefficients(tendency.GetSamples()))
            {
                string gtString = null;
                // A null custom text selects the generated equation; any non-null value, even
                // empty, takes the custom-text branch.
                if (tendency.GetOverlay().GetCustomText() == null)
                {
                    // fontStringList holds the equation pieces in draw order and modelStringList
                    // the R-squared pieces (label, superscript, value).
                    ArrayList fontStringList = new ArrayList();
                    ArrayList modelStringList = new ArrayList();

                    // IsVisible controls whether equation pieces are produced; R-squared is
                    // controlled separately by IsSticky.
                    if (tendency.IsVisible())
                    {
                        double[] gtValues = tendency.GetSamples();
                        // Coefficients are formatted as absolute values, so each case adds its own
                        // pooled sign pieces before them.
                        string[] doubleStrings = FormatCoefficients(series.GetChartArea(), tendency.GetSamples(), tendency);
                        switch (tendency.GetAlignment())
                        {
                            // Linear: the pooled prefix, an optional minus piece, the slope text
                            // (left out when its magnitude is exactly 1) with a pooled suffix,
                            // then a signed intercept when it is non-zero.
                            case TrendlineKind.Linear:
                                gtString = StringPool.Lookup(-188064987);
                                // When both coefficients are zero, the prefix is followed by one
                                // fixed pooled piece instead of formatted numbers.
                                if (gtValues.Length >= 2
                                    && gtValues[0] == 0 && gtValues[1] == 0)
                                {
                                    gtString += StringPool.Lookup(-187721598);
                                }
                                else
                                {
                                    // A negative slope adds a sign piece, because doubleStrings
                                    // holds magnitudes only.
                                    if (gtValues[0] < 0)
                                    {
                                        gtString += StringPool.Lookup(-188064978);
                                    }
                                    // A slope of magnitude 1 shows only the suffix, with no
                                    // number.
                                    if (System.Math.Abs(gtValues[0]) == 1)
                                    {
                                        gtString += StringPool.Lookup(-187886137);
                                    }
                                    else
                                    {
                                        gtString = gtString + doubleStrings[0] + StringPool.Lookup(-187886137);
                                    }

                                    // A zero intercept adds nothing, so the text ends after the
                                    // slope term.
                                    if (gtValues[1] != 0)
                                    {
                                        if (gtValues[1] > 0)
                                        {
                                            gtString += StringPool.Lookup(-188064975);
                                        }
                                        else if (gtValues[1] < 0)
                                        {
                                            gtString += StringPool.Lookup(-188082808);
                                        }
                                        gtString += doubleStrings[1];
                                    }
                                }
                                // With exactly two coefficients and a zero slope, the whole text
                                // is replaced by the prefix plus the intercept.
                                if (gtValues.Length == 2
                                    && gtValues[0] == 0)
                                {
                                    gtString = StringPool.Lookup(-188064987) + doubleStrings[1];
                                }
                                // The linear equation is a single piece, which selects the
                                // one-piece measuring and drawing paths below.
                                fontStringList.Add(gtString);
                                break;
                            // Exponential produces two pieces: the multiplier term and then the
                            // exponent term. With two pieces the second is measured and drawn in
                            // the smaller superscript font.
                            case TrendlineKind.Exponential:
                                gtString = StringPool.Lookup(-188064987);
                                if (gtValues[1] < 0)
                                {
                                    gtString += StringPool.Lookup(-188064978);
                                }
                                if (System.Math.Abs(gtValues[1]) == 1)
                                {
                                    gtString += StringPool.Lookup(-188014681);
                                }
                                else
                                {
                                    gtString = gtString + doubleStrings[1] + StringPool.Lookup(-188014681);
                                }
                                // The first piece is complete; gtString is cleared to build the
                                // exponent piece separately.
                                fontStringList.Add(gtString);
                                // The exponent piece carries its own sign, since it is drawn as a
                                // separate run.
                                gtString = string.Empty;
                                if (gtValues[0] < 0)
                                {
                                    gtString += StringPool.Lookup(-188064978);
                                }
                                if (System.Math.Abs(gtValues[0]) == 1)
                                {
                                    gtString += StringPool.Lookup(-187886137);
                                }
                                else
                                {
                                    gtString = gtString + doubleStrings[0] + StringPool.Lookup(-187886137);
                                }
                                fontStringList.Add(gtString);
                                break;
                            // Logarithmic: one piece with the coefficient of the log term and an
                            // optional signed constant.
                            case TrendlineKind.Logarithmic:
                                gtString = StringPool.Lookup(-188064987);
                                if (gtValues[0] < 0)
                                {
                                    gtString += StringPool.Lookup(-188064978);
                                }
                                if (System.Math.Abs(gtValues[0]) == 1)
                                {
                                    gtString += StringPool.Lookup(-187886137);
                                }
                                else
                                {
                                    // The suffix used here differs from the one used when the
                                    // coefficient's magnitude is 1.
                                    gtString = gtString + doubleStrings[0] + StringPool.Lookup(-188064965);
                                }
                                // A zero constant ends the piece without a sign or number.
                                if (gtValues[1] == 0)
                                {
                                    fontStringList.Add(gtString);
                                    break;
                                }
                                if (gtValues[1] > 0)
                                {
                                    gtString += StringPool.Lookup(-188064975);
                                }
                                else if (gtValues[1] < 0)
                                {
                                    gtString += StringPool.Lookup(-188082808);
                                }
                                gtString += doubleStrings[1];
                                fontStringList.Add(gtString);
                                break;
                            // Polynomial pieces come as (term text, exponent text) pairs for every
                            // non-zero term of power 2 or more, followed by an optional
                            // linear-term piece and an optional constant piece.
                            case TrendlineKind.Polynomial:
                                bool first = true;
                                // Indexes below Length - 2 are the terms of power 2 and up, since
                                // coefficients are stored highest power first.
                                for (int j = 0; j < gtValues.Length - 2; j++)
                                {
                                    if (gtValues[j] != 0)
                                    {
                                        if (first)
                                        {
                                            gtString = StringPool.Lookup(-188064987);
                                            if (gtValues[j] < 0)
                                            {
                                                gtString += StringPool.Lookup(-188064978);
                                            }
                                        }
                                        else if (gtValues[j] < 0)
                                        {
                                            gtString += StringPool.Lookup(-188082808);
                                        }
                                        else
                                        {
                                            gtString += StringPool.Lookup(-188064975);
                                        }
                                        if (System.Math.Abs(gtValues[j]) == 1)
                                        {
                                            gtString += StringPool.Lookup(-187886137);
                                        }
                                        else
                                        {
                                            gtString = gtString + doubleStrings[j] + StringPool.Lookup(-187886137);
                                        }
                                        fontStringList.Add(gtString);
                                        // The exponent string is the term's power. Example: [2, 0,
                                        // -3, 1] gives the entries term, "3", term, constant,
                                        // because the zero square term is skipped.
                                        fontStringList.Add(((gtValues.Length - j) - 1).ToString());
                                        gtString = string.Empty;
                                        first = false;
                                    }
                                }
                                gtString = string.Empty;
                                // The linear term, at index Length - 2, has no exponent piece and
                                // starts the equation when no higher term did.
                                if (gtValues[gtValues.Length - 2] != 0)
                                {
                                    if (first)
                                    {
                                        gtString = StringPool.Lookup(-188064987);
                                        if (gtValues[gtValues.Length - 2] < 0)
                                        {
                                            gtString += StringPool.Lookup(-188064978);
                                        }
                                    }
                                    else if (gtValues[gtValues.Length - 2] < 0)
                                    {
                                        gtString += StringPool.Lookup(-188082808);
                                    }
                                    else
                                    {
                                        gtString += StringPool.Lookup(-188064975);
                                    }
                                    if (System.Math.Abs(gtValues[gtValues.Length - 2]) == 1)
                                    {
                                        gtString += StringPool.Lookup(-187886137);
                                    }
                                    else
                                    {
                                        gtString = gtString + doubleStrings[gtValues.Length - 2] + StringPool.Lookup(-187886137);
                                    }
                                    fontStringList.Add(gtString);
                                }
                                gtString = string.Empty;
                                // A zero constant adds no final piece, leaving an odd or even
                                // piece count that the layout code treats differently.
                                if (gtValues[gtValues.Length - 1] == 0)
                                {
                                    break;
                                }
                                if (gtValues[gtValues.Length - 1] > 0)
                                {
                                    gtString += StringPool.Lookup(-188064975);
                                }
                                else if (gtValues[gtValues.Length - 1] < 0)
                                {
                                    gtString += StringPool.Lookup(-188082808);
                                }
                                gtString += doubleStrings[gtValues.Length - 1];
                                fontStringList.Add(gtString);
                                break;
                            // Power produces two pieces, the multiplier term and the exponent
                            // value, so the exponent is drawn in the smaller font like the
                            // exponential case.
                            case TrendlineKind.Power:
                                gtString = StringPool.Lookup(-188064987);
                                if (gtValues[1] < 0)
                                {
                                    gtString += StringPool.Lookup(-188064978);
                                }
                                if (System.Math.Abs(gtValues[1]) == 1)
                                {
                                    gtString += StringPool.Lookup(-187886137);
                                }
                                else
                                {
                                    gtString = gtString + doubleStrings[1] + StringPool.Lookup(-187886137);
                                }
                                // The exponent piece holds a sign piece and the magnitude, with no
                                // suffix.
                                fontStringList.Add(gtString);
                                gtString = string.Empty;
                                if (gtValues[0] < 0)
                                {
                                    gtString += StringPool.Lookup(-188064978);
                                }
                                gtString += doubleStrings[0];
                                fontStringList.Add(gtString);
                                break;

                        }
                    }
                    // R-squared always yields three pieces: a pooled label, a pooled superscript
                    // and the value text.
                    if (tendency.IsSticky()) //r^2
                    {
                        gtString = string.Empty;
                        gtString += StringPool.Lookup(-187768858);
                        modelStringList.Add(gtString);
                        // The superscript piece is measured and drawn in the smaller model font.
                        modelStringList.Add(StringPool.Lookup(-187711090));
                        // A trivial equation shows a fixed pooled value instead of the formatted
                        // R-squared.
                        if (ChartSeriesRenderer.IsEquationTrivial(tendency))
                        {
                            gtString = StringPool.Lookup(-188064794);
                        }
                        else
                        {
                            // The number-format rules mirror FormatCoefficients: the label's own
                            // format, unless it matches the pooled default name
                            // case-insensitively.
                            bool isDefault = true;
                            string format = StringPool.Lookup(-188065009);
                            if (tendency.GetOverlay().GetNumberFormat() != string.Empty)
                            {
                                format = tendency.GetOverlay().GetNumberFormat();
                                isDefault = false;
                                // Comparing in lower case makes any capitalisation of the pooled
                                // name count as the default format.
                                if (format.ToLower().Equals(StringPool.Lookup(-187867398)))
                                {
                                    format = StringPool.Lookup(-188065009);
                                    isDefault = true;
                                }
                            }
                            gtString = StringPool.Lookup(-188021938);
                            // The R-squared value is the scale stored by ComputeTrendlines.
                            string xValue = NumberFormatter.Format(series.GetChartArea().GetNumberSettings(), (object)tendency.GetScale(), format);
                            if (isDefault)
                            {
                                // If the formatted text reads back as zero under the default
                                // format, the value is reformatted with the alternative pattern so
                                // a small non-zero fit still shows digits.
                                if (ExportHelper.ReadNumericSetting(xValue, series.GetChartArea().GetNumberSettings()) == 0)
                                {
                                    // The alternative pattern yields exponent notation; the
                                    // mantissa is trimmed and rejoined to the exponent with a
                                    // pooled separator.
                                    xValue = StringConverter.FormatDoubleWithPatternAlt(tendency.GetScale(), StringPool.Lookup(-187824565));
                                    string[] strs = xValue.Split('E');
                                    if (strs.Length > 1)
                                    {
                                        // Every piece after the first 'E' is appended, so only the
                                        // first split point is rewritten.
                                        xValue = ChartSeriesRenderer.TrimTrailingZeros(strs[0]) + StringPool.Lookup(-187953263);
                                        for (int s = 1; s < strs.Length; s++)
                                        {
                                            xValue += strs[s];
                                        }
                                    }
                                }
                                else
                                {
                                    // Readable default output only loses trailing zeros in the
                                    // fraction. Example: "0.9500" becomes "0.95".
                                    xValue = TrimTrailingZeros(xValue);
                                }
                            }
                            gtString += xValue;
                        }
                        modelStringList.Add(gtString);
                    }

                    // The pieces are joined into flat strings for the label's text and for the
                    // overall measuring below.
                    string fontString = string.Empty;
                    for (int s = 0; s < fontStringList.Count; s++)
                    {
                        fontString += (string)fontStringList[s];
                    }
                    string modelString = string.Empty;
                    for (int s = 0; s < modelStringList.Count; s++)
                    {
                        modelString += (string)modelStringList[s];
                    }
                    // display the strings
                    ArrayList displayGtStringList = new ArrayList();
                    // Nothing is laid out when both lists are empty, which happens when neither
                    // IsVisible nor IsSticky is set.
                    if (fontString != string.Empty || modelString != string.Empty)
                    {
                        DataLabel2 regression = tendency.GetOverlay();
                        // The label's text is stored as the two strings joined by a pooled
                        // separator, even though the drawing below works from the pieces.
                        regression.SetText(fontString + StringPool.Lookup(-187721542) + modelString);
                        // The smaller font, 70 percent of the label's size, is used for
                        // superscripts and is disposed at the end of this block.
                        Font modelFont = new Font(regression.GetFrame().GetFont().FontFamily, regression.GetFrame().GetFont().Size * 0.7f);
                        SizeF cell = new SizeF(0, 0);
                        TextAlignment2 fontTypeface = TextAlignment2.Center;
                        TextAlignment2 modelTypeface = TextAlignment2.Middle;
                        // cell receives the equation block's size, measured either as one rotated
                        // run or as wrapped pieces.
                        if (fontStringList.Count > 0)
                        {
                            // A single piece is measured with the rotated-text measurer, using the
                            // plot-based limits and centre/middle alignment.
                            if (fontStringList.Count == 1)
                            {
                                Size fontFontSize = TextLayoutHelper.MeasureRotatedTextSizeF(g, fontString, 0, regression.GetFrame().GetFont(),
                                    measureCell, fontTypeface, modelTypeface, series.GetChartArea().IsCompatibleRendering());

                                cell.Width = fontFontSize.Width;
                                cell.Height = fontFontSize.Height;

                                LayoutRun gfDrawStruct = new LayoutRun(fontString,
                                    regression.GetFrame().GetFont(),
                                    regression.GetFrame().GetFontColor(),
                                    regression.GetFrame().GetStyle(),
                                    RangeMode.Normal, 0.0d);
                                displayGtStringList.Add(gfDrawStruct);
                            }
                            else
                            {
                                {
                                    // fonHeight tracks the running width of the current line and
                                    // fonWidth the tallest piece on it.
                                    float fonHeight = 0;
                                    float fonWidth = 0;
                                    // The loop covers the paired entries: Count - 2 leaves the
                                    // last one or two entries to the tail check, and a two-piece
                                    // list is treated as one pair.
                                    int j = fontStringList.Count - 2;
                                    // for 3: 0, 2
                                    if (fontStringList.Count == 2)
                                    {
                                        j += 1;
                                    }
                                    // Each iteration measures a text piece in the label font and
                                    // its following piece in the superscript font.
                                    for (int i = 0; i < j; i += 2)
                                    {
                                        SizeF twoListCell = SizeF.Empty;
                                        string oneFontString = (string)fontStringList[i];
                                        SizeF fontFontSize = TextLayoutHelper.MeasureTextUnbounded(g, oneFontString, regression.GetFrame().GetFont());
                                        twoListCell.Width = fontFontSize.Width;
                                        twoListCell.Height = fontFontSize.Height;
                                        if (fontFontSize.Height > fonWidth)
                                        {
                                            fonWidth = fontFontSize.Height;
                                        }
                                        // The second entry of each pair is measured with the
                                        // smaller font, matching how it is drawn.
                                        string oneModelString = (string)fontStringList[i + 1];
                                        SizeF modelFontSize = TextLayoutHelper.MeasureTextUnbounded(g, oneModelString, modelFont);
                                        twoListCell.Width += modelFontSize.Width;

                                        // A pair that still fits within the wrap width extends the
                                        // line; otherwise the current line is closed.
                                        if (fonHeight + twoListCell.Width <= measureCell.Width)
                                        {
                                            fonHeight += twoListCell.Width;
                                        }
                                        else
                                        {
                                            // max length limit
                                            if (fonHeight > cell.Width)
                                            {
                                                cell.Width = fonHeight;
                                            }
                                            // Closing a line adds its height to the block, and the
                                            // pair that overflowed is not counted in the new
                                            // line's width.
                                            cell.Height += fonWidth;
                                            fonHeight = 0;
                                            fonWidth = 0;
                                        }
                                    }
                                    // The last open line also counts toward the block's width and
                                    // height.
                                    if (fonHeight > cell.Width)
                                    {
                                        cell.Width = fonHeight;
                                    }
                                    cell.Height += fonWidth;
                                    // check last element
                                    if (fontStringList.Count > 2)
                                    {
                                        // width tracks the line the tail pieces are added to,
                                        // starting from the widest line measured so far.
                                        float width = cell.Width;
                                        // An even count means the second-to-last entry is an
                                        // unpaired text piece (the linear term) before the final
                                        // one.
                                        if (fontStringList.Count % 2 == 0)
                                        {
                                            string lastFontString = (string)fontStringList[fontStringList.Count - 2];
                                            SizeF lastFontSize = TextLayoutHelper.MeasureTextUnbounded(g, lastFontString, regression.GetFrame().GetFont());
                                            if (width + lastFontSize.Width <= measureCell.Width)
                                            {
                                                cell.Width += lastFontSize.Width;
                                                width = cell.Width;
                                            }
                                            else
                                            {
                                                cell.Height += lastFontSize.Height;
                                                width = lastFontSize.Width;
                                            }
                                        }
                                        // The final entry is measured in the full label font,
                                        // since it is drawn as plain text, not a superscript.
                                        string lastModelString = (string)fontStringList[fontStringList.Count - 1];
                                        SizeF lastModelSize = TextLayoutHelper.MeasureTextUnbounded(g, lastModelString, regression.GetFrame().GetFont());
                                        if (width + lastModelSize.Width <= measureCell.Width)
                                        {
                                            if (width + lastModelSize.Width > cell.Width)
                                            {
                                                cell.Width = width + lastModelSize.Width;
                                            }
                                        }
                                        else
                                        {
                                            cell.Height += lastModelSize.Height;
                                        }
                                    }
                                }
                            }
                        }
                        // modelCell receives the R-squared line's size: all three widths summed
                        // and the height of the first piece.
                        SizeF modelCell = new SizeF(0, 0);
                        if (modelStringList.Count > 0)
                        {
                            // get the size of r^2 string
                            string modelR2String = (string)modelStringList[0];
                            // The pieces are read by position, relying on modelStringList holding
                            // exactly three entries when non-empty.
                            SizeF r2Cell = TextLayoutHelper.MeasureTextUnbounded(g, modelR2String, regression.GetFrame().GetFont());
                            modelCell.Width += r2Cell.Width;
                            modelCell.Height += r2Cell.Height;

                            // get the size of the superscript
                            string superScript = (string)modelStringList[1];
                            SizeF modelSuperSize = TextLayoutHelper.MeasureTextUnbounded(g, superScript, modelFont);
                            modelCell.Width += modelSuperSize.Width;
                            // no need to compute the height of the superscript

                            // get the size of the model string
                            string modelNumString = (string)modelStringList[2];
                            SizeF modelNumCell = TextLayoutHelper.MeasureTextUnbounded(g, modelNumString, regression.GetFrame().GetFont());
                            modelCell.Width += modelNumCell.Width;
                        }
                        // Compute the space to seperate font and model string
                        Size modelLineSpace = TextLayoutHelper.MeasureRotatedTextSizeF(g, fontString, 0, regression.GetFrame().GetFont(),
                            measureCell, fontTypeface, modelTypeface, series.GetChartArea().IsCompatibleRendering());
                        // The gap between lines is a tenth of the height of the joined equation
                        // text, added only when the equation has more than one piece.
                        float fontSpace = modelLineSpace.Height / 10f;
                        if (fontStringList.Count > 1)
                        {
                            cell.Height += fontSpace;
                        }
                        float modelSpace = modelLineSpace.Height / 10f;
                        if (fontStringList.Count > 1)
                        {
                            modelCell.Height += modelSpace;
                        }

                        // The box is as wide as the wider block and as tall as both stacked.
                        float totalWidth = cell.Width > modelCell.Width ? cell.Width : modelCell.Width;
                        float totalHeight = cell.Height + modelCell.Height;
                        // By default the box sits 8 pixels left of the anchor and is vertically
                        // centred on it.
                        RectangleF area1 = new RectangleF(tendency.LabelAnchor.X - totalWidth - 8f,
                            tendency.LabelAnchor.Y - totalHeight / 2f,
                            totalWidth,
                            totalHeight);
                        // For bar charts the box is centred horizontally and starts 10 pixels
                        // below the anchor.
                        if (isBarChart)
                        {
                            area1 = new RectangleF(tendency.LabelAnchor.X - totalWidth / 2f,
                               tendency.LabelAnchor.Y + 10f,
                               totalWidth,
                               totalHeight);
                        }

                        double[] coefficients = tendency.GetSamples();
                        // When both leading coefficients are zero, the box sits fully above the
                        // anchor instead of being centred on it.
                        if (coefficients.Length >= 2 && coefficients[0] == 0 && coefficients[1] == 0)
                        {
                            area1 = new RectangleF(tendency.LabelAnchor.X - totalWidth - 8f,
                                tendency.LabelAnchor.Y - totalHeight,
                                totalWidth,
                                totalHeight);
                        }

                        // The box is kept at least 8 pixels below the plot area's top edge.
                        if (area1.Y < plotBounds.Y + 8)
                        {
                            area1.Y = plotBounds.Y + 8;
                        }
                        // The frame takes the rounded box as its layout bounds; UpdateLayout then
                        // produces the Bounds read next.
                        regression.GetFrame().LayoutBounds = Rectangle.Round(area1);
                        regression.GetFrame().UpdateLayout();
                        RectangleF fontString1 = new RectangleF(
                            regression.GetFrame().Bounds.X,
                            regression.GetFrame().Bounds.Y,
                            regression.GetFrame().Bounds.Width,
                            regression.GetFrame().Bounds.Height);
                        // The renderer's layout may shrink the rectangle in place, so later
                        // drawing starts from the clipped position.
                        tendency.FetchRenderer().GetLayout().ClipToBounds(ref fontString1);

                        RectangleF n1 = fontString1;
                        // Background fill and border are drawn before any text, so the text ends
                        // up on top.
                        regression.GetFrame().GetArea().Fill(n1);
                        regression.GetFrame().GetBorder().Draw(n1);

                        PointF point1 = new PointF(fontString1.X,
                            fontString1.Y);

                        // The narrower of the equation block and the R-squared line is shifted
                        // right by half the width difference to centre it.
                        float fontAddWidth = 0;
                        float modelAddWidth = 0;
                        if (cell.Width > modelCell.Width)
                        {
                            modelAddWidth = (cell.Width - modelCell.Width) / 2;
                        }
                        else
                        {
                            fontAddWidth = (modelCell.Width - cell.Width) / 2;
                        }
                        if (fontStringList.Count > 0)
                        {
                            // A single-piece equation is drawn at the box origin with no centring
                            // shift or top gap.
                            if (fontStringList.Count == 1)
                            {
                                ChartSeriesRenderer.DrawLabelPiece(g, (string)fontStringList[0],
                                    regression.GetFrame().GetFont(),
                                    regression.GetFrame().GetFontColor(),
                                    point1);
                            }
                            else
                            {
                                // Multi-piece equations start after the centring shift and the
                                // line gap computed for measuring.
                                point1.X += fontAddWidth;
                                point1.Y += fontSpace;
                                float startX = point1.X;
                                // for avoiding using system Measure empty bug
                                SizeF modelOtherCell = SizeF.Empty;
                                // The first pair's superscript width is used as the spacing
                                // between pairs, since the pen only advances past the text piece
                                // of each pair.
                                if (fontStringList.Count > 2)
                                {
                                    string modelOtherString = (string)fontStringList[1];
                                    modelOtherCell = TextLayoutHelper.MeasureTextUnbounded(g, modelOtherString, modelFont);
                                }
                                // temp value for holding equation
                                float height = 0;
                                // height holds the current line's width and width its tallest
                                // piece, the same roles as in measuring.
                                float width = 0;
                                // get font lines
                                ArrayList fontLines = new ArrayList();
                                // The pair range is chosen exactly as in measuring, so pieces wrap
                                // at the same places.
                                int j = fontStringList.Count - 2;
                                // for 3: 0, 2
                                if (fontStringList.Count == 2)
                                {
                                    j += 1;
                                }
                                // Pieces are queued in fontLines and only drawn when a line is
                                // closed, so each line can be centred once its width is known.
                                for (int i = 0; i < j; i += 2)
                                {
                                    // handling separation
                                    if (i != 0)
                                    {
                                        // From the second pair on, the pen is moved past the
                                        // previous pair's superscript by the first superscript's
                                        // width.
                                        point1.X += modelOtherCell.Width;
                                    }
                                    string oneFontString = (string)fontStringList[i];
                                    LayoutRun oneFontOrgDrawStruct = new LayoutRun(oneFontString,
                                        regression.GetFrame().GetFont(),
                                        regression.GetFrame().GetFontColor(),
                                        new CellStyleData(), RangeMode.Normal, 0d);
                                    oneFontOrgDrawStruct.Bounds.X = point1.X;
                                    oneFontOrgDrawStruct.Bounds.Y = point1.Y;
                                    SizeF fontSize = TextLayoutHelper.MeasureTextUnbounded(g, oneFontString, regression.GetFrame().GetFont());
                                    // The line height is tracked from the text pieces only;
                                    // superscripts do not raise it.
                                    if (fontSize.Height > width)
                                    {
                                        width = fontSize.Height;
                                    }

                                    point1.X += fontSize.Width;

                                    // The superscript run starts where its text piece ends and
                                    // uses the smaller font.
                                    string oneModelOtherString = (string)fontStringList[i + 1];
                                    SizeF modelOtherSize = TextLayoutHelper.MeasureTextUnbounded(g, oneModelOtherString, modelFont);
                                    LayoutRun modelOtherOrgDrawStruct = new LayoutRun(oneModelOtherString,
                                        modelFont,
                                        regression.GetFrame().GetFontColor(),
                                        new CellStyleData(), RangeMode.Normal, 0d);
                                    modelOtherOrgDrawStruct.Bounds.X = point1.X;
                                    modelOtherOrgDrawStruct.Bounds.Y = point1.Y;

                                    // A pair that fits within the measured block width joins the
                                    // current line.
                                    if (height + fontSize.Width + modelOtherSize.Width <= cell.Width)
                                    {
                                        fontLines.Add(oneFontOrgDrawStruct);
                                        fontLines.Add(modelOtherOrgDrawStruct);
                                        height += fontSize.Width + modelOtherSize.Width;
                                    }
                                    else
                                    {
                                        // draw the previous string with horizontal align
                                        float offset = (cell.Width - height) / 2f;
                                        for (int k = 0; k < fontLines.Count; k++)
                                        {
                                            LayoutRun oneFontStruct = (LayoutRun)fontLines[k];
                                            PointF tfPoint = oneFontStruct.Bounds.Location;
                                            tfPoint.X += offset;
                                            ChartSeriesRenderer.DrawLabelPiece(g, oneFontStruct.GetText(), oneFontStruct.GetFont(),
                                            oneFontStruct.GetColor(), tfPoint);
                                        }
                                        // After flushing, the overflowing pair is repositioned to
                                        // start the next line at startX.
                                        fontLines.Clear();
                                        // prepare for the next line of font text
                                        point1.X = startX;
                                        // The next line starts one line height lower, using the
                                        // tallest piece of the line just drawn.
                                        point1.Y += width;
                                        oneFontOrgDrawStruct.Bounds.X = point1.X;
                                        oneFontOrgDrawStruct.Bounds.Y = point1.Y;
                                        fontLines.Add(oneFontOrgDrawStruct);

                                        point1.X += fontSize.Width;
                                        modelOtherOrgDrawStruct.Bounds.X = point1.X;
                                        modelOtherOrgDrawStruct.Bounds.Y = point1.Y;
                                        fontLines.Add(modelOtherOrgDrawStruct);

                                        height = 0;
                                        width = 0;
                                    }
                                }
                                // handling the last item
                                // for 3: (0,2)
                                if (fontStringList.Count > 2)
                                {
                                    // handling separation
                                    if (fontStringList.Count % 2 == 0) // means the lastfont string has model superscript
                                    {
                                        // The unpaired linear-term piece either joins the current
                                        // line or flushes it and starts a new line.
                                        SizeF lastFontSize = SizeF.Empty;
                                        string lastFontString = (string)fontStringList[fontStringList.Count - 2];
                                        lastFontSize = TextLayoutHelper.MeasureTextUnbounded(g, lastFontString, regression.GetFrame().GetFont());
                                        LayoutRun lastFontOrgDrawStruct = new LayoutRun(lastFontString,
                                            regression.GetFrame().GetFont(),
                                            regression.GetFrame().GetFontColor(),
                                            new CellStyleData(), RangeMode.Normal, 0d);
                                        // Fitting is checked against the measured block width
                                        // rather than the wrap limit, so drawing follows the
                                        // measured layout.
                                        if (height + lastFontSize.Width <= cell.Width)
                                        {
                                            lastFontOrgDrawStruct.Bounds.X = point1.X;
                                            lastFontOrgDrawStruct.Bounds.Y = point1.Y;
                                            fontLines.Add(lastFontOrgDrawStruct);
                                            point1.X += lastFontSize.Width;
                                            height += lastFontSize.Width;
                                        }
                                        else
                                        {
                                            // draw the previous one before checking
                                            float offset = (cell.Width - height) / 2f;
                                            // The line is flushed with the same centring rule
                                            // before the piece moves down.
                                            for (int k = 0; k < fontLines.Count; k++)
                                            {
                                                LayoutRun oneFontStruct = (LayoutRun)fontLines[k];
                                                PointF tfPoint = oneFontStruct.Bounds.Location;
                                                tfPoint.X += offset;
                                                ChartSeriesRenderer.DrawLabelPiece(g, oneFontStruct.GetText(), oneFontStruct.GetFont(),
                                                oneFontStruct.GetColor(), tfPoint);

                                            }
                                            fontLines.Clear();
                                            //after drawing, go to the next line
                                            point1.Y += lastFontSize.Height;
                                            // The new line starts at startX, the centred left edge
                                            // of the block.
                                            point1.X = startX;
                                            lastFontOrgDrawStruct.Bounds.X = point1.X;
                                            lastFontOrgDrawStruct.Bounds.Y = point1.Y;
                                            fontLines.Add(lastFontOrgDrawStruct);
                                            point1.X += lastFontSize.Width;
                                            height = lastFontSize.Width;
                                        }
                                    }
                                    // The final piece is drawn in the full label font, matching
                                    // how it was measured.
                                    string lastModelOtherString = (string)fontStringList[fontStringList.Count - 1];
                                    SizeF lastModelOtherSize = TextLayoutHelper.MeasureTextUnbounded(g, lastModelOtherString, regression.GetFrame().GetFont());
                                    LayoutRun lastModelOtherOrgDrawStruct = new LayoutRun(lastModelOtherString,
                                        regression.GetFrame().GetFont(),
                                        regression.GetFrame().GetFontColor(),
                                        new CellStyleData(), RangeMode.Normal, 0d);
                                    // It joins the current line when it fits; otherwise the line
                                    // is flushed and the piece starts a new one.
                                    if (height + lastModelOtherSize.Width <= cell.Width)
                                    {
                                        lastModelOtherOrgDrawStruct.Bounds.X = point1.X;
                                        lastModelOtherOrgDrawStruct.Bounds.Y = point1.Y;
                                        fontLines.Add(lastModelOtherOrgDrawStruct);
                                        point1.X += lastModelOtherSize.Width;
                                        height += lastModelOtherSize.Width;
                                    }
                                    else
                                    {
                                        // draw the previous one before checking
                                        float offset = (cell.Width - height) / 2f;
                                        // Flushing again centres the finished line before moving
                                        // down.
                                        for (int k = 0; k < fontLines.Count; k++)
                                        {
                                            LayoutRun oneFontStruct = (LayoutRun)fontLines[k];
                                            PointF tfPoint = oneFontStruct.Bounds.Location;
                                            tfPoint.X += offset;
                                            ChartSeriesRenderer.DrawLabelPiece(g, oneFontStruct.GetText(), oneFontStruct.GetFont(),
                                            oneFontStruct.GetColor(), tfPoint);
                                        }
                                        fontLines.Clear();
                                        //after drawing, go to the next line
                                        point1.Y += lastModelOtherSize.Height;
                                        point1.X = startX;
                                        lastModelOtherOrgDrawStruct.Bounds.X = point1.X;
                                        lastModelOtherOrgDrawStruct.Bounds.Y = point1.Y;
                                        fontLines.Add(lastModelOtherOrgDrawStruct);
                                        point1.X += lastModelOtherSize.Width;
                                        height = lastModelOtherSize.Width;
                                    }
                                }
                                // at the last check
                                if (fontLines.Count > 0)
                                {
                                    // Whatever remains queued is drawn as the last line, centred
                                    // by the same rule.
                                    float offset = (cell.Width - height) / 2f;
                                    for (int k = 0; k < fontLines.Count; k++)
                                    {
                                        LayoutRun oneFontStruct = (LayoutRun)fontLines[k];
                                        PointF tfPoint = oneFontStruct.Bounds.Location;
                                        tfPoint.X += offset;
                                        ChartSeriesRenderer.DrawLabelPiece(g, oneFontStruct.GetText(), oneFontStruct.GetFont(),
                                        oneFontStruct.GetColor(), tfPoint);
                                    }
                                    fontLines.Clear();
                                }
                            }
                        }
                        // The R-squared line is drawn below the equation block, centred by
                        // modelAddWidth and lowered by modelSpace.
                        if (modelStringList.Count > 0)
                        {
                            // prepare for starting drawing model string
                            point1.X = fontString1.X;
                            // The line starts at the clipped box's top plus the equation block's
                            // height.
                            point1.Y = fontString1.Y + cell.Height;
                            point1.X += modelAddWidth;
                            point1.Y += modelSpace;
                            // draw R2
                            string modelString1 = (string)modelStringList[0];
                            // The label piece is drawn in the full font first.
                            ChartSeriesRenderer.DrawLabelPiece(g, modelString1,
                                regression.GetFrame().GetFont(),
                                regression.GetFrame().GetFontColor(),
                                point1);

                            // draw superscript
                            SizeF modelR2Size = TextLayoutHelper.MeasureTextUnbounded(g, modelString1, regression.GetFrame().GetFont());
                            // The pen moves past the label piece, measured again in the same font.
                            point1.X += modelR2Size.Width;
                            // Raising the pen by modelSpace lifts the superscript above the line.
                            point1.Y -= modelSpace;

                            string modelString2 = (string)modelStringList[1];
                            ChartSeriesRenderer.DrawLabelPiece(g, modelString2,
                                modelFont,
                                regression.GetFrame().GetFontColor(),
                                point1);

                            // The value piece is drawn back on the baseline after the superscript.
                            if (modelStringList.Count > 2)
                            {
                                SizeF model2Size = TextLayoutHelper.MeasureTextUnbounded(g, modelString2, modelFont);
                                point1.X += model2Size.Width;
                                point1.Y += modelSpace;
                                // draw rest string 
                                string modelString3 = (string)modelStringList[2];
                                ChartSeriesRenderer.DrawLabelPiece(g, modelString3,
                                    regression.GetFrame().GetFont(),
                                    regression.GetFrame().GetFontColor(),
                                    point1);
                            }
                        }
                        // Only the font created in this method is disposed; fonts taken from the
                        // frame are left alone.
                        modelFont.Dispose();
                    }


                }
                else
                {
                    // Custom text comes from the overlay label; with rich text flagged, its runs
                    // are drawn instead of the plain string.
                    gtString = tendency.GetOverlay().GetCustomText();
                    // Rich text gets a frame sized to the measured string plus padding, then the
                    // runs are laid out inside it.
                    if (tendency.GetOverlay().IsRichText())
                    {
                        DataLabel2 regression = tendency.GetOverlay();
                        SizeF stringSize = ExportHelper.MeasureTextSize(g, series.GetChartArea().IsCompatibleRendering(), gtString, regression.GetFrame().GetFont());
                        // The frame width adds (Padding + 1) on each side. Example: text 50 wide
                        // with Padding 2 gives a frame 56 wide.
                        regression.GetFrame().SetWidth((int)stringSize.Width + (CellRenderer3.Padding + 1) * 2);
                        regression.GetFrame().SetHeight((int)stringSize.Height);
                        // display the string with image
                        Size size = new Size(regression.GetFrame().GetWidth(), regression.GetFrame().GetHeight());
                        // set a default position
                        Rectangle point = new Rectangle((int)tendency.LabelAnchor.X - size.Width - 8,
                            (int)tendency.LabelAnchor.Y - size.Height / 2,
                            size.Width,
                            size.Height);
                        // The frame is placed with the same rules as the generated label (left of
                        // the anchor, or below it for bars), but without the plot-top clamp.
                        if (isBarChart)
                        {
                            point = new Rectangle((int)tendency.LabelAnchor.X - size.Width / 2, (int)tendency.LabelAnchor.Y + 10,
                                size.Width, size.Height);
                        }
                        // Layout bounds are set before UpdateLayout so the frame's Bounds reflect
                        // this placement.
                        regression.GetFrame().LayoutBounds = new Rectangle(point.X, point.Y, point.Width, point.Height);
                        regression.GetFrame().UpdateLayout();
                        // handle the style
                        RectangleF numRect = new RectangleF(regression.GetFrame().Bounds.X,
                            regression.GetFrame().Bounds.Y,
                            regression.GetFrame().GetWidth(),
                            regression.GetFrame().Bounds.Height);
                        // The rect combines the frame's laid-out position with its explicitly set
                        // width.
                        DrawCustomLabel(g, numRect, regression);
                    }
                    else if (gtString != string.Empty)
                    {
                        // Plain custom text is measured with the label's rotation, alignments and
                        // direction, within the renderer's maximum layout size.
                        DataLabel2 display = tendency.GetOverlay();
                        // The renderer layout's maximum size limits how far the text may extend
                        // while measuring.
                        SizeF maxSize = new SizeF((float)tendency.FetchRenderer().GetLayout().MaxWidth,
                            (float)tendency.FetchRenderer().GetLayout().MaxHeight);
                        // The integer size result sets both the box and the placement offsets.
                        Size stringSize = TextLayoutHelper.MeasureTextBoundsF(g,
                            gtString,
                            display.GetRotation(),
                            display.GetFrame().GetFont(),
                            maxSize,
                            display.GetHorizontalAlignment(),
                            display.GetVerticalAlignment(),
                            display.GetTextDirection(),
                            series.GetChartArea().IsCompatibleRendering());

                        // set a default position
                        Rectangle point = new Rectangle((int)tendency.LabelAnchor.X - stringSize.Width - 8,
                            (int)tendency.LabelAnchor.Y - stringSize.Height / 2,
                            stringSize.Width,
                            stringSize.Height);
                        // For bar charts the plain custom label is also centred below the anchor.
                        if (isBarChart)
                        {
                            point = new Rectangle((int)tendency.LabelAnchor.X - stringSize.Width / 2, (int)tendency.LabelAnchor.Y + 10,
                                stringSize.Width, stringSize.Height);
                        }
                        display.GetFrame().LayoutBounds = new Rectangle(point.X, point.Y, point.Width, point.Height);
                        display.GetFrame().UpdateLayout();
                        // handle the style
                        RectangleF numRect = new RectangleF(display.GetFrame().Bounds.X,
                            display.GetFrame().Bounds.Y,
                            display.GetFrame().Bounds.Width,
                            display.GetFrame().Bounds.Height);
                        // The text rectangle is clipped by the renderer layout before fill, border
                        // and text are drawn.
                        tendency.FetchRenderer().GetLayout().ClipToBounds(ref numRect);
                        // draw border and shadow
                        RectangleF shadow = numRect;
                        // The fill and border rectangle grows 4 pixels above and below, while the
                        // text stays within the unexpanded rectangle.
                        shadow.Inflate(0, 4);
                        display.GetFrame().GetArea().Fill(shadow);
                        display.GetFrame().GetBorder().Draw(shadow);
                        // Custom text is drawn through the cell text renderer with the label's
                        // rotation, font, colour and alignments.
                        CellRenderer3.DrawText(series.GetChartArea(), display, Rectangle.Round(numRect),
                            gtString,
                            display.GetRotation(),
                            display.GetFrame().GetFont(),
                            display.GetFrame().GetFontColor(),
                            display.GetHorizontalAlignment(),
                            display.GetVerticalAlignment());
                    }
                }
            }
        }
    }

    // handle with the label of regression 
    private static bool IsEquationTrivial(PositionedElement tendency)
    {
        // The samples are assumed non-null, which holds when the caller has already checked
        // IsValidCoefficients.
        double[] pars = tendency.GetSamples();
        // Two coefficients with a zero first one (a flat linear line) count as trivial.
        if (pars.Length == 2)
        {
            if (pars[0] == 0)
            {
                return true;
            }
        }

        // Any set whose first two coefficients are both zero also counts as trivial.
        if (pars.Length >= 2 && pars[0] == 0 && pars[1] == 0)
        {
            return true;
        }
        return false;
    }

    // lays out and draws the custom rich text of the trend label
    private static void DrawCustomLabel(Canvas g, System.Drawing.RectangleF area, DataLabel2 stringLabel)
    {
        // The label's horizontal and vertical alignments are converted into string alignments for
        // the layout engine.
        TextAlignmentSettings fontPar = new TextAlignmentSettings();
        fontPar.HorizontalAlignment(TextLayoutHelper.ToStringAlignment(stringLabel.GetHorizontalAlignment()));
        fontPar.VerticalAlignment(TextLayoutHelper.ToStringAlignment(stringLabel.GetVerticalAlignment()));
        // The engine lays out the label's rich-text runs inside area with the frame font as the
        // base font.
        TextLayoutEngine3 mtStyle = new TextLayoutEngine3(area,
            fontPar,
            stringLabel.GetRichTextRuns(),
            stringLabel.GetFrame().GetFont(),
            stringLabel.GetTextOptions(),
            true);
        // The formatted item supplies styles and the workbook's device settings receive font
        // usage; both are assigned before Render.
        mtStyle.styleSource = stringLabel.GetFormattedItem();
        mtStyle.fontUsageSink = stringLabel.GetFrame().GetChartArea().GetWorkbook().GetDeviceSettings();
        // Rendering honours the chart's compatible-rendering flag, like the other text paths in
        // this file.
        mtStyle.Render(g, stringLabel.GetFrame().GetChartArea().IsCompatibleRendering());
    }

    /// <summary>
    /// Formats each coefficient's magnitude for the equation text, choosing the format from the
    /// label's number format or, by default, from the magnitude and then tidying the result.
    /// </summary>
    private static string[] FormatCoefficients(ChartArea chart, double[] values, PositionedElement tendency)
    {
        // isDefault selects the magnitude buckets and the read-back fixes; a custom format is
        // applied as given.
        bool isDefault = true;
        string numFormat;
        numFormat = StringPool.Lookup(-188065009);
        // A non-empty label number format replaces the pooled default, unless its lower-case form
        // equals the pooled default name.
        if (tendency.GetOverlay().GetNumberFormat() != string.Empty)
        {
            numFormat = tendency.GetOverlay().GetNumberFormat();
            isDefault = false;
            if (numFormat.ToLower().Equals(StringPool.Lookup(-187867398)))
            {
                numFormat = StringPool.Lookup(-188065009);
                isDefault = true;
            }
        }
        // One string per coefficient, in coefficient order, so callers index it like GetSamples.
        string[] strings = new string[values.Length];
        for (int i = 0; i < values.Length; i++)
        {
            // numFormat is not reset for each coefficient, so a magnitude that falls in no bucket
            // (for example 5, or exactly 100) keeps whatever format the previous coefficient
            // selected.
            if (isDefault)
            {
                double value = System.Math.Abs(values[i]);
                // The buckets use strict bounds: values in (10, 100), (100, 1000), (1000, 10000)
                // and above 10000 each get their own pooled format.
                if (value > 1E1 && value < 1E2)
                {
                    numFormat = StringPool.Lookup(-188064780);
                }
                else if (value > 1E2 && value < 1E3)
                {
                    numFormat = StringPool.Lookup(-187825576);
                }
                else if ((value > 1E+3) && (value < 1E+4))
                {
                    numFormat = StringPool.Lookup(-187825619);
                }
                else if (value > 1E+4)
                {
                    numFormat = StringPool.Lookup(-187721598);
                }
            }
            // Magnitudes are formatted, and signs are added separately by RenderDataLabels.
            strings[i] = NumberFormatter.Format(chart.GetNumberSettings(),
                (object)System.Math.Abs(values[i]), numFormat);
            // Only default formatting is checked for unreadable results; custom formats are kept
            // exactly as produced.
            if (isDefault)
            {
                // The formatted text is read back with the chart's number settings to see whether
                // it lost or inflated the value.
                double value1 = ExportHelper.ReadNumericSetting(strings[i],
                    chart.GetNumberSettings());
                // A result that reads as zero means the format hid a small non-zero value, so the
                // alternative pattern is applied and its mantissa trimmed.
                if (value1 == 0)
                {
                    strings[i] = StringConverter.FormatDoubleWithPatternAlt(System.Math.Abs(values[i]), StringPool.Lookup(-187824565));
                    string[] subStrings = strings[i].Split('E');
                    if (subStrings.Length > 1)
                    {
                        strings[i] = ChartSeriesRenderer.TrimTrailingZeros(subStrings[0]) + StringPool.Lookup(-187953263);
                        for (int s = 1; s < subStrings.Length; s++)
                        {
                            strings[i] += subStrings[s];
                        }
                    }
                }
                else if (System.Math.Abs(value1) >= 1000000)
                {
                    // Results of a million or more switch to another pooled pattern and are
                    // rebuilt around 'E' in the same way.
                    strings[i] = StringConverter.FormatDoubleWithPatternAlt(System.Math.Abs(values[i]), StringPool.Lookup(-188065006));
                    string[] subStrings = strings[i].Split('E');
                    if (subStrings.Length > 1)
                    {
                        strings[i] = ChartSeriesRenderer.TrimTrailingZeros(subStrings[0]) + StringPool.Lookup(-187953263);
                        for (int s = 1; s < subStrings.Length; s++)
                        {
                            strings[i] += subStrings[s];
                        }
                    }
                }
                else
                    strings[i] = ChartSeriesRenderer.TrimTrailingZeros(strings[i]);
            }
        }
        return strings;
    }
    // meet a number like: 400.00
    // decrease the redundant 0
    private static string TrimTrailingZeros(string value)
    {
        // Null and empty input both return an empty string.
        if (value == null || value == string.Empty)
        {
            return string.Empty;
        }
        // The separator comes from the current culture, so text produced under different number
        // settings might not be recognised.
        char separator = Convert.ToChar(System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
        // Text without a separator is returned unchanged, which keeps integer zeros. Example:
        // "400" stays "400".
        if (value.IndexOf(separator) < 0)
        {
            return value;
        }
        // i walks back over trailing zeros from the end.
        int i = value.Length - 1;
        while (i >= 0 && value[i] == '0')
        {
            i--;
        }
        // A separator left at the end is dropped too. Example: "400.00" becomes "400" and "2.50"
        // becomes "2.5".
        if (i >= 0 && value[i] == separator)
        {
            i--;
        }
        // The cut keeps everything up to the last significant character.
        return value.Substring(0, i + 1);
    }

    // draws one piece of label text with a short-lived brush
    private static void DrawLabelPiece(Canvas g, string text, Font font, Color color, PointF point)
    {
        // A new brush is created and disposed for each piece, so no brush outlives the call.
        using (SolidBrush brush = new SolidBrush(color))
        {
            g.DrawString(text, font, brush, point);
        }
    }
    #endregion
}
