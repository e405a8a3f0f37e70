/*
 * Searches for a random BigNumber sized by bitLength - 1 and a second value derived from it,
 * looping until both pass checks driven by certainty. The result is a two-element array with the
 * derived value first. Lengths of 32 or less are drawn and checked directly. Longer ones are first
 * sieved against the small-prime tables, moving by step until no table rejects them, then must
 * have exactly bitLength - 1 bits before the checks run. RandomUnit separately draws values until
 * one maps to something other than agzl.
 */
using System;

internal sealed class PrimeGenerator
{
    private static readonly int[][] primeLists;
    private static readonly BigNumber step;
    private static readonly int[] primeProducts;
    private static readonly BigNumber[] primeProductValues;

    internal static BigNumber[] GeneratePrimePair(int bitLength, int certainty, RandomSource2 random)
    {
        BigNumber prime;
        int index;
        BigNumber half;
        int remainder;
        // The generated value is one bit shorter than requested; the second branch enforces this
        // length with ahak.
        int bits = bitLength - 1;
        BigNumber[] result;
        if (bitLength <= 32)
        {
            while (true)
            {
                prime = new BigNumber(bits, 2, (Random)random);
                half = prime.ahaj(1).ahag(BigNumber.agzl);
                if (half.ahai(certainty))
                {
                    // With certainty 2 or less, only the derived value is checked; above that, the
                    // generated value must pass as well.
                    if (certainty <= 2)
                    {
                        break;
                    }
                    if (prime.ahai(certainty))
                    {
                        break;
                    }
                }
            }
        }
        else
        {
            while (true)
            {
                prime = new BigNumber(bits, 0, (Random)random);
                bool adjusted;
                do
                {
                    adjusted = false;
                    for (index = 0; index < primeLists.Length && !adjusted; index++)
                    {
                        // The remainder against the table's product is computed once per table,
                        // and each small prime in that table then reuses it.
                        remainder = prime.ahal(primeProductValues[index]).ahaq();
                        if (index == 0)
                        {
                            // The first table also forces the remainder to 2 mod 3. A remainder of
                            // 0 gets delta 2 and a remainder of 1 gets delta 4, giving 2 and 5,
                            // both 2 mod 3. The remainder is advanced by the same delta so that it
                            // still matches the moved value.
                            int mod3 = remainder % 3;
                            if (mod3 != 2)
                            {
                                int delta = 2 * mod3 + 2;
                                prime = prime.ahag(BigNumber.ahah((long)delta));
                                remainder = (remainder + delta) % primeProducts[index];
                            }
                        }
                        foreach (int smallPrime in primeLists[index])
                        {
                            int rest = remainder % smallPrime;
                            // A candidate is rejected when its remainder is 0 or equals the small
                            // prime shifted right by one, for example 2 for the prime 5. It then
                            // moves by step, and adjusted ends both loops so the whole sieve
                            // restarts from the first table.
                            if (rest == 0 || rest == smallPrime >> 1)
                            {
                                prime = prime.ahag(step);
                                adjusted = true;
                                break;
                            }
                        }
                    }
                }
                while (adjusted);

                // Moving by step can push the value past the intended length, so such candidates
                // are dropped and redrawn.
                if (prime.ahak() == bits)
                {
                    // A cheap check with a fixed argument of 2 runs first, so the costlier
                    // certainty checks only run on survivors.
                    if (prime.ahah(2, (Random)random))
                    {
                        half = prime.ahaj(1).ahag(BigNumber.agzl);
                        // The generated value is rechecked with certainty - 2, and only when
                        // certainty exceeds 2.
                        if (half.ahah(certainty, (Random)random) && (certainty <= 2 || prime.ahah(certainty - 2, (Random)random)))
                        {
                            break;
                        }
                    }
                }
            }
        }

        result = new BigNumber[2];
        result[0] = half;
        result[1] = prime;
        return result;
    }

    internal static BigNumber RandomUnit(BigNumber modulus, BigNumber b, RandomSource2 random)
    {
        // Candidates are drawn between agzm and a bound derived from modulus, then passed through
        // the three-argument ahag with modulus. Any result equal to agzl is redrawn.
        BigNumber upper = modulus.ahar(BigNumber.agzm);
        BigNumber candidate, value;
        do
        {
            candidate = BigNumberHelper.RandomBetween(BigNumber.agzm, upper, random);
            value = candidate.ahag(BigNumber.agzm, modulus);
        }
        while (value.Equals((object)BigNumber.agzl));
        return value;
    }
}
