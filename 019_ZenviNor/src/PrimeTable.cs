using System;

internal static class PrimeTable
{
    private static readonly int[] primes = new[]
                                               {
                                                   3, 7, 11, 17,
                                                   37, 67, 131, 257,
                                                   521, 1031, 2053, 4099,
                                                   8209, 16411, 32771, 65537,
                                                   131101, 262147, 524309, 1048583,
                                                   2097169, 4194319, 8388617, 16777259,
                                                   33554467, 67108879, 134217757, 268435459,
                                                   536870923, 1073741827, 2147483647
                                               };

    /// <summary>
    /// Odd numbers are tested by odd divisors up to the square root. Among even numbers only 2 is
    /// prime. Because x &amp; 1 is set for negative odd values, 1 and negative odd values pass the
    /// odd test and are reported as prime.
    /// </summary>
    public static bool IsPrime(int x)
    {
        // Test the most common case where x is odd.
        if ((x & 1) != 0)
        {
            // we've already determined that x is odd, so no need to check even divisors
            var sqrt = (int)Math.Sqrt(x);
            for (int divisor = 3; divisor <= sqrt; divisor += 2)
            {
                if ((x % divisor) == 0)
                {
                    return false;
                }
            }

            return true;
        }

        return x == 2;
    }

    /// <summary>
    /// Given an initial capacity, returns an integer bigger than it which is likely to make hash table operations fast.
    /// The smallest returned value is 3.
    /// </summary>
    /// <param name="capacity">Current capacity for the hash table.</param>
    /// <returns>A number of buckets for the hash table operations.</returns>
    public static int NextPrime(int capacity)
    {
        if (capacity < 0)
        {
            throw new ArgumentOutOfRangeException("capacity may not be negative.");
        }

        // The table is searched first. For example, a capacity of 100 returns 131.
        for (int i = 0; i < primes.Length; i++)
        {
            int n = primes[i];
            if (n >= capacity)
            {
                return n;
            }
        }

        // Above the table's largest entry, candidates are odd numbers from capacity | 1. A prime p
        // is skipped when p − 1 is a multiple of 101.
        for (int i = capacity | 1; i < int.MaxValue; i += 2)
        {
            int n = i - 1;
            if (IsPrime(i) && (n % 101 != 0))
            {
                return i;
            }
        }

        return capacity;
    }

    /// <summary>
    /// Returns the first number of the prime table.
    /// </summary>
    /// <returns>The smallest number from the table.</returns>
    public static int FirstPrime()
    {
        return primes[0];
    }

    /// <summary>
    /// Given a current number, return the size of resized array.
    /// </summary>
    /// <param name="current">Current number.</param>
    /// <returns>Resized array size.</returns>
    public static int GetHashPrime(int current)
    {
        var newValue = 2 * current;

        // When doubling passes 2146435069, or wraps negative, the result is capped at 2146435069,
        // unless current is already at or above that value.
        if ((uint)newValue > 2146435069u)
        {
            if (current < 2146435069)
            {
                return 2146435069;
            }
        }

        return NextPrime(newValue);
    }
}
