/*
 * Keeps CollectionBase's InnerList in step with a HyperlinkList, holding one GridHyperlink wrapper
 * per entry at the same index. The constructor wraps every existing entry. Each Add lets the list
 * create the entry and then appends a wrapper for the returned index, and Clear and RemoveAt
 * change both sides. Count reads the list, and SyncInnerList wraps entries the list gained by
 * other means.
 */
using System;

namespace Aspose.Cells.GridDesktop.Data
{
	public class GridHyperlinkCollection : System.Collections.CollectionBase
	{
		private HyperlinkList hyperlinks;

		internal GridHyperlinkCollection(HyperlinkList source)
		{
			this.hyperlinks = source;

			for (int i = 0; i < source.Count; i++)
				this.InnerList.Add((object)new GridHyperlink(this.hyperlinks[i]));
		}

		public int Add(int firstRow, int firstColumn, int totalRows, int totalColumns, string address)
		{
			int index = this.hyperlinks.adxl(firstRow, firstColumn, totalRows, totalColumns, address);
			this.InnerList.Add((object)new GridHyperlink(this.hyperlinks[index]));

			return index;
		}

		public int Add(string cellName, int totalRows, int totalColumns, string address)
		{
			int index = this.hyperlinks.adxl(cellName, totalRows, totalColumns, address);
			this.InnerList.Add((object)new GridHyperlink(this.hyperlinks[index]));

			return index;
		}

		public int Add(string cellName, string address)
		{
			return this.Add(cellName, 1, 1, address);
		}

		public int Add(string startCellName, string endCellName, string address, string textToDisplay, string screenTip)
		{
			int index = this.hyperlinks.adxl(startCellName, endCellName, address, textToDisplay, screenTip);
			this.InnerList.Add((object)new GridHyperlink(this.hyperlinks[index]));

			return index;
		}

		public void Clear()
		{
			this.hyperlinks.adxm();
			this.InnerList.Clear();
		}

		public void RemoveAt(int index)
		{
			this.hyperlinks.adxn(index);
			this.InnerList.RemoveAt(index);
		}

		public GridHyperlink this[int index]
		{
			get
			{
				// Reading a slot whose list entry is null removes that slot from both sides and
				// returns null, so an indexed read can shrink the collection.
				if (this.hyperlinks[index] != null)
					return (GridHyperlink)this.InnerList[index];
				else
				{
					this.RemoveAt(index);
					return null;
				}
			}
		}

		public GridHyperlink this[int row, int col]
		{
			get
			{
				// Returns the wrapper for the first non-null entry whose area passes avcm(row,
				// col), or null when none does.
				for (int i = this.hyperlinks.Count, j = 0; j < i; j++)
				{
					if (this.hyperlinks[j] != null && this.hyperlinks[j].bgka().avcm(row, col))
					{
						if (this.hyperlinks[j] != null)
							return (GridHyperlink)this.InnerList[j];
					}
				}

				return null;
			}
		}

		public int Count
		{
			get
			{
				return this.hyperlinks.Count;
			}
		}

		public void Add(int row, int col, string url)
		{
			this.Add(row, col, 1, 1, url);
		}

		public void Remove(int row, int col)
		{
			// Walks backwards so that removing an entry doesn't shift the indices still to visit.
			// Every matching entry is removed; for example, with matches at 1 and 3, it removes 3
			// and then 1.
			for (int j = this.hyperlinks.Count - 1; j >= 0; j--)
			{
				if (this.hyperlinks[j] != null && this.hyperlinks[j].bgka().avcm(row, col))
					this.RemoveAt(j);
			}
		}

		internal void SyncInnerList()
		{
			if (this.InnerList.Count != this.hyperlinks.Count)
			{
				// Only appends wrappers for entries past the current InnerList length, so removals
				// made directly on the list are not reflected.
				for (int i = this.InnerList.Count; i < this.hyperlinks.Count; i++)
				{
					this.InnerList.Add((object)new GridHyperlink(this.hyperlinks[i]));
				}
			}
		}
	}
}
