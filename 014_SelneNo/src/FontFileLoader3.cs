/*
 * Parses a compact font file from one OffsetStreamReader into the CodeSource passed in. LoadFont
 * reads the fixed header and four leading indexes, picks the first named font and decodes its top
 * dict into a root RenderContext2. That context's settings give the offsets of the char strings
 * and, for CID-keyed fonts, of the font dict array and the select data. Every helper reader built
 * in the constructor shares the same reader, so each read depends on where the previous one left
 * the stream. The global subroutine bias and the font, full and family names are set last.
 */
using System.Text;

/// <summary>Reads the header and tables of a compact font file.</summary>
internal sealed class FontFileLoader3
{
    private OffsetStreamReader reader;
    private CodeSource font;
    private DataTableWriter indexReader;
    private PageBlockReader dictReader;
    private SymbolTableBuilder charsetBuilder;
    private PaletteDecoder3 encodingReader;
    private PixelDataReader selectReader;

    public FontFileLoader3(OffsetStreamReader reader, CodeSource font)
    {
        this.reader = reader;
        this.font = font;
        indexReader = new DataTableWriter(reader);
        dictReader = new PageBlockReader(this, reader);
        charsetBuilder = new SymbolTableBuilder(font, reader);
        encodingReader = new PaletteDecoder3(font, reader);
        selectReader = new PixelDataReader(font, reader);
    }

    public CodeSource LoadFont()
    {
        var fields = font.GetTables().GetHeader().GetFields();
        fields.SetMajorVersion(reader.ReadByteOrThrow());
        fields.SetMinorVersion(reader.ReadByteOrThrow());
        fields.SetHeaderSize(reader.ReadByteOrThrow());
        byte offsetSize = reader.ReadByteChecked();
        fields.SetOffsetSize(offsetSize);
        // Offset sizes above 4 bytes are rejected before any index is read.
        if (offsetSize > 4)
        {
            throw new FormatSpecificException(string.Format(StringTable.GetString(1523041919), offsetSize));
        }

        // Seeking to the declared header size skips any extra header bytes; with a header size of
        // 4, the name index starts at byte 4.
        reader.SeekTo(fields.GetHeaderSize());
        // No seek separates these four reads, so each index begins where the previous one left the
        // reader, and the order must stay as written.
        indexReader.ReadIndex(font.GetTables().GetNameIndex());
        indexReader.ReadIndex(font.GetTables().GetTopDictIndex());
        indexReader.ReadIndex(font.GetTables().GetStringIndex());
        indexReader.ReadIndex(font.GetTables().GetGlobalSubrIndex());
        font.SetContext(new RenderContext2(true));
        RenderContext2 context = font.GetContext();

        int nameIndex;
        string name;
        FindFontName(out nameIndex, out name);
        context.SetFileName(name);

        int start, length;
        SegmentInfo topDictIndex = font.GetTables().GetTopDictIndex();
        // The top dict entry at the same position as the chosen name describes that font.
        topDictIndex.GetRange(nameIndex, out start, out length);
        dictReader.ReadBlock(context, topDictIndex.GetBuffer(), start, length);
        reader.SeekTo(context.GetSettings().GetCharStringsOffset());
        indexReader.ReadIndex(context.GetRootLayer());
        charsetBuilder.BuildTable(context.GetCanvas());
        if (!font.IsCidKeyed())
        {
            encodingReader.LoadColorTable(context.GetResources());
        }

        if (font.IsCidKeyed())
        {
            reader.SeekTo(context.GetSettings().GetFdArrayOffset());
            SegmentInfo fontDicts = context.GetOverlayLayer();
            indexReader.ReadIndex(fontDicts);
            // Each font dict gets its own sub-context that shares the root's char strings, the
            // dict array and the viewport, so only what its own dict block sets differs.
            font.SetSubContexts(new RenderContext2[fontDicts.GetSegmentCount()]);
            for (int i = 0; i < fontDicts.GetSegmentCount(); i++)
            {
                RenderContext2 subContext = new RenderContext2(false);
                font.GetSubContexts()[i] = subContext;
                subContext.SetRootLayer(context.GetRootLayer());
                subContext.SetOverlayLayer(fontDicts);
                subContext.SetViewport(context.GetViewport());
                fontDicts.GetRange(i, out start, out length);
                dictReader.ReadBlock(subContext, fontDicts.GetBuffer(), start, length);
            }
            selectReader.ReadPixelData(context.GetViewport());
        }

        font.GetTables().GetHeader().SetGlobalSubrBias(ResolveCharacterLimit((ushort)font.GetTables().GetGlobalSubrIndex().GetSegmentCount()));
        LoadNames(context);
        LoadFamilyName(context);
        return font;
    }

    /// <summary>
    /// Returns the subroutine bias. It is 0 when the char string type is 1; otherwise it is 107
    /// below 1240 subroutines, 1131 below 33900 and 32768 from 33900 up. For example, 500
    /// subroutines give 107 and 2000 give 1131.
    /// </summary>
    internal int ResolveCharacterLimit(ushort count)
    {
        int bias;
        if (font.GetContext().GetSettings().GetCharStringType() == 1)
        {
            bias = 0;
        }
        else if (count < 1240)
        {
            bias = 107;
        }
        else if (count < 33900)
        {
            bias = 1131;
        }
        else
        {
            bias = 32768;
        }
        return bias;
    }

    /// <summary>
    /// Picks the first name entry whose first byte is not zero and decodes it as ASCII; if there
    /// are no entries or every entry starts with zero, index 0 and an empty name are returned.
    /// </summary>
    private void FindFontName(out int index, out string name)
    {
        SegmentInfo names = font.GetTables().GetNameIndex();
        index = 0;
        name = string.Empty;
        for (int i = 0; i < names.GetSegmentCount(); i++)
        {
            int start, length;
            names.GetRange(i, out start, out length);
            if (names.GetBuffer()[start] != 0)
            {
                name = Encoding.ASCII.GetString(names.GetBuffer(), start, length);
                index = i;
                return;
            }
        }
    }

    private void LoadNames(RenderContext2 context)
    {
        // The font name always comes from the chosen name entry; the full name is looked up only
        // when the top dict gave an id and the creator is a FontCharacterMap.
        font.SetFontName(context.GetFileName());
        if (context.GetSettings().GetFullNameId() != -1)
        {
            FontCharacterMap map = font.GetCreator() as FontCharacterMap;
            if (map != null)
            {
                font.SetFullName(map.GetGlyphName(context.GetSettings().GetFullNameId()));
            }
        }
    }

    private void LoadFamilyName(RenderContext2 context)
    {
        if (context.GetSettings().GetFamilyNameId() != -1)
        {
            FontCharacterMap map = font.GetCreator() as FontCharacterMap;
            if (map != null)
            {
                font.SetFamilyName(map.GetGlyphName(context.GetSettings().GetFamilyNameId()));
            }
        }
    }
}
