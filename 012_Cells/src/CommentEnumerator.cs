/*
 * Wraps an enumerator of shapes and returns each item as a new GridComment tied to the worksheet.
 * Moving and resetting pass straight to the wrapped enumerator.
 */
using System.Collections;
using System.Diagnostics;
using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;

internal sealed class CommentEnumerator : IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEnumerator inner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Worksheet worksheet;

	/// <summary>
	/// Each read builds a new wrapper, and every inner item must cast to DiagramShape.
	/// </summary>
	public object Current => new GridComment(worksheet, (DiagramShape)inner.Current);

	internal CommentEnumerator(Worksheet sheet, IEnumerator source)
	{
		inner = source;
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
