/// <summary>
/// Holds bytes taken from the given slice through ByteArrayHelper.achz. ToArray hands out a clone,
/// so callers can't change the held bytes through it, while CopyTo writes them into the caller's
/// array.
/// </summary>
internal sealed class KeyMaterial4 : CipherParameters3
{
    private readonly byte[] key;

    public KeyMaterial4(byte[] key)
        : this(key, 0, key.Length)
    {
    }

    public KeyMaterial4(byte[] key, int offset, int length)
    {
        this.key = ByteArrayHelper.achz(key, offset, length);
    }

    public byte[] ToArray()
    {
        return (byte[])key.Clone();
    }

    public void CopyTo(byte[] destination, int index)
    {
        key.CopyTo(destination, index);
    }

    public int Length()
    {
        return key.Length;
    }
}
