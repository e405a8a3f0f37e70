/// <summary>
/// Mutable container for one color table: pixel and mask byte arrays, an array of PackedHeader4
/// color entries, uint offsets, a flags byte and a depth. The setters store the given array
/// references as they are, with no copy or length check, so callers that share an array see each
/// other's changes.
/// </summary>
internal sealed class ColorTableData
{
    private byte[] pixelData;
    private byte[] maskData;
    private PackedHeader4[] colorEntries;
    private uint[] offsets;
    private byte flags;
    private short depth;

    public byte[] GetPixelData()
    {
        return pixelData;
    }

    public void SetPixelData(byte[] value)
    {
        pixelData = value;
    }

    public byte[] GetMaskData()
    {
        return maskData;
    }

    public void SetMaskData(byte[] value)
    {
        maskData = value;
    }

    public PackedHeader4[] GetColorEntries()
    {
        return colorEntries;
    }

    public void SetColorEntries(PackedHeader4[] value)
    {
        colorEntries = value;
    }

    public uint[] GetOffsets()
    {
        return offsets;
    }

    public void SetOffsets(uint[] value)
    {
        offsets = value;
    }

    public byte GetFlags()
    {
        return flags;
    }

    public void SetFlags(byte value)
    {
        flags = value;
    }

    public short GetDepth()
    {
        return depth;
    }

    public void SetDepth(short value)
    {
        depth = value;
    }
}
