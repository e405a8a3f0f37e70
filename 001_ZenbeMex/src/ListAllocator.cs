/// <summary>
/// Aggregate whose accumulator discards the running value, keeping only the latest int, and counts
/// no nulls.
/// </summary>
internal sealed class ListAllocator : AggregateFunction
{
    protected override Measure AccumulateInt(Measure current, int value)
    {
        return new Measure(value);
    }

    protected override bool ShouldCountNull()
    {
        return false;
    }
}
