/// <summary>
/// Combines two predicates into one that matches an item only when both do; the second predicate is
/// never asked once the first rejects the item.
/// </summary>
internal sealed class AndPredicate<T0> : IPredicate<T0>
{
    private readonly IPredicate<T0> first;
    private readonly IPredicate<T0> second;

    public AndPredicate(IPredicate<T0> first, IPredicate<T0> second)
    {
        this.first = first;
        this.second = second;
    }

    public bool Matches(T0 item)
    {
        if (!first.Matches(item))
        {
            return false;
        }

        return second.Matches(item);
    }
}
