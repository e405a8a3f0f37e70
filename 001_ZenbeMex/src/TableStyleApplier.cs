/// <summary>
/// Builds a tree of row, cell and style-area nodes under root from nested begin and end calls for
/// rows, cells and paragraphs. A depth counter, raised by BeginRow and lowered by EndRow, sets the
/// outermost row apart from nested ones; at greater depth every call is passed to the current
/// state's layout instead. Rows and cells are matched by id, so repeated calls for the same row or
/// cell reuse the nodes already made. Style states are keyed by the first cell of a sibling run and
/// carried from one cell group to the next.
/// </summary>
internal sealed class TableStyleApplier
{
    public TableStyleApplier(DocumentSource2 document, VisitableNode2 root) { this.document = document; this.root = root; }
    private readonly DocumentSource2 document;
    private readonly VisitableNode2 root;

    private paa currentRow;
    private int currentRowId;
    private bool isNewRow;

    private loi currentCell;
    private int currentCellId;
    private bool isNewCell;

    private NodeList2<TableStyleApplier.TableStyleState> currentStates;
    private NodeList2<TableStyleApplier.TableStyleState> previousStates;

    private TableStyleApplier.TableStyleState currentState;
    private int depth;

    /// <summary>
    /// The post-increment means only a call made at depth 0 builds a row. Every later call, made
    /// with depth already at 1 or more, passes the margins to the current layout.
    /// </summary>
    public void BeginRow(PageMargins margins)
    {
        if (this.depth++ > 0)
        {
            this.CurrentLayout().ApplyMargins(margins);
            return;
        }

        // A new row node is made when there is none yet or the margins carry another row id.
        // Resetting first drops the previous row's cell and states, so none of them is reused
        // across rows.
        if (this.currentRow == null || this.currentRowId != margins.akyk())
        {
            this.ResetRowState();
            this.currentRow = new paa(margins.akyi(), margins.akyj());
            this.currentRow.cndk(bjr.ajif(margins.akym()));
            this.root.cndi(this.currentRow);

            this.currentRowId = margins.akyk();
            this.isNewRow = true;
        }
        else
        {
            this.isNewRow = false;
        }
    }

    public void EndRow(PageMargins margins)
    {
        // Mirrors BeginRow: for outer begin, inner begin, inner end and outer end, depth goes 0→1
        // (row built), 1→2 (forwarded), 2→1 (forwarded) and 1→0 (returns).
        if (this.depth-- <= 1)
        {
            return;
        }

        this.CurrentLayout().GetMargins(margins);
    }

    private void ResetRowState()
    {
        this.currentCell = null;
        this.currentCellId = 0;
        this.previousStates = null;
        this.currentStates = null;
    }

    /// <summary>
    /// The finished cell's states become previousStates, so ProcessParagraph can take over the ones
    /// with matching keys.
    /// </summary>
    private void StartCellGroup()
    {
        this.currentCell = null;
        this.currentCellId = 0;
        this.previousStates = this.currentStates;
        this.currentStates = new NodeList2<TableStyleState>();
    }

    public void BeginCell(GroupNode2 group)
    {
        // Depth 1 means a cell of the outermost row. Deeper cells belong to a nested row and go to
        // its layout.
        if (this.depth > 1)
        {
            this.CurrentLayout().ApplyColumns(group);
            return;
        }

        if (this.ShouldSkip(group.Element().baid()))
        {
            return;
        }

        if (this.currentCell == null || this.currentCellId != group.GetIdentityHash())
        {
            this.StartCellGroup();
            this.currentCell = new loi();
            this.currentRow.cndi(this.currentCell);

            this.currentCellId = group.GetIdentityHash();
            this.isNewCell = true;
        }
        else
        {
            this.isNewCell = false;
        }
    }

    private bool ShouldSkip(CellContext context)
    {
        // Cells flagged by bwxz are only skipped in a row that already existed before this
        // BeginRow call.
        return context.bwxz() && !this.isNewRow;
    }

    public void EndCell(GroupNode2 group)
    {
        if (this.depth > 1)
        {
            this.CurrentLayout().GetColumns(group);
        }
    }

    public void BeginParagraph(CellLayout layout)
    {
        if (this.depth > 1)
        {
            this.CurrentLayout().ApplyHeaderFooter(layout);
            return;
        }

        this.ProcessParagraph(layout);
    }

    private void ProcessParagraph(CellLayout layout)
    {
        TableCell table = layout.GetCellData().bbop();

        if (this.ShouldSkip(table.baid()))
        {
            this.BeginStandaloneScope(layout);
            return;
        }

        TableCell firstCell = GetFirstCell(layout);
        // The key is the hash of the first sibling cell, so paragraphs in any cell of the same run
        // share one state.
        int areaCoreId = GetCellKey(firstCell);

        // In a new cell, a state with the same key from the previous cell group is taken over and
        // registered for this group. Within the same cell, the state is looked up among the
        // current ones. A state found either way is reused, and no new style node is made.
        if (this.isNewCell)
        {
            this.currentState = (this.previousStates != null) ? this.previousStates[areaCoreId] : null;
            if (this.currentState != null)
            {
                this.currentStates[areaCoreId] = this.currentState;
            }
        }
        else
        {
            this.currentState = this.currentStates[areaCoreId];
        }

        if (this.currentState != null)
        {
            return;
        }

        ZenbeMex.Tables.Cell cell = table.GetShading().cgdd().fhln();

        var tableStyle = (ZenbeMex.TableStyle)cell.fizr().Style;
        // The first-row and first-column flags come from the table style's conditional formatting
        // for this cell.
        bool firstRow = tableStyle.fiys(cell, new ZenbeMex.ConditionalStyle(TableStyleOptions2.FirstRow));
        bool firstCol = tableStyle.fiys(cell, new ZenbeMex.ConditionalStyle(TableStyleOptions2.FirstColumn));

        this.currentState = new TableStyleApplier.TableStyleState();
        this.currentState.Style = new SectionRangeNode(firstRow, firstCol, table.etnk(), CountFollowingCells(firstCell));
        this.currentState.Style.cndk(bjr.ajif(cell.CustomNodeId));

        this.currentState.Key = areaCoreId;
        this.currentState.Layout = new ExporterBase(this.document, this.currentState.Style);

        this.currentCell.cndi(this.currentState.Style);
        this.currentStates[this.currentState.Key] = this.currentState;
    }

    /// <summary>
    /// The layout is created and closed at once. Marking the state standalone makes EndParagraph
    /// flush it.
    /// </summary>
    private void BeginStandaloneScope(CellLayout layout)
    {
        this.currentState = new TableStyleApplier.TableStyleState();
        this.currentState.Layout = new lfh(this.document, cqs.afcj, jpf.adpp, bjr.ajif(layout, this.document));
        this.currentState.IsStandalone = true;
        this.currentState.Layout.Close();
    }

    private static int GetCellKey(TableCell cell)
    {
        return cell.GetHashCode();
    }

    private static TableCell GetFirstCell(CellLayout layout)
    {
        TableCell cell = layout.GetCellData().bbop();

        while (cell.GetPreviousSibling() != null)
        {
            cell = cell.GetPreviousSibling();
        }

        return cell;
    }

    /// <summary>
    /// The start cell counts too, so a run of three siblings starting at the first gives 3.
    /// </summary>
    private static int CountFollowingCells(TableCell cell)
    {
        int count = 1;

        while (cell.GetNextSibling() != null)
        {
            cell = cell.GetNextSibling();
            count++;
        }

        return count;
    }

    public void EndParagraph(CellLayout layout)
    {
        if (this.depth > 1)
        {
            this.CurrentLayout().GetHeaderFooter(layout);
            return;
        }

        // Only standalone layouts are flushed here, but the current state is released in every
        // case.
        if (this.currentState.IsStandalone)
        {
            this.currentState.Layout.Flush();
        }

        this.currentState = null;
    }

    public bool HasOpenScope()
    {
        return this.depth > 0;
    }

    /// <summary>
    /// Needs a current state; HasActiveLayout tells whether one exists.
    /// </summary>
    public IElementHandler CurrentLayout()
    {
        return this.currentState.Layout;
    }

    internal bool HasActiveLayout()
    {
        return this.currentState != null && this.currentState.Layout != null;
    }

    private sealed class TableStyleState
    {
        public SectionRangeNode Style;
        public int Key;
        public IElementHandler Layout;
        public bool IsStandalone;
    }
}
