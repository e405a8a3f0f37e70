/// <summary>
/// A mutable inclusive integer range: Contains accepts values equal to either bound, so IntRange(3,
/// 5) holds 3, 4 and 5, and a lower bound above the upper bound matches nothing.
/// </summary>
internal sealed class IntRange
{
    private int lower;
    private int upper;

    public IntRange(int lower, int upper)
    {
        this.lower = lower;
        this.upper = upper;
    }

    public bool Contains(int value)
    {
        return value >= this.GetLower() && value <= this.GetUpper();
    }

    public int GetLower()
    {
        return this.lower;
    }

    public void SetLower(int value)
    {
        this.lower = value;
    }

    public int GetUpper()
    {
        return this.upper;
    }

    public void SetUpper(int value)
    {
        this.upper = value;
    }
}
