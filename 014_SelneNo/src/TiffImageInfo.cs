/// <summary>
/// Holds decoded image parameters as plain get and set fields: sizes, offsets, byte counts, flags,
/// stride, validity and resolution data, with no checks on the values. The constructor starts with
/// a new StreamState header, no resolution objects and HasResolution set to false.
/// ResolutionSettings returns null unless HasResolution is true. When it is true, the settings are
/// built from the horizontal resolution object if present, otherwise from the vertical one, and
/// they stay unset if both are null. In each case the horizontal value takes the source's YDpi and
/// the vertical value takes its XDpi.
/// </summary>
internal sealed class TiffImageInfo : CodestreamDecodingContext
{
    uint width;
    uint height;
    uint depth;
    uint flags;
    uint[] offsets;
    StreamState header;
    IndexHolder[] entries;
    uint byteCount;
    uint mode;
    bool isCompressed;
    uint dataOffset;
    uint dataLength;
    uint stride;
    bool isValid;
    uint version;
    uint rows;
    uint columns;
    uint planes;
    uint threshold;
    uint alpha;
    uint checksum;
    bool hasResolution;
    DeviceResolution horizontalResolution;
    DeviceResolution verticalResolution;

    public TiffImageInfo()
    {
        SetHeader(new StreamState());
        SetHorizontalResolution(null);
        SetVerticalResolution(null);
        SetHasResolution(false);
    }

    public uint GetWidth()
    {
        return width;
    }

    public void SetWidth(uint value)
    {
        width = value;
    }

    public uint GetHeight()
    {
        return height;
    }

    public void SetHeight(uint value)
    {
        height = value;
    }

    public uint GetDepth()
    {
        return depth;
    }

    public void SetDepth(uint value)
    {
        depth = value;
    }

    public uint GetFlags()
    {
        return flags;
    }

    public void SetFlags(uint value)
    {
        flags = value;
    }

    public uint[] GetOffsets()
    {
        return offsets;
    }

    public void SetOffsets(uint[] value)
    {
        offsets = value;
    }

    public StreamState GetHeader()
    {
        return header;
    }

    public void SetHeader(StreamState value)
    {
        header = value;
    }

    public IndexHolder[] GetEntries()
    {
        return entries;
    }

    public void SetEntries(IndexHolder[] value)
    {
        entries = value;
    }

    public uint GetByteCount()
    {
        return byteCount;
    }

    public void SetByteCount(uint value)
    {
        byteCount = value;
    }

    public uint GetMode()
    {
        return mode;
    }

    public void SetMode(uint value)
    {
        mode = value;
    }

    public bool GetIsCompressed()
    {
        return isCompressed;
    }

    public void SetIsCompressed(bool value)
    {
        isCompressed = value;
    }

    public uint GetDataOffset()
    {
        return dataOffset;
    }

    public void SetDataOffset(uint value)
    {
        dataOffset = value;
    }

    public uint GetDataLength()
    {
        return dataLength;
    }

    public void SetDataLength(uint value)
    {
        dataLength = value;
    }

    public uint GetStride()
    {
        return stride;
    }

    public void SetStride(uint value)
    {
        stride = value;
    }

    public bool GetIsValid()
    {
        return isValid;
    }

    public void SetIsValid(bool value)
    {
        isValid = value;
    }

    public uint GetVersion()
    {
        return version;
    }

    public void SetVersion(uint value)
    {
        version = value;
    }

    public uint GetRows()
    {
        return rows;
    }

    public void SetRows(uint value)
    {
        rows = value;
    }

    public uint GetColumns()
    {
        return columns;
    }

    public void SetColumns(uint value)
    {
        columns = value;
    }

    public uint GetPlanes()
    {
        return planes;
    }

    public void SetPlanes(uint value)
    {
        planes = value;
    }

    public uint GetThreshold()
    {
        return threshold;
    }

    public void SetThreshold(uint value)
    {
        threshold = value;
    }

    public uint GetAlpha()
    {
        return alpha;
    }

    public void SetAlpha(uint value)
    {
        alpha = value;
    }

    public uint GetChecksum()
    {
        return checksum;
    }

    public void SetChecksum(uint value)
    {
        checksum = value;
    }

    public override SelneNo.ResolutionSetting ResolutionSettings
    {
        get
        {
            SelneNo.ResolutionSetting resolution = null;
            if (GetHasResolution())
            {
                resolution = new SelneNo.ResolutionSetting();
                if (GetHorizontalResolution() != null)
                {
                    resolution.HorizontalResolution = GetHorizontalResolution().GetYDpi();
                    resolution.VerticalResolution = GetHorizontalResolution().GetXDpi();
                }
                else if (GetVerticalResolution() != null)
                {
                    resolution.HorizontalResolution = GetVerticalResolution().GetYDpi();
                    resolution.VerticalResolution = GetVerticalResolution().GetXDpi();
                }
            }

            return resolution;
        }
    }

    public bool GetHasResolution()
    {
        return hasResolution;
    }

    public void SetHasResolution(bool value)
    {
        hasResolution = value;
    }

    public DeviceResolution GetHorizontalResolution()
    {
        return horizontalResolution;
    }

    public void SetHorizontalResolution(DeviceResolution value)
    {
        horizontalResolution = value;
    }

    public DeviceResolution GetVerticalResolution()
    {
        return verticalResolution;
    }

    public void SetVerticalResolution(DeviceResolution value)
    {
        verticalResolution = value;
    }
}
