/// <summary>
/// Builds an ItemSource from a generated prime pair of the configured bit length and certainty plus
/// a random unit for that pair; Initialize must be called first, as Build reads only the stored
/// settings.
/// </summary>
internal sealed class RangeBuilder
{
    private int _bitLength;
    private int _certainty;
    private RandomSource2 _random;

    public void Initialize(int bitLength, int certainty, RandomSource2 random)
    {
        _bitLength = bitLength;
        _certainty = certainty;
        _random = random;
    }

    public ItemSource Build()
    {
        BigNumber[] primes = PrimeGenerator.GeneratePrimePair(_bitLength, _certainty, _random);
        BigNumber first = primes[0];
        BigNumber second = primes[1];
        BigNumber unit = PrimeGenerator.RandomUnit(first, second, _random);
        return new ItemSource(first, unit, second, BigNumber.One, (SeedState2)null);
    }
}
