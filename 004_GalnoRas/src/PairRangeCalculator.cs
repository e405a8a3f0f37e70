/// <summary>
/// Builds a key pair from a generated pair of primes.
/// </summary>
internal sealed class PairRangeCalculator
{
    private int _firstParameter;
    private int _secondParameter;
    private RandomSource2 _random;

    /// <summary>
    /// Must be called before Split, which reads these three fields; until then both parameters are
    /// zero and the random source is null.
    /// </summary>
    public void Initialize(int firstParameter, int secondParameter, RandomSource2 random)
    {
        _firstParameter = firstParameter;
        _secondParameter = secondParameter;
        _random = random;
    }

    public KeyPair Split()
    {
        BigNumber[] primes = PrimeGenerator.GeneratePrimePair(_firstParameter, _secondParameter, _random);
        BigNumber first = primes[0];
        BigNumber second = primes[1];
        // Only the first prime and the unit derived from both primes go into the KeyPair; the
        // second prime is used only to derive that unit.
        BigNumber unit = PrimeGenerator.RandomUnit(first, second, _random);
        return new KeyPair(first, unit);
    }
}
