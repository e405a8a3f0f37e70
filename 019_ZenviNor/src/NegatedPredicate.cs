/// <summary>
/// Wraps another predicate and returns the opposite of its answer for each item. Instances can only
/// be made through Create, because the constructor is private.
/// </summary>
internal sealed class NegatedPredicate<TSourceElement> : IPredicate<TSourceElement>
{
    private readonly IPredicate<TSourceElement> Query;

    private NegatedPredicate(IPredicate<TSourceElement> predicate)
    {
        Query = predicate;
    }

    internal static NegatedPredicate<TSourceElement> Create(IPredicate<TSourceElement> predicate)
    {
        return new NegatedPredicate<TSourceElement>(predicate);
    }

    public bool Matches(TSourceElement item)
    {
        return !Query.Matches(item);
    }
}
