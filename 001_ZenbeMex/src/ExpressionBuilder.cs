/// <summary>
/// Wraps an ArgumentList so it can act as a NodeBase2, and ToNode returns that same list. Builders
/// come from wrappers, a plain object or a SourceStream. FromObject passes null through and returns
/// an existing builder as it is instead of wrapping it again.
/// </summary>
internal sealed class ExpressionBuilder : NodeBase2
{
    private readonly ArgumentList arguments;

    private ExpressionBuilder(ArgumentList list)
    {
        arguments = list;
    }

    public ExpressionBuilder(ExpressionWrapper2 wrapper)
    {
        arguments = new ValueCollection2(wrapper);
    }

    public ExpressionBuilder(params ExpressionWrapper2[] wrappers)
    {
        // Typing the array as NodeBase2[] is a covariant reference conversion, not a copy, and it
        // decides which ValueCollection2 constructor overload binds.
        NodeBase2[] nodes = wrappers;
        arguments = new ValueCollection2(nodes);
    }

    public static ExpressionBuilder FromObject(object obj)
    {
        if (obj == null)
            return null;

        ExpressionBuilder builder = obj as ExpressionBuilder;
        if (builder != null)
            return builder;

        return new ExpressionBuilder(ArgumentList.Create(obj));
    }

    public static ExpressionBuilder FromSource(SourceStream source, bool strict)
    {
        return new ExpressionBuilder(ArgumentList.Create(source, strict));
    }

    public static ExpressionBuilder FromSourceAlternate(SourceStream source, bool strict)
    {
        return new ExpressionBuilder(ArgumentList.CreateAlternate(source, strict));
    }

    public override AsnObject ToNode()
    {
        return arguments;
    }
}
