/*
 * Maps glyph keys to unsigned offsets and back, with lookups by offset, by id, or by glyph source
 * plus id.
 */
using System;

internal interface IGlyphTable {
    UInt32 GetOffset(EquatableKey key);
    void SetOffset(UInt32 id, UInt32 offset);
    EquatableKey GetEntry(UInt32 offset);
    EquatableKey GetEntryById(UInt32 id);
    EquatableKey GetEntryBySource(IGlyphSource source, UInt32 id);
}
