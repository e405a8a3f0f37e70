/// <summary>
/// Wraps the given byte array in a new RawDataBlock resource.
/// </summary>
[TagAttribute]
internal sealed class ByteReaderFactory : ChannelInfoBase
{
    public PsdResource CreateReader(byte[] data)
    {
        return new RawDataBlock(data);
    }
}
