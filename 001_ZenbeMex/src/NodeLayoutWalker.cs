/*
 * Lays out a run of paragraphs one after another, starting either at a given paragraph or at a
 * container's first paragraph, and records where it stopped and why. LayoutCore drives the loop,
 * laying out each paragraph through LayoutParagraph with either the section layouter or the tab
 * layout manager, chosen once per run. TryResolveDeletion can end the run early when a paragraph
 * turns out to be detached. Callers read the outcome through GetCurrentNode and GetPendingAction,
 * which every run resets first, so they must be read before the next LayoutFromNode or
 * LayoutFromRoot call.
 */
using System;

internal sealed class NodeLayoutWalker {
    private ParagraphContext currentNode;
    private LayoutAction pendingAction;
    private bool useSectionLayouter;
    private readonly TabLayoutManager tabLayoutManager = new TabLayoutManager();
    private readonly SectionLayouter sectionLayouter = new SectionLayouter();

    public NodeLayoutWalker()
    {
    }

    internal void LayoutFromNode(ParagraphContext paragraph, int limit, bool isFinalMark)
    {
        LayoutCore(paragraph, limit, isFinalMark, false);
    }

    internal void LayoutFromRoot(ContainerNode4 container)
    {
        // Root mode passes 1073741823 as the limit, never uses the section layouter, and
        // LayoutCore replaces the page height with 1584000.
        LayoutCore(container.GetFirstParagraph(), 1073741823, false, true);
    }

    internal ParagraphContext GetCurrentNode()
    {
        return currentNode;
    }

    private void SetCurrentNode(ParagraphContext node)
    {
        currentNode = node;
    }

    internal LayoutAction GetPendingAction()
    {
        return pendingAction;
    }

    private void SetPendingAction(LayoutAction action)
    {
        pendingAction = action;
    }

    private void LayoutCore(ParagraphContext start, int limit, bool isFinalMark, bool isRoot)
    {
        // Outcome state is cleared first so that a run ending on the limit or a break leaves
        // Unknown unless a later step sets another action.
        SetPendingAction(LayoutAction.Unknown);
        SetCurrentNode(null);
        SetUseSectionLayouter(ShouldUseSectionLayouter(start, isRoot));
        ParagraphContext laidOut;
        ParagraphContext paragraph;
        int pageHeight = int.MaxValue;
        int overflowCount;
        BoxInfo page;
        // The page height is taken only when the start's content height is known, it sits on a
        // page, and that page's height is positive; otherwise it stays int.MaxValue, so no
        // paragraph can land past the page.
        if (start.ContentHeight() != int.MinValue && start.IsOnPage())
        {
            page = start.AsPage();
            if (page != null && page.Height() > 0)
            {
                pageHeight = page.Height();
            }
        }

        if (isRoot)
        {
            pageHeight = 1584000;
        }

        laidOut = null;
        overflowCount = 0;
        // Header/footer stories stop right after the paragraph that first crosses the limit, while
        // other stories lay out two more. With maxOverflow 2, the crossing paragraph makes
        // overflowCount 1, the next two raise it to 2 and 3, and the loop check then fails.
        int maxOverflow = start.GetStory().Kind() == DocumentPartKinds.HeaderFooter ? 0 : 2;
        bool interrupted = false;
        paragraph = start;
        while (paragraph != null && overflowCount <= maxOverflow)
        {
            paragraph.Attach(start.Parent());
            // Once a paragraph starts below the page (pageHeight -1), later paragraphs with a
            // known content height are only stacked under the previous one and marked visible. The
            // first pass always lays out because pageHeight starts positive, so laidOut is set
            // before the else branch can run.
            if (pageHeight > 0 || paragraph.ContentHeight() == int.MinValue)
            {
                // A null result means the paragraph lost its story, so the paragraph itself stands
                // in as the laid-out node.
                laidOut = LayoutParagraph(paragraph, ref interrupted) ?? paragraph;
                if (isRoot)
                {
                    // In root mode every laid-out paragraph becomes current, and the run stops at
                    // the container's last paragraph.
                    SetCurrentNode(laidOut);
                    if (laidOut == start.GetContainer().GetLastParagraph())
                    {
                        break;
                    }
                }

                if (laidOut.Y() > pageHeight)
                {
                    pageHeight = -1;
                }
            }
            else
            {
                paragraph.SetY(laidOut.Bottom());
                paragraph.SetVisible(true);
                laidOut = paragraph;
            }

            // This flag is set only by the section layouter while it is refreshing; the run then
            // stops with Unresolved at the paragraph reached.
            if (interrupted)
            {
                SetPendingAction(LayoutAction.Unresolved);
                SetCurrentNode(laidOut);
                return;
            }

            if (TryResolveDeletion(start, isFinalMark, paragraph, laidOut))
            {
                break;
            }

            // The current node advances only until the limit is first crossed. The crossing
            // paragraph is still recorded, because the count is raised only after this check.
            if (overflowCount <= 0)
            {
                SetCurrentNode(laidOut);
            }

            if (overflowCount > 0 || laidOut.Y() + laidOut.ContentHeight() > limit)
            {
                overflowCount++;
            }

            // A break node at the end of the laid-out paragraph ends the run.
            if (NodeTypes.IsBreakType(laidOut.GetLastNode().NodeType))
            {
                break;
            }

            // The loop continues after the last fragment that was laid out, not after the original
            // paragraph.
            paragraph = laidOut.GetNext();
        }
    }

    /// <summary>
    /// The section layouter is used only outside root mode, for floating or framed paragraphs.
    /// Inside a cell it is always used; elsewhere it is used when the paragraph is floating or in a
    /// table and is not nested.
    /// </summary>
    private bool ShouldUseSectionLayouter(ParagraphContext paragraph, bool isRoot)
    {
        bool result;
        if (isRoot)
        {
            result = false;
        }
        else if (paragraph.GetLayoutSource().IsFloating() || paragraph.GetLayoutSource().IsFramed())
        {
            if (paragraph.Parent().Kind() == DocumentPartKinds.Cell)
            {
                result = true;
            }
            else
            {
                result = (paragraph.GetLayoutSource().IsFloating() || paragraph.GetDocumentNode().IsInTable()) && !ContextLookup.IsNested(paragraph);
            }
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Scans from first through last inclusive and returns false at once when the document has no
    /// revisions. A paragraph counts as detached when its own story no longer contains it.
    /// </summary>
    private bool HasDetachedParagraph(ParagraphContext first, ParagraphContext last)
    {
        if (first.GetLayoutDocument().GetRevisions() == null)
        {
            return false;
        }

        bool detached = false;
        for (ParagraphContext paragraph = first; paragraph != last.GetNext(); paragraph = paragraph.GetNext())
        {
            detached = !paragraph.GetStory().Contains(paragraph);
            if (detached)
            {
                break;
            }
        }

        return detached;
    }

    /// <summary>
    /// Returns true, which ends the run, only when a paragraph in the span is detached, and then
    /// picks the current node and pending action. Outside a table, the container's first paragraph
    /// wins if it shares the start's parent and is not a last child. Otherwise the start paragraph
    /// is chosen on a first hit, or the detached paragraph once a current node exists.
    /// </summary>
    private bool TryResolveDeletion(ParagraphContext start, bool isFinalMark, ParagraphContext paragraph, ParagraphContext laidOut)
    {
        if (!HasDetachedParagraph(paragraph, laidOut))
        {
            return false;
        }

        if (!start.GetDocumentNode().IsInTable())
        {
            ParagraphContext first = start.GetContainer().GetFirstParagraph();
            if (first.Parent() == start.Parent() && !first.IsLastChild())
            {
                SetCurrentNode(first);
                SetPendingAction(LayoutAction.FinalParagraphMarkOnEmptyRow);
                return true;
            }
        }

        if (GetCurrentNode() == null)
        {
            SetCurrentNode(start);
            if (isFinalMark)
            {
                SetPendingAction(LayoutAction.FinalParagraphMarkOnEmptyRow);
            }
            else
            {
                bool rowDeleted = MarkDeletedCells(start, laidOut);
                SetPendingAction(rowDeleted ? LayoutAction.ParentRowDeleted : LayoutAction.ParagraphMarkDeleted);
            }
        }
        else
        {
            SetCurrentNode(paragraph);
            SetPendingAction(LayoutAction.FinalParagraphMarkOnEmptyRow);
        }

        return true;
    }

    private bool MarkDeletedCells(ParagraphContext start, ParagraphContext laidOut)
    {
        EditContext cell;
        LayoutNode11 node;
        TableLayout table = TableLayout.GetRowLayout(start);
        var cells = new System.Collections.Generic.List<EditContext>();
        // The walk covers every layout node from the start's first through laidOut's last,
        // stopping at the node after that last one.
        LayoutNode11 end = laidOut.GetLastLayoutNode().Next();
        node = start.GetFirstLayoutNode();
        while ((object)node != end)
        {
            // Only nodes of type 25604 that resolve to a tracked cell are collected. A deleted
            // cell not yet marked is laid out in the row first, and every collected cell is then
            // marked so it is not laid out again.
            if (node.NodeType == 25604)
            {
                cell = EditContext.FromEntity(node);
                if (cell != null && cell.IsTracked())
                {
                    if (!cell.IsMarked() && cell.IsDeleted())
                    {
                        table.LayoutCell(cell, true);
                    }

                    cell.SetMarked(true);
                    cells.Add(cell);
                }
            }

            node = node.Next();
        }

        // If the row update reports blocks, deleted cells are removed and raise a delete revision;
        // otherwise cells that are not deleted are restored.
        bool rowDeleted = table.UpdateBlocks() > 0;
        if (rowDeleted)
        {
            foreach (EditContext deleted in cells)
            {
                if (deleted.IsDeleted())
                {
                    deleted.Delete();
                    deleted.GetEntity().RaiseEvent(NodeKind5.DeleteRevision);
                }
            }
        }
        else
        {
            foreach (EditContext kept in cells)
            {
                if (!kept.IsDeleted())
                {
                    kept.Restore();
                }
            }
        }

        return rowDeleted;
    }

    private ParagraphContext LayoutParagraph(ParagraphContext paragraph, ref bool interrupted)
    {
        if (paragraph.GetVisible())
        {
            return paragraph;
        }

        // int.MinValue marks an unknown bottom, so a paragraph that had no position counts as
        // changed after layout.
        int oldBottom = paragraph.Y() != int.MinValue && paragraph.Height() != int.MinValue ? paragraph.Bottom() : int.MinValue;
        LayoutNode11 oldLastNode = paragraph.GetLastFragment().GetLastLayoutNode();
        if (UsesSectionLayouter())
        {
            sectionLayouter.LayoutSection(paragraph);
            interrupted = sectionLayouter.IsRefreshing();
        }
        else
        {
            tabLayoutManager.Layout(paragraph, int.MinValue);
        }

        if (!paragraph.HasStory())
        {
            return null;
        }

        ParagraphContext last = paragraph.GetLastFragment();
        // A changed bottom or last layout node invalidates the next visible entity in the story so
        // that it gets laid out again.
        if (paragraph.Bottom() != oldBottom || oldLastNode != last.GetLastLayoutNode())
        {
            LayoutEntity next = last.GetStory().GetNextEntity(last);
            if (next != null && next.GetVisible())
            {
                next.RaiseEvent(NodeKind5.Invalidate);
            }
        }

        return last;
    }

    private bool UsesSectionLayouter()
    {
        return useSectionLayouter;
    }

    private void SetUseSectionLayouter(bool value)
    {
        useSectionLayouter = value;
    }
}
