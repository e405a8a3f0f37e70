/// <summary>
/// Configure must run before Build, which reads its size, certainty and random source. Build takes
/// p and q from GenerateSafePrime, derives g from both, and returns all three in a pzx.
/// </summary>
internal sealed class PathSegmentBuilder {
    private int primeSize;
    private int certainty;
    private RandomSource random;
    public PathSegmentBuilder() {
    }
    public void Configure(int primeSize, int certainty, RandomSource random) {
        this.primeSize = primeSize;
        this.certainty = certainty;
        this.random = random;
    }
    public pzx Build() {
        BigNumber[] primes = PrimeGenerator.GenerateSafePrime(primeSize, certainty, random);
        BigNumber p = primes[0];
        BigNumber q = primes[1];
        BigNumber g = PrimeGenerator.GenerateCoprimePrime(p, q, random);
        return new pzx(p, g, q, BigNumber.eufr, (fos)null);
    }
}
