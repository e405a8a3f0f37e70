/*
 * Holds two lists of ResourceContext, both created empty by the constructor. The setters are
 * private, so callers cannot replace either list, but they can change the contents through the
 * returned references.
 */
using System.Collections.Generic;

internal sealed class ObjectLists
{
    private List<ResourceContext> items;
    private List<ResourceContext> secondaryItems;

    public ObjectLists()
    {
        SetItems(new List<ResourceContext>(1));
        SetSecondaryItems(new List<ResourceContext>());
    }

    public List<ResourceContext> GetItems()
    {
        return items;
    }

    private void SetItems(List<ResourceContext> value) =>
        items = value;

    public List<ResourceContext> GetSecondaryItems()
    {
        return secondaryItems;
    }

    private void SetSecondaryItems(List<ResourceContext> value) =>
        secondaryItems = value;
}
