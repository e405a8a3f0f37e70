/*
 * Abstract base for handlers that keep a ResourceBase source, plus factories that pick a concrete
 * handler. Create and CreateLegacy map either a HandlerKind or a source's runtime type to a
 * handler, and the two families return different classes for the same input. For a kind, Sync and
 * Null give source-less handlers, None gives null, and any other value throws ArgumentException.
 * Each handler also stores a BufferFactory3 and an IntRect without checks.
 */
using System;

internal abstract class StreamHandler : DisposableBase, BufferProvider
{
    private BufferFactory3 factory;
    private IntRect policy;
    private readonly ResourceBase source;

    protected StreamHandler(ResourceBase source)
    {
        // A null source is rejected here, so handlers built through this constructor always have a
        // source.
        if (source == null) throw new ArgumentNullException(ResourceCache.Lookup(596814302));
        this.source = source;
    }

    public BufferFactory3 NEiFd() => this.factory;
    public void NEiFd(BufferFactory3 value) => this.factory = value;
    /// <summary>
    /// Returns the IntRect last passed to Policy, or the default if none was set.
    /// </summary>
    public IntRect IsDisposed() => this.policy;
    public void Policy(IntRect value) => this.policy = value;
    protected ResourceBase GetSource() => this.source;

    public static StreamHandler Create(HandlerKind kind)
    {
        switch (kind)
        {
            case HandlerKind.Sync: return new SyncHandler();
            case HandlerKind.Null: return new NullHandler();
            case HandlerKind.None: return null;
            default: throw new ArgumentException(ResourceCache.Lookup(596814277));
        }
    }

    /// <summary>
    /// Type tests run in order and the first match wins. Sync and Null sources are not passed to
    /// their handlers.
    /// </summary>
    public static StreamHandler Create(ResourceBase source)
    {
        if (source is SyncSource) return new SyncHandler();
        if (source is NullSource) return new NullHandler();
        if (source is BufferSource) return new BufferHandler(source);
        if (source is FileSource) return new FileHandler(source);
        if (source is KernelSource) return new KernelMath(source);
        if (source is CompressedSource) return new CompressedHandler(source);
        if (source is NetworkSource) return new NetworkHandler(source);
        if (source is EncoderOptions) return new CryptoHandler(source);
        if (source is TransformSource) return new TransformHandler(source);
        if (source is RenderState) return new DeferredHandler(source);
        if (source is TransformState) return new ReadOnlyHandler(source);
        throw new ArgumentException(ResourceCache.Lookup(596814129));
    }

    public static StreamHandler CreateLegacy(HandlerKind kind)
    {
        switch (kind)
        {
            case HandlerKind.Sync: return new AsyncHandler();
            case HandlerKind.Null: return new ReaderHandler();
            case HandlerKind.None: return null;
            default: throw new ArgumentException(ResourceCache.Lookup(596814277));
        }
    }

    /// <summary>
    /// Accepts only the first six source kinds that Create handles. Others reach the
    /// ArgumentException.
    /// </summary>
    public static StreamHandler CreateLegacy(ResourceBase source)
    {
        if (source is SyncSource) return new AsyncHandler();
        if (source is NullSource) return new ReaderHandler();
        if (source is BufferSource) return new HeapSelector(source);
        if (source is FileSource) return new ImageTileLoader(source);
        if (source is KernelSource) return new ConvolutionFilter(source);
        if (source is CompressedSource) return new CompressedReaderHandler(source);
        throw new ArgumentException(ResourceCache.Lookup(596814129));
    }
}
