/// <summary>
/// Holds a byte payload, a compressed flag and a chunk size as plain get and set pairs with no
/// checks; the chunk size starts at 4, the flag at false and the payload at null.
/// </summary>
internal sealed class BufferSettings
{
    private byte[] payload;
    private bool isCompressed;
    private int chunkSize = 4;
    public BufferSettings()
    {
    }
    public byte[] GetPayload()
    {
        return payload;
    }
    public void SetPayload(byte[] value)
    {
        payload = value;
    }
    public int GetChunkSize()
    {
        return chunkSize;
    }
    public void SetChunkSize(int value)
    {
        chunkSize = value;
    }
    public bool GetIsCompressed()
    {
        return isCompressed;
    }
    public void SetIsCompressed(bool value)
    {
        isCompressed = value;
    }
}
