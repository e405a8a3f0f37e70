/*
 * Turns width properties read from property bags into PreferredWidth values on tables and cells.
 * ConvertPreferredWidth is the shared parser: a percentage-kind value becomes a percent width and
 * anything else a points width from its line width. A cssb() other than 1 or a negative number
 * gives null. Table widths may lose half of each outer border. Cell widths come from the cell,
 * else from the column summed over spanned columns, and may then gain paddings and half borders,
 * capped at 1080.
 */
using System;
using ZenbeMex;
using ZenbeMex.Tables;

#pragma warning disable 1591

internal static class TableWidthCalculator
{
    internal static void ApplyTablePreferredWidth(PropertyBag2 properties, ZenbeMex.Tables.Table table, BorderInfo leftBorderInfo, BorderInfo rightBorderInfo)
    {
        PropertyValue widthValue = properties[StringTable.cgza(1247139337)];
        if (widthValue == null)
        {
            return;
        }
        PreferredWidth width = ConvertPreferredWidth(widthValue.bmlt());
        if (width == null)
        {
            return;
        }
        // The width is reduced by half of each outer border only when both fjay() and fjaw() hold.
        if (width.fjay() && width.fjaw())
        {
            double value = width.Value;
            bool isRightToLeft = table.FirstRow.fjbi().bjev().bjdb();
            // In right-to-left order the first cell's outer edge is its right border and the last
            // cell's is its left border.
            Border firstBorder = isRightToLeft ? table.FirstRow.FirstCell.CellFormat.Borders.Right : table.FirstRow.FirstCell.CellFormat.Borders.Left;
            Border lastBorder = isRightToLeft ? table.FirstRow.LastCell.CellFormat.Borders.Left : table.FirstRow.LastCell.CellFormat.Borders.Right;
            // For example, 500 with border widths 4 and 2 gives 500 - 2 - 1 = 497 before
            // MathUtil.adye with bounds 0 and 1080.
            width = PreferredWidth.fjas(MathUtil.adye(value - GetBorderWidth(firstBorder, leftBorderInfo) / 2D - GetBorderWidth(lastBorder, rightBorderInfo) / 2D, 0D, 1080D));
        }
        table.PreferredWidth = width;
    }
    internal static void ApplyCellPreferredWidth(CellFormat cellFormat, PropertyBag2 cellProperties, PropertyBag2 columnProperties, PropertyBag2[] spannedColumns, BorderSet2 borders, bool includeSpacing, bool adjustPadding, bool useMinimumWidth)
    {
        // Padding is widened only when both flags are true, and this happens before the width is
        // resolved.
        if (includeSpacing & adjustPadding)
        {
            AdjustPaddingForBorders(cellProperties, borders, cellFormat);
        }
        PreferredWidth width = ResolveCellWidth(cellProperties, columnProperties, spannedColumns, useMinimumWidth);
        if (width == null)
        {
            return;
        }
        // Percent widths are applied as read, with no padding or border added.
        if (width.Type == ZenbeMex.Tables.PreferredWidthType.Percent)
        {
            cellFormat.PreferredWidth = width;
            return;
        }
        double total = width.Value;
        // For example, width 100 with paddings 5 and 5 and borders 2 and 4 gives 100 + 5 + 1 + 5 +
        // 2 = 113.
        if (includeSpacing)
        {
            double leftPadding = GetLength(cellProperties[StringTable.cgza(1247615987)]);
            total += leftPadding;
            total += GetBorderWidth(cellFormat.Borders.Left, borders.LeftBorder()) / 2D;
            double rightPadding = GetLength(cellProperties[StringTable.cgza(1247615957)]);
            total += rightPadding;
            total += GetBorderWidth(cellFormat.Borders.Right, borders.RightBorder()) / 2D;
        }
        // A total of zero or less leaves the cell's existing preferred width untouched; larger
        // totals are capped at 1080.
        if (total > 0D)
        {
            total = Math.Min(total, 1080D);
            cellFormat.PreferredWidth = PreferredWidth.fjas(total);
        }
    }
    internal static PreferredWidth ConvertPreferredWidth(MergeResult result)
    {
        // Any cssb() result other than 1 yields null.
        if (result.cssb() != 1)
        {
            return null;
        }
        PreferredWidth width = null;
        Value2 value = result.cssi();
        if (value.GetKind() == ValueKind4.ezap)
        {
            double percent = value.GetNumber();
            // Negative numbers yield null; other values pass through fjat or fjau before the width
            // is built.
            if (percent >= 0D)
            {
                percent = PreferredWidth.fjat(percent);
                width = PreferredWidth.fjar(percent);
            }
        }
        else
        {
            double points = BorderHelper2.GetLineWidth(value);
            if (points >= 0D)
            {
                points = PreferredWidth.fjau(points);
                width = PreferredWidth.fjas(points);
            }
        }
        return width;
    }
    /// <summary>
    /// The cell's own width wins. A column width is combined with every spanned column by summing
    /// fjat() values, so 100, 50 and 30 give a width of 180 of the column's type. A spanned column
    /// with no width, or with a different type, makes the result null. When spannedColumns is null,
    /// the column width is returned as read.
    /// </summary>
    private static PreferredWidth ResolveCellWidth(PropertyBag2 cellProperties, PropertyBag2 columnProperties, PropertyBag2[] spannedColumns, bool useMinimumWidth)
    {
        PreferredWidth width = ReadPreferredWidth(cellProperties, useMinimumWidth);
        if (width != null)
        {
            return width;
        }
        width = ReadPreferredWidth(columnProperties, useMinimumWidth);
        if (width != null && spannedColumns != null)
        {
            int sum = width.fjat();
            foreach (PropertyBag2 column in spannedColumns)
            {
                PreferredWidth columnWidth = ReadPreferredWidth(column, useMinimumWidth);
                if (columnWidth == null || columnWidth.Type != width.Type)
                {
                    width = null;
                    break;
                }
                sum += columnWidth.fjat();
            }
            if (width != null)
            {
                width = PreferredWidth.fjar(width.Type, sum);
            }
        }
        return width;
    }
    private static PreferredWidth ReadPreferredWidth(PropertyBag2 properties, bool useMinimumWidth)
    {
        PreferredWidth width = null;
        // A percent minimum is discarded, so only an absolute minimum can raise a width.
        PreferredWidth minimumWidth = null;
        PropertyValue minimumValue = properties[StringTable.cgza(1247614265)];
        if (minimumValue != null)
        {
            minimumWidth = ConvertPreferredWidth(minimumValue.bmlt());
            if (minimumWidth != null && minimumWidth.Type == PreferredWidthType.Percent)
            {
                minimumWidth = null;
            }
        }
        PropertyValue widthValue = properties[StringTable.cgza(1247139337)];
        if (widthValue != null)
        {
            width = ConvertPreferredWidth(widthValue.bmlt());
            // A width below a minimum of the same type is raised to it: width 50 with minimum 80
            // gives 80.
            if (width != null && minimumWidth != null && minimumWidth.Type == width.Type && width.Value < minimumWidth.Value)
            {
                width = minimumWidth;
            }
        }
        else if (useMinimumWidth)
        {
            // Without a width property, the minimum is used only when useMinimumWidth is set.
            width = minimumWidth;
        }
        return width;
    }
    private static void AdjustPaddingForBorders(PropertyBag2 properties, BorderSet2 borders, CellFormat cellFormat)
    {
        // Each padding grows by half the border on its side, but only when it is already positive
        // and the bag lacks the property checked for that side.
        if (cellFormat.RightPadding > 0D && properties[StringTable.cgza(1247620198)] == null)
        {
            cellFormat.RightPadding += GetBorderWidth(cellFormat.Borders.Right, borders.RightBorder()) / 2D;
        }
        if (cellFormat.LeftPadding > 0D && properties[StringTable.cgza(1247620221)] == null)
        {
            cellFormat.LeftPadding += GetBorderWidth(cellFormat.Borders.Left, borders.LeftBorder()) / 2D;
        }
    }
    private static double GetBorderWidth(Border border, BorderInfo info)
    {
        // Missing or invisible borders count as zero; a BorderInfo, when given, supplies the width
        // instead of the border.
        if (border == null || !border.IsVisible)
        {
            return 0D;
        }
        if (info == null)
        {
            return border.fcqe();
        }
        return info.bsft();
    }
    private static double GetLength(PropertyValue value)
    {
        if (value == null)
        {
            return 0D;
        }
        double length = BorderHelper2.GetWidthOrMin(value.bmlt());
        // A length that MathUtil.adye matches with double.MinValue is treated as 0.
        if (MathUtil.adye(length, double.MinValue))
        {
            length = 0D;
        }
        return length;
    }
}
#pragma warning restore 1591
