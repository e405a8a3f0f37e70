/*
 * Represents one GIF image block: its placement (Left, Top), its size, its bit depth and the image
 * descriptor's packed flag byte. It also works with the graphic control block that carries delay,
 * disposal and transparency. A frame may stand alone or sit in a FrameSequence container, and many
 * members then defer to the container for the color table, background color and target. When the
 * frame has no control block of its own, it looks backwards through the sequence for the one that
 * precedes it. Writing emits the descriptor, an optional own color table and the pixel data, while
 * ComposeFrame rebuilds the full-canvas look by replaying earlier frames of the disposal group.
 */
using System;
using System.IO;

[ArrayLayout(ClassKind.OptIn)]
internal sealed class GifFrame : ImageDecoder, FrameItem, IImageElement, VE
{
    [Length]
    private byte bitDepth;

    [Length]
    private int width;

    [Length]
    private int height;

    [Length]
    private byte packedFlags;

    [Length]
    private GraphicControlBlock graphicControl;

    /// <summary>
    /// Bounds returned by GetFrameBounds in place of the computed ones; null when no override is
    /// set.
    /// </summary>
    private IntRect? boundsOverride;

    private ushort leftPosition;

    private ushort topPosition;

    /// <summary>
    /// Index of the first frame of the disposal group this frame belongs to, filled in by
    /// ComputeFrameGroups together with FrameIndex.
    /// </summary>
    private int groupStart;

    private int frameIndex;

    /// <summary>
    /// Clip rectangle left by ResizeFrame and applied by ApplyFrameBounds when writing;
    /// AttachToSource clears it.
    /// </summary>
    private IntRect? resizeClip;

    [ConstructorMarker]
    private GifFrame()
    {
    }

    public GifFrame(ushort width, ushort height)
        : this(0, 0, width, height)
    {
    }

    public GifFrame(ushort left, ushort top, ushort width, ushort height)
        : this(null, left, top, width, height, null, false, false, 8)
    {
    }

    public GifFrame(ushort left, ushort top, ushort width, ushort height, ColorTable palette, bool isSorted,
        bool interlaced, byte bitsPerPixel)
        : this(null, left, top, width, height, palette, isSorted, interlaced, bitsPerPixel)
    {
    }

    public GifFrame(ColorSpace3 source)
        : this(source, 0, 0, false, false, 8)
    {
    }

    public GifFrame(ColorSpace3 source, ushort left, ushort top)
        : this(source, left, top, false, false, 8)
    {
    }

    /// <summary>
    /// Frames built from an image, stream or path wrap it in a JE and take their width, height and
    /// color table from it; the wrapped source is disposed if that fails.
    /// </summary>
    public GifFrame(ColorSpace3 source, ushort left, ushort top, bool isSorted, bool interlaced, byte bitsPerPixel)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596821513));
        }
        this.InitializeFromSource(new JE(source), left, top, isSorted, interlaced, bitsPerPixel);
    }

    public GifFrame(Stream stream)
        : this(stream, 0, 0, false, false, 8)
    {
    }

    public GifFrame(Stream stream, ushort left, ushort top)
        : this(stream, left, top, false, false, 8)
    {
    }

    public GifFrame(Stream stream, ushort left, ushort top, bool isSorted, bool interlaced, byte bitsPerPixel)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596821628));
        }
        this.InitializeFromSource(new JE(stream), left, top, isSorted, interlaced, bitsPerPixel);
    }

    public GifFrame(string filePath)
        : this(filePath, 0, 0, false, false, 8)
    {
    }

    public GifFrame(string filePath, ushort left, ushort top)
        : this(filePath, left, top, false, false, 8)
    {
    }

    public GifFrame(string filePath, ushort left, ushort top, bool isSorted, bool interlaced, byte bitsPerPixel)
    {
        if (filePath == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596821603));
        }
        this.InitializeFromSource(new JE(filePath), left, top, isSorted, interlaced, bitsPerPixel);
    }

    /// <summary>
    /// All size-based constructors end here; a non-null decoder becomes bw_ and is told about this
    /// frame through decoder.v.
    /// </summary>
    private GifFrame(Ux decoder, ushort left, ushort top, ushort width, ushort height, ColorTable palette, bool isSorted,
        bool interlaced, byte bitsPerPixel)
        : base(palette)
    {
        this.Initialize(palette, left, top, width, height, isSorted, interlaced, bitsPerPixel);
        if (decoder != null)
        {
            this.bw_ = decoder;
            decoder.v(this);
        }
    }

    public override ImageFormat2 GetFileFormat()
    {
        return ImageFormat2.Gif;
    }

    public override int GetWidth()
    {
        return this.width;
    }

    public override int GetHeight()
    {
        return this.height;
    }

    public override int GetBitsPerPixel()
    {
        this.ThrowIfDisposed();
        return this.bitDepth;
    }

    public int GetDelayTime()
    {
        // The control block stores hundredths of a second, so its value is multiplied by 10 to
        // give milliseconds; a frame without a control block reports 10.
        GraphicControlBlock control = this.GetGraphicControl();
        if (control == null)
        {
            return 10;
        }
        return control.d() * 10;
    }

    public void SetDelayTime(int value)
    {
        if (this.GetGraphicControl() != null)
        {
            // Integer division truncates, so setting 25 stores 2, which reads back as 20. Without
            // a control block the value is dropped silently.
            this.GetGraphicControl().d((ushort)(value / 10));
        }
    }

    public bool IsInterlaced()
    {
        this.ThrowIfDisposed();
        // Bit 0x40 of the packed field is the interlace flag; the mask 191 used below clears only
        // that bit.
        return (this.packedFlags & 64) != 0;
    }

    public void SetInterlaced(bool value)
    {
        this.ThrowIfDisposed();
        byte b = this.packedFlags;
        if (value)
        {
            b |= 64;
        }
        else
        {
            b &= 191;
        }
        this.packedFlags = b;
    }

    public bool GetInterlaceFlag()
    {
        return IsInterlaced();
    }

    public bool IsSorted()
    {
        this.ThrowIfDisposed();
        // Bit 0x20 is the sorted-table flag; the mask 223 used below clears only that bit.
        return (this.packedFlags & 32) != 0;
    }

    public void SetSorted(bool value)
    {
        this.ThrowIfDisposed();
        byte b = this.packedFlags;
        if (value)
        {
            b |= 32;
        }
        else
        {
            b &= 223;
        }
        this.packedFlags = b;
    }

    public byte GetBitDepthRaw()
    {
        this.ThrowIfDisposed();
        return this.bitDepth;
    }

    public void SetBitDepth(byte value)
    {
        this.ThrowIfDisposed();
        // Only 2 to 8 bits per pixel are accepted here, whereas Initialize clamps out-of-range
        // values instead of throwing.
        if (value < 2 || value > 8)
        {
            throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596821590), ResourceCache.Lookup(596821597) + value);
        }
        this.bitDepth = value;
    }

    [Length]
    public ushort Left
    {
        get { return this.leftPosition; }
        set { this.leftPosition = value; }
    }

    [Length]
    public ushort Top
    {
        get { return this.topPosition; }
        set { this.topPosition = value; }
    }

    public int GetTop()
    {
        return this.Top;
    }

    public int GetLeft()
    {
        return this.Left;
    }

    internal IntRect GetFrameBounds()
    {
        // An override set through SetBoundsOverride wins; otherwise TransformHelper computes the
        // bounds from the container when the frame is attached, or from the frame itself.
        return this.boundsOverride ?? (((ImageBase)this).d() == null ? TransformHelper.d((ImageBase)this) : TransformHelper.d(((ImageBase)this).d()));
    }

    internal void SetBoundsOverride(IntRect bounds)
    {
        // Passing an empty rectangle clears the override.
        this.boundsOverride = bounds.IsEmpty ? (IntRect?)null : bounds;
    }

    internal IntRect GetCurrentBounds()
    {
        return new IntRect(this.Left, this.Top, ((ImageBase)this).GetWidth(), this.GetHeight());
    }

    internal void SetBounds(IntRect rect)
    {
        // Each value is cast to ushort, so anything outside 0 to 65535 wraps.
        this.Left = (ushort)rect.Left();
        this.Top = (ushort)rect.Top();
        this.width = (ushort)rect.GetWidth();
        this.height = (ushort)rect.GetHeight();
    }

    public FrameRestoreMode GetRestoreMode()
    {
        GraphicControlBlock control = this.GetGraphicControl();
        if (control == null)
        {
            return FrameRestoreMode.AsIs;
        }
        // Only RestorePrevious maps to its own mode; RemoveObject maps to AsIs like a missing
        // block does, and every other disposal maps to Unspecified.
        switch (control.lsg())
        {
            case DisposalMethod.RemoveObject:
                return FrameRestoreMode.AsIs;
            case DisposalMethod.RestorePrevious:
                return FrameRestoreMode.RestorePrevious;
            default:
                return FrameRestoreMode.Unspecified;
        }
    }

    public byte GetPackedFlags()
    {
        this.ThrowIfDisposed();
        return this.packedFlags;
    }

    public void SetPackedFlags(byte value)
    {
        this.ThrowIfDisposed();
        // Setting the current value again skips all checks. A new value must keep the own-table
        // bit in step with whether irw() has a table, and its size bits n must match that table:
        // R0iFd() has to equal 2 << n, for example 256 for n = 7.
        if (this.packedFlags != value)
        {
            if ((value & 128) > 0 && this.irw() == null)
            {
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596822420), ResourceCache.Lookup(596822427));
            }

            if ((value & 128) == 0 && this.irw() != null)
            {
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596822324), ResourceCache.Lookup(596822331));
            }

            if (this.irw() != null && this.irw().R0iFd() != (2 << (value & 7)))
            {
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596822356), ResourceCache.Lookup(596822363));
            }

            this.packedFlags = value;
        }
    }

    public bool HasAlpha()
    {
        return this.zFiFn() || this.GetTransparentFlag();
    }

    public GraphicControlBlock GetGraphicControl()
    {
        GraphicControlBlock result = this.graphicControl;
        // Without its own block, the frame walks the sequence items before it backwards. The
        // nearest control block or GifFrame ends the walk, and if that item is a frame the result
        // stays null. So only a block lying between the previous frame and this one counts.
        if (result == null)
        {
            FrameSequence sequence = ((ImageBase)this).d() as FrameSequence;
            if (sequence != null)
            {
                int index = sequence.nik(this);
                if (index > 0)
                {
                    for (int i = index - 1; i >= 0; i--)
                    {
                        FrameItem item = sequence.nii(i);
                        if (item is GraphicControlBlock || item is GifFrame)
                        {
                            result = item as GraphicControlBlock;
                            break;
                        }
                    }
                }
            }
        }
        return result;
    }

    public override bool GetTransparentFlag()
    {
        GraphicControlBlock control = this.GetGraphicControl();
        return control != null && control.lsi();
    }

    public override void SetTransparentFlag(bool value)
    {
        GraphicControlBlock control = this.GetGraphicControl();
        // With no block to update, a new one holding the flag is passed to the sequence at this
        // frame's index. A frame outside any sequence throws, while a frame the sequence cannot
        // find is left unchanged.
        if (control != null)
        {
            control.v(value);
            return;
        }
        FrameSequence sequence = ((ImageBase)this).d() as FrameSequence;
        if (sequence != null)
        {
            int index = sequence.nik(this);
            if (index >= 0)
            {
                control = new GraphicControlBlock();
                control.v(value);
                sequence.d(index, control);
                return;
            }
        }
        else
        {
            throw new DocumentStateException(ResourceCache.Lookup(596822247));
        }
    }

    public override Color2 GetTransparentColor()
    {
        Color2 color = Color2.Empty();
        int? transparentIndex = this.GetTransparentIndex();
        if (transparentIndex.HasValue)
        {
            int num = transparentIndex.GetValueOrDefault();
            ColorTable palette = this.GetResolvedColorTable();
            // An index at or beyond the resolved table's size yields the empty color rather than
            // throwing.
            if (num < palette.R0iFd())
            {
                color = palette.R0iFd(num);
            }
        }
        return color;
    }

    public override void SetTransparentColor(Color2 value)
    {
        ColorTable palette = this.GetResolvedColorTable();
        int colorIndex = value.ToArgb();
        this.ApplyTransparentIndex(colorIndex, palette);
    }

    internal int? GetTransparentIndex()
    {
        int? result = null;
        GraphicControlBlock control = this.GetGraphicControl();
        // The index counts only while the block's transparency flag is set; otherwise null is
        // returned.
        if (control != null && control.lsi())
        {
            result = control.v();
        }
        return result;
    }

    internal ColorTable GetLocalColorTable()
    {
        // Returns the container's table, or null for a detached frame.
        return ((ImageBase)this).d()?.irw();
    }

    [Length]
    internal int GroupStart
    {
        get { return this.groupStart; }
        set { this.groupStart = value; }
    }

    [Length]
    internal int FrameIndex
    {
        get { return this.frameIndex; }
        set { this.frameIndex = value; }
    }

    public override Color2 GetBackgroundColor()
    {
        return ((ImageBase)this).d()?.GetBackgroundColor() ?? Color2.Empty();
    }

    public override void SetBackgroundColor(Color2 value)
    {
        FrameSequence sequence = ((ImageBase)this).d() as FrameSequence;
        if (sequence != null)
        {
            sequence.SetBackgroundColor(value);
        }
    }

    internal override Target GetTarget()
    {
        // A frame inside a sequence uses the sequence's target; otherwise it uses the base target.
        Target result = (((ImageBase)this).d() as FrameSequence)?.bg_ ?? base.GetTarget();
        return result;
    }

    public override IImageData GetImageData()
    {
        if (((ImageBase)this).d() != null)
        {
            return ((IImageData)((FrameSequence)((ImageBase)this).d()).bg_).IGiFd();
        }
        return null;
    }

    public override void ReorderPalette(int backgroundColorIndex)
    {
        if (this.irw() != null)
        {
            int[] colors = this.irw().R0iFd();
            PixelFilters.AdjustBrightness(colors, backgroundColorIndex);
            ((ImageBase)this).d(new ArrayColorTable(colors));
        }
    }

    public static ColorTable ChooseColorTable(ColorTable localTable, ColorTable globalTable)
    {
        // The first argument wins when both are present, and when neither is a DecodingException
        // is thrown. GetResolvedColorTable passes the frame's own table first and the container's
        // table second.
        ColorTable table = localTable ?? globalTable;
        if (table != null)
        {
            return table;
        }
        throw new DecodingException(ResourceCache.Lookup(596822037));
    }

    public static byte BuildPackedFlags(ColorTable palette, bool sorted, bool interlaced)
    {
        byte b = 0;
        // The size bits count how often the entry count halves before reaching 2: 256 entries take
        // 7 halvings, giving the byte 0x87 with the table flag, and 2 entries give size bits 0. A
        // count of 1 throws, as does any odd count above 2 met while halving, so 6 fails once it
        // reaches 3.
        if (palette != null)
        {
            if (palette.R0iFd() == 1)
            {
                throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596822939), ResourceCache.Lookup(596822926));
            }
            byte b2 = 0;
            int ctr = palette.R0iFd();
            while (ctr > 2)
            {
                if ((ctr & 1) == 1)
                {
                    throw new ArgumentOutOfRangeException(ResourceCache.Lookup(596822791), ResourceCache.Lookup(596822926));
                }
                ctr >>= 1;
                b2 = (byte)(b2 + 1);
            }
            b |= b2;
            b |= 128;
        }
        // The sorted and interlace bits are added whether or not a table is given.
        if (sorted)
        {
            b |= 32;
        }
        if (interlaced)
        {
            b |= 64;
        }
        return b;
    }

    public override void WritePixels(int i, byte j, int x2)
    {
        // The handler receives the inverse of the container's transparency flag; the frame has to
        // belong to a FrameSequence for this cast and call to succeed.
        W0 handler = new W0(i, j, x2, this, !((ColorSpace3)(((ImageBase)this).d() as FrameSequence)).GetTransparentFlag());
        RegionScheduler.d(((ImageBase)this).GetWidth(), handler, (IRegionOwner)((ImageBase)this).d());
    }

    public override void WriteExtensionBlock(int fillColorIndex)
    {
        ed floodFill = new ed(fillColorIndex, this, !((ColorSpace3)(((ImageBase)this).d() as FrameSequence)).GetTransparentFlag());
        RegionScheduler.d(((ImageBase)this).GetWidth(), floodFill, (IRegionOwner)((ImageBase)this).d());
    }

    public ColorSpace3 CreateStandaloneFrame()
    {
        // ComposeFrame returns this frame itself when there is no container or it holds fewer than
        // two frames, and then nothing is changed. A composed canvas gets its own control block
        // with no disposal and no transparency, so it no longer depends on the sequence, and it
        // keeps this frame's delay.
        GifFrame gifFrame = this.ComposeFrame(true);
        if (gifFrame == this)
        {
            return gifFrame;
        }
        GraphicControlBlock control = new GraphicControlBlock();
        control.d(GraphicControlBlock.d(false, false, DisposalMethod.NoDisposalSpecified));
        control.v(false);
        gifFrame.graphicControl = control;
        gifFrame.SetDelayTime(this.GetDelayTime());
        return gifFrame;
    }

    internal static GifFrame CreateFrame(Ux decoder, ushort left, ushort top, ushort width, ushort height, ColorTable palette,
        bool isSorted, bool interlaced, byte bitsPerPixel)
    {
        return new GifFrame(decoder, left, top, width, height, palette, isSorted, interlaced, bitsPerPixel);
    }

    internal static void WriteImageDescriptor(ByteBuffer buffer, IntRect bounds, byte flag)
    {
        // Writes the image separator 0x2C, then left, top, width and height as two bytes each
        // through BitConverter, then the packed flag byte: ten bytes in all.
        buffer.sziFd((byte)44);
        buffer.sziFd(BitConverter.GetBytes((ushort)bounds.Left()));
        buffer.sziFd(BitConverter.GetBytes((ushort)bounds.Top()));
        buffer.sziFd(BitConverter.GetBytes((ushort)bounds.GetWidth()));
        buffer.sziFd(BitConverter.GetBytes((ushort)bounds.GetHeight()));
        buffer.sziFd(flag);
    }

    internal static void WriteFrame(ColorSpace3 source, ByteBuffer buffer, IntRect bounds, FrameInfo header)
    {
        if (header == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596822908));
        }
        if (((IImageData)header).IGiFd() == null)
        {
            throw new ArgumentNullException(ResourceCache.Lookup(596822794));
        }
        // ina() must lie within 0 to 1000; all checks run before anything is written, so an
        // invalid header adds nothing to the buffer.
        if (header.ina() < 0 || header.ina() > 1000)
        {
            throw new ArgumentException(ResourceCache.Lookup(596714065));
        }
        // One byte from inc() precedes the frame data.
        buffer.sziFd((byte)header.inc());
        GifFrame.WriteFrameData(source, buffer, bounds, header);
    }

    internal override ColorTable GetEffectiveColorTable()
    {
        // The container's table is preferred; a detached frame falls back to its own table.
        if (((ImageBase)this).d() == null)
        {
            return this.irw();
        }
        return ((ImageBase)this).d().irw();
    }

    internal override bool TrySetColorTable(ColorTable table)
    {
        // Succeeds only when the frame is attached, and then the table is set on the container
        // rather than on this frame.
        bool result = ((ImageBase)this).d() != null;
        if (result)
        {
            ((ImageBase)this).d().d(table);
        }
        return result;
    }

    /// <summary>
    /// Recomputes this frame's offset for the oriented canvas; the size is left alone. For a
    /// horizontal flip the new left is source.GetWidth() - width - Left, for example 100 - 20 - 10 = 70.
    /// Rotate180FlipXY and unknown values keep the offset.
    /// </summary>
    internal void ApplyOrientation(Orientation2 transformType, DataSource2 source)
    {
        int left, top;
        switch (transformType)
        {
            case Orientation2.Rotate180FlipNone:
            case Orientation2.RotateNoneFlipXY:
                left = source.GetWidth() - ((ImageBase)this).GetWidth() - this.Left;
                top = source.v() - this.GetHeight() - this.Top;
                break;
            case Orientation2.Rotate180FlipX:
            case Orientation2.RotateNoneFlipY:
                left = this.Left;
                top = source.v() - this.GetHeight() - this.Top;
                break;
            case Orientation2.RotateNoneFlipX:
            case Orientation2.Rotate180FlipY:
                left = source.GetWidth() - ((ImageBase)this).GetWidth() - this.Left;
                top = this.Top;
                break;
            case Orientation2.Rotate270FlipNone:
            case Orientation2.Rotate90FlipXY:
                left = this.Top;
                top = source.GetWidth() - ((ImageBase)this).GetWidth() - this.Left;
                break;
            case Orientation2.Rotate270FlipX:
            case Orientation2.Rotate90FlipY:
                left = source.v() - this.GetHeight() - this.Top;
                top = source.GetWidth() - ((ImageBase)this).GetWidth() - this.Left;
                break;
            case Orientation2.Rotate90FlipNone:
            case Orientation2.Rotate270FlipXY:
                left = source.v() - this.GetHeight() - this.Top;
                top = this.Left;
                break;
            case Orientation2.Rotate90FlipX:
            case Orientation2.Rotate270FlipY:
                left = this.Top;
                top = this.Left;
                break;
            case Orientation2.Rotate180FlipXY:
                return;
            default:
                return;
        }
        // Casting through uint keeps the low 16 bits, so a negative offset such as -5 wraps to
        // 65531.
        this.Left = (ushort)(uint)left;
        this.Top = (ushort)(uint)top;
    }

    internal ColorTable GetResolvedColorTable()
    {
        return GifFrame.ChooseColorTable(this.irw(), this.GetLocalColorTable());
    }

    protected override void ReadData(Stream stream)
    {
    }

    protected override void WriteFrameTo(Stream stream)
    {
        this.ThrowIfDisposed();
        ByteBuffer buffer = new ByteBuffer(stream);
        try
        {
            // The order matters: the descriptor comes first, then the frame's own color table if
            // it has one, then the encoded data. The bounds are clipped by any rectangle left by
            // ResizeFrame.
            IntRect bounds = this.ApplyFrameBounds(this.GetCurrentBounds());
            GifFrame.WriteImageDescriptor(buffer, bounds, this.packedFlags);
            ColorTable palette = this.irw();
            if (palette != null)
            {
                GifWriterUtils.d(buffer, palette);
            }
            // The header carries the interlace flag, the background color, the resolved table that
            // WriteFrame checks for null, and the frame bounds that WriteFrameData uses to choose
            // its rectangle.
            FrameInfo info = new FrameInfo();
            info.t(this.IsInterlaced());
            info.v(0);
            info.c(((ImageBase)this).GetBackgroundColor());
            info.IGiFd(this.GetResolvedColorTable());
            info.f_ = this.GetFrameBounds();
            GifFrame.WriteFrame(this, buffer, bounds, info);
        }
        finally
        {
            ((IDisposable)buffer).Dispose();
        }
    }

    protected override void SetDimensions(int pltWidth, int pltHeight)
    {
        this.width = pltWidth;
        this.height = pltHeight;
    }

    protected override void OnPaletteReplaced(ColorTable oldPalette, ColorTable curPalette)
    {
        // While transparency is on, the transparent entry is written again against the new table,
        // or against the resolved table when the new one is null, before the base handler runs.
        if (this.GetTransparentFlag())
        {
            Color2 transparentColor = this.GetTransparentColor();
            int colorIndex = transparentColor.ToArgb();
            ColorTable palette = curPalette;
            if (palette == null)
            {
                palette = this.GetResolvedColorTable();
            }
            this.ApplyTransparentIndex(colorIndex, palette);
        }
        base.OnPaletteReplaced(oldPalette, curPalette);
    }

    protected override void OnPaletteAssigned(ColorTable oldPltt, ColorTable newPltt)
    {
        // The packed byte is rebuilt for the new table while the sorted and interlace bits are
        // carried over, so assigning a table of an unsupported size throws here.
        this.packedFlags = GifFrame.BuildPackedFlags(newPltt, (this.packedFlags & 32) > 0, (this.packedFlags & 64) > 0);
        if (((ImageBase)this).B())
        {
            ColorTable palette = newPltt;
            if (palette == null)
            {
                palette = this.GetResolvedColorTable();
            }
            // The depth comes from yd.d for the table but never goes below 2, the minimum
            // SetBitDepth also requires.
            this.SetBitDepth((byte)Math.Max(2, yd.d(palette)));
        }
        base.OnPaletteAssigned(oldPltt, newPltt);
    }

    private static void WriteFrameData(ColorSpace3 source, ByteBuffer buffer, IntRect bounds, FrameInfo header)
    {
        IntRect providedBounds = bounds;
        IntRect calculateBounds = TransformHelper.d((ImageBase)source, providedBounds);
        // The computed rectangle replaces the given one only when the header has bounds and the
        // computed rectangle is not degenerate.
        if (header.f_ != null && !calculateBounds.IsDegenerate())
        {
            providedBounds = calculateBounds;
        }
        Ix writer = new Ix(source, buffer, providedBounds, header);
        try
        {
            // With an empty computed area no pixels are scheduled, yet writer.d(true) below still
            // runs.
            if (calculateBounds.GetWidth() > 0 && calculateBounds.GetHeight() > 0)
            {
                bool useNativeIttFlag = header.t();
                GifFrame currentFrame = source as GifFrame;
                Ux decoder = currentFrame == null ? null : currentFrame.bw_ as Ux;
                if (decoder != null)
                {
                    // When the frame has its own decoder, the first scheduling path is used only
                    // for a non-interlaced frame whose header also asks for it. The decoder is
                    // told the opposite flag for the pass and reset to false afterwards.
                    useNativeIttFlag = !currentFrame.IsInterlaced() && header.t();
                    decoder.d(!useNativeIttFlag);
                }
                if (useNativeIttFlag)
                {
                    RegionScheduler.d(calculateBounds, ((ImageBase)source).GetWidth(), source.GetHeight(), writer, (IRegionOwner)source);
                }
                else
                {
                    RegionScheduler.d(calculateBounds, writer, (IRegionOwner)source);
                }
                if (decoder != null)
                {
                    decoder.d(false);
                }
            }
            writer.d(true);
        }
        finally
        {
            ((IDisposable)writer).Dispose();
        }
    }

    private void ApplyTransparentIndex(int index, ColorTable pltt)
    {
        // Stores the entry R0iFd(index) of the given table, cast to a byte, as the transparent
        // index and sets the flag. A missing block is created the same way as in
        // SetTransparentFlag, with the same throw for a frame outside any sequence.
        GraphicControlBlock graphicsExtension = this.GetGraphicControl();
        if (graphicsExtension == null)
        {
            FrameSequence sequence = ((ImageBase)this).d() as FrameSequence;
            if (sequence != null)
            {
                int i = sequence.nik(this);
                if (i >= 0)
                {
                    GraphicControlBlock graphicsExtension2 = new GraphicControlBlock();
                    graphicsExtension2.v((byte)pltt.R0iFd(index));
                    graphicsExtension2.v(true);
                    sequence.d(i, graphicsExtension2);
                    return;
                }
            }
            else
            {
                throw new DocumentStateException(ResourceCache.Lookup(596822883));
            }
        }
        else
        {
            graphicsExtension.v((byte)pltt.R0iFd(index));
            graphicsExtension.v(true);
        }
    }

    private void Initialize(ColorTable palette, ushort left, ushort top, int frameWidth, int frameHeight, bool isSorted, bool interlaced, byte bp)
    {
        this.packedFlags = GifFrame.BuildPackedFlags(palette, isSorted, interlaced);
        this.Left = left;
        this.Top = top;
        // Out-of-range depths are clamped rather than rejected: 1 becomes 2 and 16 becomes 8.
        if (bp > 8)
        {
            this.bitDepth = 8;
        }
        else if (bp < 2)
        {
            this.bitDepth = 2;
        }
        else
        {
            this.bitDepth = bp;
        }
        this.width = frameWidth;
        this.height = frameHeight;
    }

    private void InitializeFromSource(JE source, ushort left, ushort top, bool isSorted, bool interlaced, byte bp)
    {
        try
        {
            this.Initialize(source.d().irw(), left, top, ((ImageBase)source.d()).GetWidth(), source.d().GetHeight(), isSorted, interlaced,
                bp);
            ((ImageBase)this).d(source.d().irw());
            // On success the frame takes over the JE through bw_; on failure it is disposed here
            // and the exception rethrown, so the caller never has to clean it up.
            this.bw_ = source;
        }
        catch
        {
            source.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Assigns every frame in the container its position and the index where its group begins. The
    /// first frame always starts at 0. A later frame whose control block has no disposal or
    /// RemoveObject starts a group at its own index, and frames without a block, or with a disposal
    /// not listed in the switch, inherit the running start.
    /// </summary>
    private void ComputeFrameGroups()
    {
        FrameSequence sequence = ((ImageBase)this).d() as FrameSequence;
        if (sequence == null)
        {
            return;
        }
        int left = 0;
        int index = 0;
        foreach (ImageBase item in ((ImageContainer)sequence).jxiFd())
        {
            GifFrame frame = (GifFrame)item;
            if (index > 0)
            {
                GraphicControlBlock graphicExt = frame.GetGraphicControl();
                if (graphicExt != null)
                {
                    switch (graphicExt.lsg())
                    {
                        case DisposalMethod.NoDisposalSpecified:
                        case DisposalMethod.RemoveObject:
                            left = index;
                            break;
                        case DisposalMethod.RestorePrevious:
                            left = Math.Min(0, index - 2);
                            break;
                    }
                }
            }
            frame.GroupStart = left;
            frame.FrameIndex = index;
            index++;
        }
    }

    private GifFrame ComposeFrame(bool gatherInfo)
    {
        if (gatherInfo)
        {
            this.ComputeFrameGroups();
        }
        GifFrame result;
        FrameSequence root = (FrameSequence)((ImageBase)this).d();
        // A lone frame, or a frame without a container, is already its own full picture.
        if (root == null || ((ImageContainer)root).jxiFd().Length < 2)
        {
            return this;
        }

        GraphicControlBlock mainExt = this.GetGraphicControl();

        // RemoveObject starts from a canvas of the container's size filled row by row with this
        // frame's background color, and a group start begins from a blank canvas. Any other frame
        // replays the previous frame's composition recursively, with gatherInfo false so that
        // groups are computed only once; the recursion depth is the distance to the group start.
        if (mainExt != null && mainExt.lsg() == DisposalMethod.RemoveObject)
        {
            result = new GifFrame(0, 0, (ushort)((ImageBase)root).GetWidth(), (ushort)root.GetHeight());
            int[] colors = new int[result.width];
            int transp = ((ImageBase)this).GetBackgroundColor().ToArgb();
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = transp;
            }
            for (int y = 0; y < result.GetHeight(); y++)
            {
                result.wFiFd(new IntRect(0, y, ((ImageBase)result).GetWidth(), 1), colors);
            }
        }
        else if (this.GroupStart == this.FrameIndex)
        {
            result = new GifFrame(0, 0, (ushort)((ImageBase)root).GetWidth(), (ushort)root.GetHeight());
        }
        else
        {
            ImageBase previous = ((ImageContainer)root).jxiFd()[this.FrameIndex - 1];
            result = ((GifFrame)previous).ComposeFrame(false);
        }
        // The canvas takes this frame's isa() value, container and control block, and then this
        // frame is drawn onto it at its own Left and Top.
        result.HFiFd(this.isa());
        ((ImageBase)result).v(((ImageBase)this).d());
        result.graphicControl = this.GetGraphicControl();
        PackedPoint point = new PackedPoint(this.Left, this.Top);
        result.zFiFd(point, this, ((ImageBase)this).GetWidth(), 255);
        return result;
    }

    internal override void AttachToSource(IImageOutput context, DataSource2? transform = null)
    {
        this.resizeClip = null;
        base.AttachToSource(context, transform);
    }

    public override void ResizeFrame(int newWidth, int newHeight, LayoutContext settings)
    {
        IntRect oldBounds = this.GetCurrentBounds();
        Ax.d(this);
        IntRect newBounds = this.GetCurrentBounds();
        // The scale factors use the bounds after Ax.d has run on the frame, so shrinking a
        // 200-pixel-wide frame to 100 gives 0.5. They are kept for computing resizeClip once the
        // base resize is done.
        double widthScale = (double)newWidth / (double)newBounds.GetWidth();
        double heightScale = (double)newHeight / (double)newBounds.GetHeight();
        base.ResizeFrame(newWidth, newHeight, settings);
        // When iq.d holds for this frame, no clip is kept and writing uses the full bounds.
        if (!iq.d((ImageBase)this))
        {
            this.resizeClip = Ax.d(oldBounds, new IntRect(0, 0, newWidth, newHeight), widthScale, heightScale);
        }
    }

    internal IntRect ApplyFrameBounds(IntRect input)
    {
        IntRect result = input;
        IntRect? rectangle = this.resizeClip;
        if (rectangle.HasValue)
        {
            // Without a clip, the input is returned unchanged.
            result.IntersectWith(rectangle.Value);
        }
        return result;
    }

    /// <summary>
    /// Saving as a FrameItem writes the whole document through SaveToStream.
    /// </summary>
    void FrameItem.nxiFd(Stream stream)
    {
        ((DocumentBase)this).SaveToStream(stream);
    }
}
