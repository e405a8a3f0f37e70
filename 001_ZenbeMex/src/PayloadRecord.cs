/// <summary>
/// Holds a payload-kind blob. The int constructor stores (byte)leadingValue as the first data byte,
/// so 300 becomes 44, and it forces the second flag to false.
/// </summary>
internal sealed class PayloadRecord : BinaryBlobBase
{
    public PayloadRecord(bool firstFlag, bool secondFlag, byte[] bytes)
        : base(BitConfig.Payload, firstFlag, secondFlag, bytes)
    {
    }

    public PayloadRecord(bool firstFlag, int leadingValue, byte[] bytes)
        : base(BitConfig.Payload, firstFlag, false, ByteUtil.Prepend(bytes, (byte)leadingValue))
    {
    }

    public int GetLeadingValue()
    {
        return (int)this.Data[0];
    }

    public byte[] GetTrailingBytes()
    {
        return ByteUtil.CopyRange(this.Data, 1, this.Data.Length);
    }
}
