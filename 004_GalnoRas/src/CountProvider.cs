/// <summary>
/// Counts items by asking the inherited Range() result for its count.
/// </summary>
internal sealed class CountProvider : ObservedNodeBase
{
    public int CountItems()
    {
        return Range().GetCount();
    }
}
