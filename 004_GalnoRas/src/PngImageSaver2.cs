/*
 * Saves the handler's whole document, cast to an Aspose.PSD image, into the stream as PNG, with
 * CadSettings.DefaultFontName as the replacement font.
 */
using System.Security.Cryptography;

internal sealed class PngImageSaver2 : ImageWriterBase
{
    private readonly AiPageHandler handler;
    private AiPageHandler Handler() { return this.handler; }
    protected internal override void SaveToStream(int pageNumber, System.IO.Stream stream)
    {
        Aspose.PSD.ImageOptions.PngOptions pngOptions = new Aspose.PSD.ImageOptions.PngOptions();
        pngOptions.DefaultReplacementFont = CadSettings.DefaultFontName;
        ((Aspose.PSD.Image)this.Handler().GetDocument()).Save(stream, pngOptions);
    }
}
