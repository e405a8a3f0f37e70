/// <summary>
/// Maps between character codes and glyph indices of a FontFile. It uses the CharacterMap from
/// mhh().arql().aozt() when there is one, and otherwise falls back to glyph names from mhh().arqo()
/// and GlyphNameMap. GetOffset turns a glyph index back into a code through a reverse array that is
/// built on first use and cached. GetEntryById turns a code into an OffsetValue that wraps its
/// glyph index.
/// </summary>
internal sealed class GlyphMapper : IGlyphTable {
    private FontFile font;
    private uint[] reverseMap;
    internal GlyphMapper(FontFile font) {
        this.font = font;
    }
    /// <summary>
    /// Only OffsetValue keys are looked up; any other key, and every miss, returns 0.
    /// </summary>
    public uint GetOffset(EquatableKey key) {
        OffsetValue value = key as OffsetValue;
        if (value != null) {
            CharacterMap map = this.font.mhh().arql().aozt();
            if (map != null) {
                // When arzr() is 3 and wdj() is 0, no reverse lookup is done and 0 is returned.
                if (map.arzr() != 3 || map.wdj() != 0) {
                    // Built once, sized by arqi().arnf(), and filled for each listed code with a
                    // nonzero glyph; if two codes share a glyph, the later code in the list wins.
                    if (this.reverseMap == null) {
                        this.reverseMap = new uint[(int) this.font.mhh().arqi().arnf()];
                        uint glyphIndex;
                        System.Collections.Generic.List<uint> codes = map.kjs();
                        foreach (uint code in codes) {
                            glyphIndex = map.kjs((ushort) code);
                            if (glyphIndex != 0) {
                                this.reverseMap[(int) glyphIndex] = (ushort) code;
                            }
                        }
                    }
                    // Glyph indices outside the array's range fall through to 0.
                    if (value.GetRawValue() >= 0 && value.GetRawValue() < this.font.mhh().arqi().arnf()) {
                        return this.reverseMap[(int) value.GetRawValue()];
                    }
                }
            } else {
                // Without a CharacterMap, the glyph's name is resolved to a code, unless the name
                // equals the string decoded just below.
                if (this.font.mhh().arqo() != null) {
                    string glyphName = this.font.mhh().arqo().aues(value.GetRawValue());
                    if (glyphName != StringTable.DecodeString(2109496522)) {
                        return (ushort) GlyphNameMap.nau().nav(glyphName);
                    }
                }
            }
        }
        return 0;
    }
    public void SetOffset(uint glyphIndex, uint code) {
        this.font.mhh().arql().gvd(code, glyphIndex);
    }
    public EquatableKey GetEntry(uint code) {
        return this.GetEntryById(code);
    }
    /// <summary>
    /// Tries the CharacterMap first; with a map present it always returns an OffsetValue, even for
    /// glyph 0. The name path returns null for glyph 0, and the method throws only when neither
    /// source exists.
    /// </summary>
    public EquatableKey GetEntryById(uint code) {
        CharacterMap map = null;
        if (this.font.mhh().arql() != null) {
            map = this.font.mhh().arql().aozt();
        }
        uint glyphIndex = 0;
        if (map != null) {
            glyphIndex = this.LookupGlyph(map, code);
            return new OffsetValue(glyphIndex);
        }
        if (this.font.mhh().arqo() != null) {
            string glyphName = GlyphNameMap.nau().nav(code);
            glyphIndex = this.font.mhh().arqo().agze(glyphName);
            if (glyphIndex != 0) {
                return new OffsetValue(glyphIndex);
            }
        }
        if (this.font.mhh().arql() == null && this.font.mhh().arqo() == null) {
            throw new DecodeException2(StringTable.DecodeString(2109589336));
        }
        return null;
    }
    public EquatableKey GetEntryBySource(IGlyphSource source, uint code) {
        OffsetValue result = null;
        DimensionPair pair = source as DimensionPair;
        if (pair != null) {
            // Only DimensionPair sources are handled, and only the first map returned for the pair
            // is used; other sources give null.
            CharacterMap[] maps = this.font.mhh().arql().gvd(pair.Horizontal(), pair.Vertical());
            result = new OffsetValue(maps[0].kjs(code));
        }
        return result;
    }
    /// <summary>
    /// Indices at or above GlyphCount become 0; a code below 256 with no glyph is retried at 61440
    /// + code, so code 65 retries 61505.
    /// </summary>
    private uint LookupGlyph(CharacterMap map, uint code) {
        uint glyphIndex = map.kjs(code);
        if (glyphIndex < this.font.GlyphCount()) {
            if (glyphIndex == 0 && code < 256) {
                glyphIndex = map.kjs((ushort) (61440 + code));
            }
        } else {
            glyphIndex = 0;
        }
        return glyphIndex;
    }
}
