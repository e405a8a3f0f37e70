/*
 * Decides how a table row is placed when it may not fit in the height left, and returns a pU0
 * verdict: Fit, MoveRow, Split, MoveBlock, Overflow or SplitAfterParagraph. d handles the early
 * exits first, then compares the row's required height with availableHeight. It then asks e
 * whether the row has to move whole, and calls m only when a split is still allowed. m relies on
 * EvaluateSplit, which walks the row's cells and recurses into outer rows and floating content
 * through CanSplit and HasTallFloatingContent. Header-context rows get a weaker verdict through
 * DowngradeForHeader.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Layout;
using ZenbeMex.Tables;

/// <summary>
/// Contains helper methods for table layout.
/// </summary>
internal static partial class lUQ
{
    /// <summary>
    /// Checks run in a fixed order. A parent fit or a detached header row ends at Overflow before
    /// any height is measured. A row whose required height fits goes to GetFitResult. Example:
    /// availableHeight 500, required height 620, e false and F() 300 means m(row, 500) decides
    /// between Split/MoveRow and a forced move.
    /// </summary>
    internal static pU0 d(HUQ row, int availableHeight, bool allowPartialFit)
    {
        pU0 result;
        bool mustMove, canMove;
        bool isTopLevel = !row.N().h3();
        if (FitsInParent(row, allowPartialFit))
        {
            return pU0.Overflow;
        }
        if (IsDetachedHeaderRow(row))
        {
            return pU0.Overflow;
        }
        // Computed once because both GetFitResult and the final downgrade need it.
        bool isHeaderContext = IsInHeaderContext(row);
        if (GetRequiredHeight(row, availableHeight) <= availableHeight)
        {
            return GetFitResult(row, isHeaderContext);
        }
        mustMove = e(row, availableHeight, allowPartialFit);
        // When F() exceeds the space, a top-level row or a call without partial fit must move.
        // Only a nested row with allowPartialFit may still try a split.
        bool isTooTall = row.F() > availableHeight;
        if (isTooTall)
        {
            if (isTopLevel
                || !allowPartialFit)
            {
                mustMove = true;
            }
        }
        result = pU0.Undefined;
        if (!mustMove)
        {
            // A nested row that is too tall is split-tested at its own F() height, not at the
            // space left; for example, available 200 and F() 260 call m with 260.
            if (isTooTall)
            {
                availableHeight = row.F();
            }
            // m passes non-positive split states through unchanged, so a negative return means the
            // split failed and the row is moved instead.
            if (m(row, availableHeight) >= 0)
            {
                result = row.SUZiFK().y() ? pU0.Split : pU0.MoveRow;
            }
            else
            {
                mustMove = true;
            }
        }
        VU5 parentColumn = row.GUZiFg() as VU5;
        if (mustMove)
        {
            canMove = true;
            // For rows where L() holds, moving is allowed only if the parent column has non-empty
            // content, the row is an unfit note row, or the row sits in a column and partial fit
            // is off. Otherwise the verdict becomes Split.
            if (((GUZ)row).L())
            {
                canMove = HasNonEmptyColumns(parentColumn)
                    || IsUnfitNoteRow(row);

                canMove = canMove
                    || parentColumn != null
                    && !allowPartialFit;
            }
            if (canMove)
            {
                // Even when the row can move, a row whose N().h3(), SUZiFK().s() and SUZiFT().J()
                // all hold gets Overflow rather than MoveBlock.
                result = row.N().h3() && row.SUZiFK().s() && row.SUZiFT()
                                            .J()
                    ? pU0.Overflow
                    : pU0.MoveBlock;
            }
            else
            {
                result = pU0.Split;
            }
        }
        if (isHeaderContext)
        {
            result = DowngradeForHeader(result);
        }
        // A top-level Split right after a paragraph that has D() and fails QUq.v becomes
        // SplitAfterParagraph, so callers can treat that case apart.
        if (isTopLevel
            && result == pU0.Split
            && FollowsKeptParagraph(row))
        {
            result = pU0.SplitAfterParagraph;
        }
        return result;
    }
    /// <summary>
    /// Used only when the row fits. MoveRow is returned in two cases; every other case returns Fit.
    /// The first is when SUZiFT().Z(), SUZiFK().K() and Q() hold and the first node from GUZiFb3()
    /// sits under the same SUZiFT() object but lacks s(). The second is a header-context row whose
    /// previous node sits under a different SUZiFT() object.
    /// </summary>
    private static pU0 GetFitResult(HUQ row, bool isHeaderContext)
    {
        if (row.SUZiFT()
                .Z()
            && row.SUZiFK().K()
            && ((GUZ)row).Q())
        {
            fU5 firstNode = row.GUZiFb3().n();
            if (firstNode.SUZiFO().SUZiFO() == row.SUZiFT()
                && !((HUQ)firstNode).SUZiFK().s())
            {
                return pU0.MoveRow;
            }
        }
        if (isHeaderContext)
        {
            fU5 previousNode = row.O();
            if (!(row.SUZiFT() == previousNode.SUZiFO().SUZiFO()))
            {
                return pU0.MoveRow;
            }
            return pU0.Fit;
        }
        return pU0.Fit;
    }
    /// <summary>
    /// Returns true when the row reports W() itself. It also returns true when the row's parent is
    /// a Column whose own parent is a Row that reports J() or o().
    /// </summary>
    private static bool IsInHeaderContext(HUQ row)
    {
        if (row.W())
        {
            return true;
        }
        if (row.GUZiFg().GUZiFu() != jUQ.Column)
        {
            return false;
        }
        if (row.GUZiFg().T().GUZiFu() != jUQ.Row)
        {
            return false;
        }
        HUQ outerRow = (HUQ)row.GUZiFg().T();
        return outerRow.J()
            || outerRow.o();
    }
    /// <summary>
    /// Only rows with J() or W() can be detached. They count as detached unless both the row and
    /// its parent report L().
    /// </summary>
    private static bool IsDetachedHeaderRow(HUQ row)
    {
        bool result = false;
        if (row.J()
            || row.W())
        {
            result = !(((GUZ)row).L() && row.GUZiFg().L());
        }
        return result;
    }
    /// <summary>
    /// A null column gives false, and a column whose F() is false counts as non-empty at once.
    /// Otherwise the loop walks from k() through S() until it is back at the start, setting found
    /// from each visited column before advancing. Example: k() is A with g() true and A.S() is B
    /// with g() false, so found is true. If k() returns the column itself, the loop never runs and
    /// the result is false.
    /// </summary>
    private static bool HasNonEmptyColumns(VU5 column)
    {
        if (column == null)
        {
            return false;
        }
        if (!column.F())
        {
            return true;
        }
        bool found = false;
        for (VU5 current = column.k();
             current != column && !found;
             found = !((ZUZ)current).g(), current = current.S())
        {
        }
        return found;
    }
    /// <summary>
    /// Header rows cannot split or move as a block, so Split becomes MoveRow and MoveBlock becomes
    /// Overflow; other values pass through.
    /// </summary>
    private static pU0 DowngradeForHeader(pU0 value)
    {
        pU0 result;
        switch (value)
        {
            case pU0.Split:
                result = pU0.MoveRow;
                break;
            case pU0.MoveBlock:
                result = pU0.Overflow;
                break;
            default:
                result = value;
                break;
        }
        return result;
    }
    /// <summary>
    /// Normally returns GUZiFx(). Content height (aUQ.m + p() + y()) is used only for a nested row
    /// with L() that sits in a Column and has an AtLeast height whose U() exceeds the space, when
    /// C() is false and that sum fits. Example: U() 800, available 600 and content 450 give 450, so
    /// d treats the row as fitting.
    /// </summary>
    private static int GetRequiredHeight(HUQ row, int availableHeight)
    {
        int result = row.GUZiFx();
        if (!row.N().h3()
            || !((GUZ)row).L()
            ||
            row.GUZiFg().GUZiFu() != jUQ.Column)
        {
            return result;
        }
        WUq rowHeight = row.SUZiFK().z();
        if (rowHeight.I() != ZenbeMex.HeightRule.AtLeast
            || rowHeight.U() <= availableHeight)
        {
            return result;
        }
        if (row.C())
        {
            return result;
        }
        int contentHeight = aUQ.m(row) + row.p() + row.y();
        if (contentHeight > availableHeight)
        {
            return result;
        }
        return contentHeight;
    }
    /// <summary>
    /// Rows outside footnote and endnote stories are never unfit; inside them a row is unfit unless
    /// IsFullNoteColumn holds.
    /// </summary>
    private static bool IsUnfitNoteRow(fU5 node)
    {
        bool result = false;
        ZenbeMex.StoryType storyType = node.SUZiFn().pU5iFT();
        if (storyType == ZenbeMex.StoryType.Footnotes
            || storyType == ZenbeMex.StoryType.Endnotes)
        {
            result = !IsFullNoteColumn(node);
        }
        return result;
    }
    /// <summary>
    /// True only for footnote or endnote rows whose parent reports L() and whose enclosing Column
    /// reports both F() and p().
    /// </summary>
    private static bool IsFullNoteColumn(fU5 node)
    {
        bool result = false;
        ZenbeMex.StoryType storyType = node.SUZiFn().pU5iFT();
        if (storyType == ZenbeMex.StoryType.Footnotes
            || storyType == ZenbeMex.StoryType.Endnotes)
        {
            if (node.GUZiFg().L())
            {
                VU5 column = (VU5)node.GUZiFa(jUQ.Column);
                result = column.F()
                    && column.p();
            }
        }
        return result;
    }
    /// <summary>
    /// Returns true when the row must move whole rather than split. The causes are checked in
    /// order. An Exactly height rule comes first. Next is a row with no break allowed and no D(),
    /// which moves if it is top-level or fUQ.u rejects it. A top-level row in endnotes or under a
    /// HeaderFooter moves. So does a row whose X() exceeds the space while it is not flexible, and
    /// a flexible AtLeast row whose content already fits. Last, any cell's anchored floater taller
    /// than the space forces a move.
    /// </summary>
    internal static bool e(HUQ row, int availableHeight, bool allowPartialFit)
    {
        vU5 cell;
        HUQ nestedRow;
        cUJ floaters;
        rUq firstParagraph;
        bool isTopLevel = !row.N().h3();
        ZenbeMex.HeightRule heightRule = row.SUZiFK().z()
            .I();
        if (heightRule == ZenbeMex.HeightRule.Exactly)
        {
            return true;
        }
        // Z() overrides the row's own break setting, so such a row always counts as breakable.
        bool allowsBreak = row.SUZiFK().y();
        if (row.Z())
        {
            allowsBreak = true;
        }
        if (!allowsBreak
            && !row.D())
        {
            if (isTopLevel
                || !fUQ.u(row))
            {
                return true;
            }
        }
        if (isTopLevel
            && ((row.SUZiFn().pU5iFT() == ZenbeMex.StoryType.Endnotes)
                || (row.t().GUZiFu() == jUQ.HeaderFooter)))
        {
            return true;
        }
        // Flexible means the caller allows a partial fit and the row reports L(); the X() check is
        // skipped for flexible rows.
        bool isFlexible = allowPartialFit
            && ((GUZ)row).L();
        if (row.X() > availableHeight
            && !isFlexible)
        {
            return true;
        }
        if (isFlexible
            && heightRule == ZenbeMex.HeightRule.AtLeast
            && aUQ.m(row) + row.p() + row.y() <= availableHeight)
        {
            return true;
        }
        for (cell = row.i();
             cell != null;
             cell = cell.X() as vU5)
        {
            // Cells reporting u() or g() are skipped, and so are cells without floaters.
            if (!cell.u()
                && !((ZUZ)cell).g())
            {
                floaters = cell.p(false);
                if (floaters != null
                    && floaters.b() > 0)
                {
                    firstParagraph = ((dU5)cell).n() as rUq;
                    nestedRow = ((dU5)cell).n() as HUQ;
                    // nestedRow is kept only when it is non-null, N().h3() is false, N().a3() is
                    // true and fUQ.u accepts it; every other case clears it.
                    if (!(nestedRow == null
                          || nestedRow.N()
                              .h3()
                          || !nestedRow.N()
                              .a3()
                          ? false
                          : fUQ.u(nestedRow)))
                    {
                        nestedRow = null;
                    }
                    if (firstParagraph != null
                        || nestedRow != null)
                    {
                        foreach (GU5 floater in floaters)
                        {
                            kUi anchorParagraph = floater.b3() as kUi;
                            ZUi anchorTable = floater.b3() as ZUi;
                            // A floater counts when it is anchored to a kUi whose parent is the
                            // cell's first paragraph, or to a ZUi that is the nested row's
                            // SUZiFT().
                            if (firstParagraph != null
                                && anchorParagraph != null
                                && anchorParagraph.GUZiFg() == firstParagraph
                                || nestedRow != null
                                && anchorTable != null
                                && anchorTable == nestedRow.SUZiFT())
                            {
                                if (floater.g3().e() > availableHeight)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the EvaluateSplit state cast to int when it is zero or negative, and leaves the row
    /// untouched in that case. Otherwise it brackets the work with M(true)/M(false). It runs BU5.n
    /// on every cell from z(null, null) at availableHeight and creates splitRow through
    /// SUZiFK().CUZiFk. Each cell's p() is handed to splitRow from the last cell to the first, and
    /// then row.k() is called. The row's resulting GUZiFx() is returned.
    /// </summary>
    internal static int m(HUQ row, int availableHeight)
    {
        int index;
        System.Collections.Generic.List<GUZ> cells;
        lUQ.ath splitState = EvaluateSplit(
            row,
            availableHeight);
        if ((int)splitState <= 0)
        {
            return (int)splitState;
        }
        row.M(true);
        cells = row.z(
            null,
            null);
        foreach (GUZ cell in cells)
        {
            BU5.n(
                (vU5)cell,
                availableHeight);
        }
        HUQ splitRow = new HUQ();
        row.SUZiFK()
            .CUZiFk(
                row,
                null,
                splitRow,
                true);
        for (index = cells.Count - 1; 0 <= index; index--)
        {
            cells[index].p()
                .T(splitRow);
        }
        row.k();
        row.M(false);
        return row.GUZiFx();
    }
    /// <summary>
    /// True when the row satisfies fU5iFv against its parent and is not flexible, that is, partial
    /// fit is off or L() is false.
    /// </summary>
    private static bool FitsInParent(HUQ row, bool allowPartialFit)
    {
        return (!allowPartialFit
                || !((GUZ)row).L())
            && row.fU5iFv(row.GUZiFg());
    }
    /// <summary>
    /// True when the previous sibling is an rUq paragraph with D() that QUq.v rejects.
    /// </summary>
    private static bool FollowsKeptParagraph(fU5 node)
    {
        rUq previousParagraph = node.O() as rUq;
        return previousParagraph != null
            && previousParagraph.D()
            && !QUq.v(previousParagraph);
    }
    /// <summary>
    /// Returns Fits when GUZiFx() already fits. Otherwise it first computes a minimum height: F()
    /// by default, the larger of X() and GetMinimumHeight when L() is false, and aUQ.l when Z()
    /// holds, which wins because it is checked last. A minimum above the space gives NotSplittable.
    /// </summary>
    private static lUQ.ath EvaluateSplit(HUQ row, int availableHeight)
    {
        if (row.GUZiFx() <= availableHeight)
        {
            return lUQ.ath.Fits;
        }
        vU5 cell, current;
        fU5 lastNode;
        int minimumHeight = row.F();
        if (!((GUZ)row).L())
        {
            minimumHeight = System.Math.Max(
                row.X(),
                GetMinimumHeight(row));
        }
        if (row.Z())
        {
            minimumHeight = aUQ.l(
                row,
                true,
                false,
                false);
        }
        if (minimumHeight > availableHeight)
        {
            return lUQ.ath.NotSplittable;
        }
        int mergeOffset;
        HUQ outerRow;
        bool isForced = row.h();
        // The cell walk stops at the first cell reporting u(). Merged cells are measured from the
        // first cell of their merge, offset by the last merged cell's row position minus this
        // row's position. Cells with any other non-None merge state are skipped.
        for (current = row.i();
             current != null && !current.u();
             current = (vU5)current.X())
        {
            cell = current;
            mergeOffset = 0;
            mUQ merge = current.SUZiFI()
                .G();
            switch (merge)
            {
                case mUQ.Merged:
                    vU5 firstCell, lastCell;
                    BU5.M(
                        current,
                        out firstCell,
                        out lastCell);
                    mergeOffset =
                        lastCell.GUZiFB3()
                            .GUZiFw() - row.GUZiFw();
                    cell = firstCell;
                    break;
                case mUQ.None:
                    break;
                default:
                    cell = null;
                    break;
            }
            lastNode = null;
            if (cell != null)
            {
                lastNode = GetLastLayoutNode(cell);
            }
            if (lastNode != null)
            {
                // Example: mergeOffset 0, lastNode.R() 700, row.y() 20 and space 600 give a
                // contentBottom of 720. That exceeds the space, so a split point is sought, but
                // only when lastNode has an F() node.
                int contentBottom = mergeOffset + lastNode
                    .R() + row.y();
                if (availableHeight < contentBottom
                    && lastNode.F() != null)
                {
                    // Measures from the cell's first node: when the T() node's bottom minus that
                    // offset still fits, part of the content can stay, so the row is Splittable.
                    int firstOffset = ((dU5)cell).n()
                        .GUZiFw() - cell.v;
                    if (mergeOffset + cell.T()
                            .R() - firstOffset + row.y()
                        <= availableHeight)
                    {
                        return lUQ.ath.Splittable;
                    }
                    // A row with h() set is Splittable as soon as its content overflows.
                    if (isForced)
                    {
                        return lUQ.ath.Splittable;
                    }
                    if (cell.T()
                            .GUZiFu()
                        == jUQ.Row)
                    {
                        // A cell under an outer row defers to that row. Example: space 600,
                        // outerRow.GUZiFw() 150 and y() 20 leave 430. An AtLeast outer row, or one
                        // that can split in 430, makes this row Splittable.
                        outerRow = (HUQ)cell.T();
                        int remainingHeight =
                            availableHeight - outerRow.GUZiFw() -
                            row.y();
                        if (outerRow.SUZiFK()
                                .z()
                                .I()
                            == ZenbeMex.HeightRule.AtLeast
                            || CanSplit(
                                outerRow,
                                remainingHeight))
                        {
                            return lUQ.ath.Splittable;
                        }
                    }
                }
                // Floating content taller than the space also makes the row Splittable, even when
                // the cell's text fits.
                if (HasTallFloatingContent(
                        cell,
                        availableHeight))
                {
                    return lUQ.ath.Splittable;
                }
            }
        }
        return lUQ.ath.NotSplittable;
    }
    /// <summary>
    /// Uses the cell's B() node, except that a trailing Line whose R() is zero is replaced by its
    /// F() node. A cell whose n() and B() are the same node returns it unchanged.
    /// </summary>
    private static fU5 GetLastLayoutNode(vU5 cell)
    {
        fU5 lastNode = ((dU5)cell).B();
        if (((dU5)cell).n() == lastNode)
        {
            return lastNode;
        }
        if (lastNode.GUZiFu() == jUQ.Line
            && lastNode.R() == 0)
        {
            lastNode = (fU5)lastNode.F();
        }
        return lastNode;
    }
    /// <summary>
    /// Only a positive state counts; Fits and NotSplittable are both read through this sign test.
    /// </summary>
    private static bool CanSplit(HUQ row, int availableHeight)
    {
        return (int)EvaluateSplit(row, availableHeight) > 0;
    }
    /// <summary>
    /// Floaters are measured against the space minus the cell row's y(), and those whose GU5iFh()
    /// is 25604 are ignored. A too-tall floater whose v3() lacks L() gives true. Otherwise, when it
    /// reports u(), it gives true if v3() differs from c3() and v3().R() is under the limit.
    /// Failing that, it gives true if v3() as a row can split in the limit minus that row's
    /// GUZiFw().
    /// </summary>
    private static bool HasTallFloatingContent(vU5 cell, int availableHeight)
    {
        mUJ anchored;
        int limit;
        cUJ floaters = cell.p(false);
        if (floaters == null)
        {
            return false;
        }
        limit = availableHeight - cell.GUZiFB3().y();
        foreach (GU5 floater in floaters)
        {
            if (floater.GU5iFh() != 25604
                && floater.g3()
                    .e() > limit)
            {
                if (!floater.v3()
                        .L())
                {
                    return true;
                }
                anchored = (mUJ)floater;
                if (anchored.u())
                {
                    if (anchored.v3() != anchored.c3()
                        && anchored.v3()
                            .R() < limit)
                    {
                        return true;
                    }
                    HUQ nestedRow = (HUQ)anchored.v3();
                    int nestedHeight =
                        limit - nestedRow.GUZiFw();
                    if (CanSplit(
                            nestedRow,
                            nestedHeight))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Adds p() and y() around the aUQ.x content height, the same shape as the content height used
    /// in GetRequiredHeight and e.
    /// </summary>
    private static int GetMinimumHeight(HUQ row)
    {
        int contentHeight = aUQ.x(
            row,
            false);
        return row.p() + contentHeight + row.y();
    }
}
