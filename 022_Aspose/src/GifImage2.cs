/*
 * Represents a GIF file as a logical screen header plus an ordered list of blocks: frames, graphic
 * control extensions and application extensions. One frame is marked active, and pixel loading,
 * transparency and opacity are passed on to it. Public block edits take SyncRoot and a write lock,
 * then call internal methods that keep each image block's Container pointing here and reset the
 * cached page array. Palette operations (grayscale, binarize, contrast, gamma) visit the frames
 * and rewrite each local palette, or the global palette once. Saving writes the header, the global
 * palette, a rebuilt XMP block, every block in list order, and an optional trailer byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.ImageFilters.FilterOptions;
using Aspose.PSD.Xmp;

internal sealed partial class GifImage2 : CachedRasterImage2, IReadinessCheck
{
    /// <summary>
    /// Logical screen descriptor holding width, height, packed flags, background index and aspect
    /// ratio. The accessor methods below read and write it directly, and SaveData writes it first.
    /// </summary>
    private readonly GifHeader innerBlock;
    /// <summary>
    /// Active frame. It supplies pixel data, transparency, opacity and the post-rotate size. It
    /// becomes null after ClearPageBlocks, or after RemovePageBlock removes this frame.
    /// </summary>
    private GifImage ownerFrame;
    /// <summary>
    /// When true, SaveData appends the 0x3B trailer byte after the last block.
    /// </summary>
    private bool isGifTerminated;
    /// <summary>
    /// Lazily built by Pages. AddPageBlock, InsertPageBlock, RemovePageBlock and ClearPageBlocks
    /// set it back to null so the next read rebuilds it.
    /// </summary>
    private Image[] cachedPages;
    /// <summary>
    /// Shared by all instances. Grayscale creates it on first use and reuses it afterwards.
    /// </summary>
    private static PaletteAdjuster grayscaleAdjuster;

    /// <summary>
    /// The entries array is passed by ref so an adjuster may edit it in place or swap in a new
    /// array. ApplyToPalettes builds the new palette from whatever array comes back.
    /// </summary>
    internal delegate void PaletteAdjuster(ref int[] dataWithoutPaddingBytes, IColorPalette palette);

    /// <summary>
    /// Uses defaults: unsorted table, zero colour resolution, background index and aspect ratio,
    /// and a trailer written on save.
    /// </summary>
    public GifImage2(GifImage ownerFrame, IColorPalette palette) :
        this(ownerFrame, palette, false, 0, 0, 0, true)
    {
    }

    /// <summary>
    /// With no global table given, the main constructor either keeps the frame's local palette or
    /// creates an 8-bit global one.
    /// </summary>
    public GifImage2(GifImage ownerFrame) :
        this(ownerFrame, null)
    {
    }

    /// <summary>
    /// Block order is file order. SaveData writes the blocks exactly in this sequence.
    /// </summary>
    private readonly List<IStreamSaver> blocks = new List<IStreamSaver>();
    /// <summary>
    /// Picks the header's packed fields from one of three cases. A given global table uses its
    /// entry count with the table flag set. If no table is given and the frame has no palette, an
    /// 8-bit palette is created and becomes global. Otherwise the frame's own palette is kept and
    /// the header says there is no global table.
    /// </summary>
    public GifImage2(GifImage ownerFrame, IColorPalette globalColorTable, bool isPaletteSorted, byte colorResolution, byte backgroundColorIndex, byte pixelAspectRatio, bool gifTerminated)
    {
        if (ownerFrame == null) throw new ArgumentNullException("ownerFrame");
        // The frame must be free, because SetContainer below claims it for this object.
        if (ownerFrame.Container != null)
        {
            throw new ArgumentException("GIF frame must not be linked to the another GIF image object.", "ownerFrame");
        }

        IColorPalette presentPalette = ownerFrame.Palette;
        int dataBitsPerPixel = 0;
        byte packedFields;
        if (globalColorTable != null)
        {
            // Holds the entry count, not a bit depth. It is compared with GetColorTableSize below.
            dataBitsPerPixel = globalColorTable.EntriesCount;
            packedFields = GifHeader.BuildPackedFields(dataBitsPerPixel, true, isPaletteSorted, colorResolution);
        }
        else if (presentPalette == null)
        {
            presentPalette = ColorPaletteHelper.Create8Bit();
            int size = presentPalette.EntriesCount;
            packedFields = GifHeader.BuildPackedFields(size, true, false, 0);
            dataBitsPerPixel = size;
            globalColorTable = presentPalette;
        }
        else
        {
            // dataBitsPerPixel stays 0 here, so the table size check after the header is skipped.
            packedFields = GifHeader.BuildPackedFields(0, false, false, 0);
        }

        GifHeader block = new GifHeader((ushort)ownerFrame.Width, (UInt16)ownerFrame.Height, packedFields, backgroundColorIndex, pixelAspectRatio);
        // Fails when the size the header reports back differs from the requested entry count. A
        // count of 0 means there is no global table and skips the check.
        if (block.GetColorTableSize() != dataBitsPerPixel && dataBitsPerPixel > 0)
        {
            throw new GifImageException("Size of the specified color table does not match the image");
        }

        innerBlock = block;
        // The frame becomes the first and only block, and its container link points back here.
        blocks.Add(ownerFrame);
        ownerFrame.SetContainer(this);
        this.ownerFrame = ownerFrame;
        isGifTerminated = gifTerminated;
        Palette = globalColorTable;

        // Pixel and raw-data loads for this image are forwarded to whichever frame is active when
        // the load happens.
        DataLoader = new PixelDataLoader(this);
    }

    /// <summary>
    /// Load path: the blocks have already been parsed. Each image block is linked to this object,
    /// and a matching XMP application extension is read into xmpData.
    /// </summary>
    private GifImage2(GifHeader block, IStreamSaver[] frameBlocks, IColorPalette palette, bool isGifTerminated, GifImage ownerFrame)
        : base(palette)
    {
        this.innerBlock = block;

        for (int i = 0; i < frameBlocks.Length; i++)
        {
            IStreamSaver frameBlock = frameBlocks[i];
            Image image = frameBlock as Image;
            if (image != null)
            {
                image.SetContainer(this);
            }

            ApplicationExtensionBlock gifCommentBlock = frameBlock as ApplicationExtensionBlock;
            if (gifCommentBlock != null)
            {
                // Any failure while parsing the XMP block is swallowed, so xmpData stays unset and
                // loading goes on.
                try
                {
                    byte[] appId = gifCommentBlock.GetAuthCode();
                    byte[] permanentAppId = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109630292));
                    // A block counts as XMP only when its application id matches and its auth code
                    // is exactly three bytes, each equal to the expected ASCII bytes.
                    if (gifCommentBlock.GetAppId() == StringTable.DecodeString(2109630274)
                        && appId != null && appId.Length == 3
                        && appId[0] == permanentAppId[0] && appId[1] == permanentAppId[1] && appId[2] == permanentAppId[2])
                    {
                        BinaryStreamHelper helper = new BinaryStreamHelper(Encoding.UTF8);
                        using (var reader = new MemoryStream(gifCommentBlock.GetDataBlocks()))
                        {
                            // The last 257 data bytes are left out of the packet text. For
                            // example, 1257 data bytes give a 1000-byte UTF-8 string.
                            string xmpRaw = helper.ReadString(reader, gifCommentBlock.GetDataBlocks().Length - 257);
                            XmpPacketReader header = new XmpPacketReader(xmpRaw);
                            this.xmpData = header.GetPacket();
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        // Every block is kept, including the XMP extension. ModifyXmpBlock replaces that extension
        // when the image is saved.
        this.blocks.AddRange(frameBlocks);
        this.isGifTerminated = isGifTerminated;
        // The active frame comes from the caller and is not chosen from the blocks.
        this.ownerFrame = ownerFrame;
        DataLoader = new PixelDataLoader(this);
    }

    public override FileFormat FileFormat
    {
        get { return FileFormat.Gif; }
    }

    public override XmpPacketWrapper XmpData
    {
        get { return this.xmpData; }
        set { this.xmpData = value; }
    }

    public bool IsGifTerminated()
    {
        return this.isGifTerminated;
    }

    public void SetGifTerminated(bool isGifTerminated)
    {
        this.isGifTerminated = isGifTerminated;
    }

    public bool IsPaletteSorted()
    {
        // Reads the sort flag from the header's packed fields.
        return this.innerBlock.GetHasSortedTable();
    }

    public void SetPaletteSorted(bool isPaletteSorted)
    {
        this.innerBlock.SetHasSortedTable(isPaletteSorted);
    }

    public byte GetColorResolution()
    {
        return this.innerBlock.GetColorResolution();
    }

    public void SetColorResolution(byte colorResolution)
    {
        this.innerBlock.SetColorResolution(colorResolution);
    }

    public override int PageCount
    {
        // Goes through Pages, so the first call builds the cached page array.
        get { return this.Pages == null ? 0 : this.Pages.Length;}
    }

    public override Image[] Pages
    {
        get
        {
            // The array is reused until a block-list change sets the cache back to null.
            if (cachedPages != null)
                return cachedPages;

            var list = new List<Image>();
            // GetBlocks returns a copy, so the loop works on a snapshot of the list.
            foreach (IStreamSaver block in GetBlocks())
            {
                if (block is Image)
                    list.Add((Image)block);
            }

            // Pages follow block order. Control and extension blocks are skipped.
            cachedPages = list.ToArray();
            return cachedPages;
        }
    }

    public override Image ActiveFrame
    {
        get { return this.GetActiveFrame(); }
    }

    public IStreamSaver[] GetBlocks()
    {
        return this.GetPageBlocks();
    }

    public GifImage GetActiveFrame()
    {
        // May be null when no frame is active.
        return this.ownerFrame;
    }

    public void SetActiveFrame(GifImage ownerFrame)
    {
        // Null is accepted and clears the active frame. A non-null frame must already be contained
        // by this image.
        if (ownerFrame != null)
        {
            if (ownerFrame.Container == null || ownerFrame.Container != this)
                throw new GifImageException("Image frame is not added to pages in the current image");
        }

        this.ownerFrame = ownerFrame;
    }

    public override Color BackgroundColor
    {
        get
        {
            Color color = Color.Empty;
            // Returns Empty when there is no global palette or the index is past its end. For
            // example, index 10 with a 4-entry palette gives Empty, which makes HasBackgroundColor
            // false.
            if (Palette != null && innerBlock.GetBackgroundIndex() < Palette.EntriesCount)
            {
                color = Palette.GetColor(innerBlock.GetBackgroundIndex());
            }
            return color;
        }
        set
        {
            // Stores the nearest palette index, cast to byte. With no global palette the
            // assignment is ignored.
            if (Palette != null)
            {
                innerBlock.SetBackgroundIndex((byte) Palette.GetNearestColorIndex(value));
            }
        }
    }

    public byte GetBackgroundColorIndex()
    {
        return this.innerBlock.GetBackgroundIndex();
    }

    public void SetBackgroundColorIndex(byte backgroundColorIndex)
    {
        this.innerBlock.SetBackgroundIndex(backgroundColorIndex);
    }

    public byte GetPixelAspectRatio()
    {
        return this.innerBlock.GetAspectRatio();
    }

    public void SetPixelAspectRatio(byte pixelAspectRatio)
    {
        this.innerBlock.SetAspectRatio(pixelAspectRatio);
    }

    public override bool HasTransparentColor
    {
        // Transparency belongs to the active frame, not the logical screen.
        get { return ownerFrame.HasTransparentColor; }

        set { ownerFrame.HasTransparentColor = value; }
    }

    public override Color TransparentColor
    {
        get { return ownerFrame.TransparentColor; }
    }

    public override bool HasBackgroundColor
    {
        // True exactly when BackgroundColor resolves to a colour other than Empty.
        get { return BackgroundColor != Color.Empty; }
    }

    /// <summary>
    /// Gets the opacity level of the active frame.
    /// </summary>
    /// 
    public override float ImageOpacity
    {
        get
        {
            // Falls back to the base opacity when there is no active frame.
            if (ownerFrame != null)
                return ownerFrame.ImageOpacity;
            return base.ImageOpacity;
        }
    }

    public override ImageCallback PageCallback
    {
        get
        {
            // Page callbacks are not supported. The getter returns null and the setter always
            // throws.
            return null;
        }

        set
        {
            throw new NotSupportedException(StringTable.DecodeString(2109626516));
        }
    }

    internal override bool HasCachedChild
    {
        get
        {
            // True if any frame block reports a cached child; otherwise the base result decides.
            IStreamSaver[] blocks = GetBlocks();
            for (int index = 0, blocksLength = blocks.Length; index < blocksLength; index++)
            {
                IStreamSaver block = blocks[index];
                GifImage imageBlock = block as GifImage;
                if (imageBlock != null && imageBlock.HasCachedChild)
                    return true;
            }
            return base.HasCachedChild;
        }
    }

    public bool IsReady
    {
        get
        {
            // Readiness comes from the active frame. With no frame the image is never ready.
            GifImage frame = GetActiveFrame();
            IReadinessCheck readiness = frame;
            if (frame != null)
            {
                return readiness.IsReady;
            }

            return false;
        }
    }

    #region private methods

    internal IStreamSaver[] GetPageBlocks()
    {
        // Returns a copy so callers cannot reorder the internal list.
        return this.blocks.ToArray();
    }

    internal void RemoveOrphanBlocks()
    {

        VerifyNotDisposed();
        int i;
        List<int> unused = new List<int>();
        IStreamSaver block;

        List<int> complexBlock;
        int j;
        Image image;
        // For each graphic control block, it and any further control blocks that come before the
        // next image or PackedBlockSettings block are marked as unused, except the last one before
        // the image, which is kept.
        for (i = 0; i < blocks.Count; i++)
        {
            IStreamSaver block0 = blocks[i];
            if (block0 is GifGraphicControlBlock)
            {
                // Traced example: blocks [G0, G1, G2, Img] give [0,1,2]. The last index is
                // dropped, so G0 and G1 are marked unused and G2 stays attached to Img.
                complexBlock = new List<int> { i };
                j = i + 1;

                for (; j < blocks.Count; j++)
                {
                    block = blocks[j];
                    if (block is GifGraphicControlBlock)
                    {
                        complexBlock.Add(j);
                    }
                    else if (block is GifImage || block is PackedBlockSettings)
                    {
                        complexBlock.RemoveAt(complexBlock.Count - 1);
                        unused.AddRange(complexBlock);

                        //start from last element of current problem sequence;
                        i = j;
                        break;
                    }
                }
                // A trailing run of control blocks with no image after it is left in place, and
                // scanning stops.
                if (j == blocks.Count)
                {
                    break;
                }
            }
        }

        //removeall unused blocks:
        for (int k = unused.Count - 1; k >= 0; k--)
        {
            // Indices were collected in ascending order, so removing from the end keeps the
            // remaining indices valid.
            int index = unused[k];
            image = blocks[index] as Image;
            if (image != null)
            {
                image.SetContainer(null);
            }

            blocks.RemoveAt(index);
        }
    }

    /// <summary>
    /// Detaches every image, empties the list, and resets the page cache and active frame. The
    /// header and global palette are left as they are.
    /// </summary>
    internal void ClearPageBlocks()
    {
        VerifyNotDisposed();
        foreach (IStreamSaver block in blocks)
        {
            Image image = block as Image;
            if (image != null)
            {
                image.SetContainer(null);
            }
        }

        blocks.Clear();
        cachedPages = null;
        ownerFrame = null;
    }

    /// <summary>
    /// List.Insert throws ArgumentOutOfRangeException for an index outside 0..Count. An image owned
    /// by another GIF is rejected before the list changes.
    /// </summary>
    internal void InsertPageBlock(int index, IStreamSaver block)
    {
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException("block");
        }

        Image imageBlock = block as Image;

        if (imageBlock != null && imageBlock.Container != null && imageBlock.Container != this)
        {
            throw new ArgumentOutOfRangeException("block", "Image block belongs to the another GIF image object");
        }

        this.blocks.Insert(index, block);
        cachedPages = null;
        if (imageBlock != null)
        {
            imageBlock.SetContainer(this);
        }

    }

    /// <summary>
    /// Appends after the same ownership check as InsertPageBlock, then claims the image for this
    /// container.
    /// </summary>
    private void AddPageBlock(IStreamSaver block)
    {
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException("block");
        }

        Image imageBlock = block as Image;
        if (imageBlock != null && imageBlock.Container != null && imageBlock.Container != this)
        {
            throw new ArgumentOutOfRangeException("block", "Image block belongs to the another GIF image object");
        }

        this.blocks.Add(block);
        cachedPages = null;
        if (imageBlock != null)
        {
            imageBlock.SetContainer(this);
        }
    }

    /// <summary>
    /// Removes the first matching occurrence; a block that is not in the list causes no change. An
    /// image must already belong to this object, so an unowned image is rejected here even though
    /// AddPageBlock accepts one.
    /// </summary>
    private void RemovePageBlock(IStreamSaver block)
    {
        VerifyNotDisposed();
        if (block == null)
        {
            throw new ArgumentNullException("block");
        }

        Image imageBlock = block as Image; 
        if (imageBlock != null && imageBlock.Container != this)
        {
            throw new ArgumentOutOfRangeException("block", "Image block belongs to the another GIF image object");
        }

        this.blocks.Remove(block);
        cachedPages = null;
        if (imageBlock != null)
        {
            imageBlock.SetContainer(null);
        }

        // Clears the active frame so later pixel loads and property reads do not use a detached
        // frame.
        if (ownerFrame == block)
        {
            ownerFrame = null;
        }
    }

    /// <summary>
    /// Called from SaveData, so saving changes the block list. All existing XMP extensions are
    /// removed first, so repeated saves never stack copies. A fresh extension is appended only when
    /// xmpData is set.
    /// </summary>
    private void ModifyXmpBlock()
    {
        byte[] appId = Encoding.ASCII.GetBytes(StringTable.DecodeString(2109630292));
        List<IStreamSaver> xmpBlocksToRemove = new List<IStreamSaver>();
        foreach (IStreamSaver block in this.blocks)
        {
            ApplicationExtensionBlock gifCommentBlock = block as ApplicationExtensionBlock;
            if (gifCommentBlock != null
                && gifCommentBlock.GetAppId() == StringTable.DecodeString(2109630274)
                && gifCommentBlock.GetAuthCode().Length == 3
                && gifCommentBlock.GetAuthCode()[0] == appId[0]
                && gifCommentBlock.GetAuthCode()[1] == appId[1]
                && gifCommentBlock.GetAuthCode()[2] == appId[2]
                )
            {
                xmpBlocksToRemove.Add(gifCommentBlock);
            }
        }

        // Removal happens in a second loop because changing the list while enumerating it would
        // throw.
        foreach (IStreamSaver block in xmpBlocksToRemove)
        {
            RemovePageBlock(block);
        }

        if (this.xmpData != null)
        {
            string value = xmpData.GetPacket();
            byte[] dataBytes = Encoding.UTF8.GetBytes(value);

            ApplicationExtensionBlock xmp = new ApplicationExtensionBlock();
            xmp.SetAppId(StringTable.DecodeString(2109630274));
            xmp.SetAuthCode(appId);
            xmp.SetDataBlocks(dataBytes);
            // The new extension lands after the last existing block, and AddPageBlock resets the
            // page cache.
            AddPageBlock(xmp);
        }
    }

    /// <summary>
    /// Converts each ARGB value to Rec. 709 luma and snaps it to black or white. For example,
    /// 0xFF808080 has luma 128; with threshold 127 it becomes 0xFFFFFFFF.
    /// </summary>
    private void BinarizeData(int[] data, byte threshold)
    {
        for (int i = 0; i < data.Length; i++)
        {
            int c = data[i];
            byte color = (byte)(0.2126 * ((c >> 16) & 0xFF) + 0.7152 * ((c >> 8) & 0xFF) + 0.0722 * (c & 0xFF));
            if (color > threshold)
            {
                color = 255;
            }
            else
            {
                color = 0;
            }

            // -16777216 is 0xFF000000 as a signed int, so the original alpha is kept.
            data[i] = c & -16777216 | color << 16 | color << 8 | color;
        }
    }

    /// <summary>
    /// Frames with a local palette each get that palette adjusted. Frames without one share the
    /// global palette, which is adjusted only for the first of them. index counts only the adjusted
    /// palettes and appears in error messages. A null adjuster does nothing.
    /// </summary>
    private void ApplyToPalettes(PaletteAdjuster adjuster, string operationName)
    {
        if (adjuster == null)
        {
            return;
        }

        VerifyNotDisposed();
        int index = 0;
        bool globalPaletteUpdated = false;
        foreach (IStreamSaver block in blocks)
        {
            GifImage frame = block as GifImage;
            if (frame == null) continue;

            // Skips frames that would reuse the global palette once it has already been adjusted.
            if (frame.Palette != null || !globalPaletteUpdated)
            {
                try
                {
                    int[] entries;
                    IColorPalette palette;
                    if (frame.Palette != null)
                    {
                        entries = frame.Palette.Argb32Entries;
                        palette = frame.Palette;
                    }
                    else
                    {
                        entries = Palette.Argb32Entries;
                        palette = Palette;
                    }

                    // The adjuster may replace the array, so the new palette is built from the
                    // returned reference.
                    adjuster(ref entries, palette);
                    if (frame.Palette != null)
                    {
                        frame.Palette = new ColorPalette(entries);
                    }
                    else
                    {
                        Palette = new ColorPalette(entries);
                        globalPaletteUpdated = true;
                    }
                }
                catch (Exception exc)
                {
                    // Wraps the failure with the operation name and the palette counter.
                    throw new ImageException(string.Concat(operationName, StringTable.DecodeString(2109628027), index), exc);
                }

                index++;
            }
        }
    }

    #endregion

    /// <summary>
    /// Factory for the load path; it only forwards to the private constructor.
    /// </summary>
    internal static GifImage2 Create(GifHeader block, IStreamSaver[] frameBlocks, IColorPalette palette, bool isGifTerminated, GifImage ownerFrame)
    {
        return new GifImage2(block, frameBlocks, palette, isGifTerminated, ownerFrame);
    }

    #region public methods

    /// <summary>
    /// Removes Orphans
    /// </summary>
    public void RemoveOrphans()
    {
        // Every public block method follows the same pattern. It locks SyncRoot, takes the write
        // lock, runs the internal method and always unlocks in finally, even when the method
        // throws.
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();
                RemoveOrphanBlocks();
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    /// <summary>
    /// Removes all blocks of the image
    /// </summary>
    public void ClearBlocks()
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();
                ClearPageBlocks();
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    public void InsertBlock(int index, IStreamSaver block)
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();
                InsertPageBlock(index, block);
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    public void AddBlock(IStreamSaver block)
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();
                AddPageBlock(block);
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    public void RemoveBlock(IStreamSaver block)
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();
                RemovePageBlock(block);
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    /// <summary>
    /// Scales each frame by the screen ratio with rounding. For example, shrinking width 100 to 50
    /// turns a 33-pixel frame into (int)(0.5*33+0.5) = 17. Frame offsets are not scaled, unlike
    /// Resize.
    /// </summary>
    public void ResizeBlocks(int newWidth, int newHeight, ResizeType resizeType)
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();
                VerifyNotDisposed();

                double kx = (double)newWidth / (double)Width;
                double ky = (double)newHeight / (double)Height;

                foreach (IStreamSaver block0 in blocks)
                {
                    GifImage block = block0 as GifImage;
                    if (block != null)
                    {
                        int newBlockWidth = (int)(kx * block.Width + 0.5);
                        int newBlockHeight = (int)(ky * block.Height + 0.5);

                        block.Resize(newBlockWidth, newBlockHeight, resizeType);
                    }
                }

                // The header takes the requested size, cast to 16 bits.
                innerBlock.SetWidth((ushort)newWidth);
                innerBlock.SetHeight((ushort)newHeight);
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    #endregion

    #region overloads

    protected override bool DoUseRecursion(ImageOperation operation)
    {
        // These three operations are forced to recurse into child frames; all others follow the
        // base rule.
        if (operation == ImageOperation.ResizeHeightProportionally
            || operation == ImageOperation.ResizeWidthProportionally
            || operation == ImageOperation.AdjustGamma)
            return true;
        return base.DoUseRecursion(operation);
    }

    /// <summary>
    /// Write order: metadata update, header, global palette, rebuilt XMP block, all blocks,
    /// optional trailer. The stream container is returned to the cache in finally, even on failure.
    /// </summary>
    protected override void SaveData(Stream stream)
    {
        VerifyNotDisposed();

        UpdateMetadata();

        using (StreamContainer container = new StreamContainer(stream))
        {
            try
            {
                this.innerBlock.Write(container);
                if (Palette != null)
                {
                    GifBlockIO.WritePalette(container, Palette);
                }

                // Must run before the block loop so the new XMP extension is included in the
                // output.
                ModifyXmpBlock();

                foreach (IStreamSaver gifBlock in blocks)
                {
                    gifBlock.Save(container.Stream);
                }

                if (this.isGifTerminated)
                {
                    container.WriteByte(0x3B);
                }

                // Trims the stream to the bytes just written, so older content past this point is
                // dropped.
                container.Length = container.Position;
            }
            finally
            {
                StreamCache streamCache = StreamCache.GetInstance();
                streamCache.ReleaseContainer(container);
            }
        }
    }

    #endregion

    /// <summary>
    /// After the base rotation, the logical screen takes the active frame's new size.
    /// </summary>
    public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor)
    {
        base.Rotate(angle, resizeProportionally, backgroundColor);

        UpdateDimensions(ownerFrame.Width, ownerFrame.Height);
    }

    protected override void UpdateDimensions(int newWidth, int newHeight)
    {
        // Only the header is updated here; frames keep their own sizes.
        innerBlock.SetWidth((ushort)newWidth);
        innerBlock.SetHeight((ushort)newHeight);
    }

    protected override void OnPaletteChanging(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // GIF colour tables hold a power of two from 2 to 256 entries. A count such as 100 throws.
        // Null is allowed and skips the check.
        if (newPalette != null && ((newPalette.EntriesCount != 2)
            && (newPalette.EntriesCount != 4)
            && (newPalette.EntriesCount != 8)
            && (newPalette.EntriesCount != 16)
            && (newPalette.EntriesCount != 32)
            && (newPalette.EntriesCount != 64)
            && (newPalette.EntriesCount != 128)
            && (newPalette.EntriesCount != 256)))
        {
            throw new GifImageException(
                "For GIF images new palette should contain size factor of 2 and count of items is from 2 to 256");
        }

        base.OnPaletteChanging(oldPalette, newPalette);
    }

    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // Keeps the header's table flag and size in step with the new global palette.
        innerBlock.SetColorPalette(newPalette);
        base.OnPaletteChanged(oldPalette, newPalette);
    }

    /// <summary>
    /// Maps each value to the destination entry at the source palette's nearest index. The
    /// destination needs at least as many entries as the source, or the lookup goes out of range.
    /// </summary>
    private static void ApplyPalette(IColorPalette srcPalette, IColorPalette dstPalette, int[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            data[i] = dstPalette.Argb32Entries[srcPalette.GetNearestColorIndex(data[i])];
        }
    }

    /// <summary>
    /// Writes Rec. 709 luma into all three channels and keeps alpha. For example, red 0xFFFF0000
    /// gives (byte)54.2 = 54, so 0xFF363636. The array is changed in place; the ref is never
    /// reassigned.
    /// </summary>
    private static void ApplyGrayscale(ref int[] data, IColorPalette palette)
    {
        for (int i = 0; i < data.Length; i++)
        {
            int c = data[i];
            byte color = (byte)(0.2126 * ((c >> 16) & 0xFF) + 0.7152 * ((c >> 8) & 0xFF) + 0.0722 * (c & 0xFF));
            data[i] = (int)(c & 0xFF000000 | (uint)color << 16 | (uint)color << 8 | color);
        }
    }

    /// <summary>
    /// Treats the palette entries as one channel, computes an Otsu threshold over them, then
    /// binarizes the entries with it.
    /// </summary>
    private void BinarizeOtsuPalette(ref int[] dataWithoutPaddingBytes, IColorPalette palette)
    {
        int[][] channels = new int[1][];
        channels[0] = dataWithoutPaddingBytes;
        byte threshold = ImageProcessing.ComputeThreshold(channels);

        BinarizeData(dataWithoutPaddingBytes, threshold);
    }

    private void ConvertPalettesToMonochrome()
    {
        // The operation name passed for error messages is the same one BinarizeFixed uses.
        ApplyToPalettes(new PaletteAdjuster(TryToConvert8BppPaletteToBlackAndWhite), "BinarizeFixed");
    }

    /// <summary>
    /// With a non-null palette, dithers the whole image to a monochrome palette at the current bit
    /// depth. It then returns the monochrome entries as the new palette array. A null palette
    /// leaves the data unchanged.
    /// </summary>
    private void TryToConvert8BppPaletteToBlackAndWhite(ref int[] dataWithoutPaddingBytes, IColorPalette palette)
    {
        if (palette != null)
        {
            palette = ColorPaletteHelper.CreateMonochrome();
            Dither(
                DitheringMethod.ThresholdDithering,
                this.BitsPerPixel,
                palette);
            dataWithoutPaddingBytes = palette.Argb32Entries;
        }
    }

    #region supported methods

    /// <summary>
    /// Scales each frame's size and offsets by truncation. For example, shrinking 200 to 100 turns
    /// a 75-pixel frame at left 50 into 37 pixels at left 25. The header then takes the requested
    /// size.
    /// </summary>
    public override void Resize(int newWidth, int newHeight, ResizeType resizeType)
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();
                VerifyNotDisposed();

                double kx = (double) newWidth/(double) Width;
                double ky = (double) newHeight/(double) Height;

                foreach (Image page in Pages)
                {
                    GifImage frameBlock = page as GifImage;
                    if (frameBlock != null)
                    {
                        frameBlock.Resize((int) (frameBlock.Width*kx), (int) (frameBlock.Height*ky), resizeType);
                        frameBlock.SetLeftOffset((ushort) (frameBlock.GetLeftOffset()*kx));
                        frameBlock.SetTopOffset((ushort) (frameBlock.GetTopOffset()*ky));
                    }
                }

                UpdateDimensions(newWidth, newHeight);
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    public override void RotateFlipChildren(RotateFlipType rotateFlipType)
    {
        lock (SyncRoot)
        {
            // Whether ARGB pixel data is touched depends on the recursion rule. The same flag must
            // be passed to both lock and unlock.
            bool argb32PixelDataAccessed = DoUseRecursion(ImageOperation.RotateFlip);
            try
            {
                LockBitsForWriting(argb32PixelDataAccessed);
                VerifyNotDisposed();

                // Captured before any frame changes, so every frame is transformed against the
                // same original logical size.
                Size imageSize = Size;

                foreach (Image page in Pages)
                {
                    GifImage frameBlock = page as GifImage;
                    if (frameBlock != null)
                    {
                        frameBlock.ApplyRotateFlip(rotateFlipType, imageSize);
                        frameBlock.RotateFlip(rotateFlipType);
                    }
                }

                // The header follows the active frame's size after the transform, which may swap
                // width and height.
                UpdateDimensions(ActiveFrame.Width, ActiveFrame.Height);
            }
            finally
            {
                UnlockBits(argb32PixelDataAccessed);
            }
        }
    }

    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        base.RotateFlip(rotateFlipType);
    }

    public override void Dither(DitheringMethod ditheringMethod, int bitsPerPixel, IColorPalette quantizedPalette)
    {
        base.Dither(ditheringMethod, bitsPerPixel, quantizedPalette);
    }

    /// <summary>
    /// Checks the rectangle, then visits frames from last to first. Each frame is cropped to its
    /// overlap and shifted relative to the crop origin. A frame entirely outside is removed with
    /// its graphic control block, and its delay is added to the nearest earlier frame.
    /// </summary>
    public override void Crop(Rectangle rectangle)
    {
        lock (SyncRoot)
        {
            bool argb32PixelDataAccessed = DoUseRecursion(ImageOperation.Crop);
            try
            {
                try
                {
                    LockBitsForWriting(argb32PixelDataAccessed);
                    this.VerifyNotDisposed();

                    // A negative origin or size, or an empty rectangle, is rejected before any
                    // frame changes.
                    if (rectangle.IsEmpty || rectangle.X < 0 || rectangle.Y < 0 || rectangle.Width < 0 ||
                        rectangle.Height < 0)
                    {
                        throw new ArgumentException("Crop rectangle must be non-empty", "rectangle");
                    }

                    if (!Bounds.Contains(rectangle))
                    {
                        throw new ArgumentException("Crop rectangle must contain in image bounds", "rectangle");
                    }

                    Image[] pages = Pages;

                    if (pages.Length > 0)
                    {
                        UInt16 left = (UInt16) rectangle.Left;
                        UInt16 top = (UInt16) rectangle.Top;

                        for (int index = pages.Length - 1; index >= 0; index--)
                        {
                            GifImage gifFrameBlock = pages[index] as GifImage;

                            if (gifFrameBlock != null)
                            {
                                try
                                {
                                    Rectangle intersect = Rectangle.Intersect(rectangle,
                                        new Rectangle(gifFrameBlock.GetLeftOffset(), gifFrameBlock.GetTopOffset(), gifFrameBlock.Width, gifFrameBlock.Height));
                                    // Example: crop (10,10,50,50) and a 30x30 frame at (40,40)
                                    // overlap in (40,40,20,20). In frame coordinates that is
                                    // (0,0,20,20), and the new offset becomes 40-10 = 30.
                                    if (!intersect.IsEmpty)
                                    {
                                        intersect.Offset(-gifFrameBlock.GetLeftOffset(), -gifFrameBlock.GetTopOffset());
                                        gifFrameBlock.Crop(intersect);

                                        if (gifFrameBlock.GetLeftOffset() > left)
                                        {
                                            gifFrameBlock.SetLeftOffset((UInt16) (gifFrameBlock.GetLeftOffset() - left));
                                        }
                                        else
                                        {
                                            // A frame that started left of the crop edge now
                                            // begins at the edge, so its offset is 0.
                                            gifFrameBlock.SetLeftOffset(0);
                                        }

                                        if (gifFrameBlock.GetTopOffset() > top)
                                        {
                                            gifFrameBlock.SetTopOffset((UInt16) (gifFrameBlock.GetTopOffset() - top));
                                        }
                                        else
                                        {
                                            gifFrameBlock.SetTopOffset(0);
                                        }
                                    }
                                    else
                                    {
                                        // The removed frame's display time is kept by moving its
                                        // delay to an earlier frame.
                                        GifGraphicControlBlock prevControlExtension = gifFrameBlock.GetGraphicControl();
                                        UInt16 frameDelay = prevControlExtension.GetDelay();

                                        RemovePageBlock(gifFrameBlock);
                                        RemovePageBlock(prevControlExtension);

                                        GifImage frBlock = null;
                                        // Searches the snapshot array, whose earlier frames have
                                        // not been processed yet. If such a frame is removed
                                        // later, it passes on the combined delay.
                                        for (int j = index - 1; j >= 0; j--)
                                        {
                                            frBlock = pages[j] as GifImage;
                                            if (frBlock != null)
                                            {
                                                break;
                                            }
                                        }
                                        if (frBlock != null)
                                        {
                                            GifGraphicControlBlock gifControles = frBlock.GetGraphicControl();
                                            gifControles.SetDelay((UInt16) (gifControles.GetDelay() + frameDelay));
                                        }
                                    }
                                }
                                catch (Exception exc)
                                {
                                    throw new ImageException("Crop failed for block " + index, exc);
                                }
                            }
                        }

                        // The header changes only when there was at least one page.
                        UpdateDimensions(rectangle.Width, rectangle.Height);
                    }
                }
                catch (Exception ex)
                {
                    // All failures, including the argument checks above, reach the caller wrapped
                    // in an ImageException.
                    throw new ImageException("Crop failed", ex);
                }
            }
            finally
            {
                UnlockBits(argb32PixelDataAccessed);
            }
        }
    }

    public override void AdjustGamma(float gamma)
    {
        base.AdjustGamma(gamma);
    }

    public override void Filter(Rectangle rectangle, FilterOptionsBase options)
    {
        base.Filter(rectangle, options);
    }

    public override void Resize(int newWidth, int newHeight, ImageResizeSettings settings)
    {
        base.Resize(newWidth, newHeight, settings);
    }

    /// <summary>
    /// The base adjustment runs first, outside the write lock. Only the global palette is then
    /// rebuilt; local frame palettes are not changed here.
    /// </summary>
    public override void AdjustBrightness(int brightness)
    {
        lock (SyncRoot)
        {
            base.AdjustBrightness(brightness);

            try
            {
                LockBitsForWriting(true);
                VerifyNotDisposed();
                if (Palette != null)
                {
                    int[] temp = Palette.Argb32Entries;
                    ImageProcessing.AdjustBrightness(temp, brightness);
                    Palette = new ColorPalette(temp);
                }
            }
            finally
            {
                UnlockBits(true);
            }
        }
    }

    /// <summary>
    /// For each frame, the contrast-adjusted copy of the palette in use is stored in a state
    /// object. The frame's pixels are remapped through a PaletteUpdater callback. index counts
    /// every frame and appears in error messages.
    /// </summary>
    public override void AdjustContrast(float contrast)
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting(true);
                this.VerifyNotDisposed();

                int index = 0;

                bool globalPaletteUpdated = false;
                foreach (IStreamSaver block in blocks)
                {
                    GifImage frame = block as GifImage;
                    if (frame == null) continue;

                    try
                    {
                        using (PaletteUpdater raster = new PaletteUpdater(frame))
                        {
                            ContrastPaletteState state = new ContrastPaletteState();
                            // A frame's local palette takes priority over the global one.
                            state.SourcePalette = frame.Palette != null ? frame.Palette : Palette;

                            int[] dataWithoutPalette = state.SourcePalette.Argb32Entries;
                            ImageProcessing.AdjustContrast(dataWithoutPalette, contrast);

                            state.AdjustedPalette = new ColorPalette(dataWithoutPalette);

                            if (frame.Palette != null)
                            {
                                frame.Palette = state.AdjustedPalette;
                                raster.UpdatePixels(state.UpdateFramePixels);
                            }
                            else if (!globalPaletteUpdated)
                            {
                                Palette = state.AdjustedPalette;
                                raster.UpdatePixels(state.UpdateGlobalPixels);
                                globalPaletteUpdated = true;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new ImageException("Contrast adjustment failed for image block " + index, exc);
                    }

                    index++;
                }
            }
            finally
            {
                UnlockBits(true);
            }
        }
    }

    /// <summary>
    /// Uses the same per-frame logic as AdjustContrast, but applies separate gamma values to the
    /// red, green and blue channels.
    /// </summary>
    public override void AdjustGamma(float gammaRed, float gammaGreen, float gammaBlue)
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting(true);
                this.VerifyNotDisposed();

                int index = 0;

                bool globalPaletteUpdated = false;
                foreach (IStreamSaver block in blocks)
                {
                    GifImage frame = block as GifImage;
                    if (frame == null) continue;

                    try
                    {
                        using (PaletteUpdater raster = new PaletteUpdater(frame))
                        {
                            GammaPaletteState state = new GammaPaletteState();
                            state.SourcePalette = frame.Palette != null ? frame.Palette : Palette;

                            int[] dataWithoutPalette = state.SourcePalette.Argb32Entries;
                            ImageProcessing.ApplyGamma(dataWithoutPalette, gammaRed, gammaGreen, gammaBlue);

                            state.AdjustedPalette = new ColorPalette(dataWithoutPalette);

                            if (frame.Palette != null)
                            {
                                frame.Palette = state.AdjustedPalette;
                                raster.UpdatePixels(state.UpdateFramePixels);
                            }
                            else if (!globalPaletteUpdated)
                            {
                                Palette = state.AdjustedPalette;
                                raster.UpdatePixels(state.UpdateGlobalPixels);
                                globalPaletteUpdated = true;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        throw new ImageException("Gamma adjustment failed for image block " + index, exc);
                    }

                    index++;
                }
            }
            finally
            {
                UnlockBits(true);
            }
        }
    }

    public override void Grayscale()
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();

                // Created once and shared across instances through the static field.
                if (grayscaleAdjuster == null)
                {
                    grayscaleAdjuster = ApplyGrayscale;
                }

                ApplyToPalettes(grayscaleAdjuster, "Grayscale");
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    public override void BinarizeFixed(byte threshold)
    {
        // The state object carries the threshold and owning image into the delegate that
        // ApplyToPalettes calls.
        BinarizeState state = new BinarizeState();
        state.Threshold = threshold;
        state.Owner = this;

        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();
                ApplyToPalettes(new PaletteAdjuster(state.Binarize), "BinarizeFixed");
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    public override void BinarizeOtsu()
    {
        lock (SyncRoot)
        {
            try
            {
                LockBitsForWriting();

                // Each palette gets its own Otsu threshold, computed from its own entries.
                ApplyToPalettes(new PaletteAdjuster(BinarizeOtsuPalette), "BinarizeOtsu");
            }
            finally
            {
                UnlockBits();
            }
        }
    }

    public override void BinarizeBradley(double windowSize)
    {
        object[] arguments = new object[2];
        arguments[0] = this;
        arguments[1] = windowSize;
        EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "Z;O\\%;c6Ie", arguments);
    }

    #endregion

    private sealed partial class GammaPaletteState
    {
        /// <summary>
        /// Per-frame data passed to the gamma pixel-update callback: the palette read and its
        /// adjusted copy.
        /// </summary>
        public IColorPalette SourcePalette;
        public IColorPalette AdjustedPalette;
    }

    private sealed partial class ContrastPaletteState
    {
        /// <summary>
        /// Per-frame data passed to the contrast pixel-update callback, with the same layout as
        /// GammaPaletteState.
        /// </summary>
        public IColorPalette SourcePalette;
        public IColorPalette AdjustedPalette;
    }

    /// <summary>
    /// Reads owner.ownerFrame on every call, so a later SetActiveFrame changes which frame supplies
    /// the pixels.
    /// </summary>
    private sealed class PixelDataLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
    {
        private readonly GifImage2 owner;

        public PixelDataLoader(GifImage2 owner)
        {
            this.owner = owner;
        }

        public bool IsRawDataAvailable
        {
            get { return owner.ownerFrame.IsRawDataAvailable; }
        }

        public RawDataSettings RawDataSettings
        {
            get { return owner.ownerFrame.RawDataSettings; }
        }

        public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialPixelLoader)
        {
            // Only the partial ARGB load checks for a missing active frame; the other members read
            // through it directly.
            if (owner.ownerFrame == null)
            {
                throw new GifImageException(StringTable.DecodeString(2109626773));
            }

            owner.ownerFrame.LoadPartialArgb32Pixels(rectangle, partialPixelLoader);
        }

        public void LoadRawData(Rectangle rectangle, RawDataSettings destImageSettings, IPartialRawDataLoader rawDataLoader)
        {
            owner.ownerFrame.LoadRawData(rectangle, destImageSettings, rawDataLoader);
        }
    }

    private sealed partial class BinarizeState
    {
        /// <summary>
        /// Fields read by the binarize callback that BinarizeFixed passes to ApplyToPalettes.
        /// </summary>
        public GifImage2 Owner;
        public byte Threshold;
    }
}
