using System;
using Aspose.Cells.GridDesktop.Data;
using System.Collections;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// A collection of columns.
	/// </summary>
	public class GridColumnCollection
	{
		ColumnList cellCol;

		Worksheet worksheet;

		/// <summary>
		/// A column in the collection.
		/// </summary>
		public GridColumn this [int columnIndex]
		{
			get	{ return new GridColumn(worksheet, cellCol[columnIndex]); }

		}
		
		internal GridColumnCollection(Worksheet worksheet, ColumnList cellCol)
		{
			this.cellCol = cellCol;
			this.worksheet = worksheet;
		}

		/// <summary>
		/// Get enumerator of all columns
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return new GridColumnEnumerator(worksheet, cellCol.GetEnumerator());
		}

		/// <summary>
		/// Count of columns
		/// </summary>
		public int Count
		{
			get
			{
				return cellCol.Count;
			}
		}

		/// <summary>
		/// Get the column by index.
		/// </summary>
		public GridColumn GetColumnByIndex(int index)
		{
			// Each call builds a new wrapper, so compare columns by Index and not by reference.
			return new GridColumn(worksheet, cellCol.GetColumnByIndex(index));
		}

		/// <summary>
		/// Moves entries whose key is at or after insertStart up by offset. Keys are moved from
		/// highest to lowest so that a moved entry never lands on one that has not moved yet. For
		/// example, with keys 2 and 3 and offset 1, moving 2 first would overwrite 3.
		/// </summary>
		static internal void ShiftColumnsRight(int insertStart, int offset, SortedList listItems)
		{
			if (listItems == null)
				return;
			
			ArrayList keys = new ArrayList();
			int keyMax = 0;
			// Keys are collected first because a SortedList cannot be changed while it is being
			// enumerated.
			foreach (int key in listItems.Keys)
			{
				keyMax = key;
				if(keyMax < insertStart)
					continue;

				keys.Add(keyMax);
			}
			keys.Sort();
			// Process keys in reverse order.
			keys.Reverse();

			foreach (int key in keys)
			{
				string newData = (string)listItems[key];
				listItems.Remove(key);
				listItems[key + offset] = newData;
			}
		}

		/// <summary>
		/// Moves entries at or after removeBeginIndex + offset down by offset and drops the
		/// entries from removeBeginIndex to removeBeginIndex + offset - 1. Keys go lowest first, so
		/// each one lands on a slot that is already free.
		/// </summary>
		static internal void ShiftColumnsLeft(int removeBeginIndex, int offset, SortedList listItems)
		{
			if (listItems == null)
				return;
			ArrayList keys = new ArrayList();
			int keyMax = 0;
			foreach (int key in listItems.Keys)
			{
				keyMax = key;
				if(keyMax < removeBeginIndex)
					continue;
				
				keys.Add(keyMax);
			}
			keys.Sort();

			foreach (int key in keys)
			{
				// Values must be strings, because the cast throws for any other type.
				string newData = (string)listItems[key];
				listItems.Remove(key);
				if (key >= removeBeginIndex + offset)
					listItems[key - offset] = newData;
			}
		}
	}
}
