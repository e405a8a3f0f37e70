/*
 * Saves the handler's document as PNG. It uses the document's original PNG options when present,
 * or new ones otherwise, and sets vector rasterization options only when the handler requires
 * them.
 */
using System.IO;

using SelneNo.ImageOptions;

internal sealed class PngImageSaver : ImageWriterBase
{
    private readonly ImageViewHandler handler;

    private ImageViewHandler GetHandler() => handler;

    protected internal override void SaveImage(int pageIndex, Stream s)
    {
        PngOptions fromImage = GetHandler().GetDocument().GetOriginalOptions() as PngOptions;
        PngOptions pngOptions = fromImage != null ? fromImage : new PngOptions();
        if (GetHandler().RequiresVectorRasterization())
        {
            pngOptions.VectorRasterizationOptions = GetHandler().CreateRasterizationOptions();
        }

        GetHandler().GetDocument().Save(s, pngOptions);
    }
}
