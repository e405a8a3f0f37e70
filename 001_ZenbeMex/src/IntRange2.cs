/// <summary>
/// Holds a mutable range; Contains is inclusive, so (2, 5) contains both 2 and 5, and it returns
/// false for every value once min exceeds max.
/// </summary>
internal sealed class IntRange2
{
    private int min, max;

    public IntRange2(int min, int max)
    {
        this.min = min;
        this.max = max;
    }
    public bool Contains(int value) => value >= GetMin() && value <= GetMax();
    public int GetMin() => min;
    public void SetMin(int value) => min = value;
    public int GetMax() => max;
    public void SetMax(int value) => max = value;
}
