/// <summary>
/// Reads a byte array into a ChannelMaskInfo: a big-endian 16-bit channel id from bytes 0 and 1,
/// and a flag set only when byte 2 equals 1.
/// </summary>
[Tag]
internal sealed class ChannelInfoFactory : ChannelInfoBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public int GetFormatCode()
    {
        return 1022;
    }

    public PsdResource ParseChannelInfo(byte[] data)
    {
        ChannelMaskInfo info = new ChannelMaskInfo();
        // Inputs shorter than three bytes throw and pass along the partly built info; bytes past
        // index 2 are ignored.
        if (data.Length < 3)
        {
            throw new PsdContextException(StringDecoder.DecodeString(312872103), info);
        }

        info.ChannelId = ByteOrderConverter.ReadInt16BigEndian(data, 0);
        info.IsMaskEmpty = data[2] == 1;
        return info;
    }
}
