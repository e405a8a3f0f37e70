using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>Provides a set of static methods for querying objects that
/// implement <see cref="System.Collections.Generic.IEnumerable{T}" />.
/// </summary>
[System.Diagnostics.DebuggerNonUserCode]
internal static class SequenceOps
{
    /// <summary>Determines whether two sequences are equal
    /// by comparing the elements by using the default equality comparer for their type;
    /// nested arrays, lists and dictionaries are compared by their contents.</summary>
    /// <returns>true if the two source sequences are of equal length
    /// and their corresponding elements are equal; otherwise, false.</returns>
    /// <param name="first">An <see cref="System.Collections.Generic.IEnumerable{T}" /> to compare to <paramref name="second" />.</param>
    /// <param name="second">An <see cref="System.Collections.Generic.IEnumerable{T}" /> to compare to the first sequence.</param>
    /// <typeparam name="TSource">The type of the elements of the input sequences.</typeparam>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="first" /> is null.
    /// -or-
    /// <paramref name="second" /> is null.</exception>
    public static bool SequenceEqual<TSource>(IEnumerable<TSource> first, IEnumerable<TSource> second)
    {
        if (first == null)
        {
            throw new ArgumentNullException(nameof(first));
        }
        if (second == null)
        {
            throw new ArgumentNullException(nameof(second));
        }

        int firstCount;
        int secondCount;
        // This shortcut applies only when both sources report a count. Otherwise a length
        // difference is found while enumerating.
        if (TryGetCount<TSource>(first, out firstCount) && TryGetCount<TSource>(second, out secondCount) && firstCount != secondCount)
        {
            return false;
        }

        var equalityComparer = EqualityComparer<TSource>.Default;
        using (IEnumerator<TSource> firstE = first.GetEnumerator())
        using (IEnumerator<TSource> secondE = second.GetEnumerator())
        {
            return Equals(firstE, secondE, equalityComparer);
        }
    }

    static bool Equals<TSource>(IEnumerator<TSource> first, IEnumerator<TSource> second, EqualityComparer<TSource> comparer)
    {
        while (true)
        {
            var firstMoved = first.MoveNext();
            // Both enumerators are advanced before checking, so a sequence that ends early is seen
            // as a mismatch rather than ignored.
            var secondMoved = second.MoveNext();
            if (firstMoved != secondMoved)
            {
                return false;
            }
            if (!firstMoved)
            {
                return true;
            }
            var current = first.Current;
            switch (current)
            {
                // Two byte arrays are compared by the byte overload. The continue keeps equal ones
                // from being compared again by the Array case below.
                case byte[] bytes when second.Current is byte[] otherBytes:
                    if (!Equality(bytes, otherBytes))
                    {
                        return false;
                    }

                    continue;
                // Nested arrays, lists and dictionaries are compared with the ordered Equality,
                // not the default comparer. The continue keeps them from reaching the comparer.
                case Array _ when second.Current is Array:
                case IList _ when second.Current is IList:
                case IDictionary _ when second.Current is IDictionary:
                    if (!Equality(first.Current as IEnumerable, second.Current as IEnumerable))
                    {
                        return false;
                    }

                    continue;
            }

            if (!comparer.Equals(first.Current, second.Current))
            {
                // Breaking out of the loop reaches the final return false.
                break;
            }
        }
        return false;
    }

    private static bool TryGetCount<TSource>(IEnumerable<TSource> source, out int count)
    {
        // The generic interface is tried first. A source implementing neither interface reports 0
        // and false, so its count is never trusted.
        if (source is ICollection<TSource> innerCollection1)
        {
            count = innerCollection1.Count;
            return true;
        }

        if (source is ICollection innerCollection2)
        {
            count = innerCollection2.Count;
            return true;
        }

        count = 0;
        return false;
    }

    /// <summary>Applies an accumulator function over a sequence.</summary>
    /// <returns>The transformed final accumulator value.</returns>
    /// <param name="source">An <see cref="System.Collections.Generic.IEnumerable{T}" /> to aggregate over.</param>
    /// <param name="seed">The initial accumulator value.</param>
    /// <param name="func">An accumulator function to be invoked on each element.</param>
    /// <param name="resultSelector">A function to transform the final accumulator value into the result value.</param>
    /// <typeparam name="TSource">The type of the elements in <paramref name="source" />.</typeparam>
    /// <typeparam name="TAccumulate">The type of the accumulator value.</typeparam>
    /// <typeparam name="TResult">The type of the resulting value returned by <paramref name="resultSelector" />.</typeparam>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="source" /> is null.
    /// -or-
    /// <paramref name="func" /> is null.
    /// -or-
    /// <paramref name="resultSelector" /> is null.</exception>
    public static TResult AggregateWithSelector<TSource, TAccumulate, TResult>(
        IEnumerable<TSource> source,
        TAccumulate seed,
        Func<TAccumulate, TSource, TAccumulate> func,
        Func<TAccumulate, TResult> resultSelector)
    {
        if (source == null)
        {
            throw new ArgumentNullException(nameof(source));
        }
        if (func == null)
        {
            throw new ArgumentNullException(nameof(func));
        }
        if (resultSelector == null)
        {
            throw new ArgumentNullException(nameof(resultSelector));
        }

        // The arguments are checked before any element is read. An empty source passes seed
        // straight to resultSelector.
        TAccumulate accumulate = seed;
        foreach (TSource item in source)
        {
            accumulate = func(accumulate, item);
        }
        return resultSelector(accumulate);
    }

    /// <summary>Returns the elements of a sequence in reverse order.</summary>
    /// <returns>A lazily evaluated sequence whose elements correspond to those of <paramref name="source" /> in reverse order.</returns>
    /// <param name="source">A sequence of values to reverse.</param>
    /// <typeparam name="TSource">The type of the elements of <paramref name="source" />.</typeparam>
    public static IEnumerable<TSource> ReverseSequence<TSource>(IEnumerable<TSource> source)
    {
        // The Stack constructor reads the whole source on the first MoveNext, not when this method
        // is called. Enumerating a stack yields the last pushed element first, which gives the
        // reverse order. A null source throws only at that point.
        foreach (TSource item in new Stack<TSource>(source))
        {
            yield return item;
        }
    }

    /// <summary>Concatenates two sequences.</summary>
    /// <returns>A lazily evaluated sequence that contains the elements of <paramref name="first" /> followed by those of <paramref name="second" />.</returns>
    /// <param name="first">The first sequence to concatenate.</param>
    /// <param name="second">The sequence to concatenate to the first sequence.</param>
    /// <typeparam name="TSource">The type of the elements of the input sequences.</typeparam>
    public static IEnumerable<TSource> Concat<TSource>(IEnumerable<TSource> first, IEnumerable<TSource> second)
    {
        // first and second are not checked for null. A null sequence throws only when enumeration
        // reaches it, so second fails after all of first has been yielded.
        foreach (TSource item in first)
        {
            yield return item;
        }
        foreach (TSource item in second)
        {
            yield return item;
        }
    }

    /// <summary>Concatenates all the sequences of an array in order.</summary>
    /// <returns>A lazily evaluated sequence that contains the elements of every sequence in <paramref name="sequences" />.</returns>
    /// <param name="sequences">The sequences to concatenate.</param>
    /// <typeparam name="TSource">The type of the elements of the input sequences.</typeparam>
    public static IEnumerable<TSource> ConcatArray<TSource>(IEnumerable<TSource>[] sequences)
    {
        // A null sequences array, or a null entry in it, throws only once enumeration reaches it.
        foreach (IEnumerable<TSource> sequence in sequences)
        {
            foreach (TSource item in sequence)
            {
                yield return item;
            }
        }
    }

    /// <summary>Returns the first element of a sequence, or a default value if the sequence contains no elements.</summary>
    /// <returns>The first element of the <paramref name="source" /> sequence, or default(<typeparamref name="TSource" />) if it is empty.</returns>
    /// <param name="source">The <see cref="System.Collections.Generic.IEnumerable{T}" /> to return the first element of.</param>
    /// <typeparam name="TSource">The type of the elements of <paramref name="source" />.</typeparam>
    public static TSource FirstOrDefaultElement<TSource>(IEnumerable<TSource> source)
    {
        // An empty source and a source whose first element is default(TSource) give the same
        // result. The using block disposes the enumerator after reading one element.
        using (IEnumerator<TSource> enumerator = source.GetEnumerator())
        {
            return enumerator.MoveNext() ? enumerator.Current : default(TSource);
        }
    }

    /// <summary>Returns the first element of a sequence that satisfies a specified condition, or a default value if no such element is found.</summary>
    /// <returns>The first element in the <paramref name="source" /> sequence that passes the test in the specified <paramref name="predicate" /> function, or default(<typeparamref name="TSource" />) if there is none.</returns>
    /// <param name="source">An <see cref="System.Collections.Generic.IEnumerable{T}" /> to return an element from.</param>
    /// <param name="predicate">A function to test each element for a condition.</param>
    /// <typeparam name="TSource">The type of the elements of <paramref name="source" />.</typeparam>
    public static TSource FirstMatchingOrDefault<TSource>(IEnumerable<TSource> source, Func<TSource, bool> predicate)
    {
        // Enumeration stops at the first match, so predicate is not called on later elements. A
        // null source or predicate is not checked before use.
        foreach (TSource s in source)
        {
            if (!predicate(s))
            {
                continue;
            }

            return s;
        }
        return default(TSource);
    }

    /// <summary>
    /// This is true when a and b have the same length and each element of a equals the element of
    /// b at the same position. a and b are each enumerated once.
    /// </summary>
    static bool Equality(IEnumerable a, IEnumerable b)
    {
        IEnumerator enumB = b.GetEnumerator();
        foreach (object itemA in a)
        {
            // object.Equals on arrays compares references, so nested arrays inside these
            // collections match only if they are the same instance.
            if (!enumB.MoveNext() || !object.Equals(itemA, enumB.Current))
            {
                return false;
            }
        }

        return !enumB.MoveNext();
    }

    static bool Equality(byte[] @this, byte[] otherBytes)
    {
        // Identical references, including two nulls, are equal without a length or element check.
        if (@this == otherBytes)
        {
            return true;
        }
        if (@this == null || otherBytes == null)
        {
            return false;
        }
        if (@this.Length != otherBytes.Length)
        {
            return false;
        }
        for (int i = 0; i < @this.Length; i++)
        {
            if (@this[i] != otherBytes[i])
            {
                return false;
            }
        }

        return true;
    }
}
