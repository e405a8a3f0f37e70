/*
 * Applies stored cell formatting to one row of a table shape. The row is found by the stored row
 * index in the table passed in, and each cell formatter is then applied to that row in list order.
 */
using System.Collections.Generic;
using Aspose.Slides;
using Aspose.Slides.Charts;

internal sealed class TableRowRenderer : ShapeWrapperBase, IComponentBinder
{
	internal int GetRowIndex()
	{
		return rowIndex;
	}

	private void SetRowIndex(int value)
	{
		rowIndex = value;
	}

	internal TextBlockContainer.RowStyle GetRowStyle()
	{
		return rowStyle;
	}

	private void SetRowStyle(TextBlockContainer.RowStyle value)
	{
		rowStyle = value;
	}

	public void Apply(ISlideComponent slideComponent, Aspose.Slides.ITextFrame compare = null)
	{
		// The component must be an ITable, or the cast throws InvalidCastException.
		IRow row = ((ITable)slideComponent).Rows[GetRowIndex()];
		for (int i = 0; i < cells.Count; i++)
		{
			cells[i].Apply(row, null);
		}
	}

	internal void ApplyToRow(ISlideComponent clonedComponent)
	{
		// Uses the same row lookup as Apply, but calls each formatter's ApplyToRow on the row of
		// the given component.
		IRow row = ((ITable)clonedComponent).Rows[GetRowIndex()];
		foreach (TableCellFormatter element in cells)
		{
			element.ApplyToRow(row);
		}
	}

	internal void RecordColumnWidth(TableCellFormatter cell)
	{
		ShapeFormatLoader cellFormat = cell.cachedContent.ShapeFormat.Load();
		bool flag = columnWidths.GetCount() < cellFormat.GetMarginLeft();
		if (flag)
		{
			columnWidths.Add(cellFormat.GetMarginLeft());
		}
		columnWidths.GetLastValues().Add((double)cellFormat.GetMarginTop());
	}

	private int rowIndex;

	private TextBlockContainer.RowStyle rowStyle;

	private readonly Pair8<double, List<double>> columnWidths;

	private readonly List<TableCellFormatter> cells;
}
