/// <summary>
/// Wraps another sink. ApplyStyle writes the flags with 32 OR-ed in together with the index, a 128
/// byte, the inner sink's output, then two zero bytes. GetStyleIndex passes the index and the inner
/// sink to BinaryWriter2.WriteInt.
/// </summary>
internal sealed class WrappedFrameSink : IFrameSink {
    private readonly int flags;
    private readonly int index;
    private readonly IFrameSink inner;
    internal WrappedFrameSink(int flags, int index, IFrameSink inner) {
        this.flags = flags;
        this.index = index;
        this.inner = inner;
    }
    void IFrameSink.ApplyStyle(BinaryWriter2 writer) {
        writer.WriteInt(32 | flags, index);
        writer.WriteByte((byte)128);
        inner.ApplyStyle(writer);
        writer.WriteByte((byte)0);
        writer.WriteByte((byte)0);
    }
    int IFrameSink.GetStyleIndex() {
        return BinaryWriter2.WriteInt(index, inner);
    }
}
