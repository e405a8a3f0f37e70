/// <summary>
/// Indicator that sets a fixed string-table key on construction and stores a limit.
/// </summary>
internal sealed class BoundedListBase<T> : IndicatorBase<T> where T : struct
{
    private readonly int limit;

    internal BoundedListBase(int limit)
    {
        this.SetKey(StringTable.Get(1247127728));
        this.limit = limit;
    }
}
