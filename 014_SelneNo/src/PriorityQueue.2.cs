using System;
using System.Collections.Generic;

/// <summary>
/// Minimal heap implementation.
/// </summary>
/// <typeparam name="T0">The type of an element.</typeparam>
internal sealed class PriorityQueue<T0> where T0 : IComparable<T0>
{
    /// <summary>
    /// This array-backed binary heap puts the children of index i at 2i+1 and 2i+2. The smallest
    /// element is always at index 0.
    /// </summary>
    private readonly List<T0> _list;

    /// <summary>
    /// Initializes a new instance of the <see cref="PriorityQueue{T0}"/> class.
    /// </summary>
    internal PriorityQueue()
    {
        this._list = new List<T0>();
    }

    /// <summary>
    /// Inserts the specified node into the so-called sift-up heap.
    /// </summary>
    /// <param name="node">The node to be inserted.</param>
    internal void Enqueue(T0 node)
    {
        this._list.Add(node);
        // Sift-up moves the new node toward the root while it is smaller than its parent. Ties
        // stop the move.
        for (int i = this._list.Count - 1; i > 0;)
        {
            int j = (i - 1) / 2;
            if (this._list[j].CompareTo(this._list[i]) <= 0)
            {
                break;
            }

            var temp = this._list[j];
            this._list[j] = this._list[i];
            this._list[i] = temp;
            i = j;
        }
    }

    /// <summary>
    /// Removes the top item from the heap.
    /// </summary>
    /// <returns>Returns the minimum item from the heap.</returns>
    internal T0 Dequeue()
    {
        // Dequeuing from an empty heap throws instead of returning a default value.
        if (this._list.Count == 0)
        {
            throw new InvalidOperationException(StringTable.GetString(1522533818));
        }

        T0 result = this._list[0];

        // The last element is moved to the root and the tail is removed. After that, num is the
        // last valid index of the shrunk list.
        int num = this._list.Count - 1;
        this._list[0] = this._list[num];
        this._list.RemoveAt(num);
        // When only one element was left, num becomes -1. The loop then stops at once, because
        // index 1 exceeds it.
        num--;
        int i = 0;
        while (true)
        {
            int num2 = 2 * i + 1;
            int num3 = 2 * i + 2;
            if (num2 > num)
            {
                break;
            }

            int num4 = num2;
            // The right child only counts when it exists. On a tie the left child is chosen.
            if (num3 <= num)
            {
                if (this._list[num3].CompareTo(this._list[num2]) < 0)
                {
                    num4 = num3;
                }
            }

            // Sift-down stops once the parent is no larger than its smaller child, so equal keys
            // are not swapped.
            if (this._list[i].CompareTo(this._list[num4]) <= 0)
            {
                break;
            }

            var temp = this._list[i];
            this._list[i] = this._list[num4];
            this._list[num4] = temp;
            i = num4;
        }

        return result;
    }

    /// <summary>
    /// Gets the count of nodes.
    /// </summary>
    internal int Count()
    {
        return this._list.Count;
    }
}
