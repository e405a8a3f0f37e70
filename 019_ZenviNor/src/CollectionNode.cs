/*
 * When constructed, the node resolves a style, then scans the children of its linetype table. It
 * keeps the writer of each child whose format name equals one resource string, and GetItems
 * exposes that list.
 */
using System.Collections.Generic;

/// <summary>
/// Collects the matching child elements of a list element.
/// </summary>
internal class CollectionNode : EntityContextBase
{
    private List<LoadOptions3> items;

    public CollectionNode(ListElement element, string name) : base(element, name)
    {
        ResolveStyle(ResourceStrings2.GetString(-923363937));
        SetItems(new List<LoadOptions3>());
        foreach (ListElement child in GetLinetypeTable().ciqj())
        {
            if (child.GetFormatName() == ResourceStrings2.GetString(-923364375))
            {
                // The cast throws InvalidCastException if a matching child's writer is not a
                // LoadOptions3.
                GetItems().Add((LoadOptions3)child.GetWriter());
            }
        }
    }

    public List<LoadOptions3> GetItems()
    {
        return this.items;
    }

    private void SetItems(List<LoadOptions3> value)
    {
        this.items = value;
    }
}
