/*
 * A tagged block that carries a byte payload and an IntTriple of metadata, which starts as a fresh
 * IntTriple.
 */
using ZenviNor;

internal class PayloadContainer : TaggedBlock
{
    private byte[] payload;
    private IntTriple metadata = new IntTriple();

    public PayloadContainer(TaggedBlock baseDocument) : base(baseDocument) { }

    public PayloadContainer(PayloadContainer document) : base(document)
    {
        this.SetMetadata(document.metadata);
        // The byte array is assigned, not cloned, so the copy and the source share one payload
        // buffer.
        this.SetPayload2(document.GetPayload2());
    }

    public IntTriple GetMetadata()
    {
        return this.metadata;
    }

    public void SetMetadata(IntTriple value)
    {
        this.metadata = value;
    }

    public byte[] GetPayload2()
    {
        return this.payload;
    }

    public void SetPayload2(byte[] value)
    {
        this.payload = value;
    }
}
