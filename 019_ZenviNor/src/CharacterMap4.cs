/*
 * Builds the character-code-to-glyph mapping used when a GlyphFont is written. In the usual mode,
 * glyphs are renumbered in the order they are first requested. GetCharIndex returns a cached index
 * or looks the code up in the font's cmap, and MapGlyph assigns the next compact index and records
 * it in both lists. For symbolic fonts, or when noHandles is set, the constructor instead copies
 * codes from the font's cmap table with their original glyph ids and leaves the glyph list empty.
 * Write and BuildGlyphTable pass these lists to FontSerializer.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class CharacterMap4
{
    private readonly GlyphFont font;

    private bool alwaysWriteExtended;

    /// <summary>
    /// Maps each character code to its assigned compact index. In the cmap-copy mode it maps each
    /// code to the font's own glyph id instead.
    /// </summary>
    private readonly SortedKeyList charIndexes = new SortedKeyList();

    /// <summary>
    /// Maps each original glyph id to its compact index. Its count is the next index to hand out.
    /// </summary>
    private readonly SortedKeyList glyphIndexes = new SortedKeyList();

    public CharacterMap4(GlyphFont dxfDocument, bool noHandles, bool alwaysWriteExtended)
    {
        this.font = dxfDocument;
        this.alwaysWriteExtended = alwaysWriteExtended;
        if (dxfDocument.IsSymbolic() || noHandles)
        {
            this.FillFromCmap();
            return;
        }
        // Code 65535 is mapped first while the glyph list is still empty, so its glyph takes
        // compact index 0.
        this.GetCharIndex(ushort.MaxValue);
    }

    public int GetCharIndex(int fontIndex)
    {
        object item = this.charIndexes[fontIndex];
        if (item != null)
        {
            return (int) item;
        }

        IntValueQuad font = this.font.GetCmap().esid(fontIndex);
        return this.MapGlyph(font, fontIndex);
    }

    /// <summary>
    /// Example: if the first glyph ids requested are 37 and then 12, they get indexes 0 and 1. A
    /// later code whose glyph is also 37 gets 0 again and adds no new glyph entry.
    /// </summary>
    public int MapGlyph(IntValueQuad font, int fontIndex)
    {
        object obj = this.charIndexes[fontIndex];
        obj = this.glyphIndexes[font.GetSecondValue()];
        int result;
        if (obj != null)
        {
            result = (int) obj;
            if (this.charIndexes.IsKeyPresent(fontIndex))
            {
                this.charIndexes[fontIndex] = result;
            }
            else
            {
                this.charIndexes.Add(fontIndex, result);
            }
            return result;
        }

        result = this.glyphIndexes.GetCount();
        this.glyphIndexes.Add(font.GetSecondValue(), result);
        if (this.charIndexes.IsKeyPresent(fontIndex))
        {
            this.charIndexes[fontIndex] = result;
            return result;
        }

        this.charIndexes.Add(fontIndex, result);
        return result;
    }

    public void Write(Stream stream, bool isStandard)
    {
        Write(stream, isStandard, false);

    }

    public void Write(Stream stream, bool isStandard, bool isPreserved)
    {
        FontSerializer serializer = new FontSerializer();
        // A symbolic font with alwaysWriteExtended set is exported as a raw table, and the two
        // lists are not used.
        if (this.font.IsSymbolic())
        {
            if (this.alwaysWriteExtended)
            {
                serializer.ExportRawTable(this.font, stream);
                return;
            }
        }

        serializer.Save(this.font, this.charIndexes, this.glyphIndexes, stream, isStandard, isPreserved);
    }

    public Dictionary<int, ViewState2> BuildGlyphTable()
    {
        return new FontSerializer().ReadPairAdjustments(this.font, this.glyphIndexes, this.font.GetUnitsPerEm());
    }

    public SortedKeyList GetCharIndexes()
    {
        return this.charIndexes;
    }

    public GlyphFont GetSource()
    {
        return this.font;
    }

    private void FillFromCmap()
    {

        SegmentMapTable segmentTable = this.font.GetTables().fmmh() as SegmentMapTable;
        if (segmentTable != null)
        {
            int count = segmentTable.GetSegmentCount();
            for (int i = 0; i < count; i++)
            {
                int startCode = segmentTable.GetStartCodes()[i];
                int endCode = segmentTable.GetEndCodes()[i];
                for (int j = startCode; j <= endCode; j++)
                {
                    char c = (char) j;
                    IntValueQuad glyph = this.font.GetCmap().esid(c);
                    this.charIndexes.Add(c, glyph.GetSecondValue());
                }
            }
            return;
        }

        CmapFormat12Table format12Table = this.font.GetTables().fmmh() as CmapFormat12Table;
        if (format12Table != null)
        {
            // The loop covers codes 0 through 65534, so 65535 is not added here.
            for (char c2 = '\0'; c2 < 65535; c2++)
            {
                int glyphIndex = format12Table.__n9239fa412b6fa6567ddce7e7(c2);
                this.charIndexes.Add(c2, glyphIndex);
            }
        }
    }
}
