using System;

/// <summary>
/// Serializes object data section chunks and handles.
/// </summary>
internal class PolylineWriter : CadObjectWriter, IFlushable
{
	private AcDbObjectList header;

	private IndexedEntityList entries;

	private DwgObjectList encoder;

	/// <summary>
	/// Initializes a new instance of the <see cref="PolylineWriter" /> class.
	/// </summary>
	/// <param name="data">The data passed to the base writer.</param>
	/// <param name="buffer">The bit buffer to write into.</param>
	/// <param name="header">The object headers to write.</param>
	/// <param name="processedObjects">The list that receives the written entries.</param>
	/// <param name="handleStream">The object list used for type lookup.</param>
	public PolylineWriter(DimensionData data, BitWriter5 buffer, AcDbObjectList header, IndexedEntityList processedObjects, DwgObjectList handleStream)
		: base(data)
	{
		ReplaceBuffer(buffer);
		SetHeader(header);
		SetEntries(processedObjects);
		// A null handle stream is replaced by an empty list, so type lookups never hit a null
		// encoder.
		SetEncoder(handleStream ?? new DwgObjectList());
	}

	protected AcDbObjectList GetHeader()
	{
		return header;
	}

	protected void SetHeader(AcDbObjectList value)
	{
		header = value;
	}

	protected IndexedEntityList GetEntries()
	{
		return entries;
	}

	protected void SetEntries(IndexedEntityList value)
	{
		entries = value;
	}

	protected DwgObjectList GetEncoder()
	{
		return encoder;
	}

	protected void SetEncoder(DwgObjectList value)
	{
		encoder = value;
	}

	/// <summary>
	/// Writes data.
	/// </summary>
	public override void Close()
	{
		// The handle is assigned on every loop pass; after the loop it holds the last written
		// entry.
		ObjectEntry handle = default(ObjectEntry);
		PrepareEntries();
		foreach (ObjectEntry objHandle in GetHeader())
		{
			handle = objHandle;
			WriteEntry(handle);
		}
		// Relativizing runs only after all entries are added, since each delta depends on its
		// sorted neighbour.
		SortAndRelativize();
	}

	public virtual void PrepareEntries()
	{
	}

	/// <summary>
	/// Writes the data of one entity into the buffer.
	/// </summary>
	/// <param name="objHandle">The current object entry.</param>
	public void WriteEntry(ObjectEntry objHandle)
	{
		// Types 0x50 and 0x52 keep their code; every other type is remapped through the encoder.
		objHandle.SetType(
			objHandle.Type() == 0x50 || objHandle.Type() == 0x52 ? objHandle.Type() : GetEncoder().GetHandleForType(objHandle.Type()));

		// The name check binds only to 0x1F3, because && binds tighter than ||; type 0x1F2 takes
		// the lookup even without a name.
		if (!string.IsNullOrEmpty(objHandle.Name()) && objHandle.Type() == 0x1F3 || objHandle.Type() == 0x1F2)
		{
			int index = GetEncoder().FindIndex(q => q.GetSecondLabel() == objHandle.Name());
			if (index != -1)
			{
				// A match at index 2 gives type 0x1F6, which is 0x1F4 plus the index.
				objHandle.SetType(index + 0x1F4);
			}
		}

		// Main flow data writing
		long last_offset = GetBuffer().GetPosition() + 1;
		int ms_size = ComputeSize(objHandle);
		long xdata_size = MeasureOffset(objHandle);
		WriteVarLength(ms_size);
		// The size prefix ends here, so bitsize counts only what WriteOffset emits after it.
		long end_of_ms_tag = GetBuffer().GetPosition();
		WriteOffset(xdata_size);
		long bitsize = GetBuffer().GetPosition() - end_of_ms_tag;

		HandleEntry hand = CreateHandleEntry(objHandle);
		WriteTiming(objHandle, bitsize);
		WriteType(objHandle.Type());
		WriteHandleEntry(hand);

		// Write object CRC
		GetBuffer().AppendBits(objHandle.Stream());
		GetBuffer().PadToByte(true);
		// The checksum covers everything from last_offset, which includes the size prefix, the
		// type, the handle and the stream.
		WriteChecksum(last_offset);

		// Add object info
		LongFieldGroup info = new LongFieldGroup();
		info.SetThirdValue(objHandle.Size());
		// last_offset is a bit position, so dividing by 8 stores the byte offset.
		info.SetFourthValue(last_offset / 8L);
		GetEntries().AddEntry(info, false);
	}

	protected virtual void WriteType(int type)
	{
		WriteSmallInt((short)type);
	}

	protected virtual void WriteFlags(int size)
	{
		WriteInt64(size);
	}

	protected virtual void WriteVarLength(long size)
	{
		// Sizes of 0x8000 and above set bit 15 to mark the long form, so the short form holds only
		// 15 bits.
		if (size >= 0x8000L)
		{
			// 4 bytes encoding, high bit of the second byte set.
			WriteByte((byte)(size));		// Integer: lowest 8 bit
			WriteByte((byte)(size >> 8 & 0x7F | 0x80));	// Integer: next 7 bit with the high bit set
			// The shift is 15, not 16, because only seven bits went into the second byte.
			WriteByte((byte)(size >> 15));			// Integer: mid 8 bit
			WriteByte((byte)(size >> 23));			// Integer: high 8 bit
		}
		else
		{
			// 2 bytes encoding.
			WriteByte((byte)(size));		// Integer: lowest 8 bit
			WriteByte((byte)(size >> 8));		// Integer: high 8 bit
		}
	}

	protected virtual void WriteOffset(long size)
	{
	}

	protected virtual void WriteChecksum(long offset)
	{
		byte[] bytes = GetBuffer().GetBytesFrom(offset);
		ushort crc = new Crc16Calculator().UpdateChecksum(bytes, 0L, bytes.Length);
		WriteShortFlagged((short)crc); //CRC
	}

	protected virtual int ComputeSize(ObjectEntry objHandle)
	{
		// The size is one byte, plus the handle bytes with their count byte, plus the stream
		// length in whole bytes.
		int fsize = 1;
		int hsize = CountSignificantBytes(objHandle.Size()) + 1;
		// Trailing bits that do not fill a byte are dropped by the integer division.
		int xdata = (int)objHandle.Stream().GetBitLength() / 8;
		int ms_size = fsize + hsize + xdata;
		return ms_size;
	}

	private HandleEntry CreateHandleEntry(ObjectEntry h)
	{
		long h1 = h.Size();
		int size = CountSignificantBytes(h1);
		HandleEntry info = new HandleEntry();
		info.SetIndex(size);
		info.SetHandle(h1);
		return info;
	}

	/// <summary>
	/// Only bytes above zero count, so 0x0100 gives 2 and 0 gives 0.
	/// </summary>
	protected int CountSignificantBytes(long value)
	{
		int counter = 0;
		byte[] value_bytes = System.BitConverter.GetBytes(value);
		// The scan runs from the top byte down, which assumes the little-endian layout of
		// BitConverter.
		for (int i = value_bytes.Length - 1; i >= 0; i--)
		{
			if (value_bytes[i] > 0)
			{
				counter = i + 1;
				break;
			}
		}
		return counter;
	}

	protected virtual void WriteTiming(ObjectEntry objHandle, long bitsize)
	{
	}

	protected virtual long MeasureOffset(ObjectEntry objHandle)
	{
		return 0L;
	}

	/// <summary>
	/// Sorts the entries and stores the values of each entry
	/// relative to the preceding one.
	/// </summary>
	public void SortAndRelativize()
	{
		LongFieldGroup last = null;
		// Entries are ordered by their third value before the deltas are taken.
		GetEntries().Sort((pt1, pt2) => pt1.GetThirdValue().CompareTo(pt2.GetThirdValue()));
		// An empty entry list throws here.
		LongFieldGroup first = GetEntries()[0];
		// The first entry keeps absolute values; for example, 10 and 30 after 4 give 6 and the
		// offset difference.
		first.SetFirstValue(first.GetThirdValue());
		first.SetSecondValue(first.GetFourthValue());
		for (int i = 1; i < GetEntries().Count; i++)
		{
			LongFieldGroup p = GetEntries()[i];
			LongFieldGroup lp = GetEntries()[i - 1];
			last = lp;
			p.SetFirstValue(p.GetThirdValue() - last.GetThirdValue());
			p.SetSecondValue(p.GetFourthValue() - last.GetFourthValue());
		}
	}
}
