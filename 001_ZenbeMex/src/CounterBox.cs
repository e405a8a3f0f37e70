/// <summary>
/// Mutable holder for one integer count, with a plain getter and setter.
/// </summary>
internal sealed class CounterBox
{
    private int count;

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int count)
    {
        this.count = count;
    }
}
