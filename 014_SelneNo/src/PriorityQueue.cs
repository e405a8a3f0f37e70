/*
 * A binary min-heap stored in a list: the smallest item by CompareTo sits at index 0. Enqueue
 * moves a new item up and Dequeue moves the replacement root down.
 */
using System;
using System.Collections.Generic;

internal sealed class PriorityQueue<T>
    where T : IComparable<T>
{
    private readonly List<T> items;

    internal PriorityQueue()
    {
        items = new List<T>();
    }

    internal void Enqueue(T item)
    {
        items.Add(item);
        int i = items.Count - 1;
        while (i > 0)
        {
            // The parent of index i is (i - 1) / 2, so index 4 has parent 1; the climb stops once
            // the parent is not greater.
            int p = (i - 1) / 2;
            if (items[p].CompareTo(items[i]) <= 0)
                break;

            T tmp = items[p];
            items[p] = items[i];
            items[i] = tmp;
            i = p;
        }
    }

    internal T Dequeue()
    {
        if (items.Count == 0)
            throw new InvalidOperationException(StringDecoder.DecodeString(312823839));
        int last, largest, left, child, right;
        T result = items[0];
        last = items.Count - 1;
        // The last item fills the root and then sinks, swapping with the smaller of children 2i+1
        // and 2i+2 until neither child is smaller.
        items[0] = items[last];
        items.RemoveAt(last);
        last--;

        largest = 0;
        while (true)
        {
            left = 2 * largest + 1;
            right = 2 * largest + 2;
            if (left > last)
                break;

            child = left;
            if (right <= last)
            {
                if (items[right].CompareTo(items[left]) < 0)
                    child = right;
            }

            if (items[largest].CompareTo(items[child]) <= 0)
                break;

            T tmp = items[largest];
            items[largest] = items[child];
            items[child] = tmp;
            largest = child;
        }

        return result;
    }

    internal int GetCount()
    {
        return items.Count;
    }
}
