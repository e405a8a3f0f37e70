/// <summary>
/// Matches a value only when both wrapped filters match it; the second filter is not consulted when
/// the first one rejects.
/// </summary>
internal sealed class AndPredicate<T0> : IFilter<T0>
{
    private readonly IFilter<T0> first;
    private readonly IFilter<T0> second;
    public AndPredicate(IFilter<T0> a, IFilter<T0> b)
    {
        this.first = a;
        this.second = b;
    }
    public bool Matches(T0 a)
    {
        return this.first.Matches(a) && this.second.Matches(a);
    }
}
