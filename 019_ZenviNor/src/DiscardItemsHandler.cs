/// <summary>
/// Removes all items from the reader's stack.
/// </summary>
internal sealed class DiscardItemsHandler : NamedReference
{
    /// <inheritdoc/>
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
            return;

        // An empty stack is left as it is and does not raise an error.
        if (reader.GetItemCount() < 1)
            return;

        int argsCount = reader.GetItemCount();

        while (argsCount > 0)
        {
            argsCount--;
            reader.PopItem();
        }
    }
}
