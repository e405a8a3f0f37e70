/*
 * Holds two unrelated types. TrendLineBuilder turns a KeyGenerationOptions source into a key pair:
 * PrimeGenerator produces the private value, and the public value is reduced from it.
 * TrendLineRenderer draws chart trendlines and their legend entries. Render creates one renderer
 * per chart group and walks each series' trendlines, storing drawing points in a shared field that
 * a drawing method then reads. RenderSeries and HasSeries serve the legend without drawing, and
 * all three entry points first filter the chart group through the same supported-kind test.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using ZenbeMex.Drawing.Charts;

/// <summary>
/// SetSource must run before Build. It casts its argument, so anything other than a
/// KeyGenerationOptions throws InvalidCastException.
/// </summary>
internal sealed class TrendLineBuilder : CipherProviderBase
{
    private KeyGenerationOptions _sdtFilterDatabinding;

    public TrendLineBuilder()
    {
    }

    public void SetSource(BitmapData2 value)
    {
        _sdtFilterDatabinding = (KeyGenerationOptions)value;
    }

    public KeyPair3 Build()
    {
        // The GenerationContext is built from the parameters' two parts and index, with null and 0
        // between them. One context generates the private value and also reduces it into the
        // public one, and both key halves keep the same parameters.
        PairKey parameters = this._sdtFilterDatabinding.GetParameters();
        GenerationContext context = new GenerationContext(parameters.GetFirst(), parameters.GetSecond(), null, 0, parameters.GetIndex());
        BigNumber2 privateValue = PrimeGenerator.GeneratePrime(context, this._sdtFilterDatabinding.GetRandom());
        return new KeyPair3(new PublicKeyData(PrimeGenerator.Reduce(context, privateValue), parameters), new PrivateKeyData(privateValue, parameters));
    }
}

/// <summary>
/// Each instance serves one chart group with one scale and one context. RenderTrendline overwrites
/// points for each trendline, and the drawing methods and label placement then read it.
/// </summary>
internal sealed class TrendLineRenderer
{
    private System.Drawing.PointF[] points;
    private readonly ChartGroupBase chartGroup;
    private readonly ChartScale scale;
    private readonly ChartContext context;

    private TrendLineRenderer(ChartGroupBase series, ChartScale convert, ChartContext state)
    {
        chartGroup = series;
        scale = convert;
        context = state;
    }

    internal static void Render(ChartGroupBase series,
   ChartScale convert, ChartContext state)
    {
        if (!IsSupported(series))
            return;

        TrendLineRenderer propagator = new TrendLineRenderer(series, convert, state);
        propagator.RenderAll();
    }

    internal static void RenderSeries(ChartGroupBase series, LegendInfo cache,
        ChartContext state)
    {
        if (!IsSupported(series))
            return;

        // Each trendline of each series gets one legend entry, keyed by its own name or by a
        // generated one. Series without trendlines add nothing.
        foreach (ChartSeries s in series.GetSeries2())
        {
            if (s.GetTrendlines().Count == 0)
                continue;

            foreach (TrendlineModel trendline in s.GetTrendlines())
            {
                string valueKey = GetLegendKey(trendline, s.Name);
                BorderStyle3 value = ChartShapeLayout.LayoutLeader(trendline.Format(), cache.GetSymbolWidth(), cache.GetLineHeight(), state);
                cache.AddEntry(value, valueKey);
            }
        }
    }

    internal static bool HasSeries(ChartGroupBase series)
    {
        if (!IsSupported(series))
            return false;

        foreach (ChartSeries s in series.GetSeries2())
        {
            if (s.GetTrendlines().Count > 0)
                return true;
        }

        return false;
    }

    /// <summary>
    /// A trendline's own name wins when it has text. Otherwise the key is a per-type format filled
    /// with the series name; for moving averages the period is placed before the series name. An
    /// unknown trend type throws ArgumentException.
    /// </summary>
    private static string GetLegendKey(TrendlineModel trendline, string seriesName)
    {
        if (StringHelper.HasText(trendline.Name()))
            return trendline.Name();

        switch (trendline.TrendType())
        {
            case TrendKind.Exponential:
                return string.Format(StringTable.GetString(1247163544), seriesName);
            case TrendKind.Linear:
                return string.Format(StringTable.GetString(1247163533), seriesName);
            case TrendKind.Logarithmic:
                return string.Format(StringTable.GetString(1247163506), seriesName);
            case TrendKind.MovingAverage:
                return string.Format(StringTable.GetString(1247163489), trendline.MovingPeriod(), seriesName);
            case TrendKind.Polynomial:
                return string.Format(StringTable.GetString(1247163458), seriesName);
            case TrendKind.Power:
                return string.Format(StringTable.GetString(1247163440), seriesName);
            default:
                throw new ArgumentException(StringTable.GetString(1247163430));
        }
    }

    private void RenderAll()
    {
        // Series are walked by index because DrawMovingAverage needs the index to position
        // averages on bar charts.
        for (int seriesIndex = 0; seriesIndex < chartGroup.GetSeries2().GetCount(); seriesIndex++)
        {
            ChartSeries chartSerie = chartGroup.GetSeries2()[seriesIndex];
            if (chartSerie.GetTrendlines().Count == 0)
                continue;

            foreach (TrendlineModel trendline in chartSerie.GetTrendlines())
            {
                RenderTrendline(trendline, seriesIndex);
            }
        }
    }

    private void RenderTrendline(TrendlineModel trendline, int seriesIndex)
    {
        // A trendline that cannot be fitted draws nothing, not even a label.
        if (!trendline.CanFit())
            return;
        // The points must be computed before the switch, because every drawing branch and the
        // label read this.points.
        this.points = ComputePoints(trendline.GetTrendPoints(), trendline);
        switch (trendline.TrendType())
        {
            case TrendKind.Exponential:
            case TrendKind.Logarithmic:
            case TrendKind.Polynomial:
            case TrendKind.Power:
                DrawCurve(trendline);
                break;
            case TrendKind.Linear:
                DrawLinear(trendline);
                break;
            case TrendKind.MovingAverage:
                DrawMovingAverage(trendline, seriesIndex);
                break;
            default:
                throw new ArgumentException(StringTable.GetString(1247163430));
        }
        // The label appears only when the equation or R² is shown, the data is not
        // category-indexed and the trend is not a moving average. It is anchored at the last
        // computed point.
        if (trendline.ShowEquation() || trendline.ShowRSquared())
        {
            if (!trendline.GetDataTable().IsIndexed() &&
                trendline.TrendType() != TrendKind.MovingAverage)
            {
                PointF position =
                    this.points[this.points.Length - 1];
                TrendlineLabel label = new TrendlineLabel(trendline, context, position, scale);
                label.Draw();
            }
        }
    }

    private void DrawMovingAverage(TrendlineModel trendline, int seriesIndex)
    {
        int period = trendline.MovingPeriod();
        // At least period + 1 points are needed to get two averages and so one segment. With 3
        // points and a period of 3, nothing is drawn.
        if (period >= trendline.GetTrendPoints().Count())
            return;

        // On bar charts the points are shifted so the average lines up with this series' bar
        // rather than the middle of the category group, using shift = offset − groupWidth/2 +
        // barWidth/2. With barWidth 10, three series and an offset of 20, the shift is 20 − 15 + 5
        // = 10. The shift moves Y (negated) for horizontal bars and X otherwise.
        if (chartGroup.GetChartKind() == ChartTypeCode.Bar)
        {
            ChartBuilder barGroup = (ChartBuilder)chartGroup;
            int seriesCount = barGroup.GetSeries2().GetCount();
            float barWidth = scale.GetBarWidth(seriesCount, barGroup.GetGapWidth(), barGroup.GetOverlap());
            float groupWidth = barWidth * seriesCount;
            float offset = BarLayout.GetSeriesOffset(barWidth, seriesCount, seriesIndex, barGroup.GetOverlap(), barGroup.GetCategoryAxis().ReverseOrder);
            float shift = offset - groupWidth / 2f + barWidth / 2f;

            AffineMatrix matrix = new AffineMatrix();
            if (IsHorizontal())
                matrix.Translate(0f, -shift, MatrixOrder.Prepend);
            else
                matrix.Translate(shift, 0f, MatrixOrder.Prepend);
            matrix.TransformPoints(points);
        }

        // Produces points.Length − period + 1 averages. Along the value axis each one is the mean
        // of period consecutive points, and the other coordinate comes from the last point in the
        // window. Vertical example with period 2: (0,4), (1,6), (2,8) give (1,5) and (2,7).
        PointF[] averaged = new PointF[points.Length - (period - 1)];
        for (int i = 0; i < averaged.Length; i++)
        {
            float x = 0f;
            float y = 0f;
            for (int j = 0; j < period; j++)
            {
                PointF point = points[i + j];
                x = IsHorizontal() ? x + point.X : point.X;
                y = IsHorizontal() ? point.Y : y + point.Y;
            }
            x = IsHorizontal() ? x / period : x;
            y = IsHorizontal() ? y : y / period;
            averaged[i] = new PointF(x, y);
        }

        // Consecutive averages are joined by straight segments, not by a smoothed curve.
        for (int i = 0; i < averaged.Length - 1; i++)
        {
            DrawLine(averaged[i], averaged[i + 1], trendline.Format());
        }
    }

    private void DrawCurve(TrendlineModel trendline)
    {
        DrawCurve(points, trendline.Format());
    }

    /// <summary>
    /// A linear trend is drawn from its first computed point to its last; points in between are not
    /// used.
    /// </summary>
    private void DrawLinear(TrendlineModel trendline)
    {
        DrawLine(points[0], points[points.Length - 1], trendline.Format());
    }

    /// <summary>
    /// Maps each trend point to drawing coordinates. For category-indexed data, X is a 1-based
    /// position that may fall between categories. For x = 2.5 the code takes entry 1's value plus
    /// half the difference to entry 2. isEdgeCategory is true only when the resulting X is whole
    /// and the point is the first or last one, and it is passed to MapPoint.
    /// </summary>
    private PointF[] ComputePoints(PointFCollection trendPoints, TrendlineModel trendline)
    {
        PointF[] result = new PointF[trendPoints.Count()];
        bool isEdgeCategory = false;
        bool useCategories = trendline.GetDataTable().IsIndexed();

        for (int i = 0; i < result.Length; i++)
        {
            float x = trendPoints[i].X;
            if (useCategories)
            {
                int index = (int)x - 1;
                float fraction = x - (int)x;
                double value = trendline.GetDataTable().GetEntry(index).GetValue();
                if (fraction > 0f)
                {
                    value += (trendline.GetDataTable().GetEntry(index + 1).GetValue() - value) * fraction;
                }
                x = (float)value;
                isEdgeCategory = MathUtil.IsZero(x - (int)x) && (i == 0 || i == result.Length - 1);
            }
            result[i] = scale.MapPoint(x, trendPoints[i].Y, isEdgeCategory);
        }

        return result;
    }

    /// <summary>
    /// The points pass through CurveSmoother before becoming a single path figure. The stroke comes
    /// from the line format and the style's color scheme, built the same way as for straight lines.
    /// </summary>
    private void DrawCurve(PointF[] curvePoints, ChartFrame format)
    {
        PointF[] smoothed = CurveSmoother.SmoothPoints(curvePoints, true);
        DrawingShape shape = new DrawingShape();
        shape.GetPath().GetFigures().Add(PathFigure.FromPoints(smoothed));
        shape.SetStroke(ChartRenderHelper.BuildCappedSegment(format.GetLineFormat(), null, (ColorFormat)context.GetStyle().GetColorScheme(), 0));
        context.GetLayer(ChartElementKind.TrendLines).Add(shape);
    }

    private void DrawLine(PointF start, PointF end, ChartFrame format)
    {
        context.GetLayer(ChartElementKind.TrendLines).Add(CreateLine(start, end, format, context));
    }

    private static DrawingShape CreateLine(PointF start, PointF end, ChartFrame format, ChartContext chartContext)
    {
        DrawingShape shape = DrawingShape.CreateLine(start, end);
        shape.SetStroke(ChartRenderHelper.BuildCappedSegment(format.GetLineFormat(), null, (ColorFormat)chartContext.GetStyle().GetColorScheme(), 0));
        return shape;
    }

    /// <summary>
    /// Category-based groups and stacked or percent groups are rejected before the kind check. Of
    /// the remaining groups, only area, line, stock, scatter, bar and bubble kinds get trendlines.
    /// </summary>
    private static bool IsSupported(ChartGroupBase group)
    {
        if (group.IsCategoryBased())
            return false;

        if (group.IsStackedOrPercent())
            return false;

        switch (group.GetChartKind())
        {
            case ChartTypeCode.Area:
            case ChartTypeCode.Line:
            case ChartTypeCode.Stock:
            case ChartTypeCode.Scatter:
            case ChartTypeCode.Bar:
            case ChartTypeCode.Bubble:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// True only for bar groups whose BarDirection property is horizontal. It decides which axis is
    /// averaged and in which direction the bar shift is applied.
    /// </summary>
    private bool IsHorizontal()
    {
        return chartGroup.GetChartKind() == ChartTypeCode.Bar
            && (SerialMode)chartGroup.GetPropertyBag().GetValue(PropertyKey.BarDirection) == SerialMode.Horizontal;
    }
}
