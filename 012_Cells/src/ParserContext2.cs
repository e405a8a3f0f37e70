/*
 * Holds the shared state of one parse or convert pass over a workbook: path entries kept in a
 * hashtable by index and in a list sorted by index, a slot table with per-slot flags, and a
 * formula parser created lazily and reused by Encode. Allocate must run before SetSlot or SetFlag.
 * Dispose drops most references, so the object must not be used after Close or Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class ParserContext2 : IDisposable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsActive;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal Workbook Context;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable tagMap;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable Entries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList OrderedEntries;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal int[] Indexes;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private BitArrayBase slotFlags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable Lookup;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Marker = StringPool.Lookup(-187812319);

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Items = new ArrayList();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Records;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	[Tracked]
	internal ControlProperties Properties;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal RecordFlags Flags;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal FormulaParser Parser;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool HasHandler;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsEnabled = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool Wrap = true;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable Settings = new Hashtable();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Title;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Label;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal List<string> Names;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Key;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Tag;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Extras;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal string Description;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable Cache;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal bool IsDirty;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Sources;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Targets;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal Hashtable Map;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private Hashtable scopeMap = new Hashtable();

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	internal ArrayList Queue = new ArrayList();

	internal ParserContext2(Workbook workbook, ControlProperties properties)
	{
		Context = workbook;
		OrderedEntries = new ArrayList();
		Entries = new Hashtable();
		Lookup = new Hashtable();
		Properties = properties;
		if (properties == null)
		{
			// Without properties, every flag bit except the sign bit is set.
			Flags = (RecordFlags)int.MaxValue;
			HasHandler = false;
		}
		else
		{
			Flags = properties.GetCollection().amsg();
			HasHandler = properties.GetHandler() != null;
			Wrap = properties.GetWrap();
		}
		Cache = new Hashtable();
	}

	public void Close()
	{
		Dispose();
	}

	/// <summary>
	/// Cache, Parser and several other fields keep their references after disposal.
	/// </summary>
	public void Dispose()
	{
		tagMap = null;
		Records = null;
		Properties = null;
		Items = null;
		Lookup = null;
		Queue = null;
		scopeMap = null;
		slotFlags = null;
		Entries = null;
		OrderedEntries = null;
		Sources = null;
		Targets = null;
		Context = null;
		Indexes = null;
		Settings = null;
		GC.SuppressFinalize(this);
	}

	/// <summary>
	/// Returns -1 for a negative slot, a slot past the table, or when Allocate has not yet run. The
	/// same -1 marks a slot that was allocated but never set.
	/// </summary>
	internal int GetSlot(int slot)
	{
		if (slot < 0 || Indexes == null || slot >= Indexes.Length)
		{
			return -1;
		}
		return Indexes[slot];
	}

	/// <summary>
	/// Reallocating drops all earlier slot values and flags.
	/// </summary>
	internal void Allocate(int count)
	{
		Indexes = new int[count];
		slotFlags = BitArrayBase.bglq(count);
		for (int i = 0; i < count; i++)
		{
			Indexes[i] = -1;
		}
	}

	internal void SetSlot(int slot, int value)
	{
		Indexes[slot] = value;
	}

	internal void SetFlag(int slot, bool value)
	{
		slotFlags[slot] = value;
	}

	/// <summary>
	/// An unknown slot reads as flagged (true). The range check uses Indexes, so the flag table
	/// must be as long as the slot table.
	/// </summary>
	internal bool GetFlag(int slot)
	{
		if (slot < 0 || Indexes == null || slot >= Indexes.Length)
		{
			return true;
		}
		return slotFlags[slot];
	}

	internal void CreateEncoder()
	{
		Parser = new FormulaParser(Context, ParseMode2.Normal, false, Context.GetFormat())
		{
			bkyh = false
		};
	}

	/// <summary>
	/// Returns null for null or empty text. Otherwise the parser is pointed at the cell's document
	/// and then at the cell before the formula is compiled.
	/// </summary>
	internal byte[] Encode(CellData cell, string formula)
	{
		if (string.IsNullOrEmpty(formula))
		{
			return null;
		}
		if (Parser == null)
		{
			CreateEncoder();
		}
		Parser.aisw(cell.GetDocument());
		Parser.aisw(cell);
		return Parser.CompileString(formula, true);
	}

	internal byte[] Encode(Context2 scope, object owner, Worksheet3 sheet, string formula)
	{
		if (string.IsNullOrEmpty(formula))
		{
			return null;
		}
		if (Parser == null)
		{
			CreateEncoder();
		}
		Parser.aisw(scope, owner);
		return Parser.CompileString(formula, true);
	}

	/// <summary>
	/// An existing entry for the index is updated in place. A new one is also placed in
	/// OrderedEntries. The path must contain '/'; otherwise Substring(0, -1) throws.
	/// </summary>
	internal void AddPath(int index, string path)
	{
		bool flag = false;
		ConversionContext entry = (ConversionContext)Entries[index];
		if (entry == null)
		{
			flag = true;
			entry = new ConversionContext(this, null);
		}
		entry.index = index;
		entry.parts = new string[3];
		entry.parts[0] = path;
		// For "a/b/c.xml", num=3: parts[0] is the full path, parts[2] is "a/b", and parts[1] joins
		// "a/b", a pooled string, "c.xml" and another pooled string.
		int num = path.LastIndexOf('/');
		string text = path.Substring(0, num);
		entry.parts[1] = text + StringPool.Lookup(-187706111) + path.Substring(num + 1) + StringPool.Lookup(-187695607);
		entry.parts[2] = text;
		if (flag)
		{
			// Scans back to the last entry whose index is not greater than the new one and inserts
			// after it. This keeps the list in ascending index order, with equal indexes in
			// insertion order. For example, [1,3,5] plus 4 gives [1,3,4,5].
			int num2 = OrderedEntries.Count - 1;
			while (num2 >= 0 && ((ConversionContext)OrderedEntries[num2]).index > index)
			{
				num2--;
			}
			OrderedEntries.Insert(num2 + 1, entry);
			Entries.Add(index, entry);
		}
	}

	/// <summary>
	/// Always creates a new entry. Hashtable.Add throws ArgumentException if the index is already
	/// present.
	/// </summary>
	internal void InsertPath(int index, string path)
	{
		ConversionContext entry = new ConversionContext(this, null);
		entry.index = index;
		entry.parts = new string[3];
		entry.parts[0] = path;
		int num = path.LastIndexOf('/');
		string text = path.Substring(0, num);
		entry.parts[1] = text + StringPool.Lookup(-187706111) + path.Substring(num + 1) + StringPool.Lookup(-187695607);
		entry.parts[2] = text;
		int num2 = OrderedEntries.Count - 1;
		while (num2 >= 0 && ((ConversionContext)OrderedEntries[num2]).index > index)
		{
			num2--;
		}
		OrderedEntries.Insert(num2 + 1, entry);
		Entries.Add(index, entry);
	}

	/// <summary>
	/// An empty label sets the sheet's printSettings.afkx. Unlike AddPath, the entry is appended at
	/// the end without sorting, and a duplicate index makes Entries.Add throw.
	/// </summary>
	internal void AddEntry(Worksheet3 sheet, int index, string path, string label)
	{
		int num = 0;
		if (!string.IsNullOrEmpty(path))
		{
			num = ColorCodec.ParseIntClamped(path);
		}
		if (num < 1)
		{
			num = OrderedEntries.Count + 1;
		}
		if (string.IsNullOrEmpty(label))
		{
			sheet.printSettings.afkx = true;
		}
		OrderedEntries.Add(new ConversionContext(this, sheet)
		{
			index = index,
			path = path,
			label = label
		});
		Entries.Add(index, OrderedEntries[OrderedEntries.Count - 1]);
	}

	/// <summary>
	/// Returns null when no entry has this index.
	/// </summary>
	internal Worksheet3 FindNode(int index)
	{
		if (!Entries.ContainsKey(index))
		{
			return null;
		}
		return ((ConversionContext)Entries[index]).context;
	}

	internal Hashtable GetTagMap()
	{
		return tagMap;
	}

	internal void SetTagMap(Hashtable map)
	{
		tagMap = map;
	}

	internal Hashtable GetScopeMap()
	{
		return scopeMap;
	}

	internal void SetScopeMap(Hashtable map)
	{
		scopeMap = map;
	}
}
