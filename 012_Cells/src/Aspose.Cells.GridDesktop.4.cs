/*
 * Implements IMatrixSource over a NodeStore, an array of NodeEntry items. Each entry pairs a
 * BorderInfo with an array of CellValue2 slots. Lookups and structural edits are passed to the
 * store or to BinarySearchHelper. Fork deep-copies the list for another sheet, rebinding formula
 * values to that sheet's cells and string values to the workbook's item store. The insert methods
 * either share existing entries (modes 2 and 4 with NodeList or NodeRef sources) or build new ones
 * through CreateEntry. NodeRef exposes one entry through the ValueBuffer interface.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class NodeList : IMatrixSource
{
	private readonly NodeStore store;

	[Tracked]
	private readonly CellCollection3 cells;

	[Tracked]
	private IItemStore itemStore;

	/// <summary>
	/// Slot count used by Append and AppendAll when the caller passes a negative slots value.
	/// </summary>
	private int defaultSlots;

	internal NodeList(int capacity, int slots, IItemStore items, CellCollection3 cellCollection)
	{
		itemStore = items;
		cells = cellCollection;
		store = new NodeStore(capacity);
		defaultSlots = slots;
	}

	/// <summary>
	/// The item store and cells come from the target sheet, so the copied entries resolve their
	/// values there rather than in the source.
	/// </summary>
	private NodeList(NodeList source, Worksheet2 sheet)
	{
		itemStore = sheet.GetWorkbook().ItemStore;
		cells = sheet.Cells;
		store = new NodeStore(source.store, itemStore, cells);
		defaultSlots = source.defaultSlots;
	}

	public override CursorContext Fork(Worksheet2 sheet)
	{
		return new NodeList(this, sheet);
	}

	public override void SetContext(IItemStore items)
	{
		itemStore = items;
	}

	public override int ReadAt(int index)
	{
		// Same search as ReadBounded, with -1 passed as the limit.
		return BinarySearchHelper.BinarySearchIndexedRange((IKeyedSource)store, index, -1);
	}

	public override int ReadBounded(int index, int limit)
	{
		return BinarySearchHelper.BinarySearchIndexedRange((IKeyedSource)store, index, limit);
	}

	public override int ScanRange(int start, int end, int key)
	{
		return store.FindIndex(start, end, key);
	}

	/// <summary>
	/// Valid indexes are 0 to itemCount-1; itemCount is the number of entries in use, while Length
	/// returns the array's capacity.
	/// </summary>
	public override bool IsInRange(int index)
	{
		if (index > -1)
		{
			return index < store.itemCount;
		}
		return false;
	}

	public override int ReadFrom(int index, int limit)
	{
		return BinarySearchHelper.BinarySearchIndexedRange((IKeyedSource)store, index, limit);
	}

	public override int Normalize(int index)
	{
		return index;
	}

	public override int Passthrough(int index)
	{
		return index;
	}

	public override int LookupNode(int index, bool forward)
	{
		return store.NextIndex(index, forward);
	}

	public override Cursor CreateCursor()
	{
		return store.CreateFullRange(this);
	}

	public override Cursor OpenCursor(int start, int end, bool reverse)
	{
		return store.CreateRange(this, start, end, reverse);
	}

	[SpecialName]
	public override int Length()
	{
		return store.Entries.Length;
	}

	public override void RemoveAt(int index)
	{
		store.EnsureCapacity(index);
	}

	public override void Insert(int index, int count)
	{
		store.ShiftItems(index, count);
	}

	public override int Search(int index, int count)
	{
		return store.RemoveItems(index, count);
	}

	public override int Compare(int start, int end)
	{
		return store.GetRangeLength(start, end);
	}

	public override void Trim(int index)
	{
		store.Reset(index);
	}

	public override bool Contains(int start, int end)
	{
		return store.TryGrow(start, end);
	}

	[SpecialName]
	public override int Tally()
	{
		return store.Count();
	}

	public override int GetWeight(int index)
	{
		return store.Entries[index].Data.Weight;
	}

	/// <summary>
	/// Adds delta to every in-use entry from start onward; if start is at or past itemCount,
	/// nothing changes.
	/// </summary>
	public override void AddWeight(int start, int delta)
	{
		for (; start < store.itemCount; start++)
		{
			store.Entries[start].Data.Weight += delta;
		}
	}

	public override void Reset(int start, int count)
	{
	}

	public override int Append(int index, BorderInfo info, int slots)
	{
		// The BorderInfo is copied, so later changes to the caller's object do not reach the
		// stored entry.
		return store.InsertItem(index, new NodeEntry(new BorderInfo(info), (slots >= 0) ? slots : defaultSlots));
	}

	public override int AppendAll(int index, BorderInfo[] infos, int slots)
	{
		if (slots < 0)
		{
			slots = defaultSlots;
		}
		// A single item goes through Append; larger arrays are built first and inserted in one
		// call.
		if (infos.Length == 1)
		{
			return Append(index, infos[0], slots);
		}
		NodeEntry[] array = new NodeEntry[infos.Length];
		for (int i = 0; i < array.Length; i++)
		{
			array[i] = new NodeEntry(new BorderInfo(infos[i]), slots);
		}
		return store.InsertItems(index, array, 0, array.Length);
	}

	public override int AppendNode(int index, ValueBuffer buffer, int mode)
	{
		// In modes 2 and 4 a NodeRef's own entry is inserted without copying, so both holders see
		// any later edits.
		if (2 == mode || 4 == mode)
		{
			if (buffer is NodeRef)
			{
				return store.InsertItem(index, ((NodeRef)buffer).Entry);
			}
			return store.InsertItem(index, CreateEntry(buffer, mode));
		}
		return store.InsertItem(index, CreateEntry(buffer, mode));
	}

	/// <summary>
	/// Builds a new entry from any ValueBuffer. GetBit may return the scratch BorderInfo or another
	/// object. Outside modes 2 and 4 another object is copied into the scratch one, while in those
	/// modes it is kept and shared. Each slot value is read through the buffer's cursor. When
	/// Extract fills the scratch value, that value is kept and a new scratch value is allocated.
	/// Otherwise, mode 0 copies the returned value and other modes keep it as is.
	/// </summary>
	private NodeEntry CreateEntry(ValueBuffer buffer, int mode)
	{
		BorderInfo info = new BorderInfo();
		BorderInfo source = buffer.GetBit(info, 15);
		if (mode != 2 && mode != 4 && source != info)
		{
			info.CopyFrom(source);
			source = info;
		}
		int num = buffer.Tally();
		NodeEntry entry = new NodeEntry(source, num);
		if (num > 0)
		{
			CellValue2 value = new CellValue2();
			Cursor cursor = buffer.OpenCursor(-1, -1, false);
			for (int i = 0; i < num; i++)
			{
				CellValue2 result = buffer.Extract(cursor.Next(), value, 7);
				if (result == value)
				{
					entry.Slots[i] = result;
					value = new CellValue2();
				}
				else if (mode == 0)
				{
					value.CopyFrom(result);
					entry.Slots[i] = value;
					value = new CellValue2();
				}
				else
				{
					entry.Slots[i] = result;
				}
			}
			// itemCount is set only when there are values; with a Tally of 0 the entry stays
			// empty.
			entry.itemCount = num;
		}
		return entry;
	}

	public override int AppendFrom(int index, IMatrixSource source, int start, int count, int mode)
	{
		// A count below 1 inserts nothing and returns the index unchanged.
		if (count < 1)
		{
			return index;
		}
		if ((mode == 2 || mode == 4) && source is NodeList)
		{
			// The source's entry objects are shared directly, not copied; a negative start is
			// treated as 0.
			return store.InsertItems(index, ((NodeList)source).store.Entries, (start >= 0) ? start : 0, count);
		}
		NodeEntry[] array = new NodeEntry[count];
		// For any other source, the cursor walks count nodes from start, and each one is turned
		// into a fresh entry.
		Cursor cursor = source.OpenCursor(start, -1, false);
		for (int i = 0; i < count; i++)
		{
			array[i] = CreateEntry(source.GetNode(cursor.Next()), mode);
		}
		return store.InsertItems(index, array, 0, array.Length);
	}

	public override ValueBuffer GetNode(int index)
	{
		return new NodeRef(this, index, store.Entries[index]);
	}

	/// <summary>
	/// An index of -1 marks a wrapped entry that has no position in this list.
	/// </summary>
	public override ValueBuffer WrapEntry(object entry)
	{
		return new NodeRef(this, -1, (NodeEntry)entry);
	}

	public override void SetRange(int start, int end, int innerStart, int innerEnd)
	{
		// Grows the store's range, then the slot range of each in-use entry.
		store.TryGrow(start, end);
		for (int i = 0; i < store.itemCount; i++)
		{
			store.Entries[i].TryGrow(innerStart, innerEnd);
		}
	}

	/// <summary>
	/// The info and mask arguments are ignored; the stored BorderInfo itself is returned, so edits
	/// to it change the entry.
	/// </summary>
	public override BorderInfo GetKey(int index, BorderInfo info, int mask)
	{
		return store.Entries[index].Data;
	}

	public override void SetKey(int index, BorderInfo info, int mask)
	{
		BorderInfo current = store.Entries[index].Data;
		// When the caller passes the stored object itself, there is nothing to copy; otherwise
		// CopyFields is applied with the given mask.
		if (current != info)
		{
			current.CopyFields(info, mask);
		}
	}

	public override int GetFlags(int index)
	{
		return store.Entries[index].Data.Flags;
	}

	public override void SetFlags(int index, int flags)
	{
		store.Entries[index].Data.Flags = flags;
	}

	public override byte GetByte(int index, int which)
	{
		// A which of 0 selects FirstByte; any other value selects SecondByte.
		if (which == 0)
		{
			return store.Entries[index].Data.FirstByte;
		}
		return store.Entries[index].Data.SecondByte;
	}

	public override void SetByte(int index, int which, byte value)
	{
		if (which == 0)
		{
			store.Entries[index].Data.FirstByte = value;
		}
		else
		{
			store.Entries[index].Data.SecondByte = value;
		}
	}

	public override int GetShort(int index)
	{
		return store.Entries[index].Data.ShortValue;
	}

	public override void SetShort(int index, int value)
	{
		// The cast keeps only the low 16 bits; for example, 70000 is stored as 4464.
		store.Entries[index].Data.ShortValue = (short)value;
	}

	[SpecialName]
	public override bool IsReadOnly()
	{
		return false;
	}

	private sealed class NodeEntry : IndexSearcher
	{
		internal BorderInfo Data;

		internal CellValue2[] Slots;

		internal NodeEntry(BorderInfo data, int slotCount)
		{
			Data = data;
			Slots = new CellValue2[slotCount];
		}

		/// <summary>
		/// Deep-copies the slots from last to first. Formula values are rebound by index to the
		/// target cells, and string values are looked up by text in the target item store.
		/// </summary>
		internal NodeEntry(NodeEntry source, IItemStore items, CellCollection3 cells)
		{
			Data = new BorderInfo(source.Data);
			Slots = new CellValue2[source.Slots.Length];
			itemCount = source.itemCount;
			if (itemCount <= 0)
			{
				return;
			}
			int num = itemCount - 1;
			while (num > -1)
			{
				CellValue2 value = new CellValue2(source.Slots[num]);
				Slots[num] = value;
				if (value.Kind == ValueKind11.Formula)
				{
					value.Value = cells[((FormulaCell2)value.Value).Index];
				}
				else if (value.Kind == ValueKind11.String)
				{
					value.Value = items.FindItem(((CellStyleRef)value.Value).Text);
				}
				num--;
			}
		}
	}

	private sealed class NodeStore : IndexSearcher
	{
		internal NodeEntry[] Entries;

		internal NodeStore(int capacity)
		{
			Entries = new NodeEntry[capacity];
		}

		/// <summary>
		/// Keeps the source's capacity but copies only the in-use entries; the remaining array
		/// positions stay null.
		/// </summary>
		internal NodeStore(NodeStore source, IItemStore items, CellCollection3 cells)
		{
			itemCount = source.itemCount;
			Entries = new NodeEntry[source.Entries.Length];
			if (itemCount <= 0)
			{
				return;
			}
			for (int num = itemCount - 1; num > -1; num--)
			{
				Entries[num] = new NodeEntry(source.Entries[num], items, cells);
			}
		}
	}

	/// <summary>
	/// ValueBuffer view of one NodeEntry, recording the owning list and its position in that list.
	/// </summary>
	private sealed class NodeRef : ValueBuffer
	{
		[Tracked]
		private NodeList owner;

		internal NodeEntry Entry;

		private int index;

		/// <summary>
		/// Unlike the other constructor, this one creates a new, empty entry instead of wrapping an
		/// existing one.
		/// </summary>
		internal NodeRef(NodeList list, int position, BorderInfo data, int slotCount)
		{
			owner = list;
			index = position;
			Entry = new NodeEntry(data, slotCount);
		}

		internal NodeRef(NodeList list, int position, NodeEntry entry)
		{
			owner = list;
			index = position;
			Entry = entry;
		}
	}
}
