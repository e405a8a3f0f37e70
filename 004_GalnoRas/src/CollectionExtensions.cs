/*
 * Provides LINQ-like helpers over sequences, lists and arrays: predicate searches, copying and
 * concatenating into new arrays or lists, in-place swapping, membership comparison,
 * first/last/min/max picks, averaging and common-prefix length. Count and IsNullOrEmpty take a
 * fast path through ICollection<T>.Count and otherwise walk the enumerator, and several helpers
 * call them before their main loop. No state is kept between calls; each method works only on its
 * arguments. A plain sequence may be enumerated once by these probes and again by the main loop,
 * so callers should pass sequences that yield the same items each time.
 */
using System;
using System.Collections.Generic;

internal	static class CollectionExtensions
{
    /// <summary>
    /// Uses ICollection&lt;T&gt;.Count when available and otherwise enumerates the whole sequence
    /// once to count it; the argument must not be null.
    /// </summary>
    private static int Count<T>(System.Collections.Generic.IEnumerable<T> parameter)
    {
        System.Collections.Generic.ICollection<T> collection = parameter as System.Collections.Generic.ICollection<T>;
        if (collection != null) return collection.Count;

        int count = 0;

        using (var enumerator = parameter.GetEnumerator())
        {
            while (enumerator.MoveNext())
                count++;
        }

        return count;
    }


	/// <summary>
	/// Returns true on the first item that satisfies condition and stops scanning there. An empty
	/// source gives false without calling condition, and a null source throws.
	/// </summary>
	internal static bool AnyMatch<T>(this IEnumerable<T> source, Predicate<T> condition)
	{
	    if (source == null) throw new ArgumentNullException("source");

	    if (CollectionExtensions.Count(source) == 0)
	        return false;

	    foreach (T item in source)
	    {
	        if (condition(item))
	        {
	            return true;
	        }
	    }
	    return false;
	}

    /// <summary>
    /// Collects every matching item into a new array, in source order. A null source throws, while
    /// an empty source gives an empty array rather than null.
    /// </summary>
    internal static T[] FindAll<T>(this IEnumerable<T> source, Predicate<T> condition)
    {
        if (source == null) throw new ArgumentNullException("source");

        List<T> returnelement = new List<T>();

        if (CollectionExtensions.IsNullOrEmpty(source))
            return returnelement.ToArray();

        foreach (T item in source)
        {
            if (condition(item))
                returnelement.Add(item);
        }

        return returnelement.ToArray();
    }

    /// <summary>
    /// Scans the whole sequence and overwrites the result on each match, so the last match wins;
    /// e.g. 1,4,6 with an even test gives 6. A null source or no match returns defaultmatter.
    /// </summary>
    internal static T FindLastOrDefault<T>(this IEnumerable<T> source, Predicate<T> condition, T defaultmatter)
    {
        if (source == null) return defaultmatter;

        T result = defaultmatter;
        foreach (T item in source)
        {
            if (condition(item))
                result = item;
        }

        return result;
    }

    /// <summary>
    /// Array counterpart that stops at the first match; e.g. 1,4,6 with an even test gives 4.
    /// </summary>
    internal static T FindFirstOrDefault<T>(this T[] source, Predicate<T> condition, T defaultmatter)
    {
        if (source == null) return defaultmatter;
        if (source.Length == 0) return defaultmatter;

        for (int index = 0; index < source.Length; index++)
        {
            T item = source[index];
            if (condition(item))
                return item;
        }

        return defaultmatter;
    }

    /// <summary>
    /// True for null or empty input. For a plain sequence only one MoveNext is made, so at most one
    /// item is pulled.
    /// </summary>
    internal static bool IsNullOrEmpty<T>(System.Collections.Generic.IEnumerable<T> parameter)
    {
        if (parameter == null) return true;

        System.Collections.Generic.ICollection<T> collection = parameter as System.Collections.Generic.ICollection<T>;
        if (collection != null) return collection.Count == 0;

        using (var enumerator = parameter.GetEnumerator())
            return !enumerator.MoveNext();
    }

    /// <summary>
    /// Builds a new list with the same items in the same order, pre-sized to source.Count. A null
    /// source yields null, not an empty list.
    /// </summary>
    internal static List<TItem> CopyToList<TItem>(this IList<TItem> source)
    {
        if (source == null)
            return null;

        if (source.Count == 0)
            return new List<TItem>(0);

        var exception = new List<TItem>(source.Count);
        foreach (var item in source)
            exception.Add(item);

        return exception;
    }

    /// <summary>
    /// Returns a new array holding source's items followed by second's. Either side may be null or
    /// empty, and then contributes nothing.
    /// </summary>
    internal static T[] ConcatArrays<T>(this IEnumerable<T> source, IEnumerable<T> second)
    {
        bool repeat = CollectionExtensions.IsNullOrEmpty(source); 
        bool secondEmpty = CollectionExtensions.IsNullOrEmpty(second); 
        if (repeat && secondEmpty)
            return new T[0];

        if (repeat)
        {
            var destination = new T[CollectionExtensions.Count(second)];
            int i = 0;
            foreach (var item in second)
                destination[i++] = item;
            return destination;
        }

        if (secondEmpty)
        {
            var destination = new T[CollectionExtensions.Count(source)];
            int i = 0;
            foreach (var item in source)
                destination[i++] = item;
            return destination;
        }

        {
            // The array is sized from both counts before it is filled, so each sequence must yield
            // as many items when copied as when counted; e.g. counts 2 and 3 give length 5, filled
            // at indexes 0-1 and then 2-4.
            var destination = new T[CollectionExtensions.Count(source) + CollectionExtensions.Count(second)];
            int i = 0;
            foreach (var item in source)
                destination[i++] = item;
            foreach (var item in second)
                destination[i++] = item;

            return destination;
        }
    }

    internal static void SwapItems<T>(this IList<T> source, int firstIndex, int secondIndex)
    {
        if (source == null) throw new ArgumentNullException("source");
        if (firstIndex < 0) throw new ArgumentOutOfRangeException("firstIndex");
        if (secondIndex < 0) throw new ArgumentOutOfRangeException("secondIndex");

        // Negative indices are rejected first, but the upper-bound checks run only after this
        // shortcut. Equal indices or an empty list therefore return without error even when out of
        // range; e.g. SwapItems(7,7) on a 3-item list does nothing.
        if (firstIndex == secondIndex || source.Count == 0)
            return;

        if (firstIndex >= source.Count) throw new ArgumentOutOfRangeException("firstIndex");
        if (secondIndex >= source.Count) throw new ArgumentOutOfRangeException("secondIndex");

        T temp = source[firstIndex];
        source[firstIndex] = source[secondIndex];
        source[secondIndex] = temp;
    }

    /// <summary>
    /// Compares the lists as sets: true when every item of each list occurs in the other, ignoring
    /// order and repeat counts, so [1,1,2] and [2,1] match. Two nulls or the same reference count
    /// as equal; one null, or only one empty list, does not.
    /// </summary>
    internal static bool ContainsSameItems<TItem>(this IList<TItem> source, IList<TItem> target) where TItem : IEquatable<TItem>
    {
        if (ReferenceEquals(source, target))
            return true;

        if (source == null && target == null)
            return true;

        if (source == null ^ target == null)
            return false;

        if (source.Count == 0 && target.Count == 0)
            return true;

        if (source.Count == 0 ^ target.Count == 0)
            return false;

        // Membership is tested with each list's Contains, so the cost grows with the product of
        // the two counts.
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
    /// Returns the smallest item by CompareTo. A null collection and an empty one both throw.
    /// </summary>
    internal static TItem MinItem<TItem>(this IEnumerable<TItem> collection) where TItem : IComparable<TItem>, IComparable, IEquatable<TItem>
    {
        if (ValueValidator.IsNull(collection))
            throw new ArgumentNullException("collection");

        using (IEnumerator<TItem> iterator = collection.GetEnumerator())
        {
            if (!iterator.MoveNext())
                throw new ArgumentException("Input collection is empty", "collection");

            var minItem = iterator.Current;
            while (iterator.MoveNext())
            {
                var item = iterator.Current;

                if (item == null)
                    return minItem;

                // Using <= lets a later equal item replace the current one, so among ties the last
                // one is returned.
                if (item.CompareTo(minItem) <= 0)
                    minItem = item;
            }

            return minItem;
        }
    }

    internal static TItem MaxItem<TItem>(this IEnumerable<TItem> collection) where TItem : IComparable<TItem>, IComparable, IEquatable<TItem>
    {
        if (ValueValidator.IsNull(collection))
            throw new ArgumentNullException("collection");

        using (IEnumerator<TItem> iterator = collection.GetEnumerator())
        {
            if (!iterator.MoveNext())
                throw new ArgumentException("Input collection is empty", "collection");

            var maxItem = iterator.Current;
            while (iterator.MoveNext())
            {
                var item = iterator.Current;

                if (item == null)
                    return maxItem;

                // Using >= means that among equal maxima the last one is returned.
                if (item.CompareTo(maxItem) >= 0)
                    maxItem = item;
            }

            return maxItem;
        }
    }

    /// <summary>
    /// Lists are read by index and other sequences with one MoveNext. Empty input of either kind
    /// falls through to the ArgumentException.
    /// </summary>
    internal static TItem FirstItem<TItem>(this IEnumerable<TItem> source)
    {
        if (ValueValidator.IsNull(source)) throw new ArgumentNullException("source");

        IList<TItem> list = source as IList<TItem>;
        if (list != null)
        {
            if (list.Count > 0) return list[0];
        }
        else
        {
            using (IEnumerator<TItem> e = source.GetEnumerator())
            {
                if (e.MoveNext()) return e.Current;
            }
        }

        throw new ArgumentException("Input sequence has no elements", "source");
    }

    /// <summary>
    /// Works like FirstItem, but empty input gives default(TItem) instead of throwing; a null
    /// source still throws.
    /// </summary>
    internal static TItem FirstOrDefaultItem<TItem>(this IEnumerable<TItem> source)
    {
        if (ValueValidator.IsNull(source)) throw new ArgumentNullException("source");

        IList<TItem> list = source as IList<TItem>;
        if (list != null)
        {
            return (list.Count > 0) ? list[0] : default(TItem);
        }
        else
        {
            using (IEnumerator<TItem> e = source.GetEnumerator())
            {
                if (e.MoveNext()) return e.Current;
            }
        }

        return default(TItem);
    }

    internal static TItem LastItem<TItem>(this IEnumerable<TItem> source)
    {
        if (ValueValidator.IsNull(source)) throw new ArgumentNullException("source");

        IList<TItem> list = source as IList<TItem>;
        if (list != null)
        {
            int count = list.Count;
            // For a list, index Count - 1 is read directly; e.g. Count 4 reads index 3.
            if (count > 0) return list[count - 1];
        }
        else
        {
            using (IEnumerator<TItem> e = source.GetEnumerator())
            {
                // Other sequences are walked to the end, keeping the last Current seen.
                if (e.MoveNext())
                {
                    TItem result;
                    do result = e.Current;
                    while (e.MoveNext());
                    return result;
                }
            }
        }

        throw new ArgumentException("Input sequence has no elements", "source");
    }

    /// <summary>
    /// Works like LastItem, but empty input gives default(TItem) instead of throwing.
    /// </summary>
    internal static TItem LastOrDefaultItem<TItem>(this IEnumerable<TItem> source)
    {
        if (ValueValidator.IsNull(source)) throw new ArgumentNullException("source");

        IList<TItem> list = source as IList<TItem>;
        if (list != null)
        {
            int count = list.Count;
            if (count > 0) return list[count - 1];
        }
        else
        {
            using (IEnumerator<TItem> e = source.GetEnumerator())
            {
                if (e.MoveNext())
                {
                    TItem result;
                    do result = e.Current;
                    while (e.MoveNext());
                    return result;
                }
            }
        }

        return default(TItem);
    }

    /// <summary>
    /// Sums in double and counts in a long. The empty check before the loop keeps count above zero
    /// for the division; e.g. 1,2,4 gives sum 7, count 3, about 2.333.
    /// </summary>
    internal static float Average(this IEnumerable<float> source)
    {
        if (CollectionExtensions.IsNullOrEmpty(source))
            throw new ArgumentException("Input collection cannot be NULL or empty", "source");

        double sum = 0;
        long count = 0;
        foreach (float num in source)
        {
            checked
            {
                double num2 = num;
                sum += num2;
                count += 1L;
            }
        }
        return (float)sum / count;
    }

    /// <summary>
    /// Double counterpart with the same null-or-empty rule.
    /// </summary>
    internal static double Average(this IEnumerable<double> source)
    {
        if (CollectionExtensions.IsNullOrEmpty(source))
            throw new ArgumentException("Input collection cannot be NULL or empty", "source");

        double sum = 0;
        long count = 0;
        foreach (double num in source)
        {
            checked
            {
                double num2 = num;
                sum += num2;
                count += 1L;
            }
        }
        return (double)sum / count;
    }

    /// <summary>
    /// Returns true on the first item equal to element under comparisonType; e.g. OrdinalIgnoreCase
    /// matches "ABC" to "abc". A null or empty source gives false.
    /// </summary>
    internal static bool ContainsWithComparison(this IEnumerable<string> source, string element, StringComparison comparisonType)
    {
        if (CollectionExtensions.IsNullOrEmpty(source))
            return false;

        foreach (string item in source)
        {
            if (item.Equals(element, comparisonType))
                return true;
        }

        return false;
    }

    /// <summary>
    /// Counts leading positions whose items are equal, stopping at the first difference or at the
    /// end of the shorter list; e.g. [a,b,c] with [a,b,x] gives 2, and [a,b] with [a,b,c] gives 2.
    /// Both lists must be non-null and non-empty, and a null comparer falls back to
    /// EqualityComparer&lt;TItem&gt;.Default.
    /// </summary>
    internal static int CommonPrefixLength<TItem>(this IList<TItem> source, IList<TItem> target, IEqualityComparer<TItem> comparer)
    {
        if (CollectionExtensions.IsNullOrEmpty(source))
            throw new ArgumentException("Source list cannot be NULL or empty", "source");
        if (CollectionExtensions.IsNullOrEmpty(target))
            throw new ArgumentException("Target list cannot be NULL or empty", "target");

        if (comparer == null)
            comparer = EqualityComparer<TItem>.Default;

        int i;
        for (i = 0; i < Math.Min(source.Count, target.Count); i++)
        {
            var sourceItem = source[i];
            var targetItem = target[i];
            if (!comparer.Equals(sourceItem, targetItem))
                break;
        }

        return i;
    }
}
