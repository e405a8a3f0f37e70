/// <summary>
/// Wraps the key in CacheKeyWrapper through the ref without reading the stream, then reports
/// success.
/// </summary>
internal sealed class StreamWrapperReader2
    : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey key, System.IO.Stream stream) {
        var wrappedKey = new CacheKeyWrapper(key);
        key = wrappedKey;
        return true;
    }
}
