using System;
using System.Collections.Generic;

/// <summary>
/// Base for building a table's border layout. The constructor collects border segments that pass
/// allk() from two block collections and gets the cell list from the source. Subclasses implement
/// Build using the helpers here: cell rectangles, the widest border in an area, a shading fallback
/// and per-cell border widths. Segments and cells are computed once in the constructor and are not
/// refreshed.
/// </summary>
internal abstract class TableBorderLayout
{
    internal TableBorderLayout(BoxInfo source)
    {
        this.source = source;
        segments = CollectBorderSegments();
        cells = this.source.epqf(this.source.epqr(), this.source.epqs());
    }

    internal abstract void Build();

    internal static bool IsMergedEnd(ColumnNode column)
    {
        ColumnNode next = column.eiwk();
        // Skips following siblings under the same parent while bydd() holds. The result is true if
        // the walk reaches null or a node with a different parent.
        while (next != null && next.eiwj() == column.eiwj() && next.bydd())
        {
            next = next.eiwk();
        }
        return next == null || next.eiwj() != column.eiwj();
    }

    internal System.Drawing.Rectangle GetCellRectangle(ColumnNode column, int bottom)
    {
        ColumnNode parent = column.eiwj();
        ColumnNode previous = column.eiwl();
        // The left edge is the previous sibling's Right() if it shares the parent, and 0
        // otherwise. With previous Right 100, Y 20, bottom 80 and right 250, the rectangle is
        // (100, 20, 150, 60).
        int left = ((previous == null || previous.eiwj() != parent) ? 0 : previous.Right());
        int right = (IsMergedEnd(column) ? column.eiwm().Right() : column.Right());
        return new System.Drawing.Rectangle(left, column.Y(), right - left, bottom - column.Y());
    }

    internal int GetMaxBorderWidth(System.Drawing.Rectangle area)
    {
        int maxWidth = 0;
        foreach (EditContext segment in GetBorderSegments())
        {
            if (area.IntersectsWith(segment.allr(true).dguo()))
            {
                // Only segments whose rectangle meets the area count, and the result is 0 when
                // none do.
                maxWidth = Math.Max(maxWidth, segment.allq().dguw());
            }
        }
        return maxWidth;
    }

    internal LayoutEntity ResolveShading(LayoutEntity primary, LayoutEntity fallback)
    {
        ParagraphContext paragraph = primary as ParagraphContext;
        // A paragraph context for which NodeTypes.adzr holds is replaced by the fallback. Any
        // other entity, including a non-paragraph, is returned unchanged.
        if (paragraph != null && NodeTypes.adzr(paragraph.bdbp().fkvs))
        {
            return fallback;
        }
        return primary;
    }

    internal List<EditContext> GetBorderSegments()
    {
        return segments;
    }

    internal BoxInfo GetSourceTable()
    {
        return source;
    }

    internal List<ColumnNode> GetCells()
    {
        return cells;
    }

    internal bool IsRightToLeft()
    {
        return source.GetDocumentNode().dleb();
    }

    private List<EditContext> CollectBorderSegments()
    {
        List<EditContext> list = new List<EditContext>();
        AddSegments(list, source.eprb(false));
        AddSegments(list, source.epqo(false));
        return list;
    }

    private void AddSegments(List<EditContext> target, BlockCollection blocks)
    {
        // A null collection adds nothing.
        if (blocks == null)
        {
            return;
        }
        foreach (EditContext segment in blocks)
        {
            if (segment.allk())
            {
                target.Add(segment);
            }
        }
    }

    internal int GetCellBorderWidth(ColumnNode column)
    {
        int width = 0;
        // Sums the heights of blbd() and blbe(), and an absent one adds 0.
        if (column.blbd() != null)
        {
            width += column.blbd().Height();
        }
        if (column.blbe() != null)
        {
            width += column.blbe().Height();
        }
        return width;
    }

    internal static bool IsNotBottomFootnote(ColumnNode column)
    {
        // True when blbd() is null, dleb() holds, or the position is anything other than
        // BottomOfPage.
        return column.blbd() == null || column.GetDocumentNode().dleb() || column.blbf().dxra().exhl() != ZenbeMex.Notes.FootnotePosition.BottomOfPage;
    }

    private readonly BoxInfo source;

    private readonly List<EditContext> segments;

    private readonly List<ColumnNode> cells;
}
