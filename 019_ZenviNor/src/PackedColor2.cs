/// <summary>
/// Three-byte RGB color that unpacks from a 32-bit int and repacks into one with opaque alpha.
/// </summary>
internal struct PackedColor2
{
    public byte Green;
    public byte Blue;
    public byte Red;

    public void Clear()
    {
        Blue = 0;
        Green = 0;
        Red = 0;
    }

    public void SetRgb(int actionValue)
    {
        // Example: 0x123456 gives Red 0x12, Green 0x34 and Blue 0x56. Bits above 24 are dropped.
        Blue = (byte)actionValue;
        Green = (byte)(actionValue >> 8);
        Red = (byte)(actionValue >> 16);
    }

    public int ToArgb()
    {
        ulong argb = 4278190080 | ((ulong)Red << 16) | ((ulong)Green << 8) | Blue;
        return (int)argb;
    }
}
