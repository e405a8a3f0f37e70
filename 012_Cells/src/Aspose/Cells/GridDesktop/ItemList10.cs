/*
 * Holds an ArrayList created on the first EnsureItems call; GetItems returns null before that
 * call.
 */
using System.Collections;

namespace Aspose.Cells.GridDesktop;

internal sealed class ItemList10
{
	private ArrayList items;

	internal ArrayList GetItems()
	{
		return items;
	}

	internal ArrayList EnsureItems()
	{
		if (items == null)
		{
			items = new ArrayList();
		}
		return items;
	}
}
