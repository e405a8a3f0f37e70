/// <summary>
/// Builds one ItemWrapper child for each item in the context's item list. If any item is not an
/// ItemSource, it throws DataFormatException with a message that includes the context's name.
/// </summary>
internal sealed class ItemListLoader : NodeVisitorBase
{
    internal ItemListLoader(ItemSource2 source, ItemContext context) : base(source, context)
    {
    }

    protected override void InitializeChildren()
    {
        this.children = new Item5[context.GetItems().Count];
        for (int i = 0; i < context.GetItems().Count; i++)
        {
            ItemSource item = context.GetItems()[i] as ItemSource;
            if (item == null)
            {
                throw new DataFormatException(string.Format(ResourceStrings.GetString(-1405641432), context.GetName()));
            }
            this.children[i] = new ItemWrapper(item, context);
        }
    }
}
