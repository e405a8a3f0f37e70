/// <summary>
/// Condition that matches when its inner condition does not, and also matches whenever the inner
/// condition evaluates to an unknown value.
/// </summary>
internal sealed class NegatedFilter : FieldCondition
{
    internal NegatedFilter(FieldCondition inner)
    {
        mInner = inner;
    }

    internal override bool IsMatch(StyleSet3 styles)
    {
        FieldValue value = mInner.Evaluate(styles);
        if (value != null && value.IsUnknown())
            return true;

        return !mInner.IsMatch(styles);
    }

    public override string ToString()
    {
        return StringTable.Get(1247195661) + mInner.GetDescription();
    }

    private readonly FieldCondition mInner;
}
