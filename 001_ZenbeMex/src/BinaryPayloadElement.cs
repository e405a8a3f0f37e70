/// <summary>
/// Holds a byte payload for a resource-backed item; both the constructor and GetPayload pass the
/// bytes through ByteArrayHelper.achy.
/// </summary>
internal sealed class BinaryPayloadElement : ResourceBackedItem
{
    internal readonly byte[] payload;
    public BinaryPayloadElement(CipherProfile profile, byte[] data)
        : base(false, profile)
    {
        payload = ByteArrayHelper.achy(data);
    }
    public byte[] GetPayload()
    {
        return ByteArrayHelper.achy(payload);
    }
}
