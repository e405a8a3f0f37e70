/*
 * Enumerator constructor takes the owner's GetRows result once, when it is created.
 */
using System.Collections;

internal sealed partial class RowSource
{
	private sealed partial class RowEnumerable : IEnumerable
	{
		internal sealed partial class RowEnumerator : IEnumerator
		{
			internal RowEnumerator(RowSource owner)
			{
				this.rows = owner.GetRows();
			}
		}
	}
}
