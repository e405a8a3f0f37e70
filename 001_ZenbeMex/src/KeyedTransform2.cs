/// <summary>
/// Signs and verifies with a key chosen by Initialize, which must run first. Passing true expects a
/// KeyedReference, optionally wrapped with a random source; false expects a DsaKeyInfo. Any other
/// parameter throws DocumentException3. Encrypt returns the pair r, s and casts the key to
/// KeyedReference, while Verify casts it to DsaKeyInfo, so each works only after the matching mode.
/// Both reduce the message through ComputeScalar and take q from the second part of cezz().
/// </summary>
internal sealed class KeyedTransform2 : ITokenRegistry
{
    protected readonly IStreamPacker kCalculator;

    protected DiffieHellmanKey keyParams;
    protected RandomSource random;

    public KeyedTransform2() => kCalculator = new DefaultCipherProvider();
    public KeyedTransform2(IStreamPacker calculator) => kCalculator = calculator;

    [System.Runtime.CompilerServices.SpecialName]
    public string CurveName() => StringTable.cgza(1246072080);

    public void Initialize(bool forSigning, ICipherParameters2 parameters)
    {
        RandomSource providedRandom = null;

        if (forSigning)
        {
            if (parameters is WrappedSource withRandom)
            {
                providedRandom = withRandom.GetOptions();
                parameters = withRandom.GetInnerSource();
            }

            KeyedReference privateKey = parameters as KeyedReference;
            if (privateKey == null)
            {
                throw new DocumentException3(StringTable.cgza(1246142704));
            }

            keyParams = privateKey;
        }
        else
        {
            DsaKeyInfo publicKey = parameters as DsaKeyInfo;
            if (publicKey == null)
            {
                throw new DocumentException3(StringTable.cgza(1246142669));
            }

            keyParams = publicKey;
        }
        // A random source is created only for signing when kCalculator.ammj() is false, the same
        // case in which Encrypt hands random to the calculator.
        random = CreateRandomSource(forSigning && !kCalculator.ammj(), providedRandom);
    }

    [System.Runtime.CompilerServices.SpecialName]
    public BigNumber2 Token() => keyParams.cezz().GetSecondPart();

    public BigNumber2[] Encrypt(byte[] message)
    {
        BigNumber2 q, k;
        ThreePartKey parameters = keyParams.cezz();

        q = parameters.GetSecondPart();

        BigNumber2 x, r;
        BigNumber2 m = ComputeScalar(q, message);
        x = ((KeyedReference)keyParams).GetTarget();

        // With ammj() true, the calculator gets q, the key value x and the message; otherwise it
        // gets q and the random source.
        if (kCalculator.ammj())
        {
            kCalculator.ammj(q, x, message);
        }
        else
        {
            kCalculator.ammj(q, random);
        }

        k = kCalculator.Unpack();

        r = parameters.GetThirdPart().eugn(k, parameters.GetFirstPart()).eugp(q);
        k = BigMath.cqiz(q, k).euha(m.eugl(x.euha(r)));
        BigNumber2 s = k.eugp(q);
        return new BigNumber2[] { r, s };
    }

    public bool Verify(byte[] message, BigNumber2 r, BigNumber2 s)
    {
        BigNumber2 q;
        ThreePartKey parameters = keyParams.cezz();

        q = parameters.GetSecondPart();

        BigNumber2 u1, u2, p, w;
        BigNumber2 m = ComputeScalar(q, message);

        // r and s must each have a positive eugz() and be below q; any other value returns false
        // before the arithmetic.
        if (r.eugz() <= 0 || q.CompareTo(r) <= 0)
        {
            return false;
        }

        if (s.eugz() <= 0 || q.CompareTo(s) <= 0)
        {
            return false;
        }

        w = BigMath.cqja(q, s);

        u1 = m.euha(w).eugp(q);
        u2 = r.euha(w).eugp(q);
        p = parameters.GetFirstPart();
        u1 = parameters.GetThirdPart().eugn(u1, p);
        u2 = ((DsaKeyInfo)keyParams).fbav().eugn(u2, p);

        return u1.euha(u2).eugp(p).eugp(q).Equals(r);
    }

    protected BigNumber2 ComputeScalar(BigNumber2 n, byte[] message)
    {
        // Uses at most n.eugp() / 8 leading message bytes. If eugp() gives 160, a 32-byte message
        // is cut to its first 20 bytes, while a shorter message is used whole.
        int length = System.Math.Min(message.Length, n.eugp() / 8);
        return new BigNumber2(1, message, 0, length);
    }

    protected RandomSource CreateRandomSource(bool needed, RandomSource provided) => needed
        ? ObjectFactory.EnsureDefault(provided)
        : null;
}
