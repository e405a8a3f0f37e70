/// <summary>
/// Builds table, row and cell markers under the container from nested Begin/End calls. A depth
/// counter keeps the outermost table, which is built here, apart from nested tables. Calls for
/// nested tables are forwarded to the current cell group's IPageReader. A repeated BeginTable or
/// BeginRow with the same id continues the existing node. Each row's cell groups live in
/// currentGroups, and the previous row's groups are kept in previousGroups for reuse.
/// </summary>
internal sealed class StateProxy
{
    private readonly ContextOptions options;
    private readonly CompositeNode5 container;
    private LabeledNode currentTable;
    private int tableId;
    private bool isNewTable;
    private ElementAcceptor currentRow;
    private int rowId;
    private bool isNewRow;
    private IndexedList<StateProxy.StyleGroup> currentGroups;
    private IndexedList<StateProxy.StyleGroup> previousGroups;
    private StateProxy.StyleGroup currentGroup;
    /// <summary>
    /// Table nesting level: 0 outside any table, 1 in the outermost table, higher in nested ones.
    /// </summary>
    private int depth;

    public StateProxy(ContextOptions options, CompositeNode5 container)
    {
        this.options = options;
        this.container = container;
    }

    public void BeginTable(ElementInfo info)
    {
        // The post-increment tests the level before entry, so only the call that moves 0 to 1
        // builds nodes here.
        if (depth++ > 0) {
            CurrentRenderer().VisitImage(info);
            return;
        }
        // The same id as the table just built means a continuation: the nodes stay and isNewTable
        // turns false, so cells that start a vertical merge are treated as merged continuations.
        if (currentTable == null || tableId != info.bexe()) {
            ResetGroups();
            currentTable = new LabeledNode(info.bexc(), info.bexd());
            currentTable.dghy(ContextFactory.bkas(info.bexg()));
            container.AddChild(currentTable);
            tableId = info.bexe();
            isNewTable = true;
            return;
        }
        isNewTable = false;
    }

    public void EndTable(ElementInfo info)
    {
        // Mirrors BeginTable: only calls that leave a nested level are forwarded.
        if (depth-- > 1)
            CurrentRenderer().LeaveImage(info);
    }

    private void ResetGroups()
    {
        currentRow = null;
        rowId = 0;
        previousGroups = null;
        currentGroups = null;
    }

    private void StartRowGroups()
    {
        currentRow = null;
        rowId = 0;
        // Only one row of history is kept; the older row's groups are dropped here.
        previousGroups = currentGroups;
        currentGroups = new IndexedList<StateProxy.StyleGroup>();
    }

    public void BeginRow(AttachArgs args)
    {
        if (depth > 1) {
            CurrentRenderer().VisitTable(args);
            return;
        }
        // When the row's cgkp() cell is a continued vertical merge, the row state is left
        // unchanged.
        if (IsMergedContinuation(args.cgkp().Table()))
            return;
        if (currentRow == null || rowId != args.cgkq()) {
            StartRowGroups();
            currentRow = new ElementAcceptor();
            currentTable.dghw(currentRow);
            rowId = args.cgkq();
            isNewRow = true;
            return;
        }
        isNewRow = false;
    }

    private bool IsMergedContinuation(TableCell cell)
    {
        return cell.HasVerticalMergeStart() && !isNewTable;
    }

    public void EndRow(AttachArgs args)
    {
        if (depth > 1)
            CurrentRenderer().LeaveTable(args);
    }

    public void BeginCell(BorderLayoutItem item)
    {
        if (depth > 1) {
            CurrentRenderer().VisitShape(item);
            return;
        }
        StartCell(item);
    }

    private void StartCell(BorderLayoutItem item)
    {
        TableCellNode cellNode = item.GetCellNode().dejy();
        if (IsMergedContinuation(cellNode.Table())) {
            StartMergedCell(item);
            return;
        }
        TableCellNode firstCell = GetFirstCell(item);
        int key = GetColumnKey(firstCell);
        // Every cell of a row maps to the key of the row's first cell, so a new row reuses the
        // group the previous row stored under that key, and a repeated row reuses its own group.
        if (isNewRow) {
            currentGroup = previousGroups != null ? previousGroups[key] : null;
            if (currentGroup != null)
                currentGroups[key] = currentGroup;
        }
        else
            currentGroup = currentGroups[key];
        // A reused group keeps its reader, and no new RangeMarker is added to the row.
        if (currentGroup != null)
            return;
        ZenbeMex.Tables.Cell cell = cellNode.GetStyle().emgm().fhet();
        bool isFirstRow = ((ZenbeMex.TableStyle)cell.fiss().Style).firt(cell, new ZenbeMex.ConditionalStyle(TableLayoutKind.FirstRow));
        bool isFirstColumn = ((ZenbeMex.TableStyle)cell.fiss().Style).firt(cell, new ZenbeMex.ConditionalStyle(TableLayoutKind.FirstColumn));
        currentGroup = new StateProxy.StyleGroup();
        // The marker records whether the table style's first-row and first-column conditions apply
        // to the cell, its visual margin, and how many cells the row has from the first onward.
        currentGroup.marker = new RangeMarker(isFirstRow, isFirstColumn, cellNode.GetVisualMargin(), CountCells(firstCell));
        currentGroup.marker.dghy(ContextFactory.bkas(cell.CustomNodeId));
        currentGroup.key = key;
        currentGroup.reader = new NavigationController(options, currentGroup.marker);
        currentRow.dghw(currentGroup.marker);
        currentGroups[currentGroup.key] = currentGroup;
    }

    private void StartMergedCell(BorderLayoutItem item)
    {
        currentGroup = new StateProxy.StyleGroup();
        // Continued merged cells get a standalone NodeBuilder that is not added to the row;
        // Rewind() runs now and Seek() runs in EndCell.
        currentGroup.reader = new NodeBuilder(options, default(DocumentBuilder2), default(RenderOptions2), ContextFactory.bkas(item, options));
        currentGroup.isMerged = true;
        currentGroup.reader.Rewind();
    }

    private static int GetColumnKey(TableCellNode cellNode)
    {
        return cellNode.GetHashCode();
    }

    private static TableCellNode GetFirstCell(BorderLayoutItem item)
    {
        TableCellNode cellNode = item.GetCellNode().dejy();
        for (; cellNode.GetPreviousSibling() != null; cellNode = cellNode.GetPreviousSibling())
            ;
        return cellNode;
    }

    private static int CountCells(TableCellNode cellNode)
    {
        int count = 1;
        for (TableCellNode next = cellNode.GetNextSibling(); next != null; next = next.GetNextSibling())
            count++;
        return count;
    }

    public void EndCell(BorderLayoutItem item)
    {
        if (depth > 1) {
            CurrentRenderer().LeaveShape(item);
            return;
        }
        // At this level BeginCell always set currentGroup; clearing it makes the next cell find or
        // create its own group.
        if (currentGroup.isMerged)
            currentGroup.reader.Seek();
        currentGroup = null;
    }

    public bool IsActive()
    {
        return depth > 0;
    }

    public IPageReader CurrentRenderer()
    {
        // Throws NullReferenceException when no group is current; HasCurrent checks for this.
        return currentGroup.reader;
    }

    internal bool HasCurrent()
    {
        return currentGroup != null && currentGroup.reader != null;
    }

    private sealed class StyleGroup
    {
        public RangeMarker marker;
        public int key;
        public IPageReader reader;
        public bool isMerged;
    }
}
