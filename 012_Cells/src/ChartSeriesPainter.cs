/// <summary>
/// Turns chart series into drawn geometry: line and area series become polygons closed along a
/// baseline, stacked and percent-stacked areas become bands over the series below, and column and
/// stacked charts become solids made of corner pairs whose draw order follows chartArea.addg().
/// Each Build method picks the axes, derives a pixel step from the plot width and the number of
/// divisions, and hands a Date category axis to a variant that places points by date units after
/// the axis minimum rather than by index. Positions are gathered into parallel lists and passed to
/// a Draw method that records bounds, links and markers on each point and then hands paths to the
/// series or frame brushes. Every Build method returns a list of label anchors: object arrays
/// holding the series' kpe() value, a data index and label positions. Methods that clip take a
/// GraphicsState from lpx() before clipping and return it through lpn() at the end.
/// </summary>
internal struct ChartSeriesPainter {
    /// <summary>
    /// Computes screen positions for a single line or area series and draws it through
    /// DrawLineArea, returning the label anchors that DrawLineArea collects. Fewer than two points
    /// returns an empty list and draws nothing. A Date category axis is handed to
    /// BuildDateSeriesPoints, which takes its count from the date categories instead of
    /// pointsCount. yValue is the pixel row where a value equal to baseValue lands; every other
    /// value is offset up or down from it.
    /// </summary>
    internal static System.Collections.ArrayList BuildSeriesPoints(Canvas chart, ChartArea chartArea, Series series, System.Drawing.Rectangle rect, float yValue, double baseValue, int pointsCount)
    {
        // Filled by DrawLineArea with object arrays of the series' kpe() value, a data index, a
        // label position and an axis; returned empty on every early exit.
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        // A lone point cannot make a segment or a polygon, so the check runs before any axis is
        // read; it also sits in front of the Date hand-off, so a Date axis with one point returns
        // empty as well.
        if (pointsCount < 2)
        {
            return labelAnchors;
        }
        ValueAxis valueAxis = null;
        ValueAxis categoryAxis = null;
        // Series in the Primary group read their axes from adcl() and addo(); any other group
        // reads adcn() and addq(). The same pairing recurs in every builder that takes the group
        // from the series.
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
        // The Date path gets baseValue narrowed to float and computes its own limits without the
        // aaxq() step used below.
        if (categoryAxis.aaxh() == AxisKind3.Date)
        {
            return ChartSeriesPainter.BuildDateSeriesPoints(chart, chartArea, series, rect, yValue, (float)baseValue);
        }
        // When valueAxis.aaxl() is set, the axis limits and the base value all pass through aaxq()
        // first. Every offset below is then measured in that transformed space. The point value
        // is passed through aaxq() too when its offset is taken.
        double axisMax = (valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaxw()) : valueAxis.aaxw());
        double axisMin = (valueAxis.aaxl() ? valueAxis.aaxq(valueAxis.aaya()) : valueAxis.aaya());
        baseValue = (valueAxis.aaxl() ? valueAxis.aaxq(baseValue) : baseValue);
        // area turns on the vertical drop lines drawn from interior points in DrawLineArea;
        // zeroLine is the style those lines are drawn with.
        bool area = series.kny();
        ChartLineStyle zeroLine = series.kod();
        float divisions = 0f;
        // categoryCount normally equals pointsCount. When aavg is set it is taken from the
        // category axis maximum instead, so spacing follows the axis range: with 5 points and
        // aaxw() of 8, spacing is computed for 8 categories and the points fill only the left part
        // of the width.
        int categoryCount = pointsCount;
        if (categoryAxis.aavg)
        {
            categoryCount = (int)categoryAxis.aaxw();
        }
        // When aaxb() or addc() holds, each category owns a whole step and points sit at step
        // midpoints, so n categories need n divisions. Otherwise points sit on the division lines
        // and n categories need n - 1 gaps. Example with width 400 and 5 categories: centred gives
        // step 80 and x at 40, 120, 200, 280, 360; uncentred gives step 100 and x at 0, 100, 200,
        // 300, 400.
        if (categoryAxis.aaxb() || chartArea.addc())
        {
            divisions = categoryCount;
        }
        else
        {
            divisions = categoryCount - 1;
            // Zero gaps arise when categoryCount is 1, which the pointsCount guard still allows
            // through aavg; forcing 1 keeps the step finite.
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            // bxro adds half a step of slack on the right: with 5 categories and width 400,
            // divisions become 4.5, the step is about 88.9 and the last point lands near 355.6
            // instead of 400.
            if (categoryAxis.bxro)
            {
                divisions = divisions + 0.5f;
            }
        }
        double step = (double)rect.Width / (double)divisions;
        series.kpe();
        // Three parallel lists feed DrawLineArea: points holds locations in the order kept by
        // ChartGeometry.InsertSortedPoint, pointIndexes holds the data index for the entry of
        // points at the same position, and skippedIndexes holds the data indexes that were put on
        // the baseline and must break the fill.
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        System.Collections.ArrayList pointIndexes = new System.Collections.ArrayList();
        System.Collections.ArrayList skippedIndexes = new System.Collections.ArrayList();
        DataPointCollection dataPoints = series.knl();
        for (int i = 0; i < pointsCount; i++)
        {
            ShapeNode3 point = dataPoints.aqjd(i);
            // x starts as an offset from the left of rect; it is multiplied in float precision
            // from step and then widened to double.
            double x = (float)step * i;
            if (categoryAxis.aaxb() || chartArea.addc())
            {
                x = x + (float)(step / 2d);
            }
            // When aaxo() is set on the category axis the offset is measured from the right edge
            // of rect, mirroring the series horizontally: offset 100 in a rect from 50 to 450
            // gives 350 instead of 150.
            if (categoryAxis.aaxo())
            {
                x = rect.X + rect.Width - x;
            }
            else
            {
                x = rect.X + x;
            }
            // Points that fail HasPlottableValue are only left out when adfh() is Gap. In every
            // other mode they are still plotted, with value 0 when the point is null, so the line
            // runs through that value instead of breaking.
            bool plotted = ChartSeriesPainter.HasPlottableValue(point);
            if (!plotted && chartArea.adfh() != LabelMode2.Gap)
            {
                plotted = true;
            }
            if (plotted)
            {
                double y = yValue;
                // Worked example without aaxl(): yValue 300, baseValue 0, axis 0 to 100, rect
                // height 200 and value 25 give offset 25 / 100 * 200 = 50, so y is 250, or 350
                // when the value axis has aaxo() set. Values below baseValue give a negative
                // offset and move the point the other way.
                double value = (point == null ? 0d : point.GetOpacity());
                double offset = ((valueAxis.aaxl() ? valueAxis.aaxq(value) : value) - baseValue) / (axisMax - axisMin) * rect.Height;
                if (!valueAxis.aaxo())
                {
                    y = y - offset;
                }
                else
                {
                    y = y + offset;
                }
                System.Drawing.PointF location = new System.Drawing.PointF((float)x, (float)y);
                // Passing i keeps pointIndexes aligned with points whatever position
                // InsertSortedPoint picks, so DrawLineArea can map each location back to its data
                // point.
                ChartGeometry.InsertSortedPoint(location, points, pointIndexes, i);
                // The error extents stay 0 unless the series has an error bar object whose rwe()
                // is not None and the point exists with GetIsEnabled() false; rvz() receives the
                // location and the two extents in either case.
                DataLabel errorBar = series.kmp();
                double minus = 0d;
                double plus = 0d;
                float lower = 0f;
                float upper = 0f;
                if (errorBar != null && errorBar.rwe() != LabelMode2.None && point != null && !point.GetIsEnabled())
                {
                    // ComputeErrorRange writes data-space amounts into minus and plus; the
                    // branches below turn them into pixel lengths below and above the point.
                    // Without aaxl() they are plain lengths: minus 5 on a range of 100 and height
                    // 200 gives lower 10.
                    ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, i, dataPoints, pointsCount, ref minus, ref plus);
                    if (!valueAxis.aaxl())
                    {
                        lower = (float)minus / (float)(axisMax - axisMin) * rect.Height;
                        upper = (float)plus / (float)(axisMax - axisMin) * rect.Height;
                    }
                    else
                    {
                        // With aaxl(), minus and plus are treated as positions and the lengths are
                        // their distances from the value's own scaled position: value 20, minus
                        // 15, plus 30, range 100 and height 200 give scaledValue 40, lower 40 - 30
                        // = 10 and upper 60 - 40 = 20.
                        float scaledValue = (float)value / (float)(axisMax - axisMin) * rect.Height;
                        lower = scaledValue - (float)minus / (float)(axisMax - axisMin) * rect.Height;
                        upper = (float)plus / (float)(axisMax - axisMin) * rect.Height - scaledValue;
                    }
                }
                errorBar.rvz(location, lower, upper);
            }
            else
            {
                // A point left out in Gap mode still gets a slot at its x on the baseline, so
                // positions keep their order, and its index in skippedIndexes tells DrawLineArea
                // to end the current fill segment there.
                ChartGeometry.InsertSortedPoint(new System.Drawing.PointF((float)x, yValue), points, pointIndexes, i);
                skippedIndexes.Add(i);
            }
        }
        // categoryAxis travels in DrawLineArea's parameter named valueAxis and ends up as the
        // fourth element of every label anchor.
        ChartSeriesPainter.DrawLineArea(chart, series, points, pointIndexes, skippedIndexes, yValue, area, zeroLine, labelAnchors, categoryAxis, rect);
        return labelAnchors;
    }

    /// <summary>
    /// Decides whether a point has a value to draw: false for a null point, for a point whose
    /// GetIsReadOnly() is true, and for a placeholder point when its host's adfh() is Gap. Callers
    /// use a false result differently: the non-date line builder overrides it outside Gap mode,
    /// while the date builder sends such points to the baseline.
    /// </summary>
    private static bool HasPlottableValue(ShapeNode3 point)
    {
        if (point == null)
        {
            return false;
        }
        if (point.GetIsReadOnly())
        {
            return false;
        }
        if (point.GetHost().adfh() == LabelMode2.Gap && point.IsPlaceholder())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Date-axis version of BuildSeriesPoints. Points are taken from the date categories built by
    /// efc.aruw over the series collection, and each is placed by how many date units its category
    /// lies after the axis minimum rather than by its index, so uneven dates leave uneven gaps.
    /// There is no two-point guard here, and limits and values are used without the aaxq() step.
    /// </summary>
    private static System.Collections.ArrayList BuildDateSeriesPoints(Canvas chart, ChartArea chartArea, Series series, System.Drawing.Rectangle rect, float yValue, float baseValue)
    {
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        AxisGroup axisGroup = series.kpa();
        ValueAxis valueAxis = null;
        ValueAxis categoryAxis = null;
        // categories holds one integer category value per data index, from aeyn() for the Primary
        // group and aeyo() otherwise; its count drives the loop.
        IntList categories = null;
        if (axisGroup == AxisGroup.Primary)
        {
            categoryAxis = chartArea.adcl();
            valueAxis = chartArea.addo();
            categories = efc.aruw(chartArea.addj().aeyn(), chartArea.aded());
        }
        else
        {
            categoryAxis = chartArea.adcn();
            valueAxis = chartArea.addq();
            categories = efc.aruw(chartArea.addj().aeyo(), chartArea.aded());
        }
        // Limits are read raw here even when aaxl() is set, unlike the non-date builder.
        double axisMin = valueAxis.aaya();
        double axisMax = valueAxis.aaxw();
        bool area = series.kny();
        ChartLineStyle zeroLine = series.kod();
        int count = categories.GetCount();
        DateUnit unit = categoryAxis.aaxg();
        int minimum = (int)categoryAxis.aaya();
        int maximum = (int)categoryAxis.aaxw();
        float divisions = 0f;
        // divisions counts date units between the axis minimum and maximum, plus one when points
        // sit in the middle of their unit. Example with a day unit, minimum at day 0 and maximum
        // at day 30: 30 divisions normally, 31 when centred; a point whose category falls on day
        // 10 sits 10 steps from the left.
        if (categoryAxis.aaxb() || chartArea.addc())
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded()) + 1;
        }
        else
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded());
            // Zero occurs when the minimum and maximum fall in the same unit; 1 keeps the step
            // finite.
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (categoryAxis.bxro)
            {
                divisions = divisions + 0.5f;
            }
        }
        double step = (double)rect.Width / (double)divisions;
        series.kpe();
        System.Collections.ArrayList points = new System.Collections.ArrayList();
        System.Collections.ArrayList pointIndexes = new System.Collections.ArrayList();
        System.Collections.ArrayList skippedIndexes = new System.Collections.ArrayList();
        for (int i = 0; i < count; i++)
        {
            ShapeNode3 point = series.knl().aqjd(i);
            int category = categories[i];
            // StartOf snaps the category to the start of its unit, so two dates within the same
            // unit get the same x.
            category = AxisGridPainter.StartOf(unit, category, chartArea.aded());
            int unitOffset = AxisGridPainter.DiffUnits(unit, category, minimum, chartArea.aded());
            float position = (float)(step * unitOffset);
            AxisGridPainter.DiffUnits(unit, AxisGridPainter.AddUnits(categoryAxis.aaxg(), categoryAxis.aaxv(), (int)categoryAxis.aaxu(), category, chartArea.aded()), category, chartArea.aded());
            if (categoryAxis.aaxb() || chartArea.addc())
            {
                position = position + (float)(step / 2d);
            }
            float x = 0f;
            if (categoryAxis.aaxo())
            {
                x = rect.X + rect.Width - position;
            }
            else
            {
                x = rect.X + position;
            }
            // Unlike the non-date builder, a point that fails HasPlottableValue goes to the
            // baseline here whatever adfh() returns, and so does a category equal to -1000.
            if (ChartSeriesPainter.HasPlottableValue(point) && category != -1000)
            {
                float y = yValue;
                // point is non-null inside this branch because HasPlottableValue returned true,
                // which is why the error-bar test below has no null check.
                float value = (float)point.GetOpacity();
                // Float form of the non-date offset: (value - baseValue) / (axisMax - axisMin) *
                // rect.Height, with no aaxq() step.
                float offset = (float)((value - baseValue) / (axisMax - axisMin) * rect.Height);
                if (!valueAxis.aaxo())
                {
                    y = y - offset;
                }
                else
                {
                    y = y + offset;
                }
                System.Drawing.PointF location = new System.Drawing.PointF(x, y);
                ChartGeometry.InsertSortedPoint(location, points, pointIndexes, i);
                DataLabel errorBar = series.kmp();
                double minus = 0d;
                double plus = 0d;
                float lower = 0f;
                float upper = 0f;
                if (errorBar != null && errorBar.rwe() != LabelMode2.None && !point.GetIsEnabled())
                {
                    // The full point collection and the category count are passed so
                    // ComputeErrorRange sees the same range the loop walks.
                    ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, (double)value, i, series.knl(), count, ref minus, ref plus);
                    if (!valueAxis.aaxl())
                    {
                        lower = (float)minus / (float)(axisMax - axisMin) * rect.Height;
                        upper = (float)plus / (float)(axisMax - axisMin) * rect.Height;
                    }
                    else
                    {
                        float scaledValue = (float)value / (float)(axisMax - axisMin) * rect.Height;
                        lower = scaledValue - (float)minus / (float)(axisMax - axisMin) * rect.Height;
                        upper = (float)plus / (float)(axisMax - axisMin) * rect.Height - scaledValue;
                    }
                }
                errorBar.rvz(location, lower, upper);
            }
            else
            {
                ChartGeometry.InsertSortedPoint(new System.Drawing.PointF(x, yValue), points, pointIndexes, i);
                skippedIndexes.Add(i);
            }
        }
        ChartSeriesPainter.DrawLineArea(chart, series, points, pointIndexes, skippedIndexes, yValue, area, zeroLine, labelAnchors, categoryAxis, rect);
        return labelAnchors;
    }

    /// <summary>
    /// Computes and draws one series of a stacked area chart as a band resting on the stacked total
    /// of the series below it. Only two series are laid out: the one directly below in the stack,
    /// if any, and this one, whose upper edge is the running total up to and including itself.
    /// Fewer than two points returns empty; a Date category axis goes to
    /// BuildDateStackedLinePoints.
    /// </summary>
    internal static System.Collections.ArrayList BuildStackedLinePoints(Canvas chart, ChartArea chartArea, Series series, System.Drawing.Rectangle rect, float yValue, int pointsCount)
    {
        ValueAxis valueAxis = null;
        ValueAxis categoryAxis = null;
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        if (pointsCount < 2)
        {
            return labelAnchors;
        }
        AxisGroup axisGroup = series.kpa();
        // The chart type used to ask the series collection for stack membership and stack
        // positions; only series grouped under this type take part.
        ChartType2 chartType = ChartType2.AreaStacked;
        if (axisGroup == AxisGroup.Primary)
        {
            categoryAxis = chartArea.adcl();
            valueAxis = chartArea.addo();
        }
        else
        {
            categoryAxis = chartArea.adcn();
            valueAxis = chartArea.addq();
        }
        if (categoryAxis.aaxh() == AxisKind3.Date)
        {
            return ChartSeriesPainter.BuildDateStackedLinePoints(chart, chartArea, series, rect, yValue, axisGroup);
        }
        // zeroY is the pixel row of value 0 on the value axis: rect.Y + max / (max - min) *
        // height. Example with axis -50 to 150, rect.Y 10 and height 200: 10 + 150 / 200 * 200 =
        // 160. With aaxo() set the same distance is taken up from rect.Bottom instead.
        float zeroY = 0f;
        if (!valueAxis.aaxo())
        {
            zeroY = rect.Y + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
        }
        else
        {
            zeroY = rect.Bottom - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
        }
        SeriesCollection seriesCollection = chartArea.addj();
        double axisMin = valueAxis.aaya();
        double axisMax = valueAxis.aaxw();
        bool area = series.kny();
        ChartLineStyle zeroLine = series.kod();
        float divisions = 0f;
        int categoryCount = pointsCount;
        if (categoryAxis.aavg)
        {
            categoryCount = (int)categoryAxis.aaxw();
        }
        if (categoryAxis.aaxb() || chartArea.addc())
        {
            divisions = categoryCount;
        }
        else
        {
            divisions = categoryCount - 1;
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (categoryAxis.bxro)
            {
                divisions = divisions + 0.5f;
            }
        }
        double step = (double)rect.Width / (double)divisions;
        System.Collections.ArrayList allPoints = new System.Collections.ArrayList();
        System.Collections.ArrayList allIndexes = new System.Collections.ArrayList();
        // stackedSeries is the ordered list of series in this stack; aeyn(series, group, type)
        // returns a series' position in it, which is also how many series lie below it.
        System.Collections.IList stackedSeries = seriesCollection.aeyq(axisGroup, chartType);
        System.Collections.ArrayList drawnSeries = new System.Collections.ArrayList();
        int seriesIndex = seriesCollection.aeyn(series, axisGroup, chartType);
        Series previousSeries = null;
        // drawnSeries holds one or two entries, the series below first and this series last.
        // DrawStackedAreas relies on that order: it draws only the last entry and uses the one
        // before it as the lower edge.
        if (seriesIndex > 0)
        {
            previousSeries = seriesCollection.aeyn(seriesIndex - 1, axisGroup, chartType);
        }
        if (previousSeries != null)
        {
            drawnSeries.Add(previousSeries);
        }
        drawnSeries.Add(series);
        for (int i = 0; i < drawnSeries.Count; i++)
        {
            Series currentSeries = (Series)drawnSeries[i];
            int stackIndex = seriesCollection.aeyn(currentSeries, axisGroup, chartType);
            // Points are read back through seriesCollection.aeyn(currentIndex), the collection
            // lookup by the value kpe() returns.
            int currentIndex = currentSeries.kpe();
            System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
            System.Collections.ArrayList seriesIndexes = new System.Collections.ArrayList();
            DataPointCollection dataPoints = seriesCollection.aeyn(currentIndex).knl();
            // Each inner pass lays out every data index of one drawn series; allPoints gains that
            // series' list only after the pass ends, so the missing-point search below can read
            // only series already finished.
            for (int j = 0; j < pointsCount; j++)
            {
                ShapeNode3 point = dataPoints.aqjd(j);
                double x = (float)step * j;
                if (categoryAxis.aaxb() || chartArea.addc())
                {
                    x = x + (float)(step / 2d);
                }
                if (categoryAxis.aaxo())
                {
                    x = rect.X + rect.Width - x;
                }
                else
                {
                    x = rect.X + x;
                }
                if (point != null)
                {
                    double value = point.GetOpacity();
                    double total = value;
                    // total adds the point's own value to the values at the same index of every
                    // series below it in stackedSeries; an absent point below adds nothing.
                    // Example: values 10, 20 and 5 at stack positions 0, 1 and 2 give totals 10,
                    // 30 and 35.
                    for (int k = 0; k < stackIndex; k++)
                    {
                        ShapeNode3 lowerPoint = ((Series)stackedSeries[k]).knl().aqjd(j);
                        if (lowerPoint != null)
                        {
                            double lowerValue = lowerPoint.GetOpacity();
                            total = total + lowerValue;
                        }
                    }
                    // The band edge is placed by the absolute total and the sign picks the side of
                    // zeroY. With total 35, axis 0 to 100 and height 200 the distance is 70, so y
                    // is zeroY - 70, or zeroY + 70 with aaxo(); a total of 0 lands exactly on
                    // zeroY.
                    float y = (float)(System.Math.Abs(total) / (valueAxis.aaxw() - valueAxis.aaya()) * rect.Height);
                    if (!valueAxis.aaxo())
                    {
                        if (total <= 0d)
                        {
                            y = zeroY + y;
                        }
                        else
                        {
                            y = zeroY - y;
                        }
                    }
                    else if (total <= 0d)
                    {
                        y = zeroY - y;
                    }
                    else
                    {
                        y = zeroY + y;
                    }
                    System.Drawing.PointF location = new System.Drawing.PointF((float)x, y);
                    ChartGeometry.InsertSortedPoint(location, seriesPoints, seriesIndexes, j);
                    // Error bars are produced only for the series being drawn, never for the one
                    // below. The range is computed from the point's own value and its own
                    // collection, while the bar is anchored at the stacked location.
                    if (currentSeries.Equals(series))
                    {
                        DataLabel errorBar = series.kmp();
                        double minus = 0d;
                        double plus = 0d;
                        float lower = 0f;
                        float upper = 0f;
                        if (errorBar != null && errorBar.rwe() != LabelMode2.None && !point.GetIsEnabled())
                        {
                            ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, j, dataPoints, pointsCount, ref minus, ref plus);
                            if (!valueAxis.aaxl())
                            {
                                lower = (float)minus / (float)(axisMax - axisMin) * rect.Height;
                                upper = (float)plus / (float)(axisMax - axisMin) * rect.Height;
                            }
                            else
                            {
                                float scaledValue = (float)value / (float)(axisMax - axisMin) * rect.Height;
                                lower = scaledValue - (float)minus / (float)(axisMax - axisMin) * rect.Height;
                                upper = (float)plus / (float)(axisMax - axisMin) * rect.Height - scaledValue;
                            }
                        }
                        errorBar.rvz(location, lower, upper);
                    }
                }
                else
                {
                    System.Drawing.PointF location = new System.Drawing.PointF((float)x, yValue);
                    // A missing point is given the position of the nearest
                    // earlier drawn series at the same index, so its band collapses to zero
                    // thickness there. With i equal to 0 this search does not run, and the point
                    // falls back to the baseline.
                    for (int k = i; k > 0; k--)
                    {
                        if (((System.Collections.ArrayList)allPoints[k - 1])[j] != null)
                        {
                            location = (System.Drawing.PointF)((System.Collections.ArrayList)allPoints[k - 1])[j];
                            break;
                        }
                    }
                    if (i == 0)
                    {
                        location = new System.Drawing.PointF((float)x, yValue);
                    }
                    ChartGeometry.InsertSortedPoint(location, seriesPoints, seriesIndexes, j);
                }
            }
            // allPoints and allIndexes grow in the same order as drawnSeries, one list per drawn
            // series.
            allPoints.Add(seriesPoints);
            allIndexes.Add(seriesIndexes);
        }
        ChartSeriesPainter.DrawStackedAreas(chart, drawnSeries, allPoints, allIndexes, yValue, area, zeroLine, labelAnchors, categoryAxis, rect);
        return labelAnchors;
    }

    /// <summary>
    /// Date-axis version of BuildStackedLinePoints: the same two-series layout and stacking, but x
    /// comes from date unit offsets over the categories list and the loop runs over the category
    /// count. If the collection holds no series of this stack type it returns an empty list; the
    /// area and zeroLine settings come from the first such series rather than from the series being
    /// drawn.
    /// </summary>
    private static System.Collections.ArrayList BuildDateStackedLinePoints(Canvas chart, ChartArea chartArea, Series series, System.Drawing.Rectangle rect, float yValue, AxisGroup axisGroup)
    {
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        ChartType2 chartType = ChartType2.AreaStacked;
        SeriesCollection seriesCollection = chartArea.addj();
        // aeyn(group, type) yields a Series here, the first in the stack; null means there is
        // nothing to draw.
        Series firstSeries = chartArea.addj().aeyn(axisGroup, chartType);
        if (firstSeries == null)
        {
            return labelAnchors;
        }
        ValueAxis valueAxis = null;
        ValueAxis categoryAxis = null;
        IntList categories = null;
        if (axisGroup == AxisGroup.Primary)
        {
            categoryAxis = chartArea.adcl();
            valueAxis = chartArea.addo();
            categories = efc.aruw(chartArea.addj().aeyn(), chartArea.aded());
        }
        else
        {
            categoryAxis = chartArea.adcn();
            valueAxis = chartArea.addq();
            categories = efc.aruw(chartArea.addj().aeyo(), chartArea.aded());
        }
        // zeroY is the pixel row of value 0, computed as in BuildStackedLinePoints.
        float zeroY = 0f;
        if (!valueAxis.aaxo())
        {
            zeroY = rect.Y + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
        }
        else
        {
            zeroY = rect.Bottom - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
        }
        double axisMin = valueAxis.aaya();
        double axisMax = valueAxis.aaxw();
        bool area = firstSeries.kny();
        ChartLineStyle zeroLine = firstSeries.kod();
        int count = categories.GetCount();
        DateUnit unit = categoryAxis.aaxg();
        int minimum = (int)categoryAxis.aaya();
        int maximum = (int)categoryAxis.aaxw();
        float divisions = 0f;
        if (categoryAxis.aaxb() || chartArea.addc())
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded()) + 1;
        }
        else
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded());
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (categoryAxis.bxro)
            {
                divisions = divisions + 0.5f;
            }
        }
        double step = (double)rect.Width / (double)divisions;
        System.Collections.ArrayList allPoints = new System.Collections.ArrayList();
        System.Collections.ArrayList allIndexes = new System.Collections.ArrayList();
        System.Collections.IList stackedSeries = seriesCollection.aeyq(axisGroup, chartType);
        System.Collections.ArrayList drawnSeries = new System.Collections.ArrayList();
        int seriesIndex = seriesCollection.aeyn(series, axisGroup, chartType);
        Series previousSeries = null;
        if (seriesIndex > 0)
        {
            previousSeries = seriesCollection.aeyn(seriesIndex - 1, axisGroup, chartType);
        }
        if (previousSeries != null)
        {
            drawnSeries.Add(previousSeries);
        }
        drawnSeries.Add(series);
        for (int i = 0; i < drawnSeries.Count; i++)
        {
            Series currentSeries = (Series)drawnSeries[i];
            int stackIndex = seriesCollection.aeyn(currentSeries, axisGroup, chartType);
            int currentIndex = currentSeries.kpe();
            System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
            System.Collections.ArrayList seriesIndexes = new System.Collections.ArrayList();
            for (int j = 0; j < count; j++)
            {
                // The point is looked up by the same j that reads the category, so data index j
                // and category j are taken to line up.
                ShapeNode3 point = seriesCollection.aeyn(currentIndex).knl().aqjd(j);
                int category = categories[j];
                category = AxisGridPainter.StartOf(unit, category, chartArea.aded());
                int unitOffset = AxisGridPainter.DiffUnits(unit, category, minimum, chartArea.aded());
                float position = (float)(step * unitOffset);
                AxisGridPainter.DiffUnits(unit, AxisGridPainter.AddUnits(categoryAxis.aaxg(), categoryAxis.aaxv(), (int)categoryAxis.aaxu(), category, chartArea.aded()), category, chartArea.aded());
                if (categoryAxis.aaxb() || chartArea.addc())
                {
                    position = position + (float)(step / 2d);
                }
                float x = 0f;
                if (categoryAxis.aaxo())
                {
                    x = rect.X + rect.Width - position;
                }
                else
                {
                    x = rect.X + position;
                }
                if (point != null)
                {
                    double value = point.GetOpacity();
                    double total = value;
                    // Stacking works as in BuildStackedLinePoints: the point's value plus the
                    // values at index j of every series below it.
                    for (int k = 0; k < stackIndex; k++)
                    {
                        ShapeNode3 lowerPoint = ((Series)stackedSeries[k]).knl().aqjd(j);
                        if (lowerPoint != null)
                        {
                            double lowerValue = lowerPoint.GetOpacity();
                            total = total + lowerValue;
                        }
                    }
                    float y = (float)(System.Math.Abs(total) / (valueAxis.aaxw() - valueAxis.aaya()) * rect.Height);
                    if (!valueAxis.aaxo())
                    {
                        if (total <= 0d)
                        {
                            y = zeroY + y;
                        }
                        else
                        {
                            y = zeroY - y;
                        }
                    }
                    else if (total <= 0d)
                    {
                        y = zeroY - y;
                    }
                    else
                    {
                        y = zeroY + y;
                    }
                    System.Drawing.PointF location = new System.Drawing.PointF(x, y);
                    ChartGeometry.InsertSortedPoint(location, seriesPoints, seriesIndexes, j);
                    if (currentSeries.Equals(series))
                    {
                        DataLabel errorBar = series.kmp();
                        double minus = 0d;
                        double plus = 0d;
                        float lower = 0f;
                        float upper = 0f;
                        if (errorBar != null && errorBar.rwe() != LabelMode2.None && !point.GetIsEnabled())
                        {
                            ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, j, series.knl(), count, ref minus, ref plus);
                            if (!valueAxis.aaxl())
                            {
                                lower = (float)minus / (float)(axisMax - axisMin) * rect.Height;
                                upper = (float)plus / (float)(axisMax - axisMin) * rect.Height;
                            }
                            else
                            {
                                float scaledValue = (float)value / (float)(axisMax - axisMin) * rect.Height;
                                lower = scaledValue - (float)minus / (float)(axisMax - axisMin) * rect.Height;
                                upper = (float)plus / (float)(axisMax - axisMin) * rect.Height - scaledValue;
                            }
                        }
                        errorBar.rvz(location, lower, upper);
                    }
                }
                else
                {
                    // An absent point copies the nearest earlier drawn series' location at j, or
                    // stays on the baseline when i is 0, as in the non-date stacked builder.
                    System.Drawing.PointF location = new System.Drawing.PointF(x, yValue);
                    for (int k = i; k > 0; k--)
                    {
                        if (((System.Collections.ArrayList)allPoints[k - 1])[j] != null)
                        {
                            location = (System.Drawing.PointF)((System.Collections.ArrayList)allPoints[k - 1])[j];
                            break;
                        }
                    }
                    if (i == 0)
                    {
                        location = new System.Drawing.PointF(x, yValue);
                    }
                    ChartGeometry.InsertSortedPoint(location, seriesPoints, seriesIndexes, j);
                }
            }
            allPoints.Add(seriesPoints);
            allIndexes.Add(seriesIndexes);
        }
        ChartSeriesPainter.DrawStackedAreas(chart, drawnSeries, allPoints, allIndexes, yValue, area, zeroLine, labelAnchors, categoryAxis, rect);
        return labelAnchors;
    }

    /// <summary>
    /// Computes and draws one series of a percent-stacked area chart. Layout follows
    /// BuildStackedLinePoints, except that each stacked total is divided by the sum of absolute
    /// values of every series in the stack at that index before it is scaled to the axis, so each
    /// band shows its share of the whole.
    /// </summary>
    internal static System.Collections.ArrayList BuildPercentStackedLinePoints(Canvas chart, ChartArea chartArea, Series series, System.Drawing.Rectangle rect, float yValue, int pointsCount)
    {
        ValueAxis valueAxis = null;
        ValueAxis categoryAxis = null;
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        if (pointsCount < 2)
        {
            return labelAnchors;
        }
        AxisGroup axisGroup = series.kpa();
        // Stack membership is looked up under this type, so series of the plain stacked type are
        // not counted in the sums.
        ChartType2 chartType = ChartType2.AreaStacked100;
        if (axisGroup == AxisGroup.Primary)
        {
            categoryAxis = chartArea.adcl();
            valueAxis = chartArea.addo();
        }
        else
        {
            categoryAxis = chartArea.adcn();
            valueAxis = chartArea.addq();
        }
        if (categoryAxis.aaxh() == AxisKind3.Date)
        {
            return ChartSeriesPainter.BuildDatePercentStackedLinePoints(chart, chartArea, series, rect, yValue, axisGroup);
        }
        float zeroY = 0f;
        if (!valueAxis.aaxo())
        {
            zeroY = rect.Y + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
        }
        else
        {
            zeroY = rect.Bottom - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
        }
        SeriesCollection seriesCollection = chartArea.addj();
        valueAxis.aaya();
        valueAxis.aaxw();
        bool area = series.kny();
        ChartLineStyle zeroLine = series.kod();
        float divisions = 0f;
        int categoryCount = pointsCount;
        if (categoryAxis.aavg)
        {
            categoryCount = (int)categoryAxis.aaxw();
        }
        if (categoryAxis.aaxb() || chartArea.addc())
        {
            divisions = categoryCount;
        }
        else
        {
            divisions = categoryCount - 1;
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (categoryAxis.bxro)
            {
                divisions = divisions + 0.5f;
            }
        }
        double step = (double)rect.Width / (double)divisions;
        System.Collections.ArrayList allPoints = new System.Collections.ArrayList();
        System.Collections.ArrayList allIndexes = new System.Collections.ArrayList();
        System.Collections.IList stackedSeries = seriesCollection.aeyq(axisGroup, chartType);
        System.Collections.ArrayList drawnSeries = new System.Collections.ArrayList();
        int seriesIndex = seriesCollection.aeyn(series, axisGroup, chartType);
        Series previousSeries = null;
        if (seriesIndex > 0)
        {
            previousSeries = seriesCollection.aeyn(seriesIndex - 1, axisGroup, chartType);
        }
        if (previousSeries != null)
        {
            drawnSeries.Add(previousSeries);
        }
        drawnSeries.Add(series);
        for (int i = 0; i < drawnSeries.Count; i++)
        {
            Series currentSeries = (Series)drawnSeries[i];
            int stackIndex = seriesCollection.aeyn(currentSeries, axisGroup, chartType);
            int currentIndex = currentSeries.kpe();
            System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
            System.Collections.ArrayList seriesIndexes = new System.Collections.ArrayList();
            DataPointCollection dataPoints = seriesCollection.aeyn(currentIndex).knl();
            for (int j = 0; j < pointsCount; j++)
            {
                ShapeNode3 point = dataPoints.aqjd(j);
                double x = (float)step * j;
                if (categoryAxis.aaxb() || chartArea.addc())
                {
                    x = x + (float)(step / 2d);
                }
                if (categoryAxis.aaxo())
                {
                    x = rect.X + rect.Width - x;
                }
                else
                {
                    x = rect.X + x;
                }
                if (point != null)
                {
                    double value = point.GetOpacity();
                    double total = value;
                    // absoluteSum is reset for each point and covers every series in the stack,
                    // above and below, while total covers only this series and those below it.
                    double absoluteSum = 0d;
                    for (int k = 0; k < stackIndex; k++)
                    {
                        ShapeNode3 lowerPoint = ((Series)stackedSeries[k]).knl().aqjd(j);
                        if (lowerPoint != null)
                        {
                            double lowerValue = lowerPoint.GetOpacity();
                            total = total + lowerValue;
                        }
                    }
                    for (int l = 0; l < stackedSeries.Count; l++)
                    {
                        ShapeNode3 stackedPoint = ((Series)stackedSeries[l]).knl().aqjd(j);
                        if (stackedPoint != null)
                        {
                            double stackedValue = stackedPoint.GetOpacity();
                            absoluteSum = absoluteSum + System.Math.Abs(stackedValue);
                        }
                    }
                    float y = 0f;
                    // y is total / absoluteSum, divided by the axis range and scaled to
                    // rect.Height. Example: values 10, 30 and 60 at one index give absoluteSum
                    // 100; the middle series has total 40 and share 0.4. When every stacked value
                    // at the index is 0 or absent, absoluteSum is 0 and y stays 0, so the point
                    // sits on zeroY.
                    if (absoluteSum != 0d)
                    {
                        y = (float)System.Math.Abs(total) / (float)absoluteSum / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
                    }
                    if (!valueAxis.aaxo())
                    {
                        if (total <= 0d)
                        {
                            y = zeroY + y;
                        }
                        else
                        {
                            y = zeroY - y;
                        }
                    }
                    else if (total <= 0d)
                    {
                        y = zeroY - y;
                    }
                    else
                    {
                        y = zeroY + y;
                    }
                    System.Drawing.PointF location = new System.Drawing.PointF((float)x, y);
                    ChartGeometry.InsertSortedPoint(location, seriesPoints, seriesIndexes, j);
                    if (currentSeries.Equals(series))
                    {
                        DataLabel errorBar = series.kmp();
                        double minus = 0d;
                        double plus = 0d;
                        float lower = 0f;
                        float upper = 0f;
                        if (errorBar != null && errorBar.rwe() != LabelMode2.None && !point.GetIsEnabled())
                        {
                            ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, j, series.knl(), pointsCount, ref minus, ref plus);
                            // The error amounts are rescaled to percent of the index's absolute
                            // sum before conversion to pixels: plus 5 with absoluteSum 50 becomes
                            // 10. This builder has no aaxl() branch.
                            plus = plus * 100d / absoluteSum;
                            minus = minus * 100d / absoluteSum;
                            lower = (float)minus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
                            upper = (float)plus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
                        }
                        errorBar.rvz(location, lower, upper);
                    }
                }
                else
                {
                    System.Drawing.PointF location = new System.Drawing.PointF((float)x, yValue);
                    for (int k = i; k > 0; k--)
                    {
                        if (((System.Collections.ArrayList)allPoints[k - 1])[j] != null)
                        {
                            location = (System.Drawing.PointF)((System.Collections.ArrayList)allPoints[k - 1])[j];
                            break;
                        }
                    }
                    if (i == 0)
                    {
                        location = new System.Drawing.PointF((float)x, yValue);
                    }
                    ChartGeometry.InsertSortedPoint(location, seriesPoints, seriesIndexes, j);
                }
            }
            allPoints.Add(seriesPoints);
            allIndexes.Add(seriesIndexes);
        }
        ChartSeriesPainter.DrawStackedAreas(chart, drawnSeries, allPoints, allIndexes, yValue, area, zeroLine, labelAnchors, categoryAxis, rect);
        return labelAnchors;
    }

    /// <summary>
    /// Date-axis version of BuildPercentStackedLinePoints: stack shares as there, x from date unit
    /// offsets as in BuildDateStackedLinePoints, and an empty result when the collection has no
    /// series of this stack type.
    /// </summary>
    private static System.Collections.ArrayList BuildDatePercentStackedLinePoints(Canvas chart, ChartArea chartArea, Series series, System.Drawing.Rectangle rect, float yValue, AxisGroup axisGroup)
    {
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        ChartType2 chartType = ChartType2.AreaStacked100;
        SeriesCollection seriesCollection = chartArea.addj();
        Series firstSeries = chartArea.addj().aeyn(axisGroup, chartType);
        if (firstSeries == null)
        {
            return labelAnchors;
        }
        ValueAxis valueAxis = null;
        ValueAxis categoryAxis = null;
        IntList categories = null;
        if (axisGroup == AxisGroup.Primary)
        {
            categoryAxis = chartArea.adcl();
            valueAxis = chartArea.addo();
            categories = efc.aruw(chartArea.addj().aeyn(), chartArea.aded());
        }
        else
        {
            categoryAxis = chartArea.adcn();
            valueAxis = chartArea.addq();
            categories = efc.aruw(chartArea.addj().aeyo(), chartArea.aded());
        }
        float zeroY = 0f;
        if (!valueAxis.aaxo())
        {
            zeroY = rect.Y + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
        }
        else
        {
            zeroY = rect.Bottom - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
        }
        valueAxis.aaya();
        valueAxis.aaxw();
        bool area = firstSeries.kny();
        ChartLineStyle zeroLine = firstSeries.kod();
        int count = categories.GetCount();
        DateUnit unit = categoryAxis.aaxg();
        int minimum = (int)categoryAxis.aaya();
        int maximum = (int)categoryAxis.aaxw();
        float divisions = 0f;
        if (categoryAxis.aaxb() || chartArea.addc())
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded()) + 1;
        }
        else
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded());
            if (divisions == 0f)
            {
                divisions = 1f;
            }
            if (categoryAxis.bxro)
            {
                divisions = divisions + 0.5f;
            }
        }
        double step = (double)rect.Width / (double)divisions;
        System.Collections.ArrayList allPoints = new System.Collections.ArrayList();
        System.Collections.ArrayList allIndexes = new System.Collections.ArrayList();
        System.Collections.IList stackedSeries = seriesCollection.aeyq(axisGroup, chartType);
        System.Collections.ArrayList drawnSeries = new System.Collections.ArrayList();
        int seriesIndex = seriesCollection.aeyn(series, axisGroup, chartType);
        Series previousSeries = null;
        if (seriesIndex > 0)
        {
            previousSeries = seriesCollection.aeyn(seriesIndex - 1, axisGroup, chartType);
        }
        if (previousSeries != null)
        {
            drawnSeries.Add(previousSeries);
        }
        drawnSeries.Add(series);
        for (int i = 0; i < drawnSeries.Count; i++)
        {
            Series currentSeries = (Series)drawnSeries[i];
            int stackIndex = seriesCollection.aeyn(currentSeries, axisGroup, chartType);
            int currentIndex = currentSeries.kpe();
            System.Collections.ArrayList seriesPoints = new System.Collections.ArrayList();
            System.Collections.ArrayList seriesIndexes = new System.Collections.ArrayList();
            for (int j = 0; j < count; j++)
            {
                ShapeNode3 point = seriesCollection.aeyn(currentIndex).knl().aqjd(j);
                int category = categories[j];
                category = AxisGridPainter.StartOf(unit, category, chartArea.aded());
                int unitOffset = AxisGridPainter.DiffUnits(unit, category, minimum, chartArea.aded());
                float position = (float)(step * unitOffset);
                AxisGridPainter.DiffUnits(unit, AxisGridPainter.AddUnits(categoryAxis.aaxg(), categoryAxis.aaxv(), (int)categoryAxis.aaxu(), category, chartArea.aded()), category, chartArea.aded());
                if (categoryAxis.aaxb() || chartArea.addc())
                {
                    position = position + (float)(step / 2d);
                }
                float x = 0f;
                if (categoryAxis.aaxo())
                {
                    x = rect.X + rect.Width - position;
                }
                else
                {
                    x = rect.X + position;
                }
                if (point != null)
                {
                    double value = point.GetOpacity();
                    double total = value;
                    double absoluteSum = 0d;
                    for (int k = 0; k < stackIndex; k++)
                    {
                        ShapeNode3 lowerPoint = ((Series)stackedSeries[k]).knl().aqjd(j);
                        if (lowerPoint != null)
                        {
                            double lowerValue = lowerPoint.GetOpacity();
                            total = total + lowerValue;
                        }
                    }
                    // Summed over the whole stack at index j, this is the denominator for the
                    // share computed below.
                    for (int l = 0; l < stackedSeries.Count; l++)
                    {
                        ShapeNode3 stackedPoint = ((Series)stackedSeries[l]).knl().aqjd(j);
                        if (stackedPoint != null)
                        {
                            double stackedValue = stackedPoint.GetOpacity();
                            absoluteSum = absoluteSum + System.Math.Abs(stackedValue);
                        }
                    }
                    // absoluteSum 0 leaves y at 0, placing the point on zeroY, as in the non-date
                    // percent builder.
                    float y = 0f;
                    if (absoluteSum != 0d)
                    {
                        y = (float)System.Math.Abs(total) / (float)absoluteSum / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
                    }
                    if (!valueAxis.aaxo())
                    {
                        if (total <= 0d)
                        {
                            y = zeroY + y;
                        }
                        else
                        {
                            y = zeroY - y;
                        }
                    }
                    else if (total <= 0d)
                    {
                        y = zeroY - y;
                    }
                    else
                    {
                        y = zeroY + y;
                    }
                    System.Drawing.PointF location = new System.Drawing.PointF(x, y);
                    ChartGeometry.InsertSortedPoint(location, seriesPoints, seriesIndexes, j);
                    if (currentSeries.Equals(series))
                    {
                        DataLabel errorBar = series.kmp();
                        double minus = 0d;
                        double plus = 0d;
                        float lower = 0f;
                        float upper = 0f;
                        if (errorBar != null && errorBar.rwe() != LabelMode2.None && !point.GetIsEnabled())
                        {
                            ErrorBarRenderer.ComputeErrorRange(valueAxis, errorBar, value, j, series.knl(), count, ref minus, ref plus);
                            plus = plus * 100d / absoluteSum;
                            minus = minus * 100d / absoluteSum;
                            lower = (float)minus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
                            upper = (float)plus / (float)(valueAxis.aaxw() - valueAxis.aaya()) * rect.Height;
                        }
                        errorBar.rvz(location, lower, upper);
                    }
                }
                else
                {
                    System.Drawing.PointF location = new System.Drawing.PointF(x, yValue);
                    for (int k = i; k > 0; k--)
                    {
                        if (((System.Collections.ArrayList)allPoints[k - 1])[j] != null)
                        {
                            location = (System.Drawing.PointF)((System.Collections.ArrayList)allPoints[k - 1])[j];
                            break;
                        }
                    }
                    if (i == 0)
                    {
                        location = new System.Drawing.PointF(x, yValue);
                    }
                    ChartGeometry.InsertSortedPoint(location, seriesPoints, seriesIndexes, j);
                }
            }
            allPoints.Add(seriesPoints);
            allIndexes.Add(seriesIndexes);
        }
        ChartSeriesPainter.DrawStackedAreas(chart, drawnSeries, allPoints, allIndexes, yValue, area, zeroLine, labelAnchors, categoryAxis, rect);
        return labelAnchors;
    }

    /// <summary>
    /// Returns the pixel rectangle enclosing the points. The origin is truncated toward zero and
    /// the size is the ceiling of the extent from that origin, with 1 used for a zero width or
    /// height. An empty array gives (0, 0, 1, 1). Example: X from 2.7 to 10.2 gives x 2 and width
    /// ceil(8.2) = 9, which still reaches past 10.2.
    /// </summary>
    internal static System.Drawing.RectangleF GetPointsBounds(System.Drawing.PointF[] points)
    {
        float left = 0f;
        float right = 0f;
        float top = 0f;
        float bottom = 0f;
        // Seeding from the first point lets the loop start at the second; with no points the
        // bounds stay at 0.
        if (points.Length != 0)
        {
            left = points[0].X;
            right = points[0].X;
            top = points[0].Y;
            bottom = points[0].Y;
        }
        for (int i = 1; i < points.Length; i++)
        {
            System.Drawing.PointF point = points[i];
            if (point.X < left)
            {
                left = point.X;
            }
            if (point.X > right)
            {
                right = point.X;
            }
            if (point.Y < top)
            {
                top = point.Y;
            }
            if (point.Y > bottom)
            {
                bottom = point.Y;
            }
        }
        float x = (int)left;
        float y = (int)top;
        float width = (int)System.Math.Ceiling((double)(right - x));
        if (width == 0f)
        {
            width = 1f;
        }
        float height = (int)System.Math.Ceiling((double)(bottom - y));
        if (height == 0f)
        {
            height = 1f;
        }
        return new System.Drawing.RectangleF(x, y, width, height);
    }

    /// <summary>
    /// Records geometry for every point of a line or area series, gathers label anchors and draws
    /// the series as filled segments down to the baseline at yValue. points and seriesIndexes are
    /// parallel lists in sorted order; skippedIndexes holds data indexes that break the fill.
    /// Drawing happens between the GraphicsState taken from lpx() and the lpn() call at the end,
    /// with the clip set from insideGraphBounds.
    /// </summary>
    private static void DrawLineArea(Canvas chart, Series series, System.Collections.IList points, System.Collections.IList seriesIndexes, System.Collections.ArrayList skippedIndexes, float yValue, bool area, ChartLineStyle zeroLine, System.Collections.ArrayList labelAnchors, ValueAxis valueAxis, System.Drawing.Rectangle insideGraphBounds)
    {
        // Every located point gets zero-size bounds at its location, a link at the location and a
        // marker on the baseline below it. This runs before the two-point check, so even a single
        // point keeps its geometry.
        for (int i = 0; i < points.Count; i++)
        {
            System.Drawing.PointF location = (System.Drawing.PointF)points[i];
            ShapeNode3 point = series.knl().aqjd((int)seriesIndexes[i]);
            if (point != null)
            {
                point.SetBounds(new System.Drawing.RectangleF(location.X, location.Y, 0f, 0f));
                point.GetLinks().Add(new System.Drawing.PointF(location.X, location.Y));
                point.GetMarkers().Add(new System.Drawing.PointF(location.X, yValue));
            }
        }
        // Returning here comes before lpx(), so no graphics state is left to hand back.
        if (points.Count < 2)
        {
            return;
        }
        // The clip rectangle is moved down by one pixel and made one pixel taller than the plot
        // bounds.
        System.Drawing.Rectangle clipRectangle = new System.Drawing.Rectangle(insideGraphBounds.X, insideGraphBounds.Y + 1, insideGraphBounds.Width, insideGraphBounds.Height + 1);
        System.Drawing.Drawing2D.GraphicsState graphicsState = chart.lpx();
        chart.lpz();
        chart.lpr(clipRectangle);
        // Without kpy() each non-skipped, non-placeholder point gets its own anchor, and its line
        // format's atnw is set to the location raised by CellRenderer3.Padding. With kpy() a
        // single anchor is placed at the middle of the series for data index 0.
        if (!series.kpy())
        {
            for (int j = 0; j < points.Count; j++)
            {
                System.Drawing.PointF location = (System.Drawing.PointF)points[j];
                if (!ChartSeriesPainter.ContainsIndex((int)seriesIndexes[j], skippedIndexes))
                {
                    ShapeNode3 point = series.knl().aqjd((int)seriesIndexes[j]);
                    if (point != null && !point.IsPlaceholder())
                    {
                        // The label point is halfway between the point and the baseline, the
                        // vertical middle of the fill below it.
                        object[] anchor = new object[] { series.kpe(), (int)seriesIndexes[j], new System.Drawing.PointF(location.X, (location.Y + yValue) / 2f), valueAxis };
                        labelAnchors.Add(anchor);
                        point.GetLineFormat().atnw = new System.Drawing.PointF(location.X, location.Y - CellRenderer3.Padding);
                    }
                }
            }
        }
        else
        {
            System.Drawing.PointF center = System.Drawing.PointF.Empty;
            // For an even count the centre averages the two middle entries, each taken halfway to
            // the baseline: with 4 points it uses entries 2 and 1. For an odd count it uses the
            // middle entry alone, halfway to the baseline.
            if (points.Count % 2 == 0)
            {
                System.Drawing.PointF upperMiddle = (System.Drawing.PointF)points[points.Count / 2];
                System.Drawing.PointF lowerMiddle = (System.Drawing.PointF)points[points.Count / 2 - 1];
                center.X = (upperMiddle.X + lowerMiddle.X) / 2f;
                center.Y = ((upperMiddle.Y + yValue) / 2f + (lowerMiddle.Y + yValue) / 2f) / 2f;
            }
            else
            {
                System.Drawing.PointF middle = (System.Drawing.PointF)points[points.Count / 2];
                center = new System.Drawing.PointF(middle.X, (middle.Y + yValue) / 2f);
            }
            ShapeNode3 firstPoint = series.knl().aqjd(0);
            // The single anchor depends on the first data point existing and not being a
            // placeholder, whichever point lies in the middle.
            if (firstPoint != null && !firstPoint.IsPlaceholder())
            {
                object[] anchor = new object[] { series.kpe(), 0, center, valueAxis };
                labelAnchors.Add(anchor);
            }
        }
        // Splits the series into runs of consecutive non-skipped entries. A skipped entry, or the
        // last entry, closes the run; the last entry joins the run first unless it is itself
        // skipped. A run with fewer than two points draws nothing, so an isolated point between
        // two gaps leaves no fill.
        System.Collections.ArrayList segment = new System.Collections.ArrayList();
        for (int k = 0; k < points.Count; k++)
        {
            System.Drawing.PointF location = (System.Drawing.PointF)points[k];
            int index = (int)seriesIndexes[k];
            if (ChartSeriesPainter.ContainsIndex(index, skippedIndexes) || k == points.Count - 1)
            {
                if (!ChartSeriesPainter.ContainsIndex(index, skippedIndexes) && k == points.Count - 1)
                {
                    segment.Add(location);
                }
                if (segment.Count > 1)
                {
                    // The polygon walks the run forward and returns along the baseline in reverse:
                    // a run A, B, C becomes A, B, C, C', B', A', where each primed point has the
                    // same x on yValue.
                    System.Drawing.PointF[] polygon = new System.Drawing.PointF[2 * segment.Count];
                    ExportHelper.ClearPoints(polygon);
                    for (int l = 0; l < segment.Count; l++)
                    {
                        System.Drawing.PointF segmentPoint = (System.Drawing.PointF)segment[l];
                        polygon[l] = segmentPoint;
                        polygon[polygon.Length - 1 - l] = new System.Drawing.PointF(segmentPoint.X, yValue);
                    }
                    System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                    graphicsPath.AddPolygon(polygon);
                    // The closed path goes to the BrushSet from kmz() and then to kmt().cbll,
                    // after which cbll also gets the vertical edge from the run's first point down
                    // to the baseline.
                    series.kmz().asub(graphicsPath);
                    series.kmt().cbll(graphicsPath);
                    System.Drawing.PointF start = polygon[0];
                    series.kmt().cbll(start.X, start.Y, start.X, yValue);
                }
                // A fresh list starts the next run; the skipped entry itself is not carried into
                // it.
                segment = new System.Collections.ArrayList();
            }
            else
            {
                segment.Add(location);
            }
        }
        // When area is set, zeroLine draws a vertical line from each interior entry to the
        // baseline; the first and last entries are left out, as are skipped points.
        if (area)
        {
            for (int m = 1; m < points.Count - 1; m++)
            {
                System.Drawing.PointF location = (System.Drawing.PointF)points[m];
                // This check uses the stored data index of list position m.
                if (!ChartSeriesPainter.ContainsIndex((int)seriesIndexes[m], skippedIndexes))
                {
                    zeroLine.cbll(location.X, location.Y, location.X, yValue);
                }
            }
        }
        // Hands back the state taken before clipping, so later drawing is not held to this clip.
        chart.lpn(graphicsState);
    }

    /// <summary>
    /// Linear search over boxed integers, so each call costs the length of the skipped list; an
    /// empty list returns false.
    /// </summary>
    private static bool ContainsIndex(int index, System.Collections.ArrayList skipIndexes)
    {
        for (int i = 0; i < skipIndexes.Count; i++)
        {
            if ((int)skipIndexes[i] == index)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Records geometry, gathers label anchors and draws the band for a stacked area series. points
    /// and seriesIndexes hold one sorted list per entry of seriesCollection, lowest first; the last
    /// entry is the series being drawn and the entry before it, if any, supplies the band's lower
    /// edge. Drawing runs between lpx() and lpn() with a clip set through lpo().
    /// </summary>
    private static void DrawStackedAreas(Canvas chart, System.Collections.IList seriesCollection, System.Collections.IList points, System.Collections.IList seriesIndexes, float yValue, bool area, ChartLineStyle zeroLine, System.Collections.ArrayList labelAnchors, ValueAxis valueAxis, System.Drawing.Rectangle insideGraphBounds)
    {
        // The loop starts at the last entry, so only the series being drawn gets bounds, links and
        // markers; the lower series contributes positions only.
        for (int i = points.Count - 1; i < points.Count; i++)
        {
            System.Collections.ArrayList seriesPoints = (System.Collections.ArrayList)points[i];
            System.Collections.ArrayList indexes = (System.Collections.ArrayList)seriesIndexes[i];
            Series currentSeries = (Series)seriesCollection[i];
            for (int j = 0; j < seriesPoints.Count; j++)
            {
                System.Drawing.PointF location = (System.Drawing.PointF)seriesPoints[j];
                ShapeNode3 point = currentSeries.knl().aqjd((int)indexes[j]);
                if (point != null)
                {
                    point.SetBounds(new System.Drawing.RectangleF(location.X, location.Y, 0f, 0f));
                    point.GetLinks().Add(new System.Drawing.PointF(location.X, location.Y));
                    point.GetMarkers().Add(new System.Drawing.PointF(location.X, yValue));
                }
            }
        }
        // Unlike DrawLineArea the clip is a float rectangle shifted down half a pixel, one pixel
        // taller than the plot bounds.
        System.Drawing.RectangleF clipRectangle = new System.Drawing.RectangleF((float)insideGraphBounds.X, insideGraphBounds.Y + 0.5f, (float)insideGraphBounds.Width, (float)(insideGraphBounds.Height + 1));
        System.Drawing.Drawing2D.GraphicsState graphicsState = chart.lpx();
        chart.lpo(clipRectangle);
        for (int k = points.Count - 1; k < points.Count; k++)
        {
            System.Collections.ArrayList seriesPoints = (System.Collections.ArrayList)points[k];
            System.Collections.ArrayList indexes = (System.Collections.ArrayList)seriesIndexes[k];
            Series currentSeries = (Series)seriesCollection[k];
            System.Collections.ArrayList previousPoints = null;
            // previousPoints is null when the drawn series is the bottom of the stack, and the
            // band then closes on the baseline.
            if (k > 0)
            {
                previousPoints = (System.Collections.ArrayList)points[k - 1];
            }
            // A series with fewer than two entries gets no band and no anchors, though the drop
            // lines below still run for every list.
            if (seriesPoints.Count >= 2)
            {
                System.Drawing.PointF start = (System.Drawing.PointF)seriesPoints[0];
                // The left edge of the band is a vertical line from the first point down to the
                // baseline, drawn before the fill.
                currentSeries.kmt().cbll(start.X, start.Y, start.X, yValue);
                System.Drawing.PointF[] polygon = new System.Drawing.PointF[2 * seriesPoints.Count];
                ExportHelper.ClearPoints(polygon);
                // The polygon runs along the top edge and comes back along the lower edge in
                // reverse: top points T0, T1, T2 over lower points P0, P1, P2 give T0, T1, T2, P2,
                // P1, P0. The lower list is read at the same positions, so it must have at least
                // as many entries.
                for (int l = 0; l < seriesPoints.Count; l++)
                {
                    System.Drawing.PointF location = (System.Drawing.PointF)seriesPoints[l];
                    polygon[l] = location;
                    if (previousPoints == null)
                    {
                        polygon[polygon.Length - 1 - l] = new System.Drawing.PointF(location.X, yValue);
                    }
                    else
                    {
                        polygon[polygon.Length - 1 - l] = (System.Drawing.PointF)previousPoints[l];
                    }
                }
                // Without kpy() each entry whose knm() slot is filled gets an anchor halfway
                // between its top point and the matching point on the lower edge. With kpy() one
                // anchor is placed at the middle of the band for data index 0, found as in
                // DrawLineArea but between the top and the lower edge.
                if (!currentSeries.kpy())
                {
                    for (int m = 0; m < seriesPoints.Count; m++)
                    {
                        if (currentSeries.knm()[m] != null)
                        {
                            System.Drawing.PointF location = (System.Drawing.PointF)seriesPoints[m];
                            object[] anchor = new object[] { currentSeries.kpe(), (int)indexes[m], new System.Drawing.PointF(location.X, (location.Y + polygon[polygon.Length - 1 - m].Y) / 2f), valueAxis };
                            labelAnchors.Add(anchor);
                        }
                    }
                }
                else
                {
                    System.Drawing.PointF center = System.Drawing.PointF.Empty;
                    if (seriesPoints.Count % 2 == 0)
                    {
                        System.Drawing.PointF upperMiddle = (System.Drawing.PointF)seriesPoints[seriesPoints.Count / 2];
                        System.Drawing.PointF lowerMiddle = (System.Drawing.PointF)seriesPoints[seriesPoints.Count / 2 - 1];
                        if (previousPoints == null)
                        {
                            center.X = (upperMiddle.X + lowerMiddle.X) / 2f;
                            center.Y = ((upperMiddle.Y + yValue) / 2f + (lowerMiddle.Y + yValue) / 2f) / 2f;
                        }
                        else
                        {
                            System.Drawing.PointF previousUpper = (System.Drawing.PointF)previousPoints[seriesPoints.Count / 2];
                            System.Drawing.PointF previousLower = (System.Drawing.PointF)previousPoints[seriesPoints.Count / 2 - 1];
                            center.X = (upperMiddle.X + lowerMiddle.X) / 2f;
                            center.Y = ((upperMiddle.Y + previousUpper.Y) / 2f + (lowerMiddle.Y + previousLower.Y) / 2f) / 2f;
                        }
                    }
                    else
                    {
                        System.Drawing.PointF middle = (System.Drawing.PointF)seriesPoints[seriesPoints.Count / 2];
                        if (previousPoints == null)
                        {
                            center = new System.Drawing.PointF(middle.X, (middle.Y + yValue) / 2f);
                        }
                        else
                        {
                            System.Drawing.PointF previousMiddle = (System.Drawing.PointF)previousPoints[seriesPoints.Count / 2];
                            center = new System.Drawing.PointF(middle.X, (middle.Y + previousMiddle.Y) / 2f);
                        }
                    }
                    if (currentSeries.knm()[0] != null)
                    {
                        object[] anchor = new object[] { currentSeries.kpe(), 0, center, valueAxis };
                        labelAnchors.Add(anchor);
                    }
                }
                // The band path goes to the series' kmz() brushes and then to kmt().cbll, after
                // the anchors are gathered.
                System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                graphicsPath.AddPolygon(polygon);
                currentSeries.kmz().asub(graphicsPath);
                currentSeries.kmt().cbll(graphicsPath);
            }
        }
        // Drop lines run from the interior entries of every list, including the lower series, all
        // the way to yValue rather than to the lower edge.
        if (area)
        {
            for (int n = 0; n < points.Count; n++)
            {
                System.Collections.ArrayList seriesPoints = (System.Collections.ArrayList)points[n];
                for (int o = 1; o < seriesPoints.Count - 1; o++)
                {
                    System.Drawing.PointF location = (System.Drawing.PointF)seriesPoints[o];
                    zeroLine.cbll(location.X, location.Y, location.X, yValue);
                }
            }
        }
        chart.lpn(graphicsState);
    }

    /// <summary>
    /// Lays out and draws every series of a column-style chart as one solid per series, with a
    /// bottom and a top set of corners per category from ArcRenderer.GetBoundingCorners. The
    /// Primary axes are used for every series. The visiting order of series and categories follows
    /// the quarter of 0 to 360 that chartArea.addg() falls in, so later solids are painted over
    /// earlier ones. Fewer than two points returns empty; a Date category axis goes to
    /// BuildDateColumnSegments; an addg() outside 0 to 360 draws nothing.
    /// </summary>
    internal static System.Collections.ArrayList BuildColumnSegments(Canvas chart, ChartArea chartArea, float baseline, double baseValue, int pointsNumber)
    {
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        if (pointsNumber < 2)
        {
            return labelAnchors;
        }
        SeriesCollection seriesCollection = chartArea.addj();
        ValueAxis valueAxis = chartArea.addo();
        ValueAxis categoryAxis = chartArea.adcl();
        if (categoryAxis.aaxh() == AxisKind3.Date)
        {
            return ChartSeriesPainter.BuildDateColumnSegments(chart, chartArea, baseline, baseValue);
        }
        // adct() and adcu() are read as percentages. barWidth is step * gap / (1 + overlap): with
        // acgj() 600 and 6 centred points the step is 100, and adct() 150 with adcu() 50 gives 100
        // * 1.5 / 1.5 = 100.
        float gapWidth = chartArea.adct() / 100f;
        float overlap = chartArea.adcu() / 100f;
        int divisions = 0;
        bool centered = categoryAxis.aaxb() || chartArea.addc();
        if (centered)
        {
            divisions = pointsNumber;
        }
        else
        {
            divisions = pointsNumber - 1;
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        // The step spreads the categories over acgj(); both branches below place each column at
        // acgh() plus position times step.
        float step = chartArea.addx().acgj() / divisions;
        float barWidth = step * gapWidth / (1f + overlap);
        System.Collections.ArrayList polygons = new System.Collections.ArrayList();
        System.Collections.IList seriesList = seriesCollection.aeyv();
        // For addg() in [0, 90) series are visited from last to first, for [180, 270) a second
        // reversal turns that back to first to last, and aaxo() on adds() reverses the order once
        // more. Example with 3 series at addg() 45: positions 2, 1, 0.
        if (chartArea.addg() >= 0 && chartArea.addg() < 90 || chartArea.addg() >= 180 && chartArea.addg() < 270)
        {
            for (int i = 0; i < seriesList.Count; i++)
            {
                int seriesPosition = seriesList.Count - 1 - i;
                if (chartArea.addg() >= 180 && chartArea.addg() < 270)
                {
                    seriesPosition = seriesList.Count - 1 - seriesPosition;
                }
                if (chartArea.adds().aaxo())
                {
                    seriesPosition = seriesList.Count - 1 - seriesPosition;
                }
                // currentIndex + 1 and the series count are passed to GetBoundingCorners together
                // with x and barWidth; currentIndex also goes into each anchor.
                Series currentSeries = (Series)seriesList[seriesPosition];
                int currentIndex = currentSeries.kpe();
                DataPointCollection dataPoints = currentSeries.knl();
                ShapeNode3 lastPoint = null;
                System.Collections.ArrayList pointList = new System.Collections.ArrayList();
                for (int j = 0; j < pointsNumber; j++)
                {
                    int position = j;
                    // In [180, 270) categories are also walked right to left: with 5 points,
                    // position runs 4, 3, 2, 1, 0, and x is computed from the reversed position.
                    if (chartArea.addg() >= 180 && chartArea.addg() < 270)
                    {
                        position = pointsNumber - 1 - position;
                    }
                    float x = step * position;
                    x = chartArea.addx().acgh() + x;
                    if (centered)
                    {
                        x = x + step / 2f;
                    }
                    // pointIndex picks the data point; when the category axis has aaxo() set it is
                    // mirrored, so the last data point is drawn at the first position.
                    int pointIndex = position;
                    if (categoryAxis.aaxo())
                    {
                        pointIndex = pointsNumber - 1 - position;
                    }
                    ShapeNode3 point = dataPoints.aqjd(pointIndex);
                    pointList.Add(point);
                    double value = 0d;
                    // Absent or read-only points count as 0, which still yields corners at
                    // baseline height, and they never become lastPoint, the point whose frame
                    // brushes DrawSeriesSolid uses.
                    if (point != null && !point.GetIsReadOnly())
                    {
                        value = point.GetOpacity();
                        lastPoint = point;
                    }
                    // height is the pixel extent from the baseline, signed by baseValue - value:
                    // baseValue 0, value 30, range 100 and acgl() 300 give -90. aaxo() on the
                    // value axis flips the sign.
                    float height = (float)((baseValue - value) / (valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl());
                    if (valueAxis.aaxo())
                    {
                        height = -height;
                    }
                    // Bottom and top corners are added as consecutive entries, so entry 2i is the
                    // bottom and 2i + 1 the top of position i; DrawSeriesSolid reads them in that
                    // pairing.
                    System.Drawing.PointF[] bottomCorners = ArcRenderer.GetBoundingCorners(chart, chartArea, baseline, 0f, x, barWidth, currentIndex + 1, seriesList.Count);
                    polygons.Add(bottomCorners);
                    System.Drawing.PointF[] topCorners = ArcRenderer.GetBoundingCorners(chart, chartArea, baseline, height, x, barWidth, currentIndex + 1, seriesList.Count);
                    polygons.Add(topCorners);
                    if (point != null && !point.GetIsReadOnly())
                    {
                        // With kpy() only data index 0 gets an anchor. Each anchor holds
                        // currentIndex, the data index and two points at mid-height, one at x and
                        // one barWidth further, both from ArcRenderer.GetAnglePoint.
                        if (!currentSeries.kpy() || pointIndex == 0)
                        {
                            System.Drawing.PointF labelStart = ArcRenderer.GetAnglePoint(chartArea, x, 0f, baseline + height / 2f);
                            System.Drawing.PointF labelEnd = ArcRenderer.GetAnglePoint(chartArea, x, barWidth, baseline + height / 2f);
                            object[] anchor = new object[] { currentIndex, pointIndex, labelStart, labelEnd };
                            labelAnchors.Add(anchor);
                        }
                    }
                }
                // The lists are drawn and then cleared, so each series starts with empty polygon
                // and point lists while reusing the same objects.
                ChartSeriesPainter.DrawSeriesSolid(chart, chartArea, currentSeries, lastPoint, polygons, pointList);
                pointList.Clear();
                polygons.Clear();
            }
        }
        else if (chartArea.addg() >= 90 && chartArea.addg() < 180 || chartArea.addg() >= 270 && chartArea.addg() < 360)
        {
            // For addg() in [90, 180) series go first to last; [270, 360) reverses that, and
            // aaxo() on adds() reverses it again.
            for (int i = 0; i < seriesList.Count; i++)
            {
                int seriesPosition = i;
                if (chartArea.addg() >= 270 && chartArea.addg() < 360)
                {
                    seriesPosition = seriesList.Count - 1 - seriesPosition;
                }
                if (chartArea.adds().aaxo())
                {
                    seriesPosition = seriesList.Count - 1 - seriesPosition;
                }
                Series currentSeries = (Series)seriesList[seriesPosition];
                int currentIndex = currentSeries.kpe();
                DataPointCollection dataPoints = currentSeries.knl();
                ShapeNode3 lastPoint = null;
                System.Collections.ArrayList pointList = new System.Collections.ArrayList();
                for (int k = 0; k < pointsNumber; k++)
                {
                    int position = k;
                    if (chartArea.addg() >= 270 && chartArea.addg() < 360)
                    {
                        position = pointsNumber - 1 - position;
                    }
                    float x = step * position;
                    x = chartArea.addx().acgh() + x;
                    if (centered)
                    {
                        x = x + step / 2f;
                    }
                    int pointIndex = position;
                    if (categoryAxis.aaxo())
                    {
                        pointIndex = pointsNumber - 1 - position;
                    }
                    ShapeNode3 point = dataPoints.aqjd(pointIndex);
                    pointList.Add(point);
                    // In this branch value is read from any non-null point before the read-only
                    // test, so a read-only point's value sets the height here, though it still
                    // does not become lastPoint.
                    double value = (point == null ? 0d : point.GetOpacity());
                    if (point != null && !point.GetIsReadOnly())
                    {
                        value = point.GetOpacity();
                        lastPoint = point;
                    }
                    float height = (float)((baseValue - value) / (valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl());
                    if (valueAxis.aaxo())
                    {
                        height = -height;
                    }
                    System.Drawing.PointF[] bottomCorners = ArcRenderer.GetBoundingCorners(chart, chartArea, baseline, 0f, x, barWidth, currentIndex + 1, seriesList.Count);
                    polygons.Add(bottomCorners);
                    System.Drawing.PointF[] topCorners = ArcRenderer.GetBoundingCorners(chart, chartArea, baseline, height, x, barWidth, currentIndex + 1, seriesList.Count);
                    polygons.Add(topCorners);
                    if (point != null && !point.GetIsReadOnly())
                    {
                        if (!currentSeries.kpy() || pointIndex == 0)
                        {
                            System.Drawing.PointF labelStart = ArcRenderer.GetAnglePoint(chartArea, x, 0f, baseline + height / 2f);
                            System.Drawing.PointF labelEnd = ArcRenderer.GetAnglePoint(chartArea, x, barWidth, baseline + height / 2f);
                            object[] anchor = new object[] { currentIndex, pointIndex, labelStart, labelEnd };
                            labelAnchors.Add(anchor);
                        }
                    }
                }
                ChartSeriesPainter.DrawSeriesSolid(chart, chartArea, currentSeries, lastPoint, polygons, pointList);
                pointList.Clear();
                polygons.Clear();
            }
        }
        return labelAnchors;
    }

    /// <summary>
    /// Date-axis version of BuildColumnSegments: the same series order and corner pairing, but
    /// categories come from efc.aruw over aeyn() and each x is the category's date unit offset from
    /// the axis minimum. The loop runs over the category count; there is no two-point guard.
    /// </summary>
    private static System.Collections.ArrayList BuildDateColumnSegments(Canvas chart, ChartArea chartArea, float baseline, double baseValue)
    {
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        SeriesCollection seriesCollection = chartArea.addj();
        ValueAxis valueAxis = chartArea.addo();
        ValueAxis categoryAxis = chartArea.adcl();
        float gapWidth = chartArea.adct() / 100f;
        float overlap = chartArea.adcu() / 100f;
        DateUnit unit = categoryAxis.aaxg();
        int minimum = (int)categoryAxis.aaya();
        int maximum = (int)categoryAxis.aaxw();
        int divisions = 0;
        bool centered = categoryAxis.aaxb() || chartArea.addc();
        if (centered)
        {
            // divisions counts date units between the axis limits, plus one when points are
            // centred, as in the line builders.
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded()) + 1;
        }
        else
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded());
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        float step = chartArea.addx().acgj() / divisions;
        float barWidth = step * gapWidth / (1f + overlap);
        System.Collections.ArrayList polygons = new System.Collections.ArrayList();
        System.Collections.IList seriesList = seriesCollection.aeyv();
        // Categories come from aeyn() here, matching the Primary axes this builder uses.
        IntList categories = efc.aruw(chartArea.addj().aeyn(), chartArea.aded());
        int count = categories.GetCount();
        if (chartArea.addg() >= 0 && chartArea.addg() < 90 || chartArea.addg() >= 180 && chartArea.addg() < 270)
        {
            for (int i = 0; i < seriesList.Count; i++)
            {
                int seriesPosition = seriesList.Count - 1 - i;
                if (chartArea.addg() >= 180 && chartArea.addg() < 270)
                {
                    seriesPosition = seriesList.Count - 1 - seriesPosition;
                }
                if (chartArea.adds().aaxo())
                {
                    seriesPosition = seriesList.Count - 1 - seriesPosition;
                }
                Series currentSeries = (Series)seriesList[seriesPosition];
                int currentIndex = currentSeries.kpe();
                DataPointCollection dataPoints = currentSeries.knl();
                ShapeNode3 lastPoint = null;
                System.Collections.ArrayList pointList = new System.Collections.ArrayList();
                for (int j = 0; j < count; j++)
                {
                    int position = j;
                    if (chartArea.addg() >= 180 && chartArea.addg() < 270)
                    {
                        // The reversed position picks both the category read and the data point,
                        // keeping x and value paired.
                        position = count - 1 - position;
                    }
                    int category = categories[position];
                    category = AxisGridPainter.StartOf(unit, category, chartArea.aded());
                    int unitOffset = AxisGridPainter.DiffUnits(unit, category, (int)categoryAxis.aaya(), chartArea.aded());
                    float offset = (float)(step * unitOffset);
                    float x = chartArea.addx().acgh() + offset;
                    if (centered)
                    {
                        x = x + step / 2f;
                    }
                    int pointIndex = position;
                    if (categoryAxis.aaxo())
                    {
                        pointIndex = count - 1 - position;
                    }
                    ShapeNode3 point = dataPoints.aqjd(pointIndex);
                    pointList.Add(point);
                    double value = 0d;
                    if (point != null && !point.GetIsReadOnly())
                    {
                        value = point.GetOpacity();
                        lastPoint = point;
                    }
                    float height = (float)((baseValue - value) / (valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl());
                    if (valueAxis.aaxo())
                    {
                        height = -height;
                    }
                    System.Drawing.PointF[] bottomCorners = ArcRenderer.GetBoundingCorners(chart, chartArea, baseline, 0f, x, barWidth, currentIndex + 1, seriesList.Count);
                    polygons.Add(bottomCorners);
                    System.Drawing.PointF[] topCorners = ArcRenderer.GetBoundingCorners(chart, chartArea, baseline, height, x, barWidth, currentIndex + 1, seriesList.Count);
                    polygons.Add(topCorners);
                    if (point != null && !point.GetIsReadOnly())
                    {
                        if (!currentSeries.kpy() || pointIndex == 0)
                        {
                            System.Drawing.PointF labelStart = ArcRenderer.GetAnglePoint(chartArea, x, 0f, baseline + height / 2f);
                            System.Drawing.PointF labelEnd = ArcRenderer.GetAnglePoint(chartArea, x, barWidth, baseline + height / 2f);
                            object[] anchor = new object[] { currentIndex, pointIndex, labelStart, labelEnd };
                            labelAnchors.Add(anchor);
                        }
                    }
                }
                ChartSeriesPainter.DrawSeriesSolid(chart, chartArea, currentSeries, lastPoint, polygons, pointList);
                pointList.Clear();
                polygons.Clear();
            }
        }
        else if (chartArea.addg() >= 90 && chartArea.addg() < 180 || chartArea.addg() >= 270 && chartArea.addg() < 360)
        {
            for (int i = 0; i < seriesList.Count; i++)
            {
                int seriesPosition = i;
                if (chartArea.addg() >= 270 && chartArea.addg() < 360)
                {
                    seriesPosition = seriesList.Count - 1 - seriesPosition;
                }
                if (chartArea.adds().aaxo())
                {
                    seriesPosition = seriesList.Count - 1 - seriesPosition;
                }
                Series currentSeries = (Series)seriesList[seriesPosition];
                int currentIndex = currentSeries.kpe();
                DataPointCollection dataPoints = currentSeries.knl();
                ShapeNode3 lastPoint = null;
                System.Collections.ArrayList pointList = new System.Collections.ArrayList();
                for (int k = 0; k < count; k++)
                {
                    int position = k;
                    if (chartArea.addg() >= 270 && chartArea.addg() < 360)
                    {
                        position = count - 1 - position;
                    }
                    int category = categories[position];
                    category = AxisGridPainter.StartOf(unit, category, chartArea.aded());
                    int unitOffset = AxisGridPainter.DiffUnits(unit, category, (int)categoryAxis.aaya(), chartArea.aded());
                    float offset = (float)(step * unitOffset);
                    float x = chartArea.addx().acgh() + offset;
                    if (centered)
                    {
                        x = x + step / 2f;
                    }
                    int pointIndex = position;
                    if (categoryAxis.aaxo())
                    {
                        pointIndex = count - 1 - position;
                    }
                    ShapeNode3 point = dataPoints.aqjd(pointIndex);
                    pointList.Add(point);
                    double value = (point == null ? 0d : point.GetOpacity());
                    if (point != null && !point.GetIsReadOnly())
                    {
                        value = point.GetOpacity();
                        lastPoint = point;
                    }
                    float height = (float)((baseValue - value) / (valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl());
                    if (valueAxis.aaxo())
                    {
                        height = -height;
                    }
                    System.Drawing.PointF[] bottomCorners = ArcRenderer.GetBoundingCorners(chart, chartArea, baseline, 0f, x, barWidth, currentIndex + 1, seriesList.Count);
                    polygons.Add(bottomCorners);
                    System.Drawing.PointF[] topCorners = ArcRenderer.GetBoundingCorners(chart, chartArea, baseline, height, x, barWidth, currentIndex + 1, seriesList.Count);
                    polygons.Add(topCorners);
                    if (point != null && !point.GetIsReadOnly())
                    {
                        if (!currentSeries.kpy() || pointIndex == 0)
                        {
                            System.Drawing.PointF labelStart = ArcRenderer.GetAnglePoint(chartArea, x, 0f, baseline + height / 2f);
                            System.Drawing.PointF labelEnd = ArcRenderer.GetAnglePoint(chartArea, x, barWidth, baseline + height / 2f);
                            object[] anchor = new object[] { currentIndex, pointIndex, labelStart, labelEnd };
                            labelAnchors.Add(anchor);
                        }
                    }
                }
                ChartSeriesPainter.DrawSeriesSolid(chart, chartArea, currentSeries, lastPoint, polygons, pointList);
                pointList.Clear();
                polygons.Clear();
            }
        }
        return labelAnchors;
    }

    /// <summary>
    /// Lays out every series of the chart stacked on one another as solids and draws them through
    /// DrawStackedSolids; with percent set each stack is scaled to its share of the absolute sum at
    /// that category. Row 0 of rows holds the edges at zeroY and row s + 1 the top edges of series
    /// s, so each series' solid sits between consecutive rows. Fewer than two points returns empty;
    /// a Date category axis goes to BuildStackedAreaSegments.
    /// </summary>
    internal static System.Collections.ArrayList BuildClusteredSegments(Canvas chart, ChartArea chartArea, float baseline, double baseValue, int pointsNumber, bool percent)
    {
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        if (pointsNumber < 2)
        {
            return labelAnchors;
        }
        SeriesCollection seriesCollection = chartArea.addj();
        ValueAxis valueAxis = chartArea.addo();
        ValueAxis categoryAxis = chartArea.adcl();
        if (categoryAxis.aaxh() == AxisKind3.Date)
        {
            return ChartSeriesPainter.BuildStackedAreaSegments(chart, chartArea, baseline, baseValue, percent);
        }
        float gapWidth = chartArea.adct() / 100f;
        float overlap = chartArea.adcu() / 100f;
        // zeroY is the row of value 0 in addx() coordinates: acgi() - acgl() plus max / (max -
        // min) * acgl(). Example: acgi() 400, acgl() 300 and axis -50 to 100 give 100 + 100 / 150
        // * 300 = 300. With aaxo() the same distance is measured back from acgi().
        float zeroY = 0f;
        if (!valueAxis.aaxo())
        {
            zeroY = (float)(chartArea.addx().acgi() - chartArea.addx().acgl()) + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
        }
        else
        {
            zeroY = (float)chartArea.addx().acgi() - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
        }
        int divisions = 0;
        bool centered = categoryAxis.aaxb() || chartArea.addc();
        if (centered)
        {
            divisions = pointsNumber;
        }
        else
        {
            divisions = pointsNumber - 1;
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        float step = chartArea.addx().acgj() / divisions;
        float barWidth = step * gapWidth / (1f + overlap);
        System.Collections.ArrayList rows = new System.Collections.ArrayList();
        System.Collections.ArrayList baseEdges = new System.Collections.ArrayList();
        // Base edges: one pair of corner points per category at zeroY, from GetEdgePoints.
        for (int i = 0; i < pointsNumber; i++)
        {
            float x = chartArea.addx().acgh() + step * i;
            if (centered)
            {
                x = x + step / 2f;
            }
            System.Drawing.PointF[] edge = ChartSeriesPainter.GetEdgePoints(chartArea, x, barWidth, zeroY, chart);
            baseEdges.Add(edge);
        }
        rows.Add(baseEdges);
        System.Collections.IList seriesList = seriesCollection.aeyv();
        // One frame point and one point list per series, both indexed by the series' position in
        // seriesList.
        ShapeNode3[] lastPoints = new ShapeNode3[seriesList.Count];
        System.Collections.ArrayList[] pointLists = new System.Collections.ArrayList[seriesList.Count];
        System.Collections.ArrayList previousEdges = null;
        for (int s = 0; s < seriesList.Count; s++)
        {
            Series currentSeries = (Series)seriesList[s];
            int currentIndex = currentSeries.kpe();
            // Stack position equals the series' position in seriesList, so series 0 sits on the
            // base row and each later series on the totals of all before it.
            int stackIndex = s;
            DataPointCollection dataPoints = currentSeries.knl();
            System.Collections.ArrayList edges = new System.Collections.ArrayList();
            if (s == 0)
            {
                previousEdges = baseEdges;
            }
            System.Collections.ArrayList pointList = new System.Collections.ArrayList();
            for (int j = 0; j < pointsNumber; j++)
            {
                int position = j;
                float x = step * position;
                x = chartArea.addx().acgh() + x;
                if (centered)
                {
                    x = x + step / 2f;
                }
                int pointIndex = position;
                if (categoryAxis.aaxo())
                {
                    pointIndex = pointsNumber - 1 - position;
                }
                ShapeNode3 point = dataPoints.aqjd(pointIndex);
                pointList.Add(point);
                // A null point leaves total at 0, putting its edge on zeroY, and still adds a null
                // entry to pointList.
                double total = 0d;
                double absoluteSum = 0d;
                if (point != null)
                {
                    lastPoints[s] = point;
                    total = point.GetOpacity();
                    // total stacks the values of every earlier series at the same data index; the
                    // absolute sum below spans every series whether or not this point exists.
                    for (int k = 0; k < stackIndex; k++)
                    {
                        ShapeNode3 lowerPoint = ((Series)seriesList[k]).knl().aqjd(pointIndex);
                        if (lowerPoint != null)
                        {
                            double lowerValue = lowerPoint.GetOpacity();
                            total = total + lowerValue;
                        }
                    }
                }
                for (int m = 0; m < seriesList.Count; m++)
                {
                    ShapeNode3 stackedPoint = ((Series)seriesList[m]).knl().aqjd(pointIndex);
                    if (stackedPoint != null)
                    {
                        double stackedValue = stackedPoint.GetOpacity();
                        absoluteSum = absoluteSum + System.Math.Abs(stackedValue);
                    }
                }
                // middle is the centre of this series' own segment: with 20 below and its own
                // value 10, total is 30 and middle 25. Labels are placed at its height.
                double middle = total - (point == null ? 0d : point.GetOpacity()) / 2d;
                float topOffset;
                float middleOffset;
                if (!percent)
                {
                    topOffset = (float)System.Math.Abs(total) / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
                    middleOffset = (float)System.Math.Abs(middle) / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
                }
                else
                {
                    // With percent set and every value at the index 0 or absent, the previous
                    // row's edge is reused and no label is made, which keeps every row at one edge
                    // per category.
                    if (absoluteSum == 0d)
                    {
                        edges.Add(previousEdges[position]);
                        continue;
                    }
                    // Share of the whole: total 40 with absoluteSum 100 becomes 0.4 before
                    // division by the axis range and scaling by acgl().
                    topOffset = (float)System.Math.Abs(total) / (float)absoluteSum / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
                    middleOffset = (float)System.Math.Abs(middle) / (float)absoluteSum / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
                }
                float top;
                float middleY;
                // The side of zeroY follows the sign of total and flips with aaxo(), as in the
                // stacked line builders; middleY takes the same side as the top.
                if (!valueAxis.aaxo())
                {
                    if (total <= 0d)
                    {
                        top = zeroY + topOffset;
                        middleY = zeroY + middleOffset;
                    }
                    else
                    {
                        top = zeroY - topOffset;
                        middleY = zeroY - middleOffset;
                    }
                }
                else if (total <= 0d)
                {
                    top = zeroY - topOffset;
                    middleY = zeroY - middleOffset;
                }
                else
                {
                    top = zeroY + topOffset;
                    middleY = zeroY + middleOffset;
                }
                System.Drawing.PointF[] edge = ChartSeriesPainter.GetEdgePoints(chartArea, x, barWidth, top, chart);
                edges.Add(edge);
                if (point != null && !point.GetIsReadOnly())
                {
                    // With kpy() only the last position gets an anchor, whereas the column
                    // builders pick data index 0.
                    if (!currentSeries.kpy() || j == pointsNumber - 1)
                    {
                        System.Drawing.PointF labelStart = ArcRenderer.GetAnglePoint(chartArea, x, 0f, middleY);
                        System.Drawing.PointF labelEnd = ArcRenderer.GetAnglePoint(chartArea, x, barWidth, middleY);
                        object[] anchor = new object[] { currentIndex, pointIndex, labelStart, labelEnd };
                        labelAnchors.Add(anchor);
                    }
                }
            }
            rows.Add(edges);
            pointLists[s] = pointList;
            previousEdges = edges;
        }
        // lastPoints holds, per series, the last non-null point seen, or null; pointLists and rows
        // line up by series.
        ChartSeriesPainter.DrawStackedSolids(chart, chartArea, seriesList, lastPoints, rows, pointLists);
        return labelAnchors;
    }

    /// <summary>
    /// Date-axis version of BuildClusteredSegments: x comes from date unit offsets over the
    /// categories from aeyn(), the loop runs over the category count, and read-only points are left
    /// out of both the stack total and the absolute sum.
    /// </summary>
    internal static System.Collections.ArrayList BuildStackedAreaSegments(Canvas chart, ChartArea chartArea, float baseline, double baseValue, bool percent)
    {
        System.Collections.ArrayList labelAnchors = new System.Collections.ArrayList();
        SeriesCollection seriesCollection = chartArea.addj();
        ValueAxis valueAxis = chartArea.addo();
        ValueAxis categoryAxis = chartArea.adcl();
        float gapWidth = chartArea.adct() / 100f;
        float overlap = chartArea.adcu() / 100f;
        float zeroY = 0f;
        if (!valueAxis.aaxo())
        {
            zeroY = (float)(chartArea.addx().acgi() - chartArea.addx().acgl()) + (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
        }
        else
        {
            zeroY = (float)chartArea.addx().acgi() - (float)valueAxis.aaxw() / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
        }
        DateUnit unit = categoryAxis.aaxg();
        int minimum = (int)categoryAxis.aaya();
        int maximum = (int)categoryAxis.aaxw();
        int divisions = 0;
        bool centered = categoryAxis.aaxb() || chartArea.addc();
        if (centered)
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded()) + 1;
        }
        else
        {
            divisions = AxisGridPainter.DiffUnits(unit, maximum, minimum, chartArea.aded());
            if (divisions == 0)
            {
                divisions = 1;
            }
        }
        float step = chartArea.addx().acgj() / divisions;
        float barWidth = step * gapWidth / (1f + overlap);
        // Categories come from aeyn(), matching the Primary axes this builder uses.
        IntList categories = efc.aruw(chartArea.addj().aeyn(), chartArea.aded());
        int count = categories.GetCount();
        System.Collections.ArrayList rows = new System.Collections.ArrayList();
        System.Collections.ArrayList baseEdges = new System.Collections.ArrayList();
        for (int i = 0; i < count; i++)
        {
            int category = categories[i];
            category = AxisGridPainter.StartOf(unit, category, chartArea.aded());
            int unitOffset = AxisGridPainter.DiffUnits(unit, category, (int)categoryAxis.aaya(), chartArea.aded());
            float offset = (float)(step * unitOffset);
            float x = chartArea.addx().acgh() + offset;
            if (centered)
            {
                x = x + step / 2f;
            }
            System.Drawing.PointF[] edge = ChartSeriesPainter.GetEdgePoints(chartArea, x, barWidth, zeroY, chart);
            baseEdges.Add(edge);
        }
        rows.Add(baseEdges);
        System.Collections.IList seriesList = seriesCollection.aeyv();
        ShapeNode3[] lastPoints = new ShapeNode3[seriesList.Count];
        System.Collections.ArrayList[] pointLists = new System.Collections.ArrayList[seriesList.Count];
        System.Collections.ArrayList previousEdges = null;
        for (int s = 0; s < seriesList.Count; s++)
        {
            Series currentSeries = (Series)seriesList[s];
            int currentIndex = currentSeries.kpe();
            int stackIndex = s;
            DataPointCollection dataPoints = currentSeries.knl();
            System.Collections.ArrayList edges = new System.Collections.ArrayList();
            if (s == 0)
            {
                previousEdges = baseEdges;
            }
            System.Collections.ArrayList pointList = new System.Collections.ArrayList();
            for (int j = 0; j < count; j++)
            {
                int position = j;
                int category = categories[position];
                category = AxisGridPainter.StartOf(unit, category, chartArea.aded());
                int unitOffset = AxisGridPainter.DiffUnits(unit, category, (int)categoryAxis.aaya(), chartArea.aded());
                float offset = (float)(step * unitOffset);
                float x = chartArea.addx().acgh() + offset;
                if (centered)
                {
                    x = x + step / 2f;
                }
                int pointIndex = position;
                if (categoryAxis.aaxo())
                {
                    pointIndex = count - 1 - position;
                }
                ShapeNode3 point = dataPoints.aqjd(pointIndex);
                pointList.Add(point);
                double total = 0d;
                double absoluteSum = 0d;
                // A read-only point is treated like an absent one: total stays 0 and lastPoints is
                // not updated.
                if (point != null && !point.GetIsReadOnly())
                {
                    lastPoints[s] = point;
                    total = point.GetOpacity();
                    for (int k = 0; k < stackIndex; k++)
                    {
                        ShapeNode3 lowerPoint = ((Series)seriesList[k]).knl().aqjd(pointIndex);
                        if (lowerPoint != null)
                        {
                            double lowerValue = lowerPoint.GetOpacity();
                            total = total + lowerValue;
                        }
                    }
                }
                for (int m = 0; m < seriesList.Count; m++)
                {
                    ShapeNode3 stackedPoint = ((Series)seriesList[m]).knl().aqjd(pointIndex);
                    if (stackedPoint != null && !stackedPoint.GetIsReadOnly())
                    {
                        double stackedValue = stackedPoint.GetOpacity();
                        absoluteSum = absoluteSum + System.Math.Abs(stackedValue);
                    }
                }
                double middle = total - (point == null ? 0d : point.GetOpacity()) / 2d;
                float topOffset;
                float middleOffset;
                if (!percent)
                {
                    topOffset = (float)(System.Math.Abs(total) / (valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl());
                    middleOffset = (float)System.Math.Abs(middle) / (float)(valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl();
                }
                else
                {
                    if (absoluteSum == 0d)
                    {
                        edges.Add(previousEdges[position]);
                        continue;
                    }
                    topOffset = (float)(System.Math.Abs(total) / absoluteSum / (valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl());
                    // In this percent branch, middleOffset is computed from the middle, scaled like
                    // topOffset.
                    middleOffset = (float)(System.Math.Abs(middle) / absoluteSum / (valueAxis.aaxw() - valueAxis.aaya()) * chartArea.addx().acgl());
                }
                float top;
                float middleY;
                if (!valueAxis.aaxo())
                {
                    if (total <= 0d)
                    {
                        top = zeroY + topOffset;
                        middleY = zeroY + middleOffset;
                    }
                    else
                    {
                        top = zeroY - topOffset;
                        middleY = zeroY - middleOffset;
                    }
                }
                else if (total <= 0d)
                {
                    top = zeroY - topOffset;
                    middleY = zeroY - middleOffset;
                }
                else
                {
                    top = zeroY + topOffset;
                    middleY = zeroY + middleOffset;
                }
                System.Drawing.PointF[] edge = ChartSeriesPainter.GetEdgePoints(chartArea, x, barWidth, top, chart);
                edges.Add(edge);
                if (point != null && !point.GetIsReadOnly())
                {
                    if (!currentSeries.kpy() || j == count - 1)
                    {
                        // Both anchor points are taken at offset 0, so the start and end of each
                        // anchor here coincide.
                        System.Drawing.PointF labelStart = ArcRenderer.GetAnglePoint(chartArea, x, 0f, middleY);
                        System.Drawing.PointF labelEnd = ArcRenderer.GetAnglePoint(chartArea, x, 0f, middleY);
                        object[] anchor = new object[] { currentIndex, pointIndex, labelStart, labelEnd };
                        labelAnchors.Add(anchor);
                    }
                }
            }
            previousEdges = edges;
            rows.Add(edges);
            pointLists[s] = pointList;
        }
        ChartSeriesPainter.DrawStackedSolids(chart, chartArea, seriesList, lastPoints, rows, pointLists);
        return labelAnchors;
    }

    /// <summary>
    /// Records corner geometry on each point and draws one series' column solid. polygonsPoints
    /// holds a bottom and a top corner array per category in that order, and polygonsIndexes holds
    /// the matching data points, null where absent. Neighbouring categories are joined into
    /// eight-corner faces drawn by DrawSegment with seriesPoint's frame brushes, and the series
    /// ends with one side polygon from DrawSideFace.
    /// </summary>
    private static void DrawSeriesSolid(Canvas chart, ChartArea chartArea, Series series, ShapeNode3 seriesPoint, System.Collections.IList polygonsPoints, System.Collections.ArrayList polygonsIndexes)
    {
        for (int i = 0; i < polygonsIndexes.Count; i++)
        {
            ShapeNode3 point = (ShapeNode3)polygonsIndexes[i];
            if (point != null)
            {
                System.Drawing.PointF[] topCorners = (System.Drawing.PointF[])polygonsPoints[i * 2 + 1];
                System.Drawing.PointF[] bottomCorners = (System.Drawing.PointF[])polygonsPoints[i * 2];
                // Each top corner becomes a link and the bottom corner at the same index a marker.
                for (int k = 0; k < topCorners.Length; k++)
                {
                    point.GetLinks().Add(topCorners[k]);
                    point.GetMarkers().Add(bottomCorners[k]);
                }
            }
        }
        // Fewer than four entries means fewer than two categories, so no face can join neighbours;
        // without a seriesPoint there is no frame to draw with.
        if (polygonsPoints.Count < 4 || seriesPoint == null)
        {
            return;
        }
        // count is the number of categories; each pair of entries fills one slot in the four
        // corner lines.
        int count = polygonsPoints.Count / 2;
        System.Drawing.PointF[] bottomNear = new System.Drawing.PointF[count];
        System.Drawing.PointF[] bottomFar = new System.Drawing.PointF[count];
        System.Drawing.PointF[] topNear = new System.Drawing.PointF[count];
        System.Drawing.PointF[] topFar = new System.Drawing.PointF[count];
        ExportHelper.ClearPoints(bottomNear);
        ExportHelper.ClearPoints(bottomFar);
        ExportHelper.ClearPoints(topNear);
        ExportHelper.ClearPoints(topFar);
        // Corner 0 of each array is gathered as the near line and corner 1 as the far line, for
        // the bottom and the top, one entry per category.
        for (int l = 0; l < polygonsPoints.Count; l = l + 2)
        {
            System.Drawing.PointF[] bottomCorners = (System.Drawing.PointF[])polygonsPoints[l];
            System.Drawing.PointF[] topCorners = (System.Drawing.PointF[])polygonsPoints[l + 1];
            bottomNear[l / 2] = bottomCorners[0];
            bottomFar[l / 2] = bottomCorners[1];
            topNear[l / 2] = topCorners[0];
            topFar[l / 2] = topCorners[1];
        }
        for (int m = 1; m < count; m++)
        {
            System.Drawing.PointF[] face = new System.Drawing.PointF[8];
            ExportHelper.ClearPoints(face);
            System.Drawing.PointF nearCrossing;
            System.Drawing.PointF farCrossing;
            // If the near bottom and top lines cross strictly between two categories, the face is
            // split at the crossing into two faces drawn separately, so each half is ordered on
            // its own. If only the near lines cross, nothing is drawn for that pair.
            if (ChartSeriesPainter.TryIntersect(bottomNear[m - 1], bottomNear[m], topNear[m - 1], topNear[m], out nearCrossing))
            {
                if (ChartSeriesPainter.TryIntersect(bottomFar[m - 1], bottomFar[m], topFar[m - 1], topFar[m], out farCrossing))
                {
                    face[0] = bottomNear[m - 1];
                    face[1] = nearCrossing;
                    face[2] = farCrossing;
                    face[3] = bottomFar[m - 1];
                    face[4] = topNear[m - 1];
                    face[5] = nearCrossing;
                    face[6] = farCrossing;
                    face[7] = topFar[m - 1];
                    ChartSeriesPainter.DrawSegment(chart, chartArea, seriesPoint, face);
                    face[0] = nearCrossing;
                    face[1] = bottomNear[m];
                    face[2] = bottomFar[m];
                    face[3] = farCrossing;
                    face[4] = nearCrossing;
                    face[5] = topNear[m];
                    face[6] = topFar[m];
                    face[7] = farCrossing;
                    ChartSeriesPainter.DrawSegment(chart, chartArea, seriesPoint, face);
                }
            }
            else
            {
                // face holds the bottom quad in 0 to 3 and the top quad in 4 to 7, each ordered
                // near start, near end, far end, far start.
                face[0] = bottomNear[m - 1];
                face[1] = bottomNear[m];
                face[2] = bottomFar[m];
                face[3] = bottomFar[m - 1];
                face[4] = topNear[m - 1];
                face[5] = topNear[m];
                face[6] = topFar[m];
                face[7] = topFar[m - 1];
                ChartSeriesPainter.DrawSegment(chart, chartArea, seriesPoint, face);
            }
        }
        ChartSeriesPainter.DrawSideFace(chart, chartArea, seriesPoint, bottomNear, bottomFar, topNear, topFar);
    }

    /// <summary>
    /// Intersects two segments by slope and intercept. Returns false when either segment is
    /// vertical or the slopes are equal, and true only when the crossing X lies strictly inside
    /// both segments, with both running the same way along X. Example: (0,0)-(10,10) and
    /// (0,10)-(10,0) have slopes 1 and -1 and intercepts 0 and 10, so X = 10 / 2 = 5 and Y = 5. A
    /// crossing exactly at an end returns false.
    /// </summary>
    private static bool TryIntersect(System.Drawing.PointF firstStart, System.Drawing.PointF firstEnd, System.Drawing.PointF secondStart, System.Drawing.PointF secondEnd, out System.Drawing.PointF intersection)
    {
        // intersection stays (0, 0) on the vertical and parallel returns; after the range test it
        // holds the computed crossing whichever way the test goes.
        intersection = new System.Drawing.PointF(0f, 0f);
        if (firstStart.X != firstEnd.X && secondStart.X != secondEnd.X)
        {
            float firstSlope = (firstStart.Y - firstEnd.Y) / (firstStart.X - firstEnd.X);
            float firstIntercept = firstStart.Y - firstSlope * firstStart.X;
            float secondSlope = (secondStart.Y - secondEnd.Y) / (secondStart.X - secondEnd.X);
            float secondIntercept = secondStart.Y - secondSlope * secondStart.X;
            if (firstSlope == secondSlope)
            {
                return false;
            }
            intersection.X = (secondIntercept - firstIntercept) / (firstSlope - secondSlope);
            intersection.Y = firstSlope * intersection.X + firstIntercept;
            if (firstStart.X < intersection.X && firstEnd.X > intersection.X && secondStart.X < intersection.X && secondEnd.X > intersection.X || firstStart.X > intersection.X && firstEnd.X < intersection.X && secondStart.X > intersection.X && secondEnd.X < intersection.X)
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Draws the bottom and top quads of one face through the point's frame brushes at factor
    /// 0.6666667, then the end quad at 0.5.
    /// </summary>
    private static void DrawSegment(Canvas chart, ChartArea chartArea, ShapeNode3 point, System.Drawing.PointF[] face)
    {
        BrushSet brushes = point.GetFrame();
        // In System.Drawing coordinates a larger Y sum means lower on screen. With adcw() above 0
        // the lower quad is drawn first and the upper one over it; otherwise the upper quad is
        // drawn first.
        bool frontIsLower = face[0].Y + face[1].Y + face[2].Y + face[3].Y > face[4].Y + face[5].Y + face[6].Y + face[7].Y;
        if (chartArea.adcw() > 0)
        {
            if (frontIsLower)
            {
                System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                graphicsPath.AddPolygon(new System.Drawing.PointF[] { face[0], face[1], face[2], face[3] });
                brushes.asub(graphicsPath, 0.6666667f);
                point.GetTextFrame().cbll(graphicsPath);
                System.Drawing.Drawing2D.GraphicsPath graphicsPath1 = new System.Drawing.Drawing2D.GraphicsPath();
                graphicsPath1.AddPolygon(new System.Drawing.PointF[] { face[4], face[5], face[6], face[7] });
                brushes.asub(graphicsPath1, 0.6666667f);
                point.GetTextFrame().cbll(graphicsPath1);
            }
            else
            {
                System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
                graphicsPath2.AddPolygon(new System.Drawing.PointF[] { face[4], face[5], face[6], face[7] });
                brushes.asub(graphicsPath2, 0.6666667f);
                point.GetTextFrame().cbll(graphicsPath2);
                System.Drawing.Drawing2D.GraphicsPath graphicsPath3 = new System.Drawing.Drawing2D.GraphicsPath();
                graphicsPath3.AddPolygon(new System.Drawing.PointF[] { face[0], face[1], face[2], face[3] });
                brushes.asub(graphicsPath3, 0.6666667f);
                point.GetTextFrame().cbll(graphicsPath3);
            }
        }
        else if (!frontIsLower)
        {
            System.Drawing.Drawing2D.GraphicsPath graphicsPath4 = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath4.AddPolygon(new System.Drawing.PointF[] { face[0], face[1], face[2], face[3] });
            brushes.asub(graphicsPath4, 0.6666667f);
            point.GetTextFrame().cbll(graphicsPath4);
            System.Drawing.Drawing2D.GraphicsPath graphicsPath5 = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath5.AddPolygon(new System.Drawing.PointF[] { face[4], face[5], face[6], face[7] });
            brushes.asub(graphicsPath5, 0.6666667f);
            point.GetTextFrame().cbll(graphicsPath5);
        }
        else
        {
            System.Drawing.Drawing2D.GraphicsPath graphicsPath6 = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath6.AddPolygon(new System.Drawing.PointF[] { face[4], face[5], face[6], face[7] });
            brushes.asub(graphicsPath6, 0.6666667f);
            point.GetTextFrame().cbll(graphicsPath6);
            System.Drawing.Drawing2D.GraphicsPath graphicsPath7 = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath7.AddPolygon(new System.Drawing.PointF[] { face[0], face[1], face[2], face[3] });
            brushes.asub(graphicsPath7, 0.6666667f);
            point.GetTextFrame().cbll(graphicsPath7);
        }
        // The condition holds for every addg() not above 360, so for those values the quad joining
        // corners 1, 2, 6 and 5, the face's end at the later category, is drawn.
        if (chartArea.addg() <= 90 || chartArea.addg() == 360 || (chartArea.addg() > 90 && chartArea.addg() <= 180 || (chartArea.addg() > 180 && chartArea.addg() <= 270 || chartArea.addg() > 270 && chartArea.addg() < 360)))
        {
            System.Drawing.Drawing2D.GraphicsPath sidePath = new System.Drawing.Drawing2D.GraphicsPath();
            sidePath.AddPolygon(new System.Drawing.PointF[] { face[1], face[2], face[6], face[5] });
            brushes.asub(sidePath, 0.5f);
            point.GetTextFrame().cbll(sidePath);
        }
    }

    /// <summary>
    /// Draws one polygon along the whole series from either the near or the far corner line: near
    /// for addg() up to 90, exactly 360 or between 270 and 360, far for values above 90 up to 270.
    /// The bottom line is walked forward and the top line back. Values above 360 draw nothing.
    /// </summary>
    private static void DrawSideFace(Canvas chart, ChartArea chartArea, ShapeNode3 point, System.Drawing.PointF[] bottomNear, System.Drawing.PointF[] bottomFar, System.Drawing.PointF[] topNear, System.Drawing.PointF[] topFar)
    {
        BrushSet brushes = point.GetFrame();
        if (chartArea.addg() <= 90 || (chartArea.addg() == 360 || chartArea.addg() > 270 && chartArea.addg() < 360))
        {
            System.Drawing.PointF[] polygon = new System.Drawing.PointF[bottomNear.Length * 2];
            ExportHelper.ClearPoints(polygon);
            for (int i = 0; i < bottomNear.Length; i++)
            {
                polygon[i] = bottomNear[i];
                polygon[polygon.Length - 1 - i] = topNear[i];
            }
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddPolygon(polygon);
            brushes.asub(graphicsPath);
            point.GetTextFrame().cbll(graphicsPath);
            return;
        }
        if (chartArea.addg() > 90 && chartArea.addg() <= 180 || chartArea.addg() > 180 && chartArea.addg() <= 270)
        {
            System.Drawing.PointF[] polygon = new System.Drawing.PointF[bottomFar.Length * 2];
            ExportHelper.ClearPoints(polygon);
            for (int j = 0; j < bottomFar.Length; j++)
            {
                polygon[j] = bottomFar[j];
                polygon[polygon.Length - 1 - j] = topFar[j];
            }
            System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath.AddPolygon(polygon);
            brushes.asub(graphicsPath);
            point.GetTextFrame().cbll(graphicsPath);
        }
    }

    /// <summary>
    /// Returns the two corner points of a solid's edge at height y. The distance from x to the
    /// centre acgm() is doubled as the depth: with centre 300 and x 250 the depth is 100 and
    /// corners 0 and 3 are taken; to the right of the centre corners 1 and 2 are taken. An x
    /// exactly on the centre counts as left.
    /// </summary>
    private static System.Drawing.PointF[] GetEdgePoints(ChartArea chartArea, float x, float width, float y, Canvas chart)
    {
        System.Drawing.PointF[] edge = new System.Drawing.PointF[2];
        ExportHelper.ClearPoints(edge);
        float center = chartArea.addx().acgm();
        float depth;
        if (x <= center)
        {
            depth = 2f * (center - x);
            edge[0] = ArcRenderer.GetCornerPoint(chartArea, y, depth, width, 0);
            edge[1] = ArcRenderer.GetCornerPoint(chartArea, y, depth, width, 3);
        }
        else
        {
            depth = 2f * (x - center);
            edge[0] = ArcRenderer.GetCornerPoint(chartArea, y, depth, width, 1);
            edge[1] = ArcRenderer.GetCornerPoint(chartArea, y, depth, width, 2);
        }
        return edge;
    }

    /// <summary>
    /// Records geometry on every point and draws stacked solids. rows[0] is the base row and rows[i
    /// + 1] the top edges of series i, each row holding one corner pair per category. Links take
    /// the series' top edge and markers the base-row edge, not the edge of the series below. Then
    /// the top face of the stack, the end faces between consecutive rows and the front faces are
    /// drawn in that order.
    /// </summary>
    private static void DrawStackedSolids(Canvas chart, ChartArea chartArea, System.Collections.IList seriesCollection, ShapeNode3[] seriesPoints, System.Collections.IList rows, System.Collections.ArrayList[] pointLists)
    {
        for (int i = 0; i < pointLists.Length; i++)
        {
            System.Collections.ArrayList pointList = pointLists[i];
            System.Collections.IList topEdges = (System.Collections.IList)rows[i + 1];
            System.Collections.IList bottomEdges = (System.Collections.IList)rows[0];
            for (int j = 0; j < pointList.Count; j++)
            {
                ShapeNode3 point = (ShapeNode3)pointList[j];
                System.Drawing.PointF[] topEdge = (System.Drawing.PointF[])topEdges[j];
                System.Drawing.PointF[] bottomEdge = (System.Drawing.PointF[])bottomEdges[j];
                if (point != null)
                {
                    for (int k = 0; k < topEdge.Length; k++)
                    {
                        point.GetLinks().Add(topEdge[k]);
                        point.GetMarkers().Add(bottomEdge[k]);
                    }
                }
            }
        }
        // Fewer than two rows means no series, so only the base edges exist.
        if (rows.Count < 2)
        {
            return;
        }
        // The top face uses the brushes of the last series in the collection and the last row.
        System.Collections.IList baseRow = (System.Collections.IList)rows[0];
        Series series = (Series)seriesCollection[seriesCollection.Count - 1];
        BrushSet brushes = series.kmz();
        System.Collections.IList topRow = (System.Collections.IList)rows[rows.Count - 1];
        for (int m = 1; m < baseRow.Count; m++)
        {
            // Top quads are drawn only when adcw() is at least 0. If the value axis has no aaxo(),
            // a quad is drawn where the top row's near corners sit at or above the base row's at
            // both neighbouring categories. With aaxo(), a quad is drawn only where the near lines
            // cross, split into two quads at the crossing.
            if (chartArea.adcw() >= 0)
            {
                int lastRow = rows.Count - 1;
                System.Drawing.PointF[] crossing;
                bool crosses = ChartSeriesPainter.TryIntersectSegments(topRow, baseRow, m, out crossing);
                if (!chartArea.addo().aaxo())
                {
                    if (ChartSeriesPainter.IsBelow(topRow, baseRow, m))
                    {
                        System.Collections.IList edges = (System.Collections.IList)rows[lastRow];
                        System.Drawing.PointF[] face = new System.Drawing.PointF[4];
                        ExportHelper.ClearPoints(face);
                        System.Drawing.PointF[] edge = (System.Drawing.PointF[])edges[m - 1];
                        face[0] = edge[0];
                        face[1] = edge[1];
                        edge = (System.Drawing.PointF[])edges[m];
                        face[2] = edge[1];
                        face[3] = edge[0];
                        System.Drawing.Drawing2D.GraphicsPath graphicsPath = new System.Drawing.Drawing2D.GraphicsPath();
                        graphicsPath.AddPolygon(face);
                        brushes.asub(graphicsPath, 0.6666667f);
                        series.kmt().cbll(graphicsPath);
                    }
                }
                else if (crosses)
                {
                    System.Collections.IList edges = (System.Collections.IList)rows[lastRow];
                    System.Drawing.PointF[] face = new System.Drawing.PointF[4];
                    ExportHelper.ClearPoints(face);
                    System.Drawing.PointF[] edge = (System.Drawing.PointF[])edges[m - 1];
                    // Each half of a crossing span uses the base edge when the crossing is at or
                    // below the top-row edge at that end, and the top-row edge otherwise, closing
                    // the quad at the two crossing points.
                    if (crossing[0].Y >= edge[0].Y)
                    {
                        System.Drawing.PointF[] baseEdge = (System.Drawing.PointF[])baseRow[m - 1];
                        face[0] = baseEdge[0];
                        face[1] = baseEdge[1];
                        face[2] = crossing[1];
                        face[3] = crossing[0];
                        System.Drawing.Drawing2D.GraphicsPath graphicsPath1 = new System.Drawing.Drawing2D.GraphicsPath();
                        graphicsPath1.AddPolygon(face);
                        brushes.asub(graphicsPath1, 0.6666667f);
                        series.kmt().cbll(graphicsPath1);
                    }
                    else
                    {
                        face[0] = edge[0];
                        face[1] = edge[1];
                        face[2] = crossing[1];
                        face[3] = crossing[0];
                        System.Drawing.Drawing2D.GraphicsPath graphicsPath2 = new System.Drawing.Drawing2D.GraphicsPath();
                        graphicsPath2.AddPolygon(face);
                        brushes.asub(graphicsPath2, 0.6666667f);
                        series.kmt().cbll(graphicsPath2);
                    }
                    edge = (System.Drawing.PointF[])edges[m];
                    if (crossing[0].Y >= edge[0].Y)
                    {
                        System.Drawing.PointF[] baseEdge = (System.Drawing.PointF[])baseRow[m];
                        face[0] = baseEdge[0];
                        face[1] = baseEdge[1];
                        face[2] = crossing[1];
                        face[3] = crossing[0];
                        System.Drawing.Drawing2D.GraphicsPath graphicsPath3 = new System.Drawing.Drawing2D.GraphicsPath();
                        graphicsPath3.AddPolygon(face);
                        brushes.asub(graphicsPath3, 0.6666667f);
                        series.kmt().cbll(graphicsPath3);
                    }
                    else
                    {
                        face[0] = edge[0];
                        face[1] = edge[1];
                        face[2] = crossing[1];
                        face[3] = crossing[0];
                        System.Drawing.Drawing2D.GraphicsPath graphicsPath4 = new System.Drawing.Drawing2D.GraphicsPath();
                        graphicsPath4.AddPolygon(face);
                        brushes.asub(graphicsPath4, 0.6666667f);
                        series.kmt().cbll(graphicsPath4);
                    }
                }
            }
        }
        // End faces: for each series, the quad between its lower row and its own row at the last
        // category when addg() is at most 180, at the first otherwise, drawn at factor 0.5.
        for (int n = 1; n < rows.Count; n++)
        {
            series = (Series)seriesCollection[n - 1];
            brushes = series.kmz();
            System.Collections.IList lowerRow = (System.Collections.IList)rows[n - 1];
            System.Collections.IList upperRow = (System.Collections.IList)rows[n];
            System.Drawing.PointF[] lowerEdge;
            System.Drawing.PointF[] upperEdge;
            if (chartArea.addg() <= 180)
            {
                lowerEdge = (System.Drawing.PointF[])lowerRow[lowerRow.Count - 1];
                upperEdge = (System.Drawing.PointF[])upperRow[upperRow.Count - 1];
            }
            else
            {
                lowerEdge = (System.Drawing.PointF[])lowerRow[0];
                upperEdge = (System.Drawing.PointF[])upperRow[0];
            }
            System.Drawing.Drawing2D.GraphicsPath graphicsPath5 = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath5.AddPolygon(new System.Drawing.PointF[] { lowerEdge[0], lowerEdge[1], upperEdge[1], upperEdge[0] });
            brushes.asub(graphicsPath5, 0.5f);
            series.kmt().cbll(graphicsPath5);
        }
        // Front faces: the lower row's chosen corner forward and the series' own row back, corner
        // 0 for addg() up to 90, exactly 360 or between 270 and 360, corner 1 otherwise. Both rows
        // have the same count because every series adds one edge per category.
        for (int o = 1; o < rows.Count; o++)
        {
            series = (Series)seriesCollection[o - 1];
            brushes = series.kmz();
            System.Collections.IList lowerRow = (System.Collections.IList)rows[o - 1];
            System.Collections.IList upperRow = (System.Collections.IList)rows[o];
            int length = upperRow.Count * 2;
            System.Drawing.PointF[] outline = new System.Drawing.PointF[length];
            ExportHelper.ClearPoints(outline);
            for (int p = 0; p < lowerRow.Count; p++)
            {
                System.Drawing.PointF[] lowerEdge = (System.Drawing.PointF[])lowerRow[p];
                System.Drawing.PointF[] upperEdge = (System.Drawing.PointF[])upperRow[p];
                if (chartArea.addg() <= 90 || chartArea.addg() == 360 || chartArea.addg() > 270 && chartArea.addg() < 360)
                {
                    outline[p] = lowerEdge[0];
                    outline[length - p - 1] = upperEdge[0];
                }
                else
                {
                    outline[p] = lowerEdge[1];
                    outline[length - p - 1] = upperEdge[1];
                }
            }
            System.Drawing.Drawing2D.GraphicsPath graphicsPath6 = new System.Drawing.Drawing2D.GraphicsPath();
            graphicsPath6.AddPolygon(outline);
            brushes.asub(graphicsPath6);
            series.kmt().cbll(graphicsPath6);
        }
    }

    /// <summary>
    /// True when the first list's corner 0 has a Y no greater than the second's at both index - 1
    /// and index, that is at or above it on screen across the whole span.
    /// </summary>
    private static bool IsBelow(System.Collections.IList collectionOne, System.Collections.IList collectionTwo, int index)
    {
        System.Drawing.PointF firstPrevious = ((System.Drawing.PointF[])collectionOne[index - 1])[0];
        System.Drawing.PointF firstCurrent = ((System.Drawing.PointF[])collectionOne[index])[0];
        System.Drawing.PointF secondPrevious = ((System.Drawing.PointF[])collectionTwo[index - 1])[0];
        System.Drawing.PointF secondCurrent = ((System.Drawing.PointF[])collectionTwo[index])[0];
        if (firstPrevious.Y <= secondPrevious.Y)
        {
            if (firstCurrent.Y <= secondCurrent.Y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tests the near lines (corner 0) of two rows between index - 1 and index for a crossing and
    /// also intersects the far lines (corner 1). Only the near result is returned; the far crossing
    /// is stored whatever its own test returned.
    /// </summary>
    private static bool TryIntersectSegments(System.Collections.IList collectionOne, System.Collections.IList collectionTwo, int index, out System.Drawing.PointF[] intersectionPoints)
    {
        System.Drawing.PointF firstPrevious = ((System.Drawing.PointF[])collectionOne[index - 1])[0];
        System.Drawing.PointF firstCurrent = ((System.Drawing.PointF[])collectionOne[index])[0];
        System.Drawing.PointF secondPrevious = ((System.Drawing.PointF[])collectionTwo[index - 1])[0];
        System.Drawing.PointF secondCurrent = ((System.Drawing.PointF[])collectionTwo[index])[0];
        System.Drawing.PointF nearCrossing;
        bool crosses = ChartSeriesPainter.TryIntersect(firstPrevious, firstCurrent, secondPrevious, secondCurrent, out nearCrossing);
        firstPrevious = ((System.Drawing.PointF[])collectionOne[index - 1])[1];
        firstCurrent = ((System.Drawing.PointF[])collectionOne[index])[1];
        secondPrevious = ((System.Drawing.PointF[])collectionTwo[index - 1])[1];
        secondCurrent = ((System.Drawing.PointF[])collectionTwo[index])[1];
        System.Drawing.PointF farCrossing;
        ChartSeriesPainter.TryIntersect(firstPrevious, firstCurrent, secondPrevious, secondCurrent, out farCrossing);
        intersectionPoints = new System.Drawing.PointF[2];
        ExportHelper.ClearPoints(intersectionPoints);
        intersectionPoints[0] = nearCrossing;
        intersectionPoints[1] = farCrossing;
        return crosses;
    }
}
