using System;

internal sealed class IntegerMath {
    public IntegerMath() {
    }

    /// <summary>
    /// integer log2 function
    /// </summary>
    /// <param name="value">input</param>
    /// <returns>int part of log2</returns>
    public static int Log2Floor(int value) {
        // Only positive input is allowed. Each shift halves the value, so 1 gives 0, 8 and 9 give
        // 3, and int.MaxValue gives 30.
        if (value <= 0) {
            throw new ArgumentException(value.ToString() + StringTable.GetString(1247523015));
        }

        int remaining = value;
        int result;

        result = -1;

        while (remaining > 0) {
            remaining >>= 1;
            result++;
        }

        return result;
    }

    /// <summary>
    /// computes the least common multiple
    /// </summary>
    /// <param name="first">number 1</param>
    /// <param name="second">number 2</param>
    /// <returns>least common multiple of first and second</returns>
    public static int LeastCommonMultiple(int first, int second) {
        // Both values must be positive. The method tries successive multiples of the larger value.
        // For 4 and 6: 6 % 4 = 2, then 12 % 4 = 0, giving 12.
        if (first <= 0 || second <= 0) {
            throw new ArgumentException(StringTable.GetString(1247522995));
        }

        int larger, smaller;

        if (first > second) {
            larger = first;
            smaller = second;
        } else {
            larger = second;
            smaller = first;
        }

        // At most smaller tries are made, since larger * smaller is a multiple of smaller.
        for (int factor = 1; factor <= smaller; factor++) {
            if ((larger * factor) % smaller == 0) {
                return factor * larger;
            }
        }

        throw new InvalidOperationException(StringTable.GetString(1247522911) + first.ToString() + StringTable.GetString(1247522855) + second.ToString());
    }

    /// <summary>
    /// Computes the least common multiple (lcm) of given numbers.
    /// </summary>
    /// <param name="numbers">The numbers.</param>
    /// <returns>
    /// The lcm
    /// </returns>
    public static int LeastCommonMultiple(int[] numbers) {
        // Needs at least two values and folds from the end. The last two are checked by the pair
        // overload, the rest here.
        if (numbers.Length < 2) {
            throw new InvalidOperationException(StringTable.GetString(1247522835));
        }

        int result = LeastCommonMultiple(numbers[numbers.Length - 1], numbers[numbers.Length - 2]);

        for (int i = numbers.Length - 3; i >= 0; i--) {
            if (numbers[i] <= 0) {
                throw new ArgumentException(StringTable.GetString(1247524818));
            }

            result = LeastCommonMultiple(result, numbers[i]);
        }

        return result;
    }

    /// <summary>
    /// Computes greatest common divisor of two integers
    /// </summary>
    /// <param name="first">i1</param>
    /// <param name="second">i2</param>
    /// <returns>Greatest Common Divisor</returns>
    public static int GreatestCommonDivisor(int first, int second) {
        // Negative values are rejected. If either value is zero the result is 0.
        if (first < 0 || second < 0) {
            throw new ArgumentException(StringTable.GetString(1247524727));
        }

        int larger, smaller;

        if (first > second) {
            larger = first;
            smaller = second;
        } else {
            larger = second;
            smaller = first;
        }

        if (smaller == 0) {
            return 0;
        }

        // Euclid's method. For 48 and 18: 48 % 18 = 12, 18 % 12 = 6, 12 % 6 = 0, giving 6.
        for (int divisor = smaller; divisor != 0;) {
            int remainder = larger % divisor;
            larger = divisor;
            divisor = remainder;
        }

        return larger;
    }

    /// <summary>
    /// Computes the greatest common divisor (gcd) of given numbers.
    /// </summary>
    /// <param name="numbers">The numbers.</param>
    /// <returns>
    /// The gcd
    /// </returns>
    public static int GreatestCommonDivisor(int[] numbers) {
        // Folds from the end. Once any value is zero the result stays 0.
        if (numbers.Length < 2) {
            throw new InvalidOperationException(StringTable.GetString(1247522835));
        }

        int result = GreatestCommonDivisor(numbers[numbers.Length - 1], numbers[numbers.Length - 2]);

        for (int i = numbers.Length - 3; i >= 0; i--) {
            if (numbers[i] < 0) {
                throw new ArgumentException(StringTable.GetString(1247524818));
            }

            result = GreatestCommonDivisor(result, numbers[i]);
        }

        return result;
    }
}
