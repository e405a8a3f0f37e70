/*
 * Keeps an ordered list of CellRange objects bound to one worksheet and keeps their bounds in step
 * with structural edits. Add and Insert bind each range to the worksheet, and Add may also notify
 * the grid. InsertCells, DeleteCells and ClampCells shift or trim bounds: a negative first
 * argument means a column edit at the second argument, and a negative second argument means a row
 * edit at the first.
 */
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Aspose.Cells.GridDesktop;

internal sealed class CellRangeCollection : CollectionBase
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Worksheet worksheet;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private bool raiseEvents;

	/// <summary>
	/// b decides whether Add raises the grid's range event and updates the worksheet's cedh; with b
	/// false or no worksheet, Add only stores the range.
	/// </summary>
	internal CellRangeCollection(Worksheet a, bool b)
	{
		worksheet = a;
		raiseEvents = b;
	}

	internal Worksheet GetWorksheet()
	{
		return worksheet;
	}

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[IndexerName("Item")]
	public CellRange this[int a]
	{
		get
		{
			return (CellRange)base.List[a];
		}
		set
		{
			base.List[a] = value;
		}
	}

	/// <summary>
	/// Calls the grid handler only if the new range does not match cedh by IsSameAs and the handler
	/// exists. cedh is then replaced either way, so adding a matching range next raises nothing.
	/// </summary>
	internal int Add(CellRange a)
	{
		a.SetWorksheet(worksheet);
		int result = base.List.Add(a);
		if (worksheet != null && raiseEvents)
		{
			if (!a.IsSameAs(worksheet.cedh) && worksheet.GridDesktop.cdwl() != null)
			{
				CellRangeEventArgs e = new CellRangeEventArgs(a);
				worksheet.GridDesktop.cdwl()(worksheet.GridDesktop, e);
			}
			worksheet.cedh = new CellRange(a);
		}
		return result;
	}

	internal int IndexOf(CellRange a)
	{
		return base.List.IndexOf(a);
	}

	/// <summary>
	/// Binds the range to the worksheet like Add, but raises no event and leaves cedh untouched.
	/// </summary>
	internal void Insert(int a, CellRange b)
	{
		b.SetWorksheet(worksheet);
		base.List.Insert(a, b);
	}

	internal void Remove(CellRange a)
	{
		if (Contains(a))
		{
			base.List.Remove(a);
		}
	}

	internal bool Contains(CellRange a)
	{
		return base.List.Contains(a);
	}

	/// <summary>
	/// Moves affected ranges by one for an inserted column (a &lt; 0, at b) or row (b &lt; 0, at
	/// a). They are removed and re-added at the end, so the order changes, and any that now cover
	/// one cell are dropped. Example: inserting at column 3 turns columns 2..5 into 2..6 and 3..4
	/// into 4..5.
	/// </summary>
	internal void InsertCells(int a, int b)
	{
		CellRange cellRange;
		CellRange r;
		if (a < 0)
		{
			// The ranges are collected first because the list cannot be changed while it is being
			// enumerated.
			ArrayList arrayList = new ArrayList();
			foreach (CellRange item in base.List)
			{
				cellRange = item;
				if (cellRange.StartColumn >= b || cellRange.EndColumn >= b)
				{
					arrayList.Add(cellRange);
				}
			}
			foreach (CellRange item2 in arrayList)
			{
				cellRange = item2;
				base.List.Remove(cellRange);
			}
			foreach (CellRange item3 in arrayList)
			{
				r = item3;
				if (r.StartColumn >= b)
				{
					r.StartColumn++;
				}
				if (r.EndColumn >= b)
				{
					r.EndColumn++;
				}
				if (r.StartRow != r.EndRow || r.StartColumn != r.EndColumn)
				{
					base.List.Add(r);
				}
			}
		}
		if (b < 0)
		{
			ArrayList arrayList2 = new ArrayList();
			foreach (CellRange item4 in base.List)
			{
				if (item4.StartRow >= a || item4.EndRow >= a)
				{
					arrayList2.Add(item4);
				}
			}
			foreach (CellRange item5 in arrayList2)
			{
				CellRange cr = item5;
				base.List.Remove(cr);
			}
			foreach (CellRange item6 in arrayList2)
			{
				CellRange cellRange2 = (r = item6);
				if (cellRange2.StartRow >= a)
				{
					cellRange2.StartRow++;
				}
				if (cellRange2.EndRow >= a)
				{
					cellRange2.EndRow++;
				}
				if (cellRange2.StartRow != cellRange2.EndRow || cellRange2.StartColumn != cellRange2.EndColumn)
				{
					base.List.Add(cellRange2);
				}
			}
		}
	}

	/// <summary>
	/// Handles a deleted column (a &lt; 0, at b) or row (b &lt; 0, at a). Ranges lying only in the
	/// deleted line are discarded, and the others lose one from bounds past it. Example: deleting
	/// column 3 turns 2..5 into 2..4 and 3..5 into 3..4, while 3..3 vanishes.
	/// </summary>
	internal void DeleteCells(int a, int b)
	{
		CellRange cellRange;
		CellRange r;
		if (a < 0)
		{
			ArrayList arrayList = new ArrayList();
			foreach (CellRange item in base.List)
			{
				cellRange = item;
				if (cellRange.StartColumn > b || cellRange.EndColumn >= b)
				{
					arrayList.Add(cellRange);
				}
			}
			foreach (CellRange item2 in arrayList)
			{
				cellRange = item2;
				base.List.Remove(cellRange);
			}
			foreach (CellRange item3 in arrayList)
			{
				r = item3;
				if (r.StartColumn == b && r.EndColumn == b)
				{
					continue;
				}
				if (r.StartColumn > b)
				{
					r.StartColumn--;
				}
				if (r.EndColumn >= b)
				{
					r.EndColumn--;
				}
				if (r.StartRow != r.EndRow || r.StartColumn != r.EndColumn)
				{
					base.List.Add(r);
				}
			}
		}
		if (b < 0)
		{
			ArrayList arrayList2 = new ArrayList();
			foreach (CellRange item4 in base.List)
			{
				if (item4.StartRow > a || item4.EndRow >= a)
				{
					arrayList2.Add(item4);
				}
			}
			foreach (CellRange item5 in arrayList2)
			{
				CellRange cr = item5;
				base.List.Remove(cr);
			}
			foreach (CellRange item6 in arrayList2)
			{
				CellRange cellRange2 = (r = item6);
				if (cellRange2.StartRow == a && cellRange2.EndRow == a)
				{
					continue;
				}
				if (cellRange2.StartRow > a)
				{
					cellRange2.StartRow--;
				}
				if (cellRange2.EndRow >= a)
				{
					cellRange2.EndRow--;
				}
				if (cellRange2.StartRow != cellRange2.EndRow || cellRange2.StartColumn != cellRange2.EndColumn)
				{
					base.List.Add(cellRange2);
				}
			}
		}
	}

	/// <summary>
	/// Limits bounds to a last column b (when a &lt; 0) or a last row a (when b &lt; 0). Example:
	/// clamping to column 10 turns 8..12 into 8..10 and 11..12 into 10..10, which is dropped if it
	/// also spans one row.
	/// </summary>
	internal void ClampCells(int a, int b)
	{
		CellRange cellRange;
		CellRange r;
		if (a < 0)
		{
			ArrayList arrayList = new ArrayList();
			foreach (CellRange item in base.List)
			{
				cellRange = item;
				if (cellRange.StartColumn > b || cellRange.EndColumn > b)
				{
					arrayList.Add(cellRange);
				}
			}
			foreach (CellRange item2 in arrayList)
			{
				cellRange = item2;
				base.List.Remove(cellRange);
			}
			foreach (CellRange item3 in arrayList)
			{
				r = item3;
				if (r.StartColumn > b)
				{
					r.StartColumn = b;
				}
				if (r.EndColumn > b)
				{
					r.EndColumn = b;
				}
				if (r.StartRow != r.EndRow || r.StartColumn != r.EndColumn)
				{
					base.List.Add(r);
				}
			}
		}
		if (b < 0)
		{
			ArrayList arrayList2 = new ArrayList();
			foreach (CellRange item4 in base.List)
			{
				if (item4.StartRow > a || item4.EndRow > a)
				{
					arrayList2.Add(item4);
				}
			}
			foreach (CellRange item5 in arrayList2)
			{
				CellRange cr = item5;
				base.List.Remove(cr);
			}
			foreach (CellRange item6 in arrayList2)
			{
				CellRange cellRange2 = (r = item6);
				if (cellRange2.StartRow > a)
				{
					cellRange2.StartRow = a;
				}
				if (cellRange2.EndRow > a)
				{
					cellRange2.EndRow = a;
				}
				if (cellRange2.StartRow != cellRange2.EndRow || cellRange2.StartColumn != cellRange2.EndColumn)
				{
					base.List.Add(cellRange2);
				}
			}
		}
	}
}
