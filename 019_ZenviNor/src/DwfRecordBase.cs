/*
 * Base for records that keep a 32-bit value taken from a stream position, optionally plus an
 * offset. Bodies are read through ReadAs, which refuses a zero value first. Static helpers read
 * name-offset tables and count-prefixed lists of 16-bit values.
 */
using System.Collections.Generic;

internal abstract class DwfRecordBase
{
    protected uint recordValue;

    protected DwfRecordBase(long position)
    {
        // The cast keeps only the low 32 bits of the position.
        this.recordValue = (uint)position;
    }

    protected DwfRecordBase(long position, long offset)
    {
        // A zero offset throws DwfFormatException, the same error ReadAs raises for a zero value.
        if (offset == 0)
        {
            throw new DwfFormatException(ResourceStrings2.GetString(-923713602));
        }
        this.recordValue = (uint)(position + offset);
    }

    public uint GetValue()
    {
        return this.recordValue;
    }

    internal static Dictionary<string, long> ReadNameOffsets(int count, BinaryStreamReader3 reader)
    {
        Dictionary<string, long> dictionary = new Dictionary<string, long>();
        int index = 0;
        while (index < count)
        {
            // Each entry is a four-character key and a 16-bit offset; a repeated key makes
            // Dictionary.Add throw ArgumentException.
            string key = reader.ReadAsciiString(4);
            long offset = reader.ReadUInt16();
            dictionary.Add(key, offset);
            index++;
        }
        return dictionary;
    }

    internal static List<ushort> ReadShortList(BinaryStreamReader3 reader)
    {
        // The 16-bit count prefix also sets the list capacity, so at most 65535 values are read.
        ushort count = reader.ReadUInt16();
        List<ushort> list = new List<ushort>(count);
        for (int i = 0; i < count; i++)
        {
            list.Add(reader.ReadUInt16());
        }
        return list;
    }

    internal static T ReadAs<T>(T record, BinaryStreamReader3 reader) where T : DwfRecordBase
    {
        if (record.GetValue() == 0)
        {
            throw new DwfFormatException(ResourceStrings2.GetString(-923713602));
        }
        record.ReadBody(reader);
        return record;
    }

    internal static List<SetType> CreateSetList<SetType, RuleTableType>(BinaryStreamReader3 reader) where SetType : new() where RuleTableType : DwfRecordBase
    {
        return new List<SetType>();
    }

    internal abstract void ReadBody(BinaryStreamReader3 reader);
}
