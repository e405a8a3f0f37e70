/// <summary>
/// Writes style and text notes of nodes.
/// </summary>
internal sealed class TextNoteWriter
{
    private readonly ConversionContext context;

    internal TextNoteWriter(ConversionContext context)
    {
        this.context = context;
    }

    /// <summary>
    /// Writes an empty string, then a formatted line holding the note that the context's writer
    /// returns for the node's value under a fixed key. A node without that value takes its parent's
    /// and stores it on itself. A node with neither value writes nothing.
    /// </summary>
    internal void AppendStyleNote(NodeBase5 node, PayloadWriter6 writer)
    {
        if (node == null)
        {
            return;
        }

        if (writer == null)
        {
            return;
        }

        string inherited = string.Empty;
        // Only a parent that is a VisitableNode2 can supply an inherited value.
        VisitableNode2 parent = node.GetParent() as VisitableNode2;
        if (parent != null && parent.GetExtendedData().dnbk() > 0 && parent.GetExtendedData().dnbf(ResourceStrings2.GetString(-923305194)))
        {
            inherited = parent.GetExtendedData()[ResourceStrings2.GetString(-923305194)];
        }

        string value = string.Empty;
        if (node.GetExtendedData().dnbk() > 0 && node.GetExtendedData().dnbf(ResourceStrings2.GetString(-923305194)))
        {
            value = node.GetExtendedData()[ResourceStrings2.GetString(-923305194)];
        }

        if (string.IsNullOrEmpty(value))
        {
            if (string.IsNullOrEmpty(inherited))
            {
                return;
            }

            value = inherited;
            // Because the inherited value is stored on the node, a later AppendTextNote call for
            // this node finds it and writes its line.
            node.GetExtendedData().dnbg(ResourceStrings2.GetString(-923305194), value);
        }

        ContentNote note = this.context.GetWriter().einw(value);
        writer.WriteString(string.Empty);
        writer.WriteString(string.Format(ResourceStrings2.GetString(-922785058), note.evnm()));
    }

    /// <summary>
    /// Writes an empty string and then a fixed line, but only when the node itself holds a
    /// non-empty value under the same key that AppendStyleNote uses. Unlike that method, it never
    /// looks at the parent.
    /// </summary>
    internal void AppendTextNote(NodeBase5 node, PayloadWriter6 writer)
    {
        if (node == null)
        {
            return;
        }

        if (writer == null)
        {
            return;
        }

        // dnbk() must be above zero before dnbf is asked about the key.
        if (node.GetExtendedData().dnbk() <= 0)
        {
            return;
        }

        if (!node.GetExtendedData().dnbf(ResourceStrings2.GetString(-923305194)))
        {
            return;
        }

        if (string.IsNullOrEmpty(node.GetExtendedData()[ResourceStrings2.GetString(-923305194)]))
        {
            return;
        }

        writer.WriteString(string.Empty);
        writer.WriteString(ResourceStrings2.GetString(-922785109));
    }
}
