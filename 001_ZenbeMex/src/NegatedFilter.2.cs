/*
 * Inverts another query's result, except that a repeated plan from the inner query counts as a
 * match.
 */
#pragma warning disable 1591

/// <summary>
/// Matches whatever the wrapped query does not match.
/// </summary>
internal sealed class NegatedFilter : Query2
{
    private readonly Query2 mInner;

    internal NegatedFilter(Query2 inner)
    {
        mInner = inner;
    }

    internal override bool Matches(EvalContext context)
    {
        Literal plan = mInner.BuildPlan(context);
        // A repeated plan short-circuits to true without asking the inner query.
        if (plan != null && plan.IsRepeated())
            return true;

        return !mInner.Matches(context);
    }

    public override string ToString()
    {
        // The description is a fixed prefix followed by the inner query's description.
        return StringTable2.Lookup(-2076729808) + mInner.Describe();
    }
}
