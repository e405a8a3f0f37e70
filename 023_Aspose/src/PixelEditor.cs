/*
 * Wraps an ImageSource2 with in-place pixel operations: resizing, orientation changes, rotation,
 * cropping, compositing, per-pixel filters, fills and text-entry writes or searches. Each public
 * override hands off to an internal Apply method and then calls RaiseChanged with an ErrorHelper
 * created from a null string. Most Apply methods follow one pattern: take StateLock, call
 * EnterLock(true) and ThrowIfDisposed, report progress stages through CursorHelpers, run a filter
 * or writer over the bounds via Interceptors.Invoke, then MarkDirty and ExitLock in a finally.
 * Geometry changes build a new pixel store, either an ITileSource committed by CommitTiles or a
 * cursor installed by ReplaceSurface. When a ParentScope is attached, resize, orientation,
 * rotation and crop requests are forwarded to it, and the orientation and ratio-resize paths then
 * skip local pixel work.
 */
using System;
using System.Collections.Generic;
using System.IO;

abstract class PixelEditor : ImageSource2
{
    /// <summary>
    /// Null until SetPalette is called. While it is set, ApplyOrientationLocked and ResizeToRatio
    /// forward to it instead of changing local pixels. GetPalette and SetPalette read and write
    /// this ParentScope, not the ColorPalette3 returned by GetColorPalette.
    /// </summary>
    private ParentScope parentScope;

    protected PixelEditor() {}

    protected PixelEditor(ColorPalette3 palette) : base(palette) {}

    /// <summary>
    /// True only when the current Surface is a Finalizer. ApplyBrushStroke calls Refresh first when
    /// this is false. CommitTiles writes straight into this object only when it is true.
    /// </summary>
    public override bool AllChildrenValid
    {
        get
        {
            return Surface is Finalizer;
        }
    }

    internal ParentScope GetPalette()
    {
        return this.parentScope;
    }

    internal void SetPalette(ParentScope value)
    {
        this.parentScope = value;
    }

    /// <summary>
    /// Under StateLock and EnterLock, rewrites every pixel back through a SurfaceWriter (see
    /// RewriteSurface), which also clears the transparency flag.
    /// </summary>
    public override void Refresh()
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                RewriteSurface();
            }
            finally
            {
                ExitLock(true);
            }

            // This sits inside the lock block but after the finally, so listeners run after
            // ExitLock while StateLock is still held.
            RaiseChanged(ErrorHelper.Create((string)null));
        }
    }

    /// <summary>
    /// ApplyBrushStroke raises its own change notification when the stroke runs, so a stroke that
    /// runs produces two notifications. When CanApply rejects the request, only this one fires.
    /// </summary>
    public override void ApplyFilterRegion(Extent offset, ImageSource2 source, ImageRegion region, byte opacity = 255)
    {
        ApplyBrushStroke(offset, source, region, opacity);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Builds ResizeOptions from the filter alone; boundary, scale and color-space modes take their
    /// defaults and the last argument is 0.
    /// </summary>
    public override void SetSizeWithNI(int width, int height, ResampleFilter filter)
    {
        SetSizeWithWG(width, height, new ResizeOptions(filter, default(BoundaryMode), default(ScaleMode), default(ColorSpaceKind), 0));
    }

    /// <summary>
    /// Passes notifyParent as true so that an attached ParentScope is resized too.
    /// </summary>
    public override void SetSizeWithWG(int width, int height, ResizeOptions options)
    {
        ApplyWithWG(width, height, options, true);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    public override void ApplyOrientation(RotateFlip orientation)
    {
        ApplyOrientationLocked(orientation);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Passes notifyParent as true so that an attached ParentScope receives the same angle, expand
    /// flag and background.
    /// </summary>
    public override void RotateWithOptions(float angle, bool expand, Color2 background)
    {
        ApplyRotation(angle, expand, background, true);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    public override void ReplaceRegion(ImageRegion region)
    {
        ApplyRegionCrop(region, true);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Composites source into a new surface of the same size (see ApplyCompositeSource), then
    /// notifies listeners.
    /// </summary>
    public override void CopyFromSource(ImageBuffer2 source, int mode, ColorPalette3 palette)
    {
        ApplyCompositeSource(source, mode, palette);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Runs ApplyGradientMap, which passes every pixel and every palette entry through
    /// ArrayHelper2.MapColors.
    /// </summary>
    public override void FlipHorizontalCommand()
    {
        ApplyGradientMap();

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Runs the two-pass histogram operation: one pass collects the histogram, and a second pass
    /// maps pixels with it.
    /// </summary>
    public override void PrepareTransformCommand()
    {
        ApplyHistogramMap();

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Applies three fixed effect passes in sequence (see ApplyPresetEffects).
    /// </summary>
    public override void ApplySketchEffect()
    {
        ApplyPresetEffects();

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    public override void FillWithByte(byte value)
    {
        ApplyFill(value);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Runs ApplyColorMatrix, which applies a LuminanceThresholdFilter over the full bounds.
    /// </summary>
    public override void ApplyAutoOrientation()
    {
        ApplyColorMatrix();

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    public override void ScaleByFactor(double factor, int paletteSize)
    {
        ApplyDoubleAmount(factor, paletteSize);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Passes -1 as paletteSize to FactorFilter through ApplyDoubleAmount.
    /// </summary>
    public override void ScaleUniform(double factor)
    {
        ScaleByFactor(factor, -1);
    }

    /// <summary>
    /// Unlike the sibling commands, a failure inside the change notification is wrapped in
    /// DecodeException5. Its message joins resource strings with the caught exception's line number
    /// and method name.
    /// </summary>
    public override void ApplyPlaneIndex(int amount)
    {
        ApplyIntAmount(amount);

        try
        {
            RaiseChanged(ErrorHelper.Create((string)null));
        }
        catch (Exception ex)
        {
            throw new DecodeException5($"{ResourceStrings.GetString(-1405842541)}{ExceptionHelper.GetLineNumber(ex)}{ResourceStrings.GetString(-1405842500)}{ExceptionHelper.GetMethodName(ex)}", ex);
        }
    }

    public override void SetUniformLevel(float level)
    {
        ApplyUniformLevel(level);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    public override void SetChannalraRexs(float first, float second, float third)
    {
        ApplyChannalraRexs(first, second, third);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Sends the same level to all three channel arguments of SetChannalraRexs.
    /// </summary>
    public override void SetGrayLevel(float level)
    {
        SetChannalraRexs(level, level, level);
    }

    /// <summary>
    /// Uses the write path of ApplyTextSetting. The returned value is discarded.
    /// </summary>
    public override void ApplyString(string value)
    {
        ApplyTextSetting(value, true, false, 100);

        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Search path with threshold 100. Returns the raw ArchiveHelper.FindMatch result.
    /// </summary>
    public override int FindStringMatch(string value)
    {
        int result = ApplyTextSetting(value, false, false, 100);

        RaiseChanged(ErrorHelper.Create((string)null));
        return result;
    }

    /// <summary>
    /// Compare path. The default threshold of -1 is coerced to 75 in ApplyTextSetting. Example: a
    /// match score of 80 against 75 yields 1, so the method returns true.
    /// </summary>
    public override bool TryApplyString(string value, int threshold = -1)
    {
        int result = ApplyTextSetting(value, false, true, threshold);

        RaiseChanged(ErrorHelper.Create((string)null));
        return result != 0;
    }

    internal void ApplyWithNI(int width, int height, ResampleFilter filter, bool notifyParent)
    {
        ApplyWithWG(width, height, new ResizeOptions(filter, default(BoundaryMode), default(ScaleMode), default(ColorSpaceKind), 0), notifyParent);
    }

    /// <summary>
    /// options is null-checked before any locking. The parent is forwarded
    /// options.GetResampleMode(), not the full options object. ResizeHelper.Resize does the pixel
    /// work on this object.
    /// </summary>
    internal void ApplyWithWG(int width, int height, ResizeOptions options, bool notifyParent)
    {
        ExceptionHelper.ThrowIfNull(options, ResourceStrings.GetString(-1405842493));
        try
        {
            lock (StateLock)
            {
                try
                {
                    // Callers that already handled the parent pass false here; ResizeToRatio does
                    // this.
                    if (notifyParent)
                    {
                        GetPalette()?.Forward(width, height, options.GetResampleMode());
                    }

                    ResizeHelper.Resize(this, width, height, options);
                    MarkDirty(true);
                }
                finally
                {
                    // Running in the finally means the dirty flag is set even when Resize throws.
                    MarkDirty(true);
                }
            }
        }
        finally
        {
            ExitLock(true);
        }
    }

    /// <summary>
    /// With a ParentScope attached, only the forward and MarkDirty happen: the return inside the
    /// try still runs the finally, and the local pixels are left untouched. Without a parent, the
    /// transform is applied here.
    /// </summary>
    internal void ApplyOrientationLocked(RotateFlip orientation)
    {
        if (GetPalette() != null)
        {
            lock (StateLock)
            {
                try
                {
                    GetPalette().Forward(orientation);
                    return;
                }
                finally
                {
                    MarkDirty(true);
                }
            }
        }

        ApplyOrientationTransform(orientation);
    }

    /// <summary>
    /// Combines the stored rotate/flip state with the request, so successive calls compose into one
    /// pixel pass. The stored state is reset after the pixels have been rewritten.
    /// </summary>
    internal void ApplyOrientationTransform(RotateFlip orientation)
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                RotateFlip combined = RotationCombiner.Combine(RotateFlipHelper.ToRotateFlipType(RotateFlipHelper.GetRotateFlip(this)), orientation);
                // Rotating 180 degrees equals flipping both axes, so both values mean no change.
                // The stored state is cleared and progress jumps to Completed without touching
                // pixels. CreateOrientationWriter has no case for these values, so this check must
                // stay before it.
                if (combined == RotateFlip.Rotate180FlipXY || combined == RotateFlip.RotateNoneFlipNone)
                {
                    RotateFlipHelper.ResetRotateFlip(this);
                    CursorHelpers.WriteToStream(this, ProgressStage.Completed);
                    return;
                }

                CursorHelpers.AdvanceStream(this, 3);
                CursorHelpers.WriteToStream(this, ProgressStage.Preparing);
                ITileSource tiles = null;
                try
                {
                    // For the quarter-turn cases, CreateOrientationWriter also swaps the
                    // horizontal and vertical resolution before the pixels are committed.
                    tiles = CreateOrientationWriter(combined);
                    tiles.SetContext(GetProcessingContext());
                    CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                    CommitTiles(tiles.GetSize().GetX(), tiles.GetSize().GetY(), tiles);
                    RotateFlipHelper.ResetRotateFlip(this);
                }
                finally
                {
                    // Runs on success and on failure, so the writer is always disposed and the
                    // image is marked dirty even if CommitTiles throws.
                    MarkDirty(true);
                    tiles?.Dispose();
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Applies a LuminanceThresholdFilter over the whole image in a single Interceptors pass.
    /// </summary>
    internal void ApplyColorMatrix()
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                // ThrowIfDisposed sits outside the inner try, so its exception reaches the caller
                // unwrapped. Filter failures are wrapped in DecodeException5.
                ThrowIfDisposed();
                try
                {
                    CursorHelpers.AdvanceStream(this, 1);
                    CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                    using (var filter = new LuminanceThresholdFilter(this, GetBounds()))
                    {
                        Interceptors interceptors = Interceptors.GetInstance();
                        // Every pass registers this object with the Interceptors singleton, keyed
                        // by the XOR of the two hash codes, before Invoke drives the filter over
                        // the given region. The same three-step sequence repeats in each filter
                        // method below.
                        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                        interceptors.Invoke(this, GetBounds(), filter);
                    }

                    MarkDirty(true);
                }
                catch (Exception ex)
                {
                    throw new DecodeException5(ResourceStrings.GetString(-1405842471), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Same pass shape as ApplyColorMatrix, but here the FactorFilter is constructed before the
    /// progress stages are reported.
    /// </summary>
    internal void ApplyDoubleAmount(double factor, int paletteSize)
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                try
                {
                    using (var filter = new FactorFilter(this, GetBounds(), factor, paletteSize))
                    {
                        CursorHelpers.AdvanceStream(this, 1);
                        CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                        Interceptors interceptors = Interceptors.GetInstance();
                        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                        interceptors.Invoke(this, GetBounds(), filter);
                    }

                    MarkDirty(true);
                }
                catch (Exception ex)
                {
                    throw new DecodeException5(ResourceStrings.GetString(-1405842471), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// The angle is normalized first. The parent is notified only after the tile source has been
    /// built, and before the commit.
    /// </summary>
    internal void ApplyRotation(float angle, bool expand, Color2 background, bool notifyParent)
    {
        angle = RotationTransform.NormalizeAngle(angle);
        // A normalized angle that is a multiple of 360, or any value below float.Epsilon
        // (including a negative one), returns before locking and only reports Completed.
        if (Math.Abs(angle) % 360f == 0f || angle < float.Epsilon)
        {
            CursorHelpers.WriteToStream(this, ProgressStage.Completed);
            return;
        }

        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                CursorHelpers.AdvanceStream(this, 3);
                CursorHelpers.WriteToStream(this, ProgressStage.Preparing);
                ITileSource tiles = null;
                try
                {
                    // Images above 32 bits per pixel use the long-based transform. The ARGB
                    // background is widened by ColorPacking.ExpandTo16 to match it.
                    if (GetBitsPerPixel() > 32)
                    {
                        tiles = LongRotationTransform.Create(GetWidth(), GetHeight(), angle, expand, ColorPacking.ExpandTo16(background.ToArgb()));
                    }
                    else
                    {
                        tiles = RotationTransform.Create(GetWidth(), GetHeight(), angle, expand, background.ToArgb());
                    }

                    tiles.SetContext(GetProcessingContext());
                    CursorHelpers.WriteToStream(this, ProgressStage.Transforming);
                    // The forward happens before CommitTiles, so a failure during the commit can
                    // leave the parent rotated while this image is not.
                    if (notifyParent)
                    {
                        GetPalette()?.Forward(angle, expand, background);
                    }

                    CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                    CommitTiles(tiles.GetSize().GetX(), tiles.GetSize().GetY(), tiles);
                    MarkDirty(true);
                }
                finally
                {
                    tiles?.Dispose();
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Crops to region by building a new surface of the region's size and copying the region into
    /// it. Pixels are shifted so that the region's top-left corner lands at (0, 0).
    /// </summary>
    internal void ApplyRegionCrop(ImageRegion region, bool notifyParent)
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                CursorHelpers.AdvanceStream(this, 4);
                // These ArgumentExceptions are thrown outside the inner try. They therefore escape
                // without the DecodeException5 wrapping, and ExitLock still runs.
                if (region.IsEmpty || region.GetLeft() < 0 || region.GetTop() < 0 || region.GetWidth() < 0 || region.GetHeight() < 0)
                {
                    throw new ArgumentException(ResourceStrings.GetString(-1405842435), ResourceStrings.GetString(-1405842672));
                }

                // The region must lie fully inside the current bounds. A region that overhangs the
                // right or bottom edge is rejected.
                if (!GetBounds().Contains(region))
                {
                    throw new ArgumentException(ResourceStrings.GetString(-1405865748), ResourceStrings.GetString(-1405842649));
                }

                ICursor cursor = null;
                // The cursor belongs to this method until ReplaceSurface installs it. The catch
                // below therefore disposes it before wrapping the failure.
                try
                {
                    CursorHelpers.WriteToStream(this, ProgressStage.Preparing);
                    OffsetSampler sampler;
                    if (GetBitsPerPixel() > 32)
                    {
                        cursor = new LongSet(region.GetWidth(), region.GetHeight(), GetPaletteOrNull(), GetProcessingContext());
                        cursor = ((LongSet)cursor).CreateView(this);
                        // The offset (-left, -top) moves source coordinates into the new surface.
                        // Example: with region (10, 20, 30, 40), a block read at (10, 20) is
                        // written at (0, 0) of the 30x40 surface.
                        sampler = new ShiftedSampler((ISetMember)cursor, new Extent(-region.GetLeft(), -region.GetTop()));
                    }
                    else
                    {
                        cursor = new Int32Codec(region.GetWidth(), region.GetHeight(), GetPaletteOrNull(), GetProcessingContext());
                        cursor = ((Int32Codec)cursor).CreateView(this);
                        sampler = new OffsetSampler(cursor, new Extent(-region.GetLeft(), -region.GetTop()));
                    }

                    CursorHelpers.WriteToStream(this, ProgressStage.Transforming);
                    if (notifyParent && GetPalette() != null)
                    {
                        GetPalette().Forward(region);
                    }

                    CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                    Interceptors interceptors = Interceptors.GetInstance();
                    interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                    interceptors.Invoke(this, region, sampler);
                    CursorHelpers.WriteToStream(this, ProgressStage.Completed);
                    // Installs the cropped surface. ReplaceSurface also updates the dimensions to
                    // the region's width and height.
                    ReplaceSurface((Context2)cursor, new GridPoint(region.GetWidth(), region.GetHeight()));
                    MarkDirty(true);
                }
                catch (Exception ex)
                {
                    (cursor as IDisposable)?.Dispose();
                    throw new DecodeException5(ResourceStrings.GetString(-1405842646), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Rewrites all pixels in place through IntRowWriter, which applies ArrayHelper2.MapColors and
    /// writes the result back to this object.
    /// </summary>
    internal void ApplyGradientMap()
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                try
                {
                    CursorHelpers.AdvanceStream(this, 2);
                    CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                    ImageRegion bounds = new ImageRegion(0, 0, GetWidth(), GetHeight());
                    Interceptors interceptors = Interceptors.GetInstance();
                    interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                    interceptors.Invoke(this, bounds, new IntRowWriter(this));
                    CursorHelpers.WriteToStream(this, ProgressStage.Completed);
                    // Indexed images also get their palette entries mapped the same way. The
                    // result is stored as a new ArgbPixelBuffer. Images without a palette skip
                    // this step.
                    ColorPalette3 palette = GetColorPalette();
                    if (palette != null)
                    {
                        int[] entries = palette.GetEntries();
                        ArrayHelper2.MapColors(entries);
                        SetColorPalette(new ArgbPixelBuffer(entries));
                    }

                    MarkDirty(true);
                }
                catch (Exception ex)
                {
                    throw new DecodeException5(ResourceStrings.GetString(-1405865541), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// With a ParentScope attached, only the ratios are forwarded and no local resize happens.
    /// Otherwise the target size is computed and ApplyWithNI is called with notifyParent false.
    /// </summary>
    internal void ResizeToRatio(double horizontalRatio, double verticalRatio, ResampleFilter filter)
    {
        try
        {
            lock (StateLock)
            {
                try
                {
                    if (GetPalette() != null)
                    {
                        GetPalette().Forward(horizontalRatio, verticalRatio, filter);
                        return;
                    }

                    // Divides rather than multiplies: a ratio of 2 halves the size. Example: width
                    // 1000 with ratio 3 gives round(333.33) = 333. Width 1 with ratio 4 gives
                    // round(0.25) = 0, which is clamped to 1.
                    int width = Math.Max((int)Math.Round(GetWidth() / horizontalRatio), 1);
                    int height = Math.Max((int)Math.Round(GetHeight() / verticalRatio), 1);
                    ApplyWithNI(width, height, filter, false);
                }
                finally
                {
                    MarkDirty(true);
                }
            }
        }
        finally
        {
            ExitLock(true);
        }
    }

    /// <summary>
    /// Runs two full passes. The first gathers a histogram, and the second remaps every pixel with
    /// it.
    /// </summary>
    internal void ApplyHistogramMap()
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                try
                {
                    CursorHelpers.AdvanceStream(this, 1);
                    CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                    int[,] histogram;
                    using (var collector = new HistogramCollector(this))
                    {
                        Interceptors collectInterceptors = Interceptors.GetInstance();
                        collectInterceptors.Track(this, collectInterceptors.GetHashCode() ^ GetHashCode());
                        collectInterceptors.Invoke(this, GetBounds(), collector);
                        // Complete must run before GetHistogram, and the collector is disposed
                        // before the mapping pass starts.
                        collector.Complete();
                        histogram = collector.GetHistogram();
                    }

                    // The second pass reads and rewrites pixels using the histogram from the first
                    // pass.
                    using (var mapper = new HistogramMapper(this, GetBounds(), histogram))
                    {
                        Interceptors mapInterceptors = Interceptors.GetInstance();
                        mapInterceptors.Track(this, mapInterceptors.GetHashCode() ^ GetHashCode());
                        mapInterceptors.Invoke(this, GetBounds(), mapper);
                    }

                    MarkDirty(true);
                }
                catch (Exception ex)
                {
                    throw new DecodeException5(ResourceStrings.GetString(-1405842611), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Three ApplyEffect calls run over the full bounds in this fixed order. Each call is its own
    /// pass, and this method takes no lock of its own.
    /// </summary>
    internal void ApplyPresetEffects()
    {
        ApplyEffect(GetBounds(), new EffectSettings(false, 8, 8, 4d));
        ApplyEffect(GetBounds(), new ProcessorSettings(false, 10, 90, 240, 1.7f));
        ApplyEffect(GetBounds(), new CodecSettings(3, 97, 255, 1.4f, 10));
    }

    /// <summary>
    /// Adds an outer catch to the usual pattern. A processor failure is wrapped once by the inner
    /// catch and then again by the outer one. Failures from EnterLock or ThrowIfDisposed are
    /// wrapped only by the outer catch.
    /// </summary>
    internal void ApplyIntAmount(int amount)
    {
        try
        {
            lock (StateLock)
            {
                try
                {
                    EnterLock(true);
                    ThrowIfDisposed();
                    try
                    {
                        using (var processor = new ChunkedProcessor(this, GetBounds(), amount))
                        {
                            CursorHelpers.AdvanceStream(this, 1);
                            CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                            Interceptors interceptors = Interceptors.GetInstance();
                            interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                            interceptors.Invoke(this, GetBounds(), processor);
                        }

                        MarkDirty(true);
                    }
                    catch (Exception ex)
                    {
                        throw new DecodeException5($"{ResourceStrings.GetString(-1405842561)}{ExceptionHelper.GetLineNumber(ex)}{ResourceStrings.GetString(-1405842500)}{ExceptionHelper.GetMethodName(ex)}", ex);
                    }
                }
                finally
                {
                    ExitLock(true);
                }
            }
        }
        catch (Exception ex)
        {
            throw new DecodeException5($"{ResourceStrings.GetString(-1405844323)}{ExceptionHelper.GetLineNumber(ex)}{ResourceStrings.GetString(-1405842500)}{ExceptionHelper.GetMethodName(ex)}", ex);
        }
    }

    /// <summary>
    /// Always builds a 32-bit Int32Codec with no palette at the current size, whatever the bit
    /// depth. The composite pass writes into it through SurfaceWriter and GuardedStep, and it then
    /// replaces the surface.
    /// </summary>
    internal void ApplyCompositeSource(ImageBuffer2 source, int mode, ColorPalette3 palette)
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                ICursor cursor = null;
                try
                {
                    CursorHelpers.AdvanceStream(this, 3);
                    CursorHelpers.WriteToStream(this, ProgressStage.Preparing);
                    cursor = new Int32Codec(GetWidth(), GetHeight(), (ColorPalette3)null, GetProcessingContext());
                    cursor = ((Int32Codec)cursor).CreateView(this);
                    var writer = new SurfaceWriter((Finalizer)cursor);
                    var step = new GuardedStep(cursor, writer);
                    // CompositeWriter combines source, mode and palette over the current bounds
                    // and feeds its output into step. Disposing it at the end of the using block
                    // ends the pass before the surface is swapped.
                    using (CompositeWriter composite = CompositeWriter.Create(source, mode, palette, GetWidth(), GetHeight(), GetBounds(), step))
                    {
                        composite.SetContext(GetProcessingContext());
                        CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                        Interceptors interceptors = Interceptors.GetInstance();
                        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                        interceptors.Invoke(this, GetBounds(), composite);
                    }

                    MarkDirty(true);
                    CursorHelpers.WriteToStream(this, ProgressStage.Completed);
                    // MarkDirty and the Completed stage run before the swap. If ReplaceSurface
                    // throws, the catch disposes the cursor.
                    ReplaceSurface((Context2)cursor, new GridPoint(GetWidth(), GetHeight()));
                }
                catch (Exception ex)
                {
                    (cursor as IDisposable)?.Dispose();
                    throw new DecodeException5(ResourceStrings.GetString(-1405844296), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Draws source's region onto this image at offset with the given opacity.
    /// </summary>
    internal void ApplyBrushStroke(Extent offset, ImageSource2 source, ImageRegion region, byte opacity)
    {
        // A rejected stroke returns silently, with no dirty mark and no notification.
        if (!BrushStroke.CanApply(this, offset, source, region))
        {
            return;
        }

        var stroke = new BrushStroke(this, offset, source, region, opacity);
        try
        {
            // If the surface is not a Finalizer, it is rewritten in place first via Refresh.
            // Refresh raises its own change event.
            if (!AllChildrenValid)
            {
                Refresh();
            }

            lock (StateLock)
            {
                stroke.Execute();
            }
        }
        finally
        {
            // The lock is released in the finally, so MarkDirty and RaiseChanged run only after a
            // stroke that completed without throwing.
            ExitLock(true);
        }

        MarkDirty(true);
        RaiseChanged(ErrorHelper.Create((string)null));
    }

    /// <summary>
    /// Extends the base swap. When a size is given, the dimensions are updated, and the
    /// OnSurfaceChanged hook fires only for a non-null surface.
    /// </summary>
    internal override void ReplaceSurface(Context2 surface, GridPoint? size = null)
    {
        try
        {
            base.ReplaceSurface(surface, size);
            if (size.HasValue)
            {
                GridPoint value = size.Value;
                SetDimensions(value.GetX(), value.GetY());
            }

            if (surface != null)
            {
                OnSurfaceChanged();
            }
        }
        finally
        {
            // The dirty flag argument is true only when new dimensions were supplied.
            MarkDirty(size.HasValue);
        }
    }

    /// <summary>
    /// Fills every pixel with value. An int provider is filled directly, and a long provider gets
    /// the value widened by ExpandTo16. Any other surface is replaced by a new filled Int32Codec of
    /// the same size.
    /// </summary>
    internal override void SetIntValue(int value)
    {
        Context2 surface = Surface;
        var intProvider = surface as IProvider<int>;
        if (intProvider != null)
        {
            intProvider.Create().Fill(value, false);
            return;
        }

        var longProvider = surface as IProvider<long>;
        if (longProvider != null)
        {
            longProvider.Create().Fill(ColorPacking.ExpandTo16(value), false);
            return;
        }

        var codec = new Int32Codec(GetWidth(), GetHeight(), GetPaletteOrNull(), GetProcessingContext());
        codec.GetBuffer().Fill(value, false);
        ICursor cursor = codec.CreateView(this);
        ReplaceSurface((Context2)cursor, new GridPoint(GetWidth(), GetHeight()));
    }

    /// <summary>
    /// Either writes value as an entry (write true) or searches for it with
    /// ArchiveHelper.FindMatch. With compare true, the result becomes 1 if it reaches the threshold
    /// and 0 otherwise.
    /// </summary>
    internal int ApplyTextSetting(string value, bool write, bool compare, int threshold)
    {
        // Out-of-range thresholds fall back to 75. Example: 150 and -1 both become 75, while 0 and
        // 100 are kept.
        if (threshold < 0 || threshold > 100)
        {
            threshold = 75;
        }

        int result = threshold;
        try
        {
            lock (StateLock)
            {
                try
                {
                    EnterLock(true);
                    ThrowIfDisposed();
                    if (write)
                    {
                        ArchiveHelper.WriteEntry(this, value);
                    }
                    else
                    {
                        result = ArchiveHelper.FindMatch(this, value, threshold);
                    }

                    MarkDirty(true);
                    if (compare)
                    {
                        // On the write path, result still equals threshold, so a compare on that
                        // path always returns 1.
                        return result >= threshold ? 1 : 0;
                    }

                    return result;
                }
                finally
                {
                    ExitLock(true);
                }
            }
        }
        catch (Exception ex)
        {
            throw new DecodeException5($"{ResourceStrings.GetString(-1405844261)}{ExceptionHelper.GetLineNumber(ex)}{ResourceStrings.GetString(-1405842500)}{ExceptionHelper.GetMethodName(ex)}", ex);
        }
    }

    protected virtual void OnSurfaceChanged()
    {
    }

    /// <summary>
    /// Pushes the new palette into the surface when the surface is an IImageStep, before the base
    /// class handles the change.
    /// </summary>
    protected override void NotifyCanvasChanged(ColorPalette3 oldPalette, ColorPalette3 newPalette)
    {
        var step = Surface as IImageStep;
        if (step != null)
        {
            step.SetMetadata(newPalette);
        }

        base.NotifyCanvasChanged(oldPalette, newPalette);
    }

    /// <summary>
    /// Stores pixels for region. A non-Finalizer surface is replaced by a new surface holding the
    /// data. A Finalizer surface receives the rows directly, but only when pixels is non-null.
    /// </summary>
    protected override void WriteRegionPixels(ImageRegion region, int[] pixels)
    {
        if (!(Surface is Finalizer))
        {
            if (region == GetBounds() && IsTransparencyTracked())
            {
                SetHasTransparency(FaxEncoder.Encode(pixels, region, 8));
            }

            WriteViaNewSurface(region, pixels);
            return;
        }

        // With a Finalizer surface and null pixels, nothing is written and the transparency flag
        // is left alone.
        if (pixels != null)
        {
            if (region == GetBounds() && IsTransparencyTracked())
            {
                SetHasTransparency(FaxEncoder.Encode(pixels, region, 8));
            }

            ((Finalizer)Surface).AssignRows(region, pixels);
        }
    }

    /// <summary>
    /// Writes pixels into a new 32-bit surface of the full size and installs it. The new cursor is
    /// disposed if anything fails before it is installed.
    /// </summary>
    private void WriteViaNewSurface(ImageRegion region, int[] pixels)
    {
        ICursor cursor = null;
        try
        {
            cursor = new Int32Codec(GetWidth(), GetHeight(), GetPaletteOrNull(), GetProcessingContext());
            cursor = ((Int32Codec)cursor).CreateView(this);
            // A full-bounds write needs no existing data. A partial write first copies the current
            // image so that pixels outside region are kept.
            if (region == GetBounds())
            {
                cursor.AssignRows(region, pixels);
            }
            else
            {
                CopyThenAssign((Finalizer)cursor, region, pixels);
            }

            ReplaceSurface((Context2)cursor, new GridPoint(GetWidth(), GetHeight()));
        }
        catch
        {
            (cursor as IDisposable)?.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Copies the whole current image into target through a SurfaceWriter pass, then overlays the
    /// new pixels for region.
    /// </summary>
    private void CopyThenAssign(Finalizer target, ImageRegion region, int[] pixels)
    {
        Interceptors interceptors = Interceptors.GetInstance();
        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
        interceptors.Invoke(this, GetBounds(), new SurfaceWriter(target));
        target.AssignRows(region, pixels);
    }

    /// <summary>
    /// Runs a ChannalraRexFilter with the three values over the full bounds, using the standard
    /// locked single-pass pattern.
    /// </summary>
    private void ApplyChannalraRexs(float first, float second, float third)
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                try
                {
                    using (var filter = new ChannalraRexFilter(this, GetBounds(), first, second, third))
                    {
                        CursorHelpers.AdvanceStream(this, 1);
                        CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                        Interceptors interceptors = Interceptors.GetInstance();
                        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                        interceptors.Invoke(this, GetBounds(), filter);
                    }

                    MarkDirty(true);
                }
                catch (Exception ex)
                {
                    throw new DecodeException5(ResourceStrings.GetString(-1405844480), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Runs an ImageFilter2 built with the byte value over the full bounds.
    /// </summary>
    private void ApplyFill(byte value)
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                try
                {
                    CursorHelpers.AdvanceStream(this, 1);
                    CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                    using (var filter = new ImageFilter2(this, GetBounds(), value))
                    {
                        Interceptors interceptors = Interceptors.GetInstance();
                        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                        interceptors.Invoke(this, GetBounds(), filter);
                    }

                    MarkDirty(true);
                }
                catch (Exception ex)
                {
                    throw new DecodeException5(ResourceStrings.GetString(-1405842471), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Picks the tile writer for a combined orientation. Each case pairs two RotateFlip values that
    /// describe the same transform, such as Rotate180FlipNone and RotateNoneFlipXY. Each writer has
    /// a long variant for images above 32 bits per pixel.
    /// </summary>
    private ITileSource CreateOrientationWriter(RotateFlip orientation)
    {
        ITileSource writer;
        switch (orientation)
        {
            case RotateFlip.Rotate180FlipNone:
            case RotateFlip.RotateNoneFlipXY:
                if (GetBitsPerPixel() > 32)
                {
                    writer = new LongFlippedPixelWriter(GetWidth(), GetHeight());
                }
                else
                {
                    writer = new FlippedPixelWriter(GetWidth(), GetHeight());
                }
                break;
            case RotateFlip.Rotate180FlipX:
            case RotateFlip.RotateNoneFlipY:
                if (GetBitsPerPixel() > 32)
                {
                    writer = new ImageBlockWriter(GetWidth(), GetHeight());
                }
                else
                {
                    writer = new RasterTileWriter(GetWidth(), GetHeight());
                }
                break;
            case RotateFlip.RotateNoneFlipX:
            case RotateFlip.Rotate180FlipY:
                if (GetBitsPerPixel() > 32)
                {
                    writer = new ReversedRowWriter(GetWidth(), GetHeight());
                }
                else
                {
                    writer = new MatrixWriter2(GetWidth(), GetHeight());
                }
                break;
            case RotateFlip.Rotate270FlipNone:
            case RotateFlip.Rotate90FlipXY:
                if (GetBitsPerPixel() > 32)
                {
                    writer = new LongRasterWriter(GetHeight(), GetWidth());
                }
                else
                {
                    writer = new RasterWriter(GetHeight(), GetWidth());
                }
                // Quarter-turn cases create the writer with width and height swapped and also swap
                // the pixel resolutions.
                SwapResolution();
                break;
            case RotateFlip.Rotate270FlipX:
            case RotateFlip.Rotate90FlipY:
                if (GetBitsPerPixel() > 32)
                {
                    writer = new LongTransposedWriter(GetHeight(), GetWidth());
                }
                else
                {
                    writer = new TransposedWriter(GetHeight(), GetWidth());
                }
                SwapResolution();
                break;
            case RotateFlip.Rotate90FlipNone:
            case RotateFlip.Rotate270FlipXY:
                if (GetBitsPerPixel() > 32)
                {
                    writer = new LongMatrixBuffer(GetHeight(), GetWidth());
                }
                else
                {
                    writer = new MatrixWriter(GetHeight(), GetWidth());
                }
                SwapResolution();
                break;
            case RotateFlip.Rotate90FlipX:
            case RotateFlip.Rotate270FlipY:
                if (GetBitsPerPixel() > 32)
                {
                    writer = new LongPixelWriter2(GetHeight(), GetWidth());
                }
                else
                {
                    writer = new PixelWriter2(GetHeight(), GetWidth());
                }
                SwapResolution();
                break;
            // The identity values RotateNoneFlipNone and Rotate180FlipXY end up here.
            // ApplyOrientationTransform filters them out before calling this method.
            default:
                throw new DecodeException5(ResourceStrings.GetString(-1405844438));
        }

        return writer;
    }

    /// <summary>
    /// Runs a ScaleFilter with the given level over the full bounds.
    /// </summary>
    private void ApplyUniformLevel(float level)
    {
        lock (StateLock)
        {
            try
            {
                EnterLock(true);
                ThrowIfDisposed();
                try
                {
                    using (var filter = new ScaleFilter(this, GetBounds(), level))
                    {
                        CursorHelpers.AdvanceStream(this, 1);
                        CursorHelpers.WriteToStream(this, ProgressStage.Committing);
                        Interceptors interceptors = Interceptors.GetInstance();
                        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
                        interceptors.Invoke(this, GetBounds(), filter);
                    }

                    MarkDirty(true);
                }
                catch (Exception ex)
                {
                    throw new DecodeException5(ResourceStrings.GetString(-1405844397), ex);
                }
            }
            finally
            {
                ExitLock(true);
            }
        }
    }

    /// <summary>
    /// Clears the transparency flag, then pushes every pixel through a SurfaceWriter that targets
    /// this object. It runs under the caller's lock.
    /// </summary>
    private void RewriteSurface()
    {
        SetHasTransparency(false);
        Interceptors interceptors = Interceptors.GetInstance();
        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
        interceptors.Invoke(this, GetBounds(), new SurfaceWriter(this));
    }

    /// <summary>
    /// First runs the tile source over the current bounds to fill it with transformed pixels. It
    /// then picks a target at the new size and copies the tiles into it with PixelSampler.
    /// </summary>
    private void CommitTiles(int width, int height, ITileSource tiles)
    {
        Interceptors interceptors = Interceptors.GetInstance();
        interceptors.Track(this, interceptors.GetHashCode() ^ GetHashCode());
        interceptors.Invoke(this, GetBounds(), (IRegionMapper)tiles);
        Finalizer target = null;
        GridPoint size = new GridPoint(width, height);
        // Writing in place requires a Finalizer surface of unchanged size. Example: turning a
        // 200x100 image by 90 degrees yields 100x200 tiles, so a new target is created.
        if (AllChildrenValid && GetSize() == size)
        {
            bool isLongSurface = Surface is IWriter3;
            // The tile bit depth must match the surface kind: 64 for an IWriter3 surface, 32 for
            // any other. Otherwise a converting target is used.
            if (isLongSurface && tiles.GetBitDepth() == 64 || !isLongSurface && tiles.GetBitDepth() == 32)
            {
                target = this;
            }
        }

        if (target == null)
        {
            // 64-bit tiles go through SizedBlockBuffer and all others through ConversionStep, both
            // sized to the new width and height.
            if (tiles.GetBitDepth() == 64)
            {
                target = new SizedBlockBuffer(this, width, height);
            }
            else
            {
                target = new ConversionStep(this, width, height);
            }
        }

        CursorHelpers.WriteToStream(this, ProgressStage.Completed);
        try
        {
            var sampler = new PixelSampler(tiles, target, width, height);
            // Dispatches the full new rectangle (0, 0, width, height). The target is disposed
            // afterwards when it is an ImageBlock.
            RenderDispatcher.Dispatch(new ImageRegion(0, 0, width, height), sampler, this);
        }
        finally
        {
            (target as ImageBlock)?.Dispose();
        }
    }

    /// <summary>
    /// Swaps the resolutions only when they differ. Example: 300 by 150 becomes 150 by 300 after a
    /// quarter turn.
    /// </summary>
    private void SwapResolution()
    {
        double horizontal = GetHorizontalResolution();
        double vertical = GetVerticalResolution();
        if (horizontal != vertical)
        {
            SetHorizontalResolution(vertical);
            SetVerticalResolution(horizontal);
        }
    }

    /// <summary>
    /// Long-pixel counterpart of OffsetSampler, used by crop for images above 32 bits per pixel.
    /// </summary>
    private sealed class ShiftedSampler : OffsetSampler, BitCursor, IRegionMapper
    {
        private readonly IWriter3 writer;
        private readonly Extent offset;

        public ShiftedSampler(IWriter3 writer, Extent offset) : base(writer, offset)
        {
            this.writer = writer;
            this.offset = offset;
        }

        /// <summary>
        /// Shifts the region by the stored offset, then writes the long values into the target.
        /// </summary>
        public void WriteLongs(ImageRegion region, long[] values, Extent sourceOrigin, Extent targetOrigin)
        {
            region.Offset(this.offset);
            this.writer.ApplyToLongs(region, values);
        }
    }

    /// <summary>
    /// Maps pixels in place with ArrayHelper2.MapColors and writes them back to the image they came
    /// from.
    /// </summary>
    private sealed class IntRowWriter : IRegionMapper
    {
        private readonly ImageSource2 source;

        public IntRowWriter(ImageSource2 source)
        {
            this.source = source;
        }

        /// <summary>
        /// The pixel array is modified in place before it is assigned back.
        /// </summary>
        public void MapRegion(ImageRegion region, int[] pixels, Extent sourceOrigin, Extent targetOrigin)
        {
            ArrayHelper2.MapColors(pixels);
            this.source.AssignRows(region, pixels);
        }
    }

    /// <summary>
    /// Copies a rectangle of transformed tile pixels into the target. Long tiles are used when both
    /// sides support them; otherwise int tiles or raw storage are used. Source pixels are laid out
    /// row-major, so pixel (x, y) sits at y * width + x.
    /// </summary>
    internal sealed class PixelSampler : CoverageBase
    {
        private readonly ITileSource tiles;
        private readonly Finalizer target;
        private readonly int width;
        private readonly int height;

        public PixelSampler(ITileSource tiles, Finalizer target, int width, int height)
        {
            this.tiles = tiles;
            this.target = target;
            this.width = width;
            this.height = height;
        }

        public void ProcessRegion(ImageRegion region)
        {
            int regionWidth = region.GetWidth();
            int regionHeight = region.GetHeight();
            int regionX = region.GetX();
            int regionY = region.GetY();
            int sourceWidth = this.width;
            int sourceHeight = this.height;
            var grid = this.tiles as GridStorageBase;
            var longTarget = this.target as IWriter3;
            // A region covering the whole tile area can hand chunks over as they are, offset by
            // the region origin, which is (0, 0) in that case.
            bool wholeImage = regionX == 0 && regionY == 0 && regionWidth == sourceWidth && regionHeight == sourceHeight;

            if (grid != null && longTarget != null)
            {
                // Long tiles without in-memory long data fall through to the byte-storage branch
                // below.
                if (grid.GetLongData() != null)
                {
                    if (wholeImage)
                    {
                        foreach (ArraySlice<long> slice in grid.GetLongData().GetChunks(true))
                        {
                            ImageRegion sliceRegion = slice.Source;
                            longTarget.ApplyToLongs(new ImageRegion(regionX + sliceRegion.GetX(), regionY + sliceRegion.GetY(), sliceRegion.GetWidth(), sliceRegion.GetHeight()), slice.Items);
                        }
                    }
                    else
                    {
                        // Gathers a sub-rectangle row by row. Example: width 100 and region (10,
                        // 5, 3, 2) read indexes 510..512 and 610..612 into values 0..5.
                        long[] values = new long[regionWidth * regionHeight];
                        IList<long> data = grid.GetLongData();
                        for (int row = 0; row < regionHeight; row++)
                        {
                            int targetRowStart = row * regionWidth;
                            int sourceRowStart = (row + regionY) * sourceWidth;
                            for (int column = 0; column < regionWidth; column++)
                            {
                                values[column + targetRowStart] = data[column + regionX + sourceRowStart];
                            }
                        }

                        longTarget.ApplyToLongs(region, values);
                    }
                }
                else
                {
                    // Reads 8 bytes per pixel from a copy of the raw storage, seeking to the
                    // pixel's index times 8. A short read throws DecodeException5. BitConverter
                    // uses the machine's byte order.
                    byte[] buffer = new byte[8];
                    long[] values = new long[regionWidth * regionHeight];
                    using (var reader = new ByteSource(new MemoryStream(grid.GetStorage().ToArray()), true))
                    {
                        for (int row = 0; row < regionHeight; row++)
                        {
                            int targetRowStart = row * regionWidth;
                            int sourceRowStart = (row + regionY) * sourceWidth;
                            for (int column = 0; column < regionWidth; column++)
                            {
                                int position = (column + regionX + sourceRowStart) * 8;
                                // Each pixel seeks on its own, so the copy in raw storage must
                                // follow the same row-major layout as the in-memory data.
                                reader.Seek(position, SeekMode.Begin);
                                if (reader.Read(buffer) != buffer.Length)
                                {
                                    throw new DecodeException5(ResourceStrings.GetString(-1405843387));
                                }

                                values[column + targetRowStart] = BitConverter.ToInt64(buffer, 0);
                            }
                        }
                    }

                    longTarget.ApplyToLongs(region, values);
                }
            }
            else if (this.tiles.GetIntData() != null)
            {
                // This branch serves int tiles, and also a long target whose tile source is not a
                // GridStorageBase.
                if (wholeImage)
                {
                    foreach (ArraySlice<int> slice in this.tiles.GetIntData().GetChunks(true))
                    {
                        ImageRegion sliceRegion = slice.Source;
                        this.target.AssignRows(new ImageRegion(regionX + sliceRegion.GetX(), regionY + sliceRegion.GetY(), sliceRegion.GetWidth(), sliceRegion.GetHeight()), slice.Items);
                    }
                }
                else
                {
                    int[] values = new int[regionWidth * regionHeight];
                    IList<int> data = this.tiles.GetIntData();
                    for (int row = 0; row < regionHeight; row++)
                    {
                        int targetRowStart = row * regionWidth;
                        int sourceRowStart = (row + regionY) * sourceWidth;
                        for (int column = 0; column < regionWidth; column++)
                        {
                            values[column + targetRowStart] = data[column + regionX + sourceRowStart];
                        }
                    }

                    this.target.AssignRows(region, values);
                }
            }
            else
            {
                // Last-resort path: reads 4 bytes per pixel from raw storage, with the same index
                // arithmetic and short-read check as the long path.
                byte[] buffer = new byte[4];
                int[] values = new int[regionWidth * regionHeight];
                using (var reader = new ByteSource(new MemoryStream(this.tiles.GetStorage().ToArray()), true))
                {
                    for (int row = 0; row < regionHeight; row++)
                    {
                        int targetRowStart = row * regionWidth;
                        int sourceRowStart = (row + regionY) * sourceWidth;
                        for (int column = 0; column < regionWidth; column++)
                        {
                            int position = (column + regionX + sourceRowStart) * 4;
                            reader.Seek(position, SeekMode.Begin);
                            if (reader.Read(buffer) != buffer.Length)
                            {
                                throw new DecodeException5(ResourceStrings.GetString(-1405843387));
                            }

                            values[column + targetRowStart] = BitConverter.ToInt32(buffer, 0);
                        }
                    }
                }

                this.target.AssignRows(region, values);
            }
        }
    }

    /// <summary>
    /// Writes incoming int pixels into target after shifting their region. Crop uses it with
    /// negative offsets to move pixels to the origin.
    /// </summary>
    private class OffsetSampler : IRegionMapper
    {
        private readonly Finalizer target;
        private readonly Extent offset;

        public OffsetSampler(Finalizer target, Extent offset)
        {
            this.target = target;
            this.offset = offset;
        }

        public void MapRegion(ImageRegion region, int[] pixels, Extent sourceOrigin, Extent targetOrigin)
        {
            // The region is offset before assignment, so the target receives coordinates relative
            // to the crop origin.
            region.Offset(this.offset);
            this.target.AssignRows(region, pixels);
        }
    }
}
