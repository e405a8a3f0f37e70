/*
 * Keeps an ordered list of resource descriptors tied to one owner component. AttachTo is the only
 * way items get in, and it first points each node at that owner. Items can be enumerated or read
 * by index, and ToString joins every item's location with a separator string.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;

internal sealed class ObjectCollection : global::System.Collections.Generic.IEnumerable<IResourceDescriptor>
{
    private ComponentBase owner;

    private List<IResourceDescriptor> items = new List<IResourceDescriptor>();

    public ObjectCollection(ComponentBase owner)
    {
        this.owner = owner;
    }

    public global::System.Int32 CountItems()
    {
        return this.items.Count;
    }

    public IResourceDescriptor this[global::System.Int32 index]
    {
        get
        {
            // An out-of-range index, negative or past the end, returns null instead of throwing,
            // so callers must check the result.
            if (index < 0 || index > this.items.Count - 1)
            {
                return null;
            }

            return this.items[index];
        }
    }

    public IEnumerator<IResourceDescriptor> GetEnumerator()
    {
        return this.items.GetEnumerator();
    }

    public override global::System.String ToString()
    {
        // An empty collection gives an empty string, which also keeps the this[0] read below from
        // ever running on no items.
        if (this.CountItems() == 0)
        {
            return global::System.String.Empty;
        }

        var builder = new StringBuilder();
        builder.Append(this[0].GetLocation());
        var index = 1;
        while (index < this.CountItems())
        {
            // The separator goes before every item except the first, so none trails the last one.
            builder.Append(ResourceStrings2.GetString(-923333588));
            builder.Append(this[index].GetLocation());

            index++;
        }

        return builder.ToString();
    }

    global::System.Collections.IEnumerator global::System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// The node gets this collection's owner as its target before it is stored, and adding the same
    /// node twice stores it twice.
    /// </summary>
    internal void AttachTo(CommandNodeBase node)
    {
        node.AssignTarget(this.owner);
        this.items.Add(node);
    }
}
