/*
 * Writes GIF output either from a FrameSequence of items or from a single indexed image.
 * BeginEncoding must run first: it stores the frame settings, picks the global color table and bit
 * depth, opens the ByteBuffer over the stream and writes the descriptor, global table, loop
 * extension and profile extension. EncodeFrame or WriteIndexedFrame then append blocks to that
 * same buffer, reading the bitDepth and colorTable chosen earlier. EndEncoding adds the trailer,
 * flushes and disposes the buffer.
 */
using System;
using System.IO;
using System.Text;

internal sealed class GifFrameEncoder : FrameEncoderBase
{
    /// <summary>
    /// Global bit depth picked by BeginEncoding, raised to at least 2 when a table exists; 0 means
    /// none was picked, and frame code then falls back to each image's own depth.
    /// </summary>
    private byte bitDepth;
    private ImageDescriptor descriptor;
    /// <summary>
    /// Global table written after the descriptor; it stays null for a FrameSequence with no palette
    /// in its settings or image.
    /// </summary>
    private ColorTable colorTable;
    /// <summary>
    /// Created over the output stream in BeginEncoding and disposed in EndEncoding; every block
    /// goes through it.
    /// </summary>
    private ByteBuffer buffer;

    public GifFrameEncoder()
    {
    }

    protected override string MimeType
    {
        get
        {
            return ResourceCache.Lookup(596824639);
        }
    }

    public FrameInfo GetFrame()
    {
        return this.frame;
    }

    public void SetFrame(FrameInfo value)
    {
        // Stores the result of Clone, not value itself; null, or a clone that is not a FrameInfo,
        // throws ArgumentException.
        FrameInfo copy = (value != null ? ((IImageData)value).Clone() : null) as FrameInfo;
        if (copy != null)
        {
            this.frame = copy;
            return;
        }
        throw new ArgumentException(ResourceCache.Lookup(596824613), ResourceCache.Lookup(596824591));
    }

    public IntRect? GetFrameRegion()
    {
        return this.GetFrame().Region;
    }

    /// <summary>
    /// Sets the region on the stored settings themselves, so later GetFrameBounds calls see it.
    /// </summary>
    public void SetFrameRegion(IntRect? region)
    {
        this.GetFrame().Region = region;
    }

    protected override bool CanEncode(ImageBase image, IImageData data)
    {
        // Only frame sequences are accepted, and only when no format is given or its color kind is
        // indexed.
        return image is FrameSequence && (data.Format == null || data.Format != null && data.Format.GetColorKind() == ColorKind2.Indexed);
    }

    protected override bool RequiresFullFrame()
    {
        return false;
    }

    /// <summary>
    /// Writes the sequence items in order. A graphic control block is held and written once, just
    /// before the next frame with non-degenerate bounds.
    /// </summary>
    protected override void EncodeFrame(ImageBase image, Stream stream, IImageData data, IntRect rect)
    {
        FrameSequence sequence = image as FrameSequence;
        FrameInfo frame = this.GetFrame();
        sequence.SetLoopCount(frame.GetLoopCount());
        // Only the latest control block waits here; a second one before any drawn frame replaces
        // the first, which is then never written.
        GraphicControlBlock pendingControl = null;
        ByteBuffer output = this.buffer;
        WriteTracker tracker = new WriteTracker();
        int frameNumber = 0;
        foreach (FrameItem item in sequence.GetItems())
        {
            GifFrame gifFrame = item as GifFrame;
            if (gifFrame != null)
            {
                IntRect bounds = this.GetFrameBounds(gifFrame, rect);
                // Frames with degenerate bounds are skipped entirely, and a waiting control block
                // stays pending for the next frame that is drawn.
                if (!bounds.IsDegenerate())
                {
                    if (pendingControl != null)
                    {
                        pendingControl.Write(output.GetWriter());
                        pendingControl = null;
                    }
                    tracker.Begin(frameNumber++, item as ImageBase);
                    // Each drawn frame gets its own clone of the settings before depth and palette
                    // are set on it; the ICC branch below reads whichever clone was made last.
                    frame = ((IImageData)this.GetFrame()).Clone() as FrameInfo;
                    ColorTable localTable = null;
                    byte depth = this.bitDepth;
                    byte flags;
                    // A local table is written only when the settings carry no palette and the
                    // frame has one; the frame's raw depth then replaces the global depth.
                    if (((IImageData)frame).Palette == null && gifFrame.GetPalette() != null)
                    {
                        flags = GifFrame.BuildPackedFlags(gifFrame.GetPalette(), gifFrame.IsSorted(), frame.IsInterlaced());
                        localTable = gifFrame.GetPalette();
                        depth = gifFrame.GetBitDepthRaw();
                    }
                    else
                    {
                        flags = GifFrame.BuildPackedFlags(null, false, frame.IsInterlaced());
                        // With no global depth, as for a sequence without any palette, the frame's
                        // own raw depth is used.
                        if (depth == 0)
                        {
                            depth = gifFrame.GetBitDepthRaw();
                        }
                    }
                    GifFrame.WriteImageDescriptor(output, bounds, flags);
                    if (localTable != null)
                    {
                        GifWriterUtils.WriteColorTable(output, localTable);
                    }
                    frame.SetBitDepth(depth);
                    // Pixels are indexed against the local table when there is one, otherwise
                    // against the global table from BeginEncoding.
                    frame.Palette = localTable ?? this.colorTable;
                    GifFrame.WriteFrame(gifFrame, output, rect, frame);
                    tracker.Complete();
                }
            }
            else
            {
                ApplicationExtension extension = item as ApplicationExtension;
                if (extension != null)
                {
                    ColorProfile2 profile = BoundsInfo.GetColorProfile(image, frame);
                    // An ICC extension in the sequence has its data replaced by the image's
                    // current profile before writing; other extensions are written as they are.
                    if (profile != null && ApplicationExtension.IsIccProfile(extension))
                    {
                        extension.SetData(profile.GetData());
                    }
                    extension.Write(output.GetWriter());
                }
                else
                {
                    GraphicControlBlock control = item as GraphicControlBlock;
                    if (control != null)
                    {
                        // Held back instead of written, so it lands directly before the image
                        // descriptor it belongs to.
                        pendingControl = control;
                    }
                    else
                    {
                        // Any other item type writes itself unchanged.
                        item.Write(output.GetWriter());
                    }
                }
            }
        }
    }

    protected override void WriteIndexedFrame(EncoderContext.EncoderSettings settings, ColorSpace3 source, Stream stream, IImageData data, IntRect rect)
    {
        GraphicControlBlock control;
        IntRect bounds = this.GetFrameBounds(source, rect);
        // Only the global table is used; a single image never gets a local table.
        FrameInfo frame = ((IImageData)this.GetFrame()).Clone() as FrameInfo;
        frame.Palette = this.colorTable;
        byte depth = this.bitDepth;
        // Falls back to the image's own depth when BeginEncoding picked none.
        if (depth == 0)
        {
            depth = (byte)((ImageBase)source).GetBitDepth();
        }
        frame.SetBitDepth(depth);
        ByteBuffer output = this.buffer;
        bool transparent = UsesTransparency(frame, source);
        IImageElement element = source as IImageElement;
        if (element != null)
        {
            GraphicControlBlock block = new GraphicControlBlock();
            // Integer division by 10, so a delay of 125 becomes 12, then cast to ushort.
            block.SetDelay((ushort)(element.GetDelay() / 10));
            block.SetTransparent(transparent);
            // RestoreToBackground stays in place when the restore mode matches none of the three
            // cases below.
            block.SetDisposal(DisposalMethod.RestoreToBackground);
            control = block;
            switch (element.GetRestoreMode())
            {
                case FrameRestoreMode.Background:
                    control.SetDisposal(DisposalMethod.RestoreToBackground);
                    break;
                case FrameRestoreMode.Keep:
                    control.SetDisposal(DisposalMethod.DoNotDispose);
                    break;
                case FrameRestoreMode.Previous:
                    control.SetDisposal(DisposalMethod.RestoreToPrevious);
                    break;
            }
            if (control.IsTransparent())
            {
                // OR with -16777216 (0xFF000000) forces full alpha, so the color is looked up as
                // an opaque entry; the found index is truncated to a byte.
                int transparentArgb = source.GetTransparentColor().ToArgb() | -16777216;
                control.SetTransparentIndex((byte)this.colorTable.GetIndex(transparentArgb));
            }
            control.Write(output.GetWriter());
        }
        else if (transparent)
        {
            // Images that are not elements but use transparency get a block pointing at index 0,
            // the slot BeginEncoding fills with the background when it shifts a generated palette.
            GraphicControlBlock block = new GraphicControlBlock();
            block.SetTransparent(transparent);
            block.SetTransparentIndex((byte)0);
            block.SetDisposal(DisposalMethod.RestoreToBackground);
            block.Write(output.GetWriter());
        }
        // Flags carry no local table, only the interlace setting.
        byte flags = GifFrame.BuildPackedFlags(null, false, frame.IsInterlaced());
        GifFrame.WriteImageDescriptor(output, bounds, flags);
        GifFrame.WriteFrame(source, output, rect, frame);
    }

    protected override void BeginEncoding(ImageBase image, Stream stream, IImageData data, EncoderContext.EncoderSettings settings, IntRect rect, bool preservePalette)
    {
        // If data is not a FrameInfo, the cast yields null and SetFrame throws; the work below
        // uses a further clone of the stored settings.
        this.SetFrame(data as FrameInfo);
        FrameInfo frame = (FrameInfo)((IImageData)this.GetFrame()).Clone();
        // The stored region becomes the image bounds moved to (0,0); an empty rect then takes that
        // region, so the descriptor gets the image size.
        this.ResetFrameRegion(image, rect);
        if (rect.IsEmpty)
        {
            rect = this.GetFrameRegion().Value;
        }

        // Cleared on every run so values from an earlier encode are not reused.
        this.bitDepth = 0;
        this.colorTable = null;
        bool sorted = false;
        ColorTable palette = ((IImageData)frame).Palette;
        Color2 background = frame.BackgroundColor.IsEmpty() ? FrameInfo.DefaultBackgroundColor : frame.BackgroundColor;
        // A palette is generated only when requested and the image has no palette or only the
        // default one; otherwise the palette from the settings stays.
        if (frame.GetGeneratePalette())
        {
            if (image.GetPalette() == null || BufferFactory.IsDefaultPalette(image.GetPalette()))
            {
                ColorSpace3 source = image as ColorSpace3;
                if (source != null)
                {
                    ColorTable generated = BufferFactory.CreatePalette(source, image.GetBounds(), 256, false, background);
                    bool transparent = UsesTransparency(frame, source);
                    // With transparency and no request to preserve the palette, the generated
                    // colors move up one slot: index 0 becomes the background and the last
                    // generated color is dropped, so the table keeps its length.
                    if (!preservePalette & transparent)
                    {
                        int[] colors = generated.GetColors();
                        int[] shifted = new int[colors.Length];
                        shifted[0] = background.ToArgb();
                        Array.Copy(colors, 0, shifted, 1, colors.Length - 1);
                        palette = new ArrayColorTable(shifted);
                    }
                    else
                    {
                        palette = generated;
                    }
                }
            }
        }

        if (palette != null)
        {
            int first = palette.GetColor(0);
            // Background index 0 is set only when the first entry is 0 or equals the background;
            // otherwise the index in the settings stays.
            if (first == 0 || first == background.ToArgb())
            {
                frame.SetBackgroundIndex((byte)0);
            }
            // Finds shift with 2 << shift equal to the count: 16 halves to 8, 4, 2, giving shift
            // 3, expected 16 and depth 4; 12 also ends at shift 3, expected 16, and throws.
            int count = palette.Count;
            int shift = 0;
            while (count > 2)
            {
                count >>= 1;
                shift++;
            }
            int expected = 2 << shift;
            // Rejects 0 or 1 entries, counts that are not powers of two and counts above 256
            // (shift above 7).
            if (palette.Count == 1 || shift > 7 || expected != palette.Count)
            {
                throw new DecodingException(ResourceCache.Lookup(596824690));
            }
            this.bitDepth = (byte)(shift + 1);
            this.colorTable = palette;
            sorted = frame.IsSorted();
            // A 2-entry table yields depth 1, raised to 2 here.
            if (this.bitDepth < 2)
            {
                this.bitDepth = 2;
            }
        }
        else if (image.GetPalette() != null)
        {
            ColorTable imagePalette = image.GetPalette();
            this.bitDepth = 1;
            int size = 2;
            // Rounds the size up to a power of two from 2: 5 colors go 2, 4, 8, giving depth 3.
            while (size < imagePalette.Count)
            {
                size <<= 1;
                this.bitDepth++;
            }
            // More than 256 colors caps depth at 8; the copy below then keeps only the first 256
            // entries.
            if (this.bitDepth > 8)
            {
                this.bitDepth = 8;
                size = 256;
            }
            // Extra slots in the padded table stay 0, the default of the new int array.
            if (size != imagePalette.Count)
            {
                int[] entries = imagePalette.GetColors();
                int[] padded = new int[size];
                int length = Math.Min(padded.Length, entries.Length);
                Array.Copy(entries, padded, length);
                this.colorTable = new ArrayColorTable(padded);
            }
            else
            {
                this.colorTable = imagePalette;
            }
            if (this.bitDepth < 2)
            {
                this.bitDepth = 2;
            }
            if (image is FrameSequence)
            {
                // The sort flag comes from the sequence when the image's own palette is used.
                sorted = (image as FrameSequence).IsSorted();
            }
        }
        else if (!(image is FrameSequence))
        {
            // A plain image with no palette anywhere gets the default palette at depth 8; a
            // FrameSequence in that state keeps no global table and bitDepth 0.
            this.colorTable = BufferFactory.GetDefaultPalette();
            this.bitDepth = 8;
        }

        byte flags;
        if (this.colorTable == null)
        {
            // Count 0 and false mark that no global table follows the descriptor.
            flags = ImageDescriptor.BuildFlags(0, false, false, frame.GetColorResolution());
        }
        else
        {
            flags = ImageDescriptor.BuildFlags(this.colorTable.Count, true, sorted, frame.GetColorResolution());
        }

        // An image background color is mapped to its index in the global table; without one the
        // index from the settings is used. Width and height are cast to ushort.
        if (image.HasBackgroundColor() && this.colorTable != null)
        {
            this.descriptor = new ImageDescriptor((ushort)rect.GetWidth(), (ushort)rect.GetHeight(), flags, (byte)this.colorTable.GetIndex(image.GetBackgroundColor().ToArgb()), frame.GetPixelAspectRatio());
        }
        else
        {
            this.descriptor = new ImageDescriptor((ushort)rect.GetWidth(), (ushort)rect.GetHeight(), flags, frame.GetBackgroundIndex(), frame.GetPixelAspectRatio());
        }

        // Wraps the caller's stream; it is flushed and disposed only in EndEncoding.
        this.buffer = new ByteBuffer(stream);
        this.descriptor.Write(this.buffer);
        if (this.colorTable != null)
        {
            GifWriterUtils.WriteColorTable(this.buffer, this.colorTable);
        }

        // A loop extension is written for every loop count other than 1.
        if (frame.GetLoopCount() != 1)
        {
            ApplicationExtension loop = new ApplicationExtension();
            loop.SetIdentifier(ResourceCache.Lookup(596825487));
            loop.SetAuthCode(Encoding.ASCII.GetBytes(ResourceCache.Lookup(596825598)));
            loop.SetLoopCount(frame.GetLoopCount());
            loop.Write(this.buffer.GetWriter());
        }

        // A profile found for the image is written as its own application extension after the
        // header blocks.
        ColorProfile2 profile = BoundsInfo.GetColorProfile(image, data);
        if (profile != null)
        {
            ApplicationExtension.FromProfile(profile).Write(this.buffer.GetWriter());
        }
    }

    protected override void EndEncoding(bool flush, EncoderContext.EncoderSettings settings)
    {
        // 59 (0x3B) is the GIF trailer byte; it is left out when the settings ask for no trailer.
        if (this.GetFrame().GetWriteTrailer())
        {
            this.buffer.WriteByte((byte)59);
        }
        // Flush runs before Dispose so buffered bytes reach the stream.
        this.buffer.Flush(this.buffer.GetWriter());
        this.buffer.Dispose();
    }

    private static bool UsesTransparency(FrameInfo frame, ColorSpace3 image)
    {
        // Transparency applies unless the setting is explicitly false, null counting as allowed,
        // and then only when the image has a transparent flag or alpha.
        bool? useTransparency = frame.UseTransparency;
        return useTransparency != false && (image.GetTransparentFlag() || image.HasAlpha());
    }

    private void ResetFrameRegion(ImageBase image, IntRect rect)
    {
        IntRect bounds = TransformHelper.GetBounds(image);
        // Only the size of the bounds is kept; the origin is moved to (0,0).
        bounds.Left = 0;
        bounds.Top = 0;
        this.SetFrameRegion(new IntRect?(bounds));
    }

    private IntRect GetFrameBounds(ColorSpace3 image, IntRect rect)
    {
        // After BeginEncoding the region holds a value, so this branch is the usual one; the
        // intersection below applies only once the region is set to null.
        if (this.GetFrameRegion().HasValue)
        {
            return GifWriterUtils.ComputeFrameBounds(image, rect);
        }
        // Clips the image bounds to a rect of the requested size anchored at the origin.
        return IntRect.Intersect(((ImageBase)image).GetBounds(), new IntRect(PackedPoint.GetEmpty(), rect.GetSize()));
    }
}
