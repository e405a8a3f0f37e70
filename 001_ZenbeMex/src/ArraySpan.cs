/*
 * Represents a read-only window over an array, or over a string when T0 is char, stored as an
 * owning object, a start index and a length whose top bit is a flag kept apart from the count. The
 * public constructors check bounds against an array and always clear the flag. The internal
 * constructor stores raw values without checks, which is how Slice carries the flag forward.
 * Length, IsEmpty, ToString and the slice checks mask the flag off, but Equals and GetHashCode use
 * the raw field, so two views that differ only in the flag are unequal.
 */
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System;
using System.ComponentModel;

internal readonly partial struct ArraySpan<T0>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly object obj;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int index;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int length;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ArraySpan(T0[] d)
    {
        if (d == null)
        {
            this = default(ArraySpan<T0>);
            return;
        }

        obj = d;
        index = 0;
        length = d.Length;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ArraySpan(T0[] d, int e, int x)
    {
        if (d == null)
        {
            // A null array is accepted only with a zero start and a zero length, which gives the
            // default view; any other pair throws.
            if (e != 0 || x != 0)
            {
                ThrowHelper.ThrowArgumentOutOfRange();
            }

            this = default(ArraySpan<T0>);
            return;
        }

        // Casting to uint turns negative values into huge ones, so a single comparison rejects
        // them too. Example: with an array of length 10, e = 4 and x = 7, the check 7 > 10 - 4 = 6
        // is true, so it throws.
        if ((uint)e > (uint)d.Length || (uint)x > (uint)(checked(d.Length - e)))
        {
            ThrowHelper.ThrowArgumentOutOfRange();
        }

        obj = d;
        index = e;
        length = x;
    }

    /// <summary>
    /// Stores the raw fields without checks; callers must pass an in-range start and a length whose
    /// low 31 bits fit the owner.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal ArraySpan(object d, int e, int x)
    {
        obj = d;
        index = e;
        length = x;
    }

    public static implicit operator ArraySpan<T0>(T0[] d)
    {
        return new ArraySpan<T0>(d);
    }

    public static implicit operator ArraySpan<T0>(ArraySegment<T0> d)
    {
        // Goes through the checking constructor, so a default segment (null array, offset 0, count
        // 0) becomes the empty view.
        return new ArraySpan<T0>(d.Array, d.Offset, d.Count);
    }

    public static ArraySpan<T0> Empty()
    {
        return default(ArraySpan<T0>);
    }

    public int Length()
    {
        return length & int.MaxValue;
    }

    public bool IsEmpty()
    {
        return (length & int.MaxValue) == 0;
    }

    public override string ToString()
    {
        if (typeof(T0) == typeof(char))
        {
            // A string owner is cut directly with Substring; any other owner goes through GetSpan.
            string text = obj as string;
            if (text == null)
            {
                return GetSpan().ToString();
            }

            return text.Substring(index, length & int.MaxValue);
        }
        else
        {
            return string.Format(StringTable.GetString(1246191616), typeof(T0).Name, length & int.MaxValue);
        }
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ArraySpan<T0> Slice(int d)
    {
        int rawLength = length;
        int actualLength = rawLength & int.MaxValue;
        if ((uint)d > (uint)actualLength)
        {
            ThrowHelper.ThrowArgumentOutOfRangeName(IndexBase.start);
        }

        // Subtracting d from the raw length leaves bit 31 untouched, because d never exceeds the
        // low 31 bits, so the flag survives. Example: raw 0x8000000A sliced at 3 gives 0x80000007.
        return new ArraySpan<T0>(obj, checked(index + d), rawLength - d);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ArraySpan<T0> Slice(int d, int e)
    {
        int rawLength = length;
        int actualLength = length & int.MaxValue;
        if ((uint)d > (uint)actualLength || (uint)e > (uint)(checked(actualLength - d)))
        {
            ThrowHelper.ThrowArgumentOutOfRangeName(IndexBase.start);
        }

        // The new count e is combined with the flag bit taken from the original raw length.
        return new ArraySpan<T0>(obj, checked(index + d), e | (rawLength & int.MinValue));
    }

    public void CopyTo(ArrayRange<T0> d)
    {
        GetSpan().CopyTo(d.GetSpan());
    }

    public bool TryCopyTo(ArrayRange<T0> d)
    {
        return GetSpan().TryCopyTo(d.GetSpan());
    }

    public T0[] ToArray()
    {
        return GetSpan().ToArray();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool Equals(object d)
    {
        if (d is ArraySpan<T0>)
        {
            ArraySpan<T0> x = (ArraySpan<T0>)d;
            return Equals(x);
        }

        if (d is ArrayRange<T0>)
        {
            ArrayRange<T0> y = (ArrayRange<T0>)d;
            return Equals((ArraySpan<T0>)y);
        }

        return false;
    }

    public bool Equals(ArraySpan<T0> d)
    {
        // Compares identity only: the same owner reference, start and raw length, flag included.
        // Element contents are not compared.
        return obj == d.obj && index == d.index && length == d.length;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
        // Default views hash to 0; any other view combines the owner's hash, the start and the raw
        // length.
        if (obj == null)
        {
            return 0;
        }

        int d = obj.GetHashCode();
        int num = index;
        int x = num.GetHashCode();
        num = length;
        return CombineHashCodes(d, x, num.GetHashCode());
    }

    private static int CombineHashCodes(int d, int e)
    {
        // Addition binds tighter than XOR, so this computes (d * 33) ^ e.
        return (d << 5) + d ^ e;
    }

    private static int CombineHashCodes(int d, int e, int x)
    {
        return CombineHashCodes(CombineHashCodes(d, e), x);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal object GetObjectStartLength(out int d, out int e)
    {
        d = index;
        e = length;
        return obj;
    }
}
