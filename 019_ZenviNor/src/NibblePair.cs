/// <summary>A byte split into an upper and a lower code.</summary>
internal struct NibblePair
{
    /// <summary>
    /// upperCode holds bits 4–7 and lowerCode only bits 0–1. Bits 2 and 3 reach neither code and
    /// are kept only in packedValue.
    /// </summary>
    private FontFlags upperCode;
    private FontFamilyId lowerCode;
    private byte packedValue;

    public NibblePair(byte value)
    {
        this.upperCode = (FontFlags)(byte)(value >> 4);
        this.lowerCode = (FontFamilyId)(byte)(value & 3);
        this.packedValue = value;
    }

    public NibblePair(FontFamilyId lowerCode, FontFlags upperCode)
    {
        this.lowerCode = lowerCode;
        this.upperCode = upperCode;
        this.packedValue = (byte)((byte)upperCode << 4 | (byte)lowerCode);
    }

    public FontFlags GetUpperCode()
    {
        return this.upperCode;
    }

    public FontFamilyId GetLowerCode()
    {
        return this.lowerCode;
    }

    public void Unpack(byte value)
    {
        this.upperCode = (FontFlags)(byte)(value >> 4);
        this.lowerCode = (FontFamilyId)(byte)(value & 3);
        this.packedValue = value;
    }

    public byte GetPackedValue()
    {
        return this.packedValue;
    }

    /// <summary>
    /// Rebuilds the byte from the two codes, so it can differ from GetPackedValue. For example,
    /// 0x2C unpacks to upper 2 and lower 0, and packs back to 0x20.
    /// </summary>
    public byte Pack()
    {
        return (byte)((byte)this.upperCode << 4 | (byte)this.lowerCode);
    }
}
