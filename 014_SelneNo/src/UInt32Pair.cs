/// <summary>
/// Splits a 32-bit unsigned value into 16-bit halves and joins them again through implicit
/// conversions; 0x12345678 gives High 0x1234 and Low 0x5678.
/// </summary>
internal struct UInt32Pair
{
    public ushort High;
    public ushort Low;

    public static implicit operator uint(UInt32Pair value)
    {
        return (uint)value.High << 16 | value.Low;
    }
    public static implicit operator UInt32Pair(uint value)
    {
        return new UInt32Pair { Low = (ushort)value, High = (ushort)(value >> 16) };
    }
}
