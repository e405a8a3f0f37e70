/*
 * Models a GIF as an ordered list of blocks (frames, graphics control blocks, application
 * extensions and others), a logical screen descriptor and an optional global palette. One frame is
 * active at a time; it supplies Width, Height, bit depth, transparency and opacity, and the nested
 * pixel loader sends every pixel read to it. Most public operations take SyncRoot, wake the image,
 * apply the change to each frame block and, in a finally block, end the operation, then copy the
 * new size into the screen descriptor. Color adjustments mostly rewrite palette entries rather
 * than pixels. Saving writes the descriptor, the global palette, a refreshed XMP block, each block
 * in list order and an optional trailer byte.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Gif.Blocks;
using Aspose.PSD.ImageFilters.FilterOptions;
using Aspose.PSD.ImageLoadOptions;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.ImageTransform;
using Aspose.PSD.IO;
using Aspose.PSD.PaletteHelper;
using Aspose.PSD.RasterImageHelper;
using Aspose.PSD.Xmp;
using System.Linq;
using Aspose.PSD.Cache;
using System.Drawing;
using System.Text;
namespace Aspose.PSD.FileFormats.Gif {
    /// <summary>
    /// Represents a GIF image.
    /// </summary>
    public sealed class GifImage : RasterImage {
        /// <summary>
        /// Holds the logical screen size, the flags that describe the global color table, the
        /// background index and the pixel aspect ratio. Geometry operations copy the new frame size
        /// into it, and OnPaletteChanged keeps its table flags matched to Palette.
        /// </summary>
        private readonly GifScreenDescriptor screenDescriptor;
        /// <summary>
        /// Frame that Width, Height, BitsPerPixel, transparency, opacity and all pixel loading read
        /// from. It becomes null after ClearBlocks, after removing that frame, or after disposal,
        /// and several members dereference it without checking.
        /// </summary>
        private GifFrameBlock activeFrame;
        /// <summary>
        /// When true, SaveData ends the stream with the 0x3B byte.
        /// </summary>
        private bool hasTrailer;
        /// <summary>
        /// Static delegate shared by every instance, created by the first Grayscale call and reused
        /// after that.
        /// </summary>
        private static PaletteTransform gifBlocksProcessor;
        /// <summary>
        /// Initializes a new instance of the <see cref="GifImage"/> class.
        /// </summary>
        /// <param name="firstFrame">The first frame.</param>
        /// <param name="globalPalette">The global palette.</param>
        public GifImage(GifFrameBlock firstFrame, IColorPalette globalPalette)
            : this(firstFrame, globalPalette, false, 0, 0, 0, true) {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="GifImage"/> class.
        /// </summary>
        /// <param name="firstFrame">The first frame.</param>
        public GifImage(GifFrameBlock firstFrame)
            : this(firstFrame, null) {
        }
        /// <summary>
        /// Blocks in the order SaveData writes them. Any block that is an Image has its Container
        /// pointed at this instance while it is in the list, and cleared when it leaves.
        /// </summary>
        private readonly List<IGifBlock> blocks = new List<IGifBlock>();
        /// <summary>
        /// Initializes a new instance of the <see cref="GifImage"/> class.
        /// </summary>
        /// <param name="firstFrame">The first frame.</param>
        /// <param name="globalPalette">The global palette.</param>
        /// <param name="isPaletteSorted">if set to <c>true</c> [is palette sorted].</param>
        /// <param name="paletteColorResolution">The palette color resolution.</param>
        /// <param name="paletteBackgroundColorIndex">Index of the palette background color.</param>
        /// <param name="aspectRatio">The aspect ratio.</param>
        /// <param name="hasTrailer">if set to <c>true</c> [has trailer].</param>
        public GifImage(
            GifFrameBlock firstFrame,
            IColorPalette globalPalette,
            bool isPaletteSorted,
            byte paletteColorResolution,
            byte paletteBackgroundColorIndex,
            byte aspectRatio,
            bool hasTrailer) {
            // A null first frame is rejected before any state is built, so the image never starts
            // without an active frame.
            if (firstFrame == null) {
                throw new ArgumentNullException("firstFrame");
            }

            // A frame can belong to only one image, so a frame that is already owned, even by this
            // image, is refused.
            if (firstFrame.Container != null) {
                throw new ArgumentException("This frame already has a container", "firstFrame");
            }

            // Three palette cases. With a global palette, its entry count sets the table flags.
            // With no global palette and no frame palette, a default 8-bit palette becomes the
            // global one. When only the frame has a palette, the flags declare no global table and
            // Palette stays null.
            var palette = firstFrame.Palette;
            int gctColorCount = 0;
            byte flags;
            if (globalPalette != null) {
                int cc = globalPalette.EntriesCount;
                gctColorCount = cc;
                flags = GifScreenDescriptor.GetFlags(cc, true, isPaletteSorted, paletteColorResolution);
            } else if (palette == null) {
                // default 8 bpp
                palette = ColorPaletteHelper.Create8Bit();
                int cc = palette.EntriesCount;
                flags = GifScreenDescriptor.GetFlags(cc, true, false, 0);
                gctColorCount = cc;
                globalPalette = palette;
            } else {
                flags = GifScreenDescriptor.GetFlags(0, false, false, 0);
            }

            // The screen size comes from the first frame. The values are cast to ushort, the
            // 16-bit size field that the descriptor stores.
            this.screenDescriptor = new GifScreenDescriptor(
                (ushort)firstFrame.Width,
                (ushort)firstFrame.Height,
                flags,
                paletteBackgroundColorIndex,
                aspectRatio);
            // The entry count that the descriptor reads back from its flags must equal the palette
            // size. When the two differ the palette is rejected. The check is skipped when there
            // is no global table (count 0).
            if (screenDescriptor.GctEntryCount != gctColorCount && gctColorCount > 0) {
                throw new GifImageException("Frame palette does not match the full image palette");
            }

            // The first frame becomes block 0 and the active frame, and its Container is set so
            // that later ownership checks accept it.
            this.blocks.Add(firstFrame);
            this.activeFrame = firstFrame;
            ((Asset)firstFrame).Container = this;
            this.hasTrailer = hasTrailer;
            Palette = globalPalette;
            // Every pixel request from the base raster logic goes through this loader to whichever
            // frame is active when the request is made.
            this.DataLoader = new GifPixelLoader(this);
        }
        /// <summary>
        /// Builds an image from an already parsed descriptor and block array, reached through
        /// Create. The active frame is taken as given, and the block list is filled only after each
        /// block has been adopted and scanned for XMP.
        /// </summary>
        private GifImage(
            GifScreenDescriptor screenDescriptor,
            IGifBlock[] blocks,
            IColorPalette globalPalette,
            bool hasTrailer,
            GifFrameBlock activeFrame)
            : base(globalPalette) {
            this.screenDescriptor = screenDescriptor;
            // Every Image block is adopted by setting its Container, and each application
            // extension is checked to see whether it holds an XMP packet.
            foreach (IGifBlock block in blocks) {
                Image blockImage = block as Image;
                if (blockImage != null) {
                    ((Asset)blockImage).Container = this;
                }

                // A block counts as XMP only when its identifier is "XMP Data" and its 3-byte
                // authentication code equals the ASCII bytes of "XMP".
                GifApplicationExtensionBlock xmpBlock = block as GifApplicationExtensionBlock;
                if (xmpBlock != null) {
                    try {
                        byte[] codeBuffer = xmpBlock.ApplicationAuthenticationCode;
                        byte[] xmpCode = System.Text.Encoding.ASCII.GetBytes("XMP");
                        if (xmpBlock.ApplicationIdentifier == "XMP Data" && codeBuffer != null && codeBuffer.Length == 3 && codeBuffer[0] == xmpCode[0] && codeBuffer[1] == xmpCode[1] && codeBuffer[2] == xmpCode[2]) {
                            var enc = new EncodedStringReader(System.Text.Encoding.UTF8);
                            using (var ms = new MemoryStream(xmpBlock.ApplicationData)) {
                                // The packet is read as UTF-8 from the application data, leaving
                                // out its last 257 bytes.
                                var xmp = enc.ReadString(ms, (int)xmpBlock.ApplicationData.Length - 257);
                                var p = new XmpPacketParser(xmp);
                                this.xmpData = p.Parse();
                            }
                        }
                    } catch (Exception) {
                        // skip xmp
                    }
                }
            }

            // The blocks keep the order they had in the parsed array.
            this.blocks.AddRange(blocks);
            this.hasTrailer = hasTrailer;
            this.activeFrame = activeFrame;
            this.DataLoader = new GifPixelLoader(this);
        }
        /// <summary>
        /// Gets the file format.
        /// </summary>
        /// <value>
        /// The file format.
        /// </value>
        public override FileFormat FileFormat {
            get {
                return FileFormat.Gif;
            }
        }

        /// <summary>
        /// Gets or sets the XMP packaged data.
        /// </summary>
        public override XmpPacketWrapper XmpData {
            get {
                // Backing value for the metadata. SaveData turns it into a fresh XMP application
                // block through UpdateApplicationBlocks.
                return xmpData;
            }
            set {
                this.xmpData = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="GifImage"/> has trailer.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has trailer; otherwise, <c>false</c>.
        /// </value>
        public bool HasTrailer {
            get {
                return this.hasTrailer;
            }

            set {
                this.hasTrailer = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is palette sorted.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is palette sorted; otherwise, <c>false</c>.
        /// </value>
        public bool IsPaletteSorted {
            get {
                // Stored in the screen descriptor flags, so it is written with the descriptor on
                // save.
                return this.screenDescriptor.IsPaletteSorted;
            }

            set {
                this.screenDescriptor.IsPaletteSorted = value;
            }
        }

        /// <summary>
        /// Gets or sets the palette color resolution bits.
        /// </summary>
        /// <value>
        /// The palette color resolution bits.
        /// </value>
        public byte PaletteColorResolutionBits {
            get {
                // Stored in the screen descriptor, so it is written with the descriptor on save.
                return this.screenDescriptor.PaletteColorResolutionBits;
            }

            set {
                this.screenDescriptor.PaletteColorResolutionBits = value;
            }
        }

        /// <summary>
        /// Gets the image width.
        /// </summary>
        /// <value>
        /// The image width.
        /// </value>
        public override int Width {
            get {
                // Follows the active frame, so changing ActiveFrame can change the reported width.
                // The descriptor width is used only when no frame is active.
                if (this.activeFrame != null) {
                    return this.activeFrame.Width;
                }

                return this.screenDescriptor.Width;
            }
        }

        /// <summary>
        /// Gets the image height.
        /// </summary>
        /// <value>
        /// The image height.
        /// </value>
        public override int Height {
            get {
                // Same rule as Width: the active frame's height, or the descriptor height when no
                // frame is active.
                if (this.activeFrame != null) {
                    return this.activeFrame.Height;
                }

                return this.screenDescriptor.Height;
            }
        }

        /// <summary>
        /// Bits per pixel.
        /// </summary>
        /// <returns>
        /// Image color depth.
        /// </returns>
        public override int BitsPerPixel {
            get {
                // Reports 0 when no frame is active.
                int result = 0;
                if (this.activeFrame != null) {
                    result = this.activeFrame.BitsPerPixel;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the blocks.
        /// </summary>
        /// <value>
        /// The blocks.
        /// </value>
        public IGifBlock[] Blocks {
            get {
                // Returns a fresh copy made under the lock, so editing the returned array does not
                // change the image. Use AddBlock, InsertBlock or RemoveBlock to change it.
                lock (this.SyncRoot) {
                    CheckAndAwakeImageIfNeeded();
                    try {
                        return this.GetBlocksArray();
                    } finally {
                        this.DecrementContinuedOperations();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the active frame.
        /// </summary>
        /// <value>
        /// The active frame.
        /// </value>
        public GifFrameBlock ActiveFrame {
            get {
                return this.activeFrame;
            }

            set {
                // Null is accepted and clears the active frame. A non-null frame must already be
                // in this image (Container == this), so add it with AddBlock or InsertBlock first.
                if (value != null) {
                    if (value.Container == null || value.Container != this) {
                        throw new GifImageException("Can't add the frame to an empty image");
                    }
                }

                this.activeFrame = value;
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>
        /// The background color.
        /// </value>
        public override Color BackgroundColor {
            get {
                // Color.Empty is returned when there is no global palette or the stored index is
                // past its end, for example index 20 with a 16-entry palette.
                Color result = Color.Empty;
                if (this.Palette != null && this.screenDescriptor.BackgroundIndex < this.Palette.EntriesCount) {
                    result = this.Palette.GetColor(this.screenDescriptor.BackgroundIndex);
                }

                return result;
            }

            set {
                if (this.Palette != null) {
                    // The color is stored as the index of the nearest palette entry, so the color
                    // read back can differ from the one set. Without a global palette the setter
                    // does nothing.
                    this.screenDescriptor.BackgroundIndex = (byte)this.Palette.GetNearestColorIndex(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the index of the background color.
        /// </summary>
        /// <value>
        /// The index of the background color.
        /// </value>
        public byte BackgroundColorIndex {
            get {
                // Raw index into the global palette. It is not checked against the palette size
                // here; BackgroundColor does that check on read.
                return this.screenDescriptor.BackgroundIndex;
            }

            set {
                this.screenDescriptor.BackgroundIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the pixel aspect ratio.
        /// </summary>
        /// <value>
        /// The pixel aspect ratio.
        /// </value>
        public byte PixelAspectRatio {
            get {
                return this.screenDescriptor.PixelAspectRatio;
            }

            set {
                this.screenDescriptor.PixelAspectRatio = value;
            }
        }

        /// <summary>
        /// Indicates whether all image data is cached.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is cached; otherwise, <c>false</c>.
        /// </value>
        public sealed override bool IsCached {
            get {
                // True only if every block that is a DataStreamSupporter reports cached. Other
                // block kinds are ignored, so an empty block list counts as cached.
                IGifBlock[] blocks = this.GetBlocksArray();
                bool isImageCached = true;
                for (int i = 0; i < blocks.Length; i++) {
                    if (blocks[i] is DataStreamSupporter) {
                        isImageCached = (blocks[i] as DataStreamSupporter).IsCached;
                        if (!isImageCached) break;
                    }
                }

                return isImageCached;
            }
        }

        /// <summary>
        /// Indicates whether the frame has transparent color.
        /// </summary>
        public override bool HasTransparentColor {
            get {
                // Passes through to the active frame with no null check, so an active frame is
                // required.
                return this.activeFrame.HasTransparentColor;
            }
            set {
                this.activeFrame.HasTransparentColor = value;
            }
        }
        /// <summary>
        /// Gets the transparent color.
        /// </summary>
        /// <value>
        /// The transparent color.
        /// </value>
        public override Color TransparentColor {
            get {
                // Read from the active frame, so it needs a non-null active frame and changes when
                // ActiveFrame changes.
                return this.activeFrame.TransparentColor;
            }
        }

        /// <summary>
        /// Returns true if image has background color and it willn't be fully transparent after image resetting to its background color.
        /// </summary>
        public override bool HasBackgroundColor {
            get {
                // True exactly when BackgroundColor gives a real color, which needs a global
                // palette and an in-range background index.
                return this.BackgroundColor != Color.Empty;
            }
        }

        /// <summary>
        /// Gets the image opacity.
        /// </summary>
        /// <value>
        /// The image opacity.
        /// </value>
        public override float ImageOpacity {
            get {
                // Uses the active frame's opacity, falling back to the base value when no frame is
                // active.
                if (activeFrame != null) {
                    return activeFrame.ImageOpacity;
                }

                return base.ImageOpacity;
            }
        }

        /// <summary>
        /// Checks if image is animated
        /// </summary>
        /// <returns>True if image is animated</returns>
        internal override bool HasFrameRecursive() {
            // True if any frame block reports a frame of its own, otherwise the base answer
            // decides. Each read of Blocks takes the lock and copies the list again.
            int i = this.Blocks.Length;
            for (int index = 0; index < i; index++) {
                GifFrameBlock _tempGifFrameBlock = (this.Blocks[index] as GifFrameBlock);
                if (_tempGifFrameBlock != null && _tempGifFrameBlock.HasFrameRecursive())
                    return true;
            }
            return base.HasFrameRecursive();
        }

        /// <summary>
        /// Copy of the list taken without locking; callers that need consistency hold SyncRoot
        /// themselves.
        /// </summary>
        internal IGifBlock[] GetBlocksArray() {
            return blocks.ToArray();
        }

        #region public members
    #region Operation

        /// <summary>
        /// Dithers image using specified method
        /// </summary>
        /// <param name="ditheringMethod">Dithering method</param>
        /// <param name="bitsCount">Bits count</param>
        /// <param name="customPalette">Custom palette</param>
        public override void Dither(DitheringMethod ditheringMethod, int bitsCount, IColorPalette customPalette){
            // Same pattern as the other operations: lock, wake the image if needed, do the work,
            // then DecrementContinuedOperations in finally so the operation count stays balanced
            // even when a frame throws.
            lock (this.SyncRoot)
            {
                CheckAndAwakeImageIfNeeded();
                try
                {
                    // Iterates a snapshot so frames may change while the loop runs. Each frame
                    // dithers on its own, and non-frame blocks are skipped.
                    foreach (IGifBlock block in this.GetBlocksArray())
                    {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null)
                        {
                            frame.Dither(ditheringMethod, bitsCount, customPalette);
                        }
                    }
                }
                finally
                {
                    this.DecrementContinuedOperations();
                }
            }
        }
        /// <summary>
        /// Caches the data.
        /// </summary>
        public sealed override void CacheData() {
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    // Every block that can cache stream data is asked to load it now. Blocks of
                    // other kinds hold nothing to cache.
                    IGifBlock[] blocks = this.GetBlocksArray();

                    for (int i = 0; i < blocks.Length; i++) {
                        if (blocks[i] is DataStreamSupporter) {
                            (blocks[i] as DataStreamSupporter).CacheData();
                        }
                    }
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Rotates or flips image frames
        /// </summary>
        /// <param name="rotateFlip">Rotate flip type</param>
        public void RotateFlipAll(RotateFlipType rotateFlip) {
            // Every frame is rotated or flipped, then the screen size is copied from the active
            // frame. An active frame is required, and frames of different sizes keep their own new
            // sizes.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.VerifyNotDisposed();
                    foreach (IGifBlock block in this.blocks) {
                        if (block is GifFrameBlock) {
                            (block as GifFrameBlock).RotateFlip(rotateFlip);
                        }
                    }

                    this.screenDescriptor.Width = (ushort)this.activeFrame.Width;
                    this.screenDescriptor.Height = (ushort)this.activeFrame.Height;
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Orders the blocks.
        /// </summary>
        public void OrderBlocks() {
            // Only compacts graphics control blocks; other blocks keep their relative order.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.CompactGraphicsControlBlocks();
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Clears the blocks.
        /// </summary>
        public void ClearBlocks() {
            // Detaches every image block and clears the active frame, so pixel access fails until
            // a frame is added and made active.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.ClearBlockList();
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Inserts the block.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="block">The block.</param>
        public void InsertBlock(int index, IGifBlock block) {
            // The index follows List.Insert rules, so values outside 0..Count throw
            // ArgumentOutOfRangeException.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.InsertBlockAt(index, block);
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Adds the block.
        /// </summary>
        /// <param name="block">The block.</param>
        public void AddBlock(IGifBlock block) {
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.InternalAddBlock(block);
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Removes the block.
        /// </summary>
        /// <param name="block">The block.</param>
        public void RemoveBlock(IGifBlock block) {
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.InternalRemoveBlock(block);
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Rotates image. Please note that this is a destructive operation.
        /// You cannot unrotate image after rotating.
        /// </summary>
        /// <param name="rotateFlipType">Type of the rotate flip.</param>
        public override void RotateFlip(RotateFlipType rotateFlipType) {
            // Only the active frame is transformed, yet the screen size follows it. Other frames
            // keep their orientation; use RotateFlipAll to change all of them.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.VerifyNotDisposed();
                    this.activeFrame.RotateFlip(rotateFlipType);
                    this.screenDescriptor.Width = (ushort)this.activeFrame.Width;
                    this.screenDescriptor.Height = (ushort)this.activeFrame.Height;
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Rotates image.
        /// </summary>
        /// <param name="angle">Angle in degrees</param>
        /// <param name="resizeProportionally">Set true if image size must be proportional to its initial size.</param>
        /// <param name="backgroundColor">The background color</param>
        public override void Rotate(float angle, bool resizeProportionally, Color backgroundColor) {
            // Each frame rotates with the same angle and fill color, then the screen size is
            // copied from the active frame's result.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.VerifyNotDisposed();
                    foreach (IGifBlock block in this.blocks) {
                        if (block is GifFrameBlock) {
                            (block as GifFrameBlock).Rotate(angle, resizeProportionally, backgroundColor);
                        }
                    }

                    this.screenDescriptor.Width = (ushort)this.activeFrame.Width;
                    this.screenDescriptor.Height = (ushort)this.activeFrame.Height;
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Resizes the image. Please note that this is a destructive operation.
        /// You cannot change image to its initial size after resizing
        /// </summary>
        /// <param name="newWidth">New width.</param>
        /// <param name="newHeight">New height.</param>
        /// <param name="resizeType">Resize type.</param>
        public override void Resize(int newWidth, int newHeight, ResizeType resizeType) {
            // Both sizes must be positive before any frame is touched, so invalid input leaves the
            // image unchanged.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.VerifyNotDisposed();

                    // check new dimensions
                    if (newWidth <= 0) {
                        throw new ArgumentOutOfRangeException("newWidth", "Width of image can't be less or equal zero");
                    }

                    if (newHeight <= 0) {
                        throw new ArgumentOutOfRangeException("newHeight", "Height of image can't be less or equal zero");
                    }

                    // Every frame is resized to the full new size whatever its earlier size, and
                    // the screen descriptor is set to exactly that size.
                    foreach (IGifBlock block in this.blocks) {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null) {
                            frame.Resize(newWidth, newHeight, resizeType);
                        }
                    }

                    this.screenDescriptor.Width = (ushort)newWidth;
                    this.screenDescriptor.Height = (ushort)newHeight;
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }
        /// <summary>
        /// Same flow as the ResizeType overload, but each frame resizes with the given settings.
        /// </summary>
        public override void Resize(int newWidth, int newHeight, ImageResizeSettings settings) {
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.VerifyNotDisposed();

                    // check new dimensions
                    if (newWidth <= 0) {
                        throw new ArgumentOutOfRangeException("newWidth", "Width of image can't be less or equal zero");
                    }

                    if (newHeight <= 0) {
                        throw new ArgumentOutOfRangeException("newHeight", "Height of image can't be less or equal zero");
                    }

                    foreach (IGifBlock block in this.blocks) {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null) {
                            IColorPalette palette = frame.Palette;
                            frame.Resize(newWidth, newHeight, settings);
                        }
                    }

                    this.screenDescriptor.Width = (ushort)newWidth;
                    this.screenDescriptor.Height = (ushort)newHeight;
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Resizes the proportionally.
        /// </summary>
        /// <param name="newWidth">New width.</param>
        /// <param name="newHeight">New height.</param>
        /// <param name="resizeType">Type of the resize.</param>
        public void ResizeProportional(int newWidth, int newHeight, ResizeType resizeType) {
            // Scales every frame by the ratio between the requested size and the active frame's
            // size, rounding each result.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.VerifyNotDisposed();

                    // Example: an active frame of 100x50 resized to 200x100 gives ratios of 2.0
                    // each, and a 30x20 frame becomes (int)(60 + 0.5) = 60 by (int)(40 + 0.5) =
                    // 40.
                    double widthDiff = (double)newWidth / (double)this.Width;
                    double heightDiff = (double)newHeight / (double)this.Height;

                    foreach (IGifBlock block in this.blocks) {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null) {
                            int width = (int)((widthDiff * frame.Width) + 0.5);
                            int height = (int)((heightDiff * frame.Height) + 0.5);
                            frame.Resize(width, height, resizeType);
                        }
                    }

                    // The screen takes the exact requested size even when rounding gives frames a
                    // slightly different size.
                    this.screenDescriptor.Width = (ushort)newWidth;
                    this.screenDescriptor.Height = (ushort)newHeight;
                }
                finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Crops image. Please note that this is a destructive operation.
        /// You cannot restore cropped part of image after cropping
        /// </summary>
        /// <param name="rectangle">Cropping rectangle.</param>
        public override void Crop(Rectangle rectangle) {
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    this.VerifyNotDisposed();
                    // Empty rectangles and negative coordinates or sizes are rejected first, then
                    // the rectangle must lie inside Bounds.
                    if (rectangle.IsEmpty || rectangle.X < 0 || rectangle.Y < 0 || rectangle.Width < 0
                        || rectangle.Height < 0) {
                        throw new ArgumentException("Rectangle is 0x0 or otherwise incorrect", "rectangle");
                    }

                    if (!this.Bounds.Contains(rectangle)) {
                        throw new ArgumentException("Rectangle is outside the image boundaries", "rectangle");
                    }

                    // Counts frames only, not all blocks, so the number in the wrapped exception
                    // is the position among frames.
                    int index = 0;
                    foreach (IGifBlock block in this.blocks) {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null) {
                            try {
                                frame.Crop(rectangle);
                            } catch (Exception ex) {
                                throw new Aspose.PSD.CoreExceptions.ImageException("Exception on processing frame " + index, ex);
                            }

                            index++;
                        }
                    }

                    this.screenDescriptor.Width = (ushort)rectangle.Width;
                    this.screenDescriptor.Height = (ushort)rectangle.Height;
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Converts image to grayscale.
        /// </summary>
        public override void Grayscale() {
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    // The delegate is created once and kept in a static field. Later calls, on any
                    // GifImage, reuse it.
                    if (gifBlocksProcessor == null) {
                        gifBlocksProcessor = new PaletteTransform(GrayscaleProcessor);
                    }

                    // Grayscale is applied to palette entries only; frame pixel data is not
                    // touched.
                    this.ProcessBlocks(gifBlocksProcessor);
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }

        /// <summary>
        /// Gives the palette entries to the threshold search as one row, so each entry counts once
        /// however many pixels use it. The result then goes to BinarizeProcessor.
        /// </summary>
        private void OtsuProcessor(ref int[] rawData, IColorPalette palette) {
            int[][] pix = { rawData };
            byte g = PixelsAdjustment.GetMinimalBinarizationThreshold(pix);
            this.BinarizeProcessor(rawData, g);
        }

        /// <summary>
        /// Turns each entry into a luminance with the Rec. 709 weights, then sets it to white if
        /// above the threshold or black otherwise, keeping alpha. Example: 0xFF808080 gives 128,
        /// which becomes 255 at threshold 127.
        /// </summary>
        private void BinarizeProcessor(int[] rawData, byte threshold) {
            for (int i = 0; i < rawData.Length; i++) {
                int color = rawData[i];

                // according to RGB to Gray conversion
                byte pixel = (byte)(0.2126 * ((color >> 16) & 0xff) + 0.7152 * ((color >> 8) & 0xff) + 0.0722 * (color & 0xff));

                if (pixel > threshold) {
                    pixel = 255;
                } else {
                    pixel = 0;
                }

                // Alpha is kept from the source entry, and the same gray value is written into the
                // red, green and blue bytes.
                rawData[i] = color & unchecked((int)0xff000000) | pixel << 16 | pixel << 8 | pixel;
            }
        }

        /// <summary>
        /// Runs a palette transform over each frame. A frame with its own palette gets that palette
        /// replaced. A frame without one reads and replaces the global palette, so the global
        /// palette goes through bp once for each such frame.
        /// </summary>
        private void ProcessBlocks(PaletteTransform bp) {
            this.VerifyNotDisposed();
            int index = 0;
            foreach (IGifBlock block in this.blocks) {
                GifFrameBlock frame = block as GifFrameBlock;
                if (frame != null) {
                    try {
                        int[] rawdata;
                        IColorPalette palette;
                        if (frame.Palette != null) {
                            rawdata = frame.Palette.Argb32Entries;
                            palette = frame.Palette;
                        } else {
                            rawdata = this.Palette.Argb32Entries;
                            palette = this.Palette;
                        }

                        if (bp != null) {
                            // The delegate takes the array by ref, so a transform may replace it.
                            // The possibly new array is what becomes the palette.
                            bp(ref rawdata, palette);
                        }

                        if (frame.Palette != null) {
                            frame.Palette = new ColorPalette(rawdata);
                        } else {
                            this.Palette = new ColorPalette(rawdata);
                        }
                    } catch (Exception ex) {
                        // Wraps the failure with the frame's position among frames. Frames before
                        // it have already been changed.
                        throw new Aspose.PSD.CoreExceptions.ImageException("Exception on processing frame " + index, ex);
                    }

                    index++;
                }
            }
        }

        /// <summary>
        /// Converts image to black-white using fixed threshold value for conversion
        /// </summary>
        /// <param name="threshold">Threshold value</param>
        public override void BinarizeFixed(byte threshold) {
            // The threshold travels to the delegate through a ThresholdContext instance, because
            // PaletteTransform has no threshold parameter.
            PaletteTransform bp = null;
            ThresholdContext minthresholdcalculator = new ThresholdContext();
            minthresholdcalculator.Threshold = threshold;
            minthresholdcalculator.Owner = this;
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    if (bp == null) {
                        bp = new PaletteTransform(minthresholdcalculator.threshold_processor);
                    }

                    // Binarization is applied to palette entries, not to pixels.
                    this.ProcessBlocks(bp);
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }
        /// <summary>
        /// Binarizes the image with Otsu filter
        /// </summary>
        public override void BinarizeOtsu() {
            // The threshold is computed separately for each palette passed in, through
            // OtsuProcessor.
            PaletteTransform bp = null;

            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    if (bp == null) {
                        bp = new PaletteTransform(OtsuProcessor);
                    }

                    this.ProcessBlocks(bp);
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }
        public override void BinarizeBradley(Double brightnessDifference) {
            // Passes this image and the brightness difference to the invoker from RuntimeBridge,
            // together with the library id and an identifier string. No processing happens in this
            // class.
            object[] parameters = new object[] { this, brightnessDifference };
            RuntimeBridge.GetInvoker().Invoke(RuntimeBridge.GetLibraryId(), "DJs>PC27M1", parameters);
        }

        /// <summary>
        /// Adjusts the brightness.
        /// </summary>
        /// <param name="brightness">The brightness.</param>
        public override void AdjustBrightness(int brightness) {
            // Guarded by CheckNotCaching and ReleaseNotCaching instead of the wake and decrement
            // pair. Release runs in finally, even when a frame throws.
            lock (this.SyncRoot) {
                try {
                    CheckNotCaching(true);
                    VerifyNotDisposed();
                    int index = 0;
                    // Makes sure the global palette is adjusted only once, however many frames
                    // share it.
                    bool isPaletteSet = false;
                    foreach (IGifBlock block in this.blocks) {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null) {
                            try {
                                int[] rawdata;
                                if (frame.Palette != null) {
                                    rawdata = frame.Palette.Argb32Entries;
                                } else {
                                    rawdata = this.Palette.Argb32Entries;
                                }

                                // Only palette entries change. Each frame's pixel indices stay as
                                // they are and now point to adjusted colors.
                                PixelsAdjustment.AdjustBrightness(rawdata, brightness);
                                if (frame.Palette != null) {
                                    frame.Palette = new ColorPalette(rawdata);
                                } else if (!isPaletteSet) {
                                    this.Palette = new ColorPalette(rawdata);
                                    isPaletteSet = true;
                                }
                            } catch (Exception ex) {
                                throw new Aspose.PSD.CoreExceptions.ImageException("Exception on processing frame " + index, ex);
                            }

                            index++;
                        }
                    }
                } finally {
                    ReleaseNotCaching(true);
                }
            }
        }

        /// <summary>
        /// Adjusts the contrast.
        /// </summary>
        /// <param name="contrast">The contrast.</param>
        public override void AdjustContrast(float contrast) {
            // Unlike brightness, contrast also rewrites pixels: each frame's pixels are loaded,
            // the palette entries are adjusted, and the pixels are mapped onto the new palette and
            // saved.
            lock (this.SyncRoot) {
                try {
                    CheckNotCaching(true);
                    VerifyNotDisposed();
                    int index = 0;
                    bool isPaletteSet = false;

                    IColorPalette paletteOriginal, paletteTmp;

                    foreach (IGifBlock block in this.blocks) {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null) {
                            try {
                                // The rectangle uses the image Width and Height, which are the
                                // active frame's size, for every frame.
                                Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
                                int[] pixels = frame.LoadArgb32Pixels(rect);
                                if(frame.Palette != null)
                                {
                                    paletteOriginal = frame.Palette;
                                }
                                else
                                {
                                    paletteOriginal = this.Palette;
                                }
                                int[] argb32EntriesOriginal = paletteOriginal.Argb32Entries;

                                PixelsAdjustment.AdjustContrast(argb32EntriesOriginal, contrast);

                                paletteTmp = new ColorPalette(argb32EntriesOriginal);

                                if (frame.Palette != null) {
                                    frame.Palette = paletteTmp;
                                    
                                    // Each pixel keeps its palette position and takes the adjusted
                                    // color at that position, so saving the result leaves the
                                    // pixels as palette indices.
                                    int[] convertedPixels = this.ConvertPixelToAnotherPalette(paletteOriginal, paletteTmp, pixels);
                                    frame.SaveArgb32Pixels(rect, convertedPixels);
                                } else if (!isPaletteSet) {
                                    // The global palette is handled once. Later frames without a
                                    // palette of their own are skipped because isPaletteSet is now
                                    // true.
                                    this.Palette = paletteTmp;

                                    int[] convertedPixels = this.ConvertPixelToAnotherPalette(paletteOriginal, paletteTmp, pixels);
                                    // Saved through the image rather than through the frame.
                                    this.SaveArgb32Pixels(rect, convertedPixels);

                                    isPaletteSet = true;
                                }
                            } catch (Exception ex) {
                                Aspose.PSD.CoreExceptions.ImageException pe = new Aspose.PSD.CoreExceptions.ImageException("Exception on processing frame " + index, ex);
                                throw pe;
                            }

                            index++;
                        }
                    }
                } finally {
                    ReleaseNotCaching(true);
                }
            }
        }

        /// <summary>
        /// Adjusts the gamma.
        /// </summary>
        /// <param name="gammaRed">The gamma red.</param>
        /// <param name="gammaGreen">The gamma green.</param>
        /// <param name="gammaBlue">The gamma blue.</param>
        public override void AdjustGamma(float gammaRed, float gammaGreen, float gammaBlue) {
            // Same flow as AdjustContrast, with a gamma adjustment for each channel applied to the
            // palette entries, then the pixels are mapped onto the new palette.
            lock (this.SyncRoot) {
                try {
                    CheckNotCaching(true);
                    VerifyNotDisposed();
                    int index = 0;
                    bool isPaletteSet = false;

                    IColorPalette paletteOriginal, paletteTmp;

                    foreach (IGifBlock block in this.blocks) {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null) {
                            try {
                                Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
                                int[] pixels = frame.LoadArgb32Pixels(rect);
                                if (frame.Palette != null) {
                                    paletteOriginal = frame.Palette;
                                } else {
                                    paletteOriginal = this.Palette;
                                }
                                // The adjustment runs on this entry array, and the new
                                // ColorPalette is built from it.
                                int[] argb32EntriesOriginal = paletteOriginal.Argb32Entries;

                                PixelsAdjustment.AdjustGamma(argb32EntriesOriginal, gammaRed, gammaGreen, gammaBlue);

                                paletteTmp = new ColorPalette(argb32EntriesOriginal);

                                if (frame.Palette != null) {
                                    frame.Palette = paletteTmp;

                                    int[] convertedPixels = this.ConvertPixelToAnotherPalette(paletteOriginal, paletteTmp, pixels);
                                    frame.SaveArgb32Pixels(rect, convertedPixels);
                                } else if (!isPaletteSet) {
                                    this.Palette = paletteTmp;

                                    int[] convertedPixels = this.ConvertPixelToAnotherPalette(paletteOriginal, paletteTmp, pixels);
                                    this.SaveArgb32Pixels(rect, convertedPixels);

                                    isPaletteSet = true;
                                }
                            } catch (Exception ex) {
                                Aspose.PSD.CoreExceptions.ImageException pe = new Aspose.PSD.CoreExceptions.ImageException("Exception on processing frame " + index, ex);
                                throw pe;
                            }

                            index++;
                        }
                    }
                } finally {
                    ReleaseNotCaching(true);
                }
            }
            
        }

        /// <summary>
        /// Adjusts the gamma.
        /// </summary>
        /// <param name="gamma">The gamma.</param>
        public override void AdjustGamma(float gamma) {
            // Uses one gamma value for red, green and blue.
            this.AdjustGamma(gamma, gamma, gamma);
        }

        /// <summary>
        /// Applies filter with specified options.
        /// Please note that this is a destructive operation.
        /// You cannot restore image state after applying filter
        /// </summary>
        /// <param name="rectangle">Filtering area rectangle.</param>
        /// <param name="options">Filter options.</param>
        public override void Filter(Rectangle rectangle, FilterOptionsBase options) {
            // Filters every frame over the same rectangle, then rebuilds the global palette from
            // the filtered active frame.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    VerifyNotDisposed();
                    foreach (IGifBlock block in this.blocks) {
                        GifFrameBlock frame = block as GifFrameBlock;
                        if (frame != null) {
                            frame.Filter(rectangle, options);
                        }
                    }

                    if (Palette != null) {
                        // Keeps the current entry count, so the power-of-two rule in
                        // OnPaletteChanging still holds. A null result leaves the palette
                        // unchanged.
                        IColorPalette palette = AdjustPalette.GetAdjustedPalette(activeFrame, Palette.EntriesCount);
                        if (palette != null)
                            Palette = palette;
                    }
                } finally {
                    this.DecrementContinuedOperations();
                }
            }
        }
            /// <summary>
            /// Replaces the color of the matching.
            /// </summary>
            /// <param name="oldColorArgb">The old color argb.</param>
            /// <param name="oldColorDiff">The old color diff.</param>
            /// <param name="newColorArgb">The new color argb.</param>
        public override void ReplaceColor(int oldColorArgb, byte oldColorDiff, int newColorArgb) {
            // Takes no lock of its own. It works over the snapshot from Blocks, and each frame
            // does its own replacement.
            this.VerifyNotDisposed();
            foreach (IGifBlock block in this.Blocks) {
                GifFrameBlock frame = block as GifFrameBlock;
                if (frame != null) {
                    frame.ReplaceColor(oldColorArgb, oldColorDiff, newColorArgb);
                }
            }
        }

        /// <summary>
        /// Replaces the color of the non transparent.
        /// </summary>
        /// <param name="newColorArgb">The new color argb.</param>
        public override void ReplaceNonTransparentColors(int newColorArgb) {
            // Like ReplaceColor, it works over a snapshot and gives each frame the same new color.
            this.VerifyNotDisposed();
            foreach (IGifBlock block in this.Blocks) {
                GifFrameBlock frame = block as GifFrameBlock;
                if (frame != null) {
                    frame.ReplaceNonTransparentColors(newColorArgb);
                }
            }
        }

        internal void CompactGraphicsControlBlocks() {
            this.VerifyNotDisposed();
            int i, j, opidx;
            List<int> opBlocks = new List<int>();
            // Removes surplus graphics control blocks. When several of them come before the next
            // frame or plain-text block, the last is kept and the earlier ones are marked for
            // removal. Other block kinds in between are skipped and kept. Example: [GCB0, GCB1,
            // App2, GCB3, Frame4] marks 0 and 1, leaving [App2, GCB3, Frame4].
            for (opidx = 0; opidx < blocks.Count; opidx++) {
                IGifBlock block = blocks[opidx];

                if (block is GifGraphicsControlBlock) {
                    List<int> opAssignment = new List<int> { opidx };
                    for (i = opidx + 1; i < blocks.Count; i++) {
                        IGifBlock nextBlock = blocks[i];

                        if (nextBlock is GifGraphicsControlBlock) {
                            opAssignment.Add(i);
                        } else if (nextBlock is GifFrameBlock || nextBlock is GifPlainTextRenderingBlock) {
                            opAssignment.RemoveAt(opAssignment.Count - 1);
                            opBlocks.AddRange(opAssignment);
                            // The outer loop then moves past the frame or plain-text block, so
                            // scanning continues after it.
                            opidx = i;
                            break;
                        }
                    }

                    // A run of graphics control blocks with no following frame or plain-text block
                    // ends the scan, and those trailing blocks are kept.
                    if (i == blocks.Count) {
                        break;
                    }
                }
            }

            // Indices were collected in ascending order, so removing them from last to first keeps
            // the remaining indices valid.
            for (j = opBlocks.Count - 1; j >= 0; j--) {
                int opBlockIndex = opBlocks[j];
                // Any removed block that is an Image is detached from this container before it
                // leaves the list.
                Image imgBlock = blocks[opBlockIndex] as Image;
                if (imgBlock != null) {
                    ((Asset)imgBlock).Container = null;
                }

                blocks.RemoveAt(opBlockIndex);
            }
        }

        internal void ClearBlockList() {
            this.VerifyNotDisposed();
            // Every image block is detached first, so each can be added to another image
            // afterwards.
            foreach (IGifBlock block in this.blocks) {
                Image blockImage = block as Image;
                if (blockImage != null) {
                    ((Asset)blockImage).Container = null;
                }
            }

            this.blocks.Clear();
            this.activeFrame = null;
        }

        /// <summary>
        /// Insert rule: a null block is refused, and an image block owned by another container is
        /// refused. Ownership is set only after the list insert succeeds.
        /// </summary>
        internal void InsertBlockAt(int index, IGifBlock block) {
            this.VerifyNotDisposed();
            if (block == null) {
                throw new ArgumentNullException("block");
            }

            Image blockImage = block as Image;
            if (blockImage != null && blockImage.Container != null && blockImage.Container != this) {
                throw new ArgumentOutOfRangeException("block", "Image already added to another container");
            }

            this.blocks.Insert(index, block);
            if (blockImage != null) {
                ((Asset)blockImage).Container = this;
            }
        }

        /// <summary>
        /// Append rule, matching InsertBlockAt: null is refused, an image block owned by another
        /// container is refused, and the block is then adopted.
        /// </summary>
        private void InternalAddBlock(IGifBlock block) {
            this.VerifyNotDisposed();
            if (block == null) {
                throw new ArgumentNullException("block");
            }

            Image blockImage = block as Image;
            if (blockImage != null && blockImage.Container != null && blockImage.Container != this) {
                throw new ArgumentOutOfRangeException("block", "Image already added to another container");
            }

            this.blocks.Add(block);
            if (blockImage != null) {
                ((Asset)blockImage).Container = this;
            }
        }

        /// <summary>
        /// An image block must be owned by this image. Non-image blocks are not checked, and
        /// List.Remove drops only the first match, doing nothing when the block is absent.
        /// </summary>
        private void InternalRemoveBlock(IGifBlock block) {
            this.VerifyNotDisposed();
            if (block == null) {
                throw new ArgumentNullException("block");
            }

            Image blockImage = block as Image;
            if (blockImage != null && blockImage.Container != this) {
                throw new ArgumentOutOfRangeException("block", "Image is not contained by this GIF image");
            }

            this.blocks.Remove(block);
            if (blockImage != null) {
                ((Asset)blockImage).Container = null;
            }

            // Removing the active frame leaves no active frame, so Width and Height fall back to
            // the descriptor, and pixel loading fails until one is set.
            if (this.activeFrame == block) {
                this.activeFrame = null;
            }
        }

        /// <summary>
        /// Rebuilds the XMP block before saving. Existing XMP blocks are collected first and
        /// removed afterwards, because removing items from a List while enumerating it throws.
        /// </summary>
        private void UpdateApplicationBlocks() {
            List<IGifBlock> appBlocksForRemove = new List<IGifBlock>();
            byte[] xmpBytes = System.Text.Encoding.ASCII.GetBytes("XMP");

            foreach (IGifBlock block in this.blocks) {
                GifApplicationExtensionBlock xmpBlock = block as GifApplicationExtensionBlock;
                if (xmpBlock != null && xmpBlock.ApplicationIdentifier == "XMP Data" && xmpBlock.ApplicationAuthenticationCode.Length == 3 &&
                    xmpBlock.ApplicationAuthenticationCode[0] == xmpBytes[0] &&
                    xmpBlock.ApplicationAuthenticationCode[1] == xmpBytes[1] &&
                    xmpBlock.ApplicationAuthenticationCode[2] == xmpBytes[2]) {
                    appBlocksForRemove.Add(xmpBlock);
                }
            }

            foreach (IGifBlock block in appBlocksForRemove) {
                this.InternalRemoveBlock(block);
            }

            // With metadata present, a single new XMP block holding the current packet as UTF-8 is
            // appended after all other blocks. With no metadata, the XMP blocks are only removed.
            if (this.xmpData != null) {
                var xmp = this.xmpData.GetPacket();
                var bytedata = System.Text.Encoding.UTF8.GetBytes(xmp);
                var newBlock = new GifApplicationExtensionBlock();
                newBlock.ApplicationIdentifier = "XMP Data";
                newBlock.ApplicationAuthenticationCode = xmpBytes;
                newBlock.ApplicationData = bytedata;
                this.InternalAddBlock(newBlock);
            }
        }

        /// <summary>
        /// Converts each palette entry to gray with the Rec. 709 luminance weights and keeps alpha.
        /// Example: pure red 0xFFFF0000 gives (byte)(0.2126 * 255) = 54, so the entry becomes
        /// 0xFF363636.
        /// </summary>
        private static void GrayscaleProcessor(ref int[] rawData, IColorPalette palette) {
            for (int i = 0; i < rawData.Length; i++) {
                int color = rawData[i];

                // according to RGB to Gray conversion
                byte c = (byte)(0.2126 * ((color >> 16) & 0xff) + 0.7152 * ((color >> 8) & 0xff) + 0.0722 * (color & 0xff));

                rawData[i] = color & unchecked((int)0xff000000) | c << 16 | c << 8 | c;
            }
        }

        /// <summary>
        /// Proportional width and height resizes are marked for recursion, and every other
        /// operation falls back to the base decision.
        /// </summary>
        protected override bool DoUseRecursion(ImageOperation operation) {
            if (operation == ImageOperation.ResizeHeightProportionally || operation == ImageOperation.ResizeWidthProportionally) {
                return true;
            }

            return base.DoUseRecursion(operation);
        }
    #endregion

        /// <summary>
        /// Saves the image.
        /// </summary>
        /// <param name="stream">The stream.</param>
        protected override void SaveData(Stream stream) {
            // Write order: screen descriptor, global palette as 24-bit RGB, refreshed XMP block,
            // every block in list order, then the optional trailer byte.
            this.VerifyNotDisposed();
            this.UpdateMetadata();
            using (StreamContainer streamContainer = new StreamContainer(stream)) {
                try {
                    this.screenDescriptor.Save(streamContainer);

                    if (this.Palette != null) {
                        // The global palette follows the descriptor directly. It is written only
                        // when a global palette exists, so that matches the table flag set by
                        // OnPaletteChanged.
                        PaletteSaveHelper.SavePaletteAsRgb24(streamContainer, this.Palette);
                    }
                    // XMP is refreshed here, after the descriptor is written, so the saved block
                    // reflects the current XmpData. This also changes the image's own block list.
                    UpdateApplicationBlocks();
                    foreach (IGifBlock block in this.blocks) {
                        block.Save(streamContainer.Stream);
                    }

                    if (this.hasTrailer) {
                        // 0x3B is the GIF trailer byte that ends the data stream.
                        streamContainer.WriteByte(0x3b);
                    }
                    // Setting Length to Position cuts off any leftover bytes when the stream held
                    // longer data before.
                    streamContainer.Length = streamContainer.Position;
                } finally {
                    StreamContainerManager.GetInstance().ReleaseStreamContainer(streamContainer);
                }
            }
        }

        protected override void SavePixelsInternal(Rectangle rectangle, int[] pixels) {
            // Pixel writes go only to the active frame, so one must be set.
            if (this.activeFrame == null) {
                throw new GifImageException("Can't save palette to empty image");
            }

            this.activeFrame.SaveArgb32Pixels(rectangle, pixels);
        }

        protected override void OnPaletteChanging(IColorPalette oldPalette, IColorPalette newPalette) {
            // A palette must have a power-of-two size from 2 to 256, for example 16 is accepted
            // and 100 throws. A null palette is allowed and means no global table.
            if (newPalette != null
                && newPalette.EntriesCount != 2 && newPalette.EntriesCount != 4
                && newPalette.EntriesCount != 8 && newPalette.EntriesCount != 16
                && newPalette.EntriesCount != 32 && newPalette.EntriesCount != 64
                && newPalette.EntriesCount != 128 && newPalette.EntriesCount != 256) {
                throw new GifImageException("Gif image can contain palette with the colors count set to 2, 4, 8, 16, 32, 64, 128 or 256");
            }

            base.OnPaletteChanging(oldPalette, newPalette);
        }

        protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette) {
            // The descriptor updates its table flags from the new palette before the base class is
            // notified.
            this.screenDescriptor.SetPalette(newPalette);
            base.OnPaletteChanged(oldPalette, newPalette);
        }

        protected override void ReleaseManagedResources() {
            // Each block that implements IDisposable is disposed under the lock, then the list is
            // emptied. The active frame is cleared and the base resources are released after that.
            lock (this.SyncRoot) {
                CheckAndAwakeImageIfNeeded();
                try {
                    foreach (IGifBlock block in this.blocks) {
                        IDisposable disposableBlock = block as IDisposable;
                        if (disposableBlock != null) {
                            disposableBlock.Dispose();
                        }
                    }

                    this.blocks.Clear();
                } finally {
                    this.DecrementContinuedOperations();
                }
            }

            this.activeFrame = null;
            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Factory used when building an image from parsed parts. It hands everything to the
        /// private constructor unchanged.
        /// </summary>
        internal static GifImage Create(GifScreenDescriptor screenDescriptor, IGifBlock[] blocks, IColorPalette globalPalette, bool hasTrailer, GifFrameBlock activeFrame) {
            return new GifImage(screenDescriptor, blocks, globalPalette, hasTrailer, activeFrame);
        }

        internal override void NotifyChanged(object loadOptions) {
            // Passes this image and the load options to the invoker from RuntimeBridge, together
            // with the library id and an identifier string.
            object[] parameters = new object[] { this, loadOptions };
            RuntimeBridge.GetInvoker().Invoke(RuntimeBridge.GetLibraryId(), "DJs@AC27L`", parameters);
        }

        /// <summary>
        /// Maps each pixel to the nearest entry of the original palette, then replaces it with the
        /// new palette's entry at that same index. Example: a pixel nearest original entry 5
        /// becomes new entry 5.
        /// </summary>
        private int[] ConvertPixelToAnotherPalette(IColorPalette originalPalette, IColorPalette newPalette, int[] pixels)
        {
            int i;

            byte[] convertedIndexes = new byte[pixels.Length];
            int[] convertedPixels = new int[pixels.Length];

            int index = -1;
            // A hash table built over the original palette gives the nearest index for each pixel.
            CombinedHashTable table = new CombinedHashTable(originalPalette);
            foreach (int pixel in pixels)
            {
                index++;

                // The index is stored as a byte, which holds every index of a palette with up to
                // 256 entries.
                byte newIndex = (byte)table.GetNearestColorIndex(pixel);
                convertedIndexes[index] = newIndex;
            }

            for (i = 0; i < pixels.Length; i++)
            {
                // The new palette must have at least as many entries as the highest index used.
                // Both callers build it from the same entry array, so the counts match.
                convertedPixels[i] = newPalette.Argb32Entries[convertedIndexes[i]];
            }

            return convertedPixels;
        }
        #endregion

        /// <summary>
        /// Palette transform that takes the entry array by ref, so it may change it in place or
        /// replace it. The palette argument is the source palette for context.
        /// </summary>
        internal delegate void PaletteTransform(ref int[] rawData, IColorPalette palette);   
        /// <summary>
        /// Carries a fixed threshold into a PaletteTransform-shaped method for BinarizeFixed.
        /// </summary>
        private sealed class ThresholdContext
        {
            public GifImage Owner;
            public byte Threshold;
            /// <summary>
            /// Same luminance rule as BinarizeProcessor, using the stored Threshold: strictly above
            /// it gives white, otherwise black, and alpha is kept.
            /// </summary>
            public void threshold_processor(ref int[] pixels, IColorPalette palette) {
                for (int i = 0; i < pixels.Length; i++) {
                    int color = pixels[i];

                    byte c = (byte)(0.2126 * ((color >> 16) & 0xff) + 0.7152 * ((color >> 8) & 0xff) + 0.0722 * (color & 0xff));

                    if (c > this.Threshold) {
                        c = 255;
                    } else {
                        c = 0;
                    }

                    pixels[i] = color & unchecked((int)0xff000000) | c << 16 | c << 8 | c;
                }
            }
        }

        /// <summary>
        /// Passes pixel and raw-data requests to the owning image's active frame, read anew on
        /// every call, so changing ActiveFrame redirects later loads.
        /// </summary>
        private sealed class GifPixelLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader {
            private readonly GifImage image;

            public GifPixelLoader(GifImage image) {
                this.image = image;
            }

            #region Implementation of IRasterImageRawDataLoader

            public bool IsRawDataAvailable {
                get {
                    // Dereferences the active frame without a check, so it needs a frame to be
                    // active.
                    return this.image.activeFrame.IsRawDataAvailable;
                }
            }

            public RawDataSettings RawDataSettings {
                get {
                    return this.image.activeFrame.RawDataSettings;
                }
            }

            #endregion
            #region Pixel loading

            public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialRow) {
                // Fails with a GIF-specific exception instead of a null reference when no frame is
                // active.
                if (this.image.activeFrame == null) {
                    throw new GifImageException("Active frame is null.");
                }

                this.image.activeFrame.LoadPartialArgb32Pixels(rectangle, partialRow);
            }
            public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader loader) {
                // Has no null check, unlike the Argb32 path, so it needs an active frame.
                this.image.activeFrame.LoadRawData(rectangle, rawDataSettings, loader);
            }
            #endregion
        }
    }
}
