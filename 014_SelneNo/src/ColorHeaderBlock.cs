/// <summary>
/// Holds a packed RGB integer and turns it into a ten-byte payload. The payload starts with a fixed
/// big-endian 32-bit tag, followed by one colour channel in each of three two-byte slots.
/// </summary>
internal sealed class ColorHeaderBlock : RecordHandlerBase
{

    private int color;

    public ColorHeaderBlock()
    {
    }

    public int GetColor()
    {
        return color;
    }

    public void SetColor(int value)
    {
        color = value;
    }

    protected override byte[] GetPayload()
    {
        byte[] data = new byte[10];
        BigEndianConverter.WriteBytesBigEndianUInt32(1649100612u, data, 0);
        int value = GetColor();
        // Bytes 4, 6 and 8 stay zero, so each channel fills the low byte of its slot and anything
        // above bit 23 is dropped. Example: 0x123456 gives red 0x12, green 0x34 and blue 0x56.
        ushort red = (ushort)(value >> 16 & 255);
        ushort green = (ushort)(value >> 8 & 255);
        ushort blue = (ushort)(value & 255);
        data[5] = (byte)red;
        data[7] = (byte)green;
        data[9] = (byte)blue;
        return data;
    }

}
