/// <summary>
/// Holds a frame's marker type, sample precision, size and per-channel records. Read and Write use
/// the same field order: precision, height, width, channel count, then three bytes per channel.
/// Derived sizes come from the bit depth and the channel count. The origin and row stride are plain
/// fields that Read and Write leave alone.
/// </summary>
internal sealed class PixelInfo
{
    private FrameMarker2 colorType;
    private int originX;
    private int originY;
    private int rowStride;
    private ushort width;
    private ushort height;
    private NibbleRecord[] channels;
    /// <summary>
    /// The depth defaults to 8 bits per sample until SetBitDepth or Read changes it.
    /// </summary>
    private byte bitDepth = 8;
    public PixelInfo(FrameMarker2 colorType, NibbleRecord[] channels)
    {
        this.colorType = colorType;
        SetChannels(channels);
    }
    public int GetDataSize()
    {
        // This is one row's byte count: width 640 at 3 bytes per pixel gives 1920.
        return GetWidth() * GetBytesPerPixel();
    }
    public byte GetBytesPerPixel()
    {
        // A 12-bit depth with 3 channels gives 2 × 3 = 6 bytes per pixel.
        return (byte)(GetBytesPerSample() * GetChannels().Length);
    }
    public byte GetBitDepth()
    {
        return bitDepth;
    }
    public void SetBitDepth(byte value)
    {
        bitDepth = value;
    }
    public byte GetBytesPerSample()
    {
        // The bit depth is rounded up to whole bytes: 8 gives 1, 12 gives 2 and 16 gives 2.
        return (byte)((GetBitDepth() + 7) / 8);
    }
    public NibbleRecord[] GetChannels()
    {
        return channels;
    }
    internal void SetChannels(NibbleRecord[] value)
    {
        channels = value;
    }
    public FrameMarker2 GetColorType()
    {
        return colorType;
    }
    public void SetColorType(FrameMarker2 value)
    {
        colorType = value;
    }
    public int GetOriginX()
    {
        return originX;
    }
    public void SetOriginX(int value)
    {
        originX = value;
    }
    public bool IsIndexedType()
    {
        // Returns true only for these four marker values and false for every other color type.
        return colorType == FrameMarker2.Sof2 || colorType == FrameMarker2.Sof6 || colorType == FrameMarker2.Sof10 || colorType == FrameMarker2.Sof14;
    }
    public int GetOriginY()
    {
        return originY;
    }
    public void SetOriginY(int value)
    {
        originY = value;
    }
    public int GetRowStride()
    {
        return rowStride;
    }
    public void SetRowStride(int value)
    {
        rowStride = value;
    }
    public ushort GetWidth()
    {
        return width;
    }
    public void SetWidth(ushort value)
    {
        width = value;
    }
    public ushort GetHeight()
    {
        return height;
    }
    public void SetHeight(ushort value)
    {
        height = value;
    }
    internal static PixelInfo Read(JpegStreamReader reader, FrameMarker2 marker)
    {
        // The two skipped bytes hold the segment length that Write emits after the marker, so the
        // reader must already be past the marker itself.
        reader.SkipBytes(2);
        int index;
        NibbleRecord channel;
        NibbleRecord[] channelList;
        int channelCount, depth;
        reader.TryReadMarkerByte(out depth);
        int frameHeight;
        // Height is read before width, matching the order Write emits them.
        reader.TryReadMarkerWord(out frameHeight);
        int frameWidth;
        reader.TryReadMarkerWord(out frameWidth);
        reader.TryReadMarkerByte(out channelCount);
        channelList = new NibbleRecord[channelCount];
        for (index = 0; index < channelCount; index++)
        {
            channel = new NibbleRecord();
            int colorIndex;
            reader.TryReadMarkerByte(out colorIndex);
            int nibbles;
            reader.TryReadMarkerByte(out nibbles);
            int styleCode;
            reader.TryReadMarkerByte(out styleCode);
            // Values are narrowed to byte, and each channel takes exactly three bytes.
            channel.SetColorIndex((byte)colorIndex);
            channel.Nibbles = (byte)nibbles;
            channel.SetStyleCode((byte)styleCode);
            channelList[index] = channel;
        }
        PixelInfo info = new PixelInfo(marker, channelList);
        info.SetBitDepth((byte)depth);
        info.SetWidth((ushort)frameWidth);
        info.SetHeight((ushort)frameHeight);
        info.SetChannels(channelList);
        return info;
    }
    internal static void Write(BigEndianWriter3 writer, PixelInfo info)
    {
        // The 0xFF prefix and marker byte come first, so Write produces the bytes that Read starts
        // after.
        writer.WriteByte(0xFF);
        writer.WriteByte((byte)info.GetColorType());
        // The length counts its own 2 bytes plus depth, height, width and channel count (2 + 1 + 2
        // + 2 + 1 = 8), plus 3 bytes per channel, so 3 channels give 17.
        writer.WriteUInt16BigEndian((ushort)(info.GetChannels().Length * 3 + 8));
        writer.WriteByte(info.GetBitDepth());
        writer.WriteUInt16BigEndian(info.GetHeight());
        writer.WriteUInt16BigEndian(info.GetWidth());
        writer.WriteByte((byte)info.GetChannels().Length);
        foreach (NibbleRecord channel in info.GetChannels())
        {
            writer.WriteByte(channel.ColorIndex());
            writer.WriteByte(channel.Nibbles);
            writer.WriteByte(channel.StyleCode());
        }
    }
}
