/// <summary>
/// Selection rule over layout nodes. It always accepts columns, and accepts notes only when the
/// enclosing column's marker has exactly one column. A line is accepted only when GetPreviousLine
/// finds a related earlier line and TrySelectRange succeeds from it.
/// </summary>
internal sealed class RevisionFilter : SelectionRuleBase
{
    public RevisionFilter()
    {
    }

    internal override bool Accepts(LayoutNode node)
    {
        switch (node.NodeKind())
        {
            case LayoutElementKinds.Column:
                return true;

            case LayoutElementKinds.Note:
                // The cast assumes every note has a Column ancestor that is a LayoutColumn.
                return ((LayoutColumn) node.GetAncestor(LayoutElementKinds.Column)).GetMarker().GetColumns().GetCount() == 1;

            default:
                return false;
        }
    }

    internal override bool AcceptsLine(StyledNode node, bool includeCells)
    {
        // Anything other than a LayoutNode2 is rejected.
        LayoutNode2 line = node as LayoutNode2;
        if (line == null)
        {
            return false;
        }
        LayoutNode2 previous = this.GetPreviousLine(line);
        if (previous == null)
        {
            return false;
        }
        StyledNode content = line.GetContent();
        // When the earlier line is continued, includeCells is set and the content lies in a cell,
        // the range starts at the cell's first content instead.
        if ((previous.IsContinued() & includeCells) && (content.GetParent().NodeKind() == LayoutElementKinds.Cell))
        {
            content = ((CellNode) content.GetParent()).GetFirstContent();
        }
        return this.TrySelectRange(previous, content, includeCells);
    }

    /// <summary>
    /// Returns null for a paragraph whose format is not linked, for an empty line, or for a line
    /// where IsFieldSupported holds. Otherwise it returns the paragraph's first line when that line
    /// shares this line's parent. Failing that, it returns the parent's previous sibling, or null
    /// if that sibling is not a LayoutNode2.
    /// </summary>
    private LayoutNode2 GetPreviousLine(LayoutNode2 line)
    {
        ParagraphBox box = line.GetParagraphBox();
        if (!box.GetFormat().IsLinked())
        {
            return null;
        }
        if (line.IsEmpty())
        {
            return null;
        }
        if (SelectionRuleBase.IsFieldSupported(line))
        {
            return null;
        }
        LayoutNode2 first = box.GetFirstLine();
        return ((first.GetParent() == line.GetParent()) ? first : (line.GetParent().GetPreviousSibling() as LayoutNode2));
    }
}
