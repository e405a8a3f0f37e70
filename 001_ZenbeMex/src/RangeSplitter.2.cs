/*
 * Draws a random secret from the stored source's key and random source, then pairs it with a
 * ValidatedBound built by calling axja on the key's third component with the secret and the first
 * component. SetValue must run before GetValue, which reads the stored source.
 */
using System;
using System.Security.Cryptography;

internal sealed class RangeSplitter : IValueHolder4
{
    private wbn source;
    private static readonly BigNumber rangeStart = BigNumber.axid;

    public RangeSplitter() { }

    public void SetValue(CountedItem item)
    {
        if (item == null)
            throw new ArgumentNullException(ggp.blia(-2077763786));

        source = (wbn)item;
    }

    public QueryPair GetValue()
    {
        CompositeKey3 key = source.eruv();
        BigNumber secret = GenerateSecret(key.GetSecondKey(), source.GetSource());

        return new QueryPair(
            new ValidatedBound(ComputeValue(key.GetFirstKey(), key.GetThirdKey(), secret), key),
            new KeyedReference(secret, key));
    }

    private static BigNumber GenerateSecret(BigNumber limit, RandomSource3 random)
    {
        // Candidates are redrawn until BigNumberMath.eneo of the candidate reaches a quarter of
        // limit.axjc(), rounded down by the shift.
        var minWeight = limit.axjc() >> 2;
        BigNumber candidate;

        do
        {
            candidate = BigIntegerHelpers.RandomInRange(rangeStart, limit.axjp(rangeStart), random);
        } while (BigNumberMath.eneo(candidate) < minWeight);

        return candidate;
    }

    private static BigNumber ComputeValue(BigNumber modulus, BigNumber generator, BigNumber exponent)
    {
        BigNumber result = generator.axja(exponent, modulus);

        return result;
    }
}
