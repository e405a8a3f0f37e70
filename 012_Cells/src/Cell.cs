/*
 * Keeps one table column's state: its header name, the totals-row aggregate kind and text, a
 * calculated formula, and indexes into the workbook's shared style collection. Text forms
 * (PlainText, Formula) are kept next to compiled byte forms (ValueData, FormulaData). Totals text
 * is compiled at the table's last row, and the column formula at the row after the first row. The
 * sheet position always comes from the table's first column plus the column's index in its owner.
 * Setters such as SetValue, SetValueKind, FillFormulaDown and PropagateTarget also write to the
 * header, totals or data cells.
 */
using System;
using System.Collections;
using System.Text;

/// <summary>
/// A column of a table: header name, totals row settings, calculated formula and styles.
/// </summary>
internal sealed class Cell
{
    /// <summary>
    /// Owning collection; every table, sheet and workbook lookup goes through owner.bijq(), so it
    /// must be set before any method other than the plain accessors runs.
    /// </summary>
    [TrackedAttribute]
    private ColumnCollection owner;
    private string name;
    private RowInfo comment;
    private string tag;
    /// <summary>
    /// Totals-row aggregate; None clears the totals cell in SetValueKind, and SerializeTo switches
    /// it to Custom.
    /// </summary>
    internal ValueKind2 ValueKind;
    /// <summary>
    /// Totals-row text; ValueData holds its compiled form, and PlainTextFlag is handed to the
    /// parser as airp when it is compiled.
    /// </summary>
    internal string PlainText;
    internal bool PlainTextFlag;
    /// <summary>
    /// Calculated-column formula text; FormulaData is its compiled form, and IsFormulaArray is
    /// handed to the parser as airp.
    /// </summary>
    internal string Formula;
    internal bool IsFormulaArray;
    internal byte[] FormulaData;
    internal byte[] ValueData;
    internal string Label;
    internal string Tooltip;
    private string groupName;
    internal string Caption;
    internal string TargetName;
    internal string TargetKey;
    internal int Ordinal;
    internal uint Flags;
    /// <summary>
    /// Indexes into the workbook's bcxd style collection; -1 means none is set.
    /// </summary>
    internal int TargetIndex = -1;
    internal int SourceIndex = -1;
    internal int RefIndex = -1;
    internal int Position = -1;
    private int marker = -1;

    /// <summary>
    /// Position is one-based: index 0 gives Position 1.
    /// </summary>
    internal Cell(ColumnCollection columns, string columnName, int index)
    {
        name = columnName;
        owner = columns;
        Position = index + 1;
    }

    internal Cell(ColumnCollection columns)
    {
        owner = columns;
    }

    internal RowInfo GetComment()
    {
        return comment;
    }

    internal void SetComment(RowInfo value)
    {
        comment = value;
    }

    /// <summary>
    /// Returns null when the table has no filter; otherwise looks up the filter entry at this
    /// column's index.
    /// </summary>
    internal CodeEmitter2 GetOwnerEntry()
    {
        AutoFilter filter = owner.bijq().GetFilter();
        if (filter == null)
        {
            return null;
        }
        return filter.bnjh.bkap(IndexInRow());
    }

    internal bool IsBookFlagged()
    {
        return owner.bijq().HasFilterCriteria();
    }

    /// <summary>
    /// Copies only the formula. It copies only when the workbooks differ, a context is given, and
    /// context.beul() is false. The source formula is rendered to plain text and recompiled against
    /// this column's sheet; any exception from rendering or compiling is swallowed.
    /// </summary>
    internal void CopyFrom(Cell source, CopyContext context)
    {
        Workbook3 sourceBook = source.owner.bijq().GetContext().sxb().workbook;
        Workbook3 targetBook = owner.bijq().GetContext().sxb().workbook;
        bool skip;
        if (sourceBook == targetBook || context == null)
        {
            skip = true;
        }
        else
        {
            skip = context.beul();
        }
        if (skip)
        {
            return;
        }
        IsFormulaArray = source.IsFormulaArray;
        try
        {
            SetFormulaSimple(source.RenderFormulaDefault());
        }
        catch
        {
        }
    }

    /// <summary>
    /// Formulas are copied when both columns share a workbook or no context is given; otherwise
    /// context.beul() decides, which is the opposite of CopyFrom's test.
    /// </summary>
    internal void CopyContents(Cell source, CopyContext context)
    {
        Workbook3 sourceBook = source.owner.bijq().GetContext().sxb().workbook;
        Workbook3 targetBook = owner.bijq().GetContext().sxb().workbook;
        bool copyFormulas;
        if (sourceBook == targetBook || context == null)
        {
            copyFormulas = true;
        }
        else
        {
            copyFormulas = context.beul();
        }
        name = source.name;
        Tooltip = source.Tooltip;
        Label = source.Label;
        ValueKind = source.ValueKind;
        if (copyFormulas)
        {
            Formula = source.Formula;
            // When a compiled formula exists, it is copied with the context and Formula is
            // cleared, so RenderFormula renders from the bytes rather than from stale text.
            if (source.FormulaData != null)
            {
                FormulaData = Buffer2.azrt(source.FormulaData, -1, context);
                Formula = null;
            }
            IsFormulaArray = source.IsFormulaArray;
            PlainTextFlag = source.PlainTextFlag;
            PlainText = source.PlainText;
        }
        Caption = source.Caption;
        groupName = source.groupName;
        Position = source.Position;
        SourceIndex = source.SourceIndex;
        TargetIndex = source.TargetIndex;
        RefIndex = source.RefIndex;
        // Style indexes point into a per-workbook collection. Across workbooks, each source item
        // is fetched and added here through GetOrAddIndex, replacing the raw indexes copied above.
        // Within one workbook those raw indexes stay valid.
        if (GetWorkbook() != source.GetWorkbook())
        {
            if (source.SourceIndex > -1)
            {
                SetSourceIndex(source.GetSourceItem());
            }
            if (source.TargetIndex > -1)
            {
                SetTargetIndex(source.GetTargetItem());
            }
            if (source.RefIndex > -1)
            {
                SetRefIndex(source.GetRefItem());
            }
            if (source.TargetName != null)
            {
                SetTargetReference(source.GetTargetReference());
            }
        }
        else
        {
            TargetName = source.TargetName;
            TargetKey = source.TargetKey;
        }
        SetMarker(source.GetMarker());
    }

    private Workbook3 GetWorkbook()
    {
        return owner.bijq().GetContext().sxb().workbook;
    }

    public string GetValue()
    {
        return name;
    }

    /// <summary>
    /// Besides the field, writes the header cell on the table's first row when the table shows a
    /// header row; SetValueSilently changes only the field.
    /// </summary>
    public void SetValue(string value)
    {
        name = value;
        Table table = owner.bijq();
        if (table.HasHeaderRow())
        {
            table.GetContext().sxb().opj().aifr(table.GetFirstRow(), GetAbsoluteIndex(), false).SetText(value);
        }
    }

    internal void SetValueSilently(string value)
    {
        name = value;
    }

    internal void SetTag(string value)
    {
        tag = value;
    }

    /// <summary>
    /// Linear search by reference. A column not found in its owner reports 0, the same as the first
    /// column.
    /// </summary>
    internal int IndexInRow()
    {
        for (int i = 0; i < owner.Count; i++)
        {
            if (owner[i] == this)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// Sheet column: with the table's first column 3 and index 2, the result is 5.
    /// </summary>
    internal int GetAbsoluteIndex()
    {
        return owner.bijq().GetFirstColumn() + IndexInRow();
    }

    public ValueKind2 GetValueKind()
    {
        return ValueKind;
    }

    /// <summary>
    /// Returns early if the kind is unchanged. Otherwise the field is updated even with no totals
    /// row. When a totals row exists, its cell is cleared for None or given the BuildMarkup formula
    /// for any other kind.
    /// </summary>
    public void SetValueKind(ValueKind2 value)
    {
        if (ValueKind == value)
        {
            return;
        }
        Table table = owner.bijq();
        ValueKind = value;
        if (!table.HasTotalsRow())
        {
            return;
        }
        CellEditor cell = table.GetContext().sxb().opj().aifr(table.GetLastRow(), GetAbsoluteIndex(), false);
        if (value == ValueKind2.None)
        {
            cell.SetText(null);
            return;
        }
        cell.SetFormulaText(BuildMarkup(value));
    }

    internal void AssignValueKind(ValueKind2 value)
    {
        ValueKind = value;
    }

    /// <summary>
    /// Copies the formula of the first data row (first row plus GetCalcMode()) into count rows
    /// starting at startRow. Example: first row 4 and calc mode 1 give data row 5; startRow 7 with
    /// count 2 fills rows 7 and 8 from row 5. Nothing happens when skip is set, count is 0 or less,
    /// startRow is above the data row, or the column has no formula.
    /// </summary>
    internal void FillRange(int startRow, int count, bool skip)
    {
        owner.bijq().GetContext().sxb();
        if (skip || count <= 0)
        {
            return;
        }
        int firstDataRow = owner.bijq().GetFirstRow() + owner.bijq().GetCalcMode();
        if (startRow < firstDataRow)
        {
            return;
        }
        if (!string.IsNullOrEmpty(Formula) || FormulaData != null)
        {
            CopyContext context = new CopyContext(CopyScope.None, GetWorkbook().bcwg(), GetWorkbook().bcwg());
            Worksheet2 sheet = owner.bijq().GetContext().sxb().opj();
            int column = GetAbsoluteIndex();
            CellEditor source = null;
            CopyOptions2 options = CopyOptions2.Formula;
            // When startRow is the data row itself, source stays null and nothing is copied.
            if (firstDataRow != startRow)
            {
                source = sheet[firstDataRow, column];
            }
            if (source != null)
            {
                for (int i = 0; i < count; i++)
                {
                    sheet[startRow + i, column].CopyByMode(source, options, context);
                }
            }
        }
    }

    /// <summary>
    /// Writes the compiled column formula as a record at the given cell; does nothing when
    /// FormulaData is null.
    /// </summary>
    internal void ApplyStyleRange(int row, int column)
    {
        Worksheet3 sheet = owner.bijq().GetContext().sxb();
        if (FormulaData != null)
        {
            PayloadRouter.WriteRecordAlt(sheet, false, row, column, 0, 0, -1, -1, FormulaData);
        }
    }

    /// <summary>
    /// Builds the totals formula text from pooled pieces: a prefix, the numeric function code, a
    /// separator, the header name after five pooled substitutions, and a closing piece. Example:
    /// Sum appends 109 after the prefix.
    /// </summary>
    internal string BuildMarkup(ValueKind2 kind)
    {
        StringBuilder builder = new StringBuilder(StringPool.Lookup(-188262992));
        int code = GetFunctionCode(kind);
        builder.Append(code);
        builder.Append(StringPool.Lookup(-188263037));
        string text = GetValue();
        text = text.Replace(StringPool.Lookup(-187750150), StringPool.Lookup(-187721590));
        text = text.Replace(StringPool.Lookup(-187750772), StringPool.Lookup(-188263030));
        text = text.Replace(StringPool.Lookup(-187803666), StringPool.Lookup(-188263011));
        text = text.Replace(StringPool.Lookup(-187794014), StringPool.Lookup(-188263324));
        text = text.Replace(StringPool.Lookup(-187819433), StringPool.Lookup(-188263313));
        builder.Append(text);
        builder.Append(StringPool.Lookup(-187794169));
        return builder.ToString();
    }

    /// <summary>
    /// Any kind not listed, including None and Custom, falls back to 109, the same code as Sum.
    /// </summary>
    private int GetFunctionCode(ValueKind2 kind)
    {
        switch (kind)
        {
            case ValueKind2.Average:
                return 101;
            case ValueKind2.Count:
                return 103;
            case ValueKind2.CountNums:
                return 102;
            case ValueKind2.Max:
                return 104;
            case ValueKind2.Min:
                return 105;
            case ValueKind2.StdDev:
                return 107;
            case ValueKind2.Sum:
                return 109;
            case ValueKind2.Var:
                return 110;
            default:
                return 109;
        }
    }

    /// <summary>
    /// One-column range over the whole table, header and totals included: rows 2 to 10 give a
    /// height of 9.
    /// </summary>
    public CellRange4 CreateRangeReference()
    {
        Table table = owner.bijq();
        int column = table.GetFirstColumn() + IndexInRow();
        int firstRow = table.GetFirstRow();
        int lastRow = table.GetLastRow();
        return new CellRange4(firstRow, column, lastRow - firstRow + 1, 1, owner.bijq().GetContext().sxb().opj());
    }

    internal void SetPlainText(string text, bool flag)
    {
        PlainTextFlag = flag;
        PlainText = text;
    }

    internal bool GetPlainTextFlag()
    {
        return PlainTextFlag;
    }

    /// <summary>
    /// Returns the raw text when nothing is compiled; otherwise the workbook accessor converts
    /// ValueData back to text.
    /// </summary>
    internal string GetDisplayText()
    {
        if (ValueData == null)
        {
            return PlainText;
        }
        CompositeAccessor accessor = owner.bijq().GetContext().sxb().workbook.bcvu();
        return accessor.EncodeBlock(-1, ValueData, 0, 0, false);
    }

    /// <summary>
    /// Anchor for totals text: the table's last row and this column, with the column narrowed to
    /// short.
    /// </summary>
    internal void WriteLocation(EvalContext2 context)
    {
        context.bkye = owner.bijq().GetLastRow();
        context.bkyf = (short)(owner.bijq().GetFirstColumn() + IndexInRow());
    }

    /// <summary>
    /// Anchor for the column formula: the row after the table's first row.
    /// </summary>
    internal void WriteNextLocation(EvalContext2 context)
    {
        context.bkye = owner.bijq().GetFirstRow() + 1;
        context.bkyf = (short)(owner.bijq().GetFirstColumn() + IndexInRow());
    }

    /// <summary>
    /// Returns null when there is neither compiled data nor text. Returns the raw text when neither
    /// flag is set. Otherwise the text is first compiled without touching the sheet, and then
    /// ValueData is rendered with the requested header and local options.
    /// </summary>
    public string RenderText(bool withHeader, bool local)
    {
        if (ValueData == null)
        {
            if (PlainText == null)
            {
                return null;
            }
            if (!withHeader && !local)
            {
                return PlainText;
            }
            StoreText(PlainText, withHeader, local, false);
        }
        FormatOptions2 options = new FormatOptions2(owner.bijq().GetContext().sxb(), ParseMode2.Normal, local);
        WriteLocation(options);
        options.aisw(this);
        options.hasHeader = withHeader;
        return options.bbfi(ValueData, 0, -1);
    }

    public void SetTextWithFlags(string text, bool withHeader, bool local)
    {
        StoreText(text, withHeader, local, true);
    }

    /// <summary>
    /// Null or empty text clears both forms. With updateCell set, it also writes the totals cell
    /// and clears Caption.
    /// </summary>
    internal void StoreText(string text, bool withHeader, bool local, bool updateCell)
    {
        if (string.IsNullOrEmpty(text))
        {
            PlainText = null;
            ValueData = null;
            return;
        }
        PlainText = text;
        FormulaParser parser = new FormulaParser(owner.bijq().GetContext().sxb(), ParseMode2.Normal, local);
        parser.aisw(this);
        parser.hasHeader = withHeader;
        parser.airp = GetPlainTextFlag();
        WriteLocation(parser);
        ValueData = parser.CompileFormula(text);
        if (updateCell)
        {
            WriteTotalsFormula(text);
            Caption = null;
        }
    }

    private void WriteTotalsFormula(string text)
    {
        Table table = owner.bijq();
        if (!table.HasTotalsRow())
        {
            return;
        }
        int column = table.GetFirstColumn() + IndexInRow();
        int row = table.GetLastRow();
        table.GetContext().sxb().opj()[row, column].SetFormulaText(text);
    }

    /// <summary>
    /// Compiles the aggregate formula from BuildMarkup into ValueData and marks the kind Custom, so
    /// a later SetValueKind with the earlier kind is no longer skipped as unchanged.
    /// </summary>
    internal void SerializeTo(FormulaParser parser)
    {
        parser.airp = GetPlainTextFlag();
        WriteLocation(parser);
        ValueData = parser.CompileFormula(BuildMarkup(ValueKind));
        ValueKind = ValueKind2.Custom;
    }

    internal void SetFormulaFlagged(string formula, bool isArray)
    {
        IsFormulaArray = isArray;
        Formula = formula;
    }

    internal bool GetFormulaFlag()
    {
        return IsFormulaArray;
    }

    public string GetFormulaString()
    {
        return RenderFormulaDefault();
    }

    /// <summary>
    /// Stores the formula first; an empty formula only clears the stored forms and leaves the sheet
    /// alone. The data rows skip the header and totals rows: first row 1 with a header and last row
    /// 10 with totals give rows 2 to 9.
    /// </summary>
    public void FillFormulaDown(string formula)
    {
        SetFormulaSimple(formula);
        if (string.IsNullOrEmpty(formula))
        {
            return;
        }
        Table table = owner.bijq();
        int column = table.GetFirstColumn() + IndexInRow();
        int row = table.GetFirstRow();
        if (table.HasHeaderRow())
        {
            row++;
        }
        int lastRow = table.GetLastRow();
        if (table.HasTotalsRow())
        {
            lastRow--;
        }
        Worksheet2 sheet = table.GetContext().sxb().opj();
        CellEditor first = sheet[row, column];
        first.SetFormulaText(formula);
        row++;
        for (; row <= lastRow; row++)
        {
            CellEditor cell = sheet[row, column];
            // The format is read before CopyFrom and restored afterwards, so each row keeps its
            // own formatting while taking the formula from the first row.
            int format = cell.GetStoredFormat();
            cell.CopyFrom(first);
            cell.SetStyleIndex(format);
        }
    }

    /// <summary>
    /// Works like RenderText for the column formula, but compiles through SetFormulaText and
    /// anchors at the row after the first row.
    /// </summary>
    public string RenderFormula(bool withHeader, bool local)
    {
        if (FormulaData == null)
        {
            if (Formula == null)
            {
                return null;
            }
            if (!withHeader && !local)
            {
                return Formula;
            }
            SetFormulaText(Formula, false, false);
        }
        FormatOptions2 options = new FormatOptions2(owner.bijq().GetContext().sxb(), ParseMode2.Normal, local);
        WriteNextLocation(options);
        return options.bbfi(FormulaData, 0, -1);
    }

    public void SetFormulaText(string formula, bool withHeader, bool local)
    {
        if (string.IsNullOrEmpty(formula))
        {
            Formula = null;
            FormulaData = null;
            return;
        }
        Formula = formula;
        FormulaParser parser = new FormulaParser(owner.bijq().GetContext().sxb(), ParseMode2.Normal, local);
        parser.airp = GetFormulaFlag();
        WriteNextLocation(parser);
        FormulaData = parser.CompileFormula(formula);
    }

    internal string RenderFormulaDefault()
    {
        return RenderFormula(false, false);
    }

    internal void SetFormulaSimple(string formula)
    {
        SetFormulaText(formula, false, false);
    }

    /// <summary>
    /// Recompiles whichever text forms exist, using the parser held in the context. The first call
    /// creates that parser with bdiy and binds it to this column and sheet; later calls only set
    /// bkyc to this column. Does nothing when both texts are null.
    /// </summary>
    internal void AttachToWriter(ParserContext2 context)
    {
        if (Formula == null && PlainText == null)
        {
            return;
        }
        Table table = owner.bijq();
        if (context.bdie == null)
        {
            context.bdiy();
            context.bdie.aisw(this);
            context.bdie.aisw(table.GetContext().sxb());
        }
        else
        {
            context.bdie.bkyc = this;
        }
        if (Formula != null)
        {
            context.bdie.airp = GetFormulaFlag();
            WriteNextLocation(context.bdie);
            FormulaData = context.bdie.CompileFormula(Formula);
        }
        if (PlainText != null)
        {
            context.bdie.airp = GetPlainTextFlag();
            WriteLocation(context.bdie);
            ValueData = context.bdie.CompileFormula(PlainText);
        }
    }

    /// <summary>
    /// Lets the visitor rewrite the compiled totals data, then the compiled formula. If rpn() is
    /// true after the totals data, FormulaData is not visited.
    /// </summary>
    internal void UpdateReferences(Visitor visitor)
    {
        if (ValueData != null)
        {
            if (visitor.rpm(ValueData, 0, -1))
            {
                ValueData = visitor.rpm();
            }
            if (visitor.rpn())
            {
                return;
            }
        }
        if (FormulaData != null && visitor.rpm(FormulaData, 0, -1))
        {
            FormulaData = visitor.rpm();
        }
    }

    internal string GetGroupName()
    {
        return groupName;
    }

    internal void SetGroupName(string value)
    {
        groupName = value;
    }

    public string GetCaption()
    {
        return Caption;
    }

    public void SetCaption(string value)
    {
        Caption = value;
    }

    /// <summary>
    /// Looks up a style by the stored name; null when no name is set.
    /// </summary>
    internal CellFormat7 GetTargetReference()
    {
        if (TargetName == null)
        {
            return null;
        }
        CellFormatTable2 formats = GetWorkbook().bcxe();
        return formats.afmd(TargetName);
    }

    internal void SetTargetReference(CellFormat7 format)
    {
        TargetName = ResolveStyleName(format);
    }

    /// <summary>
    /// Always returns the format's name. When the format belongs to another workbook and this
    /// workbook has no style of that name (afme returns -1), a copy of it is built in this workbook
    /// under the same name.
    /// </summary>
    private string ResolveStyleName(CellFormat7 format)
    {
        string styleName = format.bmjq();
        if (format.bmjx() != GetWorkbook())
        {
            if (GetWorkbook().bcxe().afme(styleName) == -1)
            {
                CellFormat7 copy = new CellFormat7(GetWorkbook());
                copy.bmjl(format, (CopyContext)null);
                copy.bmjm(format.bmjq());
            }
        }
        return styleName;
    }

    /// <summary>
    /// Returns null when the format is null or when collecting its changes yields no entries.
    /// </summary>
    internal FormatChangeList CreateTargetCollection(CellFormat7 format)
    {
        if (format != null)
        {
            FormatChangeList changes = new FormatChangeList();
            changes.CollectChanges(format, false);
            if (changes.Count < 1)
            {
                changes = null;
            }
            return changes;
        }
        return null;
    }

    internal CellFormat7 GetTargetItem()
    {
        // Any value of -1 or less counts as unset.
        if (TargetIndex <= -1)
        {
            return null;
        }
        IndexedCollection formats = GetWorkbook().bcxd();
        return formats[TargetIndex];
    }

    internal void SetTargetIndex(CellFormat7 format)
    {
        TargetIndex = GetWorkbook().bcxd().GetOrAddIndex(format);
    }

    /// <summary>
    /// Returns a new format in this workbook, copied from the current target style if there is one
    /// and blank otherwise, so callers can edit it without changing the shared entry.
    /// </summary>
    public CellFormat7 CloneTarget()
    {
        CellFormat7 source = GetTargetItem();
        CellFormat7 copy = new CellFormat7(GetWorkbook());
        if (source != null)
        {
            copy.bmjm(source, (CopyContext)null);
        }
        return copy;
    }

    /// <summary>
    /// Records the format's index, then merges it into the style of every data row (header and
    /// totals excluded).
    /// </summary>
    public void PropagateTarget(CellFormat7 format)
    {
        SetTargetIndex(format);
        Table table = owner.bijq();
        int row = table.GetFirstRow();
        if (table.HasHeaderRow())
        {
            row++;
        }
        int lastRow = table.GetLastRow();
        if (table.HasTotalsRow())
        {
            lastRow--;
        }
        int column = table.GetFirstColumn() + IndexInRow();
        // Maps each original xf index to the format stored after merging. Cells that share a style
        // are merged only once: if rows 2 to 9 all use xf 15, row 2 is merged and rows 3 to 9
        // reuse its result.
        Hashtable applied = new Hashtable();
        int xfIndex = 0;
        RowCollection2 rows = owner.bijq().GetContext().sxb().opj().aify();
        for (; row <= lastRow; row++)
        {
            CellEditor cell = rows.GetCellWithOptions(row, false, true, false).aqaa(column);
            xfIndex = cell.GetXfIndex();
            if (applied[xfIndex] != null)
            {
                cell.SetStyleIndex((int)applied[xfIndex]);
            }
            else
            {
                CellFormat7 style = cell.CreateStyle();
                // An unnamed style with bmkd() false gets bmjm(true) before the merge.
                if (!style.bmkd() && string.IsNullOrEmpty(style.bmjq()))
                {
                    style.bmjm(true);
                }
                CellFormatMerger.MergeAll(style, format, GetWorkbook().bcxz());
                cell.ApplyStyleInternal(style);
                applied.Add(xfIndex, cell.GetStoredFormat());
            }
        }
    }

    /// <summary>
    /// Only exactly -1 counts as unset here, unlike the &lt;= -1 test in GetTargetItem.
    /// </summary>
    internal CellFormat7 GetSourceItem()
    {
        if (SourceIndex == -1)
        {
            return null;
        }
        IndexedCollection formats = GetWorkbook().bcxd();
        return formats[SourceIndex];
    }

    internal void SetSourceIndex(CellFormat7 format)
    {
        SourceIndex = GetWorkbook().bcxd().GetOrAddIndex(format);
    }

    internal CellFormat7 GetRefItem()
    {
        if (RefIndex == -1)
        {
            return null;
        }
        IndexedCollection formats = GetWorkbook().bcxd();
        return formats[RefIndex];
    }

    internal void SetRefIndex(CellFormat7 format)
    {
        RefIndex = GetWorkbook().bcxd().GetOrAddIndex(format);
    }

    internal int GetMarker()
    {
        return marker;
    }

    /// <summary>
    /// Carried over from the source column by CopyContents.
    /// </summary>
    internal void SetMarker(int value)
    {
        marker = value;
    }
}
