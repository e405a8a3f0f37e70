/*
 * Reads a document one character at a time by walking its node tree depth first. HasMore advances
 * to the next character, moving through nodes when the current text runs out and optionally
 * passing over field results; ReadChar then returns that character, replacing the ones two
 * StringHelper checks accept. Each node contributes its text, a paragraph break when a paragraph
 * is left, one placeholder character, or nothing. A composite is reached twice, on entry and again
 * with isNodeEnd set, and currentParent tells the two apart. After the table-range setup call,
 * cells are read column by column between firstRow and lastRow, and then normal walking resumes.
 */
using System;
using System.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Drawing.Charts;
using ZenbeMex.Markup;
using ZenbeMex.Tables;
internal sealed partial class DocumentRangeCursor : IDocumentElement, ICharReader
{
    private readonly Document document;

    private readonly ControlTracker controlTracker;

    /// <summary>
    /// When false, GetFirstChild enters a section at its Body and GetNextSibling reorders the walk
    /// around bodies.
    /// </summary>
    private readonly bool includeAllStories;

    /// <summary>
    /// When true, MoveToNextChar passes over the nodes from a FieldSeparator to its matching
    /// FieldEnd.
    /// </summary>
    private readonly bool skipFieldResults;

    private bool inFieldResult;

    /// <summary>
    /// fieldDepth counts the fields nested inside the current field result; UpdateFieldState keeps
    /// it together with inFieldResult.
    /// </summary>
    private int fieldDepth;

    /// <summary>
    /// Composite whose children are being walked; when currentNode equals it, the cursor is at that
    /// composite's end rather than its start.
    /// </summary>
    private Node currentParent;

    private Node currentNode;

    private string currentText;

    /// <summary>
    /// SetCurrent sets this to -1, so the first MoveToNextChar on a new node lands on index 0.
    /// </summary>
    private int charIndex;

    /// <summary>
    /// Set when currentNode is being left rather than entered; a paragraph only yields its break
    /// text in this state.
    /// </summary>
    private bool isNodeEnd;

    private bool isFinished;

    /// <summary>
    /// Number of characters reported by HasMore, which bdqk returns; MoveToNextChar can take one
    /// back after a flush call.
    /// </summary>
    private int charCount;

    private RangeContext rangeContext;

    /// <summary>
    /// Start cell held back when the range starts right of the first column; MoveToNextColumn
    /// substitutes it for the first later column cell that its fgzg check accepts.
    /// </summary>
    private Node pendingNode;

    private Row firstRow;

    private Row lastRow;

    /// <summary>
    /// Index into rangeContext.asiz() of the column being read; column mode lasts while
    /// rangeContext is non-null.
    /// </summary>
    private int columnIndex;

    /// <summary>
    /// Receives bxbt() once every column has been read, just before the column state is cleared.
    /// </summary>
    private IDisposalTarget completionTarget;

    private IFlushable3 flushable;

    /// <summary>
    /// End node at which MoveToNextChar calls flushable.cthq().
    /// </summary>
    private CompositeNode stopNode;

    /// <summary>
    /// True when the last HasMore found a MarkerPattern occurrence and stepped over it; Peek
    /// returns this.
    /// </summary>
    private bool isMarker;

    internal DocumentRangeCursor(Document doc, ControlTracker docNodeEditor, bool allStories, bool skipFields)
    {
        document = doc;
        controlTracker = docNodeEditor;
        includeAllStories = allStories;
        skipFieldResults = skipFields;
    }

    /// <summary>
    /// One-character placeholder U+FFFF that stands in for a node without text of its own, and for
    /// a phonetic-guide run.
    /// </summary>
    private static readonly String ReplacementText = '\uFFFF'.ToString();

    internal static readonly String MarkerPattern = new StringBuilder(StringTable2.Lookup(-2076672524)).ToString();

    IValueHolder2 IDocumentElement.bdqi()
    {
        if (!CanStartCursor())
            return null;
        else
            return new NodeCursor(this, null);
    }

    IValueHolder2 IDocumentElement.bdqj()
    {
        if (!CanStartCursor())
            return null;
        else
            return new StartCursor(this);
    }

    IValueHolder2 IDocumentElement.bdqi(Object afterNode)
    {
        if (afterNode == null)
            CheckState();
        return new mzx(this, (Node)afterNode);
    }

    /// <summary>
    /// Sets up column mode for a table range: rows asja() to asjb() of the table given by asjc(),
    /// with columns from asiz(). Reading starts at the start node when its SumPreviousCellWidths
    /// value is at most the first column's GetCount, or when the range is a single row. Otherwise
    /// it starts at the first cell of row asja()+1 and the start node waits in pendingNode.
    /// Example: a value of 3 against a first-column count of 1 in a two-row range starts in the
    /// second row.
    /// </summary>
    void IDocumentElement.bdqi(RangeContext intf, Object startNode, IDisposalTarget observer)
    {
        rangeContext = intf;
        columnIndex = 0;
        completionTarget = observer;

        Table table = (Table)intf.asjc();
        Node n = (Node)startNode;
        int cellIndex = TableCellMetrics.SumPreviousCellWidths((Cell)n.GetAncestor(NodeType.Cell));

        IItemCollection2 columns = intf.asiz();
        if ((cellIndex <= columns[0].GetCount()) || (intf.asja() == intf.asjb()))
        {
            currentNode = n;
            pendingNode = null;
        }
        else
        {
            currentNode = table.Rows[intf.asja() + 1].FirstCell;
            pendingNode = n;
        }

        firstRow = table.Rows[intf.asja()];
        lastRow = table.Rows[intf.asjb()];

        currentParent = currentNode.ParentNode;
        isFinished = false;

        SetCurrent(currentNode, false);
        ((ICharReader)this).HasMore();
    }

    /// <summary>
    /// Only a run accepted by CellAccess.cgsf can start a cursor; paragraphs and every other node
    /// type give false, so both cursor factories return null there.
    /// </summary>
    private bool CanStartCursor()
    {
        CheckState();
        switch (currentNode.NodeType)
        {
            case NodeType.Paragraph:
                return false;

            case NodeType.Run:
                return CellAccess.cgsf(currentNode);

            default:
                return false;
        }
    }

    private void CheckState()
    {
    }

    bool ICharReader.HasMore()
    {
        if (isFinished)
            return false;

        if (currentNode == null)
            SetCurrent(document, false);

        if (MoveToNextChar() == false)
            return false;

        // A marker is recognised only when the whole pattern starts at this exact index; the cheap
        // first-character and length checks come before the full comparison.
        isMarker = ((currentText[charIndex] == MarkerPattern[0]) && ((charIndex + MarkerPattern.Length) <= currentText.Length) && (String.CompareOrdinal(currentText, charIndex, MarkerPattern, 0, MarkerPattern.Length) == 0));
        if (isMarker)
        {
            // Steps over the whole pattern: for a three-character marker at index 5, charIndex
            // becomes 7, and MoveToNextChar takes it to 8 or on to the next node.
            charIndex += MarkerPattern.Length - 1;
            MoveToNextChar();
        }

        charCount++;
        return true;
    }

    private bool MoveToNextChar()
    {
        // Moves node by node until one has a character after charIndex, and keeps going while
        // inside a field result that is being passed over; field nesting is updated for each node
        // entered.
        while ((charIndex + 1) >= currentText.Length || (skipFieldResults && inFieldResult))
        {
            if (MoveToNextNode() == false)
            {
                isFinished = true;
                return false;
            }

            UpdateFieldState();

            if (flushable != null)
            {
                // At the end of stopNode, flushable.cthq() gets a chance to act. charCount is
                // private, so a changed count means this reader advanced during that call. The
                // position reached there is kept, and the count goes back by one because HasMore
                // adds it again.
                if (isNodeEnd && (currentNode == stopNode))
                {
                    int cellsPassed = charCount;
                    flushable.cthq();
                    if ((isFinished) || (charCount != cellsPassed))
                    {
                        if (!isFinished)
                            charCount--;
                        return !isFinished;
                    }
                }
            }
        }

        charIndex++;
        return true;
    }

    private void UpdateFieldState()
    {
        if (skipFieldResults == false)
            return;

        // Example when passing over results: a separator enters a result at depth 0, a nested
        // FieldStart raises the depth to 1, its FieldEnd lowers it to 0, and the next FieldEnd
        // leaves the result. Separators met inside a result change nothing.
        switch (currentNode.NodeType)
        {
            case (NodeType.FieldSeparator):
                if (!inFieldResult)
                {
                    inFieldResult = true;
                    fieldDepth = 0;
                }
                break;
            case (NodeType.FieldStart):
                if (inFieldResult)
                    ++fieldDepth;
                break;
            case (NodeType.FieldEnd):
                if (inFieldResult)
                {
                    if (fieldDepth == 0)
                        inFieldResult = false;
                    else
                        --fieldDepth;
                }
                break;
        }
    }

    private bool MoveToNextNode()
    {
        // Equal to currentParent means the composite is being left; different means it is being
        // entered.
        if (currentNode.IsComposite)
        {
            if (currentNode == currentParent)
            {
                // controlTracker may supply a node to continue at instead of the normal successor;
                // the walk moves there and takes that node's parent as currentParent.
                Node child = controlTracker.ResolveNode(currentNode);
                if (child != null)
                {
                    currentParent = child.ParentNode;
                    return MoveTo(child, false);
                }

                // In column mode, the end of the wanted cell moves to the same column in a later
                // row, or to the next column, instead of continuing along the row.
                if (IsAtColumnEnd())
                {
                    MoveWithinColumn();
                    return true;
                }

                // There isn't a node after this one, so move up to the ancestor.
                currentParent = currentParent.ParentNode;
            }
            else
            {
                // Entering: an empty composite is left at once, with the end flag set.
                currentParent = currentNode;
                CompositeNode composite = (CompositeNode)currentNode;
                if (composite.HasChildNodes)
                    return MoveTo(GetFirstChild(composite), false);
                else
                    return MoveTo(composite, true);
            }
        }

        // When ControlTracker.GetControlId returns a node, the walk continues after that node
        // instead of the current one.
        Node sdt = ControlTracker.GetControlId(currentNode);
        if (sdt != null)
        {
            currentNode = sdt;
            currentParent = sdt.ParentNode;
        }

        Node nextNode = GetNextSibling(currentNode);
        if (nextNode != null)
        {
            nextNode = AdjustForColumn(nextNode);
            return MoveTo(nextNode, false);
        }
        else
        {
            // With no sibling, the parent is revisited with the end flag set; a null parent ends
            // the walk with false.
            nextNode = currentNode.ParentNode;
            return nextNode != null && MoveTo(nextNode, true);
        }
    }

    private Node AdjustForColumn(Node d)
    {
        // If the node is not the start cell of the current column, just return it.
        if (!IsInColumnMode() || GetCurrentColumn().GetTag() != d)
        {
            return d;
        }

        // Try to get the cell of this column in the next row.
        Row parentRow = (Row)d.GetAncestor(NodeType.Row);
        Node nextRowNode = FindColumnCell(parentRow.NextRow);
        if (nextRowNode != null)
        {
            return nextRowNode;
        }

        // No such cell exists, return the original node.
        return d;
    }

    private void MoveWithinColumn()
    {
        // At the tag cell of the current column, reading moves to the next column. In the last row
        // it jumps to the tag cell if there is one, or else to the next column. Otherwise it goes
        // to this column's cell in a later row, or to the next column when none remains.
        if (currentNode == GetCurrentColumn().GetTag())
        {
            MoveToNextColumn();
        }
        else if (IsInLastRow())
        {
            if (GetCurrentColumn().GetTag() != null)
                SetCurrentNode((Cell)GetCurrentColumn().GetTag());
            else
                MoveToNextColumn();
        }
        else
        {
            Row currentRow = (Row)currentNode.GetAncestor(NodeType.Row);
            Cell nextRowNode = FindColumnCell(currentRow.NextRow);
            if (nextRowNode != null)
                SetCurrentNode(nextRowNode);
            else
                MoveToNextColumn();
        }
    }

    private void MoveToNextColumn()
    {
        columnIndex++;

        // asiz().GetCount() is the number of columns; once columnIndex reaches it, the range is
        // finished.
        if (columnIndex < rangeContext.asiz().GetCount())
        {
            // Try to get the cell of the next column, starting from the first row.
            Node nextColumnNode = FindColumnCell(firstRow);
            if (nextColumnNode != null && pendingNode != null && pendingNode.fgzg(nextColumnNode))
            {
                nextColumnNode = pendingNode;
                pendingNode = null;
            }
            if (nextColumnNode != null)
            {
                SetCurrentNode(nextColumnNode);
                return;
            }
        }

        // No more cells to process, finish the find operation.
        completionTarget.bxbt();

        // Leaves the cursor at lastRow's end with currentParent set to lastRow, so the next
        // MoveToNextNode continues after the range's last row. Clearing rangeContext below ends
        // column mode.
        currentParent = lastRow;
        SetCurrent(lastRow, true);

        rangeContext = null;
        firstRow = null;
        lastRow = null;
        columnIndex = 0;
        completionTarget = null;
    }

    private Cell FindColumnCell(Row startRow)
    {
        // Move down the rows until one holds a cell at the target column.
        while (true)
        {
            // Rows with no cell at the column's GetIndex are skipped; reaching lastRow without
            // finding one gives null.
            Cell cell = TableCellMetrics.GetCellAt(startRow, GetCurrentColumn().GetIndex());
            if (cell != null)
                return cell;

            if (startRow == lastRow)
                return null;

            startRow = startRow.NextRow;
        }
    }

    private Node GetFirstChild(CompositeNode composite)
    {
        // For a section, enter its body directly. Exclude headers and footers.
        if (!includeAllStories && composite.NodeType == NodeType.Section)
            return ((Section)composite).Body;
        else
            return composite.FirstChild;
    }

    private Node GetNextSibling(Node currentNode)
    {
        // Applies only when includeAllStories is false. Leaving a body that is not its parent's
        // first child continues at that first child, and a body met as the next sibling is
        // skipped.
        if (!includeAllStories && currentNode.NodeType == NodeType.Body && currentNode.ParentNode.FirstChild != currentNode)
            return currentNode.ParentNode.FirstChild;

        Node nextNode = currentNode.NextSibling;

        if (!includeAllStories && nextNode != null && nextNode.NodeType == NodeType.Body)
            nextNode = nextNode.NextSibling;

        return nextNode;
    }

    private bool MoveTo(Node node, bool isFormFieldUsedExceptCheckBoxes)
    {
        SetCurrent(node, isFormFieldUsedExceptCheckBoxes);

        return true;
    }

    /// <summary>
    /// Fetches the node's text once and resets charIndex to -1; the second argument also becomes
    /// isNodeEnd.
    /// </summary>
    private void SetCurrent(Node node, bool isFormFieldUsedExceptCheckBoxes)
    {
        currentNode = node;
        currentText = GetNodeText(node, isFormFieldUsedExceptCheckBoxes);
        charIndex = -1;
        isNodeEnd = isFormFieldUsedExceptCheckBoxes;
    }

    private void SetCurrentNode(Node node)
    {
        SetCurrent(node, false);
        currentParent = node.ParentNode;
    }

    /// <summary>
    /// A paragraph gives ControlChar.ParagraphBreak only when it is left and nothing on entry. A
    /// run gives its text, or one placeholder when it is a phonetic guide. Any other node gives
    /// nothing if NodeUtils.HasBoundaryType holds, and one placeholder otherwise.
    /// </summary>
    private static String GetNodeText(Node node, bool isFormFieldUsedExceptCheckBoxes)
    {
        switch (node.NodeType)
        {
            case (NodeType.Paragraph):
                return isFormFieldUsedExceptCheckBoxes ? ControlChar.ParagraphBreak : String.Empty;
            case (NodeType.Run):
                return ((Run)node).IsPhoneticGuide ? ReplacementText : node.GetText();
        }

        if (NodeUtils.HasBoundaryType(node))
            return String.Empty;
        else
            return ReplacementText;
    }

    void IDocumentElement.bdqj(Object fromNode)
    {
        stopNode = (CompositeNode)fromNode;
    }

    void IDocumentElement.bdqi(IFlushable3 cellIterator)
    {
        flushable = cellIterator;
    }

    bool ICharReader.Peek()
    {
        return isMarker;
    }

    int IDocumentElement.bdqk()
    {
        return charCount;
    }

    bool IDocumentElement.bdql()
    {
        CheckState();
        return CellAccess.cgsj(currentNode);
    }

    bool IDocumentElement.bdqm()
    {
        CheckState();
        return CellAccess.cgsk(currentNode);
    }

    bool IDocumentElement.bdqn()
    {
        CheckState();
        return CellAccess.cgsi(currentNode) != null;
    }

    bool IDocumentElement.bdqz()
    {
        CheckState();
        return ControlTracker.GetStructuredTag(currentNode) != null;
    }

    bool IDocumentElement.bdra()
    {
        CheckState();
        StructuredDocumentTag sdt = ControlTracker.GetStructuredTag(currentNode);
        return sdt != null && sdt.SdtType == SdtType.Checkbox;
    }

    bool IDocumentElement.bdrb()
    {
        CheckState();
        StructuredDocumentTag sdt = ControlTracker.GetStructuredTag(currentNode);
        return sdt != null && ((sdt.SdtType == SdtType.ComboBox) || (sdt.SdtType == SdtType.DropDownList));
    }

    bool IDocumentElement.bdrc()
    {
        CheckState();
        return CellAccess.cgsh(currentNode);
    }

    bool IDocumentElement.bdrd()
    {
        CheckState();
        return ControlTracker.HasControl(currentNode);
    }

    bool IDocumentElement.bdqp()
    {
        CheckState();
        return ControlTracker.GetFormatting(currentNode) != null;
    }

    bool IDocumentElement.bdqo()
    {
        CheckState();
        return ControlTracker.GetPropertyData(currentNode) != null;
    }

    bool IDocumentElement.bdqq()
    {
        CheckState();
        return ControlTracker.GetChartSeries(currentNode) != null;
    }

    bool IDocumentElement.bdqr()
    {
        CheckState();
        ChartSeries series = ControlTracker.GetChartSeries(currentNode);
        return series != null && series.fdxx();
    }

    bool IDocumentElement.bdqs()
    {
        CheckState();
        ChartSeries series = ControlTracker.GetChartSeries(currentNode);
        return series != null && series.fdxy();
    }

    bool IDocumentElement.bdqt()
    {
        CheckState();
        ChartSeries series = ControlTracker.GetChartSeries(currentNode);
        return series != null && series.fdya();
    }

    /// <summary>
    /// Checks every series of every chart context of the control shape and reports whether any of
    /// them is a histogram.
    /// </summary>
    bool IDocumentElement.bdqu()
    {
        CheckState();
        Node chart = ControlTracker.FindControlNode(currentNode);
        if (chart == null)
            return false;

        bool containsHistoSeries = false;

        foreach (ChartContext axEngine in ShapeHelper.dqmv((Shape)chart))
        {
            foreach (ChartSeries series in axEngine.bbse())
            {
                containsHistoSeries |= series.SeriesType == ChartSeriesType.Histogram;
            }
        }

        return containsHistoSeries;
    }

    String IDocumentElement.bdqv()
    {
        CheckState();
        ChartAxisBase chartTitleAdapter = ControlTracker.GetFormatting(currentNode);
        if (chartTitleAdapter == null)
            return null;
        return chartTitleAdapter.bxof();
    }

    /// <summary>
    /// Returns -1 when the current node has no control shape; bdqx likewise returns -1 when there
    /// is no series.
    /// </summary>
    int IDocumentElement.bdqw()
    {
        CheckState();
        Node shape = ControlTracker.FindControlNode(currentNode);
        if (shape == null)
            return -1;
        return ShapeHelper.dqmy((Shape)shape);
    }

    int IDocumentElement.bdqx()
    {
        CheckState();
        ChartSeries series = ControlTracker.GetChartSeries(currentNode);
        if (series == null)
            return -1;
        return ShapeHelper.dqmv((Shape)ControlTracker.FindControlNode(currentNode), series);
    }

    Object IDocumentElement.bdqy()
    {
        CheckState();
        return ControlTracker.FindControlNode(currentNode);
    }

    /// <summary>
    /// charIndex is valid here only after HasMore has returned true. Characters accepted by
    /// StringHelper.brpw come back as a straight double quote, those accepted by brqd as '-', and
    /// all others unchanged.
    /// </summary>
    char ICharReader.ReadChar()
    {
        CheckState();
        char c = currentText[charIndex];

        if (StringHelper.brpw(c))
            return '\"';

        if (StringHelper.brqd(c))
            return '-';

        return c;
    }

    private class NodeCursor : RangeCursorBase
    {
        internal NodeCursor(DocumentRangeCursor g, Node h) : base(g, h)
        {
        }
    }

    private sealed class StartCursor : RangeCursorBase
    {
        internal StartCursor(DocumentRangeCursor g) : base(g, null)
        {
        }
    }

    private abstract class RangeCursorBase : IValueHolder2
    {
        private readonly DocumentRangeCursor owner;
        private Run run;
        private int position;

        /// <summary>
        /// Captures a position at creation, either from node h and its fcoj() or from the owner's
        /// current node and charIndex; run stays null when that node is not a Run.
        /// </summary>
        protected RangeCursorBase(DocumentRangeCursor g, Node h)
        {
            Node node = ((h != null) ? h : g.currentNode);
            if (node.NodeType == NodeType.Run)
            {
                run = (Run)node;
            }
            owner = g;
            position = ((h != null) ? h.fcoj() : g.charIndex);
        }

        protected abstract void ApplyRun(Run x);

        protected abstract bool HasNext();

        protected abstract int GetIndex();
    }

    private bool IsInColumnMode()
    {
        return rangeContext != null;
    }

    private bool IsAtColumnEnd()
    {
        // True only in column mode at a cell of this range's table, and only if it is the row's
        // last cell or its last grid index equals the column's GetCount. Example: a
        // SumPreviousCellWidths value of 2 and a span of 3 give 2 + 3 - 1 = 4.
        if (!IsInColumnMode() || !CellAccess.cgsf(currentNode, GetTable()))
        {
            return false;
        }
        Cell c = (Cell)currentNode;

        // If the next cell doesn't exist, we are in the last cell of the row.
        if (c.NextCell == null)
        {
            return true;
        }
        // There are more cells in the row, the column we are looking for might be the last.
        int lastCellIndex = TableCellMetrics.SumPreviousCellWidths(c) + TableCellMetrics.GetHorizontalSpan(c) - 1;
        return GetCurrentColumn().GetCount() == lastCellIndex;
    }

    private bool IsInLastRow()
    {
        if (!IsInColumnMode() || !CellAccess.cgsf(currentNode, GetTable()))
        {
            return false;
        }
        return ((Cell)currentNode).ParentRow == lastRow;
    }

    private IndexedCounter GetCurrentColumn()
    {
        return rangeContext.asiz()[columnIndex];
    }

    private Table GetTable()
    {
        return firstRow.ParentTable;
    }
}
