/*
 * Image source for a PSD layer whose pixels come from a rasterizer built over the header and
 * palette. Rendering is two passes. CreateBuffer first tiles the layer through its copy renderer
 * and transparency mask into an in-memory buffer. Render then blends that buffer onto the target
 * with the layer's blend mode and opacity. FillComponents and ToArgbColor convert between packed
 * ARGB colors and the channel bytes of the header's color mode.
 */
using ZenviNor;
using ZenviNor.FileFormats.Psd;
using System;

[StringValue]
internal abstract class PaletteImage : ImageSource
{
    private IRegionFiller renderer;

    /// <summary>
    /// Chunks are set after the private constructor has attached the header, palette, data source
    /// and renderer.
    /// </summary>
    internal PaletteImage(PsdHeader header, IColorPalette palette, ChunkDescriptor[] chunks) : this(header, palette)
    {
        SetChunks(chunks);
    }

    private PaletteImage(PsdHeader header, IColorPalette palette)
    {
        SetHeader(header);
        SetPalette(palette);
        // The rasterizer gets the same header and palette that were just stored. The copy renderer
        // is created last and is what GetRenderer returns.
        SetDataSource(new PsdRasterizer(this, palette, header));
        renderer = new ClippedCopyFilter(this);
    }

    internal IRegionFiller GetRenderer()
    {
        return renderer;
    }

    internal void DrawBlock(Rectangle area, int[] pixels, Point sourcePoint, Point targetPoint)
    {
        WriteArgbBlock(area, pixels, sourcePoint, targetPoint);
    }

    public override void Render(ImageSource target)
    {
        Rectangle bounds = default(Rectangle);
        IBoundsHandler buffer = null;
        try
        {
            // The buffer holds this layer already masked. The composite blends it over the target
            // bounds and then writes the result through the target's layout writer.
            buffer = CreateBuffer(this, target);
            bounds = target.GetBounds();
            CompositeRenderer composite = new CompositeRenderer(new IRegionFiller[]
            {
                new ImageBlender(buffer, bounds, GetBlendMode(), GetOpacity(), default(Point), true),
                new OffsetRenderer((ILayoutWriter)target)
            });
            RectangleDrawer drawer = new RectangleDrawer(target, composite);
            TileWriter2.WriteTiles(bounds, drawer, null);
        }
        finally
        {
            // The buffer is disposed in finally, also when tiling throws. The type check also
            // covers a null buffer when CreateBuffer itself failed.
            IDisposable disposable = buffer as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }

    internal void FillComponents(int color, ref byte[] components)
    {
        byte red, green, blue;
        // Modes fill different numbers of bytes: 1 for Grayscale/Duotone, 3 for RGB and Lab, and 4
        // for CMYK, so components must be at least that long.
        switch (GetHeader().GetColorMode())
        {
            // Unlisted modes return with components unchanged.
            default:
                {
                    return;
                }
            // Bitmap, Indexed and Multichannel modes are rejected with FormatException.
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                {
                    throw new FormatException(ResourceStrings2.GetString(-923670188));
                }
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                {
                    // All three unpacked channels target components[0], so only that one byte is
                    // set for gray modes.
                    ColorConverter2.UnpackRgb(color, out components[0], out components[0], out components[0]);
                    return;
                }
            case ColorModes.Rgb:
                {
                    // Bits 16–23, 8–15 and 0–7 of the ARGB value go to red, green and blue, and
                    // alpha is not stored. E.g. 0x80FF8040 gives 0xFF, 0x80, 0x40.
                    components[0] = (byte)(color >> 16);
                    components[1] = (byte)(color >> 8);
                    components[2] = (byte)color;
                    return;
                }
            case ColorModes.Cmyk:
                {
                    ColorConverter2.UnpackRgb(color, out red, out green, out blue);
                    ColorConverter2.RgbToCmykBytes(red, green, blue, out components[0], out components[1], out components[2], out components[3]);
                    return;
                }
            case ColorModes.Lab:
                {
                    ColorConverter2.UnpackRgb(color, out red, out green, out blue);
                    // Lab goes through an intermediate x, y, z triple, using the D65 white point
                    // on both steps.
                    ColorConverter2.RgbToPelvilia(red, green, blue, out double x, out double y, out double z, WhitePointIlluminant.D65);
                    ColorConverter2.PelviliaToLabBytes(x, y, z, out components[0], out components[1], out components[2], WhitePointIlluminant.D65);
                    return;
                }
        }
    }

    internal override void ApplyClip(Rectangle area)
    {
    }

    internal int ToArgbColor(byte[] components, byte alpha)
    {
        byte red, green, blue;
        // Inverse of FillComponents. Gray and Lab results are always opaque (alpha 255) and ignore
        // the alpha argument, while RGB and CMYK use it.
        switch (GetHeader().GetColorMode())
        {
            default:
                {
                    // Unlisted modes give 0, which is transparent black as a packed ARGB value.
                    return 0;
                }
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                {
                    throw new FormatException(ResourceStrings2.GetString(-923670188));
                }
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                {
                    return ColorConverter2.PackArgb(components[0], components[0], components[0], 255);
                }
            case ColorModes.Rgb:
                {
                    return ColorConverter2.PackArgb(components[0], components[1], components[2], alpha);
                }
            case ColorModes.Cmyk:
                {
                    ColorConverter2.CmykBytesToRgb(components[0], components[1], components[2], components[3], out red, out green, out blue);
                    return ColorConverter2.PackArgb(red, green, blue, alpha);
                }
            case ColorModes.Lab:
                {
                    ColorConverter2.LabToPelvilia(components[0], components[1], components[2], out double x, out double y, out double z, WhitePointIlluminant.D65);
                    ColorConverter2.PelviliaToRgb(x, y, z, out red, out green, out blue, WhitePointIlluminant.D65);
                    return ColorConverter2.PackArgb(red, green, blue, 255);
                }
        }
    }

    private static IBoundsHandler CreateBuffer(PaletteImage image, ImageSource target)
    {
        // The buffer covers the target's GetDpiX by GetDpiY from the origin, and the alpha mask
        // uses that same area.
        Rectangle area = new Rectangle(0, 0, target.GetDpiX(), target.GetDpiY());
        MemoryRasterImage buffer = new MemoryRasterImage((RasterCanvas)image, target.GetDpiX(), target.GetDpiY());
        // Order matters: the layer renderer produces the pixels, the transparency mask is applied
        // next, and the offset renderer writes the result into the buffer.
        CompositeRenderer composite = new CompositeRenderer(new IRegionFiller[]
        {
            image.GetRenderer(),
            new AlphaMask(image.GetTransparencyMask(), area, false),
            new OffsetRenderer((ILayoutWriter)buffer)
        });
        RectangleDrawer drawer = new RectangleDrawer(target, composite);
        // The caller owns the returned buffer and must dispose it; Render does so in its finally
        // block.
        TileWriter2.WriteTiles(area, drawer, null);
        return buffer;
    }
}
