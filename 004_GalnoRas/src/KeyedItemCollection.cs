/// <summary>
/// Collection of CSS properties keyed by each property's Name() string; the base KeyedCollection
/// rejects duplicate names.
/// </summary>
internal sealed class KeyedItemCollection : System.Collections.ObjectModel.KeyedCollection<string, CssProperty>
{
    protected override string GetKeyForItem(CssProperty item)
    {
        return item.Name();
    }
}
