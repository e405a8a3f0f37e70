/*
 * Enumerates the cells of a table context in the order its state selects, reporting each merged
 * region only once. Create picks a row or a column subclass, whose MoveNextCell advances the
 * shared cursor. MoveNext then reads the cell under that cursor and skips any cell merged with a
 * previous one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenbeMex.Tables;

internal abstract class CellWalker : IEnumerator<Cell>, IDisposable, IEnumerator
{
	private Cell current;

	protected readonly CellContext table;

	protected CellSelection cursor;

	protected abstract bool MoveNextCell();

	protected CellWalker(CellContext context)
	{
		table = context;
		cursor = table.cohy().bjrn();
	}

	/// <summary>
	/// Row and RowReversed share one walker type, Column and ColumnReversed share another, and any
	/// other state throws.
	/// </summary>
	public static CellWalker Create(CellContext context)
	{
		CellWalker walker = null;
		switch (context.cohz())
		{
		case CellState2.Row:
		case CellState2.RowReversed:
			walker = new RowCellCursor(context);
			break;
		case CellState2.Column:
		case CellState2.ColumnReversed:
			walker = new DirectionalNode(context);
			break;
		default:
			ThrowInvalid();
			break;
		}
		return walker;
	}

	protected static void ThrowInvalid()
	{
		throw new InvalidOperationException(StringTable2.Lookup(-2076818245));
	}

	public bool MoveNext()
	{
		bool moved;
		do
		{
			moved = MoveNextCell();
			// Current is null once MoveNextCell reports the end, and it is also null before the
			// first call and after Reset.
			SetCurrent(moved ? cursor.bjro() : null);
		}
		while (moved && IsMergedWithPrevious(Current));
		return moved;
	}

	private static bool IsMergedWithPrevious(Cell cell)
	{
		return cell.fisv().agvs() == CellMerge.Previous || cell.fisv().agvr() == CellMerge.Previous;
	}

	public void Reset()
	{
		cursor = table.cohy().bjrn();
		SetCurrent(null);
	}

	public void Dispose()
	{
	}

	public Cell Current => current;

	private void SetCurrent(Cell cell)
	{
		current = cell;
	}

	object IEnumerator.Current => Current;
}
