/*
 * Computes the two edge offsets of a table's cell area from its first and last cells. The first
 * cell supplies the left padding and left border, the last cell the right ones, with the two cells
 * traded when the paragraph style's actm() is true. The result holds a leading span and a trailing
 * span, each pairing a half-border value with a padding-based inset.
 */
using System;

using ZenbeMex;

internal sealed class CellOffsets
{
    private LayoutSpan leadingOffset;

    private LayoutSpan trailingOffset;

    internal CellOffsets()
    {
        SetLeadingOffset(new LayoutSpan(0, 0));
        SetTrailingOffset(new LayoutSpan(0, 0));
    }

    private CellOffsets(int offsetX, int offsetY, int sizeCx, int sizeCy)
    {
        SetLeadingOffset(new LayoutSpan(offsetX, offsetY));
        SetTrailingOffset(new LayoutSpan(sizeCx, sizeCy));
    }

    internal LayoutSpan LeadingOffset()
    {
        return leadingOffset;
    }

    internal void SetLeadingOffset(LayoutSpan value)
    {
        leadingOffset = value;
    }

    internal LayoutSpan TrailingOffset()
    {
        return trailingOffset;
    }

    internal void SetTrailingOffset(LayoutSpan value)
    {
        trailingOffset = value;
    }

    internal static CellOffsets ComputeCellBorders(CellContext table)
    {
        TableCell firstCell = table.bwxr();
        TableCell lastCell = table.bwxs().etnf();
        // When actm() is true the left-side values are read from the last cell and the right-side
        // values from the first.
        if (table.GetParagraphStyle().actm())
        {
            TableCell swapCell = firstCell;
            firstCell = lastCell;
            lastCell = swapCell;
        }

        int leftPadding = firstCell.etnj().aldm();
        int rightPadding = lastCell.etnj().aldp();
        int leftBorder = BorderMeasure.aihx(firstCell, BorderType.Left);
        int rightBorder = BorderMeasure.aihx(lastCell, BorderType.Right);
        int leadingX;
        int trailingX;
        int leadingY;
        int trailingY;
        // Here the edge values come from table-level data and the inset adds twice bwxo() to the
        // full padding and border, e.g. bwxo() 10, padding 108, border 20 gives 20 + 108 + 20 =
        // 148.
        if (table.bwxq())
        {
            leadingX = table.GetDocumentNode().dleb() ? (leftBorder / 2) : (table.bwxx().eflf()[BorderType.Left].durh() / 2);
            trailingX = table.bwxx().eflf()[BorderType.Right].durh() / 2;
            int spacing = table.bwxo() * 2;
            leadingY = spacing + leftPadding + leftBorder;
            trailingY = spacing + rightPadding + rightBorder;
        }
        else
        {
            // Halves use integer division, so a border of 15 gives 7; the inset is the larger of
            // padding and half border, e.g. padding 108 and border 20 gives max(108, 10) = 108.
            leadingX = leftBorder / 2;
            trailingX = rightBorder / 2;
            leadingY = Math.Max(leftPadding, leftBorder / 2);
            trailingY = Math.Max(rightPadding, rightBorder / 2);
        }

        return new CellOffsets(leadingX, leadingY, trailingX, trailingY);
    }
}
