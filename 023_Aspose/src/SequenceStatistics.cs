/*
 * Hand-written counterparts of LINQ aggregates: a seeded fold with a result projection, and
 * minimum and maximum for numeric types and for any type with a comparer. There are also totals,
 * means and medians. Every method walks its source once with foreach, except the medians, which
 * copy it into a list and sort it. Empty input is handled differently by each method: numeric
 * minimum and maximum return their starting bound, the comparer versions throw, the floating means
 * give NaN and the medians throw on indexing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class SequenceStatistics
{
    /// <summary>
    /// func is applied to every element, starting from DefaultValues.d&lt;TSource&gt;() rather than
    /// the first element, so an empty source returns that seed instead of throwing.
    /// </summary>
    public static TSource Aggregate<TSource>(System.Collections.Generic.IEnumerable<TSource> source, BinaryFunc<TSource, TSource, TSource> func)
    {
        return SequenceStatistics.Aggregate<TSource, TSource>(source, DefaultValues.d<TSource>(), func);
    }

    public static TAccumulate Aggregate<TSource, TAccumulate>(System.Collections.Generic.IEnumerable<TSource> source, TAccumulate seed, BinaryFunc<TAccumulate, TSource, TAccumulate> func)
    {
        // The identity result selector returns the final accumulator as it is.
        return SequenceStatistics.AggregateWithResult<TSource, TAccumulate, TAccumulate>(source, seed, func, accumulate => accumulate);
    }

    public static TResult AggregateWithResult<TSource, TAccumulate, TResult>(System.Collections.Generic.IEnumerable<TSource> source, TAccumulate seed, BinaryFunc<TAccumulate, TSource, TAccumulate> func, Converter2<TAccumulate, TResult> resultSelector)
    {
        // Source, func and resultSelector are all checked before enumeration starts, so a null
        // argument throws even when the source is empty.
        if (source == null)
        {
            throw new System.ArgumentNullException("source");
        }
        if (func == null)
        {
            throw new System.ArgumentNullException("func");
        }
        if (resultSelector == null)
        {
            throw new System.ArgumentNullException("resultSelector");
        }
        foreach (TSource current in source)
        {
            // Each result becomes the next seed. With source {1, 2, 3}, seed 0 and addition, seed
            // goes 1, 3, 6 and resultSelector receives 6.
            seed = func(seed, current);
        }
        return resultSelector(seed);
    }

    public static int Min(System.Collections.Generic.IEnumerable<int> source)
    {
        // Starting at int.MaxValue means an empty source returns int.MaxValue, and the other
        // numeric Min overloads follow the same pattern with their own type's maximum.
        int min = 2147483647;
        foreach (int value in source)
        {
            if (value < min)
            {
                min = value;
            }
        }
        return min;
    }

    public static long Min(System.Collections.Generic.IEnumerable<long> source)
    {
        long min = 9223372036854775807L;
        foreach (long value in source)
        {
            if (value < min)
            {
                min = value;
            }
        }
        return min;
    }

    public static float Min(System.Collections.Generic.IEnumerable<float> source)
    {
        // NaN never compares less, so NaN elements are skipped. A source holding only NaN or
        // positive infinity returns float.MaxValue, and the double overload behaves the same way.
        float min = 3.40282347E+38f;
        foreach (float value in source)
        {
            if (value < min)
            {
                min = value;
            }
        }
        return min;
    }

    public static double Min(System.Collections.Generic.IEnumerable<double> source)
    {
        double min = 1.7976931348623157E+308;
        foreach (double value in source)
        {
            if (value < min)
            {
                min = value;
            }
        }
        return min;
    }

    public static decimal Min(System.Collections.Generic.IEnumerable<decimal> source)
    {
        decimal min = 79228162514264337593543950335m;
        foreach (decimal value in source)
        {
            if (value < min)
            {
                min = value;
            }
        }
        return min;
    }

    public static T MinWithComparer<T>(System.Collections.Generic.IEnumerable<T> source, System.Collections.Generic.IComparer<T> comparer)
    {
        T result = default(T);
        bool found = false;
        foreach (T current in source)
        {
            if (found)
            {
                // Strict less-than keeps the earliest of equal minimums, and seeding result from
                // the first element means no type bound is needed.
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
            // Unlike the numeric overloads, an empty source throws here.
            throw new System.Exception("source is empty");
        }
        return result;
    }

    public static int Max(System.Collections.Generic.IEnumerable<int> source)
    {
        // Starting at int.MinValue means an empty source returns that bound, and the other numeric
        // Max overloads mirror this.
        int max = -2147483648;
        foreach (int value in source)
        {
            if (value > max)
            {
                max = value;
            }
        }
        return max;
    }

    public static long Max(System.Collections.Generic.IEnumerable<long> source)
    {
        long max = -9223372036854775808L;
        foreach (long value in source)
        {
            if (value > max)
            {
                max = value;
            }
        }
        return max;
    }

    public static float Max(System.Collections.Generic.IEnumerable<float> source)
    {
        // Starting at -float.MaxValue rather than negative infinity means a source of only
        // negative infinities or NaN returns -float.MaxValue.
        float max = -3.40282347E+38f;
        foreach (float value in source)
        {
            if (value > max)
            {
                max = value;
            }
        }
        return max;
    }

    public static double Max(System.Collections.Generic.IEnumerable<double> source)
    {
        double max = -1.7976931348623157E+308;
        foreach (double value in source)
        {
            if (value > max)
            {
                max = value;
            }
        }
        return max;
    }

    public static decimal Max(System.Collections.Generic.IEnumerable<decimal> source)
    {
        decimal max = -79228162514264337593543950335m;
        foreach (decimal value in source)
        {
            if (value > max)
            {
                max = value;
            }
        }
        return max;
    }

    public static T MaxWithComparer<T>(System.Collections.Generic.IEnumerable<T> source, IComparer<T> comparer)
    {
        T result = default(T);
        bool found = false;
        foreach (T current in source)
        {
            if (found)
            {
                // Strict greater-than keeps the earliest of equal maximums.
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
            throw new System.Exception("source is empty");
        }
        return result;
    }

    /// <summary>
    /// This returns the arithmetic mean, not the total: {1, 2, 6} gives 9 / 3 = 3, and an empty
    /// source gives 0 / 0, which is NaN.
    /// </summary>
    public static float Sum(System.Collections.Generic.IEnumerable<float> source)
    {
        float sum = 0f;
        int count = 0;
        foreach (float value in source)
        {
            sum += value;
            count++;
        }
        return sum / (float)count;
    }

    /// <summary>
    /// The same mean computation is done in double precision.
    /// </summary>
    public static double Sum(System.Collections.Generic.IEnumerable<double> source)
    {
        double sum = 0.0;
        int count = 0;
        foreach (double value in source)
        {
            sum += value;
            count++;
        }
        return sum / (double)count;
    }

    public static int Sum(System.Collections.Generic.IEnumerable<int> source)
    {
        int sum = 0;
        foreach (int value in source)
        {
            // checked makes an overflowing total throw OverflowException instead of wrapping, and
            // the long overload does the same.
            sum = checked(sum + value);
        }
        return sum;
    }

    public static long Sum(System.Collections.Generic.IEnumerable<long> source)
    {
        long sum = 0L;
        foreach (long value in source)
        {
            sum = checked(sum + value);
        }
        return sum;
    }

    /// <summary>
    /// This is a plain running total without the division done by Sum(float), and an empty source
    /// gives 0.
    /// </summary>
    public static float Sum2(System.Collections.Generic.IEnumerable<float> source)
    {
        float sum = 0f;
        foreach (float value in source)
        {
            sum += value;
        }
        return sum;
    }

    public static double Sum2(System.Collections.Generic.IEnumerable<double> source)
    {
        double sum = 0.0;
        foreach (double value in source)
        {
            sum += value;
        }
        return sum;
    }

    public static decimal Sum(System.Collections.Generic.IEnumerable<decimal> source)
    {
        decimal sum = 0m;
        foreach (decimal value in source)
        {
            // Decimal addition throws OverflowException on its own when the total leaves the
            // decimal range, so no checked block is needed.
            sum += value;
        }
        return sum;
    }

    public static float Median(System.Collections.Generic.IEnumerable<float> source)
    {
        // Copying the source first means sorting never reorders the caller's collection.
        List<float> list = new System.Collections.Generic.List<float>(source);
        list.Sort();
        int count = list.Count;
        int middle = count / 2;
        // An even count averages the two middle values: {4, 1, 3, 2} sorts to 1, 2, 3, 4, middle
        // is 2, and the result is (3 + 2) / 2 = 2.5. An odd count returns the single middle
        // element.
        if (count % 2 == 0)
        {

            return (list[middle] + list[middle - 1]) / 2f;
        }
        return list[middle];
    }

    public static double Median(System.Collections.Generic.IEnumerable<double> source)
    {
        List<double> list = new System.Collections.Generic.List<double>(source);
        list.Sort();
        int count = list.Count;
        int middle = count / 2;
        if (count % 2 == 0)
        {
            return (list[middle] + list[middle - 1]) / 2.0;
        }
        return list[middle];
    }
}
