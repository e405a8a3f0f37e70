/// <summary>
/// Layer data block with a stored version. BuildHeader returns six bytes: a fixed 32-bit constant
/// at offset 0 and the 16-bit version at offset 4, both written big-endian.
/// </summary>
internal sealed class HeaderBlock : LayerDataBase
{
    private ushort version;

    public HeaderBlock()
    {
    }

    public ushort GetVersion()
    {
        return this.version;
    }

    public void SetVersion(ushort value)
    {
        this.version = value;
    }

    protected override byte[] BuildHeader()
    {
        byte[] header = new byte[6];
        BigEndianConverter.WriteBytes(1649100612u, header, 0L);
        BigEndianConverter.WriteBytes(this.version, header, 4);
        return header;
    }
}
