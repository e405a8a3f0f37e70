/*
 * Maps text to an array of glyph keys and resolves one key to its Canvas entry.
 */
using System;

internal interface IGlyphLookup {
    EquatableKey[] FindGlyphs(String text);
    Canvas FindEntry(EquatableKey key);
}
