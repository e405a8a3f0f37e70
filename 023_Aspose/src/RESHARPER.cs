/// <summary>
/// Reads a record from a binary stream as a float value followed by an Int32 flag. Also allocates
/// arrays and grids that get smaller after each OutOfMemoryException until an allocation succeeds,
/// so callers may get less than they asked for.
/// </summary>
internal sealed class RecordReader10 : RecordReaderBase4
{
    public RecordReader10() { }

    internal override Record3 ReadRecord(System.IO.BinaryReader reader)
    {
        var e = new SampleRecord();
        float t = reader.ReadSingle();
        e.SetValue(t);
        // Any positive Int32 enables the record; zero or a negative value disables it.
        bool n = reader.ReadInt32() > 0;
        e.SetEnabled(n);
        return e;
    }
}

internal sealed class ArrayAllocator3 : AllocatorBase
{
    public ArrayAllocator3() { }

    public T[] AllocateArray<T>(long n)
    {
        // Only byte arrays reject a non-positive length; other element types go on to the
        // allocation loop.
        if (typeof(T) == typeof(byte) && n <= 0L)
        {
            throw new System.ArgumentOutOfRangeException(
                ResourceCache.Lookup(596800633),
                ResourceCache.Lookup(596718466)
            );
        }

        long e = n;
        T[] t = null;
        int s = 2;

        while (t == null)
        {
            try
            {
                // The cap is applied only when it is positive; a larger request is sent down the
                // shrink path by the thrown exception.
                if (ArrayCopier.MaxArrayLength() > 0 && e > ArrayCopier.MaxArrayLength())
                {
                    throw new System.OutOfMemoryException();
                }

                t = new T[e];
            }
            catch (System.OutOfMemoryException)
            {
                // The divisor doubles on each failure. For n=1000 the tries are 1000, 500, 125, 15
                // and 1, and then the exception is rethrown.
                long o = e / s;
                if (e > 1L && o == 0L)
                {
                    o = 1L;
                }

                e = o;
                s <<= 1;

                if (e == 0L)
                {
                    throw;
                }
            }
        }

        return t;
    }

    public Grid<T> AllocateGrid<T>(int n, int t)
    {
        T[] r = null;
        int o = 2;
        int s = n;
        int a = t;

        while (r == null)
        {
            try
            {
                long i = (long)s * a;
                // The product is computed as long so int overflow cannot hide a size that is too
                // large.
                if (i > int.MaxValue || (GridLimits.MaxCells() > 0 && i > GridLimits.MaxCells()))
                {
                    throw new System.OutOfMemoryException();
                }

                r = new T[i];
            }
            catch (System.OutOfMemoryException)
            {
                // The second dimension shrinks first, down to 1. Setting o to 1 makes it 2 after
                // the shift, so the rows then halve starting from 2.
                if (a > 1)
                {
                    a /= o;
                    if (a <= 1)
                    {
                        a = 1;
                        o = 1;
                    }
                }
                else if (s > 1)
                {
                    s /= o;
                    if (s < 1)
                    {
                        s = 1;
                    }
                }
                else
                {
                    throw;
                }

                o <<= 1;
            }
        }

        return new Grid<T>(s, a, r);
    }

    public bool IsWithinLimit(ulong n)
    {
        // The comparison is done in double against 1610612736.
        return n < 1073741824UL * 1.5;
    }
}
