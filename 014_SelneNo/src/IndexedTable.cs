/*
 * Reads child boxes until the bit position reaches the end of this box, and numbers them from 1 in
 * read order. Each child is also keyed by its box type as an int, so a later box of a repeated
 * type replaces the earlier one in that map.
 */
using System.Collections.Generic;

internal sealed class IndexedTable : Box
{
    private readonly Dictionary<int, Box> entries;
    private readonly Dictionary<int, Box> keyedEntries;
    private List<Box> entryList;

    public IndexedTable(BitStreamReader reader, ulong startPosition) : base(reader, BoxType.ipco)
    {
        entries = new Dictionary<int, Box>();
        keyedEntries = new Dictionary<int, Box>();
        int index = 1;
        // BoxSize counts bytes, so it is multiplied by 8 to match the bit position; startPosition
        // must therefore be in bits.
        while (reader.BitPosition() < startPosition + BoxSize * 8ul)
        {
            GetEntries().Add(index, Box.Read(reader));
            GetKeyedEntries()[(int)(uint)GetEntries()[index].BoxType] = GetEntries()[index];
            index++;
        }

        SetEntryList(new List<Box>(GetEntries().Values));
    }

    public Dictionary<int, Box> GetEntries()
    {
        return entries;
    }

    public Dictionary<int, Box> GetKeyedEntries()
    {
        return keyedEntries;
    }

    public string KeyText()
    {
        return $"{BoxType}";
    }

    public List<Box> GetEntryList()
    {
        return entryList;
    }

    public void SetEntryList(List<Box> value)
    {
        entryList = value;
    }

    public Box GetEntry(int index)
    {
        return GetEntries()[index];
    }
}
