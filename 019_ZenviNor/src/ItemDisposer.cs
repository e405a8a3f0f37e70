/// <summary>
/// Discards one item from the reader; a null reader is ignored.
/// </summary>
internal sealed class ItemDisposer : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
        {
            return;
        }

        reader.DiscardItem();
    }
}
