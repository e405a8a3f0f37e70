/*
 * Turns a stored binary formula token stream back into formula text, either by scanning the
 * postfix bytes in RenderFormula or by walking an InstructionNode tree in WriteToken.
 * RenderFormula fills one StringBuilder and keeps a stack of offsets where pending operands begin.
 * Operands append text and push their start, while operators and calls insert text at recorded
 * offsets and pop what they consume. Array constants and some extended tokens read a trailing data
 * block through extraOffset, which moves forward across the formula. BuildIndexMap and
 * ResetIndexMap switch how external links print, so they must run before rendering; FormatFormula
 * is the per-cell entry point.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// Per-call state lives in fields (builder, tokens, extraOffset, editor), so an instance renders
/// one formula at a time; overlapping calls on one instance would share that state.
/// </summary>
internal sealed class FormulaWriter
{
    /// <summary>
    /// Reference style switch. 1 is the indexed mode set by BuildIndexMap, in which external links
    /// print as bracketed numbers from linkIndexMap and some names gain a StringPool prefix. 0, the
    /// initial value and the value after ResetIndexMap, prints links by name. Code in indexed mode
    /// reads linkIndexMap without a null check, so this should only become 1 together with the map.
    /// </summary>
    internal int referenceMode;
    /// <summary>
    /// Maps a link position in workbook.bcwu() (a boxed int key) to the number printed inside
    /// brackets in indexed mode. Links skipped by BuildIndexMap have no key; Hashtable returns null
    /// for them, and appending null adds no text, so such a link can print as empty brackets.
    /// </summary>
    Hashtable linkIndexMap;
    /// <summary>
    /// Text being built by RenderFormula and the helpers it calls. RenderFormula replaces it on
    /// every call, so offsets on its position stack refer only to the builder of the current call.
    /// </summary>
    StringBuilder builder;
    /// <summary>
    /// Source of everything a reference needs: the format through bcwg(), link records through
    /// bcwl() and bcwu(), names through bcvx(), sheets through the indexer, and bcvt() for extended
    /// tokens. Release sets it to null.
    /// </summary>
    [Tracked]
    internal Workbook3 workbook;
    /// <summary>
    /// Editor of the last FormatFormula call, handed to SignatureCodec by ReadExtendedToken; null
    /// until FormatFormula runs and again after Release.
    /// </summary>
    [Tracked]
    CellEditor editor;
    /// <summary>
    /// Length of the token area of the current RenderFormula call, or 0 when the tokens run to the
    /// end of the array.
    /// </summary>
    int formulaLength;
    /// <summary>
    /// Read cursor into the data that follows the token area. Within one RenderFormula call,
    /// AppendArrayConstant and the 0x19 extended token only move it forward, so the trailing values
    /// of several array constants in one formula are consumed in token order.
    /// </summary>
    protected int extraOffset;

    /// <summary>
    /// Byte array of the current RenderFormula call. ReadNameText reads from this field, so it only
    /// gives meaningful text while or after RenderFormula has set it.
    /// </summary>
    protected byte[] tokens;

    /// <summary>
    /// Starts in name mode (referenceMode 0) with no link map; the builder made here is replaced by
    /// the first RenderFormula call.
    /// </summary>
    internal FormulaWriter(Workbook3 workbook)
    {
        builder = new StringBuilder();
        this.workbook = workbook;
    }

    /// <summary>
    /// Drops the workbook, link map, editor and builder. A later call that reaches the workbook,
    /// such as any reference or name lookup, then fails with a NullReferenceException instead of
    /// writing text.
    /// </summary>
    internal void Release()
    {
        workbook = null;
        linkIndexMap = null;
        editor = null;
        builder = null;
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// True when bit 0x80 of a reference's flag byte is set; the cell and area writers treat that
    /// bit as a relative row and omit the '$' before the row. Example: 0xC0 and 0x80 give true,
    /// 0x40 and 0x00 give false.
    /// </summary>
    internal static bool IsRowRelative(byte flags)
    {
        return (flags & 128) != 0;
    }

    /// <summary>
    /// True when bit 0x40 is set, which the writers treat as a relative column written without '$'.
    /// With flags 0x00 both the column and the row of a cell get a '$'; with 0xC0 neither does.
    /// </summary>
    internal static bool IsColumnRelative(byte flags)
    {
        return (flags & 64) != 0;
    }

    /// <summary>
    /// Enters indexed mode and numbers the links in workbook.bcwu() for printing, discarding any
    /// earlier map. For the XlsX format every position i maps to i + 1. For other formats, links
    /// where aofx() is true or aogg() is null or blank get no key and increase skip, so later links
    /// close the gap: for positions [aofx, named, blank, named] the map is 1 to 1 and 3 to 2.
    /// </summary>
    internal void BuildIndexMap()
    {
        referenceMode = 1;
        linkIndexMap = new Hashtable();
        if (workbook.bcwg().apoq() == DocumentFormat2.XlsX)
        {
            for (int i = 0; i < workbook.bcwu().Count; i++)
            {
                linkIndexMap.Add(i, i + 1);
            }
        }
        else
        {
            // Number of links left out before position i; subtracting it keeps the printed numbers
            // consecutive and 1-based.
            int skip = 0;
            for (int i = 0; i < workbook.bcwu().Count; i++)
            {
                NameDefinition link = workbook.bcwu()[i];
                if (link.aofx())
                {
                    skip++;
                    continue;
                }
                // Blank is tested after Trim, so an aogg() made only of spaces is left out just
                // like a null one.
                if (link.aogg() == null || link.aogg().Trim() == String.Empty)
                {
                    skip++;
                    continue;
                }

                linkIndexMap.Add(i, i + 1 - skip);
            }
        }
    }

    /// <summary>
    /// Returns to name mode and drops the map; prefixes in this class are then built from link
    /// names, and the map lookups are no longer reached.
    /// </summary>
    internal void ResetIndexMap()
    {
        referenceMode = 0;
        linkIndexMap = null;
    }

    private bool IsIndexedMode()
    {
        return this.referenceMode == 1;
    }

    /// <summary>
    /// Writes a defined-name reference from a 6-byte operand at offset: a UInt16 index into
    /// workbook.bcwl() and an Int32 1-based name index. The bcwl entry's bpbc selects a link in
    /// workbook.bcwu(); without a usable link the name comes from workbook.bcvx(), otherwise from
    /// the link's aofu() list with a prefix that depends on the link kind and the reference mode.
    /// All text goes into the builder field that RenderFormula is filling.
    /// </summary>
    internal void AppendNameReference(StringBuilder output, byte[] data, int offset)
    {
        UInt16 LocalInxdexOfLinkTable = BitConverter.ToUInt16(data, offset);
        CellRef LinkStr = workbook.bcwl()[LocalInxdexOfLinkTable];
        // A null or bpbf() entry writes the fallback string (StringPool key -187722323) and
        // returns without reading the name index; the caller still advances past all six bytes.
        if (LinkStr == null || LinkStr.bpbf())
        {
            builder.Append(StringPool.Lookup(-187722323));
            return;
        }
        // bpbc is the link position; the same value keys linkIndexMap in indexed mode.
        int supbookindex = LinkStr.bpbc;

        NameDefinition link = null;
        if (workbook.bcwu() != null)
        {
            // A null bcwu(), a position past its end, or a link with aofx() set leaves link null,
            // which sends the lookup to bcvx() below.
            if (supbookindex < workbook.bcwu().Count)
            {
                link = workbook.bcwu()[supbookindex];
                if (link.aofx())
                    link = null;
            }
        }
        offset += 2;//LocalInxdexOfLinkTable length
        // The name index is 1-based throughout this method: a stored 1 selects element 0 of bcvx()
        // or of the link's aofu().
        Int32 sheetnameIndex = BitConverter.ToInt32(data, offset);
        if (link == null)
        {
            NameEntry tmpsheetname = workbook.bcvx()[sheetnameIndex - 1];
            // A bjep() of 0 takes its prefix from the workbook itself. Indexed mode writes a
            // StringPool string; name mode writes PathUtil.avzm of bcwg().apog(), in single quotes
            // when FormatUtilities.IsNameCandidate accepts it and followed by '!', unless
            // NameHelper.amkg accepts apog(), in which case no prefix is written. The name text
            // bjed() follows in every case.
            if (tmpsheetname.bjep() == 0)
            {
                if (this.referenceMode == 1)
                    this.builder.Append(StringPool.Lookup(-187807906));
                else if (!NameHelper.amkg(workbook.bcwg().apog()))
                {
                    string sheetName = PathUtil.avzm(workbook.bcwg().apog());
                    if (FormatUtilities.IsNameCandidate(sheetName))
                    {
                        this.builder.Append('\'');
                        this.builder.Append(sheetName);
                        this.builder.Append('\'');
                    }
                    else
                        this.builder.Append(sheetName);
                    this.builder.Append('!');
                }
                this.builder.Append(tmpsheetname.bjed());
            }
            else
            {
                // Any other bjep() takes its prefix from ReferenceFormatter.bhpd for the same bcwl
                // index. In indexed mode a prefix equal to one StringPool string replaces the
                // whole reference with the fallback string; otherwise the prefix, a StringPool
                // separator and bjed() are written.
                string SheetRefInAnotherBook = ReferenceFormatter.bhpd(LocalInxdexOfLinkTable, this.workbook, this.referenceMode, this.linkIndexMap);
                if (this.referenceMode == 1 && SheetRefInAnotherBook == StringPool.Lookup(-187807965))
                {
                    this.builder.Append(StringPool.Lookup(-187722323));
                    return;
                }
                this.builder.Append(SheetRefInAnotherBook + StringPool.Lookup(-187751250) + tmpsheetname.bjed());
            }
        }
        else
        {
            // For links with aofy() the aofu() entry's apdr() is written in upper case with no
            // link prefix; in indexed mode a StringPool string goes first when FunctionInfo.sfn
            // accepts the name.
            if (link.aofy())
            {
                CellReference3 defname = (CellReference3)link.aofu()[sheetnameIndex - 1];
                if (this.referenceMode == 1 && FunctionInfo.sfn(defname.apdr()))
                    this.builder.Append(StringPool.Lookup(-187807933));

                this.builder.Append(defname.apdr().ToUpper());
            }
            else
            {
                // Extern and OLELink links share this path: find an optional post name, write the
                // link prefix, then '!' and the aofu() name, the name in single quotes when
                // IsNameCandidate accepts it.
                if (link.aofs() == LinkKind.Extern || link.aofs() == LinkKind.OLELink)
                {
                    // Let's parse the bookname as there may be an [externref] or [postname]
                    string postName = null;
                    if (link.aofv() != null) {
                        int tmpChecker = LinkStr.bpbd;
                        // bpbd is range-checked against aofv(), so a negative or too large value
                        // leaves postName null instead of throwing.
                        if (tmpChecker >= 0 && tmpChecker < link.aofv().Length) {
                            postName = link.aofv()[tmpChecker];
                        }
                    }
                    bool hasSheetRef = true;
                    // Indexed mode writes '[', the mapped number, ']' and the post name, in single
                    // quotes only when IsLikelyReference accepts the post name. With neither a map
                    // entry nor a post name nothing is written and the '!' is dropped; with a post
                    // name but no entry the brackets are empty. Example: map entry 1, post name S
                    // and IsLikelyReference false give the prefix [1]S.
                    if (this.referenceMode == 1)
                    {
                        if (this.linkIndexMap[supbookindex] != null || null != postName)
                        {
                            bool quoted = null != postName && FormatUtilities.IsLikelyReference(postName);
                            if (quoted) this.builder.Append('\'');
                            this.builder.Append('[');
                            this.builder.Append(this.linkIndexMap[supbookindex]);
                            this.builder.Append(']');
                            if (null != postName)
                                this.builder.Append(postName);
                            if (quoted) this.builder.Append('\'');
                        }
                        else
                            hasSheetRef = false;
                    }
                    else
                    {
                        // Name mode drops the prefix only when there is no post name and
                        // NameHelper.amkg accepts aogg(). Otherwise it writes a quoted prefix,
                        // with aogg() in brackets when a post name follows: quote, '[', aogg, ']',
                        // post name, quote; without a post name it is quote, aogg, quote.
                        if (postName == null && NameHelper.amkg(link.aogg()))
                            hasSheetRef = false;
                        else
                        {
                            this.builder.Append('\'');
                            if (postName != null) this.builder.Append('[');
                            // Every occurrence of one StringPool string in aogg() is replaced by
                            // another before it is written between the quotes.
                            string suffix = link.aogg().Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590));
                            this.builder.Append(suffix);
                            if (postName != null)
                            {
                                this.builder.Append(']');
                                this.builder.Append(postName);
                            }
                            this.builder.Append('\'');
                        }

                    }
                    // hasSheetRef ties the '!' to whether a prefix was written, so a reference
                    // without a prefix starts straight with the name.
                    if (hasSheetRef)
                        this.builder.Append('!');

                    CellReference3 defname = (CellReference3)link.aofu()[sheetnameIndex - 1];
                    bool recursiveQ = null != defname.apdr() && FormatUtilities.IsNameCandidate(defname.apdr());
                    if (recursiveQ) this.builder.Append('\'');
                    this.builder.Append(defname.apdr());
                    if (recursiveQ) this.builder.Append('\'');
                }
                else if (link.aofs() == LinkKind.DDELink)
                {
                    // DDE links print '[n]' from the map in indexed mode, or the first two aogf()
                    // strings joined by '|' in name mode, which needs aogf() to hold at least two
                    // strings. After '!' the name follows in upper case and always in single
                    // quotes.
                    if (this.referenceMode == 1)
                    {
                        this.builder.Append('[');
                        this.builder.Append(this.linkIndexMap[supbookindex]);
                        this.builder.Append(']');
                    }
                    else
                    {
                        string[] locsytafenStrings = link.aogf();
                        this.builder.Append(locsytafenStrings[0]);
                        this.builder.Append('|');
                        this.builder.Append(locsytafenStrings[1]);
                    }

                    this.builder.Append('!');
                    CellReference3 defname = (CellReference3)link.aofu()[sheetnameIndex - 1];
                    this.builder.Append('\'');
                    this.builder.Append(defname.apdr().ToUpper());
                    this.builder.Append('\'');
                }

            }
        }
    }

    /// <summary>
    /// Writes a name operand whose Int32 at offset is a 1-based index into workbook.bcvx(); a
    /// stored 3 reads element 2. An index at or past the end writes a StringPool string (key
    /// -187722297) instead. In indexed mode, names equal to either of two StringPool strings get a
    /// further StringPool prefix before them.
    /// </summary>
    internal void AppendExternalName(StringBuilder output, byte[] data, int offset)
    {
        int index = BitConverter.ToInt32(data, offset) - 1;
        if (index >= this.workbook.bcvx().Count)
        {
            output.Append(StringPool.Lookup(-187722297));
            return;
        }
        string name;
        name = this.workbook.bcvx()[index].bjed();

        if (this.IsIndexedMode())
        {
            if ((name == StringPool.Lookup(-187807948)) || (name == StringPool.Lookup(-187807997)))
            {
                output.Append(StringPool.Lookup(-187807251));
            }
        }
        output.Append(name);
    }

    /// <summary>
    /// Renders the formula of the cell behind cellEditor and keeps the editor for SignatureCodec.
    /// The bytes begin with an Int32 token length, so a low length byte of 7 with 0x01 or 0x02 at
    /// bytes[4] marks a seven-byte stream led by a token that RenderFormula answers with null. Both
    /// forms are resolved through the cell's aurc lookup, and a null lookup returns null. Every
    /// other stream is rendered directly at the cell's row and column.
    /// </summary>
    internal string FormatFormula(CellEditor cellEditor)
    {
        this.editor = cellEditor;
        byte[] bytes = cellEditor.GetFormulaBytes();
        //for share formula, the bytes are the same as the base cell's.
        if ((bytes[4] == 1) && (bytes[0] == 7))
        {
            // Token 0x01: aurc returns another formula record whose tokens are rendered at this
            // cell's row and column. isRelative is the negation of that record's auqt(), so 3-D
            // references in it use the relative writers when auqt() is false.
            object shrfmla = ((FormulaCell2)cellEditor.Cell.aktt).aurc(cellEditor.Context);
            if (shrfmla != null)
            {
                return RenderFormula(
                    -1, -1,
                    ((FormulaCell4)shrfmla).GetTokens(),
                    cellEditor.GetRow(),
                    cellEditor.GetColumn(),
                    !((FormulaCell2)shrfmla).auqt(),
                    false,
                    -1);
            }
            return null;
        }
        else if ((bytes[4] == 2) && (bytes[0] == 7))
        {
            // Token 0x02: aurc returns a CellRange5, and the text is a StringPool prefix, the
            // start address only when IsColumnSpan() is true, a comma in every case, the end
            // address only when IsRowSpan() is true, and a StringPool suffix. No '=' is added to
            // this form.
            object aSh = ((FormulaCell2)cellEditor.Cell.aktt).aurc(cellEditor.Context);
            if (aSh != null)
            {
                CellRange5 aref = (CellRange5)aSh;
                StringBuilder ab = new StringBuilder(StringPool.Lookup(-187807248));
                if (aref.IsColumnSpan()) ab.Append(aref.ToStartAddress());
                ab.Append(',');
                if (aref.IsRowSpan()) ab.Append(aref.ToEndAddress());
                ab.Append(StringPool.Lookup(-187807295));
                return ab.ToString();
            }
            return null;
        }
        // Both -1 arguments make RenderFormula read the length prefix and place the trailing block
        // itself; skipLinkIndex -1 keeps every 3-D prefix.
        return RenderFormula(-1, -1, bytes, cellEditor.GetRow(), cellEditor.GetColumn(), false, false, -1);
    }

    /// <summary>
    /// Writes an InstructionNode tree into output by recursion, choosing the case from the first
    /// byte of the node's bytes. Operators and calls take their text from GetLabel() and their
    /// operands from GetChildren(), so no offset stack is needed. Literals and references decode
    /// the node's own bytes from index 1. useRelative is only passed down, and 3-D references use
    /// the absolute cell and area writers.
    /// </summary>
    internal void WriteToken(StringBuilder output, InstructionNode node, int row, int column, bool useRelative)
    {
        int position = 0;
        byte[] bytes = node.GetBytes();
        switch (bytes[0])
        {
            // Binary operators: left child, label, right child, with no parentheses of their own;
            // grouping in the text comes only from 0x15 nodes in the tree.
            case 0x03:

            case 0x04:

            case 0x05:

            case 0x06:

            case 0x07:

            case 0x08:

            case 0x09:

            case 0x0A:

            case 0x0B:

            case 0x0C:

            case 0x0D:

            case 0x0E:

            case 0x0F:

            case 0x10:

            case 0x11:
                {
                    WriteToken(output, (InstructionNode)node.GetChildren()[0], row, column, useRelative);
                    output.Append(node.GetLabel());
                    WriteToken(output, (InstructionNode)node.GetChildren()[1], row, column, useRelative);
                    return;
                }

            // Prefix operators write the label before their single child; 0x14 below writes its
            // label after the child.
            case 0x12:

            case 0x13:
                {
                    output.Append(node.GetLabel());
                    WriteToken(output, (InstructionNode)node.GetChildren()[0], row, column, useRelative);
                    return;
                }

            case 0x14:
                {
                    WriteToken(output, (InstructionNode)node.GetChildren()[0], row, column, useRelative);
                    output.Append(node.GetLabel());
                    return;
                }

            // Parenthesis node: '(' and ')' around the single child, so nested groupings come out
            // exactly as the tree holds them.
            case 0x15:
                {
                    output.Append('(');
                    WriteToken(output, (InstructionNode)node.GetChildren()[0], row, column, useRelative);
                    output.Append(')');
                    return;
                }

            // String literal: a UInt16 character count at byte 1 and UTF-16 text from byte 3, with
            // one StringPool string replaced by another. A count of 0 writes two quote marks;
            // bytes too short for the count raise a FormulaException with a StringPool message.
            case 0x17:
                {
                    try
                    {
                        position += 1;
                        UInt16 textLength = BitConverter.ToUInt16(bytes, position);
                        output.Append('"');
                        if (textLength > 0)
                        {
                            string text = Encoding.Unicode.GetString(bytes, position + 2, 2 * textLength);
                            text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
                            output.Append(text);
                        }
                        output.Append('"');
                    }
                    catch
                    {
                        throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187808516));
                    }
                    return;
                }

            case 0x18:
                {
                    // ReadExtendedToken starts at position 0, so its sub-code is bytes[1]; the
                    // false flag is passed on to SignatureCodec.
                    string text = ReadExtendedToken(bytes, ref position, row, column, false);
                    output.Append(text);
                    return;
                }

            case 0x19:
                {
                    // Attribute nodes write only when they have a label and at least one child,
                    // and then print like a call with the children back to back; other attribute
                    // nodes write nothing.
                    if (node.GetLabel() != null && node.GetChildren().Count > 0)
                    {
                        output.Append(node.GetLabel());
                        output.Append('(');
                        for (int i = 0; i < node.GetChildren().Count; i++)
                        {
                            WriteToken(output, (InstructionNode)node.GetChildren()[i], row, column, useRelative);
                        }
                        output.Append(')');
                    }

                    return;
                }

            // Error literal: the code byte at index 1 goes to ErrorValue.FormatCode.
            case 0x1C:
                {
                    position++;
                    output.Append(ErrorValue.FormatCode(bytes[position]));
                    position++;
                    return;
                }

            case 0x1D:
                {
                    // Boolean literal: byte 1 equal to 0 selects one StringPool string and any
                    // other value the other, the same choice RenderFormula makes.
                    if (bytes[1] == 0x00)
                    {
                        output.Append(StringPool.Lookup(-187751061));
                        return;
                    }
                    output.Append(StringPool.Lookup(-187751066));
                    return;
                }

            case 0x1E:
                {
                    // Integer literal: a UInt16 at byte 1, so only 0 to 65535 can be stored this
                    // way.
                    UInt16 aref = BitConverter.ToUInt16(bytes, 1);
                    output.Append(StringConverter.IntToText((int)aref));
                    return;
                }

            case 0x1F:
                {
                    double number = BitConverter.ToDouble(bytes, 1);
                    // Numbers at or above 1e21, and magnitudes at or below 1e-21, which includes
                    // 0, get invariant formatting; everything else uses NumericText. The upper
                    // test is on the signed value, so -1e22 takes the NumericText path.
                    if ((number >= 1.0E+21) || ((Math.Abs(number) <= 1.0E-21)))
                    {
                        output.Append(StringConverter.DoubleToInvariantText(number));
                        return;
                    }
                    output.Append(NumericText.ToText(number));
                    return;
                }

            // Array constant: the first child is an array of rows, each an object array. Doubles
            // go through NumericText, other non-null values through ToString(), and a null value
            // leaves its slot empty but keeps its comma. Values are separated by ',' and rows by
            // ';', so rows [1, 2] and [3, 4] print as braces around 1,2;3,4 with each number in
            // NumericText form. No children prints {}.
            case 0x20:

            case 0x40:

            case 0x60:
                {
                    object[][] obj = (node.GetChildren() == null || node.GetChildren().Count == 0) ? null : (object[][])node.GetChildren()[0];
                    output.Append('{');

                    for (int i = 0; obj != null && i < obj.Length; i++)
                    {
                        for (int z = 0; z < obj[i].Length; z++)
                        {
                            if (obj[i][z] != null)
                            {
                                if (obj[i][z] is double)
                                    output.Append(NumericText.ToText((double)obj[i][z]));
                                else
                                    output.Append(obj[i][z].ToString());
                            }
                            if (z != obj[i].Length - 1)
                                output.Append(',');
                        }
                        if (i != obj.Length - 1)
                            output.Append(';');
                    }
                    output.Append('}');

                    position += 8;
                    return;
                }

            // Function calls: label, '(', each child in order and ')'; nothing is written between
            // children here.
            case 0x21:

            case 0x22:

            case 0x41:

            case 0x42:

            case 0x61:

            case 0x62:
                {
                    output.Append(node.GetLabel());
                    output.Append('(');
                    for (int i = 0; i < node.GetChildren().Count; i++)
                    {
                        WriteToken(output, (InstructionNode)node.GetChildren()[i], row, column, useRelative);
                    }
                    output.Append(')');
                    return;
                }

            // Names, cells and areas decode their operand from byte 1 of the node bytes with the
            // same helpers RenderFormula uses, so both paths read the same layouts.
            case 0x23:

            case 0x43:

            case 0x63:
                {
                    AppendExternalName(output, bytes, 1);
                    return;
                }

            case 0x24:

            case 0x44:

            case 0x64:
                {
                    AppendCell(output, bytes, 1);
                    return;
                }

            case 0x25:

            case 0x45:

            case 0x65:
                {
                    AppendArea(output, bytes, 1);
                    return;
                }

            // Error references write the fallback string and read nothing else.
            case 0x2A:

            case 0x4A:

            case 0x6A:
                {
                    output.Append(StringPool.Lookup(-187722323));
                    return;
                }

            // Relative references resolve their stored values against the row and column passed
            // in.
            case 0x2C:

            case 0x4C:

            case 0x6C:
                {
                    AppendRelativeCell(output, bytes, 1, row, column);
                    return;
                }

            case 0x2D:

            case 0x4D:

            case 0x6D:
                {
                    AppendRelativeArea(output, bytes, 1, row, column);
                    return;
                }

            // Linked name: the same 6-byte operand as AppendNameReference (UInt16 bcwl index,
            // Int32 1-based name index), but written to output with its own rules. A local name
            // with nonzero bjep() takes its sheet from workbook[bjep() - 1].opo(), Extern links
            // write upper-case names, and link kinds other than aofy, Extern and DDELink write
            // nothing.
            case 0x39:

            case 0x59:

            case 0x79:
                {
                    position++;
                    UInt16 LocalInxdexOfLinkTable = BitConverter.ToUInt16(bytes, position);
                    CellRef LinkStr = workbook.bcwl()[LocalInxdexOfLinkTable];
                    int supbookindex = LinkStr.bpbc;
                    NameDefinition link = null;
                    if (workbook.bcwu() != null && supbookindex < workbook.bcwu().Count)
                    {
                        link = workbook.bcwu()[supbookindex];
                        if (link.aofx())
                            link = null;
                    }
                    position += 2;// LocalInxdexOfLinkTable length
                    Int32 nameIndex = BitConverter.ToInt32(bytes, position);
                    if (link == null)
                    {
                        NameEntry localsheetname = workbook.bcvx()[nameIndex - 1];
                        if (localsheetname.bjep() == 0)
                            output.Append(localsheetname.bjed());
                        else
                        {
                            string sheetName = workbook[localsheetname.bjep() - 1].opo();
                            // The sheet name is wrapped in a StringPool string on both sides when
                            // it contains a space, '-' or '&', or when NumericText or
                            // FormulaReferenceParser accept it as a number or an address; a name
                            // with a space is always wrapped. A StringPool separator then joins
                            // sheet and name.
                            if (sheetName.IndexOf(' ') != -1 || sheetName.IndexOf('-') != -1 || sheetName.IndexOf('&') != -1 || NumericText.IsLocalizedNumber(sheetName) || FormulaReferenceParser.IsValidAddress(sheetName))
                                sheetName = StringPool.Lookup(-187750150) + sheetName + StringPool.Lookup(-187750150);
                            output.Append(sheetName + StringPool.Lookup(-187751250) + localsheetname.bjed());
                        }
                    }
                    else
                    {
                        if (link.aofy())
                        {
                            CellReference3 defname = (CellReference3)link.aofu()[nameIndex - 1];
                            output.Append(defname.apdr().ToUpper());
                        }
                        else if (link.aofs() == LinkKind.Extern)
                        {
                            // Let's parse the bookname as there may be an [externref] or [postname]
                            string postName = null;
                            if (link.aofv() != null) {
                                int tmpChecker = LinkStr.bpbd;
                                if (tmpChecker >= 0 && tmpChecker < link.aofv().Length) {
                                    postName = link.aofv()[tmpChecker];
                                }
                            }
                            // In indexed mode this path always writes the brackets, empty when the
                            // map has no entry for the link, and always follows with '!'.
                            if (this.referenceMode == 1)
                            {
                                bool quoted = postName != null && FormatUtilities.IsLikelyReference(postName);
                                if (quoted) output.Append('\'');
                                output.Append('[');
                                output.Append(this.linkIndexMap[supbookindex]);
                                output.Append(']');
                                if (postName != null)
                                    output.Append(postName);
                                if (quoted) output.Append('\'');
                            }
                            else
                            {
                                output.Append('\'');
                                if (postName != null)
                                    output.Append('[');
                                output.Append(link.aogg());
                                if (postName != null)
                                {
                                    output.Append(']');
                                    output.Append(postName);
                                }
                                output.Append('\'');
                            }
                            output.Append('!');
                            CellReference3 defname = (CellReference3)link.aofu()[nameIndex - 1];
                            output.Append(defname.apdr().ToUpper());
                        }
                        else if (link.aofs() == LinkKind.DDELink)
                        {
                            if (this.referenceMode == 1)
                            {
                                output.Append('[');
                                output.Append(this.linkIndexMap[supbookindex]);
                                output.Append(']');
                            }
                            else
                            {
                                string[] locsytafenStrings = link.aogf();
                                output.Append(locsytafenStrings[0]);
                                output.Append('|');
                                output.Append(locsytafenStrings[1]);
                            }
                            output.Append('!');
                            CellReference3 defname = (CellReference3)link.aofu()[nameIndex - 1];
                            output.Append('\'');
                            output.Append(defname.apdr().ToUpper());
                            output.Append('\'');
                        }
                        else
                        {
                            // Other link kinds leave output unchanged.
                            return;
                        }
                    }
                    position += 4;
                    return;
                }

            case 0x3A:

            case 0x5A:

            case 0x7A:
                {
                    position++;
                    // 由文件索引到SUPBOOK结构数组；
                    UInt16 linkIndex = BitConverter.ToUInt16(bytes, position);
                    // 3-D cell: the UInt16 link index at byte 1 becomes a prefix through bhpd,
                    // followed by '!'. A prefix starting with '#' ends the text there; otherwise
                    // AppendCell reads the six cell bytes from byte 3.
                    string sheetRef = ReferenceFormatter.bhpd((int)linkIndex, workbook, referenceMode, linkIndexMap);
                    output.Append(sheetRef);
                    output.Append('!');

                    if (sheetRef[0] != '#')
                    {
                        position += 2;
                        AppendCell(output, bytes, position);
                        position += 4;
                    }
                    else
                    {
                        position += 6;
                    }

                    return;
                }

            case 0x3B:

            case 0x5B:

            case 0x7B:
                {
                    position++;
                    // 由文件索引到SUPBOOK结构数组；
                    UInt16 linkIndex = BitConverter.ToUInt16(bytes, position);
                    // 3-D area: same prefix rule, with AppendArea reading the 12-byte area from
                    // byte 3.
                    string sheetRef = ReferenceFormatter.bhpd((int)linkIndex, workbook, referenceMode, linkIndexMap);
                    output.Append(sheetRef);
                    output.Append('!');

                    if (sheetRef[0] != '#')
                    {
                        position += 2;
                        AppendArea(output, bytes, position);
                        position += 8;
                    }
                    else
                    {
                        position += 10;
                    }

                    return;
                }

            case 0x3C:

            case 0x3D:

            case 0x5C:

            case 0x5D:

            case 0x7C:

            case 0x7D:
                {
                    // 3-D error references write only the fallback string, without the prefix
                    // RenderFormula writes for them.
                    output.Append(StringPool.Lookup(-187722323));
                    return;
                }

            default:
                {
                    // Codes with no case, such as 0x01, 0x02 and 0x16, write nothing and raise no
                    // error.
                    return;
                }
        }
    }

    /// <summary>
    /// Scans the postfix token stream left to right and returns its text with a leading '=', or
    /// null. Each operand appends its text and pushes where it starts on localArrayList; operators
    /// and calls insert their text at recorded starts and pop what they consume. isRelative picks
    /// the relative writers for 3-D cells and areas, extendedFlag goes to SignatureCodec, and
    /// skipLinkIndex names one link index whose 3-D prefix is left out.
    /// </summary>
    internal string RenderFormula(int startIndex, int tokenLength, byte[] data, int row, int column, bool isRelative, bool extendedFlag, int skipLinkIndex)
    {
        int pos = startIndex;
        this.tokens = data;
        int end;
        // Three layouts. With startIndex and tokenLength both -1 the array opens with an Int32
        // length, tokens start at 4 and the trailing block 4 bytes after them: length 10 gives
        // tokens 4 to 13 and extraOffset 18. With only tokenLength -1 the tokens run to the end
        // and extraOffset is 0. Otherwise the caller's range is used and the block starts 4 bytes
        // after it.
        if (tokenLength == -1)
        {
            if (pos == -1)
            {
                pos = 4;
                formulaLength = BitConverter.ToInt32(tokens, 0);
                extraOffset = pos + formulaLength + 4;
                end = pos + (int)formulaLength;
            }
            else
            {
                formulaLength = 0;
                extraOffset = 0;
                end = tokens.Length;
            }
        }
        else
        {
            formulaLength = tokenLength;
            extraOffset = pos + tokenLength + 4;
            end = pos + tokenLength;
        }
        // A fresh builder for each call; helpers write into this field, and every offset on the
        // stack refers to it.
        this.builder = new StringBuilder(256);
        // Stack of builder offsets where pending operands begin, in ascending order. Text is only
        // inserted at or above an offset that is about to be consumed, so entries below it keep
        // pointing at the right text. Example: for operands A and B then '+', the stack is [0]
        // after A, [0, 1] after B, and '+' goes in at 1, leaving [0].
        ArrayList localArrayList = new ArrayList();

        // Every case must move pos by the whole size of its token, code byte included; a wrong
        // size makes every later byte be read as the wrong token.
        while (pos < end)
        {
            byte code = tokens[pos];
            switch (code)
            {
                // Tokens 0x01 and 0x02 end the scan with null; FormatFormula resolves streams led
                // by them before calling here.
                case 0x01:

                case 0x02:
                    return null;

                // Binary operator: the top offset is where the right operand starts, so inserting
                // there puts the symbol between the two operands, and popping leaves the left
                // operand's offset as the start of the result. With an empty stack the ArrayList
                // indexer throws ArgumentOutOfRangeException.
                case 0x03:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '+');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x04:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '-');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x05:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '*');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x06:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '/');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x07:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '^');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x08:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '&');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x09:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '<');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x0A:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        // Operators written as more than one character insert a StringPool string
                        // instead of a char, at the same place and with the same pop.
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187797897));
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x0B:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '=');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x0C:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187797890));
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x0D:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, '>');
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x0E:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187794871));
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x0F:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187746057));
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x10:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187725979));
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                case 0x11:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187745934));
                        localArrayList.RemoveAt(localArrayList.Count - 1);
                        pos++;
                        break;
                    }

                // Prefix operators insert before their single operand and keep its entry, because
                // the result starts where the operand did.
                case 0x12:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187705453));
                        pos++;
                        break;
                    }

                case 0x13:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187815500));
                        pos++;
                        break;
                    }

                // The percent sign follows its operand, so it is appended at the end and the stack
                // is unchanged.
                case 0x14:
                    {
                        this.builder.Append('%');
                        pos++;
                        break;
                    }

                // Parentheses: the StringPool string under key -187749581 goes in at the operand's
                // start and ')' is appended; the entry stays as the start of the grouped text.
                case 0x15:
                    {
                        int tempinteger = (int)localArrayList[localArrayList.Count - 1];
                        this.builder.Insert(tempinteger, StringPool.Lookup(-187749581));
                        this.builder.Append(')');
                        pos++;
                        break;
                    }

                // Pushes the current length without writing anything, giving an operand with empty
                // text; a call that uses it gets an empty argument between its commas.
                case 0x16:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos++;
                        break;
                    }

                // String literal: 1 code byte, a UInt16 character count and 2 bytes per character,
                // so a count of 3 moves pos by 9. An array too short for the count surfaces as a
                // FormulaException with a StringPool message.
                case 0x17:
                    {
                        try
                        {
                            pos += 1;
                            int textLength = BitConverter.ToUInt16(tokens, pos);
                            localArrayList.Add(this.builder.Length);
                            this.builder.Append('"');
                            if (textLength > 0)
                            {
                                string text = Encoding.Unicode.GetString(tokens, pos + 2, 2 * textLength);
                                text = text.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
                                this.builder.Append(text);
                            }
                            this.builder.Append('"');
                            pos += 2 * textLength + 2;
                        }
                        catch
                        {
                            throw new FormulaException(ErrorKind.Formula, StringPool.Lookup(-187808516));
                        }
                        break;
                    }

                // ReadExtendedToken moves pos itself, by a size that depends on the sub-code; its
                // text then becomes a new operand.
                case 0x18:
                    {
                        string text = ReadExtendedToken(tokens, ref pos, row, column, extendedFlag);
                        localArrayList.Add(this.builder.Length);
                        this.builder.Append(text);
                        break;
                    }

                case 0x19:
                    {
                        pos += 1;
                        // ReadAttribute returns the next position and may rewrite the top operand,
                        // but never pushes.
                        pos = ReadAttribute(tokens, pos, localArrayList);
                        break;
                    }

                // Boolean: 2 bytes, the second choosing between two StringPool strings, 0 for one
                // and anything else for the other.
                case 0x1D:
                    {
                        pos += 1;
                        localArrayList.Add(this.builder.Length);
                        if (tokens[pos] == 0)
                        {
                            this.builder.Append(StringPool.Lookup(-187751061));
                        }
                        else
                        {
                            this.builder.Append(StringPool.Lookup(-187751066));
                        }
                        pos += 1;
                        break;
                    }

                case 0x1E:

                    {
                        // Integer: 3 bytes holding a UInt16, written by StringConverter.IntToText.
                        UInt16 aref = BitConverter.ToUInt16(tokens, pos + 1);
                        localArrayList.Add(this.builder.Length);
                        this.builder.Append(StringConverter.IntToText((int)aref));
                        pos += 3;
                        break;
                    }

                case 0x1F:
                    {
                        // Number: 9 bytes holding an IEEE double; the same split at 1e21 and 1e-21
                        // as in WriteToken chooses the formatter.
                        double number = BitConverter.ToDouble(tokens, pos + 1);
                        localArrayList.Add(this.builder.Length);
                        if ((number >= 1.0E+21) || ((Math.Abs(number) <= 1.0E-21)))
                        {
                            this.builder.Append(StringConverter.DoubleToInvariantText(number));
                        }
                        else
                        {
                            this.builder.Append(NumericText.ToText(number));
                        }
                        pos += 9;
                        break;
                    }

                case 0x20:

                case 0x40:

                case 0x60:
                    {
                        // Array constant: 15 bytes are stepped over in the token area, while the
                        // values come from the trailing block at extraOffset.
                        this.AppendArrayConstant(tokens, localArrayList);
                        pos += 15;
                        break;
                    }

                case 0x21:

                case 0x41:

                case 0x61:
                    {
                        pos += 1;
                        // Fixed-arity call: 3 bytes, the code and a UInt16 function index.
                        this.AppendFixedFunction(tokens, pos, localArrayList);
                        pos += 2;
                        break;
                    }

                case 0x22:

                case 0x42:

                case 0x62:
                    {
                        pos += 1;
                        // Variable-arity call: 4 bytes, the code, an argument-count byte and a
                        // UInt16 function index.
                        this.AppendVarFunction(tokens, pos, localArrayList);
                        pos += 3;
                        break;
                    }

                case 0x23:

                case 0x43:

                case 0x63:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        // Name: 5 bytes, the code and an Int32 1-based index into bcvx().
                        this.AppendExternalName(this.builder, tokens, pos);
                        pos += 4;
                        break;
                    }

                case 0x24:

                case 0x44:

                case 0x64:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        // Cell: 7 bytes, an Int32 row and a two-byte column whose high byte
                        // carries the relative flags.
                        this.AppendCell(this.builder, tokens, pos);
                        pos += 6;
                        break;
                    }

                case 0x25:

                case 0x45:

                case 0x65:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        // Area: 13 bytes, two Int32 rows then two two-byte columns.
                        this.AppendArea(this.builder, tokens, pos);
                        pos += 12;
                        break;
                    }

                case 0x26:

                case 0x46:

                case 0x66:
                    {
                        // The 0x26, 0x27 and 0x28 families are stepped over by 7 bytes and 0x29
                        // below by 3, writing nothing and pushing nothing.
                        pos += 7;
                        break;
                    }

                case 0x27:

                case 0x47:

                case 0x67:
                    {
                        pos += 7;
                        break;
                    }

                case 0x28:

                case 0x48:

                case 0x68:
                    {
                        pos += 7;
                        break;
                    }

                case 0x29:

                case 0x49:

                case 0x69:
                    {
                        pos += 3;
                        break;
                    }

                case 0x2A:

                case 0x4A:

                case 0x6A:
                    {
                        // Error cell (7 bytes) and error area (13 bytes) write the fallback string
                        // but still push, so operators around them find an operand.
                        localArrayList.Add(this.builder.Length);
                        this.builder.Append(StringPool.Lookup(-187722323));
                        pos += 7;
                        break;
                    }

                case 0x2B:

                case 0x4B:

                case 0x6B:
                    {
                        localArrayList.Add(this.builder.Length);
                        this.builder.Append(StringPool.Lookup(-187722323));
                        pos += 13;
                        break;
                    }

                case 0x2C:

                case 0x4C:

                case 0x6C:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        // Relative cell and area use the same sizes as 0x24 and 0x25, resolved
                        // against the row and column passed in.
                        this.AppendRelativeCell(this.builder, tokens, pos, row, column);
                        pos += 6;
                        break;
                    }

                case 0x2D:

                case 0x4D:

                case 0x6D:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        this.AppendRelativeArea(this.builder, tokens, pos, row, column);
                        pos += 12;
                        break;
                    }

                case 0x39:

                case 0x59:

                case 0x79:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        // Linked name: 7 bytes, a UInt16 bcwl index then an Int32 name index.
                        this.AppendNameReference(this.builder, tokens, pos);
                        pos += 6;
                        break;
                    }

                case 0x3A:

                case 0x5A:

                case 0x7A:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;

                        string tmpsheetname;
                        // skipLinkIndex is compared with the two index bytes read as a signed
                        // Int16; on a match neither prefix nor '!' is written, leaving a bare
                        // reference. -1 turns the check off.
                        if (skipLinkIndex == -1 || skipLinkIndex != BitConverter.ToInt16(tokens, pos))
                        {
                            tmpsheetname = this.ReadNameText(pos);

                            this.builder.Append(tmpsheetname);
                            this.builder.Append('!');

                        }
                        else
                        {
                            tmpsheetname = string.Empty;
                        }

                        // A prefix starting with '#' means the cell bytes are stepped over unread;
                        // both branches consume 9 bytes, 1 + 2 + 6 and 1 + 8.
                        if (tmpsheetname.Length == 0 || tmpsheetname[0] != '#')
                        {
                            pos += 2;
                            if (isRelative)
                                this.AppendRelativeCell(this.builder, tokens, pos, row, column);
                            else
                                this.AppendCell(this.builder, tokens, pos);
                            pos += 6;
                        }
                        else
                        {
                            pos += 8;
                        }
                        break;
                    }

                case 0x3B:

                case 0x5B:

                case 0x7B:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        string tmpsheetname;
                        if (skipLinkIndex == -1 || skipLinkIndex != BitConverter.ToInt16(tokens, pos))
                        {
                            // 根据索引取名；
                            tmpsheetname = this.ReadNameText(pos);
                            this.builder.Append(tmpsheetname);
                            this.builder.Append('!');
                        }
                        else
                        {
                            tmpsheetname = string.Empty;
                        }

                        // Same rule for 3-D areas: 15 bytes in both branches, 1 + 2 + 12 and 1 +
                        // 14, with isRelative choosing the writer the same way.
                        if (tmpsheetname.Length == 0 || tmpsheetname[0] != '#')
                        {
                            pos += 2;
                            if (isRelative)
                                this.AppendRelativeArea(this.builder, tokens, pos, row, column);
                            else
                                this.AppendArea(this.builder, tokens, pos);
                            pos += 12;
                        }
                        else
                        {
                            pos += 14;
                        }
                        break;
                    }

                case 0x3C:

                case 0x5C:

                case 0x7C:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        // 3-D error cell: the prefix is written, then a StringPool string if it
                        // does not start with '#', or only '!' if it does; 9 bytes.
                        string aref = this.ReadNameText(pos);
                        this.builder.Append(aref);
                        if (aref[0] != '#')
                            this.builder.Append(StringPool.Lookup(-187807438));
                        else
                            this.builder.Append('!');

                        pos += 8;
                        break;
                    }

                case 0x3D:

                case 0x5D:

                case 0x7D:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        // 3-D error area: a null or empty prefix writes just the fallback string;
                        // otherwise it follows the 0x3C rule. 15 bytes.
                        string tempstr = this.ReadNameText(pos);
                        if (string.IsNullOrEmpty(tempstr))
                        {
                            this.builder.Append(StringPool.Lookup(-187722323));
                        }
                        else
                        {
                            this.builder.Append(tempstr);
                            if (tempstr[0] != '#')
                                this.builder.Append(StringPool.Lookup(-187807438));
                            else
                                this.builder.Append('!');
                        }
                        pos += 14;
                        break;
                    }

                case 0x1C:
                    {
                        localArrayList.Add(this.builder.Length);
                        pos += 1;
                        // Error literal: 2 bytes, the code byte going to ErrorValue.FormatCode.
                        this.builder.Append(ErrorValue.FormatCode(tokens[pos]));
                        pos += 1;
                        break;
                    }

                default:
                    {
                        // A code with no case has no known size, so the scan stops and the whole
                        // result is null.
                        return null;
                    }
            }
        }

        // The '=' goes in last, once the offset stack is no longer needed.
        this.builder.Insert(0, '=');
        localArrayList = null;
        return this.builder.ToString();
    }

    /// <summary>
    /// Reads the UInt16 link index at offset in the current tokens and returns the prefix
    /// ReferenceFormatter.bhpd builds for it with the current mode and map.
    /// </summary>
    internal string ReadNameText(int offset)
    {
        return ReferenceFormatter.bhpd((int)BitConverter.ToUInt16(this.tokens, offset), this.workbook, this.referenceMode, this.linkIndexMap);
    }

    /// <summary>
    /// Decodes an extended token; pos points at its code and the sub-code is the next byte.
    /// Sub-code 0x19 goes to SignatureCodec with the trailing-block cursor and moves pos by 14;
    /// 0x1D reads an Int32 at pos + 2, asks workbook.bcvt() for text and moves pos by 6; any other
    /// sub-code moves pos by 1 and returns the fallback string.
    /// </summary>
    private string ReadExtendedToken(byte[] data, ref int pos, int row, int column, bool flag)
    {
        switch (data[pos + 1])
        {
            case 0x19:
                {
                    // DescribeEntry may consume bytes of the trailing block; writing offset back
                    // keeps later array constants reading after them.
                    int offset = this.extraOffset;
                    string text = SignatureCodec.DescribeEntry(this.workbook, this.editor, data, pos, row, column, this.referenceMode, flag, this.linkIndexMap, ref offset);
                    this.extraOffset = offset;
                    pos += 14;
                    return text;
                }

            case 0x1D:
                {
                    int index = BitConverter.ToInt32(data, pos + 2);
                    pos += 6;
                    if (workbook.bcvt() != null)
                    {
                        // bcvt() is dispatched by type: a CellFormula builds the text in the
                        // current reference mode, an EntryBase returns a label for the index, and
                        // null or any other type gives the fallback string.
                        if (workbook.bcvt() is CellFormula)
                            return ((CellFormula)workbook.bcvt()).BuildReference(index, referenceMode);
                        else if (workbook.bcvt() is EntryBase)
                            return ((EntryBase)workbook.bcvt()).GetLabel(index);
                    }
                    return StringPool.Lookup(-187722323);
                }

            default:
                {
                    pos++;
                    return StringPool.Lookup(-187722323);
                }
        }
    }

    /// <summary>
    /// Writes an array constant from the trailing block as a new operand. The block holds two Int32
    /// counts, outer then inner, then one tagged value per cell: 0x00 a double (9 bytes), 0x01 a
    /// UInt16-counted UTF-16 string (3 + 2n bytes), 0x02 a boolean (2 bytes), 0x04 an error code (5
    /// bytes). Counts 2 and 3 give three values, ';', three values, inside braces.
    /// </summary>
    private void AppendArrayConstant(byte[] data, ArrayList positions)
    {
        positions.Add(this.builder.Length);
        this.builder.Append('{');

        // Each read moves extraOffset, leaving it just after this constant for the next one in the
        // same formula.
        int seplen = BitConverter.ToInt32(data, this.extraOffset);
        this.extraOffset += 4;

        int sepperlen = BitConverter.ToInt32(data, this.extraOffset);
        this.extraOffset += 4;
        // The outer count yields the groups separated by ';', the inner count the values separated
        // by ','; an outer count of 0 writes just {}.
        for (int i = 0; i < seplen; i++)
        {
            for (int j = 0; j < sepperlen; j++)
            {
                byte kind = data[this.extraOffset];
                switch (kind)
                {
                    // Tag 0x03 and unknown tags write nothing and go to the next inner index
                    // without moving extraOffset, so the same tag is read again for each remaining
                    // index.
                    case 0x03:
                        continue;
                    case 0x0:
                        {
                            this.extraOffset += 1;
                            double tempDouble = BitConverter.ToDouble(data, this.extraOffset);
                            this.builder.Append(StringConverter.DoubleToInvariantText(tempDouble));
                            this.extraOffset += 8;
                            // The ',' is written after each value except the last of its group.
                            if (j != sepperlen - 1)
                                this.builder.Append(',');
                            break;
                        }
                    case 0x1:
                        {
                            int textLength;
                            this.extraOffset += 1;
                            textLength = BitConverter.ToUInt16(data, this.extraOffset);
                            this.builder.Append('"');
                            if (textLength != 0)
                            {
                                // The string uses 2 bytes for the count and 2 per character; one
                                // StringPool string in it is replaced by another, as for string
                                // tokens.
                                string tempString = Encoding.Unicode.GetString(data, this.extraOffset + 2, textLength * 2);
                                this.extraOffset += (2 + textLength * 2);
                                if (!string.IsNullOrEmpty(tempString))
                                    tempString = tempString.Replace(StringPool.Lookup(-187751795), StringPool.Lookup(-187751711));
                                this.builder.Append(tempString);
                            }
                            else
                            {
                                // An empty string only steps over its count, writing two quote
                                // marks.
                                this.extraOffset += 2;
                            }
                            this.builder.Append('"');
                            if (j != sepperlen - 1)
                                this.builder.Append(',');
                            break;
                        }
                    case 0x02:
                        {
                            // Second byte 0x01 selects one StringPool string and anything else the
                            // other; token 0x1D makes the same pairing, with 0 selecting the
                            // latter.
                            this.builder.Append((data[this.extraOffset + 1] == 0x01) ? StringPool.Lookup(-187751066) : StringPool.Lookup(-187751061));
                            if (j != sepperlen - 1)
                                this.builder.Append(',');
                            this.extraOffset += 2;
                            break;
                        }
                    case 0x4:
                        {
                            this.builder.Append(ErrorValue.FormatCode(data[this.extraOffset + 1]));
                            if (j != sepperlen - 1)
                                this.builder.Append(',');
                            // An error value takes 5 bytes though only the code byte after the tag
                            // is read.
                            this.extraOffset += 5;
                            break;
                        }
                    default:
                        continue;
                }
            }
            if (i != seplen - 1)
                this.builder.Append(';');
        }
        this.builder.Append('}');
    }

    /// <summary>
    /// Handles an attribute token with pos at its sub-type byte and returns where the next token
    /// starts; only sub-type 0x10 changes the text, and no sub-type pushes.
    /// </summary>
    private int ReadAttribute(byte[] data, int pos, ArrayList positions)
    {
        switch (data[pos])
        {
            case 0x04:
                {
                    // Sub-type 0x04 steps 3 bytes, reads a UInt16 there and moves forward by that
                    // value from the same point; a value of 8 gives pos + 3 + 8.
                    pos += 3;
                    UInt16 skip = BitConverter.ToUInt16(data, pos);
                    pos += skip;
                    break;
                }

            case 0x10:
                {
                    // Sub-type 0x10 wraps the top operand like a one-argument call, using the same
                    // StringPool string that AppendVarFunction inserts for index 4, and appends
                    // ')'; the entry stays as the start of the call.
                    int tempinteger = (int)positions[positions.Count - 1];
                    this.builder.Insert(tempinteger, StringPool.Lookup(-187794020));
                    this.builder.Append(')');
                    pos += 3;
                    break;
                }

            default:
                {
                    // Any other sub-type takes 3 bytes after the sub-type byte.
                    pos += 3;
                    break;
                }
        }

        return pos;
    }

    /// <summary>
    /// Writes a stored area from 12 bytes at offset: Int32 first and last rows, then first and last
    /// columns read by BinaryFieldCodec.ReadUInt14 at +8 and +10, whose high bytes at +9 and +11
    /// hold each corner's flags. A clear 0x40 bit puts '$' before a column and a clear 0x80 bit
    /// before a row. Stored rows are 0-based and print one higher; columns go to
    /// DateConverter3.bbyy.
    /// </summary>
    private void AppendArea(StringBuilder output, byte[] data, int offset)
    {
        int firstRow = BitConverter.ToInt32(data, offset);
        int lastRow = BitConverter.ToInt32(data, offset + 4);
        byte firstFlags = data[offset + 9];
        int firstColumn = BinaryFieldCodec.ReadUInt14(data, offset + 8);
        byte lastFlags = data[offset + 11];
        int lastColumn = BinaryFieldCodec.ReadUInt14(data, offset + 10);

        // Rows 0 to 1048575 (2^20 - 1) cover every row, so only the columns are written, joined by
        // ':', each with its own '$' rule.
        if (firstRow == 0)
        {
            if (lastRow == 1048575)
            {
                if ((firstFlags & 0x40) == 0)
                    output.Append('$');
                DateConverter3.bbyy(output, firstColumn);
                output.Append(':');
                if ((lastFlags & 0x40) == 0)
                    output.Append('$');
                DateConverter3.bbyy(output, lastColumn);

                return;
            }
        }
        // Columns 0 to 16383 (2^14 - 1, the largest 14-bit value) cover every column, so only rows
        // are written: stored rows 0 and 4 print as 1:5, with '$' where the row bit is clear.
        if (firstColumn == 0 && lastColumn == 16383)
        {
            if ((firstFlags & 0x80) == 0)
                output.Append('$');
            output.Append(firstRow + 1);
            output.Append(':');
            if ((lastFlags & 0x80) == 0)
                output.Append('$');
            output.Append(lastRow + 1);
            return;
        }
        // General case, column then row for each corner: stored rows 2 and 9 with flags 0xC0 on
        // both corners print the first column, 3, ':', the last column and 10, with no '$'.
        if ((firstFlags & 0x40) == 0)
            output.Append('$');
        DateConverter3.bbyy(output, firstColumn);
        if ((firstFlags & 0x80) == 0)
            output.Append('$');
        output.Append(firstRow + 1);
        output.Append(':');
        if ((lastFlags & 0x40) == 0)
            output.Append('$');
        DateConverter3.bbyy(output, lastColumn);
        if ((lastFlags & 0x80) == 0)
            output.Append('$');
        output.Append(lastRow + 1);

    }

    /// <summary>
    /// Same layout and output forms as AppendArea, but rows and columns are resolved by
    /// BinaryFieldCodec against the anchor row and column, each with its corner's flag byte.
    /// </summary>
    private void AppendRelativeArea(StringBuilder output, byte[] data, int offset, int row, int column)
    {
        int firstRow = BinaryFieldCodec.ReadRelative20(data, offset, row, data[offset + 9]);
        int lastRow = BinaryFieldCodec.ReadRelative20(data, offset + 4, row, data[offset + 11]);

        int firstColumn = BinaryFieldCodec.ReadRelative14(data, offset + 8, column, data[offset + 9]);

        int lastColumn = BinaryFieldCodec.ReadRelative14(data, offset + 10, column, data[offset + 11]);

        // The whole-row and whole-column tests run on the resolved values, so a relative area
        // resolving to rows 0 and 1048575 prints as columns only.
        if (firstRow == 0)
        {
            if (lastRow == 1048575)
            {
                if ((data[offset + 9] & 0x40) == 0)
                    output.Append('$');
                DateConverter3.bbyy(output, firstColumn);
                output.Append(':');
                if ((data[offset + 11] & 0x40) == 0)
                    output.Append('$');
                DateConverter3.bbyy(output, lastColumn);

                return;
            }
        }
        if (firstColumn == 0 && lastColumn == 16383)
        {
            if ((data[offset + 9] & 0x80) == 0)
                output.Append('$');
            output.Append(firstRow + 1);
            output.Append(':');
            if ((data[offset + 11] & 0x80) == 0)
                output.Append('$');
            output.Append(lastRow + 1);
            return;
        }
        if ((data[offset + 9] & 0x40) == 0)
            output.Append('$');
        DateConverter3.bbyy(output, firstColumn);
        if ((data[offset + 9] & 0x80) == 0)
            output.Append('$');
        output.Append(firstRow + 1);
        output.Append(':');
        if ((data[offset + 11] & 0x40) == 0)
            output.Append('$');
        DateConverter3.bbyy(output, lastColumn);
        if ((data[offset + 11] & 0x80) == 0)
            output.Append('$');
        output.Append(lastRow + 1);
    }

    /// <summary>
    /// Writes a 6-byte cell resolved against the anchor: the row from the Int32 at offset and the
    /// column from the value at offset + 4, both through BinaryFieldCodec with the flag byte at
    /// offset + 5, which also decides each '$'.
    /// </summary>
    private void AppendRelativeCell(StringBuilder output, byte[] data, int offset, int row, int column)
    {
        byte flags = data[offset + 5];
        int cellRow = BinaryFieldCodec.ReadRelative20(data, offset, row, flags);
        int cellColumn = BinaryFieldCodec.ReadRelative14(data, offset + 4, column, flags);
        if ((flags & 0x40) == 0)
            output.Append('$');
        DateConverter3.bbyy(output, cellColumn);


        if ((flags & 0x80) == 0)
            output.Append('$');
        output.Append(cellRow + 1);
    }

    /// <summary>
    /// Writes a 6-byte cell as stored: Int32 row, column read by ReadUInt14, flags in the high byte
    /// at offset + 5. Row 9 with flags 0x00 writes '$', the column, '$' and 10; with flags 0xC0 it
    /// writes no '$'.
    /// </summary>
    private void AppendCell(StringBuilder output, byte[] data, int offset)
    {
        int cellRow = BitConverter.ToInt32(data, offset);
        int cellColumn = BinaryFieldCodec.ReadUInt14(data, offset + 4);
        bool rowAbsolute = true;
        bool columnAbsolute = true;
        byte flags = data[offset + 5];
        if ((flags & 0x40) != 0)
        {
            columnAbsolute = false;
        }
        if ((flags & 0x80) != 0)
        {
            rowAbsolute = false;
        }

        if (columnAbsolute)
            output.Append('$');
        DateConverter3.bbyy(output, cellColumn);
        if (rowAbsolute)
            output.Append('$');
        output.Append(cellRow + 1);

    }

    /// <summary>
    /// Handles variable-arity index 0xFF, where the function name is an operand pushed before the
    /// arguments, so the count byte includes it and count is that byte minus 1. Commas go between
    /// the arguments, the -187749581 string goes at the first argument and their entries are
    /// popped, leaving the name's entry as the start of the call. With no arguments '(' is appended
    /// straight after the name. Example: byte 3 means a name and two arguments.
    /// </summary>
    private void AppendCustomFunction(byte[] data, int pos, ArrayList positions)
    {
        int at;
        int count = data[pos] - 1;
        // Commas are inserted from the last argument backward; each insertion shifts only text
        // after it, so the lower offsets still to be used stay correct.
        for (int i = 1; i < count; i++)
        {

            at = (int)positions[positions.Count - i];
            this.builder.Insert(at, ',');
        }
        // sumoffset is the first argument's entry; the entry just below it is the name.
        if (count > 0)
        {
            int sumoffset = positions.Count - count;
            at = (int)positions[sumoffset];
            this.builder.Insert(at, StringPool.Lookup(-187749581));
            positions.RemoveRange(sumoffset, count);
            // Outside indexed mode a name longer than six characters that starts with '_', 'x',
            // 'l', 'f', 'n', '.' (letters matched in either case through | 32) loses those six
            // characters, so _XLFN.ABC prints as ABC. The name lies before the arguments and
            // nothing above it stays on the stack, so no offset needs correcting after the
            // removal.
            if (sumoffset > 0 && (this.referenceMode != 1))
            {
                int sumoffsetm1 = (int)positions[sumoffset - 1];
                if ((sumoffsetm1 < at - 6)
                    && (this.builder[sumoffsetm1] == '_')
                    && (this.builder[sumoffsetm1 + 5] == '.')
                    && ((this.builder[sumoffsetm1 + 1] | 32) == 'x')
                    && ((this.builder[sumoffsetm1 + 2] | 32) == 'l')
                    && ((this.builder[sumoffsetm1 + 3] | 32) == 'f')
                    && ((this.builder[sumoffsetm1 + 4] | 32) == 'n'))
                {
                    this.builder.Remove(sumoffsetm1, 6);
                }
            }
        }
        else
        {
            this.builder.Append('(');
        }
        this.builder.Append(')');
    }

    /// <summary>
    /// Inserts a call with a given argumentCount: commas before each argument but the first, then
    /// name and the -187749581 string at the first argument's start. With 0 arguments the call
    /// starts at the current end and a new entry is pushed. Entries above the first argument are
    /// popped, and AppendFixedFunction appends the ')'. Example: arguments at 5 and 9 get ',' at 9
    /// and the name at 5, leaving 5 on top.
    /// </summary>
    private void InsertFunction(string name, int argumentCount, ArrayList positions)
    {
        int at = 0;
        for (int i = 1; i < argumentCount; i++)
        {

            at = (int)positions[positions.Count - i];
            this.builder.Insert(at, ',');
        }
        // first equals Count only when argumentCount is 0, the case that starts the call at the
        // end.
        int first = positions.Count - argumentCount;
        if (first < positions.Count)
        {
            at = (int)positions[first];
        }
        else
        {
            at = this.builder.Length;
            positions.Add(at);
        }
        this.builder.Insert(at, name + StringPool.Lookup(-187749581));
        if (argumentCount - 1 > 0)
        {
            // argumentCount - 1 entries are removed, keeping the first argument's entry, which now
            // points at the name.
            positions.RemoveRange(positions.Count - argumentCount + 1, argumentCount - 1);
        }
    }

    /// <summary>
    /// Handles a call with the argument count in the byte at pos and a UInt16 function index at pos
    /// + 1. Index 0xFF goes to AppendCustomFunction. Otherwise commas are added, the name is
    /// inserted at the first argument or, with no arguments, at the end with a push, the entries
    /// above the first are popped and ')' is appended.
    /// </summary>
    private void AppendVarFunction(byte[] data, int pos, ArrayList positions)
    {
        int at;
        UInt16 functionIndex = BitConverter.ToUInt16(data, pos + 1);
        if (functionIndex == 0xff)
        {
            AppendCustomFunction(data, pos, positions);
            return;
        }
        // count - 1 commas, last argument first, so the lower offsets stay valid.
        for (int i = 1; i < data[pos]; i++)
        {
            at = (int)positions[positions.Count - i];
            this.builder.Insert(at, ',');
        }

        // With count 0, first equals Count and the call starts at the current end; the pushed
        // entry makes the call an operand.
        int first = positions.Count - data[pos];
        if (first < positions.Count)
        {
            at = (int)positions[first];
        }
        else
        {
            at = this.builder.Length;
            positions.Add(at);
        }

        // Listed indices insert one StringPool string as their whole opening text, with no
        // -187749581 string added; unlisted ones use FunctionInfo.sfm in the default case.
        switch (functionIndex)
        {
            case 0x0:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794335));
                    break;
                }

            case 0x1:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794316));
                    break;
                }

            case 0x4:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794020));
                    break;
                }

            case 0x5:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794306));
                    break;
                }

            case 0x6:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797918));
                    break;
                }

            case 0x7:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797607));
                    break;
                }

            case 0x8:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794353));
                    break;
                }

            case 0x9:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794352));
                    break;
                }

            case 0xB:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794394));
                    break;
                }

            case 0xC:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794389));
                    break;
                }

            case 0xD:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794370));
                    break;
                }

            case 0xE:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794420));
                    break;
                }

            case 0x1C:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794413));
                    break;
                }

            case 0x1D:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794207));
                    break;
                }

            case 0x24:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794188));
                    break;
                }

            case 0x25:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794183));
                    break;
                }

            case 0x2e:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794237));
                    break;
                }

            case 0x31:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794220));
                    break;
                }

            case 0x32:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794214));
                    break;
                }

            case 0x33:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794263));
                    break;
                }

            case 0x34:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794241));
                    break;
                }

            case 0x38:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794291));
                    break;
                }

            case 0x39:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794281));
                    break;
                }

            case 0x3A:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187807288));
                    break;
                }

            case 0x3B:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794279));
                    break;
                }

            case 0x3E:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793566));
                    break;
                }

            case 0x40:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793545));
                    break;
                }

            case 0x46:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793542));
                    break;
                }

            case 0x4e:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793589));
                    break;
                }

            case 0x52:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793575));
                    break;
                }

            case 0x64:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793617));
                    break;
                }

            case 0x65:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793603));
                    break;
                }

            case 0x66:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793662));
                    break;
                }

            case 0x6d:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793645));
                    break;
                }

            case 0x73:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793436));
                    break;
                }

            case 0x74:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793432));
                    break;
                }

            case 0x78:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793409));
                    break;
                }

            case 0x7c:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793463));
                    break;
                }

            case 0x7d:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793443));
                    break;
                }

            case 0x90:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793503));
                    break;
                }

            case 0x94:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793494));
                    break;
                }

            case 0xa7:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187807268));
                    break;
                }

            case 0xa8:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187807328));
                    break;
                }

            case 0xa9:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793478));
                    break;
                }

            case 0xb7:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793528));
                    break;
                }

            case 0xc1:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797811));
                    break;
                }

            case 0xc2:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793511));
                    break;
                }

            case 0xc5:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793811));
                    break;
                }

            case 0xcc:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187794370));
                    break;
                }

            case 0xd8:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793808));
                    break;
                }

            case 0xdb:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793852));
                    break;
                }

            case 0xdc:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793835));
                    break;
                }

            case 0xe3:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793830));
                    break;
                }

            case 0xe4:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793880));
                    break;
                }

            // Indices above 0xFF use both bytes of the UInt16, so the bytes at pos + 1 and pos + 2
            // together select these cases.
            case 0x010D:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793862));
                    break;
                }

            case 0x010E:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793912));
                    break;
                }

            case 0x0110:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793896));
                    break;
                }

            case 0x013d:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793687));
                    break;
                }

            case 0x013E:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793667));
                    break;
                }

            case 0x013F:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793728));
                    break;
                }

            case 0x0140:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793711));
                    break;
                }

            case 0x0141:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793754));
                    break;
                }

            case 0x0142:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793739));
                    break;
                }

            case 0x0143:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793735));
                    break;
                }

            case 0x0144:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793779));
                    break;
                }

            case 0x0149:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187793776));
                    break;
                }

            case 0x014A:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797139));
                    break;
                }

            case 0x0150:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797135));
                    break;
                }

            case 0x0158:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797182));
                    break;
                }

            case 0x0159:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797166));
                    break;
                }

            case 0x0162:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797215));
                    break;
                }

            case 0x0166:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797196));
                    break;
                }

            case 0x0167:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797248));
                    break;
                }

            case 0x0169:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797229));
                    break;
                }

            case 0x016B:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797021));
                    break;
                }

            case 0x016C:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797001));
                    break;
                }

            case 0x016E:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797052));
                    break;
                }

            case 0x016F:
                {
                    this.builder.Insert(at, StringPool.Lookup(-187797046));
                    break;
                }

            // For indices sfm knows, seq followed by the -187749581 string is inserted. An unknown
            // index returns before the pops and before ')', leaving only the commas added above.
            default:
                {
                    FunctionInfo func;
                    func = FunctionInfo.sfm(functionIndex);
                    if (func != null) this.builder.Insert(at, func.seq + StringPool.Lookup(-187749581));
                    else return;
                    break;
                }
        }

        // count - 1 entries are popped: count 3 with entries [..., 4, 8, 12] drops 8 and 12 and
        // leaves 4 as the call's start.
        if (data[pos] - 1 > 0)
        {
            positions.RemoveRange(positions.Count - data[pos] + 1, data[pos] - 1);
        }
        this.builder.Append(')');
    }

    /// <summary>
    /// Handles a call whose arity is fixed by its UInt16 index at pos. Each case inserts commas and
    /// the name text at recorded offsets and trims the stack to one entry at the call's start;
    /// zero-argument cases push the current length and append instead. Count checks run before any
    /// insertion, so an early return leaves text and stack untouched and, unlike the normal path,
    /// adds no ')'.
    /// </summary>
    private void AppendFixedFunction(byte[] data, int pos, ArrayList positions)
    {
        int at;
        UInt16 functionIndex = BitConverter.ToUInt16(data, pos);
        switch (functionIndex)
        {
            case 0x02:
                {
                    // One-argument pattern: the name goes in at the top entry, which stays,
                    // because the call now starts where its argument did. These cases have no
                    // Count check; on an empty stack the ArrayList indexer throws
                    // ArgumentOutOfRangeException.
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797026));
                    break;
                }

            case 0x03:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797086));
                    break;
                }

            case 0x0A:
                {
                    // Zero-argument pattern: a new entry at the current end, then the name text
                    // appended there.
                    positions.Add(this.builder.Length);
                    this.builder.Append(StringPool.Lookup(-187797069));
                    break;
                }

            case 0x0F:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797115));
                    break;
                }

            case 0x10:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797106));
                    break;
                }

            case 0x11:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797101));
                    break;
                }

            case 0x12:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797404));
                    break;
                }

            case 0x13:
                {
                    positions.Add(this.builder.Length);
                    this.builder.Append(StringPool.Lookup(-187797400));
                    break;
                }

            case 0x14:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797390));
                    break;
                }

            case 0x15:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797434));
                    break;
                }

            case 0x16:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797429));
                    break;
                }

            case 0x17:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797411));
                    break;
                }

            case 0x18:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797472));
                    break;
                }

            case 0x19:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797451));
                    break;
                }

            case 0x1A:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797442));
                    break;
                }

            case 0x1B:
                {
                    // Two-argument pattern: ',' at the second argument, name at the first, pop the
                    // second. Reassigning the new top to at keeps it equal to the call's start;
                    // entries [3, 7] get ',' at 7 and the name at 3, leaving [3].
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187797502));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x1E:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187797487));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x1F:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    // Three-argument pattern: commas at the third and then the second argument,
                    // working downward so the lower offset is still valid, then the name at the
                    // first.
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187797275));
                    // RemoveRange(Count - 2, 2) drops the second and third entries, leaving the
                    // first argument's entry, which now points at the name.
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            case 0x20:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797266));
                    break;
                }

            case 0x21:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797261));
                    break;
                }

            case 0x22:
                {
                    positions.Add(this.builder.Length);
                    this.builder.Append(StringPool.Lookup(-187797306));
                    break;
                }

            case 0x23:
                {
                    positions.Add(this.builder.Length);
                    this.builder.Append(StringPool.Lookup(-187797302));
                    break;
                }

            case 0x26:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187797287));
                    break;
                }

            case 0x27:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187797342));
                    // Removing the entry below the top instead of the top still ends with one
                    // entry at the call's start, because the top is then overwritten with at.
                    positions.RemoveRange(positions.Count - 2, 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x28:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187797321));
                    // RemoveRange(Count - 3, 2) drops the first and second argument entries and
                    // keeps the third's, which is then set to at; the stack ends the same as in
                    // the other three-argument cases.
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x29:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187797371));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x2A:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187797367));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x2B:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187797351));
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            case 0x2C:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796627));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    else
                    {
                        positions.Add(at);
                    }
                    break;
                }

            case 0x2D:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796623));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x2F:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796665));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            // Same two-argument steps: for entries [0, 6] the ',' goes in at 6, the name at 0, and
            // [0] remains.
            case 0x30:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796661));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x3F:
                {
                    positions.Add(this.builder.Length);
                    this.builder.Append(StringPool.Lookup(-187796641));
                    break;
                }

            case 0x41:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796701));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    else
                    {
                        positions.Add(at);
                    }
                    break;
                }

            case 0x42:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796681));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x43:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796677));
                    break;
                }

            case 0x44:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796724));
                    break;
                }

            case 0x45:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796717));
                    break;
                }

            case 0x47:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796505));
                    break;
                }

            case 0x48:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796501));
                    break;
                }

            case 0x49:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796487));
                    break;
                }

            case 0x4A:
                {
                    positions.Add(this.builder.Length);
                    this.builder.Append(StringPool.Lookup(-187796529));
                    break;
                }

            case 0x4B:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796528));
                    break;
                }

            case 0x4C:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796569));
                    break;
                }

            case 0x4D:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796565));
                    break;
                }

            case 0x53:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796552));
                    break;
                }

            // Another two-argument case; its Count check keeps positions[Count - 2] in range.
            case 0x61:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796597));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x62:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796578));
                    break;
                }

            case 0x63:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796894));
                    break;
                }

            case 0x69:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796874));
                    break;
                }

            case 0x6F:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796923));
                    break;
                }

            case 0x70:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796919));
                    break;
                }

            case 0x71:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796900));
                    break;
                }

            case 0x72:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796957));
                    break;
                }

            case 0x75:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796943));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x76:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796988));
                    break;
                }

            case 0x77:
                {
                    if (positions.Count < 4)
                    {
                        return;
                    }
                    // Four-argument pattern: three commas from the last argument down, the name at
                    // the fourth entry from the top, then three pops leave that entry.
                    for (int i = 1; i < 4; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 4];
                    this.builder.Insert(at, StringPool.Lookup(-187796984));
                    positions.RemoveRange(positions.Count - 3, 3);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x79:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796967));
                    break;
                }

            case 0x7E:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187807308));
                    break;
                }

            case 0x7F:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796755));
                    break;
                }

            case 0x80:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796749));
                    break;
                }

            case 0x81:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796797));
                    break;
                }

            case 0x82:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796784));
                    break;
                }

            case 0x83:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796773));
                    break;
                }

            case 0x8C:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796830));
                    break;
                }

            case 0x8D:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796803));
                    break;
                }

            // Three-argument case: after RemoveRange(Count - 2, 2) the top is the first argument's
            // entry, and assigning at to it keeps that same value.
            case 0x8E:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796852));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x8F:
                {
                    if (positions.Count < 4)
                    {
                        return;
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 4];
                    this.builder.Insert(at, StringPool.Lookup(-187796847));
                    positions.RemoveRange(positions.Count - 3, 3);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0xA3:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796838));
                    break;
                }

            case 0xA4:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796117));
                    break;
                }

            case 0xA5:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796101));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0xB8:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796146));
                    break;
                }

            case 0xBD:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796142));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0xBE:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796190));
                    break;
                }

            case 0xC3:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796163));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0xC4:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796222));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0xC6:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796207));
                    break;
                }

            case 0xC7:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796000));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            // Two-argument case traced: entries [2, 5, 11] give ',' at 11 and the name at 5,
            // leaving [2, 5]; entry 2 belongs to an earlier operand and is untouched.
            case 0xD4:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795983));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0xD5:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796026));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0xD6:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796015));
                    break;
                }

            case 0xD7:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796006));
                    break;
                }

            // Zero-argument case, like 0x0A: the call becomes a new operand at the end of the
            // text.
            case 0xDD:
                {
                    positions.Add(this.builder.Length);
                    this.builder.Append(StringPool.Lookup(-187796054));
                    break;
                }

            case 0xE5:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796039));
                    break;
                }

            case 0xE6:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796083));
                    break;
                }

            case 0xE7:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796079));
                    break;
                }

            case 0xE8:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796379));
                    break;
                }

            case 0xE9:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796376));
                    break;
                }

            case 0xEA:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796353));
                    break;
                }

            case 0xEB:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796414));
                    positions.RemoveRange(positions.Count - 3, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            // This two-argument case pops without reassigning; after RemoveAt the top already
            // equals at.
            case 0xFC:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796394));
                    positions.RemoveAt(positions.Count - 1);
                    break;
                }

            // Four-argument case guarded by Count < 4, so the indexer at Count - 4 stays in range.
            case 0x111:
                {
                    if (positions.Count < 4)
                    {
                        return;
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 4];
                    this.builder.Insert(at, StringPool.Lookup(-187796447));
                    positions.RemoveRange(positions.Count - 3, 3);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x112:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796432));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x113:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796479));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x114:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187796457));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x115:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796251));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x116:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796233));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x117:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796282));
                    break;
                }

            // Three-argument case with RemoveRange(Count - 2, 2) and no reassignment; the kept
            // entry is the one the name was inserted at.
            case 0x118:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796278));
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            case 0x119:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796315));
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            case 0x11A:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187796312));
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            case 0x11B:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796292));
                    break;
                }

            case 0x11C:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187796350));
                    break;
                }

            case 0x11D:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795588));
                    positions.RemoveAt(positions.Count - 1);
                    break;
                }

            // Four-argument case without reassignment; RemoveRange(Count - 3, 3) keeps the fourth
            // entry from the top, which equals at.
            case 0x11E:
                {
                    if (positions.Count < 4)
                    {
                        return;
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 4];
                    this.builder.Insert(at, StringPool.Lookup(-187796323));
                    positions.RemoveRange(positions.Count - 3, 3);
                    break;
                }

            case 0x11F:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795604));
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            case 0x120:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795645));
                    positions.RemoveAt(positions.Count - 1);
                    break;
                }

            case 0x121:
                {
                    if (positions.Count < 4)
                    {
                        return;
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 4];
                    this.builder.Insert(at, StringPool.Lookup(-187795632));
                    positions.RemoveRange(positions.Count - 3, 3);
                    break;
                }

            case 0x122:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795667));
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            case 0x123:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795650));
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            case 0x124:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795700));
                    positions.RemoveRange(positions.Count - 2, 2);
                    break;
                }

            // Four-argument case traced: for entries [1, 4, 8, 12] commas go in at 12, 8 and 4 in
            // that order and the name at 1, leaving [1].
            case 0x125:
                {
                    if (positions.Count < 4)
                    {
                        return;
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 4];
                    this.builder.Insert(at, StringPool.Lookup(-187795688));
                    positions.RemoveRange(positions.Count - 3, 3);
                    break;
                }

            case 0x126:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187795480));
                    break;
                }

            case 0x127:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795461));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x128:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187795512));
                    break;
                }

            case 0x129:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795496));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x12A:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187795531));
                    break;
                }

            case 0x12B:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795522));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x12C:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795572));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x12D:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795555));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            // Four-argument case followed by the reassignment; the kept entry already equals at,
            // so the stack ends as [..., at].
            case 0x12E:
                {
                    if (positions.Count < 4)
                    {
                        return;
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 4];
                    this.builder.Insert(at, StringPool.Lookup(-187795872));
                    positions.RemoveRange(positions.Count - 3, 3);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x12F:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795855));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x130:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795898));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x131:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795882));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x132:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795930));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x133:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795913));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x134:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795963));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x135:
                {
                    if (positions.Count < 3)
                    {
                        return;
                    }
                    for (int i = 1; i < 3; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 3];
                    this.builder.Insert(at, StringPool.Lookup(-187795960));
                    positions.RemoveRange(positions.Count - 2, 2);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            // Two-argument case without reassignment; the stack ends the same as in the cases that
            // reassign.
            case 0x136:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795944));
                    positions.RemoveAt(positions.Count - 1);
                    break;
                }

            case 0x137:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795729));
                    positions.RemoveAt(positions.Count - 1);
                    break;
                }

            case 0x138:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795714));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x139:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795761));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x13A:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795760));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x13B:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795801));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            // Four-argument case; the Count check comes before any comma is inserted, so a short
            // stack leaves the text as it was.
            case 0x13C:
                {
                    if (positions.Count < 4)
                    {
                        return;
                    }
                    for (int i = 1; i < 4; i++)
                    {
                        at = (int)positions[positions.Count - i];
                        this.builder.Insert(at, ',');
                    }
                    at = (int)positions[positions.Count - 4];
                    this.builder.Insert(at, StringPool.Lookup(-187795798));
                    positions.RemoveRange(positions.Count - 3, 3);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x145:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187797597));
                    positions.RemoveAt(positions.Count - 1);
                    break;
                }

            case 0x146:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187797578));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x147:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795783));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x148:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795831));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x14B:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187795813));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x14C:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187807381));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            case 0x151:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187807361));
                    positions.RemoveAt(positions.Count - 1);
                    break;
                }

            case 0x156:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187807422));
                    break;
                }

            case 0x157:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187807405));
                    break;
                }

            case 0x15A:
                {
                    if (positions.Count < 2)
                    {
                        return;
                    }
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, ',');
                    at = (int)positions[positions.Count - 2];
                    this.builder.Insert(at, StringPool.Lookup(-187797847));
                    positions.RemoveAt(positions.Count - 1);
                    if (positions.Count > 0)
                    {
                        positions[positions.Count - 1] = at;
                    }
                    break;
                }

            // One-argument case: the name goes in at the top entry and the stack is unchanged.
            case 0x15B:
                {
                    at = (int)positions[positions.Count - 1];
                    this.builder.Insert(at, StringPool.Lookup(-187807456));
                    break;
                }

            // These three indices go through InsertFunction with arities 3, 1 and 2; the ')' is
            // still appended at the end of this method.
            case 0x15F:
                {
                    this.InsertFunction(StringPool.Lookup(-187807301), 3, positions);
                    break;
                }

            case 0x160:
                {
                    this.InsertFunction(StringPool.Lookup(-187807351), 1, positions);
                    break;
                }

            case 0x1E0:
                {
                    this.InsertFunction(StringPool.Lookup(-187807457), 2, positions);
                    break;
                }

            // Unlisted indices use FunctionInfo.sfm: ses serves as the argument count and seq as
            // the name, followed by the -187749581 string. An unknown index, or a stack with fewer
            // than ses entries, returns without writing.
            default:
                {
                    FunctionInfo func;
                    func = FunctionInfo.sfm(functionIndex);
                    if (func != null)
                    {
                        if (positions.Count < func.ses) return;
                        for (int i = 1; i < func.ses; i++)
                        {
                            at = (int)positions[positions.Count - i];
                            this.builder.Insert(at, ',');
                        }
                        // With no arguments the call starts at the current end.
                        if (func.ses > 0)
                            at = (int)positions[positions.Count - func.ses];
                        else
                            at = this.builder.Length;

                        this.builder.Insert(at, func.seq + StringPool.Lookup(-187749581));
                        // ses - 1 entries are popped, keeping the first argument's entry for a
                        // call with arguments.
                        if (func.ses > 1)
                        {
                            positions.RemoveRange(positions.Count - func.ses + 1, func.ses - 1);
                        }
                        // A call with arguments sets its kept entry to its start; a call with none
                        // pushes its start as a new operand.
                        if (func.ses > 0)
                        {
                            positions[positions.Count - 1] = at;
                        }
                        else
                        {
                            positions.Add(at);
                        }
                    }
                    else return;
                    break;
                }
        }
        // Every case that does not return early closes its call here, including zero-argument ones
        // whose text was appended.
        this.builder.Append(')');
    }
}
