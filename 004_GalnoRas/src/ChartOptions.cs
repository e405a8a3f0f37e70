/*
 * Copies an Aspose.Cells chart's area colors, line settings, gap sizes, style number and display
 * flags into private fields by calling the StyleBase setter overrides from the constructor. Each
 * value is read back through a differently named StyleBase getter override, so callers must use
 * the pairings below; for example, Tint returns the area background color and Depth returns the
 * gap width. Enum settings are kept as their member names or integer values, so the object holds
 * the chart's state as it was at construction.
 */
using Aspose.Cells.Charts;
using DrawingColor = System.Drawing.Color;

internal sealed class ChartOptions : StyleBase
{
    private DrawingColor backgroundColor;
    private DrawingColor foregroundColor;
    private DrawingColor borderColor;
    private bool lineIsAuto;
    private string lineFormattingType;
    private int lineStyle;
    private int gapDepth;
    private int gapWidth;
    private int style;
    private bool isRectangularCornered;
    private bool showDataTable;
    private bool showLegend;
    private string plotEmptyCellsType;
    private bool lineIsVisible;

    internal ChartOptions(Chart chart)
    {
        BackgroundColor(chart.ChartArea.Area.BackgroundColor);
        ForegroundColor(chart.ChartArea.Area.ForegroundColor);
        BorderColor(chart.ChartArea.Border.Color);
        LineIsAuto(chart.Line.IsAuto);
        var chartLineType = chart.Line.FormattingType;
        // FormattingType is stored as its enum member name, which Caption returns.
        LineFormattingType(chartLineType.ToString());
        // The line style enum is stored as its underlying integer, which Width returns.
        LineStyle((int)chart.Line.Style);
        GapDepth(chart.GapDepth);
        GapWidth(chart.GapWidth);
        Style(chart.Style);
        IsRectangularCornered(chart.IsRectangularCornered);
        ShowLegend(chart.ShowLegend);
        ShowDataTable(chart.ShowDataTable);
        var emptyPlotStyleType = chart.PlotEmptyCellsType;
        // Stored as the enum member name and returned by Label.
        PlotEmptyCellsType(emptyPlotStyleType.ToString());
        LineIsVisible(chart.Line.IsVisible);
    }

    /// <summary>
    /// Returns the chart area background color.
    /// </summary>
    internal override DrawingColor Tint()
    {
        return backgroundColor;
    }

    internal override void BackgroundColor(DrawingColor value)
    {
        backgroundColor = value;
    }

    /// <summary>
    /// Returns the chart area foreground color.
    /// </summary>
    internal override DrawingColor Shade()
    {
        return foregroundColor;
    }

    internal override void ForegroundColor(DrawingColor value)
    {
        foregroundColor = value;
    }

    /// <summary>
    /// Returns the chart area border color.
    /// </summary>
    internal override DrawingColor Highlight()
    {
        return borderColor;
    }

    internal override void BorderColor(DrawingColor value)
    {
        borderColor = value;
    }

    /// <summary>
    /// Returns the line's IsAuto flag; the line's visibility is returned by Active instead.
    /// </summary>
    internal override bool Visibility()
    {
        return lineIsAuto;
    }

    internal override void LineIsAuto(bool value)
    {
        lineIsAuto = value;
    }

    internal override string Caption()
    {
        return lineFormattingType;
    }

    internal override void LineFormattingType(string value)
    {
        lineFormattingType = value;
    }

    internal override int Width()
    {
        return lineStyle;
    }

    internal override void LineStyle(int value)
    {
        lineStyle = value;
    }

    /// <summary>
    /// Returns the gap depth; the gap width comes from Depth.
    /// </summary>
    internal override int Height()
    {
        return gapDepth;
    }

    internal override void GapDepth(int value)
    {
        gapDepth = value;
    }

    internal override int Depth()
    {
        return gapWidth;
    }

    internal override void GapWidth(int value)
    {
        gapWidth = value;
    }

    /// <summary>
    /// Returns the chart's style number.
    /// </summary>
    internal override int Weight()
    {
        return style;
    }

    internal override void Style(int value)
    {
        style = value;
    }

    /// <summary>
    /// Returns true when the chart has rectangular corners.
    /// </summary>
    internal override bool Enabled()
    {
        return isRectangularCornered;
    }

    internal override void IsRectangularCornered(bool value)
    {
        isRectangularCornered = value;
    }

    /// <summary>
    /// Returns the data-table flag.
    /// </summary>
    internal override bool Selected()
    {
        return showDataTable;
    }

    internal override void ShowDataTable(bool value)
    {
        showDataTable = value;
    }

    /// <summary>
    /// Returns true when the legend is shown, not when it is hidden.
    /// </summary>
    internal override bool Hidden()
    {
        return showLegend;
    }

    internal override void ShowLegend(bool value)
    {
        showLegend = value;
    }

    internal override string Label()
    {
        return plotEmptyCellsType;
    }

    internal override void PlotEmptyCellsType(string value)
    {
        plotEmptyCellsType = value;
    }

    /// <summary>
    /// Returns the line's IsVisible flag.
    /// </summary>
    internal override bool Active()
    {
        return lineIsVisible;
    }

    internal override void LineIsVisible(bool value)
    {
        lineIsVisible = value;
    }
}
