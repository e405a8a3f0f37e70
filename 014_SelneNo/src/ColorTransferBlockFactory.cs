/// <summary>
/// Stores a buffer of at least 112 bytes as a ColorTransferRecord for block id 1016, keeping the
/// reference rather than a copy; shorter buffers throw.
/// </summary>
[Tag]
internal sealed class ColorTransferBlockFactory : ChannelInfoBase
{
    public int BlockTypeId()
    {
        return 1016;
    }

    public PsdResource CreateTransferData(byte[] buffer)
    {
        var res = new ColorTransferRecord();

        if (buffer.Length < 112)
            throw new PsdContextException(StringDecoder.DecodeString(312871627), res);
        res.ColorTransferData = buffer;
        return res;
    }
}
