/// <summary>
/// Builds, once in the constructor, a list from the resolvers of every palette entry whose type key
/// is "Bold", after the formatter is set up with "Regular"; Items returns that same list.
/// </summary>
internal sealed class FilteredItemList : ObjectDescriptor
{
    private System.Collections.Generic.List<ItemSelector> items;

    public FilteredItemList(ResourceContext fontFamily, string dFamilyName)
      : base(fontFamily, dFamilyName)
    {
        this.InitializeFormatter("Regular");
        System.Collections.Generic.List<ResourceContext> all = this.GetPalette().GetEntries().FindAll(f => f.GetTypeKey() == "Bold");
        // The list is sized to the match count, and each resolver is cast to ItemSelector, so a
        // resolver of another type throws here.
        this.SetItems(new System.Collections.Generic.List<ItemSelector>(all.Count));
        foreach (ResourceContext context in all)
            Items().Add((ItemSelector)context.GetResolver());
    }

    public System.Collections.Generic.List<ItemSelector> Items() => this.items;

    private void SetItems(System.Collections.Generic.List<ItemSelector> value) => this.items = value;
}
