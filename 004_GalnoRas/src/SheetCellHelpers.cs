/// <summary>
/// Static helpers over Aspose.Cells objects that read and write cell values with date and time
/// number formats and get or set chart, axis and series titles. They also map a rotated shape's
/// visual width and height onto its stored dimensions, classify chart types, and read or grow
/// merged ranges. The merged-range readers fall back to the cell itself when it is not merged, and
/// MergeCells combines them to extend a merge along one direction. The shape-size helpers share
/// IsRotatedSideways, so the getters and setters always swap in the same cases.
/// </summary>
internal static class SheetCellHelpers
{
    internal static string GetCellText(Aspose.Cells.Cell cell)
    {
        return cell.StringValue;
    }

    /// <summary>
    /// A TimeSpan is stored as its TotalDays fraction, so 6 hours becomes 0.25. Every other value
    /// is stored as given.
    /// </summary>
    internal static void SetCellValue(Aspose.Cells.Cell cell, object value)
    {
        var isTimeSpan = value is System.TimeSpan;
        cell.Value = isTimeSpan ? ((System.TimeSpan)value).TotalDays : value;
        // Date and time values get a number format only when the cell has none yet, so an existing
        // built-in or custom format is kept.
        if (isTimeSpan || SheetCellHelpers.IsDateValue(value))
        {
            var style = cell.GetStyle(false);
            if (!SheetCellHelpers.HasNumberFormat(style))
            {
                // Uses built-in index 20 for TimeSpan values and 22 for DateTime or
                // DateTimeOffset. The StyleFlag applies only the number format and leaves the
                // cell's other style settings untouched.
                style.Number = (isTimeSpan ? 20 : 22);
                cell.SetStyle(style, new Aspose.Cells.StyleFlag
                {
                    NumberFormat = true
                });
            }
        }
    }

    private static bool IsDateValue(object value)
    {
        return value is System.DateTime || value is System.DateTimeOffset;
    }

    /// <summary>
    /// A style counts as formatted when its built-in number index is not 0 or its custom format
    /// string has text.
    /// </summary>
    private static bool HasNumberFormat(Aspose.Cells.Style style)
    {
        return style.Number != 0 || TextUtilities.HasText(style.Custom);
    }

    internal static string GetShapeText(Aspose.Cells.Drawing.Shape shape)
    {
        return shape.Text;
    }

    internal static string GetChartTitle(Aspose.Cells.Drawing.ChartShape shape)
    {
        return shape.Chart.Title.Text;
    }

    internal static void SetChartTitle(Aspose.Cells.Drawing.ChartShape shape, string text)
    {
        SheetCellHelpers.SetTitleText(shape.Chart.Title, text);
    }

    internal static string GetAxisTitle(Aspose.Cells.Drawing.ChartShape shape, int axisIndex)
    {
        return SheetCellHelpers.GetAxis(shape.Chart, axisIndex).Title.Text;
    }

    internal static void SetAxisTitle(Aspose.Cells.Drawing.ChartShape shape, int axisIndex, string text)
    {
        SheetCellHelpers.SetTitleText(SheetCellHelpers.GetAxis(shape.Chart, axisIndex).Title, text);
    }

    /// <summary>
    /// The character runs are read before Text is replaced so that, when at least one run existed,
    /// the first run's font can afterwards be copied onto the title font.
    /// </summary>
    private static void SetTitleText(Aspose.Cells.Charts.Title title, string text)
    {
        var characters = title.Characters();
        title.Text = text;
        if (characters != null && characters.Length != 0)
        {
            FontHelper2.CopyFontSettings(characters[0].Font, title.Font);
        }
    }

    /// <summary>
    /// Maps indexes 0 to 4 onto the category, second category, second value, series and value axes.
    /// Any other index throws ArgumentOutOfRangeException.
    /// </summary>
    internal static Aspose.Cells.Charts.Axis GetAxis(Aspose.Cells.Charts.Chart chart, int axisIndex)
    {
        switch (axisIndex)
        {
            case 0:
                return chart.CategoryAxis;

            case 1:
                return chart.SecondCategoryAxis;

            case 2:
                return chart.SecondValueAxis;

            case 3:
                return chart.SeriesAxis;

            case 4:
                return chart.ValueAxis;

            default:
                throw new System.ArgumentOutOfRangeException("axisIndex");
        }
    }

    internal static string GetSeriesName(Aspose.Cells.Drawing.ChartShape shape, int seriesIndex)
    {
        return SheetCellHelpers.GetSeriesDisplayName(shape.Chart.NSeries[seriesIndex]);
    }

    internal static string GetSeriesDisplayName(Aspose.Cells.Charts.Series series)
    {
        return series.DisplayName;
    }

    /// <summary>
    /// True only for Move and MoveAndSize placements; every other placement returns false.
    /// </summary>
    internal static bool IsMoveOrSizeWithCells(Aspose.Cells.Drawing.Shape shape)
    {
        var placement = shape.Placement;
        return placement == Aspose.Cells.Drawing.PlacementType.Move || placement == Aspose.Cells.Drawing.PlacementType.MoveAndSize;
    }

    /// <summary>
    /// For a shape turned roughly a quarter turn, the stored width is what appears as its height,
    /// so the two are swapped here and in the three helpers below.
    /// </summary>
    internal static double GetVisualHeight(Aspose.Cells.Drawing.Shape shape)
    {
        return SheetCellHelpers.IsRotatedSideways(shape) ? shape.WidthPt : shape.HeightPt;
    }

    internal static void SetVisualHeight(Aspose.Cells.Drawing.Shape shape, double value)
    {
        if (SheetCellHelpers.IsRotatedSideways(shape))
        {
            shape.WidthPt = value;
            return;
        }

        shape.HeightPt = value;
    }

    internal static double GetVisualWidth(Aspose.Cells.Drawing.Shape shape)
    {
        return SheetCellHelpers.IsRotatedSideways(shape) ? shape.HeightPt : shape.WidthPt;
    }

    internal static void SetVisualWidth(Aspose.Cells.Drawing.Shape shape, double value)
    {
        if (SheetCellHelpers.IsRotatedSideways(shape))
        {
            shape.HeightPt = value;
            return;
        }

        shape.WidthPt = value;
    }

    /// <summary>
    /// Normalises the angle before testing. For example, -90 becomes 270 and 450 becomes 90, and
    /// both count as sideways, while -30 becomes 330 and does not. An angle of exactly 360 stays
    /// 360 and is not sideways.
    /// </summary>
    private static bool IsRotatedSideways(Aspose.Cells.Drawing.Shape shape)
    {
        var angle = shape.RotationAngle;
        if (angle < 0.0)
        {
            var turns = (int)(0.0 - angle) / 360;
            angle += (double)(turns + 1) * 360.0;
        }
        else if (angle > 360.0)
        {
            var turns = (int)angle / 360;
            angle -= (double)turns * 360.0;
        }

        // Sideways means within 45 to below 135 degrees, or 225 to below 315.
        return (angle >= 45.0 && angle < 135.0) || (angle >= 225.0 && angle < 315.0);
    }

    internal static bool IsSeriesTypeInGroup(Aspose.Cells.Drawing.ChartShape shape, int seriesIndex)
    {
        var type = shape.Chart.NSeries[seriesIndex].Type;
        // Relies on the ChartType enum order, treating every value from Scatter through
        // ScatterConnectedByLinesWithoutDataMarker as scatter, and adds the bubble types.
        return (type >= Aspose.Cells.Charts.ChartType.Scatter && type <= Aspose.Cells.Charts.ChartType.ScatterConnectedByLinesWithoutDataMarker) || SheetCellHelpers.IsDoubleAxisChartType(type);
    }

    internal static bool IsSeriesChartTypeSupported(Aspose.Cells.Drawing.ChartShape shape, int seriesIndex)
    {
        return SheetCellHelpers.IsDoubleAxisChartType(shape.Chart.NSeries[seriesIndex].Type);
    }

    internal static bool IsDoubleAxisChartType(Aspose.Cells.Charts.ChartType chartType)
    {
        return chartType == Aspose.Cells.Charts.ChartType.Bubble || chartType == Aspose.Cells.Charts.ChartType.Bubble3D;
    }

    internal static bool RequiresSpecialAxis(Aspose.Cells.Charts.ChartType chartType)
    {
        // True for the pie and doughnut families, including the exploded and 3D forms, plus the
        // PiePie and PieBar types checked by IsOtherChartType.
        return chartType == Aspose.Cells.Charts.ChartType.Doughnut || chartType == Aspose.Cells.Charts.ChartType.DoughnutExploded || chartType == Aspose.Cells.Charts.ChartType.Pie || chartType == Aspose.Cells.Charts.ChartType.Pie3D || chartType == Aspose.Cells.Charts.ChartType.PieExploded || chartType == Aspose.Cells.Charts.ChartType.Pie3DExploded || SheetCellHelpers.IsOtherChartType(chartType);
    }

    internal static bool IsOtherChartType(Aspose.Cells.Charts.ChartType chartType)
    {
        return chartType == Aspose.Cells.Charts.ChartType.PiePie || chartType == Aspose.Cells.Charts.ChartType.PieBar;
    }

    /// <summary>
    /// This and the next three helpers describe a cell that is not merged as a 1x1 range at its own
    /// row and column.
    /// </summary>
    internal static int GetMergedFirstRow(Aspose.Cells.Cell cell)
    {
        var mergedRange = cell.GetMergedRange();
        if (mergedRange == null)
        {
            return cell.Row;
        }

        return mergedRange.FirstRow;
    }

    internal static int GetMergedFirstColumn(Aspose.Cells.Cell cell)
    {
        var mergedRange = cell.GetMergedRange();
        if (mergedRange == null)
        {
            return cell.Column;
        }

        return mergedRange.FirstColumn;
    }

    internal static int GetMergedRowCount(Aspose.Cells.Cell cell)
    {
        var mergedRange = cell.GetMergedRange();
        if (mergedRange == null)
        {
            return 1;
        }

        return mergedRange.RowCount;
    }

    internal static int GetMergedColumnCount(Aspose.Cells.Cell cell)
    {
        var mergedRange = cell.GetMergedRange();
        if (mergedRange == null)
        {
            return 1;
        }

        return mergedRange.ColumnCount;
    }

    internal static bool HasMergedSpan(Aspose.Cells.Cell cell, bool horizontal)
    {
        return horizontal ? (SheetCellHelpers.GetMergedColumnCount(cell) > 1) : (SheetCellHelpers.GetMergedRowCount(cell) > 1);
    }

    /// <summary>
    /// Starts from the merged origin and size of cell and adds other's span along the chosen
    /// direction only. Other's position is never used. For example, a 1x2 merge starting at B3 plus
    /// a one-column other, merged horizontally, becomes a 1x3 merge starting at B3.
    /// </summary>
    internal static void MergeCells(Aspose.Cells.Cell cell, Aspose.Cells.Cell other, bool horizontal)
    {
        var firstColumn = SheetCellHelpers.GetMergedFirstColumn(cell);
        var firstRow = SheetCellHelpers.GetMergedFirstRow(cell);
        var columnCount = SheetCellHelpers.GetMergedColumnCount(cell);
        var rowCount = SheetCellHelpers.GetMergedRowCount(cell);
        if (horizontal)
        {
            columnCount += SheetCellHelpers.GetMergedColumnCount(other);
        }
        else
        {
            rowCount += SheetCellHelpers.GetMergedRowCount(other);
        }

        cell.Worksheet.Cells.Merge(firstRow, firstColumn, rowCount, columnCount);
    }
}
