/*
 * Extracts all text at construction, initializes the lines from it, then disposes the extractor.
 */
using System.IO;

internal sealed class PdfTextExtractor : TextLines
{
    public PdfTextExtractor(Stream a, GalnoRas.Parser.Options.LoadOptions s)
    {
        using (var asIPdfTypeExtractor = PdfLoader.OpenTypeExtractor(a, s))
        {
            var @as = asIPdfTypeExtractor.ExtractAllText();
            Initialize(@as);
        }
    }
}
