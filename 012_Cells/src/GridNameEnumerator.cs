/*
 * Wraps another enumerator and presents each of its NameEntry items as a GridName, while MoveNext
 * and Reset pass straight through.
 */
using System.Collections;
using System.Diagnostics;

internal sealed class GridNameEnumerator : IEnumerator
{
	internal GridNameEnumerator(IEnumerator enm)
	{
		this.inner = enm;
	}

	public object Current
	{
		get
		{
			// A new wrapper is built on every read, so two reads of Current give distinct objects.
			return new Aspose.Cells.GridDesktop.Data.GridName((NameEntry)this.inner.Current);
		}
	}

	public bool MoveNext()
	{
		return this.inner.MoveNext();
	}

	public void Reset()
	{
		this.inner.Reset();
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private IEnumerator inner;
}
