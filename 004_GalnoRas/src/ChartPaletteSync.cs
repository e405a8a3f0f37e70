/*
 * Adjusts chart colours in an Aspose.Cells workbook in two independent passes. ProcessSheets
 * restores a point's exact solid area colour on elements that hold only the palette's match for
 * it. ApplyPalette gathers every solid element, line and font colour of all charts into an
 * IndexList and writes the first 56 into the workbook palette. That walk also docks free legends
 * and copies some marker colours.
 */
using Aspose.Cells;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;
#pragma warning disable CS1591
internal static class ChartPaletteSync
{
    internal static void ProcessSheets(Workbook workbook)
    {
        foreach (var worksheet in workbook.Worksheets)
            ProcessSheet(worksheet);
    }

    private static void ProcessSheet(Worksheet worksheet)
    {
        foreach (var chart in worksheet.Charts)
            ProcessChart(chart);
    }

    private static void ProcessChart(Chart chart)
    {
        foreach (var series in chart.NSeries)
            ProcessSeries(series, chart.Worksheet.Workbook);
    }

    private static void ProcessSeries(Series series, Workbook workbook)
    {
        // Series-level formats are handled only when the series is not colour-varied, but the
        // individual points are processed in either case.
        if (!series.IsColorVaried)
            ProcessPoint(new SeriesPointSource(series), series, workbook);

        foreach (var item in new SeriesPointEnumerator(series))
        {
            var chartPoint = new ChartPointAdapter((ChartPoint)item);

            ProcessPoint(chartPoint, series, workbook);
        }
    }

    private static void ProcessPoint(IShapeGeometry2 point, Series series, Workbook workbook)
    {
        var general = GetElementKinds(series.Type);

        if (general == ElementKind.None)
            return;

        // Only a solid area fill supplies a reference colour; any other fill ends the work for
        // this point.
        if (!ChartFormatHelper.IsSolidArea(point.__ne0b7ef5971691138779f9ca7()))
            return;

        var backColor = ChartFormatHelper.GetAreaArgb(point.__ne0b7ef5971691138779f9ca7());
        int transformedBackColor = 0;
        bool transformed = false;

        // A kind in ChartKindMap is handled only when all its bits are in the chart's mask and
        // that element is solidly formatted.
        foreach (ElementKind area in ChartFormatHelper.ChartKindMap)
        {
            if ((general & area) != area) continue;
            if (!ChartFormatHelper.IsSolidFormatted(point, area)) continue;
            // Markers are always set to the area colour, without the palette comparison made for
            // the other elements.
            if (area == ElementKind.Marker)
            {
                ChartFormatHelper.SetElementArgb(point, area, backColor);
                continue;
            }

            int value = ChartFormatHelper.GetElementArgb(point, area);
            if (value == backColor) continue;

            // The palette match is looked up at most once per point, and only when some element
            // differs from the area colour.
            if (!transformed)
            {
                transformedBackColor = MatchColor(backColor, workbook);
                transformed = true;
            }

            // Only an element holding exactly the palette match is reset. For example, an area of
            // 0xFF123456 matched to 0xFF103050 turns an element of 0xFF103050 into 0xFF123456.
            if (value == transformedBackColor)
                ChartFormatHelper.SetElementArgb(point, area, backColor);
        }
    }

    /// <summary>
    /// Converts ARGB to a colour, takes the workbook's matching palette colour and converts it back
    /// so it can be compared as an integer.
    /// </summary>
    private static int MatchColor(int color, Workbook workbook)
    {
        return ColorHelper.ToArgb(workbook.GetMatchingColor(ColorHelper.FromArgb(color)));
    }

    /// <summary>
    /// All sheets are collected before anything is written, so every chart competes for the same 56
    /// palette slots.
    /// </summary>
    internal static void ApplyPalette(Workbook workbook)
    {
        var capture = new IndexList();

        foreach (var worksheet in workbook.Worksheets)
            Collect(worksheet, capture);

        WritePalette(capture, workbook);
    }

    private static void Collect(Worksheet worksheet, IndexList capturer)
    {
        foreach (var chart in worksheet.Charts)
            Collect(chart, capturer);
    }

    private static void Collect(Chart chart, IndexList capturer)
    {
        foreach (var series in chart.NSeries)
            Collect(series, capturer);

        // Legend docking is fixed here, during collection, and it changes the chart itself.
        FixLegendPosition(chart);
        Collect(chart.BackWall, capturer);
        Collect(chart.ChartArea, capturer);
        Collect(chart.Floor, capturer);
        Collect(chart.Line, capturer);
        Collect(chart.PlotArea, capturer);
        Collect(chart.SideWall, capturer);
        Collect(chart.Title, capturer);
        Collect(chart.Walls, capturer);

        if (chart.ShowDataTable)
            Collect(chart.ChartDataTable, capturer);

        if (chart.ShowLegend)
            Collect(chart.Legend, capturer);

        // Axes 0 through 4 are fetched by index, and hidden ones add nothing.
        for (int index = 0; index < 5; index++)
            Collect(SheetCellHelpers.GetAxis(chart, index), capturer);
    }

    private static void Collect(Series series, IndexList capturer)
    {
        bool colorVaried = series.IsColorVaried;

        // The series-wide format uses the series' colour-varied flag, while each point below is
        // collected with the flag false.
        Collect(new SeriesPointSource(series), series.Type, colorVaried, capturer);

        foreach (var item in new SeriesPointEnumerator(series))
            Collect((ChartPoint)item, series.Type, capturer);

        Collect(series.DataLabels, capturer);

        if (series.HasUpDownBars)
        {
            Collect(series.DownBars.Border, capturer);
            Collect(series.UpBars.Border, capturer);
        }

        if (series.HasDropLines)
            Collect(series.DropLines, capturer);

        if (series.HasHiLoLines)
            Collect(series.HiLoLines, capturer);

        if (series.HasLeaderLines)
            Collect(series.LeaderLines, capturer);

        if (series.HasSeriesLines)
            Collect(series.SeriesLines, capturer);

        foreach (Trendline trendline in series.TrendLines)
            Collect(trendline, capturer);
    }

    private static void Collect(ChartPoint point, ChartType type, IndexList capturer)
    {
        Collect(new ChartPointAdapter(point), type, false, capturer);
        Collect(point.DataLabels, capturer);
    }

    private static void Collect(IShapeGeometry2 point, ChartType type, bool colorVaried, IndexList capturer)
    {
        var general = GetElementKinds(type);

        if (general == ElementKind.None)
            return;

        foreach (ElementKind area in ChartFormatHelper.ChartKindMap)
        {
            if ((general & area) != area) continue;
            if (!ChartFormatHelper.IsSolidFormatted(point, area)) continue;

            AddColor(ChartFormatHelper.GetElementArgb(point, area), capturer);

            // The rest of the loop runs only for a non-varied marker over a solid area. That
            // area's foreground is overwritten with the foreground of the
            // __n16bf5520e28741496968cb70 object.
            if (colorVaried)
                continue;

            if (area != ElementKind.Marker)
                continue;

            if (!ChartFormatHelper.IsSolidArea(point.__ne0b7ef5971691138779f9ca7()))
                continue;

            point.__ne0b7ef5971691138779f9ca7().ForegroundColor = point.__n16bf5520e28741496968cb70().ForegroundColor;
        }
    }

    private static ElementKind GetElementKinds(ChartType type)
    {
        // The mask 14 keeps bits 1 to 3 only: a kind of 15 becomes 14, and a kind of 1 becomes 0.
        return (ElementKind)((int)ChartFormatHelper.GetElementKindForChart(type, false) & 14);
    }

    /// <summary>
    /// Only a shown, undocked legend that does not overlay the plot gets a position computed from
    /// geometry; every other legend keeps its position.
    /// </summary>
    private static void FixLegendPosition(Chart chart)
    {
        if (!chart.ShowLegend) return;
        if (chart.Legend.Position != LegendPositionType.NotDocked) return;
        if (chart.Legend.IsOverLay) return;

        chart.Legend.Position = GetLegendPosition(chart);
    }

    private static LegendPositionType GetLegendPosition(Chart chart)
    {
        int plotX = chart.PlotArea.X;
        int legendX;
        int plotY = chart.PlotArea.Y;
        int plotW = chart.PlotArea.Width;
        int legendY;
        int plotH = chart.PlotArea.Height;

        legendX = chart.Legend.X;
        legendY = chart.Legend.Y;
        int legendW = chart.Legend.Width;
        int legendH = chart.Legend.Height;

        // Checks run in the order above, below, left, right. With plot Y 100 and legend Y 20,
        // height 50, the test 100 > 70 puts the legend above: it becomes Top if its X is at or
        // left of the plot's right edge, and Corner otherwise.
        if (plotY > legendY + legendH)
            return legendX <= plotX + plotW
                ? LegendPositionType.Top
                : LegendPositionType.Corner;

        if (legendY > plotY + plotH)
            return LegendPositionType.Bottom;

        if (plotX > legendX + legendW)
            return LegendPositionType.Left;

        // Reaching here means the legend is not above, below or left of the plot; it becomes Right
        // only when it lies fully to the right, and stays NotDocked otherwise.
        return legendX > plotX + plotW ? LegendPositionType.Right : LegendPositionType.NotDocked;
    }

    private static void Collect(Floor area, IndexList capturer)
    {
        if (area is null) return;
        Collect(area.Border, capturer);
    }

    private static void Collect(Axis axis, IndexList capturer)
    {
        if (!axis.IsVisible) return;

        Collect(axis.AxisLine, capturer);
        Collect(axis.MajorGridLines, capturer);
        Collect(axis.MinorGridLines, capturer);
        Collect(axis.TickLabels.Font, capturer);
        Collect(axis.Title, capturer);

        if (axis.IsDisplayUnitLabelShown)
            Collect((ChartFrame)axis.DisplayUnitLabel, capturer);
    }

    private static void Collect(Title title, IndexList capturer)
    {
        if (!title.IsVisible) return;

        Collect((ChartFrame)title, capturer);
        var characters = title.Characters();
        if (characters != null && characters.Length > 0)
            foreach (var setting in characters)
                Collect(setting.Font, capturer);
    }

    private static void Collect(Legend legend, IndexList capturer)
    {
        Collect((ChartFrame)legend, capturer);

        foreach (LegendEntry entry in legend.LegendEntries)
            Collect(entry, capturer);
    }

    private static void Collect(ChartFrame frame, IndexList capturer)
    {
        Collect(frame.Border, capturer);
        Collect(frame.Font, capturer);
    }

    private static void Collect(ChartDataTable dataTable, IndexList capturer)
    {
        Collect(dataTable.Border, capturer);
        Collect(dataTable.Font, capturer);
    }

    private static void Collect(Line border, IndexList capturer)
    {
        if (ChartFormatHelper.IsSolidLine(border))
            AddColor(ChartFormatHelper.GetLineArgb(border), capturer);
    }

    private static void Collect(Trendline trendline, IndexList capturer)
    {
        Collect(trendline.DataLabels, capturer);
    }

    private static void Collect(DataLabels dataLabels, IndexList capturer)
    {
        Collect(dataLabels.Font, capturer);
    }

    private static void Collect(LegendEntry entry, IndexList capturer)
    {
        Collect(entry.Font, capturer);
    }

    private static void Collect(Font font, IndexList capturer)
    {
        // Font colours are added unconditionally, with no solid-format check.
        AddColor(ColorHelper.ToArgb(font.Color), capturer);
    }

    private static void AddColor(int color, IndexList capturer)
    {
        // Alpha is forced to 255, so colours that differ only in transparency are stored as one
        // entry.
        color = color | unchecked((int)0xff000000);
        // A negative vjp result is read as absent, and its bitwise complement is passed to vjq as
        // the insert position.
        int index = capturer.vjp(color);
        if (index < 0)
        {
            capturer.vjq(~index, color);
        }
    }

    private static void WritePalette(IndexList capturer, Workbook workbook)
    {
        // At most 56 colours are written, to palette indices 0 to 55 in the list's order; any
        // further colours are dropped.
        int quantity = System.Math.Min(capturer.vju(), 56);
        int i = 0;
        while (i < quantity)
        {
            SetPaletteColor(i, capturer[i], workbook);
            i++;
        }
    }

    private static void SetPaletteColor(int index, int color, Workbook workbook)
    {
        color = color | unchecked((int)0xff000000);
        workbook.ChangePalette(ColorHelper.FromArgb(color), index);
    }
}
