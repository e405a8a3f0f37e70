/*
 * Saves the held document's payload, cast to an Aspose.PSD image, into the page stream as PNG,
 * using the configured default font name as the replacement font.
 */
using System.IO;

/// @x Renders document pages to PNG images
internal sealed class PngPageRenderer3 : PngViewBase
{
    private readonly AiFileHandler document;
    private AiFileHandler GetDocument() => document;

    protected internal override void WritePageStream(int documentPageNumber, Stream pageStream)
    {
        Aspose.PSD.ImageOptions.PngOptions options = new Aspose.PSD.ImageOptions.PngOptions();
        options.DefaultReplacementFont = pngOptions.DefaultFontName;

        ((Aspose.PSD.Image)GetDocument().Payload()).Save(pageStream, options);
    }
}
