/*
 * Keeps a group of Cell4 entries that share one set of cell spans, held in a SequenceMatcher,
 * inside a CellRowCollection. Adding an entry renumbers the arqb order values across the owner's
 * groups using the owner's Revision counter. Adding the first span or removing the last one moves
 * entries by that span's origin. The evaluation methods walk the spans with cursors to get the
 * numeric minimum and maximum, the sorted numbers, or whether another cell in the spans matches a
 * given cell. When a save option is set, they keep these results in a cache object that groups
 * with equal spans can share. LoadSpans and WriteSpan read and write spans as 8-byte records.
 */
using System;
using System.Collections;

internal sealed partial class RangeGroup
{
	/// <summary>
	/// The collection this group belongs to; its Revision counter feeds the orders AddEntry
	/// assigns, and enumerating it yields the sibling groups that AddEntry renumbers and
	/// TryShareCache searches.
	/// </summary>
	[Tracked]
	internal CellRowCollection owner;

	/// <summary>
	/// Only the first entryCount slots are live; the array length is the capacity that AddEntry and
	/// AppendEntry double when full.
	/// </summary>
	private Cell4[] entries;

	private int entryCount;

	/// <summary>
	/// SplitUnmatched and CloneWithOffset can hand this same matcher object to another group, so
	/// span changes made through one group are then seen by both.
	/// </summary>
	internal SequenceMatcher spans;

	/// <summary>
	/// Set from bit 0 of the third header byte in LoadSpans and carried over by every copy path.
	/// </summary>
	internal bool isFlagged;

	internal bool isInverted;

	/// <summary>
	/// Taken from the owner's Owner at construction; used to reach the number parser and to
	/// register groups split off by SplitUnmatched.
	/// </summary>
	[Tracked]
	internal Worksheet3 context;

	/// <summary>
	/// Lazy results for the evaluation methods: biow with biox and bioy hold a minimum and maximum,
	/// biov the sorted numbers and biou the bit array MatchesAt reads. Several groups with equal
	/// spans can point at one instance, and InvalidateEntries only drops this group's reference.
	/// </summary>
	private gzv cache;

	private sealed partial class ResultBuilder
	{
		/// <summary>
		/// The bit array MatchesAt stores in the cache before feeding this builder, and later reads
		/// by cell position.
		/// </summary>
		private readonly BitArrayBase bits;

		private readonly NumberParser parser;

		private readonly AnnotationSettings settings;

		/// <summary>
		/// Each value kind has a count with parallel value and position arrays; the constructor
		/// sizes the int, double and string arrays but leaves the reference and list arrays
		/// unallocated.
		/// </summary>
		private int intCount;

		private int[] intValues;

		private int[] intPositions;

		private int doubleCount;

		private double[] doubleValues;

		private int[] doublePositions;

		private int stringCount;

		private string[] stringValues;

		private long[] stringKeys;

		private int[] stringPositions;

		private int referenceCount;

		private INamedReference[] references;

		private int[] referencePositions;

		private int listCount;

		private IntList[] lists;

		private int length;

		private int lastIndex = -1;

		internal ResultBuilder(BitArrayBase bits, NumberParser parser, AnnotationSettings settings)
		{
			this.bits = bits;
			this.parser = parser;
			this.settings = settings;
			// The starting capacity is capped: a bit length of 3 stays 3, 10 gives 4 and 100 gives
			// 8. Afterwards length is reset to the full bit length, so it no longer matches the
			// array sizes.
			length = bits.GetLength();
			if (length > 16)
			{
				length = 8;
			}
			else if (length > 4)
			{
				length = 4;
			}
			intValues = new int[length];
			intPositions = new int[length];
			doubleValues = new double[length];
			doublePositions = new int[length];
			stringValues = new string[length];
			stringKeys = new long[length];
			stringPositions = new int[length];
			length = bits.GetLength();
		}
	}

	/// <summary>
	/// Orders Cell4 objects by descending arqb, so orders 3, 9, 7 sort as 9, 7, 3.
	/// </summary>
	private sealed class OrderComparer : IComparer
	{
		public int Compare(object x, object y)
		{
			return ((Cell4)y).arqb - ((Cell4)x).arqb;
		}
	}

	/// <summary>
	/// Starts with no spans and room for three entries; isInverted and cache keep their default
	/// values.
	/// </summary>
	internal RangeGroup(CellRowCollection rows)
	{
		owner = rows;
		spans = new SequenceMatcher(4);
		entries = new Cell4[3];
		isFlagged = false;
		context = rows.Owner;
	}

	/// <summary>
	/// Drops this group's link to the cached results and calls arqk on every live entry; RemoveSpan
	/// and ApplyRect call it after the spans change.
	/// </summary>
	internal void InvalidateEntries()
	{
		cache = null;
		for (int i = entryCount - 1; i > -1; i--)
		{
			entries[i].arrk();
		}
	}

	/// <summary>
	/// Fills this group with copies of the source's entries and adopts the given matcher as its
	/// spans without copying it. When offset is zero or more, each copy's arqb is raised by it and
	/// the largest result is returned, starting from offset itself: source orders 2 and 7 with
	/// offset 5 give 7 and 12 and a return of 12. A negative offset leaves the orders as copied and
	/// is returned unchanged.
	/// </summary>
	internal int CloneWithOffset(RangeGroup source, SequenceMatcher matcher, CopyContext copyContext, int offset)
	{
		isFlagged = source.isFlagged;
		// The array is sized exactly to the source count, so entryCount must be zero on entry, as
		// it is for a new group, or the appends below run past the end.
		entries = new Cell4[source.entryCount];
		isInverted = source.isInverted;
		spans = matcher;
		int highest = offset;
		for (int i = 0; i < source.entryCount; i++)
		{
			Cell4 entry = new Cell4(this);
			entry.arqj(source.entries[i], copyContext);
			if (offset > -1)
			{
				entry.arqb = entry.arqb + offset;
				if (entry.arqb > highest)
				{
					highest = entry.arqb;
				}
			}
			entries[entryCount++] = entry;
		}
		return highest;
	}

	/// <summary>
	/// Unlike ShareFrom, this copies the spans into a new SequenceMatcher and copies the entries
	/// one at a time.
	/// </summary>
	internal void CopyFrom(RangeGroup source, CopyContext copyContext)
	{
		isFlagged = source.isFlagged;
		spans = new SequenceMatcher((MatcherBase)source.spans, false);
		entries = new Cell4[source.entryCount];
		entryCount = 0;
		isInverted = source.isInverted;
		for (int i = 0; i < source.EntryCount(); i++)
		{
			// An entry is left out only when beuk() is false, betg is 1 or 2, and the source
			// entry's arqj answers true for beuj(). Every other entry is copied, and skipped ones
			// leave spare capacity.
			if (copyContext.beuk() || (copyContext.betg != (CopyScope)1 && copyContext.betg != (CopyScope)2) || !source[i].arqj(copyContext.beuj()))
			{
				Cell4 entry = new Cell4(this);
				entry.arqj(source[i], copyContext);
				entries[entryCount++] = entry;
			}
		}
	}

	/// <summary>
	/// Copies the spans but shares the source's entries array, so in-place writes such as
	/// SetEntryAt on either group show in both until one of them allocates a new array.
	/// </summary>
	internal void ShareFrom(RangeGroup source, CopyContext copyContext)
	{
		isFlagged = source.isFlagged;
		spans = new SequenceMatcher((MatcherBase)source.spans, false);
		entries = source.entries;
		entryCount = source.entryCount;
		isInverted = source.isInverted;
	}

	/// <summary>
	/// Returns a pair: slot 0 is the index of a new styled entry and slot 1 the span position from
	/// IndexOfSpan, where a negative result r becomes -r-1, so -3 gives 2. Unlike FindOrInsertSpan,
	/// it never moves entries when the group has no spans.
	/// </summary>
	public int[] AddAndLocate(CellRange6 span, CellKind7 kind, ArgumentKind argument, string first, string second)
	{
		int[] result = new int[2];
		int index = spans.IndexOfSpan(span);
		if (index >= 0)
		{
			result[1] = index;
		}
		else
		{
			result[1] = -index - 1;
		}
		result[0] = AddStyledEntry(kind, argument, first, second);
		return result;
	}

	public int FindOrInsertSpan(CellRange6 span)
	{
		// Before the first span is added, entries are moved by that span's bhlw and bhly. When
		// both are zero, each entry gets arqj(false) instead. RemoveSpan and ApplyRect undo the
		// move when the last span goes.
		if (spans.Size() == 0)
		{
			if (span.bhlw != 0 || span.bhly != 0)
			{
				ShiftEntries(span.bhlw, span.bhly);
			}
			else
			{
				for (int i = entryCount - 1; i > -1; i--)
				{
					entries[i].arqj(false);
				}
			}
		}
		int index = spans.IndexOfSpan(span);
		if (index >= 0)
		{
			return index;
		}
		return -index - 1;
	}

	/// <summary>
	/// Only entries whose arqj() is true are moved. The reader and the OffsetCommand are created at
	/// the first such entry and reused for the rest, so nothing is fetched from the owner when no
	/// entry qualifies.
	/// </summary>
	private void ShiftEntries(int rows, int columns)
	{
		OffsetCommand command = null;
		BinaryReader2 reader = null;
		for (int i = entryCount - 1; i > -1; i--)
		{
			if (entries[i].arqj())
			{
				if (command == null)
				{
					reader = owner.Owner.oph().apot();
					command = new OffsetCommand(reader, rows, columns);
				}
				entries[i].arqj(reader, command);
			}
		}
	}

	public int AddStyledEntry(CellKind7 kind, ArgumentKind argument, string first, string second)
	{
		Cell4 entry = new Cell4(this);
		entry.arqj(kind);
		entry.arqj(argument);
		entry.arqj(first, second, false, false);
		return AddEntry(entry);
	}

	public int AddEntryOfKind(CellKind7 kind)
	{
		Cell4 entry = new Cell4(this);
		entry.arqj(kind);
		return AddEntry(entry);
	}

	/// <summary>
	/// Each call takes the owner's current Revision as the new top order and increments the
	/// counter. The existing entries, from this group alone or from every group when the owner
	/// holds more than one, are sorted by descending arqb. The top one gets the new order and each
	/// lower distinct value moves up to the next higher distinct value, so equal values stay equal.
	/// The new entry takes the lowest old value. For example, Revision 10 with orders 9, 7, 7, 3
	/// gives 10, 9, 9, 7, and the new entry gets 3.
	/// </summary>
	private int AddEntry(Cell4 entry)
	{
		if (entries.Length == 0)
		{
			entries = new Cell4[3];
		}
		int revision = owner.Revision;
		owner.Revision = revision + 1;
		Cell4[] array = null;
		int order = revision;
		// With a single group, the empty and one-entry cases are handled directly with the same
		// outcome as the general path: one entry of order 4 with Revision 10 becomes 10, and the
		// new entry gets 4.
		if (owner.Count == 1)
		{
			if (entryCount == 0)
			{
				entry.arqb = order;
				entries[0] = entry;
				entryCount = 1;
				return 0;
			}
			if (entryCount == 1)
			{
				Cell4 first = entries[0];
				entry.arqb = first.arqb;
				first.arqb = order;
				// The array can be one slot long after CloneWithOffset or CopyFrom sized it to a
				// single source entry.
				if (entries.Length < 2)
				{
					entries = new Cell4[4];
					entries[0] = first;
				}
				entries[1] = entry;
				entryCount = 2;
				return 1;
			}
			array = new Cell4[entryCount];
			Array.Copy(entries, 0, array, 0, entryCount);
		}
		else
		{
			int total = 0;
			foreach (RangeGroup group in owner)
			{
				total += group.entryCount;
			}
			// No group has entries yet, so the new entry takes the new order without any
			// renumbering.
			if (total == 0)
			{
				entry.arqb = order;
				entries[0] = entry;
				entryCount = 1;
				return 0;
			}
			// Entries from all groups are gathered so that orders are ranked across the whole
			// owner, not per group.
			array = new Cell4[total];
			total = 0;
			foreach (RangeGroup group in owner)
			{
				Array.Copy(group.entries, 0, array, total, group.entryCount);
				total += group.entryCount;
			}
		}
		Array.Sort(array, 0, array.Length, new OrderComparer());
		int previous = array[0].arqb;
		array[0].arqb = order;
		for (int j = 1; j < array.Length; j++)
		{
			int current = array[j].arqb;
			// A value equal to the one before it gets the same new value as that one.
			if (current == previous)
			{
				array[j].arqb = order;
				continue;
			}
			array[j].arqb = previous;
			order = previous;
			previous = current;
		}
		entry.arqb = previous;
		// Capacity doubles when full. This relies on entries.Length being at least 1, which the
		// start of this method guarantees.
		if (entryCount == entries.Length)
		{
			Cell4[] grown = new Cell4[entryCount << 1];
			Array.Copy(entries, 0, grown, 0, entryCount);
			entries = grown;
		}
		entries[entryCount++] = entry;
		return entryCount - 1;
	}

	/// <summary>
	/// Keeps the owner's Revision above every value reported, so later AddEntry calls start higher.
	/// With Revision 5, value 7 sets it to 8, value 5 sets it to 6, and value 4 changes nothing.
	/// </summary>
	internal void RaiseCounter(Cell4 entry, int value)
	{
		if (value >= owner.Revision)
		{
			owner.Revision = value + 1;
		}
	}

	internal void Touch()
	{
	}

	/// <summary>
	/// Appends without touching arqb or the owner's Revision, unlike AddEntry; capacity doubles
	/// when the array is full.
	/// </summary>
	internal void AppendEntry(Cell4 entry)
	{
		if (entryCount == entries.Length)
		{
			Cell4[] array = new Cell4[entryCount << 1];
			Array.Copy(entries, 0, array, 0, entryCount);
			entries = array;
		}
		entries[entryCount++] = entry;
	}

	/// <summary>
	/// True when any stored span covers the query according to CoversAt. The scan stops once a
	/// stored span's bhlw exceeds the query's bhlx, so it treats later spans as unable to cover the
	/// query.
	/// </summary>
	internal bool ContainsSpan(CellRange6 span)
	{
		SequenceMatcher matcher = spans;
		for (int i = 0; i < matcher.Size(); i++)
		{
			if (matcher.CoversAt(i, span))
			{
				return true;
			}
			if (matcher[i].bhlw > span.bhlx)
			{
				break;
			}
		}
		return false;
	}

	internal void PushEntry(Cell4 entry)
	{
		AppendEntry(entry);
	}

	/// <summary>
	/// Writes the slot directly and leaves entryCount unchanged.
	/// </summary>
	internal void SetEntryAt(int index, Cell4 entry)
	{
		entries[index] = entry;
	}

	public int EntryCount()
	{
		return entryCount;
	}

	public int SpanCount()
	{
		return spans.Size();
	}

	public Cell4 this[int index]
	{
		get
		{
			// Checked against entryCount and not the array length, so spare capacity is never
			// handed out.
			if (index < 0 || index >= entryCount)
			{
				throw new ArgumentException(StringPool.Lookup(-187797867) + index.ToString());
			}
			return entries[index];
		}
	}

	public CellRange6 GetSpan(int index)
	{
		CheckSpanIndex(index);
		return spans[index];
	}

	/// <summary>
	/// After the last span is removed, entries move back by the removed span's bhlw and bhly, the
	/// opposite of the move FindOrInsertSpan made for the first span. Cached results are dropped in
	/// every case.
	/// </summary>
	public void RemoveSpan(int index)
	{
		CheckSpanIndex(index);
		CellRange6 span = spans[index];
		spans.RemoveAt(index);
		if (spans.Size() == 0 && (span.bhlw != 0 || span.bhly != 0))
		{
			ShiftEntries(-span.bhlw, -span.bhly);
		}
		InvalidateEntries();
	}

	public bool TrySetRect(int row, int column, int rowCount, int columnCount)
	{
		return ApplyRect(row, column, rowCount, columnCount, true);
	}

	/// <summary>
	/// Subtracts the rectangle from row, column to row + rowCount - 1, column + columnCount - 1, so
	/// 2, 3 with counts 2 and 4 covers 2..3 by 3..6. It returns true when no spans remain,
	/// including when there were none to begin with.
	/// </summary>
	internal bool ApplyRect(int row, int column, int rowCount, int columnCount, bool shift)
	{
		if (spans.Size() == 0)
		{
			return true;
		}
		InvalidateEntries();
		// The origin is read before subtracting because the first span may be gone afterwards;
		// when shift is set, entries then move back by that origin.
		CellRange6 first = spans[0];
		int firstRow = first.bhlw;
		int firstColumn = first.bhly;
		spans.SubtractRect(row, column, row + rowCount - 1, column + columnCount - 1, null);
		if (spans.Size() == 0)
		{
			if (shift && (firstRow != 0 || firstColumn != 0))
			{
				ShiftEntries(-firstRow, -firstColumn);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Moves later entries down one slot to close the gap; index must be below entryCount.
	/// </summary>
	public void RemoveEntryAt(int index)
	{
		entryCount--;
		Array.Copy(entries, index + 1, entries, index, entryCount - index);
	}

	/// <summary>
	/// An empty group gives true, since no entry can fail the test.
	/// </summary>
	internal bool AllKindsBasic()
	{
		for (int i = entryCount - 1; i > -1; i--)
		{
			CellKind7 kind = entries[i].arpu;
			if (kind != (CellKind7)1 && kind != (CellKind7)2)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when no entry has any of the three listed kinds, so also true when the group is empty.
	/// </summary>
	internal bool NoneFlagged()
	{
		for (int i = entryCount - 1; i > -1; i--)
		{
			CellKind7 kind = entries[i].arpu;
			if (kind == (CellKind7)65536 || kind == (CellKind7)32768 || kind == (CellKind7)131072)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True as soon as one entry has one of the four listed kinds; an empty group gives false.
	/// </summary>
	internal bool HasSpecialKind()
	{
		for (int i = entryCount - 1; i > -1; i--)
		{
			CellKind7 kind = entries[i].arpu;
			if (kind != (CellKind7)32 && kind != (CellKind7)64 && kind != (CellKind7)1024 && kind != (CellKind7)4096)
			{
				continue;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Stops at the first entry, scanning from last to first, whose arqn answers true for value;
	/// CountMatching applies the same test to every entry.
	/// </summary>
	internal bool AnyEntryMatches(bool value)
	{
		for (int i = entryCount - 1; i > -1; i--)
		{
			if (entries[i].arqn(value))
			{
				return true;
			}
		}
		return false;
	}

	internal int CountMatching(bool value)
	{
		int count = 0;
		for (int i = entryCount - 1; i > -1; i--)
		{
			if (entries[i].arqn(value))
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Moves every entry whose arqn(false) is true into one new group. That group is created at the
	/// first such entry, shares this group's spans object, copies its flags and is registered
	/// through context.osm().AddRow. The remaining entries keep their order.
	/// </summary>
	internal void SplitUnmatched()
	{
		RangeGroup group = null;
		for (int i = 0; i < entryCount; i++)
		{
			if (!entries[i].arqn(false))
			{
				continue;
			}
			if (group == null)
			{
				group = new RangeGroup(owner);
				group.spans = spans;
				group.isInverted = isInverted;
				group.isFlagged = isFlagged;
				// The capacity covers this entry and all later ones, since at most entryCount - i
				// entries can still move; the floor is two.
				group.entries = new Cell4[Math.Max(2, entryCount - i)];
				context.osm().AddRow(group);
			}
			group.entries[group.entryCount++] = entries[i];
			entryCount--;
			// If the moved entry was the last live one, nothing needs shifting. Otherwise later
			// entries move down and i steps back so that the entry now at i is tested too: with A,
			// B, C where only B moves, C slides into slot 1 and is checked next.
			if (i == entryCount)
			{
				break;
			}
			Array.Copy(entries, i + 1, entries, i, entryCount - i);
			i--;
		}
	}

	/// <summary>
	/// Writes the bounding box's bhlw and bhly into the point, the second cast to short, or zeros
	/// when the group has no spans.
	/// </summary>
	internal void FillFirstPoint(EvalContext2 point)
	{
		if (spans.Size() == 0)
		{
			point.bkye = 0;
			point.bkyf = 0;
			return;
		}
		CellRange6 bounds = spans.GetBounds();
		point.bkye = bounds.bhlw;
		point.bkyf = (short)bounds.bhly;
	}

	/// <summary>
	/// Span records start at byte 14 and take 8 bytes each. They are read as four unsigned 16-bit
	/// values in the machine's byte order, as BitConverter does: bhlw at +0, bhlx at +2, bhly at +4
	/// and bhlz at +6, the layout WriteSpan produces. With length 30, records are read at 14 and
	/// 22.
	/// </summary>
	internal void LoadSpans(byte[] data, int length)
	{
		isFlagged = (data[2] & 1) != 0;
		BitConverter.ToInt16(data, 12);
		int offset = 14;
		while (offset < length)
		{
			CellRange6 item = default(CellRange6);
			item.bhlw = BitConverter.ToUInt16(data, offset);
			item.bhly = BitConverter.ToUInt16(data, offset + 4);
			item.bhlx = BitConverter.ToUInt16(data, offset + 2);
			item.bhlz = BitConverter.ToUInt16(data, offset + 6);
			spans.IndexOfSpan(item);
			offset += 8;
		}
	}

	/// <summary>
	/// Each field is cut to 16 bits, so values above 65535 lose their high bits; the return of 8
	/// lets callers advance by one record.
	/// </summary>
	internal static int WriteSpan(byte[] data, int offset, CellRange6 span)
	{
		Array.Copy(BitConverter.GetBytes((ushort)span.bhlw), 0, data, offset, 2);
		Array.Copy(BitConverter.GetBytes((ushort)span.bhlx), 0, data, offset + 2, 2);
		Array.Copy(BitConverter.GetBytes((ushort)span.bhly), 0, data, offset + 4, 2);
		Array.Copy(BitConverter.GetBytes((ushort)span.bhlz), 0, data, offset + 6, 2);
		return 8;
	}

	/// <summary>
	/// Valid indexes run from 0 to spans.Size() - 1; any other value throws ArgumentException with
	/// the index appended to a pooled message.
	/// </summary>
	private void CheckSpanIndex(int index)
	{
		if (index <= -1 || index >= spans.Size())
		{
			throw new ArgumentException(StringPool.Lookup(-187801223) + index.ToString());
		}
	}

	/// <summary>
	/// Returns the minimum and then the maximum of the numbers in the spans, or 0 and 0 when there
	/// are none. When the LayoutFlags option tested first is set, a filled pair from this group's
	/// cache or a borrowed one is returned without scanning.
	/// </summary>
	internal double[] GetMinMax(ScaleContext scale)
	{
		if (owner.Owner.saveOptions.bdvw((LayoutFlags)16777216))
		{
			if (cache == null)
			{
				// A borrowed cache may still lack a minimum and maximum; then the scan runs and
				// fills that shared object for every group using it.
				if (TryShareCache())
				{
					if (cache.biow)
					{
						return new double[2] { cache.biox, cache.bioy };
					}
				}
				else
				{
					cache = new gzv();
				}
			}
			else if (cache.biow)
			{
				return new double[2] { cache.biox, cache.bioy };
			}
		}
		EvalContext ctx = scale.xaz();
		ICursor cursor;
		// Several spans are joined into one czk cursor over one cursor per span; a single span
		// uses its own cursor directly.
		if (spans.Size() > 1)
		{
			ICursor[] cursors = new ICursor[spans.Size()];
			for (int i = 0; i < cursors.Length; i++)
			{
				CellRange6 span = spans[i];
				cursors[i] = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(span)).pee(ctx, (CellFlags)64);
			}
			cursor = new czk(cursors, ValueKind4.Reference, false);
		}
		else
		{
			CellRange6 span = spans[0];
			cursor = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(span)).pee(ctx, (CellFlags)64);
		}
		bool found = false;
		double min = 0.0;
		double max = 0.0;
		cursor.Reset();
		while (cursor.MoveNext())
		{
			Cell2 value = cursor.Current().pvj(ctx);
			if (value.shd())
			{
				double number = ((NumberValue)value).axdv();
				// Since min never exceeds max, a number below min cannot also be above max, so the
				// else-if misses nothing: 5, 2, 9 give min 2 and max 9.
				if (found)
				{
					if (number < min)
					{
						min = number;
					}
					else if (number > max)
					{
						max = number;
					}
					continue;
				}
				found = true;
				min = number;
				max = number;
			}
		}
		((ComponentBase)cursor).SetFlag(true);
		// biow is set even when no number was found; biox and bioy then keep their earlier values
		// while the caller gets 0 and 0.
		if (cache != null)
		{
			cache.biow = true;
			if (found)
			{
				cache.biox = min;
				cache.bioy = max;
			}
		}
		return new double[2] { min, max };
	}

	/// <summary>
	/// Collects the numbers in the spans through a DoubleSink and sorts them ascending. The same
	/// array is stored in the cache and returned, so a caller that changes it also changes what
	/// later calls get.
	/// </summary>
	internal double[] GetSortedValues(ScaleContext scale)
	{
		if (owner.Owner.saveOptions.bdvw((LayoutFlags)16777216))
		{
			if (cache == null)
			{
				if (TryShareCache())
				{
					if (cache.biov != null)
					{
						return cache.biov;
					}
				}
				else
				{
					cache = new gzv();
				}
			}
			else if (cache.biov != null)
			{
				return cache.biov;
			}
		}
		EvalContext ctx = scale.xaz();
		ICursor cursor;
		if (spans.Size() > 1)
		{
			ICursor[] cursors = new ICursor[spans.Size()];
			for (int i = 0; i < cursors.Length; i++)
			{
				CellRange6 span = spans[i];
				cursors[i] = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(span)).pee(ctx, (CellFlags)64);
			}
			cursor = new czk(cursors, ValueKind4.Reference, false);
		}
		else
		{
			CellRange6 span = spans[0];
			cursor = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(span)).pee(ctx, (CellFlags)64);
		}
		DoubleSink sink = new DoubleSink(64, false, false, true);
		ArrayViewFactory.FindElement(cursor, sink, ctx, true, true);
		((ComponentBase)cursor).SetFlag(true);
		double[] values = sink.GetSamples();
		int count = sink.GetSampleCount();
		// The sink's buffer can be longer than the samples it holds, so only the first count
		// values are kept before sorting.
		if (count < values.Length)
		{
			double[] trimmed = new double[count];
			Array.Copy(values, 0, trimmed, 0, count);
			values = trimmed;
		}
		Array.Sort(values);
		if (cache != null)
		{
			cache.biov = values;
			// An unfilled minimum and maximum are taken from the ends of the sorted array; an
			// empty result sets biow but leaves biox and bioy alone.
			if (!cache.biow)
			{
				cache.biow = true;
				if (values.Length != 0)
				{
					cache.biox = values[0];
					cache.bioy = values[values.Length - 1];
				}
			}
		}
		return values;
	}

	/// <summary>
	/// Decides whether the cell at ctx.bkye, ctx.bkyf has a matching value at another place in the
	/// spans, returning duplicateResult when it does and its opposite otherwise, with some cases
	/// returning false outright. Without the cache option, or when the cached bit array has length
	/// zero, it compares values directly; otherwise it finds the cell's position in a bit array
	/// built once per span set and reads that bit.
	/// </summary>
	internal bool MatchesAt(EvalContext ctx, bool duplicateResult)
	{
		if (!owner.Owner.saveOptions.bdvw((LayoutFlags)16777216) || (cache != null && cache.biou != null && cache.biou.GetLength() < 1))
		{
			CellValue2 cellValue = new CellValue2((int)ctx.bkyf);
			cellValue = ctx.akpt.aify().bigc.tyd(ctx.bkye, cellValue, 4);
			// An unreadable cell, or one whose akts is zero, gives false whatever duplicateResult
			// is.
			if (cellValue == null || cellValue.akts == 0)
			{
				return false;
			}
			Cell2 value = ValueFactory2.QuavaLiobjectToResult(cellValue.akua(), ctx);
			bool found = false;
			// containsCell is used only by the empty-text case. The other cases exclude the cell
			// itself by comparing the cursor's row and column offsets with the cell's offset
			// inside each span.
			for (int i = spans.Size() - 1; i > -1; i--)
			{
				CellRange6 span = spans[i];
				bool containsCell;
				if (found)
				{
					containsCell = false;
				}
				else if (span.bhmd(ctx.bkye, ctx.bkyf))
				{
					found = true;
					containsCell = true;
				}
				else
				{
					containsCell = false;
				}
				ICursor cursor = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(span)).pee(ctx, (CellFlags)64);
				Cell2 current = value;
				if (current.IsText())
				{
					SortKey text = (SortKey)current;
					if (text.IsEmpty())
					{
						cursor.Reset();
						// For an empty cell, any other empty text, any item with pef(), or any
						// cell the cursor skips counts as a match. Along a single line, selfIndex
						// is the cell's offset, from bkyf - bhly or bkye - bhlw depending on bhmc,
						// so bkyf 7 with bhly 4 gives 3. It is -1 when this span does not hold the
						// cell.
						if (span.bhmc() || span.bhmf())
						{
							int count = 0;
							int selfIndex;
							if (containsCell)
							{
								if (span.bhmc())
								{
									selfIndex = ctx.bkyf - span.bhly;
								}
								else
								{
									selfIndex = ctx.bkye - span.bhlw;
								}
							}
							else
							{
								selfIndex = -1;
							}
							while (cursor.MoveNext())
							{
								int index = cursor.CurrentIndex();
								// The cursor index running ahead of count means a cell was
								// skipped; a final count below CellCount means cells were missing
								// at the end.
								if (index > count)
								{
									((ComponentBase)cursor).SetFlag(true);
									return duplicateResult;
								}
								Cell2 item = cursor.Current();
								if (item.pef() || (index != selfIndex && item.IsText() && ((SortKey)item).IsEmpty()))
								{
									((ComponentBase)cursor).SetFlag(true);
									return duplicateResult;
								}
								count++;
							}
							if (count < cursor.CellCount())
							{
								((ComponentBase)cursor).SetFlag(true);
								return duplicateResult;
							}
						}
						else
						{
							// For a two-dimensional span, row and column track the expected next
							// position, wrapping column to zero after ColumnCount cells; a cursor
							// position beyond them likewise means cells were skipped.
							int row = 0;
							int column = 0;
							int columns = cursor.ColumnCount();
							while (cursor.MoveNext())
							{
								int currentRow = cursor.CurrentRow();
								int currentColumn = cursor.CurrentColumn();
								if (currentColumn > column || currentRow > row)
								{
									((ComponentBase)cursor).SetFlag(true);
									return duplicateResult;
								}
								Cell2 item = cursor.Current();
								if (item.pef() || (item.IsText() && ((SortKey)item).IsEmpty() && (currentRow != ctx.bkye - span.bhlw || currentColumn != ctx.bkyf - span.bhly)))
								{
									((ComponentBase)cursor).SetFlag(true);
									return duplicateResult;
								}
								column++;
								if (column == columns)
								{
									row++;
									column = 0;
								}
							}
							if (row < cursor.RowCount())
							{
								((ComponentBase)cursor).SetFlag(true);
								return duplicateResult;
							}
						}
						((ComponentBase)cursor).SetFlag(true);
						continue;
					}
					// Non-empty text is parsed again as an operand; a result that is still text is
					// matched against other text cells with an EntryFactory matcher.
					current = ValueFactory2.ParseTextOperand(text.Text(), ctx);
					if (current.IsText())
					{
						ValueMatcher matcher = ((ValueVisitor)new EntryFactory(3)).Dispatch((byte)11, current, ctx);
						cursor.Reset();
						while (cursor.MoveNext())
						{
							Cell2 item = cursor.Current();
							if (item.IsText() && matcher.sss((SortKey)item) && (cursor.CurrentRow() != ctx.bkye - span.bhlw || cursor.CurrentColumn() != ctx.bkyf - span.bhly))
							{
								((ComponentBase)cursor).SetFlag(true);
								return duplicateResult;
							}
						}
						((ComponentBase)cursor).SetFlag(true);
						continue;
					}
					// A parsed result that is neither text nor a number matches only when the
					// cursor yields that same object twice.
					if (!current.shd())
					{
						bool seen = false;
						cursor.Reset();
						while (cursor.MoveNext())
						{
							if (!ReferenceEquals(cursor.Current(), current))
							{
								continue;
							}
							if (seen)
							{
								((ComponentBase)cursor).SetFlag(true);
								return duplicateResult;
							}
							seen = true;
						}
						((ComponentBase)cursor).SetFlag(true);
						continue;
					}
				}
				// she() and shf() values match by reference at any position other than the cell's
				// own.
				if (current.she() || current.shf())
				{
					cursor.Reset();
					while (cursor.MoveNext())
					{
						if (ReferenceEquals(cursor.Current(), current) && (cursor.CurrentRow() != ctx.bkye - span.bhlw || cursor.CurrentColumn() != ctx.bkyf - span.bhly))
						{
							((ComponentBase)cursor).SetFlag(true);
							return duplicateResult;
						}
					}
					((ComponentBase)cursor).SetFlag(true);
				}
				else if (current.shd())
				{
					// Numbers are compared with DoubleComparer.olc, both against numeric items and
					// against text items the parser turns into a number.
					NumberParser parser = context.oph().apni().bsnp().bryu();
					double number = ((NumberValue)current).axdv();
					cursor.Reset();
					while (cursor.MoveNext())
					{
						Cell2 item = cursor.Current();
						if (item.shd())
						{
							if (DoubleComparer.olc(number, ((NumberValue)item).axdv()) && (cursor.CurrentRow() != ctx.bkye - span.bhlw || cursor.CurrentColumn() != ctx.bkyf - span.bhly))
							{
								((ComponentBase)cursor).SetFlag(true);
								return duplicateResult;
							}
						}
						else if (item.IsText())
						{
							object parsed = parser.GetProperty(((SortKey)item).Text());
							if (parsed != null && DoubleComparer.olc(number, (double)parsed) && (cursor.CurrentRow() != ctx.bkye - span.bhlw || cursor.CurrentColumn() != ctx.bkyf - span.bhly))
							{
								((ComponentBase)cursor).SetFlag(true);
								return duplicateResult;
							}
						}
					}
					((ComponentBase)cursor).SetFlag(true);
				}
				else
				{
					((ComponentBase)cursor).SetFlag(true);
				}
			}
			return !duplicateResult;
		}
		// position is the cell's index across the spans taken in order: each earlier span adds its
		// bhmi(), and the containing span adds (bkye - bhlw) * bhmh() + bkyf - bhly. For example,
		// a first span with bhmi() 20, then a span at 2, 3 with bhmh() 4 holding the cell at 5, 4,
		// gives 20 + 3 * 4 + 1 = 33.
		int position = 0;
		BitArrayBase bits;
		// The bit array is built only when neither this group nor a sibling with equal spans has
		// one; a borrowed cache without biou is filled in place and then serves both groups.
		if ((cache == null && !TryShareCache()) || cache.biou == null)
		{
			if (cache == null)
			{
				cache = new gzv();
			}
			ICursor cursor;
			if (spans.Size() > 1)
			{
				bool searching = true;
				ICursor[] cursors = new ICursor[spans.Size()];
				int used = 0;
				for (int j = 0; j < cursors.Length; j++)
				{
					CellRange6 span = spans[j];
					// Spans larger than 8192 by bhmh() or 16384 by bhmg() are cut to their used
					// part. An empty used part is skipped, unless it held the cell, which then
					// gives false; a cell outside the used part also gives false.
					if (span.bhmh() > 8192 || span.bhmg() > 16384)
					{
						CellRange6 trimmed = TrimToUsed(span, ctx);
						if (trimmed.bhme())
						{
							if (searching && span.bhmd(ctx.bkye, ctx.bkyf))
							{
								ReleaseCursors(cursors, used);
								return false;
							}
							continue;
						}
						// If the used part is still large in both measures, a zero-length bit
						// array is cached and the call repeats. The zero length routes this call
						// and later ones to the direct comparison, which ends the recursion.
						if (trimmed.bhmh() > 8192 && trimmed.bhmg() > 16384)
						{
							ReleaseCursors(cursors, used);
							cache.biou = BitArrayBase.bglq(0);
							return MatchesAt(ctx, duplicateResult);
						}
						if (searching && !trimmed.bhmd(ctx.bkye, ctx.bkyf) && span.bhmd(ctx.bkye, ctx.bkyf))
						{
							ReleaseCursors(cursors, used);
							return false;
						}
						span = trimmed;
					}
					if (searching)
					{
						if (span.bhmd(ctx.bkye, ctx.bkyf))
						{
							position += (ctx.bkye - span.bhlw) * span.bhmh() + ctx.bkyf - span.bhly;
							searching = false;
						}
						else
						{
							position += span.bhmi();
						}
					}
					cursors[used++] = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(span)).pee(ctx, (CellFlags)64);
				}
				// The cell lies in none of the spans.
				if (searching)
				{
					ReleaseCursors(cursors, used);
					return false;
				}
				// Skipped spans leave trailing null slots, so the array is cut down to the cursors
				// actually made before they are joined.
				if (used < cursors.Length)
				{
					ICursor[] usedCursors = new ICursor[used];
					Array.Copy(cursors, 0, usedCursors, 0, used);
					cursors = usedCursors;
				}
				cursor = new czk(cursors, ValueKind4.Reference, false);
			}
			else
			{
				CellRange6 span = spans[0];
				// For a single span where bhmb() holds, no bit array is built: the result is false
				// for duplicateResult, otherwise whether the cell holds a value.
				if (span.bhmb())
				{
					if (duplicateResult)
					{
						return false;
					}
					CellValue2 cellValue = new CellValue2((int)ctx.bkyf);
					cellValue = ctx.akpt.aify().bigc.tyd(ctx.bkye, cellValue, 4);
					return cellValue != null && cellValue.akts != 0;
				}
				if (span.bhmh() > 8192 || span.bhmg() > 16384)
				{
					CellRange6 trimmed = TrimToUsed(span, ctx);
					if (trimmed.bhme())
					{
						return false;
					}
					if (trimmed.bhmh() > 8192 && trimmed.bhmg() > 16384)
					{
						cache.biou = BitArrayBase.bglq(0);
						return MatchesAt(ctx, duplicateResult);
					}
					span = trimmed;
				}
				if (!span.bhmd(ctx.bkye, ctx.bkyf))
				{
					return false;
				}
				position += (ctx.bkye - span.bhlw) * span.bhmh() + ctx.bkyf - span.bhly;
				cursor = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(span)).pee(ctx, (CellFlags)64);
			}
			// Sized to LastIndex() + 1 when the cursor is filtered and to CellCount() otherwise,
			// and cached before filling so that groups sharing the cache see it.
			bits = BitArrayBase.bglq(cursor.IsFiltered() ? (cursor.LastIndex() + 1) : cursor.CellCount());
			cache.biou = bits;
			ResultBuilder builder = new ResultBuilder(bits, context.oph().apmk.bsnp().bryu(), context.oph().apmk.bsns());
			cursor.Reset();
			int next = 0;
			while (cursor.MoveNext())
			{
				int index = cursor.CurrentIndex();
				Cell2 item = cursor.Current();
				// Skipped indices are passed to the builder as a gap length before the item, so
				// each item arrives with its true index: next 3 with index 6 reports a gap of 3.
				if (index > next)
				{
					builder.bkgl(index - next);
					next = index;
				}
				builder.bkgl(item, index);
				next++;
			}
			((ComponentBase)cursor).SetFlag(true);
		}
		else
		{
			// Repeats the same trimming and position walk without creating cursors; a zero-length
			// array sends the call to the direct comparison.
			bits = cache.biou;
			if (bits.GetLength() < 1)
			{
				return MatchesAt(ctx, duplicateResult);
			}
			bool searching = true;
			if (spans.Size() > 1)
			{
				foreach (CellRange6 item in spans)
				{
					CellRange6 span = item;
					if (span.bhmh() > 8192 || span.bhmg() > 16384)
					{
						CellRange6 trimmed = TrimToUsed(span, ctx);
						if (trimmed.bhme())
						{
							if (searching && span.bhmd(ctx.bkye, ctx.bkyf))
							{
								return false;
							}
							continue;
						}
						if (trimmed.bhmh() > 8192 && trimmed.bhmg() > 16384)
						{
							cache.biou = BitArrayBase.bglq(0);
							return MatchesAt(ctx, duplicateResult);
						}
						if (searching && !trimmed.bhmd(ctx.bkye, ctx.bkyf) && span.bhmd(ctx.bkye, ctx.bkyf))
						{
							return false;
						}
						span = trimmed;
					}
					if (searching)
					{
						if (span.bhmd(ctx.bkye, ctx.bkyf))
						{
							position += (ctx.bkye - span.bhlw) * span.bhmh() + ctx.bkyf - span.bhly;
							searching = false;
						}
						else
						{
							position += span.bhmi();
						}
					}
				}
				if (searching)
				{
					return false;
				}
			}
			else
			{
				CellRange6 span = spans[0];
				if (span.bhmh() > 8192 || span.bhmg() > 16384)
				{
					CellRange6 trimmed = TrimToUsed(span, ctx);
					if (trimmed.bhme())
					{
						return false;
					}
					if (trimmed.bhmh() > 8192 && trimmed.bhmg() > 16384)
					{
						cache.biou = BitArrayBase.bglq(0);
						return MatchesAt(ctx, duplicateResult);
					}
					span = trimmed;
				}
				if (!span.bhmd(ctx.bkye, ctx.bkyf))
				{
					return false;
				}
				position += (ctx.bkye - span.bhlw) * span.bhmh() + ctx.bkyf - span.bhly;
			}
		}
		// A position past the end of the bit array gives false.
		if (position >= bits.GetLength())
		{
			return false;
		}
		if (bits[position])
		{
			return duplicateResult;
		}
		// With no bit set, the answer for duplicateResult false is whether the cell holds a value;
		// for duplicateResult true it is false.
		if (!duplicateResult)
		{
			CellValue2 cellValue = new CellValue2((int)ctx.bkyf);
			cellValue = ctx.akpt.aify().bigc.tyd(ctx.bkye, cellValue, 4);
			return cellValue != null && cellValue.akts != 0;
		}
		return false;
	}

	/// <summary>
	/// Adopts the cache of the first other group in the owner whose spans have equal content and
	/// whose cache exists. The object is shared, not copied, so results stored by either group
	/// serve both.
	/// </summary>
	private bool TryShareCache()
	{
		foreach (RangeGroup item in owner)
		{
			if (item == this)
			{
				continue;
			}
			if (item.spans.ContentEquals((RectangleSet)spans) && item.cache != null)
			{
				cache = item.cache;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Calls SetFlag(true) on the first used cursors only, since later slots are still null after
	/// an early exit.
	/// </summary>
	private static void ReleaseCursors(ICursor[] cursors, int used)
	{
		for (int k = 0; k < used; k++)
		{
			((ComponentBase)cursors[k]).SetFlag(true);
		}
	}

	/// <summary>
	/// Reads the used bounds from a cursor over the span, given relative to its bhlw and bhly, and
	/// returns them as absolute bounds. A span at 10, 2 whose used part runs from offsets 1, 0 to
	/// 4, 3 gives 11, 2 to 14, 5. A negative LastRow returns CellRange6.bhlv, and the bounds are
	/// read after SetFlag(true) is called.
	/// </summary>
	private CellRange6 TrimToUsed(CellRange6 span, EvalContext ctx)
	{
		ICursor cursor = new ReferenceOperand2((CellFlags)32, AreaToken.brjc(span.bhlw, span.bhly, span.bhlx, span.bhlz)).pee(ctx, (CellFlags)64);
		((ComponentBase)cursor).SetFlag(true);
		if (cursor.LastRow() < 0)
		{
			return CellRange6.bhlv;
		}
		return CellRange6.bhma(span.bhlw + cursor.FirstRow(), span.bhly + cursor.FirstColumn(), span.bhlw + cursor.LastRow(), span.bhly + cursor.LastColumn());
	}
}
