/*
 * Holds a GIF image as an ordered list of blocks (frames, control blocks and extension blocks)
 * together with a logical screen descriptor and a global palette, and edits and writes that list.
 * The public constructor wraps one parentless frame. The private constructors adopt a parsed block
 * array, make this image the parent of each ExportImage block and read an XMP packet from matching
 * extension blocks. Most block edits go through AddBlockCore, InsertBlockAt and RemoveBlockCore,
 * which keep parent links in step, clear the cached Frames array and drop primaryFrame when that
 * frame is removed. Pixel and palette operations walk the GifFrame blocks under
 * SyncExclusiveOperation, paired with Wait/ReleaseSyncOperation, while ImageSurfaceProxy draws the
 * primary frame. SaveData writes the descriptor, the global palette, a refreshed XMP block, the
 * blocks in list order and an optional trailer byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Xmp;

/// <summary>
/// Represents GIF image data.
/// </summary>
internal sealed class GifImage : ImageBase2, IImageContainer, IImageContainer2, IImageData
{
    /// <summary>
    /// Blocks in stream order. SaveData writes them in exactly this order, and Frames is built from
    /// the ExportImage entries found in it.
    /// </summary>
    private readonly List<GifBlock> blocks;

    /// <summary>
    /// Holds the canvas size, background index, pixel aspect ratio, interlace flag and color depth.
    /// Many getters and setters here only forward to it, and UpdateDimensions rewrites its size.
    /// </summary>
    private GifDescriptor logicalScreenDescriptor;

    /// <summary>
    /// The frame whose surface ImageSurfaceProxy draws and whose transparency and DPI the owner
    /// members report. It becomes null when RemoveBlockCore removes it or when ClearAll runs.
    /// </summary>
    private GifFrame primaryFrame;

    /// <summary>
    /// When true, SaveData ends the stream with a single trailer byte after the last block.
    /// </summary>
    private bool isSequenceTrailerUsed;

    /// <summary>
    /// Lazily built array of frame blocks. Null means the next read of Frames must rebuild it from
    /// the block list.
    /// </summary>
    private ExportImage[] framesCache;

    /// <summary>
    /// Extension data supplied through SetExtension or the full Create overload. GetXmpSource
    /// returns it.
    /// </summary>
    private GifExtensionData extension;

    /// <summary>
    /// Initializes a new instance of the <see cref="GifImage" /> class.
    /// </summary>
    /// <param name="frame">The frame.</param>
    /// <param name="colorPalette">The color palette.</param>
    public GifImage(GifFrame frame, IColorPalette colorPalette) : this(frame, colorPalette, false, (byte)0, (byte)0, (byte)0, true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GifImage" /> class.
    /// </summary>
    /// <param name="frame">The frame.</param>
    public GifImage(GifFrame frame) : this(frame, (IColorPalette)null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GifImage" /> class.
    /// </summary>
    /// <param name="frame">The frame.</param>
    /// <param name="colorPalette">The color palette.</param>
    /// <param name="hasTransparency">if set to <c>true</c> [has transparency].</param>
    /// <param name="transparencyIndex">Index of the transparency.</param>
    /// <param name="background">The background.</param>
    /// <param name="aspectRatio">The aspect ratio.</param>
    /// <param name="isSequenceTrailerUsed">if set to <c>true</c> [is sequence trailer used].</param>
    public GifImage(GifFrame frame, IColorPalette colorPalette, bool hasTransparency, byte transparencyIndex, byte background, byte aspectRatio, bool isSequenceTrailerUsed)
    {
        blocks = new List<GifBlock>();
        // A frame that already has a parent belongs to another image and is rejected, because its
        // parent link is set to this image further down.
        if (frame == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933799784));
        }

        if (frame.GetParent() != null)
        {
            throw new ArgumentException(StringTable.GetString(-933798035), StringTable.GetString(-933798092));
        }

        // There are three palette cases. An explicit palette sizes the global color table from its
        // entry count. With no palette anywhere, a default palette becomes the global one. With
        // only the frame's own palette, no global table is sized (count 0, flag false), and the
        // frame keeps its local palette while the global palette is set to null.
        IColorPalette framePalette = frame.GetColorPalette();
        int num = 0;
        byte colorResolution;
        if (colorPalette != null)
        {
            num = colorPalette.EntriesCount;
            colorResolution = GifDescriptor.ComputeColorResolution(num, true, hasTransparency, transparencyIndex);
        }
        else if (framePalette == null)
        {
            framePalette = PaletteFactory.CreateDefault();
            int entriesCount = framePalette.EntriesCount;
            colorResolution = GifDescriptor.ComputeColorResolution(entriesCount, true, false, 0);
            num = entriesCount;
            colorPalette = framePalette;
        }
        else
        {
            colorResolution = GifDescriptor.ComputeColorResolution(0, false, false, 0);
        }

        // The canvas size comes from the frame, and is cast to ushort because the GIF logical
        // screen stores 16-bit dimensions.
        GifDescriptor descriptor = new GifDescriptor((ushort)frame.Width, (ushort)frame.Height, colorResolution, background, aspectRatio);
        // The table size derived from the color resolution must equal the palette's entry count.
        // When num is 0 (only the frame's own palette) the check is skipped.
        if (descriptor.GetGlobalColorTableSize() != num && num > 0)
        {
            throw new GifImageException(StringTable.GetString(-933983715));
        }

        logicalScreenDescriptor = descriptor;
        // The frame becomes the only block and the primary frame. Its parent is set right after it
        // joins the list, so the list and the link agree.
        blocks.Add(frame);
        frame.SetParent(this);
        primaryFrame = frame;
        this.isSequenceTrailerUsed = isSequenceTrailerUsed;
        SetColorPalette(colorPalette);
        // The data source is a proxy over this image's primaryFrame, so the drawn surface always
        // follows whichever frame is primary at call time.
        SetDataSource(new ImageSurfaceProxy(this));
    }

    private GifImage(GifDescriptor descriptor, GifBlock[] sourceBlocks, IColorPalette colorPalette, bool isSequenceTrailerUsed, GifFrame primaryFrame, int transparentColorIndex, GifExtensionData extension)
        : this(descriptor, sourceBlocks, colorPalette, isSequenceTrailerUsed, primaryFrame)
    {
        // The chained constructor has already filled the block list, so SetTransparentColorIndex
        // can find an existing transparency block or append a new one.
        SetTransparentColorIndex(transparentColorIndex);
        this.extension = extension;
    }

    private GifImage(GifDescriptor descriptor, GifBlock[] sourceBlocks, IColorPalette colorPalette, bool isSequenceTrailerUsed, GifFrame primaryFrame) : base(colorPalette)
    {
        // Adopts a parsed block array. Each ExportImage gets this image as its parent. An
        // extension block whose identifier and three-byte application code match the XMP marker
        // has its data parsed into xmpPacket.
        blocks = new List<GifBlock>();
        logicalScreenDescriptor = descriptor;
        for (int i = 0; i < sourceBlocks.Length; i++)
        {
            GifBlock block = sourceBlocks[i];
            ExportImage image = block as ExportImage;
            if (image != null)
            {
                image.SetParent(this);
            }

            GifExtensionBlock extensionBlock = block as GifExtensionBlock;
            if (extensionBlock != null)
            {
                // Any failure while reading or parsing the XMP data is swallowed, so xmpPacket
                // stays as it was and construction continues with the remaining blocks.
                try
                {
                    byte[] applicationCode = extensionBlock.GetApplicationCode();
                    byte[] xmpCode = Encoding.ASCII.GetBytes(StringTable.GetString(-933972993));
                    // The application code must be exactly three bytes long and equal, byte by
                    // byte, to the ASCII bytes of the marker string.
                    if (extensionBlock.GetIdentifier() == StringTable.GetString(-933973007) && applicationCode != null && applicationCode.Length == 3 && applicationCode[0] == xmpCode[0] && applicationCode[1] == xmpCode[1] && applicationCode[2] == xmpCode[2])
                    {
                        StreamTextReader reader = new StreamTextReader(Encoding.UTF8);
                        using (MemoryStream stream = new MemoryStream(extensionBlock.GetData()))
                        {
                            string xml = reader.ReadString(stream, extensionBlock.GetData().Length - 257);
                            XmpParser parser = new XmpParser(xml);
                            xmpPacket = parser.GetPacket();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // Blocks join the list after the loop, so every parent link is already set. The primary
        // frame is stored as given and is not checked against the block list.
        blocks.AddRange(sourceBlocks);
        this.isSequenceTrailerUsed = isSequenceTrailerUsed;
        this.primaryFrame = primaryFrame;
        SetDataSource(new ImageSurfaceProxy(this));
    }

    /// <summary>
    /// The entries array is passed by ref so an action may swap in a different array, as
    /// ReplaceWithGrayscale does. ProcessFramePalettes builds the new palette from whatever array
    /// the action leaves behind.
    /// </summary>
    private delegate void GifImageProcessingAction(ref int[] entries, IColorPalette palette);

    /// <summary>
    /// Gets the format.
    /// </summary>
    public override ImageFormat Format
    {
        get
        {
            ImageFormat result = ImageFormat.Gif;
            return result;
        }
    }

    /// <summary>
    /// Gets or sets the XMP packet.
    /// </summary>
    public override XmpPacketWrapper XmpPacket
    {
        get
        {
            XmpPacketWrapper result = xmpPacket;
            return result;
        }
        set
        {
            xmpPacket = value;
        }
    }

    public bool GetAddTrailer()
    {
        // SaveData reads this flag to decide whether the trailer byte is written.
        return isSequenceTrailerUsed;
    }

    public void SetAddTrailer(bool value)
    {
        isSequenceTrailerUsed = value;
    }

    public bool GetInterlaced()
    {
        // This is the descriptor's interlace flag. It differs from the Interlaced property, which
        // reads the primary frame instead.
        return logicalScreenDescriptor.GetInterlaced();
    }

    public void SetInterlaced(bool value)
    {
        logicalScreenDescriptor.SetInterlaced(value);
    }

    /// <summary>
    /// Gets the transparent color index.
    /// </summary>
    /// <returns>The transparent color index.</returns>
    public int GetTransparentColorIndex()
    {
        // GetBlockArray returns a copy, so the scan works on a snapshot. The first extension block
        // that carries transparency wins, and later ones are ignored.
        foreach (GifBlock block in GetBlockArray())
        {
            GifExtensionBlock extensionBlock = block as GifExtensionBlock;
            if (extensionBlock != null && GifExtensionBlock.HasTransparency(extensionBlock))
            {
                return extensionBlock.GetTransparentIndex();
            }
        }

        return GifExtensionBlock.NoTransparentIndex;
    }

    /// <summary>
    /// Sets the transparent color index.
    /// </summary>
    /// <param name="index">The transparent color index.</param>
    public void SetTransparentColorIndex(int index)
    {
        // This search finds the same first transparency block that GetTransparentColorIndex reads,
        // so get and set always act on one block.
        GifExtensionBlock transparencyBlock = null;
        foreach (GifBlock block in GetBlockArray())
        {
            GifExtensionBlock extensionBlock = block as GifExtensionBlock;
            if (extensionBlock != null && GifExtensionBlock.HasTransparency(extensionBlock))
            {
                transparencyBlock = extensionBlock;
                break;
            }
        }

        // Passing NoTransparentIndex removes that block. GetTransparentColorIndex then returns
        // NoTransparentIndex unless a later block also carries transparency.
        if (index == GifExtensionBlock.NoTransparentIndex && transparencyBlock != null)
        {
            RemoveBlockCore(transparencyBlock);
        }

        // A negative index raises GifImageException.
        if (index < 0)
        {
            throw new GifImageException(StringTable.GetString(-933798135));
        }

        // A non-negative index updates the found block in place. If there is none, a new extension
        // block with the default identifier and application code is appended at the end of the
        // block list.
        if (index >= 0 && index != GifExtensionBlock.NoTransparentIndex)
        {
            if (transparencyBlock == null)
            {
                GifExtensionBlock newBlock = new GifExtensionBlock();
                newBlock.SetIdentifier(GifExtensionBlock.DefaultIdentifier);
                newBlock.SetApplicationCode(Encoding.ASCII.GetBytes(GifExtensionBlock.DefaultApplicationCode));
                newBlock.SetTransparentIndex(index);
                AddBlockCore(newBlock);
            }
            else
            {
                transparencyBlock.SetTransparentIndex(index);
            }
        }
    }

    public byte GetColorDepth()
    {
        // Color depth lives on the logical screen descriptor and is not derived from the palette
        // here.
        return logicalScreenDescriptor.GetColorDepth();
    }

    public void SetColorDepth(byte value)
    {
        logicalScreenDescriptor.SetColorDepth(value);
    }

    /// <summary>
    /// Gets the frames count.
    /// </summary>
    public override int ChildCount
    {
        get
        {
            // This equals the number of ExportImage blocks, as collected by the Frames getter.
            int result = ((Frames != null) ? Frames.Length : 0);
            return result;
        }
    }

    /// <summary>
    /// Gets all GIF frames.
    /// </summary>
    public override ExportImage[] Frames
    {
        // The frame list is cached the first time it is read. Each change to the block list that
        // can add or remove a frame, Crop's frame removals among them, clears framesCache.
        get
        {
            ExportImage[] result;
            if (framesCache != null)
            {
                result = framesCache;
            }
            else
            {
                List<ExportImage> list = new List<ExportImage>();
                // GetBlocks returns a copy of the list, so the cached array does not track later
                // list changes. That is why every block edit must reset framesCache.
                foreach (GifBlock block in GetBlocks())
                {
                    if (block is ExportImage)
                    {
                        list.Add((ExportImage)block);
                    }
                }

                framesCache = list.ToArray();
                result = framesCache;
            }

            return result;
        }
    }

    /// <summary>
    /// Gets the primary frame.
    /// </summary>
    /// <returns>The GIF frame.</returns>
    public override ExportImage GetOwner()
    {
        // Returns primaryFrame, which is null after the primary frame has been removed or ClearAll
        // has run.
        return GetOwnerImage();
    }

    /// <summary>
    /// Gets the GIF blocks.
    /// </summary>
    public GifBlock[] GetBlocks()
    {
        return GetBlockArray();
    }

    public GifFrame GetOwnerImage()
    {
        return primaryFrame;
    }

    public void SetOwnerImage(GifFrame value)
    {
        // A non-null frame must already be a block of this image, meaning its parent is this
        // image. Null is accepted and clears the primary frame.
        if (value != null)
        {
            if (value.GetParent() == null || value.GetParent() != this)
            {
                throw new GifImageException(StringTable.GetString(-933797910));
            }
        }

        primaryFrame = value;
    }

    public override Color BackgroundColor()
    {
        // With no global palette, or with a background index at or past the palette size, the
        // fallback is Color.Empty's ARGB value. For example, index 20 with a 16-entry palette
        // gives that fallback.
        Color empty = Color.Empty;
        int argb = empty.ToArgb();
        if (GetColorPalette() != null && logicalScreenDescriptor.GetBackgroundIndex() < GetColorPalette().EntriesCount)
        {
            argb = GetColorPalette().GetColor(logicalScreenDescriptor.GetBackgroundIndex());
        }

        return Color.FromArgb(argb);
    }

    public override void SetBackgroundColor(Color color)
    {
        if (GetColorPalette() != null)
        {
            // The color is mapped to the nearest global palette entry and stored as a byte index.
            // Without a global palette the call leaves the descriptor unchanged.
            logicalScreenDescriptor.SetBackgroundIndex((byte)GetColorPalette().GetNearestColorIndex(color));
        }
    }

    public byte GetBackgroundIndex()
    {
        return logicalScreenDescriptor.GetBackgroundIndex();
    }

    public void SetBackgroundIndex(byte value)
    {
        logicalScreenDescriptor.SetBackgroundIndex(value);
    }

    public byte GetPixelAspectRatio()
    {
        return logicalScreenDescriptor.GetPixelAspectRatio();
    }

    public void SetPixelAspectRatio(byte value)
    {
        logicalScreenDescriptor.SetPixelAspectRatio(value);
    }

    public override bool GetOwnerFlag()
    {
        // Transparency state is read from and written to the primary frame, not to any GIF
        // extension block in the list.
        return primaryFrame.IsTransparent();
    }

    public override void SetOwnerFlag(bool value)
    {
        primaryFrame.SetTransparent(value);
    }

    public override Color GetOwnerColor()
    {
        return primaryFrame.TransparentColor;
    }

    public override bool HasColor
    {
        get
        {
            // True when BackgroundColor yields anything other than Color.Empty, so a background
            // index outside the palette counts as no color.
            return BackgroundColor() != Color.Empty;
        }
    }

    public override float GetDpi()
    {
        float result;
        // The primary frame's DPI is used when one is set. Otherwise the base class supplies the
        // value.
        if (primaryFrame != null)
        {
            result = primaryFrame.GetDpi();
        }
        else
        {
            result = base.GetDpi();
        }

        return result;
    }

    public override ImageThumbnail GetPalette()
    {
        // No thumbnail is kept for GIF. The getter returns null and the setter throws
        // NotSupportedException.
        return null;
    }

    public override void SetPalette(ImageThumbnail value)
    {
        throw new NotSupportedException(StringTable.GetString(-933797972));
    }

    internal GifExtensionData GetExtension()
    {
        return extension;
    }

    internal void SetExtension(GifExtensionData value)
    {
        extension = value;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is animated.
    /// </summary>
    internal override bool IsAnimated
    {
        get
        {
            // True as soon as any GifFrame block reports animation. Otherwise the base class
            // decides.
            int count = GetBlocks().Length;
            for (int i = 0; i < count; i++)
            {
                GifFrame frame = GetBlocks()[i] as GifFrame;
                if (frame != null && frame.IsAnimated)
                {
                    return true;
                }
            }

            return base.IsAnimated;
        }
    }

    internal GifBlock[] GetBlockArray()
    {
        // Returns a copy, so callers can enumerate the result while the underlying list is
        // changed.
        return blocks.ToArray();
    }

    public bool Interlaced
    {
        get
        {
            // Reads the primary frame's IImageData flag, not the descriptor's. It is false when no
            // primary frame is set.
            IImageData data = GetOwnerImage();
            if (data != null)
            {
                return data.Interlaced;
            }

            return false;
        }
    }

    public override ParentFrame GetXmpSource()
    {
        // The extension data set through SetExtension or the full Create overload serves as the
        // XMP source.
        ParentFrame result = GetExtension();
        return result;
    }

    /// <summary>
    /// Adds a new frame built from the specified raster image.
    /// </summary>
    /// <param name="image">The raster image.</param>
    public void AddPage(RasterImage image)
    {
        // Each page is appended as a GifTerminator followed by a frame built from the raster
        // image. GifTerminator is the block type FindGraphicControl returns for a frame. Both
        // appends go through AddBlock and its lock.
        if (image == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933797991));
        }

        AddBlock(new GifTerminator());
        AddBlock(new GifFrame(image));
    }

    /// <summary>
    /// Resizes the image to the specified width and height.
    /// </summary>
    /// <param name="newWidth">New width of the image.</param>
    /// <param name="newHeight">New height of the image.</param>
    /// <param name="mode">The interpolation mode.</param>
    public override void Resize(int newWidth, int newHeight, InterpolationMode2 mode)
    {
        lock (SyncExclusiveOperation)
        {
            VerifyNotDisposed();
            // The ratios are taken against the current canvas. Example: 200x100 resized to 100x100
            // gives 0.5 and 1.0, so a frame 60 wide at left 50 becomes 30 wide at left 25. The int
            // casts truncate, so a 61-pixel frame becomes 30.
            double widthRatio = (double)newWidth / (double)Width;
            double heightRatio = (double)newHeight / (double)Height;
            foreach (ExportImage image in Frames)
            {
                GifFrame frame = image as GifFrame;
                if (frame != null)
                {
                    frame.ResizeFrame((int)(frame.Width * widthRatio), (int)(frame.Height * heightRatio), mode);
                    frame.SetLeft((ushort)(frame.Left() * widthRatio));
                    frame.SetTop((ushort)(frame.Top() * heightRatio));
                }
            }

            // Only the descriptor's size is rewritten here, because every frame was already scaled
            // and moved above.
            UpdateDimensions(newWidth, newHeight);
        }
    }

    /// <summary>
    /// Rotates, flips, or rotates and flips the image.
    /// </summary>
    /// <param name="rotateFlipType">Type of the rotate flip.</param>
    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        lock (SyncExclusiveOperation)
        {
            // IsSupportedPixelOperation leaves RotateFlip to the base class. The same doLock value
            // is used for the wait and for the release in finally.
            bool doLock = IsSupportedPixelOperation(LayerInfo.RotateFlip);
            try
            {
                WaitSyncOperation(doLock);
                VerifyNotDisposed();
                // The canvas size is captured before any frame changes, so every frame is placed
                // against the same original size.
                Size size = Size;
                foreach (ExportImage image in Frames)
                {
                    GifFrame frame = image as GifFrame;
                    if (frame != null)
                    {
                        // ApplyRotateFlip receives the original canvas size and runs before the
                        // frame rotates its own pixels.
                        frame.ApplyRotateFlip(rotateFlipType, size);
                        frame.RotateFlip(rotateFlipType);
                    }
                }

                // The new canvas size is read from the primary frame after it has turned, so a
                // canvas larger than that frame shrinks to the frame's size.
                UpdateDimensions(GetOwner().Width, GetOwner().Height);
            }
            finally
            {
                ReleaseSyncOperation(doLock);
            }
        }
    }

    public override void Dither(ArgbPixelData method, int bitsCount, IColorPalette customPalette)
    {
        base.Dither(method, bitsCount, customPalette);
    }

    /// <summary>
    /// Crops the specified bounds.
    /// </summary>
    /// <param name="rectangle">The bounds.</param>
    public override void Crop(Rectangle rectangle)
    {
        lock (SyncExclusiveOperation)
        {
            bool doLock = IsSupportedPixelOperation(LayerInfo.Crop);
            try
            {
                try
                {
                    WaitSyncOperation(doLock);
                    VerifyNotDisposed();
                    // Rejects an empty rectangle and any negative origin or size. The next check
                    // then requires the rectangle to lie wholly inside Bounds.
                    if (rectangle.IsEmpty || rectangle.X < 0 || rectangle.Y < 0 || rectangle.Width < 0 || rectangle.Height < 0)
                    {
                        throw new ArgumentException(StringTable.GetString(-934061903), StringTable.GetString(-933797998));
                    }

                    if (!Bounds.Contains(rectangle))
                    {
                        throw new ArgumentException(StringTable.GetString(-934060177), StringTable.GetString(-933798297));
                    }

                    // Frames is read once into a local array. Removals below clear framesCache,
                    // but this array still indexes every original frame.
                    ExportImage[] frames = Frames;
                    if (frames.Length != 0)
                    {
                        ushort left = (ushort)rectangle.Left;
                        ushort top = (ushort)rectangle.Top;
                        // Frames are walked from last to first, so a removed frame's delay moves
                        // to the nearest earlier GifFrame, which is visited afterwards. Example:
                        // frames A, B, C with delays 10, 20, 30, where B and C lie outside the
                        // crop. C's 30 goes to B (50), then B's 50 goes to A, giving 60.
                        for (int num = frames.Length - 1; num >= 0; num--)
                        {
                            GifFrame frame = frames[num] as GifFrame;
                            if (frame == null)
                            {
                                continue;
                            }

                            try
                            {
                                // The frame's canvas rectangle is intersected with the crop, then
                                // offset into frame-local coordinates. Example: a 100x100 crop at
                                // (10,10) and a 40x40 frame at (30,5) intersect at (30,10,40,35),
                                // which becomes (0,5,40,35) inside the frame.
                                Rectangle intersection = Rectangle.Intersect(rectangle, new Rectangle(frame.Left(), frame.Top(), frame.Width, frame.Height));
                                if (!intersection.IsEmpty)
                                {
                                    intersection.Offset(-frame.Left(), -frame.Top());
                                    frame.Crop(intersection);
                                    // Positions are shifted by the crop origin and clamped at 0.
                                    // In the example above, left 30 becomes 20 and top 5 becomes
                                    // 0.
                                    if (frame.Left() > left)
                                    {
                                        frame.SetLeft((ushort)(frame.Left() - left));
                                    }
                                    else
                                    {
                                        frame.SetLeft(0);
                                    }

                                    if (frame.Top() > top)
                                    {
                                        frame.SetTop((ushort)(frame.Top() - top));
                                    }
                                    else
                                    {
                                        frame.SetTop(0);
                                    }
                                }
                                else
                                {
                                    // A frame wholly outside the crop is removed together with its
                                    // graphic control block. Its delay, 0 when it has no control
                                    // block, is carried to the earlier frame.
                                    GifTerminator control = frame.FindGraphicControl();
                                    ushort delay = ((control != null) ? control.GetDelay() : ((ushort)0));
                                    RemoveBlockCore(frame);
                                    if (control != null)
                                    {
                                        RemoveBlockCore(control);
                                    }

                                    GifFrame previousFrame = null;
                                    for (int previous = num - 1; previous >= 0; previous--)
                                    {
                                        previousFrame = frames[previous] as GifFrame;
                                        if (previousFrame != null)
                                        {
                                            break;
                                        }
                                    }

                                    // With no earlier GifFrame, or one without a control block,
                                    // the delay is dropped. The sum is cast to ushort, so totals
                                    // above 65535 wrap: 65000 + 1000 gives 464.
                                    if (previousFrame != null && previousFrame.FindGraphicControl() != null)
                                    {
                                        GifTerminator previousControl = previousFrame.FindGraphicControl();
                                        previousControl.SetDelay((ushort)(previousControl.GetDelay() + delay));
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // A failing frame is reported with its array index appended to the
                                // message, and the outer catch then wraps that exception once
                                // more.
                                throw new ImageException(string.Concat(StringTable.GetString(-933798280), num.ToString()), e);
                            }
                        }

                        // The canvas takes the crop size only when at least one frame existed.
                        // With no frames the descriptor keeps its size.
                        UpdateDimensions(rectangle.Width, rectangle.Height);
                    }
                }
                catch (Exception e2)
                {
                    throw new ImageException(StringTable.GetString(-933798314), e2);
                }
            }
            finally
            {
                ReleaseSyncOperation(doLock);
            }
        }
    }

    public override void AdjustGamma(float gamma)
    {
        base.AdjustGamma(gamma);
    }

    public override void Filter(Rectangle rectangle, FillStyle options)
    {
        base.Filter(rectangle, options);
    }

    public override void Resize(int newWidth, int newHeight, BrushStyle settings)
    {
        base.Resize(newWidth, newHeight, settings);
    }

    /// <summary>
    /// Sets the same delay to all frames.
    /// </summary>
    /// <param name="delay">The delay.</param>
    public void SetAllDelays(ushort delay)
    {
        foreach (GifFrame frame in Frames)
        {
            // Each entry of Frames is treated as a GifFrame and given the same delay through its
            // own SetFrameDelay.
            frame.SetFrameDelay(delay);
        }
    }

    public override void RotatePalette(int value)
    {
        lock (SyncExclusiveOperation)
        {
            // The base rotation runs before the sync wait. The global palette is then rotated by
            // value positions and replaced with a new ColorPalette. Frame-local palettes are not
            // touched here.
            base.RotatePalette(value);
            try
            {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                if (GetColorPalette() != null)
                {
                    int[] argb32Entries = GetColorPalette().Argb32Entries;
                    PaletteUtils.Rotate(argb32Entries, value);
                    SetColorPalette(new ColorPalette(argb32Entries));
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void AdjustContrast(float contrast)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                // num counts the GifFrames visited and is appended to the message when a frame
                // fails.
                int num = 0;
                bool imagePaletteChanged = false;
                foreach (GifBlock block in blocks)
                {
                    GifFrame frame = block as GifFrame;
                    if (frame == null)
                    {
                        continue;
                    }

                    try
                    {
                        using (PixelProcessor processor = new PixelProcessor(frame))
                        {
                            // A frame with its own palette gets that palette adjusted and its
                            // pixels remapped. Frames that use the global palette share one
                            // adjustment, made by the first such frame and tracked by
                            // imagePaletteChanged.
                            IColorPalette imagePalette = ((frame.GetColorPalette() != null) ? frame.GetColorPalette() : GetColorPalette());
                            int[] argb32Entries = imagePalette.Argb32Entries;
                            PaletteUtils.AdjustContrast(argb32Entries, contrast);
                            ColorPalette colorPalette = new ColorPalette(argb32Entries);
                            if (frame.GetColorPalette() != null)
                            {
                                frame.SetColorPalette(colorPalette);
                                // Pixels move from the old palette to the adjusted one by palette
                                // index, as described at RemapPixels.
                                processor.Process((area, pixels) => RemapPixels(imagePalette, colorPalette, pixels));
                            }
                            else if (!imagePaletteChanged)
                            {
                                SetColorPalette(colorPalette);
                                processor.Process((area, pixels) => RemapPixels(imagePalette, colorPalette, pixels));
                                imagePaletteChanged = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw new ImageException(string.Concat(StringTable.GetString(-933798338), num.ToString()), e);
                    }

                    num++;
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void AdjustGamma(float gammaRed, float gammaGreen, float gammaBlue)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                // num counts the GifFrames visited and is appended to the message when a frame
                // fails.
                int num = 0;
                bool imagePaletteChanged = false;
                foreach (GifBlock block in blocks)
                {
                    GifFrame frame = block as GifFrame;
                    if (frame == null)
                    {
                        continue;
                    }

                    try
                    {
                        using (PixelProcessor processor = new PixelProcessor(frame))
                        {
                            // Follows the same pattern as AdjustContrast, but applies a separate
                            // gamma per channel to the palette entries.
                            IColorPalette imagePalette = ((frame.GetColorPalette() != null) ? frame.GetColorPalette() : GetColorPalette());
                            int[] argb32Entries = imagePalette.Argb32Entries;
                            PaletteUtils.AdjustGamma(argb32Entries, gammaRed, gammaGreen, gammaBlue);
                            ColorPalette colorPalette = new ColorPalette(argb32Entries);
                            if (frame.GetColorPalette() != null)
                            {
                                frame.SetColorPalette(colorPalette);
                                processor.Process((area, pixels) => RemapPixels(imagePalette, colorPalette, pixels));
                            }
                            else if (!imagePaletteChanged)
                            {
                                SetColorPalette(colorPalette);
                                processor.Process((area, pixels) => RemapPixels(imagePalette, colorPalette, pixels));
                                imagePaletteChanged = true;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        throw new ImageException(string.Concat(StringTable.GetString(-933798381), num.ToString()), e);
                    }

                    num++;
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    /// <summary>
    /// Converts the image to gray-scale.
    /// </summary>
    public override void Grayscale()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                // Grayscale works on palette entries, not pixels. Each entry gets luma = 0.2126 R
                // + 0.7152 G + 0.0722 B in all three channels, and the mask -16777216 (0xFF000000)
                // keeps alpha. Example: 0xFFFF0000 gives 54 (0.2126 * 255 = 54.2, truncated), so
                // the entry becomes 0xFF363636.
                ProcessFramePalettes((ref int[] a, IColorPalette palette) =>
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        int num = a[i];
                        byte gray = (byte)(0.2126 * ((num >> 16) & 255) + 0.7152 * ((num >> 8) & 255) + 0.0722 * (num & 255));
                        a[i] = (num & -16777216) | (gray << 16) | (gray << 8) | gray;
                    }
                }, StringTable.GetString(-934060049));
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Binarizes image using middle threshold value.
    /// </summary>
    /// <param name="middleThreshold">The middle threshold.</param>
    public override void BinarizeFixed(byte middleThreshold)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                // Thresholding also rewrites palette entries frame by frame, through
                // ApplyThreshold with the fixed middle value.
                ProcessFramePalettes((ref int[] a, IColorPalette palette) => ApplyThreshold(a, middleThreshold), StringTable.GetString(-933798197));
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Converts the image to a binary image using Otsu algorithm to determine binarization thresholds.
    /// </summary>
    public override void BinarizeOtsu()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                // An Otsu threshold is computed separately for each palette processed, from that
                // palette's own entries.
                ProcessFramePalettes(ApplyOtsuThreshold, StringTable.GetString(-933798264));
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    public override void BinarizeBradley(double brightnessDifference)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                // The Bradley processor runs over the whole Bounds through the shared scheduler.
                // Its completion action then rewrites the palettes through ReplaceWithGrayscale.
                using (BradleyThresholdProcessor processor = new BradleyThresholdProcessor(this, Bounds, brightnessDifference))
                {
                    processor.SetCompletionAction(new DeferredAction(() =>
                    {
                        ProcessFramePalettes(ReplaceWithGrayscale, StringTable.GetString(-933798783));
                    }));
                    ProcessingScheduler scheduler = ProcessingScheduler.GetInstance();
                    // The registration key combines the scheduler's hash code and this image's
                    // hash code with XOR.
                    scheduler.Register(this, scheduler.GetHashCode() ^ GetHashCode());
                    scheduler.Run(this, Bounds, processor);
                }
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    public void ClearBlocks()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                // Under the lock, drops surplus terminator blocks using the rule described at
                // RemoveOrphanTerminators.
                WaitSyncOperation();
                RemoveOrphanTerminators();
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    public void RemoveAll()
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                // Under the lock, empties the block list and clears the primary frame, as
                // described at ClearAll.
                ClearAll();
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Inserts GIF block into the inner collection at specified position.
    /// </summary>
    /// <param name="index">The zero-based index at which the block should be inserted.</param>
    /// <param name="block">The block.</param>
    public void InsertBlock(int index, GifBlock block)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                // The index follows List.Insert: 0 through the current block count. Anything
                // outside that range throws ArgumentOutOfRangeException.
                InsertBlockAt(index, block);
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    /// <summary>
    /// Adds block to the blocks collection.
    /// </summary>
    /// <param name="block">The GIF block.</param>
    public void AddBlock(GifBlock block)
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
    /// Removes a specific block from the GIF image.
    /// </summary>
    /// <param name="block">The block to remove.</param>
    public void RemoveBlock(GifBlock block)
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

    public void ScaleBlocks(int newWidth, int newHeight, InterpolationMode2 mode)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation();
                VerifyNotDisposed();
                // Like Resize, but rounds to nearest: a ratio of 0.5 on a 61-pixel frame gives
                // (int)(30.5 + 0.5) = 31, where Resize gives 30. Frame positions are not moved
                // here.
                double widthRatio = (double)newWidth / (double)Width;
                double heightRatio = (double)newHeight / (double)Height;
                foreach (GifBlock block in blocks)
                {
                    GifFrame frame = block as GifFrame;
                    if (frame != null)
                    {
                        int frameWidth = (int)(widthRatio * frame.Width + 0.5);
                        int frameHeight = (int)(heightRatio * frame.Height + 0.5);
                        frame.ResizeFrame(frameWidth, frameHeight, mode);
                    }
                }

                // The descriptor size is written directly, which has the same effect as
                // UpdateDimensions in this class.
                logicalScreenDescriptor.SetWidth((ushort)newWidth);
                logicalScreenDescriptor.SetHeight((ushort)newHeight);
            }
            finally
            {
                ReleaseSyncOperation();
            }
        }
    }

    internal void RemoveOrphanTerminators()
    {
        VerifyNotDisposed();
        // In each run of terminator blocks that ends at a frame or plain text block, every
        // terminator except the last is marked. Example: T0, T1, X, T3, F4, where X is another
        // block type. This gives pending 0, 1, 3; 3 is dropped, and 0 and 1 are removed, leaving
        // X, T3, F4.
        List<int> indicesToRemove = new List<int>();
        for (int index = 0; index < blocks.Count; index++)
        {
            if (blocks[index] is GifTerminator)
            {
                List<int> pending = new List<int> { index };
                int next;
                for (next = index + 1; next < blocks.Count; next++)
                {
                    GifBlock nextBlock = blocks[next];
                    if (nextBlock is GifTerminator)
                    {
                        pending.Add(next);
                    }
                    else if (nextBlock is GifFrame || nextBlock is GifPlainTextBlock)
                    {
                        pending.RemoveAt(pending.Count - 1);
                        indicesToRemove.AddRange(pending);
                        // index jumps to the frame, so the outer loop resumes just past it.
                        index = next;
                        break;
                    }
                }

                // A run with no frame or plain text block after it ends the scan, and its
                // terminators stay in place.
                if (next == blocks.Count)
                {
                    break;
                }
            }
        }

        // Indices were gathered in ascending order, so removing from the end keeps the remaining
        // indices valid.
        for (int i = indicesToRemove.Count - 1; i >= 0; i--)
        {
            int blockIndex = indicesToRemove[i];
            ExportImage image = blocks[blockIndex] as ExportImage;
            if (image != null)
            {
                image.SetParent(null);
            }

            blocks.RemoveAt(blockIndex);
        }
    }

    /// <summary>
    /// Blocks are dropped and frames lose their parent link, and the primary frame is cleared.
    /// Members that use primaryFrame need a new primary frame after this.
    /// </summary>
    internal void ClearAll()
    {
        VerifyNotDisposed();
        // Parent links are cut before clearing, so the released frames pass AddBlockCore's
        // ownership check when added to another image.
        foreach (GifBlock block in blocks)
        {
            ExportImage image = block as ExportImage;
            if (image != null)
            {
                image.SetParent(null);
            }
        }

        blocks.Clear();
        framesCache = null;
        primaryFrame = null;
    }

    internal void InsertBlockAt(int index, GifBlock block)
    {
        // Null throws. An ExportImage owned by another image throws. One already owned by this
        // image is accepted, so the same frame can be listed twice.
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933798541));
        }

        ExportImage image = block as ExportImage;
        if (image != null && image.GetParent() != null && image.GetParent() != this)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933798588), StringTable.GetString(-933798567));
        }

        blocks.Insert(index, block);
        framesCache = null;
        if (image != null)
        {
            // The parent is set only after Insert succeeds, so a bad index leaves the frame's
            // parent unchanged.
            image.SetParent(this);
        }
    }

    private void AddBlockCore(GifBlock block)
    {
        // Follows the same null and ownership rules as InsertBlockAt, but appends at the end of
        // the list.
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933798422));
        }

        ExportImage image = block as ExportImage;
        if (image != null && image.GetParent() != null && image.GetParent() != this)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933798401), StringTable.GetString(-933798416));
        }

        blocks.Add(block);
        framesCache = null;
        if (image != null)
        {
            image.SetParent(this);
        }
    }

    private void RemoveBlockCore(GifBlock block)
    {
        // An ExportImage must be owned by this image or removal throws. Other blocks are removed
        // without checks. A block not in the list leaves the list unchanged, though the cache is
        // still reset.
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException(StringTable.GetString(-933798522));
        }

        ExportImage image = block as ExportImage;
        if (image != null && image.GetParent() != this)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(-933798501), StringTable.GetString(-933798804));
        }

        blocks.Remove(block);
        framesCache = null;
        if (image != null)
        {
            image.SetParent(null);
        }

        // Removing the primary frame leaves the image without one until SetOwnerImage assigns
        // another.
        if (primaryFrame == block)
        {
            primaryFrame = null;
        }
    }

    private void UpdateXmpBlocks()
    {
        // Matching XMP blocks are collected first and removed afterwards, because RemoveBlockCore
        // changes the list that is being enumerated. When xmpPacket is set, a new block holding
        // its UTF-8 XML is then appended at the end.
        List<GifBlock> list = new List<GifBlock>();
        byte[] xmpCode = Encoding.ASCII.GetBytes(StringTable.GetString(-933972993));
        foreach (GifBlock block in blocks)
        {
            GifExtensionBlock extensionBlock = block as GifExtensionBlock;
            // Uses the same identifier and three-byte application code test as the adopting
            // constructor.
            if (extensionBlock != null && extensionBlock.GetIdentifier() == StringTable.GetString(-933973007) && extensionBlock.GetApplicationCode().Length == 3 && extensionBlock.GetApplicationCode()[0] == xmpCode[0] && extensionBlock.GetApplicationCode()[1] == xmpCode[1] && extensionBlock.GetApplicationCode()[2] == xmpCode[2])
            {
                list.Add(extensionBlock);
            }
        }

        foreach (GifBlock block2 in list)
        {
            RemoveBlockCore(block2);
        }

        if (xmpPacket != null)
        {
            string xmlValue = xmpPacket.GetXmlValue();
            byte[] bytes = Encoding.UTF8.GetBytes(xmlValue);
            GifExtensionBlock xmpBlock = new GifExtensionBlock();
            xmpBlock.SetIdentifier(StringTable.GetString(-933973007));
            xmpBlock.SetApplicationCode(xmpCode);
            xmpBlock.SetData(bytes);
            AddBlockCore(xmpBlock);
        }
    }

    private void ApplyThreshold(int[] pixelData, byte middleThreshold)
    {
        // Each entry becomes black or white by luma, with alpha kept. Example: (200, 200, 200)
        // with threshold 128 gives 255, so white. A luma equal to the threshold gives 0.
        for (int i = 0; i < pixelData.Length; i++)
        {
            int num = pixelData[i];
            byte b = (byte)(0.2126 * ((num >> 16) & 255) + 0.7152 * ((num >> 8) & 255) + 0.0722 * (num & 255));
            if (b > middleThreshold)
            {
                b = 255;
            }
            else
            {
                b = 0;
            }

            pixelData[i] = (num & -16777216) | (b << 16) | (b << 8) | b;
        }
    }

    /// <summary>
    /// Processes the palette of each frame and resets the affected palettes.
    /// </summary>
    /// <param name="processorAction">The processor action.</param>
    /// <param name="errorMessage">The error message.</param>
    private void ProcessFramePalettes(GifImageProcessingAction processorAction, string errorMessage)
    {
        // A null action means no palette is touched.
        if (processorAction == null)
        {
            return;
        }

        VerifyNotDisposed();
        int num = 0;
        bool imagePaletteChanged = false;
        foreach (GifBlock block in blocks)
        {
            GifFrame frame = block as GifFrame;
            if (frame == null)
            {
                continue;
            }

            // Frames without their own palette are skipped once the global palette has been
            // replaced, so the global palette is processed only once.
            if (frame.GetColorPalette() == null & imagePaletteChanged)
            {
                continue;
            }

            try
            {
                int[] argb32Entries;
                IColorPalette imagePalette;
                if (frame.GetColorPalette() != null)
                {
                    argb32Entries = frame.GetColorPalette().Argb32Entries;
                    imagePalette = frame.GetColorPalette();
                }
                else
                {
                    argb32Entries = GetColorPalette().Argb32Entries;
                    imagePalette = GetColorPalette();
                }

                // The action gets the entries and the palette they came from. Its result replaces
                // either the frame's palette or the global one.
                processorAction(ref argb32Entries, imagePalette);
                if (frame.GetColorPalette() != null)
                {
                    frame.SetColorPalette(new ColorPalette(argb32Entries));
                }
                else
                {
                    SetColorPalette(new ColorPalette(argb32Entries));
                    imagePaletteChanged = true;
                }
            }
            catch (Exception e)
            {
                // The message is errorMessage, a fixed separator and the counter of frames
                // processed so far.
                throw new ImageException(string.Concat(errorMessage, StringTable.GetString(-933798826), num.ToString()), e);
            }

            num++;
        }
    }

    protected override bool IsSupportedPixelOperation(LayerInfo operation)
    {
        // These three operations count as supported here whatever the base class answers. Any
        // other operation is left to the base.
        if (operation == LayerInfo.TransformationOfOrigin || operation == LayerInfo.Frame || operation == LayerInfo.Document)
        {
            return true;
        }

        return base.IsSupportedPixelOperation(operation);
    }

    protected override void SaveData(Stream stream)
    {
        // Writes the GIF layout in order: logical screen descriptor, the global palette if set,
        // every block, then the optional trailer byte.
        VerifyNotDisposed();
        VerifyCanSave();
        using (StreamContainer streamContainer = new StreamContainer(stream))
        {
            try
            {
                logicalScreenDescriptor.Write(streamContainer);
                if (GetColorPalette() != null)
                {
                    PaletteWriter.Write(streamContainer, GetColorPalette());
                }

                // UpdateXmpBlocks changes the block list, so a save also moves the XMP block to
                // the end of the list held in memory.
                UpdateXmpBlocks();
                foreach (GifBlock block in blocks)
                {
                    block.StoreDataToStream(streamContainer.Stream);
                }

                if (isSequenceTrailerUsed)
                {
                    streamContainer.WriteByte(0x3B);
                }

                // Setting Length to Position trims any old bytes beyond what this save wrote.
                streamContainer.Length = streamContainer.Position;
            }
            finally
            {
                // The container is handed back to the shared pool in finally, even when writing
                // fails.
                StreamPool pool = StreamPool.GetInstance();
                pool.Release(streamContainer);
            }
        }
    }

    public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        base.Rotate(angle, resizeProportionally, backgroundColor);
        // After the base rotation, the canvas size follows the primary frame's new size.
        UpdateDimensions(primaryFrame.Width, primaryFrame.Height);
    }

    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
        // Only the descriptor's size changes. Frames are neither moved nor scaled here.
        logicalScreenDescriptor.SetWidth((ushort)newWidth);
        logicalScreenDescriptor.SetHeight((ushort)newHeight);
    }

    protected override void ValidatePalette(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // A global palette must have a power of two from 2 to 256 entries. A null palette passes.
        if (newPalette != null && newPalette.EntriesCount != 2 && newPalette.EntriesCount != 4 && newPalette.EntriesCount != 8 && newPalette.EntriesCount != 16 && newPalette.EntriesCount != 32 && newPalette.EntriesCount != 64 && newPalette.EntriesCount != 128 && newPalette.EntriesCount != 256)
        {
            throw new GifImageException(StringTable.GetString(-933798851));
        }

        base.ValidatePalette(oldPalette, newPalette);
    }

    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // The descriptor takes the new palette before the base class's change handling runs.
        logicalScreenDescriptor.ApplyPalette(newPalette);
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    /// <summary>
    /// Creates a <see cref="GifImage" /> from the logical screen descriptor and blocks.
    /// </summary>
    /// <param name="descriptor">The logical screen descriptor.</param>
    /// <param name="blocks">The blocks.</param>
    /// <param name="colorPalette">The color palette.</param>
    /// <param name="isSequenceTrailerUsed">if set to <c>true</c> [is sequence trailer used].</param>
    /// <param name="primaryFrame">The primary frame.</param>
    /// <returns>The GIF image.</returns>
    internal static GifImage Create(GifDescriptor descriptor, GifBlock[] blocks, IColorPalette colorPalette, bool isSequenceTrailerUsed, GifFrame primaryFrame)
    {
        // Wraps the adopting constructor. The primary frame is stored as given.
        GifImage result = new GifImage(descriptor, blocks, colorPalette, isSequenceTrailerUsed, primaryFrame);
        return result;
    }

    /// <summary>
    /// Creates a <see cref="GifImage" /> from the logical screen descriptor and blocks.
    /// </summary>
    /// <param name="descriptor">The logical screen descriptor.</param>
    /// <param name="blocks">The blocks.</param>
    /// <param name="colorPalette">The color palette.</param>
    /// <param name="isSequenceTrailerUsed">if set to <c>true</c> [is sequence trailer used].</param>
    /// <param name="primaryFrame">The primary frame.</param>
    /// <param name="transparentColorIndex">The transparent color index.</param>
    /// <param name="extension">The extension data.</param>
    /// <returns>The GIF image.</returns>
    internal static GifImage Create(GifDescriptor descriptor, GifBlock[] blocks, IColorPalette colorPalette, bool isSequenceTrailerUsed, GifFrame primaryFrame, int transparentColorIndex, GifExtensionData extension)
    {
        // Also applies the transparent index and stores the extension data after the blocks are
        // adopted.
        GifImage result = new GifImage(descriptor, blocks, colorPalette, isSequenceTrailerUsed, primaryFrame, transparentColorIndex, extension);
        return result;
    }

    private static void RemapPixels(IColorPalette source, IColorPalette palette, int[] pixels)
    {
        // Each pixel takes the index of its nearest entry in the source palette, then the entry at
        // that index in the new palette. Example: a pixel equal to source entry 5 becomes new
        // entry 5.
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = palette.Argb32Entries[source.GetNearestColorIndex(pixels[i])];
        }
    }

    private void ApplyOtsuThreshold(ref int[] srcArgb32PixelsData, IColorPalette colorPalette)
    {
        // The palette entries are wrapped as a one-row jagged array for GetOtsuThreshold, and the
        // resulting threshold is applied with ApplyThreshold.
        int[][] argb32PixelsData = new int[1][];
        argb32PixelsData[0] = srcArgb32PixelsData;
        byte middleThreshold = PaletteUtils.GetOtsuThreshold(argb32PixelsData);
        ApplyThreshold(srcArgb32PixelsData, middleThreshold);
    }

    private void ReplaceWithGrayscale(ref int[] srcArgb32PixelsData, IColorPalette colorPalette)
    {
        // With a palette, the image is dithered to a new grayscale palette at the current
        // BitsPerPixel, and that palette's entries replace the processed ones. With null, the
        // entries are left unchanged.
        if (colorPalette != null)
        {
            colorPalette = PaletteFactory.CreateGrayscale();
            DitherCore(default(ArgbPixelData), BitsPerPixel, colorPalette);
            srcArgb32PixelsData = colorPalette.Argb32Entries;
        }
    }

    /// <summary>
    /// Gives access to the surface of the primary frame.
    /// </summary>
    private sealed class ImageSurfaceProxy : IBitmapSource, ICacheable
    {
        /// <summary>
        /// Holds the image through OwnerReference. Every member reads primaryFrame at call time, so
        /// changing the primary frame changes what is drawn.
        /// </summary>
        private readonly OwnerReference<GifImage> owner;

        public ImageSurfaceProxy(GifImage image)
        {
            owner = new OwnerReference<GifImage>(image);
        }

        public bool IsEmpty
        {
            get
            {
                return owner.GetTarget().primaryFrame.IsEmpty;
            }
        }

        public ColorSpaceInfo GetSurfaceType()
        {
            return owner.GetTarget().primaryFrame.GetSurfaceType();
        }

        public void DrawSurface(Rectangle rectangle, IPixelSink sink)
        {
            GifImage image = owner.GetTarget();
            // Raises GifImageException when the image or its primary frame is gone, before
            // forwarding the draw to the frame.
            if (image == null || image.primaryFrame == null)
            {
                throw new GifImageException(StringTable.GetString(-933799694));
            }

            image.primaryFrame.DrawSurface(rectangle, sink);
        }

        public void DrawSurfaceWithPalette(Rectangle rectangle, ColorSpaceInfo colorSpace, ClipRegion2 clip)
        {
            owner.GetTarget().primaryFrame.DrawSurfaceWithPalette(rectangle, colorSpace, clip);
        }
    }
}
