/*
 * Split passes the sizes and random source stored by Configure to msa.cwsj, feeds the two values
 * it returns into a second cwsj call, and pairs the first value with that result in a PairKey.
 */
using ZenbeMex.Tables;

internal sealed class RangeSplitter
{
    public RangeSplitter()
    {
    }

    public void Configure(int firstSize, int secondSize, RandomSource random)
    {
        this.firstSize = firstSize;
        this.secondSize = secondSize;
        this.random = random;
    }

    public PairKey Split()
    {
        BigNumber2[] values = msa.cwsj(this.firstSize, this.secondSize, this.random);
        BigNumber2 first = values[0];
        BigNumber2 second = values[1];
        BigNumber2 combined = msa.cwsj(first, second, this.random);
        return new PairKey(first, combined);
    }

    private int firstSize;

    private int secondSize;

    private RandomSource random;
}
