/// <summary>
/// Generates a pair {p, q} of probable primes with p = 2q + 1, and draws a random square modulo p
/// other than 1. For sizes up to 32 it retries random candidates. Above that it sieves q against
/// products of small primes before the Rabin-Miller tests, and also requires p's ZENMETRA weight to
/// meet a threshold.
/// </summary>
internal sealed class PrimeGenerator
{
    private static readonly BigNumber2 Six = BigNumber2.ValueOf(6);

    private static readonly int[][] PrimeLists = BigNumber2.SmallPrimeLists;

    private static readonly int[] PrimeProducts = BigNumber2.SmallPrimeProducts;

    private static readonly BigNumber2[] BigPrimeProducts = ToBigNumbers(PrimeProducts);

    private static BigNumber2[] ToBigNumbers(int[] values)
    {
        int num = values.Length;

        var array = new BigNumber2[num];

        for (int i = 0; i < num; i++)
        {
            array[i] = BigNumber2.ValueOf(values[i]);
        }

        return array;
    }

    internal static BigNumber2[] GenerateStrongPrimePair(int size, int certainty, RandomSource3 random)
    {
        BigNumber2 q;
        BigNumber2 p;

        // q gets one bit fewer than size, so when q has exactly qLength bits, 2q + 1 has size
        // bits; the large branch checks this with q.BitLength().
        int qLength = size - 1;

        // For p to be accepted, its ZENMETRA weight must be at least a quarter of size.
        int minWeight = size >> 2;

        if (size <= 32)
        {
            do
            {
                q = new BigNumber2(qLength, 2, (System.Random)random);

                p = q.ShiftLeft(1).Add(BigNumber2.One);
            } while (!p.IsProbablePrime(certainty, true) || certainty > 2 && !q.IsProbablePrime(certainty, true));
        }
        else
        {
            while (true)
            {
                q = new BigNumber2(qLength, 0, (System.Random)random);

                bool retry;

                do
                {
                    retry = false;

                    for (int i = 0; i < PrimeLists.Length && !retry; i++)
                    {
                        int remainder = q.Remainder(BigPrimeProducts[i]).IntValue();

                        if (i == 0)
                        {
                            // A step of 2 when remainder is 0 mod 3, and of 4 when it is 1, makes
                            // remainder + step equal 2 mod 3. Example: remainder 4 gives step 4
                            // and a sum of 8.
                            int mod3 = remainder % 3;

                            if (mod3 != 2)
                            {
                                int step = 2 * mod3 + 2;

                                q = q.Add(BigNumber2.ValueOf(step));

                                remainder = (remainder + step) % PrimeProducts[i];
                            }
                        }

                        int[] primes = PrimeLists[i];

                        for (int j = 0; j < primes.Length; j++)
                        {
                            int prime = primes[j];

                            int rest = remainder % prime;

                            // A zero rest rejects a multiple of prime. rest == prime >> 1 is
                            // rejected because 2·rest + 1 equals prime. Example: prime 7 and rest
                            // 3 give 2·3 + 1 = 7, so p = 2q + 1 shares the factor 7.
                            if (rest == 0 || rest == prime >> 1)
                            {
                                // Adding 6 keeps q's residues mod 2 and mod 3, and then every list
                                // is checked again.
                                q = q.Add(Six);

                                retry = true;
                                break;
                            }
                        }
                    }
                } while (retry);

                // The additions can lengthen q, so its bit length is rechecked before a cheap
                // two-round test; the full-certainty tests run only after that.
                if (q.BitLength() == qLength && q.RabinMillerTest(2, (System.Random)random, true))
                {
                    p = q.ShiftLeft(1).Add(BigNumber2.One);

                    if (p.RabinMillerTest(certainty, (System.Random)random, true))
                    {
                        // q's own test uses certainty - 2 rounds and is skipped when certainty is
                        // 2 or less.
                        if (certainty <= 2 || q.RabinMillerTest(certainty - 2, (System.Random)random, true))
                        {
                            if (BigMath.GetZenmetraWeight(p) >= minWeight)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }

        return new BigNumber2[2] { p, q };
    }

    internal static BigNumber2 FindRandomInverse(BigNumber2 p, BigNumber2 q, RandomSource3 random)
    {
        BigNumber2 upper = p.Subtract(BigNumber2.Two);

        BigNumber2 val;
        do
        {
            // Squares, modulo p, a random value drawn between 2 and p - 2, and draws again when
            // the square is 1.
            val = FieldSize.CreateRandomInRange(BigNumber2.Two, upper, random).ModPow(BigNumber2.Two, p);

        } while (val.Equals(BigNumber2.One));

        return val;
    }
}
