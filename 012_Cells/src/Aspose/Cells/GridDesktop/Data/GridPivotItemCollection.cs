/*
 * Wraps a pivot item list: Add stores the wrapper's underlying item, and each index read returns a
 * new GridPivotItem over the item at that position.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridPivotItemCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private PivotItemList itemList;

		internal GridPivotItemCollection(PivotItemList list)
		{
			itemList = list;
		}

		public int Add(GridPivotItem item)
		{
			return itemList.Add(item.itemCore);
		}

		public GridPivotItem this[int index] => new GridPivotItem(itemList[index]);

        public int Count => itemList.GetCount();
    }
}
