/// <summary>
/// Empties a node's item queue, popping and discarding items until a SentinelValue comes back.
/// </summary>
internal sealed class QueueDrainer : NamedReference
{
    internal override void Accept(DocumentReader3 node)
    {
        if (node == null)
        {
            return;
        }
        // A null node or one whose item count is below 1 is left untouched, and PopItem is never
        // called on it.
        if (node.GetItemCount() < 1)
        {
            return;
        }
        // Each popped item is thrown away. The loop ends only when PopItem returns a
        // SentinelValue, and that sentinel is consumed too.
        for (TypedValue item = node.PopItem(); !(item is SentinelValue);item = node.PopItem())
        {
            continue;
        }
    }
}
