/// <summary>
/// Holds a document loader and an item collection, both fixed when the instance is constructed.
/// </summary>
internal sealed class ContextPair
{
    private readonly DocumentLoader loader;
    private readonly ItemCollection items;

    internal ContextPair(DocumentLoader loader, ItemCollection items)
    {
        this.items = items;
        this.loader = loader;
    }
}
