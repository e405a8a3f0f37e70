/*
 * Represents one GIF frame as a raster image. It holds the frame's canvas offset, size, packed
 * descriptor flags, color depth and a graphic control block, which is stored on the frame or found
 * as the block just before it in a GifImage2 container. Constructors either build an empty frame
 * from dimensions or wrap another image, stream or file in a RasterImageWrapper that serves as
 * data loader. Palette and transparency lookups fall back from the frame to its container, and
 * palette changes rebuild the packed flags and remap the transparent index. Saving writes the
 * descriptor, an optional local palette, the depth byte and pixel data, which PixelDataWriter maps
 * to palette indices and feeds to LzwEncoder2 in buffer-sized chunks.
 */
using System;
using System.IO;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.Multithreading;

/// <summary>
/// GIF frame image.
/// </summary>
internal sealed partial class GifImage : RasterCachedImage, IStreamSaver, IRange, IReadinessCheck
{
    /// <summary>
    /// Written as the first byte of the image data and reported by BitsPerPixel; Initialize clamps
    /// it to 2..8 and SetColorDepth rejects values outside that range.
    /// </summary>
    private byte colorDepth;
    /// <summary>
    /// Frame size, set at construction and replaced by UpdateDimensions; Width and Height report
    /// these rather than the canvas size.
    /// </summary>
    private int width;
    private int height;
    /// <summary>
    /// Offset of the frame on the canvas, written into the image descriptor and used as the origin
    /// when the frame is drawn onto a composed canvas.
    /// </summary>
    private ushort left;
    private ushort top;
    /// <summary>
    /// GIF image descriptor packed byte: bit 128 marks a local palette, 64 interlacing, 32 sorted
    /// colors, and the low three bits n give a palette of 2 &lt;&lt; n entries.
    /// </summary>
    private byte packedFlags;
    /// <summary>
    /// Control block owned by this frame; while null, GetGraphicControl searches the container for
    /// one.
    /// </summary>
    private GifGraphicControlBlock graphicControl;
    /// <summary>
    /// Filled in by UpdateFrameIndices; ComposeFrame starts from a blank canvas when index equals
    /// order.
    /// </summary>
    private int frameIndex;
    private int frameOrder;

    /// <summary>
    /// Initializes a new instance of the <see cref="GifImage"/> class.
    /// </summary>
    public GifImage(ushort width, ushort height)
        : this(0, 0, width, height)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GifImage"/> class.
    /// </summary>
    public GifImage(ushort left, ushort top, ushort width, ushort height)
        : this(null, left, top, width, height, null, false, false, 8)
    {
    }

    /// <summary>
    /// Builds a frame with no data loader; the packed flags come from the palette, and the depth is
    /// clamped to 2..8 by Initialize.
    /// </summary>
    public GifImage(ushort left, ushort top, ushort width, ushort height, IColorPalette palette, bool haveGraphicControlExtension, bool storeDataPackedToBits, byte downsizingBitsCount)
        : this(null, left, top, width, height, palette, haveGraphicControlExtension, storeDataPackedToBits, downsizingBitsCount)
    {
    }

    /// <summary>
    /// Wraps another raster image at offset 0,0, with no sort or interlace bits and a depth of 8.
    /// </summary>
    public GifImage(RasterImage image)
        : this(image, 0, 0, false, false, 8)
    {
    }

    public GifImage(RasterImage image, ushort left, ushort top)
        : this(image, left, top, false, false, 8)
    {
    }

    /// <summary>
    /// Rejects null before wrapping; the wrapper becomes the data loader, and the frame takes its
    /// palette, width and height from the wrapped image.
    /// </summary>
    public GifImage(RasterImage image, ushort left, ushort top, bool storeDataPackedToBits, bool writePalette, byte pixelDepth)
    {
        if (image == null)
        {
            throw new ArgumentNullException(nameof(image));
        }

        this.InitializeFromWrapper(new RasterImageWrapper(image), left, top, storeDataPackedToBits, writePalette, pixelDepth);
    }

    public GifImage(Stream stream)
        : this(stream, 0, 0, false, false, 8)
    {
    }

    public GifImage(Stream stream, ushort left, ushort top)
        : this(stream, left, top, false, false, 8)
    {
    }

    /// <summary>
    /// Same as the image overload, but the wrapper reads the image from the stream; a failure
    /// during initialization disposes the wrapper and rethrows.
    /// </summary>
    public GifImage(Stream stream, ushort left, ushort top, bool storeDataPackedToBits, bool writePalette, byte pixelDepth)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(nameof(stream));
        }

        this.InitializeFromWrapper(new RasterImageWrapper(stream), left, top, storeDataPackedToBits, writePalette, pixelDepth);
    }

    public GifImage(string fileName)
        : this(fileName, 0, 0, false, false, 8)
    {
    }

    public GifImage(string fileName, ushort left, ushort top)
        : this(fileName, left, top, false, false, 8)
    {
    }

    /// <summary>
    /// Same as the stream overload, with the wrapper loading from the named file.
    /// </summary>
    public GifImage(string fileName, ushort left, ushort top, bool storeDataPackedToBits, bool writePalette, byte pixelDepth)
    {
        if (fileName == null)
        {
            throw new ArgumentNullException(nameof(fileName));
        }

        this.InitializeFromWrapper(new RasterImageWrapper(fileName), left, top, storeDataPackedToBits, writePalette, pixelDepth);
    }

    /// <summary>
    /// Shared by the dimension constructors and Create; a given GifDataLoader becomes the data
    /// loader and receives this frame through acnt.
    /// </summary>
    private GifImage(GifDataLoader gifStreamContainer, ushort left, ushort top, ushort width, ushort height, IColorPalette palette, bool haveGraphicControlExtension, bool storeDataPackedToBits, byte downsizingBitsCount)
        : base(palette)
    {
        this.Initialize(palette, left, top, width, height, haveGraphicControlExtension, storeDataPackedToBits, downsizingBitsCount);

        if (gifStreamContainer != null)
        {
            this.DataLoader = gifStreamContainer;
            gifStreamContainer.acnt(this);
        }
    }

    public override FileFormat FileFormat
    {
        get
        {
            return FileFormat.Gif;
        }
    }

    public override int Width
    {
        get
        {
            return this.width;
        }
    }

    public override int Height
    {
        get
        {
            return this.height;
        }
    }

    public override int BitsPerPixel
    {
        get
        {
            this.VerifyNotDisposed();
            return this.colorDepth;
        }
    }

    /// <summary>
    /// Multiplies the aaor value of the graphic control block by 10, so it requires a control block
    /// to be found for the frame.
    /// </summary>
    public int GetFrameTime()
    {
        return this.GetGraphicControl().aaor() * 10;
    }

    public bool IsInterlaced()
    {
        this.VerifyNotDisposed();
        // Bit 64 of the packed flags is the GIF interlace bit.
        return (this.packedFlags & 64) != 0;
    }

    public void SetInterlaced(bool value)
    {
        this.VerifyNotDisposed();
        byte flags = this.packedFlags;
        if (value)
        {
            flags |= 64;
        }
        else
        {
            // 191 is binary 10111111, so only bit 64 is cleared and the palette, sort and size
            // bits are kept.
            flags &= 191;
        }

        this.packedFlags = flags;
    }

    public bool IsReady()
    {
        return this.IsInterlaced();
    }

    public bool HasSortedColors()
    {
        this.VerifyNotDisposed();
        return (this.packedFlags & 32) != 0;
    }

    public void SetSortedColors(bool value)
    {
        this.VerifyNotDisposed();
        byte flags = this.packedFlags;
        if (value)
        {
            flags |= 32;
        }
        else
        {
            // 223 is binary 11011111, which clears only the sorted-colors bit 32.
            flags &= 223;
        }

        this.packedFlags = flags;
    }

    public byte GetColorDepth()
    {
        this.VerifyNotDisposed();
        return this.colorDepth;
    }

    /// <summary>
    /// Unlike Initialize, which clamps, this setter throws for depths outside 2..8: 1 or 9 throws,
    /// while 2 and 8 are stored.
    /// </summary>
    public void SetColorDepth(byte value)
    {
        this.VerifyNotDisposed();
        if (value > 8)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109620629), StringTable.DecodeString(2109620608));
        }

        if (value < 2)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109620701), StringTable.DecodeString(2109620680));
        }

        this.colorDepth = value;
    }

    public ushort GetLeftOffset()
    {
        this.VerifyNotDisposed();
        return this.left;
    }

    public void SetLeftOffset(ushort value)
    {
        this.VerifyNotDisposed();
        this.left = value;
    }

    public ushort GetTopOffset()
    {
        this.VerifyNotDisposed();
        return this.top;
    }

    public void SetTopOffset(ushort value)
    {
        this.VerifyNotDisposed();
        this.top = value;
    }

    /// <summary>
    /// For IRange the minimum is the top offset and the maximum is the left offset.
    /// </summary>
    public int GetMin()
    {
        return this.GetTopOffset();
    }

    public int GetMax()
    {
        return this.GetLeftOffset();
    }

    /// <summary>
    /// Maps the control block's disposal method: None and RestoreToBackground both give
    /// RestoreToBackground, RestoreToPrevious passes through, and any other method gives
    /// DoNotDispose. A control block must be found for the frame.
    /// </summary>
    public GifDisposalMode GetDisposalMode()
    {
        switch (this.GetGraphicControl().aswo())
        {
            case GifDisposalMethod.None:
            case GifDisposalMethod.RestoreToBackground:
                return GifDisposalMode.RestoreToBackground;
            case GifDisposalMethod.RestoreToPrevious:
                return GifDisposalMode.RestoreToPrevious;
            default:
                return GifDisposalMode.DoNotDispose;
        }
    }

    public byte GetPackedFlags()
    {
        this.VerifyNotDisposed();
        return this.packedFlags;
    }

    /// <summary>
    /// Only a changed value is applied, and only if it agrees with the current palette: bit 128
    /// must be set exactly when a palette exists, and the palette must hold 2 &lt;&lt; (flags &amp;
    /// 7) entries. E.g. flags 0x83 need 16 entries, so a 16-entry palette with 0x82, which means 8,
    /// throws.
    /// </summary>
    public void SetPackedFlags(byte flags)
    {
        this.VerifyNotDisposed();
        if (this.packedFlags != flags)
        {
            if ((flags & 128) > 0 && this.Palette == null)
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109620491), StringTable.DecodeString(2109620534));
            }

            if ((flags & 128) == 0 && this.Palette != null)
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109620587), StringTable.DecodeString(2109620374));
            }

            if (this.Palette != null && this.Palette.EntriesCount != 2 << (flags & 7))
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109620427), StringTable.DecodeString(2109620470));
            }

            this.packedFlags = flags;
        }
    }

    /// <summary>
    /// Returns the frame's own block if set; otherwise, inside a GifImage2, returns the block
    /// directly before this frame in auzm() when that block is a GifGraphicControlBlock, and null
    /// in every other case.
    /// </summary>
    internal GifGraphicControlBlock GetGraphicControl()
    {
        GifGraphicControlBlock result = null;
        if (this.graphicControl != null)
        {
            return this.graphicControl;
        }

        if (this.Container is GifImage2)
        {
            IStreamSaver[] blocks = (this.Container as GifImage2).auzm();
            for (int i = 0; i < blocks.Length; i++)
            {
                // Reference comparison finds this exact frame instance among the container's
                // blocks.
                if ((object)blocks[i] == this)
                {
                    // A frame at position 0 has no preceding block, so the search ends with null.
                    if (i <= 0)
                    {
                        break;
                    }

                    IStreamSaver previous = blocks[i - 1];
                    if (!(previous is GifGraphicControlBlock))
                    {
                        break;
                    }

                    result = (GifGraphicControlBlock)previous;
                    break;
                }
            }
        }

        return result;
    }

    public override bool HasTransparentColor
    {
        get
        {
            // A frame without a control block has no transparent color; otherwise the block's aswq
            // value decides.
            GifGraphicControlBlock control = this.GetGraphicControl();
            if (control == null)
            {
                return false;
            }

            return control.aswq();
        }

        set
        {
            // An existing block takes the value directly; inside a GifImage2 without one, a new
            // block carrying the value is passed to aksa at the frame's position; any other frame
            // throws FrameworkException.
            if (this.GetGraphicControl() != null)
            {
                this.GetGraphicControl().aaos(value);
                return;
            }

            if (this.Container is GifImage2)
            {
                IStreamSaver[] blocks = (this.Container as GifImage2).auzm();
                for (int i = 0; i < blocks.Length; i++)
                {
                    if ((object)blocks[i] == this)
                    {
                        GifImage2 container = this.Container as GifImage2;
                        GifGraphicControlBlock control = new GifGraphicControlBlock();
                        control.aaos(value);
                        container.aksa(i, control);
                    }
                }

                return;
            }

            throw new FrameworkException(StringTable.DecodeString(2109620314));
        }
    }

    public override Color TransparentColor
    {
        get
        {
            GifGraphicControlBlock control = this.GetGraphicControl();
            if (control == null)
            {
                return Color.Empty;
            }

            // The control's aaos index is looked up in the frame's palette or else the
            // container's; an index at or past the entry count gives Color.Empty, as does a
            // missing control.
            IColorPalette palette = this.GetEffectivePalette();
            if (palette != null && control.aaos() < palette.EntriesCount)
            {
                return Color.FromArgb(palette.GetArgb32Color(control.aaos()));
            }

            return Color.Empty;
        }

        set
        {
            // Stores the nearest palette index rather than the color, so reading back can return a
            // different palette color.
            IColorPalette palette = this.GetEffectivePalette();
            int argb = value.ToArgb();
            this.SetTransparentColorIndex(argb, palette);
        }
    }

    internal override BlockKind jli()
    {
        // A frame inside a container reports the container's value; only a standalone frame uses
        // its own.
        if (this.Container == null)
        {
            return base.jli();
        }

        return this.Container.jli();
    }

    internal int GetFrameIndex()
    {
        return this.frameIndex;
    }

    internal void SetFrameIndex(int value)
    {
        this.frameIndex = value;
    }

    internal int GetFrameOrder()
    {
        return this.frameOrder;
    }

    internal void SetFrameOrder(int value)
    {
        this.frameOrder = value;
    }

    public override void AdjustBrightness(int brightness)
    {
        // Only palette entries are adjusted, so pixel indices stay as they are; a frame whose own
        // Palette is null, including one using its container's palette, is left unchanged.
        if (this.Palette != null)
        {
            int[] entries = this.Palette.Argb32Entries;
            ImageProcessing.AdjustBrightness(entries, brightness);
            this.Palette = new ColorPalette(entries);
        }
    }

    /// <summary>
    /// Prefers the frame's palette, then the container's; when both are null it throws
    /// GifImageException, so callers never receive null.
    /// </summary>
    public static IColorPalette ResolvePalette(IColorPalette framePalette, IColorPalette containerPalette)
    {
        IColorPalette result = null;
        if (framePalette != null)
        {
            result = framePalette;
        }
        else if (containerPalette != null)
        {
            result = containerPalette;
        }

        if (result == null)
        {
            throw new GifImageException(StringTable.DecodeString(2109622159));
        }

        return result;
    }

    /// <summary>
    /// Halves the entry count until it reaches 2, counting halvings; an odd count above 2 means the
    /// count is not a power of two and throws. E.g. 16 → 8 → 4 → 2 gives 3, so flags become 128 | 3
    /// = 0x83, matching 2 &lt;&lt; 3 = 16 in SetPackedFlags; 6 → 3 throws, and one entry is
    /// rejected before the loop. A null palette leaves the palette bits clear.
    /// </summary>
    public static byte BuildPackedFlags(IColorPalette palette, bool isSorted, bool isInterlaced)
    {
        byte flags = 0;
        if (palette != null)
        {
            if (palette.EntriesCount == 1)
            {
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109622075), StringTable.DecodeString(2109622054));
            }

            byte sizeBits = 0;
            int count = palette.EntriesCount;
            while (count > 2)
            {
                if ((count & 1) == 1)
                {
                    throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109621951), StringTable.DecodeString(2109622054));
                }

                count >>= 1;
                sizeBits++;
            }

            flags |= sizeBits;
            flags |= 128;
        }

        if (isSorted)
        {
            flags |= 32;
        }

        if (isInterlaced)
        {
            flags |= 64;
        }

        return flags;
    }

    public override void ReplaceColor(int oldColorArgb, byte oldColorDiff, int newColorArgb)
    {
        // Runs the tolerance filter over the frame's bounds with the container reporting progress;
        // the frame must sit in a GifImage2, whose HasTransparentColor is passed negated to the
        // filter.
        ColorToleranceFilter filter = new ColorToleranceFilter(oldColorArgb, oldColorDiff, newColorArgb, this, !(this.Container as GifImage2).HasTransparentColor);
        PixelPipeline.gry(this.Bounds, (IRegionSetter)filter, (IProgressReporter)this.Container);
    }

    public override void ReplaceNonTransparentColors(int newColorArgb)
    {
        // Fills every non-transparent pixel of the frame with the new color through the same
        // pipeline, also requiring a GifImage2 container.
        SolidFillLayer fill = new SolidFillLayer(newColorArgb, this, !(this.Container as GifImage2).HasTransparentColor);
        PixelPipeline.gry(this.Bounds, (IRegionSetter)fill, (IProgressReporter)this.Container);
    }

    /// <summary>
    /// Composes the frame over earlier frames; a container with fewer than two frames makes
    /// ComposeFrame return this frame, which comes back unchanged. A composed result gets its own
    /// new control block built from aaor(false, false, None) and aaos(false), so it no longer
    /// shares the source frame's block.
    /// </summary>
    public RasterImage CreateTransparentCopy()
    {
        GifImage result = this.ComposeFrame(true);
        if (result == this)
        {
            return result;
        }

        GifGraphicControlBlock control = new GifGraphicControlBlock();
        control.aaor(GifGraphicControlBlock.aaor(false, false, GifDisposalMethod.None));
        control.aaos(false);
        result.graphicControl = control;
        return result;
    }

    /// <summary>
    /// Builds frames for a GifDataLoader through the private constructor, which registers each
    /// frame with the loader.
    /// </summary>
    internal static GifImage Create(GifDataLoader loader, ushort left, ushort top, ushort width, ushort height, IColorPalette palette, bool isSorted, bool isInterlaced, byte colorDepth)
    {
        return new GifImage(loader, left, top, width, height, palette, isSorted, isInterlaced, colorDepth);
    }

    internal static void WriteImageDescriptor(StreamContainer stream, Rectangle bounds, byte packedFlags)
    {
        // Writes the ten-byte descriptor: separator 0x2C, left, top, width and height as two bytes
        // each from BitConverter, then the packed byte.
        stream.WriteByte(0x2C);
        stream.Write(BitConverter.GetBytes((ushort)bounds.Left));
        stream.Write(BitConverter.GetBytes((ushort)bounds.Top));
        stream.Write(BitConverter.GetBytes((ushort)bounds.Width));
        stream.Write(BitConverter.GetBytes((ushort)bounds.Height));
        stream.WriteByte(packedFlags);
    }

    internal static void WriteImageData(RasterImage image, StreamContainer stream, IColorPalette palette, byte colorDepth, bool isInterlaced, Rectangle bounds, int level)
    {
        // Requires a palette and a level in 0..1000, then writes the depth byte ahead of the pixel
        // data.
        if (palette == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109621930));
        }

        if (level < 0 || level > 1000)
        {
            throw new ArgumentException(StringTable.DecodeString(2109576204));
        }

        stream.WriteByte(colorDepth);
        WritePixelData(image, stream, palette, colorDepth, isInterlaced, bounds, level);
    }

    internal override void jli(BlockKind kind, bool value)
    {
        // A frame in a container cannot change this setting; only a standalone frame passes it to
        // the base.
        if (this.Container != null)
        {
            throw new NotSupportedException(StringTable.DecodeString(2109621969));
        }

        base.jli(kind, value);
    }

    internal override IColorPalette xtg()
    {
        // A frame in a container uses the container's palette, even when it has its own.
        if (this.Container == null)
        {
            return this.Palette;
        }

        return this.Container.Palette;
    }

    internal override bool xth(IColorPalette palette)
    {
        // Sets the container's palette and reports whether a container existed; a standalone frame
        // is left unchanged and false is returned.
        bool hasContainer = this.Container != null;
        if (hasContainer)
        {
            this.Container.Palette = palette;
        }

        return hasContainer;
    }

    /// <summary>
    /// Moves the frame's offset so it covers the same pixels after the canvas is rotated or
    /// flipped. E.g. on a 100×80 canvas, a 20×10 frame at 5,7 under Rotate180FlipNone moves to 100
    /// − 20 − 5 = 75 and 80 − 10 − 7 = 63. Types not listed leave the offsets unchanged.
    /// </summary>
    internal void ApplyRotateFlip(RotateFlipType rotateFlipType, Size canvasSize)
    {
        int newLeft;
        int newTop;
        switch (rotateFlipType)
        {
            case RotateFlipType.Rotate180FlipNone:
                newLeft = canvasSize.Width - this.Width - this.GetLeftOffset();
                newTop = canvasSize.Height - this.Height - this.GetTopOffset();
                break;
            case RotateFlipType.Rotate180FlipX:
                newLeft = this.GetLeftOffset();
                newTop = canvasSize.Height - this.Height - this.GetTopOffset();
                break;
            case RotateFlipType.RotateNoneFlipX:
                newLeft = canvasSize.Width - this.Width - this.GetLeftOffset();
                newTop = this.GetTopOffset();
                break;
            case RotateFlipType.Rotate270FlipNone:
                newLeft = this.GetTopOffset();
                newTop = canvasSize.Width - this.Width - this.GetLeftOffset();
                break;
            case RotateFlipType.Rotate270FlipX:
                newLeft = canvasSize.Height - this.Height - this.GetTopOffset();
                newTop = canvasSize.Width - this.Width - this.GetLeftOffset();
                break;
            case RotateFlipType.Rotate90FlipNone:
                newLeft = canvasSize.Height - this.Height - this.GetTopOffset();
                newTop = this.GetLeftOffset();
                break;
            case RotateFlipType.Rotate90FlipX:
                newLeft = this.GetTopOffset();
                newTop = this.GetLeftOffset();
                break;
            default:
                return;
        }

        // Both offsets are cast to ushort, so results are only meaningful in 0..65535.
        this.SetLeftOffset((ushort)newLeft);
        this.SetTopOffset((ushort)newTop);
    }

    protected override void DoAfterSave(Stream stream)
    {
    }

    protected override void SaveData(Stream stream)
    {
        this.VerifyNotDisposed();
        using (StreamContainer container = new StreamContainer(stream))
        {
            // Writes the descriptor from the frame's own fields, then a local palette only when
            // the frame has one, then data indexed against the frame's palette or else the
            // container's.
            WriteImageDescriptor(container, new Rectangle(this.left, this.top, this.width, this.height), this.packedFlags);
            IColorPalette palette = this.Palette;
            if (palette != null)
            {
                GifBlockIO.WritePalette(container, palette);
            }

            WriteImageData(this, container, this.GetEffectivePalette(), this.colorDepth, this.IsInterlaced(), this.Bounds, 0);
        }
    }

    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
        this.width = newWidth;
        this.height = newHeight;
    }

    protected override void OnPaletteChanging(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // Runs before the palette is replaced, so TransparentColor still reads the old palette;
        // the color is then remapped to its nearest index in the new palette, or in the effective
        // palette when the new one is null.
        if (this.HasTransparentColor)
        {
            Color transparentColor = this.TransparentColor;
            int argb = transparentColor.ToArgb();
            IColorPalette palette = newPalette;
            if (palette == null)
            {
                palette = this.GetEffectivePalette();
            }

            this.SetTransparentColorIndex(argb, palette);
        }

        base.OnPaletteChanging(oldPalette, newPalette);
    }

    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // Rebuilds the packed flags from the new palette while keeping the sort and interlace
        // bits, which also updates the local palette bit and size bits.
        this.packedFlags = BuildPackedFlags(newPalette, (this.packedFlags & 32) > 0, (this.packedFlags & 64) > 0);
        if (this.anxy())
        {
            IColorPalette palette = newPalette;
            if (palette == null)
            {
                palette = this.GetEffectivePalette();
            }

            // Depths below 2 are raised to 2, because SetColorDepth throws for smaller values.
            this.SetColorDepth((byte)Math.Max(2, PaletteBitDepthMap.GetPaletteBitDepth(palette)));
        }

        base.OnPaletteChanged(oldPalette, newPalette);
    }

    private static void WritePixelData(RasterImage image, StreamContainer stream, IColorPalette palette, byte colorDepth, bool isInterlaced, Rectangle bounds, int level)
    {
        using (PixelDataWriter writer = new PixelDataWriter(image, stream, palette, colorDepth, bounds, level))
        {
            // Only the part of the requested bounds inside the image is written; an empty overlap
            // writes no pixels, though Finish still runs.
            Rectangle area = Rectangle.Intersect(image.Bounds, bounds);
            if (area.Width > 0 && area.Height > 0)
            {
                bool interlace = isInterlaced;
                GifImage frame = image as GifImage;
                GifDataLoader loader = frame == null ? null : frame.DataLoader as GifDataLoader;
                if (loader != null)
                {
                    // For a frame read by a GifDataLoader, interlaced pipeline order is used only
                    // when requested and the frame itself is not interlaced; acnt receives the
                    // opposite flag and is reset to false after the pass.
                    interlace = frame.IsInterlaced() ? false : isInterlaced;
                    loader.acnt(!interlace);
                }

                if (interlace)
                {
                    // This overload is given the image width and height in addition to the area;
                    // the other overload takes only the area.
                    PixelPipeline.gry(area, image.Width, image.Height, (IRegionSetter)writer, (IProgressReporter)image);
                }
                else
                {
                    PixelPipeline.gry(area, (IRegionSetter)writer, (IProgressReporter)image);
                }

                if (loader != null)
                {
                    loader.acnt(false);
                }
            }

            writer.Finish(true);
        }
    }

    private IColorPalette GetEffectivePalette()
    {
        // Resolves through ResolvePalette, so it throws when neither the frame nor its container
        // has a palette.
        IColorPalette containerPalette = null;
        if (this.Container != null)
        {
            containerPalette = this.Container.Palette;
        }

        return ResolvePalette(this.Palette, containerPalette);
    }

    /// <summary>
    /// Stores the nearest palette index to argb and marks it as set, using the frame's control
    /// block, or a new block handed to the GifImage2 container's aksa at the frame's position. A
    /// frame in any other situation throws FrameworkException.
    /// </summary>
    private void SetTransparentColorIndex(int argb, IColorPalette palette)
    {
        GifGraphicControlBlock control = this.GetGraphicControl();
        if (control == null)
        {
            if (this.Container is GifImage2)
            {
                IStreamSaver[] blocks = (this.Container as GifImage2).auzm();
                for (int i = 0; i < blocks.Length; i++)
                {
                    if ((object)blocks[i] == this)
                    {
                        GifImage2 container = this.Container as GifImage2;
                        GifGraphicControlBlock newControl = new GifGraphicControlBlock();
                        newControl.aaos((byte)palette.GetNearestColorIndex(argb));
                        newControl.aaos(true);
                        container.aksa(i, newControl);
                        return;
                    }
                }

                return;
            }

            throw new FrameworkException(StringTable.DecodeString(2109620314));
        }

        control.aaos((byte)palette.GetNearestColorIndex(argb));
        control.aaos(true);
    }

    /// <summary>
    /// Out-of-range depths are clamped rather than rejected: 1 becomes 2, and 12 becomes 8.
    /// </summary>
    private void Initialize(IColorPalette palette, ushort left, ushort top, int width, int height, bool isSorted, bool isInterlaced, byte colorDepth)
    {
        this.packedFlags = BuildPackedFlags(palette, isSorted, isInterlaced);
        this.left = left;
        this.top = top;
        if (colorDepth > 8)
        {
            this.colorDepth = 8;
        }
        else if (colorDepth < 2)
        {
            this.colorDepth = 2;
        }
        else
        {
            this.colorDepth = colorDepth;
        }

        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// On success the wrapper is owned by the frame as its data loader; on any failure it is
    /// disposed here before the exception continues.
    /// </summary>
    private void InitializeFromWrapper(RasterImageWrapper wrapper, ushort left, ushort top, bool isSorted, bool isInterlaced, byte colorDepth)
    {
        try
        {
            this.Initialize(wrapper.GetImage().Palette, left, top, wrapper.GetImage().Width, wrapper.GetImage().Height, isSorted, isInterlaced, colorDepth);
            this.Palette = wrapper.GetImage().Palette;
            this.DataLoader = wrapper;
        }
        catch
        {
            wrapper.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Walks the container's frames in order: None or RestoreToBackground sets the index to the
    /// frame's own order, RestoreToPrevious sets it to order − 2 but not below 0, and any other
    /// method keeps the previous frame's index. E.g. None, None, None, RestoreToPrevious gives
    /// indices 0, 1, 2, 1. Each frame needs a control block.
    /// </summary>
    private void UpdateFrameIndices()
    {
        GifImage2 container = (GifImage2)this.Container;
        int index = 0;
        int order = 0;
        foreach (Image page in ((CachedRasterImage2)container).GetWrappedImage())
        {
            GifImage frame = (GifImage)page;
            switch (frame.GetGraphicControl().aswo())
            {
                case GifDisposalMethod.None:
                case GifDisposalMethod.RestoreToBackground:
                    index = order;
                    break;
                case GifDisposalMethod.RestoreToPrevious:
                    index = Math.Max(0, order - 2);
                    break;
            }

            frame.SetFrameIndex(index);
            frame.SetFrameOrder(order);
            order++;
        }
    }

    private GifImage ComposeFrame(bool updateIndices)
    {
        if (updateIndices)
        {
            this.UpdateFrameIndices();
        }

        GifImage result;
        GifImage2 container = (GifImage2)this.Container;
        // With fewer than two frames nothing is composed and the frame itself is returned.
        if (((CachedRasterImage2)container).GetWrappedImage().Length < 2)
        {
            return this;
        }

        // RestoreToBackground starts from a canvas-sized image filled row by row with the
        // background color.
        if (this.GetGraphicControl() != null && this.GetGraphicControl().aswo() == GifDisposalMethod.RestoreToBackground)
        {
            result = new GifImage(0, 0, (ushort)container.Width, (ushort)container.Height);
            int[] row = new int[result.width];
            int background = this.BackgroundColor.ToArgb();
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = background;
            }

            for (int y = 0; y < result.height; y++)
            {
                result.SaveArgb32Pixels(new Rectangle(0, y, result.width, 1), row);
            }
        }
        else if (this.GetFrameIndex() == this.GetFrameOrder())
        {
            result = new GifImage(0, 0, (ushort)container.Width, (ushort)container.Height);
        }
        else
        {
            // Otherwise the previous frame is composed first, recursively and without recomputing
            // indices, and this frame is drawn over it.
            result = ((GifImage)((CachedRasterImage2)container).GetWrappedImage()[this.GetFrameOrder() - 1]).ComposeFrame(false);
        }

        this.DrawFrameOnto(result, this);
        return result;
    }

    private void DrawFrameOnto(RasterImage target, RasterImage source)
    {
        GifImage frame = (GifImage)source;
        // The frame's pixels are copied into the target at the frame's canvas offset, and the
        // target takes this frame's control block.
        Rectangle area = new Rectangle(frame.GetLeftOffset(), frame.GetTopOffset(), frame.Width, frame.Height);
        RegionCopyLoader loader = new RegionCopyLoader(source, area, target);
        target.anxy(this.Container);
        ((GifImage)target).graphicControl = this.GetGraphicControl();
        target.LoadPartialArgb32Pixels(area, loader);
    }

    private sealed partial class PixelDataWriter : DisposableObject, IRegionSetter, IPartialArgb32PixelLoader, IPageFlusher, IOffsetWriter, IPartialRawDataLoader
    {
        private readonly StreamContainer stream;
        private readonly IColorPalette palette;
        private readonly CachedColorPalette cachedPalette;
        private readonly LzwEncoder2 encoder;
        private readonly Rectangle bounds;
        private readonly RasterImage image;
        private readonly IBufferPool<byte> bufferPool;
        /// <summary>
        /// Buffer of palette indices, filled from bufferPosition and passed to the encoder whenever
        /// it is full.
        /// </summary>
        private byte[] buffer;
        private int bufferPosition;
        /// <summary>
        /// Pixels still expected; when it reaches zero the writer finishes.
        /// </summary>
        private int remainingPixels;
        private PartialRasterLoader partialLoader;

        /// <summary>
        /// Maps each pixel to its nearest palette index into the buffer, flushing to the encoder
        /// whenever the buffer is full. E.g. with 4096 bytes, position 4000 and 200 pixels: 96 fill
        /// and flush, then 104 more leave the position at 104.
        /// </summary>
        public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
        {
            // With a buffer pool the pooled path handles the batch instead.
            if (this.bufferPool != null)
            {
                this.ProcessPooled(pixelsRectangle, pixels, start, end);
                return;
            }

            byte[] data = this.buffer;
            int position = this.bufferPosition;
            CachedColorPalette colors = this.cachedPalette;
            int count = Math.Min(data.Length - position, pixels.Length);
            int pixelIndex = 0;
            int transparentIndex = -1;
            GifImage frame = this.image as GifImage;
            if (frame != null && frame.GetGraphicControl() != null)
            {
                transparentIndex = frame.GetGraphicControl().aaos();
            }

            InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;
            do
            {
                if (transparentIndex == -1)
                {
                    for (int i = 0; i < count; i++)
                    {
                        // An interruption on this thread stops encoding with
                        // OperationInterruptedException.
                        if (monitor != null && monitor.IsInterrupted)
                        {
                            throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
                        }

                        int pixel = pixels[pixelIndex++];
                        data[position++] = (byte)colors.GetNearestColorIndex(pixel);
                    }
                }
                else
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (monitor != null && monitor.IsInterrupted)
                        {
                            throw new OperationInterruptedException(StringTable.DecodeString(2109497000));
                        }

                        int pixel = pixels[pixelIndex++];
                        // A pixel whose ARGB value is exactly 0 takes the transparent index
                        // without a palette search.
                        data[position++] = pixel == 0 ? (byte)transparentIndex : (byte)colors.GetNearestColorIndex(pixel);
                    }
                }

                if (data.Length - position == 0)
                {
                    this.encoder.DecodeBytes(data, position);
                    position = 0;
                }

                // The next chunk is bounded by both the buffer space left and the pixels not yet
                // consumed.
                count = Math.Min(data.Length - position, pixels.Length - pixelIndex);
            }
            while (count > 0);

            this.bufferPosition = position;
            this.remainingPixels -= pixels.Length;
            if (this.remainingPixels == 0)
            {
                this.Finish(false);
            }
        }

        /// <summary>
        /// Raw data goes straight to the encoder without palette mapping; the byte count is
        /// subtracted from remainingPixels, and at zero the encoder writes its current code.
        /// </summary>
        public void Process(Rectangle rectangle, byte[] data, Point start, Point end)
        {
            this.encoder.DecodeBytes(data, data.Length);
            this.remainingPixels -= data.Length;
            if (this.remainingPixels == 0)
            {
                this.encoder.WriteCurrentCode(this.bounds.Height);
            }
        }
    }
}
