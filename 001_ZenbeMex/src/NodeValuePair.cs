/// <summary>
/// Holds a ResourceKey2 paired with a NodeBase2 value. The public constructor rejects either null
/// with ArgumentNullException. FromObject returns null for null and the same instance for an
/// existing pair; any other object, like both stream readers, goes through an ArgumentList. That
/// list must hold exactly two items, or ArgumentException reports the count; the first is converted
/// by ResourceKey2.eocj and the second is kept as is. ToSequence rebuilds them as a
/// ValueCollection2 in key, value order.
/// </summary>
internal sealed class NodeValuePair
    : NodeBase2
{
    private readonly ResourceKey2 left;

    private readonly NodeBase2 right;

    public NodeValuePair(ResourceKey2 key, NodeBase2 value)
    {
        left = key ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077929383));
        right = value ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077929386));
    }

    private NodeValuePair(ArgumentList list)
    {
        int count = list.Count;
        if (count != 2)
        {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077929405));
        }

        left = ResourceKey2.eocj(list[0]);
        right = list[1];
    }

    public static NodeValuePair FromObject(object obj)
    {
        if (obj == null)
        {
            return null;
        }

        NodeValuePair pair = obj as NodeValuePair;
        if (pair != null)
        {
            return pair;
        }

        return new NodeValuePair(ArgumentList.FromObject(obj));
    }

    public static NodeValuePair FromEncodingPair(SourceStream stream, bool isExplicit)
    {
        return new NodeValuePair(ArgumentList.FromStream(stream, isExplicit));
    }

    public static NodeValuePair FromRawPair(SourceStream stream, bool isExplicit)
    {
        return new NodeValuePair(ArgumentList.ReadFromStream(stream, isExplicit));
    }

    public ResourceKey2 GetLeft()
    {
        return left;
    }

    public NodeBase2 GetRight()
    {
        return right;
    }

    public override AsnObject ToSequence()
    {
        return new ValueCollection2(left, right);
    }
}
