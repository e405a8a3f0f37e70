/*
 * Maps integer ids to 16-bit values read from a binary stream and answers lookups through the base
 * class's OrderIndex. The constructor registers two readers with the base. One reads a run of
 * consecutive ids from a start id, each with its own value. The other reads a list of inclusive id
 * ranges, where each range shares one value.
 */
using System.Collections.Generic;

internal sealed class IdRangeMap : DispatchableElement
{
    public int GetVersion()
    {
        return bjxy;
    }
    
    protected override string GetKeyName()
    {
        return ResourceStrings2.GetString(-923717163);
    }

    internal IdRangeMap(long first, long second)
        : base(first, second)
    {
        SetPrimaryHandler(ReadSingleRange);
        SetSecondaryHandler(ReadRanges);
    }
    
    public bool HasKey(EquatableKey key)
    {
        return OrderIndex.ContainsKey(key);
    }
    
    public bool HasValue(ushort value)
    {
        return OrderIndex.ContainsValue(value);
    }
    
    public int GetIndex(EquatableKey key)
    {
        // FindIndex returns -1 for an absent key, and that is turned into 0, so an absent key and
        // one at index 0 give the same result.
        int index = FindIndex(key);
        if (index != -1)
        {
            return index;
        }
        return 0;
    }
    
    public IEnumerable<EquatableKey> GetKeys()
    {
        return OrderIndex.Keys;
    }
    
    public IEnumerable<int> GetValues()
    {
        return OrderIndex.Values;
    }
    
    private void ReadSingleRange(BinaryStreamReader3 reader)
    {
        ushort start = reader.ReadUInt16();
        // The layout is start id, then count, then count values; value k goes to id start + k, so
        // start 10 and count 3 fill ids 10, 11 and 12.
        for (int count = reader.ReadUInt16(), offset = 0; offset < count; offset++)
        {
            ushort id = (ushort)(start + offset);
            int value = reader.ReadUInt16();
            AddEntry(new IntegerKey(id), value);
        }
    }
    
    private void ReadRanges(BinaryStreamReader3 reader)
    {
        int rangeCount = reader.ReadUInt16();
        for (int range = 0; range < rangeCount; range++)
        {
            ushort first = reader.ReadUInt16();
            ushort last = reader.ReadUInt16();
            int value = reader.ReadUInt16();
            // Each record is first, last and value, with last inclusive: 5, 7, 2 gives ids 5, 6
            // and 7 the value 2. id is an int, so last = 65535 still ends the loop, and first >
            // last adds nothing.
            for (int id = first; id < last + 1; id++)
            {
                AddEntry(new IntegerKey(id), value);
            }
        }
    }
}
