/*
 * Abstract image base that loads pixel images from files, URLs or streams, detects their formats,
 * builds new images from pixel data, and saves them to files or streams. Loading goes through
 * LoadCore, which picks a decoder for the stream and retries on a temporary copy made by cR.d when
 * none matches. Saving goes through SaveToStream, which finds a factory for the options, steps a
 * ProgressLog and counts concurrent saves. Three process-wide handler lists, changed without
 * locks, are called during loading, saving and progress reporting. Each instance owns a buffer
 * pool, a pixel cache and a source stream, which are released on dispose or finalization, and a
 * child image takes its pool, options and tag from its parent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Threading;

[Codec(MarkerKind.Abstract)]
internal abstract partial class RasterImage2 : BitmapProvider, IIntProvider, IProfileSource, IProfileProvider, IFrameSource, INodeAccessor, IImageSource, IRenderSettingsHolder {
    /// <summary>
    /// Outer stream kept when LoadCore decoded a temporary copy; OnDispose and Dispose2 act on it
    /// only when it is set.
    /// </summary>
    [Exposed]
    internal DataSource SourceStream;
    /// <summary>
    /// Created lazily by GetPixelCache under the lock on base.m, and disposed in ClearState.
    /// </summary>
    [Exposed]
    internal PixelCache PixelCache;
    /// <summary>
    /// Options last set by ApplyLoadOptions, LoadCore or a load handler; created empty on demand by
    /// LoadFromName and LoadTypedWithOptions before the handlers run.
    /// </summary>
    [Exposed]
    internal LoadOptions LoadOptions;
    /// <summary>
    /// Created lazily by GetEncodeContext and then reused; Node and the transparency accessors all
    /// go through it.
    /// </summary>
    private EncodeContext encodeContext;
    [Exposed]
    private ColorProfile2 colorProfile;
    [Exposed]
    private object tag;
    [Exposed]
    private bool frozen;
    [Exposed]
    private ImageMetadata metadata;
    /// <summary>
    /// Lazily created by GetBufferPool and replaced only through SetBufferPool, so the old pool is
    /// told about its successor; ClearState takes it out atomically before disposing it.
    /// </summary>
    [Exposed]
    private CachedObject bufferPool;
    [Exposed]
    private ProgressLog progressLog;
    [Exposed]
    private OverlayList overlays;
    [Exposed]
    private bool dirty;
    /// <summary>
    /// Guards ExecuteOperation against re-entry; it is only ever 0 or 1, because the finally block
    /// resets it to 0.
    /// </summary>
    private int operationDepth;
    /// <summary>
    /// The three static handler chains are shared by every instance and are changed only by the
    /// compare-and-swap loops below, so readers see a whole delegate list and never a half-updated
    /// one.
    /// </summary>
    private static StreamProgressHandler streamProgressHandlers;
    private static ProgressHandler progressHandlers;
    private static LoadHandler loadHandlers;
    /// <summary>
    /// Read by HasPendingChanges, which also climbs the owner chain.
    /// </summary>
    private bool locked;

    public abstract int ReadInt();
    public abstract void ResizeTo(int width, int height, RenderOptions options);
    public abstract void ReplaceContent(MaskImage image);
    public abstract void SetColorSpace(ColorProfile2 profile, bool value);

    /// <summary>
    /// Holds every copy made by CloneImage, keyed by the copy itself. MemberwiseClone copies only
    /// this reference, so a clone and its source add to the same dictionary.
    /// </summary>
    private readonly IDictionary<RasterImage2, RasterImage2> clones = ce<RasterImage2, RasterImage2>.d();
    /// <summary>
    /// Replaced as a whole by SetParent rather than changed in place; a fresh holder starts with no
    /// owner.
    /// </summary>
    private ValueHolder<RasterImage2> parentRef = new ValueHolder<RasterImage2>();
    [Exposed]
    private ColorMap2 colorMapValue = ColorMap2.wK();

    [Constructor]
    protected RasterImage2() {
    }
    protected RasterImage2(ColorProfile2 profile) {
        this.colorProfile = profile;
    }
    /// <summary>
    /// Exceptions from ClearState are swallowed because an exception escaping a .NET finalizer ends
    /// the process.
    /// </summary>
    ~RasterImage2() {
        try {
            this.ClearState();
        }
        catch (Exception) {
        }
    }
    /// <summary>
    /// Lock-free add: the current chain is read, combined with the handler and published with
    /// CompareExchange. If another thread changed the field in between, the returned value differs
    /// from the one read and the loop tries again with it, so no concurrent add or remove is lost.
    /// </summary>
    internal static void AddStreamProgressHandler(StreamProgressHandler handler) {
        StreamProgressHandler current = streamProgressHandlers;
        StreamProgressHandler seen;
        do {
            seen = current;
            StreamProgressHandler combined = (StreamProgressHandler)Delegate.Combine(seen, handler);
            current = Interlocked.CompareExchange(ref streamProgressHandlers, combined, seen);
        } while (!ReferenceEquals(current, seen));
    }
    /// <summary>
    /// Same loop as the add, using Delegate.Remove. Removing a handler that is not in the chain
    /// leaves it unchanged, and removing the last one leaves null, which the notify methods treat
    /// as no handlers.
    /// </summary>
    internal static void RemoveStreamProgressHandler(StreamProgressHandler handler) {
        StreamProgressHandler current = streamProgressHandlers;
        StreamProgressHandler seen;
        do {
            seen = current;
            StreamProgressHandler remaining = (StreamProgressHandler)Delegate.Remove(seen, handler);
            current = Interlocked.CompareExchange(ref streamProgressHandlers, remaining, seen);
        } while (!ReferenceEquals(current, seen));
    }
    /// <summary>
    /// Same compare-and-swap pattern for the chain that NotifyLength calls.
    /// </summary>
    internal static void AddProgressHandler(ProgressHandler handler) {
        ProgressHandler current = progressHandlers;
        ProgressHandler seen;
        do {
            seen = current;
            ProgressHandler combined = (ProgressHandler)Delegate.Combine(seen, handler);
            current = Interlocked.CompareExchange(ref progressHandlers, combined, seen);
        } while (!ReferenceEquals(current, seen));
    }
    internal static void RemoveProgressHandler(ProgressHandler handler) {
        ProgressHandler current = progressHandlers;
        ProgressHandler seen;
        do {
            seen = current;
            ProgressHandler remaining = (ProgressHandler)Delegate.Remove(seen, handler);
            current = Interlocked.CompareExchange(ref progressHandlers, remaining, seen);
        } while (!ReferenceEquals(current, seen));
    }
    /// <summary>
    /// Same compare-and-swap pattern for the load handlers that FindLoader, LoadFromName and
    /// LoadTypedWithOptions call.
    /// </summary>
    internal static void AddLoadHandler(LoadHandler handler) {
        LoadHandler current = loadHandlers;
        LoadHandler seen;
        do {
            seen = current;
            LoadHandler combined = (LoadHandler)Delegate.Combine(seen, handler);
            current = Interlocked.CompareExchange(ref loadHandlers, combined, seen);
        } while (!ReferenceEquals(current, seen));
    }
    internal static void RemoveLoadHandler(LoadHandler handler) {
        LoadHandler current = loadHandlers;
        LoadHandler seen;
        do {
            seen = current;
            LoadHandler remaining = (LoadHandler)Delegate.Remove(seen, handler);
            current = Interlocked.CompareExchange(ref loadHandlers, remaining, seen);
        } while (!ReferenceEquals(current, seen));
    }
    /// <summary>
    /// The region starts at ColorBuffer.Empty() and has the image's Size, so it always covers the
    /// whole image.
    /// </summary>
    public BlockRegion Bounds {
        get {
            ((DisposableBase)this).c();
            return new BlockRegion(ColorBuffer.Empty(), Size);
        }
    }
    public RasterImage2 GetOwner() {
        return parentRef.d();
    }
    public ColorProfile2 GetColorProfile() {
        return this.colorProfile;
    }
    /// <summary>
    /// Nothing happens when the same profile instance is passed again. OnColorProfileSet runs while
    /// the field still holds the old profile, and OnColorProfileChanged runs after the new one is
    /// stored; both are given the old and the new profile.
    /// </summary>
    public void SetColorProfile(ColorProfile2 profile) {
        if (!ReferenceEquals(this.colorProfile, profile)) {
            ColorProfile2 oldProfile = this.colorProfile;
            this.OnColorProfileSet(oldProfile, profile);
            this.colorProfile = profile;
            this.OnColorProfileChanged(oldProfile, profile);
        }
    }
    public virtual bool HasTransparency() {
        return false;
    }
    /// <summary>
    /// ReadInt() fills the height slot here and in every other place where the code pairs it with
    /// GetWidth().
    /// </summary>
    public Bitmap3 Size {
        get {
            ((DisposableBase)this).c();
            return new Bitmap3(GetWidth(), ReadInt());
        }
    }
    public ImageMetadata GetMetadata() {
        return this.metadata;
    }
    public void SetMetadata(ImageMetadata value) {
        this.metadata = value;
    }
    /// <summary>
    /// Quality is kept by the buffer pool, so reading or writing it creates the pool if it does not
    /// exist yet.
    /// </summary>
    public int GetQuality() {
        return GetBufferPool().jlp();
    }
    public void SetQuality(int value) {
        GetBufferPool().jlz(value);
    }
    public bool IsLocked2() {
        return this.locked;
    }
    public void SetLocked(bool value) {
        this.locked = value;
    }
    public virtual bool IsDeferred() {
        return false;
    }
    public virtual void MarkDirty(bool value) {
        this.dirty = value;
    }
    public virtual ImageFormat2 GetImageFormat() {
        return ImageFormat2.Unknown;
    }
    public virtual ColorMap2 GetColorMapValue() {
        return this.colorMapValue;
    }
    public virtual void SetColorMapValue(ColorMap2 value) {
        this.colorMapValue = value;
    }
    /// <summary>
    /// Runs the load handlers through HasNameMatch on every call, and creates the context only on
    /// the first call. When GetImageSource returns this image, null is passed as the source, so a
    /// context refers to another object only when a subclass supplies one. A null source throws
    /// InvalidOperationException and caches nothing.
    /// </summary>
    public virtual EncodeContext GetEncodeContext() {
        HasNameMatch(NameHelper.Passthrough(null));
        EncodeContext context = encodeContext;
        if (context == null) {
            IImageSource source = GetImageSource();
            if (source == null) {
                throw new InvalidOperationException(StringTable.d(2013414662));
            }
            if (ReferenceEquals(source, this)) {
                source = null;
            }
            context = new EncodeContext(new ImageFormat2?(GetImageFormat()), source);
            encodeContext = context;
        }
        return context;
    }
    public ClipRegion Node {
        get {
            return GetEncodeContext().Node;
        }
        set {
            GetEncodeContext().Node = value;
        }
    }
    public MarkupDocument GetTransparency() {
        return GetEncodeContext().GetTransparency();
    }
    public void SetTransparency(MarkupDocument document) {
        GetEncodeContext().SetTransparency(document);
    }
    /// <summary>
    /// Returns null while no ProgressLog exists, meaning no save or load has set one up yet.
    /// </summary>
    ExecutionOptions IProfileProvider.GetExecutionOptions() {
        if (this.progressLog == null) {
            return null;
        }
        return this.progressLog.nbo();
    }
    ProgressLog IProfileSource.GetProgressLog() {
        return this.progressLog;
    }
    internal virtual IImageSource GetImageSource() {
        return this;
    }
    internal virtual bool GetFrozen() {
        return this.frozen;
    }
    internal virtual void SetFrozen(bool value) {
        this.frozen = value;
    }
    /// <summary>
    /// Double-checked creation under the lock on base.m: the outer test avoids locking once the
    /// pool exists, and the inner test stops two racing threads from creating two pools. Creation
    /// goes through SetBufferPool, so the new pool is registered with this image.
    /// </summary>
    internal CachedObject GetBufferPool() {
        if (this.bufferPool == null) {
            lock (base.m) {
                if (this.bufferPool == null) {
                    this.SetBufferPool(CachedObject.jma(0));
                }
            }
        }
        return this.bufferPool;
    }
    internal sealed override bool IsReadOnlyState() {
        return GetBufferPool().jlq();
    }
    internal virtual oN GetKind() {
        return default(oN);
    }
    internal bool HasOverlays() {
        return this.overlays != null;
    }
    [Exposed]
    private RasterImage2 ParentImage {
        get {
            return this.GetOwner();
        }
        set {
            this.SetParent(value);
        }
    }
    /// <summary>
    /// Delegates to OpenFileWithFilter with no config, so the check opens the file under the same
    /// global lock.
    /// </summary>
    public static bool CanLoadName(string path) {
        return OpenFileWithFilter(path, null);
    }
    /// <summary>
    /// The file is shared for ReadWrite, so an existing writer does not block the check. Disposal
    /// of the stream by the using block ends any hold this check has on the file.
    /// </summary>
    public static bool OpenFileWithFilter(string path, ConfigBase config) {
        lock (BitmapProvider.gzt) {
            // The file is opened for reading under a global lock.
            using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) {
                return CanLoadStreamWithFilter(stream, config);
            }
        }
    }
    public static bool CanLoadStream(Stream stream) {
        return CanLoadStreamWithFilter(stream, null);
    }
    /// <summary>
    /// Only tests whether xG.d yields a result for the stream; it builds no image. The stream
    /// itself is locked so concurrent callers on the same stream do not interleave, and the slot is
    /// handed back in finally even when the test throws.
    /// </summary>
    public static bool CanLoadStreamWithFilter(Stream stream, ConfigBase config) {
        StreamSlot slot = null;
        try {
            slot = StreamCache.GetInstance().Open(stream);
            lock (stream) {
                return xG.d(slot, config) != null;
            }
        } finally {
            StreamCache.GetInstance().Release(slot);
        }
    }
    /// <summary>
    /// Validation runs in order: a null source first, then a width of zero or less, then a height
    /// of zero or less. A source with no backing object is given an empty PixelBuffer before
    /// creation. The loader options and the handled flag come from the load handlers, if any are
    /// registered.
    /// </summary>
    public static RasterImage2 CreateFromSource(ImageBase source, int width, int height) {
        if (source == null) {
            throw new ArgumentNullException(StringTable.d(2013414883));
        }
        if (width <= 0) {
            throw new ArgumentOutOfRangeException(StringTable.d(2013414870), StringTable.d(2013414877));
        }
        if (height <= 0) {
            throw new ArgumentOutOfRangeException(StringTable.d(2013414822), StringTable.d(2013414829));
        }
        if (source.GetSource() == null) {
            source.SetSource(new PixelBuffer());
        }
        bool handled;
        return sF.d(CreateFromSourceCore(source, width, height, FindLoader(NameHelper.JoinNames(typeof(RasterImage2).Name, null), null, out handled)), handled);
    }
    /// <summary>
    /// EnsureSupported throws before any image is created when PN.d() reports 0.
    /// </summary>
    public static RasterImage2 CreateFromPixels(ImageBase source, int width, int height, int[] pixels) {
        EnsureSupported(StringTable.d(2013414519));
        return CreateFromPixelsCore(source, width, height, pixels);
    }
    /// <summary>
    /// The images and the optional loader options go into a yd, with the handled flag from the load
    /// handlers; CreateFromImagesOrdered does the same but passes the ordered flag through.
    /// </summary>
    public static RasterImage2 CreateFromImages(RasterImage2[] images) {
        bool handled;
        return sF.d(new yd(images, false, FindLoader(NameHelper.JoinNames(typeof(yd).Name, null), null, out handled)), handled);
    }
    public static RasterImage2 CreateFromList(GG list) {
        return new yd(list);
    }
    public static RasterImage2 CreateFromNames(string[] names, bool ordered) {
        return new yd(names, ordered);
    }
    public static RasterImage2 CreateFromNamesDefault(string[] names) {
        return new yd(names, false);
    }
    public static RasterImage2 CreateFromImagesOrdered(RasterImage2[] images, bool ordered) {
        bool handled;
        return sF.d(new yd(images, ordered, FindLoader(NameHelper.JoinNames(typeof(RasterImage2).Name, null), null, out handled)), handled);
    }
    /// <summary>
    /// Opens the file read-only and leaves all detection to DetectFormatFromStream.
    /// </summary>
    public static ImageFormat2 DetectFormatFromFile(string path) {
        using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read)) {
            return DetectFormatFromStream(stream);
        }
    }
    /// <summary>
    /// The slot is locked for the whole detection, and its cleanup call in finally runs whether
    /// DetectFormat returns or throws.
    /// </summary>
    public static ImageFormat2 DetectFormatFromStream(Stream stream) {
        StreamSlot slot = StreamCache.GetInstance().Open(stream);
        lock (slot.qziFOpA56jOExLI92y0cACAWmu0T5M4()) {
            try {
                return DetectFormat(slot, false);
            } finally {
                slot.JTiFrYKxLZx9jVCpQSII5rPlvVm0();
            }
        }
    }
    /// <summary>
    /// Clips rect to a box of size |width| by |height| placed at default(ColorBuffer), so negative
    /// sizes count as positive. For example rect (10,10,100,100) with width -50 and height 40 is
    /// clipped against a 50 by 40 box. A result with region.c() or region.t() of zero or less
    /// throws ArgumentException.
    /// </summary>
    public static BlockRegion ComputeRect(BlockRegion rect, int width, int height) {
        BlockRegion region = BlockRegion.Intersect(rect, new BlockRegion(default(ColorBuffer), new Bitmap3(Math.Abs(width), Math.Abs(height))));
        if (region.c() <= 0 || region.t() <= 0) {
            throw new ArgumentException(StringTable.d(2013414442));
        }
        return region;
    }
    /// <summary>
    /// After clipping, pixels must hold at least region.c() times region.t() values. A clipped
    /// product of 40 by 30 needs 1200 entries, and 1199 throws InvalidGridException with both
    /// counts in its message.
    /// </summary>
    public static BlockRegion ComputeRectFromPixels(BlockRegion rect, int[] pixels, int width, int height) {
        if (pixels == null) {
            throw new ArgumentNullException(StringTable.d(2013414633));
        }
        BlockRegion region = ComputeRect(rect, width, height);
        if (pixels.Length < region.c() * region.t()) {
            throw new InvalidGridException(string.Format(StringTable.d(2013444122), region.c() * region.t(), pixels.Length));
        }
        return region;
    }
    /// <summary>
    /// OpenSource may have made a local file or a temporary copy, so on any failure the DataSource
    /// is disposed before the exception is rethrown.
    /// </summary>
    public static RasterImage2 OpenWithFilter(string path, ConfigBase config) {
        DataSource source = OpenSource(path);
        try {
            bool handled;
            return sF.d(LoadCore(source, config, FindLoader(NameHelper.JoinNames(typeof(RasterImage2).Name, null), config, out handled)), handled);
        } catch {
            source.Dispose();
            throw;
        }
    }
    public static RasterImage2 OpenFile(string path) {
        DataSource source = OpenSource(path);
        try {
            bool handled;
            return sF.d(LoadCore(source, null, FindLoader(NameHelper.JoinNames(typeof(RasterImage2).Name, null), null, out handled)), handled);
        } catch {
            source.Dispose();
            throw;
        }
    }
    /// <summary>
    /// When config.ad_ is set, the DataSource is created with keepOpen true. OpenStream always
    /// passes false through LoadFromStreamWithOptions.
    /// </summary>
    public static RasterImage2 OpenStreamWithFilter(Stream stream, ConfigBase config) {
        bool keepOpen = config != null && config.ad_;
        bool handled;
        return sF.d(LoadCore(new DataSource(stream, 0L, keepOpen), config, FindLoader(NameHelper.JoinNames(typeof(RasterImage2).Name, null), config, out handled)), handled);
    }
    public static RasterImage2 OpenStream(Stream stream) {
        bool handled;
        return sF.d(LoadFromStreamWithOptions(stream, null, FindLoader(NameHelper.JoinNames(typeof(RasterImage2).Name, null), null, out handled)), handled);
    }
    /// <summary>
    /// Rounds half up to the width that keeps the aspect ratio at the new height. Width 400, height
    /// 300 and newHeight 150 give 150/300*400+0.5 = 200.5, truncated to 200. A height of 0 divides
    /// by zero in double arithmetic, and the cast of that result is unspecified.
    /// </summary>
    public static int ScaleValue(int width, int height, int newHeight) {
        return (int)((double)newHeight / height * width + 0.5);
    }
    /// <summary>
    /// Mirror of ScaleValue, giving the height for a new width. Width 400, height 300 and newWidth
    /// 200 give 200/400*300+0.5 = 150.5, truncated to 150.
    /// </summary>
    public static int UnscaleValue(int width, int height, int newWidth) {
        return (int)((double)newWidth / width * height + 0.5);
    }
    /// <summary>
    /// Both setters go through GetEncodeContext, so clearing creates the context if it does not
    /// exist yet.
    /// </summary>
    public virtual void ClearAttachments() {
        SetTransparency(null);
        Node = null;
    }
    public virtual bool MatchesFilter(IPackage package) {
        return ObjectHelper.TryAttachValue(this, package, GetImageFormat());
    }
    /// <summary>
    /// The null check comes before the ((DisposableBase)this).c() call, so a null argument always
    /// reports ArgumentNullException first.
    /// </summary>
    public bool TryAssignSource(ImageBase options) {
        if (options == null) {
            throw new ArgumentNullException(StringTable.d(2013414620));
        }
        ((DisposableBase)this).c();
        return CodecRegistry.FindProvider(this, options) != null;
    }
    /// <summary>
    /// Always passes true to base.v and base.c around the resample, and the finally block makes the
    /// base.c call run even when ResampleRect throws. The load handlers run after that pairing but
    /// still inside the lock on base.m.
    /// </summary>
    public void ResampleInPlace(int width, int height) {
        lock (base.m) {
            try {
                base.v(true);
                ResampleRect(width, height, InterpolationMode2.NearestNeighbourResample);
            } finally {
                base.c(true);
            }
            HasNameMatch(NameHelper.Passthrough(null));
        }
    }
    public virtual ImageBase GetSourceFrame(object[] args) {
        return null;
    }
    public virtual ImageBase GetDefaultSaveOptions() {
        return null;
    }
    /// <summary>
    /// The flag passed to base.v and base.c comes from CheckLock, which returns false unless a
    /// subclass overrides it. The new height is derived inside ResampleWidth.
    /// </summary>
    public void ResampleUp(int newWidth) {
        lock (base.m) {
            bool lockTaken = CheckLock(LockKind.Width);
            try {
                base.v(lockTaken);
                ResampleWidth(newWidth, InterpolationMode2.NearestNeighbourResample);
            } finally {
                base.c(lockTaken);
            }
        }
    }
    public void ResampleDown(int newHeight) {
        lock (base.m) {
            bool lockTaken = CheckLock(LockKind.Height);
            try {
                base.v(lockTaken);
                ResampleHeight(newHeight, InterpolationMode2.NearestNeighbourResample);
            } finally {
                base.c(lockTaken);
            }
        }
    }
    /// <summary>
    /// Keeps the aspect ratio by working out the height with UnscaleValue, then resamples both
    /// sides with ResampleRect.
    /// </summary>
    public virtual void ResampleWidth(int newWidth, InterpolationMode2 mode) {
        int height = UnscaleValue(GetWidth(), ReadInt(), newWidth);
        ResampleRect(newWidth, height, mode);
    }
    public virtual void ResampleHeight(int newHeight, InterpolationMode2 mode) {
        int width = ScaleValue(GetWidth(), ReadInt(), newHeight);
        ResampleRect(width, newHeight, mode);
    }
    /// <summary>
    /// Same aspect calculation as ResampleWidth, but resizes through the abstract ResizeTo with
    /// render options, inside the base.v and base.c pairing under the lock on base.m.
    /// </summary>
    public virtual void ResampleWidthFilter(int newWidth, RenderOptions options) {
        lock (base.m) {
            try {
                base.v(true);
                int height = UnscaleValue(GetWidth(), ReadInt(), newWidth);
                ResizeTo(newWidth, height, options);
            } finally {
                base.c(true);
            }
        }
    }
    public virtual void ResampleHeightFilter(int newHeight, RenderOptions options) {
        lock (base.m) {
            try {
                base.v(true);
                int width = ScaleValue(GetWidth(), ReadInt(), newHeight);
                ResizeTo(width, newHeight, options);
            } finally {
                base.c(true);
            }
        }
    }
    /// <summary>
    /// Each argument is a margin removed from its edge. A 100 by 80 image with left 10, right 20,
    /// top 5 and bottom 5 becomes a 70 by 70 region at (10,5).
    /// </summary>
    public virtual void CropBounds(int left, int right, int top, int bottom) {
        lock (base.m) {
            CropTo(new BlockRegion(left, top, GetWidth() - left - right, ReadInt() - top - bottom));
        }
    }
    /// <summary>
    /// Throws while a live holder still points to a parent, so only an image with no owner gets
    /// past this check. After the base disposal, a set SourceStream is given oziFd(0),
    /// base.d().oziFd() is rewound to 0, and both streams are passed to cR.d.
    /// </summary>
    public sealed override void Dispose2() {
        if (parentRef.IsAlive && parentRef.d() != null) {
            throw new CodecException2(StringTable.d(2013414595));
        }
        this.LoadTyped<RasterImage2>(NameHelper.Passthrough(null));
        base.Dispose2();
        if (SourceStream != null) {
            SourceStream.oziFd(0L);
            base.d().oziFd().Position = 0L;
            cR.d(base.d().oziFd(), SourceStream.oziFd());
        }
    }
    /// <summary>
    /// When base.d(path) is false and KeyFactory.d returns options for the path, the image is
    /// written to path with those options and the base LoadFromFile is skipped. In every other case
    /// the base implementation runs.
    /// </summary>
    public override void LoadFromFile(string path) {
        if (path == null) {
            throw new ArgumentNullException(StringTable.d(2013414193));
        }
        this.LoadTyped<RasterImage2>(NameHelper.Passthrough(null));
        if (!base.d(path)) {
            ImageBase options = KeyFactory.d(path, this);
            if (options != null) {
                SaveToFile(path, options);
                return;
            }
        }
        base.LoadFromFile(path);
    }
    public virtual void SaveToFile(string path, ImageBase options) {
        SaveToFileWithOptions(path, options, BlockRegion.Empty());
    }
    /// <summary>
    /// File.Create truncates an existing file. An La from any step is wrapped in a new La, and
    /// every other exception, including the ArgumentNullException raised inside the try, is wrapped
    /// in pa. A null options argument throws before the file is touched.
    /// </summary>
    public virtual void SaveToFileWithOptions(string path, ImageBase options, BlockRegion region) {
        ((DisposableBase)this).c();
        if (options == null) {
            throw new ArgumentNullException(StringTable.d(2013414180));
        }
        KeyFactory.d(path, options);
        try {
            using (FileStream stream = File.Create(path)) {
                SaveToStream(stream, options, region);
                stream.Flush();
            }
        } catch (Exception ex) {
            if (ex is La) {
                throw new La(StringTable.d(2013449164), ex);
            }
            throw new pa(StringTable.d(2013414187), ex);
        }
    }
    public void SaveToStreamSimple(Stream stream, ImageBase options) {
        SaveToStream(stream, options, BlockRegion.Empty());
    }
    /// <summary>
    /// Under the lock on base.m this call sets base.O from nkc, waits on gzu, and prepares
    /// progress. Options with a Region get a fresh ProgressLog(4); otherwise an existing log is
    /// widened by 4 steps, and its nbo() value is handed back through options.Region. The increment
    /// of B pairs with the decrement in the outer finally, so gzv stays reset while any save is
    /// running and is set again when the count falls to zero.
    /// </summary>
    public virtual void SaveToStream(Stream stream, ImageBase options, BlockRegion region) {
        ((DisposableBase)this).c();
        if (options == null) {
            throw new ArgumentNullException(StringTable.d(2013414158));
        }
        // A region flagged IsEmpty is treated as the whole image. Any other region must have a
        // positive width and height.
        if (!region.IsEmpty) {
            if (region.c() <= 0 || region.t() <= 0) {
                throw new ArgumentOutOfRangeException(StringTable.d(2013414389), StringTable.d(2013414392));
            }
        }
        // Records whether this call won nkc, so that the finally block clears base.O only when
        // this save set it.
        bool claimed = false;
        try {
            lock (base.m) {
                claimed = nkc(stream);
                base.O = claimed;
                gzu.WaitOne();
                if (options != null && options.Region != null) {
                    this.progressLog = new ProgressLog(4);
                    this.progressLog.t(options.Region);
                } else if (this.progressLog != null) {
                    ProgressLog log = this.progressLog;
                    log.d(log.nbn() + 4);
                    if (options != null) {
                        options.Region = this.progressLog.nbo();
                    }
                }
                lock (base.b) {
                    if (Interlocked.Increment(ref B) > 0) {
                        gzv.Reset();
                    }
                }
            }
            // Load handlers run outside the lock on base.m, so a handler that saves again does not
            // hold that lock while running.
            this.LoadTypedWithOptions<RasterImage2>(NameHelper.Passthrough(null), new CN(options));
            LogProgress(this.progressLog, PolicyKind.Started);
            Factory3 factory = CodecRegistry.FindProfileData(this, options);
            // A missing factory throws ArgumentException, which the outer catch wraps in pa like
            // any other failure.
            if (factory == null) {
                throw new ArgumentException(GetUnsupportedMessage(options), StringTable.d(2013414322));
            }
            // The target may be this image or another one from ApplyOperation. The result is
            // disposed in the inner finally, and the stream slot is handed back there, whether
            // encoding succeeds or throws.
            ZM result = CreateOperationResult(options, region, factory);
            RasterImage2 target = result.kuv();
            StreamSlot slot = null;
            try {
                LogProgress(this.progressLog, PolicyKind.Resolved);
                target.ApplyLoadOptions(target.LoadOptions);
                slot = StreamCache.GetInstance().Open(stream);
                // The slot is rewound to 0 before encoding, so bytes are written from the start of
                // the stream wrapper whatever its previous position. The four LogProgress calls in
                // this method advance the log in the fixed order Started, Resolved, Processing,
                // Finished.
                lock (slot.qziFOpA56jOExLI92y0cACAWmu0T5M4()) {
                    slot.Position = 0L;
                    target.v(slot);
                    LogProgress(this.progressLog, PolicyKind.Processing);
                    factory.oSiFd(target, slot, options, region);
                    LogProgress(this.progressLog, PolicyKind.Finished);
                    t8iFt(slot);
                }
            } finally {
                result.Dispose();
                StreamCache.GetInstance().Release(slot);
            }
        } catch (Exception ex) {
            if (ex is La) {
                throw new La(StringTable.d(2013449164), ex);
            }
            throw new pa(StringTable.d(2013414329), ex);
        } finally {
            lock (base.b) {
                if (claimed) {
                    base.O = false;
                }
                if (Interlocked.Decrement(ref B) <= 0) {
                    gzv.Set();
                }
            }
        }
    }
    /// <summary>
    /// Encodes into a ChunkedStream, which is disposed if encoding throws and otherwise passes to
    /// the caller. The index is always 0, so ExecuteOperation picks the first entry when the
    /// decoded result is a collection.
    /// </summary>
    public virtual Stream OpenEncodedStream(ImageBase options, BlockRegion region, out int index) {
        DUb writer = new DUb();
        ChunkedStream buffer = new ChunkedStream();
        try {
            writer.d(buffer, ExecuteOperation(options, TileOptions.Encode, region));
        } catch {
            buffer.Dispose();
            throw;
        }
        index = 0;
        return buffer;
    }
    /// <summary>
    /// The DataSource begins at offset and is disposed when LoadCore throws. When config.ad_ is
    /// set, it is created with keepOpen true.
    /// </summary>
    internal static RasterImage2 LoadFromStreamOffset(Stream stream, long offset, ConfigBase config, LoadOptions options) {
        bool keepOpen = config != null && config.ad_;
        DataSource source = new DataSource(stream, offset, keepOpen);
        try {
            return LoadCore(source, config, options);
        } catch {
            source.Dispose();
            throw;
        }
    }
    /// <summary>
    /// With no handlers it returns null and handled stays false. With handlers, new options are
    /// created unless config.n() is true, in which case the handlers get null. handled carries the
    /// handlers' return value, and the caller passes it to sF.d with the image.
    /// </summary>
    internal static LoadOptions FindLoader(string name, ConfigBase config, out bool handled) {
        handled = false;
        if (JN.d()) {
            JN.d(new Action<WN>(NameHelper.ProcessNode), new Action<bool>(NameHelper.ProcessFlag));
        }
        if (loadHandlers != null) {
            LoadOptions options = null;
            if (config == null || !config.n()) {
                options = new LoadOptions();
            }
            handled = loadHandlers(name, options, null);
            return options;
        }
        return null;
    }
    internal static RasterImage2 LoadFromStreamWithOptions(Stream stream, ConfigBase config, LoadOptions options) {
        return LoadCore(new DataSource(stream, 0L, false), config, options);
    }
    internal static RasterImage2 LoadFromStreamAt(Stream stream, long offset, LoadOptions options) {
        return LoadFromStreamOffset(stream, offset, null, options);
    }
    internal PixelCache GetPixelCache() {
        if (PixelCache == null) {
            lock (base.m) {
                if (PixelCache == null) {
                    PixelCache = new PixelCache();
                }
            }
        }
        return PixelCache;
    }
    /// <summary>
    /// Any exception from the handlers is wrapped in CodecException2, so callers such as
    /// GetEncodeContext see a single exception type.
    /// </summary>
    internal bool HasNameMatch(string name) {
        try {
            return this.LoadFromName(name, null);
        } catch (Exception ex) {
            throw new CodecException2(StringTable.d(2013414300), ex);
        }
    }
    /// <summary>
    /// Returns true whenever handlers exist, even if they decline. The options are applied only
    /// when the handlers return true, and they are created on demand so the handlers always receive
    /// an object.
    /// </summary>
    internal bool LoadFromName(string name, DefaultOptions4 defaults) {
        if (JN.d()) {
            JN.d(new Action<WN>(NameHelper.ProcessNode), new Action<bool>(NameHelper.ProcessFlag));
        }
        if (loadHandlers == null) {
            return false;
        }
        if (LoadOptions == null) {
            LoadOptions = new LoadOptions();
        }
        if (loadHandlers(name, LoadOptions, defaults)) {
            ApplyLoadOptions(LoadOptions);
        }
        return true;
    }
    internal bool LoadTyped<T>(string name) {
        try {
            return this.LoadTypedWithOptions<T>(name, null);
        } catch (Exception ex) {
            throw new CodecException2(StringTable.d(2013414280), ex);
        }
    }
    /// <summary>
    /// Same as LoadFromName, except that the handlers see typeof(T).Name joined with name, so the
    /// same name reaches different handlers depending on the type argument.
    /// </summary>
    internal bool LoadTypedWithOptions<T>(string name, DefaultOptions4 defaults) {
        if (JN.d()) {
            JN.d(new Action<WN>(NameHelper.ProcessNode), new Action<bool>(NameHelper.ProcessFlag));
        }
        if (loadHandlers == null) {
            return false;
        }
        if (LoadOptions == null) {
            LoadOptions = new LoadOptions();
        }
        if (loadHandlers(NameHelper.JoinNames(typeof(T).Name, name), LoadOptions, defaults)) {
            ApplyLoadOptions(LoadOptions);
        }
        return true;
    }
    /// <summary>
    /// Wraps this image in a SourceBuffer carrying the header and runs the shared ExecuteOperation
    /// path.
    /// </summary>
    internal ImageResult RunOperation(ImageHeader header, TileOptions options, BlockRegion region) {
        SourceBuffer source = new SourceBuffer(this) { c = header };
        return ExecuteOperation(source, options, region);
    }
    /// <summary>
    /// Not reentrant: a nested call throws. The depth is reset when the call ends, whether it
    /// succeeds or throws.
    /// </summary>
    internal virtual ImageResult ExecuteOperation(ImageBase options, TileOptions tileOptions, BlockRegion region) {
        // The guard also covers re-entry through OpenEncodedStream, which itself calls
        // ExecuteOperation.
        if (this.operationDepth > 0) {
            throw new InvalidOperationException();
        }
        this.operationDepth++;
        try {
            int index;
            // The decoded value is either one ImageResult or a collection indexed by the index
            // from OpenEncodedStream. The stream is disposed before the result is returned.
            using (Stream stream = OpenEncodedStream(options, region, out index)) {
                DUb reader = new DUb();
                zUb result = (zUb)reader.d(stream);
                if (result is ImageResult) {
                    return (ImageResult)result;
                }
                return (ImageResult)result[index];
            }
        } finally {
            this.operationDepth = 0;
        }
    }
    internal virtual void SetRawTag(object value) {
        this.tag = value;
    }
    /// <summary>
    /// A null argument returns false and changes nothing; ApplyParent relies on this when there is
    /// no owner. When JN.d() is true, the call throws before assigning. Otherwise the field ends up
    /// referring to options.
    /// </summary>
    internal virtual bool ApplyLoadOptions(LoadOptions options) {
        if (options == null) {
            return false;
        }
        if (JN.d()) {
            throw new CodecException2(StringTable.d(2013413987));
        }
        if (LoadOptions == null || !ReferenceEquals(LoadOptions, options)) {
            LoadOptions = options;
        }
        return true;
    }
    /// <summary>
    /// Only an owner that is an hx is asked for its tag, and only when this image has none. The
    /// lookup recurses up the chain of such owners.
    /// </summary>
    internal object GetTag() {
        if (this.tag == null && this.GetOwner() is hx) {
            return this.GetOwner()?.GetTag();
        }
        return this.tag;
    }
    /// <summary>
    /// Replaces the holder and then re-derives the pool, options and tag from the new parent
    /// through ApplyParent. Passing null clears the derived load options.
    /// </summary>
    internal void SetParent(RasterImage2 parent) {
        parentRef = new ValueHolder<RasterImage2>(parent);
        ApplyParent();
    }
    /// <summary>
    /// Advances the step counter by one and records kind with the new counter value. With no log
    /// the call does nothing.
    /// </summary>
    internal void LogStep(PolicyKind kind) {
        if (this.progressLog != null) {
            ProgressLog log = this.progressLog;
            int step = log.v();
            log.v(step + 1);
            this.progressLog.d(kind, this.progressLog.v());
        }
    }
    internal void AddProgress(int amount) {
        if (this.progressLog != null) {
            ProgressLog log = this.progressLog;
            log.d(log.nbn() + amount);
        }
    }
    /// <summary>
    /// The child takes a pool from the parent's pool by jmc(0) rather than sharing the same
    /// instance, so each image disposes its own pool in ClearState. The tag is copied only when the
    /// child has none of its own.
    /// </summary>
    internal virtual void ApplyParent() {
        RasterImage2 parent = this.GetOwner();
        if (parent == null) {
            ApplyLoadOptions(null);
            return;
        }
        CachedObject pool = this.GetOwner().GetBufferPool().jmc(0);
        this.SetBufferPool(pool);
        ApplyLoadOptions(parent.LoadOptions);
        if (this.tag == null) {
            SetRawTag(parent.GetTag());
        }
    }
    /// <summary>
    /// Order matters: the new pool is given this image first, then the previous pool is told its
    /// successor, and only then is the field switched. Passing the current pool again does nothing,
    /// and null throws.
    /// </summary>
    internal void SetBufferPool(CachedObject pool) {
        if (pool == null) {
            throw new ArgumentNullException(StringTable.d(2013413953));
        }
        if (ReferenceEquals(this.bufferPool, pool)) {
            return;
        }
        pool.d(this);
        this.bufferPool?.v(pool);
        this.bufferPool = pool;
    }
    internal virtual RasterImage2 GetCompatibleImage(ImageBase options) {
        return this;
    }
    /// <summary>
    /// True when this image or any ancestor reached through GetOwner is locked. Climbing stops at
    /// the first image without an owner.
    /// </summary>
    internal bool HasPendingChanges() {
        RasterImage2 parent = this.GetOwner();
        if (IsLocked2() || parent != null && parent.HasPendingChanges()) {
            return true;
        }
        return false;
    }
    internal virtual ZM CreateOperationResult(ImageBase options, BlockRegion region, Factory3 factory) {
        return ZM.d(ApplyOperation(options, region, factory));
    }
    /// <summary>
    /// MemberwiseClone makes a shallow copy, so the clone shares the pool, caches, source stream
    /// and clones dictionary with this image until those fields are reassigned.
    /// </summary>
    internal RasterImage2 CloneImage() {
        RasterImage2 clone = (RasterImage2)MemberwiseClone();
        clones.Add(clone, clone);
        return clone;
    }
    protected void AssignParent(RasterImage2 parent) {
        this.SetParent(parent);
    }
    protected virtual string GetUnsupportedMessage(ImageBase options) {
        return StringTable.d(2013413940);
    }
    /// <summary>
    /// Clips rect to this image's current size through ComputeRect, so an empty overlap throws.
    /// </summary>
    protected BlockRegion CreatePixelBuffer(BlockRegion rect) {
        return ComputeRect(rect, GetWidth(), ReadInt());
    }
    protected virtual RasterImage2 ApplyOperation(ImageBase options, BlockRegion region, Factory3 factory) {
        return this;
    }
    protected BlockRegion WriteInts(BlockRegion rect, int[] pixels) {
        return ComputeRectFromPixels(rect, pixels, GetWidth(), ReadInt());
    }
    protected virtual void OnColorProfileChanged(ColorProfile2 oldProfile, ColorProfile2 newProfile) {
    }
    protected virtual void OnColorProfileSet(ColorProfile2 oldProfile, ColorProfile2 newProfile) {
        HasNameMatch(NameHelper.Passthrough(null));
    }
    /// <summary>
    /// Releases the source first. When it wraps a StreamSlot, the slot's cleanup call runs, and
    /// slot and source are disposed only when the slot's count has dropped to 0 or below; any other
    /// stream is disposed at once. A StreamSlot behind base.d() is disposed and its backing file
    /// deleted by name. Exceptions here are swallowed, so ClearState and base.OnDispose still run.
    /// </summary>
    protected override void OnDispose() {
        if (SourceStream != null) {
            try {
                DataSource source = SourceStream;
                StreamSlot slot = source.oziFd() as StreamSlot;
                if (slot != null) {
                    slot.JTiFrYKxLZx9jVCpQSII5rPlvVm0();
                    if (slot.d45y2kbbwxGbPtANK5lDZixc8fs() <= 0) {
                        slot.Dispose();
                        source.Dispose();
                    }
                } else {
                    source.oziFd().Dispose();
                    source.Dispose();
                }
                StreamSlot tempSlot = base.d().oziFd() as StreamSlot;
                if (tempSlot != null) {
                    string tempPath = (tempSlot.JTiFVe9lMgvnNNhblzGNL2() as FileStream)?.Name;
                    base.d().oziFd().Dispose();
                    base.d().Dispose();
                    if (tempPath != null) {
                        File.Delete(tempPath);
                    }
                }
            } catch {
            }
        }
        ClearState();
        base.OnDispose();
    }
    /// <summary>
    /// The chain is copied to a local first, so a concurrent removal that sets the field to null
    /// between the test and the call cannot cause a null reference.
    /// </summary>
    protected static void NotifyStream(ref long position, Stream stream) {
        StreamProgressHandler streamHandlers = streamProgressHandlers;
        if (streamHandlers != null) {
            streamHandlers(ref position, stream);
        }
    }
    protected static void NotifyLength(ref long position, long length) {
        ProgressHandler handlers = progressHandlers;
        if (handlers != null) {
            handlers(ref position, length);
        }
    }
    /// <summary>
    /// Interlocked.Exchange lets only one caller receive the pool, so a finalizer and an explicit
    /// dispose running together dispose it only once.
    /// </summary>
    protected virtual void ClearState() {
        this.colorProfile = null;
        Interlocked.Exchange(ref this.bufferPool, null)?.Dispose();
        PixelCache?.Dispose();
        if (this.overlays != null) {
            ZUb.d().v(this.overlays);
        }
    }
    protected virtual bool CheckLock(LockKind kind) {
        return false;
    }
    private static void LogProgress(ProgressLog log, PolicyKind kind) {
        if (log != null) {
            log.d(kind);
        }
    }
    /// <summary>
    /// An existing path is opened directly. Otherwise the path is read as a URI: a file URI opens
    /// its local path, an empty scheme throws IOException, and any other scheme is downloaded with
    /// WebRequest into a temporary file, which is then opened by name. A relative path that does
    /// not exist, such as "a.png", makes Uri.IsFile throw InvalidOperationException, which becomes
    /// FileNotFoundException. Security and not-supported errors fall through to the final
    /// IOException.
    /// </summary>
    private static DataSource OpenSource(string path) {
        if (File.Exists(path)) {
            return Vv.v(path, true);
        }
        string reason;
        string message = string.Concat(StringTable.d(2013414119), path);
        reason = string.Empty;
        try {
            Uri uri = new Uri(path, UriKind.RelativeOrAbsolute);
            if (uri.IsFile) {
                if (File.Exists(uri.LocalPath)) {
                    return Vv.v(uri.LocalPath, true);
                }
                throw new IOException(message);
            }
            if (uri.Scheme.Length == 0) {
                throw new IOException(message);
            }
            WebRequest request = WebRequest.Create(uri);
            using (WebResponse response = request.GetResponse()) {
                using (Stream responseStream = response.GetResponseStream()) {
                    // Checked after the response arrives and before anything is copied, so a
                    // policy refusal writes no temporary file.
                    sd policy = ImageMetadata.d();
                    if (policy != null && policy.sdiFd()) {
                        throw new La(string.Concat(StringTable.d(2013414084), path));
                    }
                    string tempPath;
                    using (ChunkedStream temp = new ChunkedStream(default(dJ), false)) {
                        tempPath = temp.Name;
                        HexCodec.d(responseStream, temp);
                        temp.Dispose();
                    }
                    return Vv.v(tempPath, true);
                }
            }
        } catch (InvalidOperationException ex) {
            reason = ex.ToString();
            throw new FileNotFoundException(string.Concat(message, StringTable.d(2013332739), reason));
        } catch (UriFormatException ex) {
            reason = ex.ToString();
            throw new FileNotFoundException(string.Concat(message, StringTable.d(2013332739), reason));
        } catch (SecurityException ex) {
            reason = ex.ToString();
        } catch (NotSupportedException ex) {
            reason = ex.ToString();
        }
        throw new IOException(string.Concat(message, StringTable.d(2013332739), reason));
    }
    /// <summary>
    /// Detection always starts at position 0. If nothing matches and this is the top-level call,
    /// cR.d may produce a temporary copy, which is detected once with nested set to true. This caps
    /// recursion at one level and maps Emf, Svg and Wmf to Emz, Svgz and Wmz. Any failure on that
    /// path returns Unknown, and the finally block restores the caller's position.
    /// </summary>
    private static ImageFormat2 DetectFormat(Stream stream, bool nested) {
        ImageFormat2 format = ImageFormat2.Unknown;
        long position = stream.Position;
        if (position > 0L) {
            stream.Position = 0L;
        }
        FormatDetectorBase detector = xG.d(stream, null);
        if (detector != null) {
            format = detector.zaiFd();
        } else if (!nested) {
            if (position >= 0L && position != stream.Position) {
                stream.Position = position;
            }
            try {
                string tempPath;
                if (!cR.d(stream, out tempPath)) {
                    return format;
                }
                using (ChunkedStream temp = new ChunkedStream(tempPath, true, FileMode.Open, FileAccess.Read, FileShare.None)) {
                    format = DetectFormat(temp, true);
                    if (format == ImageFormat2.Emf) {
                        return ImageFormat2.Emz;
                    }
                    if (format == ImageFormat2.Svg) {
                        return ImageFormat2.Svgz;
                    }
                    if (format == ImageFormat2.Wmf) {
                        return ImageFormat2.Wmz;
                    }
                    return format;
                }
            } catch {
                return ImageFormat2.Unknown;
            } finally {
                if (position >= 0L && position != stream.Position) {
                    stream.Position = position;
                }
            }
        }
        return format;
    }
    /// <summary>
    /// The lock object comes from StreamSlot.d, using the PixelBuffer's mfh() when the source holds
    /// one and a new object otherwise. The height given to jlz is the same value that SetQuality
    /// stores. On failure the stream is disposed and the error wrapped in Ya. For planar sources
    /// NotifyLength is not called; otherwise it gets width times ReadInt(), for example 1000 by 500
    /// gives 500000.
    /// </summary>
    private static RasterImage2 CreateFromSourceCore(ImageBase source, int width, int height, LoadOptions options) {
        PixelBuffer buffer = source.GetSource() as PixelBuffer;
        lock (StreamSlot.d(buffer != null ? buffer.mfh() : null, new object())) {
            ProgressLog log = null;
            if (source != null && source.Region != null) {
                log = new ProgressLog(4);
                log.t(source.Region);
            }
            LogProgress(log, PolicyKind.Started);
            DataSource stream = source.GetSource().HTiFd();
            try {
                GlyphRunFactoryBase factory = EffectRegistry.llu(source);
                if (factory == null) {
                    throw new ja(StringTable.d(2013414048));
                }
                LogProgress(log, PolicyKind.Resolved);
                RasterImage2 image = factory.HaiFd(stream, source, width, height);
                image.progressLog = log;
                LogProgress(log, PolicyKind.Processing);
                ((BitmapProvider)image).d(stream);
                image.GetBufferPool().jlz(source?.Height ?? 0);
                image.ApplyLoadOptions(options);
                LogProgress(log, PolicyKind.Finished);
                if (!source.IsPlanar) {
                    NotifyLength(ref image.gzw, (long)(image.GetWidth() * image.ReadInt()));
                }
                return image;
            } catch (Exception ex) {
                stream.Dispose();
                throw new Ya(StringTable.d(2013413703), ex);
            }
        }
    }
    /// <summary>
    /// The pixel array must match the created image exactly: a 4 by 3 image needs 12 ints, and 11
    /// or 13 throw Ya. Only a RasterImageBase accepts the host sequence built from the pixels and
    /// the image's pool.
    /// </summary>
    private static RasterImage2 CreateFromPixelsCore(ImageBase source, int width, int height, int[] pixels) {
        RasterImage2 image = CreateFromSource(source, width, height);
        if (!(image is RasterImageBase)) {
            throw new Ya(StringTable.d(2013413688));
        }
        if (pixels.Length != image.GetWidth() * image.ReadInt()) {
            throw new Ya(StringTable.d(2013413875));
        }
        IntBlockSequence sequence = new IntBlockSequence(width, height, image.bufferPool, pixels);
        ((RasterImageBase)image).SetHost(sequence, default(Bitmap3?));
        return image;
    }
    /// <summary>
    /// A source whose oziFv() returns 0 throws at once. When no decoder matches, the stream is
    /// copied to a temporary file by cR.d and loaded recursively, and the outer source is kept in
    /// SourceStream so disposal can release it. Every failure hands the source back to StreamCache
    /// and is wrapped in ja, so an inner failure arrives wrapped twice.
    /// </summary>
    private static RasterImage2 LoadCore(DataSource source, ConfigBase config, LoadOptions options) {
        try {
            if (source.oziFv() == 0L) {
                throw new ja(StringTable.d(2013413819));
            }
            lock (source.qziFOpA56jOExLI92y0cACAWmu0T5M4()) {
                OverlayHolder holder = new OverlayHolder();
                ProgressLog log = null;
                if (config != null && config.t != null) {
                    log = new ProgressLog(4);
                    log.t(config.t);
                }
                LogProgress(log, PolicyKind.Started);
                IDecoder decoder = xG.d(source.oziFd(), config, false);
                if (decoder == null) {
                    string tempPath;
                    if (cR.d(source.oziFd(), out tempPath)) {
                        DataSource inner = new DataSource(new ChunkedStream(tempPath, true, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None), true);
                        try {
                            RasterImage2 nested = LoadCore(inner, config, options);
                            nested.SourceStream = source;
                            return nested;
                        } catch {
                            inner.Dispose();
                            throw;
                        }
                    }
                    throw new ja(StringTable.d(2013413488));
                }
                LogProgress(log, PolicyKind.Resolved);
                // config.c sizes the new pool, and 0 is used when config is null. A decoder that
                // implements IHasSource receives the pool before decoding.
                CachedObject pool = CachedObject.jma(config?.c ?? 0);
                if (decoder is IHasSource withSource) {
                    withSource.lEiFd(pool);
                }
                holder.Overlay = null;
                if (config != null && config.ddz != null) {
                    holder.Overlay = new OverlayList();
                    config.ddz.ForEach(new Action<fE>(holder.ApplyOverlay));
                }
                LogProgress(log, PolicyKind.Processing);
                RasterImage2 image = decoder.Decode(source, config);
                // When the decoder bound the image to some other DataSource, that one is disposed
                // unless its d() reports true, and the image is bound to the source it was loaded
                // from.
                DataSource current = ((BitmapProvider)image).d();
                if (!ReferenceEquals(current, source)) {
                    if (current != null && !current.d()) {
                        current.Dispose();
                    }
                    ((BitmapProvider)image).d(source);
                }
                image.SetBufferPool(pool);
                image.progressLog = log;
                LogProgress(log, PolicyKind.Finished);
                if (holder.Overlay != null) {
                    image.overlays = holder.Overlay;
                }
                if (config == null || !config.t()) {
                    NotifyStream(ref image.gzw, source.oziFd());
                }
                image.SetFrozen(false);
                // Assigned directly rather than through ApplyLoadOptions, so the JN.d() check
                // there does not run for freshly loaded images.
                image.LoadOptions = options;
                return image;
            }
        } catch (Exception ex) {
            ((StreamCache)StreamCache.GetInstance()).Release(source);
            throw new ja(StringTable.d(2013413418), ex);
        }
    }
    private static void EnsureSupported(string message) {
        if ((int)PN.d() == 0) {
            throw new Ya(message);
        }
    }
    /// <summary>
    /// Holds the overlay list for LoadCore, so that ForEach can call ApplyOverlay as an instance
    /// method on a shared target.
    /// </summary>
    private sealed class OverlayHolder {
        public OverlayList Overlay;
        public OverlayHolder() {
        }
        internal void ApplyOverlay(fE overlay) {
            ZUb.d().d(Overlay.d(overlay.d()));
        }
    }
    internal delegate bool NameCheckHandler<T>(string name);
    internal delegate void ProgressHandler(ref long position, long length);
    internal delegate bool NameFilterHandler(string name);
    internal delegate void StreamProgressHandler(ref long position, Stream stream);
    /// <summary>
    /// Returning true tells the caller to apply the options it passed; FindLoader passes the return
    /// value on as its handled flag.
    /// </summary>
    internal delegate bool LoadHandler(string name, LoadOptions options, DefaultOptions4 defaults);
}
