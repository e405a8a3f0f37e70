/// <summary>
/// Configure must run first, storing two sizes and a random source. BuildRange then generates a
/// strong prime pair, finds a random inverse of the pair, and packs the results with BigNumber2.One
/// into a CodeSpec.
/// </summary>
internal sealed class RangePairBuilder
{
	private int firstSize;
	private int secondSize;
	private RandomSource3 random;
	public void Configure(int firstSize, int secondSize, RandomSource3 random)
	{
		this.firstSize = firstSize;
		this.secondSize = secondSize;
		this.random = random;
	}
	public CodeSpec BuildRange()
	{
		BigNumber2[] pair = PrimeGenerator.GenerateStrongPrimePair(firstSize, secondSize, random);
		BigNumber2 first = pair[0];

		BigNumber2 second = pair[1];
		BigNumber2 inverse = PrimeGenerator.FindRandomInverse(first, second, random);
		return new CodeSpec(first, inverse, second, BigNumber2.One, (RangeStyle)null);
	}
}
