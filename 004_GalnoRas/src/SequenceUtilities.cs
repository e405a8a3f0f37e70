/*
 * Static helpers for searching, copying, combining and summarizing sequences passed as plain
 * arguments. Many of them first test for ICollection or IList, so a count or element comes from
 * Count or an index; otherwise they walk the enumerator and dispose it afterward. IsNullOrEmpty
 * and CountElements are the shared checks the other helpers call before their loops. Null input is
 * handled per method: some throw, some treat null as empty, and a few return null or a default.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Class that contains generic methods for working with collections
/// </summary>
internal static class SequenceUtilities
{
    /// <summary>
    /// ICollection&lt;T&gt; answers from Count, and any other sequence is walked to its end. The
    /// source must not be null, since no check is made here.
    /// </summary>
    private static int CountElements<T>(System.Collections.Generic.IEnumerable<T> source)
    {
        System.Collections.Generic.ICollection<T> collection = source as System.Collections.Generic.ICollection<T>;
        if (collection != null)
            return collection.Count;

        int count = 0;
        using (IEnumerator<T> enumerator = source.GetEnumerator())
        {
            while (enumerator.MoveNext())
                ++count;
        }

        return count;
    }

    /// <summary>
    /// The predicate is not called for an empty source, and the scan stops at the first accepted
    /// item, so later items are never tested.
    /// </summary>
    internal static bool ExistsMatch<T>(System.Collections.Generic.IEnumerable<T> source, Predicate<T> predicate)
    {
        if (source == null)
            throw new ArgumentNullException(nameof(source));

        if (CountElements(source) == 0)
            return false;

        foreach (T item in source)
        {
            if (predicate(item))
                return true;
        }

        return false;
    }

    internal static T[] WhereToArray<T>(System.Collections.Generic.IEnumerable<T> source, Predicate<T> predicate)
    {
        if (source == null)
            throw new ArgumentNullException(nameof(source));

        // Keeps matches in source order: {1, 2, 3, 4} with an is-even predicate gives {2, 4}.
        // Empty input gives a new zero-length array.
        System.Collections.Generic.List<T> result = new System.Collections.Generic.List<T>();
        if (IsNullOrEmpty(source))
            return result.ToArray();

        foreach (T item in source)
        {
            if (predicate(item))
                result.Add(item);
        }

        return result.ToArray();
    }

    /// <summary>
    /// The scan runs through the whole source and returns the latest item that matches. A null
    /// source returns defaultValue.
    /// </summary>
    internal static T LastMatchOr<T>(System.Collections.Generic.IEnumerable<T> source, Predicate<T> predicate, T defaultValue)
    {
        if (source == null)
            return defaultValue;

        // Seeding with defaultValue means an empty source, or one with no match, returns it. Each
        // later match replaces the earlier one.
        T result = defaultValue;
        foreach (T item in source)
        {
            if (predicate(item))
                result = item;
        }

        return result;
    }

    /// <summary>
    /// Stops at the earliest match: {5, 8, 10} with x &gt; 6 returns 8. Null, empty and unmatched
    /// arrays all give defaultValue.
    /// </summary>
    internal static T FirstMatchOr<T>(T[] source, Predicate<T> predicate, T defaultValue)
    {
        if (source == null)
            return defaultValue;

        if (source.Length == 0)
            return defaultValue;

        for (int i = 0; i < source.Length; i++)
        {
            T item = source[i];
            if (predicate(item))
                return item;
        }

        return defaultValue;
    }

    /// <summary>
    /// Null counts as empty. Non-collections get at most one MoveNext, so even an endless sequence
    /// returns at once.
    /// </summary>
    internal static bool IsNullOrEmpty<T>(System.Collections.Generic.IEnumerable<T> source)
    {
        if (source == null)
            return true;

        System.Collections.Generic.ICollection<T> collection = source as System.Collections.Generic.ICollection<T>;
        if (collection != null)
            return collection.Count == 0;

        using (IEnumerator<T> enumerator = source.GetEnumerator())
            return !enumerator.MoveNext();
    }

    /// <summary>
    /// Copies item references into a list pre-sized to source.Count. Null input returns null, not
    /// an empty list.
    /// </summary>
    internal static System.Collections.Generic.List<TItem> ToListCopy<TItem>(System.Collections.Generic.IList<TItem> source)
    {
        if (source == null)
            return null;

        if (source.Count == 0)
            return new System.Collections.Generic.List<TItem>(0);

        System.Collections.Generic.List<TItem> result = new System.Collections.Generic.List<TItem>(source.Count);
        foreach (TItem item in source)
            result.Add(item);

        return result;
    }

    /// <summary>
    /// Null and empty inputs are treated alike, so two nulls give an empty array. Items come from
    /// the first sequence, then the second: {1, 2} and {3} give {1, 2, 3}, and {1, 2} with null
    /// gives {1, 2}.
    /// </summary>
    internal static TOutput[] ConcatArrays<TOutput>(System.Collections.Generic.IEnumerable<TOutput> firstSequence, System.Collections.Generic.IEnumerable<TOutput> secondSequence)
    {
        bool isFirstNull = IsNullOrEmpty(firstSequence);
        bool isSecondNull = IsNullOrEmpty(secondSequence);

        if (isFirstNull && isSecondNull)
        {
            return new TOutput[0];
        }
        else
        {
            if (isFirstNull)
            {
                TOutput[] result = new TOutput[CountElements(secondSequence)];
                int index = 0;
                foreach (TOutput item in secondSequence)
                    result[index++] = item;
                return result;
            }
            else if (isSecondNull)
            {
                TOutput[] result = new TOutput[CountElements(firstSequence)];
                int index = 0;
                foreach (TOutput item in firstSequence)
                    result[index++] = item;
                return result;
            }
            else
            {
                // The array is sized from counts taken before copying, so each sequence must yield
                // as many items on the copying pass as when it was counted.
                TOutput[] result = new TOutput[CountElements(firstSequence) + CountElements(secondSequence)];
                int index = 0;
                foreach (TOutput item in firstSequence)
                    result[index++] = item;
                foreach (TOutput item in secondSequence)
                    result[index++] = item;
                return result;
            }
        }
    }

    /// <summary>
    /// Negative indices always throw. Upper bounds are checked only after the early return, so
    /// equal indices or an empty list return without error even when the indices are past the end.
    /// </summary>
    internal static void SwapElements<T>(System.Collections.Generic.IList<T> source, int firstIndex, int secondIndex)
    {
        if (source == null)
            throw new ArgumentNullException(nameof(source));

        if (firstIndex < 0)
            throw new ArgumentOutOfRangeException(nameof(firstIndex));

        if (secondIndex < 0)
            throw new ArgumentOutOfRangeException(nameof(secondIndex));

        if (firstIndex == secondIndex || source.Count == 0)
            return;

        if (firstIndex >= source.Count)
            throw new ArgumentOutOfRangeException(nameof(firstIndex));

        if (secondIndex >= source.Count)
            throw new ArgumentOutOfRangeException(nameof(secondIndex));

        T buffer = source[firstIndex];
        source[firstIndex] = source[secondIndex];
        source[secondIndex] = buffer;
    } 

    /// <summary>
    /// Compares as sets, so order and repeats are ignored and {1, 1, 2} equals {2, 1}. Containment
    /// is checked both ways with IList.Contains, so the work grows with the product of the two
    /// lengths.
    /// </summary>
    internal static bool SequenceSetEquals<TItem>(System.Collections.Generic.IList<TItem> source, System.Collections.Generic.IList<TItem> target) where TItem : IEquatable<TItem>
    {
        if (ReferenceEquals(source, target))
            return true;

        if (source == null && target == null)
            return true;

        // Exactly one null list gives false, so both lists are non-null by the Count reads below.
        if (source == null ^ target == null)
            return false;

        if (source.Count == 0 && target.Count == 0)
            return true;

        // Exactly one empty list gives false before any Contains call.
        if (source.Count == 0 ^ target.Count == 0)
            return false;

        foreach (TItem item in source)
        {
            if (!target.Contains(item))
                return false;
        }

        foreach (TItem item in target)
        {
            if (!source.Contains(item))
                return false;
        }

        return true;
    }

    /// <summary>
    /// Empty input throws ArgumentException. With &lt;=, a later equal value replaces the current
    /// one: {3, 1, 2} gives 1, and among equal minimums the last one is returned.
    /// </summary>
    internal static TItem MinElement<TItem>(System.Collections.Generic.IEnumerable<TItem> collection) where TItem : IEquatable<TItem>, IComparable<TItem>, IComparable
    {
        if (Validator.IsNull(collection))
            throw new ArgumentNullException(nameof(collection));

        using (IEnumerator<TItem> enumerator = collection.GetEnumerator())
        {
            if (!enumerator.MoveNext())
                throw new ArgumentException("Input collection is empty", nameof(collection));

            TItem result = enumerator.Current;
            while (enumerator.MoveNext())
            {
                TItem nextResultCandidate = enumerator.Current;
                if (nextResultCandidate == null)
                    return result;

                if (nextResultCandidate.CompareTo(result) <= 0)
                    result = nextResultCandidate;
            }

            return result;
        }
    }

    /// <summary>
    /// With &gt;=, the last of equal maximums wins, so {2, 7, 7} returns the second 7. Empty input
    /// throws ArgumentException.
    /// </summary>
    internal static TItem MaxElement<TItem>(System.Collections.Generic.IEnumerable<TItem> collection) where TItem : IEquatable<TItem>, IComparable<TItem>, IComparable
    {
        if (Validator.IsNull(collection))
            throw new ArgumentNullException(nameof(collection));

        using (IEnumerator<TItem> enumerator = collection.GetEnumerator())
        {
            if (!enumerator.MoveNext())
                throw new ArgumentException("Input collection is empty", nameof(collection));

            TItem result = enumerator.Current;
            while (enumerator.MoveNext())
            {
                TItem nextResultCandidate = enumerator.Current;
                if (nextResultCandidate == null)
                    return result;

                if (nextResultCandidate.CompareTo(result) >= 0)
                    result = nextResultCandidate;
            }

            return result;
        }
    }

    internal static TItem FirstElement<TItem>(System.Collections.Generic.IEnumerable<TItem> source)
    {
        if (Validator.IsNull(source))
            throw new ArgumentNullException(nameof(source));

        // IList input is read by index without an enumerator, and other sequences need only one
        // MoveNext. Empty input of either kind reaches the ArgumentException at the end.
        if (source is System.Collections.Generic.IList<TItem> list)
        {
            if (list.Count > 0)
                return list[0];
        }
        else
        {
            using (IEnumerator<TItem> enumerator = source.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    TItem result = enumerator.Current;
                    return result;
                }
            }
        }

        throw new ArgumentException("Input sequence has no elements", nameof(source));
    }

    /// <summary>
    /// Same lookup as FirstElement, but empty input yields default(TItem), which looks the same as
    /// a stored 0 or null.
    /// </summary>
    internal static TItem FirstElementOrDefault<TItem>(System.Collections.Generic.IEnumerable<TItem> source)
    {
        if (Validator.IsNull(source))
            throw new ArgumentNullException(nameof(source));

        if (source is System.Collections.Generic.IList<TItem> list)
        {
            if (list.Count > 0)
                return list[0];
        }
        else
        {
            using (IEnumerator<TItem> enumerator = source.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    TItem result = enumerator.Current;
                    return result;
                }
            }
        }

        return default(TItem);
    }

    internal static TItem LastElement<TItem>(System.Collections.Generic.IEnumerable<TItem> source)
    {
        if (Validator.IsNull(source))
            throw new ArgumentNullException(nameof(source));

        // For an IList the last item is read at index Count - 1 with no enumeration, so a 3-item
        // list returns index 2.
        if (source is System.Collections.Generic.IList<TItem> list)
        {
            int count = list.Count;
            if (count > 0)
                return list[count - 1];
        }
        else
        {
            // Non-list sequences are walked to the end, keeping each Current. The do-while starts
            // only after MoveNext has shown that there is an item.
            using (IEnumerator<TItem> enumerator = source.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    TItem result;
                    do
                    {
                        result = enumerator.Current;
                    }
                    while (enumerator.MoveNext());
                    return result;
                }
            }
        }

        throw new ArgumentException("Input sequence has no elements", nameof(source));
    }

    /// <summary>
    /// Same lookup as LastElement, but it returns default(TItem) instead of throwing on empty
    /// input.
    /// </summary>
    internal static TItem LastElementOrDefault<TItem>(System.Collections.Generic.IEnumerable<TItem> source)
    {
        if (Validator.IsNull(source))
            throw new ArgumentNullException(nameof(source));

        if (source is System.Collections.Generic.IList<TItem> list)
        {
            int count = list.Count;
            if (count > 0)
                return list[count - 1];
        }
        else
        {
            using (IEnumerator<TItem> enumerator = source.GetEnumerator())
            {
                if (enumerator.MoveNext())
                {
                    TItem result;
                    do
                    {
                        result = enumerator.Current;
                    }
                    while (enumerator.MoveNext());
                    return result;
                }
            }
        }

        return default(TItem);
    }

    /// <summary>
    /// Null or empty input throws ArgumentException. The checked count addition throws OverflowException
    /// instead of wrapping.
    /// </summary>
    internal static float Average(System.Collections.Generic.IEnumerable<float> source)
    {
        if (IsNullOrEmpty(source))
            throw new ArgumentException("Input collection cannot be NULL or empty", nameof(source));

        // Summing into a double keeps precision across many floats: {1, 2, 4} gives sum 7, size 3
        // and a result of about 2.33.
        double sum = 0;
        long size = 0;
        foreach (float single in source)
        {
            sum = sum + single;
            size = checked(size + 1);
        }

        // The double sum is cast to float and then divided by the long count, so the result is a
        // float.
        return (float)sum / size;
    }

    internal static double Average(System.Collections.Generic.IEnumerable<double> source)
    {
        // Null or empty input throws, as in the float overload, so size is at least 1 at the
        // division.
        if (IsNullOrEmpty(source))
            throw new ArgumentException("Input collection cannot be NULL or empty", nameof(source));

        double sum = 0;
        long size = 0;
        foreach (double single in source)
        {
            sum = sum + single;
            size = checked(size + 1);
        }

        return (double)sum / size;
    }

    /// <summary>
    /// string.Equals with the given comparison also treats a null item and a null value as equal.
    /// Null or empty collections return false.
    /// </summary>
    internal static bool ContainsText(System.Collections.Generic.IEnumerable<string> collection, string value, StringComparison stringComparison)
    {
        if (IsNullOrEmpty(collection))
            return false;

        foreach (string collectionItem in collection)
        {
            if (string.Equals(collectionItem, value, stringComparison))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Counts the leading positions that hold equal items, stopping at the first difference or at
    /// the end of the shorter list: {a, b, c} and {a, b, x, y} give 2.
    /// </summary>
    internal static int CommonPrefixLength<TItem>(System.Collections.Generic.IList<TItem> source, System.Collections.Generic.IList<TItem> target, System.Collections.Generic.IEqualityComparer<TItem> equalityComparer)
    {
        if (IsNullOrEmpty(source))
            throw new ArgumentException("Source list cannot be NULL or empty", nameof(source));

        if (IsNullOrEmpty(target))
            throw new ArgumentException("Target list cannot be NULL or empty", nameof(target));

        // A null comparer falls back to the default equality comparer for TItem.
        if (equalityComparer == null)
            equalityComparer = System.Collections.Generic.EqualityComparer<TItem>.Default;

        int length = 0;
        for (; length < Math.Min(source.Count, target.Count); length++)
        {
            TItem sourceItem = source[length];
            TItem targetItem = target[length];

            if (!equalityComparer.Equals(sourceItem, targetItem))
                break;
        }

        return length;
    }
}
