/// <summary>
/// Keeps a list-item collection that callers get directly, and clones so that each copy owns its
/// own collection.
/// </summary>
internal abstract class ListItemContainer : SdtNodeBase
{
    private ZenbeMex.Markup.SdtListItemCollection listItems = new ZenbeMex.Markup.SdtListItemCollection();

    protected ListItemContainer()
    {
    }

    internal ZenbeMex.Markup.SdtListItemCollection GetListItems()
    {
        return listItems;
    }

    internal override SdtNodeBase Clone()
    {
        ListItemContainer d = (ListItemContainer)MemberwiseClone();
        // MemberwiseClone alone would leave both nodes sharing one collection.
        d.listItems = listItems.DeepClone();
        return d;
    }
}
