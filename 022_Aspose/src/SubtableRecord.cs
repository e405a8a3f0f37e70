/*
 * Record that seeks to its offset and reads a 16-bit value, an entry count and a list of 16-bit
 * entries.
 */
using System.Collections.Generic;

internal sealed class SubtableRecord : RecordBase
{
	private EquatableKey offsetValue;
	private ushort entryCount;
	private List<ushort> entries = new List<ushort>();

	internal SubtableRecord(long offset, long length) : base(offset, length)
	{
	}

	public int GetEntryCount()
	{
		return entryCount;
	}

	public ushort[] GetEntries()
	{
		return entries.ToArray();
	}

	public EquatableKey GetOffsetValue()
	{
		return offsetValue;
	}

	internal override void ReadRecord(BigEndianReader2 reader)
	{
		reader.SetPosition((long)Offset);
		offsetValue = new OffsetValue(reader.ReadUInt16Raw());
		entryCount = reader.ReadUInt16Raw();
		// Reads one fewer entry than the count, e.g. a count of 4 gives 3 entries, and 0 or 1
		// gives none.
		for (int i = 0; i < entryCount - 1; i++)
		{
			entries.Add(reader.ReadUInt16Raw());
		}
	}
}
