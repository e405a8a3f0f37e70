using System;
using System.Diagnostics.CodeAnalysis;

/// <summary>
/// Renders image areas slice by slice within a memory budget.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming", Justification = "System style.")]
[SuppressMessage("ReSharper", "ConvertToAutoProperty", Justification = "System style")]
internal sealed class TileRenderer : TileRendererBase<o2>
{
    // Destination area
    private ImageRegion targetArea;

    // Source area
    private ImageRegion sourceArea;

    private PixelTransform transform;
    private readonly DecodeOptions decodeOptions;

    // Memory budget
    private MemoryBudget memoryBudget;

    /// <summary>
    /// Initializes a new instance of the <see cref="TileRenderer" /> class.
    /// </summary>
    /// <param name="aparams">Source.</param>
    /// <param name="data">Target processor.</param>
    /// <param name="map">Call context.</param>
    /// <param name="zeroFillingPossible">Tile request.</param>
    /// <param name="readBuffers">Decode options.</param>
    public TileRenderer(o2 aparams, IProcessor data, CallContext map, TileRequest zeroFillingPossible, DecodeOptions readBuffers)
        : base(aparams, data, map, zeroFillingPossible, readBuffers)
    {
        this.decodeOptions = readBuffers;
    }

    /// <summary>
    /// Gets the memory budget.
    /// </summary>
    public MemoryBudget GetTarget()
    {
        return this.memoryBudget;
    }

    /// <summary>
    /// Sets the memory budget.
    /// </summary>
    public void SetTarget(MemoryBudget value)
    {
        this.memoryBudget = value;
    }

    /// <summary>
    /// Renders the specified area.
    /// </summary>
    /// <param name="area">Area to render.</param>
    public override void RenderTile(ImageRegion area)
    {
        try
        {
            // Get option
            DecoderOptions options = guj.kez();

            // Get cancellation check
            ICancelCheck cancelCheck = CancelProvider.d();

            // Wait
            lock (options.kvl().eziFhaKRuJLLYSPmFpQE())
            {
                // Refresh
                options.kvl().jfk();

                // Save link
                guj.d(this);

                // Create buffer
                guj.d(options.kvl(), area, -1, -1, -1, false);

                // Clear buffers
                guj.mpc();

                // The requested area is clamped to the image bounds before the slices are
                // computed.
                area = ImageRegion.Intersect(new ImageRegion(0, 0, (int)options.kvd().npw(), (int)options.kvd().npy()), area);

                // Calculate line length and bytes per strip
                int lineLength = IntMath.AlignUp(options.kvd().npw(), 8 * options.kvd().npx()) * guj.v();
                int linesPerSlice = 8 * options.kvd().t();
                // Index of the last slice in the image, e.g. 100 lines with 16 lines per slice
                // gives ceil(100/16)-1 = 6.
                int maxLine = IntMath.CeilDivide(options.kvd().npy(), linesPerSlice) - 1;

                // Start line and end line (not included)
                int startLine = area.B();
                int endLine = area.m();
                int currentLine = area.B() / linesPerSlice;
                // Last slice touched by the area; the end line is exclusive, so an end of 32 with
                // 16 lines per slice gives slice 1.
                int endLineSlice = IntMath.CeilDivide(area.m(), linesPerSlice) - 1;

                // Upper bound for regrowing the slice count after a pass that was halved.
                int savedMaxLineSlice = endLineSlice;

                // Lines capcity
                int slicesCount = endLineSlice - currentLine + 1;

                // Area for compress
                ImageRegion compressArea = default(ImageRegion);

                // Loop while buffer not done
                while (startLine < area.m())
                {
                    // Cancel rendering
                    if (cancelCheck != null && cancelCheck.RViFd())
                    {
                        throw new ChainedException(ResourceStrings.GetString(-1405730447));
                    }

                    try
                    {
                        // Get reading limits
                        compressArea.n(area.n());
                        compressArea.B(startLine);
                        compressArea.c(area.c());
                        compressArea.t(endLine - startLine);

                        // We need up to 50% of free memory
                        int progressMemory = (int)this.GetTarget().GetObjectSize(this) / 2;
                        // The limit is half of the budget size, further limited by the chunk size;
                        // zero or negative turns the check off.
                        progressMemory = MemoryBudget.MinPositive(progressMemory, IntArrayChunker.d());

                        // Check the data limit
                        if (progressMemory > 0 && this.EstimateMemory(currentLine, endLineSlice, maxLine, lineLength, linesPerSlice, compressArea) > progressMemory)
                        {
                            // Check is it's last single line
                            if (currentLine != endLineSlice)
                            {
                                // not very optimal
                                throw new OutOfMemoryException();
                            }
                        }

                        // Set Buffer Parameters
                        this.targetArea = new ImageRegion(0, currentLine * linesPerSlice, lineLength, slicesCount * linesPerSlice);
                        this.sourceArea = compressArea;

                        // Clear
                        this.PrepareBuffers(slicesCount, lineLength, linesPerSlice);

                        // Process
                        guj.d(currentLine, endLineSlice, maxLine, compressArea);

                        // Update Event
                        this.GetTarget().CollectIfUsed();
                    }
                    catch (OutOfMemoryException) // There are no buffers in lines
                    {
                        // There are no buffers of desired size available.
                        int k;
                        if (guj.d() != null)
                        {
                            for (k = 0; k < options.kvd().npt().Length; k++)
                            {
                                // Buffers are dropped before retrying so the smaller allocation
                                // can reuse the freed memory.
                                guj.d()[k] = null; // Release buffers
                            }
                        }

                        // We can decrease task size and try again.
                        if (slicesCount > 1)
                        {
                            // Decrease slice count twice
                            slicesCount >>= 1;

                            // Calc last line of slice again
                            endLineSlice = currentLine + slicesCount - 1;

                            // Calc positions
                            endLine = Math.Min((endLineSlice + 1) * linesPerSlice, area.m());

                            // And try again
                            continue;
                        }

                        // We cannot allocate memory so hot that we have to give up
                        throw;
                    }

                    // Reached only after success; a retry continues before this line with the same
                    // start.
                    startLine = endLine;

                    // Prepare next step
                    if (startLine < area.m())
                    {
                        // Fix sizes
                        currentLine = startLine / linesPerSlice;

                        // Restore max buffer size
                        endLineSlice = currentLine + slicesCount - 1;

                        // Fix if needed
                        if (endLineSlice > savedMaxLineSlice)
                        {
                            // Clamped so the last pass never runs past the area's final slice.
                            endLineSlice = savedMaxLineSlice;
                            slicesCount = savedMaxLineSlice - currentLine + 1;
                        }

                        // Calc positions
                        endLine = Math.Min((endLineSlice + 1) * linesPerSlice, area.m());
                    }
                }
            }
        }
        finally
        {
            // The cleanup runs even on cancellation or after memory is exhausted, and releases
            // this renderer's budget entry.
            guj.v(this);

            // Kill cache
            gun.CuiFv();

            this.GetTarget().RemoveObjectEntry(this);
            this.GetTarget().CollectIfUsed();
        }
    }

    /// <summary>
    /// Estimate required memory.
    /// </summary>
    /// <param name="minLine">First line.</param>
    /// <param name="maxLine">Last line.</param>
    /// <param name="lineSpan">Line span.</param>
    /// <param name="lineLength">Line length.</param>
    /// <param name="linesPerSlice">Lines per slice.</param>
    /// <param name="buffer">Target buffer.</param>
    /// <returns>Memory estimation.</returns>
    [SuppressMessage("ReSharper", "TooWideLocsytaFenbleScope", Justification = "Performance")]
    private long EstimateMemory(
        int minLine,
        int maxLine,
        int lineSpan,
        int lineLength,
        int linesPerSlice,
        ImageRegion buffer)
    {
        // Get options
        DecoderOptions options = guj.kez();

        // Calculate length
        int processingLines = maxLine - minLine + 1;
        int sampleCount = options.kvd().npt().Length;
        // Raw buffers: slices times bytes per line times lines per slice for every sample channel.
        long threadBufferSize = (long)processingLines * lineLength * linesPerSlice * sampleCount;

        // Each sample processes raw data as BufferEntry instances
        long processingMemory = 0;
        // Each processing entry is estimated at 16 bytes per sample.
        int columnCount = 16;
        for (int i = 0; i < options.kvd().npt().Length; i++)
        {
            ChunkDescriptor order = options.kvd().npt()[i];
            long lineCount = (long)order.myp() * processingLines;
            long width = (long)order.c() * options.kvm();
            processingMemory += lineCount * width * columnCount;
        }

        // Each encoder may need temporarily buffer outside the read buffer when encoding 2+ block lines from a chunky source.
        // Estimate this temporarily buffer by the (up to) two block lines needed for encoding.
        ImageRegion rect = SegmentSlicer.SliceFor(minLine, lineSpan, options.kvd().t(), buffer);
        ImageRegion bottomRect = SegmentSlicer.SliceFor(maxLine, lineSpan, options.kvd().t(), buffer);
        ImageRegion allRect = new ImageRegion(rect.GetLeft(), rect.GetTop(), bottomRect.c(), bottomRect.m() - rect.B());
        long temporarilyMemory = (long)allRect.c() * allRect.t() * sampleCount;

        // Read buffers calculated as byte[,] options
        long readMemory = 0;
        if (this.B)
        {
            PixelFormat2 map = ((FontCore)guj).d().d(); // Get source (user) map
            // Extra read buffers are scaled by the ratio of output to source component counts.
            readMemory = gum.d().GetComponentCount() * temporarilyMemory / map.GetComponentCount();
        }

        // Done
        return threadBufferSize + processingMemory + temporarilyMemory + readMemory;
    }

    /// <summary>
    /// Handles a tile event.
    /// </summary>
    public void HandleTileEvent(object source, int priority, ImageRegion region)
    {
    }

    /// <summary>
    /// Handles a source change by decoding and writing its channel buffers.
    /// </summary>
    public void HandleSourceChanged(object sender, int passes)
    {
        o2 preallocatingDataContainer = sender as o2;
        if (preallocatingDataContainer == null)
        {
            return;
        }

        // Update status
        this.DecodeChannels(preallocatingDataContainer.d());
        this.WriteChannels(preallocatingDataContainer.d());
    }

    /// <summary>
    /// Creates the pixel transform for the area.
    /// </summary>
    protected override PixelTransform CreateCodec(ImageRegion container, ImageRegion size, int priority)
    {
        o2 options = guj;
        PixelFormat2 userMap = ((FontCore)options).d().d(), realMap;

        // Tiff compression uses special hack for bit reading
        if (options.kez().kvd().v() == 12 && options.kez().kvd().npt().Length != 1)
        {
            // Emulate as 8 bit amap because we have to allocate real buffers
            // as 8 bits for better performance.
            int[] newMap = new int[userMap.GetComponentCount()];
            for (int i = 0; i < newMap.Length; i++)
            {
                newMap[i] = 8;
            }

            userMap = new PixelFormat2(newMap, userMap.GetColorModel(), null, false);
        }

        // Dithering
        realMap = gum.d();

        // Create compression stub (as const little byte map)
        this.transform = this.v(userMap, realMap, container, size, priority);

        // Tiff compression uses special hack for bit reading
        if (userMap.GetBitsPerPixel() == 12)
        {
            // 12 bit output source
            this.transform.d().N = 16;
        }

        // Dithering
        if (realMap.GetBitsPerPixel() == 12)
        {
            // For Tiff hack we need 16 bit output if needed (Dithering).
            this.transform.d().B = 16;
        }

        return this.transform;
    }

    /// <summary>
    /// Decodes the channel buffers.
    /// </summary>
    /// <param name="image">Channel buffers.</param>
    private void DecodeChannels(byte[][] image)
    {
        // Get options
        DecoderOptions options = guj.kez();

        // Deference
        for (int i = 0; i < options.kvd().npt().Length; i++)
        {
            ChunkDescriptor order = options.kvd().npt()[i];
            image[i] = order.myj().DziFd(image[i], this.targetArea.c(), this.targetArea.t());
        }
    }

    /// <summary>
    /// Write decoded image.
    /// </summary>
    /// <param name="image">Pass to write.</param>
    private void WriteChannels(byte[][] image)
    {
        // Get size of the image target area to confirm 
        ImageRegion size = this.targetArea;
        // The target width is held in bytes; dividing gives the width in pixels for the codec.
        size.c(size.c() / guj.v());

        // Confirm image and write it to result
        TileRenderer.TileWriter proc = new TileRenderer.TileWriter(
            this.CreateCodec(this.sourceArea, size, this.targetArea.c()).d(image, size), this.sourceArea, gum.d().GetComponentCount() * guj.kez().kvd().c(), guk);

        RenderDispatcher.d(this.sourceArea, proc, (IFilterSink)this.decodeOptions);
    }

    /// <summary>
    /// Initialize or Clear buffers
    /// </summary>
    private void PrepareBuffers(int slicesCount, int lineLength, int linesPerSlice)
    {
        // Get options
        DecoderOptions options = guj.kez();

        // Check buffers
        if (guj.d() == null)
        {
            // Create new
            guj.d(new byte[10][]);
        }

        // Create new buffers if needed and clear it otherwise
        int bufferSize = slicesCount * lineLength * linesPerSlice;
        for (int i = 0; i < options.kvd().npt().Length; i++)
        {
            // Fix buffer size
            byte[] buffer = guj.d()[i];
            // Buffers are only grown, never shrunk, so a smaller retry reuses a larger earlier
            // allocation.
            if (buffer == null || buffer.Length < bufferSize)
            {
                guj.d()[i] = new byte[bufferSize];
            }

            // Clear
            options.kvd().npt()[i].u(0);
        }
    }

    /// <summary>
    /// Write linear image to source target
    /// </summary>
    internal sealed class TileWriter : CoverageBase
    {
        // Image data
        private readonly byte[] image;

        // Area the image data covers
        private readonly ImageRegion writeRect;

        // Target processor
        private readonly IProcessor processor;

        // Pixel size in bytes
        private readonly int pixelSize;

        /// <summary>
        /// Initializes a new instance of the <see cref="TileWriter" /> class.
        /// </summary>
        /// <param name="image">Image data.</param>
        /// <param name="writeRect">Write image rectangle</param>
        /// <param name="pixelSize">Pixel size in bytes</param>
        /// <param name="progress">Target processor</param>
        public TileWriter(byte[] image, ImageRegion writeRect, int pixelSize, IProcessor progress)
        {
            this.image = image;
            this.writeRect = writeRect;
            this.pixelSize = pixelSize;
            this.processor = progress;
        }

        /// <summary>
        /// Writes the requested area, cropping the image data if needed.
        /// </summary>
        /// <param name="area">Requested area</param>
        public void RenderTile(ImageRegion area)
        {
            // If the requested area differs from the written rectangle, the matching window is
            // copied out row by row.
            if (area.GetLeft() != this.writeRect.GetLeft() || area.GetTop() != this.writeRect.GetTop() || area.c() != this.writeRect.c() || area.t() != this.writeRect.t())
            {
                // Resize image buffer
                int dY = area.GetTop() - this.writeRect.GetTop();
                int dX = area.GetLeft() - this.writeRect.GetLeft();

                // resize data
                int srcOffset = (dY * this.writeRect.c() + dX) * this.pixelSize;
                int dstOffset = 0;

                // Buffer width
                int sWidth = this.writeRect.c() * this.pixelSize;
                int dWidth = area.c() * this.pixelSize;

                // New image buffer
                byte[] newImage = new byte[area.c() * area.t() * this.pixelSize];

                // Loop through each line resize line using buffer copy
                for (int y = 0; y < area.t(); y++)
                {
                    Array.Copy(this.image, srcOffset, newImage, dstOffset, dWidth);
                    srcOffset += sWidth;
                    dstOffset += dWidth;
                }

                // Write image as progress part
                this.processor.Process(area, newImage, new Extent(area.GetLeft(), area.GetTop()), new Extent(area.b(), area.m()));
            }
            else
            {
                // Write image as progress part
                this.processor.Process(area, this.image, new Extent(area.GetLeft(), area.GetTop()), new Extent(area.b(), area.m()));
            }
        }
    }
}
