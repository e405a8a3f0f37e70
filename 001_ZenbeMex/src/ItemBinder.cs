/// <summary>
/// For each item index, adds that index's parent index from the comment store to the context's item
/// list.
/// </summary>
internal sealed class ItemBinder : FieldHandlerBase3
{
    public ItemBinder()
    {
    }

    protected override void ApplyItemAt(FieldContext context, int index)
    {
        CommentStore store = context.GetCommentStore();
        context.GetItemList().Add(store.GetParentIndex(index));
    }
}
