using System.IO;

/// <summary>
/// Raster header of one float scale followed by fourteen 16-bit fields; read and write orders must
/// stay the same.
/// </summary>
internal sealed class RasterHeaderRecord : StreamSegment
{
    private float scale;

    private ushort primaryWidth;

    private ushort secondaryWidth;

    private ushort tolerance;

    private ushort minSize;

    private ushort maxSize;

    private ushort limit;

    private ushort padding;

    private ushort offset;

    private ushort margin;

    private ushort spacing;

    private ushort flags;

    private ushort stride;

    private ushort bias;

    private ushort quality;

    /// <summary>
    /// Defaults used when no header is read; a read replaces every field.
    /// </summary>
    internal RasterHeaderRecord(ReportContext context, DocumentSession session) : base(context, session)
    {
        scale = 1f;
        limit = 2;
        tolerance = 1024;
        secondaryWidth = 4096;
        margin = byte.MaxValue;
        spacing = byte.MaxValue;
        stride = 8192;
        padding = 16;
        flags = 4096;
        offset = byte.MaxValue;
        minSize = byte.MaxValue;
        maxSize = byte.MaxValue;
        bias = byte.MaxValue;
        quality = 30;
    }

    public float GetScale()
    {
        return scale;
    }

    public ushort GetPrimaryWidth()
    {
        return primaryWidth;
    }

    public void SetPrimaryWidth(ushort value)
    {
        primaryWidth = value;
    }

    public ushort GetSecondaryWidth()
    {
        return secondaryWidth;
    }

    public ushort GetTolerance()
    {
        return tolerance;
    }

    public ushort GetMinSize()
    {
        return minSize;
    }

    public ushort GetMaxSize()
    {
        return maxSize;
    }

    public ushort GetLimit()
    {
        return limit;
    }

    public ushort GetPadding2()
    {
        return padding;
    }

    public void SetPadding(ushort value)
    {
        padding = value;
    }

    public ushort GetOffset()
    {
        return offset;
    }

    public void SetOffset(ushort value)
    {
        offset = value;
    }

    public ushort GetMargin()
    {
        return margin;
    }

    public void SetMargin(ushort value)
    {
        margin = value;
    }

    public ushort GetSpacing()
    {
        return spacing;
    }

    public void SetSpacing(ushort value)
    {
        spacing = value;
    }

    public ushort GetFlags()
    {
        return flags;
    }

    public void SetFlags(ushort value)
    {
        flags = value;
    }

    public ushort GetStride()
    {
        return stride;
    }

    public void SetStride(ushort value)
    {
        stride = value;
    }

    public ushort GetBias()
    {
        return bias;
    }

    public void SetBias(ushort value)
    {
        bias = value;
    }

    public ushort GetQuality()
    {
        return quality;
    }

    internal override void OnSave(BinaryStreamReader3 reader)
    {
        // Field data begins after the base segment length.
        reader.SetPosition(GetLength());
        scale = reader.ReadFloat();
        primaryWidth = reader.ReadUInt16();
        secondaryWidth = reader.ReadUInt16();
        tolerance = reader.ReadUInt16();
        minSize = reader.ReadUInt16();
        maxSize = reader.ReadUInt16();
        limit = reader.ReadUInt16();
        padding = reader.ReadUInt16();
        offset = reader.ReadUInt16();
        margin = reader.ReadUInt16();
        spacing = reader.ReadUInt16();
        flags = reader.ReadUInt16();
        stride = reader.ReadUInt16();
        bias = reader.ReadUInt16();
        quality = reader.ReadUInt16();
        base.OnSave(reader);
    }

    internal override void GetBytes(out byte[] data, out uint size, out uint paddedSize)
    {
        if (IsDone())
        {
            using MemoryStream memoryStream = new MemoryStream();
            using BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream, true);
            // Scale is written as 16.16 fixed point, so it loses precision past 1/65536; for
            // example 1.0 is stored as 65536.
            writer.WriteFixed16Dot16(scale);
            writer.WriteUInt16(primaryWidth);
            writer.WriteUInt16(secondaryWidth);
            writer.WriteUInt16(tolerance);
            writer.WriteUInt16(minSize);
            writer.WriteUInt16(maxSize);
            writer.WriteUInt16(limit);
            writer.WriteUInt16(padding);
            writer.WriteUInt16(offset);
            writer.WriteUInt16(margin);
            writer.WriteUInt16(spacing);
            writer.WriteUInt16(flags);
            writer.WriteUInt16(stride);
            writer.WriteUInt16(bias);
            writer.WriteUInt16(quality);
            // 4 bytes of scale plus 14 fields of 2 bytes gives 32 bytes before padding.
            PadAndFinish(writer, memoryStream, out data, out size, out paddedSize);
        }
        else
        {
            // Until the record is done, the base segment supplies the bytes.
            base.GetBytes(out data, out size, out paddedSize);
        }
    }
}
