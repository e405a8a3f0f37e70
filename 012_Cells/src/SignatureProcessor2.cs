/*
 * Carries out DSA signing and verification over BigNumber2 values. Initialize must run first: it
 * stores the key for the chosen direction and, when the k source needs one, a random source. Sign
 * draws k from the k calculator and returns the pair r, s, and Verify checks such a pair with the
 * public key. Both reduce the message to a number no wider than Q's byte length.
 */
using System;
using System.Runtime.CompilerServices;

internal sealed class SignatureProcessor2 : SignerBase, HeaderFormat
{
    protected readonly IBlockStore _kCalculator;

    protected KeyedItem _key;

    protected RandomSource3 _random;

    public SignatureProcessor2()
    {
        _kCalculator = new SampleGenerator();
    }

    public SignatureProcessor2(IBlockStore kCalculator)
    {
        _kCalculator = kCalculator;
    }

    [SpecialName]
    public string Name()
    {
        return StringPool.Lookup(-188291606);
    }

    /// <summary>
    /// For signing, an AuthOptionsWrapper is accepted and unwrapped into its random source and
    /// inner parameters, and the result must then be a BoundKey. Verifying requires a DsaPublicKey.
    /// Any other type throws a CryptoException.
    /// </summary>
    public void Initialize(bool forSigning, CipherParameters parameters)
    {
        RandomSource3 random = null;
        if (forSigning)
        {
            if (parameters is AuthOptionsWrapper)
            {
                AuthOptionsWrapper wrapper = (AuthOptionsWrapper)parameters;
                random = wrapper.GetRandom();
                parameters = wrapper.GetParameters();
            }

            if (!(parameters is BoundKey))
            {
                throw new CryptoException(StringPool.Lookup(-188369065));
            }

            _key = (BoundKey)parameters;
        }
        else
        {
            if (!(parameters is DsaPublicKey))
            {
                throw new CryptoException(StringPool.Lookup(-188369096));
            }

            _key = (DsaPublicKey)parameters;
        }

        // A random source is kept only when signing with a non-empty k calculator, which is the
        // branch of Sign that passes it to Store.
        _random = CreateParameters(forSigning && !_kCalculator.IsEmpty(), random);
    }

    [SpecialName]
    public BigNumber2 Modulus()
    {
        return _key.GetKey().GetQ();
    }

    public BigNumber2[] Sign(byte[] message)
    {
        Key parameters = _key.GetKey();
        BigNumber2 q = parameters.GetQ();
        BigNumber2 m = CreateMessageNumber(q, message);
        BigNumber2 x = ((BoundKey)_key).GetKey2();
        // An empty calculator is given Q, the private value and the message; otherwise it gets Q
        // and the random source.
        if (_kCalculator.IsEmpty())
        {
            _kCalculator.StoreWithKey(q, x, message);
        }
        else
        {
            _kCalculator.Store(q, _random);
        }

        BigNumber2 k = _kCalculator.Load();
        // Computes r = (g^k mod p) mod q, then s = k^-1 (m + x r) mod q.
        BigNumber2 r = parameters.GetG().ModPow(k, parameters.GetP()).Mod(q);
        k = k.ModInverse(q).Multiply(m.Add(x.Multiply(r)));
        BigNumber2 s = k.Mod(q);
        return new BigNumber2[] { r, s };
    }

    public bool Verify(byte[] message, BigNumber2 r, BigNumber2 s)
    {
        Key parameters = _key.GetKey();
        BigNumber2 q = parameters.GetQ();
        BigNumber2 m = CreateMessageNumber(q, message);
        // Both r and s must lie strictly between 0 and Q; otherwise the check fails without
        // further work.
        if (r.SignValue() <= 0 || q.CompareTo(r) <= 0)
        {
            return false;
        }

        if (s.SignValue() <= 0 || q.CompareTo(s) <= 0)
        {
            return false;
        }

        // Computes w = s^-1, u1 = m w and u2 = r w, all modulo Q, then accepts when (g^u1 y^u2 mod
        // p) mod q equals r.
        BigNumber2 w = s.ModInverse(q);
        BigNumber2 u1 = m.Multiply(w).Mod(q);
        BigNumber2 u2 = r.Multiply(w).Mod(q);
        BigNumber2 p = parameters.GetP();
        u1 = parameters.GetG().ModPow(u1, p);
        u2 = ((DsaPublicKey)_key).GetY().ModPow(u2, p);
        return u1.Multiply(u2).Mod(p).Mod(q).Equals(r);
    }

    protected BigNumber2 CreateMessageNumber(BigNumber2 q, byte[] message)
    {
        // Uses only the leading bytes: with a 160-bit Q and a 32-byte message, the first 20 bytes
        // become a positive number.
        int length = Math.Min(message.Length, q.BitLength() / 8);
        return new BigNumber2(1, message, 0, length);
    }

    protected RandomSource3 CreateParameters(bool needed, RandomSource3 provided)
    {
        if (!needed)
        {
            return null;
        }

        if (provided == null)
        {
            return new RandomSource3();
        }

        return provided;
    }
}
