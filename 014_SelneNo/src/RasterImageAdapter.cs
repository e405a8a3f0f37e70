/*
 * Base adapter that exposes a cached pixel source of type T as raster image data, keeping only a
 * weak reference to the owning image. Palette and raw-data properties read from the cached source.
 * Raw and ARGB loading go through the image and a decoder from CreateDecoder. Disposing the
 * adapter disposes the source.
 */
using System;

internal abstract class RasterImageAdapter<T> : SelneNo.DisposableObject, IRasterImageData,
    IArgbPixelWriter, SelneNo.IRasterImageArgb32PixelLoader, SelneNo.IRasterImageRawDataLoader,
    IPixelLoaderSource, IProducer<T>
{
    protected readonly CachedDataItem<T> Source;
    private readonly WeakReference imageReference;

    private int bitsPerPixel;

    internal RasterImageAdapter(CachedDataItem<T> source, SelneNo.RasterImage image)
    {
        Source = source;
        imageReference = new WeakReference(image);
        DetectBitsPerPixel(image);
    }

    public int GetBitsPerPixel()
    {
        return bitsPerPixel;
    }

    public SelneNo.IColorPalette GetPalette()
    {
        return Source.ColorPalette;
    }

    public void SetPalette(SelneNo.IColorPalette palette)
    {
        Source.ColorPalette = palette;
    }

    /// <summary>
    /// Raw data is offered only when the source reports empty data, four bytes per pixel and the
    /// default fill.
    /// </summary>
    public bool IsRawDataAvailable =>
        Source.IsEmptyData() && Source.BytesPerPixel == 4 &&
        Source.HasDefaultFill();

    [SingleUseAttribute2]
    public SelneNo.RawDataSettings RawDataSettings => new()
    {
        PixelDataFormat = SelneNo.PixelDataFormat.Rgb32Bpp,
        LineSize = Source.GetWidth() * 4
    };

    public abstract void SaveArgb32Pixels(SelneNo.Rectangle rectangle, int[] pixels);

    public CachedDataItem<T> GetSource()
    {
        return Source;
    }

    public WeakReference GetImageReference()
    {
        return imageReference;
    }

    public CachedDataItem<T> Produce()
    {
        return Source;
    }

    /// <summary>
    /// The weak reference's Target becomes null once the image is collected, so loading requires
    /// the image to still be referenced elsewhere.
    /// </summary>
    public void LoadRawData(SelneNo.Rectangle rectangle, SelneNo.RawDataSettings rawDataSettings, SelneNo.IPartialRawDataLoader loader)
    {
        ((SelneNo.RasterImage)imageReference.Target).GetDefaultRawData(rectangle, loader, rawDataSettings);
    }

    public void LoadPartialArgb32Pixels(SelneNo.Rectangle rectangle, SelneNo.IPartialArgb32PixelLoader pixelLoader)
    {
        // The decoder is created on demand and its ARGB loader is wrapped around the caller's
        // loader. RectangleTiler then walks the rectangle, using the image as the progress source.
        PartialLoaderAdapter adapter =
            new PartialLoaderAdapter(CreateDecoder(true, GetSource()).CreateArgb32Loader(), pixelLoader);

        RectangleTiler.ProcessRegion(rectangle, (IPixelSource)adapter,
            (IProgressSource)imageReference.Target);
    }

    protected override void ReleaseManagedResources()
    {
        Source.Dispose();
        base.ReleaseManagedResources();
    }

    protected abstract RasterLoaderBase<T> CreateDecoder(bool createIfNotExists,
        CachedDataItem<T> source);

    /// <summary>
    /// Bits per pixel is never below 32: a null image, an error reading the value, or a smaller
    /// depth such as 8 all give 32, while 48 stays 48.
    /// </summary>
    protected void DetectBitsPerPixel(SelneNo.RasterImage image)
    {
        try
        {
            if (image == null)
            {
                bitsPerPixel = 32;
                return;
            }

            bitsPerPixel = image.BitsPerPixel;

            if (bitsPerPixel < 32)
            {
                bitsPerPixel = 32;
            }
        }
        catch (Exception)
        {
            bitsPerPixel = 32;
        }
    }
}
