/*
 * Creates and checks two-number signatures over a message with an elliptic-curve key, in a mode
 * chosen by Initialize, which must run first. Initialize(true) takes a private ValueKey,
 * optionally wrapped with a random source, and allows GenerateBlindingPair. Initialize(false)
 * takes a public ScopedIdentity and allows VerifyBlindingPair. Calling the method of the other
 * mode throws InvalidOperationException.
 */
using System;

internal sealed class KeyAgreementProvider : IRecordAccess
{
    /// <summary>
    /// Holds the private or public key according to the mode; the casts in the two pair methods
    /// rely on that.
    /// </summary>
    private kir key;

    private RandomSource3 random;

    private bool forGeneration;

    public KeyAgreementProvider()
    {
    }

    public string KeyName()
    {
        return key.ciwn();
    }

    /// <summary>
    /// When generating, a CipherParameters2 wrapper supplies both the random source and the inner
    /// key; without one, KeyFactory provides the source. A key of the wrong type throws
    /// CryptoException2.
    /// </summary>
    public void Initialize(bool generate, ICipherParameters parameters)
    {
        forGeneration = generate;
        if (generate)
        {
            CipherParameters2 withRandom = parameters as CipherParameters2;
            if (withRandom != null)
            {
                random = withRandom.copp();
                parameters = withRandom.copo();
            }
            else
            {
                random = KeyFactory.fbkk();
            }
            ValueKey privateKey = parameters as ValueKey;
            if (privateKey == null)
            {
                throw new CryptoException2(StringTable2.Lookup(-2077783071));
            }
            key = privateKey;
            return;
        }
        ScopedIdentity publicKey = parameters as ScopedIdentity;
        if (publicKey == null)
        {
            throw new CryptoException2(StringTable2.Lookup(-2077783489));
        }
        key = publicKey;
    }

    public BigNumber Modulus()
    {
        return key.ciwo().etrd();
    }

    public BigNumber[] GenerateBlindingPair(byte[] message)
    {
        if (!forGeneration)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077783479));
        }
        BigNumber order;
        BigNumber k;
        BigNumber r;
        BigNumber s;
        BigNumber hash = new BigNumber(1, message, false);
        FieldCurve curve = key.ciwo();
        order = curve.etrd();
        BigNumber privateValue = ((ValueKey) key).Value();
        IShapeTransformer multiplier = CreateRandomSource();
        // Draws random k below the order and repeats until k, r and s are all nonzero. A zero k is
        // rejected before any point multiplication.
        for (;;)
        {
            k = BigIntegerHelpers.CreateRandom(order.axjc(), random);
            if (k.axjm() != 0)
            {
                r = multiplier.Transform(curve.etrc(), k).bwoy().bwoq().zpk().axjc(order);
                if (r.axjm() != 0)
                {
                    s = k.axjn(hash).axiy(privateValue.axjn(r)).axjc(order);
                    if (s.axjm() != 0)
                    {
                        break;
                    }
                }
            }
        }
        return new BigNumber[] { r, s };
    }

    public bool VerifyBlindingPair(byte[] message, BigNumber r, BigNumber s)
    {
        if (forGeneration)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077783441));
        }
        BigNumber order;
        BigNumber factor;
        Expression3 point;
        BigNumber hash = new BigNumber(1, message, false);
        order = key.ciwo().etrd();
        // r and s must be at least BigNumber.axid and below the order; values outside that range
        // fail without any curve work.
        if (r.CompareTo(BigNumber.axid) < 0 || r.CompareTo(order) >= 0)
        {
            return false;
        }
        if (s.CompareTo(BigNumber.axid) < 0 || s.CompareTo(order) >= 0)
        {
            return false;
        }
        factor = BigIntegerHelpers.ModDivide(order, hash);
        BigNumber u1 = s.axjn(factor).axjc(order);
        BigNumber u2 = order.axjp(r).axjn(factor).axjc(order);
        Expression3 generator = key.ciwo().etrc();
        Expression3 publicPoint = ((ScopedIdentity) key).GetKey();
        point = FieldOperations.asmg(generator, u1, publicPoint, u2).bwoy();
        if (point.bwoz())
        {
            return false;
        }
        // Succeeds only if the combined point, reduced modulo the order the same way as r in
        // signing, equals r.
        return point.bwoq().zpk().axjc(order).Equals(r);
    }

    /// <summary>
    /// Returns a new LocatorFactory, used as the point multiplier, on each call.
    /// </summary>
    protected IShapeTransformer CreateRandomSource()
    {
        return new LocatorFactory();
    }
}
