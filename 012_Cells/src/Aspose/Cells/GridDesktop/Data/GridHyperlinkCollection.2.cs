/*
 * Keeps a list of GridHyperlink wrappers in step with a RegionCollection, so the wrapper at each
 * index wraps the region at that index. The constructor wraps every existing region. Each Add asks
 * regions to add and then wraps the region at the returned index. Clear and RemoveAt act on both
 * lists, and Count reports the region count. SyncInnerList appends wrappers for regions added
 * directly to the region collection.
 */
using System;
using System.Collections;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridHyperlinkCollection : CollectionBase
	{
		private RegionCollection regions;

		internal GridHyperlinkCollection(RegionCollection regionCollection)
		{
			regions = regionCollection;
			for (int i = 0; i < regionCollection.Count; i++)
			{
				InnerList.Add(new GridHyperlink(regions[i]));
			}
		}

		public int Add(int firstRow, int firstColumn, int totalRows, int totalColumns, string address)
		{
			int num = regions.AddRegion(firstRow, firstColumn, totalRows, totalColumns, address);
			// The wrapper is appended, so positions stay aligned when AddRegion returns the last
			// index.
			InnerList.Add(new GridHyperlink(regions[num]));
			return num;
		}

		public int Add(string cellName, int totalRows, int totalColumns, string address)
		{
			int num = regions.AddAddressRegion(cellName, totalRows, totalColumns, address);
			InnerList.Add(new GridHyperlink(regions[num]));
			return num;
		}

		/// <summary>
		/// Treats the named cell as a 1 by 1 area.
		/// </summary>
		public int Add(string cellName, string address)
		{
			return Add(cellName, 1, 1, address);
		}

		public int Add(string startCellName, string endCellName, string address, string textToDisplay, string screenTip)
		{
			int num = regions.AddRangeRegion(startCellName, endCellName, address, textToDisplay, screenTip);
			InnerList.Add(new GridHyperlink(regions[num]));
			return num;
		}

		/// <summary>
		/// Hides the CollectionBase member, so a call through a CollectionBase reference clears
		/// only InnerList and leaves the regions in place.
		/// </summary>
		public new void Clear()
		{
			regions.ClearAll();
			InnerList.Clear();
		}

		/// <summary>
		/// Also hides the base member; this version removes the region and its wrapper at the same
		/// index.
		/// </summary>
		public new void RemoveAt(int index)
		{
			regions.RemoveCell(index);
			InnerList.RemoveAt(index);
		}

		/// <summary>
		/// A null region is dropped with its wrapper at that index and null is returned, shifting
		/// later entries down.
		/// </summary>
		public GridHyperlink this[int index]
		{
			get
			{
				if (regions[index] == null)
				{
					regions.RemoveAtIndex(index);
					InnerList.RemoveAt(index);
					return null;
				}
				return (GridHyperlink)InnerList[index];
			}
		}

		public GridHyperlink this[int row, int col]
		{
			get
			{
				// Linear scan that returns the wrapper of the first non-null region whose address
				// satisfies bhmd(row, col), or null if none does.
				int count = regions.Count;
				for (int i = 0; i < count; i++)
				{
					if (regions[i] != null && regions[i].GetAddress().bhmd(row, col))
					{
						return (GridHyperlink)InnerList[i];
					}
				}
				return null;
			}
		}

		public int Count
		{
			get
			{
				// Taken from regions, so it can exceed InnerList.Count until SyncInnerList runs.
				return regions.Count;
			}
		}

		/// <summary>
		/// Single-cell add that discards the returned index.
		/// </summary>
		public void Add(int row, int col, string url)
		{
			Add(row, col, 1, 1, url);
		}

		/// <summary>
		/// The loop walks from the end, so each RemoveAt only shifts entries already visited.
		/// </summary>
		public void Remove(int row, int col)
		{
			int count = regions.Count;
			for (int i = count - 1; i >= 0; i--)
			{
				if (regions[i] != null && regions[i].GetAddress().bhmd(row, col))
				{
					// Goes through this class's RemoveAt, so both the region and its wrapper are
					// removed.
					RemoveAt(i);
				}
			}
		}

		internal void SyncInnerList()
		{
			// Only appends wrappers for trailing regions and does nothing when InnerList is
			// already as long as regions or longer; wrappers already in the list are not
			// re-checked.
			if (InnerList.Count != regions.Count)
			{
				for (int i = InnerList.Count; i < regions.Count; i++)
				{
					InnerList.Add(new GridHyperlink(regions[i]));
				}
			}
		}
	}
}
