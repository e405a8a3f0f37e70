/*
 * Presents a source cursor as a grid with a fixed tile width and height, which may exceed the row
 * and column counts captured at construction. Reads inside the source pass through to zsq, and
 * reads beyond it yield ErrorValue.NotAvailable. Slices and regions that cross an edge are passed
 * to ArrayViewFactory.WrapByLength with the requested length.
 */
using Aspose.Cells;

internal abstract class TiledMatrix : TransformBase3
{
	protected readonly int SourceRows;

	protected readonly int SourceColumns;

	protected readonly int TileWidthValue;

	protected readonly int TileHeightValue;

	protected int CursorRow;

	protected int CursorColumn;

	public TiledMatrix(ICursor source, int tileWidth, int tileHeight)
		: base(source)
	{
		SourceRows = source.RowCount();
		SourceColumns = source.ColumnCount();
		TileWidthValue = tileWidth;
		TileHeightValue = tileHeight;
	}

	public override Cell2 GetValue(int row, int column)
	{
		// Only upper bounds are checked, so negative indexes go straight to zsq.
		if (row >= SourceRows || column >= SourceColumns)
		{
			return ErrorValue.NotAvailable;
		}
		return zsq.GetValue(row, column);
	}

	public override bool HasValue(int index)
	{
		// Splits a flat index by TileHeightValue: with height 4, index 10 tests (2, 2).
		// ComputeOffset reverses this split, since 2 * 4 + 2 = 10.
		return Contains(index / TileHeightValue, index % TileHeightValue);
	}

	public override int TileWidth()
	{
		return TileWidthValue;
	}

	public override int TileHeight()
	{
		return TileHeightValue;
	}

	public override int TileArea()
	{
		return TileWidthValue * TileHeightValue;
	}

	public override int ComputeOffset()
	{
		return Counter * TileHeightValue + Marker;
	}

	public override ICursor GetRowSlice(int row)
	{
		if (row < SourceRows)
		{
			return ArrayViewFactory.WrapByLength(zsq.Column(row), TileHeightValue);
		}
		return new EmptyView(ErrorValue.NotAvailable, zsq.Context(), 1, TileHeightValue);
	}

	public override ICursor GetRegion(int row, int column, int count, ValueKind4 kind)
	{
		if (row >= SourceRows || column >= SourceColumns)
		{
			return new EmptyView(ErrorValue.NotAvailable, kind, 1, count);
		}
		// A region that starts inside the source but runs past the last column takes only
		// SourceColumns - column cells and is wrapped to count. With 5 columns, column 3 and count
		// 4, 2 cells are sliced and wrapped to 4.
		if (column + count <= SourceColumns)
		{
			return zsq.SliceWithRange(row, column, count, kind);
		}
		return ArrayViewFactory.WrapByLength(zsq.SliceWithRange(row, column, SourceColumns - column, kind), count);
	}

	public override ICursor GetColumnSlice(int column)
	{
		if (column < SourceColumns)
		{
			return ArrayViewFactory.WrapByLength(zsq.GetRow(column), TileWidthValue);
		}
		return new EmptyView(ErrorValue.NotAvailable, zsq.Context(), TileWidthValue, 1);
	}

	public override ICursor GetRegionVertical(int column, int row, int count, ValueKind4 kind)
	{
		if (column >= SourceColumns || row >= SourceRows)
		{
			return new EmptyView(ErrorValue.NotAvailable, kind, count, 1);
		}
		// The same three cases as GetRegion, applied along rows.
		if (row + count <= SourceRows)
		{
			return zsq.ClipRange(column, row, count, kind);
		}
		return ArrayViewFactory.WrapByLength(zsq.ClipRange(column, row, SourceRows - row, kind), count);
	}
}
