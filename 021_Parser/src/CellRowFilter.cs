/*
 * Caps how many worksheet cells an enumeration yields when the product is not licensed. FilterRows
 * returns the input sequence itself when it is null or CapacityLimits.IsLicensed() is true, and
 * otherwise wraps it. Each enumeration of the wrapper creates a RowEnumerator over a fresh inner
 * enumerator. That enumerator passes cells through only while their RowIndex stays below
 * CapacityLimits.GetTileSize(), and ends the whole sequence at the first cell at or past that
 * limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class CellRowFilter: IEnumerable<GalnoRas.Parser.Data.WorksheetCell>, IEnumerable
{
	private IEnumerable<GalnoRas.Parser.Data.WorksheetCell> cells;
	private CellRowFilter(IEnumerable<GalnoRas.Parser.Data.WorksheetCell> source)
	{
		cells = source;
	}
	public static IEnumerable<GalnoRas.Parser.Data.WorksheetCell> FilterRows(IEnumerable<GalnoRas.Parser.Data.WorksheetCell> items)
	{
		IEnumerable<GalnoRas.Parser.Data.WorksheetCell> source = items;
		// A null input is returned unchanged, so callers get null back rather than an empty
		// sequence.
		if (source == null || CapacityLimits.IsLicensed())
		{
			return items;
		}
		IEnumerable<GalnoRas.Parser.Data.WorksheetCell> wrapped = items;
		CellRowFilter filter = new CellRowFilter(wrapped);
		return filter;
	}
	public IEnumerator<GalnoRas.Parser.Data.WorksheetCell> GetEnumerator()
	{
		CellRowFilter filter = this;
		CellRowFilter.RowEnumerator enumerator = new CellRowFilter.RowEnumerator(filter.cells.GetEnumerator());
		return enumerator;
	}
	IEnumerator IEnumerable.GetEnumerator()
	{
		IEnumerator<GalnoRas.Parser.Data.WorksheetCell> enumerator = GetEnumerator();
		return enumerator;
	}
	private sealed class RowEnumerator: IEnumerator<GalnoRas.Parser.Data.WorksheetCell>, System.IDisposable, System.Collections.IEnumerator
	{
		private GalnoRas.Parser.Data.WorksheetCell current;
		private IEnumerator<GalnoRas.Parser.Data.WorksheetCell> inner;
		public RowEnumerator(IEnumerator<GalnoRas.Parser.Data.WorksheetCell> source)
		{
			inner = source;
		}
		public GalnoRas.Parser.Data.WorksheetCell Current
		{
			get
			{
				CellRowFilter.RowEnumerator enumerator = this;
				return enumerator.current;
			}
		}
		object System.Collections.IEnumerator.Current
		{
			get
			{
				return Current;
			}
		}
		public void Dispose()
		{
			CellRowFilter.RowEnumerator enumerator = this;
			enumerator.inner.Dispose();
		}
		public bool MoveNext()
		{
			if (inner == null)
			{
				throw new ObjectDisposedException(ResourceStrings.Get(844083631));
			}
			if (!inner.MoveNext())
			{
				return false;
			}
			// The sequence stops at the first out-of-range cell even if later cells have lower
			// rows. With a limit of 100, rows 5, 120, 7 yield only row 5.
			if (inner.Current.RowIndex < CapacityLimits.GetTileSize())
			{
				current = inner.Current;
				return true;
			}
			return false;
		}
		public void Reset()
		{
			// Current reads null after Reset until the next successful MoveNext.
			current = null;
			inner.Reset();
		}
	}
}
