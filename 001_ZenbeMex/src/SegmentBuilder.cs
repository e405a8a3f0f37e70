/// <summary>
/// Configure must run before Build. Build splits first and second with SplitHelper.djeo into start
/// and end, splits again between those two for middle, and returns a RangeDescriptor2 with
/// BigNumber.axie and null.
/// </summary>
internal sealed class SegmentBuilder
{
    private int first;
    private int second;
    private RandomSource3 random;

    public SegmentBuilder()
    {
    }

    public void Configure(int first, int second, RandomSource3 random)
    {
        this.first = first;
        this.second = second;
        this.random = random;
    }

    public RangeDescriptor2 Build()
    {
        BigNumber[] parts = SplitHelper.djeo(first, second, random);
        BigNumber start = parts[0];
        BigNumber end = parts[1];
        BigNumber middle = SplitHelper.djeo(start, end, random);
        return new RangeDescriptor2(start, middle, end, BigNumber.axie, null);
    }
}
