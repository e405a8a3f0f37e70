/*
 * A read-only view of a range inside an array or string, stored as a target object, a start index
 * and a length. The top bit of the length is carried as a flag: Length, IsEmpty and the bounds
 * checks mask it off, slicing preserves it, and equality compares it raw. Public constructors
 * check bounds, while the internal one and Slice build views directly.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Runtime.CompilerServices;

internal readonly partial struct Filter<T>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object target;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int length;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Filter(T[] d)
    {
        // A null array gives the empty default view rather than throwing.
        if (d == null)
        {
            this = default(Filter<T>);
            return;
        }

        this.target = d;
        this.index = 0;
        this.length = d.Length;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Filter(T[] d, int e, int x)
    {
        if (d == null)
        {
            // A null array is accepted only as the empty range 0, 0.
            if (e != 0 || x != 0)
                ThrowHelper2.ThrowArgumentOutOfRange();

            this = default(Filter<T>);
            return;
        }

        // Casting to uint turns negatives into large values, so one comparison checks both ends; e
        // = -1 becomes 4294967295 and throws. The first test also keeps d.Length - e from going
        // negative.
        if ((uint)e > (uint)d.Length || (uint)x > (uint)(d.Length - e))
            ThrowHelper2.ThrowArgumentOutOfRange();

        this.target = d;
        this.index = e;
        this.length = x;
    }

    /// <summary>
    /// No checks; callers such as Slice pass values they have already validated.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal Filter(object d, int e, int x)
    {
        this.target = d;
        this.index = e;
        this.length = x;
    }

    public static implicit operator Filter<T>(T[] array)
    {
        return new(array);
    }

    public static implicit operator Filter<T>(ArraySegment<T> d)
    {
        // A default ArraySegment has a null array with offset and count 0, which the constructor
        // accepts.
        return new(d.Array, d.Offset, d.Count);
    }

    public static Filter<T> Empty()
    {
        return default(Filter<T>);
    }

    public int Length()
    {
        return this.length & 0x7fffffff;
    }

    public bool IsEmpty()
    {
        return (this.length & 0x7fffffff) == 0;
    }

    public override string ToString()
    {
        // For char views over a string, Substring avoids a span copy; other targets go through
        // GetReadOnlySpan.
        if (typeof(T) == typeof(char))
        {
            if (this.target is not string e) return GetReadOnlySpan().ToString();
            return e.Substring(this.index, this.length & 0x7fffffff);
        }

        // Non-char views print a formatted text with the type name and length, not their contents.
        return string.Format(StringTable2.Lookup(-2077865333), (object)typeof(T).Name, (object)(this.length & 0x7fffffff));
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Filter<T> Slice(int d)
    {
        int e = this.length;
        int x = e & 0x7fffffff;

        if ((uint)d > (uint)x)
            ThrowHelper2.ThrowArgumentOutOfRange(ArgumentName.start);

        // Subtracting d from the raw length keeps the flag: raw length 0x80000005 sliced at 2
        // gives 0x80000003, a length of 3.
        return new Filter<T>(this.target, this.index + d, e - d);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public Filter<T> Slice(int d, int e)
    {
        int x = this.length;
        int y = x & 0x7fffffff;

        if ((uint)d > (uint)y || (uint)e > (uint)(y - d))
            ThrowHelper2.ThrowArgumentOutOfRange(ArgumentName.start);

        // The new count e gets the old flag bit ORed back in.
        return new Filter<T>(this.target, this.index + d, e | (x & int.MinValue));
    }

    public void CopyTo(IStream<T> d)
    {
        this.GetReadOnlySpan().CopyTo(d.GetSpan());
    }

    public bool TryCopyTo(IStream<T> d)
    {
        return this.GetReadOnlySpan().TryCopyTo(d.GetSpan());
    }

    public T[] ToArray()
    {
        return this.GetReadOnlySpan().ToArray();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool Equals(object d)
    {
        if (d is Filter<T> f)
            return this.SameAs(f);
        else if (d is IStream<T> g)
            return this.SameAs(g);
        else
            return false;
    }

    public bool SameAs(Filter<T> d)
    {
        // Compares target identity and the raw length including the flag, so equal contents in
        // different arrays do not count as the same view.
        return this.target == d.target && this.index == d.index && this.length == d.length;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
        if (this.target == null)
            return 0;

        return CombineHashes(this.target.GetHashCode(), this.index.GetHashCode(), this.length.GetHashCode());
    }

    /// <summary>
    /// Computes d * 33 XOR e.
    /// </summary>
    private static int CombineHash(int d, int e)
    {
        return ((d << 5) + d) ^ e;
    }

    private static int CombineHashes(int d, int e, int x)
    {
        return CombineHash(CombineHash(d, e), x);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal object Deconstruct(out int d, out int e)
    {
        d = this.index;
        e = this.length;
        return this.target;
    }
}
