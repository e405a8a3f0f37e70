/*
 * Saves one page of the renderer's payload as JPEG using the configured quality; vector sources
 * also get the renderer's rasterization options.
 */
using System.IO;
using SelneNo.ImageOptions;

internal sealed class JpegPageExporter : JpgViewHandlerBase
{
    private readonly VectorImageRenderer renderer;

    private VectorImageRenderer GetRenderer()
    {
        return this.renderer;
    }

    protected internal override void WritePageStream(int pageNumber, Stream output)
    {
        JpegOptions jpegOptions = new JpegOptions();
        jpegOptions.Quality = this.options.Quality;
        if (this.GetRenderer().IsVectorFormat())
        {
            jpegOptions.VectorRasterizationOptions = this.GetRenderer().CreateRasterizationOptions();
        }
        // pageNumber is one-based, so page 1 reads Pages[0].
        this.GetRenderer().Payload().Pages[pageNumber - 1].Save(output, jpegOptions);
    }
}
