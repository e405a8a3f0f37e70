/*
 * Streams the container's items through a lazy iterator that calls aiev after the last item has
 * been yielded.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[TagAttribute(FlagKind.Included)]
internal sealed partial class ItemContainer :
    ItemContainerBase,
    IItemSource,
    IIndexable,
    IItemList
{
    public IEnumerable<Item> EnumerateItems()
    {
        foreach (var item in aido)
        yield return item;
        // Reached only if the caller enumerates to the end; stopping early or never iterating
        // skips this call.
        aiev();
    }
}
