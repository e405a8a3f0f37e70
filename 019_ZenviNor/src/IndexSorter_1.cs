/*
 * Sorts a sequence lazily by ordering an array of positions instead of moving the items
 * themselves. SortLazily returns a deferred enumerable, and nothing is sorted until the first
 * MoveNext. That call builds an IndexSorter from the captured source and comparer, lets the
 * comparer prepare itself through TransformBlock on the items, and runs a median-of-three
 * quicksort over the indices. Comparisons hand the comparer index pairs, not values, and items are
 * then yielded as items[indices[0]], items[indices[1]] and so on.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class IndexSorter<T0>
{
    private T0[] items;

    /// <summary>
    /// Positions into items. Sorting permutes only this array, and the enumerator reads items
    /// through it in order.
    /// </summary>
    private int[] indices;

    private TransformBase<T0> comparer;

    /// <summary>
    /// Builds the starting permutation: count 4 gives {0, 1, 2, 3}, and count 0 gives an empty
    /// array.
    /// </summary>
    private static int[] CreateIdentityIndices(int count)
    {
        int[] result = new int[count];
        for (int index = 0; index < count; index++)
        {
            result[index] = index;
        }

        return result;
    }

    private void Sort()
    {
        // With zero or one item there is nothing to order, so the comparer is not even prepared.
        if (items.Length <= 1)
        {
            return;
        }

        // TransformBlock runs before any comparison, since Compare calls into the same comparer.
        comparer.TransformBlock(items);
        QuickSort(0, indices.Length - 1);
    }

    /// <summary>
    /// Arguments are indices into items, not slots in indices; callers pass indices[i] or the pivot
    /// value.
    /// </summary>
    private int Compare(int first, int second)
    {
        return comparer.CalculateOutputLength(first, second);
    }

    /// <summary>
    /// Orders the values at low, middle and high so that the low slot is no larger and the high
    /// slot no smaller than the middle one. It then parks the median at high - 1 and returns it as
    /// the pivot. For example, low 0 and high 8 give middle 4. The low and high slots afterwards
    /// bound the partition scans.
    /// </summary>
    private int MedianOfThree(int low, int high)
    {
        int middle = (low + high) / 2;
        if (Compare(indices[middle], indices[low]) < 0)
        {
            Swap(low, middle);
        }

        if (Compare(indices[high], indices[low]) < 0)
        {
            Swap(low, high);
        }

        if (Compare(indices[high], indices[middle]) < 0)
        {
            Swap(middle, high);
        }

        Swap(middle, high - 1);
        return indices[high - 1];
    }

    private void QuickSort(int low, int high)
    {
        // Ranges of four or more entries are partitioned; shorter ones go to insertion sort, so
        // MedianOfThree never works on fewer than four slots.
        if (low + 3 <= high)
        {
            int left = low;
            int right = high - 1;
            int pivot = MedianOfThree(low, high);
            while (true)
            {
                // left is advanced before each read. Entries below the pivot are skipped, and one
                // at or above it stops the scan so the right side can be searched.
                if (Compare(indices[left = left + 1], pivot) >= 0)
                {
                    int[] current;
                    int next;
                    // Moves right down past every entry greater than the pivot. The value at low
                    // is no larger than the pivot, so this scan stops there at the latest.
                    do
                    {
                        current = indices;
                        next = right - 1;
                        right = next;
                    }
                    while (Compare(current[next], pivot) > 0);

                    // Crossed scans mean the range is fully partitioned.
                    if (left >= right)
                    {
                        break;
                    }

                    Swap(left, right);
                }
            }

            // Moves the pivot from high - 1 into its final slot at left, then sorts each side with
            // the pivot left out of both.
            Swap(left, high - 1);
            this.QuickSort(low, left - 1);
            this.QuickSort(left + 1, high);
        }
        else
        {
            InsertionSort(low, high);
        }
    }

    private void InsertionSort(int low, int high)
    {
        // Each value is shifted left past larger ones, and an equal value stops the shift.
        for (int index = low + 1; index <= high; index++)
        {
            int value = indices[index];
            int position = index;
            for (; position > low && Compare(value, indices[position - 1]) < 0; position--)
            {
                indices[position] = indices[position - 1];
            }

            indices[position] = value;
        }
    }

    private void Swap(int first, int second)
    {
        int temp = indices[second];
        indices[second] = indices[first];
        indices[first] = temp;
    }

    /// <summary>
    /// Only stores the source and comparer; no enumeration or sorting happens until the result is
    /// enumerated.
    /// </summary>
    internal static IEnumerable<T0> SortLazily(IEnumerable<T0> source, TransformBase<T0> comparer)
    {
        SortEnumerator enumerator = new SortEnumerator(-2);
        enumerator.Source = source;
        enumerator.Comparer = comparer;
        return enumerator;
    }

    private sealed class SortEnumerator : IEnumerable<T0>, IEnumerable, IEnumerator<T0>, IDisposable, IEnumerator
    {
        /// <summary>
        /// -2 before GetEnumerator, 0 ready to sort, 1 after yielding an item, and -1 while
        /// advancing or once finished.
        /// </summary>
        private int state;

        private T0 current;

        private int initialThreadId;

        private IEnumerable<T0> source;

        /// <summary>
        /// Public copies set by SortLazily. Each GetEnumerator copies them into the private fields,
        /// so every enumeration sorts afresh.
        /// </summary>
        public IEnumerable<T0> Source;

        private TransformBase<T0> comparer;

        public TransformBase<T0> Comparer;

        private IndexSorter<T0> sorter;

        private int position;

        [System.Diagnostics.DebuggerHidden]
        public SortEnumerator(int state)
        {
            this.state = state;
            initialThreadId = System.Environment.CurrentManagedThreadId;
        }

        [System.Diagnostics.DebuggerHidden]
        void IDisposable.Dispose()
        {
        }

        bool IEnumerator.MoveNext()
        {
            int currentState = state;
            switch (currentState)
            {
                // First call: sort the whole source once, then yield from position 0.
                case 0:
                    state = -1;
                    sorter = new IndexSorter<T0>(source, comparer);
                    sorter.Sort();
                    position = 0;
                    break;

                case 1:
                    // State drops to -1 while advancing, so a finished enumerator keeps returning
                    // false.
                    state = -1;
                    position++;
                    break;

                default:
                    return false;
            }

            if (position < sorter.indices.Length)
            {
                current = sorter.items[sorter.indices[position]];
                state = 1;
                return true;
            }

            return false;
        }

        T0 IEnumerator<T0>.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return current;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        void IEnumerator.Reset()
        {
            throw new NotSupportedException();
        }

        object IEnumerator.Current
        {
            [System.Diagnostics.DebuggerHidden]
            get
            {
                return current;
            }
        }

        [System.Diagnostics.DebuggerHidden]
        IEnumerator<T0> IEnumerable<T0>.GetEnumerator()
        {
            SortEnumerator enumerator;
            // The first GetEnumerator on the creating thread reuses this object. Later or
            // cross-thread calls get a fresh instance, so enumerations never share a position or a
            // sorter.
            if (state == -2 && initialThreadId == System.Environment.CurrentManagedThreadId)
            {
                state = 0;
                enumerator = this;
            }
            else
            {
                enumerator = new SortEnumerator(0);
            }

            enumerator.source = Source;
            enumerator.comparer = Comparer;
            return enumerator;
        }

        [System.Diagnostics.DebuggerHidden]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<T0>)this).GetEnumerator();
        }
    }
}
