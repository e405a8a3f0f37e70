/*
 * Base for records read by a BigEndianReader2. Each holds a 32-bit raw value derived from an
 * offset, and static helpers read tag tables and ushort lists. ReadStructure rejects a record
 * whose raw value is 0 and otherwise lets the subclass's ReadFrom fill it.
 */
using System.Collections.Generic;

internal abstract class RecordBase
{
	protected uint rawValue;

	internal abstract void ReadFrom(BigEndianReader2 reader);

	/// <summary>
	/// Unlike the two-offset constructor, this one accepts 0, which ReadStructure later rejects.
	/// </summary>
	protected RecordBase(long offset)
	{
		rawValue = (uint)offset;
	}

	protected RecordBase(long baseOffset, long relativeOffset)
	{
		// A relative offset of 0 raises DecodeException. Otherwise the raw value is base plus
		// relative, truncated to 32 bits.
		if (relativeOffset == 0L)
		{
			throw new DecodeException(StringTable.DecodeString(2109591321));
		}
		rawValue = (uint)(baseOffset + relativeOffset);
	}

	public uint GetRawValue()
	{
		return rawValue;
	}

	internal static Dictionary<string, long> ReadDictionary(int count, BigEndianReader2 reader)
	{
		Dictionary<string, long> result = new Dictionary<string, long>();
		for (int i = 0; i < count; i++)
		{
			// Each entry is a 4-character ASCII tag followed by a 16-bit value. A repeated tag
			// makes Dictionary.Add throw ArgumentException.
			string tag = reader.ReadAscii(4);
			long offset = reader.ReadUInt16Raw();
			result.Add(tag, offset);
		}
		return result;
	}

	internal static List<ushort> ReadUShortList(BigEndianReader2 reader)
	{
		// The list is prefixed by its own 16-bit count, so at most 65535 values follow.
		ushort count = reader.ReadUInt16Raw();
		List<ushort> result = new List<ushort>(count);
		for (int i = 0; i < count; i++)
		{
			result.Add(reader.ReadUInt16Raw());
		}
		return result;
	}

	internal static T ReadStructure<T>(T record, BigEndianReader2 reader) where T : RecordBase
	{
		if (record.GetRawValue() == 0u)
		{
			throw new DecodeException(StringTable.DecodeString(2109591321));
		}
		record.ReadFrom(reader);
		return record;
	}

	internal static List<SetType> CreateEmptyList<SetType, RuleTableType>(BigEndianReader2 reader) where SetType : new() where RuleTableType : RecordBase
	{
		List<SetType> result = new List<SetType>();
		return result;
	}
}
