/*
 * Applies binary section property modifiers (sprms) to a SectionProperties target.
 * ApplyBinarySprms stores the target in the shared properties field, lets SprmReader walk the byte
 * array and call back ReadRecord for each modifier, and then normalizes the result. ReadRecord
 * reads each section sprm's operand from the reader it is given and sets the matching attribute
 * key, converting flags, enums and counts. Column width and spacing entries grow the column
 * collection on demand. Non-section sprms are accepted without being read, and unknown codes are
 * reported and refused.
 */
using ZenbeMex.XAttr;
internal sealed class SectionSprmReader : SectionPropertiesBase, IRecordReader
{
    private readonly SprmReader sprmReader;

    internal SectionSprmReader(LoadContext context) : base(context)
    {
        // The reader calls back into this instance through IRecordReader for each modifier it
        // parses.
        sprmReader = new SprmReader(this, null, context.stream);
    }

    internal void ApplyBinarySprms(byte[] sprms, SectionProperties target)
    {
        // When the load context reports load options enabled, nothing is applied and the target is
        // left unchanged.
        if (GetLoadContext().IsLoadOptionsEnabled())
        {
            return;
        }
        // properties must be set before ApplySprms, since ReadRecord writes into it during the
        // callbacks.
        properties = target;
        sprmReader.ApplySprms(sprms);
        SectionPropertiesBase.Normalize((ColumnPropertySource)target);
    }

    bool IRecordReader.ReadRecord(SprmCode code, SprmType type, int length, System.IO.BinaryReader binaryReader)
    {
        // Non-section sprms return true without their operand being read here; only the default
        // case below returns false.
        if (type != SprmType.Section)
        {
            return true;
        }
        // Stored in the inherited reader field before any case reads an operand.
        reader = binaryReader;
        int borderProperties;
        bool restart;
        byte alignment;
        SectionProperties revision;
        ColumnCollection columns;
        switch(code)
        {
            case SprmCode.ScnsPgn:
            properties.SetAttr(2020, (ZenbeMex.ChapterPageSeparator)reader.ReadByte());
            break;
            case SprmCode.SHeadingPgn:
            properties.SetAttr(2190, (int)reader.ReadByte());
            break;
            case SprmCode.SFEvenlySpaced:
            // Boolean operands are decoded per sprm: most test == 1, some test != 0, and SFEndnote
            // stores != 1.
            properties.SetAttr(2360, reader.ReadByte() == 1);
            break;
            case SprmCode.SFProtected:
            properties.SetAttr(2390, reader.ReadByte() == 1);
            break;
            case SprmCode.SDmBinFirst:
            properties.SetAttr(2070, (int)reader.ReadInt16());
            break;
            case SprmCode.SDmBinOther:
            properties.SetAttr(2080, (int)reader.ReadInt16());
            break;
            case SprmCode.SBkc:
            properties.SetAttr(2030, (ZenbeMex.SectionStart)reader.ReadByte());
            break;
            case SprmCode.SFTitlePage:
            properties.SetAttr(2040, reader.ReadByte() != 0);
            break;
            case SprmCode.SColumns:
            // The attribute is stored as the operand plus one, so an operand of 1 becomes 2.
            properties.SetAttr(2350, reader.ReadInt16() + 1);
            break;
            case SprmCode.SDxaColumns:
            properties.SetAttr(2370, (int)reader.ReadInt16());
            break;
            case SprmCode.SNfcPgn:
            properties.SetAttr(2010, (ZenbeMex.NumberStyle)reader.ReadByte());
            break;
            case SprmCode.SFPgnRestart:
            restart = reader.ReadByte() == 1;
            properties.SetAttr(2050, restart);
            // A restart also sets attribute 2200, the key the page-start sprms write, to 0.
            if (restart)
            {
                properties.SetAttr(2200, 0);
            }
            break;
            case SprmCode.SFEndnote:
            properties.SetAttr(2100, reader.ReadByte() != 1);
            break;
            case SprmCode.SLnc:
            properties.SetAttr(2110, (ZenbeMex.LineNumberRestartMode)reader.ReadByte());
            break;
            case SprmCode.SNLnnMod:
            properties.SetAttr(2120, (int)reader.ReadInt16());
            break;
            case SprmCode.SDxaLnn:
            // Read unsigned, so values up to 65535 stay positive; the next two header distances
            // are read the same way.
            properties.SetAttr(2400, (int)reader.ReadUInt16());
            break;
            case SprmCode.SDyaHdrTop:
            properties.SetAttr(2320, (int)reader.ReadUInt16());
            break;
            case SprmCode.SDyaHdrBottom:
            properties.SetAttr(2330, (int)reader.ReadUInt16());
            break;
            case SprmCode.SLBetween:
            properties.SetAttr(2060, reader.ReadByte() == 1);
            break;
            case SprmCode.SVjc:
            alignment = reader.ReadByte();
            // Values above 3 are read but dropped, leaving the attribute unset.
            if (alignment <= 3)
            {
                properties.SetAttr(2340, (ZenbeMex.PageVerticalAlignment)alignment);
            }
            break;
            case SprmCode.SLnnMin:
            // Stored as the operand plus one, like SColumns.
            properties.SetAttr(2180, reader.ReadInt16() + 1);
            break;
            case SprmCode.SPgnStart97:
            // SPgnStart97 reads a 16-bit operand and SPgnStart a 32-bit one, and both write
            // attribute 2200.
            properties.SetAttr(2200, (int)reader.ReadInt16());
            break;
            case SprmCode.SPgnStart:
            properties.SetAttr(2200, reader.ReadInt32());
            break;
            case SprmCode.SBOrientation:
            properties.SetAttr(2210, (ZenbeMex.Orientation)reader.ReadByte());
            break;
            case SprmCode.SFRTLGutter:
            properties.SetAttr(2410, reader.ReadByte() == 1);
            break;
            case SprmCode.SXaPage:
            properties.SetAttr(2260, (int)reader.ReadInt16());
            break;
            case SprmCode.SYaPage:
            properties.SetAttr(2270, (int)reader.ReadInt16());
            break;
            case SprmCode.SDxaLeft:
            properties.SetAttr(2280, (int)reader.ReadInt16());
            break;
            case SprmCode.SDxaRight:
            properties.SetAttr(2290, (int)reader.ReadInt16());
            break;
            case SprmCode.SDyaTop:
            properties.SetAttr(2300, (int)reader.ReadInt16());
            break;
            case SprmCode.SDyaBottom:
            properties.SetAttr(2310, (int)reader.ReadInt16());
            break;
            case SprmCode.SDzaGutter:
            properties.SetAttr(2312, (int)reader.ReadInt16());
            break;
            case SprmCode.SDmPaperReq:
            properties.SetAttr(2090, (int)reader.ReadInt16());
            break;
            case SprmCode.SBrcTop80:
            // The 80 and non-80 border sprms share attribute keys and differ only in the
            // BorderKind2 passed to ReadBorder.
            ReadBorder(2130, BorderKind2.Brc80);
            break;
            case SprmCode.SBrcLeft80:
            ReadBorder(2140, BorderKind2.Brc80);
            break;
            case SprmCode.SBrcBottom80:
            ReadBorder(2150, BorderKind2.Brc80);
            break;
            case SprmCode.SBrcRight80:
            ReadBorder(2160, BorderKind2.Brc80);
            break;
            case SprmCode.SBrcTop:
            ReadBorder(2130, BorderKind2.Brc);
            break;
            case SprmCode.SBrcLeft:
            ReadBorder(2140, BorderKind2.Brc);
            break;
            case SprmCode.SBrcBottom:
            ReadBorder(2150, BorderKind2.Brc);
            break;
            case SprmCode.SBrcRight:
            ReadBorder(2160, BorderKind2.Brc);
            break;
            case SprmCode.SPgbProp:
            borderProperties = reader.ReadUInt16();
            // The 16-bit operand packs three fields: bits 0-2 give applies-to, bits 3-4 give a
            // flag that is true only when both bits are 0, and bits 5-7 give distance-from. For
            // 0x0025 this yields applies-to 5, flag true and distance-from 1.
            properties.SetAttr(2220, (ZenbeMex.PageBorderAppliesTo)(borderProperties & 7));
            properties.SetAttr(2230, (borderProperties & 24) >> 3 == 0);
            properties.SetAttr(2240, (ZenbeMex.PageBorderDistanceFrom)((borderProperties & 224) >> 5));
            break;
            case SprmCode.SDxtCharSpace:
            properties.SetAttr(2420, reader.ReadInt32());
            break;
            case SprmCode.SDyaLinePitch:
            properties.SetAttr(2170, (int)reader.ReadInt16());
            break;
            case SprmCode.SClm:
            properties.SetAttr(2430, (ZenbeMex.SectionLayoutMode)reader.ReadInt16());
            break;
            case SprmCode.STextFlow:
            properties.SetAttr(2440, (TextDirection)reader.ReadInt16());
            break;
            case SprmCode.SFBiDi60:
            // Both BiDi sprm codes map to the same attribute.
            case SprmCode.SFBiDi:
            properties.SetAttr(2450, reader.ReadByte() == 1);
            break;
            case SprmCode.SDxaColWidth:
            // The first byte is the zero-based column index; GetColumn adds empty columns until
            // that index exists, and then the 16-bit twips value is written to it.
            int widthIndex = reader.ReadByte();
            GetColumn(widthIndex).SetWidthInTwips((int)reader.ReadInt16());
            break;
            case SprmCode.SDxaColSpacing:
            int spacingIndex = reader.ReadByte();
            GetColumn(spacingIndex).SetSpaceAfterInTwips((int)reader.ReadInt16());
            break;
            case SprmCode.SRsid:
            properties.SetAttr(2250, reader.ReadInt32());
            break;
            case SprmCode.SPropRMark:
            revision = new SectionProperties();
            // No operand is read here. A fresh SectionProperties holding only a clone of the
            // current column collection, when there is one, is passed to ApplyRevision.
            columns = properties[2380] as ColumnCollection;
            if (columns != null)
            {
                ColumnCollection columnsCopy = (ColumnCollection)((IFlagged)columns).Clone();
                revision.SetAttr(2380, columnsCopy);
            }
            ApplyRevision((ColumnPropertySource)revision);
            break;
            case SprmCode.SWall:
            // The one-byte operand is consumed and ignored.
            reader.ReadByte();
            break;
            case SprmCode.SGprfIhdt:
            properties.SetAttr(2650, (HeaderFooterFlags)reader.ReadByte());
            break;
            case SprmCode.SFpc:
            properties.SetAttr(2500, (ZenbeMex.Notes.FootnotePosition)reader.ReadByte());
            break;
            case SprmCode.SRncFtn:
            properties.SetAttr(2510, (ZenbeMex.Notes.FootnoteNumberingRule)reader.ReadByte());
            break;
            case SprmCode.SRncEdn:
            properties.SetAttr(2610, (ZenbeMex.Notes.FootnoteNumberingRule)reader.ReadByte());
            break;
            case SprmCode.SNFtn:
            properties.SetAttr(2520, (int)reader.ReadInt16());
            break;
            case SprmCode.SNfcFtnRef:
            properties.SetAttr(2530, (ZenbeMex.NumberStyle)reader.ReadInt16());
            break;
            case SprmCode.SNEdn:
            properties.SetAttr(2620, (int)reader.ReadInt16());
            break;
            case SprmCode.SNfcEdnRef:
            properties.SetAttr(2630, (ZenbeMex.NumberStyle)reader.ReadInt16());
            break;
            case SprmCode.SOlstAnm:
            // Reported as ignored without its operand being read, yet it still returns true.
            WarnIgnored(StringTable2.Lookup(-2076334176), new object[]{
                (int)code});
            break;
            default:
            // Unknown codes are reported and return false, the only path that does.
            WarnUnsupported(StringTable2.Lookup(-2076335976), new object[]{
                (int)code});
            return false;
        }

        return true;
    }

    private ColumnCollection GetColumns()
    {
        object value = properties.GetAttr(2380);
        // The column collection is created and stored on first use, so later calls share the same
        // collection.
        if (value == null)
        {
            value = new ColumnCollection();
            properties.SetAttr(2380, value);
        }

        return value as ColumnCollection;
    }

    private ZenbeMex.TextColumn GetColumn(int index)
    {
        ColumnCollection columns = GetColumns();
        // Pads with new columns up to index; for index 2 on an empty collection, three columns are
        // added.
        while (columns.GetColumnCount() <= index)
        {
            columns.AddColumn(new ZenbeMex.TextColumn());
        }

        return columns[index];
    }
}
