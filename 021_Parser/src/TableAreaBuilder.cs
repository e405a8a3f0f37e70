/// <summary>
/// Builds a PageTableArea by laying a template's separator grid over text areas from one page.
/// Input areas are flattened one level, and each grid cell collects the areas whose left and top
/// edges fall inside it. The merged area's right and bottom edges then decide how many columns and
/// rows the cell spans. Widths and heights are the gaps between consecutive separators, and every
/// edge test goes through LayoutTolerances.Default.
/// </summary>
internal static class TableAreaBuilder
{
	public static GalnoRas.Parser.Data.PageTableArea BuildTableArea(global::System.Collections.Generic.IEnumerable<GalnoRas.Parser.Data.PageTextArea> textAreas, GalnoRas.Parser.Templates.TemplateTableLayout tableLayout)
	{
		if (textAreas == null)
		{
			throw new global::System.ArgumentNullException(ResourceStrings.azv(844074683));
		}
		if (tableLayout == null)
		{
			throw new global::System.ArgumentNullException(ResourceStrings.azv(844074668));
		}
		// Flattening replaces an area with its child areas when it has any, so grouped inputs are
		// matched piece by piece.
		global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea> areas = new global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea>();
		foreach (GalnoRas.Parser.Data.PageTextArea textArea in textAreas)
		{
			areas.AddRange(TableAreaBuilder.Flatten(textArea));
		}
		// The result is null only when there are no areas at all. A layout with fewer than two
		// separators in either direction instead yields a table with no cells.
		if (areas.Count == 0)
		{
			return null;
		}
		// The page of the first flattened area is given to every cell and to the table.
		GalnoRas.Parser.Data.Page page = areas[0].Page;
		global::System.Collections.Generic.List<double> listOfCellWidths = TableAreaBuilder.GetColumnWidths(tableLayout);
		global::System.Collections.Generic.List<double> listOfCellHeights = TableAreaBuilder.GetRowHeights(tableLayout);
		global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTableAreaCell> cells = new global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTableAreaCell>();
		for (int i = 0; i < tableLayout.HorizontalSeparators.Count - 1; i++)
		{
			for (int j = 0; j < tableLayout.VerticalSeparators.Count - 1; j++)
			{
				// Cell (i, j) starts at vertical separator j and horizontal separator i. For
				// example, vertical separators 0, 40 and 100 give widths 40 and 60, so column 1
				// runs from x 40 to 100.
				GalnoRas.Parser.Data.Rectangle cellRectangle = new GalnoRas.Parser.Data.Rectangle(new GalnoRas.Parser.Data.Point(tableLayout.VerticalSeparators[j], tableLayout.HorizontalSeparators[i]), new GalnoRas.Parser.Data.Size(listOfCellWidths[j], listOfCellHeights[i]));
				global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea> cellAreas = TableAreaBuilder.GetCellAreas(areas, cellRectangle);
				if (cellAreas.Count > 0)
				{
					GalnoRas.Parser.Data.PageTextArea pageTextArea = new GalnoRas.Parser.Data.PageTextArea(cellAreas, page);
					int? rowSpan = TableAreaBuilder.GetRowSpan(tableLayout, pageTextArea.Rectangle, i);
					int? columnSpan = TableAreaBuilder.GetColumnSpan(tableLayout, pageTextArea.Rectangle, j);
					// A cell is kept only when both spans are found. If the merged right or bottom
					// edge is near no band from the cell onward, the cell is dropped.
					if (rowSpan != null && columnSpan != null)
					{
						cells.Add(new GalnoRas.Parser.Data.PageTableAreaCell(i, j, pageTextArea, rowSpan.Value, columnSpan.Value));
					}
				}
			}
		}
		return new GalnoRas.Parser.Data.PageTableArea(listOfCellHeights, listOfCellWidths, cells, page, tableLayout.Rectangle);
	}
	private static global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea> GetCellAreas(global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea> areas, GalnoRas.Parser.Data.Rectangle rectangle)
	{
		global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea> list = new global::System.Collections.Generic.List<GalnoRas.Parser.Data.PageTextArea>();
		foreach (GalnoRas.Parser.Data.PageTextArea pageTextArea in areas)
		{
			// Only the left and top edges are tested, so an area wider or taller than the cell is
			// still picked up at the cell that holds its top-left corner. The '&' operator
			// evaluates both tests, with the same result as &&.
			if (LayoutTolerances.Default.IsLeftEdgeNear(pageTextArea.Rectangle, rectangle.Left, rectangle.Right) & LayoutTolerances.Default.IsTopEdgeNear(pageTextArea.Rectangle, rectangle.Top, rectangle.Bottom))
			{
				list.AddRange(TableAreaBuilder.Flatten(pageTextArea));
			}
		}
		return list;
	}
	private static global::System.Collections.Generic.IList<GalnoRas.Parser.Data.PageTextArea> Flatten(GalnoRas.Parser.Data.PageTextArea textArea)
	{
		global::System.Collections.Generic.IList<GalnoRas.Parser.Data.PageTextArea> areas = textArea.Areas;
		if (areas.Count != 0)
		{
			return areas;
		}
		return new GalnoRas.Parser.Data.PageTextArea[]
		{
			textArea
		};
	}
	private static global::System.Collections.Generic.List<double> GetColumnWidths(GalnoRas.Parser.Templates.TemplateTableLayout tableLayout)
	{
		global::System.Collections.Generic.List<double> list = new global::System.Collections.Generic.List<double>();
		for (int i = 0; i < tableLayout.VerticalSeparators.Count - 1; i++)
		{
			list.Add(tableLayout.VerticalSeparators[i + 1] - tableLayout.VerticalSeparators[i]);
		}
		return list;
	}
	private static global::System.Collections.Generic.List<double> GetRowHeights(GalnoRas.Parser.Templates.TemplateTableLayout tableLayout)
	{
		global::System.Collections.Generic.List<double> list = new global::System.Collections.Generic.List<double>();
		for (int i = 0; i < tableLayout.HorizontalSeparators.Count - 1; i++)
		{
			list.Add(tableLayout.HorizontalSeparators[i + 1] - tableLayout.HorizontalSeparators[i]);
		}
		return list;
	}
	private static int? GetColumnSpan(GalnoRas.Parser.Templates.TemplateTableLayout tableLayout, GalnoRas.Parser.Data.Rectangle rectangle, int cellColIndex)
	{
		// Band i lies between separators i-1 and i. The span counts the bands from the cell's own
		// column to the first band judged to hold the right edge, and it is 1 when the area ends
		// in its own column.
		for (int i = cellColIndex + 1; i < tableLayout.VerticalSeparators.Count; i++)
		{
			double left = tableLayout.VerticalSeparators[i - 1];
			double right = tableLayout.VerticalSeparators[i];
			if (LayoutTolerances.Default.IsRightEdgeNear(rectangle, left, right))
			{
				return new int?(i - cellColIndex);
			}
		}
		return null;
	}
	private static int? GetRowSpan(GalnoRas.Parser.Templates.TemplateTableLayout tableLayout, GalnoRas.Parser.Data.Rectangle rectangle, int cellRowIndex)
	{
		// Rows follow the same scheme. With horizontal separators 0, 10, 30 and 50 and a cell in
		// row 0 whose bottom is judged near the band from 10 to 30, i is 2 and the row span is 2.
		for (int i = cellRowIndex + 1; i < tableLayout.HorizontalSeparators.Count; i++)
		{
			double top = tableLayout.HorizontalSeparators[i - 1];
			double bottom = tableLayout.HorizontalSeparators[i];
			if (LayoutTolerances.Default.IsBottomEdgeNear(rectangle, top, bottom))
			{
				return new int?(i - cellRowIndex);
			}
		}
		return null;
	}
}
