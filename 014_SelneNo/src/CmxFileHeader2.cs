/*
 * Writes a header record to a stream in big-endian order and reports the body size that writer
 * produces. Only members marked JsonProperty take part in JSON, so the count helpers stay out of
 * it. GetThirdCode adds up the pieces WriteBody emits: fixed fields, each layer's encoded size, 26
 * bytes per style, 4 per tag and the Data buffer. WriteBody writes version, transform, units,
 * counted layers and styles, bounds and counted tags. It ends with Data, after stamping margin
 * bytes into it. Styles and tags receive the version argument; layers are written without it.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class CmxFileHeader2 : ResourceBase
{
    public override int GetFirstCode()
    {
        return 943868237;
    }

    public override int GetSecondCode()
    {
        return 1954108264;
    }

    public override int GetThirdCode()
    {
        // 54 covers Version (2), the six-double Transform (48), Units (2) and the layer count (2),
        // all of which WriteBody writes even when Transform is missing.
        int size = 54;

        foreach (CmxFileHeader layer in this.Layers ?? new CmxFileHeader[0])
        {
            size += layer.GetEncodedSize();
        }

        size += 2 + this.GetStyleCount() * 26;
        // This 28 and the 4 on the next line together cover 32 bytes: Kind (2), six Int32 bounds
        // (24), the tag count (2) and the four zero bytes written after it.
        size += 28;
        size += 4 + 4 * this.GetTagCount();
        size += this.Data.Length;

        return size;
    }

    public override int GetFourthCode()
    {
        return 5;
    }

    [JsonProperty]
    public short Version { get; set; }

    [JsonProperty]
    public double[] Transform { get; set; }

    [JsonProperty]
    public short Units { get; set; }

    public short GetLayerCount()
    {
        // A null array counts as zero, so WriteBody writes a zero count and skips the loop.
        return this.Layers == null ? (short)0 : (short)this.Layers.Length;
    }

    [JsonProperty]
    public CmxFileHeader[] Layers { get; set; }

    public short GetStyleCount()
    {
        return this.Styles == null ? (short)0 : (short)this.Styles.Length;
    }

    [JsonProperty]
    public FrameHeader2[] Styles { get; set; }

    [JsonProperty]
    public short Kind { get; set; }

    [JsonProperty]
    public int Left { get; set; }

    [JsonProperty]
    public int Top { get; set; }

    [JsonProperty]
    public int Right { get; set; }

    [JsonProperty]
    public int Bottom { get; set; }

    [JsonProperty]
    public int Width { get; set; }

    [JsonProperty]
    public int Height { get; set; }

    public short GetTagCount()
    {
        return this.Tags == null ? (short)0 : (short)this.Tags.Length;
    }

    [JsonProperty]
    public CharacterRecord[] Tags { get; set; }

    [JsonProperty]
    public short Reserved { get; set; }

    [JsonProperty]
    public short MarginLeft { get; set; }

    [JsonProperty]
    public short MarginTop { get; set; }

    [JsonProperty]
    public short MarginRight { get; set; }

    [JsonProperty]
    public short MarginBottom { get; set; }

    /// <summary>
    /// WriteBody overwrites bytes 0-9 and 25-32 of this array in place before writing it, so it
    /// must hold at least 33 bytes and the stored array itself is changed.
    /// </summary>
    [JsonProperty]
    internal byte[] Data { get; set; }

    public override void WriteBody(StreamContainer stream, int version)
    {
        this.WriteDefaultHeader(stream);

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Version));

        // A missing or wrong-length transform is replaced by 48 zero bytes (six 8-byte doubles),
        // so the layout and the fixed 54 in GetThirdCode still agree.
        if (this.Transform == null || this.Transform.Length != 6)
        {
            stream.Write(new byte[48]);
        }
        else
        {
            foreach (double value in this.Transform)
            {
                stream.Write(ByteOrderConverter.DoubleToBigEndianBytes(value));
            }
        }

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Units));

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.GetLayerCount()));
        for (int i = 0; i < this.GetLayerCount(); i++)
        {
            this.Layers[i].WriteTo(stream);
        }

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.GetStyleCount()));
        for (int i = 0; i < this.GetStyleCount(); i++)
        {
            this.Styles[i].WriteTo(stream, version);
        }

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.Kind));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Left));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Top));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Right));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Bottom));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Width));
        stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(this.Height));

        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(this.GetTagCount()));
        // Four zero bytes sit between the tag count and the tag records.
        stream.Write(new byte[4]);
        for (int i = 0; i < this.GetTagCount(); i++)
        {
            this.Tags[i].WriteTo(stream, version);
        }

        byte[] data = this.Data;

        // Each margin's low byte is written twice into adjacent slots; for MarginLeft = 300,
        // (byte)300 is 44, so data[25] and data[26] both become 44.
        data[25] = (byte)this.MarginLeft;
        data[26] = (byte)this.MarginLeft;
        data[27] = (byte)this.MarginTop;
        data[28] = (byte)this.MarginTop;
        data[29] = (byte)this.MarginRight;
        data[30] = (byte)this.MarginRight;
        data[31] = (byte)this.MarginBottom;
        data[32] = (byte)this.MarginBottom;

        // Two zero bytes, then the same margin bytes repeated at offsets 2-9.
        data[0] = 0;
        data[1] = 0;
        data[2] = (byte)this.MarginLeft;
        data[3] = (byte)this.MarginLeft;
        data[4] = (byte)this.MarginTop;
        data[5] = (byte)this.MarginTop;
        data[6] = (byte)this.MarginRight;
        data[7] = (byte)this.MarginRight;
        data[8] = (byte)this.MarginBottom;
        data[9] = (byte)this.MarginBottom;

        stream.Write(data);
    }
}
