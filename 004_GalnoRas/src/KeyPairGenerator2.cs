/// <summary>
/// Generates an RSA key pair from parameters set by Load, which must run before GetPage. GetPage
/// splits the requested bit strength between two primes and keeps drawing candidates until both
/// pass the exponent and primality checks and their product has exactly that many bits. It then
/// derives the private exponent and CRT values and returns the public and private keys together.
/// </summary>
internal sealed class KeyPairGenerator2 : IPageSource
{
    private RsaKeyGenerationParameters parameters;

    private static readonly BigNumber DefaultPublicExponent = BigNumber.ValueOf(65537L);

    public void Load(EntropySource source)
    {
        var rsaParameters = source as RsaKeyGenerationParameters;
        if (rsaParameters != null)
        {
            parameters = rsaParameters;
            return;
        }

        // Any other entropy source gets the default exponent 65537 with its own random source and
        // strength.
        parameters = new RsaKeyGenerationParameters(DefaultPublicExponent, source.Random(), source.Strength(), 12);
    }

    public LayoutResult GetPage()
    {
        int strength = parameters.Strength();
        // For example, strength 2048 gives p and q 1024 bits each and minDiffBits 682; strength
        // 1025 gives 513 and 512 bits.
        int pBitLength = (strength + 1) / 2;
        int qBitLength = strength - pBitLength;
        int minDiffBits = strength / 3;
        BigNumber e = parameters.PublicExponent();
        BigNumber p;
        BigNumber q;
        BigNumber n;

        do
        {
            p = new BigNumber(pBitLength, 1, parameters.Random());
        }
        while (p.Mod(e).Equals(BigNumber.One)
               || !p.IsProbablePrime(parameters.Certainty())
               || !e.Gcd(p.Subtract(BigNumber.One)).Equals(BigNumber.One));

        while (true)
        {
            q = new BigNumber(qBitLength, 1, parameters.Random());

            if (q.Subtract(p).Abs().BitLength() < minDiffBits)
            {
                continue;
            }

            if (q.Mod(e).Equals(BigNumber.One))
            {
                continue;
            }

            if (!q.IsProbablePrime(parameters.Certainty()))
            {
                continue;
            }

            if (!e.Gcd(q.Subtract(BigNumber.One)).Equals(BigNumber.One))
            {
                continue;
            }

            n = p.Multiply(q);
            if (n.BitLength() == strength)
            {
                break;
            }

            // When the product has the wrong bit length, the larger prime is kept as p and a new q
            // is drawn.
            p = p.Max(q);
        }

        // Ordering p above q lets qInv be q's inverse modulo p, the form the CRT key stores.
        if (p.CompareTo(q) < 0)
        {
            BigNumber tmp = p;
            p = q;
            q = tmp;
        }

        BigNumber pSub1 = p.Subtract(BigNumber.One);
        BigNumber qSub1 = q.Subtract(BigNumber.One);
        BigNumber phi = pSub1.Multiply(qSub1);
        BigNumber d = e.ModInverse(phi);
        BigNumber dP = d.Remainder(pSub1);
        BigNumber dQ = d.Remainder(qSub1);
        BigNumber qInv = q.ModInverse(p);

        return new LayoutResult(new RsaPublicKey(false, n, e), new RsaCrtPrivateKey(n, e, d, p, q, dP, dQ, qInv));
    }
}
