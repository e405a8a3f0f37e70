/*
 * Presents an EntryCollection13 as GridName objects. The indexer and the enumerator wrap stored
 * NameEntry objects on demand. Each method that changes the entries then calls Reset on the
 * SheetTabBar given to the constructor so the bar reflects the change.
 */
using System.Collections;
using System.Diagnostics;
using Aspose.Cells.GridDesktop.Data;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridNameCollection
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private EntryCollection13 nameEntries;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private SheetTabBar tabBar;

		public GridName this[int index]
		{
			get
			{
				NameEntry nameEntry = nameEntries[index];
				if (nameEntry != null)
				{
					// A new wrapper is built on every read, so two reads of one index give
					// distinct GridName objects over the same entry.
					return new GridName(nameEntry);
				}
				// A null entry at the index yields null rather than a wrapper.
				return null;
			}
		}

		public int Count => nameEntries.Count;

		internal GridNameCollection(EntryCollection13 names, SheetTabBar designer)
		{
			nameEntries = names;
			tabBar = designer;
		}

		public IEnumerator GetEnumerator()
		{
			return new GridNameEnumerator(nameEntries.GetEnumerator());
		}

		public int Add(string text, string refersTo)
		{
			// The index btys returns is used to reach the new entry through the indexer, so the
			// entry must exist before RefersTo is set; the same index is returned to the caller.
			int num = nameEntries.btys(text);
			this[num].RefersTo = refersTo;
			tabBar.Reset();
			return num;
		}

		public int Add(int sheetIndex, string text, string refersTo)
		{
			int num = nameEntries.btys(text);
			GridName gridName = this[num];
			gridName.RefersTo = refersTo;
			gridName.SheetIndex = sheetIndex;
			tabBar.Reset();
			return num;
		}

		public void Remove(string[] names)
		{
			// Uses the array overload of btys, the same name that Add uses with a single string.
			nameEntries.btys(names);
			tabBar.Reset();
		}

		public void RemoveAt(int index)
		{
			nameEntries.btyt(index);
			tabBar.Reset();
		}

		public void Clear()
		{
			nameEntries.btyu();
			tabBar.Reset();
		}
	}
}
