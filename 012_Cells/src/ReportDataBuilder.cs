/// <summary>
/// Gathers a workbook's export state in one place. The constructor captures the workbook and
/// options, allocates the collections, sets header flags from the options' owner code and
/// reconciles the stored style name with the options' flag. BuildParts then fills the collections
/// in a fixed order: one Chart per worksheet, number-format parser entries, deduplicated style
/// entries, a format kind per cell format and one Cell3 per item of bcxd(). ApplySheetNames writes
/// the captured names back later. GetCellText and GetCellValue decode formula bytes through the
/// shared StringDecoder2, and after Dispose the builder is unusable.
/// </summary>
internal sealed class ReportDataBuilder : System.IDisposable {

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal Workbook workbook;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.ArrayList styleEntries;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.ArrayList definedNames;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal StringTable4 stringTable;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.ArrayList entries;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.ArrayList cellRefs;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.ArrayList sheetParts;

    /// <summary>
    /// Holds one kind per index of the cell format table, filled by BuildFormatKinds, with Unknown
    /// where no entry gave a kind.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal CellFormatKind[] formatKinds;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.Hashtable keyMap;

    /// <summary>
    /// Names captured by BuildParts in worksheet order; ApplySheetNames depends on this.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private string[] sheetNames;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.ArrayList relations;

    /// <summary>
    /// Decoder shared by both decode methods; GetCellText toggles its strict mode.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal StringDecoder2 sharedStringWriter;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal string subtitleText;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal string captionText;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal bool hasHeader;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal string fileLabel;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal bool isFinal;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal FormatOptions options;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int pageIndex;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal System.Collections.Generic.List<Cell3> cellList;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int firstRow;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    internal int lastRow;

    internal ReportDataBuilder(Workbook book, FormatOptions formatOptions) : base() {
        workbook = book;
        firstRow = book.GetMaxRowCount();
        lastRow = book.GetMaxColumnCount();
        options = formatOptions;
        styleEntries = new System.Collections.ArrayList();
        cellRefs = new System.Collections.ArrayList();
        stringTable = new StringTable4();
        entries = new System.Collections.ArrayList();
        cellRefs = new System.Collections.ArrayList();
        sheetParts = new System.Collections.ArrayList();
        definedNames = new System.Collections.ArrayList();
        keyMap = new System.Collections.Hashtable();
        relations = new System.Collections.ArrayList();
        sharedStringWriter = new StringDecoder2(workbook.GetWorksheets());
        switch (options.basg()) {
            case DocumentFormat.Ots:
                fileLabel = null;
                break;
            case DocumentFormat.Sxc:
                fileLabel = null;
                break;
            default:
                fileLabel = null;
                break;
        }
        if (options is FormatOptions current) {
            // hasHeader is set for any nonzero owner code, and isFinal is false only for LF.
            hasHeader = current.GetOwner() != 0;
            switch (current.GetOwner()) {
                case FormatCode.LF:
                    captionText = null;
                    subtitleText = null;
                    isFinal = false;
                    break;
                case FormatCode.CR_LF:
                    captionText = null;
                    subtitleText = null;
                    isFinal = true;
                    break;
                default:
                    captionText = null;
                    subtitleText = null;
                    isFinal = true;
                    break;
            }
        }
        cellList = new System.Collections.Generic.List<Cell3>();
        // Runs last because it reads options and the workbook's styles.
        this.InitializeEncoding();
    }

    /// <summary>
    /// Drops the references, so members that read these fields cannot be used afterwards.
    /// </summary>
    public void Dispose() {
        options = null;
        cellRefs = null;
        definedNames = null;
        sharedStringWriter = null;
        sheetParts = null;
        styleEntries = null;
        subtitleText = null;
        keyMap = null;
        relations = null;
        entries = null;
        stringTable = null;
        formatKinds = null;
        workbook = null;
        sheetNames = null;
        System.GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Reconciles the name stored on the workbook's styles with options.ahag. If options were not
    /// changed, a stored name sets ahag and nothing is written back. If they were changed, the
    /// stored name is written back only when it parses to the same flag as ahag. Every other path
    /// writes null through qqw.
    /// </summary>
    private void InitializeEncoding() {
        string name = workbook.GetStyles().qqx();
        if (!string.IsNullOrEmpty(name)) {
            FlagValue flag = FormatConverter.ParseBooleanFlag(name);
            if (options.Changed) {
                if (flag != options.ahag) {
                    name = null;
                }
            } else {
                options.ahag = FormatConverter.ParseBooleanFlag(name);
                return;
            }
        }
        if (string.IsNullOrEmpty(name)) {
            if (options.ahag == FlagValue.Utf8) {
                name = null;
            } else {
                name = null;
            }
        }
        workbook.GetStyles().qqw(name);
    }

    public string GetCellText(Workbook3 book, CellExpression expression) {
        if ((expression == null) || (expression.formulaBytes == null)) {
            return null;
        }
        // Strict mode is off only for this decode, which passes -1 and position 0, 0 because the
        // expression carries no cell.
        sharedStringWriter.SetStrictMode(false);
        string text = sharedStringWriter.DecodeBytes(-1, expression.formulaBytes, 0, 0, true);
        sharedStringWriter.SetStrictMode(true);
        return text;
    }

    public string GetCellValue(CellEditor editor) {
        byte[] bytes = editor.GetFormulaBytes();
        if (bytes == null) {
            return null;
        }
        // When annx accepts the bytes with tag 1, they name a cell whose row and column are read
        // out. The text then comes from that cell's current formula tokens, decoded at the
        // editor's own position. The result is null if that formula is not current or if kzm() is
        // false.
        if (workbook.GetWorksheets().bcww().annx((byte)1, bytes)) {
            int row;
            int column;
            workbook.GetWorksheets().bcww().annx(bytes, out row, out column);
            CellEditor source;
            if (row == editor.GetRow() && column == editor.GetColumn()) {
                source = editor;
            } else {
                source = editor.Context[row, column];
            }
            if (source.IsFormulaCurrent()) {
                FormulaCell2 formula = (FormulaCell2)source.Cell.aktt;
                if (formula.kzm()) {
                    return sharedStringWriter.DecodeBytesWithOffset(-1, -1, ((FormulaCell4)formula).GetTokens(), editor.GetRow(), editor.GetColumn(), !formula.auqt());
                }
            }
            return null;
        }
        // Other bytes are decoded directly at the editor's position.
        return sharedStringWriter.DecodeBytes(-1, bytes, editor.GetRow(), editor.GetColumn(), false);
    }

    /// <summary>
    /// Must follow BuildParts, which fills sheetNames. Index i goes back to the worksheet at the
    /// same index, so the sheet order must not change in between.
    /// </summary>
    internal void ApplySheetNames() {
        for (int i = 0; i < sheetNames.Length; i++) {
            workbook.GetWorksheets()[i].opr(sheetNames[i]);
        }
    }

    internal void BuildParts() {
        // state holds the name nodes at 0, the cell format table at 1 and the column list at 2.
        object [] state = FormatConverter.CollectWorkbookState(workbook, (SaveOptions)options);
        sheetNames = new string[workbook.GetWorksheets().Count];
        for (int i = 0; i < workbook.GetWorksheets().Count; i++) {
            Worksheet3 sheet = workbook.GetWorksheets()[i];
            // The name is captured here for ApplySheetNames.
            sheetNames[i] = sheet.opo();
            Chart part = new Chart(this, sheet);
            part.azco(this);
            sheetParts.Add(part);
        }
        // CollectColumnEntries must fill entries before BuildFormatKinds reads them.
        CollectColumnEntries((System.Collections.ArrayList)state[2], entries, workbook);
        this.RegisterNames((NodeCollection)state[0]);
        this.BuildFormatKinds((CellFormatTable2)state[1]);
        CollectCells();
    }

    /// <summary>
    /// Adds a Number-kind entry keyed by the id as text; concatenating with null adds nothing, so
    /// id 7 gives "7".
    /// </summary>
    private static void AddNumberEntry(int id, System.Collections.ArrayList list) {
        NumberFormatParser2 entry = new NumberFormatParser2();
        list.Add(entry);
        entry.bols = null + id.ToString();
        entry.bolv = CellFormatKind.Number;
        WorksheetSnapshot snapshot = new WorksheetSnapshot((Document3)4, null);
        entry.bolx.aoiv(snapshot);
        string[] pair = {null, null};
        snapshot.aryg.Add(pair);
    }

    /// <summary>
    /// Builds the parser entries for the number formats, starting with an id-0 Number entry and
    /// then taking each column in order.
    /// </summary>
    internal static void CollectColumnEntries(System.Collections.ArrayList columns, System.Collections.ArrayList list, Workbook book) {
        int id;
        AddNumberEntry(0, list);
        for (int i = 0; i < columns.Count; i++) {
            ColumnInfo3 column = (ColumnInfo3)columns[i];
            id = column.Id;
            string format = column.Name;

            // An empty name with a positive id falls back to the settings lookup by id. If it is
            // still empty, a positive id gets a Number entry, and an id of 0 or below gets none.
            if (string.IsNullOrEmpty(format)) {
                if (id > 0) {
                    format = book.GetSettings().bsnp().brym(id);
                }
            }

            if (string.IsNullOrEmpty(format)) {
                if (id > 0) {
                    AddNumberEntry(id, list);
                }
                continue;
            }
            // Any format that contains ? becomes a plain Number entry and is not parsed.
            if ((format.IndexOf("?") != -1) || StringHelpers.EqualsIgnoreCase(format, "?")) {
                AddNumberEntry(id, list);
                continue;
            }
            string[] segments = FormatConverter.SplitTopLevelSegments(format);
            NumberFormatParser2 parser;
            if (segments.Length > 1) {
                parser = null;
                for (int j = 0; j < segments.Length; j++) {
                    // Each segment except the last is keyed by the id followed by its index, and
                    // the last by the id alone. So id 164 with three segments gives "1640", "1641"
                    // and "164", added in that order, and only the first two get the id condition.
                    string key = j == segments.Length - 1 ? null + id.ToString() : null + id.ToString() + null + j.ToString();
                    parser = new NumberFormatParser2();
                    parser.Parse(key, id, segments[j]);
                    if (j != segments.Length - 1) {
                        string[] condition = {null, null + id.ToString()};
                        parser.bolw.Add(condition);
                    }
                    list.Add(parser);
                }
                if (parser != null) {
                    // Only the last segment's parser gets AddConditionParts, called with the
                    // segment count.
                    parser.AddConditionParts(segments.Length);
                }
            } else {
                NumberFormatParser2 single = new NumberFormatParser2();
                single.Parse(null + id.ToString(), id, format);
                list.Add(single);
            }
        }
    }

    /// <summary>
    /// Adds a DefinedName2 to styleEntries for each spec that no existing entry matches through
    /// qub, so repeated specs are stored once.
    /// </summary>
    internal void RegisterNames(NodeCollection names) {
        for (int i = 0; i < names.Count; i++) {
            FontSpec spec = names[i];
            bool found = false;
            for (int j = 0; j < styleEntries.Count; j++) {
                if (((DefinedName2)styleEntries[j]).qub(spec)) {
                    found = true;
                    break;
                }
            }
            if (!found) {
                styleEntries.Add(new DefinedName2(spec));
            }
        }
    }

    /// <summary>
    /// Creates one Cell3 per item of bcxd(), and each one is told its index.
    /// </summary>
    private void CollectCells() {
        for (int i = 0; i < workbook.GetWorksheets().bcxd().Count; i++) {
            Cell3 cell = new Cell3(workbook.GetWorksheets().bcxd()[i]);
            cell.aizd(i);
            cellList.Add(cell);
        }
    }

    /// <summary>
    /// Walks entries backwards. A bolz entry starts a group: the loop keeps stepping back over
    /// entries with the same bolu, and each one overwrites kinds[bolu], so the earliest entry in
    /// the group decides. Ordinary entries write their own kind, and because later writes win, the
    /// earliest entry also wins for a repeated id.
    /// </summary>
    private void BuildFormatKinds(CellFormatTable2 table) {
        System.Collections.Hashtable kinds = new System.Collections.Hashtable();
        for (int i = entries.Count - 1; i >= 0; i--) {
            NumberFormatParser2 entry = (NumberFormatParser2)entries[i];
            if (entry.bolz) {
                int id = entry.bolu;
                i--;
                for (; i >= 0; i--) {
                    NumberFormatParser2 previous = (NumberFormatParser2)entries[i];
                    if (previous.bolu != id) {
                        // Steps forward again so that the outer loop's decrement lands on the
                        // entry with the other id.
                        i++;
                        break;
                    }
                    switch (previous.bolv) {
                        case CellFormatKind.Date:
                        case CellFormatKind.Time:
                        case CellFormatKind.Number:
                            {
                                // A Date, Time or Number segment whose bolz entry is Text or
                                // Unknown counts as Number, so kinds [Number, Number, Text] give
                                // Number. A bolz entry with no earlier entry of its id leaves that
                                // id unset.
                                CellFormatKind current = entry.bolv;
                                if (current == CellFormatKind.Text || current == CellFormatKind.Unknown) kinds[entry.bolu] = CellFormatKind.Number; else kinds[entry.bolu] = previous.bolv;
                                break;
                            }
                        default:
                            {
                                kinds[entry.bolu] = previous.bolv;
                                break;
                            }
                    }
                }
                continue;
            }
            kinds[entry.bolu] = entry.bolv;
        }
        // Each format is wrapped in a Cell3 and added to cellRefs, and formats whose bmkw() key
        // has no kind get Unknown.
        formatKinds = new CellFormatKind[table.afme()];
        for (int index = 0; index < table.afme(); index++) {
            CellFormat7 format = table.afmd(index);
            Cell3 cell = new Cell3(format);
            cell.aizd(index, this);
            cellRefs.Add(cell);
            object kind = kinds[format.bmkw()];
            formatKinds[index] = kind == null ? CellFormatKind.Unknown : (CellFormatKind)kind;
        }
    }
}
