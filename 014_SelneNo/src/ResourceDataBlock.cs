/// <summary>
/// Holds one packed int and serializes it into 10 bytes: a fixed big-endian 4-byte tag, then bits
/// 16–23, 8–15 and 0–7 of the int in bytes 5, 7 and 9, leaving bytes 4, 6 and 8 zero.
/// </summary>
internal sealed class ResourceDataBlock : ResourceDataBase
{
    private int duotoneInkColor;

    public int GetLabel()
    {
        return duotoneInkColor;
    }

    public void SetLabel(int value)
    {
        duotoneInkColor = value;
    }

    protected override byte[] ToByteArray()
    {
        byte[] bytes = new byte[10];
        ByteOrderConverter.WriteUInt32BigEndian(0x624B4744u, bytes, 0);
        int color = GetLabel();
        ushort r = (ushort)((color >> 16) & 0xFF);
        ushort g = (ushort)((color >> 8) & 0xFF);
        ushort b = (ushort)((color >> 0) & 0xFF);
        bytes[5] = (byte)r;
        bytes[7] = (byte)g;
        bytes[9] = (byte)b;
        return bytes;
    }
}
