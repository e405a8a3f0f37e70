/*
 * Represents an already-cached raster image with a fixed 32-bit pixel format, whose width and
 * height are kept in its own fields. It is filled once from another RasterImage through
 * RasterImageOperations, which also applies flags and performs equality checks. Pixel writes go to
 * an IImageLoader2 that SetDeviceContext must supply first. Caching, saving, dithering, rotating,
 * flipping and cropping all throw NotSupportedException.
 */
using System;
using System.IO;
using SelneNo;

internal sealed class CachedRasterImage2 : RasterImage
{
    private int width;
    private int height;
    private IImageLoader2 imageLoader;

    internal CachedRasterImage2(RasterImage rasterImage, int width, int height)
    {
        // Both sizes are stored before InitializeFrom runs, so the overridden Width and Height
        // already report the requested size while it runs.
        this.width = width;
        this.height = height;
        Initialize(rasterImage);
    }
    private void Initialize(RasterImage rasterImage)
    {
        (new RasterImageOperations()).InitializeFrom(this, rasterImage);
    }
    public override int Width
    {
        get
        {
            return this.width;
        }
    }

    public override int Height
    {
        get
        {
            return this.height;
        }
    }

    public override int BitsPerPixel
    {
        get
        {
            return 32;
        }
    }

    public override bool IsCached
    {
        get
        {
            return true;
        }
    }

    public override void Dither(DitheringMethod ditheringMethod, int bitsCount, IColorPalette customPalette)
    {
        throw new NotSupportedException();
    }

    public override void CacheData()
    {
        throw new NotSupportedException();
    }

    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        throw new NotSupportedException();
    }

    public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        throw new NotSupportedException();
    }

    public override void Rotate(float angle)
    {
        throw new NotSupportedException();
    }

    public sealed override void Crop(Rectangle rectangle)
    {
        throw new NotSupportedException();
    }

    public override void Crop(int leftShift, int rightShift, int topShift, int bottomShift)
    {
        throw new NotSupportedException();
    }

    protected override void SaveData(Stream stream)
    {
        throw new NotSupportedException("Saving is not supported");
    }
    private protected override void SaveArgb32PixelsInternal(Rectangle rectangle, int[] pixels)
    {
        // SetDeviceContext must have stored an IImageLoader2 beforehand; the rectangle and ARGB
        // pixels are handed straight to it.
        this.imageLoader.SaveArgb32Pixels(rectangle, pixels);
    }

    protected override void UpdateDimensions(int width, int height)
    {
        this.width = width;
        this.height = height;
        // Both fields are updated before the cache is invalidated.
        InvalidateCache(NullStubs.GetNullText());
    }

    internal override void ApplyFlags(int flags)
    {
        (new RasterImageOperations()).ApplyFlags(this, flags);
    }

    internal override void SetDeviceContext(object context)
    {
        // A MetafileDeviceContext is accepted but not kept, only an IImageLoader2 replaces the
        // stored loader, and any other object raises ArgumentException.
        if (!(context is IImageLoader2) && !(context is MetafileDeviceContext)) throw new ArgumentException("Object should be a Metafile Device Context");
        if (context is IImageLoader2) this.imageLoader = (IImageLoader2)context;
    }

    internal override bool IsEqual(EqualityStub other)
    {
        return (new RasterImageOperations()).Compare(this, other);
    }

    private void CopyFrom(Image image)
    {
        (new RasterImageOperations()).CopyFrom(this, image);
    }
}
