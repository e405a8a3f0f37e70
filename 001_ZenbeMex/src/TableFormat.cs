/*
 * Holds the formatting of one table row: left and right indents with their preferred widths, the
 * first and last of its cell formats, and a cached layout-validity result. Rows are linked as
 * previous and next nodes under a parent row layout node, and their cell layout nodes run from
 * head to tail. Cell lookups walk cell widths starting from the left indent. NormalizeCells uses
 * those lookups on adjacent rows to chain vertically merged cells and copy the first cell's
 * formatting down each chain. Spacing, alignment and indent choice read the parent row's format
 * and its bidi setting.
 */
using ZenbeMex.Tables;
using ZenbeMex.XAttr;

/// <summary>
/// Holds the indents of a table row, its cells and the vertical merging between the cells of adjacent rows.
/// </summary>
internal sealed class TableFormat : DoublyLinkedNode
{
    /// <summary>
    /// The left indent is the starting position from which FindCell adds up cell widths.
    /// </summary>
    private int mLeftIndent;
    private PreferredWidth mLeftIndentWidth;
    private int mRightIndent;
    private PreferredWidth mRightIndentWidth;
    /// <summary>
    /// These are the ends of the cell format list; GetCellFor creates the first entry when the list
    /// is empty.
    /// </summary>
    private DocumentNode2 mFirstCell;
    private DocumentNode2 mLastCell;
    private bool mCachedFlag;
    /// <summary>
    /// mIsLayoutValid is meaningful only once mIsLayoutValidComputed is true, and the shown code
    /// never clears either flag.
    /// </summary>
    private bool mIsLayoutValid;
    private bool mIsLayoutValidComputed;

    public TableFormat()
    {
    }

    internal override NodeKind4 GetObjectType()
    {
        return NodeKind4.RowFormat;
    }

    internal override DocumentNode2 GetFirstCell()
    {
        return mFirstCell;
    }

    internal override void SetFirstCell(DocumentNode2 value)
    {
        mFirstCell = value;
    }

    internal override DocumentNode2 GetLastCell()
    {
        return mLastCell;
    }

    internal override void SetLastCell(DocumentNode2 value)
    {
        mLastCell = value;
    }

    internal int GetLeftIndent()
    {
        return mLeftIndent;
    }

    internal void SetLeftIndent(int value)
    {
        mLeftIndent = value;
    }

    internal PreferredWidth GetLeftIndentWidth()
    {
        return mLeftIndentWidth;
    }

    internal void SetLeftIndentWidth(PreferredWidth value)
    {
        mLeftIndentWidth = value;
    }

    internal int GetRightIndent()
    {
        return mRightIndent;
    }

    internal void SetRightIndent(int value)
    {
        mRightIndent = value;
    }

    internal PreferredWidth GetRightIndentWidth()
    {
        return mRightIndentWidth;
    }

    internal void SetRightIndentWidth(PreferredWidth value)
    {
        mRightIndentWidth = value;
    }

    /// <summary>
    /// Gets the alignment, mirrored for right-to-left rows.
    /// </summary>
    internal TableAlignment GetAlignment()
    {
        // Left and Right are swapped for right-to-left rows, so Left in a bidi row returns Right.
        // Any other alignment value is returned as stored.
        TableAlignment alignment = GetCellProperties().GetAlignment();
        TableAlignment result;
        switch (alignment)
        {
            case TableAlignment.Left:
                result = IsRightToLeft() ? TableAlignment.Right : TableAlignment.Left;
                break;
            case TableAlignment.Right:
                result = IsRightToLeft() ? TableAlignment.Left : TableAlignment.Right;
                break;
            default:
                result = GetCellProperties().GetAlignment();
                break;
        }
        return result;
    }

    internal int GetSpacing()
    {
        // Returns 0 when there is no parent row or its format has no cell spacing, so callers
        // always get a number.
        if (GetRow() == null || !GetRow().GetRowFormat().HasCellSpacing())
        {
            return 0;
        }
        return GetRow().GetRowFormat().GetCellSpacing();
    }

    internal bool HasSpacing()
    {
        return GetRow() != null && GetRow().GetRowFormat().HasCellSpacing();
    }

    internal bool IsSpacingApplied()
    {
        if (GetRow() == null)
        {
            return false;
        }
        // Unlike HasSpacing, this also requires the parent row to allow spacing.
        return GetRow().GetRowFormat().HasCellSpacing() && GetRow().AllowsSpacing();
    }

    /// <summary>
    /// The cell format is chosen in this order: a row node is delegated to the parent row. With no
    /// cells, a new CellLayoutInfo is inserted and returned. With exactly one cell, that cell is
    /// returned. Otherwise the matching node's fill options are used when the node has a previous
    /// sibling and a match exists, and the first cell is used in every other case.
    /// </summary>
    internal override FillOptions GetCellFor(DocumentNode2 node)
    {
        if (LayoutNodeKind.Row == node.GetKind())
        {
            return GetRow().GetCellFor(node);
        }
        if (GetFirstCell() == null)
        {
            // A lookup on an empty format therefore changes it, and later calls return the
            // inserted cell.
            InsertNode((DocumentNode2) null, (DocumentNode2) null, (DocumentNode2) new CellLayoutInfo(), true);
            return (FillOptions) GetFirstCell();
        }
        if (object.ReferenceEquals(GetFirstCell(), GetLastCell()))
        {
            return (FillOptions) GetFirstCell();
        }
        DocumentNode2 matching = node.GetParentNode().FindMatching(node);
        if (node.GetPrevious() != null && matching != null)
        {
            return matching.GetFillOptions();
        }
        return (FillOptions) GetFirstCell();
    }

    internal override ICloneable CloneFormat()
    {
        // The clone gets the indents, widths and attributes only; its cell list, cached flag and
        // validity cache start at their defaults.
        TableFormat clone = new TableFormat();
        clone.SetLeftIndent(GetLeftIndent());
        clone.SetLeftIndentWidth(GetLeftIndentWidth());
        clone.SetRightIndent(GetRightIndent());
        clone.SetRightIndentWidth(GetRightIndentWidth());
        clone.ReplaceRange(GetAttributes());
        return clone;
    }

    internal override void RemoveSuccessors()
    {
        if (GetPrevious() == null)
        {
            // Without a previous row it returns without calling the base method and keeps its own
            // indents.
            return;
        }
        TableFormat previous = (TableFormat) GetPrevious();
        SetLeftIndent(previous.GetLeftIndent());
        SetLeftIndentWidth(previous.GetLeftIndentWidth());
        SetRightIndent(previous.GetRightIndent());
        SetRightIndentWidth(previous.GetRightIndentWidth());
        // The indents and widths are taken from the previous row before the base removal runs.
        base.RemoveSuccessors();
    }

    internal CellLayoutNode GetFirstCellNode()
    {
        return (CellLayoutNode) GetHead();
    }

    internal CellLayoutNode GetLastCellNode()
    {
        return (CellLayoutNode) GetTail();
    }

    [XamlNotVisible]
    internal override RowLayoutNode GetRow()
    {
        return (RowLayoutNode) GetParentNode();
    }

    internal TableFormat GetPreviousRow()
    {
        return (TableFormat) GetPrevious();
    }

    internal TableFormat GetNextRow()
    {
        return (TableFormat) GetNext();
    }

    internal CellLayoutInfo GetFirstCellProps()
    {
        return (CellLayoutInfo) GetFirstCell();
    }

    internal CellLayoutInfo GetLastCellProps()
    {
        return (CellLayoutInfo) GetLastCell();
    }

    internal RowLayoutProperties GetCellProperties()
    {
        // The attributes must be RowLayoutProperties, or this cast throws.
        return (RowLayoutProperties) base.GetAttributes();
    }

    internal bool IsPreferredWidthAuto()
    {
        // Counts as auto only when auto-fit is on and no explicit width is set.
        return GetCellProperties().IsAutoFit() && !GetCellProperties().HasWidth();
    }

    internal bool HasFixedLayout()
    {
        return GetCellProperties().GetLayoutType() == TableLayoutKind.Fixed;
    }

    internal CellLayoutNode FindCellAt(int position)
    {
        return FindCell(position, false);
    }

    internal CellLayoutNode FindCellExact(int position)
    {
        return FindCell(position, true);
    }

    private CellLayoutNode FindCell(int position, bool isExact)
    {
        // Example: with a left indent of 100 and cells 200 and 300 wide, position 100 gives the
        // first cell, 300 gives the second, and 250 gives null, because the sum jumps from 100 to
        // 300.
        int currentPosition = GetLeftIndent();
        CellLayoutNode cell = GetFirstCellNode();
        while (currentPosition < position && cell != null)
        {
            // The width is added before moving on, so the cell reached is the one that starts at
            // the accumulated position.
            currentPosition += cell.GetWidth();
            cell = cell.GetNext();
        }
        if (!(isExact ? currentPosition == position : currentPosition <= position))
        {
            cell = null;
        }
        // A hidden cell at the position yields null, not the next visible cell.
        if (cell != null && cell.IsHidden())
        {
            cell = null;
        }
        return cell;
    }

    internal bool IsRightToLeft()
    {
        return GetRow().IsBidi();
    }

    internal int GetTotalWidth()
    {
        int totalWidth = 0;
        // Sums cell widths only, without the indents, and gives 0 when there are no cells.
        for (DocumentNode2 cell = GetFirstCell(); cell != null; cell = cell.GetNextSibling())
        {
            totalWidth += cell.GetWidth();
        }
        return totalWidth;
    }

    internal bool GetCachedFlag()
    {
        return mCachedFlag;
    }

    internal void SetCachedFlag(bool value)
    {
        mCachedFlag = value;
    }

    internal StoryOwner GetCellBorders()
    {
        // Requires at least one cell node, because a null tail makes the GetOwner call throw.
        return ((CellLayoutNode) GetTail()).GetOwner();
    }

    internal bool IsLayoutValid()
    {
        return ComputeIsValid(true);
    }

    internal bool ComputeIsValid(bool useCache)
    {
        // With useCache, the first CanMergeCell result is stored and returned from then on, even
        // if the row changes later. Passing false always recomputes and leaves the cache
        // untouched.
        if (useCache && mIsLayoutValidComputed)
        {
            return mIsLayoutValid;
        }
        bool isValid = TableLayoutChecks.CanMergeCell(this);
        if (useCache)
        {
            mIsLayoutValid = isValid;
            mIsLayoutValidComputed = true;
        }
        return isValid;
    }

    /// <summary>
    /// Links vertically merged cells of adjacent rows and copies the formatting of the first merged cell to the others.
    /// </summary>
    internal void NormalizeCells()
    {
        // The parent row is normalized before any cell links are rebuilt.
        GetRow().Normalize();
        for (CellLayoutNode cell = GetFirstCellNode(); cell != null; cell = cell.GetNext())
        {
            // The last cell of the row never joins a merge chain; both of its links are cleared.
            if (cell.GetNext() == null)
            {
                cell.SetMergedBelow(null);
                cell.SetMergedAbove(null);
            }
            else
            {
                CellLayoutNode bottom = cell;
                int position = bottom.GetPosition();
                // Walks down through the following rows while the current bottom cell is
                // vertically merged and the next row has a visible cell at the same position with
                // the same width.
                while (bottom.GetFormat().IsVerticallyMerged())
                {
                    TableFormat nextRow = bottom.GetTableFormat().GetNextRow();
                    if (nextRow == null)
                    {
                        break;
                    }
                    CellLayoutNode below = nextRow.FindCellExact(position);
                    if (below == null || cell.GetWidth() != below.GetWidth())
                    {
                        break;
                    }
                    bottom = below;
                }
                bottom.SetMergedBelow(null);
                CellLayoutNode lower = bottom;
                // Walks back up from the bottom and links each pair. It stops at the first row
                // with no same-width, vertically merged cell at the position, so a chain can reach
                // above the cell it started from.
                for (TableFormat row = bottom.GetTableFormat().GetPreviousRow(); row != null; row = row.GetPreviousRow())
                {
                    CellLayoutNode upper = row.FindCellExact(position);
                    if (upper == null || cell.GetWidth() != upper.GetWidth() || !upper.GetFormat().IsVerticallyMerged())
                    {
                        break;
                    }
                    lower.SetMergedAbove(upper);
                    upper.SetMergedBelow(lower);
                    lower = upper;
                }
                // The top of the chain has no cell above it.
                lower.SetMergedAbove(null);
            }
        }

        // Like the first pass, this skips the row's last cell.
        for (CellLayoutNode first = GetFirstCellNode(); first != null && first.GetNext() != null; first = first.GetNext())
        {
            // Only chains that start at a First cell with direct formatting are propagated.
            if (first.GetVerticalMerge() == VerticalMergeKind.First && first.GetFormat().HasDirectFormat())
            {
                for (CellLayoutNode merged = first; merged != null; merged = merged.GetMergedBelow())
                {
                    // Every cell in the chain is reset, and the first cell is reset in the first
                    // iteration, before the cells below copy shading, orientation, fit-text,
                    // padding and vertical alignment from it and have their borders cleared.
                    merged.Reset();
                    if (merged.GetMergedAbove() != null)
                    {
                        merged.GetFormat().Set(first.GetFormat().GetShading());
                        merged.GetFormat().Set(first.GetFormat().GetOrientation());
                        merged.GetFormat().SetFitText(first.GetFormat().GetFitText());
                        merged.GetFormat().Set(first.GetFormat().GetPadding());
                        merged.GetFormat().Set(first.GetFormat().GetVerticalAlignment());
                        merged.GetFormat().Set((BordersFormat) null);
                    }
                }
            }
        }
    }

    internal int GetEffectiveIndent()
    {
        // Left-to-right rows use the right indent, and bidi rows use the left indent.
        if (!GetRow().IsBidi())
        {
            return GetRightIndent();
        }
        return GetLeftIndent();
    }
}
