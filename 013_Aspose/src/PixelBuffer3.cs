/*
 * Image operations on a raster image: resampling, rotate/flip, free-angle rotation, cropping,
 * per-pixel filters, histogram equalization, page rendering, compositing, fill and hash lookup.
 * Each pass locks syncRoot, brackets the work with BeginAccess/EndAccess(true) and calls
 * SetFrozen(true) once pixels have changed. The pass creates a RenderContext and runs it over a
 * region, handing every block to an IIndexWriter: a filter, a sink or a BlockOperation. Operations
 * that change size fill a new Session buffer and swap it in through SetHost; in-place filters
 * write back into this image. A colour-map value above 32 selects the 64-bit (long) variants. When
 * an owner is set, some operations record their parameters to it, and orientation and scale
 * changes only record.
 */
using System;
using System.Collections.Generic;
using System.IO;

#nullable disable

internal abstract class PixelBuffer3 : RasterImageBase
{
    /// <summary>
    /// Optional owner returned by GetOwner. Resize, free rotation and crop pass their parameters to
    /// its Record when asked to record. ApplyOrientationInternal and ScaleTo hand the change to it
    /// and return without touching any pixels.
    /// </summary>
    private SavedContext recorder;

    protected PixelBuffer3()
    {
    }

    protected PixelBuffer3(ColorProfile2 profile)
        : base(profile)
    {
    }

    /// <summary>
    /// True only when the current Host accepts pixels directly. WriteCore and ApplyBlockOperation
    /// use this to decide between writing into the existing host and building a new buffer.
    /// </summary>
    public override bool HasDirectWriter()
    {
        return this.Host is IPixelWriter;
    }

    internal SavedContext GetOwner()
    {
        return this.recorder;
    }

    /// <summary>
    /// While this is non-null, orientation and scale calls are only recorded; setting null makes
    /// them act on pixels again.
    /// </summary>
    internal void SetRecorder(SavedContext value)
    {
        this.recorder = value;
    }

    public override void Flush()
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                // Runs inside the access bracket, so EndAccess in the finally runs even if the
                // pass throws.
                this.MaterializeInPlace();
            }
            finally
            {
                this.EndAccess(true);
            }

            // The public overrides in this class all end with this same call after their work.
            // Those that only delegate (ResampleRect, Scale, SetAlpha) get it through the method
            // they call.
            this.HasNameMatch(NameHelper.Passthrough(null));
        }
    }

    public override void Composite(ColorBuffer point, RasterImageBase source, BlockRegion region, byte alpha = 255)
    {
        this.DrawImageInternal(point, source, region, alpha);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void ResampleRect(int width, int height, InterpolationMode2 mode)
    {
        // Wraps the mode in RenderOptions with default sampling, no compression, no alpha and 0.
        // It goes through ResizeTo, so the resize is recorded on the owner.
        this.ResizeTo(width, height, new RenderOptions(mode, SampleMode.Default, CompressionMode2.None, AlphaMode.None, 0));
    }

    public override void ResizeTo(int width, int height, RenderOptions options)
    {
        // Passes record = true, so an owner, if set, records the new size before the resample
        // runs.
        this.ApplyOperationWithOptions(width, height, options, true);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void ReplaceContent(MaskImage rotateFlip)
    {
        this.ApplyOrientationInternal(rotateFlip);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void SetBackground(float angle, bool resize, ColorMap2 background)
    {
        this.ApplyRotationInternal(angle, resize, background, true);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void CropTo(BlockRegion region)
    {
        // The two-argument overload with record = true does the validation, the recording and the
        // pixel copy.
        this.CropTo(region, true);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void DrawPage(RenderTarget target, int index, ColorProfile2 profile)
    {
        this.ApplyEffectInternal(target, index, profile);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void Blur()
    {
        // Passes every pixel block and every palette entry through PixelTransform.Apply; see
        // GetLevel.
        this.GetLevel();
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void IsPremultiplied()
    {
        // Runs CloneImage, which is a two-pass histogram equalization over the whole bounds.
        this.CloneImage();
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void Compact()
    {
        // Applies three fixed presets in a set order.
        this.ApplyPresets();
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void SetAlphaByte(byte value)
    {
        this.ApplyAlphaEffect(value);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void GetDefaultDepth()
    {
        this.ApplyGrayscaleEffect();
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void ApplyAngle(double value, int mode)
    {
        this.ApplyGammaEffect(value, mode);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void Scale(double value)
    {
        // The fixed mode -1 goes to GammaFilter unchanged.
        this.ApplyAngle(value, -1);
    }

    public override void SetDepth(int value)
    {
        // Failures inside SetQuality are already wrapped there and propagate as they are. The
        // catch below wraps only failures from HasNameMatch.
        this.SetQuality(value);
        try
        {
            this.HasNameMatch(NameHelper.Passthrough(null));
        }
        catch (Exception e)
        {
            throw new InvalidGridException(string.Format(StringTable.Get(2013412912), ErrorHelper.GetMessage(e), ErrorHelper.GetStackTrace(e)), e);
        }
    }

    public override void SetValue(float value)
    {
        this.ApplyValueEffect(value);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void SetColorRgb(float red, float green, float blue)
    {
        this.ApplyRgbEffect(red, green, blue);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override void SetAlpha(float value)
    {
        // One factor is applied equally to red, green and blue.
        this.SetColorRgb(value, value, value);
    }

    public override void StoreHash(string hash)
    {
        // store = true writes the hash into the image. The return value is ignored here.
        this.RunScriptInternal(hash, true, false, 100);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    public override int IndexOf(string hash)
    {
        // Searches with threshold 100 and returns the raw score from FindBestHashMatch rather than
        // a 1/0 flag.
        int result = this.RunScriptInternal(hash, false, false, 100);
        this.HasNameMatch(NameHelper.Passthrough(null));
        return result;
    }

    public override bool ContainsEntry(string hash, int threshold = -1)
    {
        // asMatch = true makes RunScriptInternal return 1 or 0. The default -1 is outside 0..100,
        // so it becomes 75.
        int result = this.RunScriptInternal(hash, false, true, threshold);
        this.HasNameMatch(NameHelper.Passthrough(null));
        return result != 0;
    }

    internal void ApplyOperation(int width, int height, InterpolationMode2 mode, bool record)
    {
        this.ApplyOperationWithOptions(width, height, new RenderOptions(mode, SampleMode.Default, CompressionMode2.None, AlphaMode.None, 0), record);
    }

    internal void ApplyOperationWithOptions(int width, int height, RenderOptions options, bool record)
    {
        // A null options object throws here, before the lock is taken or anything is recorded.
        ErrorHelper.ThrowIfNull(options, StringTable.Get(2013412867));
        try
        {
            lock (this.syncRoot)
            {
                try
                {
                    if (record)
                    {
                        // Recording happens before RenderImage, so the owner has the new size even
                        // if the resample later throws.
                        this.GetOwner()?.Record(width, height, options.GetInterpolation());
                    }

                    // ImageResampler2 does the resample work for this image.
                    ImageResampler2.RenderImage(this, width, height, options);
                    this.SetFrozen(true);
                }
                finally
                {
                    this.SetFrozen(true);
                }
            }
        }
        finally
        {
            this.EndAccess(true);
        }
    }

    internal void ApplyOrientationInternal(MaskImage rotateFlip)
    {
        // With an owner set, the flip/rotation is only recorded and the method returns. The
        // finally still marks the image frozen. The pixels are not changed in this case.
        if (this.GetOwner() != null)
        {
            lock (this.syncRoot)
            {
                try
                {
                    this.GetOwner().Record(rotateFlip);
                    return;
                }
                finally
                {
                    this.SetFrozen(true);
                }
            }
        }

        this.RotateFlip(rotateFlip);
    }

    internal void RotateFlip(MaskImage rotateFlip)
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                // Merges the image's stored orientation with the requested one. A single pixel
                // pass then applies both, and the stored orientation can be cleared afterwards.
                MaskImage combined = RotationMath.Combine(ObjectHelper.ToRotateFlip(ObjectHelper.GetOrientation(this)), rotateFlip);
                // These two combined values leave the pixels as they are, so no buffer is
                // allocated. The stored orientation is cleared here too.
                if (combined == MaskImage.Rotate180FlipXY || combined == MaskImage.RotateNoneFlipNone)
                {
                    ObjectHelper.ClearOrientationOf(this);
                    RenderTracer.Trace(this, PolicyKind.Complete);
                    return;
                }

                RenderTracer.Trace(this, PolicyKind.Prepare);
                RenderTracer.Trace(this, PolicyKind.Allocate);
                BlockOperation operation = null;
                try
                {
                    // For the 90 and 270 degree cases this call also swaps horizontal and vertical
                    // resolution before any pixels move.
                    operation = this.CreateOrientationOperation(combined);
                    operation.AttachPool(this.GetBufferPool());
                    RenderTracer.Trace(this, PolicyKind.Process);
                    // The target size comes from the operation. For quarter turns it is the
                    // current size with width and height exchanged.
                    this.ApplyBlockOperation(operation.GetTargetSize().GetWidth(), operation.GetTargetSize().GetHeight(), operation);
                    ObjectHelper.ClearOrientationOf(this);
                }
                finally
                {
                    // The operation is disposed even when the pass fails, because it holds buffers
                    // from the pool attached just above.
                    this.SetFrozen(true);
                    operation?.Dispose();
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    internal void ApplyGrayscaleEffect()
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                try
                {
                    RenderTracer.Trace(this, PolicyKind.InPlace);
                    RenderTracer.Trace(this, PolicyKind.Process);
                    // The filter is built for the whole bounds and receives every block the
                    // context reads. It is disposed before SetFrozen runs.
                    using (GrayscaleFilter filter = new GrayscaleFilter(this, this.Bounds()))
                    {
                        RenderContext context = RenderContext.Create();
                        // Every pass in this class seeds its context with the XOR of the context's
                        // and the image's hash codes, after Create and before Run.
                        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                        context.Run(this, this.Bounds(), (IIndexWriter)filter);
                    }

                    this.SetFrozen(true);
                }
                catch (Exception e)
                {
                    // Any failure in the pass surfaces as InvalidGridException with the original
                    // as inner exception. The outer finally still calls EndAccess.
                    throw new InvalidGridException(StringTable.Get(2013413113), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    internal void ApplyGammaEffect(double value, int mode)
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                try
                {
                    // value and mode go straight into GammaFilter. Scale reaches here with mode
                    // -1.
                    using (GammaFilter filter = new GammaFilter(this, this.Bounds(), value, mode))
                    {
                        RenderTracer.Trace(this, PolicyKind.InPlace);
                        RenderTracer.Trace(this, PolicyKind.Process);
                        RenderContext context = RenderContext.Create();
                        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                        context.Run(this, this.Bounds(), (IIndexWriter)filter);
                    }

                    this.SetFrozen(true);
                }
                catch (Exception e)
                {
                    throw new InvalidGridException(StringTable.Get(2013413113), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    internal void ApplyRotationInternal(float angle, bool resize, ColorMap2 background, bool record)
    {
        angle = RotationBuilder.NormalizeAngle(angle);
        // Returns without locking or allocating when the normalized angle is a multiple of 360,
        // for example 0 or 360. It also returns for any value below float.Epsilon, which includes
        // every negative value.
        if (Math.Abs(angle) % 360f == 0f || angle < float.Epsilon)
        {
            RenderTracer.Trace(this, PolicyKind.Complete);
            return;
        }

        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                RenderTracer.Trace(this, PolicyKind.Prepare);
                RenderTracer.Trace(this, PolicyKind.Allocate);
                BlockOperation operation = null;
                try
                {
                    // Above 32 the wide builder is used, and the background ARGB is widened to a
                    // long to match its 64-bit pixels.
                    if (this.GetColorMapValue() > 32)
                    {
                        operation = WideRotationBuilder.Create(this.GetWidth(), this.ReadInt(), angle, resize, ColorWidening.ToLong(background.ToArgb()));
                    }
                    else
                    {
                        operation = RotationBuilder.Create(this.GetWidth(), this.ReadInt(), angle, resize, background.ToArgb());
                    }

                    operation.AttachPool(this.GetBufferPool());
                    RenderTracer.Trace(this, PolicyKind.Prepare);
                    if (record)
                    {
                        // Recorded only after the operation has been built successfully, but
                        // before the pixel pass runs.
                        this.GetOwner()?.Record(angle, resize, background);
                    }

                    RenderTracer.Trace(this, PolicyKind.Process);
                    // With resize true the target size can differ from the current bounds, so
                    // ApplyBlockOperation may build a new buffer.
                    this.ApplyBlockOperation(operation.GetTargetSize().GetWidth(), operation.GetTargetSize().GetHeight(), operation);
                    this.SetFrozen(true);
                }
                finally
                {
                    operation?.Dispose();
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    internal void CropTo(BlockRegion region, bool record)
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                RenderTracer.Trace(this, PolicyKind.Process);
                // These checks and the Contains check run before the inner try. They surface as
                // ArgumentException rather than being wrapped in InvalidGridException.
                if (region.IsEmpty || region.GetLeft() < 0 || region.GetTop() < 0 || region.GetWidth() < 0 || region.GetHeight() < 0)
                {
                    throw new ArgumentException(StringTable.Get(2013413085), StringTable.Get(2013413040));
                }

                if (!this.Bounds().Contains(region))
                {
                    throw new ArgumentException(StringTable.Get(2013442982), StringTable.Get(2013413031));
                }

                Session session = null;
                PixelSink sink;
                try
                {
                    RenderTracer.Trace(this, PolicyKind.Allocate);
                    if (this.GetColorMapValue() > 32)
                    {
                        // Wide path: the new buffer is sized to the crop rectangle, and the sink
                        // writes long values through StridedSink.
                        session = new BufferBuilder(region.GetWidth(), region.GetHeight(), this.GetColorProfile(), this.GetBufferPool());
                        session = ((BufferBuilder)session).BindTo(this);
                        // The negative offset moves source coordinates to the new buffer's origin.
                        // For a crop at (10, 20), a block read at (10, 20) is written at (0, 0).
                        sink = new StridedSink((PixelBuffer2)(object)session, new ColorBuffer(-region.GetLeft(), -region.GetTop()));
                    }
                    else
                    {
                        session = new IntBlockSequence(region.GetWidth(), region.GetHeight(), this.GetColorProfile(), this.GetBufferPool());
                        session = ((IntBlockSequence)session).BindTo(this);
                        sink = new PixelSink(session, new ColorBuffer(-region.GetLeft(), -region.GetTop()));
                    }

                    RenderTracer.Trace(this, PolicyKind.Prepare);
                    if (record && this.GetOwner() != null)
                    {
                        this.GetOwner().Record(region);
                    }

                    RenderTracer.Trace(this, PolicyKind.Process);
                    RenderContext context = RenderContext.Create();
                    context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                    // Only the crop rectangle is read from this image, not the full bounds.
                    context.Run(this, region, (IIndexWriter)sink);
                    RenderTracer.Trace(this, PolicyKind.Complete);
                    // Swaps the filled buffer in as the host. SetHost resizes the image to the
                    // crop size and marks it frozen.
                    this.SetHost((IStreamProcessor)session, new Bitmap3(region.GetWidth(), region.GetHeight()));
                    this.SetFrozen(true);
                }
                catch (Exception e)
                {
                    // The new buffer is disposed if it is disposable, then the error is wrapped.
                    if (session is IDisposable)
                    {
                        ((IDisposable)session).Dispose();
                    }

                    throw new InvalidGridException(StringTable.Get(2013413034), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    internal void GetLevel()
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                try
                {
                    RenderTracer.Trace(this, PolicyKind.Allocate);
                    RenderTracer.Trace(this, PolicyKind.Process);
                    // The region covers the whole image. ReadInt() is paired with GetWidth() as
                    // the height, as it is throughout this class.
                    BlockRegion region = new BlockRegion(0, 0, this.GetWidth(), this.ReadInt());
                    RenderContext context = RenderContext.Create();
                    context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                    // RowWriter transforms each block's values and writes them back into this
                    // image.
                    context.Run(this, region, (IIndexWriter)new RowWriter(this));
                    RenderTracer.Trace(this, PolicyKind.Complete);
                    ColorProfile2 palette = this.GetPalette();
                    // Palette entries go through the same transform and are attached as a new
                    // ArrayPalette, so indexed pixels and their colours stay consistent.
                    if (palette != null)
                    {
                        int[] entries = palette.GetEntries();
                        PixelTransform.Apply(entries);
                        this.TryAttach(new ArrayPalette(entries));
                    }

                    this.SetFrozen(true);
                }
                catch (Exception e)
                {
                    throw new InvalidGridException(StringTable.Get(2013442773), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    internal void ScaleTo(double xFactor, double yFactor, InterpolationMode2 mode)
    {
        try
        {
            lock (this.syncRoot)
            {
                try
                {
                    // With an owner, only the factors and mode are recorded and no resample
                    // happens. The finally still runs SetFrozen and EndAccess.
                    if (this.GetOwner() != null)
                    {
                        this.GetOwner().Record(xFactor, yFactor, mode);
                        return;
                    }

                    // Divides the size by the factor, rounds, and clamps to at least 1. Width 1000
                    // with factor 3 gives 333; width 1 with factor 4 rounds 0.25 to 0, which
                    // becomes 1. Math.Round rounds halves to even, so width 5 with factor 2 gives
                    // 2.
                    int width = Math.Max((int)Math.Round(this.GetWidth() / xFactor), 1);
                    int height = Math.Max((int)Math.Round(this.ReadInt() / yFactor), 1);
                    // record = false avoids a second Record call, since the owner branch above has
                    // already returned.
                    this.ApplyOperation(width, height, mode, false);
                }
                finally
                {
                    this.SetFrozen(true);
                }
            }
        }
        finally
        {
            this.EndAccess(true);
        }
    }

    internal void CloneImage()
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                try
                {
                    RenderTracer.Trace(this, PolicyKind.InPlace);
                    RenderTracer.Trace(this, PolicyKind.Process);
                    int[,] table;
                    // First pass: the collector sees every pixel, and Finish completes the table.
                    // The second pass needs the finished table, so the two passes cannot be merged
                    // or reordered.
                    using (HistogramCollector collector = new HistogramCollector(this))
                    {
                        RenderContext context = RenderContext.Create();
                        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                        context.Run(this, this.Bounds(), (IIndexWriter)collector);
                        collector.Finish();
                        table = collector.GetTable();
                    }

                    // Second pass: the equalizer rewrites the same bounds using the table gathered
                    // above.
                    using (HistogramEqualizer equalizer = new HistogramEqualizer(this, this.Bounds(), table))
                    {
                        RenderContext context = RenderContext.Create();
                        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                        context.Run(this, this.Bounds(), (IIndexWriter)equalizer);
                    }

                    this.SetFrozen(true);
                }
                catch (Exception e)
                {
                    throw new InvalidGridException(StringTable.Get(2013413005), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    internal void ApplyPresets()
    {
        // Three passes over the full bounds in a fixed order. Each pass reads the pixels left by
        // the one before it.
        this.RenderRegion(this.Bounds(), new DecodeOptions2(false, 8, 8, 4.0));
        this.RenderRegion(this.Bounds(), new ToneOptions(false, 10, 90, 240, 1.7f));
        this.RenderRegion(this.Bounds(), new LevelOptions(3, 97, byte.MaxValue, 1.4f, 10));
    }

    internal void SetQuality(int quality)
    {
        try
        {
            lock (this.syncRoot)
            {
                try
                {
                    this.BeginAccess(true);
                    this.CheckDisposed();
                    try
                    {
                        using (QualityFilter filter = new QualityFilter(this, this.Bounds(), quality))
                        {
                            RenderTracer.Trace(this, PolicyKind.InPlace);
                            RenderTracer.Trace(this, PolicyKind.Process);
                            RenderContext context = RenderContext.Create();
                            context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                            context.Run(this, this.Bounds(), (IIndexWriter)filter);
                        }

                        this.SetFrozen(true);
                    }
                    catch (Exception e)
                    {
                        // Wraps filter failures with the message and stack trace formatted in. The
                        // outer catch wraps the result again, so such an error reaches the caller
                        // nested twice.
                        throw new InvalidGridException(string.Format(StringTable.Get(2013412703), ErrorHelper.GetMessage(e), ErrorHelper.GetStackTrace(e)), e);
                    }
                }
                finally
                {
                    this.EndAccess(true);
                }
            }
        }
        catch (Exception e)
        {
            throw new InvalidGridException(string.Format(StringTable.Get(2013412643), ErrorHelper.GetMessage(e), ErrorHelper.GetStackTrace(e)), e);
        }
    }

    internal void ApplyEffectInternal(RenderTarget target, int index, ColorProfile2 profile)
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                Session session = null;
                try
                {
                    RenderTracer.Trace(this, PolicyKind.Prepare);
                    RenderTracer.Trace(this, PolicyKind.Allocate);
                    // The new buffer has the current size and a null colour profile. The rendered
                    // page replaces the image content.
                    session = new IntBlockSequence(this.GetWidth(), this.ReadInt(), (ColorProfile2)null, this.GetBufferPool());
                    session = ((IntBlockSequence)session).BindTo(this);
                    PixelWriterSink writerSink = new PixelWriterSink((IPixelWriter)session);
                    DirectRowSink rowSink = new DirectRowSink(session, writerSink);
                    // Chain of writers: the page renderer passes its rows to DirectRowSink, then
                    // to PixelWriterSink, then into the new session. The context drives the
                    // renderer over the full bounds.
                    PageRenderer renderer = PageRenderer.Create(target, index, profile, this.GetWidth(), this.ReadInt(), this.Bounds(), (IIndexWriter)rowSink);
                    using (renderer)
                    {
                        renderer.AttachPool(this.GetBufferPool());
                        RenderTracer.Trace(this, PolicyKind.Process);
                        RenderContext context = RenderContext.Create();
                        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                        context.Run(this, this.Bounds(), (IIndexWriter)renderer);
                    }

                    this.SetFrozen(true);
                    RenderTracer.Trace(this, PolicyKind.Complete);
                    // The new session becomes the host only after rendering succeeds; failures
                    // dispose it in the catch.
                    this.SetHost((IStreamProcessor)session, new Bitmap3(this.GetWidth(), this.ReadInt()));
                }
                catch (Exception e)
                {
                    if (session is IDisposable)
                    {
                        ((IDisposable)session).Dispose();
                    }

                    throw new InvalidGridException(StringTable.Get(2013412852), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    internal void DrawImageInternal(ColorBuffer point, RasterImageBase source, BlockRegion region, byte alpha)
    {
        // When the job reports it cannot run, the method returns at once. No lock is taken and
        // HasNameMatch is not called.
        if (!CompositeJob.CanRun(this, point, source, region))
        {
            return;
        }

        CompositeJob job = new CompositeJob(this, point, source, region, alpha);
        try
        {
            if (!this.HasDirectWriter())
            {
                this.HasDirectWriter();
            }

            lock (this.syncRoot)
            {
                // The job executes under the lock. EndAccess in the finally runs whether or not it
                // succeeds.
                job.Execute();
            }
        }
        finally
        {
            this.EndAccess(true);
        }

        this.SetFrozen(true);
        this.HasNameMatch(NameHelper.Passthrough(null));
    }

    internal override void SetHost(IStreamProcessor host, Bitmap3? size = null)
    {
        try
        {
            // The base swaps the host first. A size then resizes the image through DrawCell, and a
            // non-null host triggers OnChanged.
            base.SetHost(host, size);
            if (size.HasValue)
            {
                Bitmap3 value = size.Value;
                this.DrawCell(value.GetWidth(), value.GetHeight());
            }

            if (host != null)
            {
                this.OnChanged();
            }
        }
        finally
        {
            // Frozen is set to whether a size was supplied, even if the steps above threw.
            this.SetFrozen(size.HasValue);
        }
    }

    internal override void SetFlags(int value)
    {
        // ProcessingHelper.Release runs before the host is inspected.
        ProcessingHelper.Release(this);
        IStreamProcessor host = this.Host;
        IFactoryProvider<int> intProvider = host as IFactoryProvider<int>;
        // A host that provides an int factory is filled in place with the value.
        if (intProvider != null)
        {
            intProvider.CreateFactory().Fill(value);
            return;
        }

        IFactoryProvider<long> longProvider = host as IFactoryProvider<long>;
        if (longProvider != null)
        {
            // A 64-bit host is filled with the value widened to long.
            longProvider.CreateFactory().Fill(ColorWidening.ToLong(value));
            return;
        }

        // Any other host is replaced by a new int buffer of the current size, filled with the
        // value and bound to this image.
        IntBlockSequence sequence = new IntBlockSequence(this.GetWidth(), this.ReadInt(), this.GetColorProfile(), this.GetBufferPool());
        sequence.GetStorage().Fill(value);
        Session session = sequence.BindTo(this);
        this.SetHost((IStreamProcessor)session, new Bitmap3(this.GetWidth(), this.ReadInt()));
    }

    internal int RunScriptInternal(string hash, bool store, bool asMatch, int threshold)
    {
        // Thresholds outside 0..100 fall back to 75, so a caller passing -1 gets 75.
        if (threshold < 0 || threshold > 100)
        {
            threshold = 75;
        }

        // When storing, the result keeps the threshold value because no search runs.
        int result = threshold;
        try
        {
            lock (this.syncRoot)
            {
                try
                {
                    this.BeginAccess(true);
                    this.CheckDisposed();
                    if (store)
                    {
                        HashSearchHelper.WriteHash(this, hash);
                    }
                    else
                    {
                        result = HashSearchHelper.FindBestHashMatch(this, hash, threshold);
                    }

                    this.SetFrozen(true);
                    if (asMatch)
                    {
                        // Match mode turns the score into 1 or 0. With threshold 75, a score of 80
                        // gives 1 and a score of 74 gives 0.
                        return result >= threshold ? 1 : 0;
                    }

                    return result;
                }
                finally
                {
                    this.EndAccess(true);
                }
            }
        }
        catch (Exception e)
        {
            // Every failure, including a failing BeginAccess or CheckDisposed, is wrapped with its
            // message and stack trace.
            throw new InvalidGridException(string.Format(StringTable.Get(2013412823), ErrorHelper.GetMessage(e), ErrorHelper.GetStackTrace(e)), e);
        }
    }

    /// <summary>
    /// Hook called by SetHost whenever a non-null host is installed. It does nothing here.
    /// </summary>
    protected virtual void OnChanged()
    {
    }

    protected override void OnColorProfileChanged(ColorProfile2 oldProfile, ColorProfile2 newProfile)
    {
        // The new profile is pushed into the host buffer, when the host can take it, before the
        // base class handles the change.
        IBufferOwner owner = this.Host as IBufferOwner;
        if (owner != null)
        {
            owner.ApplyProfile(newProfile);
        }

        base.OnColorProfileChanged(oldProfile, newProfile);
    }

    protected override void WriteCore(BlockRegion region, int[] pixels)
    {
        // A host without direct pixel writing cannot take the block, so the pixels go into a
        // freshly built buffer instead.
        if (!(this.Host is IPixelWriter))
        {
            // On a full-bounds write with pending changes, a new colour profile is built from the
            // pixels with TileBuilder.EncodeWithDefaults and argument 8.
            if (region == this.Bounds() && this.HasPendingChanges())
            {
                this.SetColorProfile(TileBuilder.EncodeWithDefaults(pixels, region, 8));
            }

            this.WriteThroughBuffer(region, pixels);
            return;
        }

        // With a direct-writer host, a null pixel array is ignored entirely.
        if (pixels != null)
        {
            if (region == this.Bounds() && this.HasPendingChanges())
            {
                this.SetColorProfile(TileBuilder.EncodeWithDefaults(pixels, region, 8));
            }

            ((IPixelWriter)this.Host).WritePixels(region, pixels);
        }
    }

    private void WriteThroughBuffer(BlockRegion region, int[] pixels)
    {
        Session session = null;
        try
        {
            session = new IntBlockSequence(this.GetWidth(), this.ReadInt(), this.GetColorProfile(), this.GetBufferPool());
            session = ((IntBlockSequence)session).BindTo(this);
            // A full-bounds write fills the new buffer directly. A partial write first copies the
            // current image so the area outside the region is kept.
            if (region == this.Bounds())
            {
                session.WritePixels(region, pixels);
            }
            else
            {
                this.CopyIntoAndWrite((IPixelWriter)session, region, pixels);
            }

            // The new buffer replaces the host only after the write succeeds.
            this.SetHost((IStreamProcessor)session, new Bitmap3(this.GetWidth(), this.ReadInt()));
        }
        catch
        {
            if (session is IDisposable)
            {
                ((IDisposable)session).Dispose();
            }

            // The bare throw rethrows the original exception with its stack trace, after the new
            // buffer is disposed.
            throw;
        }
    }

    private void CopyIntoAndWrite(IPixelWriter target, BlockRegion region, int[] pixels)
    {
        // Copies the whole current image into the target first. The region is written afterwards,
        // so the new pixels are not overwritten by old content.
        RenderContext context = RenderContext.Create();
        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
        context.Run(this, this.Bounds(), (IIndexWriter)new PixelWriterSink(target));
        target.WritePixels(region, pixels);
    }

    private void ApplyRgbEffect(float red, float green, float blue)
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                try
                {
                    // Channel factors go to RgbFilter. SetAlpha reaches here with the same factor
                    // for all three.
                    using (RgbFilter filter = new RgbFilter(this, this.Bounds(), red, green, blue))
                    {
                        RenderTracer.Trace(this, PolicyKind.InPlace);
                        RenderTracer.Trace(this, PolicyKind.Process);
                        RenderContext context = RenderContext.Create();
                        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                        context.Run(this, this.Bounds(), (IIndexWriter)filter);
                    }

                    this.SetFrozen(true);
                }
                catch (Exception e)
                {
                    throw new InvalidGridException(StringTable.Get(2013412770), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    private void ApplyAlphaEffect(byte value)
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                try
                {
                    RenderTracer.Trace(this, PolicyKind.InPlace);
                    RenderTracer.Trace(this, PolicyKind.Process);
                    // The byte value goes to AlphaFilter. The pass follows the same lock, access
                    // and frozen pattern as the other filters.
                    using (AlphaFilter filter = new AlphaFilter(this, this.Bounds(), value))
                    {
                        RenderContext context = RenderContext.Create();
                        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                        context.Run(this, this.Bounds(), (IIndexWriter)filter);
                    }

                    this.SetFrozen(true);
                }
                catch (Exception e)
                {
                    throw new InvalidGridException(StringTable.Get(2013413113), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    private BlockOperation CreateOrientationOperation(MaskImage rotateFlip)
    {
        BlockOperation operation;
        // Each case covers two equivalent transforms, for example Rotate180FlipNone and
        // RotateNoneFlipXY. The two transforms that change nothing are filtered out by RotateFlip
        // before this runs. Any value not listed throws.
        switch (rotateFlip)
        {
            case MaskImage.Rotate180FlipNone:
            case MaskImage.RotateNoneFlipXY:
                if (this.GetColorMapValue() > 32)
                {
                    operation = new BlockWriter(this.GetWidth(), this.ReadInt());
                }
                else
                {
                    operation = new ParallelBitmapWriter(this.GetWidth(), this.ReadInt());
                }

                break;
            case MaskImage.Rotate180FlipX:
            case MaskImage.RotateNoneFlipY:
                if (this.GetColorMapValue() > 32)
                {
                    operation = new ParallelTransposer(this.GetWidth(), this.ReadInt());
                }
                else
                {
                    operation = new ParallelBlockWriter(this.GetWidth(), this.ReadInt());
                }

                break;
            case MaskImage.RotateNoneFlipX:
            case MaskImage.Rotate180FlipY:
                if (this.GetColorMapValue() > 32)
                {
                    operation = new WideRowMirror(this.GetWidth(), this.ReadInt());
                }
                else
                {
                    operation = new ParallelRowWriter(this.GetWidth(), this.ReadInt());
                }

                break;
            case MaskImage.Rotate270FlipNone:
            case MaskImage.Rotate90FlipXY:
                if (this.GetColorMapValue() > 32)
                {
                    // Quarter turns build the operation with height and width exchanged, since the
                    // result has the axes swapped.
                    operation = new WideRotate270(this.ReadInt(), this.GetWidth());
                }
                else
                {
                    operation = new ParallelPixelWriter(this.ReadInt(), this.GetWidth());
                }

                // Resolutions are swapped when the operation is created, before the pixel pass
                // runs.
                this.SwapResolution();
                break;
            case MaskImage.Rotate270FlipX:
            case MaskImage.Rotate90FlipY:
                if (this.GetColorMapValue() > 32)
                {
                    operation = new ParallelReverseTransform(this.ReadInt(), this.GetWidth());
                }
                else
                {
                    operation = new ParallelTransform(this.ReadInt(), this.GetWidth());
                }

                this.SwapResolution();
                break;
            case MaskImage.Rotate90FlipNone:
            case MaskImage.Rotate270FlipXY:
                if (this.GetColorMapValue() > 32)
                {
                    operation = new WideRotate90(this.ReadInt(), this.GetWidth());
                }
                else
                {
                    operation = new ParallelTransform2(this.ReadInt(), this.GetWidth());
                }

                this.SwapResolution();
                break;
            case MaskImage.Rotate90FlipX:
            case MaskImage.Rotate270FlipY:
                if (this.GetColorMapValue() > 32)
                {
                    operation = new WideRotate90Mirror(this.ReadInt(), this.GetWidth());
                }
                else
                {
                    operation = new ParallelRotate90Mirror(this.ReadInt(), this.GetWidth());
                }

                this.SwapResolution();
                break;
            default:
                throw new InvalidGridException(StringTable.Get(2013412748));
        }

        return operation;
    }

    private void ApplyValueEffect(float value)
    {
        lock (this.syncRoot)
        {
            try
            {
                this.BeginAccess(true);
                this.CheckDisposed();
                try
                {
                    // The float value goes to ValueFilter. Failures are wrapped with the message
                    // at StringTable entry 2013412437.
                    using (ValueFilter filter = new ValueFilter(this, this.Bounds(), value))
                    {
                        RenderTracer.Trace(this, PolicyKind.InPlace);
                        RenderTracer.Trace(this, PolicyKind.Process);
                        RenderContext context = RenderContext.Create();
                        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
                        context.Run(this, this.Bounds(), (IIndexWriter)filter);
                    }

                    this.SetFrozen(true);
                }
                catch (Exception e)
                {
                    throw new InvalidGridException(StringTable.Get(2013412437), e);
                }
            }
            finally
            {
                this.EndAccess(true);
            }
        }
    }

    private void MaterializeInPlace()
    {
        // Unlocks the image, then reads every block and writes it back into this same image
        // through a PixelWriterSink.
        this.SetLocked(false);
        RenderContext context = RenderContext.Create();
        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
        context.Run(this, this.Bounds(), (IIndexWriter)new PixelWriterSink(this));
    }

    private void ApplyBlockOperation(int width, int height, BlockOperation operation)
    {
        RenderContext context = RenderContext.Create();
        context.Initialize(this, context.GetHashCode() ^ this.GetHashCode());
        // First pass: the operation reads the current bounds and keeps the transformed pixels for
        // the copy below.
        context.Run(this, this.Bounds(), (IIndexWriter)operation);
        IPixelWriter target = null;
        Bitmap3 size = new Bitmap3(width, height);
        // The image itself is written to only when its host writes directly, the size is
        // unchanged, and the operation's depth matches the host. An IIndexedWriter host needs 64
        // bits; any other host needs 32.
        if (this.HasDirectWriter() && this.GetSize() == size)
        {
            bool isWide = this.Host is IIndexedWriter;
            if ((isWide && operation.GetBitsPerPixel() == 64) || (!isWide && operation.GetBitsPerPixel() == 32))
            {
                target = this;
            }
        }

        if (target == null)
        {
            // Otherwise a new paint state of the target size is created, wide for 64-bit
            // operations. A 300x200 image turned 90 degrees becomes 200x300, so this path is
            // taken.
            if (operation.GetBitsPerPixel() == 64)
            {
                target = new WidePaintState(this, width, height);
            }
            else
            {
                target = new PaintStepState(this, width, height);
            }
        }

        RenderTracer.Trace(this, PolicyKind.Complete);
        try
        {
            TileCopier copier = new TileCopier(operation, target, width, height);
            // TileCopier copies the operation's pixels into the target, driven by WorkPartitioner
            // over the full target region.
            WorkPartitioner.RunWhole(new BlockRegion(0, 0, width, height), copier, this);
        }
        finally
        {
            (target as InnerRenderer)?.Dispose();
        }
    }

    private void SwapResolution()
    {
        double horizontal = this.GetHorizontalResolution();
        double vertical = this.GetVerticalResolution();
        // Values are written back only when they differ, since swapping equal values changes
        // nothing.
        if (horizontal != vertical)
        {
            this.SetHorizontalResolution(vertical);
            this.SetVerticalResolution(horizontal);
        }
    }

    /// <summary>
    /// Adds a long-valued row path to PixelSink. Each region is shifted by the same offset before
    /// the long values are written. CropTo uses it for wide images.
    /// </summary>
    private sealed class StridedSink : PixelSink, IRowWriter, IIndexWriter
    {
        private readonly IIndexedWriter writer;
        private readonly ColorBuffer offset;

        public StridedSink(IIndexedWriter writer, ColorBuffer offset)
            : base(writer, offset)
        {
            this.writer = writer;
            this.offset = offset;
        }

        public void WriteRow(BlockRegion region, long[] values, ColorBuffer source, ColorBuffer target)
        {
            region.Offset(this.offset);
            this.writer.WriteIndices(region, values);
        }
    }

    private sealed class RowWriter : IIndexWriter
    {
        private readonly RasterImageBase image;

        public RowWriter(RasterImageBase image)
        {
            this.image = image;
        }

        public void WriteIndices(BlockRegion region, int[] values, ColorBuffer source, ColorBuffer target)
        {
            // The values are transformed in place, then written to the image.
            PixelTransform.Apply(values);
            this.image.WritePixels(region, values);
        }
    }

    /// <summary>
    /// Copies a finished BlockOperation's pixels into a target writer, one region at a time. The
    /// 64-bit path is used only when both the operation and the target are wide; otherwise the
    /// 32-bit path runs.
    /// </summary>
    internal sealed class TileCopier : IProcessor2
    {
        private readonly BlockOperation operation;
        private readonly IPixelWriter target;
        private readonly int width;
        private readonly int height;

        public TileCopier(BlockOperation operation, IPixelWriter target, int width, int height)
        {
            this.operation = operation;
            this.target = target;
            this.width = width;
            this.height = height;
        }

        public void Process(BlockRegion region)
        {
            int width = region.GetWidth();
            int height = region.GetHeight();
            int left = region.GetX();
            int top = region.GetY();
            int fullWidth = this.width;
            int fullHeight = this.height;
            BlockWriterBase wideOperation = this.operation as BlockWriterBase;
            IIndexedWriter wideTarget = this.target as IIndexedWriter;
            if (wideOperation != null && wideTarget != null)
            {
                if (wideOperation.GetLongData() != null)
                {
                    // When the region covers the whole image, the in-memory data is written
                    // segment by segment at each segment's own position, without a gather copy.
                    if (left == 0 && top == 0 && width == fullWidth && height == fullHeight)
                    {
                        foreach (BufferSegment2<long> segment in wideOperation.GetLongData().Segments(true))
                        {
                            BlockRegion segmentRegion = segment.Context;
                            wideTarget.WriteIndices(new BlockRegion(left + segmentRegion.GetX(), top + segmentRegion.GetY(), segmentRegion.GetWidth(), segmentRegion.GetHeight()), segment.Items);
                        }
                    }
                    else
                    {
                        long[] values = new long[width * height];
                        IList<long> source = wideOperation.GetLongData();
                        for (int y = 0; y < height; y++)
                        {
                            int targetRow = y * width;
                            // For a partial region, rows are gathered from the row-major source.
                            // With full width 100, left 10 and top 5, row 0 reads indices 510, 511
                            // and onward.
                            int sourceRow = (y + top) * fullWidth;
                            for (int x = 0; x < width; x++)
                            {
                                values[x + targetRow] = source[x + left + sourceRow];
                            }
                        }

                        wideTarget.WriteIndices(region, values);
                        return;
                    }
                }
                else
                {
                    // Without in-memory long data, pixels are read from the byte store at 8 bytes
                    // each. Index 510 is read from byte offset 4080.
                    byte[] buffer = new byte[8];
                    long[] values = new long[width * height];
                    using (DataSource source = new DataSource(new MemoryStream(wideOperation.GetLongStore().ToArray()), true))
                    {
                        for (int y = 0; y < height; y++)
                        {
                            int targetRow = y * width;
                            int sourceRow = (y + top) * fullWidth;
                            for (int x = 0; x < width; x++)
                            {
                                int position = (x + left + sourceRow) * 8;
                                source.Seek(position, SeekMode.Begin);
                                // A short read means the store is smaller than width times height,
                                // and it throws.
                                if (source.Read(buffer) != buffer.Length)
                                {
                                    throw new InvalidGridException(StringTable.Get(2013409666));
                                }

                                values[x + targetRow] = BitConverter.ToInt64(buffer, 0);
                            }
                        }
                    }

                    wideTarget.WriteIndices(region, values);
                    return;
                }
            }
            else if (this.operation.GetData() != null)
            {
                // Same fast path as the wide branch, but for int data and WritePixels.
                if (left == 0 && top == 0 && width == fullWidth && height == fullHeight)
                {
                    foreach (BufferSegment2<int> segment in this.operation.GetData().Segments(true))
                    {
                        BlockRegion segmentRegion = segment.Context;
                        this.target.WritePixels(new BlockRegion(left + segmentRegion.GetX(), top + segmentRegion.GetY(), segmentRegion.GetWidth(), segmentRegion.GetHeight()), segment.Items);
                    }
                }
                else
                {
                    int[] values = new int[width * height];
                    IList<int> source = this.operation.GetData();
                    for (int y = 0; y < height; y++)
                    {
                        int targetRow = y * width;
                        int sourceRow = (y + top) * fullWidth;
                        for (int x = 0; x < width; x++)
                        {
                            values[x + targetRow] = source[x + left + sourceRow];
                        }
                    }

                    this.target.WritePixels(region, values);
                    return;
                }
            }
            else
            {
                // Without in-memory int data, pixels are read from the byte store at 4 bytes each.
                // Index 510 is read from byte offset 2040.
                byte[] buffer = new byte[4];
                int[] values = new int[width * height];
                using (DataSource source = new DataSource(new MemoryStream(this.operation.GetStore().ToArray()), true))
                {
                    for (int y = 0; y < height; y++)
                    {
                        int targetRow = y * width;
                        int sourceRow = (y + top) * fullWidth;
                        for (int x = 0; x < width; x++)
                        {
                            int position = (x + left + sourceRow) * 4;
                            source.Seek(position, SeekMode.Begin);
                            if (source.Read(buffer) != buffer.Length)
                            {
                                throw new InvalidGridException(StringTable.Get(2013409666));
                            }

                            values[x + targetRow] = BitConverter.ToInt32(buffer, 0);
                        }
                    }
                }

                this.target.WritePixels(region, values);
            }
        }
    }

    /// <summary>
    /// Shifts each region by a fixed offset before writing. CropTo uses the negative crop origin so
    /// the crop lands at (0, 0) in its new buffer.
    /// </summary>
    private class PixelSink : IIndexWriter
    {
        private readonly IPixelWriter writer;
        private readonly ColorBuffer offset;

        public PixelSink(IPixelWriter writer, ColorBuffer offset)
        {
            this.writer = writer;
            this.offset = offset;
        }

        public void WriteIndices(BlockRegion region, int[] values, ColorBuffer source, ColorBuffer target)
        {
            region.Offset(this.offset);
            this.writer.WritePixels(region, values);
        }
    }
}
