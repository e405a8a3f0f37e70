/// <summary>
/// Renames the base hasher's Reset, Update and Finish as Flush, WriteBytes and GetBytes.
/// </summary>
internal sealed class HashTransform : Sha1Hasher
{
    public void Flush()
    {
        Reset();
    }

    public void WriteBytes(byte[] buffer, int offset, int count)
    {
        Update(buffer, offset, count);
    }

    public byte[] GetBytes()
    {
        return Finish();
    }
}
