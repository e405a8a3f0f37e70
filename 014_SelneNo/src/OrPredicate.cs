/// <summary>
/// Combines two predicates with a short-circuit OR: the second is tested only when the first fails.
/// Instances come only from Combine, because the constructor is private.
/// </summary>
internal sealed class OrPredicate<T> : IPredicate<T>
{
    private readonly IPredicate<T> first;
    private readonly IPredicate<T> second;

    // Constructor
    private OrPredicate(IPredicate<T> p0, IPredicate<T> p1)
    {
        first = p0;
        second = p1;
    }

    // Factory method
    internal static OrPredicate<T> Combine(IPredicate<T> p0, IPredicate<T> p1)
    {
        return new OrPredicate<T>(p0, p1);
    }

    // Method
    public bool Matches(T t)
    {
        if (first.Matches(t))
        {
            return true;
        }
        return second.Matches(t);
    }
}
