/*
 * Computes rectangles and a vertical span for the border area of one table row from three inputs:
 * the row's size, the edge amounts returned by row.dhfh(), and the border lines of the table
 * format reached through row.dhez(). The border getters return either a line from that format or
 * BorderLine.cade, depending on contiguity, story starts and ends, mergeable neighbouring rows and
 * leading main-text content. The bounds methods widen left and right by the border widths and trim
 * top and bottom unless a neighbouring row shares that edge. The only state is the row given at
 * construction, and every call reads it fresh.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using ZenbeMex;
using ZenbeMex.Drawing;
using ZenbeMex.Layout;
using ZenbeMex.Lists;
using ZenbeMex.Shaping;
using ZenbeMex.Tables;
using ZenbeMex.XAttr;
using Bitmap = System.Drawing.Bitmap;
using RectangleF = System.Drawing.RectangleF;

/// <summary>
/// Computes the border area and the area inside the border for table rows and cells.
/// </summary>
internal sealed class TableCellLayout2
{
    [LinkAttribute]
    private readonly LayoutNode2 row;

    /// <summary>
    /// Creates a new instance for the given row.
    /// </summary>
    internal TableCellLayout2(LayoutNode2 row)
    {
        this.row = row;
    }

    /// <summary>
    /// Computes the bounds of the area of the entire table row including its borders 
    /// and adjusts for horizontal border of the row and top and bottom border of the first and last cell resp.
    /// </summary>
    internal Rectangle GetInnerBounds()
    {
        // The offset is zero or negative, so left sits outside it by the converted left width plus
        // BorderLine.cadz(). For example, offset -10, width 3 and cadz 1 give -14.
        int left = GetHorizontalOffset() - (UnitConverter.dpsf(GetLeftBorder().cadu()) + BorderLine.cadz());
        int right = row.Width() + (UnitConverter.dpsf(GetRightBorder().cadu()) + BorderLine.cadz());
        int top = 0;
        // Top stays 0 when a merged row above shares the border. Otherwise afyg 5, afyh 2 and a
        // border of 3 give top 4.
        if (!SharesBorderWithAdjacentRow(false))
        {
            top += row.dhfh().afyg;
            top += row.dhfh().afyh;
            top -= UnitConverter.dpsf(GetTopBorder().cadu());
        }

        int bottom = row.Height();
        // A trailing merged row keeps its full height here, as it would with a shared bottom
        // border.
        if (!SharesBorderWithAdjacentRow(true) && !IsTrailingMergedRow(row))
        {
            bottom -= row.dhfh().afym;
            bottom -= row.dhfh().afyl;
            bottom += UnitConverter.dpsf(GetBottomBorder().cadu());
        }

        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// Computes the bounds of the area of the entire table row including its borders but not its margins
    /// between the borders and adjusts for horizontal border of the row and top and bottom border of the first and last cell resp.
    /// </summary>
    internal Rectangle GetOuterBounds()
    {
        // Same horizontal rule as the inner bounds, but with the unconverted cady() width.
        int left = GetHorizontalOffset() - (GetLeftBorder().cady() + BorderLine.cadz());
        int right = row.Width() + (GetRightBorder().cady() + BorderLine.cadz());
        bool e = GetTable().GetFormat().ddef().awhe();
        // When the format flag is set, an edge whose border lacks cadx() is left at the row's
        // outer edge.
        int top = IsAdjacentRowPresent(false) || (e && !GetTopBorder().cadx()) ? 0 : row.dhfh().afyg;
        int bottom = row.Height() - (IsAdjacentRowPresent(true) || IsTrailingMergedRow(row) || (e && !GetBottomBorder().cadx())
                         ? 0
                         : row.dhfh().afym);
        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    internal Span GetVerticalSpan()
    {
        // The opposite of the flag used in GetOuterBounds. When it is false, both edges move
        // inward whatever the borders report.
        bool isWrongUserBorderColor = !GetTable().GetFormat().ddef().awhe();

        int top = 0;
        int bottom = row.Height();
        if (GetTopBorder().cadx() || isWrongUserBorderColor)
        {
            top = row.dhfh().afyg;
        }

        if (GetBottomBorder().cadx() || isWrongUserBorderColor)
        {
            if (!SharesBorderWithAdjacentRow(true))
            {
                bottom -= row.dhfh().afym;
            }

            if (IsTrailingMergedRow(row))
            {
                // Replaces the bottom computed above, measuring from afyv() instead of the row
                // height.
                bottom = row.dhfh().afyv() - row.dhfh().afym;
            }
        }

        return new Span(top, bottom);
    }

    internal BorderLine GetLeftBorder()
    {
        // Side lines come from the table format only when HasSideBorders allows them.
        if (!HasSideBorders())
            return BorderLine.cade;

        return GetTable().GetFormat().ddeh()[BorderType.Left];
    }

    internal BorderLine GetRightBorder()
    {
        if (!HasSideBorders())
            return BorderLine.cade;

        return GetTable().GetFormat().ddeh()[BorderType.Right];
    }

    internal BorderLine GetTopBorder()
    {
        if (row.dhez().IsContiguous())
            return BorderLine.cade;

        if (!row.dhfz())
            return BorderLine.cade;

        if (HasLeadingMainTextEntity(row))
            return BorderLine.cade;

        // When a merged row lies above, the horizontal line of the table from dnwv() is used
        // instead of this table's top line.
        if (IsAdjacentRowPresent(false))
            return ((ParagraphBox) GetTable().dnwv()).GetFormat().ddeh()[BorderType.Horizontal];
        return GetTable().GetFormat().ddeh()[BorderType.Top];
    }

    internal BorderLine GetBottomBorder()
    {
        if (row.dhez().IsContiguous())
            return BorderLine.cade;

        if (!row.EndsStory())
            return BorderLine.cade;

        if (IsAdjacentRowPresent(true))
            return BorderLine.cade;

        if (HasLeadingMainTextEntity(row))
            return BorderLine.cade;

        // A last cell whose borders equal the table's borders suppresses the row's bottom line.
        if (IsLastCellBorderOverridden())
            return BorderLine.cade;
        return GetTable().GetFormat().ddeh()[BorderType.Bottom];
    }

    private bool HasSideBorders()
    {
        if (row.dhez().IsContiguous())
            return false;

        LayoutEntity parentRunsOwner = row.dhfq();

        if (parentRunsOwner == null)
            return false;

        if (IsMainTextStory(parentRunsOwner))
            return false;

        // Owners of any other kind get side borders. For these two kinds, the row must be both a
        // start and an end marker.
        if (parentRunsOwner.EntityKind != 21788 && parentRunsOwner.EntityKind != 21779)
            return true;

        if (row.IsEndMarker() && row.IsStartMarker())
            return true;

        return false;
    }

    private static bool HasLeadingMainTextEntity(LayoutNode2 node)
    {
        SectionBoundaryElement lastParagraph = null;

        // Walks down the first-child chain. Kind-0 nodes are passed over, and the first one that
        // is a SectionBoundaryElement is remembered. Collapsed nodes, and flagged nodes accepted
        // by that element's cqtl, are also passed over. Any other node ends the walk with false.
        for (LayoutEntity n = node.dhfd(); n != null; n = n.GetFirstChild())
        {
            if (IsMainTextStory(n))
                return true;
            if (n.EntityKind == 0)
            {
                if (lastParagraph == null)
                    lastParagraph = n as SectionBoundaryElement;
                continue;
            }

            if (n.IsCollapsed() || (lastParagraph != null && n.IsFlagged() && lastParagraph.cqtl(n)))
                continue;

            break;
        }

        return false;
    }

    internal int GetBottomBorderOffset()
    {
        if (IsAdjacentRowPresent(true))
        {
            // When the tables' borders differ, the converted horizontal width replaces the bottom
            // line's width.
            if (!GetTable().HasSameBordersAs())
                return UnitConverter.dpsf(GetTable().GetFormat().ddeh()[BorderType.Horizontal].cadu());
            return GetBottomBorder().cady();
        }

        return GetBottomBorder().cady();
    }

    /// <summary>
    /// Gets a flag indicating whether an adjacent row is present at the bottom or at the top.
    /// </summary>
    internal bool IsAdjacentRowPresent(bool atTop)
    {
        // For atTop the row must end its story. Otherwise it must start a new story. Only then is
        // a merge with the neighbouring table tried.
        if (!(row.EndsStory() & atTop))
        {
            if (!row.StartsNewStory() || atTop)
                return false;
        }

        if (!GetTable().TryMergeWith(atTop))
            return false;

        // A neighbour above is rejected when the entity found from dhfd() has kind 10528.
        return !atTop || NodeNavigator2.bzdh(row.dhfd()).EntityKind != 10528;
    }

    /// <summary>
    /// Checks the last cell for a potential last cell border to draw over the row border.
    /// </summary>
    private bool IsLastCellBorderOverridden()
    {
        if (!HasLeadingMainTextEntity(row.dhfg()))
            return false;

        CellClone cell = ((BoundsInfo) row.dhez().GetSpanParent()).cbra().cdpr();

        return cell != null && cell.ElementType() == NodeKind9.Table &&
               ParagraphBox.AreBordersEqual(row.dhez(), (ParagraphBox) cell);
    }

    private int GetHorizontalOffset()
    {
        // The result is never positive. With dhfz(), an indent of 12 yields -12. Without it, only
        // a negative indent such as -12 passes through.
        if (GetTable().GetFormat().ddep())
            return 0;

        int hrzOffset = GetTable().ComputeIndent();
        if (!row.dhfz())
        {
            if (hrzOffset >= 0)
                return 0;
            return hrzOffset;
        }

        if (hrzOffset <= 0)
            return 0;
        return -hrzOffset;
    }

    private bool SharesBorderWithAdjacentRow(bool atTop)
    {
        if (!IsAdjacentRowPresent(atTop))
            return false;

        // For the top edge, a horizontal line reporting cadx() on this table decides the edge is
        // shared without looking at the neighbour.
        if (atTop && GetTable().GetFormat().ddeh()[BorderType.Horizontal].cadx())
            return true;

        ParagraphBox adjacentTable = (ParagraphBox) (atTop
            ? GetTable().dnwt()
            : GetTable().dnwv());

        if (HasInsideBorders(adjacentTable))
            return true;

        // A neighbour without inside borders still shares the edge when its format flag is false.
        return !adjacentTable.GetFormat().ddef().awhe();
    }

    private static bool HasInsideBorders(ParagraphBox table)
    {
        return table.GetFormat().ddeh()[BorderType.Horizontal].cadx() ||
               table.GetFormat().ddeh()[BorderType.Vertical].cadx();
    }

    private ParagraphBox GetTable()
    {
        return row.dhez();
    }

    private static bool IsTrailingMergedRow(LayoutNode2 r)
    {
        // Requires a story end, at least one merged cell and no next cell after the table.
        return r.EndsStory() && TableHelper2.CountMerged(r) > 0 && TableHelper2.NextCell(r.dhez()) == null;
    }

    private static bool IsMainTextStory(LayoutEntity n)
    {
        return CharWidths.awqm(n.EntityKind) && n.aqxa().yez() == StoryType.MainText;
    }
}
