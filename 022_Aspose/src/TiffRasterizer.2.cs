/*
 * Abstract base for TIFF region rasterizers. It snapshots the TIFF options once, fixes the block
 * kind at construction, and sizes buffers as height times width times the bytes per pixel the
 * subclass reports. CanLoadAsArgb64 and CreateLoader help subclasses choose a pixel-loading path.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Ai;
using Aspose.PSD.FileFormats.Tiff;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.ImageOptions;

internal abstract class TiffRasterizer : DisposableObject, IBufferEstimator, IRegionSetter, IInfoHolder
{
    readonly TiffOptionsSnapshot tiffData;
    readonly BlockKind options;

    protected TiffRasterizer(TiffOptions config, BlockKind bpc) 
    {
        options = bpc;
        tiffData = new TiffOptionsSnapshot(config);
    }

    public BlockKind Options
    {
        get
        {
            return options;
        }

        // Assignments are ignored, so Options always keeps the value passed to the constructor.
        set
        {
        }
    }

    protected TiffOptionsSnapshot GetTiffData()
    {
        return tiffData;
    }

    public ulong EstimateBytes(Rectangle rectangle)
    {
        return (ulong)rectangle.Height * EstimateStride(rectangle);
    }

    public ulong EstimateStride(Rectangle rectangle)
    {
        return (ulong)rectangle.Width * this.GetRequiredBytes();
    }

    public abstract void SetRegion(Rectangle rectangle);

    public abstract ulong GetRequiredBytes();

	protected static bool CanLoadAsArgb64(IPartialArgb32PixelLoader partialPixelLoader, LoadSource subFileDirectory)
    {
        bool flag = false;
        // 64-bit loading is allowed only if the loader supports it and every bits-per-sample entry
        // is 16. For example, {16, 16, 16} passes and {16, 8, 16} fails, while an empty list
        // passes.
        if (partialPixelLoader is IPartialArgb64PixelLoader)
        {
            flag = true;
            {
                foreach (ushort bitsPerSample in subFileDirectory.zhr().albn().BitsPerSample)
                {
                    if (bitsPerSample != 16)
                    {
                        flag = false;
                        break;
                    }
                }
            }
}
        return flag;
    }

    protected IRegionReader CreateLoader(TiffOptionsSnapshot imageData, Rectangle imageRectangle, LoadOptions options)
    {
        // A loader is created only when there is an ICC profile, for separated data without ink
        // names or for RGB data. Every other case returns null, so callers need their own
        // fallback.
        if (imageData != null && imageData.iccProfile != null)
        {
            if (imageData.photometric == TiffPhotometrics.Separated && imageData.inkNames == null)
            {
                return new SeparatedPixelLoader(imageData.iccProfile, options, imageRectangle, !this.Options.aqzu());
            }

            if (imageData.photometric == TiffPhotometrics.Rgb)
            {
                return new RgbRawLoader(imageData.iccProfile, options, imageRectangle, !this.Options.aqzu());
            }
        }

        return null;
    }
}
