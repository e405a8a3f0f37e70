/// <summary>
/// Builds text and series layouts at a given position and calls SplitLines on each before returning
/// it. CreateSeries picks SmoothSeries when smooth is true and TextLineComposer otherwise, and sets
/// Visitor and Options before splitting. CreateSeriesWithFormat makes the same call with null
/// options, while CreateFrame and CreateTrendSeries each build their own layout type.
/// </summary>
internal sealed class SeriesFactory
{
    internal static ColumnLayout CreateFrame(LayoutContext context, float x, float y)
    {
        ColumnLayout layout = new ColumnLayout(context, x, y);
        layout.SplitLines();
        return layout;
    }

    internal static TextLayoutBase CreateSeriesWithFormat(LayoutContext context, float x, float y, float width, double[] values, ReportVisitor visitor, bool smooth)
    {
        return SeriesFactory.CreateSeries(context, x, y, width, values, visitor, smooth, null);
    }

    internal static TextLayoutBase CreateSeries(LayoutContext context, float x, float y, float width, double[] values, ReportVisitor visitor, bool smooth, RenderOptions5 options)
    {
        TextLayoutBase series;
        if (smooth)
        {
            series = new SmoothSeries(context, x, y, width, values);
        }
        else
        {
            series = new TextLineComposer(context, x, y, width, values);
        }
        series.Visitor = visitor;
        series.Options = options;
        series.SplitLines();
        return series;
    }

    internal static TextLineLayout CreateTrendSeries(LayoutContext context, float x, float y, float width, double[] values)
    {
        TextLineLayout layout = new TextLineLayout(context, x, y, width, values);
        layout.SplitLines();
        return layout;
    }
}
