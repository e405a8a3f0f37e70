/*
 * Decodes binary table property records into property collections, either the RowFormat of a table
 * row or a table style and its conditional styles. ReadTableProperties runs InitializeTable, hands
 * the bytes to the BinaryDataReader built with this object as its decoder, then runs FinishTable.
 * ReadTableStyle points Properties at the style's collection instead and copies two keys into row
 * formats afterwards. DecodeRecord handles one record: it lets the RowCollection try it first,
 * then switches on the op, reads the operands and stores results under numeric keys of Properties.
 * Properties is the shared target; ReadWall swaps it and FinishTable restores it.
 */
using System;
using System.IO;

internal sealed class TablePropertyReader : TableStylePropertyReader, IBinaryDecoder
{
    /// <summary>
    /// A width type byte of 19 is read as Points in ReadPreferredWidth.
    /// </summary>
    private const int LegacyPointsWidthType = 19;

    /// <summary>
    /// Keeps the format given to InitializeTable so FinishTable can point Properties back at it
    /// after ReadWall has replaced it.
    /// </summary>
    private RowFormat rowFormat;

    /// <summary>
    /// Last TDxaLeft value for the current table; InitializeTable resets it to 0.
    /// </summary>
    private int leftOffset;

    private readonly BinaryDataReader dataReader;

    /// <summary>
    /// Created fresh by InitializeTable for each table; it stays null until then, which
    /// DecodeRecord checks before delegating.
    /// </summary>
    private RowCollection rows;

    internal TablePropertyReader(DocumentReaderContext context)
        : base(context)
    {
        dataReader = new BinaryDataReader(this, context.Options, context.FileVersion);
    }

    /// <summary>
    /// The three calls must run in this order: records read before InitializeTable would land in
    /// the previous target, and FinishTable expects the cells built during decoding.
    /// </summary>
    internal void ReadTableProperties(byte[] data, RowFormat format)
    {
        InitializeTable(format);
        dataReader.Decode(data);
        FinishTable();
    }

    /// <summary>
    /// No InitializeTable runs here, so rows keeps whatever it held before; when still null,
    /// DecodeRecord skips delegating to it.
    /// </summary>
    internal void ReadTableStyle(byte[] data, ZenbeMex.TableStyle style)
    {
        TableStyle = style;
        Properties = style.GetProperties();
        dataReader.Decode(data);
        // After decoding, key 4005 is dropped from the style, and key 4360 (the TFCantSplit value)
        // is copied into the style's row format.
        style.GetProperties().Remove(4005);
        style.SetRowFormat(CopyRowProperty(style.GetProperties(), style.GetRowFormat(), 4360));
        foreach (ZenbeMex.ConditionalStyle conditionalStyle in style.ConditionalStyles.GetDefinedStyles())
        {
            // Each defined conditional style gets key 4040, the TTableHeader value, copied into
            // its own row format.
            conditionalStyle.SetRowFormat(CopyRowProperty(conditionalStyle.GetProperties(), conditionalStyle.GetRowFormat(), 4040));
        }
    }

    internal void InitializeTable(RowFormat format)
    {
        Properties = format;
        rowFormat = format;
        leftOffset = 0;
        rows = new RowCollection(GetContext().FileVersion);
        // Sets 4140 to Default2003 up front, so a table without a TTlp record keeps that value and
        // one with it overwrites it.
        GetRowFormat().SetValue(4140, ZenbeMex.Tables.TableStyleOptions.Default2003);
    }

    internal void FinishTable()
    {
        Properties = rowFormat;
        // A table that decoded no cells raises a document warning but is still kept.
        if (GetCells() == null || GetCells().Count() == 0)
        {
            RaiseDocWarning(StringTable.GetString(1247575548), Array.Empty<object>());
        }
    }

    /// <summary>
    /// Returns true when the record was handled or deliberately ignored and false for an op this
    /// reader does not know. Records of other DecodeOptions are ignored with true. In skipping mode
    /// only structural ops get through, and RowCollection gets first claim on every record.
    /// </summary>
    public bool DecodeRecord(DecodeContext op, DecodeOptions options, int length, BinaryReader reader)
    {
        if (options != DecodeOptions.TableProperties)
        {
            return true;
        }
        // Helper methods read through Reader, so the current stream is stored before any case
        // runs.
        Reader = reader;
        if (GetContext().IsSkippingProperties() && !IsTableStructuralOp(op))
        {
            return true;
        }
        if (rows != null && ((IBinaryDecoder)rows).DecodeRecord(op, options, length, reader))
        {
            return true;
        }
        switch (op)
        {
            case DecodeContext.TDefTable:
                DefineTable(length);
                break;
            case DecodeContext.TInsert:
                InsertCells();
                break;
            case DecodeContext.TIstd:
                GetRowFormat().SetStyleIndex(reader.ReadUInt16());
                break;
            case DecodeContext.TCnf:
                ReadTableStyleProperties(this, reader, length, NodeKind3.TableCell);
                break;
            case DecodeContext.TCellShdStyle:
                ReadCellShading();
                break;
            case DecodeContext.TCHorzBands:
                Properties.SetValue(4500, (int)reader.ReadByte());
                break;
            case DecodeContext.TCVertBands:
                Properties.SetValue(4510, (int)reader.ReadByte());
                break;
            case DecodeContext.TCellBrcTopStyle:
            case DecodeContext.TCellBrcBottomStyle:
            case DecodeContext.TCellBrcLeftStyle:
            case DecodeContext.TCellBrcRightStyle:
            case DecodeContext.TCellBrcInsideHStyle:
            case DecodeContext.TCellBrcInsideVStyle:
            case DecodeContext.TCellBrcTL2BRStyle:
            case DecodeContext.TCellBrcTR2BLStyle:
                // Border records must be exactly 8 bytes; any other length raises a warning naming
                // the op and returns true without reading the border.
                if (length != 8)
                {
                    RaiseDocWarning(StringTable.GetString(1247575506), new object[] { (int)op });
                    return true;
                }
                ReadBorder(GetCellBorderKey(op), BorderKind.Brc);
                break;
            case DecodeContext.TCellVertAlignStyle:
                Properties.SetValue(3060, (ZenbeMex.Tables.CellVerticalAlignment)reader.ReadByte());
                break;
            case DecodeContext.TJc90:
                Properties.SetValue(5101, (ZenbeMex.Tables.TableAlignment)reader.ReadInt16());
                break;
            case DecodeContext.TJc:
                if (Properties is RowFormat)
                {
                    GetRowFormat().SetAlignment((ZenbeMex.Tables.TableAlignment)reader.ReadInt16());
                }
                break;
            case DecodeContext.TDxaLeft:
                // The offset is also kept in leftOffset besides the stored property.
                leftOffset = reader.ReadInt16();
                Properties.SetValue(5108, leftOffset);
                break;
            case DecodeContext.TDxaGapHalf:
                int gapHalf = reader.ReadInt16();
                Properties.SetValue(5109, gapHalf);
                // For file versions up to 193 the gap value also becomes both left and right
                // padding; e.g. a gap of 108 sets both paddings to 108.
                if ((int)GetContext().FileVersion <= 193)
                {
                    GetRowFormat().SetLeftPadding(gapHalf);
                    GetRowFormat().SetRightPadding(gapHalf);
                }
                break;
            case DecodeContext.TFCantSplit90:
                // The stored flag is the inverse of the byte, and this older op only counts for
                // file versions below 257.
                bool allowBreak90 = !reader.ReadBoolean();
                if ((int)GetContext().FileVersion < 257)
                {
                    Properties.SetValue(4360, allowBreak90);
                }
                break;
            case DecodeContext.TFCantSplit:
                bool allowBreak = !reader.ReadBoolean();
                Properties.SetValue(4360, allowBreak);
                break;
            case DecodeContext.TTableHeader:
                // Only a byte of 1 yields true; 2 or 255 yield false.
                Properties.SetValue(4040, reader.ReadByte() == 1);
                break;
            case DecodeContext.TSetShdTable:
                ReadAltShadingAt(4330);
                break;
            case DecodeContext.TDyaRowHeight:
                // The sign picks the rule and the magnitude is the height: 0 is Auto, 360 is
                // AtLeast 360, -360 is Exactly 360. Math.Abs works on an int here, so -32768 gives
                // 32768 without overflow.
                int height = reader.ReadInt16();
                ZenbeMex.HeightRule heightRule;
                if (height == 0)
                {
                    heightRule = ZenbeMex.HeightRule.Auto;
                }
                else if (height > 0)
                {
                    heightRule = ZenbeMex.HeightRule.AtLeast;
                }
                else
                {
                    heightRule = ZenbeMex.HeightRule.Exactly;
                }
                Properties.SetValue(4120, new RowHeight(heightRule, Math.Abs(height)));
                break;
            case DecodeContext.TTlp:
                // The first Int16 is read and discarded; only the second is converted into style
                // options.
                reader.ReadInt16();
                Properties.SetValue(4140, RowFormat.ToStyleOptions((ZenbeMex.Tables.TableStyleOptions)reader.ReadInt16()));
                break;
            // The three border ops read the same six borders and differ only in the BorderKind
            // passed on.
            case DecodeContext.TTableBorders60:
                ReadTableBorders(BorderKind.Brc60);
                break;
            case DecodeContext.TTableBorders80:
                ReadTableBorders(BorderKind.Brc80);
                break;
            case DecodeContext.TTableBorders:
                ReadTableBorders(BorderKind.Brc);
                break;
            case DecodeContext.TTableWidth:
                Properties.SetValue(4230, ReadPreferredWidth());
                break;
            case DecodeContext.TFAllowAutoFit:
                Properties.SetValue(4240, reader.ReadByte() == 1);
                break;
            case DecodeContext.TWidthBefore:
                ZenbeMex.Tables.PreferredWidth widthBefore = ReadPreferredWidth();
                // A width is stored only if absolute or with a positive raw value, so a
                // non-absolute width of zero leaves the key unset.
                if (widthBefore.IsAbsolute() || widthBefore.GetRawValue() > 0)
                {
                    Properties.SetValue(4250, widthBefore);
                }
                break;
            case DecodeContext.TWidthAfter:
                ZenbeMex.Tables.PreferredWidth widthAfter = ReadPreferredWidth();
                if (widthAfter.IsAbsolute() || widthAfter.GetRawValue() > 0)
                {
                    Properties.SetValue(4260, widthAfter);
                }
                break;
            case DecodeContext.TLeftIndent:
                ReadIndent(4340);
                break;
            case DecodeContext.TFBiDi:
                Properties.SetValue(4380, reader.ReadInt16() != 0);
                break;
            case DecodeContext.TFBiDi90:
                Properties.SetValue(5111, reader.ReadInt16() != 0);
                break;
            case DecodeContext.TCellPaddingDefault:
                ReadCellPadding();
                break;
            case DecodeContext.TCellSpacingDefault:
                ReadCellSpacing();
                break;
            case DecodeContext.TPositionCode:
                ReadPackedAlignments(4150, 4160);
                break;
            case DecodeContext.TFrameLeft:
                ReadHorizontalAlign(4170, 4180, true);
                break;
            case DecodeContext.TFrameTop:
                ReadVerticalAlign(4190, 4200, true);
                break;
            case DecodeContext.TFromTextLeft:
                Properties.SetValue(4210, (int)reader.ReadInt16());
                break;
            case DecodeContext.TFromTextTop:
                Properties.SetValue(4220, (int)reader.ReadInt16());
                break;
            case DecodeContext.TFromTextRight:
                Properties.SetValue(4270, (int)reader.ReadInt16());
                break;
            case DecodeContext.TFromTextBottom:
                Properties.SetValue(4280, (int)reader.ReadInt16());
                break;
            case DecodeContext.TFCantOverlap:
                // A byte of 0 stores true, so the stored value is the inverse of the byte.
                Properties.SetValue(4350, reader.ReadByte() == 0);
                break;
            case DecodeContext.TPropRMark:
                // The revision entry is read into a new RowFormat, so it does not change the
                // current Properties.
                ReadRevisionEntryInto(new RowFormat(), false);
                break;
            case DecodeContext.TWall:
                ReadWall();
                break;
            case DecodeContext.TIpgp:
                // Reader is the same stream as reader, since it was assigned from it at the top of
                // this method.
                Properties.SetValue(5015, Reader.ReadInt32());
                break;
            case DecodeContext.TRsidTr:
                Properties.SetValue(4400, reader.ReadInt32());
                break;
            default:
                // Unknown ops other than the default value raise a warning with the op number;
                // returning false reports the record as not handled.
                if (op != default(DecodeContext))
                {
                    RaiseDocWarning(string.Format(StringTable.GetString(1247577652), (int)op), Array.Empty<object>());
                }
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns target unchanged when source is null or lacks the key; a new RowFormat is created
    /// only when there is a value to copy and no target, e.g. a null target with key 4360 present
    /// yields a new format holding just that key.
    /// </summary>
    private static RowFormat CopyRowProperty(PropertyCollection source, RowFormat target, int key)
    {
        if (source == null)
        {
            return target;
        }
        if (!source.Contains(key))
        {
            return target;
        }
        if (target == null)
        {
            target = new RowFormat();
        }
        source.CopyValueTo(target, key);
        return target;
    }

    /// <summary>
    /// The new cell list is attached under 5100 and registered with rows before ReadDefinition
    /// consumes the record, and the cell count goes under 5102. If neither left padding key 4020
    /// nor right padding key 4320 is set yet, both paddings are forced to 0.
    /// </summary>
    private void DefineTable(int length)
    {
        ResultList cells = new ResultList();
        GetRowFormat().SetValue(5100, cells);
        rows.AddCells(cells);
        int cellCount = rows.ReadDefinition(length);
        GetRowFormat().SetValue(5102, cellCount);
        if (!GetRowFormat().Contains(4020) && !GetRowFormat().Contains(4320))
        {
            GetRowFormat().SetLeftPadding(0);
            GetRowFormat().SetRightPadding(0);
        }
    }

    private void InsertCells()
    {
        // A list is created only when rows has no current cells, so repeated inserts share one
        // list.
        if (rows.GetCurrentCells() == null)
        {
            ResultList cells = new ResultList();
            GetRowFormat().SetValue(5100, cells);
            rows.AddCells(cells);
        }
        rows.InsertCell();
    }

    private void ReadCellShading()
    {
        // The shading is read before the checks, so the stream moves past it even when the value
        // is discarded.
        ZenbeMex.Shading shading = ShadingReader.Read(Reader, null);
        // Nested tables keep the shading on Properties; otherwise it goes to the table style's
        // cell properties, and without a style it is dropped with a warning.
        if (IsReadingNestedTable())
        {
            Properties.SetValue(3170, shading);
            return;
        }
        if (TableStyle == null)
        {
            RaiseDocWarning(StringTable.GetString(1247575455), Array.Empty<object>());
            return;
        }
        TableStyle.GetCellProperties().SetValue(3170, shading);
    }

    private void ReadTableBorders(BorderKind kind)
    {
        // Reads six borders one after another into keys 4050 to 4100, in this fixed order.
        ReadBorder(4050, kind);
        ReadBorder(4060, kind);
        ReadBorder(4070, kind);
        ReadBorder(4080, kind);
        ReadBorder(4090, kind);
        ReadBorder(4100, kind);
    }

    private void ReadWall()
    {
        if (Reader.ReadBoolean())
        {
            // When the flag is true, Properties is replaced by a clone of the row format's
            // original. If the clone has no cell list, it gets one with a blank CellFormatting for
            // each cell of the current format, registered with rows. FinishTable later restores
            // Properties.
            RowFormat format = (RowFormat)GetRowFormat().GetOriginal().Clone();
            if (!format.Contains(5100))
            {
                ResultList cells = new ResultList();
                format.SetValue(5100, cells);
                for (int i = 0; i < ((RowFormat)Properties).GetCells().Count(); i++)
                {
                    CellFormatting cellFormatting = new CellFormatting();
                    cells.Add(cellFormatting);
                }
                rows.AddCells(cells);
            }
            Properties = format;
        }
    }

    private void ReadCellSpacing()
    {
        // Two leading bytes are skipped; the third is a side mask, and spacing is stored only when
        // it is 15 and the width is valid.
        Reader.ReadByte();
        Reader.ReadByte();
        byte sides = Reader.ReadByte();
        ZenbeMex.Tables.PreferredWidth spacing = ReadPreferredWidth();
        if (sides == 15 && spacing.IsValid())
        {
            Properties.SetValue(4290, spacing);
        }
    }

    private void ReadCellPadding()
    {
        Reader.ReadByte();
        Reader.ReadByte();
        // Bits mark which sides receive the padding; the keys differ between nested tables and the
        // outer table.
        CellPaddingFlags sides = (CellPaddingFlags)Reader.ReadByte();
        ZenbeMex.Tables.PreferredWidth width = ReadPreferredWidth();
        int padding;
        if (width.IsAbsolute())
        {
            padding = width.GetTwips();
        }
        else
        {
            // A non-absolute width raises a warning, keeps only left and right and sets them to 0;
            // e.g. Top with Left on a percentage width leaves only Left, set to 0.
            RaiseDocWarning(StringTable.GetString(1247575346), Array.Empty<object>());
            sides &= CellPaddingFlags.Left | CellPaddingFlags.Right;
            padding = 0;
        }
        if ((sides & CellPaddingFlags.Left) != 0)
        {
            Properties.SetValue(IsReadingNestedTable() ? 3090 : 4020, padding);
        }
        if ((sides & CellPaddingFlags.Top) != 0)
        {
            Properties.SetValue(IsReadingNestedTable() ? 3070 : 4300, padding);
        }
        if ((sides & CellPaddingFlags.Bottom) != 0)
        {
            Properties.SetValue(IsReadingNestedTable() ? 3080 : 4310, padding);
        }
        if ((sides & CellPaddingFlags.Right) != 0)
        {
            Properties.SetValue(IsReadingNestedTable() ? 3100 : 4320, padding);
        }
    }

    /// <summary>
    /// Maps each cell border op to its property key; any other op yields 0.
    /// </summary>
    private static int GetCellBorderKey(DecodeContext op)
    {
        switch (op)
        {
            case DecodeContext.TCellBrcTL2BRStyle:
                return 3150;
            case DecodeContext.TCellBrcTR2BLStyle:
                return 3160;
            case DecodeContext.TCellBrcBottomStyle:
                return 3130;
            case DecodeContext.TCellBrcTopStyle:
                return 3110;
            case DecodeContext.TCellBrcLeftStyle:
                return 3120;
            case DecodeContext.TCellBrcRightStyle:
                return 3140;
            case DecodeContext.TCellBrcInsideHStyle:
                return 3200;
            case DecodeContext.TCellBrcInsideVStyle:
                return 3210;
            default:
                return 0;
        }
    }

    private ZenbeMex.Tables.PreferredWidth ReadPreferredWidth()
    {
        // One type byte comes before an Int16 value.
        ZenbeMex.Tables.PreferredWidthType widthType = (ZenbeMex.Tables.PreferredWidthType)Reader.ReadByte();
        if ((int)widthType == LegacyPointsWidthType)
        {
            widthType = ZenbeMex.Tables.PreferredWidthType.Points;
        }
        int value = Reader.ReadInt16();
        return ZenbeMex.Tables.PreferredWidth.Create(widthType, value);
    }

    /// <summary>
    /// Only absolute indents are stored, converted to twips; other width types leave the key
    /// untouched.
    /// </summary>
    private void ReadIndent(int key)
    {
        ZenbeMex.Tables.PreferredWidth indent = ReadPreferredWidth();
        if (indent.IsAbsolute())
        {
            Properties.SetValue(key, indent.GetTwips());
        }
    }

    /// <summary>
    /// Throws InvalidCastException when Properties currently holds something other than a
    /// RowFormat.
    /// </summary>
    private RowFormat GetRowFormat()
    {
        return (RowFormat)Properties;
    }

    private ResultList GetCells()
    {
        return GetRowFormat().GetCells();
    }

    /// <summary>
    /// Passes the flag straight to the BinaryDataReader.
    /// </summary>
    internal void WriteFlag(bool value)
    {
        dataReader.WriteFlag(value);
    }
}
