/*
 * Picks a TIFF rasterizer for a pixel request and runs it through PixelPipeline.Process.
 * Sequential data uses a reader that is not given the rectangle; otherwise the planar
 * configuration chooses between the contiguous and non-contiguous readers. ReadPixels delivers
 * ARGB32 pixels and ReadRawPixels delivers raw data in the given settings. In both, the rasterizer
 * is disposed after processing, even when processing throws.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.ImageOptions;

internal sealed class TiffTileLoader2 : TiffLoaderBase
{
    public TiffTileLoader2(TiffOptions options, int width, int height, LoadOptions loadOptions)
        : base(options, width, height, loadOptions)
    {
    }

    public override void ReadPixels(TiffStreamReader reader, Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        TiffPlanarConfigs planarConfiguration = this.GetTiffOptions().PlanarConfiguration;
        TiffRasterizer rasterizer;
        if (!this.IsSequential())
        {
            if (planarConfiguration != TiffPlanarConfigs.Contiguous)
            {
                rasterizer = new TiffPartialLoader(this, reader, pixelLoader, rectangle, ((Image)this.GetSourceImage()).GetProgressHandler());
            }
            else
            {
                rasterizer = new TiffStripLoader2(this, reader, pixelLoader, rectangle, ((Image)this.GetSourceImage()).GetProgressHandler());
            }
        }
        else
        {
            rasterizer = new TiffPixelReader(this, reader, pixelLoader, ((Image)this.GetSourceImage()).GetProgressHandler());
        }

        using (rasterizer)
        {
            // The rasterizer must implement IRegionSetter and the load options IProgressReporter,
            // or these casts throw InvalidCastException.
            PixelPipeline.Process(rectangle, (IRegionSetter)rasterizer, (IProgressReporter)this.GetLoadOptions());
        }
    }

    public override void ReadRawPixels(TiffStreamReader reader, Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        TiffRasterizer rasterizer;
        // Same three-way choice as ReadPixels with the checks in a different order; the sequential
        // reader again gets no rectangle.
        if (this.IsSequential())
        {
            rasterizer = new TiffStripReader2(this, reader, rawDataSettings, rawDataLoader);
        }
        else if (this.GetTiffOptions().PlanarConfiguration == TiffPlanarConfigs.Contiguous)
        {
            rasterizer = new TiffStripLoader(this, reader, rawDataSettings, rawDataLoader, rectangle);
        }
        else
        {
            rasterizer = new TiffTileReader2(this, reader, rawDataSettings, rawDataLoader, rectangle);
        }

        using (rasterizer)
        {
            PixelPipeline.Process(rectangle, (IRegionSetter)rasterizer, (IProgressReporter)this.GetLoadOptions());
        }
    }
}
