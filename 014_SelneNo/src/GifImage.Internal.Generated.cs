/*
 * Writes GIF streams from images. BeginExport stores a copy of the GIF options, picks a global
 * palette and bit depth, and writes the logical screen descriptor, the global palette, an optional
 * looping extension and an optional XMP extension to a new stream container. Frames then go
 * through one of two paths, both writing into that container and reading the depth and palette
 * BeginExport set, so BeginExport must run first. WriteImage copies an existing GifImage's blocks
 * when CanExportDirect allows it, and ExportRaster encodes one raster frame at a time. EndExport
 * writes the trailer and closes the container; the file also holds a CSS style property map and a
 * 3D colour lookup table.
 */
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Gif;
using SelneNo.FileFormats.Gif.Blocks;
using SelneNo.ImageOptions;
using SelneNo.Metadata;
using System;
using System.IO;
using System.Text;

internal sealed class GifImageExporter : RasterizingExporter
{
    /// <summary>
    /// Bits per pixel of the global palette, or 0 when there is none; frames fall back to their own
    /// depth when it is 0.
    /// </summary>
    private byte bitsPerPixel;
    private GifScreenDescriptor screenDescriptor;
    /// <summary>
    /// Private copy made by SetGifOptions, so later changes by the caller do not reach the export.
    /// </summary>
    private GifOptions gifOptions;
    /// <summary>
    /// Global colour table chosen in BeginExport, or null when no palette was supplied and the
    /// source is a GifImage without one. Frames without a local table use it, and transparent
    /// indexes are looked up in it.
    /// </summary>
    private IColorPalette globalPalette;
    /// <summary>
    /// Created in BeginExport and disposed in EndExport; every block is written through it.
    /// </summary>
    private StreamContainer streamContainer;

    public GifImageExporter()
    {
    }

    protected override string GetFormatName()
    {
        return StringTable.GetString(1522907122);
    }

    public GifOptions GetGifOptions()
    {
        return gifOptions;
    }

    public void SetGifOptions(GifOptions options)
    {
        // The clone, not the argument, is kept; a null argument or a clone that is not GifOptions
        // throws ArgumentException.
        if (options == null || !(options.Clone() is GifOptions clone))
            throw new ArgumentException(StringTable.GetString(1522907108), StringTable.GetString(1522907074));
        gifOptions = clone;
    }

    /// <summary>
    /// Frame bounds live on the stored options copy, so setting them changes what GenerateBounds
    /// later sees.
    /// </summary>
    public Rectangle? GetFrameBounds()
    {
        return GetGifOptions().FrameBounds;
    }

    public void SetFrameBounds(Rectangle? value)
    {
        GetGifOptions().FrameBounds = value;
    }

    /// <summary>
    /// Direct export is chosen only for GifImage sources when all pages are exported, either with
    /// no multi-page options or with mode AllPages.
    /// </summary>
    protected override bool CanExportDirect(Image image, ImageOptionsBase options)
    {
        return image is GifImage && (options.MultiPageOptions == null || options.MultiPageOptions != null && options.MultiPageOptions.Mode == MultiPageMode.AllPages);
    }

    protected override bool ShouldStop()
    {
        return false;
    }

    /// <summary>
    /// Copies a GifImage's blocks in order, re-encoding frames with the stored options. A graphics
    /// control block is held back and written just before the descriptor of the next frame with a
    /// non-empty area. If another control block arrives first it replaces the held one, and the
    /// earlier one is never written. Application blocks recognised as XMP get the current XMP
    /// packet.
    /// </summary>
    protected override void WriteImage(Image image, Stream resultStream, ImageOptionsBase actualOptions, Rectangle imageRect)
    {
        var gifImage = image as GifImage;
        var used = GetGifOptions();
        // The loop count from the options is written onto the source image itself.
        gifImage.LoopsCount = used.LoopsCount;

        StreamContainer container = streamContainer;
        var frames = new PageExportScope();
        int frameIndex = 0;

        GifGraphicsControlBlock graphicsControlExtension = null;
        foreach (IGifBlock block in gifImage.GetBlocks())
        {
            GifFrameBlock frameBlock = block as GifFrameBlock;
            if (frameBlock != null)
            {
                var frameRect = GenerateBounds(frameBlock, imageRect);
                if (!frameRect.HasNoArea())
                {
                    if (null != graphicsControlExtension)
                    {
                        graphicsControlExtension.Save(container.Stream);
                        graphicsControlExtension = null;
                    }

                    frames.BeginPage(frameIndex++, block as Image);

                    // Each frame gets a fresh clone, so setting its depth and palette does not
                    // alter the stored options.
                    used = GetGifOptions().Clone() as GifOptions;

                    IColorPalette palette = null;
                    var bpp = bitsPerPixel;
                    byte flags;
                    // A frame's local palette is written only when the options name no palette,
                    // and the frame's own depth is then used. Otherwise the descriptor signals no
                    // local table, and the depth is the global one or, when BeginExport left it 0,
                    // the frame's.
                    if (used.Palette == null && frameBlock.Palette != null)
                    {
                        flags = GifFrameBlock.CreateFlags(frameBlock.Palette, frameBlock.IsPaletteSorted, used.Interlaced);
                        palette = frameBlock.Palette;
                        bpp = frameBlock.GifFrameBitsPerPixel;
                    }
                    else
                    {
                        flags = GifFrameBlock.CreateFlags(null, false, used.Interlaced);
                        if (bpp == 0)
                            bpp = frameBlock.GifFrameBitsPerPixel;
                    }
                    GifFrameBlock.WriteImageDescriptor(container, frameRect, flags);
                    if (null != palette)
                        GifStreamHelpers.WritePalette(container, palette);

                    used.SetBitsPerPixel(bpp);
                    // Without a local palette the frame is encoded against the global palette.
                    used.Palette = palette ?? this.globalPalette;
                    GifFrameBlock.WriteImageData(frameBlock, container, imageRect, used);
                    frames.EndPage();
                }
            }
            else
            {
                var appBlock = block as GifApplicationExtensionBlock;
                if (appBlock != null)
                {
                    // Here used is the options clone of the last written frame, or the stored
                    // options if no frame has been written yet.
                    var xmpData = ImageMetadata.GetXmpPacketWrapper(image, used);
                    if (xmpData != null && GifApplicationExtensionBlock.IsXmpBlock(appBlock))
                    {
                        appBlock.ApplicationData = xmpData.Save();
                    }
                    appBlock.Save(container.Stream);
                }
                else
                {
                    var graphicsExt = block as GifGraphicsControlBlock;
                    if (graphicsExt != null)
                    {
                        graphicsControlExtension = graphicsExt;
                    }
                    else
                        block.Save(container.Stream);
                }
            }
        }
    }

    /// <summary>
    /// Writes one raster frame: an optional graphics control block, then an image descriptor
    /// without a local table, then pixel data encoded against the global palette.
    /// </summary>
    protected override void ExportRaster(RenderHost.ExportContext cache, RasterImage image, Stream resultStream, ImageOptionsBase options, Rectangle rect)
    {
        var frameRect = GenerateBounds(image, rect);
        var GifImageOptions = GetGifOptions().Clone() as GifOptions;
        GifImageOptions.Palette = globalPalette;
        var bpp = bitsPerPixel;
        // With no global palette the depth comes from the image itself.
        if (bpp == 0)
            bpp = (byte)image.BitsPerPixel;
        GifImageOptions.SetBitsPerPixel(bpp);
        StreamContainer container = streamContainer;

        var transparencyAllowed = HasTransparency(GifImageOptions, image);
        var animationFrameInfo = image as IAnimationFrame;
        if (null != animationFrameInfo)
        {
            // The delay is the frame time divided by ten with integer division, so 105 becomes 10.
            // Disposal starts as Restore and stays so for any value not matched below.
            var graphicExtension = new GifGraphicsControlBlock
            {
                DelayTime = (ushort)(animationFrameInfo.FrameTime / 10),
                HasTransparentColor = transparencyAllowed,
                DisposalMethod = DisposalMethod.Restore
            };
            switch (animationFrameInfo.DisposalMethod)
            {
                case AnimationDisposalMethods.Background:
                    graphicExtension.DisposalMethod = DisposalMethod.Restore;
                    break;
                case AnimationDisposalMethods.Preserve:
                    graphicExtension.DisposalMethod = DisposalMethod.Preserve;
                    break;
                case AnimationDisposalMethods.Previous:
                    graphicExtension.DisposalMethod = DisposalMethod.Previous;
                    break;
            }
            if (graphicExtension.HasTransparentColor)
            {
                // Forcing the alpha byte to 0xff makes the lookup use the opaque colour; e.g.
                // 0x00112233 becomes 0xff112233.
                int color = image.TransparentColor.ToArgb() | unchecked((int)0xff000000);
                graphicExtension.TransparentColorIndex = (byte)globalPalette.GetNearestColorIndex(color);
            }
            graphicExtension.Save(container.Stream);
        }
        else if (transparencyAllowed)
        {
            // Non-animated transparent frames use index 0, the entry BeginExport sets to the
            // background colour when it shifts a corrected palette.
            var graphicExtension = new GifGraphicsControlBlock
            {
                HasTransparentColor = transparencyAllowed,
                TransparentColorIndex = 0,
                DisposalMethod = DisposalMethod.Restore
            };
            graphicExtension.Save(container.Stream);
        }
        byte flags = GifFrameBlock.CreateFlags(null, false, GifImageOptions.Interlaced);
        GifFrameBlock.WriteImageDescriptor(container, frameRect, flags);
        GifFrameBlock.WriteImageData(image, container, rect, GifImageOptions);
    }

    /// <summary>
    /// Chooses the global palette and depth, then writes the screen descriptor, palette, loop
    /// extension and XMP extension in the order a GIF header needs.
    /// </summary>
    protected override void BeginExport(Image image, Stream resultStream, ImageOptionsBase options, RenderHost.ExportContext cache, Rectangle rect, bool saveAsTiff)
    {
        SetGifOptions(options as GifOptions);
        var used = (GifOptions)GetGifOptions().Clone();

        InitScreenBounds(image, rect);
        // An empty rect falls back to the frame bounds InitScreenBounds just set, the image bounds
        // moved to the origin.
        if (rect.IsEmpty)
            rect = GetFrameBounds().Value;

        // Reset so nothing carries over from an earlier export with this instance.
        bitsPerPixel = 0;
        globalPalette = null;

        #region Handle of custom palette or its creation
        int newPaletteEntriesCount;
        bool cacheSortedPalette = false;

        IColorPalette localPalette = null;
        int newArgb = 0;

        localPalette = used.Palette;
        Color backgroundColor = used.BackgroundColor.IsEmpty ? GifOptions.DefaultBackgroundColor : used.BackgroundColor;

        // Correction applies only to raster images whose palette is missing or has transparent
        // colours, and builds a palette of up to 256 colours close to the image's.
        if (used.DoPaletteCorrection)
        {
            if (image.Palette == null || ColorPaletteHelper.HasTransparentColors(image.Palette))
            {
                if (image is RasterImage rasterImage)
                {
                    var closePalette = ColorPaletteHelper.GetCloseImagePalette(rasterImage, image.Bounds, 256, false, backgroundColor);

                    bool bitmapHasTrancparentColor = HasTransparency(used, rasterImage);

                    if (!saveAsTiff && bitmapHasTrancparentColor)
                    {
                        //Shifting palette, cause first color should be a background one
                        int backgroundColorArgb = backgroundColor.ToArgb();
                        var closePaletteEntries = closePalette.Argb32Entries;

                        // The copy drops the last entry so the length is unchanged; a 256-entry
                        // palette keeps entries 0 to 254 at indexes 1 to 255.
                        int[] newEntries = new int[closePaletteEntries.Length];
                        newEntries[0] = backgroundColorArgb;
                        Array.Copy(closePaletteEntries, 0, newEntries, 1, closePaletteEntries.Length - 1);
                        localPalette = new ColorPalette(newEntries);
                    }
                    else
                    {
                        localPalette = closePalette;
                    }
                }
            }
        }
        #endregion

        if (localPalette != null)
        {
            newArgb = localPalette.GetArgb32Color(0);
            // A first entry of 0 or equal to the background colour makes index 0 the screen
            // background index.
            if ((newArgb == 0) || (newArgb == backgroundColor.ToArgb()))
            {
                used.BackgroundColorIndex = 0;
            }
            newPaletteEntriesCount = localPalette.EntriesCount;
            int tmp = 0;
            // Halves the count until it is at most 2, and 2 << tmp rebuilds the original count
            // only for powers of two. For 256 entries there are seven halvings, 2 << 7 = 256,
            // giving 8 bits. For 3 entries tmp is 1 and 4 ≠ 3.
            while (newPaletteEntriesCount > 2)
            {
                newPaletteEntriesCount >>= 1;
                tmp++;
            }

            int newEntriesCount = 2 << tmp;

            // Only powers of two from 2 to 256 pass; 1 entry, or 512 (tmp 8), throws
            // GifImageException.
            if (localPalette.EntriesCount == 1 || tmp > 7 || newEntriesCount != localPalette.EntriesCount)
            {
                throw new GifImageException(StringTable.GetString(1522907063));
            }

            bitsPerPixel = (byte)(tmp + 1);

            globalPalette = localPalette;
            cacheSortedPalette = used.IsPaletteSorted;

            // A depth of 1, from a 2-entry palette, is raised to 2.
            if (bitsPerPixel < 2)
            {
                bitsPerPixel = 2;
            }
        }
        else
        {
            if (image.Palette != null)
            {
                IColorPalette imagePalette = image.Palette;
                bitsPerPixel = 1;
                newPaletteEntriesCount = 2;
                // Rounds the entry count up to a power of two, e.g. 5 entries give 8 and 3 bits.
                // Above 256 the depth is capped at 8.
                while (newPaletteEntriesCount < imagePalette.EntriesCount)
                {
                    newPaletteEntriesCount <<= 1;
                    bitsPerPixel++;
                }
                if (bitsPerPixel > 8)
                {
                    bitsPerPixel = 8;
                    newPaletteEntriesCount = 256;
                }
                // Padding fills the extra entries with 0, and a palette over 256 entries keeps
                // only its first 256.
                if (newPaletteEntriesCount != imagePalette.EntriesCount)
                {
                    int[] colors = imagePalette.Argb32Entries;
                    int[] newEntries = new int[newPaletteEntriesCount];
                    int entriesToCopy = Math.Min(newEntries.Length, colors.Length);
                    Array.Copy(colors, newEntries, entriesToCopy);
                    globalPalette = new ColorPalette(newEntries);
                }
                else
                {
                    globalPalette = imagePalette;
                }

                if (bitsPerPixel < 2)
                {
                    bitsPerPixel = 2;
                }
                var gifImage = image as GifImage;
                if (gifImage != null)
                {
                    cacheSortedPalette = gifImage.IsPaletteSorted;
                }
            }
            else if (!(image is GifImage))
            {
                // Other images without a palette get a generated 8-bit palette. A GifImage without
                // one keeps no global palette and bitsPerPixel 0, so each frame uses its own
                // depth.
                globalPalette = ColorPaletteHelper.Create8Bit();
                bitsPerPixel = 8;
            }
        }

        byte flags;
        if (globalPalette == null)
        {
            // Without a global palette the packed flags report no global colour table.
            flags = GifScreenDescriptor.BuildPackedFlags(0, false, false, used.ColorResolution);
        }
        else
        {
            flags = GifScreenDescriptor.BuildPackedFlags(globalPalette.EntriesCount, true, cacheSortedPalette, used.ColorResolution);
        }

        // When the image has a background colour, the background index is the palette entry
        // nearest to it instead of the option's index.
        if (image.HasBackgroundColor && globalPalette != null)
        {
            // Width and height are cast to ushort, the field size in a GIF screen descriptor.
            screenDescriptor = new GifScreenDescriptor((ushort)rect.Width, (ushort)rect.Height, flags, (byte)globalPalette.GetNearestColorIndex(image.BackgroundColor.ToArgb()), used.PixelAspectRatio);
        }
        else
        {
            screenDescriptor = new GifScreenDescriptor((ushort)rect.Width, (ushort)rect.Height, flags, used.BackgroundColorIndex, used.PixelAspectRatio);
        }
        streamContainer = new StreamContainer(resultStream);
        screenDescriptor.Save(streamContainer);

        if (globalPalette != null)
        {
            GifStreamHelpers.WritePalette(streamContainer, globalPalette);
        }

        // A looping extension is written for any loop count other than 1.
        if (used.LoopsCount != 1)
        {
            GifApplicationExtensionBlock loopingExtension = new GifApplicationExtensionBlock();
            loopingExtension.ApplicationIdentifier = StringTable.GetString(1522906690);
            loopingExtension.ApplicationAuthenticationCode = Encoding.ASCII.GetBytes(StringTable.GetString(1522906675));
            loopingExtension.SetLoopsCount(used.LoopsCount);
            loopingExtension.Save(streamContainer.Stream);
        }

        // XMP comes from the options passed in, not the stored copy.
        var xmpData = ImageMetadata.GetXmpPacketWrapper(image, options);
        if (null != xmpData)
        {
            var xmpExtension = GifApplicationExtensionBlock.CreateXmpBlock(xmpData);
            xmpExtension.Save(streamContainer.Stream);
        }
    }

    /// <summary>
    /// Writes the GIF trailer byte 0x3B when the options ask for it, sets the container length to
    /// the write position, then disposes it.
    /// </summary>
    protected override void EndExport(bool writingAborted, RenderHost.ExportContext cache)
    {
        var used = GetGifOptions();
        if (used.HasTrailer)
            streamContainer.WriteByte(0x3B);
        streamContainer.Length = streamContainer.Position;
        streamContainer.Dispose();
    }

    /// <summary>
    /// Transparency is used unless the option is explicitly false, and only when the image has a
    /// transparent colour or an alpha channel.
    /// </summary>
    static bool HasTransparency(GifOptions GifImageOptions, RasterImage image)
    {
        bool transparencyAllowed = GifImageOptions.HasTransparentColor != false && (image.HasTransparentColor || image.HasAlpha);
        return transparencyAllowed;
    }

    /// <summary>
    /// Frame bounds become the image bounds with left and top set to 0, so the screen covers the
    /// image from the origin.
    /// </summary>
    void InitScreenBounds(Image image, Rectangle rect)
    {
        Rectangle defaultBounds = ImageBounds.GetImageBounds(image);
        defaultBounds.Left = 0;
        defaultBounds.Top = 0;
        SetFrameBounds(new Rectangle?(defaultBounds));
    }

    /// <summary>
    /// With frame bounds set, as InitScreenBounds does in each BeginExport, the area comes from
    /// IntersectClipped. Otherwise it is the image bounds intersected with a rectangle of the
    /// requested size at the origin.
    /// </summary>
    Rectangle GenerateBounds(RasterImage image, Rectangle boundsToSave)
    {
        return GetFrameBounds().HasValue ? GifStreamHelpers.IntersectClipped(image, boundsToSave) : Rectangle.Intersect(image.Bounds, new Rectangle(Point.Empty, boundsToSave.Size));
    }
}

/// <summary>
/// A CSS style property that is not inherited, defaults to Solid and maps five keywords from the
/// string table to CssValueSet codes.
/// </summary>
internal sealed class TextDecorationStyleMap : PropertyBase
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor.
    /// </summary>
    static NamedDictionary<ValueCodeBase> styleMap;

    static TextDecorationStyleMap()
    {
        styleMap = new NamedDictionary<ValueCodeBase>();
        styleMap.Add(StringTable.GetString(1522927511), CssValues.CssValueSet.Solid);
        styleMap.Add(StringTable.GetString(1522927574), CssValues.CssValueSet.Double);
        styleMap.Add(StringTable.GetString(1522927587), CssValues.CssValueSet.Dotted);
        styleMap.Add(StringTable.GetString(1522927612), CssValues.CssValueSet.Dashed);
        styleMap.Add(StringTable.GetString(1522938039), CssValues.CssValueSet.Wavy);
    }

    public override string GetName()
    {
        return StringTable.GetString(1522945338);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.TextDecorationStyle;
    }

    public override bool IsInherited()
    {
        return false;
    }

    public override ValueCodeBase GetDefaultValue()
    {
        return CssValues.CssValueSet.Solid;
    }

    public override NamedDictionary<ValueCodeBase> GetStyleMap()
    {
        return styleMap;
    }
}

/// <summary>
/// A grid of size points per input dimension, each storing channels output values, read from a
/// big-endian stream and sampled by trilinear interpolation. Read or ReadData must fill the
/// weights, and ComputeOffsets must run before Interpolate.
/// </summary>
internal class Lut
{
    protected byte[] headerBytes;

    protected byte dimensions;

    protected byte channels;

    /// <summary>
    /// Grid points per dimension, used for every dimension.
    /// </summary>
    protected byte size;

    protected byte dataType;

    /// <summary>
    /// Table entries as floats, channels values per grid point, with the first input varying
    /// slowest.
    /// </summary>
    protected float[] weights;

    /// <summary>
    /// Distance from a cell's first entry to each of its eight corners, indexed by a 3-bit corner
    /// number.
    /// </summary>
    protected int[] offsets;

    protected float[] scratch;

    public Lut(byte dimensions, byte channels, byte size, byte dataType)
    {
        headerBytes = null;

        this.dimensions = dimensions;
        this.channels = channels;
        this.size = size;
        this.dataType = dataType;

        weights = null;
        offsets = null;

        scratch = new float[8];
    }

    public static Lut Create(byte dimensions, byte channels, byte size, byte dataType)
    {
        return ColorFactory.CreateColor(dimensions, channels, size, dataType);
    }

    /// <summary>
    /// Reads 16 grid-count bytes, a data-type byte and three more bytes, then the entries; only the
    /// first grid count is kept.
    /// </summary>
    public void Read(BigEndianReader2 reader)
    {
        byte[] gridPoints = reader.ReadBytes(16);
        dataType = reader.ReadByte();
        headerBytes = reader.ReadBytes(3);
        size = gridPoints[0];
        ReadData(reader);
    }

    public void ReadData(BigEndianReader2 reader)
    {
        // Fewer than two points leaves no cell to interpolate in.
        if (size < 2)
            throw new InvalidDataException("The color lookup table must have at least two grid points.");
        // The entry count is channels × size^dimensions, checked for overflow at each step; 3
        // channels, 3 dimensions and 17 points give 3 × 4913 = 14739.
        long total = channels;
        for (int n = 0; n < dimensions; n++)
        {
            total *= size;
            if (total > int.MaxValue)
                throw new InvalidDataException("The color lookup table is too large.");
        }
        int count = (int)total;
        switch (dataType)
        {
            case 0x01:
                weights = reader.ReadNormalizedBytes(count);
                break;
            case 0x02:
                weights = reader.ReadNormalizedUInt16(count);
                break;
        }
    }

    /// <summary>
    /// Strides for the three inputs are channels×size×size, channels×size and channels. Bit 0 of
    /// the corner number adds the first stride, bit 1 the second and bit 2 the third; for 3
    /// channels and 17 points the strides are 867, 51 and 3.
    /// </summary>
    public virtual void ComputeOffsets()
    {
        offsets = new int[8];

        offsets[0] = 0;
        offsets[1] = channels * size * size;
        offsets[2] = channels * size;
        offsets[3] = offsets[1] + offsets[2];
        offsets[4] = channels;
        offsets[5] = offsets[4] + offsets[1];
        offsets[6] = offsets[4] + offsets[2];
        offsets[7] = offsets[6] + offsets[1];
    }

    /// <summary>
    /// Clamps the inputs, blends the eight corners of the cell around them and writes the outputs
    /// back into values, after all inputs have been read. It reads values[0] to values[2], so it
    /// expects three inputs.
    /// </summary>
    public virtual void Interpolate(float[] values)
    {
        for (int n = 0; n < dimensions; n++)
        {
            values[n] = ColorMath.Clamp(values[n]);
        }

        byte k1 = (byte)(size - 1);
        byte k2 = k1;
        byte k3 = k1;

        // Scaling by size−1 puts the input in grid units; 0.5 with 17 points gives 8.0, index 8
        // and fraction 0.
        float x = values[0] * k1;
        float y = values[1] * k2;
        float z = values[2] * k3;

        int ix = (int)x;
        int iy = (int)y;
        int iz = (int)z;

        float dx = x - ix;
        float dy = y - iy;
        float dz = z - iz;

        int cx_;
        float cx;
        // An input that scales to exactly size−1 has no next point; AdjustIndex moves it one cell
        // back with fraction 1, so all weight falls on the last point.
        AdjustIndex(k1, ix, dx, out cx_, out cx);

        int cy_;
        float cy;
        AdjustIndex(k2, iy, dy, out cy_, out cy);

        int cz_;
        float cz;
        AdjustIndex(k3, iz, dz, out cz_, out cz);

        float dxi = 1.0f - cx;
        float cyi = 1.0f - cy;
        float czi = 1.0f - cz;

        // Each coefficient multiplies one weight per axis, so the eight sum to 1; c1 weighs the
        // lowest corner and c8 the highest.
        float c1 = czi * cyi * dxi;
        float c2 = czi * cyi * cx;
        float c3 = czi * cy * dxi;
        float c4 = czi * cy * cx;
        float c5 = cz * cyi * dxi;
        float c6 = cz * cyi * cx;
        float c7 = cz * cy * dxi;
        float c8 = cz * cy * cx;

        int[] _offsets = offsets;
        // Entry index of the cell's lowest corner.
        int offset = cx_ * _offsets[1] + cy_ * _offsets[2] + cz_ * _offsets[4];
        float[] coefs = new float[8];
        coefs[0] = c1;
        coefs[1] = c2;
        coefs[2] = c3;
        coefs[3] = c4;
        coefs[4] = c5;
        coefs[5] = c6;
        coefs[6] = c7;
        coefs[7] = c8;

        float[] _weights = weights;

        int nComponents = channels;
        for (int i = 0; i < nComponents; i++)
        {
            double res = 0.0;
            for (int j = 0; j < 8; j++)
            {
                // Sums in double before clamping the result.
                res += _weights[offset + _offsets[j] + i] * coefs[j];
            }
            values[i] = ColorMath.Clamp((float)res);
        }
    }

    /// <summary>
    /// Same rule as the overload below, but updates the arguments in place.
    /// </summary>
    protected static void AdjustIndex(byte gridPoints, ref int gridIndex, ref float fraction)
    {
        if (gridIndex == gridPoints)
        {
            gridIndex = gridIndex - 1;
            fraction = 1;
        }
    }

    /// <summary>
    /// When the index equals gridPoints, which is size−1 at the call sites, it steps back one and
    /// sets the fraction to 1; other values pass through unchanged.
    /// </summary>
    protected static void AdjustIndex(byte gridPoints, int gridIndex, float fraction, out int gridIndex_, out float fraction_)
    {
        if (gridIndex == gridPoints)
        {
            gridIndex--;
            fraction = 1;
        }
        gridIndex_ = gridIndex;
        fraction_ = fraction;
    }
}
