/// <summary>
/// Abstract base declaring two int-array methods taking a start and a count.
/// </summary>
internal abstract class RandomArrayBase
{
    protected RandomArrayBase()
    {
    }

    public abstract int[] SampleRange(int start, int count);

    public abstract int[] SampleRangeInto(int start, int count, int[] buffer);
}
