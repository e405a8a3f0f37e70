/// <summary>
/// Wraps an ArgumentList that ToPrimitive hands back unchanged. The public constructors build that
/// list from one or several KeyedSequence values, while Wrap and the two FromSource factories go
/// through the private constructor.
/// </summary>
internal sealed class ArrayNode : NodeBase2
{
    private readonly ArgumentList items;

    private ArrayNode(ArgumentList items)
    {
        this.items = items;
    }

    public ArrayNode(KeyedSequence sequence)
    {
        items = ValueCollection2.FromSingle(sequence);
    }

    public ArrayNode(params KeyedSequence[] sequences)
    {
        items = new ValueCollection2(sequences);
    }

    /// <summary>
    /// Null input gives null and an existing ArrayNode is returned as is; any other object is
    /// converted by ArgumentList.amml.
    /// </summary>
    public static ArrayNode Wrap(object source)
    {
        if (source == null)
            return null;

        ArrayNode node = source as ArrayNode;
        if (node != null)
            return node;

        return new ArrayNode(ArgumentList.amml(source));
    }

    public static ArrayNode FromSource(SourceStream source, bool isExplicit)
    {
        return new ArrayNode(ArgumentList.amml(source, isExplicit));
    }

    public static ArrayNode FromSourceRaw(SourceStream source, bool isExplicit)
    {
        return new ArrayNode(ArgumentList.ammm(source, isExplicit));
    }

    public override AsnObject ToPrimitive()
    {
        return items;
    }
}
