/// <summary>
/// A one-child, weight-1 count snapshot with a fixed kind and a label from the string table; its
/// activity checks read the RuleNode returned by YfaNGogk(), and Evaluate runs a fresh instance per
/// call.
/// </summary>
internal sealed class SingleCountRule : CountSnapshot
{
    public SingleCountRule()
    {
    }

    internal override int Kind
    {
        get { return 9217; }
    }

    internal override int ChildCount
    {
        get { return 1; }
    }

    internal override int Weight
    {
        get { return 1; }
    }

    internal override string Label
    {
        get { return StringTable.i(-490221821); }
    }

    protected override void OnReset()
    {
    }

    internal override CountSnapshot CloneNode()
    {
        SingleCountRule rule = new SingleCountRule();
        JjaNGogyb(rule);
        return rule;
    }

    internal override bool IsActive
    {
        get { return YfaNGogk() != null && ((RuleNode)YfaNGogk()).m().Da() && R(); }
    }

    internal override bool IsFallback
    {
        // Both checks are false without a node; if Da() is false this is true and IsActive false;
        // if Da() is true both equal R().
        get { return YfaNGogk() != null && (!((RuleNode)YfaNGogk()).m().Da() || R()); }
    }

    internal static int Evaluate(EvaluationContext context, EvaluationOptions options)
    {
        SingleCountRule rule = new SingleCountRule();
        // The context is set first, then options are applied, then the result is read.
        rule.YfaNGogm(context);
        rule.cc(options);
        return rule.YfaNGogK();
    }
}
