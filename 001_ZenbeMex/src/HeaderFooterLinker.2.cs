/*
 * Unlinks and relinks the start and end markers that tie layout cells to their owning box, for
 * cells inside table cells, body columns and header/footer rows. RelinkRows climbs out of nested
 * cells, unlinking each cell's marker, then hands a column-level row to RelinkColumn. Marker
 * lookups go through FindMarker or FindCellMarker into FindMarkerFrom, which walks cells in order
 * alongside a marker collection. ResetColumnLayout touches the box layout only when it is blocked
 * and the options are not strict. CanLinkHeaders runs DoCopyFormatting over end markers, then
 * start markers, for one header/footer story.
 */
using System.Collections.Generic;

internal static class HeaderFooterLinker
{
    internal static void RelinkRows(LayoutCell row, bool allow)
    {
        LayoutCell curRow = row;
        // Each pass moves one nesting level up: the row's cell marker is unlinked, the cell's
        // outline format cleared, and the walk continues with the row holding that cell, until the
        // parent is no longer a cell.
        while (curRow.GetParentNode().GetNodeType() == DocumentPartKinds.Cell)
        {
            EditContext flag = FindCellMarker(curRow);
            if (flag != null)
            {
                flag.Unlink();
            }

            CellNode cellNode = (CellNode)curRow.GetParentNode();
            cellNode.GetOutlineFormat().Clear();

            curRow = cellNode.GetRow();
        }

        // Only rows whose story is a column get column-level relinking; rows in any other story
        // stop here.
        DocumentPartKinds nodeType = curRow.GetParentStory().GetNodeType();
        if (nodeType != DocumentPartKinds.Column)
        {
            return;
        }

        RelinkColumn(curRow, allow);
    }

    internal static void PruneEmptyLinks(ColumnNode cell)
    {
        if (!cell.IsActive())
        {
            return;
        }

        if (cell.IsEmpty())
        {
            return;
        }

        // Both collections are always pruned, since + does not short-circuit; the layout is reset
        // only if at least one orphan was removed.
        if (cell.GetBoxInfo().GetStartMarkers().RemoveOrphans() + cell.GetBoxInfo().GetEndMarkers().RemoveOrphans() > 0)
        {
            ResetColumnLayout(cell, false);
        }
    }

    private static void RelinkColumn(LayoutCell row, bool allow)
    {
        ColumnNode cell = row.GetParentNode() as ColumnNode;
        if ((cell == null))
        {
            return;
        }

        EditContext cellStart = FindMarker(row, true);
        EditContext cellEnd = FindMarker(row, false);

        // With allow false and neither marker found, nothing changes; otherwise the layout is
        // reset before unlinking, and cellEnd is passed to UnlinkAfter as found, possibly null.
        if (allow || (cellStart != null) || (cellEnd != null))
        {
            ResetColumnLayout(cell, true);

            if ((cellStart != null))
            {
                cellStart.Unlink();
            }

            cell.GetBoxInfo().GetEndMarkers().UnlinkAfter(cellEnd);
        }
    }

    internal static void ClearSectionLinks(BoxInfo table)
    {
        // Only the first start marker is unlinked, while every end marker is cleared.
        if (table.GetStartMarkers().GetCount() > 0)
        {
            table.GetStartMarkers().GetAt(0).Unlink();
        }

        if (table.GetEndMarkers().GetCount() > 0)
        {
            table.GetEndMarkers().Clear();
        }

        table.GetLayout().ResetDirty();
    }

    private static void ResetColumnLayout(ColumnNode cell, bool start)
    {
        TableLayout hr = cell.GetBoxInfo().GetLayout();
        // Nothing happens under strict options or when the layout is not blocked; the start flag
        // adds ApplyAll before the dirty state is reset.
        if (cell.GetOptions().IsStrict() || !hr.IsLayoutBlocked())
        {
            return;
        }

        if (hr.GetChildren().HasHeaderFooter())
        {
            if (start)
            {
                hr.ApplyAll();
            }
            hr.ResetDirty();
        }
    }

    private static EditContext FindMarker(LayoutCell row, bool start)
    {
        BoxInfo table = row.GetOwnerBox();

        // A marker attached to the row itself wins when its direction matches start.
        if ((row.GetMarker() != null) && (row.GetMarker().IsStart() == start))
        {
            return row.GetMarker();
        }

        BlockCollection markers = start ? table.GetStartMarkers() : table.GetEndMarkers();

        EditContext marker = null;
        // The search starts at the first cell of the body or of the header/footer row, from the
        // index where that part's markers begin; any other parent kind yields null.
        switch (row.GetParentNode().GetNodeType())
        {
            case DocumentPartKinds.Column:
                int idxNext = markers.IndexOfMainBody();
                marker = FindMarkerFrom(table.GetBody().GetFirstCell(), row, idxNext, markers);
                break;

            case DocumentPartKinds.HeaderFooter:
                LayoutRow header = (LayoutRow)row.GetParentNode();
                int idxHdrFtr = markers.IndexOfSection(header);
                marker = FindMarkerFrom(header.GetFirstChild(), row, idxHdrFtr, markers);
                break;
        }

        return marker;
    }

    private static EditContext FindCellMarker(LayoutCell row)
    {
        CellNode cell = (CellNode)row.GetParentNode();

        // A cell with no fill-format markers has nothing to search.
        if (cell.GetFillFormat().GetCount() == 0)
        {
            return null;
        }

        return FindMarkerFrom(cell.GetFirstChild(), row, 0, cell.GetFillFormat());
    }

    private static EditContext FindMarkerFrom(LayoutCell parentNode, LayoutCell destinationCell, int idx, BlockCollection markers)
    {
        // A negative index, or one at or past the count, returns null.
        if ((idx < 0) || (markers.GetCount() <= idx))
        {
            return null;
        }

        LayoutCell currNode = parentNode;
        int i = idx;
        EditContext marker = markers.GetAt(i);
        LayoutCell currCell = marker.GetCell();
        BoxInfo par = parentNode.GetOwnerBox();
        // Returns the first marker whose cell is reached at or after destinationCell in walk
        // order; each time the walk lands on currCell, the index skips the remaining markers that
        // share that cell. Example with marker cells [A, A, C] and cells A, B, C, D: for
        // destination B the walk passes A, moves to the third marker and stops at B, returning it;
        // for destination D it passes C, runs out of markers and returns null.
        while (currNode != destinationCell)
        {
            if (currNode == currCell)
            {
                i++;
                for (; i < markers.GetCount(); i++)
                {
                    marker = markers.GetAt(i);
                    LayoutCell tmp = marker.GetCell();
                    if (tmp != currCell)
                    {
                        currCell = tmp;
                        break;
                    }
                }

                if (i >= markers.GetCount())
                {
                    marker = null;
                    break;
                }

                // A next marker cell in a different story than the destination ends the search
                // with null.
                if (currCell.GetStory() != destinationCell.GetStory())
                {
                    marker = null;
                    break;
                }
            }

            currNode = GetNextNode(currNode);
            // Running out of cells, or leaving the starting cell's owner box, also gives null.
            if (currNode == null || currNode.GetOwnerBox() != par)
            {
                marker = null;
                break;
            }
        }

        return marker;
    }

    private static LayoutCell GetNextNode(LayoutCell row)
    {
        LayoutCell nextNode = row.GetNext();
        if (nextNode != null)
        {
            return nextNode;
        }

        // With no next sibling, the walk continues into the next block only for column parents;
        // elsewhere it ends.
        ColumnNode cell = row.GetParentNode() as ColumnNode;
        if ((cell == null))
        {
            return null;
        }

        return cell.GetNextBlock(true).GetFirstCell();
    }

    internal static void RemoveStaleHeaders(LayoutRow header)
    {
        // Markers are visited only up to the first terminator.
        foreach (EditContext marker in header.GetLayoutContext().GetEndMarkers())
        {
            if (marker.IsTerminator())
            {
                break;
            }

            if (marker.GetKind() != 25604 && !marker.IsLinked() && (object)marker.GetOwner().GetAncestor(DocumentPartKinds.HeaderFooter) == header)
            {
                marker.Delete();
            }
        }
    }

    internal static bool CanLinkHeaders(LayoutRow hfSource, LayoutRow hfDestination)
    {
        // The end-marker pass runs first and its result is overwritten; only the start-marker pass
        // decides the return value.
        bool success = false;
        success = DoCopyFormatting(hfSource, hfDestination, success);
        success = true;
        return DoCopyFormatting(hfSource, hfDestination, success);
    }

    private static bool DoCopyFormatting(LayoutRow hfSource, LayoutRow hfDestination, bool copyBeforeFirstRowFormatting)
    {
        if (hfDestination == null)
        {
            return false;
        }

        BoxInfo table = hfSource.GetLayoutContext();
        BlockCollection markers = copyBeforeFirstRowFormatting ? table.GetStartMarkers() : table.GetEndMarkers();
        TableLayout tableSecurity = table.GetLayout();

        HeaderFooterStory srcSection = (HeaderFooterStory)hfDestination.GetStory();

        // Start-pass markers are gathered for deletion only under non-strict options, and they are
        // deleted only after the loop and UpdateBlocks.
        List<EditContext> deletedMarkersCache = null;
        if (copyBeforeFirstRowFormatting && !table.GetOptions().IsStrict())
        {
            deletedMarkersCache = new List<EditContext>();
        }

        bool newFormattingWasCopied = false;
        foreach (EditContext childMarker in markers)
        {
            if (childMarker.IsTerminator())
            {
                break;
            }

            bool isSameSrcSection = srcSection == childMarker.GetCell().GetStory();

            // The flag latches: once one marker of the destination story qualifies, it and every
            // later marker of that story are linked. Which variant qualifies depends on whether
            // the source, or else the destination, is row-based.
            if (!newFormattingWasCopied && isSameSrcSection)
            {
                if (hfSource.IsRowBased())
                {
                    newFormattingWasCopied = childMarker.IsFirstVariant();
                }
                else if (hfDestination.IsRowBased())
                {
                    newFormattingWasCopied = childMarker.IsPrimaryVariant();
                }
                else
                {
                    newFormattingWasCopied = table.GetOptions().IsStrict() || childMarker.IsPrimaryVariant() || childMarker.GetSource().IsDefault();
                }
            }

            if (newFormattingWasCopied && isSameSrcSection)
            {
                if (copyBeforeFirstRowFormatting)
                {
                    // Only linked, not-removed markers are laid out again before being linked.
                    if (childMarker.IsLinked() && !childMarker.IsRemoved())
                    {
                        tableSecurity.LayoutCell(childMarker, true);
                    }
                    if (!table.GetOptions().IsStrict())
                    {
                        deletedMarkersCache.Add(childMarker);
                    }
                }

                childMarker.ApplyLink();
            }
        }

        {
            bool revisionWasResolved = false;
            // Only the start pass under strict options can return true, and only if some marker
            // qualified; every other case returns false.
            if (copyBeforeFirstRowFormatting)
            {
                tableSecurity.UpdateBlocks();

                if (table.GetOptions().IsStrict())
                {
                    revisionWasResolved = newFormattingWasCopied;
                }
                else
                {
                    foreach (var cachedMarker in deletedMarkersCache)
                    {
                        cachedMarker.Delete();
                    }
                }
            }

            return revisionWasResolved;
        }
    }

    internal static EditContext FindHeaderCell(LayoutCell cell)
    {
        if (cell.GetParentNode().GetNodeType() != DocumentPartKinds.HeaderFooter)
            return null;
        LayoutRow header = (LayoutRow)cell.GetParentNode();
        // Under non-strict options, an active row cell without its own marker is searched through
        // its next sibling; a null sibling gives null.
        LayoutCell row = (!header.GetOptions().IsStrict() && cell.GetNodeType() == DocumentPartKinds.Row && cell.IsActive() && cell.GetMarker() == null) ? cell.GetNext() : cell;
        if (row == null)
            return null;

        BlockCollection markers = header.GetLayoutContext().GetStartMarkers();
        EditContext marker = FindMarker(row, true);

        // Under strict options, the last start marker in the collection, behind the found one,
        // that is in the same story, linked and not removed replaces it. A found marker that is
        // removed ends as null.
        if (marker != null && header.GetOptions().IsStrict())
        {
            for (int i = markers.GetCount() - 1; i >= 0; i--)
            {
                EditContext currMarker = markers.GetAt(i);

                if (currMarker == marker)
                {
                    break;
                }

                if (currMarker.GetOwner().GetStory() == header.GetStory() && currMarker.IsLinked() && !currMarker.IsRemoved())
                {
                    currMarker.GetCell();
                    marker = currMarker;
                    break;
                }
            }

            if (marker.IsRemoved())
            {
                marker = null;
            }
        }

        return marker;
    }
}
