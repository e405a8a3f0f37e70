/// <summary>
/// Reads and writes the OpenType 'head' table as a flat set of big-endian fields. ReadFrom reads
/// every field in table order and throws NotSupportedException when the version is not 0x00010000
/// (1.0) or the magic number is not 0x5F0F3CF5. WriteBody writes the same fields in the same order,
/// and ChecksumAdjustment is written as stored, since nothing here recomputes it. IndexToLocFormat
/// 0 means short offsets: SetShortOffsets(false) stores 1 and HasShortOffsets is true only for 0.
/// GetFontStyle keeps the low three MacStyle bits, which line up with FontStyle Bold, Italic and
/// Underline, so MacStyle 0x0023 gives 3, Bold|Italic.
/// </summary>
internal sealed class FontHeaderTable : BufferedWriterBase
{
    internal uint Version;
    internal uint FontRevision;
    internal uint ChecksumAdjustment;
    internal uint MagicNumber;
    internal ushort Flags;
    internal ushort UnitsPerEm;
    internal long Created;
    internal long Modified;
    internal short XMin;
    internal short YMin;
    internal short XMax;
    internal short YMax;
    internal ushort MacStyle;
    internal ushort LowestRecPpem;
    internal short FontDirectionHint;
    internal short IndexToLocFormat;
    internal short GlyphDataFormat;
    internal static FontHeaderTable ReadFrom(BinaryStreamReader2 reader)
    {
        var header = new FontHeaderTable();
        header.Version = reader.ReadUInt32Reversed();
        if (header.Version != 65536u)
            throw new System.NotSupportedException("Unsupported font head version.");

        header.FontRevision = reader.ReadUInt32Reversed();
        header.ChecksumAdjustment = reader.ReadUInt32Reversed();
        header.MagicNumber = reader.ReadUInt32Reversed();
        if (header.MagicNumber != 0x5F0F3CF5)
            throw new System.NotSupportedException("Unsupported font head magic number.");

        header.Flags = reader.ReadUInt16Reversed();
        header.UnitsPerEm = reader.ReadUInt16Reversed();
        header.Created = reader.ReadInt64Reversed();
        header.Modified = reader.ReadInt64Reversed();
        header.XMin = reader.ReadInt16Reversed();
        header.YMin = reader.ReadInt16Reversed();
        header.XMax = reader.ReadInt16Reversed();
        header.YMax = reader.ReadInt16Reversed();
        header.MacStyle = reader.ReadUInt16Reversed();
        header.LowestRecPpem = reader.ReadUInt16Reversed();
        header.FontDirectionHint = reader.ReadInt16Reversed();
        header.IndexToLocFormat = reader.ReadInt16Reversed();
        header.GlyphDataFormat = reader.ReadInt16Reversed();

        return header;
    }

    internal override void WriteBody(BigEndianWriter writer)
    {
        var w = writer;
        w.Write(Version);
        w.Write(FontRevision);
        w.Write(ChecksumAdjustment);
        w.Write(MagicNumber);
        w.WriteUInt16(Flags);
        w.WriteUInt16(UnitsPerEm);
        w.Write(Created);
        w.Write(Modified);
        w.WriteInt16(XMin);
        w.WriteInt16(YMin);
        w.WriteInt16(XMax);
        w.WriteInt16(YMax);
        w.WriteUInt16(MacStyle);
        w.WriteUInt16(LowestRecPpem);
        w.WriteInt16(FontDirectionHint);
        w.WriteInt16(IndexToLocFormat);
        w.WriteInt16(GlyphDataFormat);
    }

    internal bool HasShortOffsets()
    {
        return IndexToLocFormat == 0;
    }

    internal void SetShortOffsets(bool value)
    {
        IndexToLocFormat = (short)(value ? 0 : 1);
    }

    internal System.Drawing.FontStyle GetFontStyle()
    {
        var result = MacStyle & 0x1 | MacStyle & 0x2 | MacStyle & 0x4;
        return (System.Drawing.FontStyle)result;
    }
}
