/*
 * Enumerator constructor takes the owner's cells from GetCells once, when it is created.
 */
using System.Collections;

internal sealed partial class CellSource
{
	private sealed partial class CellEnumerable : IEnumerable
	{
		internal sealed partial class CellEnumerator : IEnumerator
		{
			internal CellEnumerator(CellSource owner)
			{
				this.cells = owner.GetCells();
			}
		}
	}
}
