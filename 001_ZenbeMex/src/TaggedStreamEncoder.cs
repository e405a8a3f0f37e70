/// <summary>
/// Writes a framed entry: the tag OR'd with 32 together with the length, a 128 byte, the children,
/// then two zero bytes; GetStyleIndex returns what BinaryWriter2.WriteInt computes from the length
/// and children.
/// </summary>
internal sealed class TaggedStreamEncoder : IFrameSink
{
    private readonly int tag;
    private readonly int length;
    private readonly IFrameSink[] children;

    internal TaggedStreamEncoder(int tag, int length, IFrameSink[] children)
    {
        this.tag = tag;
        this.length = length;
        this.children = children;
    }

    void IFrameSink.ApplyStyle(BinaryWriter2 d)
    {
        d.WriteInt(32 | tag, length);
        d.WriteByte(128);
        d.WriteInt(children);
        d.WriteByte(0);
        d.WriteByte(0);
    }

    int IFrameSink.GetStyleIndex()
    {
        return BinaryWriter2.WriteInt(length, children);
    }
}
