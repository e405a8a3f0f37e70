/// <summary>
/// Collects shape descriptors from the owner's resources. The constructor keeps only resources
/// whose type key and label match two resource strings. It then casts each match's resolver and
/// stores it in a presized list, which GetItems returns directly.
/// </summary>
internal sealed class FilteredItems : CollectionBase2
{
    private System.Collections.Generic.List<ShapeDescriptor3> items;

    public FilteredItems(ResourceContext context, string name) : base(context, name)
    {
        SetTypeName(ResourceStrings2.GetString(-923363497));
        System.Collections.Generic.List<ResourceContext> candidates = GetOwner().GetResources();
        System.Collections.Generic.List<ResourceContext> matches = candidates.FindAll(
            item => item.GetTypeKey() == ResourceStrings2.GetString(-923363772) && item.GetLabel() == ResourceStrings2.GetString(-923363457));
        SetItems(new System.Collections.Generic.List<ShapeDescriptor3>(matches.Count));
        foreach (ResourceContext match in matches)
        {
            // A resolver that is not a ShapeDescriptor3 throws InvalidCastException here. FindAll
            // keeps the owner's resource order.
            GetItems().Add((ShapeDescriptor3)match.GetResolver());
        }
    }

    public System.Collections.Generic.List<ShapeDescriptor3> GetItems()
    {
        return items;
    }

    private void SetItems(System.Collections.Generic.List<ShapeDescriptor3> value)
    {
        items = value;
    }
}
