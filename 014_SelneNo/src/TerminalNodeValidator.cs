/// <summary>
/// Matches only when the store's current node is a button and no node in the chain is a button; the
/// chain starts at store.GetNext() and follows each node's GetNext(). The key argument is not used.
/// </summary>
internal sealed class TerminalNodeValidator : LabeledValue
{
    public override bool IsMatch(IDocumentStore store, string key)
    {
        if (store.GetCurrentNode() == null || store.GetCurrentNode().GetKind() != NodeKind.button)
            return false;
        for (BaseNode fields = store.GetNext(); fields != null; fields = fields.GetNext())
        {
            if (fields.GetKind() == NodeKind.button)
                return false;
        }
        return true;
    }
}
