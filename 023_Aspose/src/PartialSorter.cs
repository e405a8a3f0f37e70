/*
 * Holds order-statistic helpers for ushort buffers reached through raw pointers, plus a
 * constructor that rejects any provider whose jce() result is not a SortMode. SelectByHeap keeps a
 * bounded max-heap using SiftDown, while QuickSelect partitions in place. Both reorder the buffer
 * they are given.
 */
using System;

internal sealed class PartialSorter : RasterSourceBase
{
    public PartialSorter(ProviderBase provider)
        : base(provider)
    {
        if (!(jce() is SortMode))
        {
            throw new ArgumentException(ResourceStrings.GetString(-1405860976));
        }
    }

    /// <summary>
    /// Returns the heapSize-th smallest of count values. The first heapSize values become a
    /// max-heap, and each later value below the root replaces it. For example, 5,1,4,2,3 with
    /// heapSize 2 ends with the heap 2,1 and returns 2.
    /// </summary>
    private unsafe static ushort SelectByHeap(ushort* values, int count, int heapSize)
    {
        for (int index = (heapSize - 2) / 2; index >= 0; index--)
        {
            SiftDown(values, index, heapSize);
        }
        for (int i = heapSize; i < count; i++)
        {
            if (values[i] < *values)
            {
                *values = values[i];
                SiftDown(values, 0, heapSize);
            }
        }
        return *values;
    }

    private unsafe static void SiftDown(ushort* heap, int index, int size)
    {
        while (true)
        {
            int left = (index << 1) + 1;
            int right = left + 1;
            int largest = index;
            if (left < size && heap[left] > heap[largest])
            {
                largest = left;
            }
            if (right < size && heap[right] > heap[largest])
            {
                largest = right;
            }
            if (largest == index)
            {
                break;
            }
            ushort temp = heap[index];
            heap[index] = heap[largest];
            heap[largest] = temp;
            index = largest;
        }
    }

    private unsafe static ushort QuickSelect(ushort* values, int left, int right, int k)
    {
        ushort result;
        while (true)
        {
            // Partitions the range from left to right three ways around its middle value: smaller
            // values end up before lower, and larger ones after upper. When k, an absolute index,
            // falls in the equal band, the pivot is returned; otherwise the search narrows to the
            // side holding k.
            result = values[left + right >> 1];
            int lower = left;
            int i = left;
            int upper = right;
            while (i <= upper)
            {
                ushort temp;
                if (values[i] < result)
                {
                    temp = values[i];
                    values[i] = values[lower];
                    values[lower] = temp;
                    i++;
                    lower++;
                }
                else if (values[i] == result)
                {
                    i++;
                }
                else
                {
                    temp = values[i];
                    values[i] = values[upper];
                    values[upper] = temp;
                    upper--;
                }
            }
            if (k < lower)
            {
                right = lower - 1;
                continue;
            }
            if (k <= upper)
            {
                break;
            }
            left = upper + 1;
        }
        return result;
    }
}
