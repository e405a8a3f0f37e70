/*
 * Parses a location record from a bit stream: three 4-bit size fields and one more field that is
 * either read or skipped, then an entry count, then each entry with its elements. The field widths
 * depend on headerByte (versions 0, 1 and 2) and on the size fields, which count bytes.
 */
using System.Collections.Generic;

internal sealed class EntryTable : FlaggedRecord
{
	public byte ObjectIdSize;
	public byte ObjectOffsetSize;
	public byte ValueSize;
	public byte ExtraSize;
	public uint EntryCount;
	public ElementSet[] Entries;
	private List<ElementSet> entryList;

	public EntryTable(BitStreamReader stream, ulong headerSize)
		: base(stream, BoxType.LocationRecord, headerSize)
	{
		ObjectIdSize = (byte) stream.ReadBits(4);
		ObjectOffsetSize = (byte) stream.ReadBits(4);
		ValueSize = (byte) stream.ReadBits(4);

		// ExtraSize exists only for versions 1 and 2; other versions skip the 4 bits, so the
		// following fields stay aligned.
		if (headerByte == 1 || headerByte == 2)
		{
			ExtraSize = (byte) stream.ReadBits(4);
		}
		else
		{
			stream.SkipBits(4);
		}

		// The count is 16 bits below version 2 and 32 bits for version 2; other versions leave
		// EntryCount at 0, so no entries are read.
		if (headerByte < 2)
		{
			EntryCount = (uint) stream.ReadBits(16);
		}
		else if (headerByte == 2)
		{
			EntryCount = (uint) stream.ReadBits(32);
		}

		List<ElementSet> readEntries = new List<ElementSet>();

		for (uint j = 0; j < EntryCount; j++)
		{
			ElementSet entry = new ElementSet();

			if (headerByte < 2)
			{
				entry.columns = (uint) stream.ReadBits(16);
			}
			else if (headerByte == 2)
			{
				entry.columns = (uint) stream.ReadBits(32);
			}

			if (headerByte == 1 || headerByte == 2)
			{
				stream.SkipBits(12);
				entry.precision = (byte) stream.ReadBits(4);
			}

			entry.rows = (uint) stream.ReadBits(16);
			// Sizes are in bytes, so they are multiplied by 8 for ReadBits; for example, ValueSize
			// 4 reads 32 bits.
			entry.count = (uint) stream.ReadBits(ValueSize * 8);
			entry.capacity = (uint) stream.ReadBits(16);
			// The element array is sized by the capacity field just read.
			entry.elements = new Element2[(int) entry.capacity];

			for (int k = 0; k < entry.capacity; k++)
			{
				entry.elements[k] = new Element2();
				if (headerByte == 1 || headerByte == 2)
				{
					if (ExtraSize > 0)
					{
						entry.elements[k].anai = (uint) stream.ReadBits(ExtraSize * 8);
					}
				}
				entry.elements[k].anaj = (uint) stream.ReadBits(ObjectIdSize * 8);
				entry.elements[k].anak = (uint) stream.ReadBits(ObjectOffsetSize * 8);
			}

			readEntries.Add(entry);
		}

		Entries = readEntries.ToArray();

		// The list is a copy of Entries, so changing the list does not change the array.
		SetEntryList(new List<ElementSet>(Entries));
	}

	public string GetDescription()
	{
		return $"{BoxType}{StringDecoder.DecodeString(312671510)}{EntryCount}";
	}

	public List<ElementSet> GetEntryList()
	{
		return this.entryList;
	}

	public void SetEntryList(List<ElementSet> value)
	{
		this.entryList = value;
	}
}
