/*
 * Compares two table rows. When both rows have the same cell count, cells are paired by index and
 * compared with CellComparer.emrs and then NodeComparer.eljq, over ranges widened to take in
 * neighbouring markup nodes. Otherwise a DiffEngine over the two rows runs. Its EmitInsertChar
 * override fills removedCells and copies footnote content during ApplyChanges. CompareCells then
 * copies removed cells, inserts clones of inserted cells and compares the remaining cells
 * pairwise.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Tables;

internal sealed class RowDiffer : DiffEngine
{
    private readonly List<Cell> insertedCells = new List<Cell>();
    private readonly List<Cell> removedCells = new List<Cell>();

    private RowDiffer(Row d, Row e, ComparisonOptions x) : base(new NodeCursor4(d, x), new NodeCursor4(e, x), x) { }

    internal static void CompareRows(Row d, Row e, ComparisonOptions x)
    {
        // Equal counts pair cells by index, for example cell 2 with cell 2; the diff engine runs
        // only when the counts differ.
        if (d.Cells.Count == e.Cells.Count)
        {
            for (int index = 0; index < d.Cells.Count; index++)
            {
                Cell cell = d.Cells[index];
                Cell cell2 = e.Cells[index];
                CellComparer.emrs(cell, cell2, x);
                // Each range extends back over preceding StructuredTagNode or comment-range-start
                // siblings and forward over following MarkupNode siblings, so markers beside a
                // cell are compared with it.
                NodeRange range = new NodeRange(FindRangeStart(cell), FindRangeEnd(cell));
                NodeRange range2 = new NodeRange(FindRangeStart(cell2), FindRangeEnd(cell2));
                // The indent changes only nest the DebugTrace output of the inner comparison.
                DebugTrace.IncreaseIndent();
                NodeComparer.eljq(range, range2, x);
                DebugTrace.DecreaseIndent();
            }
        }
        else
        {
            new RowDiffer(d, e, x).CompareCells(d, e, x);
        }
    }

    private void CompareCells(Row d, Row e, ComparisonOptions x)
    {
        if (DebugTrace.IsEnabled)
            DebugTrace.TraceLine("Row '" + OldTextValue() + "' vs '" + NewTextValue() + "'");
        // ApplyChanges drives the Emit overrides below, which fill removedCells before these loops
        // read it.
        ApplyChanges();
        foreach (Cell cell in removedCells)
        {
            DocumentNodeCopier.CopyNodeOrFootnote(cell, GetCompareSettings());
        }
        foreach (Cell cell2 in insertedCells)
        {
            Cell cell3 = (Cell)DocumentNodeCopier.CloneNodeForContext(cell2, GetCompareSettings(), true);
            // The insert index starts at fizs() and grows by one for each earlier cell whose
            // Tail() is non-null, stopping at a null cell; for example, fizs() 2 with one such
            // cell gives index 3.
            int num = cell2.fizs();
            for (int index = 0; index < cell2.fizs(); index++)
            {
                if (d.Cells[index] == null)
                {
                    break;
                }
                if (((IBoundedLayout)d.Cells[index]).Tail() != null)
                {
                    num++;
                }
            }
            Cell cell4 = d.Cells[num];
            // A null target, or one directly under the row, gets an index insert. Otherwise the
            // clone goes before the target's ancestor that sits directly under the row.
            if (cell4 == null || cell4.ParentNode.NodeType == NodeType.Row)
            {
                d.Cells.Insert(num, cell3);
            }
            else
            {
                Node node = cell4;
                for (; node.ParentNode.NodeType != NodeType.Row; node = node.ParentNode) { }
                d.InsertBefore(cell3, node);
            }
        }
        // y walks old cells and i walks new cells. An aqxq() cell advances only y, an aqxr() cell
        // advances both, and any other pair is compared before both advance.
        int y = 0, i = 0;
        while (y < d.Cells.Count || i < e.Cells.Count)
        {
            Cell vw = d.Cells[y];
            Cell vx = e.Cells[i];
            if (vw.fizu().aqxq())
            {
                y++;
            }
            else if (vw.fizu().aqxr())
            {
                y++;
                i++;
            }
            else
            {
                CellComparer.emrs(vw, vx, x);
                DebugTrace.IncreaseIndent();
                NodeComparer.eljq(vw, vx, x);
                DebugTrace.DecreaseIndent();
                y++;
                i++;
            }
        }
    }

    /// <summary>
    /// Advances only the new position by the run length and reports 0.
    /// </summary>
    protected override int MeasureRun(int d)
    {
        SetNewPosition(NewPosition() + d);
        return 0;
    }

    /// <summary>
    /// Advances only the old position.
    /// </summary>
    protected override void EmitCommonRun(int d)
    {
        SetOldPosition(OldPosition() + d);
    }

    /// <summary>
    /// Advances both positions by the run length.
    /// </summary>
    protected override void EmitDeleteRun(int d)
    {
        SetOldPosition(OldPosition() + d);
        SetNewPosition(NewPosition() + d);
    }

    /// <summary>
    /// Every character advances the old position by one; the marker characters listed act on the
    /// current old node first.
    /// </summary>
    protected override void EmitInsertChar(char d)
    {
        switch (d)
        {
            case '\uE004':
                // This marker queues the paragraph's fhln() cell for copying in CompareCells.
                removedCells.Add(((Paragraph)CurrentOldNode()).fhln());
                break;
            case '\uE021':
            case '\uE023':
                DocumentNodeCopier.CopyFootnoteContent((IBoundedLayout)((StructuredTagNode)CurrentOldNode()).Tag(), GetCompareSettings());
                break;
            case '\uE022':
            case '\uE024':
                {
                    MarkupNode marker = (MarkupNode)CurrentOldNode();
                    StructuredTagNode value = null;
                    // These markers look up the tag through etew by markupIndex; a missing entry
                    // copies nothing.
                    GetCompareSettings().etew.TryGetValue(marker.markupIndex, out value);
                    if (value != null)
                        DocumentNodeCopier.CopyFootnoteContent((IBoundedLayout)value.Tag(), GetCompareSettings());
                    break;
                }
        }
        int x = OldPosition();
        SetOldPosition(x + 1);
    }

    /// <summary>
    /// Advances both positions by one.
    /// </summary>
    protected override void EmitCommonChar(char d)
    {
        int x = OldPosition();
        SetOldPosition(x + 1);
        x = NewPosition();
        SetNewPosition(x + 1);
    }

    protected override bool UsesWordTokens()
    {
        return false;
    }

    private static Node FindRangeStart(Node d)
    {
        while (d.PreviousSibling != null && IsRangeStartMarker(d.PreviousSibling))
            d = d.PreviousSibling;
        return d;
    }

    private static Node FindRangeEnd(Node d)
    {
        while (d.NextSibling != null && d.NextSibling is MarkupNode)
            d = d.NextSibling;
        return d;
    }

    private static bool IsRangeStartMarker(Node d)
    {
        // Only structured tags and comment range starts extend a range backwards, while any
        // MarkupNode extends it forwards.
        return d is StructuredTagNode || d.NodeType == NodeType.CommentRangeStart;
    }
}
