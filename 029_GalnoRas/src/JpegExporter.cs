/*
 * Writes one page as JPEG by saving the handler's payload with the configured quality, adding
 * rasterization settings when the handler reports vector content.
 */
using System.IO;
using SelneNo.ImageOptions;

internal sealed class JpegExporter : JpgViewHandlerBase
{
    #region Fields

    private readonly ImageDocumentHandler handler;

    #endregion

    #region Methods

    private ImageDocumentHandler GetHandler()
    {
        return handler;
    }

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        var jpegOptions = new JpegOptions();
        jpegOptions.Quality = (int)options.Quality;
        // Non-vector content is saved with quality alone.
        if (GetHandler().IsVector())
            jpegOptions.VectorRasterizationOptions = GetHandler().CreateRasterizationOptions();
        GetHandler().Payload().Save(output, jpegOptions);
    }

    #endregion
}
