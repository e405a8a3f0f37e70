/// <summary>
/// Packet whose constructors only pass a stream, or a key with an expression or a number, on to
/// PacketBase.
/// </summary>
internal sealed class ContentNodeBuilder : PacketBase
{
    internal ContentNodeBuilder(PeekableStream stream) : base(stream) { }
    public ContentNodeBuilder(ResourceKey2 key, Expression3 expression) : base(key, expression) { }
    public ContentNodeBuilder(ResourceKey2 key, BigNumber number) : base(key, number) { }
}
