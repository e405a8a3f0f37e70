/*
 * Wraps a native PivotItemCollection: Add stores the item's NavigationItem, and the indexer makes
 * a new GridPivotItem wrapper on each read.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data;

public class GridPivotItemCollection
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private PivotItemCollection items;

	internal GridPivotItemCollection(PivotItemCollection pivotItems)
	{
		items = pivotItems;
	}

	public int Add(GridPivotItem item)
	{
		return items.AddItem(item.nativeItem);
	}

	public GridPivotItem this[int index] => new GridPivotItem(items[index]);

	public int Count => items.GetCount();
}
