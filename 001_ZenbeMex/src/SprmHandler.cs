/*
 * Decodes paragraph property records from a binary stream into either a paragraph format or a
 * table style's property set. A caller picks the target with ApplyParagraphSource,
 * ApplyParagraphBytes or ApplyTableStyleBytes. Each stores the target in the inherited Properties
 * (and, for paragraphs, the shared ChangeFlags) and then hands the bytes to one BinaryDataReader,
 * which was built with this handler as its decoder. DecodeRecord switches on each record code,
 * reads the operand from Reader and stores it under a numeric property id, while table-placement
 * records update ChangeFlags instead. Codes without a case fall back to a static code-to-property
 * map and otherwise raise a warning.
 */
using System;
using System.Resources;
internal sealed class SprmHandler : TableStylePropertyReader, IBinaryDecoder
{
    /// <summary>
    /// Record codes without their own case in DecodeRecord are looked up here; every mapped code is
    /// read as a signed 16-bit value (see TryReadMappedProperty).
    /// </summary>
    private static readonly BidirectionalMap propertyMap;
    /// <summary>
    /// One reader for the handler's lifetime, so every Apply call reuses it; it is given this
    /// handler as its decoder at construction.
    /// </summary>
    private readonly BinaryDataReader dataReader;
    /// <summary>
    /// Receives table-placement state (in-table, nesting depth, end-of-cell and end-of-row flags);
    /// it may be null, and every case that writes it checks for null first and then skips the
    /// operand.
    /// </summary>
    private ChangeFlags changeFlags;
    internal SprmHandler(DocumentReaderContext context) : base(context)
    {
        // Passes this handler plus the context's avwl and avwn values to the reader.
        dataReader = new BinaryDataReader(this, context.avwl, context.avwn);
    }
    static SprmHandler()
    {
        propertyMap = new BidirectionalMap();
        // Each Link pairs a record code with a property id, so for example record code 17496 is
        // stored as property 1205.
        propertyMap.Link(17496, 1205);
        propertyMap.Link(17497, 1225);
        propertyMap.Link(17495, 1175);
        propertyMap.Link(17494, 1165);
        propertyMap.Link(17493, 1155);
    }
    /// <summary>
    /// Applies a stored paragraph source: its style index first, then its property bytes, then the
    /// revision style preparation.
    /// </summary>
    internal void ApplyParagraphSource(ParagraphSource2 source, ParagraphFormat3 format, ChangeFlags flags)
    {
        // The style index is set before the bytes are decoded because PIstdPermute remaps the
        // current style index and so needs it in place.
        format.cghf(source.cbux());
        ApplyParagraphBytes(source.ebuz(), format, flags);
        TableStylePropertyReader.PrepareRevisionStyle(format);
    }
    /// <summary>
    /// Decodes a raw property byte array into format, writing table-placement state into flags.
    /// </summary>
    internal void ApplyParagraphBytes(byte[] data, ParagraphFormat3 format, ChangeFlags flags)
    {
        // When the context's avws flag is set, nothing is decoded and neither the format nor the
        // flags are touched.
        if (GetContext().avws())
        {
            return;
        }
        // The targets must be set before akga runs, because DecodeRecord writes to Properties and
        // changeFlags while the reader walks the bytes.
        SetTargets(format, flags);
        dataReader.akga(data);
        Finish();
    }
    /// <summary>
    /// Decodes property bytes into the set returned by the style's fiuu; changeFlags is left as it
    /// was, so table-placement records use whatever flags the previous paragraph call set.
    /// </summary>
    internal void ApplyTableStyleBytes(byte[] data, ZenbeMex.TableStyle tableStyle)
    {
        TableStyle = tableStyle;
        Properties = tableStyle.fiuu();
        dataReader.akga(data);
    }
    internal void SetTargets(ParagraphFormat3 format, ChangeFlags flags)
    {
        Properties = format;
        changeFlags = flags;
    }
    internal void Finish()
    {
    }
    /// <summary>
    /// Decodes one record whose operand starts at the reader's current position and is length bytes
    /// long. Every handled case jumps to PTableProps and returns true; only the default branch can
    /// return false, and it does so when the code is unknown.
    /// </summary>
    public bool DecodeRecord(DecodeContext code, DecodeOptions options, int length, System.IO.BinaryReader reader)
    {
        int index;
        int lastIndex;
        int styleIndex;
        int[] styleMap;
        int firstIndex;
        int height;
        bool inTable;
        int rawValue;
        ZenbeMex.LineSpacingRule lineRule;
        int startPosition;
        bool handled;
        // Records for other option kinds are reported as handled without reading any operand
        // bytes.
        if (options != DecodeOptions.Paragraph)
        {
            return true;
        }
        // Stored so that helpers such as ReadBorder, AdjustIndent and ReadNumberRevision read from
        // the same stream.
        Reader = reader;
        // In avws mode only table structural records are decoded; every other record is accepted
        // without reading.
        if (GetContext().avws() && !IsTableStructuralOp(code))
        {
            return true;
        }
        switch (code)
        {
            case DecodeContext.PNLvlAnm:
                // Without the avwr flag the value is ignored and its operand byte is not read.
                if (!GetContext().avwr())
                {
                    goto case DecodeContext.PTableProps;
                }
                GetParagraphFormat().eekw(1642, (int)reader.ReadByte());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PAnld:
                if (!GetContext().avwr())
                {
                    goto case DecodeContext.PTableProps;
                }
                ListOverrideData listData = new ListOverrideData(reader);
                GetParagraphFormat().eekw(1641, listData);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PCnf:
                ReadTableStyleProperties(this, reader, length, NodeKind3.Table);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PIstd:
                styleIndex = Reader.ReadInt16();
                // Out-of-range style indexes are dropped, so the current style stays as it was.
                if (!CharacterScripts.IsWithinLimit(styleIndex))
                {
                    goto case DecodeContext.PTableProps;
                }
                GetParagraphFormat().cghf(styleIndex);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PIstdPermute:
                // An empty permutation record changes nothing.
                if (length == 0)
                {
                    goto case DecodeContext.PTableProps;
                }
                // The first byte is skipped. Two 16-bit bounds follow, then one 16-bit entry for
                // every index from firstIndex to lastIndex.
                reader.ReadByte();
                firstIndex = reader.ReadUInt16();
                lastIndex = reader.ReadUInt16();
                styleMap = new int[lastIndex - firstIndex + 1];
                for (index = 0; index < styleMap.Length; index++)
                {
                    styleMap[index] = reader.ReadUInt16();
                }
                // Only a current index strictly above firstIndex and no higher than lastIndex is
                // remapped. For example, with first 10, last 12 and current 11, the new index is
                // styleMap[1]; a current index of 10 stays unchanged.
                if (GetParagraphFormat().cghe() <= firstIndex || GetParagraphFormat().cghe() > lastIndex)
                {
                    goto case DecodeContext.PTableProps;
                }
                GetParagraphFormat().cghf(styleMap[GetParagraphFormat().cghe() - firstIndex]);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PIncLvl:
                RaiseAlternateWarning(StringTable.cgza(1247577776), (int)code);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PJc80:
                // PJc writes 1020 and clears 1610, so once PJc has been read a later PJc80 cannot
                // override it. PJc80 is also ignored when the context's avwn value is above 217.
                if (Properties.bedl(1020) || (int)GetContext().avwn > 217)
                {
                    goto case DecodeContext.PTableProps;
                }
                Properties.eekw(1610, (ZenbeMex.ParagraphAlignment)(Reader.ReadByte()));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PJc:
                Properties.eekw(1020, (ZenbeMex.ParagraphAlignment)(Reader.ReadByte()));
                Properties.bedi(1610);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PNoSpaceBetweenSameStyle:
                Properties.eekw(1022, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFSideBySide:
                Properties.eekw(1030, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFKeep:
                Properties.eekw(1040, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFKeepFollow:
                Properties.eekw(1050, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFPageBreakBefore:
                Properties.eekw(1060, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFNoLineNumb:
                Properties.eekw(1130, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFNoAutoHyph:
                Properties.eekw(1410, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFWidowControl:
                Properties.eekw(1470, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFKinsoku:
                Properties.eekw(1070, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFWordWrap:
                Properties.eekw(1080, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFOverflowPunct:
                Properties.eekw(1090, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFTopLinePunct:
                Properties.eekw(1100, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFAutoSpaceDE:
                Properties.eekw(1240, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFAutoSpaceDN:
                Properties.eekw(1250, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFInTable:
                // With no flags target the operand byte is left unread.
                if (changeFlags == null)
                {
                    goto case DecodeContext.PTableProps;
                }
                inTable = Reader.ReadByte() == 1;
                // The avwr flag forces the paragraph to count as inside a table whatever the
                // stored byte says.
                if (GetContext().avwr())
                {
                    inTable = true;
                }
                // The depth is set to 1 only if nothing has set it yet, so a depth already stored
                // by PItap is kept.
                if (!inTable || changeFlags.revisionCount != 0)
                {
                    goto case DecodeContext.PTableProps;
                }
                changeFlags.revisionCount = 1;
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFTtp:
                if (changeFlags == null)
                {
                    goto case DecodeContext.PTableProps;
                }
                changeFlags.hasInserted = Reader.ReadByte() == 1;
                goto case DecodeContext.PTableProps;
            case DecodeContext.PSubTableEndOfCell:
                if (changeFlags == null)
                {
                    goto case DecodeContext.PTableProps;
                }
                changeFlags.ctfo = Reader.ReadByte() == 1;
                goto case DecodeContext.PTableProps;
            case DecodeContext.PSubTableEndOfRow:
                if (changeFlags == null)
                {
                    goto case DecodeContext.PTableProps;
                }
                changeFlags.hasDeleted = Reader.ReadByte() == 1;
                goto case DecodeContext.PTableProps;
            case DecodeContext.PItap:
                if (changeFlags == null)
                {
                    goto case DecodeContext.PTableProps;
                }
                changeFlags.revisionCount = Reader.ReadInt32();
                // Depths from 0 to 1000 are kept as read; any other value, such as 5000 or -3, is
                // replaced by 1.
                if (changeFlags.revisionCount >= 0 && changeFlags.revisionCount <= 1000)
                {
                    goto case DecodeContext.PTableProps;
                }
                changeFlags.revisionCount = 1;
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFUsePgsuSettings:
                Properties.eekw(1260, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFAdjustRight:
                Properties.eekw(1270, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PWAlignFont:
                Properties.eekw(1510, (ZenbeMex.BaselineAlignment)(Reader.ReadUInt16()));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFBiDi60:
            case DecodeContext.PFBiDi:
                GetParagraphFormat().cgit(Reader.ReadByte() == 1);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PIlvl:
                Properties.eekw(1110, (int)Reader.ReadByte());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PIlfo:
                firstIndex = Reader.ReadInt16();
                // The value 2047 is stored as 0; every other value is stored as read.
                if (firstIndex == 2047)
                {
                    firstIndex = 0;
                }
                Properties.eekw(1120, firstIndex);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDxaLeft80:
                // The indent is validated first; an invalid value is not stored and raises a
                // warning instead.
                SetIndentIfValid(1620, Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDxaRight80:
                Properties.eekw(1630, (int)Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDxaLeft:
                SetIndentIfValid(1160, Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDxaRight:
                Properties.eekw(1150, (int)Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDxaLeft1:
                SetIndentIfValid(1170, Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDxaLeft180:
                SetIndentIfValid(1640, Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PNest:
                // PNest and PNestEx add a signed delta to the current left indent rather than
                // replacing it.
                AdjustIndent(1620);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PNestEx:
                AdjustIndent(1160);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFBeforeAuto:
                Properties.eekw(1210, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFAfterAuto:
                Properties.eekw(1230, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDyaBefore:
                Properties.eekw(1200, (int)Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDyaAfter:
                Properties.eekw(1220, (int)Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDyaLine:
                {
                    rawValue = Reader.ReadInt16();
                    bool isMultiple = Reader.ReadInt16() != 0;
                    // The sign of the first value chooses the rule and its magnitude is stored.
                    // For example, 240 with a nonzero second value gives Multiple 240, 240 with
                    // zero gives AtLeast 240, and -360 gives Exactly 360.
                    if (rawValue >= 0)
                    {
                        lineRule = isMultiple ? ZenbeMex.LineSpacingRule.Multiple : ZenbeMex.LineSpacingRule.AtLeast;
                    }
                    else
                    {
                        lineRule = ZenbeMex.LineSpacingRule.Exactly;
                    }
                    Properties.eekw(1650, new FieldInfo2(System.Math.Abs(rawValue), lineRule));
                    goto case DecodeContext.PTableProps;
                }
            case DecodeContext.PDxaWidth:
                Properties.eekw(1310, (int)Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PWHeightAbs:
                height = Reader.ReadInt16();
                // Positive heights are exact. Negative heights are minimums whose size is the
                // value with the sign bit masked off: raw 0x82D0 reads as -32048, and masking it
                // gives 720. Zero means automatic height.
                if (height > 0)
                {
                    Properties.eekw(1430, new RowHeight(ZenbeMex.HeightRule.Exactly, height));
                    goto case DecodeContext.PTableProps;
                }
                if (height < 0)
                {
                    Properties.eekw(1430, new RowHeight(ZenbeMex.HeightRule.AtLeast, height & 0x7FFF));
                    goto case DecodeContext.PTableProps;
                }
                Properties.eekw(1430, new RowHeight(ZenbeMex.HeightRule.Auto, 0));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDxaAbs:
                // Alignment and position share this record; the helper is given both target ids,
                // 1292 and 1290.
                ReadHorizontalAlignAt(1292, 1290);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDyaAbs:
                ReadVerticalAlignAt(1302, 1300);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFLockAnchor:
                Properties.eekw(1520, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PPc:
                ReadPackedAlignments(1320, 1330);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PWr:
                Properties.eekw(1340, (ZenbeMex.Drawing.WrapType)(Reader.ReadByte()));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDyaFromText:
                Properties.eekw(1490, (int)Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDxaFromText:
                Properties.eekw(1500, (int)Reader.ReadInt16());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFrameTextFlow:
                Properties.eekw(1480, (ZenbeMex.TextOrientation)(Reader.ReadInt16()));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PCrLf:
                RaiseAlternateWarning(StringTable.cgza(1247577776), (int)code);
                goto case DecodeContext.PTableProps;
            // The Top, Left, Right, Bottom, Between and Bar records of each border generation
            // write the same six ids (1350, 1360, 1380, 1370, 1390, 1400) and differ only in the
            // BorderKind used to decode the operand.
            case DecodeContext.PBrcTop10:
                ReadBorder(1350, BorderKind.Brc10);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcLeft10:
                ReadBorder(1360, BorderKind.Brc10);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcRight10:
                ReadBorder(1380, BorderKind.Brc10);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBottom10:
                ReadBorder(1370, BorderKind.Brc10);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBetween10:
                ReadBorder(1390, BorderKind.Brc10);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBar10:
                ReadBorder(1400, BorderKind.Brc10);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcTop60:
                ReadBorder(1350, BorderKind.Brc60);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcLeft60:
                ReadBorder(1360, BorderKind.Brc60);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcRight60:
                ReadBorder(1380, BorderKind.Brc60);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBottom60:
                ReadBorder(1370, BorderKind.Brc60);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBetween60:
                ReadBorder(1390, BorderKind.Brc60);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBar60:
                ReadBorder(1400, BorderKind.Brc60);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcTop80:
                ReadBorder(1350, BorderKind.Brc80);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcLeft80:
                ReadBorder(1360, BorderKind.Brc80);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBottom80:
                ReadBorder(1370, BorderKind.Brc80);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcRight80:
                ReadBorder(1380, BorderKind.Brc80);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBetween80:
                ReadBorder(1390, BorderKind.Brc80);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBar80:
                ReadBorder(1400, BorderKind.Brc80);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcTop:
                ReadBorder(1350, BorderKind.Brc2000);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcLeft:
                ReadBorder(1360, BorderKind.Brc2000);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBottom:
                ReadBorder(1370, BorderKind.Brc2000);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcRight:
                ReadBorder(1380, BorderKind.Brc2000);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBetween:
                ReadBorder(1390, BorderKind.Brc2000);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PBrcBar:
                ReadBorder(1400, BorderKind.Brc2000);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PShd:
                ReadShadingAt(1460);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PShdEx:
                ReadAltShadingAt(1460);
                goto case DecodeContext.PTableProps;
            case DecodeContext.POutLvl:
                Properties.eekw(1280, (ZenbeMex.OutlineLevel)(Reader.ReadByte()));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PDcs:
                // The low three bits give the drop-cap position and the next five bits are stored
                // under 1450. For example, 0x1A gives position 2 and value 3.
                rawValue = Reader.ReadInt16();
                Properties.eekw(1440, (ZenbeMex.DropCapPosition)(rawValue & 7));
                Properties.eekw(1450, ((rawValue & 0xf8) >> 3));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PChgTabs:
            case DecodeContext.PChgTabsWithTolerance:
                // A tab-stop collection is created on first use so that later tab records add to
                // the same collection.
                if (GetParagraphFormat().cgic() == null)
                {
                    GetParagraphFormat().cghf(new ZenbeMex.TabStopCollection());
                }
                startPosition = (int)(Reader.BaseStream.Position);
                TabStopsSerializer.ReadTabStops(Reader, GetParagraphFormat().cgic(), code == DecodeContext.PChgTabsWithTolerance, GetWarningCallback());
                // If the serializer did not use exactly length bytes, a warning is raised and the
                // stream is moved to the record's end so the next record starts in the right
                // place. For example, start 100 and length 12 ending at 108 is moved to 112.
                if (startPosition + length == Reader.BaseStream.Position)
                {
                    goto case DecodeContext.PTableProps;
                }
                RaiseTypedWarning(ZenbeMex.WarningType.UnexpectedContent, StringTable.cgza(1247577682));
                Reader.BaseStream.Position = (System.Int64)(startPosition + length);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PRsid:
                Properties.eekw(1580, (int)Reader.ReadInt32());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PPropRMark:
                // The revision entry is read into a new, separate ParagraphFormat3 rather than
                // into the current target.
                ReadRevisionEntryInto(new ParagraphFormat3(), false);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PWall:
                // When the flag byte is true and aqxv is set, Properties is replaced by
                // aqxv().clsr(), and every later record in this run writes to that object.
                if (!Reader.ReadBoolean() || Properties.aqxv() == null)
                {
                    goto case DecodeContext.PTableProps;
                }
                Properties = Properties.aqxv().clsr();
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFNumRMIns:
                // cghl is called before cghy is used in both list-revision cases.
                GetParagraphFormat().cghl();
                GetParagraphFormat().cghy().epuz(reader.ReadByte() != 0);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PNumRM:
                GetParagraphFormat().cghl();
                ReadNumberRevision(GetParagraphFormat().cghy(), length);
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFMirrorIndents:
                Properties.eekw(1145, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PFNoAllowOverlap:
                Properties.eekw(1660, (Reader.ReadByte() == 1));
                goto case DecodeContext.PTableProps;
            case DecodeContext.PIpgp:
                Properties.eekw(1585, (int)Reader.ReadInt32());
                goto case DecodeContext.PTableProps;
            case DecodeContext.PTtwo:
                Properties.eekw(1590, (ItemKind)(Reader.ReadByte()));
                goto case DecodeContext.PTableProps;
            default:
                {
                    // A mapped code reads a signed 16-bit value. An unmapped nonzero code raises a
                    // warning and returns false, and its operand is not read here.
                    handled = TryReadMappedProperty(code, reader);
                    if (!handled && code != 0)
                    {
                        RaiseDocWarning(StringTable.cgza(1247577652), (int)code);
                    }
                    return handled;
                }
            case DecodeContext.PTableProps:
            case DecodeContext.PTIstdInfo:
                return true;
        }
    }
    private bool TryReadMappedProperty(DecodeContext code, System.IO.BinaryReader reader)
    {
        // int.MinValue is the map's "no entry" result.
        int propertyId = propertyMap.Forward((int)code);
        if (propertyId != int.MinValue)
        {
            GetParagraphFormat().eekw(propertyId, (int)reader.ReadInt16());
            return true;
        }
        return false;
    }
    private void SetIndentIfValid(int propertyId, int value)
    {
        // Validity is judged for the Doc load format. A rejected value is reported in the warning
        // and is not stored.
        if (ParagraphFormat3.cghf(value, ZenbeMex.LoadFormat.Doc))
        {
            GetParagraphFormat()[propertyId] = value;
            return;
        }
        RaiseDocWarning(StringTable.cgza(1247577568), value);
    }
    private void AdjustIndent(int propertyId)
    {
        // The delta is signed and the sum never drops below zero. For example, 720 plus -1000
        // stores 0, and 720 plus 360 stores 1080.
        int delta = Reader.ReadInt16();
        int result = (int)Properties.eeky(propertyId) + delta;
        Properties.eekw(propertyId, (result < 0) ? 0 : result);
    }
    private void ReadNumberRevision(ListFormat2 listFormat, int length)
    {
        // A length other than 128 only raises a warning; the fields are still read in the same
        // fixed layout.
        if (length != 128)
        {
            RaiseTypedWarning(ZenbeMex.WarningType.UnexpectedContent, StringTable.cgza(1247577523));
        }
        // Layout: a flag byte, one skipped byte, a 16-bit value passed through the context's avwm,
        // a date read by DateFormatter2, then nine level bytes, nine number-style bytes, one
        // skipped 16-bit value and nine 32-bit values, followed by a name read with length - 64.
        int flag = Reader.ReadByte();
        listFormat.epva(flag != 0);
        Reader.ReadByte();
        listFormat.erfb(GetContext().avwm.euzu(Reader.ReadInt16()));
        listFormat.erfb(DateFormatter2.cxll(Reader));
        for (int level = 0; level < 9; level++)
        {
            listFormat.epvd()[level] = Reader.ReadByte();
        }
        for (int level = 0; level < 9; level++)
        {
            listFormat.epve()[level] = (ZenbeMex.NumberStyle)(Reader.ReadByte());
        }
        Reader.ReadInt16();
        for (int level = 0; level < 9; level++)
        {
            listFormat.epvf()[level] = Reader.ReadInt32();
        }
        listFormat.epuz(NameReader.cqfl(Reader, length - 64));
    }
    private ParagraphFormat3 GetParagraphFormat()
    {
        // Casts Properties, so it assumes the current target is a ParagraphFormat3.
        return ((ParagraphFormat3)(Properties));
    }
}
