/*
 * Holds the data for one layer: name, bounds, compression, channel data, an optional mask, mask
 * bounds and blend data. All of it is set once in the constructor and written to a StreamContainer
 * as big-endian fields. GetRecordSize adds up the same parts in the same order that WriteRecord
 * and WriteChannelBlock emit them, so any layout change must be made in both places. The channel
 * count may exceed the number of channel objects; each missing channel is written as four zero
 * bytes, plus four more.
 */
using SelneNo;

[Label]
internal sealed class LayerRecord3
{
    private string layerName;

    private Rectangle bounds;

    private int compression;

    /// <summary>
    /// Can be larger than the number of channel objects; the difference turns into zero padding.
    /// </summary>
    private int channelCount;

    private PsdChannelData[] channels;

    private PsdChannelData layerMask;

    private Rectangle maskBounds;

    private PsdChannelData blendInfo;

    /// <summary>
    /// Initializes a new instance of the <see cref="LayerRecord3"/> class.
    /// </summary>
    public LayerRecord3(string name, Rectangle boundingBox, int compressionValue, int numberOfChannels, PsdChannelData[] channelData, PsdChannelData mask, Rectangle maskBox, PsdChannelData blend)
    {
        this.SetLayerName(name);
        this.SetBounds(boundingBox);
        this.SetCompression(compressionValue);
        this.SetChannelCount(numberOfChannels);
        this.SetChannels(channelData);
        this.SetLayerMask(mask);
        this.SetMaskBounds(maskBox);
        this.SetBlendInfo(blend);
    }

    /// <summary>
    /// Gets the current size.
    /// </summary>
    /// <returns>
    /// Returns the current size.
    /// </returns>
    public int GetRecordSize()
    {
        int size = 0;
        // Counts the name by its character count, not by its encoded byte count.
        size += 4 + this.GetLayerName().Length;
        size += 1;
        size += 4 + 4;
        size += 16;
        size += 4;
        size += 4;

        foreach (var p in this.GetChannels())
        {
            size += 12 + p.GetLength();
        }

        // Uses the same padding as WriteChannelBlock. For example, channelCount 4 with 3 channel
        // objects adds 16 - 12 + 4 = 8.
        size += this.GetChannelCount() * 4 - this.GetChannels().Length * 4 + 4;

        size += 4;
        // Four bytes always cover the mask marker; a mask that is present adds its 8-byte length
        // and its data.
        size += this.GetLayerMask() != null ? this.GetLayerMask().GetLength() + 8 : 0;

        // The values 1, 16 and blend + 8 match the marker byte, the four mask-bound integers and
        // the blend block with its 64-bit length at the end of WriteRecord.
        size += 1;
        size += 16;
        size += this.GetBlendInfo().GetLength() + 8;

        return size;
    }

    public string GetLayerName()
    {
        return this.layerName;
    }

    private void SetLayerName(string value)
    {
        this.layerName = value;
    }

    public Rectangle GetBounds()
    {
        return this.bounds;
    }

    private void SetBounds(Rectangle value)
    {
        this.bounds = value;
    }

    public int GetCompression()
    {
        return this.compression;
    }

    private void SetCompression(int value)
    {
        this.compression = value;
    }

    public int GetChannelCount()
    {
        return this.channelCount;
    }

    private void SetChannelCount(int value)
    {
        this.channelCount = value;
    }

    public PsdChannelData[] GetChannels()
    {
        return this.channels;
    }

    private void SetChannels(PsdChannelData[] value)
    {
        this.channels = value;
    }

    public PsdChannelData GetLayerMask()
    {
        return this.layerMask;
    }

    private void SetLayerMask(PsdChannelData value)
    {
        this.layerMask = value;
    }

    public Rectangle GetMaskBounds()
    {
        return this.maskBounds;
    }

    private void SetMaskBounds(Rectangle value)
    {
        this.maskBounds = value;
    }

    public PsdChannelData GetBlendInfo()
    {
        return this.blendInfo;
    }

    private void SetBlendInfo(PsdChannelData value)
    {
        this.blendInfo = value;
    }

    /// <summary>
    /// The write.
    /// </summary>
    /// <param name="stream">
    /// The stream.
    /// </param>
    public void WriteRecord(StreamContainer stream)
    {
        PsdStrings.WritePascalString(stream, this.GetLayerName());
        stream.Write(new byte[3]);

        this.WriteChannelBlock(stream);

        stream.WriteByte(1);
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetMaskBounds().Top));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetMaskBounds().Left));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetMaskBounds().Bottom));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetMaskBounds().Right));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt64(this.GetBlendInfo().GetLength()));
        this.GetBlendInfo().WriteData(stream);
    }

    /// <summary>
    /// Writes the bounds, channels and mask block.
    /// </summary>
    /// <param name="stream">
    /// The stream.
    /// </param>
    private void WriteChannelBlock(StreamContainer stream)
    {
        stream.WriteByte(1);
        // The 24 covers bounds (16), compression (4) and channel count (4), so the written value
        // counts everything after this 64-bit field. For example, one 10-byte channel with
        // channelCount 1 and no mask gives 24 + 22 + 4 + 4 = 54.
        long pointSize = 24;
        foreach (var p in this.GetChannels())
        {
            pointSize += 12 + p.GetLength();
        }

        int padding = this.GetChannelCount() * 4 - this.GetChannels().Length * 4 + 4;
        pointSize += padding;
        pointSize += 4 + (this.GetLayerMask() != null ? this.GetLayerMask().GetLength() + 8 : 0);

        stream.Write(BigEndianConverter.GetBytesBigEndianInt64(pointSize));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetBounds().Top));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetBounds().Left));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetBounds().Bottom));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetBounds().Right));

        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetCompression()));
        stream.Write(BigEndianConverter.GetBytesBigEndianInt32(this.GetChannelCount()));

        foreach (var p in this.GetChannels())
        {
            // Each channel is framed as a 32-bit 1, a 64-bit length and the data, which is the 12
            // + length counted above.
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1));
            stream.Write(BigEndianConverter.GetBytesBigEndianInt64(p.GetLength()));
            p.WriteData(stream);
        }

        stream.Write(new byte[padding]);

        if (this.GetLayerMask() != null)
        {
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(1));
            stream.Write(BigEndianConverter.GetBytesBigEndianInt64(this.GetLayerMask().GetLength()));
            this.GetLayerMask().WriteData(stream);
        }
        else
        {
            // Without a mask only a 32-bit zero is written; these are the 4 bytes that both size
            // calculations count.
            stream.Write(BigEndianConverter.GetBytesBigEndianInt32(0));
        }
    }
}
