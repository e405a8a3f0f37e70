/*
 * A 32-bit RasterImage with a fixed width and height. Binding to a source, change notification,
 * attaching an image and replacing the loader are all passed to EmbeddedResourceHost's rjh, with
 * this image and the relevant values as arguments. Most editing and caching members throw
 * NotSupportedException. RotateFlip works by choosing a loader for the transform type, running the
 * image's pixels through it under the alyc lock, and handing the loader and its size to
 * ReplaceLoader. Pixel saves and palette changes go to pixelLoader.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.ProgressManagement;

internal sealed class TransformedRasterImage : RasterImage
{
    private readonly int width;
    private readonly int height;
    private IPixelLoader pixelLoader;

    internal TransformedRasterImage(Aspose.PSD.RasterImage source, Size size)
        : this(source, size.Width, size.Height)
    { }

    internal TransformedRasterImage(Aspose.PSD.RasterImage source, int width, int height)
    {
        // The sizes are set before BindSource, so they are already in place when this image is
        // passed to the host.
        this.width = width;
        this.height = height;
        BindSource(source);
    }

    void BindSource(Aspose.PSD.RasterImage source)
    {
        object[] args = new object[] { this, source };
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    public override int Width
    {
        get
        {
            return width;
        }
    }

    public override int Height
    {
        get
        {
            return height;
        }
    }

    public override int BitsPerPixel
    {
        get
        {
            // Always 32, whatever the source's depth.
            return 32;
        }
    }

    /// <summary>
    /// IsCached and CacheData both throw, so caching can't be queried or forced on this image.
    /// </summary>
    public override bool IsCached
    {
        get
        {
            throw new NotSupportedException();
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
        // The only transform override that does work; Rotate, Crop and Dither all throw.
        ApplyRotateFlip(rotateFlipType);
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
        throw new NotSupportedException();
    }

    protected override void SavePixelsInternal(Rectangle rectangle, int[] pixels)
    {
        // pixelLoader must be set before any save, or this throws NullReferenceException.
        pixelLoader.SaveArgb32Pixels(rectangle, pixels);
    }

    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        ((IPaletteHolder)pixelLoader).Palette(newPalette);
        // The loader's palette is updated before the base handler runs.
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    internal override void NotifyChanged(object state)
    {
        object[] args = new object[] { this, state };
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    void AttachImage(Aspose.PSD.Image image)
    {
        object[] args = new object[] { this, image };
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    internal void ApplyRotateFlip(RotateFlipType rotateFlipType)
    {
        Argb32PixelLoader loader;
        // Holding alyc keeps two callers from transforming at once. alyi(true) and alyj(true)
        // bracket the work, and the outer finally makes alyj run even when the work throws.
        lock (alyc)
        {
            alyi(true);
            try
            {
                // A 180-degree turn equals flipping both axes, so Rotate180FlipXY, like
                // RotateNoneFlipNone, leaves the pixels unchanged. Nothing is loaded or notified
                // for these two.
                if (rotateFlipType != RotateFlipType.Rotate180FlipXY && rotateFlipType != RotateFlipType.RotateNoneFlipNone)
                {
                    // Three progress steps are added, one each for the Initialization, Processing
                    // and Finalization events raised below.
                    ProgressHelper.TryExtendMaximum(this, 3);
                    ProgressHelper.TryRaiseEvent(this, EventType.Initialization);
                    loader = null;
                    try
                    {
                        // Each case pairs two equivalent transforms; for example, Rotate180FlipX
                        // equals RotateNoneFlipY. The four quarter-turn cases build their loader
                        // as Height by Width and swap the resolutions, because the result is
                        // Height wide and Width tall.
                        switch (rotateFlipType)
                        {
                            case RotateFlipType.Rotate180FlipNone:
                            case RotateFlipType.RotateNoneFlipXY:
                                loader = new IdentityLoader(Width, Height);
                                break;
                            case RotateFlipType.Rotate180FlipX:
                            case RotateFlipType.RotateNoneFlipY:
                                loader = new PixelBufferWriter2(Width, Height);
                                break;
                            case RotateFlipType.RotateNoneFlipX:
                            case RotateFlipType.Rotate180FlipY:
                                loader = new FlippedRowProcessor(Width, Height);
                                break;
                            case RotateFlipType.Rotate270FlipNone:
                            case RotateFlipType.Rotate90FlipXY:
                                loader = new VerticalFlipProcessor(Height, Width);
                                SwapResolutions();
                                break;
                            case RotateFlipType.Rotate270FlipX:
                            case RotateFlipType.Rotate90FlipY:
                                loader = new RotatedWriter(Height, Width);
                                SwapResolutions();
                                break;
                            case RotateFlipType.Rotate90FlipNone:
                            case RotateFlipType.Rotate270FlipXY:
                                loader = new RotatedPixelWriter(Height, Width);
                                SwapResolutions();
                                break;
                            case RotateFlipType.Rotate90FlipX:
                            case RotateFlipType.Rotate270FlipY:
                                loader = new IntRowWriter(Height, Width);
                                SwapResolutions();
                                break;
                            default:
                                throw new Aspose.PSD.CoreExceptions.ImageException("Unknown flip type");
                        }
                        RasterDispatcher imageLoader = RasterDispatcher.GetInstance();
                        loader.Options(jli());
                        ProgressHelper.TryRaiseEvent(this, EventType.Processing);
                        imageLoader.DispatchRasterInt(this, imageLoader.GetHashCode() ^ GetHashCode());
                        // The pixels of base.Bounds are pushed through the loader. The loader must
                        // implement IPartialArgb32PixelLoader, or the cast throws
                        // InvalidCastException.
                        imageLoader.DispatchRasterRegion(this, base.Bounds, (Aspose.PSD.IPartialArgb32PixelLoader)loader);
                        ProgressHelper.TryRaiseEvent(this, EventType.Finalization);
                        // The loader's own size, already swapped for quarter turns, is passed to
                        // ReplaceLoader together with the loader.
                        ReplaceLoader(loader.GetSize().Width, loader.GetSize().Height, loader);
                    }
                    finally
                    {
                        // NotifyChanged runs even when loading failed. The loader is disposed
                        // after ReplaceLoader has received it. If the switch threw, loader is
                        // still null and Dispose is skipped.
                        NotifyChanged(true);

                        if (loader != null)
                        {
                            loader.Dispose();
                        }
                    }
                }
            }
            finally
            {
                alyj(true);
            }
        }
    }

    void ReplaceLoader(int newWidth, int newHeight, Argb32PixelLoader loader)
    {
        object[] args = new object[] { this, newWidth, newHeight, loader };
        EmbeddedResourceHost.GetHostInstance().rjh(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    void LoadPixels(Aspose.PSD.IRasterImageArgb32PixelLoader loader, int columns, int rows)
    {
        try
        {
            // aoiv runs on the loader, and NotifyChanged follows even if aoiv throws.
            aoiv(loader);
        }
        finally
        {
            NotifyChanged(true);
        }
    }

    /// <summary>
    /// Swaps only when the two differ. For example, 72 by 96 becomes 96 by 72, so each resolution
    /// stays with its physical axis after a quarter turn.
    /// </summary>
    void SwapResolutions()
    {
        double horizontal = HorizontalResolution;
        double vertical = VerticalResolution;
        if (horizontal != vertical)
        {
            HorizontalResolution = vertical;
            VerticalResolution = horizontal;
        }
    }
}
