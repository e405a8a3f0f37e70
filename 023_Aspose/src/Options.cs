/// <summary>
/// Holds five integer values and writes them as one segment into a ByteBuffer. Write emits the
/// bytes 255 and 248, a 16-bit length of 13, a byte 1, then lsiz, rsiz, xsiz, ysiz and xosiz in
/// that fixed order, each as a big-endian 16-bit word. The length 13 counts its own two bytes, the
/// single byte 1 and the ten value bytes. Setters store any int unchecked.
/// </summary>
[ArrayLayout(ClassKind.Sequential)]
internal sealed class Options
{
    [Length]
    private int lsiz;
    [Length]
    private int rsiz;
    [Length]
    private int xsiz;
    [Length]
    private int ysiz;
    [Length]
    private int xosiz;

    [ConstructorMarker]
    public Options()
    {
    }

    public int GetLsiz()
    {
        return this.lsiz;
    }

    public void SetLsiz(int value)
    {
        this.lsiz = value;
    }

    public int GetRsiz()
    {
        return this.rsiz;
    }

    public void SetRsiz(int value)
    {
        this.rsiz = value;
    }

    public int GetXsiz()
    {
        return this.xsiz;
    }

    public void SetXsiz(int value)
    {
        this.xsiz = value;
    }

    public int GetYsiz()
    {
        return this.ysiz;
    }

    public void SetYsiz(int value)
    {
        this.ysiz = value;
    }

    public int GetXOsiz()
    {
        return this.xosiz;
    }

    public void SetXOsiz(int value)
    {
        this.xosiz = value;
    }

    internal static void Write(ByteBuffer buffer, Options segment)
    {
        buffer.sziFd((byte)255);
        buffer.sziFd((byte)248);

        WriteUInt16(buffer, (ushort)13);
        buffer.sziFd((byte)1);

        // Each value is cast to ushort, so only its low 16 bits are written; e.g. 70000 is written
        // as 4464.
        WriteUInt16(buffer, (ushort)segment.GetLsiz());
        WriteUInt16(buffer, (ushort)segment.GetRsiz());
        WriteUInt16(buffer, (ushort)segment.GetXsiz());
        WriteUInt16(buffer, (ushort)segment.GetYsiz());
        WriteUInt16(buffer, (ushort)segment.GetXOsiz());
    }

    private static void WriteUInt16(ByteBuffer buffer, ushort value)
    {
        // The high byte is written first, so 300 becomes 1 then 44.
        buffer.sziFd((byte)(value >> 8));
        buffer.sziFd((byte)(255 & value));
    }
}
