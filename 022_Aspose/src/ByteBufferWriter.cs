/// <summary>
/// Wraps Sha1Hasher2: Write feeds HashCore, GetBytes returns FinalizeHash's result, and Flush calls
/// Reset.
/// </summary>
internal sealed class ByteBufferWriter : Sha1Hasher2
{
    public ByteBufferWriter()
    {
    }
    public void Flush()
    {
        this.Reset();
    }
    public void Write(byte[] buffer, int offset, int count)
    {
        HashCore(buffer, offset, count);
    }
    public byte[] GetBytes()
    {
        return FinalizeHash();
    }
}
