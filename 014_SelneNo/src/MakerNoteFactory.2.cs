using SelneNo.Exif;
using SelneNo.FileFormats.Tiff;

/// <summary>
/// Exif Helper
/// </summary>
internal static class MakerNoteFactory
{
    /// <summary>The make notes</summary>
    /// <returns>The returned makenotes</returns>
    public static MakerNote[] CreateMakerNotes(TiffDataType[] value, string make)
    {
        // Returns null both when the make is not recognised and when no reader is selected.
        MakerNoteReader target = GetMakeNote(value, make);
        return (target != null) ? target.GetMakerNotes() : null;
    }

    /// <summary>Gets the make note.</summary>
    /// <param name="value">The value.</param>
    /// <param name="make">The make.</param>
    /// <returns>The returned makernote</returns>
    private static MakerNoteReader GetMakeNote(TiffDataType[] value, string make)
    {
        // Matching ignores case because the make is upper-cased first; a null make throws here.
        string n = make.ToUpper();
        if (n == StringTable.GetString(1522907649))
        {
            return new TiffMakerNoteExtractor(value);
        }
        // Exactly two makes are recognised; anything else gets no maker-note reader.
        if (n != StringTable.GetString(1522907893))
        {
            return null;
        }
        return new MakerNoteReader2(value);
    }
}
