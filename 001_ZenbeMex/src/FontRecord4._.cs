/// <summary>
/// Holds one fixed-layout font metrics record. The constructor reads it field by field from an
/// EndianBinaryReader, and WriteTo emits it in the same order. Version decides how much of the tail
/// exists: version 0 stops after EmHeight, version 1 adds the two code-page words, and version 2
/// and above add MinExtent through MaxContext. The remaining methods read or adjust the Selection
/// bits.
/// </summary>
internal sealed class FontRecord4 : ByteSerializer2
{
    internal ushort Version;
    internal short AverageCharWidth;
    internal ushort Weight;
    internal ushort WidthClass;
    internal Weight TypeFlags;
    internal short SubscriptXSize;
    internal short SubscriptYSize;
    internal short SubscriptXOffset;
    internal short SubscriptYOffset;
    internal short Padding;
    internal short SuperscriptYSize;
    internal short SuperscriptXOffset;
    internal short SuperscriptYOffset;
    internal short StrikeoutSize;
    internal short StrikeoutPosition;
    internal short FamilyClass;
    internal ByteValue Panose;
    internal FourPartId UnicodeRanges;
    internal byte[] VendorId;
    internal ushort Selection;
    internal ushort Code;
    internal ushort Category;
    internal short TypoAscender;
    internal short TypoDescender;
    internal short ItalicAngle;
    internal short EmWidth;
    internal short EmHeight;
    internal short MinExtent;
    internal short MaxExtent;
    internal ushort MarkOne;
    internal ushort MarkTwo;
    internal ushort MaxContext;
    /// <summary>
    /// Kept when a version 0 record stops before the code-page words; fields that are never read
    /// keep their default values.
    /// </summary>
    internal TwoPartId CodePageRanges = TwoPartId.ergh;

    internal FontRecord4(EndianBinaryReader reader)
    {
        this.Version = reader.ReadUInt16();
        this.AverageCharWidth = reader.ReadInt16();
        this.Weight = reader.ReadUInt16();
        this.WidthClass = reader.ReadUInt16();
        this.TypeFlags = new Weight(reader.ReadUInt16());
        this.SubscriptXSize = reader.ReadInt16();
        this.SubscriptYSize = reader.ReadInt16();
        this.SubscriptXOffset = reader.ReadInt16();
        this.SubscriptYOffset = reader.ReadInt16();
        this.Padding = reader.ReadInt16();
        this.SuperscriptYSize = reader.ReadInt16();
        this.SuperscriptXOffset = reader.ReadInt16();
        this.SuperscriptYOffset = reader.ReadInt16();
        this.StrikeoutSize = reader.ReadInt16();
        this.StrikeoutPosition = reader.ReadInt16();
        this.FamilyClass = reader.ReadInt16();
        // Ten bytes are read as one block. The four 32-bit words that follow make up
        // UnicodeRanges, and WriteTo emits them again through its four accessors in the same
        // order.
        this.Panose = new ByteValue(reader.ReadBytes(10));
        uint range1 = reader.ReadUInt32();
        uint range2 = reader.ReadUInt32();
        uint range3 = reader.ReadUInt32();
        uint range4 = reader.ReadUInt32();
        this.UnicodeRanges = new FourPartId(range1, range2, range3, range4);
        this.VendorId = reader.ReadBytes(4);
        this.Selection = reader.ReadUInt16();
        this.Code = reader.ReadUInt16();
        this.Category = reader.ReadUInt16();
        this.TypoAscender = reader.ReadInt16();
        this.TypoDescender = reader.ReadInt16();
        this.ItalicAngle = reader.ReadInt16();
        this.EmWidth = reader.ReadInt16();
        this.EmHeight = reader.ReadInt16();
        // The two shorts are added as ints, so 0 and 0, or 100 and -100, both throw before any
        // version-dependent field is read.
        if (this.EmWidth + this.EmHeight == 0)
            throw new System.InvalidOperationException(StringTable2.Lookup(-2076915671));
        if (this.Version <= 0)
            return;
        uint codePage1 = reader.ReadUInt32();
        uint codePage2 = reader.ReadUInt32();
        this.CodePageRanges = new TwoPartId(codePage1, codePage2);
        // Version 1 ends after the code-page words; versions 2 and above read five more fields.
        if (this.Version <= 1)
            return;
        this.MinExtent = reader.ReadInt16();
        this.MaxExtent = reader.ReadInt16();
        this.MarkOne = reader.ReadUInt16();
        this.MarkTwo = reader.ReadUInt16();
        this.MaxContext = reader.ReadUInt16();
    }

    /// <summary>
    /// Tests bit 7 (mask 128) of Selection through BitOperations2.AnyBitSet.
    /// </summary>
    internal bool IsFlagSet()
    {
        return BitOperations2.AnyBitSet(this.Selection, (ushort)128);
    }

    internal bool IsFirstKind()
    {
        // The three kind checks all require Version 0 and compare the high byte of Selection. For
        // example, Selection 0xB200 shifts to 178, which satisfies IsFirstKind.
        return (int)this.Version == 0 && (int)this.Selection >> 8 == 178;
    }

    internal bool IsSecondKind()
    {
        return (int)this.Version == 0 && (int)this.Selection >> 8 == 179;
    }

    internal bool IsThirdKind()
    {
        return (int)this.Version == 0 && (int)this.Selection >> 8 == 177;
    }

    /// <summary>
    /// Maps Selection bits to System.Drawing.FontStyle: bit 0 to Italic (2), bit 1 to Underline
    /// (4), bit 4 to Strikeout (8) and bit 5 to Bold (1). Selection 0x21 sets bits 0 and 5, giving
    /// 2 | 1, which is Bold | Italic.
    /// </summary>
    internal System.Drawing.FontStyle GetFontStyle()
    {
        int style = 0 | (((int)this.Selection & 1) != 0 ? 2 : 0) | (((int)this.Selection & 2) != 0 ? 4 : 0) | (((int)this.Selection & 16) != 0 ? 8 : 0);
        int bold;
        if (((int)this.Selection & 32) == 0)
            bold = 0;
        else
            bold = 1;
        return (System.Drawing.FontStyle)(style | bold);
    }

    /// <summary>
    /// Uses the same field order and the same version cut-offs as the constructor, so the written
    /// layout follows the read layout field for field.
    /// </summary>
    internal override void WriteTo(RecordWriter5 writer)
    {
        writer.dtek(this.Version);
        writer.dtej((int)this.AverageCharWidth);
        writer.dtek(this.Weight);
        writer.dtek(this.WidthClass);
        writer.dtek(this.TypeFlags.alwg());
        writer.dtej((int)this.SubscriptXSize);
        writer.dtej((int)this.SubscriptYSize);
        writer.dtej((int)this.SubscriptXOffset);
        writer.dtej((int)this.SubscriptYOffset);
        writer.dtej((int)this.Padding);
        writer.dtej((int)this.SuperscriptYSize);
        writer.dtej((int)this.SuperscriptXOffset);
        writer.dtej((int)this.SuperscriptYOffset);
        writer.dtej((int)this.StrikeoutSize);
        writer.dtej((int)this.StrikeoutPosition);
        writer.dtej((int)this.FamilyClass);
        writer.dtei(this.Panose.duii());
        writer.dtei(this.UnicodeRanges.ddge());
        writer.dtei(this.UnicodeRanges.ddgf());
        writer.dtei(this.UnicodeRanges.ddgg());
        writer.dtei(this.UnicodeRanges.ddgh());
        writer.dtei(this.VendorId);
        writer.dtek(this.Selection);
        writer.dtek(this.Code);
        writer.dtek(this.Category);
        writer.dtej((int)this.TypoAscender);
        writer.dtej((int)this.TypoDescender);
        writer.dtej((int)this.ItalicAngle);
        writer.dtej((int)this.EmWidth);
        writer.dtej((int)this.EmHeight);
        if (this.Version <= 0)
            return;
        writer.dtei(this.CodePageRanges.ergi());
        writer.dtei(this.CodePageRanges.ergj());
        if (this.Version <= 1)
            return;
        writer.dtej((int)this.MinExtent);
        writer.dtej((int)this.MaxExtent);
        writer.dtek(this.MarkOne);
        writer.dtek(this.MarkTwo);
        writer.dtek(this.MaxContext);
    }

    /// <summary>
    /// Mask -64 keeps bits 6 and up of the widened Selection. If any of them is set, versions above
    /// 1 are raised to 4 and keep those bits, while versions 0 and 1 have Selection cut to its low
    /// six bits: 0x0141 becomes 0x0001.
    /// </summary>
    internal void NormalizeFlags()
    {
        if (((int)this.Selection & -64) != 0)
        {
            if (this.Version > (ushort)1)
            {
                this.Version = (ushort)4;
            }
            else
            {
                this.Selection = (ushort)((uint)this.Selection & 63U);
            }
        }
    }
}
