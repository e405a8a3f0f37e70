/*
 * Abstract base for partial ARGB32 pixel loaders that work from a color palette; derived classes
 * supply Process. The first constructor stores the size, area and inner loader, then settles on a
 * palette and builds a bda lookup from it. If no palette is given, it picks a built-in monochrome,
 * 4-bit or 8-bit grayscale palette by bit depth. The second constructor chains to the first and
 * adds an alpha flag and bit widths.
 */
using System;
using Aspose.PSD;

#pragma warning disable 108

/**
 * Represent partial raster image pixel loader.
 */
internal abstract class PixelLoaderBase : DisposableObject, IMetadataHolder, IPartialArgb32PixelLoader
{
    protected readonly bool hasAlpha;

    protected readonly Rectangle bounds;

    protected readonly int bitsA;

    protected readonly int bitsB;

    protected readonly int bitsC;

    protected readonly int bitsD;

    protected readonly IPartialArgb32PixelLoader innerLoader;

    protected readonly IColorPalette palette;

    protected readonly bda paletteMap;

    readonly int width;

    readonly int height;

    Cache cache;

    public abstract void Process(Rectangle rectangle, int[] pixels, Point start, Point end);

    protected PixelLoaderBase(int imageWidth, int imageHeight, int bitsPerPixel, Rectangle area, IPartialArgb32PixelLoader loader, IColorPalette colorPalette)
    {
        innerLoader = loader;
        width = imageWidth;
        height = imageHeight;
        bounds = area;
        // Without a palette, only 1, 4 and 8 bits per pixel are accepted; a depth such as 2 or 24
        // throws ArgumentOutOfRangeException.
        if (colorPalette == null)
        {
            switch (bitsPerPixel)
            {
                case 1:
                    palette = ColorPaletteHelper.CreateMonochrome();
                    break;
                case 4:
                    palette = ColorPaletteHelper.Create4BitGrayscale(false);
                    break;
                case 8:
                    palette = ColorPaletteHelper.Create8BitGrayscale(false);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(StringTable.szd(1625573964));
            }
        }
        else
        {
            palette = colorPalette;
        }

        // Built only after the palette is settled, so it wraps whichever palette was chosen.
        paletteMap = new bda(palette);
    }

    protected PixelLoaderBase(
        int imageWidth,
        int imageHeight,
        int bitsPerPixel,
        Rectangle area,
        IPartialArgb32PixelLoader loader,
        bool withAlpha,
        int firstBits,
        int secondBits,
        IColorPalette colorPalette)
        : this(imageWidth, imageHeight, bitsPerPixel, area, loader, colorPalette)
    {
        // The first width goes to both bitsA and bitsB and the second to both bitsC and bitsD; for
        // example, (5, 6) gives 5, 5, 6, 6.
        hasAlpha = withAlpha;
        bitsA = firstBits;
        bitsB = firstBits;
        bitsC = secondBits;
        bitsD = secondBits;
    }
}

#pragma warning restore 108
