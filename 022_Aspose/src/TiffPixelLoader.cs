/*
 * Loads TIFF pixels either as ARGB32 or as raw data by building a loader and handing it to
 * PixelPipeline.gry, together with the requested rectangle and the load options as progress
 * reporter. When asob() is true, the loader is built for the whole image, zht() by zhu() from the
 * origin, rather than for the requested rectangle. The pipeline still receives the original
 * rectangle in both cases.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Tiff.FileManagement;
using Aspose.PSD.ImageOptions;

internal sealed class TiffPixelLoader : TiffLoaderBase
{
	public TiffPixelLoader(TiffOptions tiffOptions, int width, int height, LoadOptions loadOptions)
        : base(tiffOptions, width, height, loadOptions)
    {
    }

	public override void ReadPixels(TiffStreamReader reader, Rectangle rect, IPartialArgb32PixelLoader loader)
    {
        Rectangle correctedRect = asob() ? new Rectangle(0, 0, zht(), zhu()) : rect;
        IBufferEstimator pixelLoader = asob()
            ? (IBufferEstimator)new TiffRegionLoader(this, reader, loader, correctedRect)
            : new TiffPartialPixelLoader2(this, reader, loader, rect);
        ((IInfoHolder)pixelLoader).Options(((Image)zhr()).jli());
        PixelPipeline.gry(rect, (IRegionSetter)pixelLoader, (IProgressReporter)GetLoadOptions());
    }

	public override void ReadRawPixels(TiffStreamReader reader, Rectangle rect, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        Rectangle correctedRect = asob() ? new Rectangle(0, 0, zht(), zhu()) : rect;
        TiffRawDataLoaderBase rawLoader = asob()
            ? (TiffRawDataLoaderBase)new TiffRawDataLoader(this, reader, rawDataSettings, loader, correctedRect)
            : new fpf(this, reader, rawDataSettings, loader, correctedRect);

        // The raw loader is disposed once the pipeline returns or throws.
        using (rawLoader)
        {
            PixelPipeline.gry(rect, (IRegionSetter)rawLoader, (IProgressReporter)GetLoadOptions());
        }
    }
}
