/*
 * Enumerator constructor takes the owner's GetItems result once, when it is created.
 */
using System.Collections;

internal sealed partial class ListSource
{
	private sealed partial class ListEnumerable : IEnumerable
	{
		internal sealed partial class ListEnumerator : IEnumerator
		{
			internal ListEnumerator(ListSource owner)
			{
				this.items = owner.GetItems();
			}
		}
	}
}
