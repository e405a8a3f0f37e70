/*
 * Keeps a 64-bit-per-pixel image whose pixels live in a LongPixelBuffer built by CreatePixelStore
 * and are read through an Argb64PixelLoader built by CreateLoader. Three operations go to the
 * shared script engine: saving 32-bit pixels, filling a rectangle, and building a cache from
 * another image. The engine receives this image first and the call's own arguments after it.
 * Partial 64-bit loading goes through the 32-bit partial loading path.
 */
using SelneNo;

internal sealed class Argb64RasterImage : PaletteRasterImage<long>, IRasterPixelSource, IRasterImageData, IArgbPixelWriter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, IPixelLoaderSource, IRectangleFiller, IRasterImageArgb64PixelLoader
{
    internal Argb64RasterImage(int width, int height, IColorPalette palette, MemoryTracker tracker)
        : base(width, height, palette, tracker, 64)
    {
    }

    [DefaultConstructor]
    private Argb64RasterImage()
    {
    }

    public override void SaveArgb32Pixels(Rectangle rectangle, int[] pixels)
    {
        object[] arguments = new object[] { this, rectangle, pixels };
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    public void Fill(Rectangle rectangle, long[] pixels)
    {
        object[] arguments = new object[] { this, rectangle, pixels };
        ScriptResourceLoader.GetSharedEngine().Execute(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    public override IRasterImageData CreateCacheFromImage(RasterImage image)
    {
        object[] arguments = new object[] { this, image };
        return (IRasterImageData)ScriptResourceLoader.GetSharedEngine().Evaluate(ScriptResourceLoader.GetResourceStream(), "", arguments);
    }

    public void LoadPartialArgb64Pixels(Rectangle rectangle, IPartialArgb64PixelLoader partialPixelLoader)
    {
        // The same loader object is passed on unchanged to the 32-bit partial path.
        LoadPartialArgb32Pixels(rectangle, partialPixelLoader);
    }

    protected override RasterLoaderBase<long> CreateLoader(bool flag, CachedDataItem<long> data)
    {
        // The cast holds for stores made by CreatePixelStore; any other CachedDataItem type throws
        // InvalidCastException here.
        return new Argb64PixelLoader(flag, (LongPixelBuffer)data);
    }

    protected override CachedDataItem<long> CreatePixelStore(int width, int height, MemoryTracker tracker, IColorPalette palette)
    {
        LongPixelBuffer buffer = new LongPixelBuffer(width, height, tracker);
        buffer.ColorPalette = palette;
        buffer.Initialize();
        return buffer;
    }
}
