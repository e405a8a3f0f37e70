/*
 * Reads one block from a binary stream: a flagged header, then a run of doubles whose count comes
 * from the header's Length, then the records that follow. Read fills this struct's fields and
 * returns a copy of it, so callers must keep the returned value.
 */
using System.IO;
using System.Runtime.CompilerServices;

internal struct ArrayBlock : RecordBase6
{
	private FlaggedRecord record;

	public double[] Values;

	private int valueCount;

	public ColorTable2[] Records;

	[SpecialName]
	public FlaggedRecord GetPage()
	{
		return record;
	}

	private void SetRecord(FlaggedRecord value)
	{
		record = value;
	}

	public ArrayBlock Read(BinaryReader reader)
	{
		FlaggedRecord header = default(FlaggedRecord);
		SetRecord(header.ReadFrom(reader));
		// Example: a Length of 40 gives (80 - 32) / 8 = 6 doubles. The arithmetic is unsigned, so
		// a Length of 0 wraps, becomes -32 after the cast, gives -4 and is rejected below.
		valueCount = (int)(2u * GetPage().Length - 32u) / 8;
		// On a seekable stream this also rejects a count needing more 8-byte values than the
		// stream has left.
		if (valueCount < 0 || (reader.BaseStream.CanSeek && valueCount > (reader.BaseStream.Length - reader.BaseStream.Position) / 8))
		{
			throw new EndOfStreamException();
		}
		Values = new double[valueCount];
		for (int i = 0; i < valueCount; i++)
		{
			Values[i] = reader.ReadDouble();
		}
		Records = RecordReader7.ReadRecords(reader, GetPage(), false);
		return this;
	}
}
