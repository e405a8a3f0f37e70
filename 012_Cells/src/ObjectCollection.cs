/*
 * Presents the sheet's link list (Sheet.bcwu) as a collection that counts only entries whose
 * aoga() is true, so every public index is a position among those entries, not in the raw list.
 * Adding finds an existing entry by case-insensitive name or appends one. Each removal that
 * proceeds marks the workbook dirty, calls CalculateFormulas(false) and lets a visitor process the
 * workbook. It then deletes entries from the list and renumbers the CellRef objects from
 * Sheet.bcwl so none keeps a removed or shifted position.
 */
using System;
using System.Collections;
using System.Diagnostics;

internal sealed class ObjectCollection : IEnumerable
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never), Tracked]
	internal Workbook3 Sheet;

	internal ObjectCollection(Workbook3 sheet)
	{
		Sheet = sheet;
	}

	internal Workbook3 GetSheet()
	{
		return Sheet;
	}

	public int CountVisible()
	{
		LinkCollection links = Sheet.bcwu();
		if (links.Count < 1)
		{
			return 0;
		}
		int count = 0;
		for (int i = links.Count - 1; i > -1; i--)
		{
			if (links[i].aoga())
			{
				count++;
			}
		}
		return count;
	}

	public int AddObject(string name, string[] values)
	{
		Sheet.bcwg().MarkDirty(16);
		return AddObject(cda.lex, name, values);
	}

	/// <summary>
	/// The flags depend on kind. On an empty list the definition is appended and 0 is returned
	/// without any name check. Otherwise an append returns the number of visible entries found,
	/// which is the new entry's visible index only if its own aoga() is true.
	/// </summary>
	public int AddObject(cda kind, string name, string[] values)
	{
		Sheet.bcwg().MarkDirty(16);
		NameDefinition definition = new NameDefinition();
		switch (kind)
		{
		case cda.dke:
			definition.aofs(name, values, Flags.xxy);
			break;
		case cda.qkn:
			definition.aofs(name, values, Flags.xyj);
			break;
		case cda.lkk:
			definition.aofs(name, values, Flags.xyp);
			break;
		default:
			definition.aofs(name, values, Flags.xyf);
			break;
		}
		LinkCollection links = Sheet.bcwu();
		if (links.Count < 1)
		{
			links.Add(definition);
			return 0;
		}
		int index = 0;
		for (int i = 0; i < links.Count; i++)
		{
			NameDefinition existing = links[i];
			if (existing.aoga())
			{
				// Names compare case-insensitively. On a match, the return is the number of
				// such entries met before it walking from the start, and nothing is added.
				if (string.Compare(existing.aogg(), name, true) == 0)
				{
					return index;
				}
				index++;
			}
		}
		links.Add(definition);
		return index;
	}

	/// <summary>
	/// Each call wraps the match in a new DdeLinkItem. It returns null for an empty list or an
	/// index out of range, negative ones included.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public DdeLinkItem this[int index]
	{
		get
		{
			LinkCollection links = Sheet.bcwu();
			if (links.Count < 1)
			{
				return null;
			}
			int count = links.Count;
			int visible = 0;
			for (int i = 0; i < count; i++)
			{
				NameDefinition definition = links[i];
				if (definition.aoga())
				{
					if (visible == index)
					{
						DdeLinkItem item = new DdeLinkItem(this);
						item.SetLink(definition);
						return item;
					}
					visible++;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// Removes every entry whose aoga() is true. Before the list changes, MoveHandler.rpm checks
	/// the stored bytes of each NameEntry from Sheet.bcvx. Accepted entries get bjew() and
	/// bjdr(true) and are recorded in handled, and then the whole workbook is walked with the same
	/// handler.
	/// </summary>
	public void RemoveMarked()
	{
		Sheet.bcwg().MarkDirty(16);
		LinkCollection links = Sheet.bcwu();
		int count = links.Count;
		if (count < 1)
		{
			return;
		}
		BitArrayBase marked = BitArrayBase.bglq(count);
		marked.SetAllBits(false);
		int markedCount = 0;
		for (int i = 0; i < count; i++)
		{
			if (links[i].aoga())
			{
				marked[i] = true;
				markedCount++;
			}
		}
		if (markedCount < 1)
		{
			return;
		}
		Workbook workbook = Sheet.bcwg();
		workbook.CalculateFormulas(false);
		EntryCollection13 entries = Sheet.bcvx();
		BitVectorBase handled = BitVectorBase.Create(entries.Count);
		MoveHandler handler = new MoveHandler(Sheet, marked, handled);
		if (entries.Count > 0)
		{
			int entryCount = entries.Count;
			for (int i = 0; i < entryCount; i++)
			{
				if (!handled.Contains(i))
				{
					NameEntry entry = entries[i];
					byte[] data = entry.bjdg.rri;
					if (data != null && handler.rpm(data, 0, -1))
					{
						entry.bjew();
						entry.bjdr(true);
						handled.SetBit(i, true);
					}
					else
					{
						handled.SetBit(i, false);
					}
				}
			}
		}
		workbook.AcceptVisitor(handler);
		int active = Sheet.bcwr();
		int[] newIndexes = new int[count];
		// Walking from the end keeps lower positions valid during RemoveAt. After its decrements,
		// markedCount counts the marked entries below i, so newIndexes[i] is the position after
		// removal. For example, with 4 entries and 1 and 3 marked, entry 2 maps to 1. active drops
		// by one for each removed entry below it.
		for (int i = count - 1; i > -1; i--)
		{
			if (marked[i])
			{
				if (i < active)
				{
					active--;
				}
				markedCount--;
				links.RemoveAt(i);
			}
			newIndexes[i] = i - markedCount;
		}
		Sheet.bcwp(active);
		// References to a removed entry move to the adjusted active position, with bpbe and bpbd
		// set to ushort.MaxValue. Other references take their position from newIndexes, so every
		// bpbc must be below the old count.
		foreach (CellRef reference in Sheet.bcwl())
		{
			if (marked[(int)reference.bpbc])
			{
				reference.bpbc = (ushort)active;
				reference.bpbe = ushort.MaxValue;
				reference.bpbd = ushort.MaxValue;
			}
			else
			{
				reference.bpbc = (ushort)newIndexes[(int)reference.bpbc];
			}
		}
	}

	/// <summary>
	/// With selectedOnly false this is RemoveMarked. Otherwise it removes the same entries with
	/// SelectionRemover as the visitor and no NameEntry pass, and it marks the workbook dirty only
	/// when the list is not empty.
	/// </summary>
	public void RemoveSelected(bool selectedOnly)
	{
		if (!selectedOnly)
		{
			RemoveMarked();
			return;
		}
		LinkCollection links = Sheet.bcwu();
		int count = links.Count;
		if (count < 1)
		{
			return;
		}
		Sheet.bcwg().MarkDirty(16);
		BitArrayBase marked = BitArrayBase.bglq(count);
		marked.SetAllBits(false);
		int markedCount = 0;
		for (int i = 0; i < count; i++)
		{
			if (links[i].aoga())
			{
				marked[i] = true;
				markedCount++;
			}
		}
		if (markedCount < 1)
		{
			return;
		}
		Workbook workbook = Sheet.bcwg();
		workbook.CalculateFormulas(false);
		SelectionRemover remover = new SelectionRemover(Sheet, marked);
		workbook.AcceptVisitor(remover);
		int active = Sheet.bcwr();
		int[] newIndexes = new int[count];
		for (int i = count - 1; i > -1; i--)
		{
			if (marked[i])
			{
				if (i < active)
				{
					active--;
				}
				markedCount--;
				links.RemoveAt(i);
			}
			newIndexes[i] = i - markedCount;
		}
		Sheet.bcwp(active);
		foreach (CellRef reference in Sheet.bcwl())
		{
			if (marked[(int)reference.bpbc])
			{
				reference.bpbc = (ushort)active;
				reference.bpbe = ushort.MaxValue;
				reference.bpbd = ushort.MaxValue;
			}
			else
			{
				reference.bpbc = (ushort)newIndexes[(int)reference.bpbc];
			}
		}
	}

	/// <summary>
	/// index counts only entries whose aoga() is true; if there is no such entry at that index, the
	/// method returns before marking the workbook dirty.
	/// </summary>
	public void RemoveAt(int index)
	{
		LinkCollection links = Sheet.bcwu();
		int count = links.Count;
		if (count < 1)
		{
			return;
		}
		int position = 0;
		int visible = 0;
		for (; position < count; position++)
		{
			if (links[position].aoga())
			{
				if (visible == index)
				{
					break;
				}
				visible++;
			}
		}
		if (position == count)
		{
			return;
		}
		Sheet.bcwg().MarkDirty(16);
		BitArrayBase marked = BitArrayBase.bglq(count);
		marked.SetAllBits(false);
		marked[position] = true;
		Workbook workbook = Sheet.bcwg();
		workbook.CalculateFormulas(false);
		EntryCollection13 entries = Sheet.bcvx();
		BitVectorBase handled = BitVectorBase.Create(entries.Count);
		MoveHandler handler = new MoveHandler(Sheet, marked, handled);
		if (entries.Count > 0)
		{
			int entryCount = entries.Count;
			for (int i = 0; i < entryCount; i++)
			{
				if (!handled.Contains(i))
				{
					NameEntry entry = entries[i];
					byte[] data = entry.bjdg.rri;
					if (data != null && handler.rpm(data, 0, -1))
					{
						entry.bjew();
						entry.bjdr(true);
						handled.SetBit(i, true);
					}
					else
					{
						handled.SetBit(i, false);
					}
				}
			}
		}
		workbook.AcceptVisitor(handler);
		int active = Sheet.bcwr();
		// active is adjusted and stored before the entry leaves the list. References to the
		// removed entry then move to active, and those above it move down by one.
		if (position < active)
		{
			active--;
			Sheet.bcwp(active);
		}
		links.RemoveAt(position);
		foreach (CellRef reference in Sheet.bcwl())
		{
			if (reference.bpbc == position)
			{
				reference.bpbc = (ushort)active;
				reference.bpbe = ushort.MaxValue;
				reference.bpbd = ushort.MaxValue;
			}
			else if (reference.bpbc > position)
			{
				reference.bpbc--;
			}
		}
	}

	/// <summary>
	/// Same single-entry removal as RemoveAt, but with SelectionRemover as the visitor and no
	/// NameEntry pass.
	/// </summary>
	public void RemoveVisibleAt(int index, bool selectedOnly)
	{
		if (!selectedOnly)
		{
			RemoveAt(index);
			return;
		}
		LinkCollection links = Sheet.bcwu();
		int count = links.Count;
		if (count < 1)
		{
			return;
		}
		int position = 0;
		int visible = 0;
		for (; position < count; position++)
		{
			if (links[position].aoga())
			{
				if (visible == index)
				{
					break;
				}
				visible++;
			}
		}
		if (position == count)
		{
			return;
		}
		Sheet.bcwg().MarkDirty(16);
		BitArrayBase marked = BitArrayBase.bglq(count);
		marked.SetAllBits(false);
		marked[position] = true;
		Workbook workbook = Sheet.bcwg();
		workbook.CalculateFormulas(false);
		SelectionRemover remover = new SelectionRemover(Sheet, marked);
		workbook.AcceptVisitor(remover);
		int active = Sheet.bcwr();
		if (position < active)
		{
			active--;
			Sheet.bcwp(active);
		}
		links.RemoveAt(position);
		foreach (CellRef reference in Sheet.bcwl())
		{
			if (reference.bpbc == position)
			{
				reference.bpbc = (ushort)active;
				reference.bpbe = ushort.MaxValue;
				reference.bpbd = ushort.MaxValue;
			}
			else if (reference.bpbc > position)
			{
				reference.bpbc--;
			}
		}
	}

	[ItemName("ExternalLink")]
	public IEnumerator GetEnumerator()
	{
		return new EnumeratorAdapter(new ObjectEnumerator(this));
	}

	private sealed class ObjectEnumerator : StepBase
	{
		[Tracked]
		private readonly ObjectCollection owner;
		private int state = -1;

		internal ObjectEnumerator(ObjectCollection owner)
		{
			this.owner = owner;
			// -3 is chosen when the sheet's link list is empty at construction; the list is not
			// checked again here.
			if (this.owner.Sheet.bcwu().Count < 1)
			{
				state = -3;
			}
		}
	}

	private sealed class SelectionRemover : Visitor
	{
		private readonly BinaryReader2 reader;
		private readonly RemovalIndexMap indexMap;

		internal SelectionRemover(Workbook3 sheet, BitArrayBase marked)
		{
			reader = sheet.bcwg().CreateWriteStrategy();
			indexMap = new RemovalIndexMap(sheet, reader, marked);
		}
	}

	private sealed class RemovalIndexMap : StatusReaderBase
	{
		[Tracked]
		private readonly Workbook3 sheet;
		[Tracked]
		private readonly BitArrayBase marked;
		private readonly short[] indexes;
		private short current = -1;

		internal RemovalIndexMap(Workbook3 sheet, BinaryReader2 reader, BitArrayBase marked) : base(reader)
		{
			this.sheet = sheet;
			this.marked = marked;
			// One slot per CellRef in Sheet.bcwl, each starting at -1.
			indexes = new short[sheet.bcwl().Count];
			ArrayHelper.Fill(indexes, 0, indexes.Length, (short)-1);
		}
	}

	private sealed class MoveHandler : Visitor
	{
		private readonly EvalContext2 context;
		private readonly BinaryReader2 reader;
		private readonly ChoiceScanner scanner;

		internal MoveHandler(Workbook3 sheet, BitVectorBase marked, BitVectorBase handled)
		{
			context = new ReferenceHolder(sheet);
			reader = sheet.bcwg().CreateWriteStrategy();
			// The scanner gets the same handled vector that the caller fills during its NameEntry
			// pass, so both work on that state.
			scanner = new ChoiceScanner(sheet, reader, marked, handled);
		}
	}
}
