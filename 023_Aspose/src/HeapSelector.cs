/*
 * Holds a filter that accepts only a BufferSource, plus two static selection helpers that reorder
 * raw ushort buffers in place. FindNthSmallest keeps a max-heap of k entries at the buffer's
 * start, restored by Heapify, and returns its root as the k-th smallest value. QuickPartition
 * narrows a three-way partition around a middle pivot until zero-based index k lies among entries
 * equal to the pivot.
 */
using System;

/// <summary>
/// Filter for grayscale sources with heap and partition based selection helpers.
/// </summary>
internal sealed class HeapSelector : FilterBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="HeapSelector"/> class.
    /// </summary>
    /// <param name="source">The source.</param>
    public HeapSelector(ResourceBase source) : base(source)
    {
        if (!(this.kof() is BufferSource))
        {
            throw new ArgumentException("Source image must be grayscale image.");
        }
    }

    /// <summary>
    /// FindNthSmallest.
    /// </summary>
    /// <param name="array">array.</param>
    /// <param name="arraySize">arraySize.</param>
    /// <param name="k">k.</param>
    /// <returns>Return FindNthSmallest.</returns>
    private static unsafe ushort FindNthSmallest(ushort* array, int arraySize, int k)
    {
        // (k - 2) / 2 is the last parent in a k-item heap; for k = 5 it is 1, so nodes 1 and 0 are
        // sifted down.
        int index = (k - 2) / 2;

        while (index >= 0)
        {
            Heapify(array, index, k);
            index--;
        }

        index = k;
        while (index < arraySize)
        {
            // A smaller later entry overwrites the root rather than swapping with it, so the heap
            // keeps the k smallest values seen and the dropped values leave the buffer.
            if (array[index] < *array)
            {
                *array = array[index];
                Heapify(array, 0, k);
            }

            index++;
        }

        // For k = 3 over {5,1,4,2,3} the heap ends as {3,1,2}, returning 3.
        return *array;
    }

    /// <summary>
    /// Heapify.
    /// </summary>
    /// <param name="array">array.</param>
    /// <param name="i">i.</param>
    /// <param name="heapSize">heapSize.</param>
    private static unsafe void Heapify(ushort* array, int i, int heapSize)
    {
        do
        {
            // Children of i sit at 2i+1 and 2i+2; each swap moves one level down.
            int left = (i << 1) + 1;
            int right = left + 1;
            int largest = i;

            if ((left < heapSize) && (array[left] > array[largest]))
            {
                largest = left;
            }

            if ((right < heapSize) && (array[right] > array[largest]))
            {
                largest = right;
            }

            if (largest == i)
            {
                break;
            }

            ushort temp = array[i];
            array[i] = array[largest];
            array[largest] = temp;
            i = largest;
        }
        while (true);
    }

    /// <summary>
    /// QuickPartition.
    /// </summary>
    /// <param name="a">a.</param>
    /// <param name="left">left.</param>
    /// <param name="right">right.</param>
    /// <param name="k">k.</param>
    /// <returns>Return QuickPartition.</returns>
    private static unsafe ushort QuickPartition(ushort* a, int left, int right, int k)
    {
        ushort pivot;
        ushort temp;
        do
        {
            pivot = a[(left + right) >> 1];
            int lower = left;
            int index = left;
            int upper = right;
            // Entries before lower are below the pivot, those before index equal it, and those
            // past upper exceed it.
            while (index <= upper)
            {
                if (a[index] < pivot)
                {
                    temp = a[index];
                    a[index] = a[lower];
                    a[lower] = temp;
                    index++;
                    lower++;
                }
                else if (a[index] == pivot)
                {
                    index++;
                }
                else
                {
                    temp = a[index];
                    a[index] = a[upper];
                    a[upper] = temp;
                    upper--;
                }
            }
            // If k falls in [lower, upper], a[k] equals the pivot and is the k-th smallest,
            // zero-based; otherwise only the side holding k is rescanned.
            if (k < lower)
            {
                right = lower - 1;
            }
            else if (k > upper)
            {
                left = upper + 1;
            }
            else
            {
                break;
            }
        }
        while (true);
        return pivot;
    }
}
