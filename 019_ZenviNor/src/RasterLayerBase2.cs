/*
 * Base for TIFF raster layers. It keeps a TiffInfo built from the image options and the cache node
 * given at construction. Subclasses supply SetBounds and MeasureArea, and shared helpers test
 * sample depth and pick a pixel codec by photometric type.
 */
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using Rectangle = ZenviNor.Rectangle;

internal abstract class RasterLayerBase2 : DisposableObject, IBoundsMeasurable, IBoundsAware, IDataHolder
{
    private readonly TiffInfo tiffInfo;
    private readonly CacheNode cache;

    protected RasterLayerBase2(TiffImageOptions options, CacheNode frameHeader)
    {
        this.cache = frameHeader;
        this.tiffInfo = new TiffInfo(options);
    }

    public CacheNode GetData()
    {
        return cache;
    }

    public void SetData(CacheNode value)
    {
    }

    protected TiffInfo GetLayerSettings()
    {
        return tiffInfo;
    }

    public abstract void SetBounds(Rectangle x);

    public abstract ulong MeasureArea();

    /// <summary>
    /// Multiplies in long: width 20, height 10 and MeasureArea 3 give MeasureHeight 20 × 3 = 60,
    /// and this returns 10 × 60 = 600.
    /// </summary>
    public ulong MeasureWidth(Rectangle area)
    {
        return (ulong)(area.Height * (long)MeasureHeight(area));
    }

    public ulong MeasureHeight(Rectangle area)
    {
        return (ulong)(area.Width * (long)this.MeasureArea());
    }

    /// <summary>
    /// True only for an IClipper page whose bits-per-sample entries are all 16. An IClipper page
    /// with an empty list also gives true.
    /// </summary>
    protected static bool AreAllCodesSixteen(IRegionFiller page, TiffRasterBase header)
    {
        bool canApply = false;

        if (page is IClipper)
        {
            canApply = true;
            foreach (ushort bitsPerSample in header.GetImageData().GetOptions().GetBitsPerSample())
            {
                if (bitsPerSample != 16)
                {
                    canApply = false;
                    break;
                }
            }
        }

        return canApply;
    }

    /// <summary>
    /// Returns null for a missing page or missing pixel data, for Separated with an ICC profile,
    /// and for any other photometric type. The last codec argument is true while the cache node has
    /// no items.
    /// </summary>
    protected IClippable CreateRasterLayer(TiffInfo page, Rectangle area, EntityAppearance bounds)
    {
        if (page == null || page.PixelData == null)
        {
            return null;
        }
        if (page.Photometric == TiffPhotometrics.Separated && page.IccProfile == null)
        {
            return new BigEndianIntPacker(page.PixelData, bounds, area, !this.GetData().HasItems());
        }
        if (page.Photometric == TiffPhotometrics.Rgb)
        {
            return new RgbPixelCodec(page.PixelData, bounds, area, !this.GetData().HasItems());
        }
        return null;
    }
}
