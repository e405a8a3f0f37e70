/*
 * Holds one defined-name entry for its owning NameDefinition. The entry has a sheet index plus a
 * DataBlock with an options bitmask (rrh), a name (rrj), a formula length (rrk) and formula bytes
 * (rri). ParseFormula and WriteTokenRecord validate a reference and hand it to WriteReference,
 * which builds the byte buffer. DecodeToken turns the buffer back into a reference operand or an
 * error value. Every rejected input goes to Record.rrl(0x17, ...) instead. The formula buffer
 * starts with a header that is 2 bytes wide when the 2007 flag (parser.mms, mnh()) is set and 4
 * bytes wide otherwise, and every reader and writer here uses that rule.
 */
using System;

internal sealed class CellReference3
{
    internal DataBlock Record;
    [TrackedAttribute]
    private NameDefinition owner;

    internal NameDefinition GetWorkbook()
    {
        return this.owner;
    }
    internal CellReference3(NameDefinition parent)
    {
        this.owner = parent;
        this.Record = new DataBlock(true);
    }
    /// <summary>
    /// Copies the sheet index, options, name and length. The formula bytes are copied into a new
    /// array, and the header is rewritten when the context's two kinds differ.
    /// </summary>
    internal void CopyFrom(CellReference3 copy, CopyContext context)
    {
        this.sheetIndex = copy.sheetIndex;
        this.Record.rrh = copy.Record.rrh;
        this.Record.rrj = copy.Record.rrj;
        this.Record.rrk = copy.Record.rrk;
        byte[] buffer = copy.Record.rri;
        if (buffer != null)
        {
            byte[] buffer2;
            if (context.beux() != context.beuy())
            {
                // Going to Compact: the first 4 bytes are read as an Int32 length L, and the body
                // at offset 4 moves to offset 2 of an (L+2)-byte array. For example, L=9 gives 11
                // bytes. The source must hold at least L+4 bytes or Array.Copy throws.
                if (context.beux() == ChangeKind.Compact)
                {
                    buffer2 = new byte[System.BitConverter.ToInt32(buffer, 0) + 2];
                    buffer2[0] = buffer[0];
                    buffer2[1] = buffer[1];
                    Array.Copy(buffer, 4, buffer2, 2, buffer2.Length - 2);
                    this.Record.rri = buffer2;
                }
                else
                {
                    // Other direction: a UInt16 length L from bytes 0–1 gives an (L+4)-byte array,
                    // and the body moves from offset 2 to offset 4. Bytes 2–3 stay zero, so L=9
                    // becomes 13 bytes.
                    byte[] buffer3 = new byte[System.BitConverter.ToUInt16(buffer, 0) + 4];
                    buffer3[0] = buffer[0];
                    buffer3[1] = buffer[1];
                    Array.Copy(buffer, 2, buffer3, 4, buffer3.Length - 4);
                    this.Record.rri = buffer3;
                }
            }
            else
            {
                // Same kind: a new array, so the two records never share one buffer.
                var tmp = new byte[buffer.Length];
                Array.Copy(buffer, tmp, buffer.Length);
                this.Record.rri = tmp;
            }
        }
    }
    /// <summary>
    /// Both the Sheet and Scope accessor pairs below read and write this one field.
    /// </summary>
    private int sheetIndex;
    internal int Tag;
    internal int GetSheetIndex()
    {
        return this.sheetIndex;
    }
    internal void SetSheetIndex(int value)
    {
        this.sheetIndex = value;
    }
    internal int GetScopeIndex()
    {
        return this.sheetIndex;
    }
    internal void SetScopeIndex(int value)
    {
        this.sheetIndex = value;
    }
    internal int GetFormulaLength()
    {
        return this.Record.rrk;
    }
    internal void SetFormulaLength(int value)
    {
        this.Record.rrk = value;
    }
    internal string GetName()
    {
        return this.Record.rrj;
    }
    internal void SetName(string value)
    {
        this.Record.rrj = value;
    }
    internal byte[] GetFormulaBytes()
    {
        return this.Record.rri;
    }
    internal void SetFormulaBytes(byte[] value)
    {
        this.Record.rri = value;
    }
    /// <summary>
    /// Empty text, or a lone "=", sets the formula bytes to null. A leading "=" is removed before
    /// parsing.
    /// </summary>
    internal void ParseFormula(FormulaParser parser, string value)
    {
        if (String.IsNullOrEmpty(value))
        {
            this.Record.rri = null;
            return;
        }
        if (value[0] == '=')
        {
            value = value.Substring(1);
            if (String.IsNullOrEmpty(value))
            {
                this.Record.rri = null;
                return;
            }
        }
        // Text that equals the pooled string case-insensitively is written as the 0x17 fallback
        // without parsing. When parser.mmw is set, the string first goes through the parser's mmq
        // chain.
        if (parser.mmw)
        {
            if (StringHelpers.EqualsIgnoreCase(value, parser.mmq.apni().bsns().yon(StringPool.Lookup(-187722323))))
            {
                Record.rrl(0x17, parser.mms);
                return;
            }
        }
        else
        {
            if (StringHelpers.EqualsIgnoreCase(value, StringPool.Lookup(-187722323)))
            {
                Record.rrl(0x17, parser.mms);
                return;
            }
        }
        char[] expr = null;
        bool flag;
        string s;
        // Text that already starts with a bracketed qualifier, plain or after a quote, is parsed
        // unchanged.
        if (value[0] == '[' || (value[0] == '\'' && value[1] == '['))
        {
            expr = value.ToCharArray();
        }
        else
        {
            // Otherwise a "[s]" qualifier is placed in front, followed by "!" when the text has
            // none. A leading quote stays first. With s="Book", "A1" becomes "[Book]!A1" (9
            // chars), and "'Sh'!A1" becomes "'[Book]Sh'!A1" (13 chars).
            bool flag2 = value[0] == '\'';
            flag = (value.IndexOf('!') < 0);
            // s is the sheet index as text only in SheetIndex mode when the owner's index is
            // non-negative; otherwise it is owner.aogg().
            if ((parser.mmv != ParseMode2.SheetIndex) || (this.owner.aofs(parser.mmr.bcwu()) <= -1))
            {
                s = this.owner.aogg();
            }
            else
            {
                s = StringConverter.IntToText(this.owner.aofs(parser.mmr.bcwu()));
            }
            expr = new char[value.Length + (flag ? 3 : 2) + s.Length];
            if (flag2)
            {
                expr[0] = '\'';
                value.CopyTo(1, expr, s.Length + (flag ? 4 : 3), value.Length - 1);
            }
            else
            {
                value.CopyTo(0, expr, s.Length + (flag ? 3 : 2), value.Length);
            }
            int num2 = (flag2 ? 1 : 0);
            expr[num2++] = '[';
            s.CopyTo(0, expr, num2, s.Length);
            num2 += s.Length;
            expr[num2++] = ']';
            if (flag)
            {
                expr[num2++] = '!';
            }
        }
        // Both parsing and rebinding must succeed, or the 0x17 fallback is written.
        Expression2 token = parser.ParseTokens(expr, 0, expr.Length);
        if (token == null)
        {
            Record.rrl(0x17, parser.mms);
            return;
        }
        token = token.Rebind(expr, parser);
        if (token == null)
        {
            Record.rrl(0x17, parser.mms);
            return;
        }
        byte b = token.ValueKind();
        switch (b)
        {
            // Kind 28 writes the parsed error's own code.
            case 28:
            {
                Record.rrl(((ErrorValue)token).Code(), parser.mms);
                return;
            }
            case 250:
            case 251:
            {
                CalendarInfo ptg = OperandEncoder.ExtractBase(token);
                if (ptg == null)
                {
                    Record.rrl(0x17, parser.mms);
                    return;
                }
                ptg = ptg.aeds(parser);
                CellRef ptg2 = ptg.aedr(parser);
                // The reference must resolve to a workbook entry that is this owner (compared by
                // reference), otherwise 0x17.
                if (ptg2 == null || (object)parser.mmr.bcwu()[ptg2.bpbc] != (object)this.owner)
                {
                    Record.rrl(0x17, parser.mms);
                    return;
                }
                AreaToken ptg3 = OperandEncoder.ExtractReader(token, parser);
                if (ptg3 == null)
                {
                    Record.rrl(0x17, parser.mms);
                    return;
                }
                this.WriteReference(ptg3, ptg2, parser.mms, parser.airn);
                return;
            }
        }
        // Any other value kind is rejected.
        Record.rrl(0x17, parser.mms);
    }
    /// <summary>
    /// Builds the buffer from an already-tokenized stream. btxy() must be true before the token is
    /// read and false after it. Otherwise the 0x17 fallback is written.
    /// </summary>
    internal void WriteTokenRecord(int type, BinaryReader2 ptg, EvalContext2 from, EvalContext2 to)
    {
        if (!ptg.btxy())
        {
            Record.rrl(0x17, to.mnh());
            return;
        }
        CellFlags flags = ptg.btyf();
        byte num = ptg.btya();
        AreaToken ptg2;
        switch (num)
        {
            // These are the token bytes DecodeToken accepts: 58/90/122 are read with rqh, and
            // 59/91/123 with rqm.
            case 58:
            case 90:
            case 122:
                ptg2 = ptg.rqh(from);
                break;
            case 59:
            case 91:
            case 123:
                ptg2 = ptg.rqm(from);
                break;
            default:
                Record.rrl(0x17, to.mnh());
                return;
        }
        if (ptg.btxy())
        {
            Record.rrl(0x17, to.mnh());
            return;
        }
        CellRef ptg3 = ptg2.brje(from);
        // The reference must point at from's bcwr() entry or at an entry whose kind is
        // LinkKind.Internal.
        if (ptg3.bpbc != from.mnj().bcwr() && from.mnj().bcwu()[ptg3.bpbc].aofs() != LinkKind.Internal)
        {
            Record.rrl(0x17, to.mnh());
            return;
        }
        // 0xffff in bpbd or bpbe is rejected. Each index is looked up by from's name (opo) and
        // remapped through owner.aoft, and a negative result is rejected.
        int w = ptg3.bpbd;
        if (w == 0xffff)
        {
            Record.rrl(0x17, to.mnh());
            return;
        }
        w = this.owner.aoft(from.mnj()[w].opo());
        if (w < 0)
        {
            Record.rrl(0x17, to.mnh());
            return;
        }
        // When both ends are equal, only one lookup is needed and the CellRef uses w for both.
        if (ptg3.bpbd == ptg3.bpbe)
        {
            this.WriteReference(ptg2, new CellRef(type, w, w), to.mnh(), flags);
            return;
        }
        int x = ptg3.bpbe;
        if (x == 0xffff)
        {
            Record.rrl(0x17, to.mnh());
            return;
        }
        x = this.owner.aoft(from.mnj()[x].opo());
        if (x < 0)
        {
            Record.rrl(0x17, to.mnh());
            return;
        }
        this.WriteReference(ptg2, new CellRef(type, w, x), to.mnh(), flags);
    }
    /// <summary>
    /// Builds the formula buffer. The header width is h = 2 for 2007 and 4 otherwise. Byte 0 is the
    /// payload size (9 or 13). Byte h is the token byte, followed by little Int16 fields. With h=2,
    /// the short form is 11 bytes with fields at offsets 3, 5, 7 and 9.
    /// </summary>
    private void WriteReference(AreaToken ptg, CellRef range, bool is2007, CellFlags builtinRecType)
    {
        if (ptg.brjw())
        {
            // The short form needs brjj ≤ 0xffff. With flags 32, its token byte is 26|32=58.
            if (ptg.brjj() > 0xffff)
            {
                Record.rrl(0x17, is2007);
                return;
            }
            int num = is2007 ? 2 : 4;
            byte[] buffer = new byte[num + 9];
            Record.rri = buffer;
            buffer[0] = 9;
            buffer[num] = (byte)(26 | (int)builtinRecType);
            ValueConverter.WriteInt16(buffer, num + 1, (short)range.bpbd);
            ValueConverter.WriteInt16(buffer, num + 3, (short)range.bpbe);
            ValueConverter.WriteInt16(buffer, num + 5, (short)ptg.brjj());
            ValueConverter.WriteInt16(buffer, num + 7, (short)ptg.brjl());
        }
        else
        {
            // The long form also rejects brjo > 0xffff, unless brjo is exactly 0xfffff and brjj is
            // 0.
            if (ptg.brjj() > 0xffff || ptg.brjo() > 0xffff && (ptg.brjo() != 0xfffff || ptg.brjj() != 0))
            {
                Record.rrl(0x17, is2007);
                return;
            }
            int num2 = is2007 ? 2 : 4;
            byte[] buffer2 = new byte[num2 + 13];
            Record.rri = buffer2;
            buffer2[0] = 13;
            buffer2[num2] = (byte)(27 | (int)builtinRecType);
            ValueConverter.WriteInt16(buffer2, num2 + 1, (short)range.bpbd);
            ValueConverter.WriteInt16(buffer2, num2 + 3, (short)range.bpbe);
            ValueConverter.WriteInt16(buffer2, num2 + 5, (short)ptg.brjj());
            ValueConverter.WriteInt16(buffer2, num2 + 7, (short)ptg.brjo());
            ValueConverter.WriteInt16(buffer2, num2 + 9, (short)ptg.brjl());
            ValueConverter.WriteInt16(buffer2, num2 + 11, (short)ptg.brjq());
        }
        // Record.rrg holds a ReferenceOperand2 built from brje(range), unless brjv() is true.
        if (ptg.brjv())
        {
            Record.rrg = null;
        }
        else
        {
            Record.rrg = new ReferenceOperand2(builtinRecType, ptg.brje(range));
        }
    }
    /// <summary>
    /// Decodes using the owner's index in the workbook list. GetValueAt takes that index from the
    /// caller.
    /// </summary>
    internal Cell2 GetFormulaValue(EvalContext2 parent)
    {
        return CellReference3.DecodeToken(this.Record.rri, parent, this.owner.aofs(parent.mnj().bcwu()));
    }
    internal Cell2 GetValueAt(EvalContext2 parent, int idx)
    {
        return CellReference3.DecodeToken(this.Record.rri, parent, idx);
    }
    /// <summary>
    /// The header width comes from parent.mnh(). A null buffer, or one no longer than the header,
    /// yields NameUnknown.
    /// </summary>
    internal static Cell2 DecodeToken(byte[] data, EvalContext2 parent, int idx)
    {
        int num = parent.mnh() ? 2 : 4;
        if (data == null || data.Length <= num)
        {
            return ErrorValue.NameUnknown;
        }
        byte num2 = data[num];
        switch (num2)
        {
            case 28:
                return ErrorValue.FromCode(data[num + 1]);
            // Bytes h+1 and h+3 are two UInt16 indices, and the reference body starts at h+4. If
            // the bcwl().bzou lookup finds an entry, that entry is used (by position or, for
            // Indexed contexts, by element). Otherwise a new CellRef(idx, w, x) is built.
            case 58:
            case 90:
            case 122:
            {
                LegacyWriteStrategy reader = new LegacyWriteStrategy();
                reader.rqh(data, num + 4, num + 9);
                AreaToken expr = reader.rqh(parent.bkye, (int)parent.bkyf);
                int w = System.BitConverter.ToUInt16(data, num + 1);
                int x = System.BitConverter.ToUInt16(data, num + 3);
                int y = parent.mnj().bcwl().bzou(idx, w, x, false);
                if (y > -1)
                {
                    if (parent.GetKind() != ValueKind10.Indexed)
                    {
                        return new ReferenceOperand2(ValueFactory2.ExtractCellFlags(data[num]), expr.brje(y));
                    }
                    return new ReferenceOperand2(ValueFactory2.ExtractCellFlags(data[num]), expr.brje(parent.mnj().bcwl()[y]));
                }
                return new ReferenceOperand2(ValueFactory2.ExtractCellFlags(data[num]), expr.brje(new CellRef(idx, w, x)));
            }
            // Same as above with the longer 13-byte payload, read with rqm and then brjd().
            case 59:
            case 91:
            case 123:
            {
                LegacyWriteStrategy reader = new LegacyWriteStrategy();
                reader.rqh(data, num + 4, num + 13);
                AreaToken expr2 = reader.rqm(parent.bkye, (int)parent.bkyf).brjd();
                int num3 = System.BitConverter.ToUInt16(data, num + 1);
                int num4 = System.BitConverter.ToUInt16(data, num + 3);
                int num5 = parent.mnj().bcwl().bzou(idx, num3, num4, false);
                if (num5 > -1)
                {
                    if (parent.GetKind() != ValueKind10.Indexed)
                    {
                        return new ReferenceOperand2(ValueFactory2.ExtractCellFlags(data[num]), expr2.brje(num5));
                    }
                    return new ReferenceOperand2(ValueFactory2.ExtractCellFlags(data[num]), expr2.brje(parent.mnj().bcwl()[num5]));
                }
                return new ReferenceOperand2(ValueFactory2.ExtractCellFlags(data[num]), expr2.brje(new CellRef(idx, num3, num4)));
            }
            // These token bytes decode to InvalidReference; all other unknown bytes decode to
            // NameUnknown.
            case 60:
            case 61:
            case 92:
            case 93:
            case 124:
            case 125:
                return ErrorValue.InvalidReference;
            default:
                return ErrorValue.NameUnknown;
        }
    }
    /// <summary>
    /// Bits of rrh used below: 1 hidden, 2 function, 4 builtin, 8 procedure, 16 calculated, 0x8000
    /// group. Each clear mask is the 16-bit complement of its bit, for example 65534 = ~1.
    /// </summary>
    internal ushort GetOptions()
    {
        return this.Record.rrh;
    }
    internal void SetOptions(ushort value)
    {
        this.Record.rrh = value;
    }
    internal byte[] GetRawBytes()
    {
        return this.Record.rri;
    }
    internal void SetRawBytes(byte[] value)
    {
        this.Record.rri = value;
    }
    internal bool IsHidden()
    {
        return (this.Record.rrh & 1) != 0;
    }
    internal void SetHidden(bool value)
    {
        if (value)
        {
            Record.rrh |= 1;
            return;
        }
        Record.rrh &= 65534;
    }
    internal bool IsFunction()
    {
        return (this.Record.rrh & 2) != 0;
    }
    internal void SetFunction(bool value)
    {
        if (value)
        {
            Record.rrh |= 2;
            return;
        }
        Record.rrh &= 65533;
    }
    internal bool IsProcedure()
    {
        return (this.Record.rrh & 8) != 0;
    }
    internal void SetProcedure(bool value)
    {
        if (value)
        {
            Record.rrh |= 8;
            return;
        }
        Record.rrh &= 65527;
    }
    internal bool IsCalculatedExpression()
    {
        return (this.Record.rrh & 16) != 0;
    }
    internal void SetCalculatedExpression(bool value)
    {
        // Setting the calculated bit also clears bit 8, so both bits are never left set through
        // this setter. Clearing the calculated bit leaves bit 8 as it is.
        if (value)
        {
            Record.rrh = (ushort)(Record.rrh & 65527);
            Record.rrh = (ushort)(Record.rrh | 16);
            return;
        }
        Record.rrh &= 65519;
    }
    /// <summary>
    /// Reads and writes the same bit 2 as IsFunction/SetFunction.
    /// </summary>
    internal bool IsFunctionFlag()
    {
        return (this.Record.rrh & 2) != 0;
    }
    internal void SetFunctionFlag(bool value)
    {
        if (value)
        {
            Record.rrh |= 2;
            return;
        }
        Record.rrh &= 65533;
    }
    internal bool IsGroup()
    {
        return (this.Record.rrh & 32768) != 0;
    }
    internal void SetGroup(bool value)
    {
        if (value)
        {
            Record.rrh |= 32768;
            return;
        }
        Record.rrh &= 32767;
    }
    internal bool IsBuiltin()
    {
        return (this.Record.rrh & 4) != 0;
    }
    internal void SetBuiltin(bool value)
    {
        if (value)
        {
            Record.rrh |= 4;
            return;
        }
        Record.rrh &= 65531;
    }
}
