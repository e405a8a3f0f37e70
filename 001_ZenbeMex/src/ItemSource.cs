/*
 * Enumerator constructor takes the owner's GetItems result once, when it is created.
 */
using System.Collections;

internal sealed partial class ItemSource
{
	private sealed partial class ItemEnumerable : IEnumerable
	{
		internal sealed partial class ItemEnumerator : IEnumerator
		{
			internal ItemEnumerator(ItemSource owner)
			{
				this.items = owner.GetItems();
			}
		}
	}
}
