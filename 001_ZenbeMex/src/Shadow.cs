/*
 * Holds an owner value, a list of contour items and an attribute list. Null items are ignored on
 * add. CloneContainer gives the copy its own attribute clone and a new list of cloned items, so
 * edits to the copy do not reach the original. GetItems returns the live list.
 */
using System.Collections.Generic;

internal sealed class Shadow
{
    private DashStyleKind owner;
    private List<ContourItem> items = new List<ContourItem>();
    private GuideList attributes = new GuideList();

    internal void AddItem(ContourItem item)
    {
        if (item == null)
        {
            return;
        }

        items.Add(item);
    }

    internal Shadow CloneContainer()
    {
        // MemberwiseClone copies owner and the references. Both collections are replaced below, so
        // the copy shares neither with the original.
        var clone = (Shadow)MemberwiseClone();
        clone.attributes = attributes.Clone();
        if (clone.items != null)
        {
            clone.items = new List<ContourItem>();
            foreach (ContourItem item in items)
            {
                clone.items.Add(item.Clone());
            }
        }

        return clone;
    }

    internal DashStyleKind GetOwner()
    {
        return owner;
    }

    internal void SetOwner(DashStyleKind value)
    {
        owner = value;
    }

    internal GuideList GetAttributes()
    {
        return attributes;
    }

    internal IList<ContourItem> GetItems()
    {
        return items;
    }
}
