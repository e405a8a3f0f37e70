/*
 * Provides LINQ-style aggregate helpers over sequences: a fold with a result selector, Min and Max
 * for the numeric types and by comparer, Average, Sum and Median. Each method walks its input once
 * in a plain loop, and Median first copies the input into a list and sorts it. Only Aggregate
 * checks its arguments for null.
 */
using System;
using System.Collections.Generic;

internal static class EnumerableExtensions2
{
    /// <summary>
    /// Throws ArgumentNullException for a null source, func or resultSelector before any
    /// enumeration. An empty source passes the seed straight to resultSelector.
    /// </summary>
    public static TResult Aggregate<TSource, TAccumulate, TResult>(IEnumerable<TSource> source, TAccumulate seed, Combiner<TAccumulate, TSource, TAccumulate> func, Selector<TAccumulate, TResult> resultSelector)
    {
        if (source == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522779066), StringTable.GetString(1522779055));
        }

        if (func == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522779009), StringTable.GetString(1522779018));
        }

        if (resultSelector == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522778726), StringTable.GetString(1522778731));
        }

        foreach (TSource item in source)
        {
            seed = func.Invoke(seed, item);
        }

        return resultSelector.Invoke(seed);
    }

    /// <summary>
    /// An empty sequence returns int.MaxValue rather than throwing. Every Min overload here returns
    /// its type's MaxValue when empty, and every Max overload returns its type's MinValue.
    /// </summary>
    public static int Min(IEnumerable<int> values)
    {
        int min = int.MaxValue;
        foreach (int value in values)
        {
            if (value < min)
            {
                min = value;
            }
        }

        return min;
    }

    public static long Min(IEnumerable<long> values)
    {
        long min = long.MaxValue;
        foreach (long value in values)
        {
            if (value < min)
            {
                min = value;
            }
        }

        return min;
    }

    /// <summary>
    /// NaN never compares below the running minimum, so NaN elements are skipped, and an all-NaN
    /// sequence returns float.MaxValue. The same holds for double, and for Max with MinValue.
    /// </summary>
    public static float Min(IEnumerable<float> values)
    {
        float min = float.MaxValue;
        foreach (float value in values)
        {
            if (value < min)
            {
                min = value;
            }
        }

        return min;
    }

    public static double Min(IEnumerable<double> values)
    {
        double min = double.MaxValue;
        foreach (double value in values)
        {
            if (value < min)
            {
                min = value;
            }
        }

        return min;
    }

    public static decimal Min(IEnumerable<decimal> values)
    {
        decimal min = decimal.MaxValue;
        foreach (decimal value in values)
        {
            if (value < min)
            {
                min = value;
            }
        }

        return min;
    }

    /// <summary>
    /// The first element seeds the result, and a later one replaces it only when strictly smaller,
    /// so the first of several equal minima wins. An empty sequence throws Exception, and the
    /// comparer is first called at the second element.
    /// </summary>
    public static T MinBy<T>(IEnumerable<T> values, IComparer<T> comparer)
    {
        T result = default;
        bool found = false;
        foreach (T value in values)
        {
            if (found)
            {
                if (comparer.Compare(value, result) < 0)
                {
                    result = value;
                }
            }
            else
            {
                result = value;
                found = true;
            }
        }

        if (!found)
        {
            throw new Exception(StringTable.GetString(1522778697));
        }

        return result;
    }

    public static int Max(IEnumerable<int> values)
    {
        int max = int.MinValue;
        foreach (int value in values)
        {
            if (value > max)
            {
                max = value;
            }
        }

        return max;
    }

    public static long Max(IEnumerable<long> values)
    {
        long max = long.MinValue;
        foreach (long value in values)
        {
            if (value > max)
            {
                max = value;
            }
        }

        return max;
    }

    public static float Max(IEnumerable<float> values)
    {
        float max = float.MinValue;
        foreach (float value in values)
        {
            if (value > max)
            {
                max = value;
            }
        }

        return max;
    }

    public static double Max(IEnumerable<double> values)
    {
        double max = double.MinValue;
        foreach (double value in values)
        {
            if (value > max)
            {
                max = value;
            }
        }

        return max;
    }

    public static decimal Max(IEnumerable<decimal> values)
    {
        decimal max = decimal.MinValue;
        foreach (decimal value in values)
        {
            if (value > max)
            {
                max = value;
            }
        }

        return max;
    }

    /// <summary>
    /// Mirrors MinBy with a strictly-greater test, so the first of several equal maxima is
    /// returned.
    /// </summary>
    public static T MaxBy<T>(IEnumerable<T> values, IComparer<T> comparer)
    {
        T result = default;
        bool found = false;
        foreach (T value in values)
        {
            if (found)
            {
                if (comparer.Compare(value, result) > 0)
                {
                    result = value;
                }
            }
            else
            {
                result = value;
                found = true;
            }
        }

        if (!found)
        {
            throw new Exception(StringTable.GetString(1522778697));
        }

        return result;
    }

    /// <summary>
    /// An empty sequence divides 0f by 0, which gives NaN instead of an exception. The double
    /// overload behaves the same.
    /// </summary>
    public static float Average(IEnumerable<float> values)
    {
        float sum = 0.0f;
        int count = 0;
        foreach (float value in values)
        {
            sum += value;
            count++;
        }

        return sum / (float)count;
    }

    public static double Average(IEnumerable<double> values)
    {
        double sum = 0.0;
        int count = 0;
        foreach (double value in values)
        {
            sum += value;
            count++;
        }

        return sum / (double)count;
    }

    /// <summary>
    /// checked turns int overflow into an OverflowException instead of wrapping. The long overload
    /// does the same.
    /// </summary>
    public static int Sum(IEnumerable<int> values)
    {
        int sum = 0;
        foreach (int value in values)
        {
            sum = checked(sum + value);
        }

        return sum;
    }

    public static long Sum(IEnumerable<long> values)
    {
        long sum = 0L;
        foreach (long value in values)
        {
            sum = checked(sum + value);
        }

        return sum;
    }

    /// <summary>
    /// Float and double sums go to infinity on overflow, while decimal addition throws
    /// OverflowException.
    /// </summary>
    public static float Sum(IEnumerable<float> values)
    {
        float sum = 0.0f;
        foreach (float value in values)
        {
            sum += value;
        }

        return sum;
    }

    public static double Sum(IEnumerable<double> values)
    {
        double sum = 0.0;
        foreach (double value in values)
        {
            sum += value;
        }

        return sum;
    }

    public static decimal Sum(IEnumerable<decimal> values)
    {
        decimal sum = 0;
        foreach (decimal value in values)
        {
            sum += value;
        }

        return sum;
    }

    /// <summary>
    /// Copies the input into a new list before sorting, so the caller's sequence is not reordered.
    /// An even count averages the two middle values: 4, 1, 3, 2 sorts to 1, 2, 3, 4, middle is 2,
    /// and the result is (3 + 2) / 2 = 2.5. An odd count such as 5, 1, 3 returns element 1 of 1, 3,
    /// 5, which is 3.
    /// </summary>
    public static float Median(IEnumerable<float> values)
    {
        List<float> sorted = new List<float>(values);
        sorted.Sort();
        int count = sorted.Count;
        int middle = count / 2;
        // An empty input has count 0, takes this branch and throws ArgumentOutOfRangeException
        // when reading index 0.
        if (count % 2 == 0)
        {
            return (sorted[middle] + sorted[middle - 1]) / 2.0f;
        }

        return sorted[middle];
    }

    public static double Median(IEnumerable<double> values)
    {
        List<double> sorted = new List<double>(values);
        sorted.Sort();
        int count = sorted.Count;
        int middle = count / 2;
        if (count % 2 == 0)
        {
            return (sorted[middle] + sorted[middle - 1]) / 2.0;
        }

        return sorted[middle];
    }
}
