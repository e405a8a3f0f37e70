/// <summary>
/// Holds key bytes for an owned node, passing them through ByteArrayHelper.Clone on construction
/// and on each read.
/// </summary>
internal sealed class KeyDataBlob : OwnedNode
{
    private readonly byte[] mData;

    public KeyDataBlob(PixelFormat2 format, byte[] data)
        : base(true, format)
    {
        mData = ByteArrayHelper.Clone(data);
    }

    public byte[] GetKeyData()
    {
        return ByteArrayHelper.Clone(mData);
    }
}
