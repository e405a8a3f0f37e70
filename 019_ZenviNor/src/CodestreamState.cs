/// <summary>
/// Holds codestream geometry and parser position as plain get/set pairs with no validation. The
/// tile decoder subtracts the tile origin from region edges before dividing by tile width or
/// height. It uses sampleWidth times sampleHeight as the tile count and indexes the bands array by
/// tile index, so bands must hold at least that many entries. Every numeric field starts at zero
/// except stride, which starts at 1.
/// </summary>
internal sealed class CodestreamState
{
    private short format;
    /// <summary>
    /// Origin of the tile grid; SetDecodeRegion subtracts it from region edges.
    /// </summary>
    private uint tileX0;
    private uint tileY0;
    /// <summary>
    /// Tile width and height divide region edges in SetDecodeRegion, so both must be non-zero
    /// before a region is set.
    /// </summary>
    private uint tileWidth;
    private uint tileHeight;
    private string label;
    /// <summary>
    /// The tile decoder reads this as the number of tiles across and sampleHeight as the number
    /// down, for example 4 by 3 gives 12 tiles.
    /// </summary>
    private int sampleWidth;
    private int sampleHeight;
    private uint flags;
    private byte[] buffer;
    private uint position;
    private int offset;
    private uint length;
    private uint capacity;
    private byte[] header;
    private byte[] footer;
    private uint markerCode;
    private uint segmentLength;
    private uint layerCount;
    /// <summary>
    /// Indexed by tile index; an entry whose raw data is null or empty is treated as having no tile
    /// data and is skipped.
    /// </summary>
    private ImageBlockData[] bands;
    private ColorSettings2 codingStyle;
    /// <summary>
    /// The only field with a non-zero default.
    /// </summary>
    private uint stride = 1;

    public CodestreamState()
    {
    }

    public short GetFormat()
    {
        return format;
    }

    public void SetFormat(short value)
    {
        format = value;
    }

    public uint GetTileX0()
    {
        return tileX0;
    }

    public void SetTileX0(uint value)
    {
        tileX0 = value;
    }

    public uint GetTileY0()
    {
        return tileY0;
    }

    public void SetTileY0(uint value)
    {
        tileY0 = value;
    }

    public uint GetTileWidth()
    {
        return tileWidth;
    }

    public void SetTileWidth(uint value)
    {
        tileWidth = value;
    }

    public uint GetTileHeight()
    {
        return tileHeight;
    }

    public void SetTileHeight(uint value)
    {
        tileHeight = value;
    }

    public string GetLabel()
    {
        return label;
    }

    public void SetLabel(string value)
    {
        label = value;
    }

    public int GetSampleWidth()
    {
        return sampleWidth;
    }

    public void SetSampleWidth(int value)
    {
        sampleWidth = value;
    }

    public int GetSampleHeight()
    {
        return sampleHeight;
    }

    public void SetSampleHeight(int value)
    {
        sampleHeight = value;
    }

    public byte[] GetBuffer()
    {
        return buffer;
    }

    public void SetBuffer(byte[] value)
    {
        buffer = value;
    }

    public uint GetPosition()
    {
        return position;
    }

    public void SetPosition(uint value)
    {
        position = value;
    }

    /// <summary>
    /// Alias pair: GetCurrentOffset and SetCurrentOffset read and write the same offset field as
    /// GetOffset and SetOffset.
    /// </summary>
    public int GetCurrentOffset()
    {
        return GetOffset();
    }

    public void SetCurrentOffset(int value)
    {
        SetOffset(value);
    }

    public byte[] GetHeader()
    {
        return header;
    }

    public void SetHeader(byte[] value)
    {
        header = value;
    }

    public byte[] GetFooter()
    {
        return footer;
    }

    public void SetFooter(byte[] value)
    {
        footer = value;
    }

    public uint GetMarkerCode()
    {
        return markerCode;
    }

    public void SetMarkerCode(uint value)
    {
        markerCode = value;
    }

    public uint GetSegmentLength()
    {
        return segmentLength;
    }

    public void SetSegmentLength(uint value)
    {
        segmentLength = value;
    }

    public uint GetLayerCount()
    {
        return layerCount;
    }

    public void SetLayerCount(uint value)
    {
        layerCount = value;
    }

    public ImageBlockData[] GetBands()
    {
        return bands;
    }

    public void SetBands(ImageBlockData[] value)
    {
        bands = value;
    }

    public ColorSettings2 GetCodingStyle()
    {
        return codingStyle;
    }

    public void SetCodingStyle(ColorSettings2 value)
    {
        codingStyle = value;
    }

    public uint GetStride()
    {
        return stride;
    }

    public void SetStride(uint value)
    {
        stride = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public uint GetLength()
    {
        return length;
    }

    public void SetLength(uint value)
    {
        length = value;
    }

    public uint GetCapacity()
    {
        return capacity;
    }

    public void SetCapacity(uint value)
    {
        capacity = value;
    }
}
