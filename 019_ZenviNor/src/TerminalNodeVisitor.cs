/// <summary>
/// Removes the current node from the reader context.
/// </summary>
internal sealed class TerminalNodeVisitor : NamedReference
{
    /// <summary>
    /// A null reader is ignored rather than throwing.
    /// </summary>
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        reader.RemoveFromContext();
    }
}
