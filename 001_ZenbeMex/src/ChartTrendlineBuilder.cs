/// <summary>
/// Draws the trendlines of a chart's series as shapes in the context's TrendLines part, and gives a
/// host a marker and a display name for each trendline. Render, ApplyDataLabels and HasSeriesPoints
/// all start with IsSupported and do nothing, or return false, for charts it rejects. Render
/// creates an instance that walks each series and each of its trendlines in order. For every
/// trendline, ToChartPoints first converts the data points into drawing coordinates in the shared
/// trendPoints field. The renderer chosen by trendline type (curve, straight line or moving
/// average) and the optional end label then read that field, so it only holds meaning during one
/// RenderTrendline call.
/// </summary>
internal sealed class ChartTrendlineBuilder
{
    /// <summary>
    /// Drawing-space points of the trendline being rendered; RenderTrendline replaces the array on
    /// each call, and for bubble charts RenderMovingAverage passes it through an offset matrix
    /// before averaging.
    /// </summary>
    private global::System.Drawing.PointF[] trendPoints;
    private readonly ChartContext chart;
    private readonly IGeometryCalculator geometry;
    private readonly ChartContext4 context;

    private ChartTrendlineBuilder(ChartContext chart, IGeometryCalculator geometry, ChartContext4 context)
    {
        this.chart = chart;
        this.geometry = geometry;
        this.context = context;
    }

    /// <summary>
    /// Builds a new instance for each call, so trendPoints never carries over between charts.
    /// </summary>
    internal static void Render(ChartContext chart, IGeometryCalculator geometry, ChartContext4 context)
    {
        if (!ChartTrendlineBuilder.IsSupported(chart))
        {
            return;
        }

        ChartTrendlineBuilder builder = new ChartTrendlineBuilder(chart, geometry, context);
        builder.RenderAll();
    }

    /// <summary>
    /// Walks series in order, then each series' trendlines. It builds each marker from the
    /// trendline's line format (dzvv) through ChartPointLayouter.LayoutBar and passes it to the
    /// host together with the name from GetTrendlineName.
    /// </summary>
    internal static void ApplyDataLabels(ChartContext chart, ChartDataLabelHost host, ChartContext4 context)
    {
        if (!ChartTrendlineBuilder.IsSupported(chart))
        {
            return;
        }

        foreach (global::ZenbeMex.Drawing.Charts.ChartSeries series in chart.bbse())
        {
            if (series.fdxg().Count == 0)
            {
                continue;
            }

            foreach (AxisValueSet trendline in series.fdxg())
            {
                string name = ChartTrendlineBuilder.GetTrendlineName(trendline, series.Name);
                ShapeResizer marker = ChartPointLayouter.LayoutBar(trendline.dzvv(), host.bynb(), host.byni(), context);
                host.byms(marker, name);
            }
        }
    }

    /// <summary>
    /// Returns true at the first series whose fdxg() collection (the trendlines the other methods
    /// draw) is non-empty. It returns false for unsupported charts or when every collection is
    /// empty.
    /// </summary>
    internal static bool HasSeriesPoints(ChartContext chart)
    {
        if (!ChartTrendlineBuilder.IsSupported(chart))
        {
            return false;
        }

        foreach (global::ZenbeMex.Drawing.Charts.ChartSeries series in chart.bbse())
        {
            if (series.fdxg().Count > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A name from dzvs() wins when StringHelper.IsValid accepts it. Otherwise a format string
    /// chosen by trendline type is filled with the series name; moving averages also get the period
    /// from dzvu() as the first argument. Any other type throws ArgumentException.
    /// </summary>
    private static string GetTrendlineName(AxisValueSet trendline, string seriesName)
    {
        if (StringHelper.IsValid(trendline.dzvs()))
        {
            return trendline.dzvs();
        }

        switch (trendline.dzvx())
        {
            case ChoiceSetOne.Exponential:
                return global::System.String.Format(StringTable2.Lookup(-2076765463), seriesName);
            case ChoiceSetOne.Linear:
                return global::System.String.Format(StringTable2.Lookup(-2076764898), seriesName);
            case ChoiceSetOne.Logarithmic:
                return global::System.String.Format(StringTable2.Lookup(-2076764925), seriesName);
            case ChoiceSetOne.MovingAverage:
                return global::System.String.Format(StringTable2.Lookup(-2076764878), trendline.dzvu(), seriesName);
            case ChoiceSetOne.Polynomial:
                return global::System.String.Format(StringTable2.Lookup(-2076764845), seriesName);
            case ChoiceSetOne.Power:
                return global::System.String.Format(StringTable2.Lookup(-2076764863), seriesName);
            default:
                throw new global::System.ArgumentException(StringTable2.Lookup(-2076764809));
        }
    }

    /// <summary>
    /// Uses an index loop rather than foreach because RenderMovingAverage needs the series position
    /// to offset bubble charts.
    /// </summary>
    private void RenderAll()
    {
        for (int i = 0; i < this.chart.bbse().fade(); i++)
        {
            global::ZenbeMex.Drawing.Charts.ChartSeries chartSeries = this.chart.bbse()[i];
            if (chartSeries.fdxg().Count == 0)
            {
                continue;
            }

            foreach (AxisValueSet trendline in chartSeries.fdxg())
            {
                this.RenderTrendline(trendline, i);
            }
        }
    }

    /// <summary>
    /// Trendlines whose dzwd() is false are skipped entirely, including their label.
    /// </summary>
    private void RenderTrendline(AxisValueSet trendline, int seriesIndex)
    {
        if (!trendline.dzwd())
        {
            return;
        }

        // Must run before the switch, because every renderer and the label below read trendPoints.
        this.trendPoints = this.ToChartPoints(trendline.dzwc(), trendline);
        switch (trendline.dzvx())
        {
            case ChoiceSetOne.Exponential:
            case ChoiceSetOne.Polynomial:
            case ChoiceSetOne.Power:
            case ChoiceSetOne.Logarithmic:
                this.RenderCurve(trendline);
                break;
            case ChoiceSetOne.Linear:
                this.RenderLinear(trendline);
                break;
            case ChoiceSetOne.MovingAverage:
                this.RenderMovingAverage(trendline, seriesIndex);
                break;
            default:
                throw new global::System.ArgumentException(StringTable2.Lookup(-2076764809));
        }

        // A label is made only when dzvo or dzvp is set, the trendline has no category values and
        // it is not a moving average. It is anchored at the last converted point.
        if (trendline.dzvo() || trendline.dzvp())
        {
            if (!trendline.dzwa().elpu() && trendline.dzvx() != ChoiceSetOne.MovingAverage)
            {
                global::System.Drawing.PointF trendLinePoint = this.trendPoints[this.trendPoints.Length - 1];
                cij label = new cij(trendline, this.context, trendLinePoint, this.geometry);
                label.arpw();
            }
        }
    }

    /// <summary>
    /// Draws nothing unless there are more points than the period. With period 3, three points draw
    /// nothing, while five points give three averaged points joined by two segments.
    /// </summary>
    private void RenderMovingAverage(AxisValueSet trendline, int seriesIndex)
    {
        int period = trendline.dzvu();
        if (period >= trendline.dzwc().Count())
        {
            return;
        }

        // For bubble charts, shifts the points to this series' slot within the group. For example,
        // rectWidth 10, 3 series and seriesOffset 20 give a shift of 20 - 15 + 5 = 10, applied as
        // a negative y shift when axes are swapped and as an x shift otherwise.
        if (this.chart.afvj() == OpaqueKind.Bubble)
        {
            ChartSeriesNode seriesNode = (ChartSeriesNode)this.chart;
            int seriesCount = seriesNode.bbse().fade();
            float rectWidth = this.geometry.GetDistance(seriesCount, seriesNode.cssu(), seriesNode.cssw());
            float groupWidth = rectWidth * seriesCount;
            float seriesOffset = bwg.aoab(rectWidth, seriesCount, seriesIndex, seriesNode.cssw(), seriesNode.aptg().ReverseOrder);
            TransformMatrix matrix = new TransformMatrix();
            if (this.AreAxesSwapped())
            {
                matrix.elfp(0f, -(seriesOffset - groupWidth / 2f + rectWidth / 2f), global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
            }
            else
            {
                matrix.elfp(seriesOffset - groupWidth / 2f + rectWidth / 2f, 0f, global::System.Drawing.Drawing2D.MatrixOrder.Prepend);
            }

            matrix.elfp(this.trendPoints);
        }

        // Each window of period points yields one point. Only the value axis is averaged: normally
        // y is summed and divided by period while x keeps the window's last x; when AreAxesSwapped
        // is true, x is averaged and y keeps the last y. For example, period 2 with y values 4 and
        // 6 gives y = 5.
        global::System.Drawing.PointF[] array = new global::System.Drawing.PointF[this.trendPoints.Length - (period - 1)];
        for (int i = 0; i < array.Length; i++)
        {
            float x = 0f;
            float y = 0f;
            for (int j = 0; j < period; j++)
            {
                global::System.Drawing.PointF pointF = this.trendPoints[i + j];
                x = (this.AreAxesSwapped() ? (x + pointF.X) : pointF.X);
                y = (this.AreAxesSwapped() ? pointF.Y : (y + pointF.Y));
            }

            x = (this.AreAxesSwapped() ? (x / (float)period) : x);
            y = (this.AreAxesSwapped() ? y : (y / (float)period));
            array[i] = new global::System.Drawing.PointF(x, y);
        }

        // Joins consecutive averaged points with separate straight-line shapes, so n averaged
        // points give n - 1 shapes.
        for (int k = 0; k < array.Length - 1; k++)
        {
            this.AddLine(array[k], array[k + 1], trendline.dzvv());
        }
    }

    private void RenderCurve(AxisValueSet trendline)
    {
        this.AddCurve(this.trendPoints, trendline.dzvv());
    }

    /// <summary>
    /// Uses only the first and last converted points; any points between them are not drawn.
    /// </summary>
    private void RenderLinear(AxisValueSet trendline)
    {
        this.AddLine(this.trendPoints[0], this.trendPoints[this.trendPoints.Length - 1], trendline.dzvv());
    }

    /// <summary>
    /// Converts data points to drawing points through the geometry calculator. With category values
    /// (dzwa().elpu()), x is a 1-based, possibly fractional category position that is replaced by
    /// an interpolated category value.
    /// </summary>
    private global::System.Drawing.PointF[] ToChartPoints(PointList2 points, AxisValueSet trendline)
    {
        int index = 0;
        global::System.Drawing.PointF[] array = new global::System.Drawing.PointF[points.Count()];
        bool snapToCategory = false;
        bool hasCategoryValues = trendline.dzwa().elpu();
        while (index < array.Length)
        {
            float x = points[index].X;
            if (hasCategoryValues)
            {
                int categoryIndex = (int)x - 1;
                // The fraction check keeps the code from reading category index + 1 when x is
                // whole. For example, x = 2.25 with values 10 and 30 at indexes 1 and 2 gives 10 +
                // 20 × 0.25 = 15.
                float fraction = x - (float)(int)x;
                double value = trendline.dzwa().elpr(categoryIndex).arbw();
                if (fraction > 0f)
                {
                    value += (trendline.dzwa().elpr(categoryIndex + 1).arbw() - value) * fraction;
                }

                x = (float)value;
                // Snapping is requested only for the first or last point, and only when
                // MathUtil.efpi accepts the fractional part of the resulting x. Without category
                // values, snapping stays false.
                snapToCategory = (MathUtil.efpi(x - (float)(int)x) && (index == 0 || index == array.Length - 1));
            }

            array[index] = this.geometry.GetPointChecked(x, points[index].Y, snapToCategory);
            index++;
        }

        return array;
    }

    /// <summary>
    /// Smooths the points with CurveSmoother.csli before turning them into a path figure. The
    /// stroke comes from lineFormat.daow() through the context's serializer, the same way
    /// CreateLine builds it.
    /// </summary>
    private void AddCurve(global::System.Drawing.PointF[] points, AttributeValue lineFormat)
    {
        global::System.Drawing.PointF[] array = CurveSmoother.csli(points, true);
        DrawingShape shape = new DrawingShape();
        shape.dbye().aeha().Add(PathFigure.copg(array));
        shape.dbyc(AxisLayoutHelper.cehm(lineFormat.daow(), null, (BaseSerializer)this.context.dooa().efrw(), 0));
        this.context.donx(AxisPart.TrendLines).ahsr(shape);
    }

    private void AddLine(global::System.Drawing.PointF start, global::System.Drawing.PointF end, AttributeValue lineFormat)
    {
        this.context.donx(AxisPart.TrendLines).ahsr(ChartTrendlineBuilder.CreateLine(start, end, lineFormat, this.context));
    }

    private static DrawingShape CreateLine(
        global::System.Drawing.PointF start,
        global::System.Drawing.PointF end,
        AttributeValue lineFormat,
        ChartContext4 context)
    {
        DrawingShape shape = DrawingShape.dbyc(start, end);
        shape.dbyc(AxisLayoutHelper.cehm(lineFormat.daow(), null, (BaseSerializer)context.dooa().efrw(), 0));
        return shape;
    }

    /// <summary>
    /// Rejects charts for which bbsl or bbte is true; of the remaining charts, only bar, column,
    /// line, scatter, bubble and scatter-line kinds get trendlines.
    /// </summary>
    private static bool IsSupported(ChartContext chart)
    {
        if (chart.bbsl())
        {
            return false;
        }

        if (chart.bbte())
        {
            return false;
        }

        switch (chart.afvj())
        {
            case OpaqueKind.Bar:
            case OpaqueKind.Column:
            case OpaqueKind.Line:
            case OpaqueKind.XYScatter:
            case OpaqueKind.Bubble:
            case OpaqueKind.XYScatterLine:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True only for bubble charts whose YBarValues attribute equals ChoiceSetFour.x3. It decides
    /// which axis a moving average averages and along which axis the bubble offset moves.
    /// </summary>
    private bool AreAxesSwapped()
    {
        return this.chart.afvj() == OpaqueKind.Bubble && (ChoiceSetFour)this.chart.bbsk().bivn(AttributeKind.YBarValues) == ChoiceSetFour.x3;
    }
}
