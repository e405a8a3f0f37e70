/*
 * Base for a PSD layer whose pixels come from an abstract ReadPixelRegion, reached through a
 * ClippedPixelLoader created with the layer. MergeWith first renders this layer, with its layer
 * mask blended in, into a temporary ARGB image the size of the target layer. It then streams that
 * image into the target layer through an adapter that applies this layer's compression method and
 * opacity, and disposes the temporary afterwards. WriteColorPixel and GetArgbPixel convert between
 * packed 0xRRGGBB ints and the channel bytes of the header's color mode.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Psd;

/// <summary>
/// Represents a layer whose image data is produced through a clipped pixel loader.
/// </summary>
[Configuration(FormatKind.Internal)]
[Label]
internal abstract class PsdImageBase : PsdLayer
{
    /// <summary>
    /// The image loader.
    /// </summary>
    [Serialized]
    private IPartialArgb32PixelLoader _imageLoader;

    /// <summary>
    /// Reads image data.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="pixels">Pixels</param>
    /// <param name="sourcePoint">The source point.</param>
    /// <param name="targetPoint">The target point.</param>
    /// <returns>Destination block.</returns>
    internal abstract Pair2<int[], Rectangle> ReadPixelRegion(Rectangle area, int[] pixels, Point sourcePoint, Point targetPoint);

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImageBase" /> class.
    /// </summary>
    [DefaultConstructor]
    private protected PsdImageBase()
    {
    }

    /// <summary>
    /// Runs the private constructor first, so the loaders exist before the resources are set.
    /// </summary>
    internal PsdImageBase(PsdHeader header, IColorPalette palette, ImageHeaderBase[] resources)
        : this(header, palette)
    {
        this.SetResources(resources);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdImageBase"/> class.
    /// </summary>
    /// <param name="header">The header.</param>
    /// <param name="palette">The palette.</param>
    private PsdImageBase(PsdHeader header, IColorPalette palette)
    {
        // The header is stored before the loaders are built; GetArgbPixel and WriteColorPixel read
        // its color mode.
        this.SetImageSource(header);
        this.Palette = palette;
        this.DataLoader = new PsdRasterImage2(this, palette, header);
        // This loader wraps the layer itself and is the first stage of the chain built in
        // GetImageLoader.
        this._imageLoader = new ClippedPixelLoader(this);
    }

    /// <summary>
    /// Gets layer image loader.
    /// </summary>
    /// <returns>Image loader.</returns>
    internal IPartialArgb32PixelLoader GetPixelLoader()
    {
        return this._imageLoader;
    }

    /// <summary>
    /// Reads image data.
    /// </summary>
    /// <param name="area">The area.</param>
    /// <param name="pixels">Pixels</param>
    /// <param name="sourcePoint">The source point.</param>
    /// <param name="targetPoint">Target point.</param>
    internal void ReadPixels(Rectangle area, int[] pixels, Point sourcePoint, Point targetPoint)
    {
        // The pair returned by ReadPixelRegion is discarded here.
        this.ReadPixelRegion(area, pixels, sourcePoint, targetPoint);
    }

    /// <summary>
    /// Merges this layer into the given layer.
    /// </summary>
    /// <param name="layer">The target layer.</param>
    public override void MergeWith(PsdLayer layer)
    {
        IRasterImageArgb32PixelLoader loader = null;
        try
        {
            // Renders this layer at the target layer's size before compositing.
            loader = GetImageLoader(this, layer);
            Rectangle bounds = layer.Bounds;
            // Stage one reads the rendered image inside the target bounds with this layer's
            // compression method and opacity. Stage two writes into the target layer, which must
            // implement IArgbPixelWriter or the cast throws.
            CompositePartialArgb32PixelLoader composite = new CompositePartialArgb32PixelLoader(
                new IPartialArgb32PixelLoader[]
                {
                    new PartialArgb32Adapter(loader, bounds, this.GetCompressionMethod(), this.GetOpacityByte(), default(Point), true),
                    new OffsetPixelLoader((IArgbPixelWriter)layer)
                });
            PartialLoaderAdapter adapter = new PartialLoaderAdapter(layer, composite);
            // Drives the chain over the target bounds with no progress reporting.
            RectangleTiler.ProcessRegion(bounds, adapter, (IProgressSource)null);
        }
        finally
        {
            // Runs even when rendering or compositing throws; if the loader was never created it
            // stays null and is skipped.
            IDisposable disposable = loader as IDisposable;
            if (disposable != null)
            {
                disposable.Dispose();
            }
        }
    }

    internal void WriteColorPixel(int colorIndex, ref byte[] b)
    {
        // Bitmap, Indexed and Multichannel throw, and any mode not listed leaves b unchanged. For
        // Cmyk, b must hold at least four bytes.
        switch (this.GetImageSource().GetColorMode())
        {
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel: throw new PsdFormatException2(StringTable.GetString(1522714063));
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                ColorConverter.UnpackRgb(colorIndex, out b[0], out b[0], out b[0]);
                break;
            case ColorModes.Rgb:
                // colorIndex 0x336699 gives b = 0x33, 0x66, 0x99.
                b[0] = (byte)((colorIndex >> 16) & byte.MaxValue);
                b[1] = (byte)((colorIndex >> 8) & byte.MaxValue);
                b[2] = (byte)(colorIndex & byte.MaxValue);
                break;
            case ColorModes.Cmyk:
                byte r, g, bl;
                ColorConverter.UnpackRgb(colorIndex, out r, out g, out bl);
                ColorConverter.RgbToCmyk(r, g, bl, out b[0], out b[1], out b[2], out b[3]);
                break;
            case ColorModes.Lab:
                ColorConverter.UnpackRgb(colorIndex, out r, out g, out bl);
                double x, y, z;
                // Lab goes through an intermediate triple, with the D65 white point used on both
                // steps.
                ColorConverter.RgbToPelvilia(r, g, bl, out x, out y, out z, WhitePoint.D65);
                ColorConverter.PelviliaToLabBytes(x, y, z, out b[0], out b[1], out b[2], WhitePoint.D65);
                break;
        }
    }

    /// <summary>
    /// Does nothing; the transform area is ignored.
    /// </summary>
    internal override void ApplyBounds(Rectangle transformArea)
    {
    }

    internal int GetArgbPixel(byte[] pixel, byte alpha)
    {
        // Reverses WriteColorPixel per mode. The alpha argument is used for Rgb and Cmyk but
        // forced to 255 for Grayscale, Duotone and Lab, and unlisted modes return 0.
        switch (this.GetImageSource().GetColorMode())
        {
            case ColorModes.Bitmap:
            case ColorModes.Indexed:
            case ColorModes.Multichannel:
                throw new PsdFormatException2(StringTable.GetString(1522714063));
            case ColorModes.Grayscale:
            case ColorModes.Duotone:
                return ColorConverter.PackArgb(pixel[0], pixel[0], pixel[0], 255);
            case ColorModes.Rgb:
                return ColorConverter.PackArgb(pixel[0], pixel[1], pixel[2], alpha);
            case ColorModes.Cmyk:
                byte r, g, bl;
                ColorConverter.CmykBytesToRgb(pixel[0], pixel[1], pixel[2], pixel[3], out r, out g, out bl);
                return ColorConverter.PackArgb(r, g, bl, alpha);
            case ColorModes.Lab:
                double x, y, z;
                ColorConverter.LabToPelvilia(pixel[0], pixel[1], pixel[2], out x, out y, out z, WhitePoint.D65);
                ColorConverter.PelviliaToRgb(x, y, z, out r, out g, out bl, WhitePoint.D65);
                return ColorConverter.PackArgb(r, g, bl, 255);
        }

        return 0;
    }

    private static IRasterImageArgb32PixelLoader GetImageLoader(PsdImageBase resource, PsdLayer imageResource)
    {
        // Bounds start at 0, 0 with the target layer's size, so the temporary image matches the
        // target rather than this layer.
        Rectangle bounds = new Rectangle(0, 0, imageResource.Width, imageResource.Height);
        Argb32RasterImage dataLoader = new Argb32RasterImage(resource, imageResource.Width, imageResource.Height);
        // Chain order matters: this layer's pixels are read first, the layer mask is blended onto
        // them, and the result is then written into dataLoader.
        IPartialArgb32PixelLoader[] loaders =
            new IPartialArgb32PixelLoader[]
            {
                resource.GetPixelLoader(),
                new MaskBlender(resource.GetLayerMask(), bounds, false),
                new OffsetPixelLoader((IArgbPixelWriter)dataLoader)
            };

        CompositePartialArgb32PixelLoader mixedLoader = new CompositePartialArgb32PixelLoader(loaders);

        PartialLoaderAdapter adapter = new PartialLoaderAdapter(imageResource, mixedLoader);

        // dataLoader is filled over these bounds before it is returned, and MergeWith disposes it
        // after use.
        RectangleTiler.ProcessRegion(bounds, adapter, (IProgressSource)null);
        return dataLoader;
    }
}
