/*
 * Wraps an operand resource key with an optional fallback node, and turns them back into a value
 * collection of one or two elements.
 */
using System;

internal sealed class ExpressionWrapper2 : NodeBase2
{
    private readonly ResourceKey2 operand;
    private readonly NodeBase2 fallback;

    private ExpressionWrapper2(ArgumentList arguments)
    {
        int count = arguments.Count;
        // Only one or two arguments are allowed. The first becomes the operand, and the second, if
        // present, becomes the fallback.
        if (count < 1 || count > 2)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077907819) + count, StringTable2.Lookup(-2077927006));
        }
        this.operand = ResourceKey2.FromObject((object)arguments[0]);
        if (count > 1)
        {
            this.fallback = arguments[1];
        }
    }

    public ExpressionWrapper2(ResourceKey2 operand) : this(operand, null)
    {
    }

    public ExpressionWrapper2(ResourceKey2 operand, NodeBase2 fallback)
    {
        // The public constructors require an operand but allow a null fallback.
        this.operand = operand ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926945));
        this.fallback = fallback;
    }

    /// <summary>
    /// Null stays null and an existing wrapper is returned as is. Any other value is wrapped as a
    /// single-argument list.
    /// </summary>
    public static ExpressionWrapper2 Wrap(object value)
    {
        if (value == null)
        {
            return null;
        }
        ExpressionWrapper2 wrapper = value as ExpressionWrapper2;
        if (wrapper != null)
        {
            return wrapper;
        }
        return new ExpressionWrapper2(ArgumentList.Create(value));
    }

    public static ExpressionWrapper2 WrapWithFlag(SourceStream source, bool flag)
    {
        return new ExpressionWrapper2(ArgumentList.Create(source, flag));
    }

    public static ExpressionWrapper2 WrapAlternate(SourceStream source, bool flag)
    {
        return new ExpressionWrapper2(ArgumentList.CreateAlternate(source, flag));
    }

    public ResourceKey2 GetOperand()
    {
        return this.operand;
    }

    public NodeBase2 GetFallback()
    {
        return this.fallback;
    }

    public override AsnObject ToSequence()
    {
        // The fallback is written only when it is set, so a wrapper without one yields a
        // one-element collection.
        if (this.fallback != null)
        {
            return new ValueCollection2((NodeBase2)this.operand, this.fallback);
        }
        return new ValueCollection2((NodeBase2)this.operand);
    }
}
