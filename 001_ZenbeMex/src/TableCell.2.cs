/*
 * A row-level node in a table layout tree; it reports NodeKind9.Row. It holds two integer values
 * with PreferredWidth units, two border entities, a merge flag and a cached visibility result. It
 * reaches its cells, neighbouring rows and owning TableLayoutNode through inherited links. Column
 * lookups walk the cells and add up each cell's visual margin. FixVerticalMerges uses these
 * lookups to chain vertically merged cells across rows and copies the first cell's formatting to
 * the rest of each chain.
 */
using ZenbeMex.Tables;
using ZenbeMex.XAttr;

internal sealed class TableCell : LinkedNodeBase
{
    /// <summary>
    /// Also serves as the starting column for FindCellAtColumn, and as the logical index when the
    /// row node is fixed-width.
    /// </summary>
    private int widthValue;
    private PreferredWidth widthUnit;
    /// <summary>
    /// Returned by GetLogicalIndex when the row node is not fixed-width.
    /// </summary>
    private int spacingValue;
    private PreferredWidth spacingUnit;
    private LayoutEntity2 leftBorder;
    private LayoutEntity2 rightBorder;
    private bool merged;
    private bool visible;
    /// <summary>
    /// Set once ComputeVisibility(true) stores a result, and never reset in this class.
    /// </summary>
    private bool visibilityCached;

    public TableCell()
    {
    }

    internal override NodeKind9 GetNodeType()
    {
        return NodeKind9.Row;
    }

    internal override LayoutEntity2 GetLeftBorder()
    {
        return leftBorder;
    }

    internal override void SetLeftBorder(LayoutEntity2 entity)
    {
        leftBorder = entity;
    }

    internal override LayoutEntity2 GetRightBorder()
    {
        return rightBorder;
    }

    internal override void SetRightBorder(LayoutEntity2 entity)
    {
        rightBorder = entity;
    }

    internal int GetWidthValue()
    {
        return widthValue;
    }

    internal void SetWidthValue(int value)
    {
        widthValue = value;
    }

    internal PreferredWidth GetWidthUnit()
    {
        return widthUnit;
    }

    internal void SetWidthUnit(PreferredWidth value)
    {
        widthUnit = value;
    }

    internal int GetSpacingValue()
    {
        return spacingValue;
    }

    internal void SetSpacingValue(int value)
    {
        spacingValue = value;
    }

    internal PreferredWidth GetSpacingUnit()
    {
        return spacingUnit;
    }

    internal void SetSpacingUnit(PreferredWidth value)
    {
        spacingUnit = value;
    }

    /// <summary>
    /// Left and Right swap when the row is right-to-left. Any other alignment passes through, read
    /// a second time from the properties.
    /// </summary>
    internal TableAlignment GetEffectiveAlignment()
    {
        TableAlignment alignment = GetCellProperties().boje();
        return alignment switch
        {
            TableAlignment.Left => IsRightToLeft()
                ? TableAlignment.Right
                : TableAlignment.Left,
            TableAlignment.Right => IsRightToLeft()
                ? TableAlignment.Left
                : TableAlignment.Right,
            _ => GetCellProperties().boje()
        };
    }

    /// <summary>
    /// Zero when there is no row node or when its layout state reports no indent through anep().
    /// </summary>
    internal int GetLeadingIndent()
    {
        if (GetRowNode() == null || !GetRowNode().GetLayoutState().anep())
        {
            return 0;
        }
        return GetRowNode().GetLayoutState().aneo();
    }

    internal bool HasLeadingIndent()
    {
        return GetRowNode() != null && GetRowNode().GetLayoutState().anep();
    }

    internal bool IsLeadingIndentApplied()
    {
        if (GetRowNode() == null)
        {
            return false;
        }
        return GetRowNode().GetLayoutState().anep() && GetRowNode().HasWidthData();
    }

    /// <summary>
    /// Resolution order: a Row entity goes to the row node. With no left border, one is created
    /// through yfb with a new ParagraphNode3. A single shared border is returned directly.
    /// Otherwise the container of the entity's sibling is used when the entity has a next link, and
    /// the left border in all other cases.
    /// </summary>
    internal override CellItem GetCellFor(LayoutEntity2 entity)
    {
        if (LayoutElementKinds.Row == entity.Kind())
        {
            return GetRowNode().ResolveCell(entity);
        }
        if (GetLeftBorder() == null)
        {
            yfb((LayoutEntity2)null, (LayoutEntity2)null, new ParagraphNode3(), true);
            return (CellItem)GetLeftBorder();
        }
        if (GetLeftBorder() == GetRightBorder())
        {
            return (CellItem)GetLeftBorder();
        }
        LayoutEntity2 sibling = entity.clex().dnxd(entity);
        if (entity.NextLink() != null && sibling != null)
        {
            return sibling.GetContainer();
        }
        return (CellItem)GetLeftBorder();
    }

    /// <summary>
    /// Copies the four width and spacing fields and the dnwq() value. Borders, the merge flag and
    /// cached visibility start fresh.
    /// </summary>
    internal override CellClone Clone()
    {
        TableCell copy = new TableCell();
        copy.SetWidthValue(GetWidthValue());
        copy.SetWidthUnit(GetWidthUnit());
        copy.SetSpacingValue(GetSpacingValue());
        copy.SetSpacingUnit(GetSpacingUnit());
        copy.yfb(dnwq());
        return copy;
    }

    /// <summary>
    /// Before detaching, takes the width and spacing fields from the previous row, dnwt(). With no
    /// previous row nothing happens, and the base method isn't called.
    /// </summary>
    internal override void DetachFollowing()
    {
        if (dnwt() == null)
        {
            return;
        }
        TableCell previous = (TableCell)dnwt();
        SetWidthValue(previous.GetWidthValue());
        SetWidthUnit(previous.GetWidthUnit());
        SetSpacingValue(previous.GetSpacingValue());
        SetSpacingUnit(previous.GetSpacingUnit());
        base.DetachFollowing();
    }

    internal TableCellNode GetFirstCell()
    {
        return (TableCellNode)GetFirst();
    }

    internal TableCellNode GetLastCell()
    {
        return (TableCellNode)GetLast();
    }

    [DisplayName]
    internal override TableLayoutNode GetRowNode()
    {
        return (TableLayoutNode)clex();
    }

    internal TableCell GetPreviousCell()
    {
        return (TableCell)dnwt();
    }

    internal TableCell GetNextCell()
    {
        return (TableCell)dnwv();
    }

    internal ParagraphNode3 GetLeftBorderCell()
    {
        return (ParagraphNode3)GetLeftBorder();
    }

    internal ParagraphNode3 GetRightBorderCell()
    {
        return (ParagraphNode3)GetRightBorder();
    }

    internal CellFormatProps GetCellProperties()
    {
        return (CellFormatProps)dnwq();
    }

    internal bool IsFixedWidth()
    {
        return GetCellProperties().bojb() && !GetCellProperties().boiz();
    }

    internal bool HasVerticalMergeStart()
    {
        return GetCellProperties().boja() == VerticalMergeType.First;
    }

    internal TableCellNode GetCellAtColumn(int column)
    {
        return FindCellAtColumn(column, false);
    }

    internal TableCellNode GetCellAtRensaVioact(int column)
    {
        return FindCellAtColumn(column, true);
    }

    /// <summary>
    /// Walks cells from GetFirstCell, starting at widthValue and advancing with GetPreviousNode
    /// while adding each visual margin. Example: with a start of 0 and margins 100 and 200, column
    /// 100 lands on the second cell. Column 150 overshoots to 300 and gives null. A cell flagged by
    /// dnwx() is also dropped.
    /// </summary>
    private TableCellNode FindCellAtColumn(int column, bool exact)
    {
        int position = GetWidthValue();
        TableCellNode cell = GetFirstCell();
        for (; position < column && cell != null; position += cell.GetVisualMargin(), cell = cell.GetPreviousNode())
        {
        }
        if (!(exact ? position == column : position <= column))
        {
            cell = null;
        }
        if (cell != null && cell.dnwx())
        {
            cell = null;
        }
        return cell;
    }

    /// <summary>
    /// Right-to-left is read from the row node's IsFixedWidth(), which also decides which field
    /// GetLogicalIndex returns.
    /// </summary>
    internal bool IsRightToLeft()
    {
        return GetRowNode().IsFixedWidth();
    }

    /// <summary>
    /// Sums Height() over the left border and each entity reached through PreviousLink(), and
    /// returns zero when there is no left border.
    /// </summary>
    internal int GetTotalWidth()
    {
        int total = 0;
        for (LayoutEntity2 entity = GetLeftBorder(); entity != null; entity = entity.PreviousLink())
        {
            total += entity.Height();
        }
        return total;
    }

    internal bool IsMerged()
    {
        return merged;
    }

    internal void SetMerged(bool value)
    {
        merged = value;
    }

    internal ParagraphSectionState GetRowLayout()
    {
        return ((TableCellNode)GetLast()).GetStyle();
    }

    internal bool IsVisible()
    {
        return ComputeVisibility(true);
    }

    /// <summary>
    /// With useCache false, the result is computed fresh and the cache is neither read nor written.
    /// </summary>
    internal bool ComputeVisibility(bool useCache)
    {
        if (useCache && visibilityCached)
        {
            return visible;
        }
        bool result = FormatHelper.axos(this);
        if (useCache)
        {
            visible = result;
            visibilityCached = true;
        }
        return result;
    }

    internal void FixVerticalMerges()
    {
        GetRowNode().EnsureWidths();
        // A cell with no GetPreviousNode has both sibling links cleared and is skipped, so it
        // never joins a merge chain.
        for (TableCellNode cell = GetFirstCell(); cell != null; cell = cell.GetPreviousNode())
        {
            if (cell.GetPreviousNode() == null)
            {
                cell.SetPreviousSibling(null);
                cell.SetNextSibling(null);
                continue;
            }
            TableCellNode start = cell;
            int offset = start.GetOffset();
            // Moves down while the current cell has bfbf() set and the next row has a cell at the
            // same offset with an equal visual margin. Start ends as the lowest such cell.
            while (start.GetCellFormat().bfbf())
            {
                TableCell nextRow = start.Table().GetNextCell();
                if (nextRow == null)
                {
                    break;
                }
                TableCellNode below = nextRow.GetCellAtRensaVioact(offset);
                if (below == null || cell.GetVisualMargin() != below.GetVisualMargin())
                {
                    break;
                }
                start = below;
            }
            start.SetPreviousSibling(null);
            TableCellNode last = start;
            // From that lowest cell, climbs row by row and links each matching bfbf() cell above
            // it through NextSibling and PreviousSibling, so each chain runs from bottom to top.
            for (TableCell row = start.Table().GetPreviousCell(); row != null; row = row.GetPreviousCell())
            {
                TableCellNode above = row.GetCellAtRensaVioact(offset);
                if (above == null || cell.GetVisualMargin() != above.GetVisualMargin() || !above.GetCellFormat().bfbf())
                {
                    break;
                }
                last.SetNextSibling(above);
                above.SetPreviousSibling(last);
                last = above;
            }
            last.SetNextSibling(null);
        }
        // This second pass copies format values from each First-positioned cell with dlhm() set to
        // the rest of its chain and clears their border collection. The loop condition excludes
        // the cell with no GetPreviousNode.
        for (TableCellNode first = GetFirstCell(); first != null && first.GetPreviousNode() != null; first = first.GetPreviousNode())
        {
            if (first.GetPosition() == CellMergeType.First && first.GetCellFormat().dlhm())
            {
                for (TableCellNode member = first; member != null; member = member.GetNextSibling())
                {
                    member.AttachFromParagraph();
                    if (member.GetPreviousSibling() != null)
                    {
                        member.GetCellFormat().bfax(first.GetCellFormat().bfbe());
                        member.GetCellFormat().bfax(first.GetCellFormat().bfay());
                        member.GetCellFormat().bfba(first.GetCellFormat().bfbb());
                        member.GetCellFormat().bfax(first.GetCellFormat().bfax());
                        member.GetCellFormat().bfax(first.GetCellFormat().bfbi());
                        member.GetCellFormat().bfax((BorderCollection2)null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fixed-width rows return widthValue, and all other rows return spacingValue.
    /// </summary>
    internal int GetLogicalIndex()
    {
        if (!GetRowNode().IsFixedWidth())
        {
            return GetSpacingValue();
        }
        return GetWidthValue();
    }
}
