/// <summary>
/// Writes and reads a 32-bit unsigned value as four bytes, least significant first; for example,
/// 0x12345678 is stored as 78 56 34 12.
/// </summary>
internal sealed class LittleEndian2
{
    private LittleEndian2()
    {
    }

    internal static void WriteUInt32(uint d, byte[] v, int c)
    {
        v[c] = (byte)d;
        v[++c] = (byte)(d >> 8);
        v[++c] = (byte)(d >> 16);
        v[++c] = (byte)(d >> 24);
    }

    internal static uint ReadUInt32(byte[] d, int v)
    {
        return (uint)((int)d[v] | (int)d[++v] << 8 | (int)d[++v] << 16 | (int)d[++v] << 24);
    }
}
