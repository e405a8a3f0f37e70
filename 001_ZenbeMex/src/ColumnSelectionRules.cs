/*
 * Refines CellMergeBase's selection rules for layout cells that sit inside a column.
 * ShouldSelectNode sends column-owned cells to ResolveColumnSelection. That method checks the
 * start cell and its bvbu() partner with IsValidStart, climbs to an anchor with FindAnchor,
 * filters the pair with CanSelectRange and passes it to eiqa. Column ownership comes from
 * IsInsideContainer, which handles only Row and Line kinds and recurses through a row's first
 * non-empty cell. GetParentEntity moves one owning entity up; FindAnchor and IsRowFullyInColumn
 * repeat it while the result stays in the same column.
 */
using System;

internal sealed class ColumnSelectionRules : CellMergeBase
{
    public ColumnSelectionRules()
    {
    }

    /// <summary>
    /// Only items whose Kind is Column count as column scope.
    /// </summary>
    internal override bool IsColumnScope(LayoutItem4 d)
    {
        return d.Kind() == DocumentPartKinds.Column;
    }

    internal override bool ShouldSelectNode(LayoutCell d, bool e)
    {
        // Column-owned cells take the column path; all other cells keep the base rule unchanged.
        if (IsOwnedByColumn(d))
            return ResolveColumnSelection(d, e);
        return base.ShouldSelectNode(d, e);
    }

    /// <summary>
    /// Succeeds only when IsValidStart accepts the start and its partner, CanSelectRange accepts
    /// the anchor, and eiqa then accepts the anchor–partner pair with flag e.
    /// </summary>
    internal override bool ResolveColumnSelection(LayoutCell d, bool e)
    {
        LayoutCell d2 = d.bvbu();
        if (!IsValidStart(d, d2))
            return false;
        ColumnNode t = (ColumnNode)d.FindAncestor(DocumentPartKinds.Column);
        LayoutCell d3 = FindAnchor(d, t);
        if (!CanSelectRange(d3, d2, d))
            return false;
        return eiqa(d3, d2, e);
    }

    internal override bool IsSelectableRow(RowNode d, bool e)
    {
        // A row that ends the story is never selectable here; other rows defer to the base.
        if (d.EndsStory())
        {
            return false;
        }
        return base.IsSelectableRow(d, e);
    }

    /// <summary>
    /// Uses the same start checks as ResolveColumnSelection but anchors within the cell d instead
    /// of a column ancestor.
    /// </summary>
    internal override bool CanSelectWithinRow(CellNode d, LayoutCell e, bool x)
    {
        LayoutCell d2 = e.bvbu();
        if (!IsValidStart(e, d2))
        {
            return false;
        }
        // A line whose paragraph's fkvs passes NodeTypes.adzu is rejected before any anchor is
        // searched.
        if (NodeTypes.adzu(((ParagraphContext)e).bdcb().fkvs))
        {
            return false;
        }
        LayoutCell d3 = FindAnchor(e, d);
        // A Row anchor is replaced by its baij() result before the pair is checked.
        if (d3.Kind() == DocumentPartKinds.Row)
        {
            d3 = ((RowNode)d3).baij();
        }
        // Both operands of & are evaluated. When x is set and the anchor is a last child, the
        // partner becomes the row of d's previous sibling.
        if (d3.IsLastChild() & x)
        {
            d2 = d.GetPreviousSibling().GetRow();
        }
        return eiqa(d3, d2, x);
    }

    internal override bool IsMergedCellBoundary(LayoutCell d)
    {
        // Only a row directly under a column can take this path. When all five checks pass, the
        // answer is whether the acsk().bwxv() row is a last child; otherwise the base decides.
        if (d.Kind() == DocumentPartKinds.Row && d.Parent().Kind() == DocumentPartKinds.Column)
        {
            RowNode row = (RowNode)d;
            if (row.GetDocumentNode().dleb() && row.GetParagraphStyle().actf() && !row.IsLastChild() && !row.bajd() && row.GetTableStyle().bwxu().bwxz())
                return row.GetParagraphStyle().acsk().bwxv().IsLastChild();
        }
        return base.IsMergedCellBoundary(d);
    }

    /// <summary>
    /// Climbs from d to the outermost column-owned entity whose parent is still e; a node that
    /// cannot climb further is returned itself.
    /// </summary>
    private LayoutCell FindAnchor(LayoutCell d, LayoutItem4 e)
    {
        if (d.Kind() == DocumentPartKinds.Line)
        {
            ParagraphContext paragraph = (ParagraphContext)d;
            // A line in a dleb() document stops at itself when its container counts as continued.
            if (paragraph.GetDocumentNode().dleb() && IsContinuedInScope(eipz, paragraph.bdbl()))
                return paragraph;
            ParagraphContext d2 = paragraph.bdbl().dnfy();
            // Otherwise the climb restarts from the container's dnfy() paragraph, or from e.cqvl()
            // when that paragraph has a different parent.
            d = (object)d2.Parent() == (object)e ? d2 : (LayoutCell)e.cqvl();
        }
        else
        {
            RowNode row = (RowNode)d;
            if (row.GetLayoutDocument().GetDocumentNode().dleb() && e.Kind() == DocumentPartKinds.Column)
            {
                // Row case: flag is true when the row is bajd() and the ydp() entity of its style
                // chain has a parent other than e.
                bool flag = row.bajd() && (object)row.GetTableStyle().GetParagraphStyle().acsl().ydp().Parent() != (object)e;
                // Both sides of | are evaluated; the row stops here unless it ends the story and
                // flag is false.
                if (!row.EndsStory() | flag)
                    return row;
            }
        }
        // Each recursion moves one owning entity up, so the climb ends once the chain leaves e or
        // reaches an entity that is not column-owned.
        LayoutCell c = GetParentEntity(d);
        if (c == null || (object)c.Parent() != (object)e)
            return d;
        if (!IsOwnedByColumn(c))
            return d;
        return FindAnchor(c, e);
    }

    /// <summary>
    /// d is the anchor, e the partner and x the start cell; a dleb() document accepts any range.
    /// </summary>
    private bool CanSelectRange(LayoutCell d, LayoutCell e, LayoutCell x)
    {
        if (d.GetDocumentNode().dleb())
        {
            return true;
        }
        // A Line anchor fails only when the partner is also a Line whose bdcw() is true.
        if (d.Kind() == DocumentPartKinds.Line)
        {
            return !(e.Kind() == DocumentPartKinds.Line && ((ParagraphContext)e).bdcw());
        }
        // When partner and start are rows whose grandparents both differ from the anchor's, the
        // range is allowed only if the anchor row is not fully inside its column.
        if (e.Kind() == DocumentPartKinds.Row && x.Kind() == DocumentPartKinds.Row && d.GetParent().GetParent() != e.GetParent().GetParent() && d.GetParent().GetParent() != x.GetParent().GetParent())
        {
            return !IsRowFullyInColumn((RowNode)d);
        }
        if (e.Kind() == DocumentPartKinds.Row)
        {
            return true;
        }
        // IsInsideContainer throws for kinds other than Row and Line, so at this point the anchor
        // is a Row and the partner a Line.
        RowNode row = (RowNode)d;
        ParagraphStyle style = row.GetTableStyle().GetParagraphStyle();
        DocumentNode owner = row.Parent().FirstChild().GetParent().GetParent();
        ColumnNode t = (ColumnNode)row.FindAncestor(DocumentPartKinds.Column);
        // Rejected only when the style equals the grandparent of the parent's first child, its
        // acsl().bwxw() is a first child, and the column's eiwx() holds.
        return (object)style != (object)owner || !style.acsl().bwxw().IsFirstChild() || !t.eiwx();
    }

    /// <summary>
    /// Returns false when the first and last paragraphs, dnfy() and dnga(), are the same object or
    /// dnge().bhyq() holds. It also returns false when bhyr() holds, those paragraphs have
    /// different parents and the column's eiwl().cqvn() holds.
    /// </summary>
    private static bool IsContinuedInScope(LayoutItem4 d, ContainerNode4 e)
    {
        if ((object)e.dnfy() == (object)e.dnga())
        {
            return false;
        }
        if (e.dnge().bhyq())
        {
            return false;
        }
        if (e.dnge().bhyr() && (object)e.dnfy().Parent() != (object)e.dnga().Parent() && (d as ColumnNode).eiwl().cqvn())
        {
            return false;
        }
        // With bhyt(), more than three consecutive paragraphs parented by e are required; for
        // example, four yield true and three yield false.
        if (e.dnge().bhyt())
        {
            int x = 0;
            ParagraphContext paragraph = e.dnfy();
            while (paragraph != null && (object)paragraph.GetParent() == (object)e)
            {
                x++;
                if (x > 3)
                {
                    return true;
                }
                paragraph = paragraph.bdbn();
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Fails at once when the column's cqvl() is not column-owned, then walks up parent entities
    /// while they stay in column t.
    /// </summary>
    private bool IsRowFullyInColumn(RowNode d)
    {
        ColumnNode t = (ColumnNode)d.Parent();
        if (!IsOwnedByColumn(t.cqvl()))
            return false;
        LayoutCell d2 = GetParentEntity(d);
        while (d2 != null && (object)d2.Parent() == (object)t)
        {
            // A non-owned Line fails. A non-owned Row fails only when its parent is azwt(). Owned
            // entities are passed over, and reaching the end of the chain means true.
            if (!IsOwnedByColumn(d2))
            {
                DocumentPartKinds kind = d2.Kind();
                switch (kind)
                {
                    case DocumentPartKinds.Row:
                        if (d2.GetParent().azwt())
                            return false;
                        break;
                    case DocumentPartKinds.Line:
                        return false;
                }
            }
            d2 = GetParentEntity(d2);
        }

        return true;
    }

    private bool IsLineSelectable(LayoutCell d)
    {
        if (d.Kind() != DocumentPartKinds.Line)
        {
            return true;
        }
        // Both operands of & are evaluated; a line fails only when it is not column-owned and its
        // container's dngr() is set.
        bool restricted = ((ContainerNode4)d.GetParent()).dngr();
        if (!IsOwnedByColumn(d) & restricted)
        {
            return false;
        }
        return true;
    }

    private bool IsValidStart(LayoutCell d, LayoutCell e)
    {
        if (!IsOwnedByColumn(d))
        {
            return false;
        }
        if (d.Kind() == DocumentPartKinds.Line && !d.EndsStory())
        {
            return false;
        }
        // The null check on e must stay ahead of IsLineSelectable and baic, which both dereference
        // it.
        if (e == null)
        {
            return false;
        }
        if (!IsLineSelectable(e))
        {
            return false;
        }
        if (e.baic(null))
        {
            return false;
        }
        return true;
    }

    internal static bool IsOwnedByColumn(LayoutCell d)
    {
        // Tests the node against its own parent and throws InvalidOperationException for kinds
        // other than Row and Line.
        return IsInsideContainer(d, d.Parent());
    }

    private static LayoutCell GetParentEntity(LayoutCell d)
    {
        // Uses the azwr() owner of the node's parent; for rows without one it falls back to the
        // owner of the table style's paragraph style.
        DocumentNode owner = d.GetParent().azwr();
        if (owner == null && d.Kind() == DocumentPartKinds.Row)
        {
            owner = ((RowNode)d).GetTableStyle().GetParagraphStyle().azwr();
        }
        if (owner == null)
        {
            return null;
        }
        // A ProtectedColumnBreak owner maps through acsl().ydp(), while PageSetup and
        // UnprotectedPageBreak owners map through ydp(); any other owner kind throws.
        switch (owner.acsd())
        {
            case NodeOwnerKind.ProtectedColumnBreak:
                return (LayoutCell)((ParagraphStyle)owner).acsl().ydp();
            case NodeOwnerKind.PageSetup:
            case NodeOwnerKind.UnprotectedPageBreak:
                return (LayoutCell)owner.ydp();
        }
        throw new InvalidOperationException("Cannot get parent entity - unknown ERM type");
    }

    private static bool IsInsideContainer(LayoutCell d, CompositeNode5 e)
    {
        switch (d.Kind())
        {
            case DocumentPartKinds.Row:
                return IsRowInsideContainer((RowNode)d, e);
            case DocumentPartKinds.Line:
                return IsSplitParagraph((ParagraphContext)d);
        }
        throw new InvalidOperationException("Invalid node type.");
    }

    private static bool IsSplitParagraph(ParagraphContext d)
    {
        // A line counts as inside when its container's dnge().bhyr() holds and CellMergeBase.eiqa
        // is false for it. The container argument plays no part for lines.
        return d.bdbl().dnge().bhyr() && !CellMergeBase.eiqa(d);
    }

    private static bool IsRowInsideContainer(RowNode d, CompositeNode5 e)
    {
        // When acse().cnao() holds, a Cell container is rejected, and so is a Column container
        // unless actd() holds.
        if (d.GetTableStyle().GetParagraphStyle().acse().cnao())
        {
            if (e.Kind() == DocumentPartKinds.Cell)
            {
                return false;
            }
            if (!d.GetTableStyle().GetParagraphStyle().actd() && e.Kind() == DocumentPartKinds.Column)
            {
                return false;
            }
        }
        // Starts from the table's bwxv() row. Unless the table is azwt(), it steps with baig() to
        // the row whose AsPage() equals d's page.
        RowNode row = d.GetTableStyle().bwxv();
        if (!d.GetTableStyle().azwt())
        {
            BoxInfo page = d.AsPage();
            while (row.AsPage() != page)
            {
                row = row.baig();
            }
        }
        CellNode cell = row.baie();
        // Cells with no children are skipped, so a row holding only empty cells is not inside.
        while (cell != null && cell.HasNoChildren())
        {
            cell = (CellNode)cell.NextEntity();
        }
        if (cell == null)
        {
            return false;
        }
        // A single-row tail at the top of the last column is rejected when the column's first row
        // shares the cell's paragraph style but is not the cell's own row.
        if (!cell.GetDocumentNode().dleb() && cell.GetRow().Parent().Kind() == DocumentPartKinds.Column && cell.GetRow().Parent().IsLastChild() && cell.GetRow().IsFirstChild() && row.NextSibling() == null && row.GetParent().azwt())
        {
            LayoutEntity firstRow = cell.GetColumn().FirstChild() as RowNode;
            if (firstRow != null && (object)cell.Parent() != (object)firstRow && (object)firstRow.GetParagraphStyle() == (object)cell.GetParagraphStyle())
            {
                return false;
            }
        }
        // Recurses into the cell's cqvl() entity with the same container, so the answer comes from
        // the innermost row or line reached.
        return IsInsideContainer(cell.cqvl(), e);
    }
}
