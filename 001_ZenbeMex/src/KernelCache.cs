/*
 * Precomputes clipped kernel slices for every depth and every offset of a sliding window, then
 * looks them up by output position. The constructors derive a radius from the base offset and the
 * first argument, and a square grid size from that radius. BuildKernels fills one grid per depth.
 * GetValue and GetValues read from those grids, so BuildKernels must run first.
 */
using System;
using System.Linq;

internal sealed class KernelCache<T0> : FilterBase3<T0> where T0 : struct
{
    private readonly int radius;
    private readonly int size;
    private T0[][,][] kernels;

    internal KernelCache(int overlapConfidence, int overlapDuration) : this(overlapConfidence, overlapDuration, 0) { }

    internal KernelCache(int overlapConfidence, int overlapDuration, int d) : base(overlapConfidence, overlapDuration, d)
    {
        // Example: offset 5 and overlapConfidence 2 give radius ceil(2.5) = 3 and size 7.
        radius = (int)Math.Ceiling((double)GetOffset() / overlapConfidence);
        size = 2 * radius + 1;
    }

    internal int GetKernelCount()
    {
        if (kernels != null)
        {
            return kernels.Length;
        }

        return 0;
    }

    internal override void BuildKernels(Tensor<T0> d)
    {
        if (d == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2076918315));
        }

        // Each call replaces all previously built grids; a null tensor throws before anything
        // changes.
        kernels = new T0[d.GetDepth()][,][];
        for (int i = 0; i < d.GetDepth(); i++)
        {
            T0[,][] currentMatrix = new T0[size, size][];
            for (int j = 0; j < size; j++)
            {
                // Cell j keeps rows max(0, radius-j) to min(K, radius-j+K)-1 of a kernel of size
                // K. With radius 2 and K 3, j=0 keeps row 2, j=1 rows 1..2, j=2 rows 0..2, j=3
                // rows 0..1 and j=4 row 0. Only the middle cell holds the whole kernel, and
                // columns follow the same rule with k.
                IndexRange rYIndex = new IndexRange(Math.Max(0,
                    radius - j), Math.Min(GetKernelSize(), radius - j +
                    GetKernelSize()) - 1);

                for (int k = 0; k < size; k++)
                {
                    IndexRange bMIndex = new IndexRange(Math.Max(0,
                        radius - k), Math.Min(GetKernelSize(), radius -
                        k + GetKernelSize()) - 1);

                    currentMatrix[j, k] = d.Slice(new IndexRange(i, i),
                        rYIndex, bMIndex);
                }
            }

            kernels[i] = currentMatrix;
        }
    }

    internal T0[] GetValue(int d, int e, int x, int y, int z)
    {
        // The first term is d, capped at radius; the second adds any overhang of the window past
        // x. With radius 2, step 1, K 3, offset 2 and x 10, d=1 gives 1 + max(0, -8) = 1.
        int arrIndex1 = Math.Min(radius, d) + Math.Max(0, d * GetStep() +
            GetKernelSize() - GetOffset() - x);

        int arrIndex2 = Math.Min(radius, e) + Math.Max(0, e * GetStep() +
            GetKernelSize() - GetOffset() - y);

        try
        {
            return kernels[z][arrIndex1, arrIndex2];
        }
        catch (NullReferenceException)
        {
            throw new MemberAccessException(StringTable2.Lookup(-2076918452));
        }
        catch (IndexOutOfRangeException)
        {
            throw new IndexOutOfRangeException(StringTable2.Lookup(-2076918351));
        }
    }

    internal T0[][] GetValues(int d, int e, int x, int y)
    {
        int arrIndex1 = Math.Min(radius, d) + Math.Max(0, d * GetStep() +
            GetKernelSize() - GetOffset() - x);

        int arrIndex2 = Math.Min(radius, e) + Math.Max(0, e * GetStep() +
            GetKernelSize() - GetOffset() - y);

        try
        {
            // All depths share one index pair. On a null array LINQ's Select throws
            // ArgumentNullException, which is mapped the same way as the null case in GetValue.
            return kernels.Select(obj => obj[arrIndex1, arrIndex2]).ToArray();
        }
        catch (ArgumentNullException)
        {
            throw new MemberAccessException(StringTable2.Lookup(-2076918452));
        }
        catch (NullReferenceException)
        {
            throw new MemberAccessException(StringTable2.Lookup(-2076918452));
        }
        catch (IndexOutOfRangeException)
        {
            throw new IndexOutOfRangeException(StringTable2.Lookup(-2076918351));
        }
    }
}
