/*
 * Wraps another enumerator and turns each item, cast to CellEditor, into a GridCell for the
 * worksheet; every read of Current creates a new GridCell, while MoveNext and Reset pass straight
 * through.
 */
using System.Collections;
using System.Diagnostics;
using Aspose.Cells.GridDesktop;

internal sealed class WorksheetCellEnumerator : IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEnumerator inner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Worksheet worksheet;

	public object Current => new Aspose.Cells.GridDesktop.Data.GridCell(worksheet, (CellEditor)inner.Current);

	internal WorksheetCellEnumerator(Worksheet sheet, IEnumerator ie)
	{
		inner = ie;
		worksheet = sheet;
	}

	public bool MoveNext()
	{
		return inner.MoveNext();
	}

	public void Reset()
	{
		inner.Reset();
	}
}
