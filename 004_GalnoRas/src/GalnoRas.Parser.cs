/// <summary>
/// Builds a table area from the text areas on a page and a template layout whose vertical and
/// horizontal separator coordinates form a grid. Input areas are first flattened one level into
/// their child areas. Each grid cell then gathers the flattened areas that pass both tolerance
/// checks against its rectangle and merges them into one cell area. Row and column spans are found
/// by scanning the later separators, and a cell is kept only when both spans are found. Widths,
/// heights, the kept cells, the first area's page and the layout rectangle form the result.
/// </summary>
internal static class PageTableBuilder
{
    public static global::GalnoRas.Parser.Data.PageTableArea BuildTableArea(System.Collections.Generic.IEnumerable<global::GalnoRas.Parser.Data.PageTextArea> textAreas, global::GalnoRas.Parser.Templates.TemplateTableLayout layout)
    {
        if (textAreas == null)
        {
            throw new System.ArgumentNullException("textAreas");
        }
        if (layout == null)
        {
            throw new System.ArgumentNullException("layout");
        }
        // Flattening means an area with children contributes its children and an area without
        // children contributes itself.
        System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTextArea> allAreas = new System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTextArea>();
        foreach (global::GalnoRas.Parser.Data.PageTextArea textArea in textAreas)
        {
            allAreas.AddRange(ExpandArea(textArea));
        }
        // No areas at all give null rather than an empty table, so callers must check for null.
        if (allAreas.Count == 0)
        {
            return null;
        }
        // The page of the first flattened area is used for every cell and for the result.
        global::GalnoRas.Parser.Data.Page page = allAreas[0].Page;
        System.Collections.Generic.List<double> columnWidths = GetColumnWidths(layout);
        System.Collections.Generic.List<double> rowHeights = GetRowHeights(layout);
        System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTableAreaCell> cells = new System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTableAreaCell>();
        // With n separators there are n - 1 rows (and likewise columns). For example, horizontal
        // separators at 0, 20 and 50 give two rows, and fewer than two separators give no cells at
        // all.
        for (int row = 0; row < layout.HorizontalSeparators.Count - 1; row++)
        {
            for (int column = 0; column < layout.VerticalSeparators.Count - 1; column++)
            {
                // The cell's top-left corner sits on the separators at this row and column, and
                // its size comes from the derived width and height.
                global::GalnoRas.Parser.Data.Rectangle cellRectangle = new global::GalnoRas.Parser.Data.Rectangle(new global::GalnoRas.Parser.Data.Point(layout.VerticalSeparators[column], layout.HorizontalSeparators[row]), new global::GalnoRas.Parser.Data.Size(columnWidths[column], rowHeights[row]));
                System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTextArea> cellAreas = GetAreasInRectangle(allAreas, cellRectangle);
                // Grid cells with no matching areas add no entry, so the cell list is sparse and
                // holds only filled positions.
                if (cellAreas.Count > 0)
                {
                    global::GalnoRas.Parser.Data.PageTextArea cellArea = new global::GalnoRas.Parser.Data.PageTextArea(cellAreas, page);
                    // Spans are measured from the merged area's rectangle, which can reach past
                    // this grid cell into later rows or columns.
                    System.Nullable<int> rowSpan = GetRowSpan(layout, cellArea.Rectangle, row);
                    System.Nullable<int> columnSpan = GetColumnSpan(layout, cellArea.Rectangle, column);
                    // A cell whose row span or column span could not be found is dropped.
                    if (rowSpan.HasValue && columnSpan.HasValue)
                    {
                        cells.Add(new global::GalnoRas.Parser.Data.PageTableAreaCell(row, column, cellArea, rowSpan.Value, columnSpan.Value));
                    }
                }
            }
        }
        return new global::GalnoRas.Parser.Data.PageTableArea(rowHeights, columnWidths, cells, page, layout.Rectangle);
    }

    /// <summary>
    /// Keeps an area only when both tolerance tests return true for the target rectangle. The
    /// non-short-circuit &amp; means both tests always run.
    /// </summary>
    private static System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTextArea> GetAreasInRectangle(System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTextArea> areas, global::GalnoRas.Parser.Data.Rectangle rectangle)
    {
        System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTextArea> result = new System.Collections.Generic.List<global::GalnoRas.Parser.Data.PageTextArea>();
        foreach (global::GalnoRas.Parser.Data.PageTextArea area in areas)
        {
            bool matchesColumn = RectangleTolerance.Instance.IsOutsideLeft(area.Rectangle, rectangle.Left, rectangle.Right);
            bool matchesRow = RectangleTolerance.Instance.IsOutsideTop(area.Rectangle, rectangle.Top, rectangle.Bottom);
            if (!(matchesColumn & matchesRow))
            {
                continue;
            }
            // A matching area is expanded again, so if it still has children, those children
            // replace it in the result.
            result.AddRange(ExpandArea(area));
        }
        return result;
    }

    /// <summary>
    /// Returns the area's own child list when it is not empty, without copying it, or else a
    /// one-element array holding the area itself. Callers only read the result.
    /// </summary>
    private static System.Collections.Generic.IList<global::GalnoRas.Parser.Data.PageTextArea> ExpandArea(global::GalnoRas.Parser.Data.PageTextArea area)
    {
        System.Collections.Generic.IList<global::GalnoRas.Parser.Data.PageTextArea> children = area.Areas;
        if (children.Count != 0)
        {
            return children;
        }
        return new global::GalnoRas.Parser.Data.PageTextArea[] { area };
    }

    /// <summary>
    /// Each width is the gap between neighbouring vertical separators. For example, separators at
    /// 10, 40 and 100 give widths 30 and 60, and fewer than two separators give an empty list.
    /// </summary>
    private static System.Collections.Generic.List<double> GetColumnWidths(global::GalnoRas.Parser.Templates.TemplateTableLayout layout)
    {
        System.Collections.Generic.List<double> widths = new System.Collections.Generic.List<double>();
        for (int i = 0; i < layout.VerticalSeparators.Count - 1; i++)
        {
            widths.Add(layout.VerticalSeparators[i + 1] - layout.VerticalSeparators[i]);
        }
        return widths;
    }

    /// <summary>
    /// Each height is the gap between neighbouring horizontal separators, so the list holds one
    /// entry fewer than the separators.
    /// </summary>
    private static System.Collections.Generic.List<double> GetRowHeights(global::GalnoRas.Parser.Templates.TemplateTableLayout layout)
    {
        System.Collections.Generic.List<double> heights = new System.Collections.Generic.List<double>();
        for (int i = 0; i < layout.HorizontalSeparators.Count - 1; i++)
        {
            heights.Add(layout.HorizontalSeparators[i + 1] - layout.HorizontalSeparators[i]);
        }
        return heights;
    }

    /// <summary>
    /// Tests the band between separators i - 1 and i for each i after the starting column, and the
    /// first band that passes gives the span i - column. For example, starting at column 1 with a
    /// match at i = 3 gives a span of 2. It returns null when no band passes.
    /// </summary>
    private static System.Nullable<int> GetColumnSpan(global::GalnoRas.Parser.Templates.TemplateTableLayout layout, global::GalnoRas.Parser.Data.Rectangle rectangle, int column)
    {
        for (int i = column + 1; i < layout.VerticalSeparators.Count; i++)
        {
            double left = layout.VerticalSeparators[i - 1];
            double right = layout.VerticalSeparators[i];
            if (RectangleTolerance.Instance.IsOutsideRight(rectangle, left, right))
            {
                return new System.Nullable<int>(i - column);
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same scan as GetColumnSpan over horizontal separators. For example, starting at row
    /// 0 with a match at i = 1 gives a span of 1, and with no match it returns null.
    /// </summary>
    private static System.Nullable<int> GetRowSpan(global::GalnoRas.Parser.Templates.TemplateTableLayout layout, global::GalnoRas.Parser.Data.Rectangle rectangle, int row)
    {
        for (int i = row + 1; i < layout.HorizontalSeparators.Count; i++)
        {
            double top = layout.HorizontalSeparators[i - 1];
            double bottom = layout.HorizontalSeparators[i];
            if (RectangleTolerance.Instance.IsOutsideBottom(rectangle, top, bottom))
            {
                return new System.Nullable<int>(i - row);
            }
        }
        return null;
    }
}
