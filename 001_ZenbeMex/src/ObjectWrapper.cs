/*
 * Presents an ArgumentList sequence as a node. Factories reuse an existing ObjectWrapper or build
 * one from a value, a node or a source stream.
 */
using System;

internal sealed class ObjectWrapper : NodeBase2
{
    private readonly ArgumentList sequence;

    private ObjectWrapper(ArgumentList items)
    {
        sequence = items;
    }

    /// <summary>
    /// Each DataRange is used as a NodeBase2, and the array goes into a new ValueCollection2.
    /// </summary>
    public ObjectWrapper(params DataRange[] ranges)
    {
        NodeBase2[] nodes = ranges;
        sequence = new ValueCollection2(nodes);
    }

    /// <summary>
    /// Null gives null, and an existing wrapper is returned as is rather than wrapped again.
    /// </summary>
    public static ObjectWrapper FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        ObjectWrapper wrapper = value as ObjectWrapper;
        if (wrapper != null)
        {
            return wrapper;
        }
        return new ObjectWrapper(ArgumentList.amml(value));
    }

    public static ObjectWrapper FromNode(SourceStream source, bool explicitTag)
    {
        return new ObjectWrapper(ArgumentList.amml(source, explicitTag));
    }

    /// <summary>
    /// Unlike FromObject, a null node throws; null is returned when ArgumentList.amml yields no
    /// list.
    /// </summary>
    public static ObjectWrapper FromWrapper(NodeBase2 node)
    {
        if (node == null)
        {
            throw new System.ArgumentNullException(StringTable2.Lookup(-2077927960));
        }
        ObjectWrapper wrapper = node as ObjectWrapper;
        if (wrapper != null)
        {
            return wrapper;
        }
        ArgumentList items = ArgumentList.amml(node);
        if (items != null)
        {
            return new ObjectWrapper(items);
        }
        return null;
    }

    /// <summary>
    /// Same as FromNode but builds the list through ArgumentList.ammm.
    /// </summary>
    public static ObjectWrapper FromNodeAlternate(SourceStream source, bool explicitTag)
    {
        return new ObjectWrapper(ArgumentList.ammm(source, explicitTag));
    }

    /// <summary>
    /// Exposes the wrapped list as the inner sequence.
    /// </summary>
    public override AsnObject GetInnerSequence()
    {
        return sequence;
    }
}
