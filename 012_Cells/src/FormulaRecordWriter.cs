/*
 * Builds the byte payload of one conditional-format rule of a cell in two passes:
 * WriteFormulaRecord first adds up the size, then allocates the payload and fills it at a running
 * offset. The array is sized before anything is written, so each size helper must agree byte for
 * byte with its writer: GetColorScaleSize with WriteColorScale, DvrCfRuleCountHelper with the
 * instance DvrCfRuleHelper, GetIconSetSize with WriteIconSet, and DvrCfRulePartHelper with the
 * static DvrCfRuleHelper. The cell field is set at the start of each write and read by GenErrorMsg
 * when a helper throws. Helpers take and return the running offset so their calls chain.
 */
using System;
using System.Text;

internal sealed class FormulaRecordWriter : PayloadRecord
{
    private Cell4 cell;

    internal FormulaRecordWriter()
    {
        this.SetKind((short)2170);
    }

    internal void WriteFormulaRecord(FormulaCell3 formulaCell)
    {
        this.cell = formulaCell.buqq;
        // Starting size 18 covers the payload up to the token block: 12 leading bytes, the kind
        // and type bytes at 12 and 13, and two 2-byte formula lengths at 14 to 17.
        int num = 18;
        byte kind;
        byte[] formula1 = null;
        byte[] formula2 = null;
        // Only CellValue carries a second formula; Top10, ColorScale, DataBar and IconSet carry no
        // formula bytes but a trailing block; every other kind carries one formula, taken from
        // buqv when that is set and from arqm() otherwise.
        switch (this.cell.arqz())
        {
            case CellKind7.CellValue:
                kind = 1;
                formula1 = this.cell.arqm();
                formula2 = this.cell.arqo();
                break;
            case CellKind7.Top10:
                kind = 5;
                // WriteTopFilter writes exactly 6 bytes: a byte at the start, a flags byte at +3
                // and npp() as a short at +4.
                num += 6;
                break;
            case CellKind7.ColorScale:
                kind = 3;
                num += this.GetColorScaleSize(this.cell.arre());
                break;
            case CellKind7.DataBar:
                kind = 4;
                num += this.DvrCfRuleCountHelper(this.cell.arrd());
                break;
            case CellKind7.IconSet:
                kind = 6;
                num += this.GetIconSetSize(this.cell.arrc());
                break;
            default:
                kind = 2;
                if (formulaCell.buqv != null)
                    formula1 = formulaCell.buqv;
                else
                    formula1 = this.cell.arqm();
                break;
        }
        // Each formula array adds Length - 2 bytes because the copies below skip its first two
        // bytes; formula2 counts only when formula1 is present, just as it is written only then.
        if (formula1 != null)
        {
            num += formula1.Length - 2;
            if (formula2 != null)
                num += formula2.Length - 2;
        }
        // The token block written by WriteTokenBlock is not part of the fixed counts, so the
        // buqy() term has to cover it for the payload to be large enough.
        num += formulaCell.buqy();
        // 24 covers the fixed bytes after the formulas: 2 skipped bytes, the flag byte, two
        // ushorts and the 17-byte operand block from WriteOperandValue.
        num += 24;
        this.SetSize((short)num);
        // A new array starts as all zeros, so every byte the code skips, such as 2 to 11, stays
        // zero.
        this.payload = new byte[num];
        this.payload[0] = 122;
        this.payload[1] = 8;
        int destinationIndex = 12;
        this.payload[destinationIndex] = kind;
        // The type byte comes from arqt() only for CellValue rules; every other kind maps
        // ArgumentKind.None.
        this.payload[destinationIndex + 1] = TypeMapper.kxp(kind != 1 ? ArgumentKind.None : this.cell.arqt());
        destinationIndex += 2;
        if (formula1 != null)
        {
            // The stored lengths leave out the two bytes each copy skips; when formula1 is null
            // both slots stay zero, and the offset still moves on by 4.
            Array.Copy(BitConverter.GetBytes((short)(formula1.Length - 2)), 0, this.payload, destinationIndex, 2);
            if (formula2 != null)
                Array.Copy(BitConverter.GetBytes((short)(formula2.Length - 2)), 0, this.payload, destinationIndex + 2, 2);
        }
        destinationIndex += 4;
        // WriteTokenBlock returns the offset just past what it wrote, so the formula bytes follow
        // it directly.
        destinationIndex = WriteTokenBlock(formulaCell.buqt, formulaCell.buqs, this.payload, destinationIndex);
        if (formula1 != null)
        {
            Array.Copy(formula1, 2, this.payload, destinationIndex, formula1.Length - 2);
            destinationIndex += formula1.Length - 2;
            if (formula2 != null)
            {
                Array.Copy(formula2, 2, this.payload, destinationIndex, formula2.Length - 2);
                destinationIndex += formula2.Length - 2;
            }
        }
        // Two bytes stay zero, then the next byte becomes 2 when arqu() is true.
        destinationIndex += 2;
        if (this.cell.arqu())
            this.payload[destinationIndex] = (byte)2;
        destinationIndex++;
        // The ushort cast keeps only the low 16 bits of arqb.
        Array.Copy(BitConverter.GetBytes((ushort)this.cell.arqb), 0, this.payload, destinationIndex, 2);
        destinationIndex += 2;
        Array.Copy(BitConverter.GetBytes((ushort)GetOperandTypeCode(this.cell)), 0, this.payload, destinationIndex, 2);
        destinationIndex += 2;
        // The operand block always takes 17 bytes whatever the kind, so the trailing block starts
        // right after it.
        destinationIndex = WriteOperandValue(this.cell, this.payload, destinationIndex);
        // Only these four kinds get a trailing block, whose size was added in the first switch;
        // the returned offsets are dropped because nothing follows.
        switch (this.cell.arqz())
        {
            case CellKind7.ColorScale:
                this.WriteColorScale(this.cell.arre(), this.payload, destinationIndex);
                break;
            case CellKind7.DataBar:
                this.DvrCfRuleHelper(this.cell.arrd(), this.payload, destinationIndex);
                break;
            case CellKind7.Top10:
                WriteTopFilter(this.cell.arrf(), this.payload, destinationIndex);
                break;
            case CellKind7.IconSet:
                this.WriteIconSet(this.cell.arrc(), this.payload, destinationIndex);
                break;
        }
    }

    /// <summary>
    /// Writes a 4-byte length slot, then the blob's payload and, when positiveCellAreaList is
    /// given, a 6-byte marker, a ushort count and the entries written by RuleWriter.bmwg.
    /// </summary>
    internal static int WriteTokenBlock(BinaryBlob2 areaCollection, FormatChangeList positiveCellAreaList, byte[] destData, int offset)
    {
        int destinationIndex = offset;
        destinationIndex += 4;
        int num = destinationIndex;
        if (areaCollection != null)
        {
            Array.Copy(areaCollection.GetPayload(), 0, destData, destinationIndex, (int)areaCollection.GetSize());
            destinationIndex += areaCollection.GetSize();
        }
        if (positiveCellAreaList != null)
        {
            // Only the third and fourth marker bytes are set to 0xFF; the other four are left as
            // they are.
            destData[destinationIndex + 2] = byte.MaxValue;
            destData[destinationIndex + 3] = byte.MaxValue;
            destinationIndex += 6;
            Array.Copy(BitConverter.GetBytes((ushort)positiveCellAreaList.Count), 0, destData, destinationIndex, 2);
            destinationIndex += 2;
            destinationIndex = RuleWriter.bmwg(positiveCellAreaList, destData, destinationIndex);
        }
        // The slot at num - 4 receives, as a 4-byte int, the number of bytes after it; a 10-byte
        // blob alone at offset 100 stores 10 and returns 114. When nothing was written the slot is
        // left alone and two more bytes are skipped, so offset 100 returns 106.
        if (destinationIndex > num)
            Array.Copy(BitConverter.GetBytes(destinationIndex - num), 0, destData, num - 4, 4);
        else
            destinationIndex += 2;
        return destinationIndex;
    }

    /// <summary>
    /// Maps the cell's kind to the 16-bit code written after arqb. The four text-matching kinds
    /// share one code, TimePeriod takes its code from arrj() and AboveAverage from two flags; any
    /// kind or period without a case falls back to 1, the same code as Expression.
    /// </summary>
    internal static int GetOperandTypeCode(Cell4 formatCell)
    {
        switch (formatCell.arqz())
        {
            case CellKind7.CellValue:
                return 0;
            case CellKind7.Expression:
                return 1;
            case CellKind7.Top10:
                return 5;
            case CellKind7.UniqueValues:
                return 7;
            case CellKind7.DuplicateValues:
                return 27;
            case CellKind7.ContainsText:
            case CellKind7.NotContainsText:
            case CellKind7.BeginsWith:
            case CellKind7.EndsWith:
                return 8;
            case CellKind7.ContainsBlanks:
                return 9;
            case CellKind7.ColorScale:
                return 2;
            case CellKind7.DataBar:
                return 3;
            case CellKind7.IconSet:
                return 4;
            case CellKind7.NotContainsBlanks:
                return 10;
            case CellKind7.ContainsErrors:
                return 11;
            case CellKind7.NotContainsErrors:
                return 12;
            case CellKind7.TimePeriod:
                switch (formatCell.arrj())
                {
                    case FunctionKind.Today:
                        return 15;
                    case FunctionKind.Tomorrow:
                        return 16;
                    case FunctionKind.Yesterday:
                        return 17;
                    case FunctionKind.Last7Days:
                        return 18;
                    case FunctionKind.LastMonth:
                        return 19;
                    case FunctionKind.NextMonth:
                        return 20;
                    case FunctionKind.ThisWeek:
                        return 21;
                    case FunctionKind.NextWeek:
                        return 22;
                    case FunctionKind.LastWeek:
                        return 23;
                    case FunctionKind.ThisMonth:
                        return 24;
                    default:
                        return 1;
                }
            case CellKind7.AboveAverage:
                CheckState3 average = formatCell.arrh();
                // caba() and cabb() pick one of four codes: both true gives 29, only caba() 25,
                // only cabb() 30, neither 26.
                if (average.caba())
                {
                    if (average.cabb())
                        return 29;
                    return 25;
                }
                if (average.cabb())
                    return 30;
                return 26;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Writes the byte 16, then a 16-byte area holding kind-specific data at its start, and returns
    /// offset + 17 for every kind; kinds without a case leave the area untouched.
    /// </summary>
    internal static int WriteOperandValue(Cell4 formatCell, byte[] destData, int offset)
    {
        destData[offset] = (byte)16;
        int destinationIndex = offset + 1;
        switch (formatCell.arqz())
        {
            case CellKind7.Top10:
                CellFormat11 filter = formatCell.arrf();
                byte flags = 0;
                // Bit 1 is set when npo() is false and bit 2 when npn() is true; WriteTopFilter
                // builds its flags byte the same way.
                if (!filter.npo())
                    flags |= (byte)1;
                if (filter.npn())
                    flags |= (byte)2;
                destData[destinationIndex] = flags;
                Array.Copy(BitConverter.GetBytes((short)filter.npp()), 0, destData, destinationIndex + 1, 2);
                break;
            // The four text kinds share one operand type code, so this byte is what tells them
            // apart.
            case CellKind7.ContainsText:
                destData[destinationIndex] = (byte)0;
                break;
            case CellKind7.NotContainsText:
                destData[destinationIndex] = (byte)1;
                break;
            case CellKind7.BeginsWith:
                destData[destinationIndex] = (byte)2;
                break;
            case CellKind7.EndsWith:
                destData[destinationIndex] = (byte)3;
                break;
            case CellKind7.AboveAverage:
                Array.Copy(BitConverter.GetBytes((short)formatCell.arrh().cabc()), 0, destData, destinationIndex, 2);
                break;
            case CellKind7.TimePeriod:
                // Starts at 0, so Today and any period without a case both write 0.
                short num7 = 0;
                switch (formatCell.arrj())
                {
                    case FunctionKind.Today:
                        num7 = (short)0;
                        break;
                    case FunctionKind.Tomorrow:
                        num7 = (short)6;
                        break;
                    case FunctionKind.Yesterday:
                        num7 = (short)1;
                        break;
                    case FunctionKind.Last7Days:
                        num7 = (short)2;
                        break;
                    case FunctionKind.LastMonth:
                        num7 = (short)5;
                        break;
                    case FunctionKind.NextMonth:
                        num7 = (short)8;
                        break;
                    case FunctionKind.ThisWeek:
                        num7 = (short)3;
                        break;
                    case FunctionKind.NextWeek:
                        num7 = (short)7;
                        break;
                    case FunctionKind.LastWeek:
                        num7 = (short)4;
                        break;
                    case FunctionKind.ThisMonth:
                        num7 = (short)9;
                        break;
                }
                Array.Copy(BitConverter.GetBytes(num7), 0, destData, destinationIndex, 2);
                break;
        }
        // The skip is fixed at 16 past the kind byte, however many bytes the case above used, at
        // most 3 for Top10.
        return destinationIndex + 16;
    }

    private int DvrCfRuleCountHelper(CellFormatData dataBar)
    {
        // 22 fixed bytes: the 6-byte header of the instance DvrCfRuleHelper plus its 16-byte
        // color, then one rule size each for bfwm and bfwn.
        int num1 = 22;
        int num4 = num1 + this.DvrCfRulePartHelper(dataBar.bfwm);
        return num4 + this.DvrCfRulePartHelper(dataBar.bfwn);
    }

    /// <summary>
    /// Writes a 6-byte header (bit 2 at +3 when bfxl() is false, then bfxj() and bfxk() as single
    /// bytes), the 16-byte color from bfxh(), then the rules bfxf() and bfxg(). The flag is
    /// combined with |=, so the byte must start at zero.
    /// </summary>
    private int DvrCfRuleHelper(CellFormatData dataBar, byte[] destData, int offset)
    {
        int destinationIndex = offset;
        int num = destinationIndex + 3;
        if (!dataBar.bfxl())
            destData[num] |= (byte)2;
        int destinationIndex1 = num + 1;
        destData[destinationIndex1] = (byte)dataBar.bfxj();
        destData[destinationIndex1 + 1] = (byte)dataBar.bfxk();
        int index = destinationIndex1 + 2;
        index = WriteNumericValue(dataBar.bfxh(), destData, index);
        index = DvrCfRuleHelper(dataBar.bfxf(), destData, index);
        index = DvrCfRuleHelper(dataBar.bfxg(), destData, index);
        return index;
    }

    /// <summary>
    /// Six header bytes, then for each stop its rule bytes plus 32: two 8-byte positions and a
    /// 16-byte color; the middle stop counts only when auvv() is true. A two-stop scale with Min
    /// and Max rules needs 6 + 35 + 35 = 76 bytes.
    /// </summary>
    private int GetColorScaleSize(BorderSet2 colorScale)
    {
        int num = 6;
        num += this.DvrCfRulePartHelper(colorScale.auvm) + 32;
        if (colorScale.auvv())
            num += this.DvrCfRulePartHelper(colorScale.auvn) + 32;
        num += this.DvrCfRulePartHelper(colorScale.auvo) + 32;
        return num;
    }

    /// <summary>
    /// Lays out every stop's rule followed by its position, then every position followed by its
    /// color, so the stops are walked twice. The count byte is written twice, 3 when auvv() is true
    /// and 2 otherwise, followed by the byte 3.
    /// </summary>
    private int WriteColorScale(BorderSet2 colorScale, byte[] destData, int offset)
    {
        int destinationIndex = offset;
        destinationIndex += 3;
        bool threeStops = colorScale.auvv();
        destData[destinationIndex] = (byte)(threeStops ? 3 : 2);
        destData[destinationIndex + 1] = destData[destinationIndex];
        destinationIndex += 2;
        destData[destinationIndex] = (byte)3;
        destinationIndex++;
        destinationIndex = DvrCfRuleHelper(colorScale.auvt(), destData, destinationIndex);
        // The first stop's position is skipped and stays as zero bytes, which read as 0.0; the
        // middle stop gets 0.5 and the last 1.0.
        destinationIndex += 8;
        if (threeStops)
        {
            destinationIndex = DvrCfRuleHelper(colorScale.auvu(), destData, destinationIndex);
            Array.Copy(BitConverter.GetBytes(0.5), 0, destData, destinationIndex, 8);
            destinationIndex += 8;
        }
        destinationIndex = DvrCfRuleHelper(colorScale.auvw(), destData, destinationIndex);
        Array.Copy(BitConverter.GetBytes(1d), 0, destData, destinationIndex, 8);
        destinationIndex += 8;
        // Second pass: the first position is again left as zero bytes, and each position is
        // followed by its 16-byte color from auvp, auvq and auvr.
        destinationIndex += 8;
        destinationIndex = WriteNumericValue(colorScale.auvp, destData, destinationIndex);
        if (threeStops)
        {
            Array.Copy(BitConverter.GetBytes(0.5), 0, destData, destinationIndex, 8);
            destinationIndex += 8;
            destinationIndex = WriteNumericValue(colorScale.auvq, destData, destinationIndex);
        }
        Array.Copy(BitConverter.GetBytes(1d), 0, destData, destinationIndex, 8);
        destinationIndex += 8;
        destinationIndex = WriteNumericValue(colorScale.auvr, destData, destinationIndex);
        return destinationIndex;
    }

    /// <summary>
    /// Number of icon rules written: every rule of a custom set, otherwise as many as the palette
    /// defines.
    /// </summary>
    private static int GetIconRuleCount(ColorScaleModel iconSet)
    {
        return iconSet.GetPalette() == ColorPalette2.CustomSet ? iconSet.GetGradient().Count : ColorCodec.agrl(iconSet.GetPalette());
    }

    private int GetIconSetSize(ColorScaleModel iconSet)
    {
        // Six header bytes, then each written rule's bytes plus 5. An empty gradient gives 6, and
        // the loop stops at the gradient's size, so a short list is sized without error;
        // WriteIconSet throws for it instead.
        int num = 6;
        if (iconSet.GetGradient().Count > 0)
        {
            int count = GetIconRuleCount(iconSet);
            for (int i = 0; i < count && i < iconSet.GetGradient().Count; i++)
                num += this.DvrCfRulePartHelper(iconSet.GetGradient()[i]) + 5;
        }
        return num;
    }

    /// <summary>
    /// After 3 leading bytes, writes the rule count, the palette code from ColorConverter.sxc and a
    /// flags byte (1 when automatic scaling is off, 4 when values are shown), then each rule
    /// followed by 5 bytes whose first is 1 when aydv() is true.
    /// </summary>
    private int WriteIconSet(ColorScaleModel iconSet, byte[] destData, int offset)
    {
        int destinationIndex = offset;
        destinationIndex += 3;
        int count = GetIconRuleCount(iconSet);
        destData[destinationIndex] = (byte)count;
        destinationIndex++;
        destData[destinationIndex] = (byte)ColorConverter.sxc(iconSet.GetPalette());
        destinationIndex++;
        if (!iconSet.GetAutoScale())
            destData[destinationIndex] |= (byte)1;
        if (iconSet.ShowValues)
            destData[destinationIndex] |= (byte)4;
        destinationIndex++;
        // Non-custom palettes fix the count through ColorCodec.agrl, so a gradient with fewer
        // rules than that is rejected before any rule is written.
        if (iconSet.GetGradient().Count < count)
            throw new FormulaException(ErrorKind.ConditionalFormatting, this.GenErrorMsg((StringBuilder)null).Append(StringPool.Lookup(-188056480)).ToString());
        for (int i = 0; i < count; i++)
        {
            ConditionalRule rule = iconSet.GetGradient()[i];
            destinationIndex = DvrCfRuleHelper(rule, destData, destinationIndex);
            if (rule.aydv())
                destData[destinationIndex] = (byte)1;
            destinationIndex += 5;
        }
        return destinationIndex;
    }

    /// <summary>
    /// Writes 6 bytes: the byte 4 at offset, the flags byte at +3 and npp() as a short at +4.
    /// </summary>
    private static int WriteTopFilter(CellFormat11 filter, byte[] destData, int offset)
    {
        int destinationIndex = offset;
        destData[destinationIndex] = (byte)4;
        destinationIndex += 3;
        if (!filter.npo())
            destData[destinationIndex] |= (byte)1;
        if (filter.npn())
            destData[destinationIndex] |= (byte)2;
        destinationIndex++;
        Array.Copy(BitConverter.GetBytes((short)filter.npp()), 0, destData, destinationIndex, 2);
        destinationIndex += 2;
        return destinationIndex;
    }

    /// <summary>
    /// Returns how many bytes the static DvrCfRuleHelper writes for a rule: 3 for the Min and Max
    /// kinds, 1 plus the stored length when ayds() is true and aydt() holds more than 2 bytes, 11
    /// (kind byte, 2 skipped, 8-byte double) for other value kinds, and 0 for anything else.
    /// </summary>
    private int DvrCfRulePartHelper(ConditionalRule odrule)
    {
        switch (odrule.aydu())
        {
            case BorderStyle6.Max:
            case BorderStyle6.Min:
            case BorderStyle6.AutomaticMax:
            case BorderStyle6.AutomaticMin:
                return 3;
            case BorderStyle6.Formula:
            case BorderStyle6.Number:
            case BorderStyle6.Percent:
            case BorderStyle6.Percentile:
                if (odrule.ayds())
                {
                    // ayds() true with a null aydt() throws, naming the cell through GenErrorMsg.
                    if (odrule.aydt() == null)
                        throw new FormulaException(ErrorKind.ConditionalFormatting, this.GenErrorMsg((StringBuilder)null).Append(StringPool.Lookup(-188056509)).ToString());
                    if (odrule.aydt().Length > 2)
                        return 1 + odrule.aydt().Length;
                }
                // A stored array of 2 bytes or fewer falls back to the 11-byte numeric form, the
                // same test DvrCfRuleHelperPart0 makes.
                return 11;
            default:
                return 0;
        }
    }

    private static int DvrCfRuleHelper(ConditionalRule odrule, byte[] destData, int offset)
    {
        int destinationIndex = offset;
        // Kinds without a case write nothing and return the offset unchanged, matching the size 0
        // given by DvrCfRulePartHelper.
        switch (odrule.aydu())
        {
            case BorderStyle6.Formula:
                destData[destinationIndex] = (byte)7;
                int num1 = destinationIndex + 1;
                destinationIndex = FormulaRecordWriter.DvrCfRuleHelperPart0(odrule, destData, num1);
                break;
            case BorderStyle6.Min:
            case BorderStyle6.AutomaticMin:
                destData[destinationIndex] = (byte)2;
                destinationIndex += 3;
                break;
            case BorderStyle6.Max:
            case BorderStyle6.AutomaticMax:
                destData[destinationIndex] = (byte)3;
                destinationIndex += 3;
                break;
            case BorderStyle6.Number:
                destData[destinationIndex] = (byte)1;
                int num2 = destinationIndex + 1;
                destinationIndex = FormulaRecordWriter.DvrCfRuleHelperPart0(odrule, destData, num2);
                break;
            case BorderStyle6.Percent:
                destData[destinationIndex] = (byte)4;
                int num3 = destinationIndex + 1;
                destinationIndex = FormulaRecordWriter.DvrCfRuleHelperPart0(odrule, destData, num3);
                break;
            case BorderStyle6.Percentile:
                destData[destinationIndex] = (byte)5;
                int num4 = destinationIndex + 1;
                destinationIndex = FormulaRecordWriter.DvrCfRuleHelperPart0(odrule, destData, num4);
                break;
        }
        return destinationIndex;
    }

    /// <summary>
    /// Copies all of aydt() from its first byte when ayds() is true and it holds more than 2 bytes;
    /// otherwise skips 2 bytes and writes aydr() as an 8-byte double. A 5-byte array thus takes 5
    /// bytes and the numeric form 10.
    /// </summary>
    private static int DvrCfRuleHelperPart0(ConditionalRule odrule, byte[] destData, int offset)
    {
        int destinationIndex = offset;
        if (odrule.ayds() && odrule.aydt() != null && odrule.aydt().Length > 2)
        {
            Array.Copy(odrule.aydt(), 0, destData, destinationIndex, odrule.aydt().Length);
            return destinationIndex + odrule.aydt().Length;
        }
        int num = destinationIndex + 2;

        Array.Copy(BitConverter.GetBytes(odrule.aydr()), 0, destData, num, 8);
        return num + 8;
    }

    /// <summary>
    /// Writes a 16-byte color: a model byte at offset (1 indexed, 3 theme, 2 for RGB and any other
    /// model), the anin() value at +4, and anip() as an 8-byte double at +8. Automatic and None
    /// write nothing but still advance 16 bytes.
    /// </summary>
    internal static int WriteNumericValue(CellColor ce, byte[] destData, int offset)
    {
        int destinationIndex = offset;
        switch (ce.anik())
        {
            case ColorModel.Automatic:
            case ColorModel.None:
                return destinationIndex + 16;
            case ColorModel.Indexed:
                destData[destinationIndex] = (byte)1;
                destinationIndex += 4;
                byte[] bytes1 = BitConverter.GetBytes(ce.anin());
                Array.Copy(bytes1, 0, destData, destinationIndex, 4);
                break;
            case ColorModel.Theme:
                destData[destinationIndex] = (byte)3;
                destinationIndex += 4;
                byte[] bytes2 = BitConverter.GetBytes(ce.anin());
                Array.Copy(bytes2, 0, destData, destinationIndex, 4);
                break;
            case ColorModel.Rgb:
            default:
                destData[destinationIndex] = (byte)2;
                destinationIndex += 4;
                int num2 = ce.anin();
                // RGB goes highest byte first: anin() = 0x336699 gives 0x33, 0x66 and 0x99 at +4
                // to +6, and +7 is left alone.
                destData[destinationIndex] = (byte)((num2 & 16711680) >> 16);
                destData[destinationIndex + 1] = (byte)((num2 & 65280) >> 8);
                destData[destinationIndex + 2] = (byte)num2;
                break;
        }
        destinationIndex += 4;
        byte[] bytes3 = BitConverter.GetBytes(ce.anip());
        Array.Copy(bytes3, 0, destData, destinationIndex, 8);
        destinationIndex += 8;
        return destinationIndex;
    }

    /// <summary>
    /// Builds the text from a prefix, arps.bkfa.btlq.opo(), a '!', the first range of arps.bkfd and
    /// a suffix. It reads the cell field, so it works only after WriteFormulaRecord has set it, and
    /// arps.bkfd must hold at least one range.
    /// </summary>
    private StringBuilder GenErrorMsg(StringBuilder errMsg)
    {
        CellRange6 range = this.cell.arps.bkfd[0];
        if (errMsg == null)
            errMsg = new StringBuilder();
        errMsg.Append(StringPool.Lookup(-188056544)).Append(this.cell.arps.bkfa.btlq.opo()).Append('!');
        RangeOps.AppendRange(errMsg, range.bhlw, range.bhly, range.bhlx, range.bhlz);
        errMsg.Append(StringPool.Lookup(-188056571));
        return errMsg;
    }
}
