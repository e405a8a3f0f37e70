/// <summary>
/// An empty placeholder class, plus a dictionary type mapping integer keys to ByteSegment2 values.
/// </summary>
internal sealed class EmptyContainer3
{
    public EmptyContainer3() { }
}
internal sealed class CacheEntryMap : System.Collections.Generic.Dictionary<int, ByteSegment2> { }
