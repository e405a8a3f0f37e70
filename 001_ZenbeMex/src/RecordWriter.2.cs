/*
 * Writes the font's used glyphs out as a compact package. The constructor maps the fallback glyph.
 * WriteTo and ReadFrom both send the stream to WritePackage and differ only in the entry writer,
 * binary or text. Glyph ids serve as their own indices throughout.
 */
using System.IO;

internal sealed class RecordWriter : GlyphMapperBase
{
    private readonly bool compactFlag;
    public RecordWriter(FontMatch fontMatch, bool compact) : base(fontMatch)
    {
        compactFlag = compact;
        MapFallbackGlyph();
    }
    public override void WriteTo(Stream item)
    {
        WritePackage(item, new BinaryEntryWriter());
    }
    public override void ReadFrom(Stream item)
    {
        WritePackage(item, new TextEntryWriter());
    }
    public override void ReadGlyphData(Stream item)
    {
        // Reading glyph data always throws NotSupportedException.
        throw new System.NotSupportedException(StringTable2.Lookup(-2076915520));
    }
    /// <summary>
    /// Each cached glyph id is stored at its own index, so id 42 goes to glyphUsage[42]; the list
    /// and the compact flag then go to ArchiveWriter.
    /// </summary>
    private void WritePackage(Stream item, IBinaryArchive mode)
    {
        var glyphUsage = new IndexedList2<int>();

        for (int i = 0; i < GlyphCache().GetCount(); i++)
        {
            var id = GlyphCache().GetItem(i);
            glyphUsage[id] = id;
        }

        ArchiveWriter.WriteCompactPackage(Font(), glyphUsage, item, mode, compactFlag);
    }
    protected override int GetGlyphIndex(int id)
    {
        return id;
    }
    public override bool IsLoaded
    {
        get => false;
    }
}
