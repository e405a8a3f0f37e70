/// <summary>
/// Parses a bleed-options resource of at least ten bytes into a BleedOptions block, reading
/// big-endian fields; GetMaxSize reports a fixed limit of 10000.
/// </summary>
[Tag]
internal sealed class BleedInfoParser : ChannelInfoBase
{
    public int GetMaxSize()
    {
        return 10000;
    }

    public PsdResource Parse(byte[] data)
    {
        var block = new BleedOptions();
        if (data.Length < 10)
            throw new PsdContextException(StringDecoder.DecodeString(312872137), block);

        // The layout is an int16 at 0, a byte at 2, byte 3 unread, an int32 at 4 and an int16 at
        // 8.
        block.Version = ByteOrderConverter.ReadInt16BigEndian(data, 0);
        block.CenterCropMark = data[2];

        block.BleedWidth = ByteOrderConverter.ReadInt32BigEndian(data, 4);
        block.BleedScale = ByteOrderConverter.ReadInt16BigEndian(data, 8);

        return block;
    }
}
