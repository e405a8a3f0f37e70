/// <summary>
/// Holds a font metrics record read field by field through byte-reversed reads and written back by
/// WriteBody in the same order, under the same Version conditions. Version 0 ends after
/// MetricsScale, Version 1 adds a two-word flag set, and Version 2 or higher adds Slope, Caret and
/// three subtable fields. The other methods interpret StyleFlags, and NormalizeFlags can change
/// StyleFlags or Version, which alters what WriteBody writes.
/// </summary>
internal sealed class FontMetrics : BufferedWriterBase
{
    internal ushort Version;
    internal short Angle;
    internal ushort Width;
    internal ushort Height;
    internal ushort Depth;
    internal short LeftBearing;
    internal short RightBearing;
    internal short AdvanceX;
    internal short AdvanceY;
    internal short OffsetX;
    internal short OffsetY;
    internal short Spacing;
    internal short Leading;
    internal short Ascender;
    internal short Descender;
    internal short Tracking;
    internal ByteSignature Panose;
    internal FontBounds Bounds;
    internal byte[] Tag;
    internal ushort StyleFlags;
    internal ushort Weight;
    internal ushort Stretch;
    internal short MinX;
    internal short MinY;
    internal short MaxX;
    internal short UnitsPerEm;
    internal short MetricsScale;
    internal short Slope;
    internal short Caret;
    internal ushort SubtableCount;
    internal ushort SubtableOffset;
    internal ushort SubtableSize;

    /// <summary>
    /// Stays at FlagSet.bukl for Version 0 records, because the constructor returns before the flag
    /// words are read.
    /// </summary>
    internal FlagSet Flags = FlagSet.bukl;

    internal FontMetrics(BinaryStreamReader2 reader)
    {
        Version = reader.ReadUInt16Reversed();
        Angle = reader.ReadInt16Reversed();
        Width = reader.ReadUInt16Reversed();
        Height = reader.ReadUInt16Reversed();
        Depth = reader.ReadUInt16Reversed();
        LeftBearing = reader.ReadInt16Reversed();
        RightBearing = reader.ReadInt16Reversed();
        AdvanceX = reader.ReadInt16Reversed();
        AdvanceY = reader.ReadInt16Reversed();
        OffsetX = reader.ReadInt16Reversed();
        OffsetY = reader.ReadInt16Reversed();
        Spacing = reader.ReadInt16Reversed();
        Leading = reader.ReadInt16Reversed();
        Ascender = reader.ReadInt16Reversed();
        Descender = reader.ReadInt16Reversed();
        Tracking = reader.ReadInt16Reversed();
        // Up to MetricsScale the reader consumes 78 bytes: 16 two-byte fields, 10 Panose bytes,
        // four 4-byte Bounds words, 4 Tag bytes and 8 more two-byte fields. Version 1 reads 8 more
        // bytes, and Version 2 or higher reads another 10.
        Panose = new ByteSignature(reader.ReadBytes(10));
        uint first = reader.ReadUInt32Reversed();
        uint second = reader.ReadUInt32Reversed();
        uint third = reader.ReadUInt32Reversed();
        uint fourth = reader.ReadUInt32Reversed();
        Bounds = new FontBounds(first, second, third, fourth);
        Tag = reader.ReadBytes(4);
        StyleFlags = reader.ReadUInt16Reversed();
        Weight = reader.ReadUInt16Reversed();
        Stretch = reader.ReadUInt16Reversed();
        MinX = reader.ReadInt16Reversed();
        MinY = reader.ReadInt16Reversed();
        MaxX = reader.ReadInt16Reversed();
        UnitsPerEm = reader.ReadInt16Reversed();
        MetricsScale = reader.ReadInt16Reversed();
        // The shorts are summed as int, so the sum never wraps. UnitsPerEm 1000 with MetricsScale
        // -1000 throws here, before any version-dependent field is read.
        if (UnitsPerEm + MetricsScale == 0)
        {
            throw new System.InvalidOperationException("Invalid font metrics.");
        }
        // Version is unsigned, so this returns only for Version 0.
        if (Version <= 0)
        {
            return;
        }
        uint low = reader.ReadUInt32Reversed();
        uint high = reader.ReadUInt32Reversed();
        Flags = new FlagSet(low, high);
        if (Version <= 1)
        {
            return;
        }
        Slope = reader.ReadInt16Reversed();
        Caret = reader.ReadInt16Reversed();
        SubtableCount = reader.ReadUInt16Reversed();
        SubtableOffset = reader.ReadUInt16Reversed();
        SubtableSize = reader.ReadUInt16Reversed();
    }

    internal override void WriteBody(BigEndianWriter writer)
    {
        writer.cfwj(Version);
        writer.cfwi(Angle);
        writer.cfwj(Width);
        writer.cfwj(Height);
        writer.cfwj(Depth);
        writer.cfwi(LeftBearing);
        writer.cfwi(RightBearing);
        writer.cfwi(AdvanceX);
        writer.cfwi(AdvanceY);
        writer.cfwi(OffsetX);
        writer.cfwi(OffsetY);
        writer.cfwi(Spacing);
        writer.cfwi(Leading);
        writer.cfwi(Ascender);
        writer.cfwi(Descender);
        writer.cfwi(Tracking);
        writer.cfwh(Panose.GetBytes());
        writer.cfwh(Bounds.caox());
        writer.cfwh(Bounds.caoy());
        writer.cfwh(Bounds.caoz());
        writer.cfwh(Bounds.capa());
        writer.cfwh(Tag);
        writer.cfwj(StyleFlags);
        writer.cfwj(Weight);
        writer.cfwj(Stretch);
        writer.cfwi(MinX);
        writer.cfwi(MinY);
        writer.cfwi(MaxX);
        writer.cfwi(UnitsPerEm);
        writer.cfwi(MetricsScale);
        // Fields that were not read keep their defaults. A Version raised to 4 by NormalizeFlags
        // therefore writes the default Flags and zero Slope, Caret and subtable values.
        if (Version > 0)
        {
            writer.cfwh(Flags.GetLowWord());
            writer.cfwh(Flags.GetHighWord());

            if (Version > 1)
            {
                writer.cfwi(Slope);
                writer.cfwi(Caret);
                writer.cfwj(SubtableCount);
                writer.cfwj(SubtableOffset);
                writer.cfwj(SubtableSize);
            }
        }
    }

    internal bool IsCondensed() => BitHelper.aenk(StyleFlags, (ushort)128);

    /// <summary>
    /// The format checks apply only to Version 0 and compare the high byte of StyleFlags, so 0xB240
    /// gives 0xB2 and IsFormatA is true.
    /// </summary>
    internal bool IsFormatA() => Version == 0 && StyleFlags >> 8 == 0xB2;

    internal bool IsFormatB() => Version == 0 && StyleFlags >> 8 == 0xB3;

    internal bool IsFormatC() => Version == 0 && StyleFlags >> 8 == 0xB1;

    /// <summary>
    /// Maps StyleFlags bits to FontStyle: bit 0 to Italic, bit 1 to Underline, bit 4 to Strikeout
    /// and bit 5 to Bold. Other bits are ignored, so 0x21 gives Bold and Italic.
    /// </summary>
    internal System.Drawing.FontStyle GetFontStyle()
    {
        int style = 0;
        style |= ((StyleFlags & 1) != 0) ? 2 : 0;
        style |= ((StyleFlags & 2) != 0) ? 4 : 0;
        style |= ((StyleFlags & 16) != 0) ? 8 : 0;
        style |= ((StyleFlags & 32) != 0) ? 1 : 0;
        return (System.Drawing.FontStyle)style;
    }

    /// <summary>
    /// When any bit above the low six is set, Version 0 or 1 keeps only bits 0 to 5, so 0xB2A1
    /// becomes 0x21 and IsCondensed and the format checks then return false. Version 2 or higher
    /// keeps the flags unchanged and sets Version to 4.
    /// </summary>
    internal void NormalizeFlags()
    {
        if ((StyleFlags & 0xffc0) != 0)
        {
            if (Version <= 1)
            {
                StyleFlags &= 0x3f;
            }
            else
            {
                Version = 4;
            }
        }
    }
}
