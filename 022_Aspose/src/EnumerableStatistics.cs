using System;
using System.Collections.Generic;

/// <summary>
/// LINQ-like helpers over sequences, with explicit loops instead of the System.Linq extension
/// methods.
/// </summary>
internal static class EnumerableStatistics
{
    /// <summary>
    /// Applies an accumulator function over a sequence.
    /// </summary>
    /// <typeparam name="TSource">The Type of an element in source.</typeparam>
    /// <typeparam name="TAccumulate">The type of the accumulator value.</typeparam>
    /// <typeparam name="TResult">The Type of the resulting value.</typeparam>
    /// <param name="source">A sequence to aggregate over.</param>
    /// <param name="seed">The initial accumulator value.</param>
    /// <param name="func">
    /// An accumulator function that takes the current accumulator value and a source element and produces a new
    /// accumulator value.
    /// </param>
    /// <param name="resultSelector">
    /// A function that maps the final accumulator value to the result.
    /// </param>
    /// <returns>TResult.</returns>
    public static TResult Aggregate<TSource, TAccumulate, TResult>(IEnumerable<TSource> source, TAccumulate seed, BinaryFunc<TAccumulate, TSource, TAccumulate> func, Mapper<TAccumulate, TResult> resultSelector)
    {
        // All three arguments are checked before enumeration starts, so a null argument fails even
        // when the source is empty.
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109672021), StringTable.DecodeString(2109672000));
        }
        if (func == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109672062), StringTable.DecodeString(2109672037));
        }
        if (resultSelector == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109671833), StringTable.DecodeString(2109671812));
        }

        // do aggregation
        foreach (var item in source)
        {
            seed = func(seed, item);
        }

        return resultSelector(seed);
    }

    /// <summary>
    /// Returns the minimum value from sequence.
    /// </summary>
    /// <param name="values">A sequence of items.</param>
    /// <returns>The minimum value.</returns>
    public static int Min(IEnumerable<int> values)
    {
        int min = int.MaxValue;
        foreach (int current in values)
        {
            if (current < min)
            {
                min = current;
            }
        }
        return min;
    }

    /// <summary>
    /// Returns the minimum value from sequence.
    /// </summary>
    /// <param name="values">A sequence of items.</param>
    /// <returns>The minimum value.</returns>
    public static long Min(IEnumerable<long> values)
    {
        long min = long.MaxValue;
        foreach (long current in values)
        {
            if (current < min)
            {
                min = current;
            }
        }
        return min;
    }

    /// <summary>
    /// Returns the minimum value from sequence.
    /// </summary>
    /// <param name="values">A sequence of items.</param>
    /// <returns>The minimum value.</returns>
    public static float Min(IEnumerable<float> values)
    {
        float min = float.MaxValue;
        foreach (float item in values)
        {
            var current = (float)item;
            if (current < min)
            {
                min = current;
            }
        }
        return min;
    }

    /// <summary>
    /// Returns the minimum value from sequence.
    /// </summary>
    /// <param name="values">A sequence of items.</param>
    /// <returns>The minimum value.</returns>
    public static double Min(IEnumerable<double> values)
    {
        double min = double.MaxValue;
        foreach (double item in values)
        {
            var current = (double)item;
            if (current < min)
            {
                min = current;
            }
        }
        return min;
    }
    
    public static decimal Min(IEnumerable<decimal> values)
    {
        // These constructor arguments build decimal.MaxValue, the starting point for the scan.
        decimal min = new decimal(-1, -1, -1, false, 0);
        foreach (decimal current in values)
        {
            if (current < min)
            {
                min = current;
            }
        }

        return min;
    }

    /// <summary>
    /// Returns the minimum value using using a comparer in a sequence of values.
    /// </summary>
    /// <param name="values">A sequence of items.</param>
    /// <param name="comparer">The comparer.</param>
    /// <returns>The minimum value found in the specified sequence of items using specified comparer.</returns>
    public static T MinBy<T>(IEnumerable<T> values, IComparer<T> comparer)
    {
        var result = default(T);
        var found = false;
        foreach (var current in values)
        {
            if (found)
            {
                if (comparer.Compare(current, result) < 0)
                {
                    result = current;
                }
            }
            else
            {
                result = current;
                found = true;
            }
        }
        if (!found)
        {
            throw new Exception(StringTable.DecodeString(2109671846));
        }
        return result;
    }

    /// <summary>
    /// Returns the maximum number from sequence.
    /// </summary>
    /// <param name="values">The sequence.</param>
    /// <returns>Returns the maximum number from sequence.</returns>
    public static int Max(IEnumerable<int> values)
    {
        int max = int.MinValue;
        foreach (int current in values)
        {
            if (current > max)
            {
                max = current;
            }
        }
        return max;
    }

    /// <summary>
    /// Returns the maximum number from sequence.
    /// </summary>
    /// <param name="values">The sequence.</param>
    /// <returns>Returns the maximum number from sequence.</returns>
    public static long Max(IEnumerable<long> values)
    {
        long max = long.MinValue;
        foreach (long current in values)
        {
            if (current > max)
            {
                max = current;
            }
        }
        return max;
    }

    /// <summary>
    /// Returns the maximum value from sequence.
    /// </summary>
    /// <param name="values">The sequence.</param>
    /// <returns>System.Single.</returns>
    public static float Max(IEnumerable<float> values)
    {
        float max = float.MinValue;
        foreach (float item in values)
        {
            var current = (float)item;
            if (current > max)
            {
                max = current;
            }
        }
        return max;
    }

    /// <summary>
    /// Returns the maximum value from sequence.
    /// </summary>
    /// <param name="values">The sequence.</param>
    /// <returns>System.Double.</returns>
    public static double Max(IEnumerable<double> values)
    {
        double max = double.MinValue;
        foreach (double item in values)
        {
            var current = (double)item;
            if (current > max)
            {
                max = current;
            }
        }
        return max;
    }

    /// <summary>
    /// Returns the maximum decimal number from sequence.
    /// </summary>
    /// <param name="values">The sequence.</param>
    /// <returns>Returns the maximum decimal number from sequence.</returns>
    public static decimal Max(IEnumerable<decimal> values)
    {
        // These constructor arguments build a negative number of maximum magnitude, which is
        // decimal.MinValue.
        decimal max = new decimal(-1, -1, -1, 128 != 0, 0);
        foreach (decimal current in values)
        {
            if (current > max)
            {
                max = current;
            }
        }
        return max;
    }

    /// <summary>
    /// Returns the maximum value from sequence.
    /// </summary>
    /// <param name="values">The sequence.</param>
    /// <param name="comparer">The comparer.</param>
    /// <returns>Returns the maximum value from sequence.</returns>
    public static T MaxBy<T>(IEnumerable<T> values, IComparer<T> comparer)
    {
        var result = default(T);
        var found = false;
        foreach (var current in values)
        {
            if (found)
            {
                if (comparer.Compare(current, result) > 0)
                {
                    result = current;
                }
            }
            else
            {
                result = current;
                found = true;
            }
        }
        if (!found)
        {
            throw new Exception(StringTable.DecodeString(2109671846));
        }
        return result;
    }

    /// <summary>
    /// Returns the total divided by the number of items, so {2, 4, 6} gives 4.
    /// </summary>
    public static float Sum(IEnumerable<float> values)
    {
        float total = 0f;
        var count = 0;
        foreach (float item in values)
        {
            float current = (float)item;
            total += current;
            count++;
        }
        return total / count;
    }

    public static double Sum(IEnumerable<double> values)
    {
        double total = 0.0;
        var count = 0;
        foreach (double item in values)
        {
            double current = (double)item;
            total += current;
            count++;
        }
        return total / count;
    }

    /// <summary>
    /// Overflow throws OverflowException instead of wrapping, because of the checked block.
    /// </summary>
    public static int Sum(IEnumerable<int> values)
    {
        int total = 0;
        foreach (int current in values)
        {
            checked
            {
                total += current;
            }
        }

        return total;
    }

    public static long Sum(IEnumerable<long> values)
    {
        long total = 0L;
        foreach (long current in values)
        {
            checked
            {
                total += current;
            }
        }

        return total;
    }

    /// <summary>
    /// Plain running total with no division by the count.
    /// </summary>
    public static float Sum2(IEnumerable<float> values)
    {
        float total = 0f;
        foreach (float item in values)
        {
            float current = (float)item;
            total += current;
        }
        return total;
    }

    public static double Sum2(IEnumerable<double> values)
    {
        double total = 0.0;
        foreach (double item in values)
        {
            double current = (double)item;
            total += current;
        }
        return total;
    }
    
    public static Decimal Sum(IEnumerable<Decimal> values)
    {
        Decimal total = new Decimal(0);
        foreach (decimal current in values)
        {
            total += current;
        }

        return total;
    }

    /// <summary>
    /// Returns mediannumber from sequence.
    /// </summary>
    /// <param name="values">The sequence.</param>
    /// <returns>Returns mediannumber from sequence.</returns>
    public static float Median(IEnumerable<float> values)
    {
        var list = new List<float>(values);
        list.Sort();
        var count = list.Count;
        int middle = count / 2;
        if (count % 2 == 0)
        {
            return (list[middle] + list[middle - 1]) / 2f;
        }
        return list[middle];
    }

    /// <summary>
    /// Returns mediannumber from sequence.
    /// </summary>
    /// <param name="values">The sequence.</param>
    /// <returns>Returns mediannumber from sequence.</returns>
    public static double Median(IEnumerable<double> values)
    {
        var list = new List<double>(values);
        list.Sort();
        var count = list.Count;
        int middle = count / 2;
        if (count % 2 == 0)
        {
            return (list[middle] + list[middle - 1]) / 2.0;
        }
        return list[middle];
    }
}
