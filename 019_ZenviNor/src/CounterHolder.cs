/// <summary>
/// Holds a single integer count behind plain get and set methods.
/// </summary>
internal sealed class CounterHolder : CounterBase
{
    private int count;

    public int GetCount()
    {
        return this.count;
    }

    public void SetCount(int value)
    {
        this.count = value;
    }
}
