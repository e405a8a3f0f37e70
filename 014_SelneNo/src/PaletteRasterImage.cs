/*
 * Abstract base for raster images whose pixels live in a cached store of type T0. One constructor
 * lets the subclass create the store from size, tracker and palette. The other wraps a given ARGB
 * pixel array in ArgbCachedData. GetPixelStore and Produce expose the store, which also carries
 * the color palette and is disposed with the image's managed resources. Raw data is described only
 * for 4-byte pixels, and pixel loading goes to CachedImage's default routines.
 */
using System;
using SelneNo;

[Configuration(FormatKind.Internal)]
internal abstract class PaletteRasterImage<T0> : RasterImageLoaderBase, IRasterCacheOwner, IRasterImageData, IArgbPixelWriter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPixelLoaderSource, IProducer<T0>
{
    [Serialized]
    private CachedDataItem<T0> _internalImage;

    [Serialized]
    private int _spWidth;

    [Serialized]
    private int _height;

    [Serialized]
    private MemoryTracker _memoryTracker;

    [Serialized]
    private Int32 _bitsPerPixel;

    public abstract void SaveArgb32Pixels(Rectangle rectangle, Int32[] pixels);

    public abstract IRasterImageData CreateCacheFromImage(RasterImage image);

    protected abstract RasterLoaderBase<T0> CreateLoader(bool useCache, CachedDataItem<T0> data);

    protected abstract CachedDataItem<T0> CreatePixelStore(Int32 width, Int32 height, MemoryTracker tracker, IColorPalette palette);

    internal PaletteRasterImage(Int32 width, Int32 height, IColorPalette palette, MemoryTracker tracker, Int32 bitsPerPixel)
    {
        _spWidth = width;
        _height = height;
        _bitsPerPixel = bitsPerPixel;
        // CreatePixelStore is a virtual call made from the constructor, so a subclass override
        // runs before that subclass's own constructor body and cannot rely on its fields.
        _internalImage = CreatePixelStore(width, height, tracker, palette);
        _memoryTracker = tracker;
    }

    internal PaletteRasterImage(int width, int height, MemoryTracker tracker, Int32 bitsPerPixel, Int32[] pixels)
    {
        _spWidth = width;
        _height = height;
        _bitsPerPixel = bitsPerPixel;
        // The cast through object with as gives null when ArgbCachedData is not a
        // CachedDataItem<T0> for this T0, and _internalImage is then left null.
        _internalImage = (object)new ArgbCachedData(width, height, tracker, pixels) as CachedDataItem<T0>;
        _memoryTracker = tracker;
    }

    [DefaultConstructor]
    private protected PaletteRasterImage()
    {
    }

    public Int32 GetBitsPerPixel()
    {
        return _bitsPerPixel;
    }

    public override IColorPalette GetColorPalette()
    {
        return _internalImage.ColorPalette;
    }

    public override void SetColorPalette(IColorPalette palette)
    {
        _internalImage.ColorPalette = palette;
    }

    public override Boolean IsRawDataAvailable
    {
        get
        {
            // True only when all three conditions hold; any bytes-per-pixel value other than 4
            // gives false.
            return _internalImage.IsEmptyData() && _internalImage.HasDefaultFill() && _internalImage.BytesPerPixel == 4;
        }
    }

    [SingleUseAttribute2]
    public override RawDataSettings RawDataSettings
    {
        get
        {
            if (this._internalImage.BytesPerPixel != 4)
            {
                throw new NotSupportedException();
            }

            // LineSize is width × 4 to match the 4-byte check above; e.g. 100 pixels wide gives
            // 400 bytes per line.
            return new RawDataSettings()
            {
                PixelDataFormat = PixelDataFormat.Rgb32Bpp,
                LineSize = _internalImage.GetWidth() * 4
            };
        }
    }

    internal CachedDataItem<T0> GetPixelStore()
    {
        return _internalImage;
    }

    public override void LoadRawData(Rectangle a, RawDataSettings b, IPartialRawDataLoader c)
    {
        // The shared loader takes its arguments as rectangle, loader, settings, which differs from
        // this method's order.
        CachedImage.GetDefaultRawData(a, c, b);
    }

    public override void LoadPartialArgb32Pixels(Rectangle a, IPartialArgb32PixelLoader b)
    {
        CachedImage.DefaultLoadPartialArgb32Pixels(this, a, b);
    }

    public CachedDataItem<T0> Produce()
    {
        return _internalImage;
    }

    protected override void ReleaseManagedResources()
    {
        // The store is disposed before the base releases its own resources.
        _internalImage.Dispose();
        base.ReleaseManagedResources();
    }
}
