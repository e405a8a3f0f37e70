/*
 * Presents a CachedPixelData as a 32-bit ARGB pixel loader and saver with a palette. Loading and
 * saving each wrap the pixel data in a new ckt. A load goes through Argb32LoaderAdapter and
 * PixelPipeline.gry, which gets the progress reporter, while a save hands the pixels directly to
 * ckt. Raw-data access is declined: IsRawDataAvailable is false and LoadRawData always throws
 * NotSupportedException. This loader owns the pixel data and disposes it when it is disposed.
 */
using System;
using System.Runtime.CompilerServices;

#pragma warning disable HAA0302 // Displayclass allocation for lambda expression
#pragma warning disable HAA0101 // Array allocation for params parameter
#pragma warning disable HAA0601 // Value type to reference type conversion causing boxing allocation
#pragma warning disable HAA0603 // Delegate allocation by converting method group to delegate type

internal sealed class ImageDataLoader : Aspose.PSD.DisposableObject, IPixelLoader, IArgbPixelSaver, Aspose.PSD.IRasterImageArgb32PixelLoader, Aspose.PSD.IRasterImageRawDataLoader, IPaletteHolder
{
    private readonly CachedPixelData pixelData;
    private readonly IProgressReporter progressReporter;

    internal ImageDataLoader(CachedPixelData pixelData, IProgressReporter progressReporter)
    {
        this.pixelData = pixelData;
        this.progressReporter = progressReporter;
    }

    public int BitsPerPixel()
    {
        return 32;
    }

    public Aspose.PSD.IColorPalette Palette()
    {
        return pixelData.Palette();
    }

    public void Palette(Aspose.PSD.IColorPalette palette)
    {
        pixelData.Palette(palette);
    }

    public bool IsRawDataAvailable => false;

    /// <summary>
    /// A new settings object is built on each read, so changes to a returned instance do not affect
    /// later reads; it reports Rgba32Bpp even though raw loading is not offered.
    /// </summary>
    public Aspose.PSD.RawDataSettings RawDataSettings
    {
        get
        {
            var settings = new Aspose.PSD.RawDataSettings();
            settings.PixelDataFormat = Aspose.PSD.PixelDataFormat.Rgba32Bpp;
            return settings;
        }
    }

    public void LoadRawData(Aspose.PSD.Rectangle rectangle, Aspose.PSD.RawDataSettings settings, Aspose.PSD.IPartialRawDataLoader loader)
    {
        throw new NotSupportedException();
    }

    public void LoadPartialArgb32Pixels(Aspose.PSD.Rectangle rectangle, Aspose.PSD.IPartialArgb32PixelLoader loader)
    {
        var pixelSource = new ckt(true, pixelData);
        var adapter = new Argb32LoaderAdapter(pixelSource.vlk(), loader);
        PixelPipeline.gry(rectangle, (IRegionSetter)adapter, progressReporter);
    }

    public void SaveArgb32Pixels(Aspose.PSD.Rectangle rectangle, int[] pixels)
    {
        var pixelSource = new ckt(true, pixelData);
        pixelSource.vlk(rectangle, pixels);
    }

    protected override void ReleaseManagedResources()
    {
        pixelData.Dispose();
        base.ReleaseManagedResources();
    }
}
