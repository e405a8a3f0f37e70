/*
 * Builds a font object from an image chunk: GetMetadata starts from the base style, then copies
 * document properties into name entries, copies extents into four short fields, and turns glyph
 * names from the chunk's cmap table into pages and code mappings, in that order. The chunk is the
 * base source cast once in the constructor. A TypeDescriptor chunk skips the info and extents
 * steps, but the glyph step still runs. Glyph pages come from ResolveStyle, and FindDefaultPage
 * picks the page that is added first.
 */
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class CellRangeExporter : FontStyleBuilder
{
    private ImageChunk chunk;

    public CellRangeExporter(DocumentBase document) : base(document)
    {
        this.chunk = ((((object) this.source) as ImageChunk));
    }

    public override FontFile5 GetMetadata()
    {
        FontFile5 font = this.CreateBaseStyle();
        this.ApplyDocumentInfo(font);
        this.ApplyExtents(font);
        this.ApplyGlyphMappings(font);
        return font;
    }

    protected override void ApplyExtents(FontFile5 font)
    {
        base.ApplyExtents(font);
        if (!(this.chunk is TypeDescriptor))
        {
            // The quad values are cast to short, so fractions are truncated and values outside the
            // short range wrap; the four setters take the first, third, second and fourth values
            // in that order.
            Quad extents = this.chunk.GetMode().__n16652600872e0cada4f60f6a();
            font.__nbbeb583b77494f4af8a3e378().bpbh().aifu(
                ((short) extents.GetFirstValue()));
            font.__nbbeb583b77494f4af8a3e378().bpbh().aify(
                ((short) extents.GetThirdValue()));
            font.__nbbeb583b77494f4af8a3e378().bpbh().aifw(
                ((short) extents.GetSecondValue()));
            font.__nbbeb583b77494f4af8a3e378().bpbh().aiga(
                ((short) extents.GetFourthValue()));
        }
    }

    private void ApplyDocumentInfo(FontFile5 font)
    {
        // Returns early when there is nothing to copy: a TypeDescriptor chunk, no raw value, or no
        // properties object.
        if (this.chunk is TypeDescriptor || this.chunk.GetRawValue() == null ||
            this.chunk.GetRawValue().brva() == null)
        {
            return;
        }

        DocumentProperties2 properties = this.chunk.GetRawValue().brva();
        // Null or empty strings are skipped, so no empty name entry is ever written.
        if (!string.IsNullOrEmpty(properties.GetSubject()))
        {
            font.__nbbeb583b77494f4af8a3e378().bpbj().aewg(
                NameTableTag.bqj.FullName, properties.GetSubject());
        }

        if (!string.IsNullOrEmpty(properties.GetKeywords()))
        {
            font.__nbbeb583b77494f4af8a3e378().bpbj().aewg(
                NameTableTag.bqj.FamilyName, properties.GetKeywords());
        }
    }

    private void ApplyGlyphMappings(FontFile5 font)
    {
        CmapGlyphMapper glyphMapper = this.chunk.GetTextEncoding() as CmapGlyphMapper;

        StringLookup cmapTable = glyphMapper.GetCmapTable();
        System.Collections.Generic.SortedDictionary<string, string> dictionary =
            new System.Collections.Generic.SortedDictionary<string, string>();
        // A page resolved from the default glyph name is preferred, and a fallback page is built
        // from the chunk's extents only when that gives null.
        CachedPage page = this.FindDefaultPage(cmapTable, font);
        if (page == null)
        {
            ICodeMap codeMap = this.chunk.GetMode();
            Quad extents = codeMap.__n16652600872e0cada4f60f6a();
            // Example: a third value of 10.0 gives 9, and a value of 0 or below gives 0.
            ushort firstCode = extents.GetThirdValue() > (double)0
                ? ((ushort) (extents.GetThirdValue() - 1.0))
                : (ushort) 0;
            // Clamps to the upper bound from the code map, so 9 with a bound of 5 becomes 5.
            if (firstCode > codeMap.__n23c0f4dd0db7beb83ca35d82())
            {
                firstCode = (ushort) codeMap.__n23c0f4dd0db7beb83ca35d82();
            }

            // Zero after clamping becomes 600; this runs after the clamp, so 600 can exceed the
            // bound.
            if (firstCode == 0)
            {
                firstCode = 600;
            }

            // A non-positive fourth value falls back to the code-map bound itself.
            ushort lastCode = extents.GetFourthValue() > (double) 0
                ? ((ushort) (extents.GetFourthValue() - 1.0))
                : ((ushort) codeMap.__n23c0f4dd0db7beb83ca35d82());
            page = FontMetricsHelper.bhga(firstCode, lastCode);
        }

        font.__nbbeb583b77494f4af8a3e378().bpbp().auij();
        // The default page is added before every mapped glyph page.
        font.pol(page);
        // Seeding the set with the default name keeps the loop below from adding that glyph a
        // second time.
        dictionary.Add(StringKey.GetDefault().GetValue(), StringKey.GetDefault().GetValue());
        foreach (int key in cmapTable.Keys)
        {
            string name = cmapTable[key];
            // Several codes can map to one name, and only the first one that resolves gets a page
            // and a mapping.
            if (!dictionary.ContainsKey(name))
            {
                StringKey glyph = new StringKey(name);
                CachedPage glyphPage = this.ResolveStyle(glyph, font);
                // Names that fail to resolve are not recorded, so a later code with the same name
                // is tried again.
                if (glyphPage != null)
                {
                    ushort index = font.pol(glyphPage);
                    uint charCode = glyphMapper.GetCharCode(glyph);
                    // The index returned by pol ties the new page to its char code, and the code
                    // is truncated to ushort.
                    font.__nfb03cb6a2062bef4d16e9b1e().SetMapping(index, ((ushort) charCode));
                    dictionary.Add(name, name);
                }
            }
        }
    }

    private CachedPage FindDefaultPage(StringLookup cmapTable, FontFile5 font)
    {
        // Returns the result for the first entry whose name equals the default key, even when
        // ResolveStyle gives null; it also returns null when no entry matches.
        foreach (int key in cmapTable.Keys)
        {
            string name = cmapTable[key];
            StringKey glyph = new StringKey(name);
            if (!glyph.Equals(StringKey.GetDefault()))
            {
                continue;
            }

            CachedPage page = this.ResolveStyle(glyph, font);
            return page;
        }

        return null;
    }
}
