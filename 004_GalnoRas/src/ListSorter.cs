using System.Collections.Generic;

/// <summary>
/// Provide sorting for elements
/// </summary>
internal static class ListSorter
{
    /// <summary>
    /// Sorts the elements using insertion sort
    /// </summary>
    /// <typeparam name="T">Type of element</typeparam>
    /// <param name="elements">Elements for sorting</param>
    /// <param name="comparer">Comparer for compare elements</param>
    internal static void InsertionSort<T>(IList<T> elements, IComparer<T> comparer)
    {
        // A null list or comparer leaves the input untouched without an exception.
        if (elements == null || comparer == null)
        {
            return;
        }

        var count = elements.Count;
        for (var i = 1; i < count; i++)
        {
            var key = elements[i];
            var j = i - 1;

            // Strict > keeps equal elements in their original order, so the sort is stable;
            // comparisons grow quadratically with count.
            while (j >= 0 && comparer.Compare(elements[j], key) > 0)
            {
            	elements [j + 1] = elements [j];
            	j--;
            }

            elements[j + 1] = key;
        }
    }
}
