/// <summary>
/// Accept pushes every block entry from the block table of the reader's current context back onto
/// the reader, in table order. It does nothing when the reader, context, table or block array is
/// null.
/// </summary>
internal sealed class AttachedItemRemover : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null || reader.GetCurrentContext() == null || reader.GetCurrentContext().GetBlockTable() == null)
        {
            return;
        }

        TypedValue[] bLOCKS = reader.GetCurrentContext().GetBlockTable().GetBlocks();
        if (bLOCKS == null)
        {
            return;
        }

        foreach (TypedValue item in bLOCKS)
        {
            reader.PushItem(item);
        }
    }
}
