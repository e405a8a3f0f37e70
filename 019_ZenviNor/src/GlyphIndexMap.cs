/// <summary>
/// Maps glyph codes to indexes through one of two readers, which both constructors register with
/// the base as its primary and secondary handlers. The list reader takes a count, then that many
/// codes, and maps each code to its position in the list. The range reader takes a range count,
/// then for each range a first code, a last code and a start index. It maps every code from first
/// to last inclusive to the start index plus that code's distance from first, so first 10, last 12
/// and start 5 give 10 to 5, 11 to 6 and 12 to 7.
/// </summary>
internal sealed class GlyphIndexMap : DispatchableElement
{
    internal GlyphIndexMap(long offset, long length) : base(offset, length)
    {
        RegisterHandlers();
    }
    internal GlyphIndexMap(long offset) : base(offset)
    {
        RegisterHandlers();
    }
    public int GetCount()
    {
        return EntryCount;
    }
    protected override string GetKeyName()
    {
        return ResourceStrings2.GetString(-923717210);
    }
    public bool ContainsGlyph(EquatableKey key)
    {
        return OrderIndex.ContainsKey(key);
    }
    public int GetGlyphIndex(EquatableKey key)
    {
        return FindIndex(key);
    }
    public int GetGlyphCount()
    {
        return OrderIndex.Keys.Count;
    }
    private void RegisterHandlers()
    {
        SetPrimaryHandler(new DispatchableElement.PrimaryHandler(ReadGlyphList));
        SetSecondaryHandler(new DispatchableElement.SecondaryHandler(ReadGlyphRanges));
    }
    private void ReadGlyphList(BinaryStreamReader3 reader)
    {
        int count = reader.ReadUInt16();
        int index = 0;
        while (index < count)
        {
            ushort glyph = reader.ReadUInt16();
            AddEntry(new IntegerKey(glyph), index);
            index++;
        }
    }
    private void ReadGlyphRanges(BinaryStreamReader3 reader)
    {
        int rangeCount = reader.ReadUInt16();
        for (int range = 0; range < rangeCount; range++)
        {
            int first = reader.ReadUInt16();
            int last = reader.ReadUInt16();
            int startIndex = reader.ReadUInt16();
            for (int code = first; code < last + 1; code++)
            {
                AddEntry(new IntegerKey(code), startIndex + code - first);
            }
        }
    }
}
