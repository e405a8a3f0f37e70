/*
 * Pairs a required WrappedSource with an optional Expression2 and turns them into a
 * ValueCollection2, passing the expression only when it is set. The Wrap factories adapt other
 * inputs: null stays null, an existing wrapper is returned as is, and other objects or streams go
 * through ArgumentList.
 */
using System;

internal sealed partial class SequenceWrapper3 : NodeBase2
{
    private readonly WrappedSource source;
    private readonly Expression2 expression;

    public SequenceWrapper3(WrappedSource source, Expression2 expression)
    {
        this.source = source ?? throw new ArgumentNullException(StringTable2.Lookup(-2077927049));
        this.expression = expression;
    }

    public static SequenceWrapper3 Wrap(object obj)
    {
        if (obj == null)
            return null;

        // Returning the same instance keeps repeated wrapping from nesting one wrapper inside
        // another.
        SequenceWrapper3 wrapper = obj as SequenceWrapper3;
        if (wrapper != null)
            return wrapper;

        return new SequenceWrapper3(ArgumentList.FromObject(obj));
    }

    public static SequenceWrapper3 Wrap(SourceStream stream, bool isExplicit)
    {
        return new SequenceWrapper3(ArgumentList.FromStream(stream, isExplicit));
    }

    public static SequenceWrapper3 WrapAlternate(SourceStream stream, bool isExplicit)
    {
        return new SequenceWrapper3(ArgumentList.ReadFromStream(stream, isExplicit));
    }

    public WrappedSource GetInner()
    {
        return source;
    }

    public Expression2 GetSecondary()
    {
        return expression;
    }

    public override AsnObject CreateSequence()
    {
        if (expression != null)
            return new ValueCollection2(source, expression);

        return new ValueCollection2(source);
    }
}
