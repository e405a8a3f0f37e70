/*
 * Median filter whose constructor accepts only MedianFilterOptions, with two in-place selection
 * helpers over raw ushort buffers, a bounded max-heap and a three-way-partition quickselect; both
 * reorder the buffer they are given.
 */
using System;
internal sealed class MedianFilter : CachedRowFilter
{
    public MedianFilter(SelneNo.ImageFilters.FilterOptions.FilterOptionsBase options) : base(options)
    {
        if (!(GetOptions() is SelneNo.ImageFilters.FilterOptions.MedianFilterOptions))
            throw new System.ArgumentException(StringTable.GetString(1522772294));
    }
    /// <summary>
    /// Returns the heapSize-th smallest of the first count values: the max-heap keeps the heapSize
    /// smallest values seen so far, and a smaller newcomer replaces its root. Example {5,1,4,2,3}
    /// with heapSize 3: the root starts at 5, then 2 replaces it and the root becomes 4, then 3
    /// replaces that and the root becomes 3, the third smallest.
    /// </summary>
    private static unsafe ushort SelectKthSmallest(ushort* values, int count, int heapSize)
    {
        for (int i = (heapSize - 2) / 2; i >= 0; i--)
            SiftDown(values, i, heapSize);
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
    /// <summary>
    /// Max-heap sift-down with children at 2i+1 and 2i+2; it stops once the node is no smaller than
    /// either child inside size.
    /// </summary>
    private static unsafe void SiftDown(ushort* heap, int index, int size)
    {
        while (true)
        {
            int leftChild = (index << 1) + 1;
            int rightChild = leftChild + 1;
            int largest = index;
            if (leftChild < size && heap[leftChild] > heap[largest])
                largest = leftChild;
            if (rightChild < size && heap[rightChild] > heap[largest])
                largest = rightChild;
            if (largest == index)
                return;
            ushort temp = heap[index];
            heap[index] = heap[largest];
            heap[largest] = temp;
            index = largest;
        }
    }
    private static unsafe ushort QuickSelect(ushort* values, int left, int right, int k)
    {
        ushort pivot;
        while (true)
        {
            // Three-way partition around the middle value: [left, lower) ends up below the pivot,
            // [lower, upper] equal to it, and (upper, right] above it.
            pivot = values[(left + right) >> 1];
            int lower = left;
            int current = left;
            int upper = right;
            while (current <= upper)
            {
                ushort temp;
                if (values[current] < pivot)
                {
                    temp = values[current];
                    values[current] = values[lower];
                    values[lower] = temp;
                    current++;
                    lower++;
                }
                else if (values[current] == pivot)
                {
                    current++;
                }
                else
                {
                    temp = values[current];
                    values[current] = values[upper];
                    values[upper] = temp;
                    upper--;
                }
            }
            // If index k lies in the equal band, the pivot is the value at sorted position k;
            // otherwise only the side holding k is searched again, so k must lie within [left,
            // right].
            if (k < lower)
                right = lower - 1;
            else if (k > upper)
                left = upper + 1;
            else
                break;
        }
        return pivot;
    }
}
