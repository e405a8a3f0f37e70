/*
 * Builds child records from native tables reached through a descriptor. LoadTables walks the
 * resource index list and keeps each connector whose Cells equals NativeMatrix.Connected and whose
 * Flags is positive. It pairs each one with a matching index set and metrics block to form a
 * NativeContext3. Load rebuilds Children and slots under the instance lock, and AddContext turns
 * each context into a CacheRecord with its cells and bounds. The Matches overrides later pass a
 * chosen glyph back through SetCrtc.
 */
using System;
using System.Collections.Generic;

internal sealed class NativeCacheLoader : ChildContainerBase
{
	private readonly int descriptor;

	/// <summary>
	/// Maps a context's GetCount value to its index in Children, so a later context with the same
	/// count replaces the earlier record instead of adding another.
	/// </summary>
	private readonly Dictionary<int, int> slots = new Dictionary<int, int>();

	public NativeCacheLoader(int descriptor)
	{
		Logger.Info(StringTable.Get(1246030534), descriptor);
		Logger.Indent();
		try
		{
			this.descriptor = descriptor;
			Load(descriptor);
		}
		finally
		{
			Logger.Unindent();
		}
	}

	/// <summary>
	/// Returns true if at least one context was created; a non-null list is cleared first. A
	/// connector pointer is freed unless its context was created and added to the list.
	/// </summary>
	internal unsafe static bool LoadTables(int descriptor, List<NativeContext3> contexts)
	{
		bool flag = false;
		if (contexts != null)
		{
			contexts.Clear();
		}
		NativeIntPointers* ptr = (NativeIntPointers*)NativeMethods4.GetResources(descriptor);
		if (ptr == null)
		{
			Logger.Warn(StringTable.Get(1246030475));
			return false;
		}
		Logger.Info(StringTable.Get(1246030434), (*ptr).Size);
		NativeTableState* ptr2 = null;
		for (int i = 0; i < (*ptr).Size; i++)
		{
			ptr2 = (NativeTableState*)NativeMethods4.GetConnector(descriptor, (*ptr).Indices[i]);
			if (ptr2 != null)
			{
				bool flag2 = false;
				NativeContext3 context = null;
				// An exception for one connector is logged and that connector is freed, so the
				// loop goes on with the next index.
				try
				{
					if ((*ptr2).Cells == NativeMatrix.Connected && (*ptr2).Flags > 0)
					{
						flag2 = TryCreateContext(descriptor, ptr2, out context);
						flag |= flag2;
					}
				}
				catch (Exception ex)
				{
					Logger.Info(StringTable.Get(1246030405), ex);
				}
				if (flag2 && contexts != null)
				{
					contexts.Add(context);
					continue;
				}
				NativeMethods4.FreeConnector((IntPtr)ptr2);
				ptr2 = null;
			}
		}
		return flag;
	}

	private void Load(int descriptor)
	{
		lock (this)
		{
			Children.Clear();
			slots.Clear();
			List<NativeContext3> list = new List<NativeContext3>();
			if (LoadTables(descriptor, list))
			{
				foreach (NativeContext3 item in list)
				{
					AddContext(item);
				}
			}
			if (Children.Count == 0)
			{
				Logger.Warn(StringTable.Get(1246030359));
			}
		}
	}

	/// <summary>
	/// Checks up to Capacity encoder indices and stops at the first whose X equals the state's
	/// Columns. Encoders that don't match are freed, and null is returned when none matches.
	/// </summary>
	private unsafe static NativeIndexSet* FindIndexSet(int descriptor, NativeTableState* state)
	{
		NativeIndexSet* ptr = null;
		for (int i = 0; i < (*state).Capacity && ptr == null; i++)
		{
			NativeIndexSet* ptr2 = (NativeIndexSet*)NativeMethods4.GetEncoder(descriptor, (*state).Indices[i]);
			if (ptr2 != null)
			{
				if ((*ptr2).X == (*state).Columns)
				{
					ptr = ptr2;
					continue;
				}
				NativeMethods4.FreeEncoder((IntPtr)ptr2);
			}
		}
		if (ptr != null)
		{
			Logger.Info(StringTable.Get(1246030304), (*ptr).X, (*state).ConnectorId);
		}
		else
		{
			Logger.Info(StringTable.Get(1246030256), (*state).ConnectorId);
		}
		return ptr;
	}

	private unsafe static NativeMetricsBlock* GetMetrics(int descriptor, NativeIndexSet* indexSet)
	{
		NativeMetricsBlock* ptr = (NativeMetricsBlock*)NativeMethods4.GetCrtc(descriptor, (*indexSet).Width);
		if (ptr != null)
		{
			Logger.Info(StringTable.Get(1246030203), (*indexSet).Width, (*indexSet).X);
		}
		else
		{
			Logger.Info(StringTable.Get(1246030160), (*indexSet).Width, (*indexSet).X);
		}
		return ptr;
	}

	private unsafe static void ReadCells(NativeContext3 context, CellBox[] cells, out CellBox current)
	{
		// Flags serves as the glyph count here, so cells must hold at least that many entries, as
		// AddContext ensures by sizing the array from the same value.
		int num = (*context.GetHeader()).Flags;
		Logger.Info(StringTable.Get(1246030116), num);
		for (int i = 0; i < num; i++)
		{
			NativeGlyphInfo* ptr = (*context.GetHeader()).Data + i;
			if (ptr != null)
			{
				Logger.Info(StringTable.Get(1246030067), i, (*ptr).Weight, (*ptr).Kerning, (*ptr).Flags);
				CellBox cell = ToCellBox(ptr);
				cells[i] = cell;
			}
		}
		// A nonzero meta Depth makes the meta glyph the current cell. Otherwise the first header
		// glyph is used.
		if ((*context.GetMeta()).Depth != 0)
		{
			NativeGlyphInfo glyph = (*context.GetMeta()).Glyph;
			current = ToCellBox(&glyph);
		}
		else
		{
			current = ToCellBox((*context.GetHeader()).Data);
		}
		Logger.Info(StringTable.Get(1246030046), current.ToString());
	}

	/// <summary>
	/// Each new bound starts at the right edge of the last child, so records form a left-to-right
	/// strip at y 0, with the first at x 0. For example, a previous right of 1920 and a cell width
	/// of 1280 give a left of 1920.
	/// </summary>
	private MessageHandler CreateBounds(CellBox cell)
	{
		int value;
		if (Children.Count != 0)
		{
			MessageHandler previous = Children[Children.Count - 1].GetBounds();
			value = previous.GetRight();
		}
		else
		{
			value = 0;
		}
		int left = value;
		return new MessageHandler(left, 0, cell.GetWidth(), cell.GetHeight());
	}

	private void Store(NativeContext3 context, CacheRecord record)
	{
		if (!slots.ContainsKey(context.GetCount()))
		{
			Logger.Info(StringTable.Get(1246030022), context.GetCount(), Children.Count);
			slots.Add(context.GetCount(), Children.Count);
		}
		// A slot index at or past the list end appends the record; a smaller one overwrites the
		// record already there.
		var (list, num) = (Children, slots[context.GetCount()]);
		if (num >= list.Count)
		{
			list.Add(record);
		}
		else
		{
			list[num] = record;
		}
	}

	/// <summary>
	/// On failure, any index set found is freed and context stays null; the state pointer is left
	/// for LoadTables to free.
	/// </summary>
	private unsafe static bool TryCreateContext(int descriptor, NativeTableState* state, out NativeContext3 context)
	{
		context = null;
		NativeIndexSet* ptr = FindIndexSet(descriptor, state);
		if (ptr == null)
		{
			return false;
		}
		NativeMetricsBlock* ptr2 = GetMetrics(descriptor, ptr);
		if (ptr2 == null)
		{
			NativeMethods4.FreeEncoder((IntPtr)ptr);
			return false;
		}
		context = new NativeContext3(descriptor, (IntPtr)state, (IntPtr)ptr, (IntPtr)ptr2);
		return true;
	}

	private unsafe void AddContext(NativeContext3 context)
	{
		CellBox[] array = new CellBox[(*context.GetHeader()).Flags];
		ReadCells(context, array, out var current);
		// Only the first record added becomes DefaultChild.
		bool flag = Children.Count == 0;
		CacheRecord record = new CacheRecord(current, flag, array, CreateBounds(current), context);
		if (flag)
		{
			DefaultChild = record;
		}
		Store(context, record);
		Logger.Info(StringTable.Get(1246029976), record);
	}

	private unsafe static CellBox ToCellBox(NativeGlyphInfo* glyph)
	{
		// Weight and Kerning become the cell's width and height, the same pair FindGlyph compares
		// against later.
		return new CellBox(0, 0, (int)(*glyph).Weight, (int)(*glyph).Kerning, 32, (float)(*glyph).Flags);
	}

	/// <summary>
	/// Linear search over the header glyphs that returns the first one whose Weight and Kerning
	/// equal the cell's width and height, or null if none does.
	/// </summary>
	private unsafe static NativeGlyphInfo* FindGlyph(NativeContext3 context, CellBox cell)
	{
		for (int i = 0; i < (*context.GetHeader()).Flags; i++)
		{
			NativeGlyphInfo* ptr = (*context.GetHeader()).Data + i;
			if (ptr != null && (*ptr).Weight == cell.GetWidth() && (*ptr).Kerning == cell.GetHeight())
			{
				return ptr;
			}
		}
		return null;
	}

	/// <summary>
	/// Succeeds only when a matching glyph exists and SetCrtc returns zero; the header's
	/// ConnectorId is passed as a one-element array.
	/// </summary>
	public override unsafe bool Matches(CacheRecord record, CellBox cell)
	{
		NativeContext3 context = (NativeContext3)record.Tag;
		NativeGlyphInfo* ptr = FindGlyph(context, cell);
		int num = (*context.GetHeader()).ConnectorId;
		if (ptr != null)
		{
			return NativeMethods4.SetCrtc(descriptor, context.GetCount(), 0, 0, 0, &num, 1, ptr) == 0;
		}
		return false;
	}

	/// <summary>
	/// Makes the same call, but with the context's Link glyph, copied to a local so its address can
	/// be passed.
	/// </summary>
	public override unsafe bool Matches(CacheRecord record)
	{
		NativeContext3 context = (NativeContext3)record.Tag;
		NativeGlyphInfo glyph = context.Link;
		int num = (*context.GetHeader()).ConnectorId;
		return NativeMethods4.SetCrtc(descriptor, context.GetCount(), 0, 0, 0, &num, 1, &glyph) == 0;
	}
}
