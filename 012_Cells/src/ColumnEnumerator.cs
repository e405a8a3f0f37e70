/*
 * Wraps an enumerator of column entries so that each item read through Current comes back as a
 * GridColumn tied to the given worksheet. MoveNext and Reset pass straight through to the inner
 * enumerator.
 */
using System.Collections;
using System.Diagnostics;
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class ColumnEnumerator : IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEnumerator inner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Worksheet worksheet;

	public object Current
	{
		get
		{
			// A new GridColumn is built on every read of Current, and the cast throws if the inner
			// item is not a ColumnInfo2.
			return new GridColumn(worksheet, (ColumnInfo2)inner.Current);
		}
	}

	internal ColumnEnumerator(Worksheet sheet, IEnumerator columns)
	{
		inner = columns;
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
