/*
 * PSD layer base that turns packed colors into per-mode channel bytes and back, and merges its
 * pixels into another layer. Each instance builds a PsdRasterLoader2 and a PartialPixelLoader8
 * over itself, and the processor field is the only member serialized to JSON. MergeWith runs two
 * tiled passes. LoadLayerPixels first runs this layer's processor and layer mask over the target's
 * size into a buffer. A second pass then feeds that buffer, with the layer's blend mode key and
 * effective opacity, together with the target's own loader through a CompositePixelLoader2.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Psd;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal abstract class ImageSourceBase : PsdLayer
{
    [JsonProperty]
    private IPartialArgb32PixelLoader processor;
    internal abstract Pair<int[], Rectangle> ProcessPixelsCore(Rectangle imagePartRect, int[] imagePartPixels, Point pixelsOffset, Point screenBounds);
    /// <summary>
    /// Runs the private constructor first, so the header, palette and loaders exist before
    /// SetResources receives the channel blocks.
    /// </summary>
    internal ImageSourceBase(
        PsdHeader psdImage, IColorPalette palette, ResourceBase[] channelBlocks)
        : this(psdImage, palette)
    {
        SetResources(channelBlocks);
    }
    private ImageSourceBase(
        PsdHeader psdImage, IColorPalette palette)
    {
        SetHeader(psdImage);
        Palette = palette;
        DataLoader = new PsdRasterLoader2(this, palette, psdImage);
        processor = new PartialPixelLoader8(this);
    }
    internal IPartialArgb32PixelLoader GetProcessor()
    {
        return this.processor;
    }
    internal void ProcessPixels(
        Rectangle imagePartRect, int[] imagePartPixels, Point pixelsOffset, Point screenBounds)
    {
        this.ProcessPixelsCore(imagePartRect, imagePartPixels, pixelsOffset, screenBounds);
    }
    public override void MergeWith(PsdLayer chunkLoader)
    {
        // Declared outside the try so the finally block can dispose the buffer even when loading
        // or tiling throws.
        IRasterImageArgb32PixelLoader layerPixels = null;
        try
        {
            layerPixels = LoadLayerPixels(this, chunkLoader);

            var bounds = chunkLoader.Bounds;
            // The array order is the order given to CompositePixelLoader2: the buffered layer
            // pixels with their blend settings come first, then the loader over chunkLoader.
            var processorsArray = new IPartialArgb32PixelLoader[]
                {
                    new PartialPixelLoader(
                        layerPixels, 
                        bounds, 
                        this.GetBlendModeKey(), 
                        this.ComputeEffectiveOpacity(), 
                        new Point(), true),
                    new PartialArgbPixelLoader(chunkLoader)
                };

            var jointProcessor = new CompositePixelLoader2(processorsArray);
            var loader = new PartialPixelLoader2(chunkLoader, jointProcessor);
            // The pass walks chunkLoader's bounds, which must match the size the buffer was built
            // with in LoadLayerPixels.
            TileProcessor.Process(bounds, loader, null);
        }
        finally
        {
            (layerPixels as IDisposable)?.Dispose();
        }
    }
    /// <summary>
    /// color must have at least three entries, and four for Cmyk. Bitmap, Indexed and Multichannel
    /// modes throw ResourceException2. Any mode not listed leaves color unchanged.
    /// </summary>
    internal void ConvertToBytes(int p, ref byte[] color)
    {
        switch (this.GetHeader().GetColorMode())
        {
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                throw new ResourceException2(StringDecoder.DecodeString(312972138));
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
            {
                 ColorConverter.IntToRgb(p, out color[0], out color[0], out color[0]);
                break;
            }
            case ColorModes.Rgb:
            {
                // Example: p = 0x00112233 gives color bytes 0x11, 0x22 and 0x33. The top byte is
                // ignored.
                color[0] = (byte)(p >> 16 & 0xff);
                color[1] = (byte)(p >> 8 & 0xff);
                color[2] = (byte)(p & 0xff);
                break;
            }
            case ColorModes.Cmyk:
                {
                    ColorConverter.IntToRgb(p, out var a, out var b, out var c);
                    ColorConverter.RgbToCmykBytes(a, b, c, out color[0], out color[1], out color[2], out color[3]);
                    break;
                }
            case ColorModes.Lab:
                {
                    ColorConverter.IntToRgb(p, out var a, out var b, out var c);
                    // Lab values are reached through an intermediate space computed with the D65
                    // white point, the same white point used for the conversion to Lab bytes.
                    ColorConverter.RgbToPelvilia(a, b, c, out var xx, out var yy, out var zz, WhitePoint.D65);
                    ColorConverter.PelviliaToLabBytes(xx, yy, zz, out color[0], out color[1], out color[2], WhitePoint.D65);
                    break;
                }
        }
    }
    internal override void ApplyRectangle(Rectangle bounds)
    {
    }
    /// <summary>
    /// Grayscale, Duotone and Lab results always have alpha 0xff. The alpha argument is applied
    /// only for Rgb and Cmyk, and unlisted modes return 0.
    /// </summary>
    internal int ToArgb(byte[] data, byte alpha)
    {
        switch (this.GetHeader().GetColorMode())
        {
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                throw new ResourceException2(StringDecoder.DecodeString(312972138));
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                return ColorConverter.PackArgb(data[0], data[0], data[0], 0xff);
            case ColorModes.Rgb:
                return ColorConverter.PackArgb(data[0], data[1], data[2], alpha);
            case ColorModes.Cmyk:
                ColorConverter.CmykToRgb(data[0], data[1], data[2], data[3], out var r, out var g, out var b);
                return ColorConverter.PackArgb(r, g, b, alpha);
            case ColorModes.Lab:
                ColorConverter.LabToPelvilia(data[0], data[1], data[2], out var x, out var xx, out var yy, WhitePoint.D65);
                ColorConverter.PelviliaToRgb(x, xx, yy, out var rr, out var rg, out var rb, WhitePoint.D65);
                return ColorConverter.PackArgb(rr, rg, rb, 0xff);
            default:
                return 0;
        }
    }
    /// <summary>
    /// Builds a buffer the size of the target layer and runs this layer's processor, then its layer
    /// mask, then a writer into the buffer over that area starting at the origin. The caller owns
    /// the returned buffer and must dispose it.
    /// </summary>
    private static IRasterImageArgb32PixelLoader LoadLayerPixels(ImageSourceBase
        backgroundLayerLoader, PsdLayer framelessScanlineLoader)
    {
        var bounds = new Rectangle(0, 0, framelessScanlineLoader.Width, framelessScanlineLoader.Height);

        var layerPixels = new BufferedArgbImage(backgroundLayerLoader, framelessScanlineLoader.Width, framelessScanlineLoader.Height);

        var processorsArray = new IPartialArgb32PixelLoader[]
            {
                backgroundLayerLoader.GetProcessor(),
                new PartialArgbLoader3(
                    backgroundLayerLoader.GetLayerMaskData(),
                    bounds, false),
                new PartialArgbPixelLoader(layerPixels)
            };

        var jointProcessor = new CompositePixelLoader2(processorsArray);
        var loader = new PartialPixelLoader2(framelessScanlineLoader, jointProcessor);

        TileProcessor.Process(bounds, loader, null);

        return layerPixels;
    }
}
