/// <summary>
/// Holds five header values: a 16-bit version, width and height and a 32-bit data size and crc.
/// Each is a plain get/set pair with no checks or derived values, and every field starts at zero.
/// </summary>
internal sealed class HeaderFields
{
    public ushort GetVersion()
    {
        return version;
    }

    public void SetVersion(ushort v)
    {
        version = v;
    }

    public uint GetDataSize()
    {
        return dataSize;
    }

    public void SetDataSize(uint v)
    {
        dataSize = v;
    }

    public ushort GetWidth()
    {
        return width;
    }

    public void SetWidth(ushort v)
    {
        width = v;
    }

    public ushort GetHeight()
    {
        return height;
    }

    public void SetHeight(ushort v)
    {
        height = v;
    }

    public uint GetCrc()
    {
        return crc;
    }

    public void SetCrc(uint v)
    {
        crc = v;
    }

    
    private ushort version;
    private uint dataSize;
    private ushort width;
    private ushort height;
    private uint crc;
}
