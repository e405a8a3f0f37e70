/// <summary>
/// Wraps a byte blob for the uls bit configuration, whose first two bytes are read back as values
/// and the rest as payload; the second constructor casts each value to a byte, so values above 255
/// wrap, and passes them with the payload.
/// </summary>
internal sealed class ExtendedPacket : BinaryBlobBase
{
    public ExtendedPacket(bool first, bool second, byte[] data) : base(BitConfig.uls, first, second, data)
    {
    }

    public ExtendedPacket(bool first, int firstValue, int secondValue, byte[] payload) : base(BitConfig.uls, first, false, ByteUtil.bxfz(new byte[] {(byte) firstValue, (byte) secondValue}, payload))
    {
    }

    public int GetFirstValue()
    {
        return afkk[0];
    }

    public int GetSecondValue()
    {
        return afkk[1];
    }

    public byte[] GetPayload()
    {
        return ByteUtil.bxfw(afkk, 2, afkk.Length);
    }
}
