using System.Collections;
using System.Diagnostics;
using Aspose.Cells.GridDesktop.Data;

/// <summary>
/// Wraps another enumerator and presents each CellLink it yields as a GridHyperlink. Moving and
/// resetting pass straight through to the wrapped enumerator.
/// </summary>
internal sealed class HyperlinkEnumerator : IEnumerator
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEnumerator source;

	/// <summary>
	/// Builds a new wrapper on every read, so two reads of Current give distinct objects.
	/// </summary>
	public object Current => new GridHyperlink((CellLink)source.Current);

	internal HyperlinkEnumerator(IEnumerator dataSource)
	{
		source = dataSource;
	}

	public bool MoveNext()
	{
		return source.MoveNext();
	}

	public void Reset()
	{
		source.Reset();
	}
}
