/// <summary>
/// Combines a StyleDefinition with an IPriorityMatcher: the name joins the first's name with the
/// second's label, the order adds the first's order to the second's priority, and resolving
/// succeeds only when both parts resolve, the first being checked first. SetStyle passes the
/// visitor to the second part (as a HostedComponent), then to the first, then to the base.
/// </summary>
internal sealed class CompositeSpec : ResourceReferenceBase
{
    private readonly StyleDefinition first;
    private readonly IPriorityMatcher second;

    public CompositeSpec(StyleDefinition x, IPriorityMatcher y)
    {
        first = x;
        second = y;
    }

    public StyleDefinition GetFirst()
    {
        return first;
    }

    public IPriorityMatcher GetSecond()
    {
        return second;
    }

    public override int GetKindId()
    {
        return 0;
    }

    public override string GetName()
    {
        return GetFirst().GetName() + GetSecond().GetLabel();
    }

    public override bool CanResolve(IDocumentStore store, string dirName)
    {
        if (!first.CanResolve(store, dirName))
        {
            return false;
        }
        return second.CanResolve(store, dirName);
    }

    public override int GetOrder()
    {
        return GetFirst().GetOrder() + GetSecond().GetPriority();
    }

    public override void SetStyle(CssRuleBase visitor)
    {
        ((HostedComponent)second).SetOwner(visitor);
        first.SetStyle(visitor);
        base.SetStyle(visitor);
    }
}
