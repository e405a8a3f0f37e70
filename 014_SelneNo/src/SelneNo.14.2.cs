/// <summary>
/// Helpers that apply a segmentation result to pixels. Every tiled method walks its area in tiles
/// sized by FitTileSize, column by column (tileX outer, tileY inner). Any labels list must follow
/// that same tile order and tile size, with each tile taking fullTileCount slots even when it is
/// clipped.
/// </summary>
internal static class MaskingHelper
{
    /// <summary>
    /// Replaces each image pixel whose mask pixel has zero RGB with the background colour, working
    /// in place on image. The mask is read with the same rectangles as the image, so it must cover
    /// at least the image's size.
    /// </summary>
    public static void FillMaskedBackground(SelneNo.RasterImage image, SelneNo.RasterImage mask, SelneNo.Masking.Options.MaskingOptions options)
    {
        int tileX, tileY, i;
        SelneNo.Masking.Options.GraphCutMaskingOptions graphCutOptions;
        int tilesX, tilesY;
        SelneNo.Rectangle tileRect;
        int pixelCount;
        int[] imagePixels;
        bool changed;
        int backgroundArgb, fullTileCount;
        int[] maskPixels;
        SelneNo.Color backgroundColor = options.BackgroundReplacementColor;
        backgroundArgb = backgroundColor.ToArgb();
        // Tile size is chosen so that one tile of Color-sized pixels passes the allocation probe.
        // A 1000x700 image that fits whole is a single tile; otherwise the height is halved first.
        SelneNo.Size tileSize = FitTileSize(image.Size, System.Runtime.InteropServices.Marshal.SizeOf(typeof(SelneNo.Color)));
        SelneNo.Rectangle bounds = new SelneNo.Rectangle(0, 0, image.Width, image.Height);
        // CeilDivide counts partial tiles too. For example, a height of 701 with tiles 351 high
        // gives 2 rows of tiles, and the last one is clipped to 350 rows.
        tilesX = MathUtil.CeilDivide(image.Width, tileSize.Width);
        tilesY = MathUtil.CeilDivide(image.Height, tileSize.Height);
        fullTileCount = tileSize.Width * tileSize.Height;
        for (tileX = 0; tileX < tilesX; tileX++)
        {
            for (tileY = 0; tileY < tilesY; tileY++)
            {
                tileRect = new SelneNo.Rectangle(tileX * tileSize.Width, tileY * tileSize.Height, tileSize.Width, tileSize.Height);
                pixelCount = fullTileCount;
                // Only the last column or row of tiles can stick out past the image. Those tiles
                // are intersected with the bounds, and pixelCount shrinks to the clipped area.
                if (tileX == tilesX - 1 || tileY == tilesY - 1)
                {
                    tileRect.Intersect(bounds);
                    pixelCount = tileRect.Width * tileRect.Height;
                }

                imagePixels = image.LoadArgb32Pixels(tileRect);
                // The mask tile is loaded with the same rectangle, so index i refers to the same
                // pixel in both arrays.
                maskPixels = mask.LoadArgb32Pixels(tileRect);
                changed = false;
                for (i = 0; i < pixelCount; i++)
                {
                    // Only the low 24 bits are tested, so any pixel with black RGB counts as
                    // background whatever its alpha. A mask from RenderMaskImage (white or 0)
                    // therefore marks exactly its unmatched pixels here.
                    if ((maskPixels[i] & 0xFFFFFF) == 0)
                    {
                        imagePixels[i] = backgroundArgb;
                        changed = true;
                    }
                }

                // A tile is written back only when at least one pixel was replaced. Tiles that are
                // fully foreground are never saved again.
                if (changed)
                {
                    image.SaveArgb32Pixels(tileRect, imagePixels);
                }
            }
        }

        // Feathering applies only to graph-cut options with a positive radius. The outline is
        // drawn over the whole image, in place, using the background colour.
        graphCutOptions = options as SelneNo.Masking.Options.GraphCutMaskingOptions;
        if (graphCutOptions != null && graphCutOptions.FeatheringRadius > 0)
        {
            OutlineEffect.ApplyOutline(image, image, graphCutOptions.FeatheringRadius, image.Bounds, options.BackgroundReplacementColor);
        }
    }

    /// <summary>
    /// Builds a new image the size of area. It keeps source pixels whose label equals label and
    /// paints every other pixel with the background colour. Tile rectangles are local to the
    /// result, and source reads are shifted by area's origin.
    /// </summary>
    public static SelneNo.RasterImage BuildMaskedImage(SelneNo.Masking.Options.MaskingOptions options, SelneNo.Rectangle area, System.Collections.Generic.IList<int> labels, int label, SelneNo.RasterImage source)
    {
        SelneNo.RasterImage result = (SelneNo.RasterImage)SelneNo.Image.Create(options.ExportOptions, area.Width, area.Height);
        int tileX, tileY, i, offset;
        SelneNo.Masking.Options.GraphCutMaskingOptions graphCutOptions;
        int tilesX, tilesY, fullTileCount, pixelCount;
        int[] pixels;
        int backgroundArgb;
        SelneNo.Size tileSize = FitTileSize(area.Size, System.Runtime.InteropServices.Marshal.SizeOf(typeof(SelneNo.Color)));
        // The bounds start at (0,0) because tile rectangles are in result coordinates, not source
        // coordinates.
        SelneNo.Rectangle bounds = new SelneNo.Rectangle(0, 0, area.Width, area.Height);
        tilesX = MathUtil.CeilDivide(area.Width, tileSize.Width);
        tilesY = MathUtil.CeilDivide(area.Height, tileSize.Height);
        fullTileCount = tileSize.Width * tileSize.Height;
        offset = 0;
        backgroundArgb = options.BackgroundReplacementColor.ToArgb();
        for (tileX = 0; tileX < tilesX; tileX++)
        {
            for (tileY = 0; tileY < tilesY; tileY++)
            {
                SelneNo.Rectangle tileRect = new SelneNo.Rectangle(tileX * tileSize.Width, tileY * tileSize.Height, tileSize.Width, tileSize.Height);
                pixelCount = fullTileCount;
                if (tileX == tilesX - 1 || tileY == tilesY - 1)
                {
                    tileRect.Intersect(bounds);
                    pixelCount = tileRect.Width * tileRect.Height;
                }

                // The tile is read from source at the same local rectangle moved by area.X and
                // area.Y. For example, with area at (50,20), local tile (0,0,w,h) reads source
                // (50,20,w,h).
                pixels = source.LoadArgb32Pixels(new SelneNo.Rectangle(tileRect.X + area.X, tileRect.Y + area.Y, tileRect.Width, tileRect.Height));
                for (i = 0; i < pixelCount; i++)
                {
                    // Labels are read contiguously from offset. A clipped tile therefore uses only
                    // the first pixelCount entries of its slot.
                    if (labels[offset + i] != label)
                    {
                        pixels[i] = backgroundArgb;
                    }
                }

                result.SaveArgb32Pixels(tileRect, pixels);
                // The offset always advances by a full tile, even after a clipped tile, so each
                // tile's labels start at a multiple of fullTileCount.
                offset += fullTileCount;
            }
        }

        graphCutOptions = options as SelneNo.Masking.Options.GraphCutMaskingOptions;
        if (graphCutOptions != null && graphCutOptions.FeatheringRadius > 0)
        {
            OutlineEffect.ApplyOutline(result, result, graphCutOptions.FeatheringRadius, result.Bounds, options.BackgroundReplacementColor);
        }

        return result;
    }

    /// <summary>
    /// Builds a two-colour image the size of area. Pixels with the matching label get
    /// foregroundColor and all others get the background colour, and the same feathering step
    /// follows.
    /// </summary>
    public static SelneNo.RasterImage BuildMaskedImage(SelneNo.Masking.Options.MaskingOptions options, SelneNo.Rectangle area, System.Collections.Generic.IList<int> labels, int label, SelneNo.Color foregroundColor)
    {
        SelneNo.RasterImage result = (SelneNo.RasterImage)SelneNo.Image.Create(options.ExportOptions, area.Width, area.Height);
        // Moves area to the origin so that Intersect below clips tiles in result-local
        // coordinates.
        area.Offset(-area.X, -area.Y);
        int tileX, tileY, i, fullTileCount, offset;
        SelneNo.Masking.Options.GraphCutMaskingOptions graphCutOptions;
        int tilesX, tilesY;
        int[] pixels;
        int pixelCount, foregroundArgb, backgroundArgb;
        SelneNo.Size tileSize = FitTileSize(area.Size, System.Runtime.InteropServices.Marshal.SizeOf(typeof(SelneNo.Color)));
        tilesX = MathUtil.CeilDivide(area.Width, tileSize.Width);
        tilesY = MathUtil.CeilDivide(area.Height, tileSize.Height);
        fullTileCount = tileSize.Width * tileSize.Height;
        // One buffer is reused for every tile. For a clipped tile, only its first pixelCount
        // entries are refreshed before saving.
        pixels = new int[fullTileCount];
        offset = 0;
        foregroundArgb = foregroundColor.ToArgb();
        backgroundArgb = options.BackgroundReplacementColor.ToArgb();
        for (tileX = 0; tileX < tilesX; tileX++)
        {
            for (tileY = 0; tileY < tilesY; tileY++)
            {
                SelneNo.Rectangle tileRect = new SelneNo.Rectangle(tileX * tileSize.Width, tileY * tileSize.Height, tileSize.Width, tileSize.Height);
                pixelCount = fullTileCount;
                if (tileX == tilesX - 1 || tileY == tilesY - 1)
                {
                    tileRect.Intersect(area);
                    pixelCount = tileRect.Width * tileRect.Height;
                }

                for (i = 0; i < pixelCount; i++)
                {
                    // Every pixel in the tile is set here, so stale values from an earlier tile
                    // can only remain past pixelCount.
                    pixels[i] = labels[offset + i] == label ? foregroundArgb : backgroundArgb;
                }

                result.SaveArgb32Pixels(tileRect, pixels);
                offset += fullTileCount;
            }
        }

        graphCutOptions = options as SelneNo.Masking.Options.GraphCutMaskingOptions;
        if (graphCutOptions != null && graphCutOptions.FeatheringRadius > 0)
        {
            OutlineEffect.ApplyOutline(result, result, graphCutOptions.FeatheringRadius, result.Bounds, options.BackgroundReplacementColor);
        }

        return result;
    }

    /// <summary>
    /// Renders the label list as a mask over options.MaskingArea. Matching pixels are opaque white
    /// and all others are ARGB 0. No feathering is applied.
    /// </summary>
    public static SelneNo.RasterImage RenderMaskImage(SelneNo.Masking.Options.MaskingOptions options, System.Collections.Generic.IList<int> labels, int label)
    {
        int tileX, tileY, i, fullTileCount, offset;
        SelneNo.RasterImage result;
        int tilesX, tilesY;
        int[] pixels;
        int pixelCount;
        SelneNo.Rectangle area = options.MaskingArea;
        // Moves the masking area to the origin, so the result's size comes from the area and the
        // tiles clip against (0,0,width,height).
        area.Offset(-area.X, -area.Y);
        result = (SelneNo.RasterImage)SelneNo.Image.Create(options.ExportOptions, area.Width, area.Height);
        int whiteArgb, blackArgb;
        SelneNo.Size tileSize = FitTileSize(area.Size, System.Runtime.InteropServices.Marshal.SizeOf(typeof(SelneNo.Color)));
        tilesX = MathUtil.CeilDivide(area.Width, tileSize.Width);
        tilesY = MathUtil.CeilDivide(area.Height, tileSize.Height);
        fullTileCount = tileSize.Width * tileSize.Height;
        pixels = new int[fullTileCount];
        offset = 0;
        whiteArgb = SelneNo.Color.White.ToArgb();
        // Zero is transparent black. Its RGB bits are zero, which is the background test that
        // FillMaskedBackground uses.
        blackArgb = 0;
        for (tileX = 0; tileX < tilesX; tileX++)
        {
            for (tileY = 0; tileY < tilesY; tileY++)
            {
                SelneNo.Rectangle tileRect = new SelneNo.Rectangle(tileX * tileSize.Width, tileY * tileSize.Height, tileSize.Width, tileSize.Height);
                pixelCount = fullTileCount;
                if (tileX == tilesX - 1 || tileY == tilesY - 1)
                {
                    tileRect.Intersect(area);
                    pixelCount = tileRect.Width * tileRect.Height;
                }

                for (i = 0; i < pixelCount; i++)
                {
                    pixels[i] = labels[offset + i] == label ? whiteArgb : blackArgb;
                }

                result.SaveArgb32Pixels(tileRect, pixels);
                offset += fullTileCount;
            }
        }

        return result;
    }

    /// <summary>
    /// Draws source into a new image the size of area, limited to the inside of path, or to its
    /// outside when invert is set. Bicubic, antialiased drawing gives the edge soft pixels.
    /// </summary>
    public static SelneNo.Image BuildMaskedImage(SelneNo.Masking.Options.MaskingOptions options, SelneNo.Rectangle area, SelneNo.Image source, SelneNo.GraphicsPath path, bool invert)
    {
        SelneNo.Graphics graphics;
        SelneNo.Image result = SelneNo.Image.Create(options.ExportOptions, area.Width, area.Height);
        graphics = new SelneNo.Graphics(result)
            {
                InterpolationMode = SelneNo.InterpolationMode.HighQualityBicubic,
                SmoothingMode = SelneNo.SmoothingMode.AntiAlias
            };
        SelneNo.RasterImage rasterResult;
        SelneNo.Masking.Options.GraphCutMaskingOptions graphCutOptions;
        SelneNo.Color backgroundColor = options.BackgroundReplacementColor;
        // Clearing happens before any clip is set, so the whole result gets the background. When
        // the background's ARGB is 0, the image is left as created.
        if (backgroundColor.ToArgb() != 0)
        {
            graphics.Clear(options.BackgroundReplacementColor);
        }

        graphics.BeginUpdate();
        // With invert set, the clip is the full result rectangle minus path. The path is therefore
        // taken in result-local coordinates, the same as the clip.
        if (invert)
        {
            graphics.Clip = new SelneNo.Region(new SelneNo.Rectangle(SelneNo.Point.Empty, area.Size));
            graphics.Clip.Exclude(path);
        }
        else
        {
            graphics.Clip = new SelneNo.Region(path);
        }

        // Drawing at minus area's origin puts area's top-left corner at (0,0) in the result, so
        // only the area's part of source lands inside.
        SelneNo.Point offset = new SelneNo.Point(-area.X, -area.Y);
        graphics.DrawImage(source, offset);
        graphics.EndUpdate();
        // The image is saved after EndUpdate, so the feathering step below works on the finished
        // drawing.
        result.Save();
        graphCutOptions = options as SelneNo.Masking.Options.GraphCutMaskingOptions;
        if (graphCutOptions != null && graphCutOptions.FeatheringRadius > 0)
        {
            // Feathering needs a raster image. A result that is not a RasterImage is returned
            // without it.
            rasterResult = result as SelneNo.RasterImage;
            if (rasterResult != null)
            {
                OutlineEffect.ApplyOutline(rasterResult, rasterResult, graphCutOptions.FeatheringRadius, rasterResult.Bounds, backgroundColor);
            }
        }

        return result;
    }

    /// <summary>
    /// Produces a hard-edged mask for path over the masking area's size. Only the clipped region is
    /// filled with white.
    /// </summary>
    public static SelneNo.Image RenderMaskImage(SelneNo.Masking.Options.MaskingOptions options, SelneNo.GraphicsPath path, bool invert)
    {
        SelneNo.Rectangle area = options.MaskingArea;
        SelneNo.Size size = area.Size;
        SelneNo.Image result = SelneNo.Image.Create(options.ExportOptions, size.Width, size.Height);
        // Nearest-neighbour sampling with smoothing off keeps the mask edge free of partly covered
        // pixels.
        SelneNo.Graphics graphics = new SelneNo.Graphics(result)
            {
                InterpolationMode = SelneNo.InterpolationMode.NearestNeighbor,
                SmoothingMode = SelneNo.SmoothingMode.None
            };
        graphics.BeginUpdate();
        if (invert)
        {
            graphics.Clip = new SelneNo.Region(new SelneNo.Rectangle(SelneNo.Point.Empty, size));
            graphics.Clip.Exclude(path);
        }
        else
        {
            graphics.Clip = new SelneNo.Region(path);
        }

        // Clear runs after the clip is set, so it whitens only the clip region. Pixels outside
        // keep whatever Image.Create gave them.
        graphics.Clear(SelneNo.Color.White);
        graphics.EndUpdate();
        result.Save();
        return result;
    }

    /// <summary>
    /// Returns the largest size, obtained by repeated halving, whose pixel buffer passes the native
    /// memory probe. A 1x1 size is returned at once, which ends the recursion.
    /// </summary>
    public static SelneNo.Size FitTileSize(SelneNo.Size size, int bytesPerPixel)
    {
        if (size.Width == 1 && size.Height == 1)
        {
            return size;
        }

        try
        {
            // The product is computed in long so large sizes cannot overflow int. For example, 4
            // bytes * 4000 * 3000 probes 48,000,000 bytes.
            NativeMemoryProbe.Probe((long)bytesPerPixel * (long)size.Width * size.Height, 0);
            return size;
        }
        catch (System.OutOfMemoryException)
        {
            // After a failed probe the height is halved first, rounding up: 4000x3000 becomes
            // 4000x1500, then 4000x750, and so on. Width is halved only once height has reached 1.
            if (size.Height > 1)
            {
                return FitTileSize(new SelneNo.Size(size.Width, MathUtil.CeilDivide(size.Height, 2)), bytesPerPixel);
            }
            else
            {
                return FitTileSize(new SelneNo.Size(MathUtil.CeilDivide(size.Width, 2), size.Height), bytesPerPixel);
            }
        }
    }

    /// <summary>
    /// Row-major index. For example, x=3, y=2 in a width of 10 gives 3 + 10*2 = 23.
    /// </summary>
    public static int ComputeIndex(int x, int y, SelneNo.Size size)
    {
        return x + size.Width * y;
    }

    /// <summary>
    /// The weights add up to 1.0, so opaque white gives 255. The result is scaled by alpha over 255
    /// in double arithmetic, so white at alpha 128 gives about 128, and fully transparent gives 0.
    /// </summary>
    public static double GetLuminance(SelneNo.Color color)
    {
        return (0.36 * color.R + 0.53 * color.G + 0.11 * color.B) * color.A / 0xFF;
    }

    /// <summary>
    /// TIFF options for bilevel CCITT Group 4 output. MinIsBlack photometry with a single 1-bit
    /// sample means that a 0 bit is black.
    /// </summary>
    public static SelneNo.ImageOptionsBase CreateFaxTiffOptions()
    {
        SelneNo.ImageOptions.TiffOptions options = new SelneNo.ImageOptions.TiffOptions(SelneNo.FileFormats.Tiff.Enums.TiffExpectedFormat.TiffCcittFax4);
        options.Photometric = SelneNo.FileFormats.Tiff.Enums.TiffPhotometrics.MinIsBlack;
        options.BitsPerSample = new ushort[] { 1 };
        return options;
    }
}

/// <summary>
/// A minimal parallel loop over thread-pool threads. Each entry point builds a shared work state
/// whose index is claimed atomically, and hands its step method to RunWorkers, which blocks until
/// every worker ends.
/// </summary>
internal static class ParallelRunner
{
    public static void ParallelForRange(int fromInclusive, int toExclusive, Action1<int> body)
    {
        ParallelForRange(fromInclusive, toExclusive, new ParallelSettings(), body);
    }

    public static void ParallelForRange(int fromInclusive, int toExclusive, ParallelSettings settings, Action1<int> body)
    {
        // The body is stored in the state before the null check, because the step delegate reads
        // it from there.
        ParallelRunner.RangeWorkState state = new ParallelRunner.RangeWorkState();
        state.upperBound = toExclusive;
        state.body = body;
        if (state.body == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522789045));
        }

        if (settings == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522789054));
        }

        // An empty or reversed range returns without starting any worker.
        if (state.upperBound <= fromInclusive)
        {
            return;
        }

        int count = state.upperBound - fromInclusive;
        int workerCount = GetWorkerCount(settings.ahhz(), count);
        // Starting one below fromInclusive lets the first Interlocked.Increment claim
        // fromInclusive. For example, from=5 and to=8 start at 4, runs get 5, 6 and 7, and the
        // claim of 8 stops the worker.
        state.currentIndex = fromInclusive - 1;
        RunWorkers(workerCount, new ParallelRunner.WorkStep(state.TryRunNextIndex));
    }

    public static void ParallelForEach<T>(System.Collections.Generic.IEnumerable<T> source, Action1<T> body)
    {
        ParallelForEach<T>(source, new ParallelSettings(), body);
    }

    /// <summary>
    /// Runs body once per item of source, spreading the items over workers. Items are claimed in
    /// index order, but they may finish in any order.
    /// </summary>
    public static void ParallelForEach<T>(System.Collections.Generic.IEnumerable<T> source, ParallelSettings settings, Action1<T> body)
    {
        ParallelRunner.ListWorkState<T> state = new ParallelRunner.ListWorkState<T>();
        state.body = body;
        if (source == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522789027));
        }

        if (state.body == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522789012));
        }

        if (settings == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522789017));
        }

        // Workers need indexed access. A source that is not already an IList is copied once into a
        // List, which also enumerates it fully before any body runs.
        state.items = source as System.Collections.Generic.IList<T>;
        if (state.items == null)
        {
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
            foreach (T item in source)
            {
                list.Add(item);
            }

            state.items = list;
        }

        if (state.items.Count == 0)
        {
            return;
        }

        int workerCount = GetWorkerCount(settings.ahhz(), state.items.Count);
        state.currentIndex = -1;
        RunWorkers(workerCount, new ParallelRunner.WorkStep(state.TryRunNextItem));
    }

    public static void ParallelInvoke(VoidCallback[] actions)
    {
        ParallelInvoke(new ParallelSettings(), actions);
    }

    /// <summary>
    /// Invokes each action at most once, in parallel. Null entries are skipped but still use up an
    /// index.
    /// </summary>
    public static void ParallelInvoke(ParallelSettings settings, VoidCallback[] actions)
    {
        ParallelRunner.ArrayWorkState state = new ParallelRunner.ArrayWorkState();
        state.actions = actions;
        if (state.actions == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522788994));
        }

        if (settings == null)
        {
            throw new System.ArgumentNullException(StringTable.GetString(1522787703));
        }

        if (state.actions.Length == 0)
        {
            return;
        }

        int workerCount = GetWorkerCount(settings.ahhz(), state.actions.Length);
        state.nextIndex = -1;
        RunWorkers(workerCount, new ParallelRunner.WorkStep(state.TryInvokeNext));
    }

    /// <summary>
    /// Queues workerCount copies of the same loop, then waits for the last one to decrement
    /// pendingWorkers and set the event. Exceptions that were gathered are rethrown together
    /// afterwards on the calling thread.
    /// </summary>
    private static void RunWorkers(int workerCount, ParallelRunner.WorkStep step)
    {
        ParallelRunner.WorkerLoop loop = new ParallelRunner.WorkerLoop();
        loop.tryNext = step;
        if (workerCount <= 0)
        {
            return;
        }

        loop.completed = new System.Threading.ManualResetEvent(false);
        loop.exceptionCollector = new ParallelRunner.ExceptionCollector();
        loop.pendingWorkers = workerCount;
        loop.faulted = 0;
        for (int i = 0; i < workerCount; i++)
        {
            // The WaitCallback is created once and cached in workCallback, so every queued worker
            // runs RunLoop on this same shared WorkerLoop instance.
            if (!System.Threading.ThreadPool.QueueUserWorkItem(loop.workCallback ?? (loop.workCallback = new System.Threading.WaitCallback(loop.RunLoop))))
            {
                // When queueing fails, the failure is recorded and faulted is set, so any workers
                // already running stop at their next check.
                loop.exceptionCollector.AddException(new System.InvalidOperationException(StringTable.GetString(1522787704)));
                System.Threading.Interlocked.Exchange(ref loop.faulted, 1);
                if (System.Threading.Interlocked.Decrement(ref loop.pendingWorkers) != 0)
                {
                    break;
                }

                loop.completed.Set();
                break;
            }
        }

        // Blocks the caller until completed is set. The state is only read again after this wait.
        loop.completed.WaitOne();
        loop.completed.Close();
        loop.exceptionCollector.ThrowIfAny();
    }

    /// <summary>
    /// Clamps the requested count into [1, itemCount]. For example, 8 requested over 3 items gives
    /// 3, and 0 requested gives 1. The second lower bound keeps the result at 1 even when itemCount
    /// is below 1.
    /// </summary>
    private static int GetWorkerCount(int requested, int itemCount)
    {
        int count = requested;
        if (count < 1)
        {
            count = 1;
        }

        if (count > itemCount)
        {
            count = itemCount;
        }

        if (count < 1)
        {
            count = 1;
        }

        return count;
    }

    /// <summary>
    /// Gathers worker exceptions under a lock and turns them into one aggregate exception. The list
    /// is created only when the first exception arrives.
    /// </summary>
    private sealed class ExceptionCollector
    {
        private System.Collections.Generic.List<System.Exception> exceptions;
        private readonly object syncRoot = new object();

        public ExceptionCollector()
        {
        }

        public void AddException(System.Exception exception)
        {
            lock (syncRoot)
            {
                if (exceptions == null)
                {
                    exceptions = new System.Collections.Generic.List<System.Exception>();
                }

                exceptions.Add(exception);
            }
        }

        /// <summary>
        /// Called once all workers have signalled. It throws only when at least one exception was
        /// recorded, and passes them as an array copy.
        /// </summary>
        public void ThrowIfAny()
        {
            if (exceptions == null || exceptions.Count == 0)
            {
                return;
            }

            throw new AggregateRenderException(StringTable.GetString(1522789110), exceptions.ToArray());
        }
    }

    private sealed class ArrayWorkState
    {
        public int nextIndex;
        public VoidCallback[] actions;

        public ArrayWorkState()
        {
        }

        /// <summary>
        /// Claims the next action index atomically, so no two workers run the same action.
        /// Returning false tells the worker loop that nothing is left.
        /// </summary>
        internal bool TryInvokeNext()
        {
            int index = System.Threading.Interlocked.Increment(ref nextIndex);
            if (index >= actions.Length)
            {
                return false;
            }

            VoidCallback action = actions[index];
            if (action != null)
            {
                action.Invoke();
            }

            return true;
        }
    }

    /// <summary>
    /// State shared by every worker of one RunWorkers call. faulted is 0 or 1 and is read with
    /// CompareExchange. pendingWorkers counts down to 0 as workers finish.
    /// </summary>
    private sealed class WorkerLoop
    {
        public ParallelRunner.WorkStep tryNext;
        public ParallelRunner.ExceptionCollector exceptionCollector;
        public int faulted;
        public int pendingWorkers;
        public System.Threading.ManualResetEvent completed;
        public System.Threading.WaitCallback workCallback;

        public WorkerLoop()
        {
        }

        internal void RunLoop(object state)
        {
            try
            {
                // The fault flag is checked before every step. After one worker fails, the others
                // finish the item they are on and claim no new ones.
                while (System.Threading.Interlocked.CompareExchange(ref faulted, 0, 0) == 0)
                {
                    bool hasMore;
                    try
                    {
                        hasMore = tryNext.Invoke();
                    }
                    catch (System.Exception exception)
                    {
                        exceptionCollector.AddException(exception);
                        // The exception is recorded before faulted is set, so the waiting caller
                        // sees it when it rethrows.
                        System.Threading.Interlocked.Exchange(ref faulted, 1);
                        return;
                    }

                    if (!hasMore)
                    {
                        return;
                    }
                }
            }
            finally
            {
                // Runs on every exit path, including after a failure. Only the worker that brings
                // the count to 0 sets completed.
                if (System.Threading.Interlocked.Decrement(ref pendingWorkers) == 0)
                {
                    completed.Set();
                }
            }
        }
    }

    private sealed class RangeWorkState
    {
        public int currentIndex;
        public int upperBound;
        public Action1<int> body;

        public RangeWorkState()
        {
        }

        /// <summary>
        /// Claims the next index atomically. Indices at or past upperBound end the worker.
        /// </summary>
        internal bool TryRunNextIndex()
        {
            int index = System.Threading.Interlocked.Increment(ref currentIndex);
            if (index >= upperBound)
            {
                return false;
            }

            body.Invoke(index);
            return true;
        }
    }

    private sealed class ListWorkState<T0>
    {
        public int currentIndex;
        public System.Collections.Generic.IList<T0> items;
        public Action1<T0> body;

        public ListWorkState()
        {
        }

        /// <summary>
        /// Uses the same atomic claiming as the range state, but over the materialised item list.
        /// </summary>
        internal bool TryRunNextItem()
        {
            int index = System.Threading.Interlocked.Increment(ref currentIndex);
            if (index >= items.Count)
            {
                return false;
            }

            body.Invoke(items[index]);
            return true;
        }
    }

    private delegate bool WorkStep();
}

internal sealed class TimeRecord
{
    public bool IsNegative;
    public TimeUnit Unit;
    public bool HasDays;
    public bool HasHours;
    public bool IsRelative;
    public byte Hours;
    public bool IsValid;
    public byte Minutes;
    public short Days;
    public bool IsUtc;
    public byte Seconds;
    public byte Tenths;
    public int Milliseconds;

    public TimeRecord()
    {
    }

    /// <summary>
    /// Combines the time fields into one integer count. Hours, minutes and seconds are turned into
    /// seconds and scaled by the frame's ykw. Days are scaled by yku+1 when ykt is set and by 1
    /// otherwise, and milliseconds are added unscaled. For example, 1:02:03 with ykw=1000, no days
    /// and 5 ms gives 3723*1000 + 5 = 3723005.
    /// </summary>
    public int ToTotalUnits(BlockFrame frame)
    {
        uint multiplier;
        if (frame.cmko.ykt)
        {
            multiplier = frame.cmko.yku + 1u;
        }
        else
        {
            multiplier = 1u;
        }

        // The sum is built in long and then narrowed to int by the cast.
        return (int)(((Hours * 60 + Minutes) * 60 + Seconds) * (long)frame.cmko.ykw + Days * (long)multiplier + Milliseconds);
    }
}

/// <summary>
/// Brackets the export of one page. BeginPage must come before EndPage, and EndPage uses the id
/// captured by BeginPage.
/// </summary>
internal sealed class PageExportScope
{
    private SelneNo.Image image;
    private int pageIndex;
    private System.Guid restoreId = System.Guid.Empty;

    public PageExportScope()
    {
    }

    /// <summary>
    /// Records the page and its index, and clears restoreId first so a previous page's id is never
    /// reused. Only pages whose container is a multipage image with a PageExportingAction get the
    /// callback.
    /// </summary>
    internal void BeginPage(int index, SelneNo.Image page)
    {
        image = page;
        pageIndex = index;
        SelneNo.IMultipageImage multipage = page.Container as SelneNo.IMultipageImage;
        restoreId = System.Guid.Empty;
        if (multipage == null)
        {
            return;
        }

        SelneNo.PageExportingAction action = multipage.PageExportingAction;
        if (action != null)
        {
            // The id is captured before the callback runs, so EndPage can hand it back to the page
            // after the action has run.
            restoreId = page.doco();
            action(index, page);
        }

        NeverEqualComparer.NeverEquals(((SelneNo.Image)multipage).doav, page.doav);
    }

    internal void EndPage()
    {
        // Does nothing when BeginPage captured no id, which happens when there is no multipage
        // container or no action.
        if (restoreId != System.Guid.Empty)
        {
            image.aaek(restoreId);
        }
    }
}

/// <summary>
/// Describes one CSS font property with a fixed set of three keyword values. The default is the
/// same value as the first entry.
/// </summary>
internal sealed class FontFeatureProvider : PropertyBase
{
    /// <summary>
    /// Built once in the static constructor and shared. ValueMap hands out this same instance on
    /// every call.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> values;

    static FontFeatureProvider()
    {
        values = new NamedDictionary<ValueCodeBase>();
        values.Set(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
        values.Set(StringTable.GetString(1522927469), CssValues.CssValueSet.auav);
        values.Set(StringTable.GetString(1522927447), CssValues.CssValueSet.auaw);
    }

    public FontFeatureProvider()
    {
    }

    public override string FeatureName()
    {
        return StringTable.GetString(1522946085);
    }

    public override CssProperty2 FeatureType()
    {
        return CssProperty2.FontVariantPosition;
    }

    public override bool IsSupported()
    {
        return true;
    }

    public override ValueCodeBase DefaultValue()
    {
        return CssValues.CssValueSet.auaf;
    }

    public override NamedDictionary<ValueCodeBase> ValueMap()
    {
        return values;
    }
}

/// <summary>
/// An immutable pair of float offsets.
/// </summary>
internal sealed class OffsetPair : ResourceHolder
{
    private readonly float x;
    private readonly float y;

    /// <summary>
    /// The base class gets the fixed kind value used by this type.
    /// </summary>
    public OffsetPair(float offsetX, float offsetY) : base((ValueKind2)8)
    {
        x = offsetX;
        y = offsetY;
    }

    /// <summary>
    /// The single-value form sets y to 0.
    /// </summary>
    public OffsetPair(float offsetX) : this(offsetX, 0f)
    {
    }

    public float GetX()
    {
        return x;
    }

    public float GetY()
    {
        return y;
    }

    public override string ToString()
    {
        // Uses the CssMeasure.dayp format provider, so the numbers are formatted the same way
        // whatever the thread's culture is.
        return string.Format(CssMeasure.dayp, StringTable.GetString(1523000874), GetX(), GetY());
    }
}

internal sealed class FontSettings2 : FilterableEntry
{
    private float fontSize;
    private string fontName;
    private string fontFamily;

    public FontSettings2()
    {
    }

    public float GetFontSize()
    {
        return fontSize;
    }

    public void SetFontSize(float value)
    {
        fontSize = value;
    }

    public string GetFontName2()
    {
        return fontName;
    }

    public void SetFontName2(string value)
    {
        fontName = value;
    }

    public string GetFontFamily2()
    {
        return fontFamily;
    }

    public void SetFontFamily2(string value)
    {
        fontFamily = value;
    }
}

/// <summary>
/// Writes a length-prefixed binary record whose body depends on the context mode. Only modes 1 and
/// 2 produce output, and any other mode gives a length of 0 and writes nothing.
/// </summary>
internal sealed class BinaryPayloadRecord : ExportWriterBase
{
    public BinaryPayloadRecord(WriterState state) : base(state)
    {
    }

    public override uint GetVersion()
    {
        // The fixed part that WriteTo emits is a uint, an int and three bytes: 4 + 4 + 3 = 11.
        uint size = 11u;
        switch (context.GetMode())
        {
            case 1u:
                size += 4u;
                break;

            case 2u:
                // In mode 2 the header's wue is added to the length. For example, wue=20 gives 31,
                // which matches the loop below that writes wue entries of wud.
                size += context.GetHeader().wue;
                break;

            default:
                return 0u;
        }

        return size;
    }

    public override void WriteTo(BinaryStreamWriter2 writer)
    {
        if (context.GetMode() != 1u && context.GetMode() != 2u)
        {
            return;
        }

        // The length from GetVersion is written first, so GetVersion and the writes below must
        // stay in step.
        writer.Write(GetVersion());
        writer.Write(1668246642);
        writer.Write((byte)context.GetMode());
        writer.Write((byte)context.GetFlags());
        writer.Write((byte)context.GetReserved2());
        if (context.GetMode() == 1u)
        {
            writer.Write(context.GetProfile());
            return;
        }

        if (context.GetMode() == 2u)
        {
            for (int i = 0; i < context.GetHeader().wue; i++)
            {
                writer.Write(context.GetHeader().wud[i]);
            }
        }
    }
}

internal static class OpenDocumentRenderHelper
{
    /// <summary>
    /// Renders marker in its own context and then hands the resulting canvas to the parent
    /// rasterizer. The canvas is placed at point and rotated by angle. A null marker draws nothing.
    /// </summary>
    internal static void DrawMarker(OdRasterizationContext context, float angle, SelneNo.PointF point, SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdMarker marker, float width)
    {
        if (marker == null)
        {
            return;
        }

        OdRasterizationContext markerContext = new OdRasterizationContext(new SelneNo.ImageOptions.VectorRasterizationOptions());
        // The marker context is tied to the parent rasterizer before the marker's handler draws
        // into it.
        markerContext.GetRasterizer().apjk(context.GetRasterizer());
        OdObjectFactory.CreateHandler(marker).aagl(markerContext, marker);
        Aspose.Rendering.GarmenixCanvas canvas = markerContext.GetRasterizer().cztu();
        // The canvas transform is reset before positioning, so anything the handler set is
        // replaced by the translate and rotate below.
        canvas.akwv(new Transform2D());
        float halfWidth = 11.820001f / 2f;
        // The marker is moved to point and shifted left by half of a fixed width, which centres it
        // horizontally on point.
        canvas.akwu().Translate(point.X - halfWidth, point.Y, GraphicsConversions.ToDrawing(SelneNo.MatrixOrder.Append));
        // Rotation is appended after the translation and pivots around point itself, so the marker
        // turns about the line's endpoint.
        canvas.akwu().RotateAt(angle, GraphicsConversions.ToDrawing(point), System.Drawing.Drawing2D.MatrixOrder.Append);
        context.GetRasterizer().cztt(canvas);
    }

    /// <summary>
    /// Atan2 is given dx first and dy second, so the angle is measured from the +Y axis toward +X,
    /// in degrees. For example, a step of (0,1) gives 0 and a step of (1,0) gives 90.
    /// </summary>
    internal static float GetAngle(SelneNo.PointF start, SelneNo.PointF end)
    {
        return (float)(System.Math.Atan2(end.X - start.X, end.Y - start.Y) * 180d / System.Math.PI);
    }

    /// <summary>
    /// Euclidean length. For example, a step of (3,4) gives 5.
    /// </summary>
    internal static float GetDistance(SelneNo.PointF start, SelneNo.PointF end)
    {
        float dx = end.X - start.X;
        float dy = end.Y - start.Y;
        return (float)System.Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// Applies translate, then rotate, then shear. The skew angles go through Math.Tan, so they are
    /// in radians and the shear factor is their tangent.
    /// </summary>
    internal static void ApplyTransform(SelneNo.FileFormats.OpenDocument.Objects.OdTransformInfo info, Transform2D transform)
    {
        transform.Translate(info.TranslateX, info.TranslateY);
        transform.Rotate(info.RotateAngle);
        transform.AddShear((float)System.Math.Tan(info.SkewX), (float)System.Math.Tan(info.SkewY));
    }

    /// <summary>
    /// Maps an OpenDocument brush to a rendering brush. None and null map to no brush, and an
    /// unknown style throws.
    /// </summary>
    internal static BrushBase CreateBrush(SelneNo.FileFormats.OpenDocument.Objects.Brush.OdBrush brush, SelneNo.RectangleF bounds)
    {
        if (brush == null)
        {
            return null;
        }

        switch (brush.BrushStyle)
        {
            case SelneNo.FileFormats.OpenDocument.Objects.Brush.OdBrushStyle.None:
                return null;

            case SelneNo.FileFormats.OpenDocument.Objects.Brush.OdBrushStyle.Solid:
                {
                    SelneNo.FileFormats.OpenDocument.Objects.Brush.OdSolidBrush solidBrush = (SelneNo.FileFormats.OpenDocument.Objects.Brush.OdSolidBrush)brush;
                    // A solid colour whose alpha byte is zero is replaced by the standard
                    // transparent colour rather than keeping its RGB.
                    if ((solidBrush.Argb32Color & 0xFF000000) == 0)
                    {
                        return new SolidBrushHolder(new ArgbColor(SelneNo.Color.Transparent.ToArgb()));
                    }
                    else
                    {
                        return new SolidBrushHolder(new ArgbColor(solidBrush.Argb32Color));
                    }
                }

            case SelneNo.FileFormats.OpenDocument.Objects.Brush.OdBrushStyle.Hatched:
                {
                    SelneNo.FileFormats.OpenDocument.Objects.Brush.OdHatchedBrush hatchedBrush = (SelneNo.FileFormats.OpenDocument.Objects.Brush.OdHatchedBrush)brush;
                    // Every hatched brush uses the DarkHorizontal pattern in the brush's colour
                    // over a fixed background.
                    return new HatchBrush2(System.Drawing.Drawing2D.HatchStyle.DarkHorizontal, new ArgbColor(hatchedBrush.Argb32Color), ArgbColor.ckbi);
                }

            case SelneNo.FileFormats.OpenDocument.Objects.Brush.OdBrushStyle.Gradient:
                return CreateGradientBrush((SelneNo.FileFormats.OpenDocument.Objects.Brush.OdGradientBrush)brush, bounds);

            case SelneNo.FileFormats.OpenDocument.Objects.Brush.OdBrushStyle.Pattern:
                {
                    return new ImageTextureBrush(((SelneNo.FileFormats.OpenDocument.Objects.Brush.OdPatternBrush)brush).Pattern);
                }

            default:
                throw new System.ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Builds a two-stop gradient from StartColor to EndColor over bounds enlarged by 5 on each
    /// side. Axial and None styles give null.
    /// </summary>
    public static GradientBrush2 CreateGradientBrush(SelneNo.FileFormats.OpenDocument.Objects.Brush.OdGradientBrush brush, SelneNo.RectangleF bounds)
    {
        if (brush == null)
        {
            return null;
        }

        GradientBrush2 result = null;
        float width;
        ColorStop[] stops;
        SelneNo.RectangleF rect = bounds;
        // Enlarging by 5 on every side means, for example, that bounds (0,0,90,40) become
        // (-5,-5,100,50), so the end colours lie just outside the shape.
        rect.X -= 5f;
        rect.Y -= 5f;
        rect.Width += 10f;
        rect.Height += 10f;
        float height;
        SelneNo.PointF center = new SelneNo.PointF((float)(rect.X + rect.Width * 0.5), (float)(rect.Y + rect.Height * 0.5));
        stops = new ColorStop[2];
        stops[0] = new ColorStop(new ArgbColor(brush.StartColor), 0f);
        stops[1] = new ColorStop(new ArgbColor(brush.EndColor), 1f);
        switch (brush.GradientStyle)
        {
            case SelneNo.FileFormats.OpenDocument.Enums.OdGradientStyle.Axial:
                return result;

            case SelneNo.FileFormats.OpenDocument.Enums.OdGradientStyle.Linear:
                result = new LinearGradientBrush2(GraphicsConversions.ToDrawing(rect), brush.Angle, false);
                break;

            case SelneNo.FileFormats.OpenDocument.Enums.OdGradientStyle.Ellipsoid:
            case SelneNo.FileFormats.OpenDocument.Enums.OdGradientStyle.Radial:
                // The ellipse spans the rectangle's diagonal plus 5% and keeps the rectangle's
                // aspect, so it covers the corners. For 100x50 the diagonal is 111.80, the width
                // 117.39 and the height 58.70, and the ellipse stays centred on the rectangle at
                // (45,20).
                float aspect = rect.Width / rect.Height;
                width = (float)System.Math.Sqrt(rect.Width * rect.Width + rect.Height * rect.Height);
                width += width * 0.05f;
                height = width / aspect;
                float left = rect.X - (width - rect.Width) / 2f;
                float top = rect.Y - (height - rect.Height) / 2f;
                SelneNo.RectangleF ellipseRect = new SelneNo.RectangleF(left, top, width, height);
                center = new SelneNo.PointF((float)(ellipseRect.X + ellipseRect.Width * 0.5), (float)(ellipseRect.Y + ellipseRect.Height * 0.5));
                result = new PathGradientBrush2(CreateRectanglePath(ellipseRect), GraphicsConversions.ToDrawing(center));
                // Clamp keeps points beyond the ellipse or rectangle at the edge colour.
                result.SetWrapMode(GraphicsConversions.ToDrawing(SelneNo.WrapMode.Clamp));
                break;

            case SelneNo.FileFormats.OpenDocument.Enums.OdGradientStyle.Rectangle:
            case SelneNo.FileFormats.OpenDocument.Enums.OdGradientStyle.Square:
                // Rectangle and Square both use the enlarged rectangle as the gradient path,
                // centred on its middle.
                result = new PathGradientBrush2(Aspose.Rendering.GarmenixPath.dptx(GraphicsConversions.ToDrawing(rect), (PenStyle2)null), GraphicsConversions.ToDrawing(center));
                result.SetWrapMode(GraphicsConversions.ToDrawing(SelneNo.WrapMode.Clamp));
                break;

            case SelneNo.FileFormats.OpenDocument.Enums.OdGradientStyle.None:
                return null;

            default:
                throw new System.ArgumentOutOfRangeException();
        }

        // Only reached with a non-null brush, because the styles that give no brush return before
        // this point.
        result.bewo(stops);
        return result;
    }

    /// <summary>
    /// Builds a path made of one elliptical arc inscribed in rect.
    /// </summary>
    internal static Aspose.Rendering.GarmenixPath CreateRectanglePath(SelneNo.RectangleF rect)
    {
        EllipticalArc arc = new EllipticalArc(GraphicsConversions.ToDrawing(rect));
        Aspose.Rendering.GarmenixPathFigure figure = new Aspose.Rendering.GarmenixPathFigure();
        figure.AddGeometry(arc);
        Aspose.Rendering.GarmenixPath path = new Aspose.Rendering.GarmenixPath((PenStyle2)null);
        path.AddChild(figure);
        return path;
    }

    /// <summary>
    /// Builds a pen from the pen's brush, dash style and width. It returns null when the pen is
    /// null or its brush maps to no brush, and throws on an unknown pen style.
    /// </summary>
    internal static PenStyle2 CreatePen(SelneNo.FileFormats.OpenDocument.Objects.Pen.OdPen pen)
    {
        if (pen == null)
        {
            return null;
        }

        // Empty bounds are passed, so a gradient pen brush is laid over the 10x10 area that
        // CreateGradientBrush's enlargement produces around the origin.
        BrushBase brush = CreateBrush(pen.Brush, SelneNo.RectangleF.Empty);
        if (brush == null)
        {
            return null;
        }

        PenStyle2 result = new PenStyle2(brush);
        SelneNo.DashStyle dashStyle;
        switch (pen.PenStyle)
        {
            // PenStyle None still gives a solid pen, so whether it draws depends only on the
            // brush.
            case SelneNo.FileFormats.OpenDocument.Objects.Pen.OdPenStyle.None:
                dashStyle = SelneNo.DashStyle.Solid;
                break;

            case SelneNo.FileFormats.OpenDocument.Objects.Pen.OdPenStyle.Solid:
                dashStyle = SelneNo.DashStyle.Solid;
                break;

            case SelneNo.FileFormats.OpenDocument.Objects.Pen.OdPenStyle.Dash:
                dashStyle = SelneNo.DashStyle.Dash;
                break;

            default:
                throw new System.ArgumentOutOfRangeException();
        }

        result.SetDashStyle(GraphicsConversions.ToDrawing(dashStyle));
        result.SetWidth(pen.Width);
        return result;
    }

    internal static TextFont CreateFont(SelneNo.FileFormats.OpenDocument.Objects.Font.OdFont font)
    {
        // Bold, italic and strikeout are ORed into one style. A font with none of them set gets
        // style 0.
        SelneNo.FontStyle style = font.Bold ? SelneNo.FontStyle.Bold : 0;
        style |= (font.Italic ? SelneNo.FontStyle.Italic : 0);
        style |= (font.Strikeout ? SelneNo.FontStyle.Strikeout : 0);
        return FontFactory2.bajj().qky(font.Facename, font.Height, GraphicsConversions.ToDrawing(style));
    }
}
