/*
 * Lists GlyphBase entries, all of them or by string, and maps each one to a CachedPage.
 */
using SelneNo.FileFormats.Eps.Consts;

internal interface IEntryCollection
{
    FontKind GetRootEntry();

    GlyphBase[] GetAllEntries();

    GlyphBase[] FindEntries(string p0);

    CachedPage GetEntryStream(GlyphBase p0);
}
