/*
 * Represents a read-only window onto a run of elements without copying them. The window can sit
 * over a T0 array, over a string when T0 is char, or over a SegmentCollection, and it stores that
 * backing object with a raw start and a raw length. Segment-backed ranges set the sign bit of
 * mStart. Every length read masks off the top bit of mLength, and Slice carries that bit over to
 * the new range. Constructors check bounds, while the slicing methods check them once and then
 * call the unchecked constructor. Copying, prefix tests and ToArray all go through GetSpan, and
 * equality compares the backing object by reference.
 */
using System;

internal readonly partial struct ArrayRange<T0>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly object mArray;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int mStart;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly int mLength;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public ArrayRange(T0[] array)
    {
        // A null array becomes the default empty range, and nothing else is checked.
        if (array == null)
        {
            this = default(ArrayRange<T0>);
            return;
        }

        // handle covariance
        if (default(T0) == null && array.GetType() != typeof(T0[]))
            ThrowHelper.ThrowArrayTypeMismatch();

        mArray = array;
        mStart = 0;
        mLength = array.Length;
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    internal ArrayRange(T0[] array, int start)
    {
        if (array == null)
        {
            if (start != 0)
                ThrowHelper.ThrowArgumentOutOfRange();
            this = default(ArrayRange<T0>);
            return;
        }


        // This only applies when T0 is a reference type; for value types default(T0) is not null.
        // A covariant array, such as a string[] passed as object[], is rejected because storing
        // other element types into it would throw.
        if (default(T0) == null && array.GetType() != typeof(T0[]))
            ThrowHelper.ThrowArrayTypeMismatch();


        // The uint casts fold the negative check in: start -1 becomes 4294967295, which exceeds
        // any length. A start equal to Length is allowed and gives an empty range.
        if ((uint)start > (uint)array.Length)
            ThrowHelper.ThrowArgumentOutOfRange();

        mArray = array;
        mStart = start;
        mLength = array.Length - start;
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public ArrayRange(T0[] array, int start, int length)
    {
        if (array == null)
        {
            if (start != 0 || length != 0)
                ThrowHelper.ThrowArgumentOutOfRange();
            this = default(ArrayRange<T0>);
            return;
        }

        if (default(T0) == null && array.GetType() != typeof(T0[]))
            ThrowHelper.ThrowArrayTypeMismatch();


        // Once start passes, array.Length - start cannot be negative. For example, with Length 10
        // and start 4, lengths 0 through 6 are accepted.
        if ((uint)start > (uint)array.Length || (uint)length > (uint)(array.Length - start))
            ThrowHelper.ThrowArgumentOutOfRange();

        mArray = array;
        mStart = start;
        mLength = length;
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    internal ArrayRange(SegmentCollection<T0> s, int length)
    {
        if (length < 0)
            ThrowHelper.ThrowArgumentOutOfRange();

        mArray = s;
        // The sign bit of mStart marks a SegmentCollection backing, here with start 0.
        mStart = int.MinValue;
        mLength = length;
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    internal ArrayRange(SegmentCollection<T0> s, int start, int length)
    {
        if (length < 0 || start < 0)
            ThrowHelper.ThrowArgumentOutOfRange();

        mArray = s;
        // OR-ing in int.MinValue sets the marker while start stays in the low 31 bits, so start 5
        // is stored as int.MinValue + 5.
        mStart = start | int.MinValue;
        mLength = length;
    }

    /// <summary>
    /// This constructor does no checks; SliceFrom and Slice use it after validating.
    /// </summary>
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    internal ArrayRange(object array, int start, int length)
    {
        mArray = array;
        mStart = start;
        mLength = length;
    }


    public static implicit operator ArrayRange<T0>(T0[] array)
    {
        return new ArrayRange<T0>(array);
    }


    public static implicit operator ArrayRange<T0>(ArraySegment<T0> segment)
    {
        // A default ArraySegment has a null Array with offset 0 and count 0, so it goes through
        // the null branch and gives an empty range.
        return new ArrayRange<T0>(segment.Array, segment.Offset, segment.Count);
    }


    public static ArrayRange<T0> Empty()
    {
        return default(ArrayRange<T0>);
    }


    public int GetLength()
    {
        return mLength & int.MaxValue;
    }


    public bool IsEmpty()
    {
        return (mLength & int.MaxValue) == 0;
    }


    public override string ToString()
    {
        // For char, a string backing is cut with Substring. Any other backing is rendered through
        // its span.
        if (typeof(T0) == typeof(char))
        {
            string text = mArray as string;
            if (text == null)
                return GetSpan().ToString();

            return text.Substring(mStart, mLength & int.MaxValue);
        }


        // Non-char ranges are shown as a table format filled with the element type name and the
        // masked length, not the elements themselves.
        return string.Format(StringTable.GetString(1246194718), typeof(T0).Name, (mLength & int.MaxValue));
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public ArrayRange<T0> SliceFrom(int start)
    {
        int originalLength = mLength;
        int length = originalLength & int.MaxValue;
        // This uses the same unsigned check, so start equal to the length gives an empty slice.
        if ((uint)start > (uint)length)
            ThrowHelper.ThrowArgumentOutOfRangeName(IndexBase.start);

        // Adding to mStart keeps a segment marker in place. Subtracting from the raw
        // originalLength keeps any top bit of mLength.
        return new ArrayRange<T0>(mArray, mStart + start, originalLength - start);
    }


    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public ArrayRange<T0> Slice(int start, int length)
    {
        int originalLength = mLength;
        int originalIndex = originalLength & int.MaxValue;
        if ((uint)start > (uint)originalIndex || (uint)length > (uint)(originalIndex - start))
            ThrowHelper.ThrowArgumentOutOfRange();

        // The top bit of the old mLength is ORed back onto the new length.
        return new ArrayRange<T0>(mArray, mStart + start, length | (originalLength & int.MinValue));
    }


    public void CopyTo(ArrayRange<T0> destination)
    {
        GetSpan().CopyTo(destination.GetSpan());
    }


    public bool StartsWith(ArrayRange<T0> other)
    {
        return GetSpan().StartsWith(other.GetSpan());
    }


    public T0[] ToArray()
    {
        return GetSpan().ToArray();
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override bool Equals(object obj)
    {
        // An ArraySpan is compared through IsSameAs after converting this range. Any other
        // ArrayRange is compared with SameRange.
        if (obj is ArraySpan<T0> span)
            return span.IsSameAs((ArraySpan<T0>)this);
        if (obj is ArrayRange<T0> range)
            return SameRange(range);
        return false;
    }


    public bool SameRange(ArrayRange<T0> value)
    {
        // The backing object must be the same reference and the raw start and length must match.
        // Two distinct arrays with equal contents are therefore not equal.
        return mArray == value.mArray && mStart == value.mStart && mLength == value.mLength;
    }


    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
        // A missing backing object hashes to 0, the same as an empty default range.
        if (mArray is null)
            return 0;
        int arrayHash = mArray.GetHashCode();
        int startHash = mStart.GetHashCode();
        int lengthHash = mLength.GetHashCode();
        return ArrayRange<T0>.CombineHashes(arrayHash, startHash, lengthHash);
    }


    private static int Combine(int left, int right)
    {
        // (left << 5) + left is left * 33, which is then XORed with right. Overflow wraps in
        // unchecked arithmetic.
        return ((left << 5) + left) ^ right;
    }


    private static int CombineHashes(int first, int second, int third)
    {
        return ArrayRange<T0>.Combine(ArrayRange<T0>.Combine(first, second), third);
    }
}
