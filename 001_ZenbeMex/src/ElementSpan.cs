using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal readonly ref partial struct ElementSpan<T0>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly Pinnable<T0> pinnable;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly nint byteOffset;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly int length;

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [CLSCompliant(false)]
    public unsafe ElementSpan(void* put, int length)
    {
        // A raw pointer cannot be tracked by the garbage collector, so element types holding
        // references are refused here.
        if (UnsafeHelpers.IsReferenceOrContainsReferences<T0>())
        {
            ThrowHelper.ThrowInvalidType(typeof(T0));
        }

        if (length < 0)
        {
            ThrowHelper.ThrowArgumentException(ExceptionArgument.start);
        }

        this.length = length;
        // A null owner means byteOffset holds the absolute address taken from the pointer.
        this.pinnable = null;
        this.byteOffset = new IntPtr(put);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal ElementSpan(Pinnable<T0> arr, nint offset, int length)
    {
        this.length = length;
        this.pinnable = arr;
        this.byteOffset = offset;
    }

    public int GetLength() => this.length;

    public bool IsEmpty() => this.length == 0;

    public static bool operator !=(ElementSpan<T0> left, ElementSpan<T0> right) => !(left == right);

    [Obsolete("Equals() on Span will always throw an exception. Use == instead.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool Equals(object obj)
    {
        // A ref struct cannot be boxed, so comparing against an object is never meaningful. Use ==
        // instead.
        throw new NotSupportedException(SpanMessages.GetEqualsNotSupported());
    }

    [Obsolete("GetHashCode() on Span will always throw an exception.")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override int GetHashCode()
    {
        throw new NotSupportedException(SpanMessages.GetHashCodeNotSupported());
    }

    /// <summary>
    /// Defines an implicit conversion of an array to a <see cref="ElementSpan{T0}"/>
    /// </summary>
    public static implicit operator ElementSpan<T0>(T0[] array) => new ElementSpan<T0>(array);

    /// <summary>
    /// Defines an implicit conversion of a <see cref="ArraySegment{T}"/> to a <see cref="ElementSpan{T0}"/>
    /// </summary>
    public static implicit operator ElementSpan<T0>(ArraySegment<T0> segment) =>
        new ElementSpan<T0>(segment.Array, segment.Offset, segment.Count);

    /// <summary>
    /// Returns an empty <see cref="ElementSpan{T0}"/>
    /// </summary>
    public static ElementSpan<T0> Empty() => default(ElementSpan<T0>);

    /// <summary>
    /// Returns an enumerator for this span.
    /// </summary>
    public Enumerator2 GetEnumerator() => new Enumerator2(this);

    /// <summary>
    /// Returns a reference to specified element of the span.
    /// </summary>
    /// <exception cref="IndexOutOfRangeException">
    /// Thrown when index less than 0 or index greater than or equal to Length
    /// </exception>
    [IndexerName("Item")]
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public ref T0 this[int index]
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get
        {
            // The unsigned compare also rejects negative indices: -1 becomes 4294967295, which is
            // never below length.
            if ((uint) index >= (uint) this.length)
            {
                ThrowHelper.ThrowIndexOutOfRange();
            }

            return ref UnsafeHelpers.Add(ref GetReference(), index);
        }
    }

    /// <summary>
    /// Copies the contents of this span into destination span. If the source
    /// and destinations overlap, this method behaves as if the original values are in
    /// a temporary location before the destination is overwritten.
    /// </summary>
    /// <param name="destination">The span to copy items into.</param>
    /// <exception cref="System.ArgumentException">
    /// Thrown when the destination is shorter than the source span.
    /// </exception>
    public void CopyTo(ElementSpan<T0> destination)
    {
        if (!TryCopyTo(destination))
        {
            ThrowHelper.ThrowArgumentException();
        }
    }

    /// <summary>
    /// Copies the contents of this span into destination span. If the source
    /// and destinations overlap, this method behaves as if the original values are in
    /// a temporary location before the destination is overwritten.
    ///
    /// Returns false if the destination is shorter than the source. Otherwise, it
    /// returns true.
    /// </summary>
    /// <param name="destination">The span to copy items into.</param>
    public bool TryCopyTo(ElementSpan<T0> destination)
    {
        // An empty source succeeds even when the destination is empty or default.
        if (this.length == 0)
        {
            return true;
        }

        if ((uint) this.length > (uint) destination.length)
        {
            return false;
        }

        ref T0 src = ref this.GetReference();
        ref T0 dst = ref destination.GetReference();

        // Memmove keeps overlapping ranges correct, as CopyTo promises.
        UnsafeHelpers.Memmove<T0>(ref dst, destination.length, ref src, this.length);
        return true;
    }

    /// <summary>
    /// Returns true if left and right point at the same memory and have the same length.  Note that
    /// this does *not* check to see if the *contents* are equal.
    /// </summary>
    public static bool operator ==(ElementSpan<T0> left, ElementSpan<T0> right) =>
        left.length == right.length && MemoryHelpers.AreSame<T0>(ref left.GetReference(), ref right.GetReference());

    /// <summary>
    /// Defines an implicit conversion of a <see cref="ElementSpan{T0}"/> to a <see cref="ByteSpan{T0}"/>
    /// </summary>
    public static implicit operator ByteSpan<T0>(ElementSpan<T0> span) => new ByteSpan<T0>(span.pinnable, span.byteOffset, span.length);

    /// <summary>
    /// Forms a slice out of the given span, beginning at 'start'.
    /// </summary>
    /// <param name="start">The index at which to begin this slice.</param>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ElementSpan<T0> Slice(int start)
    {
        // Start may equal length, which gives an empty slice at the end.
        if ((uint) start > (uint) this.length)
        {
            ThrowHelper.ThrowArgumentException(ExceptionArgument.start);
        }

        nint newOffset = UnsafeHelpers.AddByteOffset<T0>(this.byteOffset, start);
        var length = (int) ((uint) this.length - (uint) start);
        return new ElementSpan<T0>(this.pinnable, newOffset, length);
    }

    /// <summary>
    /// Forms a slice out of the given span, beginning at 'start', and with the
    /// specified length.
    /// </summary>
    /// <param name="start">The index at which to begin this slice.</param>
    /// <param name="length">The desired length for the slice (exclusive).</param>
    /// <exception cref="System.ArgumentOutOfRangeException">
    /// Thrown when the specified <paramref name="start"/> or end index is not in range (&lt;0 or &gt;Length).
    /// </exception>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public ElementSpan<T0> Slice(int start, int length)
    {
        // The start check runs first, so the subtraction cannot go negative. With length 10, start
        // 4 and length 7, the 6 remaining elements are too few and it throws.
        if ((uint) start > (uint) this.length || (uint) length > (uint) (this.length - start))
        {
            ThrowHelper.ThrowArgumentException(ExceptionArgument.start);
        }

        nint newOffset = UnsafeHelpers.AddByteOffset<T0>(this.byteOffset, start);
        return new ElementSpan<T0>(this.pinnable, newOffset, length);
    }

    /// <summary>
    /// Copies the contents of this span into a new array.  This heap
    /// allocates, so should generally be avoided, however it is sometimes
    /// necessary to bridge the gap with APIs written in terms of arrays.
    /// </summary>
    public T0[] ToArray()
    {
        if (this.length == 0)
        {
            // Every empty span returns the same shared empty array.
            return UnsafeHelpers.EmptyArray<T0>.Value;
        }

        var destination = new T0[this.length];
        this.CopyTo(destination);
        return destination;
    }

    internal Pinnable<T0> GetOwner() => pinnable;

    internal nint GetElementOffset() => byteOffset;

    /// <summary>
    /// An enumerator over a <see cref="ElementSpan{T0}"/>
    /// </summary>
    public ref struct Enumerator2
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ElementSpan<T0> span;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int index;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal Enumerator2(ElementSpan<T0> span)
        {
            this.span = span;
            // Starting at -1 makes the first MoveNext land on element 0.
            this.index = -1;
        }

        /// <summary>
        /// Move to the next element in the <see cref="ElementSpan{T0}"/> if any
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool MoveNext()
        {
            var indexPlusOne = this.index + 1;
            // For an empty span the first call returns false, so GetCurrent must not be called.
            if (indexPlusOne < this.span.GetLength())
            {
                this.index = indexPlusOne;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The current element in the for-each iteration.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public ref T0 GetCurrent() => ref this.span[this.index];
    }
}
