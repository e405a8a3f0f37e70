/*
 * Holds an ordered list of ElementItem values and turns them into a document array. The static
 * factories send objects and source streams through ArgumentList parsing into the private
 * constructor, or take a caller's list directly.
 */
using System.Collections.Generic;

#pragma warning disable 1591

internal sealed class ElementCollection2 : NodeBase2
{
    private readonly List<ElementItem> mItems;

    private ElementCollection2(ArgumentList arguments)
    {
        // Capacity is taken from the argument count, so filling the list does not regrow it.
        mItems = new List<ElementItem>(arguments.Count);
        foreach (NodeBase2 argument in arguments)
        {
            // Each parsed argument is wrapped in order, so item order follows argument order.
            mItems.Add(ElementItem.Wrap((object)argument));
        }
    }

    public ElementCollection2(IList<ElementItem> items)
    {
        // The caller's list is copied, so later changes to it do not reach this collection.
        mItems = new List<ElementItem>(items);
    }

    public static ElementCollection2 FromObject(object value)
    {
        if (value == null)
            return null;

        // An existing collection is returned as it is instead of being parsed again.
        ElementCollection2 collection = value as ElementCollection2;
        if (collection != null)
            return collection;

        return new ElementCollection2(ArgumentList.Parse(value));
    }

    public static ElementCollection2 FromSource(SourceStream source, bool flag)
    {
        return new ElementCollection2(ArgumentList.Parse(source, flag));
    }

    public static ElementCollection2 FromSourceSelected(SourceStream source, bool flag)
    {
        return new ElementCollection2(ArgumentList.ParseSelected(source, flag));
    }

    public override AsnObject ToDocumentArray()
    {
        NodeBase2[] items = mItems.ToArray();
        return ValueCollection2.FromRawArray(items);
    }
}
