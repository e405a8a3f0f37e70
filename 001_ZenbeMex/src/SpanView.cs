/*
 * Provides a stack-only view over a run of T0 elements. The elements lie either in native memory
 * given by a pointer, with owner null, or inside a PinnableBox at the offset held in pointer. The
 * indexer and Slice build new views with the same owner and a moved pointer, so every derived view
 * refers to the same storage as its source. Equality compares length and start location, not
 * element values.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

internal readonly ref partial struct SpanView<T0>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly PinnableBox<T0> owner;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly nint pointer;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly int length;

	[CLSCompliant(false)]
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public unsafe SpanView(void* address, int count)
	{
		// Native memory is accepted only for element types without references, and a negative
		// count also throws.
		if (BitScan.HasReferences<T0>())
		{
			ThrowHelper2.ThrowInvalidTypeWithPointers(typeof(T0));
		}
		if (count < 0)
		{
			ThrowHelper2.ThrowArgumentOutOfRange(ExceptionArgument.start);
		}
		length = count;
		owner = null;
		pointer = new IntPtr(address);
	}

	/// <summary>
	/// Nothing is checked here; callers must pass an offset and count that stay inside source.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	internal SpanView(PinnableBox<T0> source, nint offset, int count)
	{
		length = count;
		owner = source;
		pointer = offset;
	}

	public int Length()
	{
		return length;
	}

	public bool IsEmpty()
	{
		return length == 0;
	}

	public static bool operator !=(SpanView<T0> left, SpanView<T0> right)
	{
		return !(left == right);
	}

	[Obsolete("Equals() on Span will always throw an exception. Use == instead.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public override bool Equals(object obj)
	{
		// Equals and GetHashCode always throw, so a SpanView can't be compared through object or
		// used as a hash key.
		throw new NotSupportedException(ResourceText2.GetResourceEntry01());
	}

	[Obsolete("GetHashCode() on Span will always throw an exception.")]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public override int GetHashCode()
	{
		throw new NotSupportedException(ResourceText2.GetResourceEntry02());
	}

	public static implicit operator SpanView<T0>(T0[] array)
	{
		return new SpanView<T0>(array);
	}

	public static implicit operator SpanView<T0>(ArraySegment<T0> segment)
	{
		return new SpanView<T0>(segment.Array, segment.Offset, segment.Count);
	}

	public static SpanView<T0> Empty()
	{
		// The default view has no owner, a zero pointer and length 0.
		return default(SpanView<T0>);
	}

	public SpanEnumerator GetEnumerator()
	{
		return new SpanEnumerator(this);
	}

	[IndexerName("Item")]
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	public ref T0 this[int index]
	{
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		get
		{
			// The unsigned cast folds the negative check into the upper bound: index -1 becomes
			// 4294967295 and fails.
			if ((uint)index >= (uint)length)
			{
				throw new IndexOutOfRangeException();
			}
			return ref Slice(index).GetReference();
		}
	}

	public void CopyTo(SpanView<T0> destination)
	{
		if (!TryCopyTo(destination))
		{
			ThrowHelper2.ThrowDestinationTooShort();
		}
	}

	public bool TryCopyTo(SpanView<T0> destination)
	{
		int num = length;
		int num2 = destination.length;
		// An empty source succeeds without touching the destination, even when the destination is
		// empty too.
		if (num == 0)
		{
			return true;
		}
		// A longer destination is fine: copying 3 elements into a destination of 5 succeeds.
		if ((uint)num > (uint)num2)
		{
			return false;
		}
		ref T0 source = ref GetReference();
		ref T0 reference = ref destination.GetReference();
		BitScan.CopyElements(ref reference, num2, ref source, num);
		return true;
	}

	public static bool operator ==(SpanView<T0> left, SpanView<T0> right)
	{
		if (left.length == right.length)
		{
			// Views are equal only when they have the same length and start reference, so separate
			// arrays with equal contents compare unequal.
			return MemoryAccess.AreSame(ref left.GetReference(), ref right.GetReference());
		}
		return false;
	}

	public static implicit operator ItemList<T0>(SpanView<T0> span)
	{
		return new ItemList<T0>(span.owner, span.pointer, span.length);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public SpanView<T0> Slice(int start)
	{
		// start may equal length, which gives an empty view at the end.
		if ((uint)start > (uint)length)
		{
			ThrowHelper2.ThrowArgumentOutOfRange(ExceptionArgument.start);
		}
		nint newPointer = BitScan.AddElements<T0>(pointer, start);
		int newLength = length - start;
		return new SpanView<T0>(owner, newPointer, newLength);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public SpanView<T0> Slice(int start, int count)
	{
		// Example: with length 10, start 4 and count 7 fail because 7 > 6. A negative count also
		// fails through the unsigned cast, and each failure reports start as the argument.
		if ((uint)start > (uint)length || (uint)count > (uint)(length - start))
		{
			ThrowHelper2.ThrowArgumentOutOfRange(ExceptionArgument.start);
		}
		nint newPointer = BitScan.AddElements<T0>(pointer, start);
		return new SpanView<T0>(owner, newPointer, count);
	}

	public T0[] ToArray()
	{
		if (length == 0)
		{
			// An empty view returns BitScan.TypeCache<T0>.EmptyArray instead of allocating a new
			// array.
			return BitScan.TypeCache<T0>.EmptyArray;
		}
		T0[] array = new T0[length];
		CopyTo(array);
		return array;
	}

	internal PinnableBox<T0> GetSource()
	{
		return owner;
	}

	internal nint GetPointer()
	{
		return pointer;
	}

	public ref struct SpanEnumerator
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly SpanView<T0> span;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int index;

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		internal SpanEnumerator(SpanView<T0> source)
		{
			// index starts at -1, so calling Current before the first MoveNext throws
			// IndexOutOfRangeException from the indexer.
			index = -1;
			span = source;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public bool MoveNext()
		{
			int num = index + 1;
			if (num < span.Length())
			{
				index = num;
				return true;
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public ref T0 Current()
		{
			// Returns by reference through the indexer, so writes through Current change the
			// viewed element.
			return ref span[index];
		}
	}
}
