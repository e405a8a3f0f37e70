/*
 * Holds a required left operand with an optional right operand and fallback, and converts to and
 * from node form.
 */
using System;

internal sealed class ConditionPair : NodeBase2
{
    private readonly ContainerWrapper _left;
    private readonly HeaderBlock _right;
    private readonly OwnerRef _fallback;

    public ConditionPair(ContainerWrapper left) : this(left, null, null)
    {
    }

    public ConditionPair(ContainerWrapper left, HeaderBlock right, OwnerRef fallback)
    {
        // Only the left operand is checked here. Right and fallback may be null, which is what the
        // one-argument constructor passes.
        _left = left ?? throw new ArgumentNullException(StringTable2.Lookup(-2077926987));
        _right = right;
        _fallback = fallback;
    }

    /// <summary>
    /// Null gives null, and an existing ConditionPair is returned as is. Any other object is parsed
    /// by ArgumentList into a pair with only a left operand.
    /// </summary>
    public static ConditionPair FromObject(object value)
    {
        if (value == null)
        {
            return null;
        }
        ConditionPair pair = value as ConditionPair;
        if (pair != null)
        {
            return pair;
        }
        return new ConditionPair(ArgumentList.GetInstance(value));
    }

    public static ConditionPair CreateFromNode(SourceStream source, bool isExplicit)
    {
        return new ConditionPair(ArgumentList.GetInstance(source, isExplicit));
    }

    public static ConditionPair CreateFromNodeStrict(SourceStream source, bool isExplicit)
    {
        return new ConditionPair(ArgumentList.GetTaggedInstance(source, isExplicit));
    }

    public ContainerWrapper GetLeftOperand()
    {
        return _left;
    }

    public HeaderBlock GetRightOperand()
    {
        return _right;
    }

    public OwnerRef GetFallback()
    {
        return _fallback;
    }

    public override AsnObject ToNode()
    {
        ItemList5 items = new ItemList5(3);
        items.Add(_left);
        // The left operand is always written first, and AddOptional receives the right operand and
        // fallback together after it.
        items.AddOptional(_right, _fallback);
        return new ValueCollection2(items);
    }
}
