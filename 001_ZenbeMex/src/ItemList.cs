internal readonly ref partial struct ItemList<T0> {
	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly MemoryOwner<T0> owner;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly nint pointer;

	[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
	private readonly int length;

	public int GetLength() => length;

	public bool IsEmpty() => length == 0;

	public static bool operator !=(ItemList<T0> left, ItemList<T0> right) => !(left == right);

	/// <summary>
	/// Always throws, as GetHashCode does; use == instead, which checks the length and where the
	/// first element lies, not the values of the elements.
	/// </summary>
	[System.Obsolete("Equals() on ReadOnlySpan will always throw an exception. Use == instead.")]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override bool Equals(object obj) => throw new System.NotSupportedException(ResourceText2.GetResourceEntry01());

	[System.Obsolete("GetHashCode() on ReadOnlySpan will always throw an exception.")]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public override int GetHashCode() => throw new System.NotSupportedException(ResourceText2.GetResourceEntry02());

	public static implicit operator ItemList<T0>(T0[] array) => new ItemList<T0>(array);

	public static implicit operator ItemList<T0>(System.ArraySegment<T0> segment) => new ItemList<T0>(segment.Array, segment.Offset, segment.Count);

	/// <summary>
	/// The default value: length zero, a null owner and a zero pointer.
	/// </summary>
	public static ItemList<T0> Empty() => default(ItemList<T0>);

	public ItemList<T0>.Enumerator2 GetEnumerator() => new ItemList<T0>.Enumerator2(this);

	public void CopyTo(SpanView<T0> destination) {
		if (!this.TryCopyTo(destination)) {
			ThrowHelper2.ThrowArgumentException();
		}
	}

	public bool TryCopyTo(SpanView<T0> destination) {
		int count = length;
		int destinationLength = destination.Length();
		// An empty list copies into any destination, even an empty one, before the length check is
		// reached.
		if (count == 0) {
			return true;
		}
		// The uint comparison rejects a destination shorter than the list; for example, 5 elements
		// into 3 slots returns false and copies nothing.
		if ((uint)count > (uint)destinationLength) {
			return false;
		}
		ref T0 source = ref this.GetReference();
		ref T0 target = ref destination.GetReference();
		BitScan.CopyBlock(ref target, destinationLength, ref source, count);
		return true;
	}

	public static bool operator ==(ItemList<T0> left, ItemList<T0> right) => left.length == right.length && MemoryAccess.AreSame<T0>(ref left.GetReference(), ref right.GetReference());

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public ItemList<T0> Slice(int start) {
		// The uint cast turns a negative start into a huge value, so one test rejects both start <
		// 0 and start > length. start == length is allowed and gives an empty list. For length 4,
		// start -1 becomes 4294967295 and throws.
		if ((uint)start > (uint)length) {
			ThrowHelper2.ThrowArgumentException(ArgumentName.start);
		}
		nint newPtr = BitScan.AddElements<T0>(pointer, start);
		int newLength = length - start;
		return new ItemList<T0>(owner, newPtr, newLength);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	public ItemList<T0> Slice(int start, int count) {
		// The second test runs only when start <= length, so length - start is never negative. For
		// length 10, start 8 and count 3, 3 > 2, so it throws.
		if ((uint)start > (uint)length || (uint)count > (uint)(length - start)) {
			ThrowHelper2.ThrowArgumentException(ArgumentName.start);
		}
		nint newPtr = BitScan.AddElements<T0>(pointer, start);
		return new ItemList<T0>(owner, newPtr, count);
	}

	public T0[] ToArray() {
		if (length == 0) {
			// An empty list returns the shared cached empty array instead of allocating a new one.
			return BitScan.TypeCache<T0>.EmptyArray;
		}
		T0[] array = new T0[length];
		this.CopyTo((SpanView<T0>)array);
		return array;
	}

	internal MemoryOwner<T0> GetOwner() => owner;

	internal nint GetPointer() => pointer;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	[System.CLSCompliant(false)]
	public unsafe ItemList(void* data, int count) {
		// The garbage collector does not track raw memory, so element types that contain
		// references are refused. A count of zero is allowed; a negative count throws.
		if (BitScan.HasReferences<T0>()) {
			ThrowHelper2.ThrowInvalidType(typeof(T0));
		}
		if (count < 0) {
			ThrowHelper2.ThrowArgumentException(ArgumentName.start);
		}
		length = count;
		owner = null;
		pointer = new System.IntPtr(data);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
	internal ItemList(MemoryOwner<T0> memoryOwner, nint start, int count) {
		length = count;
		owner = memoryOwner;
		pointer = start;
	}

	public ref struct Enumerator2 {
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly ItemList<T0> list;

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private int index;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		public bool MoveNext() {
			// index starts at -1, so the first call moves to element 0. On an empty list it
			// returns false at once, and past the end index stays on the last element.
			int next = index + 1;
			if (next < list.GetLength()) {
				index = next;
				return true;
			}
			return false;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
		internal Enumerator2(ItemList<T0> source) {
			list = source;
			index = -1;
		}
	}
}
