/*
 * Saves a page as JPEG through the held exporter, using RenderSettings3.Quality as the quality;
 * the page index argument is not used.
 */
using System.IO;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

internal sealed class JpegImageWriter2 : JpgViewBase
{
    private readonly ImageExporter2 exporter;

    private ImageExporter2 GetExporter()
    {
        return exporter;
    }

    protected internal override void WritePage(int index, Stream stream)
    {
        JpegOptions jpegOptions = new JpegOptions();
        jpegOptions.Quality = (int)RenderSettings3.Quality;
        GetExporter().Save(stream, jpegOptions);
    }
}
