/*
 * Base for table entries read from a TableReader. Read seeks to an offset and reads a tag, a count
 * and an index list, plus a fill value only when the count calls for one. It then hands the
 * indices to the subclass's ParseValues, which fills values.
 */
using System.Collections.Generic;

internal abstract class DirectoryEntry
{
	protected uint entryOffset;

	protected ushort tagId;

	protected ValueSize elementCount;

	protected ushort fillValue;

	protected List<SizedObject> values = new List<SizedObject>();

	public uint GetOffset()
	{
		return entryOffset;
	}

	public ushort GetTagId()
	{
		return tagId;
	}

	public ValueSize GetCount()
	{
		return elementCount;
	}

	public ushort GetFillValue()
	{
		return fillValue;
	}

	public List<SizedObject> GetValues()
	{
		return values;
	}

	internal void Read(long offset, TableReader reader)
	{
		entryOffset = (uint)offset;
		reader.d((long)entryOffset);
		tagId = reader.kcr();
		elementCount = new ValueSize(reader.kcr());
		List<ushort> indices = BinaryTableEntry.ReadUInt16List(reader);
		// Without the extra field, the fill value defaults to ushort.MaxValue.
		fillValue = (elementCount.n() ? reader.kcr() : ushort.MaxValue);
		ParseValues(indices, reader);
	}

	internal abstract void ParseValues(List<ushort> indices, TableReader reader);

	internal static T ReadEntry<T>(T entry, TableReader reader) where T : SizedObject
	{
		// An entry whose table length is zero is rejected before any bytes are read for it.
		if (((BinaryTableEntry)entry).GetTableLength() == 0)
		{
			throw new InvalidEntryException(StringTable.d(2013332888));
		}
		entry.ReadFrom(reader);
		return entry;
	}
}
