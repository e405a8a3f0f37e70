/*
 * Holds audio stream properties read from a binary buffer. Because the setters are private,
 * ReadFrom is the only way these fields are filled. It reads them in a fixed layout, and the
 * stream type is always reported as Audio.
 */
using GalnoRas.Metadata.Formats.Video;

internal sealed class TelraraStreamProperties : StreamTypeBase
{
    /// <summary>
    /// The first 16-bit value read by ReadFrom.
    /// </summary>
    private ushort formatTag;

    private ushort channelCount;

    private uint samplesPerSecond;

    /// <summary>
    /// Read as a 32-bit value, directly after the 32-bit samples-per-second field.
    /// </summary>
    private uint averageBytesPerSecond;

    private ushort blockAlignment;

    private ushort bitsPerSample;

    private ushort extraDataSize;

    private byte[] extraData;

    public override TelraraStreamType GetStreamType()
    {
        return TelraraStreamType.Audio;
    }

    public ushort GetFormatTag()
    {
        return formatTag;
    }

    private void SetFormatTag(ushort value)
    {
        formatTag = value;
    }

    public ushort GetChannelCount()
    {
        return channelCount;
    }

    private void SetChannelCount(ushort value)
    {
        channelCount = value;
    }

    public uint GetSamplesPerSecond()
    {
        return samplesPerSecond;
    }

    private void SetSamplesPerSecond(uint value)
    {
        samplesPerSecond = value;
    }

    public uint GetAverageBytesPerSecond()
    {
        return averageBytesPerSecond;
    }

    private void SetAverageBytesPerSecond(uint value)
    {
        averageBytesPerSecond = value;
    }

    public ushort GetBlockAlignment()
    {
        return blockAlignment;
    }

    private void SetBlockAlignment(ushort value)
    {
        blockAlignment = value;
    }

    public ushort GetBitsPerSample()
    {
        return bitsPerSample;
    }

    private void SetBitsPerSample(ushort value)
    {
        bitsPerSample = value;
    }

    public ushort GetExtraDataSize()
    {
        return extraDataSize;
    }

    private void SetExtraDataSize(ushort value)
    {
        extraDataSize = value;
    }

    public byte[] GetExtraData()
    {
        return extraData;
    }

    private void SetExtraData(byte[] value)
    {
        extraData = value;
    }

    /// <summary>
    /// Reads seven fields in this order: four 16-bit values and two 32-bit values, arranged
    /// 2+2+4+4+2+2+2 bytes, for 18 bytes in all.
    /// </summary>
    public static TelraraStreamProperties ReadFrom(BinaryStreamReader buf)
    {
        TelraraStreamProperties properties = new TelraraStreamProperties();
        properties.SetFormatTag(buf.ReadUInt16());
        properties.SetChannelCount(buf.ReadUInt16());
        properties.SetSamplesPerSecond(buf.ReadUInt32());
        properties.SetAverageBytesPerSecond(buf.ReadUInt32());
        properties.SetBlockAlignment(buf.ReadUInt16());
        properties.SetBitsPerSample(buf.ReadUInt16());
        // Only the size value is read here, and the buffer is left positioned right after those 18
        // bytes.
        properties.SetExtraDataSize(buf.ReadUInt16());
        return properties;
    }
}
