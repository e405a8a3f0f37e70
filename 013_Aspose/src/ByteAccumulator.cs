/// <summary>
/// Exposes Flush, Write and ToArray as thin forwards to the inherited kfx and d methods.
/// </summary>
internal sealed class ByteAccumulator : Sha1Hasher
{
    public ByteAccumulator()
    {
    }
    
    public void Flush()
    {
        this.kfx();
    }
    
    public void Write(byte[] buffer, int offset, int count)
    {
        base.d(buffer, offset, count);
    }
    
    public byte[] ToArray()
    {
        return base.d();
    }
}
