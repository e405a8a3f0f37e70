/*
 * Pairs a list of related items with an optional list of drawing nodes; the one-argument
 * constructor leaves the second list null. Both lists are kept by reference, so changes made
 * through the getters reach the caller's lists.
 */
using System.Collections.Generic;

internal sealed class ItemCollections
{
    private readonly List<IRelatedItems> primaryItems;
    private readonly List<IDrawingNode> secondaryItems;

    public ItemCollections(List<IRelatedItems> a) => this.primaryItems = a;

    public ItemCollections(List<IRelatedItems> a, List<IDrawingNode> b)
        : this(a)
    {
        this.secondaryItems = b;
    }

    public List<IRelatedItems> GetPrimaryItems() => this.primaryItems;

    public List<IDrawingNode> GetSecondaryItems() => this.secondaryItems;
}
