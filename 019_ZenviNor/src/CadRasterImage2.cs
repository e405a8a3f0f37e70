/*
 * Abstract base for raster images that are loaded from files or streams, created from source
 * options, resized and saved through exporters. The static Load and CreateFromSource paths find a
 * reader or factory for the data and wrap the stream in a container. They then attach a four-stage
 * progress notifier and an owned memory strategy to the new image, and raise process-wide handlers
 * that are kept in static delegate fields updated without locks. Save4 reuses that notifier,
 * coordinates the exclusive and non-exclusive operation locks and events, and hands the image to
 * an exporter. Disposal releases the owned strategy, stream containers, temp cache and registered
 * attribute indexer.
 */
using System;
using System.IO;
using System.Threading;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.Sources;

internal abstract partial class CadRasterImage2 : DataStreamSupporter, IViewportMetrics, IRootProvider, IContentSource
{
    #region decls

    /// <summary>
    /// Palette given at construction or through SetPalette; cleared on disposal.
    /// </summary>
    internal IColorPalette paletteInternal;
    private object userData;
    /// <summary>
    /// Read and written only through IsCacheEnabled/SetCacheEnabled; LoadCore turns it off on every
    /// loaded image.
    /// </summary>
    private bool cacheEnabled;
    private AmbientContextHolder resampler;
    /// <summary>
    /// Null here stands for CacheNode.Root; GetMemoryStrategy maps null back to Root, and
    /// SetMemoryStrategy stores Root as null.
    /// </summary>
    private CacheNode memoryStrategy;
    /// <summary>
    /// When true, this image disposes the strategy on replacement or disposal; when false the
    /// strategy is only dropped.
    /// </summary>
    private bool ownsMemoryStrategy;
    /// <summary>
    /// Set by LoadCore or CreateCore, or replaced in Save4 when the save options carry format info;
    /// null means no progress is reported.
    /// </summary>
    private StateChangeNotifier progressManager;
    /// <summary>
    /// Filled only by LoadCore when load options carry attributes; unregistered from
    /// HandlerRegistry3 on disposal.
    /// </summary>
    private SearchIndexer attributeIndexer;
    private bool modified;
    /// <summary>
    /// Holds the stream the image was first read from when the data had to be decompressed; Save
    /// copies the data stream back into it.
    /// </summary>
    internal StreamContainer StreamContainer;
    /// <summary>
    /// Created lazily by GetCache and disposed with the image.
    /// </summary>
    internal TempFileManager cache;
    /// <summary>
    /// Process-wide handlers, changed only through the Add/Remove methods below and invoked by
    /// RaiseStreamLoaded.
    /// </summary>
    private static StreamLoadHandler streamLoaded;
    private static LengthChangeHandler lengthChanged;
    private bool recursiveFlag;
    /// <summary>
    /// Weak reference, so an owner image is not kept alive by the images it owns; starts empty, so
    /// GetOwner returns null until SetOwner is called.
    /// </summary>
    private TypedWeakReference<CadRasterImage2> owner = new TypedWeakReference<CadRasterImage2>();
    private Color backgroundColor = Color.White;

    #endregion

    /// <summary>
    /// Subclasses supply the per-pixel depth, the two values used as height and width by GetSize,
    /// and the transforms below.
    /// </summary>
    public abstract int Depth();

    public abstract int GetDpiY();

    public abstract int GetDpiX();

    public abstract void Resize(int width, int height, ImageTransform transform);

    public abstract void Resize(int width, int height, ExportOptions2 options);

    public abstract void RotateFlip(RotateFlipType rotateFlipType);

    public abstract void ApplyPalette(IColorPalette palette, bool updateColors);

    internal abstract ToleranceValue CreateRenderer(ImageBase options, FillMode fillMode, Rectangle area);

    /// <summary>
    /// Leaves the palette null.
    /// </summary>
    protected CadRasterImage2()
    {
    }

    protected CadRasterImage2(IColorPalette a)
    {
        paletteInternal = a;
    }

    /// <summary>
    /// Adds a handler without a lock: reads the current delegate, builds the combined one and
    /// publishes it with CompareExchange. If another thread changed the field in between,
    /// CompareExchange returns that newer value, which differs from the assumed one, so the loop
    /// retries on it and no concurrent change is lost.
    /// </summary>
    internal static void AddStreamHandler(StreamLoadHandler a)
    {
        StreamLoadHandler head = streamLoaded;
        StreamLoadHandler assumed;
        do
        {
            assumed = head;
            StreamLoadHandler newValue = (StreamLoadHandler)Delegate.Combine(assumed, a);
            head = Interlocked.CompareExchange(ref streamLoaded, newValue, assumed);
        }
        while (head != assumed);
    }

    /// <summary>
    /// Same compare-and-swap retry as AddStreamHandler, but removes the handler; removing one that
    /// is not present leaves the list unchanged.
    /// </summary>
    internal static void RemoveStreamHandler(StreamLoadHandler a)
    {
        StreamLoadHandler head = streamLoaded;
        StreamLoadHandler assumed;
        do
        {
            assumed = head;
            StreamLoadHandler newValue = (StreamLoadHandler)Delegate.Remove(assumed, a);
            head = Interlocked.CompareExchange(ref streamLoaded, newValue, assumed);
        }
        while (head != assumed);
    }

    /// <summary>
    /// Lock-free add for the length-change handlers, using the same retry loop as AddStreamHandler.
    /// </summary>
    internal static void AddLengthHandler(LengthChangeHandler a)
    {
        LengthChangeHandler head = lengthChanged;
        LengthChangeHandler assumed;
        do
        {
            assumed = head;
            LengthChangeHandler newValue = (LengthChangeHandler)Delegate.Combine(assumed, a);
            head = Interlocked.CompareExchange(ref lengthChanged, newValue, assumed);
        }
        while (head != assumed);
    }

    /// <summary>
    /// Lock-free removal for the length-change handlers, retrying until no other thread has changed
    /// the field in between.
    /// </summary>
    internal static void RemoveLengthHandler(LengthChangeHandler a)
    {
        LengthChangeHandler head = lengthChanged;
        LengthChangeHandler assumed;
        do
        {
            assumed = head;
            LengthChangeHandler newValue = (LengthChangeHandler)Delegate.Remove(assumed, a);
            head = Interlocked.CompareExchange(ref lengthChanged, newValue, assumed);
        }
        while (head != assumed);
    }

    /// <summary>Gets the bounds.</summary>
    /// <returns>The bounds.</returns>
    public Rectangle GetBounds()
    {
        VerifyNotDisposed();
        // The bounds always start at (0,0) and take their size from GetSize.
        return new Rectangle(Point.Empty, GetSize());
    }

    public CadRasterImage2 GetOwner()
    {
        // Returns null when no owner was set or the owner has been collected.
        return owner.Get();
    }

    public IColorPalette GetPalette()
    {
        return paletteInternal;
    }

    /// <summary>
    /// Sets the palette.
    /// </summary>
    /// <param name="value">The value.</param>
    public void SetPalette(IColorPalette value)
    {
        // Compared by reference, so passing the same instance fires neither hook;
        // OnPaletteChanging sees the old palette still in place and OnPaletteChanged runs after
        // the swap.
        if (!ReferenceEquals(this.paletteInternal, value))
        {
            var oldValue = this.paletteInternal;
            OnPaletteChanging(oldValue, value);
            this.paletteInternal = value;
            OnPaletteChanged(oldValue, value);
        }
    }

    public virtual bool IsIndexed()
    {
        return false;
    }

    public Size GetSize()
    {
        VerifyNotDisposed();
        // Width comes from GetDpiX and height from GetDpiY, so subclasses must return the pixel
        // dimensions from these two methods.
        return new Size(GetDpiX(), GetDpiY());
    }

    public AmbientContextHolder GetResampler()
    {
        return resampler;
    }

    public void SetResampler(AmbientContextHolder value)
    {
        resampler = value;
    }

    public int GetMemoryLimit()
    {
        // With no strategy set this reads the limit of the shared CacheNode.Root.
        return GetMemoryStrategy().GetLimit();
    }

    public void SetMemoryLimit(int value)
    {
        CacheNode strategy = GetMemoryStrategy();
        // The shared Root strategy is never changed, so with no strategy of its own the image
        // ignores the new limit.
        if (!object.Equals(strategy, CacheNode.Root))
        {
            strategy.SetLimit(value);
        }
    }

    public bool IsRecursiveFlagSet()
    {
        return recursiveFlag;
    }

    public void SetRecursiveFlag(bool value)
    {
        recursiveFlag = value;
    }

    public virtual bool IsMultiPage()
    {
        return false;
    }

    public virtual void SetModified(bool value)
    {
        modified = value;
    }

    public virtual ImageFormat5 GetFileFormat()
    {
        return ImageFormat5.Undefined;
    }

    public virtual Color GetBackgroundColor()
    {
        return backgroundColor;
    }

    public virtual void SetBackgroundColor(Color value)
    {
        backgroundColor = value;
    }

    internal virtual bool IsCacheEnabled()
    {
        return cacheEnabled;
    }

    internal virtual void SetCacheEnabled(bool value)
    {
        cacheEnabled = value;
    }

    internal TempFileManager GetCache()
    {
        // Created on first use; later calls return the same manager until disposal.
        if (cache == null)
        {
            cache = new TempFileManager();
        }

        return cache;
    }

    internal virtual CacheNode GetMemoryStrategy()
    {
        CacheNode strategy = memoryStrategy;
        if (strategy == null)
        {
            return CacheNode.Root;
        }

        return strategy;
    }

    internal override bool UseMemoryStrategy
    {
        // False when the image has no strategy of its own and Root has no items.
        get { return GetMemoryStrategy().HasItems(); }
    }

    ElementHandler2 IContentSource.GetState()
    {
        // Null when no progress notifier was ever attached.
        if (progressManager == null)
        {
            return null;
        }

        return progressManager.GetLastHandler();
    }

    StateChangeNotifier IRootProvider.GetStateNotifier()
    {
        return progressManager;
    }

    public static bool CanLoad(string fileName)
    {
        return CanLoad(fileName, (EntityAppearance)null);
    }

    /// <summary>
    /// The file is opened for reading with sharing, under the global operation lock.
    /// </summary>
    public static bool CanLoad(string fileName, EntityAppearance loadOptions)
    {
        // The whole check runs under the global SyncOperation lock; FileShare.ReadWrite lets other
        // handles keep writing the file while it is probed.
        lock (SyncOperation)
        {
            using (var fs = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                return CanLoad(fs, loadOptions);
            }
        }
    }

    public static bool CanLoad(Stream stream)
    {
        return CanLoad(stream, (EntityAppearance)null);
    }

    public static bool CanLoad(Stream stream, EntityAppearance loadOptions)
    {
        SharedStream shared = null;
        try
        {
            // The stream is wrapped by the process-wide ImageCache; it is released in the finally
            // even when Load throws, in which case shared is still null.
            shared = ImageCache.GetInstance().Load(stream);
            return CodecRegistry3.FindLoader(shared, loadOptions) != null;
        }
        finally
        {
            ImageCache.GetInstance().Release(shared);
        }
    }

    public static CadRasterImage2 CreateFromSource(ImageBase source, int width, int height)
    {
        if (source == null)
        {
            // Validation order: null source, null inner source, then width and height, each of
            // which must be at least 1.
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751539));
        }

        if (source.GetSource() == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751534), ResourceStrings2.GetString(-923751577));
        }

        if (width <= 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923751597), ResourceStrings2.GetString(-923751592));
        }

        if (height <= 0)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923751677), ResourceStrings2.GetString(-923751672));
        }

        return CreateCore(source, width, height);
    }

    /// <summary>
    /// The component images are not disposed with the composite; use the other overload to hand
    /// them over.
    /// </summary>
    public static CadRasterImage2 CreateFromImages(CadRasterImage2[] images)
    {
        return new CompositeImage(images, false);
    }

    public static CadRasterImage2 CreateFromImages(CadRasterImage2[] images, bool disposeImages)
    {
        return new CompositeImage(images, disposeImages);
    }

    public static ImageFormat5 DetectFormat(string fileName)
    {
        using (var stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
        {
            return DetectFormat(stream);
        }
    }

    public static ImageFormat5 DetectFormat(Stream stream)
    {
        // Detection runs under the shared stream's SyncRoot, and the reference from ImageCache is
        // released before the lock is left.
        SharedStream shared = ImageCache.GetInstance().Load(stream);
        lock (shared.SyncRoot)
        {
            try
            {
                return DetectFormat(shared, false);
            }
            finally
            {
                shared.Release();
            }
        }
    }

    /// <summary>
    /// Tries the registered loaders first. If none matches and the data has not been unpacked yet,
    /// it rewinds, decompresses to a temp file and retries once with isUnpacked set, so at most one
    /// level of decompression is tried. Any failure during that retry yields Undefined, and the
    /// finally puts the position back where it was on entry.
    /// </summary>
    private static ImageFormat5 DetectFormat(Stream stream, bool isUnpacked)
    {
        ImageFormat5 format = ImageFormat5.Undefined;
        long position = stream.Position;
        IStreamLoader2 loader = CodecRegistry3.FindLoader(stream, null);
        if (loader != null)
        {
            format = loader.GetFormat();
        }
        else if (!isUnpacked)
        {
            stream.Position = position;
            try
            {
                Stream unpacked = StreamCompression.DecompressToTempFile(stream);
                if (unpacked == null)
                {
                    // Data that cannot be decompressed keeps the Undefined result.
                    return format;
                }

                using (unpacked)
                {
                    return DetectFormat(unpacked, true);
                }
            }
            catch
            {
                return ImageFormat5.Undefined;
            }
            finally
            {
                stream.Position = position;
            }
        }

        return format;
    }

    public static Rectangle ClipRectangle(Rectangle rect, int width, int height)
    {
        // Negative sizes are made positive before clipping. Example: rect (-5,-5,20,20) with width
        // 10 and height -8 clips to the 10x8 box and gives (0,0,10,8); a rect wholly outside the
        // box gives an empty intersection and throws.
        Rectangle clipped = Rectangle.Intersect(rect, new Rectangle(default(Point), new Size(Math.Abs(width), Math.Abs(height))));
        if (clipped.Width <= 0 || clipped.Height <= 0)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923426432));
        }

        return clipped;
    }

    public static Rectangle ClipRectangle(Rectangle rect, int[] pixels, int width, int height)
    {
        if (pixels == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751182));
        }

        Rectangle clipped = ClipRectangle(rect, width, height);
        // The buffer must hold at least one value per clipped pixel; in the 10x8 example that is
        // 80 entries, and a longer array is accepted.
        if (pixels.Length < clipped.Width * clipped.Height)
        {
            throw new ImageException(string.Format(ResourceStrings2.GetString(-923426478), clipped.Width * clipped.Height, pixels.Length));
        }

        return clipped;
    }

    /// <summary>
    /// Loads image from file defined by fileName and optional load parameters.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="loadOptions">The load options.</param>
    public static CadRasterImage2 Load(string fileName, EntityAppearance loadOptions)
    {
        // The file stream is disposed only when loading fails; on success the loaded image keeps
        // it as its data container.
        var img = FileStreamContainer.OpenFileStream(fileName, true);
        try
        {
            return LoadCore(img, loadOptions);
        }
        catch
        {
            img.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Loads image from file defined by fileName.
    /// </summary>
    /// <param name="fileName">Name of the file.</param>
    public static CadRasterImage2 Load(string fileName)
    {
        var str = FileStreamContainer.OpenFileStream(fileName, true);
        try
        {
            return LoadCore(str, null);
        }
        catch
        {
            str.Dispose();
            throw;
        }
    }

    /// <summary>
    /// Loads an image from stream and optional load parameters.
    /// </summary>
    /// <param name="stream">The stream, supports seeking and reading</param>
    /// <param name="loadOptions">load options</param>
    public static CadRasterImage2 Load(Stream stream, EntityAppearance loadOptions)
    {
        // The container reads from offset 0 of the caller's stream.
        var str = new StreamContainer(stream, 0L, false);
        return LoadCore(str, loadOptions);
    }

    /// <summary>
    /// Loads an image from stream.
    /// </summary>
    /// <param name="stream">The stream, supports seeking and reading</param>
    public static CadRasterImage2 Load(Stream stream)
    {
        return Load(stream, (EntityAppearance)null);
    }

    internal static CadRasterImage2 Load(Stream stream, long position, EntityAppearance loadOptions)
    {
        // The container reads the caller's stream from the given offset, so data embedded inside a
        // larger stream can be loaded; on failure the container is disposed and the exception
        // rethrown.
        var str = new StreamContainer(stream, position, false);
        try
        {
            return LoadCore(str, loadOptions);
        }
        catch
        {
            str.Dispose();
            throw;
        }
    }

    internal static CadRasterImage2 Load(Stream stream, long position)
    {
        return Load(stream, position, null);
    }

    public bool IsSupportedFormat(ImageBase options)
    {
        if (options == null)
        {
            // The null check comes before the disposal check, so a null argument throws even on a
            // disposed image.
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751225));
        }

        VerifyNotDisposed();
        // Supported means CodecRegistry2 has an entry for this image and options.
        return CodecRegistry2.Find(this, options) != null;
    }

    /// <summary>
    /// Resizes the image using the nearest neighbour resampling.
    /// </summary>
    /// <param name="width">The new width.</param>
    /// <param name="height">The new height.</param>
    public void Resize(int width, int height)
    {
        // Takes SyncExclusiveOperation and always waits in exclusive mode; ReleaseSyncOperation
        // runs in the finally even if the resize throws.
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                Resize(width, height, ImageTransform.NearestNeighbourResample);
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    public virtual ImageBase CreateDataSource(object[] pageIdentifier)
    {
        // Base images have no page sources and return null; subclasses may override.
        return null;
    }

    public virtual ImageBase CreateDefaultSource()
    {
        return null;
    }

    /// <summary>
    /// Resizes image width proportionally.
    /// </summary>
    public void ResizeWidth(int width)
    {
        lock (SyncExclusiveOperation)
        {
            // The base RequiresExclusiveLock returns false, so by default the proportional resize
            // waits only in non-exclusive mode.
            bool exclusive = RequiresExclusiveLock(OperationKind.ResizeWidth);
            try
            {
                WaitSyncOperation(exclusive);
                ResizeWidth(width, ImageTransform.NearestNeighbourResample);
            }
            finally
            {
                ReleaseSyncOperation(exclusive);
            }
        }
    }

    /// <summary>
    /// Resizes image height proportionally.
    /// </summary>
    public void ResizeHeight(int height)
    {
        lock (SyncExclusiveOperation)
        {
            bool exclusive = RequiresExclusiveLock(OperationKind.ResizeHeight);
            try
            {
                WaitSyncOperation(exclusive);
                ResizeHeight(height, ImageTransform.NearestNeighbourResample);
            }
            finally
            {
                ReleaseSyncOperation(exclusive);
            }
        }
    }

    public virtual void ResizeWidth(int width, ImageTransform transform)
    {
        // Height is scaled from the new width. Example: GetDpiX 200, GetDpiY 100, width 50 gives
        // 50/200 = 0.25, times 100 plus 0.5 = 25.5, truncated to 25.
        int h = ScaleValueInverse(GetDpiX(), GetDpiY(), width);
        Resize(width, h, transform);
    }

    public virtual void ResizeHeight(int height, ImageTransform transform)
    {
        // Width is scaled from the new height. Example: GetDpiX 200, GetDpiY 100, height 30 gives
        // 30/100 = 0.3, times 200 plus 0.5 = 60.5, truncated to 60.
        int w = ScaleValue(GetDpiX(), GetDpiY(), height);
        Resize(w, height, transform);
    }

    public virtual void ResizeWidth(int width, ExportOptions2 options)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                // The height is derived inside the exclusive lock, so another operation cannot
                // change the dimensions between the calculation and the resize.
                int h = ScaleValueInverse(GetDpiX(), GetDpiY(), width);
                Resize(width, h, options);
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    public virtual void ResizeHeight(int height, ExportOptions2 options)
    {
        lock (SyncExclusiveOperation)
        {
            try
            {
                WaitSyncOperation(true);
                int w = ScaleValue(GetDpiX(), GetDpiY(), height);
                Resize(w, height, options);
            }
            finally
            {
                ReleaseSyncOperation(true);
            }
        }
    }

    public sealed override void Save()
    {
        // An image that still has a live owner cannot be saved on its own and throws.
        if (owner.IsAlive && owner.Get() != null)
        {
            throw new FrameworkException(ResourceStrings2.GetString(-923426104));
        }

        base.Save();
        if (StreamContainer != null)
        {
            // Both streams are rewound so that all of the saved data replaces the start of the
            // original stream.
            StreamContainer.Position = 0L;
            DataStreamContainer.Stream.Position = 0L;
            StreamCompression.CopyStream(DataStreamContainer.Stream, StreamContainer.Stream);
        }
    }

    public override void Save(string filePath)
    {
        if (filePath == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751220));
        }

        // When the path differs from the current location and HandlerRegistry9 resolves export
        // options for it, the image is exported in that format; otherwise the base save writes the
        // data stream to the path.
        if (!IsSameLocation(filePath))
        {
            ImageBase options = HandlerRegistry9.ResolveHandler(filePath, this);
            if (options != null)
            {
                Save3(filePath, options);
                return;
            }
        }

        base.Save(filePath);
    }

    public virtual void Save3(string filePath, ImageBase options)
    {
        // An empty rectangle means the whole image.
        Save2(filePath, options, Rectangle.Empty);
    }

    public virtual void Save2(string filePath, ImageBase options, Rectangle boundsRectangle)
    {
        VerifyNotDisposed();
        if (options == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751215));
        }

        // The options are checked against the path before File.Create, so a mismatch throws before
        // any existing file is truncated.
        HandlerRegistry9.ValidateHandler(filePath, options);
        try
        {
            using (FileStream fs = File.Create(filePath))
            {
                Save4(fs, options, boundsRectangle);
                fs.Flush();
            }
        }
        catch (Exception ex)
        {
            // Interruption keeps its own exception type; every other failure, including the
            // options check above, is wrapped in ImageSaveException.
            if (ex is OperationInterruptedException)
            {
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923699887), ex);
            }

            throw new ImageSaveException(ResourceStrings2.GetString(-923751258), ex);
        }
    }

    public void Save5(Stream stream, ImageBase options)
    {
        Save4(stream, options, Rectangle.Empty);
    }

    /// <summary>
    /// Saves the image into stream.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="options">The save options.</param>
    /// <param name="boundsRectangle">The area to save.</param>
    public virtual void Save4(Stream stream, ImageBase options, Rectangle boundsRectangle)
    {
        // Validates, registers as a running non-exclusive operation under the exclusive lock, then
        // reports four progress stages around the exporter call. The finally always decrements the
        // running count and sets the not-running event once it reaches zero, so waiting exclusive
        // operations can go ahead.
        VerifyNotDisposed();
        if (options == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923751237));
        }

        // An empty rectangle means the whole image; any other rectangle needs a positive width and
        // height.
        if (!boundsRectangle.IsEmpty)
        {
            if (boundsRectangle.Width <= 0 || boundsRectangle.Height <= 0)
            {
                throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923751296), ResourceStrings2.GetString(-923751275));
            }
        }

        bool isSameStream = false;
        try
        {
            lock (SyncExclusiveOperation)
            {
                // Saving into the stream the image came from is marked as a recursive call for the
                // length of the save, and the flag is cleared in the finally only if it was set
                // here.
                isSameStream = IsSameSourceStream(stream);
                IsRecursiveCall = isSameStream;
                // Blocks until no mutually exclusive operation (such as Resize) is running.
                MutuallyExclusiveOperationIsNotRunningEvent.WaitOne();
                if (options != null && options.GetFormatInfo() != null)
                {
                    // Options with their own format info get a fresh four-stage notifier,
                    // replacing the one from load or create.
                    progressManager = new StateChangeNotifier(4);
                    progressManager.Subscribe(options.GetFormatInfo());
                }
                else if (progressManager != null)
                {
                    StateChangeNotifier notifier = progressManager;
                    // Without new format info, the existing notifier is moved on by four, one per
                    // stage below, and its last handler is passed back into the options.
                    notifier.SetIndex(notifier.GetIndex() + 4);
                    if (options != null)
                    {
                        options.SetFormatInfo(progressManager.GetLastHandler());
                    }
                }

                lock (SyncNonExclusiveOperation)
                {
                    if (Interlocked.Increment(ref NonExclusiveRunningOperationsCount) > 0)
                    {
                        // While the count is above zero the event stays reset, so exclusive
                        // operations wait until every save has finished.
                        NonMutuallyExclusiveOperationIsNotRunningEvent.Reset();
                    }
                }
            }

            ReportProgress(progressManager, PathCommand.Initialization);
            IExporter exporter = CodecRegistry2.CreateExporter(this, options);
            if (exporter == null)
            {
                // No exporter for these options throws; the message names the options type through
                // GetSourceTypeName.
                throw new ArgumentException(GetSourceTypeName(options), ResourceStrings2.GetString(-923751345));
            }

            // The base session exports this image itself; subclasses can supply a cached copy
            // through CreateCachedImage, and the scope is disposed after the export.
            ScopeHandle scope = CreateSaveSession(options, boundsRectangle, exporter);
            CadRasterImage2 image = scope.GetResource();
            SharedStream shared = null;
            try
            {
                ReportProgress(progressManager, PathCommand.Preparation);
                shared = ImageCache.GetInstance().Load(stream);
                lock (shared.SyncRoot)
                {
                    // The output is written from position 0 of the shared stream while its
                    // SyncRoot is held.
                    shared.Position = 0L;
                    image.TryCacheImage(shared);
                    ReportProgress(progressManager, PathCommand.Processing);
                    exporter.Export(image, shared, options, boundsRectangle);
                    ReportProgress(progressManager, PathCommand.Completion);
                    // Runs only after a successful export, still under the stream lock.
                    DoAfterSave(shared);
                }
            }
            finally
            {
                scope.Dispose();
                ImageCache.GetInstance().Release(shared);
            }
        }
        catch (Exception ex)
        {
            if (ex is OperationInterruptedException)
            {
                throw new OperationInterruptedException(ResourceStrings2.GetString(-923699887), ex);
            }

            // Failures while saving to a stream are wrapped in ImageSaveException, apart from
            // interruptions.
            throw new ImageSaveException(ResourceStrings2.GetString(-923751340), ex);
        }
        finally
        {
            lock (SyncNonExclusiveOperation)
            {
                if (isSameStream)
                {
                    IsRecursiveCall = false;
                }

                if (Interlocked.Decrement(ref NonExclusiveRunningOperationsCount) <= 0)
                {
                    NonMutuallyExclusiveOperationIsNotRunningEvent.Set();
                }
            }
        }
    }

    public static int ScaleValue(int cW, int cH, int size)
    {
        // Divides by cH, so cH must not be zero; values are rounded half up for non-negative
        // results.
        double kw = (double)size / cH;
        return (int)(kw * cW + 0.5);
    }

    public static int ScaleValueInverse(int cW, int cH, int size)
    {
        // Divides by cW, so cW must not be zero; see the examples at ResizeWidth and ResizeHeight.
        double kh = (double)size / cW;
        return (int)(kh * cH + 0.5);
    }

    internal virtual void SetUserData(object value)
    {
        userData = value;
    }

    internal object GetUserData()
    {
        return userData;
    }

    internal void SetOwner(CadRasterImage2 image)
    {
        // A new weak reference replaces the old one, then the OnOwnerAttached hook runs.
        owner = new TypedWeakReference<CadRasterImage2>(image);
        OnOwnerAttached();
    }

    internal void ReportProgress(PathCommand command)
    {
        if (progressManager != null)
        {
            StateChangeNotifier notifier = progressManager;
            // Bumps the notifier's revision by one and reports the command with the new revision;
            // the static overload below reports without touching the revision.
            int revision = notifier.GetRevision();
            notifier.SetRevision(revision + 1);
            progressManager.Update(command, progressManager.GetRevision());
        }
    }

    internal void AddProgressOffset(int delta)
    {
        if (progressManager != null)
        {
            StateChangeNotifier notifier = progressManager;
            // Moves the progress index the same way Save4 does, by a caller-chosen amount; does
            // nothing when no notifier is attached.
            notifier.SetIndex(notifier.GetIndex() + delta);
        }
    }

    internal virtual void OnOwnerAttached()
    {
    }

    internal virtual void SetMemoryStrategy(CacheNode strategy, bool ownsStrategy)
    {
        if (ownsMemoryStrategy)
        {
            // An owned strategy is swapped atomically and the previous one disposed, unless the
            // same instance is being set again. Passing Root clears the field, because Root stands
            // for having no strategy of its own.
            CacheNode previous = Interlocked.Exchange(ref memoryStrategy, object.Equals(strategy, CacheNode.Root) ? null : strategy);
            if (previous != null && !object.Equals(previous, strategy))
            {
                previous.Dispose();
            }
        }
        else
        {
            // A strategy that was not owned is dropped without being disposed.
            memoryStrategy = object.Equals(strategy, CacheNode.Root) ? null : strategy;
        }

        // The flag applies to the newly set strategy and is updated only after the previous one
        // has been handled.
        ownsMemoryStrategy = ownsStrategy;
    }

    protected virtual bool RequiresExclusiveLock(OperationKind operation)
    {
        return false;
    }

    protected virtual string GetSourceTypeName(ImageBase options)
    {
        return options.GetType().Name + ResourceStrings2.GetString(-923751383);
    }

    internal virtual CadRasterImage2 GetRootImage()
    {
        return this;
    }

    internal bool IsOwnedRecursively()
    {
        CadRasterImage2 parent = GetOwner();
        // True when this image or any image up its owner chain has the recursive flag set; the
        // walk stops at an image with no owner or a collected one.
        if (IsRecursiveFlagSet() || parent != null && parent.IsOwnedRecursively())
        {
            return true;
        }

        return false;
    }

    internal bool HasAttributes()
    {
        return attributeIndexer != null;
    }

    protected Rectangle ClipToBounds(Rectangle rect)
    {
        // Clips to the image area, taking GetDpiX as width and GetDpiY as height as GetSize does.
        return ClipRectangle(rect, GetDpiX(), GetDpiY());
    }

    protected virtual CadRasterImage2 CreateCachedImage(ImageBase options, Rectangle boundsRectangle, IExporter exporter)
    {
        return this;
    }

    internal virtual ScopeHandle CreateSaveSession(ImageBase options, Rectangle boundsRectangle, IExporter exporter)
    {
        return ScopeHandle.Borrow(CreateCachedImage(options, boundsRectangle, exporter));
    }

    protected Rectangle ClipToBounds(Rectangle rect, int[] pixels)
    {
        return ClipRectangle(rect, pixels, GetDpiX(), GetDpiY());
    }

    protected virtual void OnPaletteChanged(IColorPalette oldPalette, IColorPalette newPalette)
    {
    }

    protected virtual void OnPaletteChanging(IColorPalette oldPalette, IColorPalette newPalette)
    {
    }

    #region -> Disposing

    protected override void ReleaseManagedResources()
    {
        // Owned strategies are disposed, borrowed ones only detached.
        paletteInternal = null;
        CacheNode strategy = Interlocked.Exchange(ref memoryStrategy, null);
        if (strategy != null)
        {
            if (ownsMemoryStrategy)
            {
                strategy.Dispose();
            }
        }

        if (this.StreamContainer != null)
        {
            try
            {
                // A shared stream is released once, and its resources and container are freed only
                // when no references remain; a plain stream and its container are disposed
                // directly.
                var sharedStream = this.StreamContainer.Stream as SharedStream;

                if (sharedStream != null)
                {
                    sharedStream.Release();
                    if (sharedStream.GetRefCount() <= 0)
                    {
                        sharedStream.ReleaseResources();
                        this.StreamContainer.Dispose();
                    }
                }
                else
                {
                    this.StreamContainer.Stream.Dispose();
                    this.StreamContainer.Dispose();
                }

                if (this.DataStreamContainer.Stream is SharedStream)
                {
                    // A shared data stream is expected to wrap a FileStream, whose file is deleted
                    // after the stream is closed.
                    var fileName = ((FileStream)((SharedStream)DataStreamContainer.Stream).GetInnerStream()).Name;
                    this.DataStreamContainer.Stream.Dispose();
                    this.DataStreamContainer.Dispose();
                    File.Delete(fileName);
                }
            }
            catch
            {
            }
        }

        if (cache != null)
        {
            cache.Dispose();
        }

        if (attributeIndexer != null)
        {
            HandlerRegistry3.GetInstance().Unregister(attributeIndexer);
        }

        base.ReleaseManagedResources();
    }
    #endregion

    #region -> Events

    protected static void RaiseStreamLoaded(ref long counter, Stream stream)
    {
        // The delegate is copied to a local first, so a handler removed by another thread after
        // the null check is still called safely. Handlers get the counter by reference and may
        // change it.
        StreamLoadHandler handler = streamLoaded;
        if (handler != null)
        {
            handler(ref counter, stream);
        }
    }

    protected static void RaiseLengthChanged(ref long counter, long value)
    {
        LengthChangeHandler handler = lengthChanged;
        if (handler != null)
        {
            handler(ref counter, value);
        }
    }
    #endregion

    /// <summary>
    /// Null-safe stage report used by the static load, create and save paths.
    /// </summary>
    private static void ReportProgress(StateChangeNotifier notifier, PathCommand command)
    {
        if (notifier != null)
        {
            notifier.Update(command);
        }
    }

    private static CadRasterImage2 CreateCore(ImageBase source, int width, int height)
    {
        StreamSource streamSource = source.GetSource() as StreamSource;
        Stream stream = streamSource == null ? null : streamSource.Stream;
        // Locks on the source stream's shared sync root; without a stream a new object is locked.
        lock (SharedStream.GetSyncRoot(stream, new object()))
        {
            StateChangeNotifier notifier = null;
            if (source != null && source.GetFormatInfo() != null)
            {
                // Four progress stages follow: Initialization, Preparation, Processing and
                // Completion.
                notifier = new StateChangeNotifier(4);
                notifier.Subscribe(source.GetFormatInfo());
            }

            ReportProgress(notifier, PathCommand.Initialization);
            StreamContainer container = source.GetSource().GetStreamContainer();
            try
            {
                IEntityFactory2 factory = ConverterRegistry2.Create(source);
                if (factory == null)
                {
                    // A missing factory throws inside the try, so it is also caught below, where
                    // the container is disposed and the error wrapped in ImageCreateException.
                    throw new ImageLoadException(ResourceStrings2.GetString(-923750920));
                }

                ReportProgress(notifier, PathCommand.Preparation);
                CadRasterImage2 image = factory.Create(container, source, width, height);
                // The new image keeps the notifier so that later saves can continue its progress
                // index.
                image.progressManager = notifier;
                ReportProgress(notifier, PathCommand.Processing);
                image.DataStreamContainer = container;
                // The image takes ownership of a strategy built from the source options and
                // disposes it later.
                image.SetMemoryStrategy(OptionsFactory.CreateOptions(source), true);
                ReportProgress(notifier, PathCommand.Completion);
                if (!source.GetIsStale())
                {
                    // Reports the pixel count unless the source is stale; a 100x50 image passes
                    // 5000.
                    RaiseLengthChanged(ref image.Maximum, image.GetDpiX() * image.GetDpiY());
                }

                return image;
            }
            catch (Exception ex)
            {
                container.Dispose();
                throw new ImageCreateException(ResourceStrings2.GetString(-923751011), ex);
            }
        }
    }

    private static CadRasterImage2 LoadCore(StreamContainer container, EntityAppearance loadOptions)
    {
        try
        {
            // An empty container throws inside the try, so it is released and wrapped like any
            // other load failure.
            if (container.Length == 0L)
            {
                throw new ImageLoadException(ResourceStrings2.GetString(-923751056));
            }

            lock (container.SyncRoot)
            {
                ImageLoadContext context = new ImageLoadContext();
                StateChangeNotifier notifier = null;
                if (loadOptions != null)
                {
                    if (loadOptions.GetState() != null)
                    {
                        notifier = new StateChangeNotifier(4);
                        notifier.Subscribe(loadOptions.GetState());
                    }
                }

                ReportProgress(notifier, PathCommand.Initialization);
                // With no matching reader, decompression is tried: the unpacked data is loaded
                // recursively, and the original container is kept as StreamContainer so Save can
                // write back to the source. If the data cannot be unpacked either, loading fails.
                IShapeReader reader = CodecRegistry3.FindShapeReader(container.Stream, loadOptions, false);
                if (reader == null)
                {
                    Stream unpacked = StreamCompression.DecompressToTempFile(container.Stream);
                    if (unpacked != null)
                    {
                        if (container.Length == 0L)
                        {
                            unpacked.Dispose();
                            throw new ImageLoadException(ResourceStrings2.GetString(-923751056));
                        }

                        StreamContainer unpackedContainer = new StreamContainer(unpacked);
                        try
                        {
                            CadRasterImage2 loaded = LoadCore(unpackedContainer, loadOptions);
                            loaded.StreamContainer = container;
                            return loaded;
                        }
                        catch
                        {
                            // The unpacked container is disposed here, and the outer catch then
                            // releases the original container.
                            unpackedContainer.Dispose();
                            throw;
                        }
                    }

                    throw new ImageLoadException(ResourceStrings2.GetString(-923751113));
                }

                ReportProgress(notifier, PathCommand.Preparation);
                // Created before reading so a reader that implements IDataHolder can use the same
                // strategy that the image takes ownership of afterwards.
                CacheNode strategy = OptionsFactory.CreateOptions(loadOptions);
                IDataHolder holder = reader as IDataHolder;
                if (holder != null)
                {
                    holder.SetData(strategy);
                }

                context.Attributes = null;
                if (loadOptions != null && loadOptions.Attributes != null)
                {
                    context.Attributes = new SearchIndexer();
                    // Each attribute is bound and registered with HandlerRegistry3 through the new
                    // indexer, which the image keeps so disposal can unregister it.
                    loadOptions.Attributes.ForEach(new Action<DelegateInvoker2>(context.RegisterAttribute));
                }

                ReportProgress(notifier, PathCommand.Processing);
                CadRasterImage2 image = reader.ReadShape(container, loadOptions);
                // A reader may give the image its own data container; that one is disposed unless
                // already disposed, so the image always ends up holding the container it was read
                // from.
                if (!ReferenceEquals(image.DataStreamContainer, container))
                {
                    if (image.DataStreamContainer != null && !image.DataStreamContainer.Disposed)
                    {
                        image.DataStreamContainer.Dispose();
                    }

                    image.DataStreamContainer = container;
                }

                image.SetMemoryStrategy(strategy, true);
                image.progressManager = notifier;
                ReportProgress(notifier, PathCommand.Completion);
                if (context.Attributes != null)
                {
                    image.attributeIndexer = context.Attributes;
                }

                // The process-wide loaded handlers are skipped when the load options are selected.
                if (loadOptions == null || !loadOptions.IsSelected())
                {
                    RaiseStreamLoaded(ref image.Maximum, container.Stream);
                }

                image.SetCacheEnabled(false);
                return image;
            }
        }
        catch (Exception ex)
        {
            // Any failure, including those from readers and the recursive load, releases the
            // container through ImageCache and is rethrown as ImageLoadException with the original
            // as inner exception.
            ImageCache.GetInstance().ReleaseContainer(container);
            throw new ImageLoadException(ResourceStrings2.GetString(-923750719), ex);
        }
    }

    /// <summary>
    /// Holds the attribute indexer during a load, so RegisterAttribute can be passed to ForEach as
    /// an Action.
    /// </summary>
    private sealed class ImageLoadContext
    {
        public SearchIndexer Attributes;

        internal void RegisterAttribute(DelegateInvoker2 attribute)
        {
            HandlerRegistry3.GetInstance().Register(Attributes.AddSource(attribute.Bind()));
        }
    }

    /// <summary>
    /// Handlers get the image's counter by reference so they can update it directly.
    /// </summary>
    internal delegate void StreamLoadHandler(ref long counter, Stream stream);

    internal delegate void LengthChangeHandler(ref long counter, long value);
}
