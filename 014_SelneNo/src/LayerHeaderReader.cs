/// <summary>
/// Reads a layer header: the first two bytes, taken as a big-endian 16-bit value, become the
/// LayerIndex of a new LayerBlock. Shorter input throws PsdContextException.
/// </summary>
[TagAttribute]
internal sealed class LayerHeaderReader : ChannelInfoBase
{
    public int MaxBufferSize()
    {
        return 1024;
    }

    public PsdResource ParseLayerHeader(byte[] data)
    {
        LayerBlock block = new LayerBlock();
        if (data.Length < 2)
            throw new PsdContextException(StringDecoder.DecodeString(312872272), block);
        block.LayerIndex = ByteOrderConverter.ReadInt16BigEndian(data, 0);
        return block;
    }
}
