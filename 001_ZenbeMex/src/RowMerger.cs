/*
 * Merges the cells of two table rows. Rows with equal cell counts are merged cell by cell, each
 * cell widened to take in adjacent marker nodes. Rows with different counts go through the
 * ComparerBase comparison, whose callbacks move two indexes and collect cells. The collected cells
 * are then processed, and any cells to insert are added to the first row before the remaining
 * cells are merged in step. DebugTrace indentation brackets each nested merge so its log lines
 * nest.
 */
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.Tables;

internal sealed class RowMerger : ComparerBase
{
    private readonly List<Cell> cellsToInsert = new List<Cell>();
    /// <summary>
    /// Filled by ProcessSpecialChar while Compare runs and handled only after Compare returns.
    /// </summary>
    private readonly List<Cell> cellsToProcess = new List<Cell>();

    private RowMerger(Row first, Row second, ComparerOptions options) : base(new ComparisonNodeFilter(first, options), new ComparisonNodeFilter(second, options), options)
    {
    }

    internal static void MergeRows(Row first, Row second, ComparerOptions options)
    {
        if (first.Cells.Count == second.Cells.Count)
        {
            for (int i = 0; i < first.Cells.Count; i++)
            {
                Cell firstCell, secondCell;
                NodeRange firstRange, secondRange;
                firstCell = first.Cells[i];
                secondCell = second.Cells[i];
                CellPropertyMerger.MergeProperties(firstCell, secondCell, options);
                // Each range starts at the earliest run of block markers or comment range starts
                // directly before the cell. It ends after any inline markers directly after the
                // cell, so those markers merge together with their cell.
                firstRange = new NodeRange(FindRangeStart(firstCell), FindRangeEnd(firstCell));
                secondRange = new NodeRange(FindRangeStart(secondCell), FindRangeEnd(secondCell));
                DebugTrace.IncreaseIndent();
                NodeMerger.Merge(firstRange, secondRange, options);
                DebugTrace.DecreaseIndent();
            }
            return;
        }
        RowMerger merger = new RowMerger(first, second, options);
        merger.MergeMismatchedRows(first, second, options);
    }

    private void MergeMismatchedRows(Row first, Row second, ComparerOptions options)
    {
        if (DebugTrace.Enabled)
        {
            DebugTrace.WriteLog(string.Format(StringTable2.Lookup(-2076786241), FirstDescription(), SecondDescription()));
        }
        Compare();
        foreach (Cell cell in cellsToProcess)
        {
            FieldContentMerger.ProcessNodeSafe(cell, GetOptions());
        }
        foreach (Cell cell in cellsToInsert)
        {
            Cell clone = (Cell)FieldContentMerger.CloneNode(cell, GetOptions(), true);
            // The column index is shifted by one for each earlier cell in the first row whose pair
            // is set, stopping at the first null cell.
            int index = cell.GetColumnIndex();
            for (int i = 0; i < cell.GetColumnIndex(); i++)
            {
                Cell existing = first.Cells[i];
                if (existing == null)
                {
                    break;
                }
                if (((IHeaderFooterPair)existing).GetPair() != null)
                {
                    index++;
                }
            }
            Cell target = first.Cells[index];
            // A target that is null or sits directly in the row means the clone is inserted by
            // index. Otherwise the loop climbs to the ancestor that is a direct child of the row
            // and inserts the clone before it.
            if (target == null || target.ParentNode.NodeType == NodeType.Row)
            {
                first.Cells.Insert(index, clone);
            }
            else
            {
                Node ancestor;
                for (ancestor = target; ancestor.ParentNode.NodeType != NodeType.Row; ancestor = ancestor.ParentNode)
                {
                }
                first.InsertBefore(clone, ancestor);
            }
        }
        int firstIndex = 0;
        int secondIndex = 0;
        Cell firstCell;
        Cell secondCell;
        // Walks both rows in step. Inserted cells in the first row advance only its index, skipped
        // cells advance both indexes without merging, and every other cell merges with the cell at
        // the matching second index.
        while (firstIndex < first.Cells.Count && secondIndex < second.Cells.Count)
        {
            firstCell = first.Cells[firstIndex];
            secondCell = second.Cells[secondIndex];
            if (firstCell.GetTrackingInfo().IsInserted())
            {
                firstIndex++;
                continue;
            }
            if (firstCell.GetTrackingInfo().IsSkipped())
            {
                firstIndex++;
                secondIndex++;
                continue;
            }
            CellPropertyMerger.MergeProperties(firstCell, secondCell, options);
            DebugTrace.IncreaseIndent();
            NodeMerger.Merge(firstCell, secondCell, options);
            DebugTrace.DecreaseIndent();
            firstIndex++;
            secondIndex++;
        }
    }

    /// <summary>
    /// Moves only the second index and reports an offset of 0.
    /// </summary>
    protected override int AdvanceOffset(int count)
    {
        SetSecondIndex(GetSecondIndex() + count);
        return 0;
    }

    protected override void AdvanceFirst(int count)
    {
        SetFirstIndex(GetFirstIndex() + count);
    }

    protected override void AdvanceBoth(int count)
    {
        SetFirstIndex(GetFirstIndex() + count);
        SetSecondIndex(GetSecondIndex() + count);
    }

    /// <summary>
    /// After the character is handled, only the first index advances, so the second row's position
    /// is unchanged.
    /// </summary>
    protected override void ProcessSpecialChar(char symbol)
    {
        SystemInlineMarker marker;
        SystemBlockMarker blockMarker;
        switch (symbol)
        {
            case '\uE004':
                cellsToProcess.Add(((Paragraph)GetCurrentNode()).GetParentCell());
                break;
            case '\uE021':
            case '\uE023':
                FieldContentMerger.ProcessFootnote((IHeaderFooterPair)((SystemBlockMarker)GetCurrentNode()).GetOwnerNode(), GetOptions());
                break;
            // These cases take the current node as an inline marker and look up its block marker
            // by Id in MarkersById; nothing is done when no entry exists.
            case '\uE022':
            case '\uE024':
                marker = (SystemInlineMarker)GetCurrentNode();
                blockMarker = null;
                GetOptions().MarkersById.TryGetValue(marker.Id, out blockMarker);
                if (blockMarker != null)
                {
                    FieldContentMerger.ProcessFootnote((IHeaderFooterPair)blockMarker.GetOwnerNode(), GetOptions());
                }
                break;
        }
        int position = GetFirstIndex();
        SetFirstIndex(position + 1);
    }

    protected override void AdvanceChar(char symbol)
    {
        int position = GetFirstIndex();
        SetFirstIndex(position + 1);
        position = GetSecondIndex();
        SetSecondIndex(position + 1);
    }

    /// <summary>
    /// Always false, so this class never asks for an early stop.
    /// </summary>
    protected override bool IsEndReached()
    {
        return false;
    }

    /// <summary>
    /// For the siblings block marker, comment range start, cell, the start becomes the block
    /// marker; any other node type before the cell stops the walk.
    /// </summary>
    private static Node FindRangeStart(Node node)
    {
        while (node.PreviousSibling != null && IsRangeStartMarker(node.PreviousSibling))
        {
            node = node.PreviousSibling;
        }
        return node;
    }

    private static Node FindRangeEnd(Node node)
    {
        while (node.NextSibling != null && node.NextSibling is SystemInlineMarker)
        {
            node = node.NextSibling;
        }
        return node;
    }

    private static bool IsRangeStartMarker(Node node)
    {
        if (!(node is SystemBlockMarker))
        {
            return node.NodeType == NodeType.CommentRangeStart;
        }
        return true;
    }
}
