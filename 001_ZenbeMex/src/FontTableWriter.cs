/*
 * Writes the document's font table through a WordML writer. It first writes four default font
 * slots, each resolved against the document theme, then one element for each entry in
 * document.FontInfos, then closes the table. A font-embedding warning may follow. Every brdo call
 * that takes a name is matched later by a brdo() call with no argument.
 */
using ZenbeMex;
using ZenbeMex.Themes;
using ZenbeMex.Fonts;
using ZenbeMex.Styles;

internal static class FontTableWriter
{
    internal static void WriteFontTable(Document document, WordMlWriter2 writer)
    {
        writer.brdo(StringTable.cgza(1247777001));
        writer.brdo(StringTable.cgza(1247378186));
        // The four slots are read from fiwv(), and each value goes through
        // ThemeFontReference.Resolve with the theme before it is written.
        PropertyBag4 fonts = document.Styles.fiwv();
        Theme theme = document.fcrz();
        writer.brdp(StringTable.cgza(1247771621), ThemeFontReference.Resolve((object) fonts.AsciiFont(), theme));
        writer.brdp(StringTable.cgza(1247771493), ThemeFontReference.Resolve((object) fonts.dhdm(), theme));
        writer.brdp(StringTable.cgza(1247771477), ThemeFontReference.Resolve((object) fonts.dhdn(), theme));
        writer.brdp(StringTable.cgza(1247771533), ThemeFontReference.Resolve((object) fonts.dhdo(), theme));
        // Closes the element opened second, right after the four defaults; the first one stays
        // open until after the loop.
        writer.brdo();

        foreach (FontInfo item in document.FontInfos)
        {
            writer.brdo(StringTable.cgza(1247638132));
            writer.brdp(StringTable.cgza(1247640607), item.Name);
            mai.cstz(item, writer, SaveFormat.WordML);
            // Panose is optional and its element is left out when it is null.
            if (item.Panose != null)
            {
                writer.eycm(StringTable.cgza(1247378173), StringHelper.dwld(item.Panose));
            }

            writer.eycm(StringTable.cgza(1247637493), FormatHelper.FormatIntWidthB(item.Charset));
            writer.eycm(StringTable.cgza(1247637448), LineStyleParser.dufu(item.Family));
            // A bare flag element is written only for fonts that are not TrueType; TrueType fonts
            // get nothing here.
            if (!item.IsTrueType)
            {
                writer.brds(StringTable.cgza(1247637433));
            }

            writer.eycm(StringTable.cgza(1247637421), WordEnumConverter.FormatFontPitch(item.Pitch));
            // When fgah() is null the whole nested block is skipped; otherwise six values are
            // taken from it at offsets 0 through 20 in steps of 4.
            if (item.fgah() != null)
            {
                writer.brdo(StringTable.cgza(1247637407));
                writer.brdp(StringTable.cgza(1247378156), ContentFormatter.bphj(item.fgah(), 0));
                writer.brdp(StringTable.cgza(1247378142), ContentFormatter.bphj(item.fgah(), 4));
                writer.brdp(StringTable.cgza(1247378120), ContentFormatter.bphj(item.fgah(), 8));
                writer.brdp(StringTable.cgza(1247378106), ContentFormatter.bphj(item.fgah(), 12));
                writer.brdp(StringTable.cgza(1247378100), ContentFormatter.bphj(item.fgah(), 16));
                writer.brdp(StringTable.cgza(1247378086), ContentFormatter.bphj(item.fgah(), 20));
                writer.brdo();
            }

            writer.brdo();
        }

        // Closes the outermost element opened at the start.
        writer.brdo();
        // The table is already complete at this point, so this only raises a warning through
        // document.WarningCallback and does not change the output.
        if (document.fdfb().cwhx)
        {
            WarningDispatcher.dcsu(document.WarningCallback, WarningType.FontEmbedding,
                WarningSource.WordML, StringTable.cgza(1247319663),
                new object[] { StringTable.cgza(1247378064) });
        }
    }
}
