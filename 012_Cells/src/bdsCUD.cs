/*
 * Binds formula members with two open slots, and keeps rich-text formatting in step with edits to
 * a text. SlotPair leaves two child positions for SetFirstSlot and SetSecondSlot to fill,
 * re-evaluates the other children in CopyFrom, and in Finish either builds a new
 * FormulaFunctionContext from the children or falls back to its Binding. RelocatableSection pairs
 * a text (bjzw) with formatting held in one of two forms: packed 4-byte entries in data, or
 * LayoutCell runs in Ranges, each run keeping its start in row and its length in column.
 * SplitRanges and ApplyRelocationsData turn the packed form into runs. Replace and InsertText then
 * edit the text and shift or trim the runs so they cover the same characters, and they work on a
 * clone when bjzx is positive.
 */
using System.Collections;
using System.Text;
using System;

internal sealed class SlotPair : MemberBinderBase, BaseResult, Factory, ElementBase
{
    private readonly int firstSlot;
    private readonly int secondSlot;

    public SlotPair(EvalContext context, FormulaFunctionContext binding,
        Cell2[] members, 
        int level, int order,
        int firstIndex, int secondIndex)
        : base(context, binding, members, level, order)
    {
        firstSlot = firstIndex;
        secondSlot = secondIndex;
    }

    /// <summary>
    /// Returns a new SlotPair holding a copy of the current children, so filling slots on the copy
    /// leaves this one untouched. A null context keeps this binder's Target. The copy length comes
    /// from Members, so Children must be at least that long.
    /// </summary>
    public override ElementBase Bind(EvalContext context)
    {
        Cell2[] children = new Cell2[this.Members.Length];
        Array.Copy(this.Children, 0, children, 0, children.Length);
        return new SlotPair(((context != null) ? context : this.Target), this.Binding, children, this.Level, this.Order, this.firstSlot, this.secondSlot);
    }

    /// <summary>
    /// After the base copy, re-evaluates every non-null member except the two slots through pvj, so
    /// values already placed in the slots survive. With two or fewer members nothing is
    /// re-evaluated here.
    /// </summary>
    public override void CopyFrom(EvalContext context)
    {
        base.CopyFrom(context);
        if (this.Members.Length > 2)
        {
            for (int i = 0; i < this.Members.Length; i++)
            {
                if (i != this.firstSlot && i != this.secondSlot && this.Members[i] != null)
                    this.Children[i] = this.Members[i].pvj(context);
            }
        }

    }

    public bool SetFirstSlot(Cell2 cell)
    {
        SlotPair _this = this;
        _this.Children[_this.firstSlot] = cell;
        return false;
    }

    public bool SetSecondSlot(Cell2 cell)
    {
        SlotPair _this = this;
        _this.Children[_this.secondSlot] = cell;
        return false;
    }

    /// <summary>
    /// When enabled, returns a new FormulaFunctionContext built from the Binding's mkb and bqnb
    /// values and a snapshot of the children, so later slot writes do not reach it. Otherwise it
    /// calls bqna on the Binding and returns the Binding itself.
    /// </summary>
    public Cell2 Finish()
    {
        if (this.enabled)
        {
            Cell2[] children = new Cell2[this.Children.Length];
            Array.Copy(this.Children, 0, children, 0, children.Length);
            return new FormulaFunctionContext(this.Binding.mkb(), this.Binding.bqnb(), children);
        }

        this.Binding.bqna();
        return this.Binding;
    }

    /// <summary>
    /// With force set, returns null when pee accepts the Target. Without force, it builds a new
    /// context only when enabled and pee accepts. Every other case, including force with pee
    /// refusing, calls bqna and returns what pef gives for the Target.
    /// </summary>
    public Cell2 Finish(bool force)
    {
        if (force)
        {
            if (this.Binding.pee(this.Target, true))
                return null;
        }
        else if (this.enabled && this.Binding.pee(this.Target, true))
        {
            Cell2[] children = new Cell2[this.Children.Length];
            Array.Copy(this.Children, 0, children, 0, children.Length);
            return new FormulaFunctionContext(this.Binding.mkb(), this.Binding.bqnb(), children);
        }

        this.Binding.bqna();
        return this.Binding.pef(this.Target);
    }
    
    /// <summary>
    /// This binder has no fallback cell, and HasFallback agrees by returning false.
    /// </summary>
    public Cell2 GetFallback()
    {
        return null;
    }

    public bool HasFallback()
    {
        return false;
    }
}

internal partial class RelocatableSection : CellStyleRef
{
    /// <summary>
    /// Packed formatting: consecutive 4-byte entries, each a 16-bit start offset into bjzw followed
    /// by a 16-bit font index, read with BitConverter. An entry whose start is at or past the text
    /// length ends the list.
    /// </summary>
    internal byte[] data;
    /// <summary>
    /// The methods that build runs from data also set data to null, so only one form is in force.
    /// </summary>
    internal System.Collections.ArrayList Ranges = null;

    internal RelocatableSection(string str, byte[] attdata)
    {
        bjzw = str;
        data = attdata;
    }

    internal RelocatableSection(string str, byte[] attdata, int format)
    {
        bjzw = str;
        data = attdata;
        bjzx = format;
    }

    internal override CellStyleRef Clone()
    {
        RelocatableSection copy = new RelocatableSection();
        copy.CopyFrom(this);
        return copy;
    }

    /// <summary>
    /// The data bytes are duplicated, but the new ArrayList holds the same LayoutCell objects as
    /// the source, so changing a run through one section changes it in the other. A null array or
    /// list in the source leaves this section's own value in place.
    /// </summary>
    internal override void CopyFrom(CellStyleRef source)
    {
        base.CopyFrom(source);
        if (source is RelocatableSection)
        {
            RelocatableSection other = (RelocatableSection)source;
            if (other.data != null)
            {
                data = new byte[other.data.Length];
                Array.Copy(other.data, 0, data, 0, data.Length);
            }
            if (other.Ranges != null)
            {
                Ranges = new System.Collections.ArrayList(other.Ranges);
            }

        }
    }

    /// <summary>
    /// Like CopyFrom, except that each run is rebuilt against the given workbook with its
    /// formatting copied over, so edits to the clone's runs do not reach the source. Replace and
    /// InsertText use this before changing a section whose bjzx is positive.
    /// </summary>
    internal void CloneRanges(CellStyleRef source, Workbook3 workbook)
    {
        base.CopyFrom(source);
        if (source is RelocatableSection)
        {
            RelocatableSection other = (RelocatableSection)source;
            if (other.data != null)
            {
                data = new byte[other.data.Length];
                Array.Copy(other.data, 0, data, 0, data.Length);
            }
            if (other.Ranges != null)
            {
                Ranges = new System.Collections.ArrayList(other.Ranges.Count);
                for (int i = 0; i < other.Ranges.Count; i++)
                {
                    LayoutCell range = (LayoutCell)other.Ranges[i];
                    LayoutCell attrRun = new LayoutCell(range.GetRow(), range.GetColumn(), workbook);
                    attrRun.CopyFrom(range, null);
                    Ranges.Add(attrRun);

                }
            }
        }
    }
    /// <summary>
    /// A null array leaves Ranges unchanged, and data is not cleared here.
    /// </summary>
    internal void SetRanges(LayoutCell[] array, Workbook3 workbook)
    {
        if (array != null)
        {
            Ranges = new System.Collections.ArrayList(array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                LayoutCell range = (LayoutCell)array[i];
                LayoutCell attrRun = new LayoutCell(range.GetRow(), range.GetColumn(), workbook);
                attrRun.CopyFrom(range, null);
                Ranges.Add(attrRun);
            }
        }
    }
    internal override bool IsCompound()
    {
        return false;
    }

    internal override bool IsBase()
    {
        return true;
    }

    internal override bool IsReadOnly()
    {
        return false;
    }

    internal byte[] GetData()
    {
        RelocatableSection _this = this;
        return _this.data;
    }

    /// <summary>
    /// Clears the runs so that the new packed buffer is the only formatting.
    /// </summary>
    internal void SetData(byte[] formatedBuf)
    {
        data = formatedBuf;
        Ranges = null;
    }

    internal System.Collections.ArrayList GetRanges()
    {
        RelocatableSection _this = this;
        return _this.Ranges;
    }

    internal void SetRangesList(System.Collections.ArrayList newsimpleArr)
    {
        Ranges = newsimpleArr;
    }

    internal bool HasData()
    {
        RelocatableSection _this = this;
        return _this.data != null;
    }

    /// <summary>
    /// Returns null when the buffer does not hold even one 4-byte entry.
    /// </summary>
    internal RecordEnumerator ToSegment()
    {
        RelocatableSection _this = this;
        if (_this.data == null || _this.data.Length < 4)
            return null;
        RelocatableSection section = _this;
        return new RecordEnumerator(section.data, section.bjzw.Length);
    }
    /// <summary>
    /// Applies format and flags to each run's formatter through ChartFactory.vah. Then, for each
    /// packed entry inside the text, it fetches the entry's font, applies the same change,
    /// registers the result with bgfb and writes the returned index over the entry's font field.
    /// Only the first two bytes of the returned int are copied, which on a little-endian machine
    /// are its low 16 bits.
    /// </summary>
    internal void ApplyRelocations(Worksheet2 sheet, CellFormat7 format, FlagSet4 flags)
    {
        int setFontIndex;
        if (Ranges != null && Ranges.Count > 0)
        {

            for (int i = 0; i < Ranges.Count; i++)
            {
                LayoutCell range = (LayoutCell)Ranges[i];
                ChartFactory.vah(format, range.GetFormatter(), flags);
            }
        }
        if (data != null && data.Length > 0)
        {
            for (int i = 0; i < data.Length; i += 4)
            {
                if (BitConverter.ToUInt16(data, i) >= bjzw.Length)
                    break;
                int index = BitConverter.ToUInt16(data, i + 2);
                FontSpec fontRef = sheet.aihd().bcxb().bgfc(index);
                ChartFactory.vah(format, fontRef, flags);
                setFontIndex = sheet.aihd().bcxb().bgfb(fontRef, null);
                Array.Copy(BitConverter.GetBytes(setFontIndex), 0, data, i + 2, 2);
            }
        }
    }
    internal void ApplyRelocationsFrom(RelocatableSection source, CellEditor editor)
    {
        ApplyRelocationsData(source.data, editor);
    }

    /// <summary>
    /// Converts a packed buffer into runs and drops the packed form. Each run ends where the next
    /// entry starts, and the last one ends at the text end. If the first entry starts after offset
    /// 0, a leading run in the editor's cell style font is added. Example: a text of length 11 with
    /// entries (0, a) and (5, b) gives a run at 0 of length 5 with font a and a run at 5 of length
    /// 6 with font b. A null buffer gives an empty run list.
    /// </summary>
    internal void ApplyRelocationsData(byte[] formatBuf, CellEditor editor)
    {
        if (formatBuf != null)
        {
            int i, j;
            ArrayList arrayList = new ArrayList();

            for (i = 0; i < formatBuf.Length; i += 4)
            {
                j = BitConverter.ToUInt16(formatBuf, i);
                // An entry outside the text stops the conversion, and the runs gathered so far are
                // kept.
                if (j >= bjzw.Length)
                {
                    SetRangesList(arrayList);
                    data = null;
                    return;
                }
                if (i == 0 && j != 0)
                {
                    LayoutCell attrRun1 = new LayoutCell(0, j, editor.Context.aihd());
                    attrRun1.GetFormatter().tij(editor.GetCellStyle().bmkp(), null);
                    arrayList.Add(attrRun1);
                }
                LayoutCell attrRun;
                int fontindex = BitConverter.ToUInt16(formatBuf, i + 2);
                int length = 0;
                if (i + 4 >= formatBuf.Length)
                {
                    length = bjzw.Length - j;
                }
                else
                {
                    // The length is the gap to the next entry's start and is not checked against
                    // the text length here.
                    length = BitConverter.ToUInt16(formatBuf, i + 4) - j;
                }
                attrRun = new LayoutCell(j, length, editor.Context.aihd());
                attrRun.GetFormatter().tij(editor.Context.aihd().bcxb().bgfc(fontindex), null);
                arrayList.Add(attrRun);
            }
            Ranges = arrayList;
        }
        else
            Ranges = new ArrayList();
        data = null;
    }
    internal void ResolveData(CellEditor editor)
    {
        ApplyRelocationsData(data, editor);
        data = null;
    }


    /// <summary>
    /// Lists the font index of each packed entry up to the first entry outside the text. Ranges is
    /// not consulted, so the list is empty once data has been converted.
    /// </summary>
    internal System.Collections.ArrayList GetTargets()
    {
        System.Collections.ArrayList arrayList = new System.Collections.ArrayList();
        byte[] formatBuf = data;
        if (formatBuf != null)
        {
            for (int i = 0; i < formatBuf.Length; i += 4)
            {
                if (BitConverter.ToUInt16(formatBuf, i) >= bjzw.Length)
                    break;
                int fontidx = BitConverter.ToUInt16(formatBuf, i + 2);
                arrayList.Add(fontidx);
            }
        }
        return arrayList;
    }
    /// <summary>
    /// Takes the text from srcAttrData and rebuilds its split runs in dstWorkbook. Uncovered text
    /// gets the font of the given style index in the source workbook. If the source yields no runs,
    /// this section ends up with neither runs nor data.
    /// </summary>
    internal virtual void Rebase(Worksheet2 srcWorkbook, RelocatableSection srcAttrData, int style, Worksheet2 dstWorkbook, CopyContext attrretTmp)
    {
        bjzw = srcAttrData.bjzw;
        Ranges = null;
        data = null;

        ArrayList attrRunArr = srcAttrData.SplitRanges(srcWorkbook.aihd(), srcAttrData.bjzw.Length, srcWorkbook.aihd().bcxe().afmd(style).bmkp());
        if (attrRunArr != null)
        {
            Ranges = new ArrayList();
            for (int i = 0; i < attrRunArr.Count; i++)
            {
                LayoutCell attrRun = (LayoutCell)attrRunArr[i];
                LayoutCell copyAttrRun = new LayoutCell(attrRun.GetRow(), attrRun.GetColumn(), dstWorkbook.aihd());
                copyAttrRun.GetFormatter().tij(attrRun.GetPresenter(), null);
                Ranges.Add(copyAttrRun);
            }
        }
    }

    /// <summary>
    /// Does nothing when there are no runs, and ignores packed data.
    /// </summary>
    internal void WriteRanges(FontSpec font)
    {
        if (Ranges == null || Ranges.Count == 0)
            return;
        LayoutCell attrRun;
        foreach (LayoutCell range in Ranges)
        {
            attrRun = range;
            ChartFactory.vah(font, attrRun.GetFormatter());
        }
    }

    /// <summary>
    /// Prefers existing runs: they go through ByteEncoder3.azii with length, get a leading
    /// normalFont run when the first one starts after 0, and the same list object is returned.
    /// Otherwise the packed data is converted into a new list, leaving data and Ranges unchanged
    /// and measuring against bjzw.Length. Null comes back when there are neither runs nor data.
    /// </summary>
    internal ArrayList SplitRanges(Workbook3 fonts, int length, FontSpec normalFont)
    {
        if (Ranges != null && Ranges.Count != 0)
        {
            ByteEncoder3.azii(Ranges, length, normalFont, false);
            if (Ranges.Count == 0)
                return Ranges;
            LayoutCell first = (LayoutCell)Ranges[0];
            if (first.GetRow() != 0)
            {
                LayoutCell attrRunNew = new LayoutCell(0, first.GetRow(), fonts);
                attrRunNew.GetFormatter().tij(normalFont, null);
                Ranges.Insert(0, attrRunNew);
            }


            return Ranges;
        }

        else
        {
            if (data != null)
            {
                byte[] array = data;
                ArrayList arrayList = new ArrayList();
                for (int i = 0; i < array.Length; i += 4)
                {
                    int oneWS = BitConverter.ToUInt16(array, i);
                    // A first entry that is already outside the text yields one normalFont run
                    // over the whole text; a later one just ends the list.
                    if (oneWS >= bjzw.Length)
                    {
                        if (i == 0)
                        {
                            LayoutCell range = new LayoutCell(0, bjzw.Length, fonts);
                            range.GetFormatter().tij(normalFont, null);
                            arrayList.Add(range);
                         
                        }
                        return arrayList;
                    }
                    if (i == 0 && oneWS != 0)
                    {
                        LayoutCell range = new LayoutCell(0, oneWS, fonts);
                        range.GetFormatter().tij(normalFont, null);
                        arrayList.Add(range);
                    }
                    int idx = BitConverter.ToUInt16(array, i + 2);
                    int length2 = 0;
                    if (i + 4 >= array.Length)
                    {
                        length2 = bjzw.Length - oneWS;
                    }
                    else
                    {
                        length2 = BitConverter.ToUInt16(array, i + 4) - oneWS;
                    }
                    // Clamps the run to the text end. Runs of zero or negative length, such as
                    // from a next entry that does not move forward, are skipped.
                    if (oneWS + length2 > bjzw.Length)
                        length2 = bjzw.Length - oneWS;

                    if (length2 > 0)
                    {
                        FontSpec oneFont = null;
                        if (idx < 0)
                        {
                            oneFont = null;
                        }
                        else
                        {
                            // An index above 4 is lowered by one before the lookup, and an index
                            // still past the font list falls back to font 0. Example: index 6
                            // reads font 5.
                            if (idx > 4)
                                idx--;
                            if (idx >= fonts.bcxb().Count)
                                oneFont = fonts.bcxb()[0];
                            else
                                oneFont = fonts.bcxb()[idx];
                        }

                        LayoutCell newRange = new LayoutCell(oneWS, length2, fonts);
                        if (oneFont!=null)
                        newRange.GetFormatter().tij(oneFont, null);
                        arrayList.Add(newRange);
                    }
                }
                return arrayList;
            }

        }
        return null;
    }

    /// <summary>
    /// Sections match when their texts are equal and their formatting is in the same form. That
    /// means either both packed, with data of the same length and equal bytes, or both as runs of
    /// equal count whose starts and formatters (via tig) agree. Run lengths are not compared. Two
    /// sections with neither runs nor data do not match, and a read-only other rejects a writable
    /// this.
    /// </summary>
    internal virtual bool IsSameAs(RelocatableSection other)
    {
        if (other.IsReadOnly() && !IsReadOnly())
            return false;
        if (bjzw != other.bjzw)
            return false;
        if (Ranges == null && other.Ranges == null)
        {
            if (data != null && other.data != null && data.Length == other.data.Length)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    if (data[i] != other.data[i])
                        return false;
                }

            }
            else
            {
                return false;
            }
        }
        else if (Ranges != null && other.Ranges != null && Ranges.Count == other.Ranges.Count)
        {
            for (int i = 0; i < Ranges.Count; i++)
            {
                LayoutCell range1 = (LayoutCell)Ranges[i];
                LayoutCell range2 = (LayoutCell)other.Ranges[i];
                if (range1.GetRow() != range2.GetRow() || !range1.GetFormatter().tig(range2.GetFormatter()))
                    return false;
            }
        }
        else
            return false;
        return true;
    }

    /// <summary>
    /// True only when the text equals rawStr and the packed data matches attrdata byte for byte; a
    /// section already converted to runs never matches.
    /// </summary>
    internal bool MatchesNamed(string rawStr, byte[] attrdata)
    {
        if (bjzw == rawStr && data != null)
        {
            byte[] bufAttitem = data;
            if (bufAttitem.Length == attrdata.Length)
            {
                bool attrFindFlg = true;
                for (int i = 0; i < attrdata.Length; i++)
                {
                    if (bufAttitem[i] != attrdata[i])
                    {
                        attrFindFlg = false;
                        break;
                    }
                }
                if (attrFindFlg)
                    return true;
            }
        }
        return false;

    }

    /// <summary>
    /// Returns the changed section, or null when nothing matched. findopts picks the mode: ahkc for
    /// a regular expression over the whole text, ahkb for replacing the whole text when it equals
    /// orgstr, and otherwise each non-overlapping plain occurrence of orgstr. ahka makes matching
    /// case-sensitive, as the regex branch shows by adding IgnoreCase when it is false.
    /// </summary>
    internal override CellStyleRef Replace(string orgstr, string modstr, MatchOptions findopts, System.Text.RegularExpressions.Regex re, CellEditor editor)
    {
        Workbook3 fonts = editor.Context.aihd();

        RelocatableSection stringAttributes = null;

        if (findopts.ahkc())
        {
            //正则表达式
            System.Text.RegularExpressions.Regex pattern = re;
            // A regex passed in is used as it is, so its own options win over findopts.
            if (pattern == null)
            {
                System.Text.RegularExpressions.RegexOptions o = System.Text.RegularExpressions.RegexOptions.None;
                if (!findopts.ahka())
                    o |= System.Text.RegularExpressions.RegexOptions.IgnoreCase;
                pattern = new System.Text.RegularExpressions.Regex(orgstr, o);
            }
            string newStrValue = pattern.Replace(bjzw, modstr);
            if (newStrValue != bjzw)
            {
                if (bjzx <= 0)
                {
                    stringAttributes = this;
                }

                else
                {
                    stringAttributes = new RelocatableSection();
                    stringAttributes.CloneRanges(this, fonts);
                    stringAttributes.bjzx = 0;
                }

                // When the length changes, runs that start past the new end are dropped from the
                // back, and the last remaining run is stretched or cut to end at the new length.
                // Example: runs at 0 (length 4) and 4 (length 6) on a 10-character text with a new
                // length of 3: the second run is removed and the first becomes length 3.
                if (newStrValue.Length != bjzw.Length)
                {
                    ArrayList attrin = stringAttributes.SplitRanges(fonts, bjzw.Length, editor.GetCellStyle().bmkp());
                    stringAttributes.Ranges = attrin;
                    stringAttributes.data = null;
                    for (int i = (attrin == null ? 0 : attrin.Count) - 1; i >= 0; i--)
                    {
                        LayoutCell attrRun = (LayoutCell)stringAttributes.Ranges[i];
                        if (attrRun.row < newStrValue.Length)
                        {
                            attrRun.column = newStrValue.Length - attrRun.row;
                            break;
                        }
                        else
                        {
                            stringAttributes.Ranges.RemoveAt(i);
                        }
                    }
                }
                stringAttributes.bjzw = newStrValue;

            }
        }
        else if (findopts.ahkb())
        {
            if (StringHelpers.CompareWithCase(bjzw, orgstr, !findopts.ahka()))
            {
                string modifiedStr = modstr;
                 if (bjzx <= 0)
                {
                    stringAttributes = this;
                }

                else
                {
                    stringAttributes = new RelocatableSection();
                    stringAttributes.CloneRanges(this, fonts);
                    stringAttributes.bjzx = 0;
                }
                // Runs supplied in ahjz replace the formatting outright; otherwise the same
                // end-trim as in the regex branch applies.
                if (findopts.ahjz != null)
                {
                    stringAttributes.SetRanges(findopts.ahjz, fonts);
                }
                else if (modifiedStr.Length != bjzw.Length)
                {
                    ArrayList strin = stringAttributes.SplitRanges(fonts, bjzw.Length, editor.GetCellStyle().bmkp());
                    stringAttributes.Ranges = strin;
                    stringAttributes.data = null;
                    for (int i = (strin == null ? 0 : strin.Count) - 1; i >= 0; i--)
                    {
                        LayoutCell attrRun = (LayoutCell)stringAttributes.Ranges[i];
                        if (attrRun.row < modifiedStr.Length)
                        {
                            attrRun.column = modifiedStr.Length - attrRun.row;
                            break;
                        }
                        else
                        {
                            stringAttributes.Ranges.RemoveAt(i);
                        }

                    }
                }
                stringAttributes.bjzw = modifiedStr;
            }
        }
        else
        {
            string sourceStr = bjzw;
            // A case-insensitive search compares upper-cased copies while text is cut from the
            // original, so positions found in targetStr are used on sourceStr.
            string targetStr = findopts.ahka() ? sourceStr : sourceStr.ToUpper();
            string targetOrgStr = findopts.ahka() ? orgstr : orgstr.ToUpper();
            //不区分大小写
            int matchPos = targetStr.IndexOf(targetOrgStr);
            int rangeIndex = 0;//字符串属性表位置索引.
            // Runs are split and adjusted only when the replacement changes the length or ahkf is
            // set. A plain replacement of equal length keeps the formatting as it is, including
            // any packed data.
            bool matchFontAttActive = orgstr.Length != modstr.Length || findopts.ahkf() != null;

            if (matchPos > -1)
            {
                StringBuilder buffer = new StringBuilder(sourceStr.Length + ((modstr.Length <= sourceStr.Length) ? modstr.Length - sourceStr.Length : (modstr.Length - sourceStr.Length) << 2));
                int ppos = 0;
                if (bjzx <= 0)
                {
                    stringAttributes = this;
                }
                else
                {
                    stringAttributes = new RelocatableSection();
                    stringAttributes.CloneRanges(this, fonts);
                    stringAttributes.bjzx = 0;
                }
                if (matchFontAttActive)
                {
                    System.Collections.ArrayList attrin = stringAttributes.SplitRanges(fonts, bjzw.Length, editor.GetCellStyle().bmkp());
                    stringAttributes.Ranges = attrin;
                    stringAttributes.data = null;
                }
                do
                {
                    if (matchPos > ppos)
                        buffer.Append(sourceStr, ppos, matchPos - ppos);
                    buffer.Append(modstr);
                    if (matchFontAttActive && stringAttributes.GetRanges() != null)
                    {
                        // Runs already describe the text with earlier matches replaced, so the
                        // match is located by its position in the output.
                        int origPos = matchPos;
                        matchPos = buffer.Length - modstr.Length;
                        for (; rangeIndex < stringAttributes.GetRanges().Count; rangeIndex++)
                        {
                            LayoutCell attrrunTmp1 = (LayoutCell)stringAttributes.GetRanges()[rangeIndex];
                            // Finds the run holding the start of the match. rangeIndex is not
                            // reset between matches, so the search resumes at the run reached by
                            // the previous match.
                            if (matchPos >= attrrunTmp1.row && matchPos < attrrunTmp1.row + attrrunTmp1.GetColumn())
                            {
                                //处理集合
                                int attrIndex = rangeIndex;
                                LayoutCell attrrunTmp2 = attrrunTmp1;
                                // Walks forward over the runs whose end the match reaches. The
                                // holding run is stepped past, each later run the match wholly
                                // covers is removed, and attrrunTmp2 stops at the first run
                                // reaching past the match or at the list end.
                                while (matchPos + orgstr.Length >= attrrunTmp2.GetRow() + attrrunTmp2.column)
                                {
                                    if ((object)attrrunTmp2 != (object)attrrunTmp1)
                                    {
                                        stringAttributes.GetRanges().RemoveAt(attrIndex);
                                    }
                                    else
                                    {
                                        ++attrIndex;
                                    }
                                    if (attrIndex >= stringAttributes.GetRanges().Count)
                                        break;
                                    attrrunTmp2 = (LayoutCell)stringAttributes.GetRanges()[attrIndex];
                                }
                                if ((object)attrrunTmp2 == (object)attrrunTmp1 || attrIndex >= stringAttributes.GetRanges().Count)
                                {
                                    // Match ends inside a single run, so that run grows or shrinks
                                    // by the length difference. Example: "ab" to "pelvilia" adds 1.
                                    attrrunTmp1.column += modstr.Length - orgstr.Length;
                                }

                                else
                                {
                                    // The match spills into attrrunTmp2. The holding run now ends
                                    // with the replacement, and the spill run keeps only its part
                                    // after the old match, placed right after the holding run.
                                    attrrunTmp1.column = matchPos - attrrunTmp1.row + modstr.Length;
                                    int remainLen = attrrunTmp2.row + attrrunTmp2.column - (attrrunTmp1.row + orgstr.Length);
                                    if (remainLen > 0)
                                    {
                                        attrrunTmp2.row = attrrunTmp1.GetRow() + attrrunTmp1.column;
                                        attrrunTmp2.column = remainLen;
                                    }
                                    else
                                    {
                                        stringAttributes.Ranges.Remove(attrIndex);
                                    }
                                }
                                // Runs supplied in ahjz are laid over the replacement, offset by
                                // insertPos. If the match starts inside the holding run, that run
                                // is cut at the match and the new runs follow it. If the match
                                // starts at the run's start, the run is removed and the new runs
                                // take its place. A filler run follows when the last supplied run
                                // ends below modstr.Length.
                                if (findopts.ahjz != null)
                                {
                                    int insertPos = 0;
                                    if (attrrunTmp1.row != matchPos)
                                    {
                                        //尾端插入
                                        attrrunTmp1.column = matchPos - attrrunTmp1.row;
                                        insertPos = matchPos;
                                        attrIndex = rangeIndex + 1;
                                    }
                                    else
                                    {
                                        insertPos = attrrunTmp1.row;
                                        stringAttributes.GetRanges().RemoveAt(rangeIndex);
                                        attrIndex = rangeIndex;
                                    }
                                    LayoutCell attrrunTmp3 = null;
                                    foreach (LayoutCell sourceRange in findopts.ahjz)
                                    {
                                        attrrunTmp3 = new LayoutCell(sourceRange.GetRow() + insertPos, sourceRange.GetColumn(), fonts);
                                        attrrunTmp3.CopyFrom(sourceRange, null);
                                        stringAttributes.GetRanges().Insert(attrIndex, attrrunTmp3);
                                        attrIndex++;
                                    }
                                    if (attrrunTmp3.GetRow() + attrrunTmp3.GetColumn() < modstr.Length)
                                    {
                                        LayoutCell fillRange = new LayoutCell(attrrunTmp3.GetRow() + attrrunTmp3.GetColumn(),
                                                     modstr.Length - (attrrunTmp3.GetRow() + attrrunTmp3.GetColumn() - insertPos),
                                                     fonts);
                                        stringAttributes.GetRanges().Insert(attrIndex, fillRange);
                                        attrIndex++;
                                    }
                                }
                                // A run the match spilled into was already moved to follow the
                                // replacement, so it is skipped like the run holding the match.
                                if (findopts.ahjz == null || (object)attrrunTmp2 != (object)attrrunTmp1)
                                    attrIndex++;
                                // Every run after the replaced text moves by the length
                                // difference, which keeps later runs in output positions for the
                                // next match.
                                for (; attrIndex < stringAttributes.Ranges.Count; attrIndex++)
                                {
                                    ((LayoutCell)stringAttributes.GetRanges()[attrIndex]).row += modstr.Length - orgstr.Length;
                                }
                                break;
                            }
                        }
                        // Back to the source position, so ppos and the next search step through
                        // the original text.
                        matchPos = origPos;
                    }

                    ppos = matchPos + orgstr.Length;
                    // A match that reaches the end of the text leaves nothing more to search.
                    if (ppos>= sourceStr.Length)
                    { break; }

                    matchPos = targetStr.IndexOf(targetOrgStr, ppos);
                }
                while (matchPos >= 0);
                // Appends the tail after the last match; this adds zero characters when the match
                // ended the text.
                buffer.Append(sourceStr, ppos, sourceStr.Length - ppos);
                stringAttributes.bjzw = buffer.ToString();
            }
        }
        return stringAttributes;
    }

    /// <summary>
    /// Inserts insertedStr at offset and widens the run containing offset, counting a run's start
    /// but not its end, then shifts every later run. An offset equal to the end of the last run
    /// widens that run instead. Example: with runs at 0 (length 5) and 5 (length 6), inserting "XY"
    /// at 5 gives 0 (length 5) and 5 (length 8), and inserting at 3 gives 0 (length 7) and 7
    /// (length 6).
    /// </summary>
    internal override CellStyleRef InsertText(int offset, string insertedStr, CellEditor editor)
    {
        Workbook3 fonts = editor.Context.aihd();
        // 属性一律更新，不管是否真实操作.
        RelocatableSection stringAttributes = null;

        if (bjzx <= 0)
        {
            stringAttributes = this;
        }
        else
        {
            stringAttributes = new RelocatableSection();
            stringAttributes.CloneRanges(this, fonts);
            stringAttributes.bjzx = 0;
        }

            // With neither runs nor data, attrin is null and only the text changes.
            System.Collections.ArrayList attrin = stringAttributes.SplitRanges(fonts, bjzw.Length, editor.GetCellStyle().bmkp());
            stringAttributes.Ranges = attrin;
            stringAttributes.data = null;
        

        string newValue = bjzw.Insert(offset, insertedStr);
        bool hitValue = false;

        int attrIdx = 0;

        for (; attrin != null && attrIdx < stringAttributes.GetRanges().Count; attrIdx++)
        {
            LayoutCell attrrunTmp = (LayoutCell)stringAttributes.GetRanges()[attrIdx];
            if (offset >= attrrunTmp.row && offset < attrrunTmp.row + attrrunTmp.GetColumn())
            {
                hitValue = true;
                attrrunTmp.column += insertedStr.Length;
                ++attrIdx;
                for (; attrIdx < stringAttributes.GetRanges().Count; attrIdx++)
                {
                    attrrunTmp = (LayoutCell)stringAttributes.GetRanges()[attrIdx];
                    attrrunTmp.row += insertedStr.Length;
                }
                break;
            }
        }
        if (!hitValue && attrin != null)
        {
            //检查是否是插入在尾部
            LayoutCell lastAttRun = (LayoutCell)stringAttributes.GetRanges()[stringAttributes.GetRanges().Count - 1];
            if (lastAttRun.row + lastAttRun.GetColumn() == offset)
            {
                lastAttRun.column += insertedStr.Length;
            }
        }
        stringAttributes.bjzw = newValue;
        return stringAttributes;
    }
}
