/// <summary>
/// Selects order statistics from byte buffers.
/// </summary>
/// <seealso cref="TileSourceBase" />
internal sealed class ByteSelector : TileSourceBase
{
    #region Private static methods

    /// <summary>
    /// Selects the k-th smallest byte using a max-heap over the first k values.
    /// </summary>
    /// <param name="ptr">The list of bytes.</param>
    /// <param name="len">The list length.</param>
    /// <param name="k">The heap size.</param>
    /// <returns>The selected byte value.</returns>
    private static unsafe byte HeapSelect(byte* ptr, int len, int k)
    {
        // Heapifying the first k entries builds a max-heap whose root is the largest of those k.
        for (var i = (k - 2)/2; i >= 0; i--)
            DownHeap(ptr, i, k);

        for (var i = k; i < len; i++)
        {
            // A smaller value replaces the root, so after the scan the heap holds the k smallest
            // and the root is the k-th smallest. k must be between 1 and len.
            if (ptr[i] < *ptr)
            {
                *ptr = ptr[i];

                DownHeap(ptr, 0, k);
            }
        }
        return *ptr;
    }

    /// <summary>
    /// Restores the max-heap property below the given node.
    /// </summary>
    /// <param name="ptr">The ptr.</param>
    /// <param name="i">The node index.</param>
    /// <param name="k">The heap size.</param>
    private static unsafe void DownHeap(byte* ptr, int i, int k)
    {
        while (true)
        {
            var j = 2*i + 1; // left
            var m = j + 1; // right

            var p = i;

            // Children at or beyond k are outside the heap and are never compared.
            if (j < k)
            {
                if (ptr[j] > ptr[p])
                    p = j;
            }

            if (m < k && ptr[m] > ptr[p])
                p = m;

            if (p == i)
                break;
            var s = ptr[i];
            ptr[i] = ptr[p];
            ptr[p] = s;
            i = p;
        }
    }

    /// <summary>
    /// Algorithm Select.
    /// </summary>
    /// <param name="ptr">The list of bytes.</param>
    /// <param name="l">The left index.</param>
    /// <param name="r">The right index.</param>
    /// <param name="nk">The index.</param>
    /// <returns>The byte value at the index in sorted order.</returns>
    private static unsafe byte Select(byte* ptr, int l, int r, int nk)
    {
        while (true)
        {
            // separation value
            var v = ptr[(r + l) >> 1];

            var i = l;
            var j = l;
            var lt = r;

            // During the pass, [l, i) is less than v, [i, j) is equal, and (lt, r] is greater.
            while (j <= lt)
            {
                byte tmp;

                if (ptr[j] < v)
                {
                    // exchange
                    tmp = ptr[j];
                    ptr[j] = ptr[i];
                    ptr[i] = tmp;

                    i++;
                    j++;
                }
                else if (ptr[j] == v)
                    j++;
                else
                {
                    // exchange
                    tmp = ptr[j];
                    ptr[j] = ptr[lt];
                    ptr[lt] = tmp;

                    lt--;
                }
            }

            //Distinguish three parts
            if (nk < i)
                r = i - 1;
            else if (nk <= lt)
                return v;
            else
                l = lt + 1;
        }
    }

    #endregion
}
