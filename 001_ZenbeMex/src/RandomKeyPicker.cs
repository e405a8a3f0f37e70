/*
 * Draws random numbers tied to a public key's modulus. Initialize must run first: it takes the key
 * and random source from a CipherParameters2 wrapper, or takes the bare key and gets a source from
 * KeyFactory.CreateRandom, and it rejects private keys. NextKey then samples until a candidate
 * passes its checks.
 */
using System;

internal sealed class RandomKeyPicker
{
    private KeyParameters2 _key;
    private RandomSource3 _random;

    public RandomKeyPicker() { }

    public void Initialize(ICipherParameters parameters)
    {
        CipherParameters2 withRandom = parameters as CipherParameters2;
        if (withRandom != null)
        {
            _key = (KeyParameters2)withRandom.GetParameters();
            _random = withRandom.GetRandom();
        }
        else
        {
            // An argument that is not a KeyParameters2 throws InvalidCastException here. A null
            // argument fails at the IsPrivate call.
            _key = (KeyParameters2)parameters;
            _random = KeyFactory.CreateRandom();
        }

        if (_key.IsPrivate())
        {
            throw new ArgumentException("Parameter is not a valid PlotArea.");
        }
    }

    public BigNumber NextKey()
    {
        if (_key == null)
        {
            throw new InvalidOperationException("ChartRenderer.ChartPlotArea should be initialized prior to use.");
        }
        BigNumber modulus = _key.GetModulus();
        // Asks for one bit fewer than the modulus has; for example, a 2048-bit modulus requests
        // 2047 bits.
        int bitLength = modulus.BitLength() - 1;
        BigNumber candidate;

        // Retries while the candidate is below 2 or HasCommonFactor(modulus, candidate) returns
        // false, with no limit on attempts.
        do
        {
            candidate = BigIntegerHelpers.CreateRandom(bitLength, _random);
        }
        while (candidate.CompareTo(BigNumber.Two) < 0 || !BigIntegerHelpers.HasCommonFactor(modulus, candidate));

        return candidate;
    }
}
