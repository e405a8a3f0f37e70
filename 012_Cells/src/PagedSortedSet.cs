/*
 * Keeps a sorted set of integer values in pages of at most 32 entries, where each page covers one
 * 32-value bucket. A page stores its bucket key in the header, and each entry holds a
 * variable-length byte region that begins with its value relative to that key; a 3-byte offset
 * table locates each region. Positions pack page and slot as page << 5 | slot, and searches return
 * -(insertion position) - 1 when a value is absent. Insert paths pick a page and slot, get bytes
 * from ReserveSpace or InsertValue (using slack, shifting neighbours or growing the array), then
 * patch the offset table with SetModelStart and TransferSize. AdjustSpan re-buckets values by
 * splitting, merging and re-keying pages, Compact trims slack, and WriteTo/ReadFrom move the raw
 * pages to and from a stream.
 */
using System;
using System.IO;

internal sealed class PagedSortedSet : IndexedCollectionBase
{
	/// <summary>
	/// Handed to every PageBuffer view this set creates.
	/// </summary>
	private readonly CellCollection3 cells;

	/// <summary>
	/// Smallest array length for a page made from scratch, or re-made by ReserveSpace for a new
	/// page.
	/// </summary>
	private readonly int initialBinSize;

	/// <summary>
	/// Passed to PageBuffer views; SetItemFactory replaces it, and a clone takes it from the target
	/// worksheet.
	/// </summary>
	private IItemStore itemStore;

	/// <summary>
	/// Set from the capacity argument; it scales the spare room GrowthSize adds and the page slots
	/// GetResizeSize adds.
	/// </summary>
	private int minListSize;

	private int blockSize;

	/// <summary>
	/// PageBuffer.bfzs of blockSize. It is the default slack after an entry, the growth of a full
	/// page (times 8) and the default padding in Compact.
	/// </summary>
	private int bitWidth;

	/// <summary>
	/// Exposed as IsFrozen; while it is true, GetLeafView bypasses the cached view.
	/// </summary>
	private bool isLoadOnActivation;

	/// <summary>
	/// Pages of the set. Byte 0 is the entry count, and bytes 1 and 2 hold the bucket key divided
	/// by 32, big-endian. Bytes 3 to 98 are 32 big-endian three-byte triples: the triple at k*3+3
	/// holds the start of slot k+1 minus 99, and triple count-1 is the end-of-data mark. Slot 0
	/// always starts at 99. A region can be longer than its used bytes, and the rest is slack for
	/// growth.
	/// </summary>
	private byte[][] models;

	/// <summary>
	/// Total number of entries across all pages, kept in step by every insert and remove path.
	/// </summary>
	private int modelSize;

	/// <summary>
	/// Last view returned by GetLeafView, reused when the same position is asked for again.
	/// </summary>
	private PageBuffer stream;

	/// <summary>
	/// Sink for raw encoded entries copied in by InsertRecord and InsertRange; it is given a byte
	/// length and an entry count before ReserveSpace asks it for room.
	/// </summary>
	private readonly SizeTracker sizeTracker = new SizeTracker();

	/// <summary>
	/// Sink for single BorderInfo entries in InsertEntry; it both sizes the reservation and writes
	/// the entry bytes.
	/// </summary>
	private readonly BufferCursor bufferCursor = new BufferCursor();

	/// <summary>
	/// Sink for batches in InsertEntries; WriteBlocks returns the start offset of each written
	/// entry.
	/// </summary>
	private readonly PaddedChunkBuffer chunkBuffer = new PaddedChunkBuffer();

	/// <summary>
	/// Index of the last occupied page, or -1 when the set is empty; slots of models above it are
	/// spare capacity.
	/// </summary>
	private int initialModelCount = -1;

	internal PagedSortedSet(int length, int capacity, int width, int size, IItemStore itemStore, CellCollection3 cells)
	{
		// minListSize is still zero here, so GetResizeSize gives 10 page slots.
		models = new byte[GetResizeSize()][];
		// A fresh page gets the 99-byte header plus room for 16 entries of CombinedWidth(width)
		// bytes, because << 5 >> 1 multiplies by 16.
		initialBinSize = 99 + (CombinedWidth(width) << 5 >> 1);
		ApplyConfiguration(capacity, size);
		this.itemStore = itemStore;
		this.cells = cells;
	}

	/// <summary>
	/// Builds an independent copy for another worksheet. Counts and configuration are copied, each
	/// occupied page array is duplicated so later edits on one side do not show on the other, and
	/// the item store and cells come from the worksheet.
	/// </summary>
	private PagedSortedSet(PagedSortedSet toClone, Worksheet2 worksheet)
	{
		itemStore = worksheet.aihd().bctj;
		cells = worksheet.aier;
		initialBinSize = toClone.initialBinSize;
		isLoadOnActivation = toClone.isLoadOnActivation;
		initialModelCount = toClone.initialModelCount;
		modelSize = toClone.modelSize;
		ApplyConfiguration(toClone.minListSize, toClone.blockSize);
		// Same spare capacity as the source; only pages 0 through initialModelCount are filled and
		// the rest stay null.
		models = new byte[toClone.models.Length][];
		if (initialModelCount > -1)
		{
			for (int num = initialModelCount; num > -1; num--)
			{
				byte[] array = toClone.models[num];
				byte[] array2 = new byte[array.Length];
				Array.Copy(array, 0, array2, 0, array.Length);
				models[num] = array2;
			}
		}
	}

	/// <summary>
	/// Returns a deep copy bound to the worksheet, not a view over shared pages.
	/// </summary>
	public override CursorContext CreateView(Worksheet2 worksheet)
	{
		return new PagedSortedSet(this, worksheet);
	}

	public override void SetItemFactory(IItemStore value)
	{
		itemStore = value;
	}

	internal override byte[] GetPage(int modelIndex)
	{
		// The page index sits above the low five bits of a position.
		return models[modelIndex >> 5];
	}

	internal override int GetPageEntryOffset(int modelIndex)
	{
		byte[] array = models[modelIndex >> 5];
		// Byte offset where the entry's region starts inside its page.
		return ModelStart(array, modelIndex & 31);
	}

	internal override int DecodeEntry(int modelIndex)
	{
		byte[] array = models[modelIndex >> 5];
		// Reads the triple for slot + 1, which gives where this entry's region ends: the next
		// slot's start, or the end mark for the last slot. Example: slot 2 reads bytes 9 to 11.
		int num = (modelIndex & 31) * 3 + 3;
		return 99 + (array[num] << 16 | array[num + 1] << 8 | array[num + 2]);
	}

	/// <summary>
	/// Slot 0 is pinned right after the 99-byte header, and slot i reads triple i-1. Example: slot
	/// 3 reads bytes 9 to 11 and adds 99. Passing the entry count returns the end of the reserved
	/// data.
	/// </summary>
	private static int ModelStart(byte[] model, int index)
	{
		if (index == 0)
		{
			return 99;
		}
		int num = (index - 1) * 3 + 3;
		return 99 + (model[num] << 16 | model[num + 1] << 8 | model[num + 2]);
	}

	/// <summary>
	/// Inverse of ModelStart; index must be at least 1, because index 0 has no triple and the
	/// offset would fall on header bytes 0 to 2.
	/// </summary>
	private static void SetModelStart(byte[] model, int index, int val)
	{
		int num = val - 99;
		int num2 = (index - 1) * 3 + 3;
		model[num2] = (byte)(num >> 16);
		model[num2 + 1] = (byte)(num >> 8);
		model[num2 + 2] = (byte)num;
	}

	internal override int BitWidth
	{
		get
		{
			return bitWidth;
		}
	}

	internal override int ComputeBitWidth(int value)
	{
		return PageBuffer.bfzs(value);
	}

	internal override int SumWidths(int value)
	{
		return PageBuffer.bfzl(65535) + PageBuffer.bfzs(value);
	}

	/// <summary>
	/// Same sum as SumWidths, used by the constructor to size the initial bin.
	/// </summary>
	private int CombinedWidth(int value)
	{
		return PageBuffer.bfzl(65535) + PageBuffer.bfzs(value);
	}

	/// <summary>
	/// bfzj is treated throughout this class as the end of the used bytes within a reserved region,
	/// so this is the used length from start.
	/// </summary>
	internal override int RunLengthBetween(byte[] model, int start, int end)
	{
		return PageBuffer.bfzj(model, start, end) - start;
	}

	/// <summary>
	/// Grows the region of the entry at position by size bytes and returns position unchanged.
	/// start and end bound its used bytes, and dataEnd is where its region ends, which is the next
	/// slot's start. It tries, in order: the page tail for the last slot, the gap before the entry,
	/// the gap after the next entry, both gaps together, and finally shifting every later entry,
	/// growing the array when the page is too short.
	/// </summary>
	internal override int InsertValue(int position, int start, int end, int dataEnd, int size)
	{
		int needed = size;
		bool exact;
		// A negative size asks for exactly -size bytes; a positive size lets SlackSize add up to
		// bitWidth bytes more when free.
		if (needed < 0)
		{
			exact = true;
			needed = -needed;
		}
		else
		{
			exact = false;
		}
		byte[] page = models[position >> 5];
		int slot = position & 31;
		// Last entry: only the end mark has to move, so the array grows when the tail past dataEnd
		// is too short.
		if (slot == page[0] - 1)
		{
			if (page.Length - dataEnd < needed)
			{
				// The new length covers the larger region plus GrowthSize headroom. Only bytes
				// before end are copied, so the old slack content is dropped.
				byte[] grown = new byte[dataEnd + needed + GrowthSize(page[0], end - 99)];
				Array.Copy(page, 0, grown, 0, end);
				page = grown;
				models[position >> 5] = grown;
			}
			if (!exact)
			{
				needed = SlackSize(page.Length - dataEnd, needed);
			}
			// With the entry count as index, SetModelStart writes the end mark.
			SetModelStart(page, page[0], dataEnd + needed);
			return position;
		}
		int previousEnd;
		if (slot == 0)
		{
			// Slot 0 is pinned at 99, so it has no gap in front to use.
			previousEnd = 99;
		}
		else
		{
			// previousEnd is where the previous entry's used bytes stop; everything from there up
			// to start is that entry's slack.
			previousEnd = PageBuffer.bfzj(page, ModelStart(page, slot - 1), start);
			if (start - previousEnd >= needed)
			{
				if (!exact)
				{
					needed = SlackSize(start - previousEnd, needed);
				}
				// Slides the used bytes back by needed and moves the start. The end stays where it
				// was, so the region grows at the front.
				Array.Copy(page, start, page, start - needed, end - start);
				SetModelStart(page, slot, start - needed);
				return position;
			}
		}
		// Start of the slot after next; the gap between the next entry's used bytes and this
		// offset is slack that can be given up.
		int nextStart = ModelStart(page, slot + 2);
		int usedEnd = PageBuffer.bfzj(page, dataEnd, nextStart);
		if (nextStart - usedEnd >= needed)
		{
			if (!exact)
			{
				needed = SlackSize(nextStart - usedEnd, needed);
			}
			// Pushes the next entry forward by needed and moves its start, so this entry's region
			// ends needed bytes later.
			Array.Copy(page, dataEnd, page, dataEnd + needed, usedEnd - dataEnd);
			PageBuffer.bfzo(page, usedEnd + needed, nextStart);
			SetModelStart(page, slot + 1, dataEnd + needed);
			return position;
		}
		// Neither gap is enough alone. The entry slides fully back to previousEnd, and the
		// shortfall is taken from behind the next entry.
		if (start - previousEnd + nextStart - usedEnd >= needed)
		{
			Array.Copy(page, start, page, previousEnd, end - start);
			// Example: front gap 3, trailing gap 4, needed 6 → the entry slides back 3 and the
			// next entry is pushed forward 3.
			needed -= start - previousEnd;
			Array.Copy(page, dataEnd, page, dataEnd + needed, usedEnd - dataEnd);
			PageBuffer.bfzo(page, usedEnd + needed, nextStart);
			SetModelStart(page, slot + 1, dataEnd + needed);
			SetModelStart(page, slot, previousEnd);
			return position;
		}
		// With more than one later entry, all of them shift, so nextStart and usedEnd switch to
		// the end mark and the last entry's used end. Otherwise they already describe the last
		// entry.
		if (slot < page[0] - 2)
		{
			nextStart = ModelStart(page, page[0]);
			usedEnd = PageBuffer.bfzj(page, ModelStart(page, page[0] - 1), nextStart);
		}
		// Not enough room after the last used byte: a larger array is built with the later entries
		// already shifted.
		if (page.Length - usedEnd < needed)
		{
			if (!exact)
			{
				needed += bitWidth;
			}
			// Sized for the shifted data, the end mark moved by needed, and GrowthSize headroom
			// based on the page's current data size.
			byte[] enlarged = new byte[nextStart + needed + GrowthSize(page[0], usedEnd - 99)];
			Array.Copy(page, 0, enlarged, 0, end);
			Array.Copy(page, dataEnd, enlarged, dataEnd + needed, usedEnd - dataEnd);
			page = enlarged;
			models[position >> 5] = enlarged;
			PageBuffer.bfzo(page, usedEnd + needed, Math.Min(nextStart + needed, page.Length));
			// Adds needed to the starts of all later slots and to the end mark.
			TransferSize(page, slot + 1, needed);
			return position;
		}
		if (!exact)
		{
			// The slack taken is bounded by the room past the end mark when that alone covers
			// needed, and otherwise by the room past the last used byte.
			needed = SlackSize((page.Length - nextStart >= needed) ? (page.Length - nextStart) : (page.Length - usedEnd), needed);
		}
		Array.Copy(page, dataEnd, page, dataEnd + needed, usedEnd - dataEnd);
		PageBuffer.bfzo(page, usedEnd + needed, Math.Min(nextStart + needed, page.Length));
		TransferSize(page, slot + 1, needed);
		return position;
	}

	/// <summary>
	/// Finds room in page pageIndex for the content that sink describes, at slot, and returns the
	/// offset to write it at; the caller then opens the table entries. The code reads
	/// sink.TrySeek(room) as "fits in room bytes", after which sink.Offset() is the size to
	/// reserve; TrySeek(-1) comes before sizing a new array. Arguments passed as -1 are read from
	/// the page. It may move neighbouring entries and replace models[pageIndex].
	/// </summary>
	private int ReserveSpace(int pageIndex, int slot, IBufferSink sink, int previousStart, int previousEnd, int start, int end, int nextStart)
	{
		// A page index past the last page starts a new page. The array at initialModelCount + 1 is
		// reused if large enough and replaced otherwise; data goes at 99, and initialModelCount is
		// not changed here.
		if (pageIndex > initialModelCount)
		{
			if (models[initialModelCount + 1] == null)
			{
				sink.TrySeek(-1);
				models[initialModelCount + 1] = new byte[Math.Max(initialBinSize, sink.Offset())];
			}
			else if (!sink.TrySeek(models[initialModelCount + 1].Length))
			{
				models[initialModelCount + 1] = new byte[Math.Max(initialBinSize, sink.Offset())];
			}
			return 99;
		}
		// A negative page index targets the last page, or page 0 when the set is empty.
		if (pageIndex < 0)
		{
			if (initialModelCount < 0)
			{
				if (models[0] == null)
				{
					sink.TrySeek(-1);
					models[0] = new byte[Math.Max(initialBinSize, sink.Offset())];
				}
				else if (!sink.TrySeek(models[0].Length))
				{
					models[0] = new byte[Math.Max(initialBinSize, sink.Offset())];
				}
				return 99;
			}
			pageIndex = initialModelCount;
		}
		byte[] page = models[pageIndex];
		int entryCount = page[0];
		// Appending after the last slot: tries the room past the end mark, then the last entry's
		// slack, then a larger array.
		if (slot < 0 || slot >= entryCount)
		{
			if (start < 0)
			{
				start = ModelStart(page, entryCount);
			}
			if (sink.TrySeek(page.Length - start))
			{
				return start;
			}
			if (previousEnd < 0)
			{
				if (previousStart < 0)
				{
					previousStart = ModelStart(page, entryCount - 1);
				}
				previousEnd = PageBuffer.bfzj(page, previousStart, start);
			}
			// Returning previousEnd puts the new content over the last entry's slack; the caller's
			// start for the new slot then trims that entry.
			if (sink.TrySeek(page.Length - previousEnd))
			{
				return previousEnd;
			}
			sink.TrySeek(-1);
			// The array grows to fit the content at start, or by GrowthSize when that is larger.
			// Bytes after previousEnd are not copied.
			byte[] grown = new byte[start + Math.Max(sink.Offset(), GrowthSize(page[0], previousEnd - 99))];
			Array.Copy(page, 0, grown, 0, previousEnd);
			models[pageIndex] = grown;
			return previousEnd;
		}
		if (start < 0)
		{
			start = ModelStart(page, slot);
		}
		if (slot > 0)
		{
			if (previousEnd < 0)
			{
				if (previousStart < 0)
				{
					previousStart = ModelStart(page, slot - 1);
				}
				previousEnd = PageBuffer.bfzj(page, previousStart, start);
			}
			// The content fits in the previous entry's slack, so it goes directly in front of the
			// entry at slot, which keeps its place.
			if (sink.TrySeek(start - previousEnd))
			{
				return start - sink.Offset();
			}
		}
		else
		{
			// Slot 0 has no front gap; setting previousEnd to start makes that term zero below.
			previousEnd = start;
		}
		if (nextStart < 0)
		{
			nextStart = ModelStart(page, slot + 1);
		}
		if (end < 0)
		{
			end = PageBuffer.bfzj(page, start, nextStart);
		}
		int target;
		// The front gap plus this entry's own slack are enough. The entry moves to just after the
		// new content, which goes at previousEnd.
		if (sink.TrySeek(start - previousEnd + nextStart - end))
		{
			target = previousEnd + sink.Offset();
			Array.Copy(page, start, page, target, end - start);
			PageBuffer.bfzo(page, target + end - start, nextStart);
			return previousEnd;
		}
		// Otherwise every entry from slot onward must shift, so end and nextStart switch to the
		// last entry's used end and the end mark.
		if (slot + 1 < entryCount)
		{
			nextStart = ModelStart(page, entryCount);
			end = PageBuffer.bfzj(page, ModelStart(page, page[0] - 1), nextStart);
		}
		// Room past the end mark or past the last used byte: all later data shifts by the content
		// size, and so do the later starts.
		if (sink.TrySeek(page.Length - nextStart) || sink.TrySeek(page.Length - end))
		{
			Array.Copy(page, start, page, start + sink.Offset(), end - start);
			PageBuffer.bfzo(page, end + sink.Offset(), Math.Min(page.Length, nextStart + sink.Offset()));
			TransferSize(page, slot + 1, sink.Offset());
			return start;
		}
		// Shifts by less by also reusing the front gap. The data lands at previousEnd plus the
		// size, and target becomes the shift distance.
		if (sink.TrySeek(page.Length - end + start - previousEnd))
		{
			target = previousEnd + sink.Offset();
			Array.Copy(page, start, page, target, end - start);
			target -= start;
			PageBuffer.bfzo(page, end + target, Math.Min(page.Length, nextStart + target));
			TransferSize(page, slot + 1, target);
			return previousEnd;
		}
		// No room: a larger array gets the header, the data before previousEnd and the later data
		// already shifted by the content size.
		sink.TrySeek(-1);
		byte[] enlarged = new byte[end + Math.Max(sink.Offset(), GrowthSize(page[0], end - 99))];
		Array.Copy(page, 0, enlarged, 0, page[0] * 3 + 3);
		Array.Copy(page, 99, enlarged, 99, previousEnd - 99);
		Array.Copy(page, start, enlarged, start + sink.Offset(), end - start);
		page = enlarged;
		models[pageIndex] = enlarged;
		PageBuffer.bfzo(page, end + sink.Offset(), Math.Min(page.Length, nextStart + sink.Offset()));
		TransferSize(page, slot + 1, sink.Offset());
		return start;
	}

	/// <summary>
	/// Extra bytes to add when a page array grows. A full page gets bitWidth * 8; otherwise the
	/// average bytes per entry is multiplied by the smaller of the free slots and minListSize.
	/// Example: 4 entries in 200 bytes, minListSize 8 → 8 / 4 * 200 = 400.
	/// </summary>
	private int GrowthSize(int entryCount, int dataSize)
	{
		if (entryCount == 32)
		{
			return bitWidth << 3;
		}
		return (int)((float)Math.Min(32 - entryCount, minListSize) / (float)entryCount * dataSize);
	}

	/// <summary>
	/// needed plus up to bitWidth bytes of slack, never more than available. Example: available 10,
	/// needed 3, bitWidth 4 → 7.
	/// </summary>
	private int SlackSize(int available, int needed)
	{
		return Math.Min(available, needed + bitWidth);
	}

	/// <summary>
	/// Adds delta to the stored starts of slots index through the entry count, the count being the
	/// end mark; index 0 and 1 act alike because slot 0 has no triple. Example: 3 entries, index 2,
	/// delta 5 → triples 1 and 2 (slot 2's start and the end mark) grow by 5.
	/// </summary>
	private void TransferSize(byte[] model, int index, int delta)
	{
		if (index > 0)
		{
			index--;
		}
		int offset = index * 3 + 3;
		int value;
		// For a positive delta the loop stops one triple short, so the end mark is handled with
		// the cap below.
		for (int last = (delta > 0) ? (model[0] - 1) : model[0]; index < last; index++)
		{
			value = (model[offset] << 16 | model[offset + 1] << 8 | model[offset + 2]) + delta;
			model[offset++] = (byte)(value >> 16);
			model[offset++] = (byte)(value >> 8);
			model[offset++] = (byte)value;
		}
		if (delta > 0)
		{
			// The end mark is capped at model.Length - 99, because triples store offsets minus 99,
			// so it cannot point past the array.
			value = Math.Min((model[offset] << 16 | model[offset + 1] << 8 | model[offset + 2]) + delta, model.Length - 99);
			model[offset++] = (byte)(value >> 16);
			model[offset++] = (byte)(value >> 8);
			model[offset] = (byte)value;
		}
	}

	/// <summary>
	/// Sets the region of the entry at position to run from its start to end + needed, growing or
	/// shrinking it, and moves the next or all later entries to match; it returns position. With
	/// trim, oversized arrays are cut down: the previous page when position is a page's first slot,
	/// and this page when the entry is last and no later value can join it. A negative size means
	/// bitWidth bytes.
	/// </summary>
	internal override int InsertValueTracked(int position, int start, int end, int dataEnd, int size, bool trim)
	{
		int needed = size;
		if (needed < 0)
		{
			needed = bitWidth;
		}
		int pageIndex = position >> 5;
		// slot is the following slot, so slot == page[0] means the entry is the page's last.
		int slot = (position & 31) + 1;
		byte[] page;
		if (trim)
		{
			if (slot == 1 && pageIndex > 0)
			{
				page = models[pageIndex - 1];
				int used = ModelStart(page, page[0]);
				if (page.Length > used + needed)
				{
					byte[] trimmed = new byte[used + needed];
					Array.Copy(page, 0, trimmed, 0, used);
					models[pageIndex - 1] = trimmed;
				}
			}
		}
		page = models[pageIndex];
		if (slot == page[0])
		{
			SetModelStart(page, slot, end + needed);
			// The page can take no later value when it holds 32 entries or its last value is key +
			// 31, so the length past the entry is released.
			if (trim && page.Length > end + needed && (page[0] == 32 || GetModelShift(page) + 32 - 1 == ReadPageValue(page, start)))
			{
				byte[] shrunk = new byte[end + needed];
				Array.Copy(page, 0, shrunk, 0, end);
				models[pageIndex] = shrunk;
			}
		}
		else if (trim)
		{
			// Only the next entry moves and its end stays, so space given up here becomes its
			// slack.
			int usedEnd = PageBuffer.bfzj(page, dataEnd, ModelStart(page, slot + 1));
			Array.Copy(page, dataEnd, page, end + needed, usedEnd - dataEnd);
			SetModelStart(page, slot, end + needed);
			// A zero byte is written right after the moved data.
			page[usedEnd + end + needed - dataEnd] = 0;
		}
		else
		{
			// Without trim, all later data moves and every later start shifts by the same amount.
			Array.Copy(page, dataEnd, page, end + needed, ModelStart(page, page[0]) - dataEnd);
			TransferSize(page, slot, end + needed - dataEnd);
		}
		return position;
	}

	public override void Configure(int capacity, int size)
	{
		ApplyConfiguration(capacity, size);
	}

	/// <summary>
	/// Stores the list and block sizes and passes the derived bitWidth and the block size to the
	/// three sinks; inserts depend on these being set.
	/// </summary>
	private void ApplyConfiguration(int capacity, int size)
	{
		minListSize = capacity;
		blockSize = size;
		bitWidth = PageBuffer.bfzs(size);
		sizeTracker.bzvn(bitWidth);
		bufferCursor.ovc(blockSize);
		chunkBuffer.SetBlockSize(blockSize);
	}

	/// <summary>
	/// Creates a one-entry page at index for entry. Later pages move up, and the page array grows
	/// by GetResizeSize when full. The entry is written at 99 with size bytes reserved, and the
	/// page key is entry.andf rounded down to a multiple of 32.
	/// </summary>
	private void InsertPage(int index, BorderInfo entry, int size)
	{
		int dataSize = size;
		// Incrementing first makes initialModelCount - index the number of pages that must move.
		initialModelCount++;
		if (initialModelCount == models.Length)
		{
			byte[][] grown = new byte[initialModelCount + GetResizeSize()][];
			if (index > 0)
			{
				Array.Copy(models, 0, grown, 0, index);
			}
			if (initialModelCount > index)
			{
				Array.Copy(models, index, grown, index + 1, initialModelCount - index);
			}
			models = grown;
		}
		else if (initialModelCount > index)
		{
			Array.Copy(models, index, models, index + 1, initialModelCount - index);
		}
		// The array holds initialBinSize bytes beyond the entry, leaving room for later inserts
		// into this bucket.
		byte[] page = new byte[dataSize + initialBinSize];
		models[index] = page;
		page[0] = 1;
		int key = PageBaseOf(entry.andf);
		ChangeModelShift(page, key);
		modelSize++;
		dataSize += 99;
		SetModelStart(page, 1, dataSize);
		PageBuffer.bfzg(page, 99, dataSize, entry, key);
	}

	/// <summary>
	/// Inserts one entry at position, or appends it when position is negative, and returns its
	/// position. A new page is made when the value is above the last page's bucket, or below the
	/// page's key at slot 0. Otherwise position must already be the sorted insertion point in that
	/// page, since entry.andf is not checked against the page's range here.
	/// </summary>
	public override int InsertEntry(int position, BorderInfo entry, int size)
	{
		bufferCursor.ovc(entry, size);
		if (initialModelCount < 0)
		{
			bufferCursor.TrySeek(-1);
			InsertPage(0, entry, bufferCursor.Offset());
			return 0;
		}
		int slot;
		int pageIndex;
		int result;
		if (position < 0)
		{
			if (entry.andf >= GetModelShift(models[initialModelCount]) + 32)
			{
				bufferCursor.TrySeek(-1);
				InsertPage(initialModelCount + 1, entry, bufferCursor.Offset());
				// InsertPage has already incremented initialModelCount, so this is the first slot
				// of the new last page.
				return initialModelCount << 5;
			}
			pageIndex = initialModelCount;
			slot = models[initialModelCount][0];
			result = pageIndex << 5 | slot;
		}
		else
		{
			pageIndex = position >> 5;
			if (pageIndex > initialModelCount)
			{
				bufferCursor.TrySeek(-1);
				InsertPage(initialModelCount + 1, entry, bufferCursor.Offset());
				return initialModelCount << 5;
			}
			slot = position & 31;
			if (slot == 0 && entry.andf < GetModelShift(models[pageIndex]))
			{
				bufferCursor.TrySeek(-1);
				InsertPage(pageIndex, entry, bufferCursor.Offset());
				return position;
			}
			result = position;
		}
		// Room is found first; then triples from slot on move up by one, so the new entry gets the
		// returned start and the old entries keep theirs.
		int start = ReserveSpace(pageIndex, slot, bufferCursor, -1, -1, -1, -1, -1);
		byte[] page = models[pageIndex];
		int offset = slot * 3 + 3;
		if (slot < page[0])
		{
			// Moves triples slot to count-1, which hold the starts of slots slot+1 through the end
			// mark.
			Array.Copy(page, offset, page, offset + 3, (page[0] - slot) * 3);
		}
		page[0]++;
		modelSize++;
		if (slot > 0)
		{
			SetModelStart(page, slot, start);
		}
		SetModelStart(page, slot + 1, start + bufferCursor.Offset());
		// bufferCursor writes the entry's bytes at start.
		bufferCursor.ovc(page, start);
		return result;
	}

	/// <summary>
	/// Inserts entries, expected in ascending value order, at position and returns the position of
	/// the first one inserted. Depending on where position falls, it puts them all inside one page,
	/// appends those sharing the target page's bucket to its end, prepends the trailing ones
	/// sharing the next page's bucket to its front, and spreads the rest over new pages, one per
	/// bucket.
	/// </summary>
	public override int InsertEntries(int position, BorderInfo[] entries, int size)
	{
		if (entries.Length == 0)
		{
			return position;
		}
		if (entries.Length == 1)
		{
			return InsertEntry(position, entries[0], size);
		}
		int pageIndex;
		int batch;
		int key;
		int first = 0;
		int end = entries.Length;
		key = PageBaseOf(entries[first].andf);
		pageIndex = 0;
		int result;
		int[] starts;
		if (initialModelCount < 0)
		{
			result = 0;
		}
		else
		{
			bool append = false;
			int limit = -1;
			if (position < 0)
			{
				if (key > GetModelShift(models[initialModelCount]))
				{
					pageIndex = initialModelCount + 1;
					result = pageIndex << 5;
				}
				else
				{
					append = true;
					pageIndex = initialModelCount;
					result = pageIndex << 5 | models[pageIndex][0];
				}
			}
			else
			{
				result = position;
				pageIndex = position >> 5;
				if (pageIndex > initialModelCount)
				{
					// Position is past the last page but the first entry shares that page's
					// bucket, so the entries are appended there instead.
					if (key == GetModelShift(models[initialModelCount]))
					{
						pageIndex = initialModelCount;
						append = true;
						result = initialModelCount << 5 | models[initialModelCount][0];
					}
				}
				else
				{
					int slot = position & 31;
					if (slot == 0)
					{
						// limit is the bucket of the last entry. It stays set only when it is the
						// key of the page at the insertion point, so that page's front can take
						// those entries.
						limit = PageBaseOf(entries[end - 1].andf);
						if (key < GetModelShift(models[pageIndex]))
						{
							if (limit == key || limit < GetModelShift(models[pageIndex]))
							{
								limit = -1;
							}
							// Entries in the previous page's bucket are appended to that page.
							if (pageIndex > 0 && key == GetModelShift(models[pageIndex - 1]))
							{
								append = true;
								pageIndex--;
								result = pageIndex << 5 | models[pageIndex][0];
							}
						}
						else if (limit > key && pageIndex < initialModelCount && limit == GetModelShift(models[pageIndex + 1]))
						{
							limit = -1;
						}
					}
					else if (slot >= models[pageIndex][0])
					{
						limit = PageBaseOf(entries[end - 1].andf);
						if (key == GetModelShift(models[pageIndex]))
						{
							append = true;
							if (limit == key || pageIndex == initialModelCount || limit < GetModelShift(models[pageIndex + 1]))
							{
								limit = -1;
							}
						}
						else
						{
							pageIndex++;
							result = pageIndex << 5;
							if (pageIndex > initialModelCount || limit < GetModelShift(models[pageIndex]))
							{
								limit = -1;
							}
						}
					}
					else
					{
						// Inside a page, every entry is written into that page, so they must all
						// belong to its bucket.
						batch = end - first;
						chunkBuffer.LoadBlocks(entries, first, batch, size);
						int start = ReserveSpace(pageIndex, slot, chunkBuffer, -1, -1, -1, -1, -1);
						byte[] page = models[pageIndex];
						int offset = slot * 3 + 3;
						// Opens batch triples at slot. TransferSize moves the later starts by the
						// bytes written, and WriteBlocks supplies the starts of the new slots.
						Array.Copy(page, offset, page, offset + batch * 3, (page[0] - slot) * 3);
						page[0] = (byte)(page[0] + batch);
						TransferSize(page, slot + batch, chunkBuffer.Offset());
						modelSize += batch;
						starts = chunkBuffer.WriteBlocks(page, start);
						for (int i = 0; i < starts.Length; i++)
						{
							SetModelStart(page, slot + i, starts[i]);
						}
						return position;
					}
				}
			}
			if (append)
			{
				// Takes the leading run of entries below the end of the target page's bucket.
				int stop = first + 1;
				key += 32;
				for (; stop < end; stop++)
				{
					if (entries[stop].andf >= key)
					{
						break;
					}
				}
				batch = stop - first;
				chunkBuffer.LoadBlocks(entries, first, batch, size);
				int start = ReserveSpace(pageIndex, -1, chunkBuffer, -1, -1, -1, -1, -1);
				byte[] page = models[pageIndex];
				int previousCount = page[0];
				page[0] = (byte)(page[0] + batch);
				starts = chunkBuffer.WriteBlocks(page, start);
				for (int i = 0; i < starts.Length; i++)
				{
					SetModelStart(page, previousCount + i, starts[i]);
				}
				// The end mark becomes the end of the written block.
				SetModelStart(page, previousCount + batch, start + chunkBuffer.Offset());
				result = pageIndex << 5 | previousCount;
				modelSize += batch;
				if (stop == end)
				{
					return result;
				}
				pageIndex++;
				first = stop;
				key = PageBaseOf(entries[first].andf);
			}
			if (limit > -1)
			{
				// Scans back from the second-last entry for the first one below limit; the entries
				// after it go to the front of page pageIndex. Example: values 40, 70, 96, 100 with
				// limit 96 → split 2, batch 2.
				int split = end - 2;
				for (; split >= first; split--)
				{
					if (entries[split].andf < limit)
					{
						break;
					}
				}
				split++;
				batch = end - split;
				chunkBuffer.LoadBlocks(entries, split, batch, size);
				int start = ReserveSpace(pageIndex, 0, chunkBuffer, -1, -1, -1, -1, -1);
				byte[] page = models[pageIndex];
				// Moves the existing triples up by batch to open slots at the front. Slot 0 stays
				// pinned at 99, so the first start from WriteBlocks is not stored.
				Array.Copy(page, 3, page, batch * 3 + 3, page[0] * 3);
				page[0] = (byte)(page[0] + batch);
				TransferSize(page, batch, chunkBuffer.Offset());
				modelSize += batch;
				starts = chunkBuffer.WriteBlocks(page, start);
				for (int i = 1; i < starts.Length; i++)
				{
					SetModelStart(page, i, starts[i]);
				}
				if (split == first)
				{
					return result;
				}
				end = split;
			}
		}
		// The entries still left, first to end, become new pages, one per 32-value bucket.
		modelSize += end - first;
		key += 32;
		// breaks records where each new page starts; its length bounds the page count by both the
		// entry count and the value span in buckets. Example: values 5, 20, 40, 100 → breaks 2, 3,
		// 4, giving pages {5, 20}, {40}, {100}.
		int[] breaks = new int[Math.Min(end - first, entries[end - 1].andf - entries[first].andf >> 5) + 2];
		batch = 0;
		for (int i = first + 1; i < end; i++)
		{
			if (entries[i].andf >= key)
			{
				breaks[batch] = i;
				batch++;
				key = PageBaseOf(entries[i].andf) + 32;
			}
		}
		breaks[batch] = end;
		batch++;
		// Opens batch page slots at pageIndex, adding GetResizeSize spare slots when the array is
		// short.
		if (models.Length < initialModelCount + 1 + batch)
		{
			byte[][] grown = new byte[initialModelCount + 1 + batch + GetResizeSize()][];
			Array.Copy(models, 0, grown, 0, pageIndex);
			Array.Copy(models, pageIndex, grown, pageIndex + batch, initialModelCount - pageIndex + 1);
			models = grown;
		}
		else
		{
			Array.Copy(models, pageIndex, models, pageIndex + batch, initialModelCount - pageIndex + 1);
		}
		initialModelCount += batch;
		for (int j = 0; j < batch; j++)
		{
			int take = breaks[j] - first;
			chunkBuffer.LoadBlocks(entries, first, take, size);
			chunkBuffer.TrySeek(-1);
			// Each new page is sized to its entries or to initialBinSize, whichever is larger.
			byte[] newPage = new byte[Math.Max(chunkBuffer.Offset(), initialBinSize)];
			models[pageIndex] = newPage;
			newPage[0] = (byte)take;
			ChangeModelShift(newPage, PageBaseOf(entries[first].andf));
			starts = chunkBuffer.WriteBlocks(newPage, 99);
			for (int k = 1; k < starts.Length; k++)
			{
				SetModelStart(newPage, k, starts[k]);
			}
			SetModelStart(newPage, take, 99 + chunkBuffer.Offset());
			pageIndex++;
			first = breaks[j];
		}
		return result;
	}

	/// <summary>
	/// Creates a one-entry page at index from the raw bytes the buffer holds between bfzl() and
	/// bfzk(). The page is keyed by the bucket of buffer.Capacity() and leaves bitWidth bytes of
	/// slack after the entry.
	/// </summary>
	private void InsertPage(int index, PageBuffer buffer)
	{
		initialModelCount++;
		modelSize++;
		if (initialModelCount < models.Length)
		{
			if (initialModelCount > index)
			{
				Array.Copy(models, index, models, index + 1, initialModelCount - index);
			}
		}
		else
		{
			byte[][] grown = new byte[initialModelCount + GetResizeSize()][];
			Array.Copy(models, 0, grown, 0, index);
			Array.Copy(models, index, grown, index + 1, initialModelCount - index);
			models = grown;
		}
		int length = buffer.bfzk() - buffer.bfzl();
		byte[] page = new byte[length + bitWidth + initialBinSize];
		models[index] = page;
		page[0] = 1;
		SetModelStart(page, 1, 99 + length + bitWidth);
		ChangeModelShift(page, PageBaseOf(buffer.Capacity()));
		Array.Copy(buffer.bfzi(), buffer.bfzl(), page, 99, length);
	}

	/// <summary>
	/// A PageBuffer record is copied byte for byte, following the same placement rules as
	/// InsertEntry; any other record type goes to the base class.
	/// </summary>
	public override int InsertRecord(int position, ValueBuffer record, int size)
	{
		if (record is PageBuffer)
		{
			PageBuffer buffer = (PageBuffer)record;
			if (initialModelCount < 0)
			{
				InsertPage(0, buffer);
				return 0;
			}
			int slot;
			int pageIndex;
			int start;
			int result;
			if (position < 0)
			{
				if (buffer.Capacity() >= GetModelShift(models[initialModelCount]) + 32)
				{
					InsertPage(initialModelCount + 1, buffer);
					return initialModelCount << 5;
				}
				pageIndex = initialModelCount;
				slot = models[initialModelCount][0];
				result = pageIndex << 5 | slot;
			}
			else
			{
				pageIndex = position >> 5;
				if (pageIndex > initialModelCount)
				{
					InsertPage(initialModelCount + 1, buffer);
					return initialModelCount << 5;
				}
				slot = position & 31;
				if (slot == 0 && buffer.Capacity() < GetModelShift(models[pageIndex]))
				{
					InsertPage(pageIndex, buffer);
					return position;
				}
				result = position;
			}
			int length = buffer.bfzk() - buffer.bfzl();
			// Tells sizeTracker it carries length bytes for one entry, before ReserveSpace asks it
			// for room.
			sizeTracker.bzvn(-length, 1);
			start = ReserveSpace(pageIndex, slot, sizeTracker, -1, -1, -1, -1, -1);
			byte[] page = models[pageIndex];
			int offset = slot * 3 + 3;
			Array.Copy(page, offset, page, offset + 3, (page[0] - slot) * 3);
			page[0]++;
			modelSize++;
			if (slot > 0)
			{
				SetModelStart(page, slot, start);
			}
			SetModelStart(page, slot + 1, start + sizeTracker.Offset());
			Array.Copy(buffer.bfzi(), buffer.bfzl(), page, start, length);
			return result;
		}
		return base.InsertRecord(position, record, size);
	}

	/// <summary>
	/// Copies length entries of source, from sourcePosition (or the first when negative), to
	/// position and returns where the first one landed. Another PagedSortedSet has its bytes and
	/// triples copied page by page, with the same placement choices as InsertEntries; any other
	/// source is inserted one entry at a time through a cursor.
	/// </summary>
	public override int InsertRange(int position, IMatrixSource source, int sourcePosition, int length, int size)
	{
		if (length == 0)
		{
			return position;
		}
		if (length == 1)
		{
			return InsertRecord(position, source.GetLeafView((sourcePosition < 0) ? source.StepFrom(-1, false) : sourcePosition), size);
		}
		if (source is PagedSortedSet)
		{
			PagedSortedSet other = (PagedSortedSet)source;
			int sourcePage;
			int sourceSlot;
			if (sourcePosition < 0)
			{
				sourcePosition = 0;
				sourcePage = 0;
				sourceSlot = 0;
			}
			else
			{
				sourcePage = sourcePosition >> 5;
				sourceSlot = sourcePosition & 31;
			}
			int pageIndex;
			int result;
			if (initialModelCount < 0)
			{
				pageIndex = 0;
				result = 0;
			}
			else
			{
				// Bucket of the first source page, which decides whether the run joins an existing
				// page.
				int key = GetModelShift(other.models[sourcePage]);
				bool append = false;
				int limit = -1;
				if (position < 0)
				{
					if (key > GetModelShift(models[initialModelCount]))
					{
						pageIndex = initialModelCount + 1;
						result = pageIndex << 5;
					}
					else
					{
						append = true;
						pageIndex = initialModelCount;
						result = pageIndex << 5 | models[initialModelCount][0];
					}
				}
				else
				{
					result = position;
					pageIndex = position >> 5;
					if (pageIndex > initialModelCount)
					{
						if (key == GetModelShift(models[initialModelCount]))
						{
							pageIndex = initialModelCount;
							append = true;
							result = initialModelCount << 5 | models[initialModelCount][0];
						}
					}
					else
					{
						int slot = position & 31;
						if (slot == 0)
						{
							// limit becomes the source position of the last entry to copy: the
							// ordinal of sourcePosition plus length - 1, converted back into a
							// position.
							limit = source.LocatePosition(source.OffsetOfPage(sourcePosition) + length - 1);
							int lastKey = PageBaseOf(source.ReadValueAt(limit));
							if (key < GetModelShift(models[pageIndex]))
							{
								if (lastKey == key || lastKey < GetModelShift(models[pageIndex]))
								{
									limit = -1;
								}
								if (pageIndex > 0 && key == GetModelShift(models[pageIndex - 1]))
								{
									append = true;
									pageIndex--;
									result = pageIndex << 5 | models[pageIndex][0];
								}
							}
							else if (lastKey > key && pageIndex < initialModelCount && lastKey == GetModelShift(models[pageIndex + 1]))
							{
								limit = -1;
							}
						}
						else if (slot >= models[pageIndex][0])
						{
							limit = source.LocatePosition(source.OffsetOfPage(sourcePosition) + length - 1);
							int lastKey = GetModelShift(other.models[limit >> 5]);
							if (key == GetModelShift(models[pageIndex]))
							{
								append = true;
								if (lastKey == key || pageIndex == initialModelCount || lastKey < GetModelShift(models[pageIndex + 1]))
								{
									limit = -1;
								}
							}
							else
							{
								pageIndex++;
								result = pageIndex << 5;
								if (pageIndex > initialModelCount || lastKey < GetModelShift(models[pageIndex]))
								{
									limit = -1;
								}
							}
						}
						else
						{
							// The whole run goes into this page and is read as one contiguous
							// block from the single source page.
							byte[] sourceData = other.models[sourcePage];
							int sourceStart = ModelStart(sourceData, sourceSlot);
							int dataLength = ModelStart(sourceData, sourceSlot + length) - sourceStart;
							sizeTracker.bzvn(-dataLength, length);
							int start = ReserveSpace(pageIndex, slot, sizeTracker, -1, -1, -1, -1, -1);
							byte[] page = models[pageIndex];
							int previousCount = page[0];
							SetModelStart(page, slot, start);
							int offset = slot * 3 + 3;
							Array.Copy(page, offset, page, offset + length * 3, (previousCount - slot) * 3);
							// Source triples are copied raw and then rebased by start -
							// sourceStart. The count is briefly set to slot + length so that
							// TransferSize only touches the copied starts.
							Array.Copy(sourceData, sourceSlot * 3 + 3, page, offset, length * 3);
							Array.Copy(sourceData, sourceStart, page, start, dataLength);
							if (start != sourceStart)
							{
								page[0] = (byte)(slot + length);
								TransferSize(page, slot + 1, start - sourceStart);
							}
							page[0] = (byte)(previousCount + length);
							modelSize += length;
							return result;
						}
					}
				}
				if (append)
				{
					byte[] sourceData = other.models[sourcePage];
					int sourceStart = ModelStart(sourceData, sourceSlot);
					// Takes the rest of the first source page, or fewer if length ends sooner.
					int taken = sourceData[0] - sourceSlot;
					if (taken > length)
					{
						taken = length;
					}
					int dataLength = ModelStart(sourceData, sourceSlot + taken) - sourceStart;
					sizeTracker.bzvn(-dataLength, taken);
					int start = ReserveSpace(pageIndex, -1, sizeTracker, -1, -1, -1, -1, -1);
					byte[] page = models[pageIndex];
					int previousCount = page[0];
					// The old end mark becomes the first copied entry's start, at the reserved
					// offset.
					SetModelStart(page, previousCount, start);
					page[0] = (byte)(page[0] + taken);
					Array.Copy(sourceData, sourceSlot * 3 + 3, page, previousCount * 3 + 3, taken * 3);
					Array.Copy(sourceData, sourceStart, page, start, dataLength);
					if (start != sourceStart)
					{
						TransferSize(page, previousCount + 1, start - sourceStart);
					}
					modelSize += taken;
					if (taken == length)
					{
						return result;
					}
					length -= taken;
					sourcePage++;
					sourceSlot = 0;
					pageIndex++;
				}
				if (limit > -1)
				{
					byte[] sourceData = other.models[limit >> 5];
					// from counts the source entries on limit's page up to and including limit;
					// when length is smaller, only the last length of them are taken. Example:
					// limit slot 9, length 4 → from 6, taken 4.
					int from = (limit & 31) + 1;
					int taken;
					if (from > length)
					{
						from -= length;
						taken = length;
					}
					else
					{
						taken = from;
						from = 0;
					}
					int sourceStart = ModelStart(sourceData, from);
					int dataLength = ModelStart(sourceData, from + taken) - sourceStart;
					sizeTracker.bzvn(-dataLength, taken);
					int start = ReserveSpace(pageIndex, 0, sizeTracker, -1, -1, -1, -1, -1);
					byte[] page = models[pageIndex];
					int previousCount = page[0];
					Array.Copy(page, 3, page, 3 + taken * 3, previousCount * 3);
					Array.Copy(sourceData, from * 3 + 3, page, 3, taken * 3);
					Array.Copy(sourceData, sourceStart, page, start, dataLength);
					if (start != sourceStart)
					{
						// A temporary count makes TransferSize rebase only the copied starts,
						// slots 1 to taken.
						page[0] = (byte)taken;
						TransferSize(page, 1, start - sourceStart);
					}
					page[0] = (byte)(previousCount + taken);
					modelSize += taken;
					if (taken == length)
					{
						return result;
					}
					length -= taken;
				}
			}
			// Counts the source pages that hold the remaining entries. Example: 22 left on the
			// first page, length 50, 32 on the next → 2 pages.
			int pagesNeeded = sourcePage + 1;
			int available = other.models[sourcePage][0] - sourceSlot;
			if (available < length)
			{
				do
				{
					available += other.models[pagesNeeded++][0];
				}
				while (available < length);
			}
			pagesNeeded -= sourcePage;
			if (models.Length - initialModelCount - 1 < pagesNeeded)
			{
				byte[][] grown = new byte[initialModelCount + 1 + pagesNeeded + GetResizeSize()][];
				if (pageIndex > 0)
				{
					Array.Copy(models, 0, grown, 0, pageIndex);
				}
				if (pageIndex <= initialModelCount)
				{
					Array.Copy(models, pageIndex, grown, pageIndex + pagesNeeded, initialModelCount + 1 - pageIndex);
				}
				models = grown;
			}
			else if (pageIndex <= initialModelCount)
			{
				Array.Copy(models, pageIndex, models, pageIndex + pagesNeeded, initialModelCount + 1 - pageIndex);
			}
			initialModelCount += pagesNeeded;
			if (sourceSlot > 0)
			{
				byte[] sourceData = other.models[sourcePage];
				int sourceStart = ModelStart(sourceData, sourceSlot);
				available = Math.Min((int)sourceData[0], sourceSlot + length);
				int dataLength = ModelStart(sourceData, available) - sourceStart;
				available -= sourceSlot;
				// A partial first source page becomes a page sized exactly to its data, with the
				// key bytes copied and the starts rebased to 99.
				byte[] page = new byte[99 + dataLength];
				Array.Copy(sourceData, 1, page, 1, 2);
				page[0] = (byte)available;
				Array.Copy(sourceData, 3 + sourceSlot * 3, page, 3, available * 3);
				Array.Copy(sourceData, sourceStart, page, 99, dataLength);
				TransferSize(page, 0, 99 - sourceStart);
				models[pageIndex++] = page;
				modelSize += available;
				if (length == available)
				{
					return result;
				}
				length -= available;
				pagesNeeded--;
				sourcePage++;
			}
			// Middle source pages are copied whole, keeping their array length and slack.
			if (pagesNeeded > 1)
			{
				do
				{
					byte[] sourceData = other.models[sourcePage++];
					byte[] page = new byte[sourceData.Length];
					available = sourceData[0];
					Array.Copy(sourceData, 0, page, 0, ModelStart(sourceData, available));
					models[pageIndex++] = page;
					modelSize += available;
					length -= available;
					pagesNeeded--;
				}
				while (pagesNeeded != 1);
			}
			byte[] lastSource = other.models[sourcePage];
			// The last source page is cut after length entries. The header and the data up to that
			// entry are copied together, and triples past the new count are carried along but not
			// used.
			if (length < lastSource[0])
			{
				int dataLength = ModelStart(lastSource, length) - 99;
				byte[] page = new byte[99 + dataLength];
				Array.Copy(lastSource, 1, page, 1, page.Length - 1);
				page[0] = (byte)length;
				models[pageIndex] = page;
			}
			else
			{
				byte[] page = new byte[lastSource.Length];
				Array.Copy(lastSource, 0, page, 0, ModelStart(lastSource, length));
				models[pageIndex] = page;
			}
			modelSize += length;
			return result;
		}
		// Generic path: one InsertRecord per entry, each placed after the previous one.
		int firstInserted = position;
		int current = position;
		EnsureCapacity(length);
		Cursor cursor = source.GetCursor(sourcePosition, -1, false);
		for (int i = 0; i < length; i++)
		{
			sourcePosition = cursor.ackx();
			current = InsertRecord(current, source.GetLeafView(sourcePosition), size);
			if (firstInserted < 0)
			{
				firstInserted = current;
			}
			GetLeafView(current).Contains(0, 0);
			current = StepFrom(current, false);
		}
		return firstInserted;
	}

	public override int Count
	{
		get
		{
			return modelSize;
		}
	}

	/// <summary>
	/// Binary search over all pages; returns the position when found, else -(insertion position) -
	/// 1.
	/// </summary>
	public override int FindIndex(int value)
	{
		if (initialModelCount < 0)
		{
			return -1;
		}
		return SearchPages(value, 0, initialModelCount);
	}

	/// <summary>
	/// Search that starts from hint. The hinted page and slot are checked first, then the search
	/// narrows to pages and slots that can hold value. Results use the same encoding as FindIndex,
	/// and a negative value returns -1.
	/// </summary>
	public override int LowerBound(int value, int hint)
	{
		if (initialModelCount < 0)
		{
			return -1;
		}
		if (value < 0)
		{
			return -1;
		}
		if (hint < 0)
		{
			return SearchPages(value, 0, initialModelCount);
		}
		int pageIndex = hint >> 5;
		int pageKey;
		int key = PageBaseOf(value);
		if (pageIndex > initialModelCount)
		{
			pageKey = GetModelShift(models[initialModelCount]);
			if (pageKey == key)
			{
				return SearchInPage(value & 31, initialModelCount);
			}
			if (pageKey < key)
			{
				// value is above every page, so the insertion point is slot 0 of the page after
				// the last.
				return -((initialModelCount + 1) << 5) - 1;
			}
			if (initialModelCount == 0)
			{
				return -1;
			}
			// Keys rise by at least 32 per page, so the bucket is at most (pageKey - key) / 32
			// pages before the last.
			return SearchPages(value, Math.Max(0, initialModelCount - (pageKey - key >> 5)), initialModelCount - 1);
		}
		byte[] page = models[pageIndex];
		pageKey = GetModelShift(page);
		if (pageKey == key)
		{
			int slot = hint & 31;
			if (slot < page[0])
			{
				// Compares value's low bits with the hinted slot, then searches only the side that
				// can hold value.
				int stored = PageBuffer.bfzq(page, ModelStart(page, slot));
				int low = value & 31;
				if (stored == low)
				{
					return hint;
				}
				if (stored < low)
				{
					slot++;
					if (slot == page[0])
					{
						// The hinted slot was the last, so the result is the insertion point after
						// the page's last entry.
						return -(pageIndex << 5) - slot - 1;
					}
					return SearchPage(low, pageIndex, slot, page[0] - 1);
				}
				if (slot == 0)
				{
					return -(pageIndex << 5) - 1;
				}
				return SearchPage(low, pageIndex, 0, slot - 1);
			}
			return SearchInPage(value & 31, pageIndex);
		}
		if (pageKey < key)
		{
			if (pageIndex == initialModelCount)
			{
				return -((initialModelCount + 1) << 5) - 1;
			}
			// The bucket is at most (key - pageKey) / 32 pages past the hinted page.
			return SearchPages(value, pageIndex + 1, Math.Min(initialModelCount, pageIndex + (key - pageKey >> 5)));
		}
		if (pageIndex == 0)
		{
			return -1;
		}
		return SearchPages(value, Math.Max(0, pageIndex - (pageKey - key >> 5)), pageIndex - 1);
	}

	/// <summary>
	/// Like LowerBound but limited to positions from to to; a negative bound is open. When value
	/// lies outside, the insertion point at the bound is returned.
	/// </summary>
	public override int BoundedLowerBound(int value, int from, int to)
	{
		if (initialModelCount < 0)
		{
			return -1;
		}
		int firstPage;
		if (from < 0)
		{
			if (to < 0)
			{
				return SearchPages(value, 0, initialModelCount);
			}
			firstPage = 0;
		}
		else if (from > 0)
		{
			firstPage = from >> 5;
			if (firstPage > initialModelCount)
			{
				// Past the last page: -(last << 5) - 33 equals -(((last + 1) << 5)) - 1, i.e. slot
				// 0 of the page after it.
				return -(initialModelCount << 5) - 32 - 1;
			}
			byte[] page = models[firstPage];
			int pageKey = GetModelShift(page);
			if (value < pageKey)
			{
				// Below the starting page's key, so the insertion point is from itself.
				return -from - 1;
			}
			if (value < pageKey + 32)
			{
				if (to > -1 && to >> 5 == firstPage)
				{
					int toSlot = to & 31;
					if (toSlot < page[0])
					{
						return SearchPage(value & 31, firstPage, Math.Min(from & 31, toSlot), toSlot);
					}
				}
				return SearchPage(value & 31, firstPage, Math.Min(from & 31, page[0] - 1), page[0] - 1);
			}
			firstPage++;
			if (firstPage > initialModelCount)
			{
				return -(initialModelCount << 5) - 32 - 1;
			}
		}
		else
		{
			firstPage = 0;
		}
		if (to < 0)
		{
			return SearchPages(value, firstPage, initialModelCount);
		}
		int toPage = to >> 5;
		if (toPage > initialModelCount)
		{
			return SearchPages(value, firstPage, initialModelCount);
		}
		byte[] last = models[toPage];
		int lastKey = GetModelShift(last);
		if (value < lastKey)
		{
			if (toPage == firstPage)
			{
				return -(toPage << 5) - 1;
			}
			return SearchPages(value, firstPage, toPage - 1);
		}
		if (value < lastKey + 32)
		{
			return SearchPage(value & 31, toPage, 0, Math.Min(to & 31, last[0] - 1));
		}
		// value is above to's bucket, so the insertion point is the start of the next page.
		return -((toPage + 1) << 5) - 1;
	}

	/// <summary>
	/// Binary search over pages low to high by key, then within the matching page. Keys are
	/// distinct ascending multiples of 32, so after a miss the far bound moves to at most
	/// (difference / 32) pages away. Example: target key 224, middle key 320 → low becomes at least
	/// middle - 3.
	/// </summary>
	private int SearchPages(int value, int low, int high)
	{
		int key = PageBaseOf(value);
		while (true)
		{
			int middle = low + high >> 1;
			int pageKey = GetModelShift(models[middle]);
			if (key == pageKey)
			{
				return SearchInPage(value & 31, middle);
			}
			if (key < pageKey)
			{
				if (low == middle)
				{
					// Insertion before slot 0 of page middle; for example, page 2 gives -65.
					return -(middle << 5) - 1;
				}
				high = middle - 1;
				low = Math.Max(low, middle - (pageKey - key >> 5));
			}
			else
			{
				if (high == middle)
				{
					return -((middle + 1) << 5) - 1;
				}
				low = middle + 1;
				high = Math.Min(high, middle + (key - pageKey >> 5));
			}
		}
	}

	/// <summary>
	/// Searches one page for the low bits low. A one-entry page is compared directly; a result of
	/// -2 means insertion at slot 1, after the only entry.
	/// </summary>
	private int SearchInPage(int low, int pageIndex)
	{
		byte[] page = models[pageIndex];
		if (page[0] == 1)
		{
			int stored = PageBuffer.bfzq(page, 99);
			if (stored == low)
			{
				return pageIndex << 5;
			}
			if (stored < low)
			{
				return -(pageIndex << 5) - 2;
			}
			return -(pageIndex << 5) - 1;
		}
		return SearchPage(low, pageIndex, 0, page[0] - 1);
	}

	/// <summary>
	/// Turns a slot result into a full position; -(p &lt;&lt; 5) + (-slot - 1) equals -((p &lt;&lt;
	/// 5) + slot) - 1, keeping the same negative encoding.
	/// </summary>
	private int SearchPage(int low, int pageIndex, int from, int to)
	{
		int found = SearchEntries(low, models[pageIndex], from, to);
		if (found >= 0)
		{
			return (pageIndex << 5) + found;
		}
		return -(pageIndex << 5) + found;
	}

	private int SearchEntries(int value, byte[] page)
	{
		if (page[0] == 1)
		{
			int stored = PageBuffer.bfzq(page, 99);
			if (stored == value)
			{
				return 0;
			}
			if (stored < value)
			{
				return -2;
			}
			return -1;
		}
		return SearchEntries(value, page, 0, page[0] - 1);
	}

	/// <summary>
	/// Binary search by low bits between slots low and high. Lows in a page are distinct and
	/// ascending, so the wanted low lies at most |value - stored| slots from middle, which also
	/// tightens the far bound. Example: stored 3 at middle 5, value 6 → high at most 8. A miss
	/// returns -(insertion slot) - 1.
	/// </summary>
	private int SearchEntries(int value, byte[] page, int low, int high)
	{
		while (true)
		{
			int middle = low + high >> 1;
			int stored = PageBuffer.bfzq(page, ModelStart(page, middle));
			if (stored == value)
			{
				return middle;
			}
			if (stored < value)
			{
				if (middle == high)
				{
					return -middle - 2;
				}
				high = Math.Min(middle + value - stored, high);
				low = middle + 1;
			}
			else
			{
				if (low == middle)
				{
					return -middle - 1;
				}
				low = Math.Max(middle + value - stored, low);
				high = middle - 1;
			}
		}
	}

	public override int ReadValueAt(int index)
	{
		byte[] page = GetPage(index);
		// Full value is the bucket key plus the low bits at the entry's start.
		return ((page[1] << 8 | page[2]) << 5) + PageBuffer.bfzq(page, GetPageEntryOffset(index));
	}

	internal static int PageBaseOf(int value)
	{
		// value & -32 clears the low five bits: 75 gives 64.
		return value & -32;
	}

	internal override int GetModelShift(byte[] model)
	{
		// The key is stored divided by 32 in two bytes, which limits it to 65535 * 32.
		return (model[1] << 8 | model[2]) << 5;
	}

	/// <summary>
	/// Drops the low five bits of shift, so any value inside a bucket writes that bucket's key;
	/// ShiftUp and ShiftDown rely on this when they pass carryKey + delta.
	/// </summary>
	private void ChangeModelShift(byte[] model, int shift)
	{
		shift >>= 5;
		model[1] = (byte)(shift >> 8);
		model[2] = (byte)shift;
	}

	internal static int ReadPageValue(byte[] model, int offset)
	{
		return ((model[1] << 8 | model[2]) << 5) + PageBuffer.bfzq(model, offset);
	}

	public override bool IsFrozen
	{
		get
		{
			return isLoadOnActivation;
		}
		set
		{
			isLoadOnActivation = value;
		}
	}

	public override ValueBuffer GetLeafView(int modelIndex)
	{
		// When IsFrozen is set, each call gets its own view and the cache is left alone.
		if (isLoadOnActivation)
		{
			return new PageBuffer((IndexedCollectionBase)this, modelIndex, itemStore, cells);
		}
		// The cached view is reused only while it still points at modelIndex. The position is
		// checked again after Count2, and a new view is made if it changed.
		if (stream != null && stream.bfzj() == modelIndex)
		{
			stream.Count2();
			if (stream.bfzj() == modelIndex)
			{
				return stream;
			}
		}
		stream = new PageBuffer((IndexedCollectionBase)this, modelIndex, itemStore, cells);
		return stream;
	}

	public override BorderInfo FillEntry(int index, BorderInfo value, int count)
	{
		byte[] array = models[index >> 5];
		PageBuffer.bfzg((IndexedCollectionBase)this, array, ModelStart(array, index & 31), value, count);
		return value;
	}

	public override void WriteEntry(int index, BorderInfo value, int count)
	{
		// Edits go through the view from GetLeafView, which may be the shared cached one.
		GetLeafView(index).SetBit(value, count);
	}

	public override int ReadBits(int index)
	{
		byte[] array = models[index >> 5];
		return PageBuffer.bfzr(array, ModelStart(array, index & 31));
	}

	public override void WriteValue(int index, int value)
	{
		GetLeafView(index).Remove(value);
	}

	public override byte ReadByte(int index, int offset)
	{
		byte[] array = models[index >> 5];
		return PageBuffer.bfzi(array, ModelStart(array, index & 31), offset);
	}

	public override void WriteByte(int index, int offset, byte value)
	{
		byte[] array = models[index >> 5];
		PageBuffer.bfzg(array, ModelStart(array, index & 31), offset, value);
	}

	public override int ReadUnsigned(int index)
	{
		byte[] array = models[index >> 5];
		return PageBuffer.bfzh(array, ModelStart(array, index & 31));
	}

	public override void WriteIndex(int index, int value)
	{
		GetLeafView(index).RemoveAt2(value);
	}

	public override ValueBuffer GetViewByValue(object context)
	{
		return new PageBuffer((IndexedCollectionBase)this, itemStore, cells, context);
	}

	public override int FindInRange(int value, int hint)
	{
		return LowerBound(value, hint);
	}

	/// <summary>
	/// Converts an ordinal (0-based count from the first entry) into a position by walking page
	/// counts. Example: counts 3 and 5, offset 4 → page 1, slot 1 → 33. Past the end it returns
	/// -(last &lt;&lt; 5) minus the last page's count.
	/// </summary>
	public override int LocatePosition(int offset)
	{
		if (initialModelCount < 0)
		{
			return -1;
		}
		if (offset == 0)
		{
			return 0;
		}
		int passed = 0;
		for (int i = 0; i <= initialModelCount; i++)
		{
			int entries = models[i][0];
			if (passed + entries > offset)
			{
				return (i << 5) + offset - passed;
			}
			passed += entries;
		}
		return -(initialModelCount << 5) - models[initialModelCount][0];
	}

	/// <summary>
	/// Inverse of LocatePosition: slot plus the entries on all earlier pages. Example: 33 with 3
	/// entries on page 0 → 4.
	/// </summary>
	public override int OffsetOfPage(int position)
	{
		int pageIndex = (position >> 5) - 1;
		position &= 31;
		while (pageIndex > -1)
		{
			position += models[pageIndex][0];
			pageIndex--;
		}
		return position;
	}

	/// <summary>
	/// Next position, or previous when backward. A negative position acts as the outside point:
	/// forward from it gives 0, backward gives the last entry. Stepping back from 0 gives -1, and
	/// stepping forward past the last entry gives -(last position + 1).
	/// </summary>
	public override int StepFrom(int position, bool backward)
	{
		if (initialModelCount < 0)
		{
			return -1;
		}
		if (backward)
		{
			if (position < 0)
			{
				return (initialModelCount << 5) | (models[initialModelCount][0] - 1);
			}
			if (position > 0)
			{
				int pageIndex = position >> 5;
				if (pageIndex > initialModelCount)
				{
					return (initialModelCount << 5) | (models[initialModelCount][0] - 1);
				}
				if ((position & 31) == 0)
				{
					return ((pageIndex - 1) << 5) | (models[pageIndex - 1][0] - 1);
				}
				return position - 1;
			}
			return -1;
		}
		if (position < 0)
		{
			return 0;
		}
		int current = position >> 5;
		if ((position & 31) < models[current][0] - 1)
		{
			return position + 1;
		}
		if (current < initialModelCount)
		{
			return (current + 1) << 5;
		}
		return -((initialModelCount << 5) + models[initialModelCount][0]);
	}

	public override Cursor GetReverseCursor()
	{
		int last = (initialModelCount < 0) ? (-1) : ((initialModelCount << 5) | (models[initialModelCount][0] - 1));
		return new ReverseCursor(this, -1, 0, -1, last);
	}

	/// <summary>
	/// Builds a forward or reverse cursor over from to to, clamping each bound to an existing entry
	/// and passing its value along. A negative bound is open, with value -1.
	/// </summary>
	public override Cursor GetCursor(int from, int to, bool forward)
	{
		int fromValue;
		int toValue;
		if (from < 0)
		{
			from = 0;
			fromValue = -1;
		}
		else if (initialModelCount < 0)
		{
			fromValue = 0;
		}
		else
		{
			int pageIndex = from >> 5;
			if (pageIndex > initialModelCount)
			{
				// A from past the last page moves to one past the last entry, with fromValue one
				// above the last stored value.
				byte[] page = models[initialModelCount];
				from = (initialModelCount << 5) + page[0];
				fromValue = ReadPageValue(page, ModelStart(page, page[0] - 1)) + 1;
			}
			else
			{
				byte[] page = models[pageIndex];
				int slot = from & 31;
				if (slot >= page[0])
				{
					from = (pageIndex << 5) + page[0];
					fromValue = ReadPageValue(page, ModelStart(page, page[0] - 1)) + 1;
				}
				else
				{
					fromValue = ReadPageValue(page, ModelStart(page, slot));
				}
			}
		}
		if (to < 0)
		{
			to = (initialModelCount < 0) ? (-1) : ((initialModelCount << 5) | (models[initialModelCount][0] - 1));
			toValue = -1;
		}
		else if (initialModelCount < 0)
		{
			toValue = 0;
			to = -1;
		}
		else
		{
			int pageIndex = to >> 5;
			if (pageIndex > initialModelCount)
			{
				byte[] page = models[initialModelCount];
				to = (initialModelCount << 5) + (page[0] - 1);
				toValue = ReadPageValue(page, ModelStart(page, page[0] - 1)) + 1;
			}
			else
			{
				byte[] page = models[pageIndex];
				int slot = to & 31;
				// A to slot past the page's count is clamped to that page's last entry and its
				// value.
				if (slot >= page[0])
				{
					to = (pageIndex << 5) + (page[0] - 1);
					toValue = ReadPageValue(page, ModelStart(page, page[0] - 1));
				}
				else
				{
					toValue = ReadPageValue(page, ModelStart(page, slot));
				}
			}
		}
		if (forward)
		{
			return new ForwardCursor(this, fromValue, from, toValue, to);
		}
		return new ReverseCursor(this, fromValue, from, toValue, to);
	}

	public override Cursor CreateCursor(int fromValue, int from, int toValue, int to, bool forward)
	{
		if (forward)
		{
			return new ForwardCursor(this, fromValue, from, toValue, to);
		}
		return new ReverseCursor(this, fromValue, from, toValue, to);
	}

	/// <summary>
	/// Entries held plus 32 for each spare page slot. Example: 10 slots, pages 0 to 2 holding 50
	/// entries → 50 + 7 * 32 = 274.
	/// </summary>
	public override int Capacity
	{
		get
		{
			if (initialModelCount > -1)
			{
				return modelSize + (models.Length - initialModelCount - 1 << 5);
			}
			return models.Length << 5;
		}
	}

	/// <summary>
	/// Makes spare page slots for extra more entries, at 32 per page plus one. Example: extra 70 →
	/// 3 pages, and the array becomes exactly initialModelCount + 4 long when fewer are free.
	/// </summary>
	public override void EnsureCapacity(int extra)
	{
		extra >>= 5;
		extra++;
		if (initialModelCount + extra >= models.Length)
		{
			byte[][] grown = new byte[initialModelCount + 1 + extra][];
			Array.Copy(models, 0, grown, 0, initialModelCount + 1);
			models = grown;
		}
	}

	/// <summary>
	/// Page slots added when the array grows: one per 32 of minListSize plus one, at least 10.
	/// </summary>
	private int GetResizeSize()
	{
		return Math.Max((minListSize >> 5) + 1, 10);
	}

	/// <summary>
	/// Removes length entries starting at position. A negative length removes -length entries
	/// ending at position (the last entry when position is negative), walking back. The range
	/// becomes first and last page and slot for RemoveEntries.
	/// </summary>
	public override void RemoveSpan(int position, int length)
	{
		int pageIndex;
		if (length < 0)
		{
			length = -length;
			if (position < 0)
			{
				pageIndex = initialModelCount;
				position = models[initialModelCount][0];
			}
			else
			{
				pageIndex = position >> 5;
				// position now counts the entries on this page up to and including the given slot.
				position = (position & 31) + 1;
			}
			if (position >= length)
			{
				RemoveEntries(pageIndex, position - length, pageIndex, position - 1);
				return;
			}
			// Example: position 33, length -5 → 2 entries come off page 1 and 3 from the end of
			// page 0, so RemoveEntries(0, 29, 1, 1).
			length -= position;
			position--;
			for (int i = pageIndex - 1; i > -1; i--)
			{
				if (models[i][0] >= length)
				{
					RemoveEntries(i, models[i][0] - length, pageIndex, position);
					return;
				}
				length -= models[i][0];
			}
			RemoveEntries(0, 0, pageIndex, position);
			return;
		}
		int firstPage;
		if (position < 0)
		{
			position = 0;
			firstPage = 0;
		}
		else
		{
			firstPage = position >> 5;
			position &= 31;
		}
		if (models[firstPage][0] - position >= length)
		{
			RemoveEntries(firstPage, position, firstPage, position + length - 1);
			return;
		}
		length -= models[firstPage][0] - position;
		for (int i = firstPage + 1; i <= initialModelCount; i++)
		{
			if (models[i][0] >= length)
			{
				// The end slot is inclusive, hence length - 1.
				RemoveEntries(firstPage, position, i, length - 1);
				return;
			}
			length -= models[i][0];
		}
		RemoveEntries(firstPage, position, initialModelCount, models[initialModelCount][0] - 1);
	}

	/// <summary>
	/// Removes entries from (firstPage, firstSlot) through (endPage, endSlot) inclusive, updates
	/// modelSize and returns the number removed. Whole pages are dropped from the page array; a
	/// partial page keeps its array, with data and starts moved down.
	/// </summary>
	private int RemoveEntries(int firstPage, int firstSlot, int endPage, int endSlot)
	{
		int removed = 0;
		if (firstPage == endPage)
		{
			endSlot++;
			byte[] page = models[firstPage];
			// Every entry on the page goes, so the page slot itself is removed.
			if (firstSlot == 0 && endSlot == page[0])
			{
				removed = page[0];
				if (initialModelCount > endPage)
				{
					Array.Copy(models, endPage + 1, models, firstPage, initialModelCount - endPage);
				}
				initialModelCount--;
			}
			else
			{
				removed = endSlot - firstSlot;
				int start = ModelStart(page, firstSlot);
				int end = ModelStart(page, endSlot);
				Array.Copy(page, end, page, start, ModelStart(page, page[0]) - end);
				// Later starts and the end mark drop by the removed byte count before the triples
				// move down.
				TransferSize(page, endSlot, start - end);
				Array.Copy(page, endSlot * 3 + 3, page, firstSlot * 3 + 3, (page[0] - endSlot) * 3);
				page[0] = (byte)(page[0] - removed);
			}
			modelSize -= removed;
			return removed;
		}
		// The head page keeps the slots below firstSlot; lowering the count turns the rest into
		// unused bytes.
		if (firstSlot > 0)
		{
			byte[] head = models[firstPage];
			removed = head[0] - firstSlot;
			head[0] = (byte)firstSlot;
			firstPage++;
		}
		// The tail page keeps the slots after endSlot; their data and triples move to the front
		// and are rebased to 99. Otherwise the whole tail page is removed.
		if (endSlot < models[endPage][0] - 1)
		{
			endSlot++;
			byte[] tail = models[endPage];
			removed += endSlot;
			int start = ModelStart(tail, endSlot);
			Array.Copy(tail, start, tail, 99, ModelStart(tail, tail[0]) - start);
			Array.Copy(tail, endSlot * 3 + 3, tail, 3, (tail[0] - endSlot) * 3);
			TransferSize(tail, 1, 99 - start);
			tail[0] = (byte)(tail[0] - endSlot);
		}
		else
		{
			endPage++;
		}
		// Pages from the trimmed head to the trimmed tail, exclusive, are counted and dropped.
		if (firstPage < endPage)
		{
			for (int i = firstPage; i < endPage; i++)
			{
				removed += models[i][0];
			}
			Array.Copy(models, endPage, models, firstPage, initialModelCount - endPage + 1);
			initialModelCount -= endPage - firstPage;
		}
		modelSize -= removed;
		return removed;
	}

	/// <summary>
	/// Removes positions from to to inclusive; negative bounds mean the first and the last entry,
	/// and an empty or reversed range removes nothing.
	/// </summary>
	public override int RemoveBetween(int from, int to)
	{
		if (initialModelCount < 0)
		{
			return 0;
		}
		int firstPage;
		if (from < 0)
		{
			firstPage = 0;
			from = 0;
		}
		else
		{
			firstPage = from >> 5;
			from &= 31;
		}
		int endPage;
		if (to < 0)
		{
			endPage = initialModelCount;
			to = models[initialModelCount][0] - 1;
		}
		else
		{
			endPage = to >> 5;
			to &= 31;
		}
		if (firstPage > endPage || (firstPage == endPage && from > to))
		{
			return 0;
		}
		return RemoveEntries(firstPage, from, endPage, to);
	}

	/// <summary>
	/// Counts entries from from to to inclusive, with negative bounds open, by subtracting the cut
	/// parts of the end pages from whole page counts. Example: counts 5 and 4, from 2, to 33 → 3 -
	/// 2 + 4 = 5.
	/// </summary>
	public override int CountRange(int from, int to)
	{
		int total;
		if (from < 0)
		{
			if (to < 0)
			{
				return modelSize;
			}
			total = 0;
			from = 0;
		}
		else
		{
			int slot = from & 31;
			from >>= 5;
			total = models[from][0] - slot;
			from++;
		}
		if (to < 0)
		{
			if (from == 0)
			{
				return modelSize;
			}
			to = initialModelCount + 1;
		}
		else
		{
			int slot = to & 31;
			to >>= 5;
			total -= models[to][0] - slot - 1;
			to++;
		}
		for (; from < to; from++)
		{
			total += models[from][0];
		}
		return total;
	}

	/// <summary>
	/// Passes delta to PageBuffer.bfzg at the start of each entry from slot from to the last,
	/// adjusting the stored value there; ShiftUp and ShiftDown use it after moving entries between
	/// buckets.
	/// </summary>
	private static void AddToEntries(byte[] model, int from, int delta)
	{
		int entryCount = model[0];
		if (from == 0)
		{
			PageBuffer.bfzg(model, 99, delta);
			from = 1;
			if (entryCount == 1)
			{
				return;
			}
		}
		int offset = (from - 1) * 3 + 3;
		for (; from < entryCount; from++)
		{
			PageBuffer.bfzg(model, 99 + (model[offset] << 16 | model[offset + 1] << 8 | model[offset + 2]), delta);
			offset += 3;
		}
	}

	/// <summary>
	/// Adds delta to every value from position onward. Since the bucket is part of the page key,
	/// this re-keys pages and, when delta is not a multiple of 32, splits pages where entries cross
	/// a bucket edge and merges the pieces with neighbours.
	/// </summary>
	public override void AdjustSpan(int position, int delta)
	{
		if (delta == 0)
		{
			return;
		}
		int pageIndex = position >> 5;
		int slot = position & 31;
		if (pageIndex > initialModelCount)
		{
			return;
		}
		// A slot past the page end starts the work at the next page.
		if (slot >= models[pageIndex][0])
		{
			pageIndex++;
			if (pageIndex > initialModelCount)
			{
				return;
			}
			slot = 0;
		}
		if (delta > 0)
		{
			ShiftUp(pageIndex, slot, delta);
			return;
		}
		ShiftDown(pageIndex, slot, delta);
	}

	/// <summary>
	/// Raises values from (pageIndex, slot) by a positive delta. With r = delta &amp; 31 and
	/// threshold = 32 - r, lows below threshold become low + r, and the rest wrap to low -
	/// threshold one bucket higher. Example: delta 37 → r 5, threshold 27; low 10 becomes 15 in
	/// bucket key + 32, low 30 becomes 3 in key + 64. Each wrapped tail is carried on and merged
	/// with the next page's head when both land in one bucket.
	/// </summary>
	private void ShiftUp(int pageIndex, int slot, int delta)
	{
		byte[] page = models[pageIndex];
		int carryStart;
		int entryCount = page[0];
		int carryKey;
		// For a multiple of 32 the lows stay, so pages just get new keys; a page is first split at
		// slot when only part of it moves.
		if ((delta & 31) == 0)
		{
			if (slot > 0)
			{
				int start = ModelStart(page, slot);
				// TruncatePage may install a smaller array, but page still refers to the old
				// bytes, which SplitPage reads.
				TruncatePage(pageIndex, slot, start);
				pageIndex++;
				InsertPageSlot(pageIndex);
				models[pageIndex] = SplitPage(page, slot, entryCount - slot, start, ModelStart(page, entryCount) - start);
				ChangeModelShift(models[pageIndex], GetModelShift(page) + delta);
				pageIndex++;
			}
			while (pageIndex <= initialModelCount)
			{
				page = models[pageIndex];
				ChangeModelShift(page, GetModelShift(page) + delta);
				pageIndex++;
			}
			return;
		}
		int remainder = delta & 31;
		int threshold = 32 - remainder;
		int firstLow = PageBuffer.bfzq(page, ModelStart(page, slot));
		if (slot > 0)
		{
			if (firstLow < threshold)
			{
				int boundary;
				if (slot + 1 == entryCount)
				{
					boundary = entryCount;
				}
				else
				{
					// boundary is the first slot after slot whose low reaches threshold; entries
					// from there on wrap into the next bucket.
					boundary = SearchEntries(threshold, page, slot + 1, entryCount - 1);
					if (boundary < 0)
					{
						boundary = -boundary - 1;
					}
				}
				if (boundary < entryCount)
				{
					AddToEntries(page, boundary, -threshold);
					// firstLow + delta < 32 means the part that does not wrap stays in this
					// bucket, so it is adjusted in place once the tail is cut off.
					if (firstLow + delta < 32)
					{
						// The pending carry is slots boundary up to entryCount of page, starting
						// at carryStart. entryCount keeps the old count because TruncatePage can
						// lower page[0] on this same array.
						carryKey = GetModelShift(page) + 32;
						carryStart = ModelStart(page, boundary);
						TruncatePage(pageIndex, boundary, carryStart);
						AddToEntries(models[pageIndex], slot, delta);
					}
					else
					{
						// The part that does not wrap changes bucket, so it becomes its own page
						// keyed carryKey + delta, which ChangeModelShift rounds to key + delta -
						// r.
						carryKey = GetModelShift(page);
						carryStart = ModelStart(page, slot);
						TruncatePage(pageIndex, slot, carryStart);
						pageIndex++;
						int length = ModelStart(page, boundary) - carryStart;
						InsertPageSlot(pageIndex);
						byte[] split = SplitPage(page, slot, boundary - slot, carryStart, length);
						models[pageIndex] = split;
						ChangeModelShift(split, carryKey + delta);
						AddToEntries(split, 0, remainder);
						carryStart += length;
						carryKey += 32;
					}
				}
				else
				{
					// Nothing wraps, so there is no carry (carryKey and carryStart are -1, and
					// slot ends at entryCount).
					carryKey = -1;
					if (firstLow + delta < 32)
					{
						AddToEntries(models[pageIndex], slot, delta);
						carryStart = -1;
					}
					else
					{
						carryStart = ModelStart(page, slot);
						TruncatePage(pageIndex, slot, carryStart);
						pageIndex++;
						InsertPageSlot(pageIndex);
						byte[] split = SplitPage(page, slot, entryCount - slot, carryStart, ModelStart(page, entryCount) - carryStart);
						models[pageIndex] = split;
						ChangeModelShift(split, GetModelShift(page) + delta);
						AddToEntries(split, 0, remainder);
					}
				}
				slot = boundary;
			}
			else
			{
				// Every moving entry wraps, so all of them are carried to the next bucket.
				carryKey = GetModelShift(page) + 32;
				carryStart = ModelStart(page, slot);
				AddToEntries(page, slot, -threshold);
				TruncatePage(pageIndex, slot, carryStart);
			}
			pageIndex++;
		}
		else
		{
			int boundary = SearchEntries(threshold, page);
			if (boundary < 0)
			{
				boundary = -boundary - 1;
			}
			// The whole page wraps. It leaves the page array for now and is carried as one block
			// starting at 99.
			if (boundary == 0)
			{
				if (initialModelCount > pageIndex)
				{
					Array.Copy(models, pageIndex + 1, models, pageIndex, initialModelCount - pageIndex);
				}
				initialModelCount--;
				carryStart = 99;
				carryKey = GetModelShift(page) + 32;
				AddToEntries(page, boundary, -threshold);
			}
			else
			{
				if (boundary < entryCount)
				{
					AddToEntries(page, boundary, -threshold);
					carryKey = GetModelShift(page);
					carryStart = ModelStart(page, boundary);
					TruncatePage(pageIndex, boundary, carryStart);
					if (firstLow + delta < 32)
					{
						AddToEntries(models[pageIndex], 0, delta);
					}
					else
					{
						// The head changes bucket; its key is rewritten in place to carryKey +
						// delta, rounded down by ChangeModelShift.
						byte[] head = models[pageIndex];
						ChangeModelShift(head, carryKey + delta);
						AddToEntries(head, 0, remainder);
					}
					carryKey += 32;
				}
				else
				{
					carryKey = -1;
					carryStart = -1;
					if (firstLow + delta < 32)
					{
						AddToEntries(page, 0, delta);
					}
					else
					{
						ChangeModelShift(page, GetModelShift(page) + delta);
						AddToEntries(page, 0, remainder);
					}
				}
				pageIndex++;
				slot = boundary;
			}
		}
		// Each later page is split by threshold. The carry from before is placed in front of, or
		// merged with, its head, and its own wrapped tail becomes the next carry.
		while (pageIndex <= initialModelCount)
		{
			byte[] next = models[pageIndex];
			int nextKey = GetModelShift(next);
			int boundary = SearchEntries(threshold, next);
			if (boundary < 0)
			{
				boundary = -boundary - 1;
			}
			// next wraps entirely. Any pending carry takes next's array slot, and next becomes the
			// carry.
			if (boundary == 0)
			{
				AddToEntries(next, 0, -threshold);
				if (slot < entryCount)
				{
					if (slot > 0)
					{
						page = SplitPage(page, slot, entryCount - slot, carryStart, ModelStart(page, entryCount) - carryStart);
					}
					models[pageIndex] = page;
					ChangeModelShift(page, carryKey + delta);
					pageIndex++;
				}
				else
				{
					// No carry and next is the last page, so it simply moves up one bucket plus
					// delta.
					if (pageIndex == initialModelCount)
					{
						ChangeModelShift(next, nextKey + 32 + delta);
						return;
					}
					Array.Copy(models, pageIndex + 1, models, pageIndex, initialModelCount - pageIndex);
					initialModelCount--;
				}
				slot = 0;
				entryCount = next[0];
				page = next;
				carryStart = 99;
				carryKey = nextKey + 32;
				continue;
			}
			if (slot < entryCount)
			{
				// The carry's source bucket equals next's key, so the carry and next's head land
				// in the same bucket and are merged into one page.
				if (carryKey == nextKey)
				{
					int boundaryStart = ModelStart(next, boundary);
					byte[] merged = MergePages(page, slot, entryCount, carryStart, -1, next, boundary, boundaryStart);
					models[pageIndex] = merged;
					ChangeModelShift(merged, nextKey + delta);
					// Only next's head entries, which follow the carried ones in the merged page,
					// get + r; the carried ones already had - threshold.
					AddToEntries(merged, entryCount - slot, remainder);
					entryCount = next[0];
					if (boundary < entryCount)
					{
						AddToEntries(next, boundary, -threshold);
						page = next;
						carryStart = boundaryStart;
						carryKey = nextKey + 32;
					}
					else if (pageIndex == initialModelCount)
					{
						return;
					}
					pageIndex++;
					slot = boundary;
					continue;
				}
				// The buckets differ, so the carry gets its own page slot in front of next.
				InsertPageSlot(pageIndex);
				if (slot > 0)
				{
					page = SplitPage(page, slot, entryCount - slot, carryStart, ModelStart(page, entryCount) - carryStart);
				}
				models[pageIndex] = page;
				ChangeModelShift(page, carryKey + delta);
				pageIndex++;
			}
			slot = boundary;
			entryCount = next[0];
			if (boundary < entryCount)
			{
				AddToEntries(next, boundary, -threshold);
				carryStart = ModelStart(next, boundary);
				TruncatePage(pageIndex, boundary, carryStart);
				page = models[pageIndex];
				carryKey = nextKey + 32;
			}
			else
			{
				page = next;
			}
			// For delta under 32 the head keeps its key; only larger deltas move it to a higher
			// bucket.
			if (delta > 32)
			{
				ChangeModelShift(page, nextKey + delta);
			}
			AddToEntries(page, 0, remainder);
			page = next;
			pageIndex++;
		}
		// A carry left after the last page becomes the new last page.
		if (slot < entryCount)
		{
			InsertPageSlot(pageIndex);
			if (slot > 0)
			{
				page = SplitPage(page, slot, entryCount - slot, carryStart, ModelStart(page, entryCount) - carryStart);
			}
			models[initialModelCount] = page;
			ChangeModelShift(page, carryKey + delta);
		}
	}

	/// <summary>
	/// Lowers values from (pageIndex, slot) by a negative delta, mirroring ShiftUp. With threshold
	/// = -delta &amp; 31 and r = 32 - threshold, lows of at least threshold become low - threshold,
	/// and the rest drop one more bucket as low + r. Example: delta -37 → threshold 5, r 27; low 10
	/// becomes 5 in bucket key - 32, low 2 becomes 29 in key - 64.
	/// </summary>
	private void ShiftDown(int pageIndex, int slot, int delta)
	{
		byte[] page = models[pageIndex];
		int entryCount = page[0];
		int carryKey;
		// For a multiple of 32 pages are only re-keyed, and a page that lands on the previous
		// page's key is merged into it.
		if ((delta & 31) == 0)
		{
			if (pageIndex > 0)
			{
				byte[] previous = models[pageIndex - 1];
				int previousKey = GetModelShift(previous);
				int currentKey = GetModelShift(page);
				if (currentKey + delta == previousKey)
				{
					models[pageIndex - 1] = MergePages(previous, 0, previous[0], 99, previousKey, page, entryCount, ModelStart(page, entryCount));
					if (pageIndex == initialModelCount)
					{
						initialModelCount--;
						return;
					}
					Array.Copy(models, pageIndex + 1, models, pageIndex, initialModelCount - pageIndex);
					initialModelCount--;
				}
				else
				{
					ChangeModelShift(page, currentKey + delta);
					pageIndex++;
				}
			}
			else
			{
				ChangeModelShift(page, GetModelShift(page) + delta);
				pageIndex++;
			}
			while (pageIndex <= initialModelCount)
			{
				page = models[pageIndex];
				ChangeModelShift(page, GetModelShift(page) + delta);
				pageIndex++;
			}
			return;
		}
		int threshold = -delta & 31;
		int remainder = 32 - threshold;
		int carryStart = 99;
		if (slot > 0)
		{
			if (initialModelCount > pageIndex)
			{
				Array.Copy(models, pageIndex + 1, models, pageIndex, initialModelCount - pageIndex);
			}
			initialModelCount--;
			AddToEntries(page, slot, delta);
			slot = 0;
			carryKey = GetModelShift(page) + 32;
		}
		else if (pageIndex > 0)
		{
			carryKey = GetModelShift(page);
			int firstLow = PageBuffer.bfzq(page, 99);
			// The first entry's new value falls in the previous page's bucket, so the pages are
			// combined.
			if (PageBaseOf(carryKey + firstLow + delta) == GetModelShift(models[pageIndex - 1]))
			{
				if (firstLow < threshold)
				{
					pageIndex--;
					page = models[pageIndex];
					entryCount = page[0];
					Array.Copy(models, pageIndex + 1, models, pageIndex, initialModelCount - pageIndex);
					initialModelCount--;
				}
				else
				{
					byte[] previousPage = models[pageIndex - 1];
					int previousCount = previousPage[0];
					page = MergePages(previousPage, 0, previousCount, 99, carryKey + firstLow + delta, page, entryCount, ModelStart(page, entryCount));
					AddToEntries(page, previousCount, -threshold);
					if (pageIndex == initialModelCount)
					{
						initialModelCount--;
						models[initialModelCount] = page;
						return;
					}
					Array.Copy(models, pageIndex + 1, models, pageIndex - 1, initialModelCount - pageIndex);
					initialModelCount -= 2;
					pageIndex--;
					entryCount = page[0];
					carryKey += 32;
				}
			}
			else
			{
				entryCount = 0;
			}
		}
		else
		{
			entryCount = 0;
			carryKey = -1;
		}
		// Same carry pass as in ShiftUp: each page splits at threshold, its lower part (+ r) joins
		// the carry from the page before when they share a bucket, and its upper part (-
		// threshold) becomes the next carry.
		while (pageIndex <= initialModelCount)
		{
			byte[] next = models[pageIndex];
			int nextKey = GetModelShift(next);
			int boundary = SearchEntries(threshold, next);
			if (boundary < 0)
			{
				boundary = -boundary - 1;
			}
			if (boundary == 0)
			{
				AddToEntries(next, 0, -threshold);
				if (delta < -32)
				{
					ChangeModelShift(next, nextKey + 32 + delta);
				}
				if (slot < entryCount)
				{
					if (slot > 0)
					{
						page = SplitPage(page, slot, entryCount - slot, carryStart, ModelStart(page, entryCount) - carryStart);
						ChangeModelShift(page, carryKey + delta);
					}
					models[pageIndex] = page;
					pageIndex++;
				}
				else
				{
					if (pageIndex == initialModelCount)
					{
						return;
					}
					Array.Copy(models, pageIndex + 1, models, pageIndex, initialModelCount - pageIndex);
					initialModelCount--;
				}
				slot = 0;
				entryCount = next[0];
				page = next;
				carryStart = 99;
				carryKey = nextKey + 32;
				continue;
			}
			if (slot < entryCount)
			{
				if (carryKey == nextKey)
				{
					int boundaryStart = ModelStart(next, boundary);
					page = MergePages(page, slot, entryCount, carryStart, carryKey + delta, next, boundary, boundaryStart);
					models[pageIndex] = page;
					AddToEntries(page, entryCount - slot, remainder);
					entryCount = next[0];
					if (boundary < entryCount)
					{
						AddToEntries(next, boundary, -threshold);
						page = next;
						carryStart = boundaryStart;
						carryKey = nextKey + 32;
					}
					else if (pageIndex == initialModelCount)
					{
						return;
					}
					pageIndex++;
					slot = boundary;
					continue;
				}
				InsertPageSlot(pageIndex);
				if (slot > 0)
				{
					page = SplitPage(page, slot, entryCount - slot, carryStart, ModelStart(page, entryCount) - carryStart);
					ChangeModelShift(page, carryKey + delta);
				}
				models[pageIndex] = page;
				pageIndex++;
			}
			slot = boundary;
			entryCount = next[0];
			ChangeModelShift(next, nextKey + delta);
			if (boundary < entryCount)
			{
				carryStart = ModelStart(next, boundary);
				TruncatePage(pageIndex, boundary, carryStart);
				AddToEntries(models[pageIndex], 0, remainder);
				AddToEntries(next, boundary, -threshold);
				carryKey = nextKey + 32;
			}
			else
			{
				AddToEntries(next, 0, remainder);
			}
			page = next;
			pageIndex++;
		}
		if (slot < entryCount)
		{
			InsertPageSlot(pageIndex);
			if (slot > 0)
			{
				page = SplitPage(page, slot, entryCount - slot, carryStart, ModelStart(page, entryCount) - carryStart);
				ChangeModelShift(page, carryKey + delta);
			}
			models[initialModelCount] = page;
		}
	}

	/// <summary>
	/// Opens an empty page slot at index by moving later pages up, growing the array by
	/// GetResizeSize when full; the caller fills models[index].
	/// </summary>
	private void InsertPageSlot(int index)
	{
		initialModelCount++;
		if (initialModelCount == models.Length)
		{
			byte[][] grown = new byte[initialModelCount + GetResizeSize()][];
			Array.Copy(models, 0, grown, 0, index);
			if (initialModelCount > index)
			{
				Array.Copy(models, index, grown, index + 1, initialModelCount - index);
			}
			models = grown;
			return;
		}
		if (initialModelCount > index)
		{
			Array.Copy(models, index, models, index + 1, initialModelCount - index);
		}
	}

	/// <summary>
	/// Returns a page holding model's entries skip to keep-1, with data from dataStart, followed by
	/// other's first otherCount entries (data 99 to otherEnd). model is extended in place when skip
	/// is 0 and it has room; otherwise a new exact-size array is built. key is written only onto a
	/// new array and only when at least 32, so a fresh array otherwise keeps key bytes 0.
	/// </summary>
	private byte[] MergePages(byte[] model, int skip, int keep, int dataStart, int key, byte[] other, int otherCount, int otherEnd)
	{
		int used = ModelStart(model, keep);
		if (skip > 0 || model.Length < used + otherEnd - 99)
		{
			used -= dataStart;
			byte[] merged = new byte[used + otherEnd];
			keep -= skip;
			Array.Copy(model, 3 + skip * 3, merged, 3, keep * 3);
			Array.Copy(model, dataStart, merged, 99, used);
			merged[0] = (byte)keep;
			if (skip > 0)
			{
				TransferSize(merged, 1, 99 - dataStart);
			}
			model = merged;
			if (key >= 32)
			{
				ChangeModelShift(merged, key);
			}
		}
		else
		{
			used -= dataStart;
		}
		// other's triples go after model's and are then shifted by used, because other's starts
		// were relative to its own data at 99.
		Array.Copy(other, 3, model, 3 + keep * 3, otherCount * 3);
		Array.Copy(other, 99, model, 99 + used, otherEnd - 99);
		model[0] = (byte)(keep + otherCount);
		TransferSize(model, keep + 1, used);
		return model;
	}

	/// <summary>
	/// New page sized exactly for count entries from slot from, with data copied to 99 and starts
	/// rebased by 99 - start; the key bytes stay 0 for the caller to set.
	/// </summary>
	private byte[] SplitPage(byte[] model, int from, int count, int start, int length)
	{
		byte[] array = new byte[99 + length];
		array[0] = (byte)count;
		Array.Copy(model, 3 + from * 3, array, 3, count * 3);
		Array.Copy(model, start, array, 99, length);
		TransferSize(array, 1, 99 - start);
		return array;
	}

	/// <summary>
	/// Cuts page pageIndex to its first entryCount entries, whose data ends at end. When under half
	/// the array is in use, a smaller copy with GrowthSize headroom replaces it; example: 400
	/// bytes, end 150 → 300 &lt; 400, new length 150 + GrowthSize. The cut-off bytes stay readable
	/// in the old array, where only the count byte may change.
	/// </summary>
	private void TruncatePage(int pageIndex, int entryCount, int end)
	{
		byte[] model = models[pageIndex];
		if (end << 1 < model.Length)
		{
			byte[] array = new byte[end + GrowthSize(entryCount, end - 99)];
			Array.Copy(model, 0, array, 0, end);
			array[0] = (byte)entryCount;
			models[pageIndex] = array;
			return;
		}
		model[0] = (byte)entryCount;
	}

	/// <summary>
	/// Empties the set. With modelCount &gt; 0, a new page array is made for that many entries at
	/// 32 per page, at least 10 slots.
	/// </summary>
	public override void Reset(int modelCount)
	{
		if (modelCount > 0)
		{
			models = new byte[Math.Max((modelCount >> 5) + 1, 10)][];
		}
		initialModelCount = -1;
		modelSize = 0;
	}

	/// <summary>
	/// Shrinks the page array to leave completionPercentage spare slots, but only when the spare
	/// slots exceed both obtainingCount and completionPercentage; it returns whether it shrank.
	/// obtainingCount below -1 is a percentage of the array length, and -1 or a negative
	/// completionPercentage means GetResizeSize. Example: length 100, 20 pages used, TryGrow(-11,
	/// 5) → 80 &gt; 10 and 80 &gt; 5, new length 25.
	/// </summary>
	public override bool TryGrow(int obtainingCount, int completionPercentage)
	{
		if (obtainingCount < -1)
		{
			obtainingCount = (int)(models.Length / 100f * (float)(-obtainingCount - 1));
		}
		else if (obtainingCount == -1)
		{
			obtainingCount = GetResizeSize();
		}
		if (models.Length - initialModelCount - 1 <= obtainingCount)
		{
			return false;
		}
		if (completionPercentage < 0)
		{
			completionPercentage = GetResizeSize();
		}
		if (models.Length - initialModelCount - 1 <= completionPercentage)
		{
			return false;
		}
		byte[][] array = new byte[initialModelCount + 1 + completionPercentage][];
		Array.Copy(models, 0, array, 0, initialModelCount + 1);
		models = array;
		return true;
	}

	/// <summary>
	/// Removes extra slack page by page, then calls TryGrow(threshold, extra). In each page, the
	/// first entry whose slack is over maxSlack (or whose used bytes are under ratio times its
	/// region) keeps its place with only padding after it. Every later entry moves down with
	/// padding bytes of slack, and the page is reallocated to exactly the packed length.
	/// </summary>
	public override void Compact(int threshold, int extra, int maxSlack, int padding)
	{
		bool relative = false;
		float ratio = 0f;
		// maxSlack > 0 goes through bfzs, -1 means bitWidth, and values below -1 are a percentage:
		// -21 gives ratio 0.8, so entries using under 80% of their region start packing.
		if (maxSlack > 0)
		{
			maxSlack = PageBuffer.bfzs(maxSlack);
		}
		else if (maxSlack == -1)
		{
			maxSlack = bitWidth;
		}
		else if (maxSlack < -1)
		{
			relative = true;
			ratio = 1f + (maxSlack + 1) / 100f;
		}
		if (padding < 0)
		{
			padding = bitWidth;
		}
		else
		{
			padding = PageBuffer.bfzs(padding);
		}
		// In absolute mode padding is capped at maxSlack, so packed entries do not exceed the
		// limit right away.
		if (!relative && maxSlack < padding)
		{
			padding = maxSlack;
		}
		for (int pageIndex = 0; pageIndex <= initialModelCount; pageIndex++)
		{
			byte[] page = models[pageIndex];
			int entryCount = page[0];
			bool moving = false;
			int end = 99;
			int target = 0;
			for (int slot = 0; slot < entryCount; slot++)
			{
				int start = end;
				end = ModelStart(page, slot + 1);
				int used = PageBuffer.bfzj(page, start, end) - start;
				if (moving)
				{
					Array.Copy(page, start, page, target, used);
					SetModelStart(page, slot, target);
					target += used + padding;
				}
				else if (relative)
				{
					if (used < (int)((end - start) * ratio))
					{
						target = start + used + padding;
						moving = true;
					}
				}
				else if (end - start - used > maxSlack)
				{
					target = start + used + padding;
					moving = true;
				}
			}
			if (moving)
			{
				SetModelStart(page, entryCount, target);
				byte[] compacted = new byte[target];
				Array.Copy(page, 0, compacted, 0, target);
				models[pageIndex] = compacted;
			}
		}
		TryGrow(threshold, extra);
	}

	/// <summary>
	/// Three ChangeFlags values get a GlyphRangeSet; every other value gets a FallbackMapping.
	/// </summary>
	public override FormulaEngine CreateMapping(Worksheet2 w, RowCollection2 visitor, ChangeFlags format)
	{
		if (format == ChangeFlags.PreviewHtml || format == ChangeFlags.PrintUrl || format == ChangeFlags.PrintHtml)
		{
			return new GlyphRangeSet(w, visitor, format);
		}
		return new FallbackMapping(w, visitor);
	}

	/// <summary>
	/// Checks page invariants, prints a message per failure and returns false if any fails: at most
	/// 32 entries per page, strictly rising keys, strictly rising values across the set, each entry
	/// accepted by PageBuffer.bfzl, and reserved data within the array. checkEntries is overwritten
	/// with true, so the entry check always runs.
	/// </summary>
	internal bool Validate(bool checkEntries)
	{
		checkEntries = true;
		bool valid = true;
		int previousKey = -1;
		int previousValue = -1;
		for (int pageIndex = 0; pageIndex <= initialModelCount; pageIndex++)
		{
			byte[] page = models[pageIndex];
			int entryCount = page[0];
			if (entryCount > 32)
			{
				Console.WriteLine(StringPool.Lookup(-187726744) + pageIndex.ToString() + StringPool.Lookup(-187726721) + entryCount.ToString() + StringPool.Lookup(-187726769));
				valid = false;
			}
			int key = GetModelShift(page);
			if (key <= previousKey)
			{
				Console.WriteLine(StringPool.Lookup(-187726744) + pageIndex.ToString() + StringPool.Lookup(-187726811) + key.ToString() + StringPool.Lookup(-187726788) + previousKey.ToString() + StringPool.Lookup(-187749573));
				valid = false;
			}
			int offset = 99;
			for (int slot = 0; slot < entryCount; slot++)
			{
				int value = key + PageBuffer.bfzq(page, offset);
				if (value <= previousValue)
				{
					Console.WriteLine(StringPool.Lookup(-187726744) + pageIndex.ToString() + StringPool.Lookup(-187726618) + value.ToString() + StringPool.Lookup(-187726788) + previousValue.ToString() + StringPool.Lookup(-187749573));
					valid = false;
				}
				previousValue = value;
				int next = ModelStart(page, slot + 1);
				if (checkEntries && !PageBuffer.bfzl(page, offset, next))
				{
					valid = false;
				}
				offset = next;
			}
			if (offset > page.Length)
			{
				Console.WriteLine(StringPool.Lookup(-187726744) + pageIndex.ToString() + StringPool.Lookup(-187726595) + offset.ToString() + StringPool.Lookup(-187726639) + page.Length.ToString() + StringPool.Lookup(-187749573));
				valid = false;
			}
			previousKey = key;
		}
		return valid;
	}

	/// <summary>
	/// Prints a page's key, its count and each entry's low bits.
	/// </summary>
	internal void Dump(byte[] model)
	{
		int entryCount = model[0];
		Console.Write(StringPool.Lookup(-187726673) + GetModelShift(model).ToString() + StringPool.Lookup(-187726657) + entryCount.ToString() + StringPool.Lookup(-187727240));
		for (int slot = 0; slot < entryCount; slot++)
		{
			int value = PageBuffer.bfzq(model, ModelStart(model, slot));
			Console.Write(value.ToString() + StringPool.Lookup(-187725979));
		}
		Console.WriteLine();
	}

	/// <summary>
	/// Writes the entry total, the last page index, then each occupied page as its length followed
	/// by its raw bytes. BitConverter is used, so the byte order is the machine's; ReadFrom reads
	/// the same layout.
	/// </summary>
	internal void WriteTo(Stream output)
	{
		byte[] buffer = BitConverter.GetBytes(modelSize);
		output.Write(buffer, 0, buffer.Length);
		buffer = BitConverter.GetBytes(initialModelCount);
		output.Write(buffer, 0, buffer.Length);
		for (int i = 0; i <= initialModelCount; i++)
		{
			buffer = BitConverter.GetBytes(models[i].Length);
			output.Write(buffer, 0, buffer.Length);
			output.Write(models[i], 0, models[i].Length);
		}
	}

	/// <summary>
	/// Restores pages written by WriteTo from data at offset and returns the offset just past them.
	/// The page array is sized exactly to the pages read with no spare slots, and configuration
	/// fields are not part of the format.
	/// </summary>
	internal int ReadFrom(byte[] data, int offset)
	{
		modelSize = BitConverter.ToInt32(data, offset);
		offset += 4;
		initialModelCount = BitConverter.ToInt32(data, offset);
		offset += 4;
		models = new byte[initialModelCount + 1][];
		for (int i = 0; i <= initialModelCount; i++)
		{
			byte[] page = new byte[BitConverter.ToInt32(data, offset)];
			offset += 4;
			models[i] = page;
			Array.Copy(data, offset, page, 0, page.Length);
			offset += page.Length;
		}
		return offset;
	}

	private sealed class ForwardCursor : Cursor2
	{
		private int pageIndex;

		private int slot;

		private int endPage;

		private int endSlot;

		/// <summary>
		/// Starts at from's page and slot, or at page 0 when from is negative, then calls acky().
		/// </summary>
		internal ForwardCursor(PagedSortedSet owner, int fromValue, int from, int toValue, int to)
			: base(owner, fromValue, from, toValue, to)
		{
			if (from > -1)
			{
				pageIndex = from >> 5;
				slot = from & 31;
			}
			else
			{
				pageIndex = 0;
			}
			acky();
		}
	}

	private sealed class ReverseCursor : Cursor2
	{
		private int pageIndex;

		private int slot;

		private int endPage;

		private int endSlot;

		/// <summary>
		/// Starts at to's page and slot, or at page -1 when to is negative, then calls acky().
		/// </summary>
		internal ReverseCursor(PagedSortedSet owner, int fromValue, int from, int toValue, int to)
			: base(owner, fromValue, from, toValue, to)
		{
			if (to > -1)
			{
				pageIndex = to >> 5;
				slot = to & 31;
			}
			else
			{
				pageIndex = -1;
			}
			acky();
		}
	}
}
