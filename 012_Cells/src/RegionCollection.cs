/*
 * Keeps an ordered list of CellLink regions tied to an owner object. Only when the owner is a
 * Worksheet3 do additions and removals call opc(128) on it, and removals reset the styles of the
 * affected cells. Regions are added from coordinates or parsed references, up to 65530 of them.
 * Row and column edits shift, split or drop regions, and the copy methods clip source regions and
 * translate them into a destination rectangle.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal sealed class RegionCollection : CollectionBase
{
	/// <summary>
	/// The object passed at construction; GetSession returns it only if it is a Worksheet3, and
	/// otherwise returns null.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	private object owner;
	internal RegionCollection(object worksheet)
	{
		owner = worksheet;
	}
	internal Worksheet3 GetSession()
	{
		bool flag = owner is Worksheet3;
		Worksheet3 result;
		if (flag)
		{
			result = (Worksheet3)owner;
		}
		else
		{
			result = null;
		}
		return result;
	}
	/// <summary>
	/// Once 65530 regions exist, this throws a Limitation FormulaException before doing anything
	/// else. After that it notifies the worksheet and inserts with editing allowed and Full access.
	/// </summary>
	public int AddRegion(int row, int column, int rowCount, int columnCount, string password)
	{
		bool flag = base.Count >= 65530;
		if (flag)
		{
			throw new FormulaException(ErrorKind.Limitation, StringPool.Lookup(-187855928));
		}
		Worksheet3 worksheetBase = GetSession();
		bool flag2 = worksheetBase != null;
		if (flag2)
		{
			worksheetBase.opc(128);
		}
		return InsertRegion(row, column, rowCount, columnCount, password, true, AccessMode2.Full);
	}
	internal int InsertRegion(int row, int column, int rowCount, int columnCount, string password, bool allowEditRanges, AccessMode2 filterType)
	{
		// The last row and column are inclusive: row 2, column 3 with 4 rows and 2 columns gives
		// 2,3 to 5,4. The range is validated before any CellLink is built.
		FormatUtilities.ValidateRange(row, column, row + rowCount - 1, column + columnCount - 1);
		CellRange6 address = CellRange6.bhma(row, column, row + rowCount - 1, column + columnCount - 1);
		CellLink newRange = new CellLink(this, address);
		// The same password goes to both AssignTarget and AssignDisplayText.
		newRange.AssignTarget(password, allowEditRanges);
		newRange.AssignDisplayText(password, filterType);
		InnerList.Add(newRange);
		return InnerList.Count - 1;
	}
	public int AddAddressRegion(string range, int rowCount, int columnCount, string password)
	{
		int num;
		int num2;
		DateConverter3.bbyy(range, out num, out num2);
		return AddRegion(num, num2, rowCount, columnCount, password);
	}
	public int AddRangeRegion(string startReference, string endReference, string password, string title, string rangeName)
	{
		Worksheet3 worksheetBase = GetSession();
		bool flag = worksheetBase != null;
		if (flag)
		{
			worksheetBase.opc(128);
		}
		int num;
		int num2;
		DateConverter3.bbyy(startReference, out num, out num2);
		int num3;
		int num4;
		DateConverter3.bbyy(endReference, out num3, out num4);
		// End references are inclusive, so a start of row 1, column 0 and an end of row 3, column
		// 2 gives 3 rows by 3 columns.
		int result = AddRegion(num, num2, num3 - num + 1, num4 - num2 + 1, password);
		CellLink region = this[result];
		bool flag2 = !string.IsNullOrEmpty(title);
		if (flag2)
		{
			region.SaveDisplayText(title);
		}
		bool flag3 = !string.IsNullOrEmpty(rangeName);
		if (flag3)
		{
			region.SetNote(rangeName);
		}
		return result;
	}
	/// <summary>
	/// Appends without the 65530 limit or any worksheet notification; the index of the new item is
	/// returned.
	/// </summary>
	internal int AddItem(CellLink newRange)
	{
		InnerList.Add(newRange);
		return InnerList.Count - 1;
	}
	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public CellLink this[int index]
	{
		get
		{
			return (CellLink)InnerList[index];
		}
	}
	internal void RemoveAtIndex(int index)
	{
		InnerList.RemoveAt(index);
	}
	/// <summary>
	/// Matches entries by reference equality, and each match goes through RemoveCell so the
	/// worksheet cleanup runs.
	/// </summary>
	internal void RemoveItem(CellLink range)
	{
		for (int i = 0; i < base.Count; i++)
		{
			bool flag = this[i] == range;
			if (flag)
			{
				RemoveCell(i);
			}
		}
	}
	/// <summary>
	/// The region leaves the list first. With a worksheet, each existing row from bhlw to bhlx and
	/// each cell from bhly to bhlz has its style cleared. Without a worksheet, only the list
	/// changes.
	/// </summary>
	public void RemoveCell(int index)
	{
		CellLink removed = (CellLink)InnerList[index];
		InnerList.RemoveAt(index);
		Worksheet3 worksheetBase = GetSession();
		bool flag = worksheetBase == null;
		if (!flag)
		{
			worksheetBase.opc(128);
			CellRange6 address = removed.GetAddress();
			RowCollection2 cells = worksheetBase.opj().aify();
			for (int i = address.bhlw; i <= address.bhlx; i++)
			{
				Row rowKeyValue = cells.GetCellWithOptions(i, true, false, false);
				bool flag2 = rowKeyValue != null;
				if (flag2)
				{
					for (int j = address.bhly; j <= address.bhlz; j++)
					{
						CellEditor cell = rowKeyValue.RequireCell(j);
						bool flag3 = cell != null;
						if (flag3)
						{
							cell.ApplyStyleInternal(null);
							bool flag4 = cell.IsSharedString();
							if (flag4)
							{
								// For shared-string cells, any RelocatableSection ranges are
								// emptied. aktt is then replaced by a new CellStyleRef built from
								// the old one's values, so the cell no longer points at the
								// previous instance.
								RelocatableSection cni = cell.Cell.aktt as RelocatableSection;
								bool flag5 = cni != null;
								if (flag5)
								{
									cni.Ranges.Clear();
								}
								CellStyleRef cnk = (CellStyleRef)cell.Cell.aktt;
								CellStyleRef style = new CellStyleRef(cnk.bjzw, cnk.bjzx);
								style.CopyFrom(cnk);
								cell.Cell.aktt = style;
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// With no worksheet owner, nothing happens and the list keeps its regions. Otherwise every
	/// existing cell of every region gets style index 15 before the list is emptied.
	/// </summary>
	public void ClearAll()
	{
		Worksheet3 worksheetBase = GetSession();
		bool flag = worksheetBase == null;
		if (!flag)
		{
			worksheetBase.opc(128);
			int i = 0;
			while (i < base.Count)
			{
				CellRange6 address = ((CellLink)InnerList[i]).GetAddress();
				RowCollection2 cells = worksheetBase.opj().aify();
				for (int j = address.bhlw; j <= address.bhlx; j++)
				{
					Row rowKeyValue = cells.GetCellWithOptions(j, true, false, false);
					bool flag2 = rowKeyValue != null;
					if (flag2)
					{
						for (int k = address.bhly; k <= address.bhlz; k++)
						{
							CellEditor cell = rowKeyValue.RequireCell(k);
							bool flag3 = cell != null;
							if (flag3)
							{
								cell.SetStyleIndex(15);
							}
						}
					}
				}
				checked
				{
					i++;
				}
			}
			InnerList.Clear();
		}
	}
	/// <summary>
	/// Clears the existing entries, then rebuilds one CellLink per source region with this
	/// collection as its parent, so the copies belong here rather than to the source.
	/// </summary>
	internal void CopyFrom(RegionCollection sourceRanges, CopyContext options)
	{
		InnerList.Clear();
		int i = 0;
		while (i < sourceRanges.InnerList.Count)
		{
			CellLink sourceRange = (CellLink)sourceRanges.InnerList[i];
			CellLink newRange = new CellLink(this, sourceRange.Address);
			newRange.CopyFrom(sourceRange, options);
			InnerList.Add(newRange);
			checked
			{
				i++;
			}
		}
	}
	/// <summary>
	/// Addresses come from RangeOps.ShiftHorizontal. When it raises the flag the region is dropped,
	/// and i-- makes the element that slides into slot i get checked next.
	/// </summary>
	internal void ShiftRowsBy(int start, int offset)
	{
		for (int i = 0; i < InnerList.Count; i++)
		{
			CellLink region = this[i];
			CellRange6 address = region.GetAddress();
			bool flag = false;
			address = RangeOps.ShiftHorizontal(address, start, offset, ref flag);
			bool flag2 = flag;
			if (flag2)
			{
				RemoveAtIndex(i--);
			}
			else
			{
				region.SetAddress(address);
			}
		}
	}
	/// <summary>
	/// Same as ShiftRowsBy but using RangeOps.ShiftVertical.
	/// </summary>
	internal void ShiftColumnsBy(int start, int offset)
	{
		for (int i = 0; i < InnerList.Count; i++)
		{
			CellLink region = this[i];
			CellRange6 address = region.GetAddress();
			bool flag = false;
			address = RangeOps.ShiftVertical(address, start, offset, ref flag);
			bool flag2 = flag;
			if (flag2)
			{
				RemoveAtIndex(i--);
			}
			else
			{
				region.SetAddress(address);
			}
		}
	}
	/// <summary>
	/// Walks backwards so that removals and appended pieces never disturb indices not yet visited;
	/// new pieces land beyond i and are not processed again.
	/// </summary>
	internal void SplitRegion(CellRange6 affectedRange, int offset)
	{
		ArrayList addresses = new ArrayList();
		ArrayList delAddresses = new ArrayList();
		int num = InnerList.Count - 1;
		bool flag = GetSession().workbook.bcwg().apos();
		for (int i = num; i >= 0; i--)
		{
			addresses.Clear();
			delAddresses.Clear();
			CellLink region = this[i];
			CellRange6 address = region.GetAddress();
			RangeOps.ShiftRowSegment(flag, affectedRange, offset, address, addresses, delAddresses);
			// Pieces from delAddresses are kept after those from addresses. If there are none, the
			// region is removed. Otherwise the first piece reuses the existing region, and each
			// further piece becomes a copy with its own address.
			addresses.AddRange(delAddresses);
			bool flag2 = addresses.Count == 0;
			if (flag2)
			{
				InnerList.RemoveAt(i);
			}
			else
			{
				bool flag3 = addresses.Count > 0;
				if (flag3)
				{
					region.SetAddress((CellRange6)addresses[0]);
				}
				for (int j = 1; j < addresses.Count; j++)
				{
					CellLink newRange = new CellLink(this, (CellRange6)addresses[j]);
					newRange.CopyFrom(region, null);
					newRange.SetAddress((CellRange6)addresses[j]);
					InnerList.Add(newRange);
				}
			}
		}
	}
	/// <summary>
	/// Touches only regions whose bhly..bhlz span lies inside the affected one. For example, a
	/// region 5..8 with offset 2 moves to 7..10 if the affected bhlw is 3, but only grows to 5..10
	/// if the affected bhlw is 6.
	/// </summary>
	internal void ShiftRegionRight(CellRange6 affectedRange, int offset)
	{
		for (int i = 0; i < InnerList.Count; i++)
		{
			CellLink region = this[i];
			CellRange6 address = region.GetAddress();
			bool flag = affectedRange.bhly <= address.bhly;
			if (flag)
			{
				bool flag2 = affectedRange.bhlz >= address.bhlz;
				if (flag2)
				{
					bool flag3 = affectedRange.bhlw <= address.bhlw;
					if (flag3)
					{
						address.bhlw += offset;
						address.bhlx += offset;
					}
					else
					{
						bool flag4 = affectedRange.bhlw <= address.bhlx;
						if (flag4)
						{
							address.bhlx += offset;
						}
					}
					// CellRange6 is a value type, so the edited local takes effect only through
					// SetAddress.
					region.SetAddress(address);
				}
			}
		}
	}
	/// <summary>
	/// Mirror of ShiftRegionRight with the roles swapped: regions must lie within the affected
	/// bhlw..bhlx span, and bhly/bhlz are the values moved or extended.
	/// </summary>
	internal void ShiftRegionDown(CellRange6 affectedRange, int offset)
	{
		for (int i = 0; i < InnerList.Count; i++)
		{
			CellLink region = this[i];
			CellRange6 address = region.GetAddress();
			bool flag = affectedRange.bhlw <= address.bhlw;
			if (flag)
			{
				bool flag2 = affectedRange.bhlx >= address.bhlx;
				if (flag2)
				{
					bool flag3 = affectedRange.bhly <= address.bhly;
					if (flag3)
					{
						address.bhly += offset;
						address.bhlz += offset;
					}
					else
					{
						bool flag4 = affectedRange.bhly <= address.bhlz;
						if (flag4)
						{
							address.bhlz += offset;
						}
					}
					region.SetAddress(address);
				}
			}
		}
	}
	internal void CopyColumns(RegionCollection sourceRanges, int start, int offset, int count, CopyContext options)
	{
		// Builds full-height blocks spanning rows 0 to 1048575; CopyRows likewise builds
		// full-width blocks spanning columns 0 to 16383.
		CellRange6 sourceRow = CellRange6.bhma(0, start, 1048575, start + count - 1);
		CellRange6 destRow = CellRange6.bhma(0, offset, 1048575, offset + count - 1);
		this.CopyRegion(sourceRanges, sourceRow, destRow, options);
	}
	internal void CopyRows(RegionCollection sourceRanges, int start, int offset, int count, CopyContext options)
	{
		CellRange6 sourceCol = CellRange6.bhma(start, 0, start + count - 1, 16383);
		CellRange6 destCol = CellRange6.bhma(offset, 0, offset + count - 1, 16383);
		this.CopyRegion(sourceRanges, sourceCol, destCol, options);
	}
	/// <summary>
	/// Does nothing once this collection holds 65530 regions. When the sessions differ, parts of
	/// existing regions that overlap destRange are cut away first. Each source region with a
	/// non-empty Path is then clipped to affectedRange and moved by the same offset that takes
	/// affectedRange to destRange.
	/// </summary>
	internal void CopyRegion(RegionCollection sourceRanges, CellRange6 affectedRange, CellRange6 destRange, CopyContext asp)
	{
		CellRange6 range = default(CellRange6);
		bool flag = base.Count >= 65530;
		if (!flag)
		{
			bool flag2 = ReferenceEquals(sourceRanges.GetSession(), this.GetSession());
			int count = base.Count;
			if (!flag2)
			{
				for (int i = 0; i < count; i++)
				{
					CellLink existing = this[i];
					object obj = RangeOps.Intersect(existing.GetAddress(), destRange);
					bool flag3 = obj != null;
					if (flag3)
					{
						ArrayList arrayList = RangeOps.Subtract(existing.Address, (CellRange6)obj);
						bool flag4 = arrayList.Count != 0;
						if (flag4)
						{
							foreach (object obj2 in arrayList)
							{
								range = (CellRange6)obj2;
								CellLink newRange = new CellLink(this, range);
								newRange.CopyAndSync(existing, asp);
								this.AddItem(newRange);
							}
						}
						// The remainder pieces are appended beyond count, so decrementing both i
						// and count keeps the loop on the original regions only.
						this.RemoveAtIndex(i);
						i--;
						count--;
					}
				}
			}
			count = sourceRanges.Count;
			for (int j = 0; j < count; j++)
			{
				CellLink source = sourceRanges[j];
				bool flag5 = !string.IsNullOrEmpty(source.Path);
				if (flag5)
				{
					object obj3 = null;
					bool flag6 = flag2;
					if (flag6)
					{
						// When both share a session, the source overlap with destRange is cut out
						// the same way, and the removal is applied at index j of this collection.
						obj3 = RangeOps.Intersect(source.GetAddress(), destRange);
						bool flag7 = obj3 != null;
						if (flag7)
						{
							ArrayList arrayList2 = RangeOps.Subtract(source.Address, (CellRange6)obj3);
							bool flag8 = arrayList2.Count != 0;
							if (flag8)
							{
								foreach (object obj4 in arrayList2)
								{
									CellRange6 part = (CellRange6)obj4;
									CellLink newRange2 = new CellLink(this, part);
									newRange2.CopyAndSync(source, asp);
									this.AddItem(newRange2);
								}
							}
							this.RemoveAtIndex(j);
							j--;
							count--;
						}
					}
					obj3 = RangeOps.Intersect(source.GetAddress(), affectedRange);
					bool flag9 = obj3 != null;
					if (flag9)
					{
						CellRange6 overlap = (CellRange6)obj3;
						// For example, affectedRange starting at 10,0 with destRange at 20,0 and
						// an overlap of rows 12..13, columns 1..2 gives a target of 22..23, 1..2.
						int num = overlap.bhlw - affectedRange.bhlw;
						int num2 = overlap.bhly - affectedRange.bhly;
						int num3 = destRange.bhlw + num;
						int num4 = destRange.bhly + num2;
						CellRange6 target = default(CellRange6);
						target.bhlw = num3;
						target.bhly = num4;
						target.bhlx = num3 + overlap.bhlx - overlap.bhlw;
						target.bhlz = num4 + overlap.bhlz - overlap.bhly;
						// In the same session, if asp.beuh() allows it and TryMerge succeeds, the
						// source's address grows to cover the target and no new region is made.
						bool flag10 = flag2 && asp.beuh();
						if (flag10)
						{
							bool flag11 = true;
							range = source.Address;
							range = RangeOps.TryMerge(range, target, out flag11);
							bool flag12 = flag11;
							if (flag12)
							{
								source.Address = range;
								continue;
							}
						}
						CellLink newRange3 = new CellLink(this, target);
						newRange3.CopyAndSync(source, asp);
						bool flag13 = flag2;
						if (flag13)
						{
							this.AddItem(newRange3);
						}
						else
						{
							this.MergeOrAdd(newRange3);
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// The first region with the same target whose address merges absorbs the new range. If none
	/// merges, the range is appended.
	/// </summary>
	private void MergeOrAdd(CellLink range)
	{
		CellRange6 address = range.Address;
		int i = 0;
		while (i < base.Count)
		{
			CellLink existing = this[i];
			bool flag = range.IsSameTarget(existing);
			if (flag)
			{
				bool flag2 = false;
				CellRange6 merged = existing.Address;
				merged = RangeOps.TryMerge(merged, address, out flag2);
				bool flag3 = flag2;
				if (flag3)
				{
					existing.Address = merged;
					return;
				}
			}
			checked
			{
				i++;
			}
		}
		this.AddItem(range);
	}
}
