/// <summary>
/// Base for item listers that keep a source, a key and options, and get their items from an
/// ItemListBuilder created on that source.
/// </summary>
internal abstract class ItemListProviderBase : ItemLister
{
    private readonly ComparisonKey key;
    private readonly ComparisonOptions2 options;
    protected readonly ComparisonSource source;
    protected readonly ItemListBuilder builder;

    protected ItemListProviderBase(ComparisonSource source, ComparisonKey key, ComparisonOptions2 options)
    {
        this.key = key;
        this.options = options;
        this.source = source;
        builder = new ItemListBuilder(source);
    }

    /// <summary>
    /// Asks the builder on each call, passing the stored options and key.
    /// </summary>
    protected System.Collections.Generic.IList<ComparisonKey> GetItems()
    {
        return builder.BuildItems(options, key);
    }
}
