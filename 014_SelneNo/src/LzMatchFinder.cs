/*
 * Disposable helper holding an int raster buffer, a positions array and a size, with match-length
 * and hash routines over int sequences. Each routine has an array overload and an IList overload
 * with the same logic. Disposing releases the buffer before the base class cleans up.
 */
using System.Collections.Generic;
using SelneNo;

internal sealed class LzMatchFinder : DisposableObject
{
    private readonly RasterBuffer2<int> buffer;
    private readonly int[] positions;
    private readonly int size;

    protected override void ReleaseManagedResources()
    {
        buffer.Dispose();
        base.ReleaseManagedResources();
    }

    private int GetMatchLength(int[] source, int sourceIndex, int[] target, int targetIndex, int checkOffset, int maxLength)
    {
        // The element at checkOffset is compared first, so a candidate that differs there is
        // rejected with length 0 before any scan. Both index + checkOffset and index + maxLength -
        // 1 must be in bounds.
        if (source[sourceIndex + checkOffset] != target[targetIndex + checkOffset])
        {
            return 0;
        }

        int length = 0;
        // Counts equal elements from the start, up to maxLength; for example, [1,2,3] against
        // [1,2,4] with maxLength 3 gives 2.
        while (length < maxLength && source[sourceIndex + length] == target[targetIndex + length])
        {
            length++;
        }

        return length;
    }

    private int GetMatchLength(IList<int> source, int sourceIndex, IList<int> target, int targetIndex, int checkOffset, int maxLength)
    {
        if (source[sourceIndex + checkOffset] != target[targetIndex + checkOffset])
        {
            return 0;
        }

        int length = 0;
        while (length < maxLength && source[sourceIndex + length] == target[targetIndex + length])
        {
            length++;
        }

        return length;
    }

    private long ComputeHash(int[] data, int index)
    {
        int next = data[index + 1];
        uint current = (uint)data[index];
        // Mixes the current and next values with wrapping int multiplication, then shifts the
        // unsigned result right by 14, so the hash is below 2^18 (262144). index + 1 must be in
        // range.
        return (uint)(next * -962287725 + (int)(current * 1540483478u)) >> 14;
    }

    private long ComputeHash(IList<int> data, int index)
    {
        int next = data[index + 1];
        uint current = (uint)data[index];
        return (uint)(next * -962287725 + (int)(current * 1540483478u)) >> 14;
    }
}
