/*
 * Maps character codes to 16-bit values read from big-endian data. The constructor registers two
 * readers with the base dispatcher. One reads a first code and a count, then one value per
 * consecutive code. The other reads start/end/value triples and gives every code in the inclusive
 * range the same value. Count, lookups, keys and values all read the entries collected through
 * AddEntry.
 */
using System.Collections.Generic;

internal sealed class CharacterMap3 : MessageDispatcher
{
    internal CharacterMap3(long start, long length) : base(start, length, StringTable.GetString(1522870816))
    {
        SetFirstHandler(new FirstMessageHandler(ReadSequentialEntries));
        SetSecondHandler(new SecondMessageHandler(ReadRangeEntries));
    }

    public int Count()
    {
        return EntryCount;
    }

    protected override string GetDisplayName()
    {
        return StringTable.GetString(1522870816);
    }

    public bool ContainsKey(ValueObjectBase key)
    {
        return Entries.ContainsKey(key);
    }

    public bool ContainsValue(ushort value)
    {
        return Entries.ContainsValue(value);
    }

    public int GetIndex(ValueObjectBase key)
    {
        int index = FindIndex(key);
        if (index != -1)
        {
            return index;
        }
        // When FindIndex reports -1 the result is 0, the same as a key stored at index 0.
        return 0;
    }

    public IEnumerable<ValueObjectBase> Keys()
    {
        return Entries.Keys;
    }

    public IEnumerable<int> Values()
    {
        return Entries.Values;
    }

    private void ReadSequentialEntries(BigEndianReader5 reader)
    {
        ushort first = reader.ReadUInt16();
        int count = reader.ReadUInt16();
        for (int i = 0; i < count; i++)
        {
            // Codes run upward from first: first = 0x41 and count = 3 give codes 0x41, 0x42 and
            // 0x43.
            ushort code = (ushort)(first + i);
            int value = reader.ReadUInt16();
            AddEntry(new UIntValue(code), value);
        }
    }

    private void ReadRangeEntries(BigEndianReader5 reader)
    {
        int count = reader.ReadUInt16();
        for (int i = 0; i < count; i++)
        {
            uint start = reader.ReadUInt16();
            uint end = reader.ReadUInt16();
            uint value = reader.ReadUInt16();
            // Both bounds are inclusive, so start 5 and end 7 add codes 5, 6 and 7. Both come from
            // 16-bit reads, so end + 1 cannot overflow a uint. An end below start adds nothing.
            for (uint code = start; code < end + 1u; code++)
            {
                AddEntry(new UIntValue(code), (int)value);
            }
        }
    }
}
