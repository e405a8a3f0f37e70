/*
 * Static aggregation helpers over sequences: a fold, minimum, maximum, average, sum and median for
 * several numeric types, plus comparer-based minimum and maximum. Each is a single pass, except
 * Median, which copies and sorts. Empty input is handled differently per method. The numeric Min
 * and Max return their starting sentinel. The comparer overloads throw. float and double Average
 * return NaN. Sum returns zero. Median throws ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;

internal static class Statistics
{
    /// <summary>
    /// Threads seed through func once per item in sequence order, then maps the final value with
    /// resultSelector. Seed 0, an adding func and items 1, 2, 3 give 6 before selection. An empty
    /// source passes the seed straight to resultSelector.
    /// </summary>
    public static TResult Aggregate<TSource, TAccumulate, TResult>(IEnumerable<TSource> source, TAccumulate seed, ConvertFunc<TAccumulate, TSource, TAccumulate> func, ValueConverter5<TAccumulate, TResult> resultSelector)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source", "source is null.");
        }
        if (func == null)
        {
            throw new ArgumentNullException("func", "func is null.");
        }
        if (resultSelector == null)
        {
            throw new ArgumentNullException("resultSelector", "resultSelector is null.");
        }
        foreach (TSource item in source)
        {
            TAccumulate next = func(seed, item);
            seed = next;
        }
        return resultSelector(seed);
    }

    public static int Min(IEnumerable<int> values)
    {
        int current  = default(int);
        // Starts at int.MaxValue, so an empty sequence returns int.MaxValue.
        int result = int.MaxValue;
        foreach (int item in values)
        {
            current = item;
            if (current >= result)
            {
                continue;
            }
            result = current;
        }
        return result;
    }

    public static long Min(IEnumerable<long> values)
    {
        long current;
        long result = long.MaxValue;
        foreach (long item in values)
        {
            current = item;
            if (current >= result)
            {
                continue;
            }
            result = current;
        }
        return result;
    }

    public static float Min(IEnumerable<float> values)
    {
        float current;
        float result = float.MaxValue;
        foreach (float item in values)
        {
            current = item;
            // Comparisons with NaN are false, so a NaN item never replaces the result, and a
            // sequence of only NaN returns float.MaxValue.
            if (!(current < result))
            {
                continue;
            }
            result = current;
        }
        return result;
    }

    public static double Min(IEnumerable<double> values)
    {
        double current;
        double result = double.MaxValue;
        foreach (double item in values)
        {
            current = item;
            if (!(current < result))
            {
                continue;
            }
            result = current;
        }
        return result;
    }

    public static decimal Min(IEnumerable<decimal> values)
    {
        decimal   current;
        // All 96 mantissa bits set, positive, scale 0, which is decimal.MaxValue. An empty
        // sequence returns it.
        decimal result = new decimal(-1, -1, -1, false, 0x0);
        foreach (decimal item in values)
        {
            current = item;
            if (!(current < result))
            {
                continue;
            }
            decimal num = current;
            result = num;
        }
        return result;
    }

    /// <summary>
    /// The first element seeds the result, and later elements replace it only when strictly
    /// smaller. Among equal minima the earliest is kept. An empty sequence throws.
    /// </summary>
    public static T Min<T>(IEnumerable<T> values, IComparer<T> comparer)
    {
        T   current = default(T);
        T   result = default(T);
        bool found = false;
        foreach (T item in values)
        {
            current = item;
            if (found)
            {
                if (comparer.Compare(current, result) >= 0)
                {
                    continue;
                }
                result = current;
            }
            else
            {
                result = current;
                found  = true;
            }
        }
        if (!found)
        {
            throw new Exception("Sequence contains no elements");
        }
        return result;
    }

    public static int Max(IEnumerable<int> values)
    {
        int current  = default(int);
        // Starts at int.MinValue, which is returned for an empty sequence.
        int result = int.MinValue;
        foreach (int item in values)
        {
            current = item;
            if (current <= result)
            {
                continue;
            }
            result = current;
        }
        return result;
    }

    public static long Max(IEnumerable<long> values)
    {
        long current;
        long result = long.MinValue;
        foreach (long item in values)
        {
            current = item;
            if (current <= result)
            {
                continue;
            }
            result = current;
        }
        return result;
    }

    public static float Max(IEnumerable<float> values)
    {
        float current;
        float result = float.MinValue;
        foreach (float item in values)
        {
            current = item;
            if (!(current > result))
            {
                continue;
            }
            result = current;
        }
        return result;
    }

    public static double Max(IEnumerable<double> values)
    {
        double current;
        double result = double.MinValue;
        foreach (double item in values)
        {
            current = item;
            if (!(current > result))
            {
                continue;
            }
            result = current;
        }
        return result;
    }

    public static decimal Max(IEnumerable<decimal> values)
    {
        decimal   current;
        // Same bit pattern as in Min but negative, which is decimal.MinValue.
        decimal result = new decimal(-1, -1, -1, true, 0x0);
        foreach (decimal item in values)
        {
            current = item;
            if (!(current > result))
            {
                continue;
            }
            decimal num = current;
            result = num;
        }
        return result;
    }

    public static T Max<T>(IEnumerable<T> values, IComparer<T> comparer)
    {
        T   current = default(T);
        T   result = default(T);
        bool found = false;
        foreach (T item in values)
        {
            current = item;
            if (found)
            {
                // Only a strictly greater element replaces the result, so among equal maxima the
                // earliest is kept.
                if (comparer.Compare(current, result) <= 0)
                {
                    continue;
                }
                result = current;
            }
            else
            {
                result = current;
                found  = true;
            }
        }
        if (!found)
        {
            throw new Exception("Sequence contains no elements");
        }
        return result;
    }

    public static float Average(IEnumerable<float> values)
    {
        float sum = 0f;
        int  count = 0;
        foreach (float item in values)
        {
            sum += item;
            count++;
        }
        // An empty sequence gives 0 divided by 0, which is NaN.
        return sum / (float)count;
    }

    public static double Average(IEnumerable<double> values)
    {
        double  sum = 0d;
        int  count = 0;
        foreach (double item in values)
        {
            sum += item;
            count++;
        }
        return sum / (double)count;
    }

    public static int Sum(IEnumerable<int> values)
    {
        int current  = default(int);
        int result = 0;
        foreach (int item in values)
        {
            current  = item;
            // checked makes overflow throw OverflowException instead of wrapping. For example,
            // int.MaxValue followed by 1 throws.
            result = checked(result + current);
        }
        return result;
    }

    public static long Sum(IEnumerable<long> values)
    {
        long current;
        long result = 0L;
        foreach (long item in values)
        {
            current  = item;
            result = checked(result + current);
        }
        return result;
    }

    public static float Sum(IEnumerable<float> values)
    {
        float current;
        float result = 0f;
        foreach (float item in values)
        {
            current  = item;
            // Float addition is not checked; overflow gives infinity rather than an exception.
            result += current;
        }
        return result;
    }

    public static double Sum(IEnumerable<double> values)
    {
        double current;
        double result = 0d;
        foreach (double item in values)
        {
            current  = item;
            result += current;
        }
        return result;
    }

    public static decimal Sum(IEnumerable<decimal> values)
    {
        decimal   current;
        decimal num = default(decimal);
        foreach (decimal item in values)
        {
            current  = item;
            // Decimal addition throws OverflowException on overflow even without checked.
            decimal next = num + current;
            num = next;
        }
        return num;
    }

    public static float Median(IEnumerable<float> values)
    {
        int   middle;
        // Sorting a copy leaves the caller's sequence in its original order.
        List<float> sorted = new List<float>(values);
        sorted.Sort();
        int count = sorted.Count;
        middle = count / 2;
        // Count 4 gives middle 2, which averages indices 1 and 2; count 5 returns index 2. Count 0
        // also takes the even branch and throws ArgumentOutOfRangeException at sorted[0].
        return (count % 2 == 0) ? ((sorted[middle] + sorted[checked(middle - 1)]) / 2f) : sorted[middle];
    }

    public static double Median(IEnumerable<double> values)
    {
        int   middle;
        List<double> sorted = new List<double>(values);
        sorted.Sort();
        int count = sorted.Count;
        middle = count / 2;
        return (count % 2 == 0) ? ((sorted[middle] + sorted[checked(middle - 1)]) / 2.0) : sorted[middle];
    }
}
