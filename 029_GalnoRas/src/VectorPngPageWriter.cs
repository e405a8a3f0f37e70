/*
 * Writes a page as PNG by saving the handler's payload. It reuses the payload's original
 * PngOptions when there are any and adds rasterization options for vector content.
 */
using System.IO;
using SelneNo.ImageOptions;

internal sealed class VectorPngPageWriter : PngViewBase
{
    private readonly ImageDocumentHandler handler;
    private ImageDocumentHandler GetHandler()
    {
        return handler;
    }
    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        SelneNo.ImageOptionsBase originalOptions = GetHandler().Payload().GetOriginalOptions();
        // The as-cast keeps the very object the payload returned, so setting
        // VectorRasterizationOptions below changes it in place.
        PngOptions pngOptions = (originalOptions is PngOptions) ? originalOptions as PngOptions : new PngOptions();
        if (GetHandler().IsVector())
        {
            pngOptions.VectorRasterizationOptions = GetHandler().CreateRasterizationOptions();
        }
        GetHandler().Payload().Save(output, pngOptions);
    }
}
