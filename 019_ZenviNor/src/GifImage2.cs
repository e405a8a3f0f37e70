/*
 * Holds a GIF image as a header descriptor, an optional global palette and an ordered list of
 * stream blocks (frames, graphic control extensions, comment blocks), and writes them back out in
 * that order with an optional trailer byte. Raster blocks in the list have their owner set to this
 * image, and the Core methods keep ownership, the frame cache and the active frame in step. The
 * public wrappers take SyncExclusiveOperation and a sync operation before calling those Core
 * methods. Drawing and region queries go through GifRenderProxy to the active frame. Palette
 * filters change each frame's own palette, or the global one once, and every global palette change
 * is checked and copied into the header.
 */
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

#pragma warning disable 1591

/// <summary>
/// An image in the Gif format.
/// </summary>
internal sealed partial class GifImage2 : CompositeLayer, IRenderableEntity, ISceneNode, IActivatable
{
    /// <summary>
    /// Builds a single-frame image around an unowned frame. The global palette comes from one of
    /// three cases: the given colorPalette; the CreateStandard4Palette palette when neither the
    /// caller nor the frame has one; or no global table when only the frame has a palette.
    /// </summary>
    public GifImage2(GifImage frame, IColorPalette colorPalette, bool paletteSorted, byte colorResolution, byte backgroundColorIndex, byte pixelAspectRatio, bool addTrailer)
    {
        // The list must exist before anything else, because SetPalette and SetDataSource below may
        // reach members that read it.
        this.blocks = new List<IStreamWriter>();
        if (frame == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923682474));
        }

        // A frame can belong to only one container, so a frame still owned elsewhere is rejected
        // rather than taken over.
        if (frame.GetOwner() != null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923682469), ResourceStrings2.GetString(-923682062));
        }

        var framePalette = frame.GetPalette();
        var count = 0;
        byte flags;

        if (colorPalette != null)
        {
            // count records the palette size so it can be checked against the table size the
            // header derives from these flags. The assignment inside the argument list stores it
            // at the same time.
            flags = GifHeader.ComputePackedFlags(count = colorPalette.EntriesCount, true, paletteSorted, colorResolution);
        }
        else if (framePalette == null)
        {
            framePalette = PaletteFactory3.CreateStandard4Palette();
            int entriesCount = framePalette.EntriesCount;
            flags = GifHeader.ComputePackedFlags(entriesCount, true, false, 0);
            count = entriesCount;
            colorPalette = framePalette;
        }
        else
        {
            // The frame keeps its own palette and no global table is flagged, so count stays 0 and
            // the size check below is skipped.
            flags = GifHeader.ComputePackedFlags(0, false, false, 0);
        }

        var header = new GifHeader(
            (ushort)frame.GetDpiX(),
            (ushort)frame.GetDpiY(),
            flags,
            backgroundColorIndex,
            pixelAspectRatio);

        // The header can only describe some table sizes. If a 16-entry palette gives flags whose
        // table size is 16, construction goes on; any mismatch throws. When count is 0 there is no
        // global table to check.
        if (header.GetColorTableSize() != count && count > 0)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923682105));
        }

        descriptor = header;
        // The frame becomes the first block and the active frame. SetOwner runs after it is in the
        // list, matching what AddBlockCore does.
        this.blocks.Add(frame);
        frame.SetOwner(this);

        activeFrame = frame;
        this.hasTrailer = addTrailer;
        // Goes through OnPaletteChanging and OnPaletteChanged, so the palette size is checked
        // again and the header flags are rewritten from it. In the third case this passes null.
        this.SetPalette(colorPalette);
        SetDataSource(new GifRenderProxy(this));
    }

    /// <summary>
    /// Used by the Create overload that also carries a loop count and settings. Running
    /// SetLoopCount after the base constructor means the loop block is found or created among the
    /// blocks that constructor already stored.
    /// </summary>
    private GifImage2(GifHeader header, IStreamWriter[] sourceBlocks, IColorPalette colorTable, bool addTrailer, GifImage frame, int loopCount, RenderSettings8 settings)
        : this(header, sourceBlocks, colorTable, addTrailer, frame)
    {
        SetLoopCount(loopCount);
        options = settings;
    }

    /// <summary>
    /// Builds the image from blocks that have already been read. It sets each raster block's owner
    /// to this image without checking any previous owner, then scans comment blocks for embedded
    /// XMP metadata.
    /// </summary>
    private GifImage2(GifHeader header, IStreamWriter[] sourceBlocks, IColorPalette colorTable, bool addTrailer, GifImage frame)
        : base(colorTable)
    {
        this.blocks = new List<IStreamWriter>();
        this.descriptor = header;

        for (int index = 0; index < sourceBlocks.Length; index++)
        {
            var block = sourceBlocks[index];
            var image = block as CadRasterImage2;
            if (image != null)
            {
                image.SetOwner(this);
            }

            var comment = block as CommentBlock;
            if (comment == null)
            {
                continue;
            }

            try
            {
                // A comment block counts as XMP only when cqgt() matches a fixed string and cqgr()
                // returns exactly three bytes equal to the first three bytes of the marker string.
                var identifier = comment.cqgr();
                var marker = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923693821));
                if (comment.cqgt() == ResourceStrings2.GetString(-923693815) && identifier != null && identifier.Length == 3 && identifier[0] == marker[0] && identifier[1] == marker[1] && identifier[2] == marker[2])
                {
                    var reader = new BinaryStreamHelper(Encoding.UTF8);
                    using (var memoryStream = new MemoryStream(comment.cqgv()))
                    {
                        // The string is read from the start of the cqgv() payload, and its length
                        // is taken as the payload length minus 257.
                        var xmpReader = new XmpMetadataReader(reader.ReadString(memoryStream, comment.cqgv().Length - 257));
                        xmpData = xmpReader.GetConfiguration();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // The blocks are added only after ownership has been set and the metadata scanned. A
        // constructor that throws partway therefore never leaves a half-filled list.
        this.blocks.AddRange(sourceBlocks);
        this.hasTrailer = addTrailer;
        this.activeFrame = frame;
        SetDataSource(new GifRenderProxy(this));
    }

    public override ImageFormat5 __n2c018b80fd3d4adcca372099()
    {
        return ImageFormat5.Gif;
    }

    internal override ReportDocument GetImageBlock()
    {
        return xmpData;
    }

    internal override void SetImageBlock(ReportDocument value)
    {
        xmpData = value;
    }

    public bool GetHasTrailer()
    {
        return hasTrailer;
    }

    public void SetHasTrailer(bool value)
    {
        hasTrailer = value;
    }

    /// <summary>
    /// Reads and writes the header's sort flag through the descriptor.
    /// </summary>
    public bool GetHasGlobalPalette()
    {
        return descriptor.GetSortFlag();
    }

    public void SetHasGlobalPalette(bool value)
    {
        descriptor.SetSortFlag(value);
    }

    /// <summary>
    /// Gets the loop count stored in the application extension block.
    /// </summary>
    public int GetLoopCount()
    {
        // GetBlockSnapshot returns a copy, so changes made while this loop runs cannot disturb it.
        // The first comment block that CommentBlock.cqgx accepts supplies the value.
        foreach (var block in GetBlockSnapshot())
        {
            if (!(block is CommentBlock))
            {
                continue;
            }

            var comment = block as CommentBlock;
            if (CommentBlock.cqgx(comment))
            {
                return comment.cqgp();
            }
        }

        // With no matching block, the value is CommentBlock.cqgo. SetLoopCount treats that same
        // value as the signal to remove the block.
        return CommentBlock.cqgo;
    }

    /// <summary>
    /// Sets the loop count stored in the application extension block.
    /// </summary>
    public void SetLoopCount(int loopCount)
    {
        // Only the first matching block is found and changed. Any later ones are left alone.
        CommentBlock loopBlock = null;
        foreach (var block in GetBlockSnapshot())
        {
            var comment = block as CommentBlock;
            if (comment == null || !CommentBlock.cqgx(comment))
            {
                continue;
            }

            loopBlock = comment;
            break;
        }

        // Asking for the default value removes the block, so the saved file carries no loop entry
        // at all. This happens before the negative check.
        if (loopCount == CommentBlock.cqgo && loopBlock != null)
        {
            RemoveBlockCore(loopBlock);
        }

        if (loopCount < 0)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923682178));
        }

        // Any other non-negative value updates the existing block in place, or adds a new block at
        // the end of the list if none exists.
        if (loopCount >= 0 && loopCount != CommentBlock.cqgo)
        {
            if (loopBlock == null)
            {
                var created = new CommentBlock();
                created.cqgu(CommentBlock.cqgm);
                created.cqgs(Encoding.ASCII.GetBytes(CommentBlock.cqgn));
                created.cqgq(loopCount);
                AddBlockCore(created);
                return;
            }

            loopBlock.cqgq(loopCount);
        }
    }

    public byte GetColorResolution()
    {
        return descriptor.GetColorResolution();
    }

    public void SetColorResolution(byte value)
    {
        descriptor.SetColorResolution(value);
    }

    /// <summary>
    /// Counts the frames in the cached frame array, so repeated calls do not rescan the block list.
    /// </summary>
    public override int GetChildCount()
    {
        if (GetChildren() == null)
        {
            return 0;
        }

        return GetChildren().Length;
    }

    /// <summary>
    /// Gets the image blocks of the current image.
    /// </summary>
    public override CadRasterImage2[] GetChildren()
    {
        // Frames are cached after the first call. Each change to the block list that can add or
        // remove a frame resets the cache.
        if (frameCache != null)
        {
            return frameCache;
        }

        var list = new List<CadRasterImage2>();
        // Only raster blocks are collected, in list order, so the child order matches the order in
        // which frames are written.
        foreach (var block in GetBlockArray())
        {
            if (block is CadRasterImage2)
            {
                list.Add((CadRasterImage2)block);
            }
        }

        frameCache = list.ToArray();
        return frameCache;
    }

    /// <summary>
    /// Returns the active frame rather than the first raster block in the list, so the result
    /// changes when SetActiveFrame is called.
    /// </summary>
    public override CadRasterImage2 GetFirstChild()
    {
        return GetActiveFrame();
    }

    /// <summary>
    /// Gets the blocks of the current image.
    /// </summary>
    public IStreamWriter[] GetBlockArray()
    {
        // Each call returns a new copy, so a caller changing the array does not change the image.
        return GetBlockSnapshot();
    }

    public GifImage GetActiveFrame()
    {
        return activeFrame;
    }

    /// <summary>
    /// null clears the active frame. A non-null frame must already be owned by this image, which in
    /// practice means it has been added to the block list.
    /// </summary>
    public void SetActiveFrame(GifImage frame)
    {
        if (frame != null)
        {
            if (frame.GetOwner() == null || frame.GetOwner() != this)
            {
                throw new GifImageException(ResourceStrings2.GetString(-923682213));
            }
        }

        activeFrame = frame;
    }

    /// <summary>
    /// Gets the background color taken from the global palette.
    /// </summary>
    public override Color GetBackgroundColor()
    {
        // The value starts as Color.Empty's ARGB and is kept when there is no global palette or
        // the index is out of range. For example, with a 4-entry palette and background index 5,
        // the result is built from Color.Empty's ARGB value.
        var empty = Color.Empty;
        int argb = empty.ToArgb();
        if (GetPalette() != null)
        {
            if (descriptor.GetBackgroundIndex() < GetPalette().EntriesCount)
            {
                argb = GetPalette().GetColor(descriptor.GetBackgroundIndex());
            }
        }

        return Color.FromArgb(argb);
    }

    public override void SetBackgroundColor(Color color)
    {
        if (GetPalette() != null)
        {
            // The chosen color is not stored itself. Only the index of the closest palette entry
            // is kept, so reading the color back gives that palette entry. With no global palette,
            // nothing happens.
            descriptor.SetBackgroundIndex((byte)GetPalette().GetNearestColorIndex(color));
        }
    }

    /// <summary>
    /// Gets index of the background color in the color table.
    /// </summary>
    public byte GetBackgroundIndex()
    {
        return descriptor.GetBackgroundIndex();
    }

    public void SetBackgroundIndex(byte value)
    {
        descriptor.SetBackgroundIndex(value);
    }

    public byte GetPixelAspectRatio()
    {
        return descriptor.GetAspectRatio();
    }

    public void SetPixelAspectRatio(byte value)
    {
        descriptor.SetAspectRatio(value);
    }

    /// <summary>
    /// These three delegate to the active frame, so an active frame must be set before they are
    /// called.
    /// </summary>
    public override bool HasBackgroundColor()
    {
        return activeFrame.HasBackgroundColor();
    }

    public override void SetHasBackgroundColor(bool value)
    {
        activeFrame.SetHasBackgroundColor(value);
    }

    public override Color GetBackgroundColor2()
    {
        return activeFrame.GetBackgroundColor2();
    }

    public override bool IsMultiPage()
    {
        return GetBackgroundColor() != Color.Empty;
    }

    public override float ComputeAverageValue()
    {
        // Uses the active frame's value when there is one, and otherwise falls back to the base
        // computation.
        if (activeFrame != null)
        {
            return activeFrame.ComputeAverageValue();
        }

        return base.ComputeAverageValue();
    }

    public override EntityHandler2 GetLayout()
    {
        return null;
    }

    public override void SetLayout(EntityHandler2 layout)
    {
        // Layout cannot be set on this type. GetLayout always returns null.
        throw new NotSupportedException(ResourceStrings2.GetString(-923682287));
    }

    internal RenderSettings8 GetOptions()
    {
        return options;
    }

    internal void SetOptions(RenderSettings8 value)
    {
        options = value;
    }

    internal override bool __n144cd80ce6ad13c2f7acdda6()
    {
        // Returns true as soon as any GifImage block returns true. Only when none does is the base
        // result used.
        foreach (var block in GetBlockArray())
        {
            var frame = block as GifImage;
            if (frame != null && frame.__n144cd80ce6ad13c2f7acdda6())
            {
                return true;
            }
        }

        return base.__n144cd80ce6ad13c2f7acdda6();
    }

    internal IStreamWriter[] GetBlockSnapshot()
    {
        // Copying the list lets callers iterate, then add or remove blocks through the Core
        // methods, without changing the collection they are enumerating.
        return blocks.ToArray();
    }

    public bool IsActive()
    {
        // With no active frame, the image reports itself inactive.
        IActivatable frame = GetActiveFrame();
        if (frame != null)
        {
            return frame.IsActive();
        }

        return false;
    }

    public override ImageBase CreateDefaultSource()
    {
        return GetOptions();
    }

    /// <summary>
    /// Adds the canvas as a new frame preceded by a graphic control extension.
    /// </summary>
    public void Render(RasterCanvas canvas)
    {
        if (canvas == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923681842));
        }

        // The extension goes in first so it sits directly before its frame in the block list.
        // RemoveOrphanBlocksCore relies on this pairing: an extension followed by a frame is kept.
        // Each AddBlock takes the lock separately.
        AddBlock(new GifGraphicControlExtension());
        AddBlock(new GifImage(canvas));
    }

    public override void __ncac0ab12cad7a63878720616(int width, int height, ImageTransform transform)
    {
        lock (SyncExclusiveOperation)
        {
            VerifyNotDisposed();
            // The ratios compare the requested size with the current size, which these methods
            // read from GetDpiX and GetDpiY. Shrinking 200 to 100 gives ratioX 0.5, so a 60-wide
            // frame at left 30 becomes 30 wide at left 15. The cast truncates, so 0.5 times 61
            // gives 30.
            double ratioX = (double)width / GetDpiX();
            double ratioY = (double)height / GetDpiY();
            var children = GetChildren();
            for (int i = 0; i < children.Length; i++)
            {
                var frame = children[i] as GifImage;
                if (frame != null)
                {
                    frame.Resize((int)(frame.GetDpiX() * ratioX), (int)(frame.GetDpiY() * ratioY), transform);
                    frame.SetFrameLeft((ushort)(frame.GetFrameLeft() * ratioX));
                    frame.SetFrameTop((ushort)(frame.GetFrameTop() * ratioY));
                }
            }

            // The frames are resized first, and the header takes the new logical size afterwards.
            NotifyResized(width, height);
        }
    }

    /// <summary>
    /// Flips the image.
    /// </summary>
    /// <param name="rotateFlipType">Type of the rotate flip.</param>
    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        lock (SyncExclusiveOperation)
        {
            // Whether the lock is exclusive depends on the operation kind, and the same flag must
            // go to ReleaseSyncOperation in the finally block.
            var exclusive = RequiresExclusiveLock(CadRasterImage2.OperationKind.Flip);
            try
            {
                WaitSyncOperation(exclusive);
                VerifyNotDisposed();
                // The size is read once, before any frame changes, so every frame's position is
                // worked out against the same original size.
                var imageSize = GetSize();
                foreach (var child in GetChildren())
                {
                    var frame = child as GifImage;
                    if (frame != null)
                    {
                        frame.ApplyRotateFlip(rotateFlipType, imageSize);
                        frame.RotateFlip(rotateFlipType);
                    }
                }

                // The new header size is taken from the active frame, which GetFirstChild returns,
                // after every frame has been turned.
                NotifyResized(GetFirstChild().GetDpiX(), GetFirstChild().GetDpiY());
            }
            finally
            {
                ReleaseSyncOperation(exclusive);
            }
        }
    }

    public override void LoadPixelsWithPalette(DocumentModel model, int index, IColorPalette palette)
    {
        base.LoadPixelsWithPalette(model, index, palette);
    }

    /// <summary>
    /// Crops the image in the specified area.
    /// </summary>
    /// <param name="rectangle">Cropped area rectangle.</param>
    public override void FillRect(Rectangle rectangle)
    {
        lock (SyncExclusiveOperation)
        {
            var exclusive = RequiresExclusiveLock(CadRasterImage2.OperationKind.Crop);
            try
            {
                WaitSyncOperation(exclusive);
                VerifyNotDisposed();
                // An empty rectangle or one with negative coordinates or sizes is rejected.
                // Because this check runs inside the try, the caller receives it as an
                // ImageException wrapping the ArgumentException.
                if (rectangle.IsEmpty || rectangle.X < 0 || rectangle.Y < 0 || rectangle.Width < 0 || rectangle.Height < 0)
                {
                    throw new ArgumentException(ResourceStrings2.GetString(-923416767), ResourceStrings2.GetString(-923681837));
                }

                var bounds = __n18bb25ccec122b23cebc0db1();
                if (!bounds.Contains(rectangle))
                {
                    throw new ArgumentException(ResourceStrings2.GetString(-923416789), ResourceStrings2.GetString(-923681832));
                }

                var array = GetChildren();
                if (array.Length != 0)
                {
                    var x = (ushort)rectangle.Left;
                    var y = (ushort)rectangle.Top;
                    // Frames are visited from last to first over a snapshot array, so removing a
                    // frame from the block list does not shift the indices still to be visited.
                    for (var i = array.Length - 1; i >= 0; i--)
                    {
                        var frame = array[i] as GifImage;
                        if (frame == null)
                        {
                            continue;
                        }

                        try
                        {
                            // Works out the part of the crop area that falls on this frame. For a
                            // crop at (10,20) of size 100x100 and a frame at (30,5) of size 50x40,
                            // the overlap is (30,20,50,25). After shifting by the frame origin it
                            // becomes (0,15,50,25), in the frame's own coordinates.
                            Rectangle intersection = Rectangle.Intersect(rectangle, new Rectangle(frame.GetFrameLeft(), frame.GetFrameTop(), frame.GetDpiX(), frame.GetDpiY()));
                            if (!intersection.IsEmpty)
                            {
                                intersection.Offset(-frame.GetFrameLeft(), -frame.GetFrameTop());
                                frame.FillRect(intersection);
                                // The frame's origin moves by the crop origin and is clamped at 0.
                                // In the example, left 30 becomes 20, and top 5, which is not
                                // above 20, becomes 0.
                                if (frame.GetFrameLeft() > x)
                                {
                                    frame.SetFrameLeft((ushort)(frame.GetFrameLeft() - x));
                                }
                                else
                                {
                                    frame.SetFrameLeft(0);
                                }

                                if (frame.GetFrameTop() > y)
                                {
                                    frame.SetFrameTop((ushort)(frame.GetFrameTop() - y));
                                }
                                else
                                {
                                    frame.SetFrameTop(0);
                                }
                            }
                            else
                            {
                                // A frame outside the crop is removed together with its control
                                // extension. Its delay is kept so it can be handed on.
                                var control = frame.GetDescriptor();
                                ushort delay = control != null ? control.GetDelay() : (ushort)0;
                                RemoveBlockCore(frame);
                                if (control != null)
                                {
                                    RemoveBlockCore(control);
                                }

                                GifImage previousFrame = null;
                                // Searches back through the snapshot for the nearest earlier
                                // frame. Its delay takes the removed frame's delay, so the total
                                // display time stays the same. A removed frame 20 after one of 10
                                // leaves a delay of 30.
                                for (var j = i - 1; j >= 0; j--)
                                {
                                    previousFrame = array[j] as GifImage;
                                    if (previousFrame != null)
                                    {
                                        break;
                                    }
                                }

                                if (previousFrame != null && previousFrame.GetDescriptor() != null)
                                {
                                    var graphicsControlExtension = previousFrame.GetDescriptor();
                                    graphicsControlExtension.SetDelay((ushort)(graphicsControlExtension.GetDelay() + delay));
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The message includes the index of the frame that failed.
                            throw new ImageException(string.Concat(ResourceStrings2.GetString(-923681875), i.ToString()), ex);
                        }
                    }

                    // The header takes the crop size only when there was at least one raster
                    // block. With none, the header is left as it was.
                    NotifyResized(rectangle.Width, rectangle.Height);
                }
            }
            catch (Exception ex)
            {
                throw new ImageException(ResourceStrings2.GetString(-923681897), ex);
            }
            finally
            {
                ReleaseSyncOperation(exclusive);
            }
        }
    }

    public override void SetColor(float value)
    {
        base.SetColor(value);
    }

    public override void RenderRegion(Rectangle rectangle, IDrawOptions drawOptions)
    {
        base.RenderRegion(rectangle, drawOptions);
    }

    public override void __ncac0ab12cad7a63878720616(int width, int height, ExportOptions2 exportOptions)
    {
        base.__ncac0ab12cad7a63878720616(width, height, exportOptions);
    }

    /// <summary>
    /// Sets the same delay for every frame.
    /// </summary>
    public void SetFrameDelays(ushort delay)
    {
        // Each frame gets the same delay through its own SetFrameDelay.
        foreach (var child in GetChildren())
        {
            ((GifImage)child).SetFrameDelay(delay);
        }
    }

    /// <summary>
    /// Changes brightness of the global palette.
    /// </summary>
    public override void SetIndex(int brightness)
    {
        lock (SyncExclusiveOperation)
        {
            // Only the global palette is brightened here. Frames with their own palettes are not
            // changed by this override.
            base.SetIndex(brightness);
            try
            {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                if (GetPalette() != null)
                {
                    int[] entries = GetPalette().Argb32Entries;
                    ImageFilters.ApplyBrightness(entries, brightness);
                    // A new palette object is set, rather than the entries being changed in place,
                    // so OnPaletteChanging and OnPaletteChanged run and the header is updated.
                    SetPalette(new ColorPalette(entries));
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Changes contrast of all frames.
    /// </summary>
    public override void SetAlpha(float contrast)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                int index = 0;
                // The global palette must be adjusted only once. After the first frame that uses
                // it has been handled, later frames that rely on it are left unchanged.
                bool globalPaletteDone = false;
                foreach (var block in blocks)
                {
                    var frame = block as GifImage;
                    if (frame == null)
                    {
                        continue;
                    }

                    try
                    {
                        using (var surface = new RasterSurface(frame))
                        {
                            var remapper = new PaletteRemapper();
                            // The old palette is kept as the lookup table, and the adjusted copy
                            // becomes the target. Each pixel is then mapped to the nearest old
                            // entry, and that entry's index is used to read the new color.
                            remapper.etid = frame.GetPalette() != null ? frame.GetPalette() : GetPalette();
                            int[] entries = remapper.etid.Argb32Entries;
                            ImageFilters.ApplyContrast(entries, contrast);
                            remapper.etie = new ColorPalette(entries);
                            if (frame.GetPalette() != null)
                            {
                                // The frame's palette is replaced before its pixels are rewritten
                                // through the surface, which is disposed when the using block
                                // ends.
                                frame.SetPalette(remapper.etie);
                                surface.Render(new RasterSurface.PixelWriteCallback(remapper.ApplyRemap));
                            }
                            else if (!globalPaletteDone)
                            {
                                SetPalette(remapper.etie);
                                surface.Render(new RasterSurface.PixelWriteCallback(remapper.ApplyRemapFallback));
                                globalPaletteDone = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // index counts only GifImage blocks, so the message names the frame's
                        // position among frames, not among all blocks.
                        throw new ImageException(string.Concat(ResourceStrings2.GetString(-923681937), index.ToString()), ex);
                    }

                    index++;
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Applies gamma correction to all frames.
    /// </summary>
    public override void SetColor(float gammaRed, float gammaGreen, float gammaBlue)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                int index = 0;
                // This uses the same single-update rule for the global palette as SetAlpha.
                bool globalPaletteDone = false;
                foreach (var block in blocks)
                {
                    var frame = block as GifImage;
                    if (frame == null)
                    {
                        continue;
                    }

                    try
                    {
                        using (var surface = new RasterSurface(frame))
                        {
                            var remapper = new NearestColorRemapper();
                            // eths keeps the palette in use before correction and etht the
                            // corrected one, and RemapToNearest maps pixels from the first to the
                            // second.
                            remapper.eths = frame.GetPalette() != null ? frame.GetPalette() : GetPalette();
                            int[] entries = remapper.eths.Argb32Entries;
                            ImageFilters.ApplyGamma(entries, gammaRed, gammaGreen, gammaBlue);
                            remapper.etht = new ColorPalette(entries);
                            if (frame.GetPalette() != null)
                            {
                                frame.SetPalette(remapper.etht);
                                surface.Render(new RasterSurface.PixelWriteCallback(remapper.ApplyRemap));
                            }
                            else if (!globalPaletteDone)
                            {
                                SetPalette(remapper.etht);
                                surface.Render(new RasterSurface.PixelWriteCallback(remapper.ApplyRemapFallback));
                                globalPaletteDone = true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new ImageException(string.Concat(ResourceStrings2.GetString(-923681964), index.ToString()), ex);
                    }

                    index++;
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Converts all palettes to grayscale.
    /// </summary>
    public override void Reset()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                // The converter delegate is made once and cached in GrayscaleConverter.etib, so
                // later calls reuse it. The string passed in becomes the start of any error
                // message.
                ProcessPalettes(GrayscaleConverter.etib ?? (GrayscaleConverter.etib = new zkd(GrayscaleConverter.etia.ConvertPixelsToGray)), ResourceStrings2.GetString(-923412309));
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Binarizes all palettes with a fixed threshold.
    /// </summary>
    public override void __n18fbabfee57f50ebe897471a(byte threshold)
    {
        // The threshold and this image are captured in an object whose method fits the zkd
        // delegate that ProcessPalettes expects.
        var operation = new ThresholdOperation();
        operation.ethx = this;
        operation.ethy = threshold;
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                ProcessPalettes(new zkd(operation.ApplyThreshold), ResourceStrings2.GetString(-923681988));
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Binarizes all palettes with the Otsu threshold.
    /// </summary>
    public override void Commit()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                // BinarizeOtsu finds a separate threshold for each palette it is given, so each
                // frame palette and the global palette can get different cut-offs.
                ProcessPalettes(new zkd(BinarizeOtsu), ResourceStrings2.GetString(-923681539));
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    public override void SetScale(double adjustValue)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                // The callback applies the standard palette to every palette. It runs inside the
                // render command that RenderCache drives for the image bounds.
                using (var command = new RenderCommand(this, __n18bb25ccec122b23cebc0db1(), adjustValue))
                {
                    command.SetCallback(new ProcessCallback(() =>
                    {
                        ProcessPalettes(new zkd(ApplyStandardPalette), ResourceStrings2.GetString(-923681082));
                    }));

                    var cache = RenderCache.GetInstance();
                    // The cache is registered under the XOR of the cache's hash code and this
                    // image's hash code before Render is called.
                    cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                    cache.Render(this, __n18bb25ccec122b23cebc0db1(), command);
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Removes graphic control extensions that do not precede a frame.
    /// </summary>
    public void RemoveOrphanBlocks()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                RemoveOrphanBlocksCore();
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Removes all the blocks of the current image.
    /// </summary>
    public void ClearBlocks()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                ClearBlockList();
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Inserts a <paramref name="block"/> into the specified <paramref name="index"/> in the current gif image.
    /// </summary>
    /// <param name="index">The zero-based index at which objects are inserted.</param>
    /// <param name="block">The block that is inserted into the file of gif images.</param>
    public void InsertBlock(int index, IStreamWriter block)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                InsertBlockCore(index, block);
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Adds a <paramref name="block"/> to the current gif image.
    /// </summary>
    /// <param name="block">The block that is added to the end of the file of gif images.</param>
    public void AddBlock(IStreamWriter block)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                AddBlockCore(block);
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Removes a block from the current gif image.
    /// </summary>
    /// <param name="block">The block that is removed from the file of gif images.</param>
    public void RemoveBlock(IStreamWriter block)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                RemoveBlockCore(block);
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Changes the size of the current gif image and of each frame.
    /// </summary>
    /// <param name="width">The image width.</param>
    /// <param name="height">The image height.</param>
    /// <param name="transform">The transform used when resizing the frames.</param>
    public void Resize2(int width, int height, ImageTransform transform)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                VerifyNotDisposed();
                // Unlike the other resize method, this one rounds to the nearest pixel. A ratio of
                // 0.5 turns a 75-wide frame into (int)(37.5 + 0.5) = 38. Frame positions are left
                // unchanged.
                var ratioX = (double)width / GetDpiX();
                var ratioY = (double)height / GetDpiY();
                foreach (var block in blocks)
                {
                    var frame = block as GifImage;
                    if (frame != null)
                    {
                        int newWidth = (int)(ratioX * frame.GetDpiX() + 0.5);
                        int newHeight = (int)(ratioY * frame.GetDpiY() + 0.5);
                        frame.Resize(newWidth, newHeight, transform);
                    }
                }

                // The header is written directly, without NotifyResized, with each value cast to
                // the 16-bit size the GIF header stores.
                descriptor.SetWidth((ushort)width);
                descriptor.SetHeight((ushort)height);
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Removes surplus graphic control extensions. In a run of extensions before a frame or a
    /// PrintStyleRecord, the last one is kept and every earlier one in the run is removed.
    /// Extensions that no frame follows are never removed.
    /// </summary>
    internal void RemoveOrphanBlocksCore()
    {
        VerifyNotDisposed();
        var toRemove = new List<int>();
        for (int i = 0; i < blocks.Count; i++)
        {
            if (!(blocks[i] is GifGraphicControlExtension))
            {
                continue;
            }

            // pending collects a run of consecutive extensions that starts here. The inner loop
            // passes over any block that is neither an extension, a frame nor a PrintStyleRecord.
            var pending = new List<int> { i };
            int next = i + 1;
            for (; next < blocks.Count; next++)
            {
                var block = blocks[next];
                if (block is GifGraphicControlExtension)
                {
                    pending.Add(next);
                }
                else if (block is GifImage || block is PrintStyleRecord)
                {
                    // The last extension in the run is the one directly before the frame, so it is
                    // kept. For blocks E E E F, the first two indices are marked and the third
                    // stays.
                    pending.RemoveAt(pending.Count - 1);
                    toRemove.AddRange(pending);
                    // Moving i to the frame means the outer loop's increment starts the next
                    // search just after it.
                    i = next;
                    break;
                }
            }

            // When the inner loop reaches the end without finding a frame, the search stops, and
            // the run found is not marked.
            if (next == blocks.Count)
            {
                break;
            }
        }

        // Indices are removed from highest to lowest so that each removal does not shift the
        // indices still waiting.
        for (int k = toRemove.Count - 1; k >= 0; k--)
        {
            int index = toRemove[k];
            var image = blocks[index] as CadRasterImage2;
            if (image != null)
            {
                image.SetOwner(null);
            }

            blocks.RemoveAt(index);
        }
    }

    internal void ClearBlockList()
    {
        VerifyNotDisposed();
        // Every raster block is released from ownership first, so the frames can be added to
        // another image afterwards.
        foreach (var block in blocks)
        {
            var image = block as CadRasterImage2;
            if (image != null)
            {
                image.SetOwner(null);
            }
        }

        blocks.Clear();
        // Both the cache and the active frame would otherwise point at frames that have gone.
        frameCache = null;
        activeFrame = null;
    }

    /// <summary>
    /// Inserts a block in the current gif image.
    /// </summary>
    /// <param name="index">The zero-based index at which objects are inserted.</param>
    /// <param name="block">The block that is inserted into the file of gif images.</param>
    internal void InsertBlockCore(int index, IStreamWriter block)
    {
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923681612));
        }

        var image = block as CadRasterImage2;
        // A raster block owned by another image is rejected. One already owned by this image is
        // accepted, so the same block can end up in the list twice.
        if (image != null && image.GetOwner() != null && image.GetOwner() != this)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923681607), ResourceStrings2.GetString(-923681650));
        }

        // List.Insert rejects an index below 0 or above the count. Otherwise the cache is reset
        // and ownership is set after the block is in place.
        blocks.Insert(index, block);
        frameCache = null;
        if (image != null)
        {
            image.SetOwner(this);
        }
    }

    /// <summary>
    /// Same ownership rules as InsertBlockCore, but the block always goes at the end of the list.
    /// </summary>
    private void AddBlockCore(IStreamWriter block)
    {
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923681701));
        }

        var image = block as CadRasterImage2;

        if (image != null && image.GetOwner() != null && image.GetOwner() != this)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923681760), ResourceStrings2.GetString(-923681739));
        }

        blocks.Add(block);
        frameCache = null;
        if (image != null)
        {
            image.SetOwner(this);
        }
    }

    private void RemoveBlockCore(IStreamWriter block)
    {
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923681337));
        }

        var image = block as CadRasterImage2;

        // A raster block must be owned by this image, so an unowned one is also rejected. Other
        // blocks that are not in the list make List.Remove return false, and nothing else happens.
        if (image != null && image.GetOwner() != this)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923681332), ResourceStrings2.GetString(-923681327));
        }

        blocks.Remove(block);
        frameCache = null;
        if (image != null)
        {
            image.SetOwner(null);
        }

        // Removing the active frame leaves no active frame. A replacement is not chosen
        // automatically.
        if (ReferenceEquals(activeFrame, block))
        {
            activeFrame = null;
        }
    }

    /// <summary>
    /// Replaces every XMP comment block with one block built from xmpData, added at the end of the
    /// list. When xmpData is null the old blocks are simply removed. It is called during saving, so
    /// saving changes the block list.
    /// </summary>
    private void UpdateXmpBlocks()
    {
        var xmpBlocks = new List<IStreamWriter>();
        var marker = Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923693821));

        foreach (var block in blocks)
        {
            var comment = block as CommentBlock;
            if (comment != null && comment.cqgt() == ResourceStrings2.GetString(-923693815) && comment.cqgr().Length == 3 && comment.cqgr()[0] == marker[0] && comment.cqgr()[1] == marker[1] && comment.cqgr()[2] == marker[2])
            {
                xmpBlocks.Add(comment);
            }
        }

        foreach (var block in xmpBlocks)
        {
            RemoveBlockCore(block);
        }

        if (xmpData != null)
        {
            var text = xmpData.ToString();
            var bytes = Encoding.UTF8.GetBytes(text);
            var xmpBlock = new CommentBlock();
            xmpBlock.cqgu(ResourceStrings2.GetString(-923693815));
            xmpBlock.cqgs(marker);
            xmpBlock.cqgw(bytes);
            AddBlockCore(xmpBlock);
        }
    }

    /// <summary>
    /// Each entry becomes pure black or white while its alpha byte is kept. For 0xFF808080, gray is
    /// 128, since the weights add up to 1. With threshold 127 the entry becomes 0xFFFFFFFF. A gray
    /// value equal to the threshold goes to black.
    /// </summary>
    private void Binarize(int[] colorArray, byte threshold)
    {
        for (var i = 0; i < colorArray.Length; i++)
        {
            var color = colorArray[i];
            // Red, green and blue are weighted by the BT.709 luma coefficients, and the result is
            // truncated to a byte.
            var gray = (byte)(0.2126 * (color >> 16 & 0xFF) + 0.7152 * (color >> 8 & 0xFF) + 0.0722 * (color & 0xFF));
            if (gray > threshold)
            {
                gray = 255;
            }
            else
            {
                gray = 0;
            }

            colorArray[i] = (color & -16777216) | (gray << 16) | (gray << 8) | gray;
        }
    }

    /// <summary>
    /// Applies paletteUpdate to each frame's own palette, and to the global palette only for the
    /// first frame that uses it. The result is wrapped in a new ColorPalette so the palette-change
    /// hooks run. A null delegate does nothing.
    /// </summary>
    private void ProcessPalettes(zkd paletteUpdate, string errorMessage)
    {
        if (paletteUpdate == null)
        {
            return;
        }

        VerifyNotDisposed();
        int index = 0;
        bool globalPaletteDone = false;
        foreach (var block in blocks)
        {
            var frame = block as GifImage;
            // Later frames that rely on the global palette are skipped without counting toward
            // index.
            if (frame == null || (frame.GetPalette() == null && globalPaletteDone))
            {
                continue;
            }

            try
            {
                int[] entries;
                IColorPalette palette;
                if (frame.GetPalette() != null)
                {
                    entries = frame.GetPalette().Argb32Entries;
                    palette = frame.GetPalette();
                }
                else
                {
                    entries = GetPalette().Argb32Entries;
                    palette = GetPalette();
                }

                // The delegate may change the array in place or replace it through ref, as
                // ApplyStandardPalette does.
                paletteUpdate(ref entries, palette);
                if (frame.GetPalette() != null)
                {
                    frame.SetPalette(new ColorPalette(entries));
                }
                else
                {
                    SetPalette(new ColorPalette(entries));
                    globalPaletteDone = true;
                }
            }
            catch (Exception ex)
            {
                throw new ImageException(string.Concat(errorMessage, ResourceStrings2.GetString(-923681385), index.ToString()), ex);
            }

            index++;
        }
    }

    protected override bool RequiresExclusiveLock(CadRasterImage2.OperationKind kind)
    {
        // Dither, resize and rotate take the exclusive lock here, because they change every frame.
        // Other operations keep the base decision.
        if (kind == CadRasterImage2.OperationKind.Dither || kind == CadRasterImage2.OperationKind.Resize || kind == CadRasterImage2.OperationKind.Rotate)
        {
            return true;
        }

        return base.RequiresExclusiveLock(kind);
    }

    /// <summary>
    /// Writes the header, the global palette, all blocks and the trailer to the stream.
    /// </summary>
    protected override void SaveData(Stream stream)
    {
        VerifyNotDisposed();
        // The header must be written first, then the global palette, then the blocks, since a
        // reader expects them in that order.
        EnsureCacheEntry();
        using (var container = new StreamContainer(stream))
        {
            try
            {
                descriptor.Save(container);
                if (GetPalette() != null)
                {
                    GifIoHelper.WritePalette(container, GetPalette());
                }

                // XMP blocks are rebuilt just before the loop, so the written metadata matches the
                // current xmpData.
                UpdateXmpBlocks();
                foreach (var block in blocks)
                {
                    block.WriteTo(container.Stream);
                }

                if (hasTrailer)
                {
                    // 0x3B is the GIF trailer byte that ends the data stream. It is left out when
                    // hasTrailer is false.
                    container.WriteByte(0x3B);
                }

                // Setting the length to the current position cuts off any bytes left over from
                // longer earlier content.
                container.Length = container.Position;
            }
            finally
            {
                ImageCache.GetInstance().ReleaseContainer(container);
            }
        }
    }

    public override void AdjustBrightness(float value, bool flag, Color color)
    {
        base.AdjustBrightness(value, flag, color);
        // After the base adjustment, the header size is taken again from the active frame.
        NotifyResized(activeFrame.GetDpiX(), activeFrame.GetDpiY());
    }

    protected override void NotifyResized(int width, int height)
    {
        // Values are cast to ushort, the 16-bit fields of the header, so widths above 65535 wrap
        // around.
        descriptor.SetWidth((ushort)width);
        descriptor.SetHeight((ushort)height);
    }

    protected override void OnPaletteChanging(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // A GIF colour table holds a power of two from 2 to 256 entries. A 16-entry palette passes
        // and a 20-entry one throws. null is allowed and means no global palette.
        if (newPalette != null && newPalette.EntriesCount != 2 && newPalette.EntriesCount != 4 && newPalette.EntriesCount != 8 && newPalette.EntriesCount != 16 && newPalette.EntriesCount != 32 && newPalette.EntriesCount != 64 && newPalette.EntriesCount != 128 && newPalette.EntriesCount != 256)
        {
            throw new GifImageException(ResourceStrings2.GetString(-923681438));
        }

        base.OnPaletteChanging(oldPalette, newPalette);
    }

    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // The header is updated before the base hook runs, so base handlers already see the new
        // table flags.
        descriptor.ApplyPalette(newPalette);
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    internal static GifImage2 Create(GifHeader header, IStreamWriter[] sourceBlocks, IColorPalette colorTable, bool addTrailer, GifImage frame)
    {
        return new GifImage2(header, sourceBlocks, colorTable, addTrailer, frame);
    }

    internal static GifImage2 Create(GifHeader header, IStreamWriter[] sourceBlocks, IColorPalette colorTable, bool addTrailer, GifImage frame, int loopCount, RenderSettings8 settings)
    {
        return new GifImage2(header, sourceBlocks, colorTable, addTrailer, frame, loopCount, settings);
    }

    private static void RemapToNearest(IColorPalette imagePalette, IColorPalette mappedPalette, int[] frameArgb32)
    {
        for (int i = 0; i < frameArgb32.Length; i++)
        {
            // Each pixel is mapped to the index of its nearest colour in imagePalette, and then to
            // the entry at that index in mappedPalette. With old entries [black, white] and new
            // [dark gray, light gray], a near-white pixel becomes light gray. Both palettes must
            // have at least as many entries as those indices reach.
            frameArgb32[i] = mappedPalette.Argb32Entries[imagePalette.GetNearestColorIndex(frameArgb32[i])];
        }
    }

    private void BinarizeOtsu(ref int[] entries, IColorPalette colorPalette)
    {
        // The threshold is worked out from this palette's entries alone.
        byte threshold = ImageFilters.ComputeOtsuThreshold(new int[][] { entries });
        Binarize(entries, threshold);
    }

    private void ApplyStandardPalette(ref int[] entries, IColorPalette colorPalette)
    {
        // With a non-null palette, the entries are replaced by the CreateStandard16Palette entries
        // after WriteRow is called with that palette. With a null palette, the entries stay as
        // they were.
        if (colorPalette != null)
        {
            colorPalette = PaletteFactory3.CreateStandard16Palette();
            WriteRow(default(DocumentModel), Depth(), colorPalette);
            entries = colorPalette.Argb32Entries;
        }
    }

    private sealed partial class NearestColorRemapper
    {
        internal void ApplyRemap(Rectangle rectangle, int[] pixels)
        {
            // Both callbacks make the same call. One is used for frames with their own palette and
            // the other for the global palette.
            GifImage2.RemapToNearest(eths, etht, pixels);
        }

        internal void ApplyRemapFallback(Rectangle rectangle, int[] pixels)
        {
            GifImage2.RemapToNearest(eths, etht, pixels);
        }
    }

    private sealed partial class GifRenderProxy : IBoundsHandler, IRegionRenderer
    {
        public GifRenderProxy(GifImage2 owner)
        {
            // The proxy holds the image only through a weak reference, so it does not keep the
            // image alive.
            ethw = new TypedWeakReference<GifImage2>(owner);
        }

        public bool GetIsEmpty()
        {
            return ethw.Get().activeFrame.GetIsEmpty();
        }

        public RenderOptions6 GetRegion()
        {
            return ethw.Get().activeFrame.GetRegion();
        }

        /// <summary>
        /// Throws GifImageException when the image has been collected or has no active frame.
        /// Otherwise it hands the drawing to the frame.
        /// </summary>
        public void Draw(Rectangle rectangle, IRegionFiller filler)
        {
            GifImage2 owner = ethw.Get();
            if (owner == null || owner.activeFrame == null)
            {
                throw new GifImageException(ResourceStrings2.GetString(-923682372));
            }

            owner.activeFrame.Draw(rectangle, filler);
        }

        public void Render(Rectangle rectangle, RenderOptions6 renderOptions, IRenderOptions2 callback)
        {
            ethw.Get().activeFrame.Render(rectangle, renderOptions, callback);
        }
    }

    private sealed partial class ThresholdOperation
    {
        internal void ApplyThreshold(ref int[] entries, IColorPalette colorPalette)
        {
            // Uses the captured image's Binarize method with the captured threshold.
            ethx.Binarize(entries, ethy);
        }
    }

    [Serializable]
    private sealed partial class GrayscaleConverter
    {
        static GrayscaleConverter()
        {
            // Creates the single shared instance whose method Reset wraps in the cached delegate.
            etia = new GrayscaleConverter();
        }

        internal void ConvertPixelsToGray(ref int[] entries, IColorPalette colorPalette)
        {
            int count = 0;
            while (count < entries.Length)
            {
                int color = entries[count];
                // The weighting is the same as in Binarize, but the gray value is kept as it is
                // rather than being pushed to black or white.
                byte gray = (byte)(0.2126 * (color >> 16 & 0xFF) + 0.7152 * (color >> 8 & 0xFF) + 0.0722 * (color & 0xFF));
                entries[count] = (color & -16777216) | (gray << 16) | (gray << 8) | gray;
                count++;
            }
        }
    }

    private sealed partial class PaletteRemapper
    {
        internal void ApplyRemap(Rectangle rectangle, int[] pixels)
        {
            // This maps from the palette before the contrast change to the adjusted one. Both
            // callbacks map the same way.
            GifImage2.RemapToNearest(etid, etie, pixels);
        }

        internal void ApplyRemapFallback(Rectangle rectangle, int[] pixels)
        {
            GifImage2.RemapToNearest(etid, etie, pixels);
        }
    }
}
#pragma warning restore 1591
