/*
 * For each font, saves it into a memory stream and derives a name and style set from the font's
 * names. It then detects the format from the saved bytes and stores those bytes at the font's
 * index in the result.
 */
using DraneZo;
using GalnoRas.Viewer.Fonts;
using System;
using System.IO;

/// <summary>
/// Builds one PdfFontInfo per font that DraneZo reports, keeping the same order and index.
/// </summary>
internal static class PdfFontExtractor
{
    internal static PdfFontInfo[] ExtractFontInfos(Document pdf)
    {
        DraneZo.Text.Font[] pdfFonts = pdf.FontUtilities.GetAllFonts();
        PdfFontInfo[] fonts = new PdfFontInfo[pdfFonts.Length];
        for (int i = 0; i < pdfFonts.Length; i++)
        {
            DraneZo.Text.Font pdfFont = pdfFonts[i];
            MemoryStream fontStream = new MemoryStream();
            pdfFont.Save(fontStream);
            // Rewinding lets format detection read from the first byte; ToArray later copies the
            // whole buffer regardless of position.
            fontStream.Position = 0;

            FontStyles fontStyles;
            string fontId = GetFontId(pdfFont.FontName, pdfFont.DecodedFontName, i, out fontStyles);
            FontFormat format = FontFormatHelper.DetectFormatFromStream(fontStream, fontId);
            PdfFontInfo fontInfo = new PdfFontInfo(fontId, fontStyles, pdfFont.IsEmbedded, pdfFont.IsAccessible, fontStream.ToArray(), format);
            fonts[i] = fontInfo;
        }

        return fonts;
    }

    private static string GetFontId(string fontName, string decodedFontName, int id, out FontStyles fontStyles)
    {
        fontStyles = FontStyles.Regular;
        string fontId = string.Empty;

        // Only characters from U+0001 to U+FFFC are kept, which drops NUL and U+FFFD and above.
        // The decoded name is tried first and the plain name only if nothing survives.
        for (int i = 0; i < decodedFontName.Length; ++i)
        {
            char ch = decodedFontName[i];
            if (ch > 0 && ch < 0xFFFD)
            {
                fontId += ch;
            }
        }

        if (fontId == string.Empty)
        {
            for (int i = 0; i < fontName.Length; ++i)
            {
                char ch = fontName[i];
                if (ch > 0 && ch < 0xFFFD)
                {
                    fontId += ch;
                }
            }

            if (fontId == string.Empty)
            {
                // When neither name keeps any character, the id becomes a looked-up prefix
                // followed by the index, e.g. index 3 gives the prefix plus "3", and styles stay
                // Regular.
                return StringTable.Lookup(678597259) + id;
            }
        }

        // The text after the last comma or hyphen is tried as styles and is cut off only when it
        // parses. So "Name,Suffix" becomes "Name" if FontStyles.TryParse accepts "Suffix".
        int separatorIndex = fontId.LastIndexOfAny(new char[] { ',', '-' });
        if (separatorIndex >= 0 && FontStyles.TryParse(fontId.Substring(separatorIndex + 1), out fontStyles))
        {
            fontId = fontId.Substring(0, separatorIndex);
        }

        return fontId;
    }
}
