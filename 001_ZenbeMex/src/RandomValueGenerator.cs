/*
 * Produces random big numbers for a cipher. Initialize takes the cipher and random source from a
 * wrapped source, or takes a bare cipher and pairs it with a default random source. NextValue then
 * draws candidates from the modulus until one passes both checks.
 */
using System;

internal sealed class RandomValueGenerator
{
    private CipherAlgorithm cipher;
    private RandomSource random;
    public void Initialize(ICipherParameters2 parameters)
    {
        WrappedSource wrapped = parameters as WrappedSource;
        if (wrapped != null)
        {
            cipher = (CipherAlgorithm)wrapped.GetInnerSource();
            random = wrapped.GetOptions();
        }
        else
        {
            cipher = (CipherAlgorithm)parameters;
            random = ObjectFactory.CreateDefault();
        }
        if (cipher.crxt())
            throw new ArgumentException(StringTable.cgza(1246160608));
    }
    
    public BigNumber2 NextValue()
    {
        // Initialize must run first; until then cipher is null and this throws.
        if (cipher == null)
            throw new InvalidOperationException(StringTable.cgza(1246160568));
        BigNumber2 modulus = cipher.ecla();
        // Candidates are drawn with one bit less than the value eugp gives for the modulus.
        int bitLength = modulus.eugp() - 1;
        BigNumber2 candidate;
        do
        {
            candidate = BigMath.cqiz(bitLength, random);
        } while (candidate.CompareTo(BigNumber2.eufr) < 0 || !BigMath.cqjb(modulus, candidate));
        return candidate;
    }
}
