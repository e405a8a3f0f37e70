/// <summary>
/// A kkq record whose constructors pass straight to the base; writing emits cjpe() as one Payload
/// item.
/// </summary>
internal sealed class LayoutRecord : kkq
{
    internal LayoutRecord(PeekableStream d):base(d)
    {
    }
    public LayoutRecord(SessionContext d, KeyAlgorithm e, EmbeddedObjectHeader x, byte[] y, byte[] by) : base(d, e, x, y, by)
    {
    }
    public LayoutRecord(SessionContext d, KeyAlgorithm e, int x, EmbeddedObjectHeader y, byte[] by, byte[] ato) : base(d, e, x, y, by, ato)
    {
    }
    public override void WriteContents(BinaryObjectWriter d)
    {
        d.czdd(ByteClass.Payload, cjpe());
    }
}
