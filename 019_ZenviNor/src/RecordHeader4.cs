/// <summary>
/// Abstract holder of five header values (an unsigned checksum, an integer kind and length, and two
/// 16-bit width and height codes), each with a plain getter and setter that stores any value as
/// given, negative lengths included.
/// </summary>
internal abstract class RecordHeader4
{
    public uint GetChecksum()
    {
        return this.checksum;
    }

    public void SetChecksum(uint value)
    {
        this.checksum = value;
    }

    public int GetKind()
    {
        return this.kind;
    }

    public void SetKind(int value)
    {
        this.kind = value;
    }

    public int GetLength()
    {
        return this.length;
    }

    public void SetLength(int value)
    {
        this.length = value;
    }

    public ushort GetWidthCode()
    {
        return this.widthCode;
    }

    public void SetWidthCode(ushort value)
    {
        this.widthCode = value;
    }

    public ushort GetHeightCode()
    {
        return this.heightCode;
    }

    public void SetHeightCode(ushort value)
    {
        this.heightCode = value;
    }

    private uint checksum;

    private int kind;

    private int length;

    private ushort widthCode;

    private ushort heightCode;
}
