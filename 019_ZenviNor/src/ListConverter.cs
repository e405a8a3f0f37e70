using System;
using System.Linq;
using System.Diagnostics;

/// <summary>
/// This implements a read-only view of an object array (which is typically a value-type array)
/// that is commonly used in performance-critical scenarios to reduce heap allocations.
/// <para/>
/// For instance, .NET's <see cref="System.Collections.Generic.List{T}.ToArray"/> method allocates a new array to
/// return. This can have impact if called in a loop repeatedly. That method can now be a method hiding
/// the list's internal array and return it wrapped in a ROV, relieving the need to allocate. If the array is a value-type,
/// even the box memory allocated by the .NET runtime is saved.
/// <para/>
/// ROV also allows methods such as <see cref="Contains(object)"/> or <see cref="IndexOf(object)"/> to be used, which is
/// not possible with naked object array.
/// <para/>
/// However, it should be obvious that creating lots of ROVs or copying lots of array data (see <see cref="Clone"/>) simply
/// moves the allocation problem elsewhere, so "real" list types should be favored if the returned collection is to be retained.
/// </summary>
internal readonly partial struct ListConverter : System.Collections.Generic.IReadOnlyList<object>, System.Collections.Generic.IReadOnlyCollection<object>, System.Collections.Generic.IEnumerable<object>, System.Collections.IEnumerable, ISequenceState, ICloneable, System.Collections.IList, System.Collections.ICollection
{
	#region Members

	[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)] private readonly Array _array;

	#endregion

	#region Constructors

	private ListConverter(Array array)
	{
		_array = array;
	}

	#endregion

	#region Parsing

	/// <summary>
	/// IConvertible is checked before IEnumerable because string implements both. A null obj falls
	/// to the default case and returns false.
	/// </summary>
	public static bool TryWrap(object obj, out ListConverter value)
	{
		switch (obj)
		{
			// exclude strings and dictionaries (because they are also IEnumerable)
			case IConvertible _:
				value = default;
				return false;
			case System.Collections.IDictionary _:
				value = default;
				return false;
			case System.Collections.IEnumerable enumerable:
				value = Create(enumerable);
				return true;
			default:
				value = default;
				return false;
		}
	}

	private static ListConverter Create(System.Collections.IEnumerable enumerable)
	{
		return new ListConverter(CreateArray(enumerable));
	}

	#endregion

	#region Object

	public object Clone()
	{
		// no need to make deeper clone of array values, since we are read-only
		return (object)Create(this);
	}

	public override int GetHashCode()
	{
		// A null or empty array hashes to 0, the same as a default value.
		if (_array == null || _array.Length == 0) return 0;

		int hash = 0;

		foreach (var obj in _array)
		{
			// Multiplying after each XOR makes the hash depend on element order.
			hash = hash ^ (obj?.GetHashCode() ?? 0);
			hash = hash * 17;
		}

		return hash;
	}

	public override bool Equals(object obj)
	{
		// Any IReadOnlyList<object> can compare equal, not only another ListConverter. The
		// comparison uses zero tolerance.
		if (!(obj is System.Collections.Generic.IReadOnlyList<object> other)) return false;

		return AreEqualWithTolerance(this, other, 0);
	}

	public static bool AreEqualWithTolerance(System.Collections.Generic.IReadOnlyList<object> a, System.Collections.Generic.IReadOnlyList<object> b, float tolerance)
	{
		if (object.ReferenceEquals(a, b)) return true;
		if (a == null) return false;
		if (b == null) return false;

		// A count mismatch fails before any element is compared.
		if (a.Count != b.Count) return false;
		for (int i = 0, l = a.Count; i < l; ++i)
		{
			if (!ConvertibleUtil.ApproximatelyEquals(a[i], b[i], tolerance)) return false;
		}

		return true;
	}

	#endregion

	#region Properties

	public object this[int index] => _array.GetValue(index);

	#endregion

	#region API

	public bool HasItems() { return true; }

	public bool IsEmpty() { return false; }

	public int Count => _array.Length;

	bool System.Collections.IList.IsFixedSize => true;

	bool System.Collections.IList.IsReadOnly => true;

	bool System.Collections.ICollection.IsSynchronized => false;
	object System.Collections.ICollection.SyncRoot => null;

	/// <summary>
	/// All mutating IList members throw NotSupportedException, keeping the view read-only and
	/// fixed-size.
	/// </summary>
	object System.Collections.IList.this[int index] { get => _array.GetValue(index); set => throw new NotSupportedException(); }

	void System.Collections.IList.Clear() { throw new NotSupportedException(); }

	void System.Collections.IList.Insert(int index, object value) { throw new NotSupportedException(); }

	void System.Collections.IList.Remove(object value) { throw new NotSupportedException(); }

	void System.Collections.IList.RemoveAt(int index) {  throw new NotSupportedException(); }

	int System.Collections.IList.Add(object value) { throw new NotSupportedException(); }

	System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return this._array.GetEnumerator(); }

	public bool Contains(object value) { return this.IndexOf(value) >= 0; }

	/// <summary>
	/// Array.IndexOf compares elements with Equals and returns -1 when the value is absent, which
	/// is what Contains checks for.
	/// </summary>
	public int IndexOf(object value) { return System.Array.IndexOf(this._array, value); }

	public void CopyTo(Array array, int index) { this._array.CopyTo(array, index); }

	#endregion
}
