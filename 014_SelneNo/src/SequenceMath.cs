/*
 * Sequence helpers for folding, minimum, maximum, average, sum and median, with overloads for the
 * built-in numeric types and comparer-based generic Min and Max. Each method enumerates its source
 * once and keeps no state between calls. The numeric Min and Max start from the type's extreme
 * value, while the comparer versions start from the first element and throw on an empty sequence.
 */
using System;
using System.Collections.Generic;

internal static class SequenceMath
{
    public static TResult Aggregate<TSource, TAccumulate, TResult>(
        IEnumerable<TSource> source,
        TAccumulate seed,
        CombineFunc<TAccumulate, TSource, TAccumulate> func,
        ItemPredicate<TAccumulate, TResult> resultSelector)
    {
        if (source == null)
        {
            throw new ArgumentNullException("source", "The argument cannot be null.");
        }

        if (func == null)
        {
            throw new ArgumentNullException("func", "The argument cannot be null.");
        }

        if (resultSelector == null)
        {
            throw new ArgumentNullException("resultSelector", "The argument cannot be null.");
        }

        // Each element replaces seed with func(seed, element), and an empty source passes the seed
        // straight to resultSelector. For example, Aggregate over [1, 2, 3] with seed 0, addition
        // and x => x * 2 yields 12.
        foreach (TSource element in source)
        {
            TAccumulate accumulate = func(seed, element);
            seed = accumulate;
        }

        return resultSelector(seed);
    }

    public static int Min(IEnumerable<int> source)
    {
        int cur;
        // An empty sequence returns int.MaxValue unchanged, and each numeric Min overload likewise
        // returns its own type's MaxValue.
        int result = int.MaxValue;
        foreach (int num in source)
        {
            cur = num;
            if (cur < result) result = cur;
        }

        return result;
    }

    public static long Min(IEnumerable<long> source)
    {
        long cur;
        long result = long.MaxValue;
        foreach (long num in source)
        {
            cur = num;
            if (cur < result) result = cur;
        }

        return result;
    }

    public static float Min(IEnumerable<float> source)
    {
        float cur;
        // NaN elements never replace the running minimum, because every comparison with NaN is
        // false.
        float result = float.MaxValue;
        foreach (float num in source)
        {
            cur = num;
            if (cur < result) result = cur;
        }

        return result;
    }

    public static double Min(IEnumerable<double> source)
    {
        double cur;
        double result = double.MaxValue;
        foreach (double num in source)
        {
            cur = num;
            if (cur < result) result = cur;
        }

        return result;
    }

    public static decimal Min(IEnumerable<decimal> source)
    {
        decimal cur;
        decimal result = decimal.MaxValue;
        foreach (decimal num in source)
        {
            cur = num;
            if (cur < result) result = cur;
        }

        return result;
    }

    public static T Min<T>(IEnumerable<T> source,
        IComparer<T> comparer)
    {
        T cur;
        T result = default(T);
        bool initialized = false;
        foreach (T element in source)
        {
            cur = element;
            if (initialized)
            {
                // Strict less-than keeps the earliest of several equal elements, and the comparer
                // is consulted only from the second element onward.
                if (comparer.Compare(cur, result) < 0)
                {
                    result = cur;
                }
            }
            else
            {
                result = cur;
                initialized = true;
            }
        }

        if (!initialized)
        {
            throw new Exception("Sequence contains no elements.");
        }

        return result;
    }

    public static int Max(IEnumerable<int> source)
    {
        int cur;
        // An empty sequence returns int.MinValue, and each numeric Max overload likewise returns
        // its own type's MinValue.
        int result = int.MinValue;
        foreach (int num in source)
        {
            cur = num;
            if (cur > result) result = cur;
        }

        return result;
    }

    public static long Max(IEnumerable<long> source)
    {
        long cur;
        long result = long.MinValue;
        foreach (long num in source)
        {
            cur = num;
            if (cur > result) result = cur;
        }

        return result;
    }

    public static float Max(IEnumerable<float> source)
    {
        float cur;
        // float.MinValue is the most negative finite float rather than the smallest positive one,
        // so all-negative inputs still give their true maximum.
        float result = float.MinValue;
        foreach (float num in source)
        {
            cur = num;
            if (cur > result) result = cur;
        }

        return result;
    }

    public static double Max(IEnumerable<double> source)
    {
        double cur;
        double result = double.MinValue;
        foreach (double num in source)
        {
            cur = num;
            if (cur > result) result = cur;
        }

        return result;
    }

    public static decimal Max(IEnumerable<decimal> source)
    {
        decimal cur;
        decimal result = decimal.MinValue;
        foreach (decimal num in source)
        {
            cur = num;
            if (cur > result) result = cur;
        }

        return result;
    }

    public static T Max<T>(IEnumerable<T> source,
        IComparer<T> comparer)
    {
        T cur;
        T result = default(T);
        bool initialized = false;
        foreach (T element in source)
        {
            cur = element;
            if (initialized)
            {
                // Strict greater-than keeps the earliest of several equal elements.
                if (comparer.Compare(cur, result) > 0)
                {
                    result = cur;
                }
            }
            else
            {
                result = cur;
                initialized = true;
            }
        }

        if (!initialized)
        {
            throw new Exception("Sequence contains no elements.");
        }

        return result;
    }

    public static float Average(IEnumerable<float> source)
    {
        float sum = 0;
        int count = 0;
        foreach (float num in source)
        {
            sum += num;
            count++;
        }

        // With no elements this evaluates 0 / 0, which gives NaN rather than throwing.
        return sum / (float)count;
    }

    public static double Average(IEnumerable<double> source)
    {
        double sum = 0;
        int count = 0;
        foreach (double num in source)
        {
            sum += num;
            count++;
        }

        return sum / count;
    }

    public static int Sum(IEnumerable<int> source)
    {
        int cur;
        int sum = 0;
        foreach (int num in source)
        {
            cur = num;
            // checked makes overflow throw OverflowException, so summing int.MaxValue and 1 fails
            // instead of wrapping to int.MinValue.
            sum = checked(sum + cur);
        }

        return sum;
    }

    public static long Sum(IEnumerable<long> source)
    {
        long cur;
        long sum = 0;
        foreach (long num in source)
        {
            cur = num;
            sum = checked(sum + cur);
        }

        return sum;
    }

    public static float Sum(IEnumerable<float> source)
    {
        float cur;
        float sum = 0;
        foreach (float num in source)
        {
            cur = num;
            // Float sums are not checked and reach infinity on overflow.
            sum = sum + cur;
        }

        return sum;
    }

    public static double Sum(IEnumerable<double> source)
    {
        double cur;
        double sum = 0;
        foreach (double num in source)
        {
            cur = num;
            sum = sum + cur;
        }

        return sum;
    }

    public static decimal Sum(IEnumerable<decimal> source)
    {
        decimal cur;
        decimal sum = 0;
        foreach (decimal num in source)
        {
            cur = num;
            // Decimal addition throws OverflowException on overflow even without checked.
            sum = sum + cur;
        }

        return sum;
    }

    public static float Median(IEnumerable<float> source)
    {
        int middle;
        List<float> mileages = new List<float>(source);
        // Sorting a copy leaves the source untouched. For {4, 1, 3, 2} the sorted list is 1, 2, 3,
        // 4, middle is 2, and the result is (3 + 2) / 2 = 2.5. For {5, 1, 3}, middle is 1 and the
        // result is 3.
        mileages.Sort();
        int count = mileages.Count;
        middle = count / 2;
        // An empty source has count 0 and takes this branch, where indexing element 0 throws
        // ArgumentOutOfRangeException.
        if (count % 2 == 0)
            return (mileages[middle] + mileages[middle - 1]) / 2f;

        return mileages[middle];
    }

    public static double Median(IEnumerable<double> source)
    {
        int middle;
        List<double> mileages = new List<double>(source);
        mileages.Sort();
        int count = mileages.Count;
        middle = count / 2;
        if (count % 2 == 0)
            return (mileages[middle] + mileages[middle - 1]) / 2d;

        return mileages[middle];
    }
}
