/// <summary>
/// Steps through layout lines starting from a comment field's node and keeps a running vertical
/// offset. A row node is replaced by the first line of its visible paragraph box. If there is no
/// such box, or the box's first line passes the CharWidths.awqj check, the cursor stays empty at
/// the start and stops at later rows. Call MoveNextRow before reading the current line or the
/// offsets.
/// </summary>
internal sealed class NodeCursor3
{
    private readonly LayoutNode2 firstLine;

    private LayoutNode2 currentLine;

    private int offset;

    internal NodeCursor3(CommentFieldInfo info)
    {
        StyledNode node = info.ahvb();
        if (node.Kind() == LayoutElementKinds.Row)
        {
            ParagraphBox box = TableHelper2.FindVisibleNode(((ParagraphNode3)(object)node).cxis().bgpu());
            if (box != null && !CharWidths.awqj(box.GetFirstLine().dhfd().fjwy))
            {
                firstLine = box.GetFirstLine();
            }
        }
        else
        {
            firstLine = (LayoutNode2)(object)node;
        }
    }

    /// <summary>
    /// The first call sets the offset to the first line's Top. Each later call adds the previous
    /// line's Height; for example, top 100 and height 20 give an offset of 120 for the second line.
    /// </summary>
    internal bool MoveNextRow()
    {
        if (firstLine == null)
        {
            return false;
        }
        if (currentLine == null)
        {
            currentLine = firstLine;
            offset = currentLine.Top();
        }
        else
        {
            LayoutEntity2 next = currentLine.NextSibling();
            int height = currentLine.Height();
            if (next == null)
            {
                return false;
            }
            if (next.Kind() == LayoutElementKinds.Row)
            {
                ParagraphBox box = TableHelper2.FindVisibleNode(((ParagraphNode3)(object)next).cxis().bgpu());
                if (box == null || CharWidths.awqj(box.GetFirstLine().dhfd().fjwy))
                {
                    return false;
                }
                currentLine = box.GetFirstLine();
            }
            else
            {
                currentLine = (LayoutNode2)(object)next;
            }
            offset += height;
        }
        return true;
    }

    /// <summary>
    /// Advances until MoveNextRow returns false, leaving the last line reached as current.
    /// </summary>
    internal void Drain()
    {
        do
        {
        }
        while (MoveNextRow());
    }

    internal LayoutNode2 GetCurrent()
    {
        return currentLine;
    }

    internal int GetStartOffset()
    {
        return offset;
    }

    /// <summary>
    /// Needs a current line, so it is valid only after MoveNextRow has returned true at least once.
    /// </summary>
    internal int GetEndOffset()
    {
        return offset + currentLine.Height();
    }
}
