/// <summary>
/// Wraps a byte array as a reader and tags it with the byte-array record kind.
/// </summary>
internal sealed class ByteArrayStream : ByteStreamReader3
{
    public ByteArrayStream(byte[] data) : base(data)
    {
        this.SetOwner(RecordKind2.ByteArray);
    }
}
