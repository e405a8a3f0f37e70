/// <summary>
/// Joins two resource references into one that matches only when both match. Its name is the two
/// names concatenated and its order is the sum of both orders.
/// </summary>
internal sealed class CombinedPredicate : ResourceReferenceBase
{
    private ResourceReferenceBase first;

    private ResourceReferenceBase second;

    public CombinedPredicate(ResourceReferenceBase firstPredicate, ResourceReferenceBase secondPredicate)
    {
        first = firstPredicate;
        second = secondPredicate;
    }

    public override int GetKindId()
    {
        return 0;
    }

    public override string GetName()
    {
        return first.GetName() + second.GetName();
    }

    public override int GetOrder()
    {
        return first.GetOrder() + second.GetOrder();
    }

    public override bool Matches(IDocumentStore store, string name)
    {
        // Short-circuits: the second reference is consulted only when the first matches.
        if (first.Matches(store, name))
        {
            return second.Matches(store, name);
        }

        return false;
    }

    public override bool IsCompound()
    {
        // Compound status comes from the second reference alone.
        return second.IsCompound();
    }

    public override void SetStyle(CssRuleBase rule)
    {
        // The same rule goes to both references, first then second.
        first.SetStyle(rule);
        second.SetStyle(rule);
    }
}
