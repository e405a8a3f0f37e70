/*
 * Measures how long two integer sequences run equal from given offsets, and hashes two adjacent
 * elements into a bucket index. Arrays and IList get overloads with the same logic, and releasing
 * the finder disposes its buffered list.
 */
using System.Collections.Generic;

internal sealed class LongestMatchFinder : SelneNo.DisposableObject
{
    private readonly BufferedList<int> buffer;
    private readonly int[] hashTable;
    private readonly int windowSize;

    protected override void ReleaseManagedResources()
    {
        buffer.Dispose();
        base.ReleaseManagedResources();
    }

    /// <summary>
    /// Returns 0 at once unless the elements at offset e match. Otherwise it counts equal elements
    /// from offset 0 up to f, stopping at the first mismatch.
    /// </summary>
    private int GetMatchLength(int[] a, int b, int[] c, int d, int e, int f)
    {
        var n = 0;
        if (a[b + e] != c[d + e])
        {
            return 0;
        }

        while (n < f && a[b + n] == c[d + n])
        {
            n++;
        }

        return n;
    }

    private int GetMatchLength(System.Collections.Generic.IList<int> a, int b, System.Collections.Generic.IList<int> c, int d, int e, int f)
    {
        var n = 0;

        if (a[b + e] != c[d + e])
        {
            return 0;
        }

        while (n < f && a[b + n] == c[d + n])
        {
            n++;
        }

        return n;
    }

    /// <summary>
    /// Mixes the two elements with wrapping multiplication; the unsigned shift by 14 keeps 18 bits,
    /// so results fall in 0..262143.
    /// </summary>
    private long GetHash(int[] a, int b)
    {
        var m1 = a[b + 1];
        var m2 = (uint)a[b];
        return unchecked((uint)(m1 * -962287725 + (int)(m2 * 1540483478u)) >> 14);
    }

    private long GetHash(IList<int> a, int b)
    {
        var m1 = a[b + 1];
        var m2 = (uint)a[b];
        return unchecked((uint)(m1 * -962287725 + (int)(m2 * 1540483478u)) >> 14);
    }
}
