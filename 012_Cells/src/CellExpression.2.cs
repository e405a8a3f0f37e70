/*
 * Holds a chart item's data source either as compiled formula tokens (formulaBytes, plus an
 * optional arrayFormulaBytes) or as a literal list of values, and turns either into text or
 * CellResult2 items. Text comes in through SetContent or ParseFormula: '=' text and comma lists
 * are compiled by FormulaParser, and "{...}" array constants become typed literal values. Readers
 * check formulaBytes first, resolve the tokens into areas through GlyphLookup, then walk worksheet
 * or cached external cells. CreateCellResult records each cell's value, kind and number format.
 * pendingValues and committedValues are two snapshot lists that ValuesEqual compares and
 * CommitValues aligns.
 */
using System;
using System.Collections;
using System.Text;

internal sealed class CellExpression
{
    internal string DisplayText;
    internal string SourceText;
    internal bool IsVolatile;
    /// <summary>
    /// Label set by SetName. FillRangeValues copies it into each result's bgpe, and it is the
    /// header argument that CollectValues and ExpandValuesInto pass to CsvHelper.
    /// </summary>
    private string name;
    /// <summary>
    /// The two snapshots are compared item by item by ValuesEqual. The constructor and both
    /// CopyFrom overloads take these references from another expression rather than copying the
    /// lists.
    /// </summary>
    private ArrayList committedValues;
    private ArrayList pendingValues;
    [Tracked]
    internal ChartItem Host;
    /// <summary>
    /// Literal values: strings, doubles or other boxed objects. When formulaBytes is set, most
    /// readers use them only as a fallback, or only when the caller asks for the "original" values.
    /// </summary>
    private ArrayList values;
    /// <summary>
    /// Compiled token stream. The token kind byte sits at GetTokenOffset() (2 or 4), and some kinds
    /// are followed by 16-bit indexes read with BitConverter.ToInt16.
    /// </summary>
    internal byte[] formulaBytes;
    /// <summary>
    /// Second token stream, read by EvaluateArrayFormula and TrimToArrayRange and copied alongside
    /// formulaBytes by both CopyFrom overloads.
    /// </summary>
    internal byte[] arrayFormulaBytes;

    /// <summary>
    /// Compiles formul straight through ParseFormula, so a malformed "{...}" constant throws
    /// FormulaException here. When old is given, its pending and committed snapshot lists are
    /// shared so comparison state survives the replacement.
    /// </summary>
    internal CellExpression(ChartItem owner, string formul, CellExpression old)
    {
        Host = owner;
        if (formul != null)
        {
            ParseFormula(formul);
        }

        if (old != null)
        {
            pendingValues = old.GetPendingValues();
            committedValues = old.GetCommittedValues();
        }
    }

    internal CellExpression(ChartItem owner)
    {
        Host = owner;
    }

    /// <summary>
    /// If the leading token refers to a workbook name entry, formulaBytes is replaced by that
    /// entry's token bytes (bjds()); otherwise it is left unchanged. The sheetType argument takes
    /// no part in the lookup.
    /// </summary>
    internal void ResolveSharedFormula(BuildOptions sheetType)
    {
        if (formulaBytes == null) return;

        byte type = formulaBytes[GetTokenOffset()];
        NameEntry cell = null;
        switch (type)
        {
            // For these three kind bytes the next two bytes hold a 1-based index into bcvx(). With
            // offset 2 and a stored value of 5, the entry read is bcvx()[4].
            case 0x23:
            case 0x43:
            case 0x63:
                cell = GetWorkbook().bcvx()[BitConverter.ToInt16(formulaBytes, GetTokenOffset() + 1) - 1];
                break;
            case 0x39:
            case 0x59:
            case 0x69:
                // For these kinds the first 16-bit value indexes bcwl(), and the name index comes
                // two bytes later. It is used only when the CellRef's bpbc equals bcwr(), bpbd
                // equals bpbe, and bpbd is not 65535.
                CellRef cr = GetWorkbook().bcwl()[BitConverter.ToInt16(formulaBytes, GetTokenOffset() + 1)];
                if (cr.bpbc == GetWorkbook().bcwr() && cr.bpbd == cr.bpbe && cr.bpbd != 65535)
                {
                    cell = GetWorkbook().bcvx()[BitConverter.ToInt16(formulaBytes, GetTokenOffset() + 3) - 1];
                }
                break;
        }

        if (cell != null)
        {
            formulaBytes = cell.bjds();
        }
    }

    /// <summary>
    /// A formula takes priority over literals, and an empty or null literal list reports None.
    /// </summary>
    public ContentType GetContentType()
    {
        if (formulaBytes != null)
        {
            return ContentType.Formula;
        }
        if (GetValues() != null && GetValues().Count > 0)
        {
            return ContentType.Values;
        }
        return ContentType.None;
    }

    /// <summary>
    /// Ignores any formula and returns values[0] only when that element is a string. A number in
    /// the first slot gives null.
    /// </summary>
    internal string GetFirstString()
    {
        string str;
        if (GetValues() == null || GetValues().Count == 0)
        {
            return null;
        }
        if (GetValues().Count >= 1)
        {
            str = GetValues()[0] as string;
            if (str != null)
            {
                return str;
            }
        }

        return null;
    }

    /// <summary>
    /// Literal text is used when there is no formula, or when Host.bwpg() is true. It also needs
    /// exactly one value, and that value must be a string.
    /// </summary>
    internal string GetSingleString()
    {
        if (formulaBytes == null || Host.bwpg())
        {
            if (GetValues() == null || GetValues().Count == 0)
            {
                return null;
            }
            if (GetValues().Count == 1)
            {
                var str = GetValues()[0] as string;
                if (str != null)
                {
                    return str;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Falls back to collecting all values (with useoriginal set to Host.bwpg()) and joins their
    /// formatted text with single spaces. A raised flag from CollectValues yields null rather than
    /// partial text.
    /// </summary>
    internal string GetJoinedText()
    {
        var str = GetSingleString();
        if (str != null)
        {
            return str;
        }

        bool flag = false;
        ArrayList list = CollectValues(false, Host.bwpg(), ref flag, true);
        if (flag)
        {
            return null;
        }
        if (list == null || list.Count == 0)
        {
            return null;
        }
        var sb = new StringBuilder();
        foreach (CellResult2 cell in list)
        {
            sb.Append(FormatResult(cell));
            sb.Append(' ');
        }

        // Each item appends a trailing space, and the list is known to be non-empty here, so the
        // last character is dropped. Items "1" and "2" give "1 2 ", returned as "1 2".
        return sb.ToString(0, sb.Length - 1);
    }

    /// <summary>
    /// Replaces the content with a single literal and discards the formula, so later readers see
    /// this text rather than the old tokens.
    /// </summary>
    internal void SetText(string str)
    {
        SetValues(new ArrayList());
        GetValues().Add(str);

        formulaBytes = null;
    }

    /// <summary>
    /// Appends to the literal list, creating it when missing; value true empties it first. Unlike
    /// the one-argument overload, formulaBytes is kept.
    /// </summary>
    internal void SetText(string str, bool value)
    {
        if (GetValues() == null)
        {
            SetValues(new ArrayList());
        }
        if (value)
        {
            GetValues().Clear();
        }
        GetValues().Add(str);
    }

    /// <summary>
    /// With a formula, returns the formula text itself: flag true selects the localized form.
    /// Literals are returned directly when there is a single string; otherwise each literal is
    /// formatted and the results are joined with spaces.
    /// </summary>
    internal string GetText(bool flag, BuildOptions sheettype)
    {
        if (formulaBytes != null)
        {
            if (!flag)
            {
                return GetDisplayText();
            }
            return GetLocalizedText(sheettype);
        }
        if (GetValues() != null && GetValues().Count > 0)
        {
            if (GetValues().Count == 1)
            {
                string cell = GetValues()[0] as string;
                if (cell != null)
                {
                    return cell;
                }
            }

            bool flag2 = false;
            // With formulaBytes null, CollectValues only wraps the literals through CsvHelper and
            // leaves flag2 false, so the null return below cannot be reached from this branch.
            ArrayList list = CollectValues(false, false, ref flag2, true);
            if (flag2)
            {
                return null;
            }

            if (list == null || list.Count == 0)
            {
                return null;
            }
            var sb = new StringBuilder();
            foreach (CellResult2 cell2 in list)
            {
                sb.Append(FormatResult(cell2));
                sb.Append(' ');
            }

            return sb.ToString(0, sb.Length - 1);
        }

        return null;
    }

    /// <summary>
    /// Entry point for user text. Both representations are cleared first, so null leaves the
    /// expression empty.
    /// </summary>
    internal void SetContent(string str)
    {
        formulaBytes = null;
        SetValues(null);
        if (str == null)
        {
            return;
        }
        // The empty-string test comes first because str[0] would throw on "". For example, "Sales"
        // becomes the literal ["Sales"], while "=A1" is compiled with its '=' still attached.
        if ((string.Empty == str) || (str[0] != '='))
        {
            SetValues(new ArrayList());
            GetValues().Add(str);
            return;
        }
        ParseFormula(str);
    }

    /// <summary>
    /// True only for a formula-free expression holding exactly one string literal.
    /// </summary>
    internal bool IsSingleText()
    {
        if (formulaBytes != null)
        {
            return false;
        }
        if (GetValues() == null)
        {
            return false;
        }
        if (GetValues().Count != 1)
        {
            return false;
        }
        return GetValues()[0] is string;
    }

    /// <summary>
    /// Returns true whenever a formula is present or the literal list is null. Otherwise it is true
    /// only for an empty list.
    /// </summary>
    internal bool IsEmpty()
    {
        if ((formulaBytes == null) && (GetValues() != null))
        {
            return (GetValues().Count == 0);
        }
        return true;
    }

    internal bool HasFormula()
    {
        return formulaBytes != null;
    }

    /// <summary>
    /// Non-string literals are skipped. The result is true as soon as one string fails
    /// ColorConverter.sxe, and false for a null or empty list.
    /// </summary>
    internal bool HasNonBlankText()
    {
        if (GetValues() != null && GetValues().Count > 0)
        {
            foreach (object a in GetValues())
            {
                string b = a as string;
                if (b != null)
                {
                    if (!ColorConverter.sxe(b))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Requires no formula and a non-empty list. Each element must be null, a double, or a string
    /// accepted by ColorConverter.sxe; any other element returns false immediately.
    /// </summary>
    internal bool IsNumericOnly()
    {
        if (formulaBytes != null)
        {
            return false;
        }
        if (GetValues() != null && GetValues().Count > 0)
        {
            foreach (var a in GetValues())
            {
                if (a == null)
                {
                    continue;
                }
                if (!(a is double))
                {
                    if (!(a is string) || !ColorConverter.sxe((string)a))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        return false;
    }

    public string GetName()
    {
        return name;
    }

    public void SetName(string str)
    {
        name = str;
    }

    public ArrayList GetCommittedValues()
    {
        return committedValues;
    }

    public void SetCommittedValues(ArrayList list)
    {
        committedValues = list;
    }

    public ArrayList GetPendingValues()
    {
        return pendingValues;
    }

    public void SetPendingValues(ArrayList list)
    {
        pendingValues = list;
    }

    internal Worksheet3 GetHostContext()
    {
        return Host.bwqf();
    }

    internal ArrayList GetValues()
    {
        return values;
    }

    internal void SetValues(ArrayList list)
    {
        values = list;
    }

    /// <summary>
    /// When sp.rpo() holds, this expression is placed in sp.rpp().bkyc before sp.rpm runs over the
    /// tokens. Only when rpm reports true is formulaBytes replaced by sp.rpm()'s result.
    /// </summary>
    internal bool ApplyTokens(Visitor sp)
    {
        if (formulaBytes != null)
        {
            if (sp.rpo())
            {
                sp.rpp().bkyc = this;
            }
            if (sp.rpm(formulaBytes, 0, -1))
            {
                formulaBytes = sp.rpm();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Walks backwards so that RemoveAt does not shift entries that have not been checked yet. If
    /// nothing survives, a single 1.0 is stored, so the list is never left empty or null.
    /// </summary>
    internal void RemoveEmptyValues()
    {
        if (GetValues() != null)
        {
            for (int i = GetValues().Count - 1; i >= 0; i--)
            {
                object value = GetValues()[i];
                if ((value == null) || ((value is string) && string.IsNullOrEmpty(((string)value))))
                {
                    GetValues().RemoveAt(i);
                }
            }
        }
        if ((GetValues() == null) || (GetValues().Count == 0))
        {
            SetValues(new ArrayList());
            // For example, [null, "", "x"] becomes ["x"], while [null, ""] becomes [1.0].
            GetValues().Add(1.0);
        }
    }

    /// <summary>
    /// Evaluates formulaBytes against the host sheet's workbook and orp() context. Returns null
    /// when there is no formula.
    /// </summary>
    public CellRange4[] EvaluateFormula()
    {
        if (formulaBytes == null)
        {
            return null;
        }

        Worksheet3 p = Host.bwqf();
        return GlyphLookup.FindAll(Context2.Chart, this, true, formulaBytes, 0, -1, 0, 0, p.workbook, p.orp());
    }

    /// <summary>
    /// Same evaluation as EvaluateFormula, applied to arrayFormulaBytes.
    /// </summary>
    internal CellRange4[] EvaluateArrayFormula()
    {
        if (arrayFormulaBytes == null)
        {
            return null;
        }

        Worksheet3 p = Host.bwqf();
        return GlyphLookup.FindAll(Context2.Chart, this, true, arrayFormulaBytes, 0, -1, 0, 0, p.workbook, p.orp());
    }

    /// <summary>
    /// Takes element 0 of the evaluated array, so a non-null but empty array would throw
    /// IndexOutOfRangeException.
    /// </summary>
    public CellRange4 EvaluateFirst()
    {
        CellRange4[] list = EvaluateFormula();
        if (list == null)
        {
            return null;
        }
        return list[0];
    }

    /// <summary>
    /// Re-evaluates the tokens into AreaToken segments on each call; nothing is cached. Many
    /// readers below call it repeatedly.
    /// </summary>
    internal AreaToken[] GetAreaRanges()
    {
        if (formulaBytes == null)
        {
            return null;
        }

        Worksheet3 p = Host.bwqf();
        return GlyphLookup.FindSegments(Context2.Chart, this, true, formulaBytes, 0, -1, 0, 0, p.workbook, p.orp());
    }

    /// <summary>
    /// Evaluates the formula directly instead of walking worksheet areas; CollectValues uses this
    /// when GetAreaRanges finds no areas. A token array that cannot be built leaves items empty.
    /// </summary>
    internal void FillRangeValues(ArrayList items, bool flag)
    {
        if (formulaBytes == null)
        {
            return;
        }

        Worksheet3 workBook = Host.bwqf();
        EvalContext cxt = GlyphLookup.CreateSession(Context2.Chart, this, workBook.workbook, workBook.orp(), 0, 0);
        Cell2 ptgArray = ControlLookup.CreateFromBytes((EvalContext2)cxt, formulaBytes, 0, -1);
        if (ptgArray == null)
        {
            items.Clear();
            return;
        }

        // CellFlags.Expand makes the cursor yield each element of the evaluated result, and each
        // element becomes one CellResult2.
        ICursor e = ptgArray.pee(cxt, CellFlags.Expand);
        e.Reset();
        while (e.MoveNext())
        {
            // The result is added before its kind is known, so value kinds not handled by the
            // switch leave a default CellResult2 in items.
            var c = new CellResult2();
            items.Add(c);
            c.bgpe = name;
            var bPtg = e.Current();
            var dPtg = bPtg.pvj(cxt);
            switch (dPtg.ped())
            {
                case ValueKind4.Boolean:
                    c.bgpi = CellKind3.Boolean;
                    c.bgpc = dPtg.pee();
                    break;
                case ValueKind4.Double:
                    c.bgpi = CellKind3.Number;
                    c.bgpc = dPtg.pee();
                    break;
                // One error discards everything gathered so far, including items that were in
                // items before the call.
                case ValueKind4.Error:
                    items.Clear();
                    return;
                case ValueKind4.String:
                    c.bgpi = CellKind3.String;
                    c.bgpc = dPtg.pee();
                    break;
            }
        }
    }

    public bool HasEvaluatedResult()
    {
        return EvaluateFormula() != null;
    }

    /// <summary>
    /// Returns true for a missing formula, for present literals, for unresolvable areas, or for a
    /// reference into another workbook. Otherwise it checks the sheet's aigm row values and aifn
    /// column values for each area.
    /// </summary>
    public bool DependsOnBlankCells()
    {
        if (formulaBytes == null)
        {
            return true;
        }
        if (GetValues() != null && GetValues().Count > 0)
        {
            return true;
        }
        AreaToken[] areas = GetAreaRanges();
        if (areas == null)
        {
            return true;
        }
        for (int i = 0; i < areas.Length; i++)
        {
            AreaToken area = areas[i];
            CellRef reference = areas[i].brjh();
            Worksheet2 sheet = null;
            if (reference != null)
            {
                if (reference.bpbc != GetWorkbook().bcwr())
                {
                    return true;
                }
                // A sheet index outside the workbook skips that area instead of deciding the
                // result.
                if ((reference.bpbd < 0) || (reference.bpbd >= GetWorkbook().Count))
                {
                    continue;
                }
                sheet = GetWorkbook()[(int)reference.bpbd].opj();
            }
            // Areas without a CellRef use the host's own sheet.
            if (sheet == null)
            {
                sheet = GetHostContext().opj();
            }

            int row1 = area.brjj();
            int row2 = area.brjo();
            int col1 = area.brjk();
            int col2 = area.brjp();
            // For a one-row area, the row's aigm must be non-zero and some column's aifn must be
            // non-zero. Otherwise the first column's aifn must be non-zero and some row's aigm
            // must be non-zero.
            if (row1 == row2)
            {
                if (sheet.aigm(row1) != 0.0)
                {
                    for (; col1 <= col2; col1++)
                    {
                        if (sheet.aifn(col1) != 0.0)
                        {
                            return true;
                        }
                    }
                }
            }
            else if (sheet.aifn(col1) != 0.0)
            {
                for (; row1 <= row2; row1++)
                {
                    if (sheet.aigm(row1) != 0.0)
                    {
                        return true;
                    }
                }
            }
        }

        // Reached only when no area passed either check.
        return false;
    }

    /// <summary>
    /// A single area counts when its last row exceeds its first, so A1:A5 gives true and A1:E1
    /// gives false. Several areas go to IsVerticalList, and an empty non-null array would throw on
    /// areas[0].
    /// </summary>
    public bool IsDescendingRange()
    {
        if (formulaBytes != null)
        {
            var areas = GetAreaRanges();
            if (areas == null)
            {
                return false;
            }
            if (areas.Length > 1)
            {
                return IsVerticalList(areas);
            }
            return areas[0].brjo() > areas[0].brjj();
        }
        return false;
    }

    /// <summary>
    /// Single-cell areas are compared with their predecessor. The same row in adjacent columns
    /// gives false, and the same column in adjacent rows gives true. The first multi-cell area
    /// decides by its own row span.
    /// </summary>
    private bool IsVerticalList(AreaToken[] areas)
    {
        int r;
        var rect = CellRange6.bhma(areas[0].brjj(), areas[0].brjk(), areas[0].brjo(),
            areas[0].brjp());
        for (int i = 0; i < areas.Length; i++)
        {
            AreaToken area = areas[i];
            r = area.brjj();
            int col1 = area.brjk();
            int rr = area.brjo();
            int col2 = area.brjp();
            if ((r == rr) && (col1 == col2))
            {
                if (i > 0)
                {
                    // Cells A1 then B1 share a row and differ by one column, giving false. Cells
                    // A1 then A2 share a column and differ by one row, giving true.
                    if ((r == areas[i - 1].brjj()) && (Math.Abs(col1 - areas[i - 1].brjk()) == 1))
                    {
                        return false;
                    }
                    if ((col1 == areas[i - 1].brjk()) && (Math.Abs(r - areas[i - 1].brjj()) == 1))
                    {
                        return true;
                    }

                    continue;
                }
                continue;
            }
            return rr > r;
        }
        // Reached only when every area is a single non-adjacent cell. The answer then comes from
        // areas[0] alone, which is one cell, so it is false.
        return rect.bhlw != rect.bhlx;
    }

    /// <summary>
    /// Grows a bounding rectangle from areas[0] across the remaining areas. For example, A1:B1 and
    /// C3 give rows 1..3, so the result is true.
    /// </summary>
    private bool SpansMultipleRows(AreaToken[] areas)
    {
        int nr;
        var rect = CellRange6.bhma(areas[0].brjj(), areas[0].brjk(), areas[0].brjo(),
            areas[0].brjp());
        for (int i = 1; i < areas.Length; i++)
        {
            AreaToken area = areas[i];
            nr = area.brjj();
            int col1 = area.brjk();
            int rr = area.brjo();
            int col2 = area.brjp();
            if (nr < rect.bhlw)
            {
                rect.bhlw = nr;
            }
            if (rr > rect.bhlx)
            {
                rect.bhlx = rr;
            }
            if (col1 < rect.bhly)
            {
                rect.bhly = col1;
            }
            if (col2 > rect.bhlz)
            {
                rect.bhlz = col2;
            }
        }

        return rect.bhlw != rect.bhlx;
    }

    /// <summary>
    /// Reports whether the token byte at GetTokenOffset() is one of the twelve listed kinds.
    /// CollectValues uses this to raise its fallback flag when no areas were found.
    /// </summary>
    public bool StartsWithOperand()
    {
        if (formulaBytes != null)
        {
            int index = GetTokenOffset();
            byte num2 = formulaBytes[index];
            switch (num2)
            {
                case 0x2a:
                case 0x2b:
                case 0x3c:
                case 0x3d:
                case 0x4a:
                case 0x4b:
                case 0x5c:
                case 0x5d:
                case 0x6a:
                case 0x6b:
                case 0x7c:
                case 0x7d:
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Matches the same three kind bytes that ResolveSharedFormula and GetLocalizedText resolve
    /// through bcvx().
    /// </summary>
    internal bool IsSharedFormulaToken()
    {
        if (formulaBytes != null)
        {
            int index = GetTokenOffset();
            byte num2 = formulaBytes[index];
            if (((num2 == 0x23) || (num2 == 0x43)) || (num2 == 0x63))
            {
                return true;
            }
        }

        return false;
    }

    internal Workbook3 GetWorkbook()
    {
        return Host.bwqe();
    }

    /// <summary>
    /// The caller supplies the formatter. Without a formula, the literals are rendered by
    /// CsvHelper.ToBraceString, and the result is "" when there is neither.
    /// </summary>
    internal string GetFormattedText(FormatOptions2 rd)
    {
        if (formulaBytes != null)
        {
            return rd.bbfi(this.formulaBytes, 0, -1);
        }
        if (this.GetValues() != null && this.GetValues().Count > 0)
        {
            return CsvHelper.ToBraceString(this.GetValues());
        }
        return string.Empty;
    }

    /// <summary>
    /// Same output as GetFormattedText, using a prefix-mode formatter built for the host sheet.
    /// </summary>
    public string GetDisplayText()
    {
        if (formulaBytes != null)
        {
            FormatOptions2 rd = new FormatOptions2(Host.bwqf(), ParseMode2.Prefix, false);
            return rd.bbfi(this.formulaBytes, 0, -1);
        }
        if (this.GetValues() != null && this.GetValues().Count > 0)
        {
            return CsvHelper.ToBraceString(this.GetValues());
        }
        return string.Empty;
    }

    /// <summary>
    /// Like GetDisplayText, but returns null rather than brace-wrapped literals when there is no
    /// formula.
    /// </summary>
    internal string GetRawText()
    {
        if (formulaBytes != null)
        {
            FormatOptions2 rd = new FormatOptions2(Host.bwqf(), ParseMode2.Prefix, false);
            return rd.bbfi(this.formulaBytes, 0, -1);
        }

        return null;
    }

    /// <summary>
    /// Every read of a token kind byte goes through this offset, which is 4 when bcwg().apos()
    /// holds and 2 otherwise. The 16-bit indexes follow at offset+1 and offset+3.
    /// </summary>
    private int GetTokenOffset()
    {
        if (GetWorkbook().bcwg().apos())
        {
            return 4;
        }
        return 2;
    }

    /// <summary>
    /// Indexes formulaBytes without a null check, so it needs a formula; GetText calls it only in
    /// that case. When ContextGuard.alst allows it and the leading token resolves to a name entry,
    /// that entry's bjeb() text is returned instead of the formula text.
    /// </summary>
    public string GetLocalizedText(BuildOptions sheettype)
    {
        if (ContextGuard.alst((ChartItem)null, sheettype))
        {
            byte num;
            NameEntry cell = null;
            int index = GetTokenOffset();
            num = formulaBytes[index];
            switch (num)
            {
                case 0x23:
                case 0x43:
                case 0x63:
                    cell = GetWorkbook().bcvx()[BitConverter.ToInt16(formulaBytes, index + 1) - 1];
                    break;
                case 0x39:
                case 0x59:
                case 0x69:
                    var rect = GetWorkbook().bcwl()[BitConverter.ToInt16(formulaBytes, index + 1)];
                    if (rect.bpbc == GetWorkbook().bcwr() && rect.bpbd == rect.bpbe && rect.bpbd != 65535)
                    {
                        cell = GetWorkbook().bcvx()[BitConverter.ToInt16(formulaBytes, index + 3) - 1];
                    }
                    break;
            }

            if (cell != null)
            {
                return cell.bjeb();
            }
        }

        return GetDisplayText();
    }

    /// <summary>
    /// The arguments are passed on positionally, so flag becomes clear, ignoreoriginal becomes
    /// useoriginal, and flag2 becomes ignoreoriginal in the callee.
    /// </summary>
    internal ArrayList ExpandValues(bool flag, bool ignoreoriginal, bool flag2, ref int clienttype,
        ref bool flag3)
    {
        ArrayList l = null;
        return ExpandValuesInto(l, flag, ignoreoriginal, flag2, ref clienttype, ref flag3);
    }

    /// <summary>
    /// clienttype is an output. A value of 1 means the return is a flat list of CellResult2. A
    /// value above 1 means the return is a list of per-series ArrayLists. ExpandMultiline sets it
    /// for the literal path.
    /// </summary>
    public ArrayList ExpandValuesInto(ArrayList oldlist, bool clear, bool useoriginal,
        bool ignoreoriginal, ref int clienttype, ref bool flag3)
    {
        if ((useoriginal && (GetValues() != null)) && (GetValues().Count > 0))
        {
            return CsvHelper.ExpandMultiline(GetValues(), GetName(), clear, useoriginal, ref clienttype);
        }
        if (formulaBytes != null)
        {
            // Only when the areas imply more than one series is the range split per series.
            // Otherwise the flat CollectValues path below is used.
            clienttype = GetClientCount(clear);
            if (clienttype > 1)
            {
                return ExpandRangeValues(oldlist, clear, ignoreoriginal, ref clienttype);
            }
        }
        clienttype = 1;
        return CollectValues(false, useoriginal, ref flag3, false);
    }

    /// <summary>
    /// Counts the series the areas describe. With clear set, each area contributes brjz() unless
    /// brjx() holds; otherwise brka() unless brjy() holds. With several areas the maximum wins, so
    /// counts of 3 and 2 give 3.
    /// </summary>
    private int GetClientCount(bool flag)
    {
        AreaToken[] areas = GetAreaRanges();
        if (areas == null)
        {
            return 1;
        }
        if (areas.Length == 1)
        {
            var area = areas[0];
            if (!flag)
            {
                if (!area.brjy())
                {
                    return area.brka();
                }
                return 1;
            }
            if (!area.brjx())
            {
                return area.brjz();
            }
            return 1;
        }
        int clienttype = 1;
        for (int i = 0; i < areas.Length; i++)
        {
            var area = areas[i];
            clienttype = Math.Max(clienttype,
                flag ? area.brjx() ? 1 : area.brjz() : area.brjy() ? 1 : area.brka());
        }
        return clienttype;
    }

    /// <summary>
    /// Builds clienttype inner lists, and result[k] records whether list k received any non-blank
    /// cell. An area in another workbook or on an invalid sheet returns a flat list at once and
    /// resets clienttype to 1.
    /// </summary>
    internal ArrayList ExpandRangeValues(ArrayList oldlist, bool clear, bool igoreoriginal, ref int clienttype)
    {
        var list = new ArrayList();
        bool[] result = new bool[clienttype];
        bool found = false;
        for (int index = 0; index < clienttype; index++)
        {
            list.Add(new ArrayList());
        }

        var areas = GetAreaRanges();
        if (areas == null)
        {
            clienttype = 1;
            return (ArrayList)list[0];
        }
        for (int f = 0; f < areas.Length; f++)
        {
            AreaToken area = areas[f];
            int row1 = area.brjj();
            int row2 = area.brjo();
            int col1 = area.brjk();
            int col2 = area.brjp();
            CellRef linePtg = area.brjh();
            // An external workbook reference reads cached external cells only when no literals
            // exist. Otherwise the literals are wrapped as CellResult2 items.
            if ((linePtg != null) && (linePtg.bpbc != GetWorkbook().bcwr()))
            {
                if ((GetValues() == null) || (GetValues().Count == 0))
                {
                    clienttype = 1;
                    ArrayList list2 = new ArrayList();
                    AddExternalValues(list2, false, row1, col1, row2, col2, (int)linePtg.bpbc, (int)linePtg.bpbd);
                    return list2;
                }
                ArrayList l = new ArrayList();
                foreach (object obj2 in GetValues())
                {
                    // When exactly two series were requested, a literal whose text starts with the
                    // pooled prefix loses its first character before being wrapped.
                    if ((clienttype == 2) && (obj2 != null))
                    {
                        string s1 = obj2.ToString();
                        if (s1.StartsWith(StringPool.Lookup(-187721542)))
                        {
                            s1 = s1.Substring(1);
                            l.Add(new CellResult2(s1, 0, null));
                            continue;
                        }
                        l.Add(new CellResult2(obj2, 0, null));
                        continue;
                    }
                    l.Add(new CellResult2(obj2, 0, null));
                }
                clienttype = 1;
                return l;
            }
            // A missing CellRef or a sheet index outside the workbook gives a flat copy of the
            // literals, or null when there are none.
            if ((linePtg == null) || (linePtg.bpbd < 0) || (linePtg.bpbd >= GetWorkbook().Count))
            {
                clienttype = 1;
                if (GetValues() != null && GetValues().Count != 0)
                {
                    ArrayList copy = new ArrayList();
                    foreach (object item in GetValues())
                    {
                        copy.Add(new CellResult2(item, 0, null));
                    }
                    return copy;
                }
                return null;
            }

            // With clear set and several columns, each row is visited and column col1+k feeds
            // series k. Otherwise, for a multi-row area, each column is visited and row row1+k
            // feeds series k.
            if (clear && (col1 != col2))
            {
                Worksheet2 currentCell = GetWorkbook()[(int)linePtg.bpbd].opj();
                // The end row is clamped to the sheet's aihf(0), so a whole-column reference stops
                // at that row rather than the sheet maximum.
                if (row2 > currentCell.aihf(0))
                {
                    row2 = currentCell.aihf(0);
                }

                CellResult2 tmp = null;
                CellRange6 oldRect = default(CellRange6);
                oldRect.bhlw = row1;
                oldRect.bhlx = row2;
                oldRect.bhly = col1;
                oldRect.bhlz = col2;
                for (int row = row1; row <= row2; row++)
                {
                    for (int k = 0; k < clienttype; k++)
                    {
                        tmp = CreateCellResult(oldRect, (ArrayList)list[k], currentCell, row, col1 + k, false, false,
                            1, igoreoriginal);
                        // A cell whose position is absent from oldlist gets bgpf set.
                        // ContainsPosition matches on row when clear is set, and on column
                        // otherwise.
                        if ((oldlist != null) && !ContainsPosition(oldlist, clear, row, col1 + k))
                        {
                            tmp.bgpf = true;
                        }
                        if (!tmp.bgpg)
                        {
                            result[k] = true;
                            found = true;
                        }
                    }
                }
            }
            else if (row1 != row2)
            {
                Worksheet2 currentCell = GetWorkbook()[(int)linePtg.bpbd].opj();
                if (row2 > currentCell.aihf(0))
                {
                    row2 = currentCell.aihf(0);
                }

                CellResult2 tmp = null;
                CellRange6 oldRect = default(CellRange6);
                oldRect.bhlw = row1;
                oldRect.bhlx = row2;
                oldRect.bhly = col1;
                oldRect.bhlz = col2;

                for (int i = col1; i <= col2; i++)
                {
                    for (int columns = 0; columns < clienttype; columns++)
                    {
                        tmp = CreateCellResult(oldRect, (ArrayList)list[columns], currentCell, row1 + columns, i, false,
                            false, 1, igoreoriginal);
                        if ((oldlist != null) && !ContainsPosition(oldlist, clear, row1 + columns, i))
                        {
                            tmp.bgpf = true;
                        }
                        if (!tmp.bgpg)
                        {
                            result[columns] = true;
                            found = true;
                        }
                    }
                }
            }
        }
        // Series that produced only blanks are removed. Decrementing pos after RemoveAt keeps it
        // on the next original slot, so result [true,false,true] removes list[1] and leaves
        // clienttype at 2.
        if (found)
        {
            int pos = 0;
            for (int i = 0; i < result.Length; i++)
            {
                if (!result[i])
                {
                    list.RemoveAt(pos--);
                    clienttype--;
                }
                pos++;
            }

            // A single surviving series is returned flat with clienttype 1, matching the contract
            // of ExpandValuesInto.
            if (list.Count == 1)
            {
                clienttype = 1;
                return (ArrayList)list[0];
            }

            return list;
        }
        clienttype = 1;
        return (ArrayList)list[0];
    }

    /// <summary>
    /// Compares only one coordinate per entry: bgpm() against row when clear is set, otherwise
    /// bgpn() against col.
    /// </summary>
    private bool ContainsPosition(ArrayList oldlist, bool clear, int row, int col)
    {
        for (int index = 0; index < oldlist.Count; index++)
        {
            CellResult2 demo = (CellResult2)oldlist[index];
            if (clear)
            {
                if (demo.bgpm() == row)
                {
                    return true;
                }
            }
            else if (demo.bgpn() == col)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Makes a typed first pass over the quoted fields. Numeric-format fields become doubles
    /// through ColorCodec.agro, and sxe-accepted text is kept as is. Two pooled keywords map to
    /// OneDouble and ZeroDouble.
    /// </summary>
    internal void ParseArrayConstant(string str)
    {
        ArrayList list = CsvHelper.ParseQuotedFields(str);
        SetValues(new ArrayList());
        bool flag = false;
        for (int num2 = 0; num2 < list.Count; num2++)
        {
            string a = (string)list[num2];
            if (NumericText.IsNumericFormat(a))
            {
                GetValues().Add(ColorCodec.agro(a));
            }
            else if (ColorConverter.sxe(a))
            {
                GetValues().Add(a);
            }
            else if ((a != null) && StringHelpers.EqualsIgnoreCase(a, StringPool.Lookup(-187751066)))
            {
                GetValues().Add(LocaleConstants.OneDouble);
            }
            else if ((a != null) && StringHelpers.EqualsIgnoreCase(a, StringPool.Lookup(-187751061)))
            {
                GetValues().Add(LocaleConstants.ZeroDouble);
            }
            else
            {
                // One unrecognised field abandons the typed pass. The whole list is then rebuilt
                // as plain strings, so {1,abc} yields "1" and "abc", not 1.0 and "abc".
                flag = true;
                break;
            }
        }
        if (flag)
        {
            GetValues().Clear();
            for (int num3 = 0; num3 < list.Count; num3++)
            {
                string g = (string)list[num3];
                if (!string.IsNullOrEmpty(g) && (g[0] == '"'))
                {
                    // Drops the first and last characters of a quoted field and trims the rest. A
                    // lone quote makes Substring throw, which ParseFormula's catch turns into a
                    // FormulaException.
                    g = g.Substring(1, g.Length - 2).Trim();
                }
                GetValues().Add(g);
            }
        }
    }

    /// <summary>
    /// Empty input clears formulaBytes but leaves the literals alone. A "{...}" constant replaces
    /// the literals and returns without touching formulaBytes.
    /// </summary>
    internal void ParseFormula(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            formulaBytes = null;
        }
        else
        {
            string str2;
            if (str[0] == '{')
            {
                // The closing brace and a non-blank body are checked before parsing, and any
                // failure while parsing the constant is rethrown as the same FormulaException.
                if (str[str.Length - 1] != '}')
                {
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187720651));
                }
                str2 = str.Substring(1, str.Length - 2).Trim();
                if (str2 == string.Empty)
                {
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187720681));
                }
                try
                {
                    ParseArrayConstant(str2);
                    return;
                }
                catch (Exception)
                {
                    throw new FormulaException(ErrorKind.InvalidData, StringPool.Lookup(-187720681));
                }
            }
            GetHostContext();
            // If ReferenceFormatter.bhpd finds a comma, a pooled leading prefix is removed first.
            // The text is then wrapped in pooled delimiters unless it already starts with '('.
            // Finally, a pooled leading sequence is replaced everywhere in the string.
            if (ReferenceFormatter.bhpd(str, ',') != -1)
            {
                if (str.StartsWith(StringPool.Lookup(-187751041)))
                {
                    str = str.Substring(1).Trim();
                }
                if (str[0] != '(')
                {
                    str = StringPool.Lookup(-187749581) + str + StringPool.Lookup(-187749573);
                }
                if (str.StartsWith(StringPool.Lookup(-187720471)))
                {
                    str = str.Replace(StringPool.Lookup(-187720471), StringPool.Lookup(-187720464));
                }
            }
            // The parser works against the host sheet in prefix mode. aisw(this) is called before
            // CompileString, and compile errors propagate to the caller.
            FormulaParser parser = new FormulaParser(Host.bwqf(), ParseMode2.Prefix, false);
            parser.aisw(this);
            formulaBytes = parser.CompileString(str, false);
        }
    }

    /// <summary>
    /// A one-row area is read across its columns. A multi-row area is read down col1 only, with one
    /// result per row appended to items.
    /// </summary>
    private void CollectAreaValues(CellRange4 area, bool flag, bool flag2, ArrayList items, bool flag3)
    {
        CellRange6 rect = area.Area();
        int row1 = rect.bhlw;
        int row2 = rect.bhlx;
        int col1 = rect.bhly;
        int col2 = rect.bhlz;

        CellResult2 demo;
        Worksheet2 currentScell = area.arlu;
        if (row1 == row2)
        {
            CellRange6 rect2 = default(CellRange6);
            rect2.bhlw = row1;
            rect2.bhlx = row2;
            rect2.bhly = col1;
            rect2.bhlz = col2;
            for (; col1 <= col2; col1++)
            {
                CreateCellResult(rect2, items, currentScell, row1, col1, flag, flag2, 1, flag3);
            }
        }
        else
        {
            int maxrow = currentScell.aihf(0);
            // A full-column span (0..1048575) is clamped to aihf(0), and any end beyond 1000000 is
            // clamped to aihi(). With aihf(0) = 9, rows 0..1048575 become 0..9.
            if ((row1 == 0) && (row2 == 1048575))
            {
                row2 = maxrow;
            }
            if (row2 > 1000000)
            {
                row2 = currentScell.aihi();
            }
            CellRange6 rect2 = default(CellRange6);
            rect2.bhlw = row1;
            rect2.bhlx = row2;
            rect2.bhly = col1;
            rect2.bhlz = col2;
            bool isarray = (Host.bwqu().akbc == StringPool.Lookup(-187720453));
            for (; row1 <= row2; row1++)
            {
                // Rows past aihf(0) get blank placeholders carrying the cell's style format. With
                // flag set and Host.bwqu().akbc equal to the pooled value, the walk stops at the
                // first such row instead.
                if (row1 > maxrow)
                {
                    if (flag && isarray)
                    {
                        break;
                    }
                    CellFormat7 cur = null;
                    demo = new CellResult2();
                    items.Add(demo);
                    if ((currentScell.aigm(row1) == 0.0) || (currentScell.aifn(col1) == 0.0))
                    {
                        demo.bgpm(false);
                    }
                    demo.bgpg = true;
                    demo.bgpi = CellKind3.Blank;
                    cur = currentScell.aihd().bcxe().afmd(currentScell.aihb(row1, col1));
                    if (flag)
                    {
                        // flag picks the blank value: 0.0 when set, "" otherwise. CreateCellResult
                        // uses the same rule.
                        demo.bgpc = 0.0;
                    }
                    else
                    {
                        demo.bgpc = string.Empty;
                    }

                    if (cur != null)
                    {
                        demo.bgpd = cur.bmkv();
                        demo.bgpe = cur.bmkz();
                        demo.bgph = cur.bmlr();
                    }
                }
                else
                {
                    CreateCellResult(rect2, items, currentScell, row1, col1, flag, flag2, row2 - row1 + 1, flag3);
                }
            }
        }
    }

    /// <summary>
    /// Returns a flat CellResult2 list. flag3 tells the caller that areas could not be read; if
    /// literals exist, the list has already been replaced by them.
    /// </summary>
    public ArrayList CollectValues(bool flag, bool useoriginal, ref bool flag3, bool expandMerged)
    {
        flag3 = false;
        ArrayList list = new ArrayList();
        bool num = (GetValues() != null) && (GetValues().Count > 0);
        bool flag5 = Host.bwps();
        // Literals win outright when useoriginal is set. A formula-free expression returns its
        // literals, or an empty list when they are null.
        if (useoriginal && num)
        {
            CsvHelper.FillCellsWithHeader(GetValues(), GetName(), list, flag, flag5);
            return list;
        }
        if (formulaBytes == null)
        {
            if (GetValues() != null)
            {
                CsvHelper.FillCellsWithHeader(GetValues(), GetName(), list, flag, flag5);
            }
            return list;
        }

        var areas = GetAreaRanges();
        // With no areas, the formula is evaluated directly through FillRangeValues. Literals fill
        // in only when that evaluation produced nothing.
        if (areas == null)
        {
            flag3 = StartsWithOperand();
            FillRangeValues(list, flag);
            if ((list.Count == 0) && (GetValues() != null))
            {
                CsvHelper.FillCellsWithHeader(GetValues(), GetName(), list, flag, flag5);
            }
            return list;
        }
        EvalContext ctx = CreateContext();
        for (int i = 0; i < areas.Length; i++)
        {
            var area = areas[i];
            CellRef reference = area.brjh();
            int row1 = area.brjj();
            int row2 = area.brjo();
            int col1 = area.brjk();
            int col2 = area.brjp();
            if ((reference != null) && (reference.bpbc != GetWorkbook().bcwr()))
            {
                // An external area is read from cached data unless literals exist and the cache
                // holds nothing non-empty there. In that case flag3 is raised so the literals
                // replace the result.
                if (num && !HasExternalValues((int)reference.bpbc, (int)reference.bpbd, row1, col1, row2, col2))
                {
                    flag3 = true;
                }
                else
                {
                    AddExternalValues(list, flag, row1, col1, row2, col2, (int)reference.bpbc, (int)reference.bpbd);
                }
                continue;
            }
            // An unreadable sheet still contributes a 0.0 placeholder to keep positions. It also
            // raises flag3, which swaps in the literals when any exist.
            if ((reference == null) || ((reference.bpbd < 0) || (reference.bpbd >= GetWorkbook().Count)))
            {
                flag3 = true;
                list.Add(new CellResult2(0.0, 0, null));
                continue;
            }

            // sdf is passed as true, which marks results for hidden rows or columns through
            // bgpm(!sdf).
            CollectAreaValues(area.brjf((EvalContext2)ctx), flag, expandMerged, list, true);
        }
        if (flag3 && (GetValues() != null))
        {
            list = new ArrayList();
            CsvHelper.FillCellsWithHeader(GetValues(), GetName(), list, flag, flag5);
        }
        return list;
    }

    /// <summary>
    /// Trims list to the part of the array range covered by the formula's range, which needs both
    /// evaluations to succeed. Row positions are used, or column positions when IsDescendingRange
    /// holds.
    /// </summary>
    internal void TrimToArrayRange(ArrayList list)
    {
        CellRange4 ub = this.EvaluateFirst();
        CellRange4 ub2 = this.EvaluateArrayFormula() != null ? EvaluateArrayFormula()[0] : null;
        if (ub != null && ub2 != null)
        {
            if (this.IsDescendingRange())
            {
                int h1 = ub.FirstColumn() + ub.Width();
                int h2 = ub2.FirstColumn() + ub2.Width();
                int index = h1 - ub.FirstColumn();
                if (h2 > h1)
                {
                    if (index > 0 && index < list.Count)
                        list.RemoveRange(index, list.Count - index);
                }
                int nul = ub.FirstColumn() - ub2.FirstColumn();
                if (nul > 0)
                {
                    list.RemoveRange(0, Math.Min(list.Count, nul));
                }
            }
            else
            {
                // Example with rows: the formula covers rows 3..5 (w1 = 6, index = 3) and the
                // array covers rows 1..8 (w2 = 9). An 8-item list is cut to 3, then nul = 2
                // removes the first two, leaving one item.
                int w1 = ub.FirstRow() + ub.Height();
                int w2 = ub2.FirstRow() + ub2.Height();
                int index = w1 - ub.FirstRow();
                if (w2 > w1 && index > 0 && index < list.Count)
                    list.RemoveRange(index, list.Count - index);
                int nul = ub.FirstRow() - ub2.FirstRow();
                if (nul > 0)
                {
                    list.RemoveRange(0, Math.Min(list.Count, nul));
                }
            }
        }
    }

    /// <summary>
    /// Looks up the external sheet table at sheetnum. An out-of-range sheet index or a null aofv()
    /// gives false, and so does a missing cached area. Otherwise the result is true once a cached
    /// value of a non-Empty kind is seen.
    /// </summary>
    private bool HasExternalValues(int sheetnum, int sheetind, int row1, int col1, int row2, int col2)
    {
        NameDefinition sheet = GetWorkbook().bcwu()[sheetnum];
        if ((sheetind < 0) || (sheet.aofv() == null) || (sheetind >= sheet.aofv().Length))
        {
            return false;
        }
        CellArea e = sheet.aofs(sheetind, row1, col1, row2, col2);
        if (e == null)
        {
            return false;
        }
        while (e.IsReady())
        {
            if (e.CurrentKey().akts != ValueKind11.Empty)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Every result is tagged with the pooled display name. A single cell becomes one item, with a
    /// null value when nothing is cached for it.
    /// </summary>
    private void AddExternalValues(ArrayList items, bool flag, int row1, int col1, int row2, int col2, int sheetnum, int sheetind)
    {
        string displayName = StringPool.Lookup(-187747833);
        if ((row1 == row2) && (col1 == col2))
        {
            CellValue2 aCell = GetWorkbook().bcwu()[sheetnum].aofs(sheetind, row1, col1);
            if (aCell == null)
            {
                items.Add(new CellResult2(null, 0, displayName));
            }
            else
            {
                CellResult2 demo = CreateResult(aCell, flag);
                demo.bgpe = displayName;
                items.Add(demo);
            }
        }
        else
        {
            var rd = GetWorkbook().bcwu()[sheetnum].aofs(sheetind, row1, col1, row2, col2);
            // Without a cached area, the rectangle becomes rows × columns null placeholders, so a
            // 2×3 range adds 6 items.
            if (rd == null)
            {
                for (int i = row1; i <= row2; i++)
                {
                    for (int j = col1; j <= col2; j++)
                    {
                        items.Add(new CellResult2(null, 0, displayName));
                    }
                }
                return;
            }

            // The offset is taken before the placeholders are added, so absolute column aktq maps
            // into this call's slots. With an empty list and col1 = 2, a value at column 3 of the
            // first row lands in slot 1.
            int size = items.Count - col1;
            for (int i = row1; i <= row2; i++)
            {
                for (int j = col1; j <= col2; j++)
                {
                    items.Add(new CellResult2(null, 0, displayName));
                }
            }

            int coln = col2 - col1 + 1;
            while (rd.IsReady())
            {
                CellValue2 rc = rd.CurrentKey();
                int rowx = rd.Size() - row1;
                int index = rowx * coln + rc.aktq + size;
                var ex = CreateResult(rc, flag);
                ex.bgpe = displayName;
                // Negative slots are skipped, and only placeholders whose value is still null are
                // overwritten, so the first cached value for a slot wins.
                if ((index >= 0) && (((CellResult2)items[index]).bgpc == null))
                    items[index] = ex;
            }
        }
    }

    /// <summary>
    /// With flag set, error and string cells become the number 0.0, which keeps the list numeric.
    /// Unlisted kinds return a result with default kind and null value.
    /// </summary>
    private CellResult2 CreateResult(CellValue2 aCell, bool flag)
    {
        CellResult2 demo = new CellResult2();
        ValueKind11 akts = aCell.akts;
        switch (akts)
        {
            case ValueKind11.Double:
                demo.bgpi = CellKind3.Number;
                demo.bgpc = aCell.aktt;
                return demo;

            case ValueKind11.RK:
                {
                    demo.bgpi = CellKind3.Number;
                    // The RK payload is unboxed as int and stored as a double.
                    int Int32 = (int)aCell.aktt;
                    demo.bgpc = (double)Int32;
                    return demo;
                }
            case ValueKind11.Error:
                if (flag)
                {
                    demo.bgpi = CellKind3.Number;
                    demo.bgpc = 0.0;
                    return demo;
                }

                demo.bgpi = CellKind3.Error;
                demo.bgpc = ErrorValue.FormatCode((byte)aCell.aktt);
                return demo;

            case ValueKind11.String:
                {
                    if (flag)
                    {
                        demo.bgpi = CellKind3.Number;
                        demo.bgpc = 0.0;
                        return demo;
                    }
                    demo.bgpi = CellKind3.String;
                    string str = (string)aCell.aktt;
                    demo.bgpc = str;
                    return demo;
                }
        }

        return demo;
    }

    /// <summary>
    /// Returns the top-left cell (armg(0,0)) of a merged area only when rect is one row, or one
    /// column, and the area lines up with it. As elsewhere in this class, area.FirstRow() is
    /// compared with column values and FirstColumn() with row values, so keep that pairing.
    /// </summary>
    private CellEditor FindMergedSource(CellRange6 rect, CellRange4 area, int row1, int col1)
    {
        CellRange6 rectangle = rect;
        if (rectangle.bhlw == rectangle.bhlx)
        {
            CellRange4 a = area;
            if (a.FirstRow() != col1)
            {
                return null;
            }
            return area.armg(0, 0);
        }
        if ((rect.bhly != rect.bhlz) || (area.FirstColumn() != row1))
        {
            return null;
        }
        return area.armg(0, 0);
    }

    /// <summary>
    /// Builds one result for (row, col) and adds it to items unless the cell sits in a filtered
    /// table's header row on a Chart-built host. The result is returned either way, so callers can
    /// set flags on it.
    /// </summary>
    public CellResult2 CreateCellResult(CellRange6 rect, ArrayList items, Worksheet2 currentScell, int row, int col, bool flag,
        bool flag2, int col4, bool sdf)
    {
        CellResult2 demo;
        CellEditor value, valueOriginal = null;
        CellFormat7 comment = null;

        value = null;
        demo = new CellResult2();
        demo.bgpm(row);
        demo.bgpn(col);
        // A zero aigm for the row or a zero aifn for the column calls bgpm(!sdf).
        if ((currentScell.aigm(row) == 0.0) || (currentScell.aifn(col) == 0.0))
        {
            demo.bgpm(!sdf);
        }
        value = currentScell.aigh(row, col);
        if (value == null)
        {
            // With flag2 set, a missing cell inside a merged area that is not the area's anchor
            // may be replaced by the anchor through FindMergedSource.
            if (flag2)
            {
                CellRange4 area = currentScell.aiff.auad(currentScell, row, col);
                if (area != null &&
                    !(col == area.FirstRow() && row == area.FirstColumn()))
                {
                    value = this.FindMergedSource(rect, area, row, col);
                }
            }
        }
        if (value == null)
        {
            demo.bgpg = true;
            demo.bgpi = CellKind3.Blank;
            comment = currentScell.aihd().bcxe().afmd(currentScell.aihb(row, col));
            if (flag)
            {
                demo.bgpc = 0.0;
            }
            else
            {
                demo.bgpc = string.Empty;
            }

            if (comment != null)
            {
                demo.bgpd = comment.bmkv();
                demo.bgpe = comment.bmkz();
                demo.bgph = comment.bmlr();
            }
        }
        else
        {
            var type = value.GetValueType();
            // A blank cell that is part of a merged area is replaced by the area's top-left cell
            // when FindMergedSource allows, so merged labels repeat across the span.
            if (flag2 && type == CellKind3.Blank)
            {
                CellRange4 originalarea = value.GetMergedArea();
                if (originalarea != null)
                {
                    if (value.GetColumn() != originalarea.FirstRow() || value.GetRow() != originalarea.FirstColumn())
                    {
                        valueOriginal = FindMergedSource(rect, originalarea, value.GetRow(), value.GetColumn());
                        if (valueOriginal != null)
                        {
                            value = valueOriginal;
                            type = value.GetValueType();
                        }
                    }
                }
            }
            demo.bgpg = false;
            demo.bgpi = type;
            if (type == CellKind3.Blank)
            {
                demo.bgpg = true;
                demo.bgpc = flag ? (object)0.0 : string.Empty;
            }
            else
            {
                demo.bgpc = GetCellValue(value);
                // When Host.bwps() holds, an error whose text equals the pooled value is reported
                // as blank, with 0.0 or "" depending on flag.
                if (Host.bwps() && (type == CellKind3.Error))
                {
                    if (demo.bgpc is string && ((string)demo.bgpc) == StringPool.Lookup(-187720498))
                    {
                        demo.bgpg = true;
                        demo.bgpc = flag ? (object)0.0 : string.Empty;
                    }
                }
            }
            comment = value.GetCellStyle();
            if (comment != null)
            {
                // An explicit format string in bmkz() is preferred. Otherwise the format is looked
                // up by the style's bmkv() id in the workbook's format table.
                if (comment.bmkz() == null || comment.bmkz() == string.Empty)
                {
                    demo.bgpe = GetWorkbook().bcwg().apni().bsnp().brym(comment.bmkv());
                }
                else
                {
                    demo.bgpe = comment.bmkz();
                }
                demo.bgpd = comment.bmkv();
                demo.bgph = comment.bmlr();
            }
            else
            {
                demo.bgpe = string.Empty;
                demo.bgpd = 0;
            }
        }
        bool add = true;
        // Only Chart-built hosts drop cells in the first row of a table that has both a filter and
        // a header row.
        if ((value != null) && (Host.bwqk() == BuildOptions.Chart))
        {
            Table dynamicArea = value.GetBook().oqe().swz(value.GetRow(), value.GetColumn());
            if ((dynamicArea != null) && ((dynamicArea.HasFilter() && dynamicArea.HasHeaderRow()) &&
                                          (dynamicArea.GetFirstRow() == value.GetRow())))
            {
                add = false;
            }
        }
        if (add)
        {
            items.Add(demo);
        }
        return demo;
    }

    /// <summary>
    /// Numbers and dates give a double, Boolean cells give the value object, and text-like kinds
    /// give raw text. An exception or any other kind returns a boxed int 0, not a double.
    /// </summary>
    private object GetCellValue(CellEditor aCell)
    {
        try
        {
            CellKind3 cellType = aCell.GetValueType();
            switch (cellType)
            {
                case CellKind3.Number:
                case CellKind3.DateTime:
                    return aCell.GetDouble();

                case CellKind3.None:
                case CellKind3.Blank:
                case CellKind3.String:
                case CellKind3.Error:
                    return aCell.GetRawText();

                case CellKind3.Boolean:
                    return aCell.GetValueObject();
            }
        }
        catch
        {
            return 0;
        }
        return 0;
    }

    public string GetFirstText()
    {
        return GetTextAt(0);
    }

    /// <summary>
    /// An index past the end falls back to item 0, so index 5 over three items returns the first. A
    /// raised flag or an empty list gives "".
    /// </summary>
    internal string GetTextAt(int index)
    {
        bool flag = false;
        ArrayList list = CollectValues(false, false, ref flag, true);
        if (flag || (list == null || list.Count == 0))
        {
            return string.Empty;
        }
        var demo = (CellResult2)list[(index < list.Count) ? index : 0];
        return FormatResult(demo);
    }

    /// <summary>
    /// Formats a result with its own number format. The format is bgpe, or else the workbook format
    /// looked up by the bgpd id when that id is non-zero. A null value or empty bgpp() returns
    /// bgpp() unchanged.
    /// </summary>
    internal string FormatResult(CellResult2 demo)
    {
        if (demo.bgpi == CellKind3.DateTime)
        {
            if ((demo.bgpc != null) && (demo.bgpp() != string.Empty))
            {
                double num;
                try
                {
                    // A DateTime result whose value is not a boxed double makes this cast throw,
                    // and the plain bgpp() text is returned instead.
                    num = (double)demo.bgpc;
                }
                catch
                {
                    return demo.bgpp();
                }
                string format = demo.bgpe;
                if (format == null || format == string.Empty)
                {
                    if (demo.bgpd != 0)
                    {
                        format = GetHostContext().oph().apni().bsnp().brym(demo.bgpd);
                    }
                }
                // The serial number is converted to a date using the workbook's bsne() setting
                // before formatting. An empty format is then turned into null before calling bryl.
                DateTime date = DateConverter3.bbyy(num, GetHostContext().oph().apni().bsne());
                if (format == string.Empty)
                {
                    format = null;
                }
                return GetHostContext().oph().apni().bsnp().bryl(format, date, false).ofm();
            }
            return demo.bgpp();
        }
        if ((demo.bgpc != null) && (demo.bgpp() != string.Empty))
        {
            string format = demo.bgpe;
            if (format == null || format == string.Empty)
            {
                if (demo.bgpd != 0)
                {
                    format = GetHostContext().oph().apni().bsnp().brym(demo.bgpd);
                }
            }
            if (format == string.Empty)
            {
                format = null;
            }
            return GetHostContext().oph().apni().bsnp().bryl(format, demo.bgpc, false).ofm();
        }

        return demo.bgpp();
    }

    /// <summary>
    /// Evaluation session for CollectValues, built on this expression's workbook and the host
    /// sheet's orp() context.
    /// </summary>
    private EvalContext CreateContext()
    {
        return GlyphLookup.CreateSession(Context2.Chart, this, GetWorkbook(), Host.bwqf().orp(), 0, 0);
    }

    /// <summary>
    /// Literals count directly unless the formula evaluates. Otherwise a one-row area adds its
    /// column count and any other area adds its row count. A1:C1 gives 3, and A1:B4 gives 4 rather
    /// than 8.
    /// </summary>
    public int GetValueTotalCount()
    {
        if ((GetValues() != null) && !this.HasEvaluatedResult())
        {
            return GetValues().Count;
        }
        AreaToken[] areas = this.GetAreaRanges();
        if (areas != null)
        {
            int clienttype = 0;
            for (int i = 0; i < areas.Length; i++)
            {
                AreaToken yj = areas[i];
                yj.brjh();
                int row1 = yj.brjj();
                int row2 = yj.brjo();
                int col1 = yj.brjk();
                int col2 = yj.brjp();
                if (row1 == row2)
                {
                    clienttype = clienttype + (col2 - col1 + 1);
                }
                else
                {
                    clienttype = clienttype + (row2 - row1 + 1);
                }
            }

            return clienttype;
        }
        if (GetValues() != null)
        {
            return GetValues().Count;
        }
        return 0;
    }

    /// <summary>
    /// This method and the three below read bounds from the first area only, and return 0 when
    /// there is no formula or no area.
    /// </summary>
    public int GetFirstRow()
    {
        var areas = GetAreaRanges();
        if (areas == null)
        {
            return 0;
        }
        var area = areas[0];
        if (area == null)
        {
            return 0;
        }
        return area.brjj();
    }

    public int GetFirstColumn()
    {
        AreaToken[] areas = GetAreaRanges();
        if (areas == null)
        {
            return 0;
        }
        AreaToken area = areas[0];
        if (area == null)
        {
            return 0;
        }
        return area.brjk();
    }

    public int GetLastRow()
    {
        AreaToken[] areas = GetAreaRanges();
        if (areas == null)
        {
            return 0;
        }
        AreaToken area = areas[0];
        if (area == null)
        {
            return 0;
        }
        return area.brjo();
    }

    public int GetLastColumn()
    {
        AreaToken[] areas = GetAreaRanges();
        if (areas == null)
        {
            return 0;
        }
        AreaToken area = areas[0];
        if (area == null)
        {
            return 0;
        }
        return area.brjp();
    }

    /// <summary>
    /// Copies another expression with token translation through Buffer2.azrt. The literal list is a
    /// new ArrayList sharing the same elements, while name and the snapshot lists are shared
    /// references.
    /// </summary>
    public void CopyFrom(CellExpression oldGnx, int height, CopyContext mzVar, BuildOptions sheettype)
    {
        if (oldGnx.GetValues() != null)
        {
            SetValues(new ArrayList(oldGnx.GetValues().Count));
            GetValues().AddRange(oldGnx.GetValues());
        }
        if (oldGnx.formulaBytes != null)
        {
            // beta is set to true before translation. If azrt clears it, the translated formula is
            // dropped and only the literals remain.
            mzVar.beta = true;
            formulaBytes = Buffer2.azrt(oldGnx.formulaBytes, -1, mzVar);
            if (!mzVar.beta)
            {
                formulaBytes = null;
            }
            else if (ContextGuard.alst((ChartItem)null, sheettype))
            {
                byte num;
                NameEntry cell = null;
                int index = GetTokenOffset();
                num = formulaBytes[index];
                switch (num)
                {
                    case 0x39:
                    case 0x59:
                    case 0x69:
                        {
                            var rect = GetWorkbook().bcwl()[BitConverter.ToInt16(formulaBytes, index + 1)];
                            if (rect.bpbc == GetWorkbook().bcwr() && rect.bpbd == rect.bpbe &&
                                rect.bpbd != 65535)
                            {
                                cell = GetWorkbook().bcvx()[BitConverter.ToInt16(formulaBytes, index + 3) - 1];
                                if (cell.bjep() > 0)
                                    formulaBytes = cell.bjds();
                            }
                        }
                        break;
                }
            }
        }
        if (oldGnx.arrayFormulaBytes != null)
        {
            // The array formula is translated the same way, but its beta result is not checked
            // before the name-entry replacement.
            arrayFormulaBytes = Buffer2.azrt(oldGnx.arrayFormulaBytes, -1, mzVar);
            if (ContextGuard.alst((ChartItem)null, sheettype))
            {
                byte num;
                NameEntry cell = null;
                int index = GetTokenOffset();
                num = arrayFormulaBytes[index];
                switch (num)
                {
                    case 0x39:
                    case 0x59:
                    case 0x69:
                        {
                            var rect = GetWorkbook().bcwl()[BitConverter.ToInt16(arrayFormulaBytes, index + 1)];
                            if (rect.bpbc == GetWorkbook().bcwr() && rect.bpbd == rect.bpbe &&
                                rect.bpbd != 65535)
                            {
                                cell = GetWorkbook().bcvx()[BitConverter.ToInt16(arrayFormulaBytes, index + 3) - 1];
                                if (cell.bjep() > 0)
                                    arrayFormulaBytes = cell.bjds();
                            }
                        }
                        break;
                }
            }
        }
        this.name = oldGnx.GetName();
        pendingValues = oldGnx.GetPendingValues();
        committedValues = oldGnx.GetCommittedValues();
    }

    /// <summary>
    /// Token arrays are copied byte for byte with no translation. The literal list is a new
    /// ArrayList holding the same element objects.
    /// </summary>
    internal void CopyFrom(CellExpression oldGnx)
    {
        if (oldGnx.GetValues() != null)
        {
            SetValues(new ArrayList(oldGnx.GetValues().Count));
            GetValues().AddRange(oldGnx.GetValues());
        }
        if (oldGnx.formulaBytes != null)
        {
            formulaBytes = new byte[oldGnx.formulaBytes.Length];
            Array.Copy(oldGnx.formulaBytes, 0, formulaBytes, 0, formulaBytes.Length);
        }
        if (oldGnx.arrayFormulaBytes != null)
        {
            arrayFormulaBytes = new byte[oldGnx.arrayFormulaBytes.Length];
            Array.Copy(oldGnx.arrayFormulaBytes, 0, arrayFormulaBytes, 0, arrayFormulaBytes.Length);
        }
        name = oldGnx.GetName();
        pendingValues = oldGnx.GetPendingValues();
        committedValues = oldGnx.GetCommittedValues();
    }

    public void ReplacePendingValues(ArrayList list)
    {
        pendingValues = list;
    }

    /// <summary>
    /// Null and empty lists count as equal, and exactly one empty side counts as unequal. Items are
    /// compared by position: CellResult2 pairs through bgpm(other), nested ArrayLists element by
    /// element. Any other pairing of types is unequal.
    /// </summary>
    public bool ValuesEqual()
    {
        if ((pendingValues == null || pendingValues.Count == 0) && (committedValues == null || committedValues.Count == 0))
        {
            return true;
        }
        if ((pendingValues == null || pendingValues.Count == 0) || (committedValues == null || committedValues.Count == 0))
        {
            return false;
        }
        if (pendingValues.Count != committedValues.Count)
        {
            return false;
        }
        for (int i = 0; i < pendingValues.Count; i++)
        {
            if (pendingValues[i] is CellResult2 && committedValues[i] is CellResult2)
            {
                CellResult2 anot = (CellResult2)pendingValues[i];
                CellResult2 demoNew = (CellResult2)committedValues[i];
                if (!anot.bgpm(demoNew))
                    return false;
            }
            else if (pendingValues[i] is ArrayList && committedValues[i] is ArrayList)
            {
                ArrayList al1 = (ArrayList)pendingValues[i];
                ArrayList al2 = (ArrayList)committedValues[i];
                if (al1.Count != al2.Count)
                {
                    return false;
                }
                for (int j = 0; j < al1.Count; j++)
                {
                    if (al1[j] is CellResult2 && al2[j] is CellResult2)
                    {
                        CellResult2 anot = (CellResult2)al1[j];
                        CellResult2 demoNew = (CellResult2)al2[j];
                        if (!anot.bgpm(demoNew))
                            return false;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Copies the reference, not the list, so later edits to the pending list also show in the
    /// committed list until ReplacePendingValues installs a new one.
    /// </summary>
    public void CommitValues()
    {
        committedValues = pendingValues;
    }
}
