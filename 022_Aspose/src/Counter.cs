/// <summary>
/// Holds one int, zero at creation, read with GetCount and replaced with SetCount.
/// </summary>
internal sealed class Counter
{
    int count;

    public Counter()
    { }

    public int GetCount()
    {
        return count;
    }

    public void SetCount(int value)
    {
        count = value;
    }
}
