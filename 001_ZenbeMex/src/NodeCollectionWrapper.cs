/*
 * Wraps an ArgumentList of items in a node. The list is built from an array, sequence or read-only
 * collection of ItemBase values, or read from a SourceStream, and ToSequence exposes it as a
 * single value collection.
 */
using ZenbeMex;

internal sealed class NodeCollectionWrapper : NodeBase2
{
    private readonly ArgumentList items;

    public NodeCollectionWrapper(params ItemBase[] elements)
    {
        // Assigning ItemBase[] to NodeBase2[] is an array reference conversion, so nodes is the
        // same array; the params array is not null-checked here.
        NodeBase2[] nodes = elements;
        items = ValueCollection2.FromDescriptors(nodes);
    }

    public NodeCollectionWrapper(System.Collections.Generic.IEnumerable<ItemBase> elements)
    {
        if (elements == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077922563));
        }

        // Sequences pass through ItemList5.FromEnumerable before the items are built.
        items = ValueCollection2.FromSequence(ItemList5.FromEnumerable(elements));
    }

    /// <summary>
    /// For an argument that is both IEnumerable and IReadOnlyCollection, such as
    /// List&lt;ItemBase&gt;, C# picks this more specific overload.
    /// </summary>
    public NodeCollectionWrapper(System.Collections.Generic.IReadOnlyCollection<ItemBase> elements)
    {
        if (elements == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077922582));
        }

        items = ValueCollection2.FromCollection(elements);
    }

    public static NodeCollectionWrapper FromObject(object value)
    {
        // Null maps to null, and an existing wrapper is returned unchanged, so repeated conversion
        // does not nest wrappers.
        if (value == null)
        {
            return null;
        }

        NodeCollectionWrapper wrapper = value as NodeCollectionWrapper;
        if (wrapper != null)
        {
            return wrapper;
        }

        return new NodeCollectionWrapper(ArgumentList.FromObject(value));
    }

    public static NodeCollectionWrapper FromSource(SourceStream source, bool isExplicit)
    {
        return new NodeCollectionWrapper(ArgumentList.FromStream(source, isExplicit));
    }

    public static NodeCollectionWrapper FromSourceFiltered(SourceStream source, bool isExplicit)
    {
        // Differs from FromSource only in calling ArgumentList.ReadFromStream instead of
        // FromStream.
        return new NodeCollectionWrapper(ArgumentList.ReadFromStream(source, isExplicit));
    }

    public override AsnObject ToSequence()
    {
        return ValueCollection2.FromSingle(items);
    }
}
