/*
 * Works out which pivot-table cell rectangles one record covers, reading the table geometry and
 * field lists from Context. Flags packs the axis kind in bits 0-3, the mode in bits 4-7 and option
 * bits above them; Entries holds the SourceHeaders that name the fields involved.
 * AddEntryWithFlags fills Entries and the option bits, and GetRanges then picks a builder by mode.
 * BuildRanges sorts Entries onto axes, clears non-matching items with FilterItems, and turns each
 * run of surviving items into CellAreaBounds.
 */
using System.Collections.Generic;

internal sealed class RangeBuilder
{
	[Exclude]
	internal PivotTableCore Context;

	/// <summary>
	/// BuildSingleRange adds this to the axis position. AddEntryWithFlags resets it to 0, and
	/// AddDataRange adds a cell only while it is 0.
	/// </summary>
	internal byte Offset;

	internal byte Anchor;

	internal ushort Flags;

	internal ushort ExtraFlags;

	internal jjo Entries;

	/// <summary>
	/// These offsets apply when the record is pinned. A value of 255 in StartShift or StartInset
	/// collapses that pair to its last value instead.
	/// </summary>
	internal byte StartShift;

	internal byte EndShift;

	internal byte StartInset;

	internal byte EndInset;

	public RangeBuilder(PivotTableCore a)
	{
		Context = a;
		Entries = new jjo();
		Anchor = byte.MaxValue;
		// 528 is 0x210: the 0x200 locked bit plus mode 1 in bits 4-7.
		Flags = 528;
	}

	public jjo GetEntries()
	{
		return Entries;
	}

	public void AddEntry(FieldAxis a, int b, ixn e)
	{
		AddEntryWithFlags(a, b, e, g: false, r: false);
	}

	/// <summary>
	/// Page, Row and Column look up field b in the matching Context list and store its qeo()
	/// number. Data stores the 0xFFFE marker with a MatchSet holding b. Any other axis returns
	/// before the flags change. UseHorizontal keeps Collapsed as it was.
	/// </summary>
	internal void AddEntryWithFlags(FieldAxis a, int b, ixn e, bool g, bool r)
	{
		FieldDefinition field = null;
		Offset = 0;
		switch (a)
		{
		case FieldAxis.Page:
			field = Context.alfq()[b];
			break;
		case FieldAxis.Row:
			field = Context.alfp()[b];
			break;
		case FieldAxis.Column:
			field = Context.alfo()[b];
			break;
		case FieldAxis.Data:
			{
				SourceHeader header = new SourceHeader();
				// The unchecked cast gives 65534, which DistributeEntries reads back as -2 and
				// maps to the current axis and position.
				header.bmkh(unchecked((ushort)(-2)));
				header.bmke = new MatchSet();
				header.bmke.uit(b);
				Entries.bwyx(header);
				break;
			}
		default:
			return;
		}
		if (field != null)
		{
			int num = field.qeo();
			SourceHeader header2 = new SourceHeader();
			header2.bmkh((ushort)num);
			Entries.bwyx(header2);
		}
		switch (e)
		{
		case ixn.UseScreen:
			SetLocked(false);
			SetCollapsed(false);
			break;
		case ixn.UseHorizontal:
			SetLocked(true);
			break;
		case ixn.UseVertical:
			SetLocked(false);
			SetCollapsed(true);
			break;
		}
		SetDirty(g);
		SetSelected(r);
	}

	/// <summary>
	/// Context and b are not used; headers are cloned through bmkg and appended after any entries
	/// already present.
	/// </summary>
	internal void CopyFrom(RangeBuilder a, NodeState b)
	{
		Offset = a.Offset;
		Anchor = a.Anchor;
		Flags = a.Flags;
		ExtraFlags = a.ExtraFlags;
		StartShift = a.StartShift;
		EndShift = a.EndShift;
		StartInset = a.StartInset;
		EndInset = a.EndInset;
		for (int i = 0; i < a.Entries.Count; i++)
		{
			SourceHeader header = new SourceHeader();
			header.bmkg(a.Entries[i]);
			Entries.bwyx(header);
		}
	}

	/// <summary>
	/// Flags bits: 0x100 pinned, 0x200 locked, 0x400 collapsed, 0x800 dirty, 0x1000 selected,
	/// 0x4000 merged. Each clear mask is 0xFFFF minus the bit, e.g. 65023 = 0xFFFF - 0x200.
	/// </summary>
	public bool IsLocked()
	{
		return (Flags & 0x200) != 0;
	}

	public void SetLocked(bool a)
	{
		if (a)
		{
			Flags |= 512;
		}
		else
		{
			Flags &= 65023;
		}
	}

	public bool IsCollapsed()
	{
		return (Flags & 0x400) != 0;
	}

	public void SetCollapsed(bool a)
	{
		if (a)
		{
			Flags |= 1024;
		}
		else
		{
			Flags &= 64511;
		}
	}

	public bool IsDirty()
	{
		return (Flags & 0x800) != 0;
	}

	public void SetDirty(bool a)
	{
		if (a)
		{
			Flags |= 2048;
		}
		else
		{
			Flags &= 63487;
		}
	}

	public bool IsSelected()
	{
		return (Flags & 0x1000) != 0;
	}

	public void SetSelected(bool a)
	{
		if (a)
		{
			Flags |= 4096;
		}
		else
		{
			Flags &= 61439;
		}
	}

	internal bool IsMerged()
	{
		return (Flags & 0x4000) != 0;
	}

	internal void SetMerged(bool a)
	{
		if (a)
		{
			Flags |= 16384;
		}
		else
		{
			Flags &= 49151;
		}
	}

	public FieldAxis GetKind()
	{
		return (FieldAxis)(Flags & 0xF);
	}

	/// <summary>
	/// Clears bits 0-3 and then ORs in a, so a must fit in four bits or it spills into the mode
	/// field.
	/// </summary>
	public void SetKind(FieldAxis a)
	{
		Flags &= 0xFFF0;
		Flags |= (byte)a;
	}

	/// <summary>
	/// Reads bits 4-7; for the constructor's 528 this gives (0x210 &amp; 0xF0) &gt;&gt; 4 = 1.
	/// </summary>
	public dyh GetMode()
	{
		return (dyh)((Flags & 0xF0) >> 4);
	}

	public void SetMode(dyh a)
	{
		Flags &= 0xFF0F;
		Flags |= (ushort)((int)a << 4);
	}

	public bool IsVisible()
	{
		return (ExtraFlags & 1) != 0;
	}

	public void SetVisible(bool a)
	{
		if (a)
		{
			ExtraFlags |= 1;
		}
		else
		{
			ExtraFlags &= 65534;
		}
	}

	internal bool IsEdited()
	{
		return (ExtraFlags & 2) != 0;
	}

	internal void SetEdited(bool a)
	{
		if (a)
		{
			ExtraFlags |= 2;
		}
		else
		{
			ExtraFlags &= 65533;
		}
	}

	internal bool IsPinned()
	{
		return (Flags & 0x100) != 0;
	}

	internal void SetPinned(bool a)
	{
		if (a)
		{
			Flags |= 256;
		}
		else
		{
			Flags &= 65279;
		}
	}

	/// <summary>
	/// A null list matches anything, and a non-null empty list matches nothing. Headers are tried
	/// in order: a failed bmkg check returns false at once, and the first header that passes with
	/// an empty MatchSet or one containing b returns true.
	/// </summary>
	private static bool MatchesItem(List<SourceHeader> a, int b, ItemTuple e, int g)
	{
		if (a == null)
		{
			return true;
		}
		foreach (SourceHeader item in a)
		{
			if (item.bmkg())
			{
				if (g != e.butb() || !item.bmkg(e.butc()))
				{
					return false;
				}
			}
			else if (g >= e.butb() && !item.bmkg(e.butc()))
			{
				return false;
			}
			if (item.bmke.uis() <= 0 || item.bmke.uiy(b))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only clears entries of a, which the caller sets all true; a must not be longer than b. In r
	/// mode only the tail is tested: 10 items, 3 data fields and e != -1 clear items 0-6 and test
	/// 7-9. Corner items are always cleared.
	/// </summary>
	private void FilterItems(bool[] a, List<ItemTuple> b, int e, List<SourceHeader>[] g, bool r, int t, bool v)
	{
		int num = 0;
		if (r)
		{
			if (e == -1)
			{
				num = b.Count - 1;
			}
			else
			{
				num = b.Count - Context.alfr().bcya();
			}
			if (num < 0)
			{
				num = 0;
			}
			for (int i = 0; i < num; i++)
			{
				a[i] = false;
			}
		}
		while (num < a.Length)
		{
			ItemTuple item = b[num];
			if (item.butc() == hbq.Corner)
			{
				a[num] = false;
			}
			else if (r)
			{
				if (!item.butk())
				{
					a[num] = false;
				}
				else if (e != -1 && !MatchesItem(g[e], item.butm(), item, a.Length))
				{
					a[num] = false;
				}
			}
			else if (item.butf() > t && v)
			{
				a[num] = false;
			}
			else
			{
				for (int j = 0; j < g.Length; j++)
				{
					List<SourceHeader> list = g[j];
					if (list != null)
					{
						if (j >= item.butf())
						{
							a[num] = false;
						}
						else if (!MatchesItem(list, item[j], item, j))
						{
							a[num] = false;
						}
					}
				}
			}
			num++;
		}
	}

	/// <summary>
	/// Marker entries (-2 as a short, 254 or 65534) take the caller's a and b; the others take qdo
	/// and qdt from alft(). Headers for the Data axis, or at positions past the array end, are
	/// dropped.
	/// </summary>
	internal void DistributeEntries(FieldAxis a, int b, List<SourceHeader>[] e, List<SourceHeader>[] g, List<SourceHeader>[] r, bool[] t)
	{
		for (int i = 0; i < Entries.Count; i++)
		{
			SourceHeader header = Entries[i];
			FieldAxis axis = 0;
			short num = (short)header.bmkl();
			int num2 = -1;
			if (num == -2 || num == 254 || header.bmkl() == 65534)
			{
				axis = a;
				num2 = b;
			}
			else
			{
				axis = Context.alft()[num].qdo;
				num2 = Context.alft()[num].qdt;
			}
			List<SourceHeader>[] array = null;
			if (axis == FieldAxis.Row)
			{
				array = e;
			}
			else if (axis == FieldAxis.Column)
			{
				array = g;
			}
			else if (axis == FieldAxis.Page)
			{
				array = r;
			}
			if (array != null && num2 < array.Length)
			{
				if (axis == FieldAxis.Row)
				{
					t[0] = true;
				}
				else if (axis == FieldAxis.Column)
				{
					t[1] = true;
				}
				else if (axis == FieldAxis.Page)
				{
					t[2] = true;
				}
				if (array[num2] == null)
				{
					array[num2] = new List<SourceHeader>();
				}
				array[num2].Add(header);
			}
		}
	}

	/// <summary>
	/// Acts only with exactly one data field and Offset 0, choosing a cell by which field counts
	/// are zero: b = 0 and e &gt; 0 gives (alds, aldp). A cell for which avcn() is true is not
	/// added.
	/// </summary>
	private void AddDataRange(List<CellAreaBounds> a, int b, int e)
	{
		CellAreaBounds item = CellAreaBounds.avcd;
		if (Context.alfr().bcya() == 1 && Offset == 0)
		{
			if (b == 0 && e > 0)
			{
				item = CellAreaBounds.avcj(Context.alds, Context.aldp, Context.alds, Context.aldp);
			}
			else if (e == 0 && b > 0)
			{
				item = CellAreaBounds.avcj(Context.aldn, Context.aldt, Context.aldn, Context.aldt);
			}
			else if (e == 0 && b == 0)
			{
				item = CellAreaBounds.avcj(Context.aldn, Context.aldp, Context.aldn, Context.aldp);
			}
			else
			{
				item = CellAreaBounds.avcj(Context.aldn, Context.aldt, Context.aldn, Context.aldq);
			}
			if (!item.avcn())
			{
				a.Add(item);
			}
		}
	}

	internal List<CellAreaBounds> BuildRanges()
	{
		List<CellAreaBounds> list = new List<CellAreaBounds>();
		int num = Context.alfp().bcya();
		int num2 = Context.alfo().bcya();
		if (GetKind() == FieldAxis.Data)
		{
			AddDataRange(list, num, num2);
			return list;
		}
		bool[] array = new bool[Context.aldl.Count];
		bool[] array2 = new bool[Context.aldm.Count];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = true;
		}
		for (int j = 0; j < array2.Length; j++)
		{
			array2[j] = true;
		}
		int num3 = -1;
		FieldAxis axis = 0;
		// qdt is refreshed from qep() before it is read as the marker position.
		if (Context.aldk != null)
		{
			Context.aldk.qdt = Context.aldk.qep();
			axis = Context.aldk.qdo;
			num3 = Context.aldk.qdt;
		}
		List<SourceHeader>[] columns = new List<SourceHeader>[num];
		List<SourceHeader>[] rows = new List<SourceHeader>[Context.alfo().bcya()];
		List<SourceHeader>[] subTotals = new List<SourceHeader>[Context.alfq().bcya()];
		bool[] array3 = new bool[3];
		DistributeEntries(axis, num3, columns, rows, subTotals, array3);
		bool flag = array3[0];
		bool flag2 = array3[1];
		bool flag3 = array3[2];
		// With Page entries only, and not locked, this adds one cell at aldn minus (page count +
		// 1), floored at 0: aldn 5 with 2 page fields gives 2. Collapsed stops here.
		bool areaFixedRow = flag3 && !flag && !flag2;
		if (areaFixedRow && !IsLocked())
		{
			int value = ((Context.alfq().bcya() == 0) ? 0 : (Context.alfq().bcya() + 1));
			int num4 = Context.aldn - value;
			num4 = ((num4 <= 0) ? 0 : num4);
			CellAreaBounds item = CellAreaBounds.avcj(num4, Context.aldp + 1, num4, Context.aldp + 1);
			list.Add(item);
			if (IsCollapsed())
			{
				return list;
			}
		}
		bool areaFixedColumn = IsDirty() || (flag && !flag2);
		int num6 = 0;
		bool flag4 = IsDirty();
		// num6 ends as the last level that holds headers, and flag4 as that list's final bmkg().
		// If no level holds headers they stay 0 and IsDirty().
		for (int k = 0; k < num; k++)
		{
			List<SourceHeader> list2 = columns[k];
			if (list2 != null && list2.Count > 0)
			{
				num6 = k;
				flag4 = list2[list2.Count - 1].bmkg();
			}
		}
		int num7 = 0;
		for (int l = 0; l < num2; l++)
		{
			List<SourceHeader> list3 = rows[l];
			if (list3 != null && list3.Count > 0)
			{
				num7 = l;
			}
		}
		bool areaFixedHeader = IsSelected() || (flag2 && !flag);
		if (flag || IsDirty())
		{
			// t is num6 + 1, so outside dirty mode, items deeper than that level are cleared when
			// the field's qgc() is true.
			FilterItems(array, Context.aldl, (axis == FieldAxis.Row) ? num3 : (-1), columns, IsDirty(), num6 + 1, Context.alfp()[num6].qgc());
		}
		if (flag2 || IsSelected())
		{
			FilterItems(array2, Context.aldm, (axis == FieldAxis.Column) ? num3 : (-1), rows, IsSelected(), num7 + 1, Context.alfo()[num7].qgc());
		}
		// If either side lost every item, no block can form, so only the page cell, if any, is
		// returned.
		if (!AnyTrue(array2))
		{
			return list;
		}
		if (!AnyTrue(array))
		{
			return list;
		}
		int[] array4 = new int[(num == 0) ? 1 : num];
		bool flag5 = TableRenderer.FillIndexMap(Context.alfp(), array4);
		for (int m = 0; m < array.Length; m++)
		{
			if (!array[m])
			{
				continue;
			}
			// SkipRun returns the first false index after m, and stepping back one lets the loop
			// increment land on it. Example: [F,T,T,F,T] at m = 1 gives alds+1..alds+2 and resumes
			// at 3.
			int num8 = Context.alds + m;
			m = SkipRun(array, m);
			m--;
			int num9 = Context.alds + m;
			int num10 = Context.aldp;
			int num11 = Context.aldt - 1;
			// This adds the strip from aldp to aldt - 1. When FillIndexMap returns false, its
			// start shifts by num6 - array4[num6], and unless flag4 is true it narrows to one
			// cell.
			if (!IsLocked() && !areaFixedHeader && !areaFixedRow)
			{
				CellAreaBounds range = CellAreaBounds.avcd;
				if (flag5)
				{
					range = CellAreaBounds.avcj(num8, num10, num9, num11);
				}
				else
				{
					num10 = num10 + num6 - array4[num6];
					if (!flag4)
					{
						num11 = num10;
					}
					range = CellAreaBounds.avcj(num8, num10, num9, num11);
				}
				// When pinned, StartShift 255 sets avcf to avcg; otherwise avcf 10 with StartShift
				// 1 and EndShift 3 becomes 11..13.
				if (IsPinned())
				{
					if (StartShift == byte.MaxValue)
					{
						range.avcf = range.avcg;
					}
					else
					{
						range.avcg = range.avcf + EndShift;
						range.avcf += StartShift;
					}
				}
				list.Add(range);
			}
			if (IsCollapsed())
			{
				continue;
			}
			for (int n = 0; n < array2.Length; n++)
			{
				if (array2[n])
				{
					num10 = Context.aldt + n;
					n = SkipRun(array2, n);
					n--;
					num11 = Context.aldt + n;
					list.Add(CellAreaBounds.avcj(num8, num10, num9, num11));
				}
			}
		}
		// Adds the band of alfo().bcya() positions just before alds, one rectangle per array2 run;
		// with no such fields num12 > num13 and nothing is added.
		if (!IsLocked() && !areaFixedColumn)
		{
			int num12 = Context.alds - Context.alfo().bcya();
			int num13 = Context.alds - 1;
			if (num12 <= num13)
			{
				for (int num14 = 0; num14 < array2.Length; num14++)
				{
					if (array2[num14])
					{
						int num15 = Context.aldt + num14;
						num14 = SkipRun(array2, num14);
						num14--;
						int num16 = Context.aldt + num14;
						list.Add(CellAreaBounds.avcj(num12, num15, num13, num16));
					}
				}
			}
		}
		return list;
	}

	private static bool AnyTrue(bool[] a)
	{
		for (int i = 0; i < a.Length; i++)
		{
			if (a[i])
			{
				return true;
			}
		}
		return false;
	}

	private static int SkipRun(bool[] a, int b)
	{
		int num = b;
		num++;
		while (num < a.Length && a[num])
		{
			num++;
		}
		return num;
	}

	/// <summary>
	/// Any other kind, or a Row position at or past aldt, adds default bounds. Page example: aldn
	/// 6, 2 page fields and Offset 1 give 6 - 1 - 2 + 1 = 4.
	/// </summary>
	internal List<CellAreaBounds> BuildSingleRange()
	{
		List<CellAreaBounds> list = new List<CellAreaBounds>();
		CellAreaBounds item = default(CellAreaBounds);
		if (GetKind() == FieldAxis.Row)
		{
			int num = gke.bdss(Context.alfp(), (int)Offset);
			if (Context.aldp + Offset - num < Context.aldt)
			{
				int num2 = Context.alds - 1;
				item.avcg = (item.avcf = num2);
				item.avci = (item.avch = Context.aldp + Offset - num);
			}
		}
		else if (GetKind() == FieldAxis.Column)
		{
			item.avcg = (item.avcf = Context.aldn);
			item.avci = (item.avch = Context.aldt + Offset);
		}
		else if (GetKind() == FieldAxis.Page)
		{
			item.avcg = (item.avcf = Context.aldn - 1 - Context.alfq().bcya() + (int)Offset);
			item.avci = (item.avch = Context.aldp);
		}
		list.Add(item);
		return list;
	}

	/// <summary>
	/// Spans aldn..alds-2 by aldp..aldt-1 and returns an empty list if either pair is inverted.
	/// Pinning applies the insets to the second pair and the shifts to the first.
	/// </summary>
	internal List<CellAreaBounds> BuildFullRange()
	{
		List<CellAreaBounds> list = new List<CellAreaBounds>();
		CellAreaBounds item = default(CellAreaBounds);
		item.avcf = Context.aldn;
		item.avcg = Context.alds - 2;
		item.avch = Context.aldp;
		item.avci = Context.aldt - 1;
		if (item.avcf > item.avcg || item.avch > item.avci)
		{
			return list;
		}
		if (IsPinned())
		{
			if (StartInset == byte.MaxValue)
			{
				item.avch = item.avci;
			}
			else
			{
				item.avci = item.avch + EndInset;
				item.avch += StartInset;
			}
			if (StartShift == byte.MaxValue)
			{
				item.avcf = item.avcg;
			}
			else
			{
				item.avcg = item.avcf + EndShift;
				item.avcf += StartShift;
			}
		}
		list.Add(item);
		return list;
	}

	/// <summary>
	/// The second pair runs from aldt plus the alfo() count up to aldq; when pinned, the insets
	/// replace it, and StartInset 255 collapses it to aldq.
	/// </summary>
	internal List<CellAreaBounds> BuildTailRange()
	{
		List<CellAreaBounds> list = new List<CellAreaBounds>();
		CellAreaBounds item = default(CellAreaBounds);
		int num = (item.avcf = Context.aldn);
		item.avcg = num;
		int num2 = Context.alfo().bcya();
		if (IsPinned())
		{
			if (StartInset == byte.MaxValue)
			{
				item.avch = (item.avci = Context.aldq);
			}
			else
			{
				item.avch = Context.aldt + num2 + StartInset;
				item.avci = Context.aldt + num2 + EndInset;
			}
		}
		else
		{
			item.avch = Context.aldt + num2;
			item.avci = Context.aldq;
		}
		list.Add(item);
		return list;
	}

	/// <summary>
	/// Locked returns alga unless collapsed. Collapsed returns alfx when page fields exist, alfy
	/// starting at aldp, and alfz. Otherwise it returns alfx when pages exist, then algb.
	/// </summary>
	internal List<CellAreaBounds> BuildHeaderRanges()
	{
		List<CellAreaBounds> list = new List<CellAreaBounds>();
		int num = Context.alfq().bcya();
		if (IsLocked())
		{
			if (!IsCollapsed())
			{
				list.Add(Context.alga());
			}
			return list;
		}
		if (IsCollapsed())
		{
			if (num > 0)
			{
				list.Add(Context.alfx());
			}
			CellAreaBounds item = Context.alfy();
			item.avch = Context.aldp;
			list.Add(item);
			list.Add(Context.alfz());
			return list;
		}
		if (num > 0)
		{
			list.Add(Context.alfx());
		}
		list.Add(Context.algb());
		return list;
	}

	internal List<CellAreaBounds> GetRanges()
	{
		switch (GetMode())
		{
		case dyh.Label:
			return BuildHeaderRanges();
		case dyh.LeftPartCanMove:
			return BuildTailRange();
		case dyh.TableRightEdge:
			return BuildFullRange();
		case dyh.DiagonalHead:
			return BuildSingleRange();
		default:
			return BuildRanges();
		}
	}
}
