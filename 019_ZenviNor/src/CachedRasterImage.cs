/*
 * Holds a raster image in a 32-bit pixel buffer of fixed width and height, built either from
 * another raster image or from a load source. Each build creates a PixelBuffer from the stored
 * size, acjk() and DataSource, and passes it through __n838ff21f8930aa047df21549. The result is
 * stored in azjp and handed to dhnk. Pixel reads and palette changes are then forwarded to that
 * buffer.
 */
using System;
using ZenviNor;

internal sealed partial class CachedRasterImage : RasterImage
{
    /// <summary>
    /// Width and height are stored before Initialize runs, because the buffer is sized from them.
    /// </summary>
    internal CachedRasterImage(RasterImage source, int width, int height)
    {
        this.azjn = width;
        this.azjo = height;
        this.Initialize(source);
    }

    private void Initialize(RasterImage source)
    {
        DisposableHandle handle = (DisposableHandle) null;
        try
        {
            handle = new PixelBuffer(this.azjn, this.azjo, this.acjk(), this.DataSource);
            handle = ((PixelBuffer) handle).__n838ff21f8930aa047df21549(source);
            this.azjp = handle;
            this.dhnk(this.azjp);
            // With a null source the buffer is built, but no pixels are loaded from an image.
            if (source != null)
                this.LoadFromImage(source);
        }
        catch
        {
            // If any step fails, the buffer is disposed when it implements IDisposable, and the
            // exception is rethrown.
            if (handle is IDisposable disposable)
                disposable.Dispose();
            throw;
        }
    }

    public override int GetWidth()
    {
        return this.azjn;
    }

    public override int GetHeight()
    {
        return this.azjo;
    }

    public override int GetBitsPerPixel()
    {
        return 32;
    }

    protected override void ReadArgbPixels(
      Rectangle area,
      int[] pixels)
    {
        this.azjp.__n2d922a9ab51ab5a314decd65(area, pixels);
    }

    protected override void SetPalette(
      IColorPalette oldPalette,
      IColorPalette newPalette)
    {
        // The buffer receives the new palette before the base method runs.
        this.azjp.__n0a54c8563bf8a1e0b79744ed(newPalette);
        base.SetPalette(oldPalette, newPalette);
    }

    internal override void LoadFromSource(object source)
    {
        // LoadOptions are unwrapped with bxjv() before the base load, and the buffer is then
        // rebuilt from this image.
        if (source is LoadOptions)
            source = ((LoadOptions) source).bxjv();
        base.LoadFromSource(source);
        DisposableHandle handle = (DisposableHandle) null;
        try
        {
            handle = new PixelBuffer(this.azjn, this.azjo, this.acjk(), this.DataSource);
            handle = ((PixelBuffer) handle).__n838ff21f8930aa047df21549(this);
            this.azjp = handle;
            this.dhnk(this.azjp);
        }
        catch
        {
            if (handle is IDisposable disposable)
                disposable.Dispose();
            throw;
        }
    }

    private void LoadFromImage(ExportImage image) => this.LoadFromSource(ImageLoader.bvgh(image));
}
