/// <summary>
/// Counter whose CountAll delegates to the base class's CountMatches, always passing true.
/// </summary>
internal sealed class CountingEnumerable : CounterBase
{
    public CountingEnumerable(ComparisonSource source, ComparisonKey key, ComparisonOptions2 options) : base(source, key, options)
    {
    }

    public override int CountAll()
    {
        return this.CountMatches(true);
    }
}
