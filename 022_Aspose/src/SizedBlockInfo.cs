/// <summary>
/// A record header that carries a block size.
/// </summary>
internal sealed class SizedBlockInfo : RecordHeader3
{
    /// <summary>
    /// Holds the size as read or set; no range check is made.
    /// </summary>
    private uint blockSize;

    public SizedBlockInfo()
    {
    }

    public uint GetBlockSize()
    {
        return blockSize;
    }

    public void SetBlockSize(uint value)
    {
        blockSize = value;
    }
}
