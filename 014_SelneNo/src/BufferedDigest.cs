/// <summary>
/// Exposes Reset, Update and GetDigest as named wrappers over the inherited Sha1Digest members
/// cqqk, cqqi and cqqj.
/// </summary>
internal sealed class BufferedDigest : Sha1Digest
{
    public void Reset()
    {
        cqqk();
    }

    public void Update(byte[] buffer, int offset, int count)
    {
        cqqi(buffer, offset, count);
    }

    public byte[] GetDigest()
    {
        return cqqj();
    }
}
