/*
 * Builds CSS property collections (ContextProvider) for HTML table export. BuildCellStyle covers a
 * cell's width, vertical alignment, padding, shading, borders and vertical-text rotation.
 * BuildRowStyle sets a row's height. BuildTableStyle sets the table width, places the table
 * through margins or positioning distances, and handles spacing and border rendering. The static
 * helpers convert padding values to points and subtract half of a visible border's width, so that
 * content plus border matches the formatted size. No state is kept between calls; each call fills
 * and returns a new ContextProvider.
 */
using System;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Saving;
using ZenbeMex.Tables;

/// <summary>
/// Helper methods that build CSS styles for tables, rows and cells.
/// </summary>
internal static class TableStyleWriter
{
    //----------------------------------------------------------
    // Row, table, cell properties
    //----------------------------------------------------------

    /// <summary>
    /// Builds CSS rules that specify cell's width, vertical alignment, padding, shading and borders.
    /// </summary>
    internal static ContextProvider BuildCellStyle(TableContext ctx, CellContext cellContext, HtmlElementSizeOutputMode widthOutputMode,
        bool suppressAllBorders, bool inlineAllCssStyles, bool isInTable, bool exportAllPaddings)
    {
        // row is null whenever cell is null; the later code that reads row is guarded by a cell !=
        // null check.
        ContextProvider cssStyle = new ContextProvider();
        CellPropertyBag props = cellContext.GetFormatSource().GetProperties();
        Cell cell = cellContext.GetCell();
        Row row = cell != null ? cell.ParentRow : null;

        // Do not export width for merged cells as it affects the table and overall layout.
        if (cellContext.GetMergeState() <= 1 || props.GetPreferredWidth().Type != PreferredWidthType.Percent)
        {
            // Reached when the merge state is at most 1 or the width is not a percentage, so a
            // merged cell can still get a points width but never a percent width.
            switch (props.GetPreferredWidth().Type)
            {
                case PreferredWidthType.Percent:
                    // Percent widths are written in every output mode except None; points widths
                    // only in All mode, and only when the content width left over is positive.
                    if (widthOutputMode != HtmlElementSizeOutputMode.None)
                        cssStyle.Apply(StringTable.GetString(1247139337), props.GetPreferredWidth().Value);
                    break;

                case PreferredWidthType.Points:
                    if (widthOutputMode == HtmlElementSizeOutputMode.All)
                    {
                        // Example: a fixed 100 pt width inside a table, paddings that convert to 5
                        // pt and 2 pt visible side borders. Each padding drops to 4 pt, giving 100
                        // − 4 − 4 − 1 − 1 = 90 pt.
                        double width = GetContentWidth(props, isInTable);
                        if (width > 0)
                            cssStyle.Set(StringTable.GetString(1247139337), width, UnitKind.Point);
                    }
                    break;
            }
        }

        cssStyle.Set(StringTable.GetString(1247612037), AlignmentMapper.ToCssValue(props.GetVerticalAlignment()));

        // The second and fourth values have half a border width subtracted when isInTable; the
        // first and third are only converted to points.
        WritePadding(
            PointConverter.ToPoints(props.GetTopMargin()),
            GetCompensatedPadding(props.GetRightMargin(), props.GetRightBorder(), isInTable),
            PointConverter.ToPoints(props.GetLeftMargin()),
            GetCompensatedPadding(props.GetBottomMargin(), props.GetLeftBorder(), isInTable),
            exportAllPaddings, cssStyle);

        // With inline styles, AddBorderPaddings may set padding entries again after WritePadding.
        if (inlineAllCssStyles)
            AddBorderPaddings(props, cssStyle);

        ShadingConverter.WriteShading(props.GetShading(), cssStyle);

        // Inside a table, an outer edge whose cell border equals NoBorder falls back to the
        // matching row-format border.
        Border topBorder = props.GetTopBorder();
        Border bottomBorder = props.GetBottomBorder();
        Border leftBorder = props.GetLeftBorder();
        Border rightBorder = props.GetRightBorder();

        // Adjust borders for the outside cells of the table and outside rows of the table.
        if (isInTable && cell != null)
        {
            if (row.IsFirstRow && Border.NoBorder.Equals(topBorder))
                topBorder = row.RowFormat.Borders.Top;
            if (row.IsLastRow && Border.NoBorder.Equals(bottomBorder))
                bottomBorder = row.RowFormat.Borders.Bottom;
            if (cell.IsFirstCell && Border.NoBorder.Equals(leftBorder))
                leftBorder = row.RowFormat.Borders.Left;
            if (cell.IsLastCell && Border.NoBorder.Equals(rightBorder))
                rightBorder = row.RowFormat.Borders.Right;
        }

        // Runs after the fallback above, so suppression wins: the outer edges of the table become
        // null.
        if (suppressAllBorders && cell != null)
        {
            if (row.IsFirstRow)
                topBorder = null;
            if (row.IsLastRow)
                bottomBorder = null;
            if (cell.IsFirstCell)
                leftBorder = null;
            if (cell.IsLastCell)
                rightBorder = null;
        }

        bool isBidi = cell != null && cell.GetCellFormat().Bidi;

        // The rendered borders start equal to the computed ones; the collapsed inside-border case
        // below may replace them, while the computed set still goes to Render.
        Border renderedTopBorder = topBorder;
        Border renderedBottomBorder = bottomBorder;
        Border renderedLeftBorder = leftBorder;
        Border renderedRightBorder = rightBorder;

        BorderOptions options = new BorderOptions();

        if (inlineAllCssStyles)
        {
            options.SetInlineStyles(true);
            // Collapsing needs a table without cell spacing, borders not suppressed, full mode and
            // a first row; with inline styles and any of these missing, separated mode is used.
            if (ctx.GetTable() != null && !ctx.GetTable().AllowCellSpacing && !suppressAllBorders &&
                !ctx.IsSimpleMode() && ctx.GetTable().FirstRow != null)
            {
                options.SetCollapsed(true);

                Border tableBorder = row != null ? (Border)((RowNode)row).GetAttribute(4090) : null;
                Border insideTopBorder = cellContext.GetBorder(3110);
                Border insideBottomBorder = cellContext.GetBorder(3130);

                // Inside borders are used when the table border is set and either a non-first row
                // lacks an inside top border or a non-last row lacks an inside bottom border (&&
                // binds tighter than ||).
                if (tableBorder != null && tableBorder.IsSet() &&
                    (!row.IsFirstRow && insideTopBorder == null || !row.IsLastRow && insideBottomBorder == null))
                {
                    renderedTopBorder = insideTopBorder;
                    renderedBottomBorder = insideBottomBorder;
                    renderedLeftBorder = cellContext.GetBorder(3120);
                    renderedRightBorder = cellContext.GetBorder(3140);
                    options.SetInsideBorders(true);
                    options.SetVerticalRendered(true);
                }
            }
            else
            {
                options.SetSeparated(true);
            }
        }

        BorderRenderer.Render(cssStyle,
            topBorder, leftBorder, bottomBorder, rightBorder,
            renderedTopBorder, renderedLeftBorder, renderedBottomBorder, renderedRightBorder,
            isBidi, options, true);

        // Cell's vertical text
        if (IsVerticalText(props) && cell != null)
        {
            // The vertical-text entries are read from the cell's own format properties, not from
            // the cellContext properties used above.
            AddVerticalTextStyle(cssStyle, cell);

            // Upward text also gets the same 180-degree rotation under four property keys that
            // share one value key.
            if (props.GetTextOrientation() == TextOrientation.Upward)
            {
                // Rotate the cell and it's child elements by 180 degrees to show the text upside down
                ArgumentList transformRotate180 = new ArgumentList(new ColorKind2[] { new RotateTransform(180) });
                cssStyle.Set(StringTable.GetString(1247104887), StringTable.GetString(1247208887), transformRotate180);
                cssStyle.Set(StringTable.GetString(1247080756), StringTable.GetString(1247208887), transformRotate180);
                cssStyle.Set(StringTable.GetString(1247104911), StringTable.GetString(1247208887), transformRotate180);
                cssStyle.Set(StringTable.GetString(1247104858), StringTable.GetString(1247208887), transformRotate180);
            }
        }

        return cssStyle;
    }

    /// <summary>
    /// True if the given orientation is vertical (i.e downward or upward).
    /// </summary>
    internal static bool IsVerticalText(CellPropertyBag props)
    {
        // Every orientation except the two horizontal ones counts as vertical.
        return props.GetTextOrientation() != TextOrientation.Horizontal &&
               props.GetTextOrientation() != TextOrientation.HorizontalRotatedFarEast;
    }

    internal static void AddVerticalTextStyle(ContextProvider builder, Cell cell)
    {
        // Vertical text orientation
        TextOrientation orientation = cell.GetFormatSource().GetProperties().GetTextOrientation();
        // The orientation value is written for every orientation; only Downward, Upward and
        // VerticalFarEast get the extra entries.
        builder.Set(StringTable.GetString(1247614527), EnumNames.ToCssString(orientation));
        switch (orientation)
        {
            // Text is rotated clockwise by 90 degrees or counterclockwise by 90 degrees.
            case TextOrientation.Downward:
            case TextOrientation.Upward:
            case TextOrientation.VerticalFarEast:
                builder.Set(StringTable.GetString(1247103445), StringTable.GetString(1247103430));

                CellVerticalAlignment verticalAlignment =
                    cell.GetFormatSource().GetProperties().GetVerticalAlignment();

                // Top alignment adds one entry and Center adds two; Bottom and any other alignment
                // add nothing.
                if (verticalAlignment == CellVerticalAlignment.Top)
                {
                    builder.Set(StringTable.GetString(1247618061), StringTable.GetString(1247159308));
                }
                else if (verticalAlignment == CellVerticalAlignment.Center)
                {
                    builder.Set(StringTable.GetString(1247618061), StringTable.GetString(1247159308));
                    builder.Set(StringTable.GetString(1247615968), StringTable.GetString(1247159308));
                }

                break;
        }

        // The row's format height is always written in points, whatever its height rule.
        builder.Set(StringTable.GetString(1247139313), cell.ParentRow.RowFormat.Height, UnitKind.Point);
    }

    /// <summary>
    /// Adds CSS rules that specify row's height.
    /// </summary>
    internal static ContextProvider BuildRowStyle(RowState state)
    {
        ContextProvider cssStyle = new ContextProvider();
        RowFormat fmt = state.GetRow().RowFormat;
        // MinValue stays in place unless a branch assigns a value, so an Auto height rule with no
        // positive state value writes no height.
        double height = double.MinValue;

        // A positive value from the state takes precedence over the row format height.
        if (state.GetWidthPercent() > 0)
            height = state.GetWidthPercent();
        else if (fmt.HeightRule != HeightRule.Auto)
            height = fmt.Height;

        if (height > 0)
            cssStyle.Set(StringTable.GetString(1247139313), height, UnitKind.Point);

        return cssStyle;
    }


    internal static ContextProvider BuildTableStyle(TableContext ctx, double leftIndent,
        HtmlElementSizeOutputMode widthOutputMode, bool suppressAllBorders,
        bool inlineAllCssStyles, bool exportTableToFrame)
    {
        Table table = ctx.GetTable();
        ContextProvider cssStyle = new ContextProvider();

        PreferredWidth preferredWidth = table.PreferredWidth;

        // An auto width writes nothing. Points widths need All mode, and percent widths need any
        // mode other than None.
        if (!preferredWidth.IsAuto())
        {
            if (preferredWidth.IsPoints() && widthOutputMode == HtmlElementSizeOutputMode.All)
            {
                // A fixed width is widened by half of the first cell's left border and half of the
                // last cell's right border: 300 pt with visible 2 pt and 4 pt borders becomes 303
                // pt.
                double width = preferredWidth.Value;

                // Calculate total width to cover the border size
                if (preferredWidth.IsFixed())
                    width += GetHalfBorderWidth(table.FirstRow.FirstCell.CellFormat.Borders.Left)
                             + GetHalfBorderWidth(table.FirstRow.LastCell.CellFormat.Borders.Right);

                cssStyle.Set(StringTable.GetString(1247139337), width, UnitKind.Point);
            }
            else
            {
                if (preferredWidth.IsPercent() && widthOutputMode != HtmlElementSizeOutputMode.None)
                    cssStyle.Apply(StringTable.GetString(1247139337), preferredWidth.Value);
            }
        }

        // The table properties come from the first row, so this method needs a table that has a
        // first row.
        TableProperties tableProperties = table.FirstRow.GetRowProperties().GetTableProperties();

        if (tableProperties.IsHorizontallyPositioned() || tableProperties.IsVerticallyPositioned())
        {
            string align;
            // Center shares the Right value when the table is bidi and the default value
            // otherwise.
            switch (tableProperties.GetHorizontalAlignment())
            {
                case HorizontalAlignment.Center:
                    align = tableProperties.IsBidi() ? StringTable.GetString(1247259727) : StringTable.GetString(1247104941);
                    break;
                case HorizontalAlignment.Right:
                    align = StringTable.GetString(1247259727);
                    break;
                default:
                    align = StringTable.GetString(1247104941);
                    break;
            }

            cssStyle.Set(StringTable.GetString(1247194453), align);

            // Positioned tables get their four surrounding distances in points, passed in top,
            // right, bottom, left order.
            double left = PointConverter.ToPoints(tableProperties.GetDistanceLeft());
            double right = PointConverter.ToPoints(tableProperties.GetDistanceRight());
            double top = PointConverter.ToPoints(tableProperties.GetDistanceTop());
            double bottom = PointConverter.ToPoints(tableProperties.GetDistanceBottom());

            cssStyle.Set(top, right, bottom, left);
        }
        else
        {
            ColorKind2 leftMargin;
            ColorKind2 rightMargin;

            // Left alignment uses leftIndent points on the left, Center uses auto on both sides,
            // Right uses auto left and zero right; any other alignment throws.
            switch (tableProperties.GetAlignment())
            {
                case TableAlignment.Left:
                    leftMargin = new CellWidth(leftIndent, UnitKind.Point);
                    rightMargin = ColorKind2.Zero;
                    break;
                case TableAlignment.Center:
                    leftMargin = ColorKind2.Auto;
                    rightMargin = ColorKind2.Auto;
                    break;
                case TableAlignment.Right:
                    leftMargin = ColorKind2.Auto;
                    rightMargin = ColorKind2.Zero;
                    break;
                default:
                    throw new InvalidOperationException(StringTable.GetString(1247802378));
            }

            // Bidi swaps the sides: a Left table with a 20 pt indent gets a zero left margin and
            // 20 pt on the right.
            if (tableProperties.IsBidi())
            {
                ColorKind2 swap = leftMargin;
                leftMargin = rightMargin;
                rightMargin = swap;
            }

            // The top and bottom margins are always zero.
            cssStyle.Set(ColorKind2.Zero, rightMargin, ColorKind2.Zero, leftMargin);
        }

        if (table.AllowCellSpacing)
        {
            // With cell spacing, the spacing value is twice CellSpacing, and the first row's
            // borders go to Render as both the computed and the rendered set.
            cssStyle.Set(StringTable.GetString(1247618226), StringTable.GetString(1247738785));
            cssStyle.Set(StringTable.GetString(1247618174), GetCellSpacingTotal(table), UnitKind.Point);

            if (table.FirstRow != null)
            {
                BorderCollection borders = table.FirstRow.RowFormat.Borders;
                BorderOptions rowOptions = new BorderOptions();

                if (inlineAllCssStyles)
                {
                    rowOptions.SetInlineStyles(true);
                    rowOptions.SetSeparated(true);
                }

                BorderRenderer.Render(cssStyle,
                    borders.Top, borders.Left, borders.Bottom, borders.Right,
                    borders.Top, borders.Left, borders.Bottom, borders.Right,
                    table.Bidi, rowOptions, false);
            }
        }
        else
        {
            cssStyle.Set(StringTable.GetString(1247618226), StringTable.GetString(1247738800));
            // With borders suppressed, the first cell's top border is used for all eight border
            // arguments.
            if (suppressAllBorders)
            {
                if (table.FirstRow != null && table.FirstRow.FirstCell != null)
                {
                    Border b = table.FirstRow.FirstCell.CellFormat.Borders.Top;
                    BorderOptions rowOptions = new BorderOptions();

                    if (inlineAllCssStyles)
                    {
                        rowOptions.SetInlineStyles(true);
                        rowOptions.SetSeparated(true);
                    }

                    BorderRenderer.Render(cssStyle, b, b, b, b, b, b, b, b, table.Bidi, rowOptions, false);
                }
            }
            else
            {
                // Without spacing or suppression, only the rendered set is given (the computed set
                // is null), in collapsed, vertical-rendered mode; simple mode skips this.
                if (!ctx.IsSimpleMode() && table.FirstRow != null)
                {
                    BorderCollection borders = table.FirstRow.RowFormat.Borders;
                    BorderOptions rowOptions = new BorderOptions();

                    if (inlineAllCssStyles)
                        rowOptions.SetInlineStyles(true);

                    rowOptions.SetVerticalRendered(true);
                    rowOptions.SetCollapsed(true);

                    BorderRenderer.Render(cssStyle, null, null, null, null,
                        borders.Top, borders.Left, borders.Bottom, borders.Right,
                        table.Bidi, rowOptions, false);
                }
            }
        }

        // Inside horizontal and vertical borders are added only with inline styles and no cell
        // spacing.
        if (inlineAllCssStyles && !table.AllowCellSpacing)
        {
            BorderOptions insideOptions = new BorderOptions();
            insideOptions.SetInlineStyles(true);
            insideOptions.SetCollapsed(true);

            Border inBorder = table.FirstRow.GetRowProperties().GetInsideHorizontalBorder();
            if (inBorder != null)
                BorderRenderer.Render(cssStyle, inBorder, BorderType.Horizontal, insideOptions);

            inBorder = table.FirstRow.GetRowProperties().GetInsideVerticalBorder();
            if (inBorder != null)
                BorderRenderer.Render(cssStyle, inBorder, BorderType.Vertical, insideOptions);
        }

        // Export to a frame ends with a four-zero Apply after all the other entries.
        if (exportTableToFrame)
            cssStyle.Apply(0, 0, 0, 0);

        return cssStyle;
    }

    internal static double GetCellSpacingTotal(Table table)
    {
        // Example: a CellSpacing of 1.5 gives 3.
        return table.CellSpacing * 2;
    }

    private static void WritePadding(double top, double right, double bottom, double left,
        bool exportAllPaddings, ContextProvider cssStyle)
    {
        // A side is exported when exportAllPaddings is set or its value is nonzero. All four
        // together produce one Apply; otherwise only the exported sides are set one by one, so top
        // 0 with the other sides at 5 gives three entries.
        bool exportTop = exportAllPaddings || !MathUtil.IsZero(top);
        bool exportRight = exportAllPaddings || !MathUtil.IsZero(right);
        bool exportBottom = exportAllPaddings || !MathUtil.IsZero(bottom);
        bool exportLeft = exportAllPaddings || !MathUtil.IsZero(left);

        if (exportTop & exportRight & exportBottom & exportLeft)
        {
            cssStyle.Apply(top, right, bottom, left);
            return;
        }

        // If at least 1 value must be exported
        if (exportTop)
            cssStyle.Set(StringTable.GetString(1247612277), top, UnitKind.Point);
        if (exportRight)
            cssStyle.Set(StringTable.GetString(1247615957), right, UnitKind.Point);
        if (exportBottom)
            cssStyle.Set(StringTable.GetString(1247612290), bottom, UnitKind.Point);
        if (exportLeft)
            cssStyle.Set(StringTable.GetString(1247615987), left, UnitKind.Point);
    }

    /// <summary>
    /// Converts the padding to points, optionally subtracting half of the border width.
    /// </summary>
    private static double GetCompensatedPadding(int paddingInTwips, Border border, bool compensateBorder)
    {
        // When compensating, half the border width is subtracted and the result clamped at 0: a 1
        // pt padding with a 4 pt border gives −1, which becomes 0.
        double value = PointConverter.ToPoints(paddingInTwips);
        if (compensateBorder)
        {
            value -= GetHalfBorderWidth(border);
            value = Math.Max(value, 0);
        }
        return value;
    }

    private static double GetHalfBorderWidth(Border border)
    {
        // A null or invisible border counts as zero width.
        return border != null && border.IsVisible ? BorderRenderer.Render(border) / 2d : 0;
    }

    private static double GetContentWidth(CellPropertyBag props, bool compensateBorder)
    {
        double width = 0;
        // Only fixed points widths produce a value; every other case returns 0, which the caller's
        // width > 0 check skips.
        if (props.GetPreferredWidth().IsPoints() && props.GetPreferredWidth().IsFixed())
        {
            width = props.GetPreferredWidth().Value;

            // The content width excludes cell padding and half of the side borders.
            width = width -
                    GetCompensatedPadding(props.GetBottomMargin(), props.GetLeftBorder(), compensateBorder) -
                    GetCompensatedPadding(props.GetRightMargin(), props.GetRightBorder(), compensateBorder) -
                    GetHalfBorderWidth(props.GetLeftBorder()) -
                    GetHalfBorderWidth(props.GetRightBorder());
        }

        return Math.Max(width, 0);
    }

    private static void AddBorderPaddings(CellPropertyBag props, ContextProvider builder)
    {
        // Each side's padding is written only when half of the paired border is at least as wide
        // as the padding.
        AddPaddingIfCovered(props.GetTopMargin(), props.GetTopBorder(), StringTable.GetString(1247620174), builder);
        AddPaddingIfCovered(props.GetRightMargin(), props.GetRightBorder(), StringTable.GetString(1247620198), builder);
        AddPaddingIfCovered(props.GetLeftMargin(), props.GetBottomBorder(), StringTable.GetString(1247620246), builder);
        AddPaddingIfCovered(props.GetBottomMargin(), props.GetLeftBorder(), StringTable.GetString(1247620221), builder);
    }

    private static void AddPaddingIfCovered(int padding, Border border, string paddingName, ContextProvider builder)
    {
        // A zero padding is skipped before conversion.
        if (padding == 0)
            return;

        double paddingValue = PointConverter.ToPoints(padding);

        // Example: a 1 pt padding against a 3 pt border (half is 1.5) is written, while a 2 pt
        // padding against the same border is not.
        if (GetHalfBorderWidth(border) >= paddingValue)
            builder.Set(paddingName, paddingValue, UnitKind.Point);
    }
}
