/// <summary>
/// Maps character codes to glyph indices through two reader delegates handed to the base class. One
/// reads a count and then that many codes, each mapped to its position in the list. The other reads
/// groups of start code, end code and start glyph, and maps each code in a range to consecutive
/// glyphs.
/// </summary>
internal sealed class CmapTable : CharacterMapBase
{
    internal CmapTable(long offset, long length) : base(offset, length)
    {
        RegisterReaders();
    }

    internal CmapTable(long offset) : base(offset)
    {
        RegisterReaders();
    }

    public int GlyphCount()
    {
        return dfk;
    }

    protected override string ReadTag()
    {
        return ResourceCache.Lookup(596737907);
    }

    public bool ContainsCode(CharCode code)
    {
        return dfj.ContainsKey(code);
    }

    public int GetGlyphIndex(CharCode code)
    {
        return base.d(code);
    }

    public int MappingCount()
    {
        return dfj.Keys.Count;
    }

    private void RegisterReaders()
    {
        d(new CharacterMapBase.ahb(ReadCodeList));
        d(new CharacterMapBase.c(ReadCodeRanges));
    }

    private void ReadCodeList(DataReader reader)
    {
        int count = reader.ihl();
        // The glyph index is the code's position in the list, starting at zero.
        for (int index = 0; index < count; index++)
        {
            ushort code = reader.ihl();
            d(new CodePoint(code), index);
        }
    }

    private void ReadCodeRanges(DataReader reader)
    {
        int groupCount = reader.ihl();
        for (int group = 0; group < groupCount; group++)
        {
            int startCode = reader.ihl();
            int endCode = reader.ihl();
            int startGlyph = reader.ihl();
            // The range includes endCode; e.g. start 65, end 67 and glyph 10 give 65→10, 66→11,
            // 67→12.
            for (int code = startCode; code < endCode + 1; code++)
            {
                d(new CodePoint(code), startGlyph + code - startCode);
            }
        }
    }
}
