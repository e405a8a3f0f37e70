/// <summary>
/// Collects the font data of an Aspose.Slides presentation as PresentationFontInfo entries, one for
/// each font and style that has bytes. If the presentation reports no fonts, it logs a warning and
/// returns an empty list. Otherwise it builds a case-insensitive set of embedded font names,
/// skipping blank ones. It then asks for Regular, Bold, Italic and BoldItalic bytes for each font
/// in that order. Each non-empty result adds one entry that records whether the name is embedded
/// and a format detected from the bytes and the name. A font with only regular and bold data
/// therefore gives two entries, regular first, and one font can give up to four.
/// </summary>
internal static class PresentationFontExtractor {
    internal static System.Collections.Generic.List<GalnoRas.Viewer.Fonts.PresentationFontInfo> ExtractPresentationFonts(Aspose.Slides.Presentation presentation, GalnoRas.Viewer.Logging.ILogger logger) {
        Aspose.Slides.IFontData[] fonts = presentation.FontsManager.GetFonts();
        if (EnumerableExtensions.IsEmptySequence<Aspose.Slides.IFontData>(fonts)) {
            logger.Warning(StringTable.Lookup(678720402));
            return new System.Collections.Generic.List<GalnoRas.Viewer.Fonts.PresentationFontInfo>(0);
        }
        Aspose.Slides.IFontData[] embeddedFonts = presentation.FontsManager.GetEmbeddedFonts();
        System.Collections.Generic.HashSet<string> embeddedNames = new System.Collections.Generic.HashSet<string>(System.StringComparer.OrdinalIgnoreCase);
        foreach (Aspose.Slides.IFontData embeddedFont in embeddedFonts) {
            if (!string.IsNullOrWhiteSpace(embeddedFont.FontName)) {
                embeddedNames.Add(embeddedFont.FontName);
            }
        }
        System.Collections.Generic.List<GalnoRas.Viewer.Fonts.PresentationFontInfo> result = new System.Collections.Generic.List<GalnoRas.Viewer.Fonts.PresentationFontInfo>(fonts.Length);
        for (int index = 0; index < fonts.Length; index++) {
            Aspose.Slides.IFontData font = fonts[index];
            bool isEmbedded;
            byte[] regularBytes = presentation.FontsManager.GetFontBytes(font, Aspose.Slides.FontStyleType.Regular);
            if (!EnumerableExtensions.IsEmptySequence<byte>(regularBytes)) {
                isEmbedded = embeddedNames.Contains(font.FontName);
                result.Add(new GalnoRas.Viewer.Fonts.PresentationFontInfo(font.FontName, GalnoRas.Viewer.Fonts.FontStyles.Regular, isEmbedded, regularBytes, FontFormatHelper.DetectFormatFromBytes(regularBytes, font.FontName)));
            }
            byte[] boldBytes = presentation.FontsManager.GetFontBytes(font, Aspose.Slides.FontStyleType.Bold);
            if (!EnumerableExtensions.IsEmptySequence<byte>(boldBytes)) {
                isEmbedded = embeddedNames.Contains(font.FontName);
                result.Add(new GalnoRas.Viewer.Fonts.PresentationFontInfo(font.FontName, GalnoRas.Viewer.Fonts.FontStyles.Bold, isEmbedded, boldBytes, FontFormatHelper.DetectFormatFromBytes(boldBytes, font.FontName)));
            }
            byte[] italicBytes = presentation.FontsManager.GetFontBytes(font, Aspose.Slides.FontStyleType.Italic);
            if (!EnumerableExtensions.IsEmptySequence<byte>(italicBytes)) {
                isEmbedded = embeddedNames.Contains(font.FontName);
                result.Add(new GalnoRas.Viewer.Fonts.PresentationFontInfo(font.FontName, GalnoRas.Viewer.Fonts.FontStyles.Italic, isEmbedded, italicBytes, FontFormatHelper.DetectFormatFromBytes(italicBytes, font.FontName)));
            }
            byte[] boldItalicBytes = presentation.FontsManager.GetFontBytes(font, Aspose.Slides.FontStyleType.BoldItalic);
            if (!EnumerableExtensions.IsEmptySequence<byte>(boldItalicBytes)) {
                isEmbedded = embeddedNames.Contains(font.FontName);
                result.Add(new GalnoRas.Viewer.Fonts.PresentationFontInfo(font.FontName, GalnoRas.Viewer.Fonts.FontStyles.BoldItalic, isEmbedded, boldItalicBytes, FontFormatHelper.DetectFormatFromBytes(boldItalicBytes, font.FontName)));
            }
        }
        return result;
    }
}
