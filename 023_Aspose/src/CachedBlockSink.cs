/// <summary>
/// Acts as a byte sink that, for each written block, first records the block's data, bounds and bit
/// format in a cache entry found through CacheRegistry, then forwards the same call to the wrapped
/// sink. The overload without options forwards null options.
/// </summary>
internal sealed class CachedBlockSink : BlockProcessorBase, ByteSink
{
    readonly BitFormat format;
    readonly ByteSink innerSink;

    public CachedBlockSink(ColorSpace3 colorSpace, IntRect bounds, BitFormat format, ByteSink sink) : base(colorSpace, bounds)
    {
        this.format = format;
        this.innerSink = sink;
    }

    public void WriteBlock(IntRect rect, byte[] data, PackedPoint source, PackedPoint destination) => this.WriteBlock(rect, data, source, destination, null);

    public void WriteBlock(IntRect rect, byte[] data, PackedPoint source, PackedPoint destination, DecodeOptions3 options)
    {
        int key = this.d().GetHashCode() ^ CacheRegistry.cdn.GetHashCode();
        CacheRegistry.d(this.d(), key).d(this.fFiFd(), data, rect, this.format);
        this.innerSink.WriteBlock(rect, data, source, destination, options);
    }
}
