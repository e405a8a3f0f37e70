/*
 * Evaluates a field expression that refers to table cells, returning a number for a single cell or
 * a list for a range. Create first tries to parse the expression as cell references and falls back
 * to source parsing. A parse error is handed back as the mapper itself. Each cell's paragraph text
 * is parsed as a number or, when allowed, evaluated as an expression. Range evaluation uses a
 * RowState to decide where the run of values ends.
 */
using System.Text;
using ZenbeMex;

internal sealed partial class TableReader : IElementMapper {
    private readonly ICellCollection cells;
    private readonly FieldContext context;
    /// <summary>
    /// When true, a missing or unreadable single cell yields NullResults.Value or
    /// ErrorResults.Invalid instead of zero or a text message.
    /// </summary>
    private readonly bool fromSource;
    private TableReader(ICellCollection cells, FieldContext context, bool fromSource) {
        this.cells = cells;
        this.context = context;
        this.fromSource = fromSource;
    }
    internal static IElementMapper Create(FieldContext context, string expression) {
        // Null means the expression named no cells, so source parsing is tried next. A returned
        // error stops here instead.
        IElementMapper mapper = TryCreateFromCells(context, expression);
        if (mapper == null) {
            return CreateFromSource(context, expression, true);
        }
        return mapper;
    }
    private static IElementMapper TryCreateFromCells(FieldContext context, string expression) {
        ICellCollection cells;
        FieldResult error = CellContext.ParseCells(context, expression, out cells);
        // The returned error is itself usable as an IElementMapper, so it takes the reader's
        // place.
        if (error != null) {
            return error;
        }
        if (cells == null) {
            return null;
        }
        return new TableReader(cells, context, false);
    }
    internal static IElementMapper CreateFromSource(FieldContext context, string expression, bool fromSource) {
        ICellCollection cells;
        FieldResult error = SourceCellParser.Parse(context, expression, fromSource, out cells);
        if (error != null) {
            return error;
        }
        if (cells == null) {
            return null;
        }
        return new TableReader(cells, context, fromSource);
    }
    FieldResult IElementMapper.Evaluate(EvaluationContext evaluationContext) {
        if (!cells.IsSingleCell()) {
            return this.EvaluateRange();
        }
        return this.EvaluateSingle();
    }
    private FieldResult EvaluateSingle() {
        if (cells.GetReference().GetCell() != null) {
            MeasureContext value = this.ReadCell(cells.GetReference().GetCell(), true).GetValue();
            if (value != null) {
                return value;
            }
            // An existing cell whose text neither parses nor evaluates counts as 0, except in
            // source mode, where it is invalid.
            if (!fromSource) {
                return new MeasureContext(0d);
            }
            return ErrorResults.Invalid;
        }
        // The reference has no cell behind it. Source mode gives a null result; otherwise a
        // message naming the reference is returned.
        if (fromSource) {
            return NullResults.Value;
        }
        return new TextAnnotation(string.Format(StringTable2.Lookup(-2076818626), cells.GetReference()));
    }
    private LayoutContext6 EvaluateRange() {
        TableReader.RowState state = new TableReader.RowState();
        LayoutContext6 content = new LayoutContext6();
        foreach (ZenbeMex.Tables.Cell cell in cells) {
            if (!this.ProcessCell(cell, content, state)) {
                break;
            }
        }
        return content;
    }
    private bool ProcessCell(ZenbeMex.Tables.Cell cell, LayoutContext6 content, TableReader.RowState state) {
        // Cells get full evaluation only until one parses directly as a number. After that,
        // ReadCell evaluates text only if the collection EvaluatesAll.
        TableReader.CellResult result = this.ReadCell(cell, !state.AnyParsed());
        state.AnyParsed(state.AnyParsed() || result.WasParsed());
        if (result.GetValue() != null) {
            // The first value sets the pattern. If it is a default value, later defaults are
            // accepted until a non-default one appears.
            if (!state.HasFirst()) {
                content.GetContent().Add(result.GetValue());
                state.HasFirst(true);
                state.FirstIsDefault(result.GetValue().IsDefault());
                state.HasNonDefault(!state.FirstIsDefault());
                return true;
            }
            // A default after any non-default ends the range. For example, [5, 7, default]
            // collects 5 and 7 and then stops, while [default, default, 5, default] collects three
            // values.
            if (result.GetValue().IsDefault()) {
                if (state.HasNonDefault()) {
                    return false;
                }
                content.GetContent().Add(result.GetValue());
            } else {
                content.GetContent().Add(result.GetValue());
                state.HasNonDefault(true);
            }
        } else if (!cells.IgnoresEmpty()) {
            if (!state.HasFirst() || state.FirstIsDefault()) {
                content.GetContent().Add(cells.GetEmptyValue());
            } else {
                return false;
            }
        }
        return true;
    }
    private TableReader.CellResult ReadCell(ZenbeMex.Tables.Cell cell, bool evaluate) {
        if (!cell.HasChildNodes) {
            return TableReader.CellResult.Empty;
        }
        MeasureContext value;
        StringBuilder builder = new StringBuilder();
        string text;
        // The text of each paragraph is joined with a trailing space, so "1" and "2" in two
        // paragraphs become "1 2 ".
        foreach (ZenbeMex.Paragraph paragraph in cell.GetChildNodes(NodeType.Paragraph, true)) {
            if (paragraph.HasChildNodes) {
                string paragraphText = NodeTextExtractor.GetText(paragraph.FirstChild, true, paragraph.LastChild, true, true);
                builder.Append(paragraphText).Append(' ');
            }
        }
        text = builder.ToString();
        // A direct numeric parse is flagged, and ProcessCell uses that flag to limit evaluation of
        // later cells.
        value = MeasureContext.TryParse(text);
        if (value != null) {
            return new TableReader.CellResult(value, true);
        }
        // If neither condition holds, value stays null and the cell reads as having no value.
        if (evaluate || cells.EvaluatesAll()) {
            value = ExpressionEvaluator.Evaluate(context, text);
        }
        return new TableReader.CellResult(value, false);
    }
    private sealed partial class CellResult {
        private readonly MeasureContext value;
        private readonly bool parsed;
        internal CellResult(MeasureContext value, bool parsed) {
            this.value = value;
            this.parsed = parsed;
        }
        internal static readonly TableReader.CellResult Empty = new TableReader.CellResult(null, false);
    }
    private sealed partial class RowState {
        private bool hasFirst;
        private bool firstIsDefault;
        private bool hasNonDefault;
        private bool anyParsed;
        public RowState() {
        }
    }
}
