/// <summary>
/// Splits a stored 16-bit value by masking without shifting. For example, 0x1234 yields 0x4 from
/// bits 0–2, 0x30 from bits 3–7 and 0x1200 from the high byte.
/// </summary>
internal sealed class PackedShortFields
{
    private readonly short _val;

    internal PackedShortFields(short val)
    {
        _val = val;
    }

    public short GetLowBits()
    {
        return (short)(_val & 7);
    }

    public short GetMidBits()
    {
        return (short)(_val & 248);
    }

    public short GetHighByte()
    {
        return (short)(_val & 65280);
    }
}
