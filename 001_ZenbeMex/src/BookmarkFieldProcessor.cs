/// <summary>
/// Adds the label and size of the indexed entry to the context's labels, skipping unlabeled
/// entries, and sets a context flag when the label equals one fixed string.
/// </summary>
internal sealed class BookmarkFieldProcessor : NodeWalker
{
    public BookmarkFieldProcessor()
    {
    }

    protected override void ProcessNode(BindingContext context, int index)
    {
        LabeledIndex entry = context.GetSource().GetIndexes().GetItem(index);
        if (entry.GetLabel() != null)
        {
            if (entry.GetLabel() == StringTable.GetString(1247585721))
            {
                context.SetHasSpecialLabel(true);
            }

            context.GetLabels().Add(entry.GetLabel(), entry.GetSize());
        }
    }
}
