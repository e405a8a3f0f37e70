using System;
using ZenviNor;
using ZenviNor.CadExceptions;

internal abstract class CachedImage3 : RasterCanvas
{
    /// <summary>
    /// Optional delegate image. When set, RotateFlip and DrawScaled hand the work to it and leave
    /// this canvas's pixels untouched. DrawRegion, DrawStrokeInternal and CropInternal forward to
    /// it and also transform this canvas, but only when their propagate flag is true.
    /// </summary>
    private ImageOperation2 innerImage;
    /// <summary>
    /// Called by ReplaceSource only after a non-null source has been attached, with the pixel
    /// dimensions of that new source, so subclasses can update their size.
    /// </summary>
    protected abstract void NotifyResized(int width, int height);
    internal ImageOperation2 GetInnerImage()
    {
        return innerImage;
    }

    internal void SetInnerImage(ImageOperation2 image)
    {
        innerImage = image;
    }

    public override bool IsCached
    {
        get {
            // True only while the data source accepts written blocks (ILayoutWriter).
            // WritePixelBlock uses the same test to choose between writing into the source
            // directly and replacing the source.
            return GetDataSource() is ILayoutWriter;
        }
    }

    public override void CacheData()
    {
        // Renders the full bounds back into this canvas through CacheAll while holding the
        // exclusive lock. Unlike the filter operations, this path does not call VerifyNotDisposed.
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                CacheAll();
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void Resize(int width, int height, ImageTransform transform)
    {
        // Passes propagate as true, so an inner image, if present, is resized with the same
        // transform before this canvas is resampled.
        DrawRegion(width, height, transform, true);
    }

    public override void Resize(int width, int height, ExportOptions2 options)
    {
        // This overload never touches the inner image; only this canvas is resampled with the
        // export options.
        DrawRegion(width, height, options);
    }

    public override void RotateFlip(RotateFlipType rotateFlipType)
    {
        // With an inner image present, only the inner image is rotated and the method returns. The
        // finally still re-enables caching before the lock is left, and ApplyRotateFlip is
        // skipped.
        if (GetInnerImage() != null) {
            lock (SyncExclusiveOperation) {
                try {
                    GetInnerImage().Rotate(rotateFlipType);
                    return;
                }
                finally {
                    SetCacheEnabled(true);
                }
            }
        }

        ApplyRotateFlip(rotateFlipType);
    }

    public override void AdjustBrightness(float angle, bool resizeProportionally, Color backgroundColor)
    {
        // Hands the angle, proportional-resize flag and background color to DrawStrokeInternal
        // with propagate true. DrawStrokeInternal normalizes the angle and rebuilds the canvas
        // from a rotated buffer.
        DrawStrokeInternal(angle, resizeProportionally, backgroundColor, true);
    }

    public override void FillRect(Rectangle rectangle)
    {
        // Crops the canvas to the rectangle through CropInternal, also cropping the inner image
        // when one is set.
        CropInternal(rectangle, true);
    }

    public override void LoadPixelsWithPalette(DocumentModel document, int index, IColorPalette palette)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                IRasterSurface2 surface = null;
                try {
                    // The cursor is advanced by 3, and three TryApply steps follow: Prepare,
                    // Process and Complete.
                    ReaderCursor.AdvancePosition((IRootProvider)this, 3);
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Prepare);
                    // GetDpiX and GetDpiY serve as the pixel width and height throughout this
                    // class, as the bounds rectangle built in Reset shows. This surface is
                    // full-size and starts without a palette.
                    surface = new IndexedColorBitmap(GetDpiX(), GetDpiY(), null, GetMemoryStrategy());
                    // Map returns the surface that is actually used. Reassigning the local ensures
                    // the catch block disposes the mapped object rather than the unmapped one.
                    surface = ((IndexedColorBitmap)surface).Map(this);
                    OffsetRenderer renderer = new OffsetRenderer(surface);
                    DrawGuard guard = new DrawGuard(surface, renderer);
                    // The raster reads from the document at the given index with the given
                    // palette. It fills pixels through the guard, which writes into the new
                    // surface via the OffsetRenderer.
                    RasterImageBase raster = RasterImageBase.CreateRaster(document, index, palette, GetDpiX(), GetDpiY(), GetBounds(), (IRegionFiller)guard);
                    try {
                        raster.SetData(GetMemoryStrategy());
                        ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                        RenderCache cache = RenderCache.GetInstance();
                        // Every render in this class first registers this canvas under the XOR of
                        // the cache's hash code and this object's hash code, then renders the
                        // requested rectangle into the given writer.
                        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                        cache.Render(this, GetBounds(), raster);
                    }
                    finally {
                        // The raster is disposed whether or not rendering succeeds. The new
                        // surface itself stays alive, because on success it becomes the data
                        // source.
                        if (raster != null) {
                            ((IDisposable)raster).Dispose();
                        }
                    }

                    // Caching is enabled and the Complete step applied before the new surface
                    // replaces the data source. ReplaceSource then reports the unchanged
                    // dimensions through NotifyResized.
                    SetCacheEnabled(true);
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Complete);
                    ReplaceSource(surface, GetDpiX(), GetDpiY());
                }
                catch (Exception ex) {
                    // The surface was never attached on this path, so it is disposed here before
                    // the failure is rethrown wrapped in ImageException with the original as its
                    // inner exception.
                    if (surface is IDisposable disposable) {
                        disposable.Dispose();
                    }

                    throw new ImageException(ResourceStrings2.GetString(-923412278), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void Reset()
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                try {
                    // The cursor is advanced by 2, matching the Process and Complete steps that
                    // follow.
                    ReaderCursor.AdvancePosition((IRootProvider)this, 2);
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                    Rectangle bounds = new Rectangle(0, 0, GetDpiX(), GetDpiY());
                    RenderCache cache = RenderCache.GetInstance();
                    cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                    // ImageTileWriter turns each rendered block to grayscale in place and writes
                    // it back into this canvas, so the whole image is converted block by block.
                    cache.Render(this, bounds, new ImageTileWriter(this));
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Complete);
                    // Indexed images would keep their colored palette after the pixel pass, so the
                    // palette's ARGB entries are converted to grayscale as well and applied as a
                    // new ColorPalette. With no palette this step is skipped.
                    IColorPalette palette = GetPalette2();
                    if (palette != null) {
                        int[] entries = palette.Argb32Entries;
                        ImageFilters.ConvertToGrayscale(entries);
                        ApplyPalette(new ColorPalette(entries));
                    }

                    SetCacheEnabled(true);
                }
                catch (Exception ex) {
                    throw new ImageException(ResourceStrings2.GetString(-923412309), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void ApplyThreshold(byte threshold)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                try {
                    ReaderCursor.AdvancePosition((IRootProvider)this, 1);
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                    // The filter covers the full bounds and receives the caller's threshold byte.
                    // It is disposed in the inner finally even if registering or rendering throws.
                    ThresholdFilter4 filter = new ThresholdFilter4(this, GetBounds(), threshold);
                    try {
                        RenderCache cache = RenderCache.GetInstance();
                        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                        cache.Render(this, GetBounds(), filter);
                    }
                    finally {
                        ((IDisposable)filter).Dispose();
                    }

                    SetCacheEnabled(true);
                }
                catch (Exception ex) {
                    throw new ImageException(ResourceStrings2.GetString(-923412343), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void Commit()
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                try {
                    ReaderCursor.AdvancePosition((IRootProvider)this, 1);
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                    // Same flow as ApplyThreshold, but the filter is an OtsuThresholdFilter that
                    // takes no threshold from the caller. Failures use the same message id as
                    // ApplyThreshold and SetScale.
                    OtsuThresholdFilter filter = new OtsuThresholdFilter(this, GetBounds());
                    try {
                        RenderCache cache = RenderCache.GetInstance();
                        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                        cache.Render(this, GetBounds(), filter);
                    }
                    finally {
                        ((IDisposable)filter).Dispose();
                    }

                    SetCacheEnabled(true);
                }
                catch (Exception ex) {
                    throw new ImageException(ResourceStrings2.GetString(-923412343), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void SetScale(double value, int mode)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                try {
                    // The command is created before the cursor is advanced, unlike the threshold
                    // filters. Because it sits inside the inner try, it is still disposed if the
                    // cursor calls throw.
                    RenderCommand command = new RenderCommand(this, GetBounds(), value, mode);
                    try {
                        ReaderCursor.AdvancePosition((IRootProvider)this, 1);
                        ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                        RenderCache cache = RenderCache.GetInstance();
                        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                        cache.Render(this, GetBounds(), command);
                    }
                    finally {
                        ((IDisposable)command).Dispose();
                    }

                    SetCacheEnabled(true);
                }
                catch (Exception ex) {
                    throw new ImageException(ResourceStrings2.GetString(-923412343), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void SetScale(double value)
    {
        // A mode of -1 is passed when the caller gives none; the two-argument overload does the
        // work.
        SetScale(value, -1);
    }

    public override void SetIndex(int index)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                try {
                    // Same render sequence as SetScale, with a ColorPaletteAdjuster built from the
                    // full bounds and the index; it has its own failure message id.
                    ColorPaletteAdjuster adjuster = new ColorPaletteAdjuster(this, GetBounds(), index);
                    try {
                        ReaderCursor.AdvancePosition((IRootProvider)this, 1);
                        ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                        RenderCache cache = RenderCache.GetInstance();
                        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                        cache.Render(this, GetBounds(), adjuster);
                    }
                    finally {
                        ((IDisposable)adjuster).Dispose();
                    }

                    SetCacheEnabled(true);
                }
                catch (Exception ex) {
                    throw new ImageException(ResourceStrings2.GetString(-923412371), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void SetAlpha(float value)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                try {
                    // Same render sequence, with a PaletteBrightnessOperation given the caller's
                    // float value over the full bounds.
                    PaletteBrightnessOperation operation = new PaletteBrightnessOperation(this, GetBounds(), value);
                    try {
                        ReaderCursor.AdvancePosition((IRootProvider)this, 1);
                        ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                        RenderCache cache = RenderCache.GetInstance();
                        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                        cache.Render(this, GetBounds(), operation);
                    }
                    finally {
                        ((IDisposable)operation).Dispose();
                    }

                    SetCacheEnabled(true);
                }
                catch (Exception ex) {
                    throw new ImageException(ResourceStrings2.GetString(-923412402), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void SetColor(float red, float green, float blue)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                try {
                    // The three channel values go unchanged into a ColorPaletteTransform that is
                    // rendered over the full bounds.
                    ColorPaletteTransform transform = new ColorPaletteTransform(this, GetBounds(), red, green, blue);
                    try {
                        ReaderCursor.AdvancePosition((IRootProvider)this, 1);
                        ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                        RenderCache cache = RenderCache.GetInstance();
                        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                        cache.Render(this, GetBounds(), transform);
                    }
                    finally {
                        ((IDisposable)transform).Dispose();
                    }

                    SetCacheEnabled(true);
                }
                catch (Exception ex) {
                    throw new ImageException(ResourceStrings2.GetString(-923412447), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    public override void SetColor(float value)
    {
        // Applies one value to all three channels; SetColor(0.5f) behaves exactly like
        // SetColor(0.5f, 0.5f, 0.5f).
        SetColor(value, value, value);
    }

    internal IRenderSession CreateScratchRaster(int width, int height)
    {
        // Returns a session that owns a blank width-by-height surface. Its Finish call makes that
        // surface this canvas's data source through ReplaceSource.
        return new ScratchRaster(this, width, height);
    }

    internal void DrawRegion(int width, int height, ImageTransform transform, bool propagate)
    {
        try {
            // The lock sits inside the try, so ReleaseSyncOperation in the outer finally runs
            // after the lock has been exited rather than while it is held.
            lock (SyncExclusiveOperation) {
                try {
                    WaitSyncOperation(true);
                    // Resize passes propagate as true; DrawScaled passes false and reaches this
                    // only when no inner image exists.
                    if (propagate && GetInnerImage() != null) {
                        GetInnerImage().Resize(width, height, transform);
                    }

                    // ImageResampler3 resamples this canvas to the new size. Caching is re-enabled
                    // on success and again in the finally, so it is enabled on both paths.
                    ImageResampler3.DrawBlock(this, width, height, transform);
                    SetCacheEnabled(true);
                }
                finally {
                    SetCacheEnabled(true);
                }
            }
        }
        finally {
            ReleaseSyncOperation(true);
        }
    }

    internal void DrawRegion(int width, int height, ExportOptions2 options)
    {
        try {
            lock (SyncExclusiveOperation) {
                try {
                    WaitSyncOperation(true);
                    // Same structure as the transform overload, but there is no inner-image
                    // propagation and resampling is driven by the export options.
                    ImageResampler3.DrawBlockWithOptions(this, width, height, options);
                    SetCacheEnabled(true);
                }
                finally {
                    SetCacheEnabled(true);
                }
            }
        }
        finally {
            ReleaseSyncOperation(true);
        }
    }

    internal void ApplyRotateFlip(RotateFlipType rotateFlipType)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                // These two values are treated as no-ops and return before the cursor moves. The
                // outer finally still releases the sync operation.
                if (rotateFlipType == RotateFlipType.Rotate180FlipXY || rotateFlipType == RotateFlipType.RotateNoneFlipNone) {
                    return;
                }

                ReaderCursor.AdvancePosition((IRootProvider)this, 3);
                ReaderCursor.TryApply((IRootProvider)this, PathCommand.Prepare);
                CachedRasterBuffer buffer = null;
                try {
                    // Half-turn and flip-only cases keep width by height. Quarter-turn cases
                    // allocate height by width and swap resolutions: a 200×100 canvas given
                    // Rotate90FlipNone gets a 100×200 RasterWriter. Any value without a case
                    // reaches the default and throws ImageException unwrapped, after the Prepare
                    // step.
                    switch (rotateFlipType) {
                        case RotateFlipType.Rotate180FlipNone:
                            buffer = new BitmapPixelWriter(GetDpiX(), GetDpiY());
                            break;
                        case RotateFlipType.Rotate180FlipX:
                            buffer = new PixelWriter2(GetDpiX(), GetDpiY());
                            break;
                        case RotateFlipType.RotateNoneFlipX:
                            buffer = new PixelBlitter(GetDpiX(), GetDpiY());
                            break;
                        case RotateFlipType.Rotate270FlipNone:
                            buffer = new PixelBufferWriter(GetDpiY(), GetDpiX());
                            SwapResolutions();
                            break;
                        case RotateFlipType.Rotate270FlipX:
                            buffer = new BitmapPixelWriter2(GetDpiY(), GetDpiX());
                            SwapResolutions();
                            break;
                        case RotateFlipType.Rotate90FlipNone:
                            buffer = new RasterWriter(GetDpiY(), GetDpiX());
                            SwapResolutions();
                            break;
                        case RotateFlipType.Rotate90FlipX:
                            buffer = new RasterRegionWriter(GetDpiY(), GetDpiX());
                            SwapResolutions();
                            break;
                        default:
                            throw new ImageException(ResourceStrings2.GetString(-923416678));
                    }

                    RenderCache cache = RenderCache.GetInstance();
                    // The buffer receives the canvas's memory strategy before the current pixels
                    // are rendered into it.
                    buffer.SetData(GetMemoryStrategy());
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                    cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                    cache.Render(this, GetBounds(), buffer);
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Complete);
                    // The buffer's own reported size is used, so swapped quarter-turn dimensions
                    // carry through to the new surface and NotifyResized.
                    ReplaceFromBuffer(buffer.GetSize().Width, buffer.GetSize().Height, buffer);
                }
                finally {
                    // The buffer is always disposed, because ReplaceFromBuffer copies its pixels
                    // into a new surface instead of keeping it.
                    SetCacheEnabled(true);
                    if (buffer != null) {
                        buffer.Dispose();
                    }
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    internal void DrawStrokeInternal(float angle, bool resizeProportionally, Color backgroundColor, bool propagate)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                // The cursor is advanced by 3 here, while four TryApply steps follow on the full
                // path.
                ReaderCursor.AdvancePosition((IRootProvider)this, 3);
                ReaderCursor.TryApply((IRootProvider)this, PathCommand.Prepare);
                CachedRasterBuffer buffer = null;
                try {
                    angle = RotatedRasterizer.NormalizeAngle(angle);
                    // After normalization, an angle below float.Epsilon, such as 0, returns
                    // without changing the image. The Prepare step has already been applied by
                    // then, and the sync operation is still released.
                    if (angle < float.Epsilon) {
                        return;
                    }

                    // The buffer is created from the current size, the normalized angle, the
                    // proportional-resize flag and the background color converted to an ARGB int.
                    buffer = RotatedRasterizer.CreateRotated(GetDpiX(), GetDpiY(), angle, resizeProportionally, backgroundColor.ToArgb());
                    buffer.SetData(GetMemoryStrategy());
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Transform);
                    if (propagate && GetInnerImage() != null) {
                        // The inner image receives the normalized angle, not the caller's original
                        // value, and it is forwarded after the Transform step.
                        GetInnerImage().Fill(angle, resizeProportionally, backgroundColor);
                    }

                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                    RenderCache cache = RenderCache.GetInstance();
                    cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                    cache.Render(this, GetBounds(), buffer);
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Complete);
                    // The new surface takes the rotated buffer's size. Caching is re-enabled only
                    // on this success path, not in the finally.
                    ReplaceFromBuffer(buffer.GetSize().Width, buffer.GetSize().Height, buffer);
                    SetCacheEnabled(true);
                }
                finally {
                    if (buffer != null) {
                        buffer.Dispose();
                    }
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    internal void CropInternal(Rectangle rectangle, bool propagate)
    {
        lock (SyncExclusiveOperation) {
            try {
                WaitSyncOperation(true);
                VerifyNotDisposed();
                // The cursor is advanced before validation, so an invalid rectangle still moves it
                // even though nothing is cropped.
                ReaderCursor.AdvancePosition((IRootProvider)this, 4);
                // The rectangle must be non-empty, with non-negative origin and size, and
                // GetBounds().Contains must accept it. Both checks throw ArgumentException outside
                // the inner try, so they reach the caller unwrapped.
                if (rectangle.IsEmpty || rectangle.X < 0 || rectangle.Y < 0 || rectangle.Width < 0 || rectangle.Height < 0) {
                    throw new ArgumentException(ResourceStrings2.GetString(-923416767), ResourceStrings2.GetString(-923745743));
                }

                if (!GetBounds().Contains(rectangle)) {
                    throw new ArgumentException(ResourceStrings2.GetString(-923416789), ResourceStrings2.GetString(-923745786));
                }

                IRasterSurface2 surface = null;
                try {
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Prepare);
                    // The target surface is sized to the crop rectangle and keeps the current
                    // palette.
                    surface = new IndexedColorBitmap(rectangle.Width, rectangle.Height, GetPalette(), GetMemoryStrategy());
                    surface = ((IndexedColorBitmap)surface).Map(this);
                    // Rendered blocks arrive in source coordinates. Offsetting by (-X, -Y) shifts
                    // them into the crop surface, so for a crop at (10, 20) a block at (10, 20)
                    // lands at (0, 0).
                    OffsetTileWriter writer = new OffsetTileWriter(surface, new Point(-rectangle.X, -rectangle.Y));
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Transform);
                    if (propagate && GetInnerImage() != null) {
                        GetInnerImage().Crop(rectangle);
                    }

                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Process);
                    RenderCache cache = RenderCache.GetInstance();
                    cache.Register(this, cache.GetHashCode() ^ GetHashCode());
                    // Only the crop rectangle is rendered, not the full bounds.
                    cache.Render(this, rectangle, writer);
                    ReaderCursor.TryApply((IRootProvider)this, PathCommand.Complete);
                    // The cropped surface becomes the source, and its width and height are
                    // reported as the new size.
                    ReplaceSource(surface, rectangle.Width, rectangle.Height);
                    SetCacheEnabled(true);
                }
                catch (Exception ex) {
                    if (surface is IDisposable disposable) {
                        disposable.Dispose();
                    }

                    throw new ImageException(ResourceStrings2.GetString(-923412247), ex);
                }
            }
            finally {
                ReleaseSyncOperation(true);
            }
        }
    }

    internal void DrawScaled(double scaleX, double scaleY, ImageTransform transform)
    {
        try {
            lock (SyncExclusiveOperation) {
                try {
                    WaitSyncOperation(true);
                    // With an inner image present, only it is resized by the scale factors and the
                    // method returns; this canvas is left as it is.
                    if (GetInnerImage() != null) {
                        GetInnerImage().Resize(scaleX, scaleY, transform);
                        return;
                    }

                    // The new size is the current size divided by the scale, rounded and clamped
                    // to at least 1. A width of 400 at scaleX 3 gives 133.33, which rounds to 133.
                    // A scale of 1000 gives 0.4, which rounds to 0 and is raised to 1.
                    int width = Math.Max((int)Math.Round(GetDpiX() / scaleX), 1);
                    int height = Math.Max((int)Math.Round(GetDpiY() / scaleY), 1);
                    // C# locks are re-entrant for the same thread, so DrawRegion can take
                    // SyncExclusiveOperation again here. It performs its own
                    // WaitSyncOperation/ReleaseSyncOperation pair inside this one.
                    DrawRegion(width, height, transform, false);
                }
                finally {
                    SetCacheEnabled(true);
                }
            }
        }
        finally {
            ReleaseSyncOperation(true);
        }
    }

    /// <summary>
    /// Hook that ReplaceSource calls after every source replacement; it does nothing by default.
    /// </summary>
    protected virtual void OnPixelsChanged()
    {
    }

    protected override void WritePixelBlock(Rectangle rectangle, int[] pixels)
    {
        // If the source cannot take writes, the pixels go into a new surface through
        // ReplacePixels. A write that covers the whole bounds on an image where IsOwnedRecursively
        // is true first rebuilds the palette from those pixels.
        if (!(GetDataSource() is ILayoutWriter)) {
            if (rectangle == GetBounds() && IsOwnedRecursively()) {
                SetPalette(PaletteBuilder.CreatePalette(pixels, rectangle, 8));
            }

            ReplacePixels(rectangle, pixels);
            return;
        }

        // Null pixels are ignored only on this direct-write path; the replacement path passes them
        // on as they are.
        if (pixels != null) {
            ((ILayoutWriter)GetDataSource()).Layout(rectangle, pixels);
        }
    }

    private void ReplacePixels(Rectangle rectangle, int[] pixels)
    {
        IRasterSurface2 surface = null;
        try {
            surface = new IndexedColorBitmap(GetDpiX(), GetDpiY(), GetPalette(), GetMemoryStrategy());
            surface = ((IndexedColorBitmap)surface).Map(this);
            // A write that covers the full bounds is laid straight into the new surface. A partial
            // write first needs the existing pixels, otherwise everything outside the rectangle
            // would be lost.
            if (rectangle == GetBounds()) {
                surface.Layout(rectangle, pixels);
            }
            else {
                CopyExistingAndWrite(surface, rectangle, pixels);
            }

            ReplaceSource(surface, GetDpiX(), GetDpiY());
        }
        catch {
            // The surface is disposed only when something fails before it is attached; the
            // original exception is rethrown unchanged.
            if (surface is IDisposable disposable) {
                disposable.Dispose();
            }

            throw;
        }
    }

    /// <summary>
    /// The order matters: existing content is rendered into the target first and the new block is
    /// laid over it afterwards. Reversing them would let the full render overwrite the new pixels.
    /// </summary>
    private void CopyExistingAndWrite(ILayoutWriter target, Rectangle rectangle, int[] pixels)
    {
        RenderCache cache = RenderCache.GetInstance();
        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
        cache.Render(this, GetBounds(), new OffsetRenderer(target));
        target.Layout(rectangle, pixels);
    }

    protected override void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
        // The new palette is pushed down to a palette-holding data source before the base handler
        // runs.
        IPaletteHolder holder = GetDataSource() as IPaletteHolder;
        if (holder != null) {
            holder.SetPalette(newPalette);
        }

        base.OnPaletteChanged(oldPalette, newPalette);
    }

    private void CacheAll()
    {
        RenderCache cache = RenderCache.GetInstance();
        cache.Register(this, cache.GetHashCode() ^ GetHashCode());
        // Renders the full bounds into this canvas itself, using this object as the ILayoutWriter
        // behind the OffsetRenderer.
        cache.Render(this, GetBounds(), new OffsetRenderer((ILayoutWriter)this));
    }

    private void ReplaceSource(IBoundsHandler source, int width, int height)
    {
        try {
            AttachDataSource(source);
            // NotifyResized is skipped for a null source, but OnPixelsChanged runs in either case.
            // Caching is re-enabled in the finally even if either call throws.
            if (source != null) {
                NotifyResized(width, height);
            }

            OnPixelsChanged();
        }
        finally {
            SetCacheEnabled(true);
        }
    }

    private void ReplaceFromBuffer(int width, int height, CachedRasterBuffer buffer)
    {
        IRasterSurface2 surface = null;
        try {
            // Reads the buffer tile by tile into a new indexed surface that keeps the current
            // palette. The current source is detached with AttachDataSource(null) before the new
            // one is attached.
            surface = new IndexedColorBitmap(width, height, GetPalette(), GetMemoryStrategy());
            surface = ((IndexedColorBitmap)surface).Map(this);
            RegionCopier copier = new RegionCopier(buffer, surface, width, height);
            TileWriter2.WriteTiles(new Rectangle(0, 0, width, height), copier, (IContentSource)this);
            AttachDataSource(null);
            ReplaceSource(surface, width, height);
        }
        catch {
            if (surface is IDisposable disposable) {
                disposable.Dispose();
            }

            throw;
        }
    }

    private void SwapResolutions()
    {
        // Used by the quarter-turn cases, because the horizontal and vertical axes trade places.
        // Resolutions of 300 and 150 become 150 and 300; equal values are left alone.
        double horizontal = GetHorizontalResolution();
        double vertical = GetVerticalResolution();
        if (horizontal != vertical) {
            SetHorizontalResolution(vertical);
            SetVerticalResolution(horizontal);
        }
    }

    /// <summary>
    /// Copies one tile of a width-by-height CachedRasterBuffer into a layout target each time
    /// SetBounds is called with the tile's rectangle. It reads from the buffer's in-memory pixel
    /// list when there is one, and otherwise from its stream of 4-byte values.
    /// </summary>
    internal sealed class RegionCopier : IBoundsAware
    {
        private readonly CachedRasterBuffer source;
        private readonly ILayoutWriter target;
        private readonly int width;
        private readonly int height;
        public RegionCopier(CachedRasterBuffer source, ILayoutWriter target, int width, int height)
        {
            this.source = source;
            this.target = target;
            this.width = width;
            this.height = height;
        }

        public void SetBounds(Rectangle rectangle)
        {
            int blockWidth = rectangle.Width;
            int blockHeight = rectangle.Height;
            int left = rectangle.Left;
            int top = rectangle.Top;
            if (source.GetPixels() != null) {
                // A tile that covers the whole buffer passes each stored segment straight to the
                // target, placed at its own bounds because left and top are 0 here.
                if (left == 0 && top == 0 && blockWidth == width && blockHeight == height) {
                    foreach (BufferSegment3<int> segment in source.GetPixels().GetSegments(true)) {
                        Rectangle bounds = segment.Bounds;
                        target.Layout(new Rectangle(left + bounds.Left, top + bounds.Top, bounds.Width, bounds.Height), segment.Data);
                    }
                }
                else {
                    // A partial tile is gathered row by row, in row-major order, into a tile-sized
                    // array. With width 100 and tile (10, 5, 20, 2), row 1 reads source indices
                    // 610 to 629 into block indices 20 to 39.
                    int[] block = new int[blockWidth * blockHeight];
                    System.Collections.Generic.IList<int> pixels = source.GetPixels();
                    for (int row = 0; row < blockHeight; row++) {
                        int blockOffset = row * blockWidth;
                        int sourceOffset = (row + top) * width;
                        for (int column = 0; column < blockWidth; column++) {
                            block[column + blockOffset] = pixels[column + left + sourceOffset];
                        }
                    }

                    target.Layout(rectangle, block);
                }
            }
            else {
                // Stream path: each pixel is located at byte offset index × 4, so pixel 610 is
                // read from byte 2440. A short read throws ImageException, and the four bytes are
                // combined with BitConverter in machine byte order.
                byte[] pixelBytes = new byte[4];
                int[] block = new int[blockWidth * blockHeight];
                // The buffer's whole stream is converted to a byte array and wrapped in a
                // MemoryStream on every SetBounds call.
                StreamContainer stream = new StreamContainer(new System.IO.MemoryStream(source.GetStream().ToBytes()), true);
                try {
                    for (int row = 0; row < blockHeight; row++) {
                        int blockOffset = row * blockWidth;
                        int sourceOffset = (row + top) * width;
                        for (int column = 0; column < blockWidth; column++) {
                            int position = (column + left + sourceOffset) * 4;
                            stream.Seek(position, SeekOrigin.Begin);
                            if (stream.Read(pixelBytes) != pixelBytes.Length) {
                                throw new ImageException(ResourceStrings2.GetString(-923416666));
                            }

                            block[column + blockOffset] = BitConverter.ToInt32(pixelBytes, 0);
                        }
                    }
                }
                finally {
                    ((IDisposable)stream).Dispose();
                }

                target.Layout(rectangle, block);
            }
        }
    }

    private sealed class ImageTileWriter : IRegionFiller
    {
        private readonly RasterCanvas canvas;
        public ImageTileWriter(RasterCanvas canvas)
        {
            this.canvas = canvas;
        }

        public void FillRegion(Rectangle rectangle, int[] pixels, Point sourcePoint, Point destinationPoint)
        {
            // Converts the block to grayscale in place before writing it into the canvas; the
            // source and destination points are not used.
            ImageFilters.ConvertToGrayscale(pixels);
            canvas.Layout(rectangle, pixels);
        }
    }

    private sealed class OffsetTileWriter : IRegionFiller
    {
        private readonly ILayoutWriter target;
        private readonly Point offset;
        public OffsetTileWriter(ILayoutWriter target, Point offset)
        {
            this.target = target;
            this.offset = offset;
        }

        public void FillRegion(Rectangle rectangle, int[] pixels, Point sourcePoint, Point destinationPoint)
        {
            // The rectangle is shifted by the stored offset before writing, so source coordinates
            // map into the target's own coordinate space.
            rectangle.Offset(offset);
            target.Layout(rectangle, pixels);
        }
    }

    /// <summary>
    /// A render session for building a replacement image: it allocates a blank surface in its
    /// constructor, WriteBlock lays blocks into it, and Finish hands it to the owner as the new
    /// data source.
    /// </summary>
    private sealed class ScratchRaster : DisposableObject, IRenderSession
    {
        private readonly CachedImage3 owner;
        private IRasterSurface2 surface;
        private int width;
        private int height;
        public ScratchRaster(CachedImage3 owner, int width, int height)
        {
            this.owner = owner;
            this.height = height;
            this.width = width;
            CreateSurface();
        }

        private void CreateSurface()
        {
            IRasterSurface2 created = null;
            try {
                // The surface has no palette and uses the owner's memory strategy. It is mapped to
                // the owner, and on failure the partially created surface is disposed before the
                // exception is rethrown.
                created = new IndexedColorBitmap(width, height, null, owner.GetMemoryStrategy());
                created = ((IndexedColorBitmap)created).Map(owner);
                surface = created;
            }
            catch {
                if (created is IDisposable disposable) {
                    disposable.Dispose();
                }

                throw;
            }
        }

        public void WriteBlock(int[] pixels, Rectangle rectangle, Point sourcePoint, Point destinationPoint)
        {
            // Only the rectangle and pixels are used. WriteBlock has to be called before Finish,
            // because Finish clears the surface field.
            surface.Layout(rectangle, pixels);
        }

        public void Finish()
        {
            owner.ReplaceSource(surface, width, height);
            // Clearing the field hands ownership to the owner, so ReleaseManagedResources will not
            // dispose a surface that is now the data source.
            surface = null;
        }

        protected override void ReleaseManagedResources()
        {
            // Disposes the surface only if Finish never ran, that is, when the session is dropped
            // without being applied.
            if (surface is IDisposable disposable) {
                disposable.Dispose();
            }

            base.ReleaseManagedResources();
        }
    }
}
