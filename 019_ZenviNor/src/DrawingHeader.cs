/*
 * Keeps the fixed header fields of a drawing stream segment. The constructor fills defaults, and
 * OnSave loads every field from a BinaryStreamReader3 starting at the segment's length position.
 * GetBytes writes the same fields back, in the same order, into a memory stream that the base pads
 * and turns into the output byte range. The read and write sequences mirror each other field for
 * field, so adding or moving a field means changing both. When the base segment is not done or the
 * version is not 1, serialization is left entirely to the base class.
 */
using System;
using System.IO;

internal sealed partial class DrawingHeader : StreamSegment
{
    private float formatVersion;

    private HeaderState headerState;

    private float scaleFactor;

    private uint flagsA;

    private uint magicNumber;

    private uint maxRecordSize;

    private DateTime createdAt;

    private DateTime modifiedAt;

    private short layerCount;

    private short colorIndex;

    private short precision;

    private short lineWidth;

    private HeaderKind headerKind;

    private ushort checksum;

    private short rotation;

    private short depth;

    private short flagsB;

    internal long dataLength;

    /// <summary>
    /// Defaults describe a fresh header: version 1 and both timestamps taken from the local clock
    /// at construction. Precision and lineWidth are copied from maxRecordSize, so both start at
    /// 2048, which fits in a short.
    /// </summary>
    internal DrawingHeader(ReportContext context, DocumentSession session)
        : base(context, session)
    {
        formatVersion = 1f;
        headerState = HeaderState.Type0;
        scaleFactor = 0f;
        flagsA = 0u;
        magicNumber = 1594834165u;
        maxRecordSize = 2048u;
        createdAt = DateTime.Now;
        modifiedAt = DateTime.Now;
        layerCount = 0;
        colorIndex = 0;
        precision = (short)maxRecordSize;
        lineWidth = (short)maxRecordSize;
        headerKind = HeaderKind.Type0;
        checksum = 6;
        rotation = 0;
        depth = 1;
        flagsB = 0;
    }

    public float GetFormatVersion()
    {
        return formatVersion;
    }

    public HeaderState GetHeaderState()
    {
        return headerState;
    }

    public void SetHeaderState(HeaderState value)
    {
        headerState = value;
    }

    public float GetScaleFactor()
    {
        return scaleFactor;
    }

    public uint GetFlagsA()
    {
        return flagsA;
    }

    public uint GetMagicNumber()
    {
        return magicNumber;
    }

    public uint GetMaxRecordSize()
    {
        return maxRecordSize;
    }

    public void SetMaxRecordSize(uint value)
    {
        maxRecordSize = value;
    }

    public DateTime GetCreatedAt()
    {
        return createdAt;
    }

    public DateTime GetModifiedAt()
    {
        return modifiedAt;
    }

    public short GetLayerCount()
    {
        return layerCount;
    }

    public void SetLayerCount(short value)
    {
        layerCount = value;
    }

    public short GetColorIndex()
    {
        return colorIndex;
    }

    public void SetColorIndex(short value)
    {
        colorIndex = value;
    }

    public short GetPrecision()
    {
        return precision;
    }

    public void SetPrecision(short value)
    {
        precision = value;
    }

    public short GetLineWidth()
    {
        return lineWidth;
    }

    public void SetLineWidth(short value)
    {
        lineWidth = value;
    }

    public HeaderKind GetHeaderKind()
    {
        return headerKind;
    }

    public void SetHeaderKind(HeaderKind value)
    {
        headerKind = value;
    }

    public ushort GetChecksum()
    {
        return checksum;
    }

    public short GetRotation()
    {
        return rotation;
    }

    public void SetRotation(short value)
    {
        rotation = value;
    }

    public short GetDepth()
    {
        return depth;
    }

    public void SetDepth(short value)
    {
        depth = value;
    }

    public short GetFlagsB()
    {
        return flagsB;
    }

    internal override void OnSave(BinaryStreamReader3 reader)
    {
        // Reading starts at the offset given by the segment length, then consumes fields in the
        // exact order GetBytes writes them; that order puts headerState after magicNumber, not in
        // declaration order.
        reader.SetPosition(GetLength());
        formatVersion = reader.ReadFloat();
        scaleFactor = reader.ReadFloat();
        flagsA = reader.ReadUInt32();
        magicNumber = reader.ReadUInt32();
        headerState = (HeaderState)reader.ReadUInt16();
        // maxRecordSize occupies only 16 bits in the stream and is widened to uint here.
        maxRecordSize = reader.ReadUInt16();
        createdAt = reader.ReadDateTime(true);
        modifiedAt = reader.ReadDateTime(true);
        layerCount = reader.ReadShort();
        colorIndex = reader.ReadShort();
        precision = reader.ReadShort();
        lineWidth = reader.ReadShort();
        headerKind = (HeaderKind)reader.ReadUInt16();
        checksum = reader.ReadUInt16();
        rotation = reader.ReadInt16();
        depth = reader.ReadInt16();
        flagsB = reader.ReadInt16();
        // The base class reads its own part only after all header fields have been consumed.
        base.OnSave(reader);
    }

    internal override void GetBytes(out byte[] data, out uint start, out uint size)
    {
        // dataLength is reset to 8 on every call, before either branch runs.
        dataLength = 8L;
        // This is an exact float comparison: a header loaded with version 1.5 or 2 skips this
        // writer and goes through base.GetBytes instead.
        if (base.IsDone() && formatVersion == 1f)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            using (BinaryStreamWriter writer = new BinaryStreamWriter(memoryStream, true))
            {
                writer.WriteFixed16Dot16(formatVersion);
                writer.WriteFixed16Dot16(scaleFactor);
                writer.WriteUInt32Raw(flagsA);
                writer.WriteUInt32Raw(magicNumber);
                writer.WriteUInt16((ushort)headerState);
                // Only the low 16 bits of maxRecordSize survive, e.g. 70000 is written as 4464, so
                // values must stay under 65536 to round-trip.
                writer.WriteUInt16((ushort)maxRecordSize);
                writer.WriteMacDate(createdAt);
                writer.WriteMacDate(modifiedAt);
                writer.WriteShort(layerCount);
                writer.WriteShort(colorIndex);
                writer.WriteShort(precision);
                writer.WriteShort(lineWidth);
                writer.WriteUInt16((ushort)headerKind);
                writer.WriteUInt16(checksum);
                writer.WriteInt16(rotation);
                writer.WriteInt16(depth);
                writer.WriteInt16(flagsB);
                // The base pads the buffered fields and reports the resulting array, with its
                // start and size, through the out parameters.
                base.PadAndFinish(writer, memoryStream, out data, out start, out size);
            }
        }
        else
        {
            base.GetBytes(out data, out start, out size);
        }
    }
}
