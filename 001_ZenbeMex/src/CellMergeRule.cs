/// <summary>
/// Decides whether a layout cell's paragraph can merge with the paragraph before it, and which
/// layout parts count as column-like.
/// </summary>
internal sealed class CellMergeRule : CellMergeBase
{
    public CellMergeRule()
    {
    }
    internal override bool IsColumnLike(LayoutItem4 item)
    {
        switch (item.aqhq())
        {
            case DocumentPartKinds.Column:
                return true;
            case DocumentPartKinds.Note:
                // A note counts as column-like only when its enclosing column's
                // blbf().dxra().exgo() equals 1.
                ColumnNode column = (ColumnNode)item.aqhz(DocumentPartKinds.Column);
                return column.blbf().dxra().exgo() == 1;
            default:
                return false;
        }
    }
    internal override bool IsMergeableWith(LayoutCell cell, bool checkRow)
    {
        ParagraphContext paragraph = cell as ParagraphContext;
        if (paragraph == null)
        {
            return false;
        }

        ParagraphContext previous = this.FindPreviousParagraph(paragraph);
        if (previous == null)
        {
            return false;
        }

        LayoutCell target = paragraph.bdbn();
        // When the previous paragraph reports dicq() and rows are being checked, a target whose
        // parent is a cell is widened to that cell's row before the base eiqa comparison.
        if (previous.dicq() & checkRow && target.aqhs().aqhq() == DocumentPartKinds.Cell)
        {
            target = ((CellNode)target.aqhs()).GetRow();
        }

        return eiqa(previous, target, checkRow);
    }

    /// <summary>
    /// Returns null, which blocks merging, when the container's dnge().bhyq() check fails, when
    /// dict() is set, or when eiqa(paragraph) holds.
    /// </summary>
    private ParagraphContext FindPreviousParagraph(ParagraphContext paragraph)
    {
        ContainerNode4 container = paragraph.bdbl();
        if (!container.dnge().bhyq())
        {
            return null;
        }

        if (paragraph.dict())
        {
            return null;
        }

        if (eiqa(paragraph))
        {
            return null;
        }

        // The container's first paragraph is used if it has the same parent; otherwise the
        // parent's byda() is used, and anything that is not a ParagraphContext becomes null.
        ParagraphContext first = container.dnfy();
        if (first.aqhs() == paragraph.aqhs())
        {
            return first;
        }

        return paragraph.aqhs().byda() as ParagraphContext;
    }
}
