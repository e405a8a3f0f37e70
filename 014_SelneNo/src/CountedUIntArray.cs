/// <summary>
/// Parses a block from a BitReader4. After the base constructor reads its part, an id, a count and
/// then count 32-bit values follow in that order. Describe10 formats the type, id, count and each
/// value into text.
/// </summary>
internal sealed class CountedUIntArray : FlaggedBlock
{
    public uint id;

    public uint count;

    public uint[] items;

    public CountedUIntArray(BitReader4 reader)
        : base(reader)
    {
        id = (uint)reader.ReadBits(32);
        count = (uint)reader.ReadBits(32);
        items = new uint[count];
        for (int i = 0; i < count; i++)
        {
            items[i] = (uint)reader.ReadBits(32);
        }
    }

    public string Describe10()
    {
        string text = string.Empty;
        uint[] array = items;
        foreach (uint item in array)
        {
            text = text + StringTable.GetString(1522931482) + item;
        }
        return string.Format(StringTable.GetString(1523032495), type, id, count, text);
    }
}
